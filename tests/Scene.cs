using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is one world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads a scene of a test's own, registered as the host registers the game's.</summary>
public static class Scene
{
    public static void Load(Action build)
    {
        Time.timeScale = 1f;
        SceneManager.SetBuildScenes(build);
        SceneManager.LoadScene(0);
    }

    public static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f)
    {
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected}, was {actual}");
    }
}
