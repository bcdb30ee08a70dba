using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of every test: a fresh temp persistentDataPath, console capture, and the player's moves through the host.
public abstract class GameTest : IDisposable
{
    protected readonly string dataDir;
    readonly StringWriter console = new StringWriter();
    readonly TextWriter oldOut;
    bool started;

    protected GameTest()
    {
        // Each test gets its own directory, and the environment variable points the game at it, so
        // progress saved by one test never shows up in another.
        dataDir = Path.Combine(Path.GetTempPath(), "traffic-racer-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataDir);
        Environment.SetEnvironmentVariable("TRAFFIC_RACER_DATA", dataDir);
        oldOut = Console.Out;
        // Console output is captured so `log` can be asserted on, and restored in Dispose.
        Console.SetOut(console);
    }

    public void Dispose()
    {
        // Quit comes before the console and the directory are reset, so anything written or saved
        // on quitting still goes to this test's capture and directory.
        if (started) { Player.quit(); }
        Console.SetOut(oldOut);
        Environment.SetEnvironmentVariable("TRAFFIC_RACER_DATA", null);
        // A directory that can't be deleted is left behind rather than failing a test that already
        // passed.
        try { Directory.Delete(dataDir, true); } catch (IOException) { }
    }

    // everything Debug/OpenURL wrote since the test began
    protected string log { get { return console.ToString(); } }

    // a fresh launch; a game still running is quit first (Game.start forgets its objects without OnDisable otherwise)
    protected void start(string scene = "loadingMenu")
    {
        // Quitting before a relaunch lets a test restart the same data directory, as a player
        // reopening the game would.
        if (started) { Player.quit(); }
        started = true;
        Game.start(scene);
    }

    // clicks the active object of that name ("name#N": the N-th), then runs one frame
    protected void click(string name)
    {
        Assert.True(Program.click(name), "nothing active named '" + name + "'\n" + Screen.show());
        Player.frame();
    }

    protected void frames(int n) { Player.frames(n); }

    protected void wait(float seconds) { Player.wait(seconds); }

    protected string screen() { return Screen.show(); }

    protected string scene { get { return Player.sceneName; } }

    // runs frames until the scene is `name` (at most `seconds`)
    protected void waitScene(string name, float seconds = 10f)
    {
        // The budget counts 60 frames per second, so the default 10 s allows at most 600 frames.
        for (int i = 0; i < seconds * 60 && Player.sceneName != name; i++) { Player.frame(); }
        Assert.Equal(name, Player.sceneName);
        // One more frame after arriving, so the new scene has run a frame before the caller acts
        // on it.
        Player.frame();
    }

    // the first component T in the current scene, active or not
    protected static T find<T>() where T : Component
    {
        foreach (GameObject root in Player.sceneObjects())
        {
            T t = findIn<T>(root.transform);
            if (t != null) { return t; }
        }
        return null;
    }

    static T findIn<T>(Transform t) where T : Component
    {
        // Depth-first, a parent before its children, roots in scene order; the first match wins.
        T c = t.GetComponent<T>();
        if (c != null) { return c; }
        for (int i = 0; i < t.childCount; i++)
        {
            c = findIn<T>(t.GetChild(i));
            if (c != null) { return c; }
        }
        return null;
    }

    // the player's way to the garage: menu → Play → loadingGarage → garage
    protected void toGarage()
    {
        start("menu");
        frames(2);
        click("PlayButton");
        waitScene("garage");
        wait(0.5f);
    }

    // the player's way to a race: garage → Play → Career → Level 1 → Next → One way → Next → City → Start → loadingRace → race
    protected void toRace()
    {
        toGarage();
        foreach (string b in new[] { "PlayButton", "CareerButton", "Level1", "LevelNextButton", "OneWayButton", "GameTypeNextButton", "CityButton", "StartRaceButton" })
        {
            click(b);
        }
        waitScene("race");
        wait(0.5f);
    }
}
