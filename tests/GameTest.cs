using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world and cleared prefs, and starts the game as the example does.
/// </summary>
public abstract class GameTest
{
    private readonly StringWriter output = new StringWriter();
    private int mark;

    protected GameTest()
    {
        Console.SetOut(output);
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Program.Start();
    }

    /// <summary>Runs the commands; returns all that was printed since the last call.</summary>
    protected string Run(params string[] commands)
    {
        foreach (string c in commands) Program.Run(c);
        string printed = output.ToString().Substring(mark);
        mark = output.GetStringBuilder().Length;
        return printed;
    }

    /// <summary>The game scene, past the 0.1 s in which markers do not touch the music.</summary>
    protected string ToGame() => Run("click Next", "click Start", "wait 0.2");

    protected static T Get<T>(string name) => Engine.Find(name).GetComponent<T>();
}
