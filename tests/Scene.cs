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

    /// <summary>A bullet prefab under an inactive object, so that it never runs.</summary>
    public static GameObject BulletPrefab(int hitLayer)
    {
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        return Build.Bullet(prefabs.transform, hitLayer);
    }

    /// <summary>The level as the example loads it, from the menu, with the lore dismissed.</summary>
    public static void Level()
    {
        Host.Start();
        Run("press Menu GotoLevel1", "wait 0.1", "press GameManager DeactivateLore");
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.NotEqual(Host.Usage, Host.Execute(command));
        }
    }

    public static Transform Find(string name) => GameObject.Find(name)?.transform;

    public static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f)
    {
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected}, was {actual}");
    }
}
