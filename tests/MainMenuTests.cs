// The main menu (scene 0): stats, premium, ads, links, sharing, language and panels.
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Tests the menu through RubikGameController taps, the files under Game.DataPath, PlayerPrefs and
/// the lines "open" and "share" printed by Game.Run.
/// </summary>
public class MainMenuTests {
    const string Tap = "tap RubikGameController ";

    /// <summary>
    /// Opens free play on the current cube, shows the help for its current state and captures the
    /// screen. Two Escapes then return to the menu, which the scene 0 check confirms for every
    /// caller. It returns the helpText line, or null if there is none, and is used to read which
    /// language help is shown in.
    /// </summary>
    static string Help() {
        string s = Game.Run("tap FreePlayLevel RowSelected", "wait 1", "tap RubikGamePlayController ShowCurrentStateHelp", "screen");
        Game.Run("key Escape", "key Escape", "wait 1");
        Assert.Equal(0, Application.loadedLevel);
        // The screen dump has one "name: text" line per shown element.
        foreach (string l in s.Split('\n')) if (l.StartsWith("helpText: ")) return l;
        return null;
    }

    [Fact]
    public void FirstStartMakesFilesVersionAndRowsWithoutBestTimes() {
        Game.Begin();
        // The file or folder name is passed as the failure message, so a failing check says which
        // one is absent.
        foreach (string f in new[] { "playerInfo.dat", "fastestTimeInfo.dat", "inAppAdInfo.dat" }) Assert.True(File.Exists(Path.Combine(Game.DataPath, f)), f);
        foreach (string d in new[] { "RubikCubeStates", "RubikCheckPoints", "Rubik3DCustomColors", "RubikStateScreenShot" }) Assert.True(Directory.Exists(Path.Combine(Game.DataPath, d)), d);
        string s = Game.Screen();
        Assert.Contains("versionText: Version 1." + RubikAppVersion.GetVersion1(), s);
        foreach (string r in new[] { "Free Play", "Timed Play", "Color It Cube", "Check Points", "Fridrich Tutorials" }) Assert.Contains("levelNameText: " + r, s);
        // On a first start no row shows a best time.
        Assert.DoesNotContain("bestTimeText", s);
    }

    [Fact]
    public void ClearStatsConfirmRemovesBestTimesCancelKeepsThem() {
        Game.Begin();
        // One drag and its reverse solve the free-play cube, which records a best time that the
        // menu row shows after Escape.
        Game.Run("tap FreePlayLevel RowSelected", "wait 1", "drag 300 500 420 490", "drag 420 490 300 500", "key Escape", "wait 1");
        Assert.Contains("bestTimeText: Best: ", Game.Screen());
        Game.Run(Tap + "ClearStatsTapped");
        Assert.Contains("confirmClearPanel", Game.Screen());
        string s = Game.Run(Tap + "CancelConfirmClearStatsTapped", "screen");
        Assert.DoesNotContain("confirmClearPanel", s);
        Assert.Contains("bestTimeText: Best: ", s);
        // Confirming removes every best time from the menu while playerInfo.dat itself stays.
        Game.Run(Tap + "ClearStatsTapped", Tap + "ConfirmClearStatsTapped");
        s = Game.Screen();
        Assert.DoesNotContain("confirmClearPanel", s);
        Assert.DoesNotContain("bestTimeText", s);
        Assert.True(File.Exists(Path.Combine(Game.DataPath, "playerInfo.dat")));
        // The best time still being absent after a restart shows that the clear was saved, not
        // only hidden.
        Game.Restart();
        Assert.DoesNotContain("bestTimeText", Game.Screen());
    }

    [Fact]
    public void GoPremiumUnpaidShowsErrorRetriesCancelsAndRestoreFindsNothing() {
        Game.Begin();
        // "Please wait..." shows at once, and 0.1 seconds later the unpaid store reports the error
        // with a Retry button.
        Assert.Contains("iapPurchaseText: Please wait...", Game.Run(Tap + "GoPremiumTapped", "screen"));
        string s = Game.Run("wait 0.1", "screen");
        Assert.Contains("iapPurchaseText: There was an error. Please try again.", s);
        Assert.Contains("iapPurchaseFailedPanel: Retry", s);
        // Retry goes back to waiting and hides its button until the store fails again.
        s = Game.Run(Tap + "RetryGoPremiumTapped", "screen");
        Assert.Contains("Please wait...", s);
        Assert.DoesNotContain("Retry", s);
        Assert.Contains("Please try again.", Game.Run("wait 0.1", "screen"));
        s = Game.Run(Tap + "CancelPremiumTapped", "screen");
        Assert.DoesNotContain("iapPurchase", s);
        // Restoring with nothing bought opens no purchase panel, and the premium button stays.
        s = Game.Run(Tap + "RestorePurchaseTapped", "wait 0.1", "screen");
        Assert.DoesNotContain("iapPurchase", s);
        Assert.Contains("goPremiumButton", s);
        // Both the saved flag and the controller still report a non-premium user.
        Assert.Equal(0, PlayerPrefs.GetInt("Premium"));
        Assert.False(RubikGameController.GetInstance().IsPremiumUser());
    }

    [Theory]
    [InlineData("GoPremiumTapped")]
    [InlineData("RestorePurchaseTapped")]
    public void PaidStoreMakesPremiumKeptOnNextStart(string tap) {
        Game.Begin();
        // With the test store set to paid, either buying or restoring should grant premium, saved
        // as the value 100.
        UnityPurchasing.TestSetPaid(true);
        Game.Run(Tap + tap, "wait 0.1");
        Assert.Equal(100, PlayerPrefs.GetInt("Premium"));
        string s = Game.Screen();
        Assert.DoesNotContain("adContainerPanel", s);
        Assert.DoesNotContain("goPremiumButton", s);
        // After a restart the controller reads premium back, and neither the ads nor the premium
        // button return.
        Game.Restart();
        Assert.True(RubikGameController.GetInstance().IsPremiumUser());
        s = Game.Screen();
        Assert.DoesNotContain("adContainerPanel", s);
        Assert.DoesNotContain("goPremiumButton", s);
    }

    [Fact]
    public void WatchAdsPanelShowsCountNoAdErrorAndAdFreeLeadsToPurchase() {
        Game.Begin();
        // The count is set before the restart so that the controller reads 3 when it starts.
        PlayerPrefs.SetInt("numAdsWatchedToGoPremium", 3);
        Game.Restart();
        string s = Game.Run(Tap + "GoPremiumWithAdsTapped", "screen");
        Assert.Contains("watchAdsProgressText: Ads watched: 3", s);
        Assert.DoesNotContain("watchAdsErrorPanel", s);
        // With no ad to show, confirming opens the error panel.
        Assert.Contains("watchAdsErrorPanel: No ad available", Game.Run(Tap + "ConfirmShowBannerDisableVideo", "screen"));
        // Choosing to go completely ad-free closes the watch-ads panels and starts a purchase.
        s = Game.Run(Tap + "GoCompletelyAdFreeTapped", "screen");
        Assert.DoesNotContain("watchAds", s);
        Assert.Contains("iapPurchaseText: Please wait...", s);
    }

    [Fact]
    public void BuyTheCubeListsCountriesAndOpensThatCountrysShop() {
        Game.Begin();
        Assert.Contains("countryListPanel", Game.Run(Tap + "BuyTheCubeTapped", "screen"));
        // Tapping a country row prints the "open" line for that country's shop address.
        Assert.Equal("open http://amzn.to/2jyiSnS", Game.Run("tap Country1 RowSelected").Trim());
    }

    [Fact]
    public void LinksOpenTheirAddressesAndCountTheRateMeInteraction() {
        Game.Begin();
        // Rating the app prints an "open" line for its store page.
        Assert.Equal("open market://details?id=com.norrira.rubik_cube", Game.Run(Tap + "RateAppTapped").Trim());
        Engine.Quit();
        // After quitting, inAppAdInfo.dat is read back with BinaryFormatter. Entry 1 holds the one
        // interaction counted by the rate tap, and entry 0 holds none.
        using (FileStream f = File.OpenRead(Path.Combine(Game.DataPath, "inAppAdInfo.dat"))) {
            RubikInAppAdInfoContainer info = (RubikInAppAdInfoContainer)new BinaryFormatter().Deserialize(f);
            Assert.Equal(0, info.allInAppAdInfo[1].bannerType);
            Assert.Equal(1, info.allInAppAdInfo[1].numUserInteractions);
            Assert.Equal(0, info.allInAppAdInfo[0].numUserInteractions);
        }
        Game.Restart();
        Assert.Equal("open https://goo.gl/0wsTcg", Game.Run(Tap + "GoToYouTubeTutorial").Trim());
        Assert.Equal("open https://www.youtube.com/watch?v=1HWOofKvUzI", Game.Run(Tap + "ShowChampionShipVideosTapped").Trim());
        // While the full info panel shows, the ad container is hidden. Trying the offer opens its
        // store page, closes the panel and brings the ad container back.
        string s = Game.Run(Tap + "ShowFullDriftingInfoPanel", "screen");
        Assert.Contains("driftingInfoPanel: Try Drifting", s);
        Assert.DoesNotContain("adContainerPanel", s);
        s = Game.Run(Tap + "TryDriftingTapped", "screen");
        Assert.Contains("open market://details?id=com.norrira.turnleft", s);
        Assert.DoesNotContain("driftingInfoPanel", s);
        Assert.Contains("adContainerPanel", s);
        // Dismissing closes the panel without opening any address.
        s = Game.Run(Tap + "ShowFullDriftingInfoPanel", Tap + "DismissDriftingTapped", "screen");
        Assert.DoesNotContain("driftingInfoPanel", s);
        Assert.DoesNotContain("open ", s);
        Game.Run(Tap + "DevilRingsPressed", "wait 1");
        // This button loads scene 4.
        Assert.Equal(4, Application.loadedLevel);
    }

    [Fact]
    public void ShareFromMenuPrintsShareTextAndNetworkPanelDismisses() {
        Game.Begin();
        Assert.StartsWith("share: Hey, found this amazing app", Game.Run(Tap + "ShareTappedFromMenu").Trim());
        // The network panel is opened from the menu canvas. Dismissing it closes it without
        // printing another share line.
        Assert.Contains("chooseNetworkPanel: Share with", Game.Run("tap MenuCanvas ShowChooseNetworkPanel", "screen"));
        string s = Game.Run(Tap + "DismissShareTapped", "screen");
        Assert.DoesNotContain("chooseNetworkPanel", s);
        Assert.DoesNotContain("share:", s);
    }

    [Fact]
    public void PortugueseDeviceFirstStartSwitchesAndUseEnglishSwitchesBack() {
        // A Portuguese device locale on the first start switches the game to Portuguese and offers
        // an English panel.
        Game.Begin("pt_BR.UTF-8");
        Assert.Contains("autoLanguagePanel: Use English", Game.Screen());
        // In both language tests, the first help read shows step 1 and later reads show the
        // solved-cube text, each in the language then in use.
        Assert.StartsWith("helpText: Passo 1", Help());
        Assert.DoesNotContain("autoLanguagePanel", Game.Run(Tap + "UseEnglishTapped", "screen"));
        Assert.StartsWith("helpText: Congratulations", Help());
        // After a restart the English panel does not come back and English is kept.
        Game.Restart();
        Assert.DoesNotContain("autoLanguagePanel", Game.Screen());
        Assert.StartsWith("helpText: Congratulations", Help());
    }

    [Fact]
    public void EnglishDeviceShowsNoAutoLanguageWindowAndLanguagePanelChoiceIsKept() {
        Game.Begin();
        Assert.DoesNotContain("autoLanguagePanel", Game.Screen());
        Assert.StartsWith("helpText: Step 1", Help());
        // ChangeLanguage 1 closes the language panel and switches the help to Portuguese, and that
        // choice survives a restart.
        Assert.Contains("languagePanel: Language", Game.Run("tap MenuCanvas ShowLanguagePanel", "screen"));
        Assert.DoesNotContain("languagePanel", Game.Run(Tap + "ChangeLanguage 1", "screen"));
        Assert.StartsWith("helpText: Parab", Help());
        Game.Restart();
        Assert.DoesNotContain("autoLanguagePanel", Game.Screen());
        Assert.StartsWith("helpText: Parab", Help());
    }

    [Theory]
    [InlineData("ShowWhatIsRubikPanelTapped", "HideWhatIsRubikPanelTapped", "whatIsRubikPanel: What is a Rubik's cube?")]
    [InlineData("ShowTrueCreditsPanelTapped", "HideTrueCreditsPanel", "creditsPanel: Credits")]
    public void PanelOpensAndCloses(string show, string hide, string line) {
        Game.Begin();
        Assert.Contains(line, Game.Run(Tap + show, "screen"));
        Assert.DoesNotContain(line, Game.Run(Tap + hide, "screen"));
    }

    [Fact]
    public void StatsHiddenSettingIsKept() {
        Game.Begin();
        // On a first start the stats are hidden, and each change of the setting is read back after
        // a restart.
        Assert.True(RubikGameController.GetInstance().GetGameStatsHiddenStatus());
        Game.Run(Tap + "SetGameStatsHiddenStatus false");
        Game.Restart();
        Assert.False(RubikGameController.GetInstance().GetGameStatsHiddenStatus());
        Game.Run(Tap + "SetGameStatsHiddenStatus true");
        Game.Restart();
        Assert.True(RubikGameController.GetInstance().GetGameStatsHiddenStatus());
    }
}
