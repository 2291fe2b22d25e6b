/*
 * Exercises the street map end to end: each test writes saved progress into a fresh GameRun, sends
 * it text commands such as taps, waits, sets and back, and then checks the text dump from Show,
 * single objects or fields read by path through GameRun.Value, and prefs written back, read
 * through Pref. Player builds every save on top of a finished welcome onboarding, and Carnival
 * adds a carnival on street 1 to it. Do turns the leading-dot shorthand into taps, and On reads
 * whether an object is active. A wait is needed wherever a tap starts a transition or timer whose
 * result the check reads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests;

// The street map (CitySelectionState): its buttons, panels, popups and the carnival, on saved progress given as a prefs file.
public class CitySelectionStateTests
{
    /// <summary>
    /// Prefix of every path on the street map: Do puts it after "tap ", and On puts it before paths
    /// that start lower-case.
    /// </summary>
    const string Cs = "CitySelectionState.";
    /// <summary>
    /// Saved dates are written with this culture and parsed back with it, so month-first order and
    /// AM/PM stay the same both ways.
    /// </summary>
    static readonly CultureInfo Us = CultureInfo.GetCultureInfo("en-US");

    // A player past the welcome onboarding, at that level, with these saved values.
    static GameRun Player(int level, params (string key, object value)[] saved)
    {
        // The level goes under the "PL" key; pairs in saved are applied after these two and
        // replace them when they use the same key.
        var prefs = new Dictionary<string, object> { ["PL"] = level, ["isWelcomingOnBoardingDone"] = 1 };
        foreach (var (k, v) in saved) prefs[k] = v;
        return new GameRun(prefs);
    }

    // Saved stars of the 40 levels of each street, street 0 first.
    static string Stars(int street, params int[] stars) =>
        string.Join("|", Enumerable.Range(0, 480).Select(i => i >= street * 40 && i - street * 40 < stars.Length ? stars[i - street * 40] : 0));

    // Commands, one a line; ".Method arg" taps the street map's method.
    static string Do(GameRun r, string lines) => r.RunAll(Regex.Replace(lines, @"(?m)^\.", "tap " + Cs));

    /// <summary>
    /// Month/day/year with a 12-hour clock and AM or PM, the form every saved timer in these tests
    /// uses and the one Convert.ToDateTime reads back with Us.
    /// </summary>
    static string Date(DateTime d) => d.ToString("M/d/yyyy h:mm:ss tt", Us);
    // Whether the object at that path (of the street map when it starts lower-case) is active.
    static bool On(string path) => (bool)GameRun.Value((char.IsLower(path[0]) ? Cs : "") + path + ".activeSelf");

    // Street 1 bought and played far enough for the carnival; a carnival on it that started at `start`.
    static GameRun Carnival(DateTime start, bool enabled, params (string, object)[] more)
    {
        // Streets 0 and 1 are bought, street 1 is at level 25 and is the drawn carnival street;
        // the start is saved as day, month and year, as the trigger time and as street 1's timer,
        // and enabled fills both flag strings at position 1 alike.
        var saved = new List<(string, object)> { ("isCruiseRoyaleOnBoardingDone", 1), ("isStatEarningInfoOnBoardingDone", 1),
            ("citiesUnlocked", "110000000000"), ("latestLevelUnlocked", "1|25|1|1|1|1|1|1|1|1|1|1"), ("cityIDForEnableChallenge", 1),
            ("challangeStartDate", start.Day), ("challangeStartMonth", start.Month), ("challangeStartYear", start.Year),
            ("ChallengeTriggerTime", Date(start)), ("isChallangeUnlocked", enabled ? "010000000000" : "000000000000"),
            ("isChallengeEnabled", enabled ? "010000000000" : "000000000000"), ("challangeTimer1", Date(start)) };
        // The extra pairs come last, so they override any key set above.
        return Player(7, saved.Concat(more).ToArray());
    }

    [Fact]
    public void OpenMap_CardsStarsLevelsForSaleAndHighlight()
    {
        // Stars 3+3+2+1 make 9 of 120 possible (40 levels at 3 stars) with 4 of 40 levels played;
        // the Contains string also pins the order and six-space indent of those two lines in the
        // dump.
        using var r = Player(4, ("starsAchievedPerLevel", Stars(0, 3, 3, 2, 1)));
        string s = r.Show();
        Assert.Contains("cities[0].allStarsAchievedText: 9/120\n      cities[0].totalLevelsText: 4/40", s);
        // At level 4 street 1 is for sale and glows while still locked; street 2 shows no sale
        // text, and street 7 is locked.
        Assert.Contains("cities[1].forsaleText: For Sale", s);
        Assert.DoesNotContain("cities[2].forsaleText", s);
        Assert.True(On("cities[1].itemLocked") && On("cities[1].glowButton") && !On("cities[1].itemUnlocked"));
        Assert.True(On("cities[7].itemLocked") && !On("cities[7].itemUnlocked"));
        // With nothing bought the highlight is on street 0;
        // BuyStreet_PaysUnlocksSavesAndOpensStats checks it moves to a street once bought.
        Assert.True(On("cities[0].cityHighlight") && !On("cities[1].cityHighlight"));
    }

    [Fact]
    public void EnterUnlockedStreet_OpensItsLevelMap()
    {
        using var r = Player(4, ("citiesUnlocked", "110000000000"));
        // The wait lets the scene transition finish before Show can report LevelSelectionState.
        Do(r, ".OnSelectCity 1\nwait 2");
        Assert.StartsWith("scene MainMenu | state LevelSelectionState", r.Show());
        // The tap leaves the entered street and the string "CitySelectionScreen" in Global.
        Assert.Equal(1, GameRun.Value("Global.cityID"));
        Assert.Equal("CitySelectionScreen", GameRun.Value("Global.invokedFromState"));
    }

    [Theory]
    [InlineData("set Global.isPlayerLevelUp true")]
    [InlineData("set MenuSystem.isBackDisabled true")]
    [InlineData("set OnBoarding.onBoardingPlaying true")]
    public void EnterStreet_RefusedDuringLevelUpTransitionOrOnboarding(string state)
    {
        using var r = Player(4, ("citiesUnlocked", "110000000000"));
        // Each flag is set before the tap; after the same 2-second wait the state must still be
        // the street map.
        Do(r, state + "\n.OnSelectCity 1\nwait 2");
        Assert.StartsWith("scene MainMenu | state CitySelectionState", r.Show());
    }

    [Fact]
    public void LockedStreet_UnlockPopupThenClose()
    {
        // Level 3 with 100 coins: street 2 needs level 6, so its popup shows that requirement, the
        // 6000-coin and 10-gem price and only the gray button.
        using var r = Player(3, ("TC", 100));
        Do(r, ".OnSelectCity 2");
        Assert.Contains("unlockInfoText: Requires experience level 6 /  to unlock\n      cityUnlockInfoObjects.downloadingText: Download 1.6 MB of new content to play this street.\n"
            + "      cityUnlockInfoObjects.coinsForUnlock: 6000\n      cityUnlockInfoObjects.gemsForUnlock: 10\n      cityUnlockInfoObjects.cityName: Tex-Mex Street", r.Show());
        Assert.True(On("cityUnlockInfoObjects.unlockGray") && !On("cityUnlockInfoObjects.unlockGreen"));
        Do(r, ".OnClickCloseCityNotUnlockedPopUp");
        Assert.DoesNotContain("cityLockedPopUp", r.Show());

        // Level reached, coins short: the green button, and the pitch flag until the popup closes.
        Do(r, ".OnSelectCity 1");
        Assert.True(On("cityUnlockInfoObjects.unlockGreen"));
        Assert.DoesNotContain("Requires", r.Show());
        Assert.Equal(true, GameRun.Value("PitchSystem.LockedCityTappedNotEnoughCurrency"));
        // One back both closes the popup and clears the pitch flag.
        r.Run("back");
        Assert.Equal(false, GameRun.Value("PitchSystem.LockedCityTappedNotEnoughCurrency"));
        Assert.False(On("cityUnlockInfoObjects.cityLockedPopUp"));
    }

    [Fact]
    public void UnreleasedStreet_ComingSoonPopup()
    {
        using var r = Player(3);
        // Streets 5 and 7 are unreleased and open a coming-soon popup with the street's name
        // instead of the unlock popup.
        Do(r, ".OnSelectCity 5");
        Assert.Contains("cityNotImplementedName: Oriental Street", r.Show());
        r.Run("back");
        Assert.DoesNotContain("cityNotImplemented", r.Show());
        Do(r, ".OnSelectCity 7");
        Assert.Contains("cityNotImplementedName: Breakfast Street", r.Show());
        // The balloon reuses the same popup with its own description, so it stays active.
        Do(r, ".OnClickHotAirBalloon");
        Assert.Contains("cityNotImplementedDesc: The hot air balloon is coming soon!", r.Show());
        Assert.True(On("cityNotUnlockedPopUp"));
    }

    [Fact]
    public void BuyStreet_PaysUnlocksSavesAndOpensStats()
    {
        // Street 1 costs 2500 coins and 5 gems: 3000 and 7 leave the 500 and 2 shown in the header
        // after the 1-second wait.
        using var r = Player(3, ("TC", 3000), ("TG", 7));
        Do(r, ".OnSelectCity 1\n.OnClickUnlockCityButton\nwait 1");
        string s = r.Show();
        Assert.StartsWith("scene MainMenu | state CitySelectionState | coins 500 | gems 2", s);
        Assert.Contains("cities[1].nameText: Pizza Street", s);
        Assert.Contains("stats.statsScreenHeading: Pizza Street", s);
        // The purchase writes both prefs: character 1 of the street string turns to 1 and the
        // latest bought street becomes 1.
        Assert.Equal("110000000000", r.Pref("citiesUnlocked"));
        Assert.Equal("1", r.Pref("LatestUnlockedCityID"));
        Assert.True(On("cities[1].cityHighlight"));
    }

    [Theory]
    [InlineData(3000, 2, "Not enough gems!", 1)]
    [InlineData(100, 100, "Not enough coins!", 0)]
    public void BuyStreet_ShortOfGemsOrCoins_PopupAndThatStoreTab(int coins, int gems, string text, int tab)
    {
        using var r = Player(3, ("TC", coins), ("TG", gems));
        Do(r, ".OnSelectCity 1\n.OnClickUnlockCityButton");
        Assert.Contains("popupText: " + text, r.Show());
        Do(r, ".OnStoreClick");
        // Only the tab of the missing currency is active; 1 - tab names the other one.
        Assert.True(On("StoreMenuState.storePanel") && On("StoreMenuState.storeTabs[" + tab + "]") && !On("StoreMenuState.storeTabs[" + (1 - tab) + "]"));
        // No purchase happened, so the street string was never written and reads back as null.
        Assert.Null(r.Pref("citiesUnlocked"));
    }

    [Fact]
    public void StatsPanel_StarBreakdownHelpAndUpgradeScreen()
    {
        // Two 3-star levels and one 1-star level on street 0, so 3 of 40 are completed and 37 have
        // no stars.
        using var r = Player(3, ("starsAchievedPerLevel", Stars(0, 3, 3, 1)), ("isStatEarningInfoOnBoardingDone", 1));
        Do(r, ".SetStatScreen 0\nwait 1");
        string s = r.Show();
        Assert.Contains("stats.statsScreenHeading: Pasta Street", s);
        Assert.Contains("3StarsText: 2\n      stats.levelCompletedWith2StarsText: 0\n      stats.levelCompletedWith1StarText: 1\n"
            + "      stats.levelWithoutAnyStarText: 37\n      stats.levelCompletedText: 3/40", s);
        // The 3-star bar fills 2/40 = 0.05, compared to three decimals.
        Assert.Equal(0.05, (float)GameRun.Value(Cs + "stats.levelCompletedWith3StarsBar.fillAmount"), 3);
        // The back after the help popup closes only that popup; the panel stays until the next
        // back.
        Do(r, ".OnClickShowHelpPopUp 0\nback");
        Assert.False(On("stats.levelRewardPopUp"));
        Assert.True(On("stats.statScreen"));
        Do(r, "back");
        Assert.False(On("stats.statScreen"));
        // The panel must be open again before its upgrade button leads to UpgradeMenuState.
        Do(r, ".SetStatScreen 0\nwait 1\n.LoadInteriorUpgradeScreen\nwait 2");
        Assert.StartsWith("scene MainMenu | state UpgradeMenuState", r.Show());
    }

    [Fact]
    public void StatsPanel_GatesAndBundleWait()
    {
        // Level 8 with streets 0 to 2 owned: the panel of locked street 3 stays closed, while
        // street 2's opens and loads its bundle.
        using var r = Player(8, ("citiesUnlocked", "111000000000"), ("isCruiseRoyaleOnBoardingDone", 1));
        Do(r, ".SetStatScreen 3\nwait 1");
        Assert.False(On("stats.statScreen"));
        Do(r, ".SetStatScreen 2\nwait 1");
        Assert.Contains("stats.statsScreenHeading: Tex-Mex Street", r.Show());
        Assert.NotNull(GameRun.Value("Game.myBundle[2]"));
        // While onboarding plays, the hide button is ignored and the panel stays open.
        Do(r, "set OnBoarding.onBoardingPlaying true\n.OnClickHideStatButton");
        Assert.True(On("stats.statScreen"));
    }

    [Fact]
    public void DailyIncome_ClaimAfter24Hours_AddsCoinsSavesAndRestarts()
    {
        // The saved timer is 25 hours old, past the 24-hour wait, so the claim button is on; stars
        // 3, 3 and 1, 7 in all, pay 70.
        using var r = Player(3, ("TC", 10), ("starsAchievedPerLevel", Stars(0, 3, 3, 1)), ("dailyBonusTimer0", Date(DateTime.Now.AddHours(-25))));
        Do(r, ".SetStatScreen 0\nwait 1");
        Assert.Contains("stats.dailyBonusAmountText: 70", r.Show());
        Assert.True(On("stats.dailyBonusClaimButton"));
        Do(r, ".OnClickDailyBonusClaimButton\nwait 1");
        string s = r.Show();
        // 10 saved coins plus 70 give 80; the restarted countdown is checked only down to the tens
        // of seconds, so up to ten seconds of run time still match.
        Assert.StartsWith("scene MainMenu | state CitySelectionState | coins 80", s);
        Assert.Contains("stats.dailyBonusTimer: 23:59:5", s);
        // The claim resets the saved timer to now, within a minute.
        Assert.True((DateTime.Now - Convert.ToDateTime(r.Pref("dailyBonusTimer0"), Us)).TotalMinutes < 1);
    }

    [Fact]
    public void DailyIncome_CountdownRunsAndNoIncomeWithoutStars()
    {
        // Only street 1 has a star; its timer is an hour old, so 22:59 remain and the claim button
        // is off.
        using var r = Player(3, ("starsAchievedPerLevel", Stars(1, 2)), ("citiesUnlocked", "110000000000"), ("isStatEarningInfoOnBoardingDone", 1),
            ("dailyBonusTimer1", Date(DateTime.Now.AddHours(-1))));
        Do(r, ".SetStatScreen 1\nwait 1");
        Assert.Contains("stats.dailyBonusTimer: 22:59:", r.Show());
        Assert.False(On("stats.dailyBonusClaimButton"));
        // Street 0 has no stars: its income is 0 and it shows no countdown.
        Do(r, "back\n.SetStatScreen 0\nwait 1");
        string s = r.Show();
        Assert.Contains("stats.dailyBonusAmountText: 0", s);
        Assert.DoesNotContain("stats.dailyBonusTimer", s);
    }

    [Fact]
    public void Carnival_DrawSavesStreetAndFirstThursday()
    {
        // No carnival prefs are given, so the map draws one at start; with street 1 owned and at
        // level 25, the draw must pick street 1.
        using var r = Player(7, ("isCruiseRoyaleOnBoardingDone", 1), ("citiesUnlocked", "110000000000"), ("latestLevelUnlocked", "1|25|1|1|1|1|1|1|1|1|1|1"));
        Assert.Equal("1", r.Pref("cityIDForEnableChallenge"));
        DateTime start = Convert.ToDateTime(r.Pref("ChallengeTriggerTime"), Us);
        Assert.Equal(DayOfWeek.Thursday, start.DayOfWeek);
        // The trigger is on the month's first or third Thursday: a day from 1 to 7 or from 15 to
        // 21.
        Assert.True(start.Day <= 7 || start.Day >= 15 && start.Day <= 21);
        Assert.Equal(start.Day.ToString(), r.Pref("challangeStartDate"));
        // A restart keeps the drawn street and its date.
        new Host.Session(r.PrefsPath, r.SavesDir, false);
        Assert.Equal(1, GameRun.Value("Global.cityIDForEnableChallenge"));
        Assert.Equal(start, Convert.ToDateTime(GameRun.Value("Global.ChallengeTriggerTime"), Us));
    }

    [Fact]
    public void Carnival_NextDateInJanuaryAfterADecemberOne_KeepsJanuary()
    {
        using var r = Carnival(DateTime.Today.AddDays(-1), false);
        // Last carnival on 17 December; the server says 28 December, so the next is January's first Thursday.
        Do(r, "set Global.ChallengeTriggerTime 12/17/2026 12:0:0 AM\nset Global.ServerTime 12/28/2026 10:00:00 AM\n.CalculateChallengeEnableDate");
        // The next trigger crosses the year end; the saved month of 1 checks that the month wraps
        // along with the year.
        Assert.StartsWith("1/7/2027 ", r.Pref("ChallengeTriggerTime"));
        Assert.Equal("1", r.Pref("challangeStartMonth"));
    }

    [Fact]
    public void Carnival_InsideItsWindowOnline_UnlocksShowsButtonAndResetsScores()
    {
        // Started yesterday and not yet unlocked: opening the map unlocks street 1's carnival,
        // shows its button in place of the street name and resets a saved carnival score of 3 to
        // 0.
        using var r = Carnival(DateTime.Today.AddDays(-1), false, ("starsChallangeAchievedPerLevel15", 3));
        Assert.True(On("cities[1].challangeButton"));
        Assert.False(On("cities[1].unlockedCityName.gameObject"));
        Assert.Equal("010000000000", r.Pref("isChallangeUnlocked"));
        Assert.Equal("0", r.Pref("starsChallangeAchievedPerLevel15"));
    }

    [Fact]
    public void Carnival_StartPassingWhileTheMapIsOpen_ShowsTheButtonBackOnTheMap()
    {
        // The start is 30 seconds ahead, so the button is off at first; the 32-second wait passes
        // it while the map stays open.
        DateTime start = DateTime.Now.AddSeconds(30);
        using var r = Carnival(start, false, ("challangeStartTime", start.ToString("h:mm:ss tt", Us)), ("isLetsStartCookingOnBoardingDone", 1));
        Assert.False(On("cities[1].challangeButton"));
        r.Run("wait 32");
        Assert.Equal("010000000000", r.Pref("isChallangeUnlocked"));
        // Going into street 1 and back rebuilds the map, which must show the button again.
        Do(r, ".OnSelectCity 1\nwait 2\nback\nwait 2");
        Assert.StartsWith("scene MainMenu | state CitySelectionState", r.Show());
        Assert.True(On("cities[1].challangeButton"));
    }

    [Fact]
    public void CarnivalBuyIn_PaysEnablesAndOpensCarnivalPanel()
    {
        // 2000 coins and 6 gems against a 1500-coin, 6-gem buy-in leave 500 and 0; the reward
        // shown is 6000.
        using var r = Carnival(DateTime.Today.AddDays(-1), false, ("TC", 2000), ("TG", 6));
        Do(r, ".OnClickCookOffButton 1");
        Assert.Contains("cities[1].coincost: 1500\n      cities[1].gemcost: 6\n      cities[1].coinreward: 6000", r.Show());
        Do(r, ".OnClickPaticipate\nwait 1");
        string s = r.Show();
        Assert.StartsWith("scene MainMenu | state CitySelectionState | coins 500 | gems 0", s);
        // The carnival lines sit two spaces deeper, nested under stats.challangestatScreen in the
        // dump.
        Assert.Contains("stats.challangestatScreen\n        stats.chalangeText: Challenge\n        stats.carnivalText: Carnival\n        stats.coinReward: 6000", s);
        Assert.Equal("010000000000", r.Pref("isChallengeEnabled"));
        // Once entered, the buy-in button is hidden.
        Assert.False(On("cities[1].challangeButton"));
    }

    [Fact]
    public void CarnivalBuyIn_ShortOfGems_NotEnoughPopup()
    {
        // One gem against the 6 needed: a popup, while the coins and street 1's enabled flag stay
        // unchanged.
        using var r = Carnival(DateTime.Today.AddDays(-1), false, ("TC", 2000), ("TG", 1));
        Do(r, ".OnClickCookOffButton 1\n.OnClickPaticipate");
        Assert.Contains("popupText: Not enough gems!", r.Show());
        Assert.Equal(2000, GameRun.Value("GameManager.TC"));
        // Global.isChallengeEnabled is a bool array indexed by street.
        Assert.False(((bool[])GameRun.Value("Global.isChallengeEnabled"))[1]);
    }

    [Fact]
    public void CarnivalTimeUp_FinishPopupEndsItAndDrawsAgain()
    {
        // Started 96 hours less 5 seconds ago: the button is on, and the 6-second wait passes the
        // end of a 96-hour window.
        using var r = Carnival(DateTime.Now.AddHours(-96).AddSeconds(5), false);
        Assert.True(On("cities[1].challangeButton"));
        r.Run("wait 6");
        Assert.Contains("ChallangeModeFineshPopup", r.Show());
        // At the end the drawn street is cleared to -1 and kept as the previous one, and street
        // 1's timer-end flag is set.
        Assert.Equal("-1", r.Pref("cityIDForEnableChallenge"));
        Assert.Equal("1", r.Pref("preCityIDForEnableChallenge"));
        Assert.Equal("1", r.Pref("isChallangedtimerEnd1"));
        Assert.False(On("cities[1].challangeButton"));
        r.Run("back");
        Assert.DoesNotContain("ChallangeModeFineshPopup", r.Show());
        // After closing, a new draw (on a month's first Thursday the same street opens again instead).
        bool firstThursday = DateTime.Now.DayOfWeek == DayOfWeek.Thursday && DateTime.Now.Day <= 7;
        // The expected values depend on the day the test runs, so both branches are spelled out.
        Assert.Equal(firstThursday ? 1 : 0, r.Pref("challangeTimer1").Length == 0 ? 0 : 1);
        Assert.Equal(firstThursday ? -1 : 1, GameRun.Value("Global.cityIDForEnableChallenge"));
        Assert.Equal(true, GameRun.Value("CitySelectionState.isChallengeForCurrentWeekCompleted"));
    }

    [Fact]
    public void Carnival_FifteenClearedLevelsCompleteIt_ResetOnlyFromStreet0()
    {
        // Keys 15 to 29 each get one star: fifteen cleared carnival levels.
        var stars = Enumerable.Range(15, 15).Select(i => ("starsChallangeAchievedPerLevel" + i, (object)1)).ToArray();
        using var r = Carnival(DateTime.Today.AddDays(-1), true, stars);
        // Completed while street 0's panel is open: street 1 is marked, not street 0.
        Do(r, ".SetStatScreen 1\n.OnClickHideStatButton\n.SetStatScreen 0\nwait 2");
        // Only character 1 is set, though street 0's panel was the one open when the carnival
        // completed.
        Assert.Equal("010000000000", r.Pref("isChallangeCompleted"));
        Do(r, ".OnClickHideStatButton");
        Do(r, ".SetStatScreen 1\nwait 2");
        // Reopening street 1 shows 15/15, leaves the completed string unchanged and shows no
        // finish popup.
        Assert.Contains("stats.completeLevelstext: 15/15", r.Show());
        Assert.Equal("010000000000", r.Pref("isChallangeCompleted"));
        // The path already begins with the capital C of Cs, so On adds no second prefix.
        Assert.False(On(Cs + "ChallangeModeFineshPopup"));

        using var q = Carnival(DateTime.Today.AddDays(-1), true);
        // A reset from street 1 keeps the drawn street; only one from street 0 clears it to -1 and
        // clears the enabled string.
        Do(q, "set Global.cityID 1\n.ResetChallenge");
        Assert.Equal(1, GameRun.Value("Global.cityIDForEnableChallenge"));
        Do(q, "set Global.cityID 0\n.ResetChallenge");
        Assert.Equal("-1", q.Pref("cityIDForEnableChallenge"));
        Assert.Equal("000000000000", q.Pref("isChallengeEnabled"));
    }

    [Fact]
    public void Back_ClosesTopmostFirst_ThenToast_NothingWhileDisabled()
    {
        using var r = Player(3, ("starsAchievedPerLevel", Stars(0, 1)), ("isStatEarningInfoOnBoardingDone", 1));
        // With back disabled the help popup survives the back; later each back closes one layer,
        // popup then panel, and with nothing left shows the exit toast.
        Do(r, ".SetStatScreen 0\nwait 1\n.OnClickShowHelpPopUp 1\nset MenuSystem.isBackDisabled true\nback");
        Assert.True(On("stats.levelRewardPopUp"));
        Do(r, "set MenuSystem.isBackDisabled false\nback");
        Assert.True(!On("stats.levelRewardPopUp") && On("stats.statScreen"));
        r.Run("back");
        Assert.False(On("stats.statScreen"));
        r.Run("back");
        Assert.Contains("toastText: Press back again to exit", r.Show());
        // By this point the session start time has been saved.
        Assert.NotNull(r.Pref("sessionStartTime"));
    }

    [Fact]
    public void Back_TwiceWithin3Seconds_ExitsTheGame()
    {
        // A fresh temp folder per run holds the prefs file and the saves folder, both passed to
        // the host as relative paths.
        string dir = Path.Combine(Path.GetTempPath(), "css-exit-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "p.json"), GameRun.PrefsJson(new Dictionary<string, object> { ["isWelcomingOnBoardingDone"] = 1 }));
        // The game runs as a separate dotnet process on the host assembly, so the exit it causes
        // ends only that process and not the test run.
        var psi = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = dir };
        foreach (string a in new[] { typeof(Host.Program).Assembly.Location, "--prefs", "p.json", "--saves", "saves" }) psi.ArgumentList.Add(a);
        using Process p = Process.Start(psi);
        // Two backs one second apart fall within the 3-second window; closing input afterwards
        // ends the command stream.
        p.StandardInput.Write("back\nwait 1\nback\nwait 3\nshow\nquit\n");
        p.StandardInput.Close();
        string output = p.StandardOutput.ReadToEnd();
        // The process must end within 60 seconds and with a nonzero exit code.
        Assert.True(p.WaitForExit(60000));
        Assert.NotEqual(0, p.ExitCode);
        // The host echoes each command after "> ": wait 3 is echoed but show is not, so the exit
        // came before show ran.
        Assert.Contains("> wait 3", output);
        Assert.DoesNotContain("> show", output);
        Directory.Delete(dir, true);
    }

    [Fact]
    public void CruiseShip_AtItsLevel_HintInfoAndSlotMachine()
    {
        // Level 7 is the cruise ship's level: its play button and the colored ship sprite are
        // shown, while level 6 below gets the lock button.
        using var r = Player(7);
        Assert.True(On("cruiseRoyalePlayButton") && !On("cruiseRoyaleLockButton") && On("cruiseRoyalShip"));
        Assert.True(On("cruiseRoyaleShipImage.gameObject"));
        Assert.Same(GameRun.Value(Cs + "coloredCasinoShip"), GameRun.Value(Cs + "cruiseRoyaleShipImage.sprite"));
        Assert.Contains("messageText: Take a trip on the Cruise Royale!", r.Show());
        Do(r, ".OnClickCruiseRoyaleInfo");
        Assert.Contains("cruiseRoyaleUnlockInfo: Requires experience level 7 to unlock", r.Show());
        // Closing the info and tapping the ship opens the slot machine and saves the ship
        // onboarding as done.
        Do(r, ".OnClickCloseCruiseRoyale\n.OnClickCruiseRoyale");
        Assert.StartsWith("scene MainMenu | state SlotMachineState", r.Show());
        Assert.Equal("1", r.Pref("isCruiseRoyaleOnBoardingDone"));

        using var q = Player(6);
        Assert.True(!On("cruiseRoyalePlayButton") && On("cruiseRoyaleLockButton"));
    }

    [Fact]
    public void WelcomeOnboarding_NewPlayerIsLedToPastaStreet()
    {
        // No onboarding-done flag here, unlike Player, so the welcome onboarding runs; the wait
        // lets it start.
        using var r = new GameRun(new Dictionary<string, object> { ["citiesUnlocked"] = "110000000000", ["PL"] = 3 });
        r.Run("wait 1");
        string s = r.Show();
        Assert.Contains("messageText: Welcome to your new food truck!", s);
        Assert.Contains("tutorialCity.nameText: Pasta Street", s);
        Assert.True(On("foodonboarding") && On("foodonboardingText"));
        Do(r, ".WelcomingOnBoarding\n");
        Assert.Contains("messageText: Our first stop is Pasta Street. Tap it!", r.Show());
        Assert.False(On("foodonboarding"));
        // During the onboarding, taps on streets 1 and 2 do nothing, not even the locked popup;
        // only street 0, the tutorial street, is entered.
        Do(r, ".OnSelectCity 1\n.OnSelectCity 2\nwait 1");
        s = r.Show();
        Assert.StartsWith("scene MainMenu | state CitySelectionState", s);
        Assert.DoesNotContain("cityLockedPopUp", s);
        Do(r, ".OnSelectCity 0\nwait 2");
        Assert.StartsWith("scene MainMenu | state LevelSelectionState", r.Show());
        // Entering street 0 saves the onboarding as done.
        Assert.Equal("1", r.Pref("isWelcomingOnBoardingDone"));
    }

    [Fact]
    public void WelcomeBack_After17Days_ClaimAddsGems()
    {
        // 20 days since the last session brings the welcome-back reward; claiming adds 10 gems to
        // the 5 saved, giving 15.
        using var r = Player(3, ("TG", 5), ("sessionStartTime", Date(DateTime.Now.AddDays(-20))));
        Assert.True(On("welcomeBackRewardPopUp"));
        Do(r, ".OnClickClaimWelcomeBackReward");
        Assert.StartsWith("scene MainMenu | state CitySelectionState | coins 0 | gems 15", r.Show());
        Assert.False(On("welcomeBackRewardPopUp"));

        // 16 days is too short, so no popup.
        using var q = Player(3, ("sessionStartTime", Date(DateTime.Now.AddDays(-16))));
        Assert.False(On("welcomeBackRewardPopUp"));
    }

    [Fact]
    public void AllLevelsComplete_PopupOnceForTheStreet()
    {
        // All 40 levels at 2 stars with the complete flag set show the popup once and mark street
        // 0 in lastLevelPopUpShowedPerCity; the second try shows nothing.
        using var r = Player(3, ("starsAchievedPerLevel", Stars(0, Enumerable.Repeat(2, 40).ToArray())));
        Do(r, "set Global.allLevelComplete true\n.ShowAllLevelsCompletePopUp");
        Assert.Contains("allLevelsCompletePopUpText: You completed every level of Pasta Street!", r.Show());
        Assert.Equal("100000000000", r.Pref("lastLevelPopUpShowedPerCity"));
        Do(r, "back\nset Global.allLevelComplete true\n.ShowAllLevelsCompletePopUp");
        Assert.False(On("allLevelsCompletedPopUp"));
    }

    [Fact]
    public void OtherButtons_SettingsSupportCareerAndKitchen()
    {
        using var r = Player(3);
        // While onboarding plays the settings tap leaves SettingScript disabled; afterwards the
        // settings screen opens and back closes it.
        Do(r, "set OnBoarding.onBoardingPlaying true\n.OnClickSettingButton");
        Assert.False((bool)GameRun.Value("SettingScript.enabled"));
        Do(r, "set OnBoarding.onBoardingPlaying false\n.OnClickSettingButton");
        Assert.Contains("settingScreen", r.Show());
        r.Run("back");
        Assert.DoesNotContain("settingScreen", r.Show());
        Do(r, ".EnableCustomerSupportPopup");
        Assert.True(On("customerSupportPopup"));
        r.Run("back");
        Assert.False(On("customerSupportPopup"));
        Do(r, ".OnClickFBButton");
        Assert.StartsWith("scene MainMenu | state CareerState", r.Show());
        // LoadNextScene with 1 loads the City2 scene after the 1-second wait.
        Do(r, ".LoadNextScene 1\nwait 1");
        Assert.StartsWith("scene City2", r.Show());
    }

    [Fact]
    public void SignIn_Offline_NoInternetPopup()
    {
        // The session runs offline, so the sign-in tap shows the main menu's notification popup,
        // which back closes.
        using var r = new GameRun(new Dictionary<string, object> { ["isWelcomingOnBoardingDone"] = 1 }, offline: true);
        Do(r, ".OnClickGooglePlayLogin");
        Assert.True(On("MainMenuState.notificationPopUp"));
        r.Run("back");
        Assert.False(On("MainMenuState.notificationPopUp"));
    }
}
