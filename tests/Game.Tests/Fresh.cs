// What every test does first: a fresh engine (no objects, prefs in memory) with its log kept.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Fresh
{
    // Every logged line (warnings and errors begin with their type), and the errors among them.
    public static readonly List<string> Log = new List<string>(), Errors = new List<string>();

    public static void Engine()
    {
        EngineLoop.Reset();
        Log.Clear();
        Errors.Clear();
        Debug.Listener = (type, message) =>
        {
            string line = type == LogType.Log ? message : type + ": " + message;
            Log.Add(line);
            if (type != LogType.Log && type != LogType.Warning) Errors.Add(line);
        };
    }
}
