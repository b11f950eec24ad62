// The host: does Unity's part of starting the game. Loads the first scene, runs frames until no request
// is pending, then reads typed commands (show, click PATH, type PATH TEXT, stick X Y, wait SECONDS, quit).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_DATA")))
            EngineHost.DataPath = Path.Combine(Directory.GetCurrentDirectory(), ".unitydata");
        Directory.CreateDirectory(EngineHost.DataPath);
        EngineHost.LoadScene(args.Length > 0 ? args[0] : "Login");
        AndroidSdk.IosApp.PlayerStarted();
        EngineHost.RunUntilIdle();
        EngineHost.RunCommands(Console.In, Console.Out);
        return 0;
    }
}
