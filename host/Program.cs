// The start: loads the game scene and reads the player's commands, one a line, from standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Debug.Listener = (type, message) =>
            Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
        GameHost.Start("player.prefs");
        Console.WriteLine(GameHost.Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            GameHost.Run(line);
            Console.WriteLine(GameHost.Status());
        }
        PlayerPrefs.Save();
    }
}
