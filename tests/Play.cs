// Starts the program as the host does (same scene builders, a temporary data folder) and drives it
// with the host's typed commands; the game's log is kept for the assertions.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
    public readonly string Dir;
    readonly StringWriter mLog = new StringWriter();
    readonly TextWriter mConsole = Console.Out;

    /// <summary>Boots into the menu; dir: the data folder of an earlier run, to start again on its record.</summary>
    public Play(string dir = null)
    {
        Dir = dir ?? Path.Combine(Path.GetTempPath(), "kana-test-" + Guid.NewGuid().ToString("N"));
        Console.SetOut(mLog);
        Host.Boot(Dir);
        Run("wait 2");
    }

    /// <summary>Runs each command; returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        string printed = "";
        foreach (string c in commands)
        {
            printed += Host.Run(c);
        }
        return printed;
    }

    /// <summary>The game's log since the start (or since the last ClearLog).</summary>
    public string Log => mLog.ToString();

    public void ClearLog() => mLog.GetStringBuilder().Clear();

    public static RecordMgr Record => RecordMgr.Instance;

    public void Dispose()
    {
        Console.SetOut(mConsole);
    }
}
