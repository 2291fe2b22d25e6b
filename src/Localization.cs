/*
 * Loads a CSV table of texts once, on the first Get, and looks up a key's text in the language
 * saved in PlayerPrefs. ReadCsv splits the file into rows. Load keeps the header row as the
 * language list and indexes every other row by its first cell. Get picks the column whose header
 * equals the current language, and the other public methods add placeholder replacement on top of
 * Get.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// Texts from Resources/Localization.csv: a header row "KEY,English,Chinese,..." and one row a key.
public static class Localization
{
    static string[] languages;
    static Dictionary<string, string[]> texts;

    // The chosen language ("English", "Chinese", ...), kept across runs.
    public static string language
    {
        // Read on every Get, so a change takes effect on the next lookup without reloading the
        // table.
        get { return PlayerPrefs.GetString("Language", "English"); }
        set { PlayerPrefs.SetString("Language", value); }
    }

    // A key missing in the language falls back to English; an unknown key is returned as it is.
    public static string Get(string key)
    {
        if (texts == null)
        {
            Load();
        }
        string[] row;
        if (key == null || !texts.TryGetValue(key, out row))
        {
            return key;
        }
        // Column 0 holds the key and column 1 English. A language missing from the header (-1), a
        // short row or an empty cell all fall back to row[1].
        int column = Array.IndexOf(languages, language);
        return column > 0 && column < row.Length && row[column] != string.Empty ? row[column] : row[1];
    }

    public static string ReplaceLocalize(string key, string oldValue, string newValue)
    {
        // Get returns null only for a null key, and ?. passes that null through.
        return Get(key)?.Replace(oldValue, newValue);
    }

    // "key|value": the key's text with XX replaced by value; a plain key is just localized.
    public static string LocalizeAndReplaceVal(string key)
    {
        string[] parts = (key ?? string.Empty).Split('|');
        // For example, key|250 replaces XX in key's text with 250. Any parts after the second are
        // ignored.
        return parts.Length > 1 ? ReplaceLocalize(parts[0], "XX", parts[1]) : Get(parts[0]);
    }

    static void Load()
    {
        texts = new Dictionary<string, string[]>();
        List<string[]> rows = ReadCsv(((TextAsset)Resources.Load("Localization")).text);
        languages = rows[0];
        for (int i = 1; i < rows.Count; i++)
        {
            // If a key appears twice, its last row wins.
            texts[rows[i][0]] = rows[i];
        }
    }

    static List<string[]> ReadCsv(string csv)
    {
        List<string[]> rows = new List<string[]>();
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        // Runs one step past the end and treats it as a newline, so a last row with no trailing
        // newline is still added.
        for (int i = 0; i <= csv.Length; i++)
        {
            char c = i < csv.Length ? csv[i] : '\n';
            if (quoted)
            {
                if (c != '"')
                {
                    cell.Append(c);
                }
                else if (i + 1 < csv.Length && csv[i + 1] == '"')
                {
                    // Inside quotes, a doubled quote becomes one literal quote, and the second
                    // quote is skipped.
                    cell.Append(c);
                    i++;
                }
                else
                {
                    quoted = false;
                }
            }
            else if (c == '"')
            {
                quoted = true;
            }
            else if (c == ',' || c == '\n')
            {
                row.Add(cell.ToString());
                cell.Clear();
                if (c == '\n')
                {
                    // Blank lines produce a single empty cell and are dropped.
                    if (row.Count > 1 || row[0] != string.Empty)
                    {
                        rows.Add(row.ToArray());
                    }
                    row = new List<string>();
                }
            }
            else if (c != '\r')
            {
                // A carriage return outside quotes is skipped, so files with CRLF line endings
                // give the same cells.
                cell.Append(c);
            }
        }
        return rows;
    }
}
