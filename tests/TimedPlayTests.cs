// Timed play, best times, Google Play sign-in and leaderboards, sharing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using GooglePlayGames;
using Xunit;

/// <summary>
/// Each test begins with Game.Begin. The helpers below read the scramble the game picked and replay
/// its inverse through the notation buttons, so a timed solve can be finished on purpose.
/// </summary>
public class TimedPlayTests {
    /// <summary>
    /// Used to match the score lines that are printed after a 3x3 time is stored.
    /// </summary>
    const string Board3x3 = RubikGooglePlayIDS.leaderboard_3x3x3;

    /// <summary>The notation button undoing each 3x3 scramble token as the shuffle reads it ("R2": middle layer).</summary>
    static readonly Dictionary<string, string> Undo = "D:D' D':D U:U' U':U L:L' L':L R:R' R':R B:F' B':F F:B' F':B D2:E' D2':E U2:E' U2':E L2:M' L2':M R2:M R2':M' B2:S B2':S' F2:S F2':S'"
        .Split(' ').ToDictionary(p => p.Split(':')[0], p => p.Split(':')[1]);

    /// <summary>Taps Shuffle in the timed level; returns the fixed scramble it picked (its index is logged).</summary>
    static string[] Shuffle() {
        // Game.Log returns the text logged during the tap. If no "Shuffle Index: N" line appears,
        // Groups[1].Value is empty and int.Parse throws, which fails the test.
        string log = Game.Log("tap RubikGamePlayController ShuffleTapped");
        int index = int.Parse(Regex.Match(log, @"Shuffle Index: (\d+)").Groups[1].Value);
        // Reads the private instance field of the active controller through reflection. Only row 0
        // is used, and every token of the chosen entry must be a key of Undo.
        string[][] table = (string[][])typeof(RubikControllerBase).GetField("randomRotations3D", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(Game.Get<RubikControllerBase>());
        // Worked example: an entry "R U2'" gives ["R","U2'"]. Unscramble reverses this to U2', R
        // and maps it through Undo to "E R'".
        return table[0][index].Split(' ');
    }

    /// <summary>Taps the notation buttons that undo the scramble; returns what they printed.</summary>
    static string Unscramble(string[] scramble) =>
        Game.Notation(string.Join(" ", scramble.Reverse().Select(t => Undo[t]))) + Game.Run("wait 1");

    /// <summary>
    /// Index 1 is the 3x3 cube, since the table is ordered 2x2, 3x3, 4x4 and so on. Slot 0 holds
    /// the fastest time.
    /// </summary>
    static float[] Fastest3x3() => RubikGameController.GetInstance().GetFastestTimesForCube(1).bestTimes;

    /// <summary>
    /// When no timer line is present, Value is an empty string, so two such screens compare equal.
    /// </summary>
    static string Timer(string screen) => Regex.Match(screen, "timerText: .*").Value;

    [Fact]
    public void TimedLevelShufflesFastTimesTheSolveRecordsAndReportsIt() {
        Game.Begin();
        Game.Run("tap TimedLevel RowSelected", "wait 1");
        string[] scramble = Shuffle();
        // Waits about 0.3 s per scramble token, rounded up, so the shuffle can finish; for
        // example, 20 tokens give "wait 6". The following Undo tap must leave the cube scrambled,
        // as the checks below require.
        Game.Run("wait " + Math.Ceiling(scramble.Length * 0.3), "tap RubikGamePlayController UndoPressed");
        string shuffled = Game.Screen();
        Assert.Contains("Cube is scrambled", shuffled);
        Assert.Contains("Moves: 0", shuffled);
        Assert.Contains("timerText: 00:00.0", shuffled);
        // A horizontal drag on the cube is one face turn. It counts as move 1 and starts the
        // timer.
        string turned = Game.Run("drag 300 560 420 560", "screen");
        Assert.Contains("Moves: 1", turned);
        Assert.DoesNotContain("timerText: 00:00.0", turned);

        // After 2 s the drag's turn is undone, which restores the shuffled state, and the replayed
        // inverse scramble then solves the cube. The output of both runs is joined so the score
        // line can be checked.
        string printed = Game.Run("wait 2", "tap RubikGamePlayController UndoPressed", "wait 0.5") + Unscramble(scramble);
        string solved = Game.Screen();
        // The range allows for the 2 s wait plus the replay time.
        float time = Fastest3x3()[0];
        Assert.InRange(time, 3f, 60f);
        Assert.Contains("solvedShareText: Solved in " + RubikUtility.RubikFormattedTime(time), solved);
        // If the timer text is unchanged 2 s later, the timer stopped when the cube was solved.
        Assert.Equal(Timer(solved), Timer(Game.Run("wait 2", "screen")));
        // The score is sent in whole milliseconds, and the cast truncates it: 4.5678 s becomes
        // 4567.
        long ms = (long)(time * 1000);
        Assert.Contains("Google Play: score " + ms + " on " + Board3x3, printed);

        // Reading the list again after Game.Restart checks that the best time was kept across the
        // restart.
        Game.Restart();
        Game.Run("tap TimedLevel RowSelected", "wait 1", "tap RubikGamePlayController ShowBestTimesTapped");
        Assert.Contains("BestTime1: 1.   " + RubikUtility.RubikFormattedTime(time), Game.Screen());
    }

    [Fact]
    public void TurningOnlyTheWholeCubeStartsTheTimerNineSecondsLaterInEachRound() {
        Game.Begin();
        Game.Run("tap TimedLevel RowSelected", "wait 1");
        string[] scramble = Shuffle();
        Game.Run("wait 10");
        // This drag turns the whole cube rather than a face. The checks below show the timer is
        // still zero at 7.5 s, "Timer starting..." flashes at 8.5 s with the timer still zero, and
        // the timer is running by 10 s.
        Game.Run("drag 100 300 250 350", "wait 7.5");
        string before = Game.Screen();
        Assert.DoesNotContain("Timer starting...", before);
        Assert.Contains("timerText: 00:00.0", before);
        Assert.Contains("flashMessageText: Timer starting...", Game.Run("wait 1", "screen"));
        Assert.Contains("timerText: 00:00.0", Game.Screen());
        Assert.DoesNotContain("timerText: 00:00.0", Game.Run("wait 1.5", "screen"));
        // A face turn followed by Undo, then the inverse scramble, finishes the first round.
        Game.Run("drag 300 560 420 560", "tap RubikGamePlayController UndoPressed", "wait 0.5");
        Unscramble(scramble);
        Assert.Contains("solvedShareText", Game.Screen());
        // The second round shuffles again and times from a fresh whole-cube turn. If the flash at
        // 9.5 s and a timer of 0 or 1 whole seconds at 10.5 s both appear, the delay restarted for
        // this round.
        Game.Run("key Escape", "tap RubikGamePlayController MiniShuffleTapped", "tap RubikGamePlayController ShuffleTapped", "wait 10", "drag 100 300 250 350", "wait 8.5");
        Assert.Contains("flashMessageText: Timer starting...", Game.Run("wait 1", "screen"));
        Assert.Matches(@"timerText: 00:0[01]\.", Game.Run("wait 1", "screen"));
    }

    [Fact]
    public void BestTimesPanelListsTheFiveFastestAndTheirAverage() {
        Game.Begin();
        Game.Run("tap TimedLevel RowSelected", "wait 1");
        RubikGameController game = RubikGameController.GetInstance();
        foreach (float t in new[] { 30f, 10f, 20f }) {
            // Stores times directly in the 3x3 table without a solve. They are given out of order
            // to check that the table sorts them.
            game.UpdateLeaderBoardLevelInfo(t, 1);
        }
        string three = Game.Run("tap RubikGamePlayController ShowBestTimesTapped", "screen", "tap RubikGamePlayController HideBestTimesTapped");
        // Empty slots show " - ", and the average stays " - " while fewer than five times are
        // stored.
        Assert.Contains("BestTime1: 1.   00:10.0\nBestTime2: 2.   00:20.0\nBestTime3: 3.   00:30.0\nBestTime4: 4.    - \nBestTime5: 5.    - \naverageTimeText: Average Time:  - ", three);
        game.UpdateLeaderBoardLevelInfo(40f, 1);
        game.UpdateLeaderBoardLevelInfo(50f, 1);
        // With five times stored, the average is (10+20+30+40+50)/5 = 30 s, shown as 00:30.0.
        Assert.Contains("BestTime5: 5.   00:50.0\naverageTimeText: Average Time: 00:30.0", Game.Run("tap RubikGamePlayController ShowBestTimesTapped", "screen"));
    }

    [Fact]
    public void SignInReportsStoredBestsOnTheirBoardsAndTheButtonShowsThem() {
        Game.Begin();
        RubikGameController game = RubikGameController.GetInstance();
        game.UpdateLeaderBoardLevelInfo(12.5f, 0); // 2x2 (the table is indexed 2x2, 3x3, 4x4 ...)
        game.UpdateLeaderBoardLevelInfo(20f, 1);   // 3x3
        game.UpdateLeaderBoardLevelInfo(90f, 3);   // 5x5
        game.UpdateLeaderBoardLevelInfo(45f, 8);   // holey
        // Entering the timed level signs in and reports each stored best as a millisecond score on
        // its own board, for example 12.5 s becomes 12500.
        string printed = Game.Run("tap TimedLevel RowSelected", "wait 1");
        Assert.Contains("Google Play: score 12500 on " + RubikGooglePlayIDS.leaderboard_2x2x2, printed);
        Assert.Contains("Google Play: score 20000 on " + Board3x3, printed);
        Assert.Contains("Google Play: score 90000 on " + RubikGooglePlayIDS.leaderboard_5x5x5, printed);
        Assert.Contains("Google Play: score 45000 on " + RubikGooglePlayIDS.leaderboard_holey_3d, printed);
        // The exact output lists only the four boards that hold a time, in table order. Replace
        // removes carriage returns so line endings do not matter.
        Assert.Equal("Google Play: LEADERBOARD_2X2X2_ID: 12500\nGoogle Play: LEADERBOARD_3X3X3_ID: 20000\nGoogle Play: LEADERBOARD_5X5X5_ID: 90000\nGoogle Play: LEADERBOARD_HOLEY_3D_ID: 45000\n",
            Game.Run("tap RubikGamePlayController ShowLeaderBoardTapped").Replace("\r", ""));
    }

    [Fact]
    public void FailedSignInSaysUnableToConnectInTheChosenLanguage() {
        Game.Begin();
        // Forces sign-in to fail, so the level shows its connection message instead of reporting
        // scores.
        PlayGamesPlatform.RefuseSignIn = true;
        Game.Run("tap RubikGameController ChangeLanguage 1", "tap TimedLevel RowSelected", "wait 0.5");
        Assert.Contains("flashMessageText: Não foi possível conectar. Verifique sua conexão e tente novamente.", Game.Screen());
        // Without sign-in, the leaderboard button prints only this one line.
        Assert.Equal("Google Play: not signed in\n", Game.Run("tap RubikGamePlayController ShowLeaderBoardTapped").Replace("\r", ""));
    }

    [Fact]
    public void SharePanelButtonSharesTheSolvedTime() {
        Game.Begin();
        Game.Run("tap TimedLevel RowSelected", "wait 1");
        string[] scramble = Shuffle();
        // The 4 s wait between the face turn and its undo makes the solve last several seconds.
        Game.Run("wait 10", "drag 300 560 420 560", "wait 4", "tap RubikGamePlayController UndoPressed", "wait 0.5");
        Unscramble(scramble);
        // The share text gives whole seconds, so the expected value is rounded the same way; for
        // example, 6.4 s becomes 6.
        int seconds = UnityEngine.Mathf.RoundToInt(Fastest3x3()[0]);
        Assert.Contains("share: Solved Rubik Cube in " + seconds + " seconds :-). Beat it if you can!", Game.Run("tap RubikGamePlayController SolvedSharePressed"));
        // Sharing closes the solved panel.
        Assert.DoesNotContain("solvedShareText", Game.Screen());
    }

    [Fact]
    public void FreePlayBestMovesIntoTheTimedTable() {
        Game.Begin();
        // In free play, one face turn is made and undone after 3 s; Escape then returns to the
        // menu, which shows a best time.
        Game.Run("tap FreePlayLevel RowSelected", "wait 1", "drag 300 560 420 560", "wait 3", "tap RubikGamePlayController UndoPressed", "wait 1", "key Escape", "wait 1");
        // \S+ captures the formatted time. The value is empty when the line is missing, which the
        // next assert rejects.
        string best = Regex.Match(Game.Screen(), @"bestTimeText: Best: (\S+)").Groups[1].Value;
        Assert.NotEqual("", best);
        // Entering the timed level puts the free-play best in the timed table's first slot and
        // reports it to the 3x3 board.
        string printed = Game.Run("tap TimedLevel RowSelected", "wait 1", "tap RubikGamePlayController ShowBestTimesTapped");
        Assert.Contains("BestTime1: 1.   " + best, Game.Screen());
        Assert.Contains("Google Play: score " + (long)(Fastest3x3()[0] * 1000) + " on " + Board3x3, printed);
        Game.Run("tap RubikGamePlayController HideBestTimesTapped", "key Escape", "wait 1");
        // Once moved, the free-play best is no longer shown on the menu.
        Assert.DoesNotContain("bestTimeText", Game.Screen());
    }

    /// <summary>RubikFastestTimes.UpdateFastestTime: times before, the new time, times after and the rank returned.</summary>
    [Theory]
    [InlineData("10 12 15 18 20", 11f, "10 11 12 15 18", 1)]   // inserted: the slower ones shift down, the fifth drops
    [InlineData("10 12 15 -1 -1", 20f, "10 12 15 20 -1", 3)]   // slowest so far takes the first empty slot
    [InlineData("10 12 15 -1 -1", 12f, "10 12 12 15 -1", 2)]   // a tie goes after the equal time
    [InlineData("10 12 15 18 20", 19f, "10 12 15 18 19", 4)]   // into the fifth slot
    [InlineData("10 12 15 18 20", 25f, "10 12 15 18 20", -1)]  // slower than all five: not kept
    public void FastestTimesKeepTheFiveFastestInOrder(string before, float time, string after, int rank) {
        // bestTimes is replaced as a whole, so each row sets its own five slots, with -1 marking
        // an empty slot.
        RubikFastestTimes times = new RubikFastestTimes(-1);
        // InvariantCulture keeps the parsing independent of the machine's number format.
        times.bestTimes = before.Split(' ').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        // The rank is the zero-based slot where the time lands, for example 11 lands between 10
        // and 12 at index 1. It is -1 when the time is slower than all five.
        Assert.Equal(rank, times.UpdateFastestTime(time));
        Assert.Equal(after, string.Join(" ", times.bestTimes.Select(x => x.ToString(CultureInfo.InvariantCulture))));
        // mostRecentTime is set even when the time is not kept, as in the row with 25.
        Assert.Equal(time, times.mostRecentTime);
    }
}
