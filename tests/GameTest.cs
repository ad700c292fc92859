using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts scene "Game" through the start program with fresh PlayerPrefs in a temp file.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string _prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected GameTest()
    {
        CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        PlayerPrefs.FilePath = _prefs;
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
    }

    /// <summary>Saves the level, then boots the game at it.</summary>
    protected void StartGame(int level = 0, int seed = 7)
    {
        PlayerPrefs.SetInt("LEVEL", level);
        UnityEngine.Random.InitState(seed);
        Player.Program.Boot(_prefs);
    }

    protected static string Run(string command)
    {
        return Player.Program.Execute(command);
    }

    public void Dispose()
    {
        File.Delete(_prefs);
    }
}
