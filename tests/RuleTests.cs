/*
 * Drives the game through Session as a player would: each test starts a fresh Session, seeds
 * opponent recordings with Recording, taps named objects, advances game time with Wait, and then
 * checks GUI text, visibility and season or menu state.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using static Session;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void SearchFallsBackToARecordingAndSaysWhenThereIsNone()
    {
        Session s = new Session();
        // The only recording belongs to alice, who is the session's own player, so the test
        // expects the "No Opponent" popup.
        Recording("alice", "1,0,,1,0");
        s.Tap("PlayExhibition");
        s.Wait(0.1f);
        Assert.Equal("No Opponent", Text("PopupTitle"));
        Assert.True(Shown("Play"));
        s.Tap("PopupExit");

        // Binding to port 0 makes the OS pick a free port, and stopping the listener leaves
        // nothing on it, so the quick match has no server to reach.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        string port = ((IPEndPoint)free.LocalEndpoint).Port.ToString();
        free.Stop();
        // Reusing s.Data keeps the first session's saved state, and tutorial false skips the
        // tutorial taps.
        s = new Session(data: s.Data, tutorial: false, port: port);
        Recording("carol", "1,0,,1,0");
        s.Tap("PlayExhibition");
        s.Tap("MatchQuick");
        s.Wait(9);
        Assert.True(Shown("Loading"));
        s.Wait(1.1f);
        Assert.True(Menus.IsSim);
        Assert.Equal("carol", Menus.OpponentName);
    }

    [Fact]
    public void ATieGoesToOvertimeUntilAMake()
    {
        Session s = new Session();
        // With an empty kick list and no swipes, 50 seconds end level, so the shot clock shows
        // O.T.
        Recording("carol", "");
        s.Tap("PlayExhibition");
        s.Wait(50);
        Assert.Equal("O.T.", s.Game.ShotClock.text);
        Assert.False(Shown("GameOver"));
        s.Driver.Swipe(0, 200);
        s.Wait(2);
        Assert.True(Shown("GameOverVictory"));
    }

    [Fact]
    public void StandingsPutTheBestRecordFirstAndAPlayoffLossEliminates()
    {
        Session s = new Session();
        s.Tap("PlaySeason");
        s.Tap("SeasonNTeamButton2");
        for (int week = 1; week <= 6; week++)
            Game.Sport.Ssn_GameFinished(week % 3 != 0);
        for (int division = 0; division < 4; division++)
        {
            int[] wins = Game.Sport.Ssn_OrderedDivision(division).Select(Game.Sport.Ssn_WinsForTeam).ToArray();
            Assert.Equal(wins.OrderByDescending(w => w), wins);
        }

        s.Tap("SeasonRNew");
        s.Tap("PopupTwo1");
        s.Tap("SeasonNTeamButton2");
        for (int week = 1; week <= 16; week++)
            Game.Sport.Ssn_GameFinished(true);
        Assert.Equal(17, Game.Sport.Ssn_CurWeek());
        s.Tap("MainPlay");
        s.Tap("PlaySeason");
        Assert.Equal("Round: 1/3", Text("SeasonPRound"));
        s.Tap("SeasonPPlay");
        s.Wait(4);
        // Leaving through the pause popup is expected to count as a playoff loss, which ends the
        // season.
        s.Tap("Pause");
        s.Tap("PopupTwo1");
        Assert.Equal("Your team was eliminated.", Text("PopupBody"));
        Assert.False(Game.Sport.Ssn_InProgress());
        s.Tap("PopupExit");
        Assert.True(Shown("SeasonN"));
    }
}
