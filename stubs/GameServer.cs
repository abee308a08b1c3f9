// Stand-in for the game's own server: keeps the player list, the recordings players report and
// who played whose recording, in the data folder, and answers from what it holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class GameServer
{
    static string Folder { get { return Path.Combine(Player.DataFolder, "server"); } }

    static List<string[]> Read(string file)
    {
        string path = Path.Combine(Folder, file);
        return File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToList() : new List<string[]>();
    }

    static void Append(string file, params string[] fields)
    {
        Directory.CreateDirectory(Folder);
        File.AppendAllLines(Path.Combine(Folder, file), new[] { string.Join("\t", fields.Select(f => f.Replace('\t', ' ').Replace('\n', ' '))) });
    }

    /// <summary>Adds the player once and gives the player's friend code.</summary>
    public static string Register(string player)
    {
        string[] known = Read("players.txt").FirstOrDefault(p => p[0] == player);
        if (known != null)
            return known[1];
        string code = (Read("players.txt").Count + 1000).ToString("X5");
        Append("players.txt", player, code);
        return code;
    }

    /// <summary>Names of other players, the newest first, at most count.</summary>
    public static string[] Names(int count, string except)
    {
        return Read("players.txt").Select(p => p[0]).Where(n => n != except).Reverse().Take(count).ToArray();
    }

    public static void Report(string player, string prefix, string kicks)
    {
        Append("recordings.txt", player, prefix, kicks);
    }

    /// <summary>A recording (name, prefix, kicks) reported by another player, picked at random; null when there is none.</summary>
    public static string[] Recording(string player)
    {
        List<string[]> others = Read("recordings.txt").Where(r => r.Length == 3 && r[0] != player).ToList();
        if (others.Count == 0)
            return null;
        string[] recording = others[UnityEngine.Random.Range(0, others.Count)];
        Append("plays.txt", player, recording[0]);
        return recording;
    }

    /// <summary>The players who have met this one, through a recording either way.</summary>
    public static int Friends(string player)
    {
        List<string[]> plays = Read("plays.txt");
        return plays.Where(p => p[1] == player).Select(p => p[0]).Union(plays.Where(p => p[0] == player).Select(p => p[1])).Count();
    }

    /// <summary>The share of all recorded plays that went against this player's recordings, in percent.</summary>
    public static int Popularity(string player)
    {
        List<string[]> plays = Read("plays.txt");
        return plays.Count == 0 ? 0 : 100 * plays.Count(p => p[1] == player) / plays.Count;
    }
}
