// Replacement of the PlayerPrefsX array helper, written from GameManager's calls: each array is
// kept as JSON text under its key in PlayerPrefs; a missing key reads as an empty array.
using System.Text.Json;
using UnityEngine;

public static class PlayerPrefsX
{
    static T[] Get<T>(string key)
    {
        string s = PlayerPrefs.GetString(key);
        return s == "" ? new T[0] : JsonSerializer.Deserialize<T[]>(s);
    }

    static void Set<T>(string key, T[] array) => PlayerPrefs.SetString(key, JsonSerializer.Serialize(array));

    public static float[] GetFloatArray(string key) => Get<float>(key);
    public static int[] GetIntArray(string key) => Get<int>(key);
    public static bool[] GetBoolArray(string key) => Get<bool>(key);
    public static string[] GetStringArray(string key) => Get<string>(key);

    public static void SetFloatArray(string key, float[] array) => Set(key, array);
    public static void SetIntArray(string key, int[] array) => Set(key, array);
    public static void SetBoolArray(string key, bool[] array) => Set(key, array);
    public static void SetStringArray(string key, string[] array) => Set(key, array);
}
