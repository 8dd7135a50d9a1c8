// The host's entry point: boots the game (or the scene its command line names), then reads commands, one a line, until the input ends, printing what changed
// on screen after each.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
    static List<string> shown = new List<string>();

    static void Show(bool all)
    {
        var now = GameHost.Screen();
        if (all) now.ForEach(l => Console.WriteLine("  " + l));
        else
        {
            foreach (var l in shown.Except(now)) Console.WriteLine("- " + l);
            foreach (var l in now.Except(shown)) Console.WriteLine("+ " + l);
        }
        shown = now;
    }

    public static int Main(string[] args)
    {
        int boot = args.Length > 0 ? int.Parse(args[0]) : 0;
        Console.WriteLine("== booting scene " + boot);
        GameHost.Start(everySecond: () => Show(false), scene: boot);
        Console.WriteLine("== scene " + EngineLoop.ActiveScene);
        Show(false);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            int scene = EngineLoop.ActiveScene;
            try { GameHost.Command(line); }
            catch (Exception e) { Console.WriteLine("! " + (e.InnerException ?? e).Message); }
            if (EngineLoop.ActiveScene != scene) Console.WriteLine("== scene " + EngineLoop.ActiveScene);
            Show(line.Trim() == "screen");
        }
        return 0;
    }
}
