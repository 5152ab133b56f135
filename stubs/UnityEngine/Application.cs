// Stand-in for UnityEngine's Application, Debug, Screen, Input and SystemInfo (the Unity engine is not here): what the
// host reports, set by the start; OpenURL prints the URL (the host switching apps); Debug prints to stderr.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { Android, IPhonePlayer, LinuxPlayer }

    public class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "galrorel-player");

        public static bool isEditor { get { return false; } }

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static string persistentDataPath { get { return dataPath; } set { dataPath = value; } }

        public static void OpenURL(string url) { Player.Out.WriteLine("OpenURL " + url); }

        public static void Quit() { Player.Quit(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }

        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }

        public static void LogWarning(object message) { Log("Warning: " + message); }

        public static void LogError(object message) { Log("Error: " + message); }

        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

        public static void LogException(Exception exception) { LogError(exception); }
    }

    public class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    /// <summary>The touch screen: a typed command that touches an object presses and lifts at its position within the
    /// frame.</summary>
    public sealed class Input
    {
        static int pressedFrame = -1;

        public static Vector3 mousePosition { get; private set; }

        public static bool multiTouchEnabled { get; set; }

        public static bool GetMouseButton(int button) { return GetMouseButtonDown(button); }

        public static bool GetMouseButtonDown(int button) { return button == 0 && pressedFrame == Time.frameCount; }

        internal static void Press(Vector3 position)
        {
            mousePosition = position;
            pressedFrame = Time.frameCount;
        }
    }

    public sealed class SystemInfo
    {
        public static string deviceModel { get { return "Stand-in tablet"; } }

        public static string deviceName { get { return Environment.MachineName; } }

        public static string deviceUniqueIdentifier { get { return "standin-" + Environment.MachineName.ToLowerInvariant(); } }

        public static string operatingSystem { get { return "Android OS (stand-in)"; } }
    }
}
