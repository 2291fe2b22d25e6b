using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace Game.Tests
{
    // Cloud save (GoogleCloudSave) and the start through the Splash scene: a first device saves after a
    // level into the saves folder, a second device (another prefs file, the same folder) restores at start.
    public class CloudSaveTests
    {
        // Signed in to Google Play before, with some progress.
        static Dictionary<string, object> Played() => new Dictionary<string, object>
        {
            ["isGoogleplayLoggedinOnce"] = 1, ["TC"] = 500, ["TG"] = 20, ["PX"] = 50, ["isWelcomingOnBoardingDone"] = 1, ["isLetsStartCookingOnBoardingDone"] = 1,
        };

        // The first level: into its kitchen scene, then its result with a star; what that printed.
        static string Level(GameRun r)
        {
            string s = r.RunAll("tap CitySelectionState.OnSelectCity 0\nwait 1\ntap LevelSelection.SelectLevel 0\nwait 1");
            Assert.Equal("City1", Host.Session.Scene);
            return s + r.RunAll("set GameManager.goldStar[0].active true\ntap MenuSystem.changeState LevelResultState");
        }

        static string CloudFile(GameRun r) => Path.Combine(r.SavesDir, "FoodTruckgame56.bin");

        // The first device: starts (signed in again, nothing in the cloud yet), has carnival stars, finishes a level.
        static GameRun Saved()
        {
            var r = new GameRun(Played());
            Assert.Equal("", r.RunAll("set Global.starsAchievedPerChallangeLevel[0] 2") + Level(r));
            Assert.True(new FileInfo(CloudFile(r)).Length > 0);
            return r;
        }

        // Another device: its own prefs file, the first one's saves folder.
        static Host.Session Device(GameRun first, Dictionary<string, object> prefs, out string prefsPath)
        {
            prefsPath = Path.Combine(first.Dir, "device2.json");
            File.WriteAllText(prefsPath, GameRun.PrefsJson(prefs));
            return new Host.Session(prefsPath, first.SavesDir, false);
        }

        static Dictionary<string, object> SignedIn(int coins = 0, int xp = 0) =>
            new Dictionary<string, object> { ["isGoogleplayLoggedinOnce"] = 1, ["TC"] = coins, ["PX"] = xp };

        [Fact]
        public void FreshStartReachesStreetMap()
        {
            using var r = new GameRun();
            string s = r.Show();
            Assert.StartsWith("scene MainMenu | state CitySelectionState | coins 0 | gems 0 | level 1", s);
            Assert.Contains("cities[0].nameText: Pasta Street", s);
        }

        [Fact]
        public void LevelResultSavesOnlySignedInAndOnline()
        {
            Saved().Dispose();
            var played = Played();
            played["isGoogleplayLoggedinOnce"] = 0;
            using (var notSignedIn = new GameRun(played))
            {
                Level(notSignedIn);
                Assert.False(Directory.Exists(notSignedIn.SavesDir));
            }
            using var offline = new GameRun(Played(), offline: true);
            Assert.StartsWith("scene MainMenu | state CitySelectionState | coins 500", offline.Show());
            Level(offline);
            Assert.False(Directory.Exists(offline.SavesDir));
        }

        [Fact]
        public void NewDeviceRestoresFromCloud()
        {
            using var first = Saved();
            var s = Device(first, SignedIn(), out string prefs);
            Assert.Contains("scene Splash", s.Run("show"));
            Assert.Contains("resetSyncSuccessPopUp", s.Run("show"));
            s.Run("tap GoogleCloudSave.DisableResetSyncSuccessPopUp");
            s.Run("wait 1");
            Assert.StartsWith("scene MainMenu | state CitySelectionState | coins 500 | gems 20 | level 1", s.Run("show"));
            Assert.Equal("50", GameRun.Pref(prefs, "PX"));
            Assert.StartsWith("2|", GameRun.Pref(prefs, "latestLevelUnlocked"));
            Assert.Equal("2", GameRun.Pref(prefs, "starsChallangeAchievedPerLevel0"));
        }

        [Fact]
        public void NewDeviceRestoresLatestOfTwoCloudFiles()
        {
            using var first = Saved();
            byte[] older = File.ReadAllBytes(CloudFile(first));
            first.RunAll("set GameManager.TC 900\ntap GoogleCloudSave.OnClickSaveDataButton");
            string later = Path.Combine(first.SavesDir, "SavedGame1.bin");
            File.Move(CloudFile(first), later);
            File.WriteAllBytes(CloudFile(first), older);
            File.SetLastWriteTime(CloudFile(first), new DateTime(2026, 1, 1, 10, 0, 0));
            File.SetLastWriteTime(later, new DateTime(2026, 1, 2, 10, 0, 0));
            var s = Device(first, SignedIn(), out _);
            s.Run("tap GoogleCloudSave.DisableResetSyncSuccessPopUp");
            s.Run("wait 1");
            Assert.StartsWith("scene MainMenu | state CitySelectionState | coins 900 | gems 20", s.Run("show"));
        }

        // A save from an older version, whose Pasta Street holds no upgrade arrays.
        [Fact]
        public void NewDeviceRestoresOlderSaveWithoutUpgrades()
        {
            using var first = Saved();
            var bf = new BinaryFormatter();
            AllGameData data;
            using (var file = File.OpenRead(CloudFile(first)))
                data = (AllGameData)bf.Deserialize(file);
            data.city[0].products = null;
            data.city[0].exteriorUpgrades = null;
            using (var file = File.Create(CloudFile(first)))
                bf.Serialize(file, data);
            var s = Device(first, SignedIn(), out string prefs);
            s.Run("tap GoogleCloudSave.DisableResetSyncSuccessPopUp");
            s.Run("wait 1");
            Assert.StartsWith("scene MainMenu | state CitySelectionState | coins 500 | gems 20", s.Run("show"));
            Assert.StartsWith("2|", GameRun.Pref(prefs, "latestLevelUnlocked"));
            Assert.StartsWith("1|", GameRun.Pref(prefs, "starsAchievedPerLevel"));
        }

        [Fact]
        public void DeviceWithMoreXpWarnsBeforeCloudAndKeepsDevice()
        {
            using var first = Saved();
            File.SetLastWriteTime(CloudFile(first), new DateTime(2026, 1, 2, 10, 0, 0));
            var s = Device(first, SignedIn(100, 80), out _);
            string popup = s.Run("show");
            Assert.Contains("    mobileData.xp: 1 (80/100)\n    mobileData.coins: 100\n", popup);
            Assert.Contains("    cloudData.xp: 1 (50/100)\n    cloudData.coins: 500\n    cloudData.gems: 20\n    cloudData.time: 1/2/2026 10:00:00", popup);
            s.Run("tap GoogleCloudSave.OnClickSelectSyncOption 1");
            s.Run("tap GoogleCloudSave.OnClickConfirm");
            Assert.Contains("cloudConfirmationPopUp", s.Run("show"));
            s.Run("back");
            Assert.DoesNotContain("cloudConfirmationPopUp", s.Run("show"));
            s.Run("tap GoogleCloudSave.OnClickSelectSyncOption 2");
            s.Run("tap GoogleCloudSave.OnClickConfirm");
            s.Run("wait 1");
            Assert.StartsWith("scene MainMenu | state CitySelectionState | coins 100 | gems 0", s.Run("show"));
            Assert.False(File.Exists(CloudFile(first)));
        }

        [Fact]
        public void DeviceWithLessXpTakesCloudWithoutWarning()
        {
            using var first = Saved();
            var s = Device(first, SignedIn(100, 10), out _);
            s.Run("tap GoogleCloudSave.OnClickSelectSyncOption 1");
            s.Run("tap GoogleCloudSave.OnClickConfirm");
            string shown = s.Run("show");
            Assert.Contains("resetSyncSuccessPopUp", shown);
            Assert.DoesNotContain("cloudConfirmationPopUp", shown);
            s.Run("back");
            s.Run("wait 1");
            Assert.StartsWith("scene MainMenu | state CitySelectionState | coins 500 | gems 20", s.Run("show"));
        }

        [Fact]
        public void SignInOnStreetMapOffersCloudSaveOnce()
        {
            using var first = Saved();
            var s = Device(first, new Dictionary<string, object> { ["TC"] = 100, ["PX"] = 10, ["isWelcomingOnBoardingDone"] = 1 }, out string prefs);
            Assert.DoesNotContain("GoogleCloudSave", s.Run("show"));
            s.Run("tap CitySelectionState.OnClickGooglePlayLogin");
            Assert.Contains("    cloudData.xp: 1 (50/100)\n    cloudData.coins: 500\n    cloudData.gems: 20\n", s.Run("show"));
            s.Run("tap GoogleCloudSave.OnClickSelectSyncOption 1");
            s.Run("tap GoogleCloudSave.OnClickConfirm");
            s.Run("tap GoogleCloudSave.DisableResetSyncSuccessPopUp");
            s.Run("wait 1");
            Assert.StartsWith("scene MainMenu | state CitySelectionState | coins 500 | gems 20", s.Run("show"));
            Assert.Equal("50", GameRun.Pref(prefs, "PX"));
            Assert.StartsWith("2|", GameRun.Pref(prefs, "latestLevelUnlocked"));
            Assert.StartsWith("1|", GameRun.Pref(prefs, "starsAchievedPerLevel"));
            s.Run("tap SettingScript.SocialButtonClick 0");
            s.Run("wait 0.5");
            s.Run("tap CitySelectionState.OnClickGooglePlayLogin");
            Assert.DoesNotContain("GoogleCloudSave", s.Run("show"));
        }

        [Fact]
        public void SyncPromptsAfterRestore()
        {
            using var first = Saved();
            var s = Device(first, SignedIn(), out _);
            s.Run("back");
            s.Run("wait 1");
            s.Run("tap GoogleCloudSave.CheckOldData");
            Assert.Contains("syncSuccessText: It seems like your game's progress is out of date.", s.Run("show"));
            s.Run("tap GoogleCloudSave.OnClickNoSync");
            s.Run("wait 1");
            Assert.True((bool)GameRun.Value("GooglePlayServices.userClickNoSave"));
            string map = s.Run("show");
            Assert.StartsWith("scene MainMenu | state CitySelectionState | coins 500", map);
            Assert.DoesNotContain("syncSuccessText", map);
            s.Run("tap GoogleCloudSave.ShowSuccess");
            s.Run("wait 2");
            Assert.True((bool)GameRun.Value("GooglePlayServices.syncSuccessShown"));
            Assert.StartsWith("scene MainMenu | state CitySelectionState | coins 500", s.Run("show"));
        }

        [Fact]
        public void BrokenOrEmptyCloudFileOpensStreetMap()
        {
            foreach (byte[] bytes in new[] { new byte[] { 1, 2, 3 }, new byte[0] })
            {
                using var first = new GameRun();
                Directory.CreateDirectory(first.SavesDir);
                File.WriteAllBytes(CloudFile(first), bytes);
                var s = Device(first, SignedIn(5), out _);
                Assert.Equal("", s.Started);
                string shown = s.Run("show");
                Assert.StartsWith("scene MainMenu | state CitySelectionState | coins 5", shown);
                Assert.DoesNotContain("resetSyncPopUp", shown);
            }
        }
    }
}
