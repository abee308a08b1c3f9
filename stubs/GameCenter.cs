// Stand-in for Game Center: sign-in with the GAMECENTER_PLAYER alias, leaderboards and
// achievements kept in the data folder and shown as printed lines, and realtime matches between
// two running copies of the game over 127.0.0.1:GAMECENTER_PORT (the first to search listens,
// the second connects; a closed socket is the other player leaving).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public static class GameCenter
{
    static string Alias = "";
    static string Boards { get { return Path.Combine(Player.DataFolder, "gamecenter.txt"); } }

    public static string Authenticate()
    {
        Alias = Player.Setting("GAMECENTER_PLAYER", Environment.UserName);
        Console.WriteLine("[game center] signed in as " + Alias);
        return Alias;
    }

    /// <summary>Keeps the best value of each player on each board.</summary>
    public static void ReportScore(string board, long value)
    {
        Dictionary<string, long> best = File.Exists(Boards)
            ? File.ReadAllLines(Boards).Select(l => l.Split('\t')).ToDictionary(f => f[0] + "\t" + f[1], f => long.Parse(f[2]))
            : new Dictionary<string, long>();
        string key = board + "\t" + Alias;
        if (best.TryGetValue(key, out long old) && old >= value)
            return;
        best[key] = value;
        Directory.CreateDirectory(Player.DataFolder);
        File.WriteAllLines(Boards, best.Select(p => p.Key + "\t" + p.Value));
        Console.WriteLine("[game center] " + board + ": " + value);
    }

    public static void ReportAchievement(string id, float percent)
    {
        Console.WriteLine("[game center] achievement " + id + ": " + percent + "%");
    }

    /// <summary>Prints every board, best first.</summary>
    public static void ShowLeaderboards()
    {
        IEnumerable<string[]> rows = File.Exists(Boards) ? File.ReadAllLines(Boards).Select(l => l.Split('\t')) : new string[0][];
        foreach (IGrouping<string, string[]> board in rows.GroupBy(r => r[0]))
            Console.WriteLine("[game center] leaderboard " + board.Key + ": " + string.Join(", ", board.OrderByDescending(r => long.Parse(r[2])).Select(r => r[1] + " " + r[2])));
    }

    /// <summary>The port for realtime matches; 0 when this device offers none.</summary>
    public static int Port
    {
        get { int.TryParse(Player.Setting("GAMECENTER_PORT", ""), out int port); return port; }
    }

    /// <summary>One realtime match: lines of text both ways, received on a background thread.</summary>
    public class Match
    {
        public readonly ConcurrentQueue<string> Received = new ConcurrentQueue<string>();
        public bool IsHost, Connected, Closed, Failed;
        TcpListener Listener;
        TcpClient Client;
        StreamWriter Writer;

        /// <summary>Listens when nobody does yet, otherwise connects to the one who does.</summary>
        public Match(int port)
        {
            try
            {
                Listener = new TcpListener(IPAddress.Loopback, port);
                Listener.Start(1);
                IsHost = true;
                Listener.AcceptTcpClientAsync().ContinueWith(t => { if (t.IsCompletedSuccessfully) Begin(t.Result); });
            }
            catch (SocketException)
            {
                Listener = null;
                TcpClient client = new TcpClient();
                client.ConnectAsync(IPAddress.Loopback, port).ContinueWith(t => { if (t.IsCompletedSuccessfully) Begin(client); else Failed = true; });
            }
        }

        void Begin(TcpClient client)
        {
            Client = client;
            Writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
            Connected = true;
            new Thread(() =>
            {
                try
                {
                    StreamReader reader = new StreamReader(client.GetStream());
                    string line;
                    while ((line = reader.ReadLine()) != null)
                        Received.Enqueue(line);
                    Closed = true;
                }
                catch (Exception)
                {
                    Failed = true;
                }
            }) { IsBackground = true }.Start();
        }

        public void Send(string line)
        {
            try
            {
                Writer?.WriteLine(line);
            }
            catch (Exception)
            {
                Failed = true;
            }
        }

        public void Close()
        {
            Listener?.Stop();
            Client?.Close();
        }
    }
}
