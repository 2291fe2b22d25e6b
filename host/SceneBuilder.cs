using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    // Builds the scenes as the Unity editor would have saved them: the game's components on their
    // objects, and every inspector field filled with a fresh object named after its field path.
    public static class SceneBuilder
    {
        public static readonly Assembly Game = typeof(GoogleCloudSave).Assembly;
        static readonly string[][] Splash = { new[] { "GoogleCloudSave", "GameData" }, new[] { "GooglePlayServices" }, new[] { "ServerDataHandler" } };
        static readonly string[] Screens = { "MenuSystem", "MainMenuState", "CitySelectionState", "LevelSelection", "UpgradeMenuState", "ExteriorUpgradeState",
            "LevelResultState", "SettingScript", "StoreMenuState", "CareerState", "AchievementsState", "PauseMenuState", "InGameState" };
        static readonly string[] Kitchens = { "KitchenManager", "PizzaKitchenManager", "MaxiconKitchenManager", "BakeryKitchenManager",
            "SandwichKitchenManager", "AsianKitchenManager", "BBQKitchenManager" };
        static readonly string[] KitchenOnly = { "CustomerHandler", "SpecialItem2" };
        // GameObject fields named with one of these start inactive (popups, panels, hints...).
        static readonly string[] HiddenWords = { "popup", "panel", "screen", "hint", "onboarding", "highlight", "glow", "indicator",
            "arrow", "effect", "overlay", "callout", "loading", "cloud", "lock", "challange", "pack", "pause", "refill", "success", "gold", "buttonsparent" };
        // Array lengths other than 12, by field name or "Type.field"; a name holding "star" gets 3.
        static readonly Dictionary<string, Func<int>> Lengths = new Dictionary<string, Func<int>>
        {
            ["levelDetails"] = () => Max("Global.totalLevelsPerCity") + 1, ["challengeLevelDetails"] = () => Max("Global.totalChallengeLevelsPerCity") + 1,
            ["FbFriendUI.name"] = () => 120, ["FbFriendUI.profilePics"] = () => 120, ["challangeStatRoadImg"] = () => 15,
            ["ingredientUpgradeDetails"] = () => 1, ["productUpgradeDetails"] = () => 1, ["kitchenUpgradeDetails"] = () => 1,
            ["upgradeDetailsForIngredients"] = () => Count("UpgradeManager.ingredientUpgardePerCity[0].ingredientUpgrade"),
            ["upgradeDetailsForProduct"] = () => Count("UpgradeManager.productUpgradePerCity[0].productUpgrade"),
            ["upgradeDetailsForKitchen"] = () => Count("UpgradeManager.applianceUpgradePerCity[0].applianceUpgrade"),
            ["exteriorUpgradeItems"] = () => Count("UpgradeManager.exteriorUpgradePerCity[0].interiorUpgrade"),
        };
        // Fields the scene nests in another field's object: a screen's content in its root, a popup's in
        // the popup, the street card's two faces. "*": all but GameObjects and the game's components.
        // The roots ("*") start inactive.
        static readonly Dictionary<string, string> Inside = new[]
        {
            "CitySelectionState.citySelectionObj: *", "LevelSelection.levelSelectScreen: *", "LevelResultState.resultScreen: *",
            "UpgradeMenuState.upgradeScreen: *", "SettingScript.settingScreen: *", "CityUnlockInfoObjects.cityLockedPopUp: * unlockGray unlockGreen",
            "CityUnlockInfoObjects.unlockGray: unlockInfoText", "Stat.statScreen: * challangestatScreen",
            "Stat.challangestatScreen: chalangeText carnivalText coinReward gemReward completeLevelstext challangeTimer challangeTimerProgressBar challangeStatRoadImg",
            "Cities.itemUnlocked: nameText allStarsAchievedText totalLevelsText unlockedCityName unlockedStreetName",
            "Cities.itemLocked: lockedNameText lockedCityName lockedStreetName lockImage lockedCityBG truckForSaleText forsaleText",
            "Cities.challangeButton: challengeText carnivalText carnivalChallangeText1 carnivalChallangeText2",
            "Cities.challangeModepopup: coincost gemcost coinreward gemreward complete15LevelText TimeText challangeModeParticipateButtonEnabled challangeModeParticipateButtonDisabled",
            "UpgradeItemDetails.itemInfo: coinForUpgrade goldForUpgrade xpText itemInfoText", "UpgradeItemDetails.lockImgObj: gemForUnlock", "InGameState.refillPopup: refillButton refillButtonGemCostText",
            "UpgradeMenuState.upgradeScreen: autoCookerPanel autoCookerUnlockInfoPopup", "UpgradeMenuState.autoCookerPanel: timerObject autoCookerGemCost",
            "UpgradeMenuState.timerObject: autoCookerTimerLable", "UpgradeMenuState.autoCookerUnlockInfoPopup: timerObjectUnlockInfoPopup autoCookerUnlockInfoPopupTimerLable",
            "AutoCookerTexMex.autoCookerPanelTexMex: timerObjectTexMex autoCookerGemCostTexMex", "AutoCookerTexMex.timerObjectTexMex: autoCookerTimerLableTexMex",
            "AutoCookerTexMex.autoCookerUnlockInfoPopupTexMex: timerObjectUnlockInfoPopupTexMex autoCookerUnlockInfoPopupTimerLableTexMex",
            "AutoCookerAsianCafe.autoCookerPanelAsian: timerObjectAsian autoCookerGemCostAsian", "AutoCookerAsianCafe.timerObjectAsian: autoCookerTimerLableAsian",
            "AutoCookerAsianCafe.autoCookerUnlockInfoPopupAsian: timerObjectUnlockInfoPopupAsian autoCookerUnlockInfoPopupTimerLableAsian",
            "AutoOvenBBQ.autoOvenPanel: timerObjectBBQ autoOvenGemCostBBQ", "AutoOvenBBQ.timerObjectBBQ: autoOvenTimerLableBBQ",
            "AutoOvenBBQ.autoOvenUnlockInfoPopupBBQ: timerObjectUnlockInfoPopupBBQ autoOvenUnlockInfoPopupTimerLableBBQ",
            "MainMenuState.textPopUp: popupText", "MainMenuState.notificationPopUp: notificationText notificationTitleText",
            "MainMenuState.playerLevelUpScreen: playerLevelUpText", "MainMenuState.newCityUnlockLevelUpScreen: newCityUnlockLevelUpText",
            "CitySelectionState.allLevelsCompletedPopUp: allLevelsCompletePopUpText", "CitySelectionState.cruiseRoyaleInfoPopUp: cruiseRoyaleUnlockInfo",
            "CitySelectionState.carnivalAnouncementTimerPopup: carnivalAnouncementTimerTextForPopup",
            "LevelSelection.challengeRewardPopup: challengeRewardCoinText challengeRewardGemText", "LevelResultState.bonusInfoPopup: bonusInfoPopupLabel", "AndroidNative.toastPopup: toastText",
            "GoogleCloudSave.resetSyncPopUp: mobileData cloudData", "CitySelectionState.syncSuccess: syncSuccessText",
            // the carnival map's tickets and trucks; texts and buttons that close with their popup or screen
            "LevelSelection.levelSelectChallangeScreen: challengeLevelDetails", "CitySelectionState.cityNotUnlockedPopUp: cityNotImplementedName cityNotImplementedDesc",
            "Stat.levelRewardPopUp: infoText", "DailyRewardSystem.dailyRewardPopUp: rewardAmountText",
            "SettingScript.settingScreen: fbLogIn fbLogOut gpsLogIn gpsLogOut bgMusicOn bgMusicOff sfxOn sfxOff settingCloseButton",
            // the level map's badges on its two maps (the carnival one with the carnival timer)
            "LevelSelection.levelSelectChallangeScreen: levelSelectChallangerTimer challangeScrollGrid exteriorChallengeUpgradeButtonHighlightObject",
            "LevelSelection.levelSelectScreen: exteriorUpgradeButtonHighlightObject", "LevelSelection.exteriorChallengeUpgradeButtonHighlightObject: exteriorChallengeUpgradeButtonHighlightObjectText",
            "LevelSelection.exteriorUpgradeButtonHighlightObject: exteriorUpgradeButtonHighlightObjectText tutorialExteriorUpgradeButtonHighlightObjectText",
            // the exterior upgrade screen, its cards' prices on their buy buttons
            "ExteriorUpgradeState.exteriorUpgradeScreen: *", "ExteriorUpgradeItemUI.buyButton: coinText gemText",
        }.SelectMany(l => l.Split(": ")[1].Split(' ').Select(f => (l.Split('.')[0] + "." + f, l.Split(':')[0].Split('.')[1]))).ToDictionary(x => x.Item1, x => x.Item2);
        // Objects that start the other way round: the cards of the unreleased streets 7..11 show their locked
        // face, the cruise ship its lock until the player's level reaches it.
        static readonly Regex Flipped = new Regex(@"^(cities\[([7-9]|1[01])\]\.item(Unl|L)ocked|cruiseRoyale(PlayButton|LockButton|ShipImage))$");
        // Children the code reads by index or name, by field name.
        static readonly Dictionary<string, string[]> Kids = new Dictionary<string, string[]>
        {
            ["itemInfo"] = new[] { "Faster Text", "affordableMark", "levelZeroMark" }, ["indicators"] = new[] { "countText" },
            ["claimButtonObject"] = new[] { "claimButton" },
        };
        // Arrays whose i-th elements share a frame of their own, hidden until the code shows it: a friend slot's name and picture.
        static readonly Dictionary<string, string> Frames = new Dictionary<string, string> { ["FbFriendUI.name"] = "friendSlot", ["FbFriendUI.profilePics"] = "friendSlot" };
        // Objects the code finds by tag (LevelSelection's level buttons): parent field -> name, tag, count.
        static readonly Dictionary<string, (string name, string tag, Func<int> count)> Tagged = new Dictionary<string, (string, string, Func<int>)>
        {
            ["levelSelectScreen"] = ("levelButtons", "Level Button City 1", () => Max("Global.totalLevelsPerCity") + 1),
            ["levelSelectChallangeScreen"] = ("levelButtonsChallenge", "Challange Level Button City 1", () => Max("Global.totalChallengeLevelsPerCity") + 1),
        };
        // Inspector values the code needs, by field path (a component's object name first): the street names.
        static readonly (string path, Func<int, string> value)[] Values =
        {
            (@"^cities\[(\d+)\]\.name$", i => (string)T("Localization").GetMethod("Get").Invoke(null, new object[] { CityKey(i) })),
            (@"^cities\[(\d+)\]\.(un)?lockedCityName\.key$", CityKey),
        };

        static List<Component> added;
        static Dictionary<(GameObject, string), GameObject> made;

        public static Type T(string name) => Game.GetType(name);

        public static void Build(string scene)
        {
            added = new List<Component>();
            made = new Dictionary<(GameObject, string), GameObject>();
            if (scene == "Splash")
                foreach (string[] names in Splash.Where(x => T(x[0]) != null && Live(T(x[0])) == null))
                {
                    GameObject g = new GameObject(names[0]);
                    foreach (string n in names.Where(n => T(n) != null)) added.Add(g.AddComponent(T(n)));
                    Object.DontDestroyOnLoad(g);
                }
            else
            {
                GameObject menu = new GameObject("MenuSystem");
                foreach (string n in Screens.Where(n => T(n) != null)) added.Add(menu.AddComponent(T(n)));
                string[] skip = Screens.Concat(Splash.SelectMany(x => x)).Concat(Kitchens).Concat(KitchenOnly).ToArray();
                foreach (Type t in Game.GetTypes().Where(t => IsSingleton(t) && !skip.Contains(t.Name) && !T("MenuState").IsAssignableFrom(t)).OrderBy(t => t.Name))
                    Own(t);
                if (scene.StartsWith("City") && int.TryParse(scene.Substring(4), out int k) && k >= 1 && k <= Kitchens.Length)
                    foreach (string n in KitchenOnly.Append(Kitchens[k - 1])) Own(T(n));
            }
            for (int i = 0; i < added.Count; i++) Fill(added[i], added[i].GetType(), added[i].gameObject, "", 0);
        }

        // A MonoBehaviour with a static "instance" (or "info") of its own type.
        public static bool IsSingleton(Type t) =>
            t.IsSubclassOf(typeof(MonoBehaviour)) && !t.IsAbstract && !t.ContainsGenericParameters &&
            new[] { "instance", "info" }.Any(n => t.GetField(n, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.FieldType == t
                || t.GetProperty(n, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.PropertyType == t);

        // Named like a popup, or a screen's root (its OnEnter shows it).
        public static bool IsHidden(string path)
        {
            string field = path.Substring(path.LastIndexOf('.') + 1).Split('[')[0], n = field.ToLowerInvariant().Replace("unlock", "");
            return HiddenWords.Any(w => n.Contains(w)) || Inside.Any(x => x.Key.EndsWith(".*") && x.Value == field);
        }

        // The live component of that type, one on an active object first.
        public static Component Live(Type t) =>
            EngineHost.AllObjects.Select(g => g.GetComponent(t)).Where(c => c != null).OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1).FirstOrDefault();

        static void Own(Type t)
        {
            if (t != null && Live(t) == null) added.Add(new GameObject(t.Name).AddComponent(t));
        }

        static string CityKey(int i) => ((string[])Session.Value("CitySelectionState.cityNames"))[i];
        static int Max(string path) => ((int[])Session.Value(path)).Max();
        static int Count(string path) => ((Array)Session.Value(path)).Length;

        static void Fill(object target, Type type, GameObject owner, string prefix, int depth)
        {
            if (depth > 8) return;
            for (Type t = type; t != null && t.Assembly == Game; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.Attributes.HasFlag(FieldAttributes.NotSerialized) || f.IsInitOnly) continue;
                    Type et = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                    bool own = et == typeof(GameObject) || typeof(Component).IsAssignableFrom(et) && et.Assembly == Game;
                    object v = Make(f.FieldType, f.GetValue(target), prefix + f.Name, t.Name + "." + f.Name, Home(t.Name, f.Name, own, prefix, owner), depth);
                    string full = (target is Component c ? c.gameObject.name + "." : "") + prefix + f.Name;
                    foreach (var (path, value) in Values.Where(x => Equals(v, "") && Regex.IsMatch(full, x.path)))
                        try { v = value(int.Parse(Regex.Match(full, path).Groups[1].Value)); }
                        catch (Exception) { }
                    if (v != null) f.SetValue(target, v);
                }
        }

        // The object the scene nests a field's object in (a box may sit in a box of its own), or the owner.
        static GameObject Home(string type, string field, bool own, string prefix, GameObject owner) =>
            (Inside.TryGetValue(type + "." + field, out string box) || !own && Inside.TryGetValue(type + ".*", out box)) && box != field
                ? Plain(prefix + box, Home(type, box, true, prefix, owner), IsHidden(box)) : owner;

        static object Make(Type ft, object v, string path, string key, GameObject owner, int depth)
        {
            // The locked-street popup's download line for streets 2..4: a text key whose "XX" the code fills with the size.
            if (ft == typeof(string)) return v ?? (Regex.IsMatch(path, @"downloadingTextString\[[2-4]\]$") ? "downloadableContent" : "");
            if (ft.IsArray)
            {
                if (ft.GetArrayRank() != 1) return v;
                Type et = ft.GetElementType();
                Array a = (Array)v ?? Array.CreateInstance(et, Length(key));
                bool framed = Frames.TryGetValue(key, out string frame);
                if ((et == typeof(GameObject) || typeof(Component).IsAssignableFrom(et)) && !framed) owner = Obj(path, owner, false);
                if (!et.IsValueType)
                    for (int i = 0; i < a.Length; i++)
                        a.SetValue(Make(et, a.GetValue(i), path + "[" + i + "]", key, framed ? Obj(path.Substring(0, path.LastIndexOf('.') + 1) + frame + "[" + i + "]", owner, true) : owner, depth), i);
                return a;
            }
            if (v is Object o ? o != null : v != null)
            {
                if (ft.Assembly == Game && ft.IsClass && !(v is Object)) Fill(v, v.GetType(), owner, path + ".", depth + 1);
                return v;
            }
            if (ft == typeof(GameObject)) return Plain(path, owner, IsHidden(path));
            if (typeof(Component).IsAssignableFrom(ft))
            {
                Component live = IsSingleton(ft) ? Live(ft) : null;
                if (live != null || ft.IsAbstract && ft.Assembly == Game) return live;
                Type ct = ft.IsAbstract ? ft.Assembly.GetTypes().First(x => ft.IsAssignableFrom(x) && !x.IsAbstract) : ft;
                // A text or an image sits in a holder of its own: the code shows, hides and moves its parent.
                if (typeof(Graphic).IsAssignableFrom(ct) && !path.EndsWith("]")) owner = Obj(path + "Holder", owner, false);
                GameObject g = typeof(Transform).IsAssignableFrom(ct) ? Plain(path, owner, false) : Obj(path, owner, false);
                Component c = g.GetComponent(ct) ?? g.AddComponent(ct);
                if (ct.Assembly == Game) added.Add(c);
                return c;
            }
            if (typeof(Object).IsAssignableFrom(ft))
            {
                try { Object asset = (Object)Activator.CreateInstance(ft, true); asset.name = path; return asset; }
                catch (Exception) { return null; }
            }
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (ft.IsClass && ft.Assembly == Game && ft.Attributes.HasFlag(TypeAttributes.Serializable) && !ft.IsAbstract && !typeof(Delegate).IsAssignableFrom(ft))
            {
                object d = Activator.CreateInstance(ft, true);
                Fill(d, ft, owner, path + ".", depth + 1);
                return d;
            }
            return v;
        }

        static int Length(string key)
        {
            string field = key.Substring(key.IndexOf('.') + 1);
            if (Lengths.TryGetValue(key, out Func<int> n) || Lengths.TryGetValue(field, out n))
                try { return n(); }
                catch (Exception) { }
            return field.ToLowerInvariant().Contains("star") ? 3 : 12;
        }

        // The object of a GameObject or Transform field: an Image and an Animator, or a Text when named
        // like one, and a Button when named like one, since the code asks for those; and the children the code reads.
        static GameObject Plain(string path, GameObject owner, bool hidden)
        {
            GameObject g = Obj(path, owner, hidden);
            foreach (Type part in Regex.IsMatch(path, @"(?i)(text|label|lable)\d*(\[\d+\])?$") ? new[] { typeof(Text) } : new[] { typeof(Image), typeof(Animator) })
                if (g.GetComponent(part) == null) g.AddComponent(part);
            if (path.EndsWith("Button") && g.GetComponent<Button>() == null) g.AddComponent<Button>();
            string field = path.Substring(path.LastIndexOf('.') + 1).Split('[')[0];
            foreach (string kid in Kids.GetValueOrDefault(field, new string[0])) Plain(kid, g, false);
            if (Tagged.TryGetValue(field, out var tagged))
                for (int i = 0, n = tagged.count(); i < n; i++) Plain(tagged.name + "[" + i + "]", Obj(tagged.name + "[" + i + "]Holder", g, false), false).tag = tagged.tag;
            return g;
        }

        // One object per field path and owner, so the screens on one object share e.g. their menuHUD.
        static GameObject Obj(string path, GameObject owner, bool hidden)
        {
            if (made.TryGetValue((owner, path), out GameObject g)) return g;
            g = made[(owner, path)] = new GameObject(path);
            g.transform.SetParent(owner.transform);
            // The children read by index stay last.
            if (Kids.TryGetValue(owner.name.Substring(owner.name.LastIndexOf('.') + 1).Split('[')[0], out string[] kids) && !kids.Contains(path)) g.transform.SetSiblingIndex(Math.Max(0, owner.transform.childCount - 1 - kids.Length));
            if (hidden != Flipped.IsMatch(path)) g.SetActive(false);
            return g;
        }
    }
}
