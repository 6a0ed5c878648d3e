// The start: loads the game scene and reads the player's commands, one a line, from standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Debug.Listener = (type, message) =>
            Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
        // The channel the Android activity reports (its build setting), from AD_CHANNEL; "oppo" unless set.
        AndroidJavaObject.Channel = Environment.GetEnvironmentVariable("AD_CHANNEL") ?? AndroidJavaObject.Channel;
        bool quit = false;
        Application.quitting += () => quit = true;
        GameHost.Start("player.prefs");
        Console.WriteLine(GameHost.Status());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            GameHost.Run(line);
            Console.WriteLine(GameHost.Status());
        }
        PlayerPrefs.Save();
    }
}
