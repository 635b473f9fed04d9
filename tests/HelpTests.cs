// Solving help: the 3x3 stages after every turn, the help screens, undo to the last stage, the 2x2 help.
using System.Linq;
using Xunit;

/// <summary>
/// Each test starts the game anew, sends turns in notation or as drags and taps, then reads back
/// the status label, the help index and the help UI.
/// </summary>
public class HelpTests {
    // Notation moves as the game turns them (its R is on the left when its F faces you, so a
    // right-hand algorithm is written with L). Each part keeps the stages below it.
    const string Twist = "L' D' L D L' D' L D U L' D' L D L' D' L D L' D' L D L' D' L D U'"; // twists two top corners
    const string Cycle = "U L U' R' U L' U' R";   // cycles three top corners
    const string Edges = "L U L' U L U U L' U";   // moves the top edges
    const string Flip = "F L U L' U' F'";         // flips top edges
    const string Slot = "U L U' L' U' F' U F";    // takes a middle-layer edge out
    const string Corner = "L U L' U'";            // takes a first-layer corner out

    /// <summary>
    /// Reverses the move order and flips each move's direction: a primed move loses its prime and
    /// any other gains one. For example, "L U L' U'" splits to L, U, L', U', reverses to U', L', U,
    /// L, and maps to "U L U' L'".
    /// </summary>
    static string Inverse(string moves) => string.Join(" ", moves.Split(' ').Reverse().Select(m => m.EndsWith("'") ? m.TrimEnd('\'') : m + "'"));

    /// <summary>
    /// The status label text is what every stage check in this class compares against.
    /// </summary>
    static string Status() => Game.Get<RubikUIController>().statusText.text;

    static void FreePlay() {
        Game.Begin();
        // The 2 second wait lets the cube scene load before any move or tap is sent.
        Game.Run("tap FreePlayLevel RowSelected", "wait 2");
    }

    [Fact]
    public void EachStageShowsAfterEachPartOfASolve() {
        FreePlay();
        // The cube starts solved, so applying all parts gives a scramble. Undoing them last part
        // first removes one part at a time, and each undo should reach a higher stage.
        string[] parts = { Twist, Cycle, Edges, Flip, Flip, "U " + Flip, Slot, Corner, "F" };
        Game.Notation(string.Join(" ", parts));
        Assert.Equal("Cube is scrambled", Status());
        // Pairs each status with its help index. The first three third-layer stages share index 3.
        var expected = new[] { ("Cross Complete", 1), ("First Layer Complete", 2), ("Second Layer Complete", 3),
            ("Third Line Complete", 3), ("Third EL Complete", 3), ("Third Cross Complete", 4),
            ("Third cross properly completed with 1 corners", 5), ("Third cross properly completed with 4 corners", 6), ("Complete", 7) };
        for (int i = 0; i < parts.Length; i++) {
            // For i = 0 this undoes the last part, "F", by turning "F'", which should leave the
            // cross with help index 1. For i = 8 it undoes Twist and expects "Complete" with index
            // 7.
            Game.Notation(Inverse(parts[parts.Length - 1 - i]));
            // Comparing a tuple checks the status text and the help index in one assertion.
            Assert.Equal(expected[i], (Status(), Game.Get<RubikCube3DController>().GetHelpIndex()));
        }
    }

    [Theory]
    [InlineData("")]
    [InlineData("X")]
    [InlineData("X'")]
    [InlineData("X X")]
    [InlineData("Z")]
    [InlineData("Z'")]
    public void LowerStagesAreFoundOnEveryFace(string turnCube) {
        FreePlay();
        // The whole-cube turn comes first, with the empty case leaving the cube as it is. The
        // stage checks must then hold whichever face ends up on top. The flips disturb only the
        // top edges, so the middle layer stays complete.
        Game.Notation(turnCube + " " + Flip + " " + Flip + " U " + Flip);
        Assert.Equal("Second Layer Complete", Status());
        Game.Notation(Slot);
        Assert.Equal("First Layer Complete", Status());
        Game.Notation(Corner);
        Assert.Equal("Cross Complete", Status());
    }

    [Fact]
    public void HelpShowsTheStageTextAndImageNextPreviousAndMinimise() {
        FreePlay();
        // With one first-layer corner taken out only the cross remains, so help opens on step 2.
        // That step uses image helpSprites[1], since the array is zero-based.
        Game.Notation(Corner);
        RubikUIController ui = Game.Get<RubikUIController>();
        Game.Run("tap RubikGamePlayController HelpPressed");
        Assert.StartsWith("Step 2 - The white corners.", ui.helpText.text);
        Assert.Same(Game.Get<RubikCube3DController>().helpSprites[1], ui.helpImage.sprite);
        Game.Run("tap RubikGamePlayController ShowNextStateHelp");
        Assert.StartsWith("Step 3 - The middle layer.", ui.helpText.text);
        // From step 3, two taps reach step 1. The third tap leaves help at step 1, so "previous"
        // does not go below the first step.
        Game.Run("tap RubikGamePlayController ShowPreviousStateHelp", "tap RubikGamePlayController ShowPreviousStateHelp",
            "tap RubikGamePlayController ShowPreviousStateHelp");
        Assert.StartsWith("Step 1 - The white cross.", ui.helpText.text);
        // Minimising hides the help panel, and the cube screen's sequence text then shows the hint
        // for the current stage.
        string screen = Game.Run("tap RubikGamePlayController MinimizeTapped", "screen");
        Assert.False(ui.helpPanel.activeSelf);
        Assert.Contains("sequenceText: White cross: each edge matches the centre of its side.", screen);

        // The cube state is kept across leaving and reopening free play, so help again opens on
        // step 2, now in the language chosen by ChangeLanguage 1.
        Game.Run("key Escape", "wait 2", "tap RubikGameController ChangeLanguage 1", "tap FreePlayLevel RowSelected", "wait 2",
            "tap RubikGamePlayController HelpPressed");
        Assert.StartsWith("Passo 2 - Os cantos brancos.", Game.Get<RubikUIController>().helpText.text);
    }

    [Fact]
    public void UndoToLastStateGoesBackToTheLastStageReached() {
        FreePlay();
        Game.Notation(Slot + " " + Corner + " F");
        Game.Run("key Escape", "wait 2", "tap FreePlayLevel RowSelected", "wait 2");
        // After the reload, F' takes back the last F, leaving only Slot and Corner undone.
        Game.Notation("F'");
        Assert.Equal("Cross Complete", Status());
        // U L U' L' and then R U, turned by the finger
        Game.Run("drag 360 685 220 680", "drag 195 640 240 500", "drag 220 680 360 685", "drag 240 500 195 640");
        // The four drags are the inverse of Corner, so the first layer is whole again.
        Assert.Equal("First Layer Complete", Status());
        Game.Run("drag 420 560 420 700", "drag 360 685 220 680");
        // The intermediate help shows both the current status and the last stage reached.
        string screen = Game.Run("tap RubikGamePlayController ShowIntermediateHelp", "screen");
        Assert.Contains("intermediateHelpCurrentText: Cube is scrambled", screen);
        Assert.Contains("intermediateHelpLastText: First Layer Complete", screen);
        // one turn undone by hand first; undo to last state replays the other one only, and a second tap nothing
        Game.Run("tap RubikGamePlayController UndoPressed", "wait 1", "tap RubikGamePlayController UndoToLastStateTapped", "wait 2");
        Assert.Equal("First Layer Complete", Status());
        Game.Run("tap RubikGamePlayController ShowIntermediateHelp", "tap RubikGamePlayController UndoToLastStateTapped", "wait 2");
        // A second undo to the last state, once that stage is already reached, leaves the status
        // unchanged.
        Assert.Equal("First Layer Complete", Status());
    }

    [Fact]
    public void TwoByTwoHelpStepsAndShowsATappedAlgorithm() {
        FreePlay();
        // Switching to the 2x2 cube gives it its own help panel, which opens on step 1.
        Game.Run("tap RubikGamePlayController Select2DCube", "wait 2", "tap RubikGamePlayController HelpPressed");
        Assert.Contains("headerLabel: Step 1: First Layer", Game.Screen());
        // Three "next" taps from step 1 pass step 3 of 3 and stay there, so "next" stops at the
        // last step.
        Game.Run("tap rubik2DHelpPanel NextStepPressed", "tap rubik2DHelpPanel NextStepPressed", "tap rubik2DHelpPanel NextStepPressed");
        // Removing carriage returns lets the two-line match hold whatever line endings the screen
        // dump uses.
        Assert.Contains("headerLabel: Step 3: PLL\nprogressLabel: 3 / 3", Game.Screen().Replace("\r", ""));
        Game.Run("tap rubik2DHelpPanel PreviousStepPressed");
        string screen = Game.Screen();
        Assert.Contains("headerLabel: Step 2: OLL", screen);
        Assert.Contains("Algorithm1: R U R' U R U2 R'", screen);
        // Tapping an algorithm row copies its moves into the cube's sequence text and closes the
        // 2x2 help panel.
        screen = Game.Run("tap Algorithm1 PanelTapped", "screen");
        Assert.Contains("sequenceText: R U R' U R U2 R'", screen);
        Assert.False(Game.Get<RubikUIController>().rubik2DHelpPanel.activeSelf);
    }
}
