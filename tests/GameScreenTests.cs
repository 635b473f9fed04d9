/*
 * Drives the free-play scene and its menus with Game.Run commands, and checks results through
 * Engine.AllObjects, the main camera's z, the printed "open" and "share" lines, and the saved data
 * folder. Move compares cubie positions before and after one notation move to find which cubies it
 * turned. Several tests leave a level with Escape and enter again, or quit and restart, to see
 * that a setting or count was kept.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class GameScreenTests {
    const string Play = "tap RubikGamePlayController ";

    /// <summary>
    /// Taps a level row on the main menu and waits for the game scene, so callers must be on the
    /// main menu.
    /// </summary>
    static void Enter(string level = "FreePlayLevel") => Game.Run("tap " + level + " RowSelected", "wait 1.5");

    static bool Shown(string name) => Engine.AllObjects.Any(g => g.name == name && g.activeInHierarchy);

    /// <summary>
    /// Sorting by name keeps index i on the same cubie across two calls, which Move needs to pair
    /// positions.
    /// </summary>
    static Vector3[] Cubies() => Engine.AllObjects.Where(g => g.GetComponent<RubikCubeIdentifier>() != null && g.activeInHierarchy)
        .OrderBy(g => g.name).Select(g => g.transform.position).ToArray();

    /// <summary>The cubies the move turned, where they were before it.</summary>
    static Vector3[] Move(string move) {
        Vector3[] before = Cubies();
        // The notation moves are tapped with the algorithms panel opened first; the 1.5 second
        // wait lets the turn end before positions are read again.
        Game.Run(Play + "AlgorithmsButtonPressed", Play + "RubikCubeFaceRotation " + move, "wait 1.5");
        Vector3[] after = Cubies();
        // Cubies that moved less than 0.05 units are left out; the positions returned are those
        // before the move.
        return before.Where((p, i) => (p - after[i]).magnitude > 0.05f).ToArray();
    }

    static float CameraZ() => Camera.main.transform.position.z;

    [Fact]
    public void NotationMovesTurnTheFaceThatLooksThatWay() {
        Game.Begin();
        Enter();
        Game.Run(Play + "AlgorithmsButtonPressed", Play + "RubikDisplayNotationsList");
        Assert.True(Shown("notationListPanel"));
        foreach (var (move, dir) in new[] { ("R", Vector3.right), ("L'", Vector3.left), ("U", Vector3.up), ("D'", Vector3.down), ("F", Vector3.forward), ("B", Vector3.back) }) {
            Vector3[] moved = Move(move);
            Assert.Equal(8, moved.Length);
            // The mean of the eight old positions must lie within 45 degrees of the expected
            // direction, which tells the turned layer apart from its opposite and from the side
            // layers.
            Vector3 centre = moved.Aggregate(Vector3.zero, (a, p) => a + p) / 8f;
            Assert.True(Vector3.Angle(centre, dir) < 45f, move + " turned the layer at " + centre);
            Assert.False(Shown("notationListPanel"));
        }
        // A slice move turns 8 cubies, a comma move 16, twice a single layer, and Y 26.
        Assert.Equal(8, Move("M").Length);
        Assert.Equal(16, Move("R,").Length);
        Assert.Equal(26, Move("Y").Length);
    }

    [Fact]
    public void NotationBeforeShuffleInALevelSaysPressShuffle() {
        Game.Begin();
        Enter("TimedLevel");
        // Before Shuffle in the timed level no cubie moves and a flash message asks for Shuffle.
        Assert.Empty(Move("R"));
        Assert.Contains("flashMessageText: Press Shuffle", Game.Screen());
    }

    [Fact]
    public void ZoomStaysWithinBoundsIsKeptAndDefaultBringsItBack() {
        Game.Begin();
        Enter();
        Game.Run("pinch out");
        Assert.Equal(-10f, CameraZ(), 3);          // without the zoom panel two fingers turn the cube
        // The zoom panel opens from the menu; two pinches out bring the camera from -10 to -8.
        Game.Run(Play + "MainMenuPressed", Play + "ZoomTapped", "pinch out", "pinch out");
        Assert.True(Shown("zoomPanel"));
        Assert.Equal(-8f, CameraZ(), 3);
        // Six pinches in end at -28, and a later pinch in leaves it there, so -28 is the far
        // limit.
        Game.Run("pinch in", "pinch in", "pinch in", "pinch in", "pinch in", "pinch in");
        Assert.Equal(-28f, CameraZ(), 3);
        // Leaving and entering keeps -28, so the zoom is stored; DefaultZoomPressed returns -10,
        // which is stored in turn.
        Game.Run("key Escape", "wait 1");
        Enter();
        Assert.Equal(-28f, CameraZ(), 3);
        Game.Run(Play + "ZoomTapped", "pinch in");
        Assert.Equal(-28f, CameraZ(), 3);
        Game.Run(Play + "DefaultZoomPressed", "wait 1");
        Assert.Equal(-10f, CameraZ(), 3);
        Game.Run("key Escape", "wait 1");
        Enter();
        Assert.Equal(-10f, CameraZ(), 3);
    }

    [Fact]
    public void ChosenBackgroundReplacesTheOldAndIsRemembered() {
        Game.Begin();
        Enter();
        Assert.True(Shown("BackgroundGrey(Clone)"));
        Game.Run(Play + "SelectBackgroundTapped");
        // Rows list Blue, Grey and Black in that order, so Background0 is blue, and its clone
        // replaces the grey one.
        Assert.Contains("nameText: Blue\nnameText: Grey\nnameText: Black", Game.Screen());
        Game.Run("tap Background0 RowSelected", "wait 0.1");
        Assert.True(Shown("BackgroundBlue(Clone)"));
        Assert.False(Shown("BackgroundGrey(Clone)"));
        Game.Run("key Escape", "wait 1");
        Enter();
        Assert.True(Shown("BackgroundBlue(Clone)"));
    }

    [Fact]
    public void InGameMenuItemsWork() {
        Game.Begin();
        Enter();
        Game.Run(Play + "MainMenuPressed");
        Assert.True(Shown("menuPanel"));
        Game.Run(Play + "ExitMainMenuPressed");
        Assert.False(Shown("menuPanel"));
        Vector3[] start = Cubies();
        Move("R");
        Game.Run(Play + "MainMenuPressed", Play + "ResetRubikCubeTapped", "wait 0.5");
        Assert.All(Cubies().Zip(start), c => Assert.True((c.First - c.Second).magnitude < 0.01f));
        // Menu items that leave the app print an "open" or "share" line, which Game.Run returns.
        Assert.Equal("open market://details?id=com.norrira.rubik_cube\n", Game.Run(Play + "MainMenuPressed", Play + "RateMeTapped"));
        Assert.StartsWith("share: Hey, found this amazing app", Game.Run(Play + "MainMenuPressed", Play + "ShareTappedFromMenu"));
        Game.Run(Play + "MainMenuPressed", Play + "BuyTheCubeTapped");
        Assert.True(Shown("countrySelectPanel"));
        Assert.Equal("open http://amzn.to/2jlZr2m\n", Game.Run("tap Country2 RowSelected"));
        Game.Run(Play + "MainMenuPressed", Play + "HelpPressed");
        Assert.True(Shown("helpPanel") && !Shown("menuPanel"));
        // The first Escape closes help and stays in scene 1; only the second returns to scene 0.
        Game.Run("key Escape", "wait 1");
        Assert.False(Shown("helpPanel"));
        Assert.Equal(1, Application.loadedLevel);
        Game.Run("key Escape", "wait 1");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void ShareWithABestTimeSharesTheSolvedTimeAndTheCustomCubeTheApp() {
        Game.Begin();
        Enter();
        // After these drags in free play, sharing from the timed level reports a solve time; the
        // custom cube level shares the app text instead.
        Game.Run("drag 250 560 250 700", "drag 250 700 250 560", "key Escape", "wait 1");
        Enter("TimedLevel");
        Assert.StartsWith("share: Solved Rubik Cube in 1 seconds :-)", Game.Run(Play + "MainMenuPressed", Play + "ShareTappedFromMenu"));
        Game.Run("key Escape", "wait 1");
        Enter("CustomCubeLevel");
        Assert.StartsWith("share: Hey, found this amazing app", Game.Run(Play + "MainMenuPressed", Play + "ShareTappedFromMenu"));
    }

    [Theory]
    [InlineData("Select4DCube", false)]
    [InlineData("Select2DCube", true)]
    public void HelpOnlyWhenTheCubeHasHelp(string select, bool hasHelp) {
        Game.Begin();
        Enter();
        // The help button and the help panel must both follow hasHelp; the 2D cube uses its own
        // help panel.
        Game.Run(Play + select, "wait 0.5");
        Assert.Equal(hasHelp, Shown("contextHelpButton"));
        Game.Run(Play + "HelpPressed");
        Assert.Equal(hasHelp, Shown("helpPanel") || Shown("rubik2DHelpPanel"));
    }

    [Fact]
    public void NewArrivalsShowOnTheFourthVisitOnly() {
        Game.Begin();
        // Entries into free play are counted on one data folder; only the fourth shows new
        // arrivals, whose two buttons open the background list and dimension select.
        for (int visit = 1; visit <= 5; visit++) {
            Enter();
            Assert.Equal(visit == 4, Shown("newArrivalsPanel"));
            if (visit == 4) {
                Game.Run(Play + "ShowChangeBackgroundFromNewArrivals");
                Assert.Contains("nameText: Black", Game.Screen());
                Game.Run(Play + "ShowDimensionSelectFromNewArrivals");
                Assert.True(Shown("selectDimensionPanel"));
            }
            Game.Run("key Escape", "key Escape", "wait 1");
        }
    }

    [Fact]
    public void InAppBannerAfterSevenEventsOpensItsLinkAndCounts() {
        Game.Begin();
        Enter();
        // Six resets show no banner and the seventh shows it.
        for (int i = 0; i < 6; i++) {
            Game.Run(Play + "ResetRubikCubeTapped");
        }
        Assert.False(Shown("inAppAdBannerPanel"));
        Game.Run(Play + "ResetRubikCubeTapped");
        Assert.True(Shown("inAppAdBannerPanel"));
        // The banner's message decides which page tapping it opens and which saved count must
        // grow: index 1 for the rating banner, 0 for the other.
        bool rateMe = Game.Screen().Contains("inAppAdBannerMessageText: Enjoying Rubik Cube?");
        string opened = Game.Run(Play + "InAppAdBannerTapped");
        Assert.False(Shown("inAppAdBannerPanel"));
        Assert.Equal(rateMe ? "open market://details?id=com.norrira.rubik_cube\n" : "open market://details?id=com.dalvaren.android2048blaze\n", opened);
        // Quitting writes inAppAdInfo.dat, read back here with BinaryFormatter.
        Engine.Quit();
        using (FileStream f = File.OpenRead(Path.Combine(Game.DataPath, "inAppAdInfo.dat"))) {
            RubikInAppAdInfoContainer info = (RubikInAppAdInfoContainer)new BinaryFormatter().Deserialize(f);
            Assert.True(info.allInAppAdInfo[rateMe ? 1 : 0].numUserInteractions > 0);
        }
    }

    /// <summary>With ads off (premium), banners keep coming: a dismissed one never shows again, also after a restart.</summary>
    [Fact]
    public void DismissedBannerIsNeverShownAgain() {
        Game.Begin();
        UnityEngine.Purchasing.UnityPurchasing.TestSetPaid(true);
        Game.Run("tap RubikGameController GoPremiumTapped", "wait 1");
        Enter();
        string dismissed = null;
        for (int shown = 0; shown < 6; shown++) {
            // After three banners the game quits and restarts on the same folder, so the dismissal
            // must come from saved data.
            if (shown == 3) {
                Engine.Quit();
                Game.Restart();
                Enter();
            }
            for (int i = 0; i < 8 && !Shown("inAppAdBannerPanel"); i++) {
                Game.Run(Play + "ResetRubikCubeTapped");
            }
            string message = Game.Screen().Split('\n').First(l => l.StartsWith("inAppAdBannerMessageText"));
            Assert.NotEqual(dismissed, message);
            // Only the first banner is dismissed forever; later ones are tapped, and none may
            // repeat its message line.
            Game.Run(Play + (dismissed == null ? "InAppAdBannerDismissForeverTapped" : "InAppAdBannerTapped"));
            dismissed ??= message;
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AdsNeverReadyGamePlaysOnAndPremiumHasNoAdContainer(bool paid) {
        Game.Begin();
        UnityEngine.Purchasing.UnityPurchasing.TestSetPaid(paid);
        Game.Run("tap RubikGameController GoPremiumTapped", "wait 1");
        TextWriter old = Console.Error;
        StringWriter log = new StringWriter();
        // Standard error is caught around the whole loop, so any logged exception fails the test.
        Console.SetError(log);
        try {
            Enter();
            Assert.Equal(!paid, Shown("adContainerPanel"));
            for (int i = 0; i < 10; i++) {
                // Ten rounds of menu, reset and background list, then 12 idle seconds; afterwards
                // R must still turn eight cubies.
                Game.Run(Play + "MainMenuPressed", "wait 1.2", Play + "ExitMainMenuPressed", Play + "ResetRubikCubeTapped", Play + "SelectBackgroundTapped", "key Escape");
            }
            Game.Run("wait 12");
            Assert.Equal(8, Move("R").Length);
        } finally {
            Console.SetError(old);
        }
        Assert.DoesNotContain("Exception", log.ToString());
    }
}
