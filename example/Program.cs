using System;
using UnityEngine;

/// <summary>
/// Starts the game at HomeScene (or the scene named as the first argument; a second argument seeds
/// the random numbers) and plays the typed touches read from standard input, one a line. At the end
/// it saves the settings, as Unity does on quit.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 1) UnityEngine.Random.InitState(int.Parse(args[1]));
        Host.Start(args.Length > 0 ? args[0] : "HomeScene");
        Console.WriteLine(Host.Help);
        string line;
        while (!EngineLoop.quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            Console.WriteLine(Host.Run(line));
        }
        PlayerPrefs.Save();
    }
}
