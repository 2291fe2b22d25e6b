/*
 * Turns each text command into engine work and returns what the player would see. Run splits the
 * line and dispatches inside Do, which catches any exception and appends the EngineHost output and
 * error lines added since the last call. tap and set reach game code by reflection: FindType finds
 * the type, Root and Member find a static member or the live component, and Convert turns text
 * into the parameter or field type. show prints a status line and a trimmed tree of the visible
 * objects. The constructor must run first: it fixes the culture, resets the engine and the game's
 * statics, and plays through the splash.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    // One run of the game, as a player drives it: a command line in, what the player sees out.
    public class Session
    {
        public const string Help = "commands: tap <Component>.<Method> [arg], set <Component>.<field path> <value>, back, wait <seconds>, show, quit\n";
        /// <summary>
        /// Used for every member lookup, so private and static members can be tapped or set as well
        /// as public ones.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        static readonly CultureInfo Us = CultureInfo.GetCultureInfo("en-US");
        bool quit;
        /// <summary>
        /// How many EngineHost.Output and EngineHost.Errors entries have already been returned; Do
        /// prints only what lies past them.
        /// </summary>
        int seen, seenErrors;

        public string Started { get; }
        public bool Ended => quit;

        public Session(string prefsPath, string savesDir, bool offline)
        {
            // Fixing en-US for this thread and new ones makes game code that formats or parses
            // dates and numbers behave the same on every machine.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = Us;
            EngineHost.PrefsPath = Path.GetFullPath(prefsPath);
            EngineHost.Offline = offline;
            GooglePlayGames.PlayGamesPlatform.SavesDirectory = Path.GetFullPath(savesDir);
            EngineHost.Reset();
            ResetStatics();
            // BuildScene is hooked before the first load, so the Splash scene is built by
            // SceneBuilder.Build.
            EngineHost.BuildScene = SceneBuilder.Build;
            Started = Do(() =>
            {
                EngineHost.LoadSceneNow("Splash");
                // At most 300 frames wait for the splash to move to another scene, then one more
                // second of game time runs; a splash that never leaves still ends the loop.
                for (int i = 0; i < 300 && Scene == "Splash"; i++) EngineHost.Frame();
                EngineHost.Run(1f);
                return "";
            });
        }

        public static string Scene => SceneManager.GetActiveScene().name;

        public string Run(string line)
        {
            // The line is split into at most three parts, so the third keeps its spaces: "tap
            // Shop.Buy 2 gems" gives "tap", "Shop.Buy" and "2 gems". A blank line or one starting
            // with # does nothing.
            string[] p = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0 || p[0].StartsWith("#")) return "";
            return Do(() =>
            {
                switch (p[0])
                {
                    case "tap" when p.Length > 1: return Tap(p[1], p.Length > 2 ? p[2] : null);
                    case "set" when p.Length > 2: return Set(p[1], p[2]);
                    case "back": EngineHost.PressBack(); EngineHost.Frame(); return "";
                    // Seconds are read with the invariant culture, so "0.5" means half a second.
                    case "wait" when p.Length > 1: EngineHost.Run(float.Parse(p[1], CultureInfo.InvariantCulture)); return "";
                    case "show": return Show();
                    case "quit": quit = true; return "";
                }
                // An unknown command, or one missing its arguments, answers with the command list.
                return Help;
            });
        }

        /// <summary>
        /// Runs the command and turns any exception into an error line, then appends engine output
        /// and logged errors not yet returned. Math.Min pulls a counter back when its list has
        /// become shorter than what was already seen: seen at 10 with 3 entries left becomes 3, and
        /// printing resumes from the next new entry.
        /// </summary>
        string Do(Func<string> a)
        {
            string s;
            try { s = a(); }
            catch (Exception e) { s = Error(e); }
            List<string> o = EngineHost.Output, errors = EngineHost.Errors;
            for (seen = Math.Min(seen, o.Count); seen < o.Count; seen++) s += o[seen] + "\n";
            for (seenErrors = Math.Min(seenErrors, errors.Count); seenErrors < errors.Count; seenErrors++)
                s += Describe(errors[seenErrors]);
            return s;
        }

        /// <summary>
        /// Reflection wraps the thrown exception, so the wrapper is peeled off to report the game's
        /// own exception and where it was thrown.
        /// </summary>
        static string Error(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            return Describe(e.ToString());
        }

        // The exception's first line and the first frame outside the framework.
        static string Describe(string exception)
        {
            // Lines are trimmed so stack frames start with "at "; when no frame lies outside
            // System and UnityEngine, only the first line is kept.
            string[] lines = exception.Split('\n').Select(x => x.Trim()).ToArray();
            return "error: " + lines[0] + " " + lines.FirstOrDefault(x => x.StartsWith("at ") && !x.StartsWith("at System.") && !x.StartsWith("at UnityEngine.")) + "\n";
        }

        string Tap(string target, string arg)
        {
            int dot = target.IndexOf('.');
            Type t = FindType(target.Substring(0, dot));
            string name = target.Substring(dot + 1);
            string[] args = arg == null ? new string[0] : arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            MethodInfo[] all = t.GetMethods(Any | BindingFlags.FlattenHierarchy).Where(x => x.Name == name).ToArray();
            // pick takes the first overload that has at least n parameters with at most n of them
            // required; Foo(int a, int b = 0) fits both one and two arguments.
            Func<int, MethodInfo> pick = n => all.FirstOrDefault(x => x.GetParameters().Length >= n && x.GetParameters().Count(q => !q.IsOptional) <= n);
            MethodInfo m = pick(args.Length);
            // When no overload takes the split words, a one-argument overload gets the whole text:
            // "tap Popup.Say hi there" passes "hi there".
            if (m == null && args.Length > 1 && (m = pick(1)) != null) args = new[] { arg };
            if (m == null) throw new MissingMethodException(t.Name + "." + name + " taking " + args.Length + " argument(s)");
            ParameterInfo[] ps = m.GetParameters();
            // Parameters past the given arguments take their default values.
            object[] values = ps.Select((q, i) => i < args.Length ? Convert(args[i], q.ParameterType) : q.DefaultValue).ToArray();
            // Instance methods run on the live component of the type; static ones get no target.
            Component c = m.IsStatic ? null : SceneBuilder.Live(t) ?? throw new InvalidOperationException("no live " + t.Name);
            string s = "";
            try
            {
                object r = m.Invoke(c, values);
                // A returned enumerator is started as a coroutine, on the tapped component or, for
                // a static method, on any live MonoBehaviour. Other results are printed; void
                // methods print nothing.
                if (r is IEnumerator e) ((MonoBehaviour)(c ?? SceneBuilder.Live(typeof(MonoBehaviour)))).StartCoroutine(e);
                else if (m.ReturnType != typeof(void)) s = r + "\n";
            }
            catch (Exception e) { s = Error(e); }
            // One frame after every tap lets the game react before its output is collected.
            EngineHost.Frame();
            return s;
        }

        string Set(string target, string value)
        {
            // A path ending in [n] after its last dot sets a list or array element: "Foo.items[2]
            // 5" reads Foo.items and stores 5, converted to the element type, at index 2.
            int cut = target.LastIndexOf('.'), bracket = target.LastIndexOf('[');
            if (bracket > cut)
            {
                IList list = (IList)Value(target.Substring(0, bracket));
                Type et = list.GetType().IsArray ? list.GetType().GetElementType() : list.GetType().GetGenericArguments()[0];
                list[int.Parse(target.Substring(bracket + 1).TrimEnd(']'))] = Convert(value, et);
                return "";
            }
            string name = target.Substring(cut + 1);
            // With a single dot the member hangs straight off the type, so Root chooses between
            // the type (static) and the live component; deeper paths are walked by Value.
            object obj = cut == target.IndexOf('.') ? Root(target.Substring(0, cut), name) : Value(target.Substring(0, cut));
            // A GameObject's active flag goes through SetActive, not through a member.
            if (obj is GameObject g && name == "active") g.SetActive(bool.Parse(value));
            else SetValue(obj, name, value);
            return "";
        }

        // The value at "Type.field[1].field...": from a static field, or from the live component of that type.
        public static object Value(string path)
        {
            // Root picks the type or live component from the first member with any index stripped;
            // the loop then reads that member again from it and every later one, so
            // "A.list[1].name" reads list, takes element 1, then its name.
            string[] segs = path.Split('.');
            object obj = Root(segs[0], segs[1].Split('[')[0]);
            foreach (string seg in segs.Skip(1))
            {
                // Each segment is a name followed by any number of [n]; group 3 holds one capture
                // per bracket, so "grid[1][0]" indexes twice.
                Match m = Regex.Match(seg, @"^(\w+)((\[\d+\])*)$");
                obj = GetValue(obj, m.Groups[1].Value);
                foreach (Capture c in m.Groups[3].Captures) obj = ((IList)obj)[int.Parse(c.Value.Trim('[', ']'))];
            }
            return obj;
        }

        // The live component of the type, or the type itself when the member is static.
        static object Root(string type, string member)
        {
            Type t = FindType(type);
            MemberInfo m = Member(t, member);
            if (m is FieldInfo f ? f.IsStatic : ((PropertyInfo)m).GetMethod.IsStatic) return t;
            return SceneBuilder.Live(t) ?? throw new InvalidOperationException("no live " + t.Name);
        }

        static MemberInfo Member(Type t, string name)
        {
            // Base types are searched one by one because reflection does not return private
            // members declared on a base class.
            for (; t != null; t = t.BaseType)
            {
                MemberInfo m = (MemberInfo)t.GetField(name, Any) ?? t.GetProperty(name, Any);
                if (m != null) return m;
            }
            throw new MissingMemberException(name);
        }

        // A field or property of obj, or a static one when obj is a Type.
        static object GetValue(object obj, string name)
        {
            MemberInfo m = Member(obj as Type ?? obj.GetType(), name);
            object target = obj is Type ? null : obj;
            return m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target);
        }

        static void SetValue(object obj, string name, string value)
        {
            MemberInfo m = Member(obj as Type ?? obj.GetType(), name);
            object target = obj is Type ? null : obj;
            if (m is FieldInfo f) f.SetValue(target, Convert(value, f.FieldType));
            else ((PropertyInfo)m).SetValue(target, Convert(value, ((PropertyInfo)m).PropertyType));
        }

        /// <summary>
        /// Game types come from SceneBuilder.T first; otherwise the engine's assembly is searched
        /// by simple name, and the first match wins.
        /// </summary>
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
                // Objects and components are named by object name; the first object with that name
                // is used, and for a component type, its GetComponent result.
                GameObject g = EngineHost.AllObjects.FirstOrDefault(x => x.name == s) ?? throw new ArgumentException("no object " + s);
                return t == typeof(GameObject) ? g : g.GetComponent(t);
            }
            // Everything else, numbers and bools included, goes through ChangeType with the
            // invariant culture, so decimals take a point.
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        static object Shown(string path)
        {
            // A status field that cannot be resolved, for example with no live MenuSystem, shows
            // as "-" instead of failing the whole show.
            try { return Value(path); }
            catch (Exception) { return "-"; }
        }

        public string Show()
        {
            var sb = new StringBuilder("scene " + Scene + " | state " + Shown("MenuSystem.instance.CurrentStateID") + " | coins " + Shown("GameManager.TC")
                + " | gems " + Shown("GameManager.TG") + " | level " + Shown("PlayerExperience.PL") + "\n");
            foreach (GameObject g in EngineHost.AllObjects.Where(g => g.transform.parent == null).ToList()) sb.Append(Tree(g, 0));
            return sb.ToString();
        }

        // An active object is listed when it shows text, holds something that does, or is a popup/panel;
        // an object holding just one listed object (a holder) is left out.
        static string Tree(GameObject g, int depth)
        {
            // An inactive object hides its whole subtree, whatever its children's own flags are.
            if (!g.activeSelf) return "";
            var kids = new List<string>();
            for (int i = 0; i < g.transform.childCount; i++) kids.Add(Tree(g.transform.GetChild(i).gameObject, depth + 1));
            kids.RemoveAll(k => k == "");
            Text text = g.GetComponent<Text>();
            string s = text != null && !string.IsNullOrEmpty(text.text) ? ": " + text.text.Replace("\n", " / ") : "";
            // Panels are recognised by the end of their name, with an optional texmex, asian or
            // bbq suffix, digits and an [n] index, as in "SettingsPopup2" or "HintPanelBBQ"; roots
            // never count.
            bool panel = depth > 0 && Regex.IsMatch(g.name, @"(?i)(popup|panel|screen|hint|onboarding|overlay)(texmex|asian|bbq)?\d*(\[\d+\])?$");
            if (s == "" && !panel && kids.Count == 0) return "";
            // A holder is dropped and its one child moves up a level: each of the child's lines
            // loses two leading spaces, so for Canvas > Holder > Button: Play, Button prints at
            // Holder's depth. Roots are never collapsed.
            if (s == "" && !panel && kids.Count == 1 && depth > 0) return Regex.Replace(kids[0], "^  ", "", RegexOptions.Multiline);
            return new string(' ', depth * 2) + g.name + s + "\n" + string.Concat(kids);
        }

        // Statics start as in a fresh process (cleared, then the type's initializer run again), so each
        // session is a fresh start of the game. Types with readonly statics are left alone. The initializer
        // is called from IL: TypeInitializer.Invoke does not run it a second time.
        static void ResetStatics()
        {
            // Generic definitions, types whose names contain '<' and enums are skipped; within a
            // type only const fields are kept out of the reset.
            foreach (Type t in SceneBuilder.Game.GetTypes().Where(t => !t.ContainsGenericParameters && !t.Name.Contains('<') && !t.IsEnum))
            {
                FieldInfo[] fs = t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral).ToArray();
                if (fs.Length == 0 || fs.Any(f => f.IsInitOnly)) continue;
                try
                {
                    // Value types get their zero value and references null before the initializer
                    // runs, so fields without an initializer start empty too.
                    foreach (FieldInfo f in fs) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                    if (t.TypeInitializer == null) continue;
                    // The dynamic method is created in the type's module with visibility checks
                    // skipped, so it may call the private static constructor.
                    DynamicMethod init = new DynamicMethod("init", null, System.Type.EmptyTypes, t.Module, true);
                    ILGenerator il = init.GetILGenerator();
                    il.Emit(OpCodes.Call, t.TypeInitializer);
                    il.Emit(OpCodes.Ret);
                    init.Invoke(null, null);
                }
                catch (Exception) { }
            }
        }
    }
}
