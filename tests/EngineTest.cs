using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is global, so one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from nothing loaded, with the example's scenes registered, a fixed random seed,
/// its own highscore file and the log caught in m_log.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly StringWriter m_log = new StringWriter();
    readonly TextWriter m_console = Console.Out;
    readonly string m_prefsFile = Path.GetTempFileName();

    protected EngineTest()
    {
        Host.Reset();
        Scenes.Register();
        UnityEngine.Random.InitState(7);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", m_prefsFile);
        Console.SetOut(m_log);
    }

    public void Dispose()
    {
        Console.SetOut(m_console);
        File.Delete(m_prefsFile);
    }

    /// <summary>
    /// Typed commands, as the example takes them.
    /// </summary>
    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Program.Run(line);
    }

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}
