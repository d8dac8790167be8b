// Starts each job from a clean engine: every object dropped, time at zero, a fresh PlayerPrefs file and data folder;
// then runs the game's own start and the player's commands, capturing what the game prints.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public sealed class Harness : IDisposable
{
    public readonly string DataDir;
    readonly StringWriter m_Out = new StringWriter();
    readonly TextWriter m_Console = Console.Out;

    public Harness(string dataDir = null)
    {
        DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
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

    public string Output { get { return m_Out.ToString(); } }
    public static GameObject Find(string name) { return CommandReader.Find(name); }

    public void Dispose()
    {
        Console.SetOut(m_Console);
        PlayerLoop.Reset(Path.Combine(DataDir, "PlayerPrefs.json"));
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
