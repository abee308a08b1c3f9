using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game started through the example's driver on a data folder of its own, as a player would.</summary>
public class Session
{
    public readonly Driver Driver;
    public readonly string Data;
    public readonly StringWriter Printed = new StringWriter();

    public Session(string player = "alice", string data = null, bool tutorial = true, string port = null)
    {
        Data = data ?? Path.Combine(Path.GetTempPath(), "duel-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA", Data);
        Environment.SetEnvironmentVariable("GAMECENTER_PLAYER", player);
        Environment.SetEnvironmentVariable("GAMECENTER_PORT", port);
        Store.Paid.Clear();
        Console.SetOut(Printed);
        Driver = new Driver(false);
        if (tutorial)
            foreach (string button in new[] { "PopupExit", "TickerGetMore", "StorePrize", "MainPlay" })
                Tap(button);
    }

    public Game Game { get { return Game.Menu.GetComponent<Game>(); } }
    public static GameObject Find(string name) { return Player.Objects.First(o => o.name == name); }
    public static string Text(string name) { return Find(name).GetComponent<GUIText>().text; }
    public static bool Shown(string name) { return Find(name).activeInHierarchy; }
    public static int Coins { get { return Saver.GetInt("Currency"); } }
    public void Tap(string name) { Driver.Tap(name); }
    public void Wait(float seconds) { Driver.Wait(seconds); }

    /// <summary>Runs frames, giving the other copy's socket time too, until done (at most some 30 s of game time).</summary>
    public void Until(Func<bool> done)
    {
        for (int i = 0; i < 2000 && !done(); i++)
        {
            Wait(1 / 60f);
            System.Threading.Thread.Sleep(1);
        }
        Assert.True(done());
    }

    public static void Recording(string player, string kicks)
    {
        GameServer.Register(player);
        GameServer.Report(player, "0,,,1,,,0", kicks);
    }

    /// <summary>Plays the match out: straight shots every so many seconds, or none; true when it was won.</summary>
    public bool PlayOut(bool shoot, float every = 1.8f)
    {
        for (int i = 0; i < 200 && !Shown("GameOver"); i++)
        {
            if (shoot)
                Driver.Swipe(0, 200);
            Wait(every);
        }
        return Shown("GameOverVictory");
    }
}
