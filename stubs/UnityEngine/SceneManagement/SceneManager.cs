// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager. Scenes are not files here: the host registers,
// per scene name, the code that creates that scene's objects (Register, the stand-in's own API), and a load runs
// it with the scene active so that the new objects belong to it. A Single load first destroys the objects of
// every loaded scene except those kept by DontDestroyOnLoad. EngineDriver.Reset forgets scenes and listeners.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static partial class SceneManager
    {
        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();

        /// <summary>Names of the loaded scenes in load order; the scene the driver starts in counts as loaded.</summary>
        internal static readonly List<string> Loaded = new List<string> { EngineDriver.ActiveSceneName };

        static SceneManager()
        {
            EngineDriver.Resetting += () =>
            {
                _scenes.Clear();
                Loaded.Clear();
                Loaded.Add(EngineDriver.ActiveSceneName);
                sceneLoaded = null;
            };
        }

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Stand-in API: build creates the objects of the named scene each time it loads.</summary>
        public static void Register(string sceneName, Action build)
        {
            _scenes[sceneName] = build;
        }

        public static int sceneCount
        {
            get { return Loaded.Count; }
        }

        public static Scene GetActiveScene()
        {
            return new Scene(EngineDriver.ActiveSceneName);
        }

        public static Scene GetSceneAt(int index)
        {
            return new Scene(Loaded[index]);
        }

        /// <summary>An invalid scene unless a scene of that name is loaded.</summary>
        public static Scene GetSceneByName(string name)
        {
            return Loaded.Contains(name) ? new Scene(name) : default(Scene);
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
                return false;
            EngineDriver.ActiveSceneName = scene.name;
            return true;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (IsRegistered(sceneName))
                Load(sceneName, mode);
        }

        public static void LoadScene(string sceneName, LoadSceneParameters parameters)
        {
            LoadScene(sceneName, parameters.loadSceneMode);
        }

        /// <summary>Loads on a later frame, once allowSceneActivation is true; null for an unknown scene.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return IsRegistered(sceneName) ? new AsyncOperation(() => Load(sceneName, mode)) : null;
        }

        /// <summary>Destroys the scene's objects on a later frame; null if the scene is not loaded.</summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded)
                return null;
            return new AsyncOperation(() =>
            {
                EngineDriver.DestroyScene(scene.name);
                Loaded.Remove(scene.name);
                if (EngineDriver.ActiveSceneName == scene.name && Loaded.Count > 0)
                    EngineDriver.ActiveSceneName = Loaded[0];
            });
        }

        private static bool IsRegistered(string sceneName)
        {
            if (_scenes.ContainsKey(sceneName))
                return true;
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered with SceneManager.Register.");
            return false;
        }

        private static void Load(string sceneName, LoadSceneMode mode)
        {
            var previous = EngineDriver.ActiveSceneName;
            if (mode == LoadSceneMode.Single)
            {
                foreach (var loaded in Loaded)
                    EngineDriver.DestroyScene(loaded);
                Loaded.Clear();
                Time.LevelLoadTime = Time.time;
            }
            Loaded.Add(sceneName);
            EngineDriver.ActiveSceneName = sceneName;
            _scenes[sceneName]();
            if (mode == LoadSceneMode.Additive)
                EngineDriver.ActiveSceneName = previous;
            try
            {
                sceneLoaded?.Invoke(new Scene(sceneName), mode);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
