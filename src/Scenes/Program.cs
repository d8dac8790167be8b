// The game's start: registers the two scenes in build order, loads scene 0 and hands standard input to the engine
// stand-in's command reader, which plays the device.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        // CROSS_MARKETING_HOST points the cross-marketing module at a server replacement, e.g. http://127.0.0.1:5055.
        string host = Environment.GetEnvironmentVariable("CROSS_MARKETING_HOST");
        if (!string.IsNullOrEmpty(host)) Percent.PercentHttp.HOST = host;
        RegisterScenes();
        SceneManager.LoadScene(0);
        CommandReader.Run(Console.In);
    }

    public static void RegisterScenes()
    {
        ResourcePrefabs.Register();
        PlayerLoop.RegisterScene("mainScene", MainScene.Build);
        PlayerLoop.RegisterScene("GameScene", GameScene.Build);
    }
}
