/*
 * Holds the English wording of the keys that Menus asks for, in one read-only dictionary that L
 * searches. Menus passes keys such as "NoOpponent", "Yes" or "PrizeReady" and puts what comes back
 * into popups, button labels and the store's prize timer.
 */
using System.Collections.Generic;

/// <summary>
/// The game's texts. L gives the English text of a key, or the key itself when it has none.
/// </summary>
public static class Loc
{
    /// <summary>
    /// The collection initializer adds each pair with Add, so a key written twice would throw while
    /// the class is first set up. Keys are matched case by case, so "YOU" and "Yes" stay apart.
    /// </summary>
    static readonly Dictionary<string, string> English = new Dictionary<string, string>
    {
        { "ModesDescription", "Exhibition: take on another player. Season: lead your team through sixteen weeks and the playoffs. Playoffs: win four rounds against other players." },
        { "T1_Welcome", "Welcome!" },
        { "T1_Start", "Let's start you off with" },
        { "T1_50Gold", "50 free coins" },
        { "T1_Claim", "Tap Get More and claim your prize." },
        { "S_Sorry", "Sorry" },
        { "S_MissedPlayoffs", "Your team missed the playoffs." },
        { "S_Eliminated", "Your team was eliminated." },
        { "S_Congrats", "Congratulations!" },
        { "S_WonSeason", "You won the championship!" },
        { "P_Eliminated", "You were eliminated from the playoffs." },
        { "S_NewSeason", "New Season" },
        { "S_NewSeasonEx", "Start a new season? This season's progress will be lost." },
        { "Paused", "Paused" },
        { "QuitWarning", "Quitting counts as a loss." },
        { "Quit", "Quit" },
        { "Resume", "Resume" },
        { "NotEnough", "Not Enough Coins" },
        { "GetMoreNow", "Get more coins now?" },
        { "YOU", "You" },
        { "OPP", "Opp" },
        { "PopularityEx", "Season games give no popularity bonus." },
        { "FriendLast", "Add my friend code and play me next:" },
        { "Round", "Round" },
        { "Week", "Week" },
        { "Trophies", "Trophies" },
        { "Completion", "Completion" },
        { "Level", "Level" },
        { "Accuracy", "Accuracy" },
        { "Power", "Power" },
        { "Yes", "Yes" },
        { "No", "No" },
        { "OK", "OK" },
        { "NoOpponent", "No Opponent" },
        { "NoOpponentEx", "Nobody could be found to play right now. Try again later." },
        { "Store", "Store" },
        { "PurchaseFailed", "The purchase was not completed." },
        { "Restore", "Restore" },
        { "NothingToRestore", "There were no purchases to restore." },
        { "PrizeReady", "Ready" },
        { "RateTitle", "Enjoying the game?" },
        { "RateBody", "Would you rate it?" },
        { "Disconnected", "Disconnected" },
        { "DisconnectedEx", "The connection to the match was lost." },
    };

    /// <summary>
    /// A null Key makes TryGetValue throw ArgumentNullException. No text is ever null.
    /// </summary>
    public static string L(string Key)
    {
        string Text;

        // There is one lookup for both the test and the value. For example, L("Quit") gives "Quit"
        // from the table, and L("Week2") gives back "Week2" unchanged.
        return English.TryGetValue(Key, out Text) ? Text : Key;
    }
}
