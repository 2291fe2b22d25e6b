using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

// Game statics and the engine stand-in are shared by the whole process: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // One start of the game, as the player does it, on a fresh temporary prefs file (optionally holding
    // saved progress) and saves folder, or on an earlier run's folder (a restart). Each start resets the game's statics, so set them after it.
    public sealed class GameRun : IDisposable
    {
        public readonly string Dir, PrefsPath, SavesDir;
        public readonly Host.Session Session;

        public GameRun(IDictionary<string, object> prefs = null, bool offline = false, string dir = null)
        {
            Dir = dir ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            PrefsPath = Path.Combine(Dir, "playerprefs.json");
            SavesDir = Path.Combine(Dir, "saves");
            if (prefs != null) File.WriteAllText(PrefsPath, PrefsJson(prefs));
            Session = new Host.Session(PrefsPath, SavesDir, offline);
        }

        public string Started => Session.Started;
        public string Run(string command) => Session.Run(command);
        public string Show() => Session.Run("show");

        // Several commands, one a line; what they printed.
        public string RunAll(string commands) =>
            string.Concat(commands.Split('\n').Select(c => c.Trim()).Where(c => c != "").Select(Session.Run));

        public static object Value(string path) => Host.Session.Value(path);

        // The PlayerPrefs file format of the engine stand-in: ints (and bools as 0/1) and strings by key.
        public static string PrefsJson(IDictionary<string, object> prefs) => JsonSerializer.Serialize(new
        {
            ints = prefs.Where(p => p.Value is int || p.Value is bool).ToDictionary(p => p.Key, p => Convert.ToInt32(p.Value)),
            strings = prefs.Where(p => p.Value is string).ToDictionary(p => p.Key, p => (string)p.Value),
        });

        // A key's value in this run's prefs file (or another one), as text; null when it holds no such key.
        public string Pref(string key) => Pref(PrefsPath, key);

        public static string Pref(string prefsPath, string key)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(prefsPath));
            foreach (string kind in new[] { "ints", "strings" })
                if (doc.RootElement.GetProperty(kind).TryGetProperty(key, out JsonElement v)) return v.ToString();
            return null;
        }

        public void Dispose()
        {
            try { Directory.Delete(Dir, true); }
            catch (IOException) { }
        }
    }
}
