// The start: plays the host's part. It builds the named scene the way the scene file would,
// registers both scenes so Application.LoadLevel can switch between them, runs frames of 1/60 s
// and prints the log lines and each UI Text that changes (the HUD). It holds no game logic.
using System;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "match";
        EngineHost.AddScene("match", MatchScene.Build);
        EngineHost.AddScene("mian", MenuScene.Build);
        EngineHost.TextChanged += text => Console.WriteLine("[" + text.name + "] " + text.text);
        Application.LoadLevel(scene);
        EngineHost.Run(8 * 60f);
    }
}
