/*
 * Checks the Fridrich tutorial screens against RubikCubeFridrichTutorial's own data: each level's
 * menu pages, playing a row, stepping between tutorials, and the list opened inside free play.
 * ColorItTests.Shown gives six colours per cubie at index cubie * 6 + face, which Solved and
 * YellowMask read. The last test plays every tutorial's helpString through Game.Notation, requires
 * a solved cube, and compares the starting colours with the tutorial's diagram data.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FridrichTests {
    static RubikTutorialInfo Tutorial(int level, int index) => RubikCubeFridrichTutorial.GetTutorial(level, index);

    static void OpenLevel(int level) {
        Game.Run("tap FridrichLevel RowSelected", "wait 1", "tap RubikFridriechController FridrichLevelSelected " + level);
    }

    /// <summary>Each side of the cube shows one colour.</summary>
    static bool Solved(RubikCubeColors[] shown) {
        // For each side index, takes that face's colour on every cubie, drops RubikCubeDefault
        // entries and needs exactly one colour left; a side with no coloured face fails.
        return Enumerable.Range(0, 6).All(side => Enumerable.Range(0, shown.Length / 6)
            .Select(i => shown[i * 6 + side]).Where(c => c != RubikCubeColors.RubikCubeDefault).Distinct().Count() == 1);
    }

    /// <summary>
    /// The yellow mask of the top layer as RubikCubeFridrichTutorial tells it, the front being the side towards the
    /// player (the cube's -z, the game's B): the places are found by the faces a solved cube shows.
    /// </summary>
    static int YellowMask(RubikCubeColors[] shown, RubikCubeColors[] solved) {
        // Layer of cubie i on one axis, read from the solved cube: -1 if its neg face is coloured,
        // 1 if its pos face is, 0 for the middle layer.
        int Axis(int i, int neg, int pos) => solved[i * 6 + neg] != RubikCubeColors.RubikCubeDefault ? -1 : solved[i * 6 + pos] != RubikCubeColors.RubikCubeDefault ? 1 : 0;
        // The top layer is the one whose face 4 is coloured; First finds the cubie at column x,
        // row z and throws if there is none.
        int Place(int x, int z) => Enumerable.Range(0, 27).First(i => Axis(i, 5, 4) == 1 && Axis(i, 2, 3) == x && Axis(i, 1, 0) == z);
        bool Yellow(int x, int z, int face) => shown[Place(x, z) * 6 + face] == RubikCubeColors.RubikYellow;
        int mask = 0;
        // Bits 0–8 are the top faces, row k running from z = 1 to z = -1 and column c from x = -1
        // to 1; for example k = 1, c = 2 is x = 1, z = 0, bit 5.
        for (int k = 0; k < 3; k++) {
            for (int c = 0; c < 3; c++) {
                mask |= Yellow(c - 1, 1 - k, 4) ? 1 << (k * 3 + c) : 0;
            }
            // Bits 9–20 are the side stickers around the top layer: face 0 at z = 1, face 2 at x =
            // -1, face 3 at x = 1, face 1 at z = -1, giving 21 bits, one per indicator.
            mask |= (Yellow(k - 1, 1, 0) ? 1 << (9 + k) : 0) | (Yellow(-1, 1 - k, 2) ? 1 << (12 + k) : 0)
                  | (Yellow(1, 1 - k, 3) ? 1 << (15 + k) : 0) | (Yellow(k - 1, -1, 1) ? 1 << (18 + k) : 0);
        }
        return mask;
    }

    [Fact]
    public void MenuListsFourToAPageWithDiagramsAndImagesAndGoesBack() {
        Game.Begin();
        OpenLevel(3);
        Assert.Equal(3, Application.loadedLevel);
        string page = Game.Screen();
        Assert.All(new[] { "Level0Button: F2L", "Level4Button: PLL", "RandomButton: Random", "BackButton: Back" }, button => Assert.Contains(button, page));
        Assert.Contains("nameText: " + Tutorial(3, 0).helpString, page);
        Assert.Contains("diagramText: " + Tutorial(3, 3).diagramText, page);
        Assert.DoesNotContain(Tutorial(3, 4).helpString, page);
        Assert.Contains("pageNumText: 1 / 3", page);
        RubikFridrichAlgoPanel row = GameObject.Find("FridrichRow1").GetComponent<RubikFridrichAlgoPanel>();
        Image[] lights = row.diagramController.rubikYellowIndicators;
        // Bit i of the row's diagramStatus must match whether indicator i has the active colour.
        Assert.All(Enumerable.Range(0, 21), i => Assert.Equal((Tutorial(3, 1).diagramStatus >> i & 1) == 1, lights[i].color == row.diagramController.activeColor));
        Game.Run("tap algoInfoPanelController NextPressed", "tap algoInfoPanelController NextPressed", "tap algoInfoPanelController NextPressed");
        Assert.Contains("pageNumText: 3 / 3", Game.Screen());
        Assert.Contains("nameText: " + Tutorial(3, 9).helpString, Game.Screen());
        Assert.Null(GameObject.Find("FridrichRow2"));
        Game.Run("tap algoInfoPanelController PreviousPressed");
        Assert.Contains("pageNumText: 2 / 3", Game.Screen());
        // After choosing level 4 and one Next, FridrichRow2 is checked against pllImages[6], the
        // seventh tutorial at four rows a page.
        Game.Run("tap RubikFridriechController FridrichLevelSelected 4", "tap algoInfoPanelController NextPressed");
        Assert.Same(RubikGameController.GetInstance().pllImages[6], GameObject.Find("FridrichRow2").GetComponent<RubikFridrichAlgoPanel>().pllImage.sprite);
        Game.Run("tap RubikFridriechController FridrichLevelSelected 0");
        // The row object found for level 3 is reused; for level 0 it shows neither a diagram nor
        // an image.
        Assert.False(row.diagramController.gameObject.activeSelf || row.pllImage.gameObject.activeSelf);
        Game.Run("key Escape", "wait 1");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void RowPlaysTheCaseWithItsHelpAndTheDragsSolveIt() {
        Game.Begin();
        OpenLevel(0);
        Game.Run("tap FridrichRow2 RowSelected", "wait 2");
        Assert.Equal(RubikUtility.RubikCubeColorsFromString(Tutorial(0, 2).colorInfo), ColorItTests.Shown());
        Assert.False(Solved(ColorItTests.Shown()));
        Game.Run("tap RubikGamePlayController HelpPressed");
        Assert.Contains("sequenceText: R U R'", Game.Screen());
        Game.Run("drag 389 541 355 656", "drag 355 656 141 654", "drag 355 656 389 541");
        Assert.True(Solved(ColorItTests.Shown()));
    }

    [Fact]
    public void NextPreviousRandomAndBackToTheSamePage() {
        Game.Begin();
        OpenLevel(1);
        // On page two, row 1 is tutorial 5, shown 1-based as "6 / 7".
        Game.Run("tap algoInfoPanelController NextPressed", "tap FridrichRow1 RowSelected", "wait 2");
        Assert.Contains("fridrichProgressText: 6 / 7", Game.Screen());
        // The second Next is past the last tutorial and leaves the progress at "7 / 7".
        Game.Run("tap RubikGamePlayController NextPressed", "wait 1", "tap RubikGamePlayController NextPressed", "wait 1");
        Assert.Contains("fridrichProgressText: 7 / 7", Game.Screen());
        Assert.Equal(RubikUtility.RubikCubeColorsFromString(Tutorial(1, 6).colorInfo), ColorItTests.Shown());
        Game.Run("tap RubikGamePlayController PreviousPressed", "wait 1");
        Assert.Contains("fridrichProgressText: 6 / 7", Game.Screen());
        Assert.Equal(RubikUtility.RubikCubeColorsFromString(Tutorial(1, 5).colorInfo), ColorItTests.Shown());
        // Escape returns to the menu on the page holding the last played tutorial.
        Game.Run("key Escape", "wait 1");
        Assert.Equal(3, Application.loadedLevel);
        Assert.Contains("pageNumText: 2 / 2", Game.Screen());
        Assert.Contains("nameText: " + Tutorial(1, 6).helpString, Game.Screen());
        Game.Run("tap RubikFridriechController RandomTutorialPressed", "wait 2");
        RubikUIController ui = Game.Get<RubikUIController>();
        // A random tutorial hides the previous button and the progress text; its colours match one
        // of level 1's seven tutorials.
        Assert.False(ui.fridrichPreviousButton.activeSelf || ui.fridrichProgressText.gameObject.activeSelf);
        Assert.Contains(Enumerable.Range(0, 7), i => RubikUtility.RubikCubeColorsFromString(Tutorial(1, i).colorInfo).SequenceEqual(ColorItTests.Shown()));
    }

    [Fact]
    public void GamePlayAlgorithmsPanelListsALevelAndPlaysARow() {
        Game.Begin();
        Game.Run("tap FreePlayLevel RowSelected", "wait 1", "tap RubikGamePlayController AlgorithmsButtonPressed", "tap RubikGamePlayController RubikFridrichDisplayAlgoList 4");
        Assert.Contains("nameText: " + Tutorial(4, 3).helpString, Game.Screen());
        Game.Run("tap fridrichAlgoInfoPanel NextPressed");
        Assert.Contains("pageNumText: 2 / 2", Game.Screen());
        Game.Run("tap FridrichRow2 RowSelected", "wait 2");
        Assert.Contains("levelNameText: PLL", Game.Screen());
        Assert.Equal(RubikUtility.RubikCubeColorsFromString(Tutorial(4, 6).colorInfo), ColorItTests.Shown());
    }

    [Fact]
    public void EveryTutorialsAlgorithmSolvesItsColours() {
        Game.Begin();
        RubikCubeColors[] solved = null;
        // Only row 0 is tapped per level; NextPressed then steps through every tutorial of that
        // level.
        for (int level = 0; level < 5; level++) {
            OpenLevel(level);
            Game.Run("tap FridrichRow0 RowSelected", "wait 2");
            int total = RubikCubeFridrichTutorial.GetTotalTutorials(level);
            Assert.True(total >= 2);
            for (int i = 0; i < total; i++) {
                // Taken before the moves, so the mask below reads the case, not the solved cube.
                RubikCubeColors[] shown = ColorItTests.Shown();
                Assert.Equal(RubikUtility.RubikCubeColorsFromString(Tutorial(level, i).colorInfo), shown);
                Game.Notation(Tutorial(level, i).helpString);
                Assert.True(Solved(ColorItTests.Shown()), level + "/" + i);
                // The first solved state becomes the reference, so every algorithm must end with
                // each cubie face in the same place and colour, not merely any solved orientation.
                solved ??= ColorItTests.Shown();
                Assert.Equal(solved, ColorItTests.Shown());
                int mask = YellowMask(shown, solved);
                // Levels 1 and 3 must match all 21 bits; levels 2 and 4 only need the whole top
                // face yellow, bits 0–8, and level 2's algorithm must equal that of the level 4
                // tutorial its imageMapping names.
                if (level == 1 || level == 3) Assert.Equal(Tutorial(level, i).diagramStatus, mask);
                if (level == 2 || level == 4) Assert.Equal(0x1FF, mask & 0x1FF);
                if (level == 2) Assert.Equal(Tutorial(2, i).helpString, Tutorial(4, Tutorial(2, i).imageMapping).helpString);
                Game.Run("tap RubikGamePlayController NextPressed", "wait 1");
            }
            // The first Escape leaves the game and the second the menu, so OpenLevel starts from
            // the main menu again.
            Game.Run("key Escape", "wait 1", "key Escape", "wait 1");
        }
        Assert.Contains(Enumerable.Range(0, 5), level => RubikCubeFridrichTutorial.GetTotalTutorials(level) > 4);
    }
}
