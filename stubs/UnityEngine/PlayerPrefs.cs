// Part of the engine's plain stand-in: UnityEngine.PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine;

/// <summary>Saved settings: a file under Application.persistentDataPath (escaped "type TAB key TAB value" lines), written on
/// each change, read again when that path changes.</summary>
public sealed class PlayerPrefs
{
    internal static Dictionary<string, object> values;
    static string loadedFrom;
    static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

    static Dictionary<string, object> Values
    {
        get
        {
            if (values != null && loadedFrom == Application.persistentDataPath) return values;
            loadedFrom = Application.persistentDataPath;
            values = new Dictionary<string, object>();
            if (File.Exists(FilePath))
                foreach (string[] p in File.ReadAllLines(FilePath).Select(line => line.Split('\t')).Where(p => p.Length == 3))
                {
                    string text = Uri.UnescapeDataString(p[2]);
                    values[Uri.UnescapeDataString(p[1])] = p[0] == "int" ? int.Parse(text, CultureInfo.InvariantCulture) : text;
                }
            return values;
        }
    }

    public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
    public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
    public static void SetString(string key, string value) => Set(key, value ?? "");
    public static void SetInt(string key, int value) => Set(key, value);
    static void Set(string key, object value) { Values[key] = value; Save(); }

    /// <summary>Writes the file; where it can't be written, the values stay in memory only, as the engine's do.</summary>
    public static void Save()
    {
        try
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => (p.Value is int ? "int" : "string") + "\t"
                + Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) { }
    }
}
