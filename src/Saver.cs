/*
 * Wraps PlayerPrefs so the game reads and writes ints, flags and strings by key. Set only changes
 * the stored values. Menus calls Save after a group of Sets to write them out.
 */
using UnityEngine;

/// <summary>
/// The game's saved values, over PlayerPrefs. A missing key gives 0, false or "".
/// </summary>
public static class Saver
{
    public static void Set(string Key, int Value)
    {
        PlayerPrefs.SetInt(Key, Value);
    }
    public static void Set(string Key, bool Value)
    {
        // A flag is kept as an int. GetBoolean counts only 1 as true, so any other stored int
        // reads as false.
        PlayerPrefs.SetInt(Key, Value ? 1 : 0);
    }
    public static void Set(string Key, string Value)
    {
        PlayerPrefs.SetString(Key, Value);
    }
    public static int GetInt(string Key)
    {
        return PlayerPrefs.GetInt(Key);
    }
    public static bool GetBoolean(string Key)
    {
        return PlayerPrefs.GetInt(Key) == 1;
    }
    public static string Get(string Key)
    {
        return PlayerPrefs.GetString(Key);
    }
    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
