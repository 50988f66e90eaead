// Stand-in for the Unity engine's SceneManager, Scene and Application. Scenes are built in code:
// SceneManager.SetBuildScenes is the host's side (the build settings), not engine API.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<Action> buildScenes = new List<Action>();
        static int activeIndex = -1;

        /// <summary>Sets the scenes in build order, each a method that builds its objects.</summary>
        public static void SetBuildScenes(params Action[] builders)
        {
            buildScenes.Clear();
            buildScenes.AddRange(builders);
        }

        public static Scene GetActiveScene() => new Scene { buildIndex = activeIndex };

        /// <summary>Destroys the current scene's objects, then builds and wakes the scene at that index.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= buildScenes.Count)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            activeIndex = sceneBuildIndex;
            Engine.Load(buildScenes[sceneBuildIndex]);
        }
    }
}

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Ends the program.</summary>
        public static void Quit() => Environment.Exit(0);
    }
}
