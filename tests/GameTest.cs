using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps static state (PlayerPrefs, static events): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from empty PlayerPrefs kept in the temp folder, builds its scene with the
/// start's own scene code and drives it with the start's commands.
/// </summary>
public abstract class GameTest
{
    private readonly StringWriter console = new StringWriter();

    // Per weapon: name, the three upgrade prices, the base move level and the four reload levels.
    public static readonly object[][] Ladders =
    {
        new object[] { "Crossbow", new[] { 50, 100, 150 }, 2, new[] { 1f, 0.95f, 0.9f, 0.85f } },
        new object[] { "Pistol", new[] { 200, 300, 400 }, 5, new[] { 0.8f, 0.75f, 0.7f, 0.65f } },
        new object[] { "Rifle", new[] { 500, 600, 800 }, 9, new[] { 0.6f, 0.55f, 0.5f, 0.45f } },
        new object[] { "DoubleBarrel", new[] { 1000, 1400, 1800 }, 13, new[] { 0.4f, 0.35f, 0.3f, 0.25f } },
        new object[] { "MiniGun", new[] { 2200, 3000, 3800 }, 17, new[] { 0.2f, 0.15f, 0.1f, 0.05f } },
    };

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".txt"));
        Scenes.Register();
        Run("release");
        PlayerPrefs.DeleteAll();
        Console.SetOut(console);
    }

    protected static void Run(string command)
    {
        Assert.True(Program.Run(command), command);
    }

    /// <summary>The sounds played since the last call.</summary>
    protected string Sounds()
    {
        string played = console.ToString();
        console.GetStringBuilder().Clear();
        return played;
    }

    protected static SelectWeaponManager Manager => UnityEngine.Object.FindObjectOfType<SelectWeaponManager>();
    protected static Text Label(string name) => Program.Field<Text>(Manager, name);
    protected static PlayerDriver Driver => UnityEngine.Object.FindObjectOfType<PlayerDriver>();
    protected static GameManager Round => UnityEngine.Object.FindObjectOfType<GameManager>();

    /// <summary>Holds the finger for the given seconds and counts the distinct shots seen.</summary>
    protected static int ShotsFired(float seconds)
    {
        HashSet<GameObject> seen = new HashSet<GameObject>();
        for (int frame = 0; frame < Math.Round(seconds * 60); frame++)
        {
            Program.Frame();
            foreach (CircleCollider2D shot in UnityEngine.Object.FindObjectsOfType<CircleCollider2D>())
            {
                if (shot.gameObject.name.EndsWith("(Clone)")) seen.Add(shot.gameObject);
            }
        }
        return seen.Count;
    }
}
