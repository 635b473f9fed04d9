// The two-ring sphere puzzle (scene 4), read through the sphere positions of `screen objects`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RingPuzzleTests {
    static readonly Vector2 Bottom = new Vector2(0f, -7.07f), Top = new Vector2(0f, 7.07f);

    static string Open() {
        Game.Begin();
        return Game.Log("tap RubikGameController DevilRingsPressed", "wait 1");
    }

    /// <summary>Each drawn sphere: its colour and world x, y, in the order they were made.</summary>
    static List<(string colour, Vector2 at)> Spheres() => Game.Run("screen objects").Split('\n')
        .Select(l => Regex.Match(l, @"^(\w+)Sphere\(Clone\): \(([-\d.]+), ([-\d.]+),")).Where(m => m.Success)
        .Select(m => (m.Groups[1].Value, new Vector2(ParseFloat(m.Groups[2].Value), ParseFloat(m.Groups[3].Value)))).ToList();

    static float ParseFloat(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static bool On(Vector2 p, Vector2 centre) => Math.Abs((p - centre).magnitude - 10f) < 0.05f;

    /// <summary>Exactly the spheres on the ring turned, each 18 degrees about its centre; returns their indices.</summary>
    static List<int> AssertTurned(List<(string, Vector2 at)> before, List<(string, Vector2 at)> after, bool top, bool cw) {
        Vector2 c = top ? Top : Bottom;
        List<int> moved = Enumerable.Range(0, before.Count).Where(i => (after[i].at - before[i].at).magnitude > 0.05f).ToList();
        Assert.Equal(Enumerable.Range(0, before.Count).Where(i => On(before[i].at, c)), moved);
        foreach (int i in moved) {
            Vector2 a = before[i].at - c, b = after[i].at - c;
            double angle = Math.Atan2(a.x * b.y - a.y * b.x, a.x * b.x + a.y * b.y) * 180.0 / Math.PI;
            Assert.InRange(angle, cw ? -18.5 : 17.5, cw ? -17.5 : 18.5);
        }
        return moved;
    }

    [Fact]
    public void SetUpLaysOutBothRingsWithTwoSharedSpheres() {
        string log = Open();
        var s = Spheres();
        Assert.Equal("Blue 9, Red 10, White 11, Yellow 10", string.Join(", ", s.GroupBy(x => x.colour).OrderBy(g => g.Key).Select(g => g.Key + " " + g.Count())));
        Assert.Equal(20, s.Count(x => On(x.at, Bottom)));
        Assert.Equal(20, s.Count(x => On(x.at, Top)));
        Assert.Equal(Bottom, s.First(x => x.colour == "White").at); // the centres
        Assert.Equal(Top, s.Where(x => x.colour == "White").ElementAt(1).at);
        var red5 = s.Where(x => x.colour == "Red").ElementAt(4).at;
        var yellow5 = s.Where(x => x.colour == "Yellow").ElementAt(4).at;
        Assert.True(On(red5, Bottom) && On(red5, Top) && On(yellow5, Bottom) && On(yellow5, Top));
        foreach (string entry in new[] { "Bottom 4:4", "Bottom 18:18", "Bottom 19:23", "Top 0:4", "Top 5:23", "Top 19:37" }) {
            Assert.Contains(entry + Environment.NewLine, log);
        }
    }

    [Theory]
    [InlineData("TopCW", true, true)]
    [InlineData("TopCCW", true, false)]
    [InlineData("BottomCW", false, true)]
    [InlineData("BottomCCW", false, false)]
    public void ButtonTurnsRingAndSharedSlotsPassSpheresOn(string button, bool top, bool cw) {
        Open();
        var s0 = Spheres();
        Game.Run("tap RHGameController " + button, "wait 0.5");
        var s1 = Spheres();
        AssertTurned(s0, s1, top, cw);
        Game.Run("tap RHGameController " + (top ? "BottomCW" : "TopCW"), "wait 0.5");
        List<int> moved = AssertTurned(s1, Spheres(), !top, true);
        // a sphere that came to a shared slot from the first ring now turns with the other one
        Assert.Contains(moved, i => !On(s0[i].at, top ? Bottom : Top));
    }

    [Theory]
    [InlineData("650 300 650 450", false, false)]  // bottom ring, right half, upwards
    [InlineData("70 300 70 450", false, true)]     // bottom ring, left half, upwards
    [InlineData("300 1100 450 1100", true, true)]  // top ring, its upper quarter, rightwards
    [InlineData("300 700 450 700", true, false)]   // top ring, its lower quarter, rightwards
    [InlineData("300 1100 360 1100", null, false)] // 60 pixels: no turn
    public void SwipeTurnsTheRingOfItsHalfByQuadrant(string drag, bool? top, bool cw) {
        Open();
        var s0 = Spheres();
        Game.Run("drag " + drag);
        if (top == null) {
            Assert.Equal(s0, Spheres());
        } else {
            AssertTurned(s0, Spheres(), top.Value, cw);
        }
    }

    [Fact]
    public void BackReturnsToTheMainMenu() {
        Open();
        Game.Run("tap RHGameController BackPressed");
        Assert.Equal(0, Application.loadedLevel);
        Assert.Empty(Spheres());
        Assert.Contains("Free Play", Game.Screen());
    }
}
