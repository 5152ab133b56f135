using System;
using System.IO;
using StandIn;
using UnityEngine;

/// <summary>The program as the start builds it (its scenes, the stand-in server in-process), driven through the player
/// loop with typed commands.</summary>
public sealed class Client : IDisposable
{
    public StandInServer Server;
    public readonly string Data;

    public Client(Mode mode = Mode.Store, bool landscape = false)
    {
        Data = Path.Combine(Path.GetTempPath(), "galrorel-test-" + Guid.NewGuid().ToString("N"));
        Start(mode, landscape);
    }

    void Start(Mode mode, bool landscape)
    {
        Player.Reset();
        Server = StandInServer.Start(null, Data);
        Server.Airport = mode == Mode.Airport;
        Application.persistentDataPath = Data;
        Scenes.Setup(mode, landscape, Server.Url);
        Scenes.Load();
        Player.Frame();
    }

    /// <summary>Quits and starts again with the same data folder, as a second run of the start.</summary>
    public void Restart(Mode mode = Mode.Store)
    {
        Server.Dispose();
        Start(mode, false);
    }

    /// <summary>Has the server answer from a copy of its data file <paramref name="file"/> in the data folder, changed by
    /// <paramref name="change"/>.</summary>
    public void CopyData(string file, Func<string, string> change)
    {
        Directory.CreateDirectory(Data);
        File.WriteAllText(Path.Combine(Data, file), change(File.ReadAllText(Path.Combine(StandInServer.DefaultDataDir, file))));
    }

    /// <summary>Types a command and runs the frame that takes it.</summary>
    public void Do(string command)
    {
        Player.Type(command);
        Player.Frame();
    }

    /// <summary>What the typed command show prints.</summary>
    public string Show(string name = "")
    {
        TextWriter screen = Player.Out;
        var shown = new StringWriter();
        Player.Out = shown;
        Do("show " + name);
        Player.Out = screen;
        return shown.ToString();
    }

    /// <summary>Runs the loop until the screen shows <paramref name="text"/>; the screen then.</summary>
    public string WaitFor(string text, float timeout = 30f)
    {
        string shown = Show();
        for (float end = Time.time + timeout; !shown.Contains(text) && Time.time < end; shown = Show()) Player.RunFor(0.2f);
        return shown;
    }

    public void Dispose()
    {
        Player.Reset();
        Server.Dispose();
        if (Directory.Exists(Data)) Directory.Delete(Data, true);
    }
}
