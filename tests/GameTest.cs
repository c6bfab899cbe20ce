using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide scene, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the app through example/'s scene, with its saved data in a folder of its own
/// and a fixed seed, and plays it as a player would.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "ballgame-test-" + Guid.NewGuid().ToString("N"));
    protected readonly List<string> Logs = new List<string>();
    protected readonly List<string> Exceptions = new List<string>();
    protected Scene Scene;

    protected GameTest()
    {
        Application.logMessageReceived += OnLog;
        Application.persistentDataPath = DataPath;
    }

    void OnLog(string text, string stackTrace, LogType type)
    {
        Logs.Add(text);
        if (type == LogType.Exception) Exceptions.Add(text + "\n" + stackTrace);
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Host.Reset();
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }

    /// <summary>Starts the app; unless told otherwise the saved settings say the tutorial is done.</summary>
    protected Scene Start(bool tutorialDone = true, int seed = 1)
    {
        if (tutorialDone) PlayerPrefs.SetInt("TutDone", 1);
        return Scene = Scene.Load(DataPath, seed);
    }

    /// <summary>Quits and starts the app again on the same saved data.</summary>
    protected Scene Restart() { return Scene = Scene.Load(DataPath, 2); }

    /// <summary>Starts the app and a game from home.</summary>
    protected Scene Play(int seed = 1)
    {
        Start(true, seed);
        Press("Play");
        return Scene;
    }

    protected void Press(string name)
    {
        Assert.True(Scene.Press(name), name + " should be on screen:\n" + Scene.Describe());
        Run(0.1f);
    }

    protected void Tap() { Assert.True(Scene.Tap()); }

    protected void Run(float seconds) { Scene.Run(seconds); }

    protected void Contact(string kind)
    {
        Assert.True(Scene.Contact(kind), "no " + kind + " on the stage");
        Run(0.1f);
    }

    /// <summary>Passes baskets until such an item lies on the stage (star, reverse, luckyspin), then picks it up.</summary>
    protected void PickUp(string kind)
    {
        for (int i = 0; i < 400; i++)
        {
            if (Scene.Contact(kind))
            {
                Run(0.1f);
                return;
            }
            Contact("basket");
        }
        Assert.Fail("no " + kind + " came up");
    }

    /// <summary>Dies on a trap and lets the revival option (or the tutorial's revive) come up.</summary>
    protected void Die()
    {
        Contact("trap");
        Run(0.6f);
    }

    protected bool Shown(string name) { return Scene.Find(Scene.UIRoot, name).gameObject.activeInHierarchy; }
    protected string TextOf(string name) { return Scene.Find(Scene.UIRoot, name).GetComponent<UnityEngine.UI.Text>().text; }
    protected GameData Data { get { return DataController.Instance.Data; } }
    protected GameStats Stats { get { return DataController.Instance.Stats; } }
    protected PlayerController Player { get { return Scene.Player; } }
    protected StageManager Stage { get { return Scene.Stage; } }
    protected int Count(string logStart) { return Logs.Count(l => l.StartsWith(logStart)); }

    protected IEnumerable<TrapGroup> Groups()
    {
        for (int i = 0; i < Stage.transform.childCount; i++)
        {
            TrapGroup g = Stage.transform.GetChild(i).GetComponent<TrapGroup>();
            if (g != null && g.gameObject.activeSelf) yield return g;
        }
    }

    protected ParticleSystem Effect(Component owner, string name) { return Scene.Find(owner.transform, name).GetComponent<ParticleSystem>(); }
}
