/*
 * Tests the colour-it level, where the cube is coloured by tapping faces before play: the intro
 * panel, tapping to colour, Done to start turning, check point playback and the colour string
 * logged on Space. Shown reads the colour each place shows on each side of the cube's own axes, so
 * layouts can be compared by position after turns, while FaceColor follows one named cubie.
 * ColourTwo gives the two-colour start the later tests build on.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ColorItTests {
    /// <summary>
    /// Faces and Sides run in the same order, so index k names a face and the axis it points along.
    /// </summary>
    static readonly string[] Faces = { "Front", "Back", "Left", "Right", "Top", "Bottom" };
    static readonly Vector3[] Sides = { Vector3.forward, Vector3.back, Vector3.left, Vector3.right, Vector3.up, Vector3.down };

    /// <summary>Six colours per place of the 3x3 (the cube's own axes, faces in Faces order): what it shows.</summary>
    internal static RubikCubeColors[] Shown() {
        RubikControllerBase cube = Game.Get<RubikControllerBase>();
        Transform[] places = cube.GetRubikCube();
        // Offsets are turned back by the cube's rotation so sides are judged on the cube's own
        // axes, whichever way the whole cube faces.
        Quaternion inv = Quaternion.Inverse(cube.transform.rotation);
        // Slots that no face points towards keep RubikCubeDefault.
        RubikCubeColors[] shown = Enumerable.Repeat(RubikCubeColors.RubikCubeDefault, places.Length * 6).ToArray();
        for (int i = 0; i < places.Length; i++) {
            foreach (string f in Faces) {
                Transform face = places[i].Find(f);
                Vector3 d = inv * (face.position - places[i].position);
                // The side is the axis with the largest dot product: an offset of (0, 0.5, 0)
                // scores 0.5 on up, so it is side 4, Top.
                int side = Enumerable.Range(0, 6).OrderByDescending(k => Vector3.Dot(d, Sides[k])).First();
                // The colour goes to index place*6+side, so a face keeps its slot only while its
                // cubie stays in the same place facing the same way.
                shown[i * 6 + side] = face.GetComponent<RubikCubeFaceColorController>().GetFaceColor();
            }
        }
        return shown;
    }

    /// <summary>
    /// Looks the face up by cubie and face name, so it follows that cubie wherever it has moved.
    /// </summary>
    static RubikCubeColors FaceColor(string cubie, string face) =>
        GameObject.Find(cubie).transform.Find(face).GetComponent<RubikCubeFaceColorController>().GetFaceColor();

    /// <summary>The colour-it cube, intro dismissed, RubikCube7's Back (towards the player) red and RubikCube3's Top blue.</summary>
    static void ColourTwo() {
        // A drag that starts and ends at the same point is a tap; each tap colours one face with
        // the colour last selected.
        Game.Run("tap CustomCubeLevel RowSelected", "wait 1", "tap RubikGamePlayController CustomIntroPanelDismissContinueTapped",
            "tap ColorRed ColorButtonSelected", "drag 141 654 141 654", "tap ColorBlue ColorButtonSelected", "drag 467 848 467 848");
    }

    [Fact]
    public void IntroShowsUntilDontShowAgain() {
        Game.Begin();
        Game.Run("tap CustomCubeLevel RowSelected", "wait 1");
        RubikUIController ui = Game.Get<RubikUIController>();
        // The colour-it panel replaces the game panel, and shuffle and algorithms are hidden while
        // colouring.
        Assert.True(ui.colorItPanel.activeSelf && !ui.gamePlayPanel.activeSelf);
        Assert.False(ui.shuffleButton.activeInHierarchy || ui.algorithmsButton.activeInHierarchy);
        Assert.Contains("customIntroPanel: Pick a colour", Game.Screen());
        // Plain Continue shows the intro again on the next visit; the dismiss button keeps it
        // away.
        Game.Run("tap RubikGamePlayController CustomIntroPanelContinueTapped", "key Escape", "wait 1", "tap CustomCubeLevel RowSelected", "wait 1");
        Assert.Contains("customIntroPanel", Game.Screen());
        Game.Run("tap RubikGamePlayController CustomIntroPanelDismissContinueTapped", "key Escape", "wait 1", "tap CustomCubeLevel RowSelected", "wait 1");
        Assert.DoesNotContain("customIntroPanel", Game.Screen());
    }

    [Theory]
    [InlineData("ColorRed", 141, 654, "RubikCube7", "Back", RubikCubeColors.RubikRed)]
    [InlineData("ColorPurple", 532, 798, "RubikCube3", "Right", RubikCubeColors.RubikPurple)]
    [InlineData("ColorWhite", 276, 828, "RubikCube1", "Top", RubikCubeColors.RubikWhite)]
    public void TapColoursTheTappedFaceAndLayersDoNotTurn(string button, int x, int y, string cubie, string face, RubikCubeColors color) {
        Game.Begin();
        Game.Run("tap CustomCubeLevel RowSelected", "wait 1", "tap RubikGamePlayController CustomIntroPanelDismissContinueTapped", "tap " + button + " ColorButtonSelected");
        Assert.Contains("colorItSelectedColorText: " + color, Game.Screen());
        Game.Run($"drag {x} {y} {x} {y}");
        Assert.Equal(color, FaceColor(cubie, face));
        // Only the tapped face changed colour; every other face is still RubikCubeDefault.
        Assert.Equal(1, Game.Get<RubikControllerBase>().GetRubikCubeColors().Count(c => c != RubikCubeColors.RubikCubeDefault));
        Vector3 before = GameObject.Find("RubikCube7").transform.position;
        // A real drag while colouring turns no layer: RubikCube7 does not move and the move count
        // stays 0.
        Game.Run("drag 141 654 355 654");
        Assert.Equal(before, GameObject.Find("RubikCube7").transform.position);
        Assert.Contains("Moves: 0", Game.Screen());
    }

    [Fact]
    public void DoneTurnsLayersWithTheirColoursNeverCompletesAndStopTimerClearsMoves() {
        Game.Begin();
        ColourTwo();
        Game.Run("tap RubikGamePlayController CustomCubeColorDone");
        RubikUIController ui = Game.Get<RubikUIController>();
        Assert.True(ui.gamePlayPanel.activeSelf && !ui.colorItPanel.activeSelf);
        Assert.Contains("stopTimerButton: Stop Timer", Game.Screen());
        Assert.True(ui.shuffleButton.activeInHierarchy && ui.algorithmsButton.activeInHierarchy);
        int red = Array.IndexOf(Shown(), RubikCubeColors.RubikRed);
        Game.Run("drag 141 654 355 654");
        Assert.Contains("Moves: 1", Game.Screen());
        // With index place*6+side, 14 more means two places on and two sides further in Faces
        // order; turning U then puts red back at its old index.
        Assert.Equal(red + 14, Array.IndexOf(Shown(), RubikCubeColors.RubikRed));
        Game.Run("tap RubikGamePlayController RubikCubeFaceRotation U", "wait 1");
        Assert.Equal(red, Array.IndexOf(Shown(), RubikCubeColors.RubikRed));
        // A coloured cube is never reported complete: no congratulations and no status text.
        Assert.False(ui.congratulationsPanel.activeSelf);
        Assert.DoesNotContain("statusText", Game.Screen());
        Game.Run("tap RubikGamePlayController StopTimerPressed");
        string timer = ui.timerText.text;
        // The stopped timer is not zero and does not change during the next second.
        Assert.NotEqual("00:00.0", timer);
        Game.Run("wait 1");
        Assert.Equal(timer, ui.timerText.text);
        Game.Run("drag 141 654 355 654");
        Assert.Contains("Moves: 1", Game.Screen());
    }

    [Fact]
    public void CheckPointPlaysBackTheSameColoursWithoutColouring() {
        Game.Begin();
        ColourTwo();
        Game.Run("tap RubikGamePlayController CustomCubeColorDone", "drag 141 654 355 654");
        RubikCubeColors[] shown = Shown();
        Game.Run("tap RubikGamePlayController MainMenuPressed", "tap RubikGamePlayController CheckPointRubikCube", "key Escape", "key Escape", "wait 1",
            "tap CheckPointsLevel RowSelected", "wait 1", "tap CheckPoint_FreePlay0 RowSelected", "wait 2");
        RubikUIController ui = Game.Get<RubikUIController>();
        Assert.True(ui.gamePlayPanel.activeSelf && !ui.colorItPanel.activeSelf);
        // The loaded cube shows the same colour at every slot and opens in play mode, not
        // colouring.
        Assert.Equal(shown, Shown());
        Game.Run("drag 141 654 355 654");
        Assert.Contains("Moves: 1", Game.Screen());
    }

    [Fact]
    public void SpaceLogsTheColourStringThatReadsBack() {
        Game.Begin();
        ColourTwo();
        Game.Run("tap RubikGamePlayController CustomCubeColorDone", "drag 141 654 355 654");
        // The last line logged after Space is the colour string: two parts split by '|', which
        // RubikUtility parses back to the same colours.
        string line = Game.Log("key Space").Trim().Split('\n').Last();
        Assert.Equal(2, line.Split('|').Length);
        Assert.Equal(Game.Get<RubikControllerBase>().GetRubikCubeColors(), RubikUtility.RubikCubeColorsFromString(line));
    }
}
