using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    // Builds the scenes a Unity editor would have saved: the game's components on their objects and
    // every inspector field filled with a fresh object named after its field path.
    public static class SceneBuilder
    {
        public static readonly Assembly Game = typeof(GoogleCloudSave).Assembly;
        static readonly string[] SplashManagers = { "GoogleCloudSave", "GameData", "GooglePlayServices", "ServerDataHandler" };
        static readonly string[] Screens = { "MenuSystem", "MainMenuState", "CitySelectionState", "LevelSelection", "UpgradeMenuState",
            "LevelResultState", "SettingScript", "StoreMenuState", "CareerState", "AchievementsState", "PauseMenuState", "InGameState" };
        static readonly string[] Kitchens = { "KitchenManager", "PizzaKitchenManager", "MaxiconKitchenManager", "BakeryKitchenManager",
            "SandwichKitchenManager", "AsianKitchenManager", "BBQKitchenManager" };
        static readonly string[] KitchenOnly = { "CustomerHandler", "SpecialItem2" };
        // Objects of fields whose names hold one of these start inactive (popups, panels, hints...).
        static readonly string[] HiddenWords = { "popup", "panel", "screen", "hint", "onboarding", "highlight", "glow", "indicator",
            "arrow", "effect", "overlay", "callout", "loading", "cloud", "lock" };
        // Array lengths other than 12, by field name or "Type.field"; a field name holding "star" gets 3.
        static readonly Dictionary<string, Func<int>> Lengths = new Dictionary<string, Func<int>>
        {
            ["levelDetails"] = () => MaxOf("Global", "totalLevelsPerCity") + 1,
            ["challengeLevelDetails"] = () => MaxOf("Global", "totalChallengeLevelsPerCity") + 1,
            ["FbFriendUI.name"] = () => 120,
            ["FbFriendUI.profilePics"] = () => 120,
            ["challangeStatRoadImg"] = () => 15,
        };
        // Children some objects need: field name -> child name, tag, count.
        static readonly Dictionary<string, (string name, string tag, Func<int> count)> Kids = new Dictionary<string, (string, string, Func<int>)>
        {
            ["itemInfo"] = ("Faster Text", null, () => 1),
            ["levelSelectScreen"] = ("levelButtons", "Level Button City 1", () => MaxOf("Global", "totalLevelsPerCity") + 1),
            ["levelSelectChallangeScreen"] = ("levelButtonsChallenge", "Challange Level Button City 1", () => MaxOf("Global", "totalChallengeLevelsPerCity") + 1),
        };

        static List<Component> added;
        static Dictionary<(GameObject, string), GameObject> made;

        public static Type T(string name) => Game.GetType(name);

        public static void Build(string scene)
        {
            added = new List<Component>();
            made = new Dictionary<(GameObject, string), GameObject>();
            if (scene == "Splash")
            {
                foreach (string n in SplashManagers)
                {
                    Component c = Own(T(n));
                    if (c != null) Object.DontDestroyOnLoad(c.gameObject);
                }
            }
            else
            {
                GameObject menu = new GameObject("MenuSystem");
                foreach (string n in Screens)
                    if (T(n) != null) added.Add(menu.AddComponent(T(n)));
                foreach (Type t in Game.GetTypes().Where(IsSingleton).OrderBy(t => t.Name))
                    if (!Screens.Contains(t.Name) && !SplashManagers.Contains(t.Name) && !Kitchens.Contains(t.Name) && !KitchenOnly.Contains(t.Name)
                        && !T("MenuState").IsAssignableFrom(t))
                        Own(t);
                if (scene.StartsWith("City") && int.TryParse(scene.Substring(4), out int k) && k >= 1 && k <= Kitchens.Length)
                {
                    Own(T(Kitchens[k - 1]));
                    foreach (string n in KitchenOnly) Own(T(n));
                }
            }
            for (int i = 0; i < added.Count; i++)
                Fill(added[i], added[i].GetType(), added[i].gameObject, "", 0);
        }

        public static bool IsSingleton(Type t) =>
            t.IsSubclassOf(typeof(MonoBehaviour)) && !t.IsAbstract && !t.ContainsGenericParameters &&
            t.GetMembers(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Any(m => (m.Name == "instance" || m.Name == "info") && (m as FieldInfo)?.FieldType == t | (m as PropertyInfo)?.PropertyType == t);

        public static bool IsHidden(string path)
        {
            string n = path.Substring(path.LastIndexOf('.') + 1).Split('[')[0].ToLowerInvariant().Replace("unlock", "");
            return HiddenWords.Any(w => n.Contains(w));
        }

        public static Component Live(Type t) =>
            EngineHost.AllObjects.Select(g => Get(g, t)).Where(c => c != null).OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1).FirstOrDefault();

        public static Component Get(GameObject g, Type t) =>
            (Component)typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(t).Invoke(g, null);

        static Component Own(Type t)
        {
            if (t == null || Live(t) != null) return null;
            Component c = new GameObject(t.Name).AddComponent(t);
            added.Add(c);
            return c;
        }

        static int MaxOf(string type, string field)
        {
            try { return ((int[])T(type).GetField(field).GetValue(null)).Max(); }
            catch (Exception) { return 40; }
        }

        static void Fill(object target, Type type, GameObject owner, string prefix, int depth)
        {
            if (depth > 8) return;
            for (Type t = type; t != null && t.Assembly == Game; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.GetCustomAttributes().Any(a => a.GetType().Name == "SerializeFieldAttribute")) && !f.IsNotSerialized && !f.IsInitOnly)
                    {
                        object v = Make(f.FieldType, f.GetValue(target), prefix + f.Name, t.Name + "." + f.Name, owner, depth);
                        if (v != null) f.SetValue(target, v);
                    }
        }

        static object Make(Type ft, object v, string path, string key, GameObject owner, int depth)
        {
            if (ft == typeof(string)) return v ?? "";
            if (ft.IsArray)
            {
                if (ft.GetArrayRank() != 1) return v;
                Type et = ft.GetElementType();
                Array a = (Array)v ?? Array.CreateInstance(et, Length(key));
                if (!et.IsValueType)
                    for (int i = 0; i < a.Length; i++)
                        a.SetValue(Make(et, a.GetValue(i), path + "[" + i + "]", key, owner, depth), i);
                return a;
            }
            if (v is Object o ? o != null : v != null)
            {
                if (ft.Assembly == Game && ft.IsClass && !(v is Object)) Fill(v, v.GetType(), owner, path + ".", depth + 1);
                return v;
            }
            if (ft == typeof(GameObject)) return Obj(path, owner);
            if (typeof(Component).IsAssignableFrom(ft))
            {
                if (IsSingleton(ft) && Live(ft) != null) return Live(ft);
                Type ct = ft.IsAbstract ? ft.Assembly.GetTypes().First(x => ft.IsAssignableFrom(x) && !x.IsAbstract) : ft;
                GameObject g = Obj(path, owner);
                Component c = Get(g, ct);
                if (c == null) c = g.AddComponent(ct);
                if (ct.Assembly == Game) added.Add(c);
                return c;
            }
            if (typeof(Object).IsAssignableFrom(ft))
            {
                try { Object asset = (Object)Activator.CreateInstance(ft, true); asset.name = path; return asset; }
                catch (Exception) { return null; }
            }
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (ft.IsClass && ft.Assembly == Game && ft.IsSerializable && !ft.IsAbstract && !typeof(Delegate).IsAssignableFrom(ft))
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
            if (Lengths.TryGetValue(key, out Func<int> n) || Lengths.TryGetValue(field, out n)) return n();
            return field.ToLowerInvariant().Contains("star") ? 3 : 12;
        }

        // One object per field path on an owner, so screens on one object share e.g. their menuHUD.
        static GameObject Obj(string path, GameObject owner)
        {
            var id = (owner, path);
            if (made.TryGetValue(id, out GameObject g)) return g;
            g = made[id] = new GameObject(path);
            g.transform.SetParent(owner.transform);
            string field = path.Substring(path.LastIndexOf('.') + 1).Split('[')[0];
            if (Kids.TryGetValue(field, out var k))
                for (int i = 0, n = k.count(); i < n; i++)
                {
                    GameObject kid = new GameObject(n == 1 ? k.name : k.name + "[" + i + "]");
                    kid.transform.SetParent(g.transform);
                    kid.AddComponent<Image>();
                    if (k.tag != null) kid.tag = k.tag;
                }
            if (IsHidden(path)) g.SetActive(false);
            return g;
        }
    }
}
