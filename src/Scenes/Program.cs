// The game's start: registers the two scenes in build order, loads scene 0 and hands standard input to the engine
// stand-in's command reader, which plays the device.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        RegisterScenes();
        SceneManager.LoadScene(0);
        CommandReader.Run(Console.In);
    }

    public static void RegisterScenes()
    {
        PlayerLoop.RegisterScene("mainScene", MainScene.Build);
        PlayerLoop.RegisterScene("GameScene", GameScene.Build);
    }
}
