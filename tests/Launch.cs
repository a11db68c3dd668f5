using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A launch of the game from the start's own code, on a machine that has never run it unless the
/// saved preferences are kept; typed lines as a player types them.
/// </summary>
public sealed class Launch : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    static Launch()
    {
        Environment.SetEnvironmentVariable("GAME_PREFS", Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt"));
    }

    public Launch(bool keepPrefs = false, Action before = null)
    {
        Engine.Reset();
        if (!keepPrefs) PlayerPrefs.DeleteAll();
        before?.Invoke();
        UnityEngine.Random.InitState(3);
        Console.SetOut(output);
        Scenes.Open();
    }

    public static void Prefs(params (string key, object value)[] values)
    {
        foreach ((string key, object value) in values)
        {
            if (value is int i) PlayerPrefs.SetInt(key, i);
            else if (value is float f) PlayerPrefs.SetFloat(key, f);
            else PlayerPrefs.SetString(key, (string)value);
        }
    }

    public void Do(params string[] lines)
    {
        foreach (string line in lines) Commands.Run(line);
    }

    public string Output { get { return output.ToString(); } }

    /// <summary>What `look` prints now.</summary>
    public string Screen()
    {
        int start = output.GetStringBuilder().Length;
        Commands.Look();
        return output.ToString().Substring(start);
    }

    public T Find<T>() where T : Component { return UnityEngine.Object.FindObjectOfType<T>(); }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.True(Engine.Exceptions == 0, "a script threw:\n" + Output);
    }
}
