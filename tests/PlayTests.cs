// Free play and every cube type: shuffle, drag, undo, completion, state kept, timer and moves.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests free play on every cube type by drags, taps, reflection on the controller and snapshots of
/// cubie state.
/// </summary>
public class PlayTests {
    /// <summary>
    /// The type numbers in the test data index this array: 0 is the 2x2, 1 the 3x3 and 9 the
    /// pyraminx.
    /// </summary>
    static readonly string[] Types = { "Select2DCube", "Select3DCube", "Select4DCube", "Select5DCube", "Select311Slice",
        "Select511Slice", "SelectMirrorCube", "SelectMemoryCube", "SelectRubikHoley3D", "SelectPiraminx3D" };
    /// <summary>
    /// These flags reach the private turn routine and the rotationGroups field.
    /// </summary>
    const BindingFlags NonPublicInstance = BindingFlags.NonPublic | BindingFlags.Instance;
    const string Tap = "tap RubikGamePlayController ";

    /// <summary>
    /// The current controller, which changes when the cube type is switched.
    /// </summary>
    static RubikControllerBase Cube => Game.Get<RubikControllerBase>();

    static void Enter(string type = null) {
        Game.Begin();
        Game.Run("tap FreePlayLevel RowSelected", "wait 1");
        if (type != null) Game.Run(Tap + type, "wait 1");
    }

    /// <summary>
    /// Completion is judged from the status line of the screen dump.
    /// </summary>
    static bool Complete() => Game.Screen().Contains("statusText: Complete");

    // slot by slot: the cubie, its place and turn, and its stickers
    static string State() => string.Join("\n", Cube.GetRubikCube().Select(t => t.name + Rounded(t.localPosition) + Rounded(t.localRotation * Vector3.forward)
        + Rounded(t.localRotation * Vector3.up) + string.Concat(t.GetComponent<RubikCubeIdentifier>().rubikDetails.Select(d => " " + d.color + d.orientation))));

    /// <summary>
    /// Scaling by 10 before rounding compares values to a tenth, so float noise such as 0.9999 and
    /// 1.0 gives the same text. For example, (1.0, -0.04, 0.5) gives " 10,0,5".
    /// </summary>
    static string Rounded(Vector3 v) => " " + Mathf.RoundToInt(v.x * 10) + "," + Mathf.RoundToInt(v.y * 10) + "," + Mathf.RoundToInt(v.z * 10);

    // a layer turn by the cube's own turn routine (which drags, shuffles and undo start), to its end
    static void Turn(int group, bool ccw) {
        // Invokes RotateRubikGroup with the group, the direction and three fixed flags. It then
        // steps frames until the cube stops, so the next turn starts from rest.
        typeof(RubikControllerBase).GetMethod("RotateRubikGroup", NonPublicInstance).Invoke(Cube, new object[] { group, ccw, false, false, true });
        while (Cube.IsRubikCubeMoving()) Engine.Frame();
    }

    /// <summary>
    /// Orientation enum values index these normal tables. In the pyraminx table, entry 0 is the
    /// zero vector and entries 1 to 4 are four diagonals.
    /// </summary>
    static readonly Vector3[] Cuboid = { Vector3.up, Vector3.down, Vector3.left, Vector3.right, Vector3.forward, Vector3.back },
        Pyraminx = { Vector3.zero, new Vector3(1, 1, -1), new Vector3(-1, 1, 1), new Vector3(1, -1, 1), new Vector3(-1, -1, -1) };

    /// <summary>
    /// The sticker orientation labels of each slot, taken while the cube is still solved.
    /// </summary>
    static RubikCubeOrientations[][] Labels() => Cube.GetRubikCube().Select(t => t.GetComponent<RubikCubeIdentifier>().rubikDetails.Select(d => d.orientation).ToArray()).ToArray();

    // the three agree: each slot's cubie is at the slot's place, each label names the way its sticker now faces
    static void Agree(Vector3[] places, RubikCubeOrientations[][] labels) {
        // The pyraminx labels use the diagonal normals, and every other type uses the six axis
        // normals.
        Vector3[] normals = Cube is RubikCubePyraminx3DController ? Pyraminx : Cuboid;
        Transform[] cubies = Cube.GetRubikCube();
        for (int i = 0; i < cubies.Length; i++) {
            RubikCubeDetails[] d = cubies[i].GetComponent<RubikCubeIdentifier>().rubikDetails;
            Assert.Equal(Rounded(places[i]), Rounded(cubies[i].localPosition));
            // The number after the first nine characters of the cubie name picks that cubie's
            // solved labels: "RubikCube15" gives 15 and row 14. Its solved normal, turned by its
            // current rotation, must equal the normal of the label now stored.
            for (int j = 0; j < d.Length; j++) Assert.Equal(Rounded(normals[(int)d[j].orientation]), Rounded(cubies[i].localRotation * normals[(int)labels[int.Parse(cubies[i].name.Substring(9)) - 1][j]]));
        }
    }

    /// <summary>
    /// The number of turnable layers, which is the range of groups passed to Turn.
    /// </summary>
    static int Groups() => ((int[][])typeof(RubikControllerBase).GetField("rotationGroups", NonPublicInstance).GetValue(Cube)).Length;

    // runs frames, counting the layer turns that start
    static int CountTurns(float seconds) {
        int turns = 0;
        // This assumes 60 frames per second, so 15 seconds is 900 frames. Only a change from still
        // to moving counts, so a turn lasting many frames counts once.
        for (int f = 0; f < seconds * 60; f++) {
            bool was = Cube.IsRubikCubeMoving();
            Engine.Frame();
            if (Cube.IsRubikCubeMoving() && !was) turns++;
        }
        return turns;
    }

    [Fact]
    public void ShuffleTurnsNumShufflesLayersAndStopEndsItBetweenTurns() {
        Enter();
        Game.Run(Tap + "ShuffleTapped");
        // The shuffle makes 20 turns and then ends by itself within the 15 seconds.
        Assert.Equal(20, CountTurns(15));
        Assert.False(Complete());
        Game.Run(Tap + "ShuffleTapped");
        Assert.InRange(CountTurns(2), 3, 4);
        Game.Run(Tap + "StopShuffle");
        Assert.InRange(CountTurns(5), 0, 1);   // one more when tapped in the pause before a turn
        Game.Run(Tap + "RubikCubeFaceRotation R", Tap + "ShuffleTapped");   // the shuffle waits for the turn under way
        // 21 is the face turn plus the shuffle's 20 turns.
        Assert.Equal(21, CountTurns(15));
        // After all the turns the 27 cubies still fill 27 different places.
        Assert.Equal(27, Cube.GetRubikCube().Select(t => Rounded(t.localPosition)).Distinct().Count());
    }

    // from the centre sticker of each face in sight, along each of its axes: that centre ends on the face dragged to
    [Theory]
    [InlineData("drag 516 640 494 738", "RubikCube15", "at 331,740")]
    [InlineData("drag 516 640 549 690", "RubikCube15", "at 405,692")]
    [InlineData("drag 316 794 410 802", "RubikCube5", "at 461,640")]
    [InlineData("drag 316 794 362 833", "RubikCube5", "at 405,692")]
    [InlineData("drag 279 546 377 541", "RubikCube17", "at 461,640")]
    [InlineData("drag 279 546 246 644", "RubikCube17", "at 331,740")]
    public void DragTurnsTheLayerItRunsAlongInItsDirectionAndCountsAMove(string drag, string centre, string at) {
        Enter();
        // "screen objects" lists each object with its screen position, so the centre's line must
        // show it at the position of the face dragged to.
        string shown = Game.Run(drag, "screen", "screen objects");
        Assert.Contains("Moves: 1", shown);
        Assert.Contains(at, shown.Split('\n').First(l => l.StartsWith(centre + ":")));
    }

    [Fact]
    public void DragOffTheCubeTurnsTheWholeCubeAndNoLayer() {
        Enter();
        // The cubie snapshot and the cube's up direction are taken before the drag.
        string state = State(), up = Rounded(Cube.transform.up);
        Assert.Contains("Moves: 0", Game.Run("drag 100 300 300 300", "screen"));
        // No layer moved relative to the cube, yet the whole cube's orientation changed.
        Assert.Equal(state, State());
        Assert.NotEqual(up, Rounded(Cube.transform.up));
    }

    [Fact]
    public void TurningBackOrUndoingAllCompletesAndRecordsTheSolve() {
        Enter();
        Game.Run("key Escape", "wait 1", "tap FreePlayLevel RowSelected", "wait 1");   // a solved cube restored is no solve
        // A solved cube that was only restored records no best time on the menu.
        Assert.DoesNotContain("Best", Game.Run("key Escape", "wait 1", "screen"));
        Game.Run("tap FreePlayLevel RowSelected", "wait 1");
        string shown = Game.Run("drag 279 546 377 541", "wait 1", "drag 377 541 279 546", "screen");
        Assert.Contains("statusText: Complete", shown);
        Assert.Contains("Moves: 2", shown);
        // Undoing one of two new turns leaves the cube unsolved. A move after a completion starts
        // the count again, so the two drags and two undos make 4, which counts undos as moves.
        Game.Run("drag 279 546 377 541", "drag 316 794 410 802", "wait 1", Tap + "UndoPressed", "wait 1");
        Assert.False(Complete());
        shown = Game.Run(Tap + "UndoPressed", "wait 1", "screen");
        Assert.Contains("statusText: Complete", shown);
        Assert.Contains("Moves: 4", shown);
        Game.Restart();   // read back from playerInfo.dat: the slower solve kept the first as best
        // The time and moves come from the first solve, which had two moves.
        Assert.Contains("bestTimeText: Best: 00:02.1  Moves: 2", Game.Screen());
    }

    [Fact]
    public void LeavingOrPausingKeepsEachCubeTypeAndResetClears() {
        Enter();
        Game.Run("drag 279 546 377 541", "drag 316 794 410 802");
        string cube3 = State();
        // The 2x2 cube shows no status line, and a drag there changes only its own state.
        Game.Run(Tap + "Select2DCube", "wait 1");
        Assert.DoesNotContain("statusText", Game.Screen());
        Game.Run("drag 175 628 317 626");
        string cube2 = State();
        Game.Run(Tap + "Select3DCube", "wait 1");
        // Switching back restores the 3x3 exactly, and leaving to the menu keeps it too.
        Assert.Equal(cube3, State());
        Assert.Contains("statusText", Game.Screen());
        Game.Run("key Escape", "wait 1", "tap FreePlayLevel RowSelected", "wait 1");
        Assert.Equal(cube3, State());
        // The state after "pause" is what must come back after a full restart.
        Game.Run("drag 516 640 494 738", "pause");
        cube3 = State();
        Game.Restart();
        Game.Run("tap FreePlayLevel RowSelected", "wait 1");
        Assert.Equal(cube3, State());
        Game.Run(Tap + "Select2DCube", "wait 1");
        Assert.Equal(cube2, State());
        // Reset solves the current type, here the 2x2, which then reopens complete.
        Game.Run(Tap + "ResetRubikCubeTapped", "wait 1");
        Assert.DoesNotContain("statusText", Game.Screen());
        Game.Run("key Escape", "wait 1", "tap FreePlayLevel RowSelected", "wait 1");
        Assert.True(Complete());
    }

    // a drag turns a layer by the type's angle, undo makes it "Complete(d)", a shuffle scrambles, leaving keeps it
    [Theory]
    [InlineData(0, "drag 175 628 317 626", 90)] [InlineData(1, "drag 279 546 377 541", 90)]
    [InlineData(2, "drag 306 585 382 582", 90)] [InlineData(3, "drag 279 546 337 543", 90)]
    [InlineData(4, "drag 346 689 438 691", 180)] [InlineData(5, "drag 352 669 405 670", 180)]
    [InlineData(6, "drag 279 546 377 541", 90)] [InlineData(7, "drag 279 546 377 541", 90)]
    [InlineData(8, "drag 279 546 377 541", 90)] [InlineData(9, "drag 360 563 450 569", 120)]
    public void EachCubeTypeTurnsByDragUndoesCompletesShufflesAndIsKept(int type, string drag, int angle) {
        Enter(Types[type]);
        string solved = State();
        Assert.Contains("Moves: 1", Game.Run(drag, "screen"));
        Assert.False(Complete());
        // The largest rotation angle of any cubie is 2·acos(|w|) in degrees. Taking the absolute
        // value treats q and −q alike, and Min keeps acos in its domain. For a quarter turn, w is
        // about 0.7071, which gives 90.
        Assert.Equal(angle, Cube.GetRubikCube().Max(t => (int)Math.Round(2 * Math.Acos(Math.Min(1.0, Math.Abs(t.localRotation.w))) * 180 / Math.PI)));
        Game.Run(Tap + "UndoPressed", "wait 1");
        Assert.True(Complete());
        Assert.Equal(solved, State());
        // 15 seconds is long enough for the shuffle to finish before its state is read.
        Game.Run(Tap + "ShuffleTapped", "wait 15");
        string shuffled = State();
        Assert.NotEqual(solved, shuffled);
        Assert.False(Complete());
        Game.Run("key Escape", "wait 1", "tap FreePlayLevel RowSelected", "wait 1");
        Assert.Equal(shuffled, State());
    }

    [Fact]
    public void TimerAndMovesStartWithTheFirstMoveAndStopAtCompletion() {
        Enter();
        Assert.Contains("timerText: 00:00.0", Game.Run("wait 2", "screen"));
        Assert.Contains("timerText: 00:02.7", Game.Run("drag 279 546 377 541", "wait 2", "screen"));
        string done = Game.Run("drag 377 541 279 546", "screen");
        Assert.Equal(done, Game.Run("wait 2", "screen"));
        Assert.Contains("Moves: 2", done);
        string next = Game.Run("drag 279 546 377 541", "screen");
        Assert.Contains("timerText: 00:00.8", next);
        Assert.Contains("Moves: 1", next);
    }

    [Fact]
    public void MemoryCubeHidesTwoFacesOfEveryCubieInTurn() {
        Enter("SelectMemoryCube");
        foreach (string pair in new[] { "Front Back", "Left Right", "Top Bottom" }) {
            // Lines with "/" are sticker objects, and 36 is 9 stickers on 4 faces. Each 5 second
            // wait moves on to the next hidden pair.
            var shown = Game.Run("screen objects", "wait 5").Split('\n').Where(l => l.Contains("/"));
            Assert.Equal(9 * 4, shown.Count());
            Assert.DoesNotContain(shown, l => pair.Split(' ').Any(f => l.Contains("/" + f + ":")));
        }
    }

    // a full circle, a turn and its inverse on every layer, and a scramble and its inverse, on every type
    [Theory]
    [InlineData(0, 4)] [InlineData(1, 4)] [InlineData(2, 4)] [InlineData(3, 4)] [InlineData(4, 2)]
    [InlineData(5, 2)] [InlineData(6, 4)] [InlineData(7, 4)] [InlineData(8, 4)] [InlineData(9, 3)]
    public void TurnSequencesThatAreTheIdentityLeaveTheCubeSolved(int type, int fullCircle) {
        Enter(Types[type]);
        string solved = State();
        var labels = Labels();
        Vector3[] places = Cube.GetRubikCube().Select(t => t.localPosition).ToArray();
        for (int g = 0; g < Groups(); g++) {
            foreach (bool ccw in new[] { false, true }) {
                // One turn unsolves the cube while labels, places and rotations still agree.
                // fullCircle − 1 more turns complete the circle: 4 × 90, 2 × 180 or 3 × 120
                // degrees.
                Turn(g, ccw);
                Assert.False(Complete());
                Agree(places, labels);
                for (int k = 1; k < fullCircle; k++) Turn(g, ccw);
                Assert.True(Complete());
                // A turn followed by its inverse must restore the exact snapshot, not just a
                // complete status.
                Turn(g, ccw);
                Turn(g, !ccw);
                Assert.Equal(solved, State());
            }
        }
        // Seeding the random generator with the type makes each type's scramble the same on every
        // run.
        System.Random random = new System.Random(type);
        var scramble = Enumerable.Range(0, 20).Select(i => (g: random.Next(Groups()), ccw: random.Next(2) == 0)).ToList();
        scramble.ForEach(m => Turn(m.g, m.ccw));
        Assert.False(Complete());
        // The scramble is undone in reverse order, with each turn in the opposite direction.
        Enumerable.Reverse(scramble).ToList().ForEach(m => Turn(m.g, !m.ccw));
        Assert.True(Complete());
        Assert.Equal(solved, State());
    }

    [Fact]
    public void RUROneUOneSixTimesIsTheIdentityOnThe3x3() {
        Enter();
        string solved = State();
        for (int i = 1; i <= 6; i++) {
            Game.Notation("R U R' U'");
            // Only the sixth repetition of R U R' U' brings the cube back to solved.
            Assert.Equal(i == 6, Complete());
        }
        Assert.Equal(solved, State());
    }

    [Theory]
    [InlineData("SelectRubikHoley3D", true)]
    [InlineData("Select3DCube", false)]
    public void HoleyCubeIgnoresItsMissingCentres(string type, bool complete) {
        Enter(type);
        // Recolouring the top centre slot and then turning a layer and back should leave the holey
        // cube complete, while the plain 3x3 is not.
        Cube.GetRubikCube()[4].GetComponent<RubikCubeIdentifier>().rubikDetails[0].color = RubikCubeColors.RubikRed;   // the top centre
        Turn(0, true);
        Turn(0, false);
        Assert.Equal(complete, Complete());
    }
}
