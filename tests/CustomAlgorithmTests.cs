// The player's own algorithm lists in game play, as a user taps and types them.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Each test starts from Game.Begin, so it sees an empty data folder and unpaid billing, then
/// drives the game with text commands and reads the "name: text" lines that the screen command
/// prints.
/// </summary>
public class CustomAlgorithmTests {
    /// <summary>
    /// Commands from the main menu to the custom algorithm list inside free play; the wait lets
    /// time pass after the level row is tapped, before the game play controller gets its taps.
    /// </summary>
    static readonly string[] Open = { "tap FreePlayLevel RowSelected", "wait 1",
        "tap RubikGamePlayController AlgorithmsButtonPressed", "tap RubikGamePlayController SelectCustomAlgoTapped" };

    /// <summary>
    /// Returns the commands instead of running them, so Do can join them with others; on the
    /// category list only the first field is filled.
    /// </summary>
    static string[] AddCategory(string name) =>
        new[] { "tap rubikCustomAlgoPanel AddPressed", "type firstFieldText " + name, "tap addCustomController DoneTapped" };

    /// <summary>
    /// Same dialog with both fields; it adds an algorithm only while a category's list is open, as
    /// after tapping its AlgorithmSelected.
    /// </summary>
    static string[] AddAlgorithm(string algorithm, string desc) =>
        new[] { "tap rubikCustomAlgoPanel AddPressed", "type firstFieldText " + algorithm, "type secondFieldText " + desc, "tap addCustomController DoneTapped" };

    /// <summary>Runs commands and command lists; returns what they printed.</summary>
    static string Do(params object[] parts) => Game.Run(parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray());

    /// <summary>The texts the screen shows under one object name, in order, joined by "|".</summary>
    static string Shown(string screen, string name) => string.Join("|", screen.Split('\n')
        .Where(l => l.StartsWith(name + ": ")).Select(l => l.Substring(name.Length + 2).TrimEnd('\r')));

    [Fact]
    public void CategoryIsAddedRenamedAndDeletedAndEmptyListShowsPanel() {
        Game.Begin();
        Assert.Contains("emptyInfoPanel: Nothing here yet", Do(Open, "screen"));
        string s = Do(AddCategory("Beginer"), "screen");
        Assert.Equal("Beginer", Shown(s, "algorithmNameLabel"));
        Assert.DoesNotContain("emptyInfoPanel", s);
        // Rows can be edited only after the panel's EditPressed; the result is "Beginner", not
        // "BeginerBeginner", so typing replaces the field text.
        s = Do("tap rubikCustomAlgoPanel EditPressed", "tap CategoryRow0 EditPressed", "type firstFieldText Beginner",
            "tap addCustomController DoneTapped", "screen");
        Assert.Equal("Beginner", Shown(s, "algorithmNameLabel"));
        s = Do("tap CategoryRow0 DeletePressed", "screen");
        // Shown returns "" when no line carries the name, which proves no category row is left.
        Assert.Equal("", Shown(s, "algorithmNameLabel"));
        Assert.Contains("emptyInfoPanel: Nothing here yet", s);
    }

    [Fact]
    public void CategoriesPageThreeToAPage() {
        Game.Begin();
        UnityPurchasing.TestSetPaid(true); // only a premium player has more than one category
        // Four categories at three a page: after D is added, the list sits on page two, which
        // holds D alone.
        string s = Do(Open, AddCategory("A"), AddCategory("B"), "wait 0.1", AddCategory("C"), AddCategory("D"), "screen");
        Assert.Equal("D", Shown(s, "algorithmNameLabel"));
        Assert.Equal("2 / 2", Shown(s, "progressText"));
        // The Next button still shows on the last page here; it goes only once a single page is
        // left, as the last check shows.
        Assert.Equal("Next", Shown(s, "NextButton"));
        s = Do("tap rubikCustomAlgoPanel PreviousPressed", "screen");
        Assert.Equal("A|B|C", Shown(s, "algorithmNameLabel"));
        Assert.Equal("1 / 2", Shown(s, "progressText"));
        // CategoryRow0 is the first row of the current page, so on page two this deletes D; with
        // three left the list falls back to "1 / 1".
        s = Do("tap rubikCustomAlgoPanel NextPressed", "tap rubikCustomAlgoPanel EditPressed", "tap CategoryRow0 DeletePressed", "screen");
        Assert.Equal("A|B|C", Shown(s, "algorithmNameLabel"));
        Assert.Equal("1 / 1", Shown(s, "progressText"));
        Assert.Equal("", Shown(s, "NextButton"));
    }

    [Fact]
    public void AlgorithmsOfACategoryAreAddedEditedDeletedAndPaged() {
        Game.Begin();
        string s = Do(Open, AddCategory("OLL"), "tap CategoryRow0 AlgorithmSelected", "screen");
        Assert.Equal("OLL", Shown(s, "categoryNameText"));
        Assert.Contains("emptyInfoPanel: Nothing here yet", s);
        // The fourth algorithm lands alone on a second page, "2 / 2", three a page as with
        // categories.
        s = Do(AddAlgorithm("R U R' U'", "Sexy move"), AddAlgorithm("R U R' U R U2 R'", "Sune"),
            AddAlgorithm("L' U' L U' L' U2 L", "Anti-Sune"), AddAlgorithm("F R U R' U' F'", "OLL 45"), "screen");
        Assert.Equal("F R U R' U' F'", Shown(s, "algorithmText"));
        Assert.Equal("OLL 45", Shown(s, "descText"));
        Assert.Equal("2 / 2", Shown(s, "progressText"));
        // On page one, row 1 is Sune and row 2 Anti-Sune; Sune is rewritten and Anti-Sune deleted,
        // so the fourth algorithm moves up and all three fit on one page.
        s = Do("tap rubikCustomAlgoPanel PreviousPressed", "tap rubikCustomAlgoPanel EditPressed", "tap AlgorithmRow1 EditPressed",
            "type firstFieldText R U2 R' U' R U' R'", "type secondFieldText Back Sune", "tap addCustomController DoneTapped",
            "tap AlgorithmRow2 DeletePressed", "screen");
        Assert.Equal("R U R' U'|R U2 R' U' R U' R'|F R U R' U' F'", Shown(s, "algorithmText"));
        Assert.Equal("Sexy move|Back Sune|OLL 45", Shown(s, "descText"));
        Assert.Equal("1 / 1", Shown(s, "progressText"));
        s = Do("tap rubikCustomAlgoPanel BackToCategoriesPressed", "screen");
        Assert.Equal("OLL", Shown(s, "algorithmNameLabel"));
        Assert.Equal("", Shown(s, "algorithmText"));
    }

    [Fact]
    public void ListsAreKeptOnTheNextRun() {
        Game.Begin();
        // Rename and deletion both happen before quitting, so the file must hold one category
        // "Beginner" with only "F R"/"two" left.
        Do(Open, AddCategory("Beginer"), "tap CategoryRow0 AlgorithmSelected", AddAlgorithm("R U", "one"), AddAlgorithm("F R", "two"),
            "tap rubikCustomAlgoPanel EditPressed", "tap AlgorithmRow0 DeletePressed", "tap rubikCustomAlgoPanel BackToCategoriesPressed",
            "tap rubikCustomAlgoPanel EditPressed", "tap CategoryRow0 EditPressed", "type firstFieldText Beginner", "tap addCustomController DoneTapped");
        Engine.Quit(); // the input ends: the program quits as the player does
        Assert.True(File.Exists(Path.Combine(Game.DataPath, "customAlgorithms.dat")));
        // Restart keeps the data folder, unlike Begin, so the lists are read back from the file.
        Game.Restart();
        Assert.Equal("Beginner", Shown(Do(Open, "screen"), "algorithmNameLabel"));
        string s = Do("tap CategoryRow0 AlgorithmSelected", "screen");
        Assert.Equal("F R", Shown(s, "algorithmText"));
        Assert.Equal("two", Shown(s, "descText"));
    }

    [Fact]
    public void UnpaidPlayerGetsOneCategoryAndPremiumIsOffered() {
        Game.Begin();
        Do(Open, AddCategory("A"));
        // The second category needs a purchase; Game.Log catches what the game writes to standard
        // error, and the wait lets the purchase result arrive first.
        string log = Game.Log(AddCategory("B").Append("wait 0.5").ToArray());
        Assert.Contains("Purchase failed", log);
        Assert.Equal("A", Shown(Game.Screen(), "algorithmNameLabel"));
        Assert.False(RubikGameController.GetInstance().IsPremiumUser());
    }

    [Fact]
    public void PaidPurchaseCompletesAndAddsTheCategory() {
        Game.Begin();
        UnityPurchasing.TestSetPaid(true);
        Do(Open, AddCategory("A"));
        string log = Game.Log(AddCategory("B").Append("wait 0.5").ToArray());
        Assert.Contains("Purchase Success", log);
        Assert.Equal("A|B", Shown(Game.Screen(), "algorithmNameLabel"));
        Assert.True(RubikGameController.GetInstance().IsPremiumUser());
    }

    [Fact]
    public void EmptyNameIsIgnoredAndCancelAddsNothing() {
        Game.Begin();
        // Done with the name field never typed keeps the dialog open and adds nothing.
        Do(Open, "tap rubikCustomAlgoPanel AddPressed", "tap addCustomController DoneTapped");
        Assert.NotNull(Game.Get<RubikAddCustomController>()); // still open
        string s = Do("type firstFieldText Kept?", "tap addCustomController CancelTapped", "screen");
        // No active dialog is left after Cancel, and the typed text was not saved as a category.
        Assert.Null(Game.Get<RubikAddCustomController>());
        Assert.Equal("", Shown(s, "algorithmNameLabel"));
        Assert.Contains("emptyInfoPanel: Nothing here yet", s);
    }
}
