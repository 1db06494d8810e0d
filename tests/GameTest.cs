using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the example, in a data folder of its own, and plays it as a player would.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected Session game;

    protected Session Start(string scene = "Splash", int seed = 1)
    {
        game = new Session(seed, data, scene);
        Debug.logger.logEnabled = false;
        return game;
    }

    /// <summary>Runs commands and returns all they printed, the engine's and services' lines included.</summary>
    protected string Run(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            foreach (string command in commands) output.Write(game.Run(command));
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>Clicks the button that jumps to the next bubble's letter, then lets the jump land.</summary>
    protected void JumpRight()
    {
        BlockType next = BlockManager.Instance.GetNextBlock()._type;
        foreach (UIJumpButton button in UnityEngine.Object.FindObjectsOfType(typeof(UIJumpButton)))
        {
            if (button.type == next)
            {
                Run("click " + button.name, "wait 0.3");
                return;
            }
        }
    }

    protected void JumpWrong()
    {
        Run("click " + (BlockManager.Instance.GetNextBlock()._type == BlockType.Xtype ? "O" : "X"), "wait 0.3");
    }

    public void Dispose()
    {
        UnityEngine.Purchasing.Store.AnswerPaid(false);
        AppodealAds.Unity.Api.Appodeal.closeEarly = false;
        Exception error = EngineLoop.Errors.Count > 0 ? EngineLoop.Errors[0] : null;
        EngineLoop.Reset();
        if (Directory.Exists(data)) Directory.Delete(data, true);
        Assert.Null(error);
    }
}
