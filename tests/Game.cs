// Test helper: starts the game as the start program does, in a fresh data folder, and runs its commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game {
    public static string DataPath;

    /// <summary>A new player: empty data folder, billing unpaid, Google Play signed out, then the main menu.</summary>
    public static void Begin(string lang = "en_US.UTF-8") {
        if (DataPath != null && Directory.Exists(DataPath)) {
            Directory.Delete(DataPath, true);   // the last test's folder
        }
        DataPath = Path.Combine(Path.GetTempPath(), "rubiktest-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("RUBIK_DATA", DataPath);
        Environment.SetEnvironmentVariable("LANG", lang);
        Restart();
    }

    /// <summary>The program started again on the same data folder.</summary>
    public static void Restart() {
        Engine.Reset();
        UnityEngine.Random.InitState(1);   // the same shuffles on every run
        UnityEngine.Purchasing.UnityPurchasing.TestSetPaid(false);
        GooglePlayGames.PlayGamesPlatform.TestReset();
        Run("wait 0.1");
        Commands.Start();
        Run("wait 1.5");
    }

    /// <summary>Runs commands; returns what they printed.</summary>
    public static string Run(params string[] lines) {
        TextWriter old = Console.Out;
        StringWriter sw = new StringWriter();
        Console.SetOut(sw);
        try {
            foreach (string l in lines) {
                Commands.Run(l);
            }
        } finally {
            Console.SetOut(old);
        }
        return sw.ToString();
    }

    /// <summary>Runs commands; returns what the game logged (standard error).</summary>
    public static string Log(params string[] lines) {
        TextWriter old = Console.Error;
        StringWriter sw = new StringWriter();
        Console.SetError(sw);
        try {
            Run(lines);
        } finally {
            Console.SetError(old);
        }
        return sw.ToString();
    }

    /// <summary>Taps notation moves one at a time, each turn let finish; returns what they printed.</summary>
    public static string Notation(string moves) {
        string printed = "";
        foreach (string m in moves.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
            printed += Run("tap RubikGamePlayController RubikCubeFaceRotation " + m, m.EndsWith(",") || "XYZ".Contains(m[0]) ? "wait 1.6" : "wait 0.8");
        }
        return printed;
    }

    public static string Screen() {
        return Run("screen");
    }

    /// <summary>The first component of type T on an active object.</summary>
    public static T Get<T>() where T : class {
        foreach (GameObject g in Engine.AllObjects) {
            if (g.activeInHierarchy && g.GetComponent<T>() != null) {
                return g.GetComponent<T>();
            }
        }
        return null;
    }
}
