// The start: the host's part. dotnet run --project start -- [--mode store|airport|premium] [--landscape]
// [--server URL] [--data DIR]. It starts the stand-in server in-process unless --server is given, registers the scenes
// the Unity editor would load, loads the first one and runs the player loop with the typed commands from standard input.
using System;
using System.IO;
using StandIn;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        Mode mode = (Mode)Enum.Parse(typeof(Mode), Option(args, "--mode") ?? "store", true);
        string server = Option(args, "--server");
        Application.persistentDataPath = Option(args, "--data") ?? Path.Combine(Path.GetTempPath(), "galrorel-data");
        StandInServer standIn = server == null ? StandInServer.Start(null, Application.persistentDataPath) : null;
        if (standIn != null) standIn.Airport = mode == Mode.Airport;
        Scenes.Setup(mode, Array.IndexOf(args, "--landscape") >= 0, server ?? standIn.Url);
        Scenes.Load();
        Player.Realtime = true;
        Player.Run(Console.In);
        standIn?.Dispose();
    }

    static string Option(string[] args, string name)
    {
        int i = Array.IndexOf(args, name);
        return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
    }
}
