// Stand-in for the Unity engine: scene loading from the game's build list.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        internal static readonly List<(string name, Action build)> builds = new List<(string name, Action build)>();
        internal static int active = -1;

        /// <summary>
        /// The build settings' scene list: each scene's name and the code that builds it.
        /// </summary>
        public static void SetBuildList(params (string name, Action build)[] scenes)
        {
            builds.Clear();
            builds.AddRange(scenes);
        }

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= builds.Count)
                throw new ArgumentException("Scene with build index " + sceneBuildIndex + " couldn't be loaded.");
            Runtime.RequestScene(sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            int index = builds.FindIndex(b => b.name == sceneName);
            if (index < 0)
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build list.");
            Runtime.RequestScene(index);
        }
    }
}
