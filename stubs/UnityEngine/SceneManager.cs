// Stand-in for UnityEngine.SceneManagement (the Unity engine is not here): scenes are builders that the start registers
// by name; LoadScene destroys the scene's objects (not DontDestroyOnLoad ones) and runs the builder in the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active;

        /// <summary>The start registers what each scene holds.</summary>
        public static void Register(string name, Action builder) { builders[name] = builder; }

        public static void LoadScene(string sceneName)
        {
            if (!builders.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' is not registered");
            Player.sceneToLoad = sceneName;
        }

        public static Scene GetActiveScene() { return active; }

        internal static void Run(string name)
        {
            active = new Scene { name = name };
            Player.Build(builders[name]);
        }
    }
}
