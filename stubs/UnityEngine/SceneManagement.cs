// Stand-in for Unity's engine: UnityEngine.SceneManagement. A scene is a builder the host registers under the
// scene's name; loading one destroys every object not marked DontDestroyOnLoad and runs the builder.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }
    }

    public static class SceneManager
    {
        private static readonly List<string> names = new List<string>();
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static Scene active;

        // Host: the code that creates the scene's root objects.
        public static void RegisterScene(string name, Action builder)
        {
            if (!builders.ContainsKey(name)) names.Add(name);
            builders[name] = builder;
        }

        public static void LoadScene(string sceneName)
        {
            if (!builders.TryGetValue(sceneName, out Action builder))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Engine.UnloadScene();
            active = new Scene(sceneName);
            builder();
            foreach (GameObject go in EngineLoop.AllObjects)
                if (go.activeInHierarchy) Engine.SendMessage(go, "OnLevelWasLoaded", names.IndexOf(sceneName));
        }

        public static Scene GetActiveScene() { return active; }
    }
}
