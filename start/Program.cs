// The start: does the engine's part. It registers the build's scenes (Scenes.cs), opens the boot
// scene and runs the player loop until Application.Quit or the frame limit, printing the log.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static int Main(string[] args)
    {
        int frames = 600;
        string prefs = "profile.prefs";
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--frames": frames = int.Parse(args[++i]); break;
                case "--prefs": prefs = args[++i]; break;
                default:
                    Console.Error.WriteLine("usage: start [--frames N] [--prefs FILE]");
                    return 2;
            }
        }
        PlayerPrefs.FilePath = prefs;
        Scenes.Register();
        Engine.OpenScene(Scenes.Boot);
        Engine.Run(frames);
        PlayerPrefs.Save();
        Console.WriteLine("[start] scene \"" + SceneManager.GetActiveScene().name + "\" after " + Time.frameCount + " frames" + (Engine.QuitRequested ? " (quit)" : "")
            + (GSMenuManager.instance ? ", menu panel " + GSMenuManager.instance.GetActivePanel() : ""));
        return Engine.Exceptions.Count == 0 ? 0 : 1;
    }
}
