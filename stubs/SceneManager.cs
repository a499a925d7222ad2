// Stand-in for Unity's scene loading (not rebuilt here): the host registers each scene's build by
// build index and name, and a load destroys every object that DontDestroyOnLoad does not keep.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }

        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string name, Action build)>();
        static Scene active;

        /// <summary>The host's part: the build of the scene with this build index and name.</summary>
        public static void AddScene(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            if (scenes.Values.Any(s => s.name == sceneName))
                LoadScene(scenes.First(s => s.Value.name == sceneName).Key);
            else
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded");
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (GameObject go in Engine.Roots().Where(g => !g.kept))
                Object.DestroyImmediate(go);
            active = new Scene { buildIndex = sceneBuildIndex, name = scenes[sceneBuildIndex].name };
            Engine.Build(scenes[sceneBuildIndex].build);
        }
    }
}
