using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    // One run of the game, as a player drives it: a command line in, what the player sees out.
    public class Session
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        static readonly CultureInfo Us = CultureInfo.GetCultureInfo("en-US");
        bool quit;
        int seen;

        public string Started { get; }
        public bool Ended => quit || EngineHost.Quit;

        public Session(string prefsPath, string savesDir, bool offline)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = Us;
            EngineHost.PrefsPath = Path.GetFullPath(prefsPath);
            EngineHost.Offline = offline;
            GooglePlayGames.PlayGamesPlatform.SavesDirectory = Path.GetFullPath(savesDir);
            EngineHost.Reset();
            EngineHost.Quit = false;
            ResetStatics();
            EngineHost.BuildScene = SceneBuilder.Build;
            Started = Do(() =>
            {
                EngineHost.LoadSceneNow("Splash");
                for (int i = 0; i < 300 && Scene == "Splash"; i++) EngineHost.Frame();
                EngineHost.Run(1f);
                return "";
            });
        }

        public static string Scene => SceneManager.GetActiveScene().name;

        public string Run(string line)
        {
            string[] p = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0 || p[0].StartsWith("#")) return "";
            return Do(() =>
            {
                switch (p[0])
                {
                    case "tap" when p.Length > 1: return Tap(p[1], p.Length > 2 ? p[2] : null);
                    case "set" when p.Length > 2: return Set(p[1], p[2]);
                    case "back": EngineHost.PressBack(); EngineHost.Frame(); return "";
                    case "wait" when p.Length > 1: EngineHost.Run(float.Parse(p[1], CultureInfo.InvariantCulture)); return "";
                    case "show": return Show();
                    case "quit": quit = true; return "";
                }
                return "commands: tap <Component>.<Method> [arg], set <Component>.<field path> <value>, back, wait <seconds>, show, quit\n";
            });
        }

        string Do(Func<string> a)
        {
            string s;
            try { s = a(); }
            catch (Exception e) { s = Error(e); }
            List<string> o = EngineHost.Output;
            if (o != null)
            {
                if (seen > o.Count) seen = 0;
                for (; seen < o.Count; seen++) s += o[seen] + "\n";
            }
            return s;
        }

        static string Error(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            return "error: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim() + "\n";
        }

        string Tap(string target, string arg)
        {
            int dot = target.IndexOf('.');
            Type t = FindType(target.Substring(0, dot));
            string name = target.Substring(dot + 1);
            string[] args = arg == null ? new string[0] : arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            MethodInfo m = t.GetMethods(Any | BindingFlags.FlattenHierarchy).Where(x => x.Name == name).FirstOrDefault(x =>
                x.GetParameters().Length >= args.Length && x.GetParameters().Count(q => !q.IsOptional) <= args.Length)
                ?? throw new MissingMethodException(t.Name + "." + name + " taking " + args.Length + " argument(s)");
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1 && ps[0].ParameterType == typeof(string) && arg != null) args = new[] { arg };
            object[] values = ps.Select((q, i) => i < args.Length ? Convert(args[i], q.ParameterType) : q.DefaultValue).ToArray();
            Component c = m.IsStatic ? null : SceneBuilder.Live(t) ?? throw new InvalidOperationException("no live " + t.Name);
            string s = "";
            try
            {
                object r = m.Invoke(c, values);
                if (r is IEnumerator e) ((MonoBehaviour)(c ?? SceneBuilder.Live(typeof(MonoBehaviour)))).StartCoroutine(e);
                else if (m.ReturnType != typeof(void)) s = r + "\n";
            }
            catch (Exception e) { s = Error(e); }
            EngineHost.Frame();
            return s;
        }

        string Set(string target, string value)
        {
            int dot = target.IndexOf('.');
            Type t = FindType(target.Substring(0, dot));
            string[] segs = target.Substring(dot + 1).Split('.');
            MemberInfo first = Member(t, segs[0].Split('[')[0]);
            bool isStatic = first is FieldInfo f ? f.IsStatic : ((PropertyInfo)first).GetMethod.IsStatic;
            object obj = isStatic ? null : SceneBuilder.Live(t) ?? throw new InvalidOperationException("no live " + t.Name);
            for (int i = 0; i < segs.Length; i++)
            {
                Match m = Regex.Match(segs[i], @"^(\w+)((\[\d+\])*)$");
                string name = m.Groups[1].Value;
                int[] idx = m.Groups[3].Captures.Select(x => int.Parse(x.Value.Trim('[', ']'))).ToArray();
                bool last = i == segs.Length - 1;
                if (last && idx.Length == 0)
                {
                    if (obj is GameObject g && name == "active") g.SetActive(bool.Parse(value));
                    else SetValue(obj, t, name, value);
                    return "";
                }
                object v = GetValue(obj, t, name);
                for (int k = 0; k < idx.Length; k++)
                {
                    IList list = (IList)v;
                    if (last && k == idx.Length - 1)
                    {
                        Type et = list.GetType().IsArray ? list.GetType().GetElementType() : list.GetType().GetGenericArguments()[0];
                        list[idx[k]] = Convert(value, et);
                        return "";
                    }
                    v = list[idx[k]];
                }
                obj = v ?? throw new NullReferenceException(segs[i] + " is null");
                t = v.GetType();
            }
            return "";
        }

        static MemberInfo Member(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                MemberInfo m = (MemberInfo)t.GetField(name, Any) ?? t.GetProperty(name, Any);
                if (m != null) return m;
            }
            throw new MissingMemberException(name);
        }

        static object GetValue(object obj, Type t, string name) =>
            Member(t, name) is FieldInfo f ? f.GetValue(obj) : ((PropertyInfo)Member(t, name)).GetValue(obj);

        static void SetValue(object obj, Type t, string name, string value)
        {
            if (Member(t, name) is FieldInfo f) f.SetValue(obj, Convert(value, f.FieldType));
            else ((PropertyInfo)Member(t, name)).SetValue(obj, Convert(value, ((PropertyInfo)Member(t, name)).PropertyType));
        }

        static Type FindType(string name) =>
            SceneBuilder.T(name) ?? typeof(GameObject).Assembly.GetTypes().FirstOrDefault(x => x.Name == name)
            ?? throw new TypeLoadException("no type " + name);

        static object Convert(string s, Type t)
        {
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(DateTime)) return DateTime.Parse(s, Us);
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                GameObject g = EngineHost.AllObjects.FirstOrDefault(x => x.name == s) ?? throw new ArgumentException("no object " + s);
                return t == typeof(GameObject) ? g : SceneBuilder.Get(g, t);
            }
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        static object Static(string type, string name)
        {
            try { return GetValue(null, SceneBuilder.T(type), name); }
            catch (Exception) { return "-"; }
        }

        public string Show()
        {
            object menu = Static("MenuSystem", "instance");
            string state = menu is Object o && o != null ? GetValue(menu, menu.GetType(), "CurrentStateID").ToString() : "-";
            var sb = new StringBuilder();
            sb.Append("scene " + Scene + " | state " + state + " | coins " + Static("GameManager", "TC") + " | gems " + Static("GameManager", "TG")
                + " | level " + Static("PlayerExperience", "PL") + "\n");
            foreach (GameObject g in EngineHost.AllObjects.Where(g => g.transform.parent == null).ToList()) sb.Append(Tree(g, 0));
            return sb.ToString();
        }

        // An active object is listed when it shows text, holds something that does, or is a popup/panel.
        static string Tree(GameObject g, int depth)
        {
            if (!g.activeSelf) return "";
            string kids = "";
            for (int i = 0; i < g.transform.childCount; i++) kids += Tree(g.transform.GetChild(i).gameObject, depth + 1);
            Text text = g.GetComponent<Text>();
            string s = text != null && !string.IsNullOrEmpty(text.text) ? ": " + text.text.Replace("\n", " / ") : "";
            if (s == "" && kids == "" && (depth == 0 || !SceneBuilder.IsHidden(g.name))) return "";
            return new string(' ', depth * 2) + g.name + s + "\n" + kids;
        }

        // Statics start as in a fresh process, so each session is a fresh start of the game.
        static void ResetStatics()
        {
            foreach (Type t in SceneBuilder.Game.GetTypes().Where(t => !t.ContainsGenericParameters && !t.Name.Contains('<') && !t.IsEnum))
            {
                FieldInfo[] fs = t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (fs.Any(f => f.IsInitOnly)) continue;
                try
                {
                    foreach (FieldInfo f in fs.Where(f => !f.IsLiteral))
                        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                    t.TypeInitializer?.Invoke(null, null);
                }
                catch (Exception) { }
            }
        }
    }
}
