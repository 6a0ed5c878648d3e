// Loads the game scene through the host's builder and runs frames, as the start program does.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneTests
{
    static List<string> StartGame()
    {
        EngineLoop.Reset();
        var errors = new List<string>();
        Debug.Listener = (type, message) => { if (type != LogType.Log && type != LogType.Warning) errors.Add(type + ": " + message); };
        GameHost.Start(null);
        return errors;
    }

    [Fact]
    public void SceneLoadsAndRunsWithoutErrors()
    {
        var errors = StartGame();
        GameHost.Run("wait 3");
        Assert.NotNull(Object.FindObjectOfType<GameManager>());
        Assert.Empty(errors);
    }

    [Fact]
    public void TapStartGameStartsTheRun()
    {
        var errors = StartGame();
        GameHost.Run("wait 1");
        Assert.True(GameHost.Run("tap StartMenu.StartGame"));
        GameHost.Run("wait 1");
        Assert.True(Object.FindObjectOfType<GameManager>().IsStarted);
        Assert.Empty(errors);
    }
}
