// Starts each test from a clean engine: every object dropped, time at zero, a fresh PlayerPrefs file and data folder;
// then runs the game's own start and the player's commands, capturing what the game prints.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;

public sealed class Harness : IDisposable
{
    public readonly string DataDir;
    readonly StringWriter m_Out = new StringWriter();
    readonly TextWriter m_Console = Console.Out;

    // The cross-marketing module asks the given server, or a local port that nothing listens on.
    static readonly string s_NoServer = "http://127.0.0.1:" + FreePort();

    public Harness(string crossMarketingHost = null)
    {
        Percent.PercentHttp.HOST = crossMarketingHost ?? s_NoServer;
        DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDir);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataDir);
        Console.SetOut(m_Out);
        UnityEngine.Random.InitState(1);
        PlayerLoop.Reset(Path.Combine(DataDir, "PlayerPrefs.json"));
    }

    // The game's start: its scenes registered and scene 0 loaded.
    public Harness Start()
    {
        Program.RegisterScenes();
        SceneManager.LoadScene(0);
        return this;
    }

    // A restart of the program on the same device: the same saved data, everything else fresh.
    public Harness Restart()
    {
        PlayerLoop.Quit();
        PlayerLoop.Reset(Path.Combine(DataDir, "PlayerPrefs.json"));
        return Start();
    }

    // Runs player commands (one a line) and returns what the game printed while they ran.
    public string Run(params string[] commands)
    {
        int from = m_Out.GetStringBuilder().Length;
        foreach (string c in commands) CommandReader.Execute(c);
        return m_Out.ToString().Substring(from);
    }

    static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public string Output { get { return m_Out.ToString(); } }
    public static GameObject Find(string name) { return CommandReader.Find(name); }

    public void Dispose()
    {
        Console.SetOut(m_Console);
        PlayerLoop.Reset(Path.Combine(DataDir, "PlayerPrefs.json"));
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
