using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game keeps its state in statics, so each test starts the example afresh, at the Title
/// scene, with PlayerPrefs in a folder of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter screen = new StringWriter();
    protected readonly gameData gD = new gameData();
    readonly string folder = Directory.GetCurrentDirectory();

    protected GameTest()
    {
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        Engine.Out = screen;
        Restart();
        Player.Start();
    }

    /// <summary>No script may throw along the way.</summary>
    public void Dispose()
    {
        Directory.SetCurrentDirectory(folder);
        Xunit.Assert.DoesNotContain("exception ", screen.ToString());
    }

    /// <summary>Drops the singletons' cached instances, as a new start of the program does.</summary>
    protected static void Restart()
    {
        typeof(SavableSingleton<SaveData>).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(SavableSingleton<ClearData>).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    protected static void Run(params string[] lines)
    {
        foreach (var line in lines) Player.Run(line);
    }

    /// <summary>New game at the level, one player for each role, to Main's first turn.</summary>
    protected static mainScript StartMain(int level, params int[] roles)
    {
        Run("onClickStartButton", "onClickLevelButton " + level, "onClickNumButton " + roles.Length);
        foreach (int role in roles) Run("toggle Toggle_job" + role);
        Run("onClickStartButton");
        return Engine.Components.OfType<mainScript>().Single();
    }

    /// <summary>After the test arranges gameData, lets Main's Update evaluate the menu again.</summary>
    protected static void Arranged()
    {
        GameFlags.menuEnabled = false;
        Engine.Frame(0.1f);
        GameFlags.menuEnabled = true;
        Engine.Frame(0.1f);
    }

    protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    protected static bool Shown(string name) => Engine.Components.Any(c => c.gameObject.name == name && c.gameObject.activeInHierarchy);
}
