using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: opens the game on its menu, runs frames in real time and reads one command a line.
/// PlayerPrefs are kept in the file named by --prefs (default: playerprefs.txt), as a phone keeps them between launches.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string prefsFile = "playerprefs.txt";
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--prefs")
                prefsFile = args[i + 1];

        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Add(line);
            lines.CompleteAdding();
        });
        reader.IsBackground = true;

        GameHost host = GameHost.Start(prefsFile);
        Console.WriteLine("> type commands: screen, click LABEL, gui LABEL, swipe left|right, key escape|space, focus off|on, account NAME, load SCENE, wait SECONDS, scroll PANEL POSITION, quit");
        reader.Start();

        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        while (!host.Quit)
        {
            Thread.Sleep(15);
            double now = clock.Elapsed.TotalSeconds;
            host.Frame((float)Math.Min(now - last, 0.1));
            last = now;
            string line;
            if (!host.Busy)
            {
                if (lines.TryTake(out line))
                {
                    Engine.Print("$ " + line);
                    host.Execute(line);
                }
                else if (lines.IsCompleted)
                {
                    break;
                }
            }
        }
        PlayerPrefs.Save(prefsFile);
    }
}
