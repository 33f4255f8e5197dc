// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are builders that the
// example registers by build index and name; a load destroys what is not DontDestroyOnLoad and
// builds the next one.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, (string name, Action build)> _scenes = new Dictionary<int, (string, Action)>();
        static Scene _active = new Scene { buildIndex = -1, name = "" };

        /// <summary>Stand-in only: what Unity reads from the scene file at that build index.</summary>
        public static void Register(int buildIndex, string name, Action build) => _scenes[buildIndex] = (name, build);
        internal static void Clear() { _scenes.Clear(); _active = new Scene { buildIndex = -1, name = "" }; }

        public static Scene GetActiveScene() => _active;

        static int IndexOf(string name)
        {
            foreach (var pair in _scenes) if (pair.Value.name == name) return pair.Key;
            throw new ArgumentException($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
        }

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.PendingScene = sceneBuildIndex;
        public static void LoadScene(string sceneName) => LoadScene(IndexOf(sceneName));

        /// <summary>Progress climbs to 0.9 over a few frames, then waits for allowSceneActivation.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!_scenes.ContainsKey(sceneBuildIndex)) throw new ArgumentException($"Scene with build index {sceneBuildIndex} is not in the build settings");
            var op = new AsyncOperation { sceneIndex = sceneBuildIndex };
            Engine.Loads.Add(op);
            return op;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
            LoadSceneAsync(IndexOf(sceneName), mode);

        /// <summary>Stand-in only: loads at once (the example's start and the tests).</summary>
        public static void Load(int buildIndex)
        {
            Engine.UnloadScene();
            _active = new Scene { buildIndex = buildIndex, name = _scenes[buildIndex].name };
            Engine.BuildScene(_scenes[buildIndex].build);
        }
    }
}
