// Stand-in for UnityEngine.SceneManagement (the Unity engine is not here): scenes are builders that the start registers
// by name; LoadScene destroys the scene's objects (not DontDestroyOnLoad ones) and runs the builder in the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>The start registers what each scene holds.</summary>
        public static void Register(string name, Action builder) { builders[name] = builder; }

        public static void LoadScene(string sceneName)
        {
            if (!builders.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' is not registered");
            Player.sceneToLoad = sceneName;
        }

        internal static void Run(string name) { Player.Build(builders[name]); }
    }
}
