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
        Run("click Button_start");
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

    /// <summary>A game of this level and these roles with no cubes on the board.</summary>
    protected void Game(int level, params int[] roles)
    {
        StartMain(level, roles);
        foreach (var town in gD.Town) town.Clear();
        foreach (var town in gD.Town) town.AddRange(new[] { 0, 0, 0, 0 });
    }

    /// <summary>Places the pawns, deals these hands and lets the menu be evaluated.</summary>
    protected void Arrange(int[] here, params int[][] hands)
    {
        gD.pHere = here.ToList();
        gD.pCard = hands.Select(h => h.ToList()).ToList();
        gD.spCard = hands.SelectMany(h => h).Where(c => c >= 48).OrderBy(c => c).ToList();
        Arranged();
    }

    protected static bool[] Menu() => Engine.Components.OfType<Button>().Where(b => b.gameObject.tag == "menuButton").OrderBy(b => b.gameObject.name).Select(b => b.interactable).ToArray();

    protected static int Live(string name) => Engine.Components.OfType<Button>().Count(b => b.gameObject.name == name && b.gameObject.activeInHierarchy);

    protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    protected static bool Shown(string name) => Engine.Components.Any(c => c.gameObject.name == name && c.gameObject.activeInHierarchy);
}
