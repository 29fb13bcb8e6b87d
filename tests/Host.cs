/*
 * Base class for the game tests. Before each test it resets the engine, PlayerPrefs and message
 * listeners and starts capturing every Unity log line. Dispose fails the test if any exception was
 * logged, unless ExpectExceptions is set. The helpers build the Test scene, count logged lines
 * such as sound plays, and simulate dragging an item onto a target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Holds every log line in order; exceptions are stored with an "Exception: " prefix so Dispose
    /// can find them.
    /// </summary>
    protected readonly List<string> Log = new List<string>();
    protected bool ExpectExceptions;

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        MessageCenter.ClearMsgListener();
        Application.logMessageReceived += OnLog;
    }

    void OnLog(string text, string stack, LogType type) { Log.Add(type == LogType.Exception ? "Exception: " + text : text); }

    protected static string Active { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

    /// <summary>
    /// Loads the "Test" scene and adds a camera tagged MainCamera before calling build, so the
    /// scene's objects find a main camera.
    /// </summary>
    protected static void Scene(Action build)
    {
        Scenes.Load("Test", () =>
        {
            Scenes.Add<Camera>("Main Camera").tag = "MainCamera";
            build();
        });
    }

    protected static int FramesUntil(Func<bool> condition)
    {
        int n = 0;
        // Stops after 2000 frames, so it returns 2000 if the condition never becomes true and 0 if
        // it is true at once.
        for (; !condition() && n < 2000; n++) Engine.Frame();
        return n;
    }

    /// <summary>
    /// This is a substring match, so a sound name also counts plays of any longer name that begins
    /// with it.
    /// </summary>
    protected int Played(string sound) { return Count("AudioSource.Play(" + sound); }

    protected int Count(string text) { return Log.Count(l => l.Contains(text)); }

    protected int Index(string text) { return Log.FindIndex(l => l.Contains(text)); }

    /// <summary>
    /// Sends, in order, a press, a trigger entry with the target's collider, and a release, as a
    /// real drag onto the target would.
    /// </summary>
    protected static void Drop(Component item, GameObject on)
    {
        item.SendMessage("OnMouseDown");
        item.SendMessage("OnTriggerEnter2D", on.GetComponent<Collider2D>());
        item.SendMessage("OnMouseUp");
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Engine.Reset();
        // Runs after unsubscribing, so anything logged by the final Reset is not checked.
        if (!ExpectExceptions) Assert.DoesNotContain(Log, l => l.StartsWith("Exception: "));
    }
}
