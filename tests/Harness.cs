using UnityEngine;
using System.Reflection;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using GameServer;

/// <summary>One server stand-in for a test class.</summary>
public sealed class ServerFixture : IDisposable
{
    public readonly Handle Server = ServerApp.Start();
    public void Dispose() => Server.Dispose();
}

/// <summary>Runs the game as a person does: the host program, typed commands, what it prints.</summary>
public sealed class Device
{
    readonly string url;
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
    public Dictionary<string, string> Env = new Dictionary<string, string>();
    public string Errors = "";

    /// <summary>A device whose player has finished the tutorial, unless newPlayer.</summary>
    public Device(ServerFixture server, bool newPlayer = false)
    {
        url = server.Server.Url;
        Directory.CreateDirectory(DataDir);
        if (!newPlayer) File.WriteAllText(Path.Combine(DataDir, "playerprefs.json"), "{\"Is_guild\":0}");
    }

    /// <summary>Starts the game on this device, types the commands, quits; returns each `show` screen.</summary>
    public List<string> Play(params string[] commands)
    {
        var psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll") + " Login")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            WorkingDirectory = DataDir,
        };
        psi.Environment["UNITY_DATA"] = DataDir;
        psi.Environment["UNITY_URL_MAP"] = string.Join(";", new[] { "https://api.game-service.example/", "https://cps.game-service.example/", "https://analytics.example/" }.Select(s => s + "=" + url));
        foreach (var own in new[] { "UNITY_DEVICE_ID", "UNITY_AD_CLOSED", "UNITY_WX_REFUSE", "UNITY_PLATFORM" }) psi.Environment.Remove(own); // in-process tests' settings
        foreach (var kv in Env) psi.Environment[kv.Key] = kv.Value;
        using var p = Process.Start(psi);
        var err = p.StandardError.ReadToEndAsync();
        foreach (var c in commands) p.StandardInput.WriteLine(c);
        p.StandardInput.WriteLine("quit");
        p.StandardInput.Close();
        var output = p.StandardOutput.ReadToEnd();
        if (!p.WaitForExit(180000)) p.Kill(true);
        Errors = err.Result;
        var screens = new List<string>();
        var sb = new StringBuilder();
        foreach (var line in output.Split('\n'))
        {
            if (line.TrimEnd() == "--") { screens.Add(sb.ToString()); sb.Clear(); }
            else sb.AppendLine(line.TrimEnd());
        }
        screens.Add(sb.ToString());
        return screens;
    }
}

/// <summary>Signs a new player in inside this process, so a test can set data no button reaches.</summary>
static class InProcess
{
    public static void SignIn(ServerFixture server)
    {
        EngineHost.Reset();
        EngineHost.PendingRequests = 0; // a reply the last test left unread would keep the count up
        // a new process would start without the game's plain singletons (sign-in counters, listeners)
        foreach (var t in new[] { typeof(NetControl), typeof(NetModel), typeof(EventDispatcher) })
            t.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(EngineHost.DataPath);
        File.WriteAllText(Path.Combine(EngineHost.DataPath, "playerprefs.json"), "{\"Is_guild\":0}");
        Environment.SetEnvironmentVariable("UNITY_URL_MAP", string.Join(";", new[] { "https://api.game-service.example/", "https://cps.game-service.example/", "https://analytics.example/" }.Select(s => s + "=" + server.Server.Url)));
        EngineHost.LoadScene("Login");
        EngineHost.RunUntilIdle();
        EngineHost.Wait(2);
    }

    /// <summary>Opens a panel as any caller does, then runs frames (its Start registers its listeners).</summary>
    public static UIBase Open(string name, params object[] data)
    {
        UIBase panel = UIManager._instance.Show(name, data, false);
        EngineHost.RunUntilIdle();
        return panel;
    }

    public static string Click(string path)
    {
        EngineHost.Click(path);
        return EngineHost.Show();
    }
}
