using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Game.Tests
{
    // Settings (SettingScript), opened from the street map's settings button.
    public class SettingScriptTests
    {
        static Dictionary<string, object> Returning(params (string, object)[] more)
        {
            var p = new Dictionary<string, object> { ["isWelcomingOnBoardingDone"] = 1, ["isPastaOnBoardingDone"] = 1, ["isLetsStartCookingOnBoardingDone"] = 1 };
            foreach (var (k, v) in more) p[k] = v;
            return p;
        }

        static GameRun Open(Dictionary<string, object> prefs = null, bool offline = false)
        {
            var run = new GameRun(prefs ?? Returning(), offline);
            run.RunAll("wait 1\ntap CitySelectionState.OnClickSettingButton");
            return run;
        }

        static bool Active(string field) => (bool)GameRun.Value("SettingScript." + field + ".activeSelf");

        [Fact]
        public void OpenShowsVersionAndSignInButtons()
        {
            using var run = Open();
            Assert.Contains("  settingScreen\n    bundleVersionCodeText: 1\n", run.Show());
            Assert.Equal("CitySelectionScreen", GameRun.Value("Global.invokedFromState"));
            Assert.True(Active("fbLogIn") && Active("gpsLogIn"));
            Assert.False(Active("fbLogOut") || Active("gpsLogOut") || Active("languageSelectPopup"));
        }

        [Fact]
        public void MusicAndSoundToggleMuteAndSwapIcons()
        {
            using var run = Open();
            run.RunAll("tap SettingScript.OnClickSettingEvents 1\ntap SettingScript.OnClickSettingEvents 2");
            Assert.False((bool)GameRun.Value("Global.isBGMusicOn") || (bool)GameRun.Value("Global.isSfxOn"));
            Assert.True((bool)GameRun.Value("SoundManager.instance.bgMusicSource.mute") && (bool)GameRun.Value("SoundManager.instance.sfxSource.mute"));
            Assert.True(Active("bgMusicOff") && Active("sfxOff"));
            Assert.False(Active("bgMusicOn") || Active("sfxOn"));
            run.Run("tap SettingScript.OnClickSettingEvents 1");
            Assert.True((bool)GameRun.Value("Global.isBGMusicOn") && Active("bgMusicOn") && !Active("bgMusicOff"));
            Assert.False((bool)GameRun.Value("SoundManager.instance.bgMusicSource.mute"));
        }

        [Fact]
        public void CloseButtonAndBackCloseTheTopLayerFirst()
        {
            using var run = Open();
            run.Run("tap SettingScript.OnClickSettingEvents 3");
            Assert.DoesNotContain("settingScreen", run.Show());
            Assert.False((bool)GameRun.Value("SettingScript.enabled"));
            run.RunAll("tap CitySelectionState.OnClickSettingButton\ntap SettingScript.OnClickSettingEvents 0\nback");
            Assert.False(Active("resetConfirmScreen"));
            Assert.Contains("settingScreen", run.Show());
            run.Run("back");
            Assert.DoesNotContain("settingScreen", run.Show());
            Assert.Equal("CitySelectionState", GameRun.Value("MenuSystem.instance.CurrentStateID").ToString());
        }

        // One back with the language list open closes only the list (street map and pause menu).
        [Fact]
        public void BackWithLanguageListOpenClosesOnlyTheList()
        {
            using var run = Open();
            foreach (string open in new[] { "", "tap MenuSystem.changeState PauseMenuState\nset SettingScript.enabled true" })
            {
                run.RunAll(open + "\ntap SettingScript.OnClickLocalizationOption");
                Assert.False(Active("settingCloseButton"));
                run.Run("back");
                Assert.False(Active("languageSelectPopup"));
                Assert.True(Active("settingCloseButton") && Active("settingScreen"));
                run.Run("back");
                Assert.False(Active("settingScreen"));
            }
        }

        // Left through the level map's back, the list is closed by the screen's own Escape check.
        [Fact]
        public void LevelMapBackWithLanguageListOpenKeepsTheCloseButton()
        {
            using var run = new GameRun(Returning());
            run.RunAll("wait 1\ntap CitySelectionState.OnSelectCity 0\nwait 2\ntap LevelSelection.OnClickLevelSelectionEvents 0\ntap SettingScript.OnClickLocalizationOption\nback\nwait 2");
            Assert.False(Active("languageSelectPopup"));
            Assert.True(Active("settingCloseButton"));
        }

        [Fact]
        public void GooglePlayAndFacebookSignInAndOut()
        {
            using var run = Open();
            run.RunAll("tap SettingScript.SocialButtonClick 0\nwait 0.5\ntap SettingScript.SocialButtonClick 1\nwait 0.5");
            Assert.True(Active("gpsLogOut") && Active("fbLogOut"));
            Assert.False(Active("gpsLogIn") || Active("fbLogIn"));
            Assert.Equal("1", run.Pref("isGoogleplayLoggedinOnce"));
            Assert.Equal("SettingFBLogin", GameRun.Value("Global.sourceType"));
            run.RunAll("tap SettingScript.SocialButtonClick 0\nwait 0.5\ntap SettingScript.SocialButtonClick 1\nwait 0.5");
            Assert.True(Active("gpsLogIn") && Active("fbLogIn"));
            Assert.False(Active("gpsLogOut") || Active("fbLogOut"));
            Assert.Equal("0", run.Pref("isGoogleplayLoggedinOnce"));
        }

        [Fact]
        public void SignInOfflineShowsNoInternet()
        {
            using var run = Open(offline: true);
            foreach (int button in new[] { 0, 1 })
            {
                run.RunAll("tap MainMenuState.DisableNotificationPopUp\ntap SettingScript.SocialButtonClick " + button + "\nwait 0.5");
                Assert.Contains("notificationTitleText: No Internet", run.Show());
                Assert.True(Active("gpsLogIn") && Active("fbLogIn"));
            }
        }

        [Fact]
        public void SupportMailOpensTheFilledTemplate()
        {
            using var run = Open();
            string s = run.RunAll("tap SettingScript.SocialButtonClick 2\nwait 0.5");
            Assert.Contains("OpenURL: mailto:support%40gamestudio.example?subject=&body=", s);
            Assert.Contains("UIID%3A%20539271046800", s);
            Assert.DoesNotContain("Replace", s);
        }

        [Fact]
        public void ResetOnlineWipesLocalAndCloudProgressAndRestarts()
        {
            using var run = Open(Returning(("TC", 500), ("TG", 20)));
            run.RunAll("tap SettingScript.SocialButtonClick 0\nwait 0.5\ntap GoogleCloudSave.OnClickSaveDataButton\nwait 0.5");
            Assert.Single(Directory.GetFiles(run.SavesDir));
            // The next start restores from the cloud (signed in before), so the game knows the cloud save. The restore
            // leaves the tutorials undone, and they keep the settings button shut: the player plays them into the first
            // level, goes home from its pause menu and opens the settings there.
            var again = new GameRun(dir: run.Dir);
            again.RunAll("tap GoogleCloudSave.DisableResetSyncSuccessPopUp\nwait 2\ntap CitySelectionState.WelcomingOnBoarding\ntap CitySelectionState.OnSelectCity 0\nwait 2.5\n"
                + "tap LevelSelection.SelectLevel 0\nwait 3\nback\ntap LevelResultState.CitySelectionStateButton\nwait 2\ntap CitySelectionState.OnClickSettingButton");
            Assert.Contains("  settingScreen\n", again.Show());
            again.RunAll("tap SettingScript.OnClickLocalizationOption\ntap SettingScript.OnClickLanguageSelect 2\ntap SettingScript.OnClickSettingEvents 0\n"
                + "tap SettingScript.OnClickResetConfirmEvent 0\nwait 1.5");
            string show = again.Show();
            Assert.StartsWith("scene MainMenu | state CitySelectionState | coins 0 | gems 0 | level 1", show);
            Assert.Contains("cities[1].lockedCityName: Pizza Street", show);
            Assert.Empty(Directory.GetFiles(run.SavesDir));
            Assert.Null(run.Pref("TC"));
            Assert.Equal("English", run.Pref("Language"));
            Assert.Equal("1", run.Pref("isGoogleplayLoggedinOnce"));
        }

        [Fact]
        public void ResetCancelledKeepsProgress()
        {
            using var run = Open(Returning(("TC", 500)));
            run.RunAll("tap SettingScript.OnClickSettingEvents 0\ntap SettingScript.OnClickResetConfirmEvent 1\nwait 1.5");
            Assert.False(Active("resetConfirmScreen"));
            Assert.StartsWith("scene MainMenu | state CitySelectionState | coins 500", run.Show());
            Assert.Equal("500", run.Pref("TC"));
        }

        [Fact]
        public void LanguageChoiceShowsAndIsKept()
        {
            using var run = Open();
            run.RunAll("tap SettingScript.OnClickLocalizationOption\ntap SettingScript.OnCloseLanguageSelectionPopUp");
            Assert.True(Active("settingCloseButton") && !Active("languageSelectPopup"));
            Assert.Equal("English", GameRun.Value("Localization.language"));
            run.RunAll("tap SettingScript.OnClickLocalizationOption\ntap SettingScript.OnClickLanguageSelect 2");
            Assert.True(Active("settingCloseButton") && !Active("languageSelectPopup"));
            string show = run.Show();
            Assert.Contains("cities[1].lockedCityName: Pizzastraße", show);
            Assert.Contains("bestoffertext: Bestes Angebot", show);
            Assert.Equal("German", run.Pref("oldLanguageSelected"));
            var again = new Host.Session(run.PrefsPath, run.SavesDir, false);
            again.Run("wait 1");
            Assert.Contains("cities[2].lockedCityName: Tex-Mex-Straße", again.Run("show"));
            again.Run("tap CitySelectionState.OnClickSettingButton");
            Assert.Equal("GERMAN", GameRun.Value("SettingScript.languageSelected").ToString());
        }
    }
}
