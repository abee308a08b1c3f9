/*
 * Plays the game end to end with one xUnit fact per feature. Each test builds a Session, taps
 * objects by name, advances a number of seconds or polls with Until, and then checks GUI texts,
 * visibility, saved values and the lines the run printed. The unqualified helpers (Text, Shown,
 * Coins, Recording) and the shared Store, GameServer and Saver state are set before the tap that
 * reads them, such as an opponent's recording or a paid product. A second Session built on an
 * earlier one's Data picks up that session's saved state, as the Start and Equipment tests check.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;
using static Session;

/// <summary>One test a job (shared/JOBS.md), played through the example's driver.</summary>
public class JobTests
{
    /// <summary>
    /// The local player is on whichever side NameFontLeft names; any other name there puts them on
    /// the right. YourScore and OppScore read the ScoreFont text for the matching side, so they
    /// work whichever side a match gives the player, and int.Parse throws if that text is not a
    /// number.
    /// </summary>
    static string YourSide() { return Text("NameFontLeft") == Menus.PlayerName ? "Left" : "Right"; }
    static int YourScore() { return int.Parse(Text("ScoreFont" + YourSide())); }
    static int OppScore() { return int.Parse(Text("ScoreFont" + (YourSide() == "Left" ? "Right" : "Left"))); }

    [Fact]
    public void Start()
    {
        Session s = new Session(tutorial: false);
        Assert.Equal("Welcome!", Text("PopupTitle"));
        s.Tap("MainPlay");
        // These asserts pin the order: Play stays closed through the welcome popup and the
        // MainPlay tap after it, and opens only once the store's prize has been tapped.
        Assert.False(Shown("Play"));
        s.Tap("PopupExit");
        s.Tap("MainPlay");
        Assert.False(Shown("Play"));
        s.Tap("TickerGetMore");
        Assert.True(Shown("Store"));
        s.Tap("StorePrize");
        s.Tap("MainPlay");
        Assert.True(Shown("Play"));
        Assert.Equal(new[] { "50", "Level 1", "0", "0%" }, new[] { "TickerCurrency", "TickerLevel", "TickerFriends", "TickerPopularity" }.Select(Text));

        Recording("alice", "");
        GameServer.Recording("bob");
        // The restarted session skips the welcome popup and opens straight on Play; currency rises
        // from 50 to 70 alongside the friend1 achievement being reported at 100%.
        Session again = new Session(data: s.Data, tutorial: false);
        Assert.False(Shown("Popup"));
        Assert.True(Shown("Play"));
        Assert.Contains("[game center] achievement friend1: 100%", again.Printed.ToString());
        Assert.Equal("70", Text("TickerCurrency"));
    }

    [Fact]
    public void Menus_()
    {
        Session s = new Session();
        foreach ((string button, string menu, int drawer) in new[] { ("MainEquipment", "Equipment", 1), ("MainTrophies", "Accolades", 2), ("MainGames", "More", 3), ("TickerGetMore", "Store", 7), ("MainPlay", "Play", 0) })
        {
            s.Tap(button);
            s.Wait(3);
            Assert.True(Shown(menu));
            // After each tap and three seconds, exactly one drawer has left its parked x of -150,
            // and it sits at 0; the next line checks that it is the drawer paired with the button,
            // for example drawer 2 for MainTrophies.
            Assert.Equal(new[] { 0f }, s.Game.Drawers.Select(d => d.pixelInset.x).Where(x => x != -150));
            Assert.Equal(0, s.Game.Drawers[drawer].pixelInset.x);
        }
        s.Tap("TickerFriend");
        // The friend box shows the same code the game server gives for alice, the session's player
        // name.
        Assert.Equal(GameServer.Register("alice"), Text("FriendMyBoxCode"));
    }

    [Fact]
    public void ExhibitionAgainstARecording()
    {
        // A device that writes decimals with a comma still reads and writes the recordings' dots.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Session s = new Session();
        // carol's recording is thirty copies of 1.5,0 joined by double commas, and its dots must
        // still parse under the comma culture set above.
        Recording("carol", string.Join(",,", Enumerable.Repeat("1.5,0", 30)));
        s.Tap("PlayExhibition");
        Assert.True(Shown("Loading"));
        Assert.Equal("0/0", Text("LoadingMatchText"));
        s.Wait(0.1f);
        Assert.Equal("carol", Text("NameFont" + (YourSide() == "Left" ? "Right" : "Left")));
        Assert.Equal("03", s.Game.ShotClock.text);
        s.Wait(3);
        Assert.Equal("GO", s.Game.ShotClock.text);
        // The first swipe scores; the later Swipe(300, 200) does not, so the score stays at 1.
        s.Driver.Swipe(0, 200);
        s.Wait(2);
        Assert.Equal(1, YourScore());
        s.Driver.Swipe(300, 200);
        s.Wait(2);
        Assert.Equal(1, YourScore());
        s.Wait(10);
        Assert.True(OppScore() >= 2);

        s.PlayOut(false);
        Assert.Equal("carol\nalice", Text("GameOverNames"));
        // The scores text is kept so the last assert can show that the five-second wait in between
        // leaves it unchanged.
        string scores = Text("GameOverScores");
        s.Wait(5);
        Assert.Equal(Coins.ToString(), Text("GameOverCoinFinal"));
        Assert.Equal(100, App.Achievements[0].Progress);
        string[] recorded = GameServer.Recording("carol");
        Assert.Equal("alice", recorded[0]);
        // The pattern fixes only the shape of the two lines after alice's name, so the measured
        // numbers may vary from run to run; the dots show the recording was written that way
        // despite the German culture.
        Assert.Matches(@"^0,,,[\d.]+,,,0\t[\d.]+,0,,[\d.]+,-?[\d.]+$", recorded[1] + "\t" + recorded[2]);
        Assert.Equal("50", Text("GameOverStatValues").Split('\n')[1]);
        Assert.Equal(1, Saver.GetInt("gamesPlayed"));
        Assert.Equal(scores, Text("GameOverScores"));

        s.Tap("GameOverRematch");
        Assert.True(Menus.IsRematch);
        Assert.Equal("03", s.Game.ShotClock.text);
        s.PlayOut(false);
        Assert.Equal("0", Text("GameOverStatValues").Split('\n')[1]);
        s.Tap("GameOverQuit");
        Assert.True(Shown("Play"));
        Assert.Equal(0, Menus.GameMode);
    }

    [Fact]
    public void RealtimeMatch()
    {
        TcpListener other = new TcpListener(IPAddress.Loopback, 0);
        other.Start();
        // A loopback listener on a free port stands in for the other player; the session gets that
        // port, and the test then speaks the tab-separated line protocol to the game directly.
        Session s = new Session(port: ((IPEndPoint)other.LocalEndpoint).Port.ToString());
        s.Tap("PlayExhibition");
        Assert.True(Shown("Match"));
        s.Tap("MatchQuick");
        using TcpClient bob = other.AcceptTcpClient();
        StreamWriter send = new StreamWriter(bob.GetStream()) { AutoFlush = true };
        BlockingCollection<string> received = new BlockingCollection<string>();
        // Lines from the game are gathered on a background thread so that Until and the asserts
        // can read them; the IOException catch ends the thread quietly once the socket closes.
        new Thread(() => { try { StreamReader r = new StreamReader(bob.GetStream()); string l; while ((l = r.ReadLine()) != null) received.Add(l); } catch (IOException) { } }) { IsBackground = true }.Start();
        send.WriteLine("HELLO\tbob\t0,,,1,,,0");
        send.WriteLine("SEED\t777");
        s.Until(() => Shown("Score"));
        Assert.StartsWith("HELLO\talice\t", received.First());
        Assert.Equal(-777, Menus.RandomSeed);
        Assert.Equal("bob", Text("NameFontRight"));

        // As in the other match tests, 4.5 seconds is waited before the first swipe, past the
        // three-second countdown seen in the exhibition test.
        s.Wait(4.5f);
        for (int i = 0; i < 4; i++)
        {
            s.Driver.Swipe(0, 200);
            s.Wait(2);
        }
        // Until polls because the game's lines reach the reader thread only some time after the
        // swipes.
        s.Until(() => received.Count(l => l.Contains("OpponentScore")) == 4);
        string[] sent = received.ToArray();
        Assert.Equal(4, sent.Count(l => l == "MSG\tCamera\tOpponentScore\t1"));
        Assert.Contains("MSG\tCamera\tSetFire\t1", sent);
        Assert.True(s.Game.YourFire.active);
        // The fourth kick, from the side spot (9, 25), is sent as a straight kick, as the other
        // copy turns it toward the goal itself.
        Assert.All(sent.Where(l => l.Contains("ReceiveKickOpp")), l => Assert.Equal(0, float.Parse(l.Split('\t')[3])));

        send.WriteLine("MSG\tCamera\tOpponentScore\t1");
        send.WriteLine("MSG\tCamera\tSetFire\t1");
        s.Until(() => OppScore() == 1 && s.Game.OppFire.active);

        bob.Close();
        // After the other side disconnects, the match still goes on: the opponent's score rises
        // past 1 with no further messages from the test.
        s.Until(() => OppScore() > 1);
    }

    [Fact]
    public void Season()
    {
        Session s = new Session();
        s.Tap("PlaySeason");
        s.Tap("SeasonNTeamButton5");
        Assert.Equal("Week: 1/16", Text("SeasonRWeek"));
        Assert.Equal("(0-0)", Text("SeasonROppRecord"));
        string[] pages = new string[3];
        // The tap is in the loop's step, so the pages are read after zero, one and two taps, and
        // the third tap goes unchecked; the alternating pairs make the third page equal the first.
        for (int i = 0; i < 3; i++, s.Tap("SeasonRArrow"))
            pages[i] = Text("SeasonRStandingsDivisions0") + " " + Text("SeasonRStandingsDivisions1");
        Assert.Equal(new[] { "North South", "East West", "North South" }, pages);

        s.Tap("SeasonRPlay");
        s.Wait(4);
        s.Tap("Pause");
        s.Tap("PopupTwo1");
        // Leaving a game through the pause popup still moves the season on a week, and team 5 gets
        // no win from it.
        Assert.Equal("Week: 2/16", Text("SeasonRWeek"));
        Assert.Equal(0, Game.Sport.Ssn_WinsForTeam(5));

        s.Tap("SeasonRPlay");
        s.Wait(3.5f);
        // The outcome of this played-out match is kept rather than asserted, and team 5's win
        // count is checked against it.
        bool won = s.PlayOut(true, 1.66f);
        s.Wait(10);
        s.Tap("GameOverContinue");
        Assert.Equal("Week: 3/16", Text("SeasonRWeek"));
        Assert.Equal(won ? 1 : 0, Game.Sport.Ssn_WinsForTeam(5));

        // Fourteen more forfeits, weeks 3 to 16, end the regular season with at most one win, and
        // the popup reports the playoffs as missed.
        for (int week = 3; week <= 16; week++)
        {
            s.Tap("SeasonRPlay");
            s.Wait(4);
            s.Tap("Pause");
            s.Tap("PopupTwo1");
        }
        Assert.Equal("Your team missed the playoffs.", Text("PopupBody").Replace("\n", " "));
        s.Tap("PopupExit");
        Assert.True(Shown("SeasonN"));

        s.Tap("SeasonNTeamButton0");
        for (int week = 1; week < 19; week++)
            Game.Sport.Ssn_GameFinished(true);
        s.Tap("MainPlay");
        s.Tap("PlaySeason");
        Assert.Equal("Round: 3/3", Text("SeasonPRound"));
        int coins = Coins;
        s.Tap("SeasonPPlay");
        s.Wait(3.5f);
        Assert.True(s.PlayOut(true, 1.7f));
        s.Wait(10);
        Assert.Equal(2, Saver.GetInt("gamesPlayed"));
        Assert.Equal("You won the championship!", Text("PopupBody"));
        // Winning the final leaves the week counter at 20 and adds at least 500 coins.
        Assert.Equal(20, Game.Sport.Ssn_CurWeek());
        Assert.True(Coins >= coins + 500);

        s.Tap("PopupExit");
        s.Tap("GameOverContinue");
        s.Tap("SeasonNTeamButton1");
        s.Tap("SeasonRNew");
        // Confirming SeasonRNew drops the current season and goes back to choosing a team.
        s.Tap("PopupTwo1");
        Assert.True(Shown("SeasonN"));
    }

    [Fact]
    public void Playoffs()
    {
        Session s = new Session();
        Recording("carol", "3,0,,3,0,,3,0,,3,0,,3,0,,3,0");
        s.Tap("PlayPlayoffs");
        Assert.Equal("Round: 1/4", Text("PlayoffsRound"));
        // The first round's prize reads +1000, and winning the final after the three forced wins
        // below adds at least that many coins.
        Assert.Equal("+1000", Text("PlayoffsPrizeAmount"));
        s.Tap("PlayoffsPlay");
        s.Wait(0.1f);
        Assert.Contains("carol", Text("PlayoffsNames1").Split(','));
        s.Wait(4.5f);
        Assert.True(s.PlayOut(true));
        s.Tap("GameOverContinue");
        Assert.Equal("Round: 2/4", Text("PlayoffsRound"));

        s.Tap("PlayoffsPlay");
        s.Wait(4.6f);
        Assert.False(s.PlayOut(false));
        Assert.Equal("You were eliminated from the playoffs.", Text("PopupBody").Replace("\n", " "));
        s.Tap("PopupExit");
        s.Tap("GameOverContinue");
        // An elimination in round 2 puts the bracket back at round 1.
        Assert.Equal("Round: 1/4", Text("PlayoffsRound"));

        for (int round = 1; round < 4; round++)
            Game.Sport.Plf_Win();
        int coins = Coins;
        s.Tap("MainPlay");
        s.Tap("PlayPlayoffs");
        s.Tap("PlayoffsPlay");
        s.Wait(0.1f);
        // carol is alice's opponent in the final, whichever of the two champion slots alice takes.
        Assert.Equal("carol", Text("PlayoffsNamesChamp2") == "alice" ? Text("PlayoffsNamesChamp1") : Text("PlayoffsNamesChamp2"));
        s.Wait(4.5f);
        Assert.True(s.PlayOut(true));
        Assert.True(Coins >= coins + 1000);
    }

    [Fact]
    public void Equipment()
    {
        Session s = new Session();
        s.Tap("MainEquipment");
        Assert.Equal(new[] { "ROOKIE", "ACCURACY", "300" }, new[] { "EquipmentName", "EquipmentStatNames0", "EquipmentStatValues0" }.Select(Text));
        s.Tap("EquipmentArrowLeft");
        Assert.Equal("LEGEND", Text("EquipmentName"));
        // With only the starting 50 coins, LEGEND's 3500 cannot be paid, so unlocking gives the
        // Not Enough Coins popup, which leads to the store.
        Assert.Equal("-3500", Text("EquipmentUnlockCost"));
        Assert.False(Shown("EquipmentUpgrade0"));
        s.Tap("EquipmentUnlock");
        Assert.Equal("Not Enough Coins", Text("PopupTitle"));
        s.Tap("PopupTwo1");
        Assert.True(Shown("Store"));

        s.Tap("MainEquipment");
        s.Tap("EquipmentArrowRight");
        s.Tap("EquipmentArrowRight");
        Assert.Equal("CLASSIC", Text("EquipmentName"));
        s.Game.AddCurrency(2000);
        s.Tap("EquipmentUnlock");
        // 50 + 2000 - 150 = 1900, so CLASSIC's unlock costs 150 coins.
        Assert.Equal(1900, Coins);
        Assert.False(Shown("EquipmentUnlock"));
        s.Tap("EquipmentUpgrade0");
        // The cost is shown negative, as -N, so it is negated here; the first tap shows it without
        // charging, and the second tap pays it.
        int cost = -int.Parse(Text("EquipmentUpgradeCosts0"));
        Assert.Equal("C", Text("EquipmentUpgradeValues0"));
        Assert.Equal(1900, Coins);
        s.Tap("EquipmentUpgrade0");
        Assert.Equal(1900 - cost, Coins);
        Assert.Equal("C", Text("EquipmentUpgradeValues0"));
        Assert.Equal("440", Text("EquipmentStatValues0"));
        for (int i = 0; i < 4; i++)
            s.Tap("EquipmentUpgrade0");
        Assert.Equal("A", Text("EquipmentUpgradeValues0"));
        int coins = Coins;
        s.Tap("EquipmentUpgrade0");
        s.Tap("EquipmentUpgrade0");
        Assert.Equal(coins, Coins);

        // A new session over the same data opens on CLASSIC, so the chosen equipment is saved.
        new Session(data: s.Data, tutorial: false).Tap("MainEquipment");
        Assert.Equal("CLASSIC", Text("EquipmentName"));
    }

    [Fact]
    public void Trophies()
    {
        Session s = new Session();
        s.Tap("MainTrophies");
        s.Tap("AccoladesAchievements");
        s.Wait(0.1f);
        Assert.Equal(new[] { "TROPHIES: 0/21", "COMPLETION: 0%", "FIRST KICK", "+10", "0%" }, new[] { "AchievementsAllTrophies", "AchievementsAllProgress", "AchievementsTitles0", "AchievmentsPayouts0", "AchievementsProgresses0" }.Select(Text));
        Assert.Equal(0.2f, s.Game.AchievementsArrowLeft.color.a);
        for (int i = 0; i < 9; i++)
            s.Tap("AchievementsArrowRight");
        s.Wait(0.1f);
        Assert.Equal("FAMOUS", Text("AchievementsTitles2"));
        Assert.Equal(0.2f, s.Game.AchievementsArrowRight.color.a);

        int coins = Coins;
        Game.Menu.Achievement("playAMatch", 100);
        Game.Menu.Achievement("playAMatch", 100);
        // Reporting playAMatch at 100 twice pays 10 coins only once, and the completed trophy then
        // hides its payout text.
        Assert.Equal(coins + 10, Coins);
        s.Tap("AchievementsArrowLeft");
        s.Tap("MainTrophies");
        s.Tap("AccoladesAchievements");
        Assert.Equal("TROPHIES: 1/21", Text("AchievementsAllTrophies"));
        Assert.False(Shown("AchievmentsPayouts0"));

        Menus.Score("gamesPlayed");
        s.Tap("MainTrophies");
        s.Tap("AccoladesLeaderboards");
        Assert.Contains("[game center] leaderboard gamesPlayed: alice 1", s.Printed.ToString());
    }

    [Fact]
    public void Store_()
    {
        Session s = new Session();
        s.Tap("TickerGetMore");
        Assert.Equal(new[] { "$0.99", "$2.99", "$9.99", "$19.99", "$2.99", "$4.99" }, new[] { "Store0Price", "Store1Price", "Store2Price", "Store3Price", "Store4Price", "StoreProPackPrice" }.Select(Text));
        foreach (string product in new[] { "StoreOverlay0", "StoreOverlay1", "StoreOverlay2", "StoreOverlay3", "StoreDoubler", "StoreProPack" })
        {
            s.Tap(product);
            // No product is in Store.Paid yet, so every purchase fails with this popup and neither
            // coins nor the Doubler or ProPack flags change.
            Assert.Equal("The purchase was not completed.", Text("PopupBody").Replace("\n", " "));
            s.Tap("PopupExit");
        }
        Assert.Equal(50, Coins);
        Assert.False(Saver.GetBoolean("Doubler") || Saver.GetBoolean("ProPack"));
        s.Tap("StoreRestore");
        Assert.Equal("Restore", Text("PopupTitle"));
        s.Tap("PopupExit");

        s.Tap("StorePrize");
        Assert.Equal(50, Coins);
        // Right after the start the prize is not ready; the pattern allows up to ten seconds to
        // pass before the timer is read.
        Assert.Matches("^(4:00:00|3:59:5.)$", Text("StorePrizeTimer"));
        // Moving LastPrizeTime back 4 * 60 * 60 = 14400 seconds makes the prize due at once.
        Saver.Set("LastPrizeTime", (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 4 * 60 * 60).ToString());
        s.Wait(0.1f);
        Assert.Equal("Ready", Text("StorePrizeTimer"));
        s.Tap("StorePrize");
        Assert.InRange(Coins, 70, 79);

        Store.Paid.Add("coins1");
        Store.Paid.Add("doubler");
        s.Tap("StoreOverlay0");
        s.Tap("StoreDoubler");
        // From 70-79 coins to 470-479: the paid coins1 adds 400, and the doubler is saved as
        // owned.
        Assert.InRange(Coins, 470, 479);
        Assert.True(Saver.GetBoolean("Doubler"));
    }

    [Fact]
    public void GameOverExtras()
    {
        Session s = new Session();
        // The space in carol ann is escaped as a plus in the share link, giving carol+ann.
        Recording("carol ann", "3,0,,3,0,,3,0,,3,0,,3,0,,3,0");
        Saver.Set("totalWins", 1);
        s.Tap("PlayExhibition");
        s.Wait(4.5f);
        Assert.True(s.PlayOut(true));
        int experience = Saver.GetInt("Experience");
        s.Tap("GameOverShareTwitter");
        s.Tap("GameOverShareFacebook");
        // The two shares together give 100 experience.
        Assert.Equal(experience + 100, Saver.GetInt("Experience"));
        Assert.Contains("[open url] https://twitter.com/intent/tweet?text=I+beat+carol+ann+in+Swipe+Duel", s.Printed.ToString());
        int coins = Coins;
        int video = int.Parse(Text("GameOverVideoValue"));
        s.Tap("GameOverVideo");
        Assert.Equal(coins + video, Coins);
        s.Tap("GameOverQuit");
        Assert.Equal("Enjoying the game?", Text("PopupTitle"));
        s.Tap("PopupTwo1");

        s.Tap("PlayExhibition");
        s.Wait(4.5f);
        s.PlayOut(false);
        // The share buttons are shown after a loss as well, and quitting from it prints an
        // interstitial ad at the return to the menu.
        Assert.True(Shown("GameOverShareTwitter") && Shown("GameOverShareFacebook"));
        s.Tap("GameOverQuit");
        Assert.Contains("[ad] interstitial at menu return", s.Printed.ToString());
    }

    [Fact]
    public void ExperienceAndLevels()
    {
        Session s = new Session();
        Recording("carol", "");
        Game.Menu.SetExperience(200);
        // Adding zero experience leaves the 200 just set, and the fill width read after it is the
        // baseline that the level-up must change.
        s.Game.AddXP(0);
        float fill = s.Game.TickerLevelFill.pixelInset.width;
        s.Tap("PlayExhibition");
        s.Wait(4.5f);
        s.PlayOut(true);
        s.Tap("GameOverQuit");
        Assert.Equal("Level 2", Text("TickerLevel"));
        Assert.Contains("[game center] level: 2", s.Printed.ToString());
        Assert.True(Saver.GetInt("Experience") >= 400);
        Assert.NotEqual(fill, s.Game.TickerLevelFill.pixelInset.width);
    }
}
