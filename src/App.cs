/// <summary>
/// The game's title, its page on the maker's site and its achievements.
/// </summary>
public static class App
{
    public static string Name = "Swipe Duel";

    /// <summary>
    /// Menus.CheckButtons puts this between the site's address and a closing slash. That builds the
    /// page opened when Yes is pressed on the rate popup.
    /// </summary>
    public static string EvbebexURL = "swipeduel";

    /// <summary>
    /// Menus.Achievement finds an entry by Id with Array.Find, which returns the first match. Each
    /// Id must therefore be unique for its entry to be reached.
    /// </summary>
    public class Achievement
    {
        /// <summary>
        /// Builds the saved key "Achievement_" + Id and is also the id reported to GameCenter.
        /// </summary>
        public string Id;
        public string Name;
        public string Description;
        /// <summary>
        /// These are the coins that Menus.Achievement pays when Progress first reaches 100.
        /// </summary>
        public int Value;
        /// <summary>
        /// Several entries share an index. For example, friend1 and beatFriend1 both use 4.
        /// </summary>
        public int TrophyImage;

        public Achievement(string Id, string Name, string Description, int Value, int TrophyImage)
        {
            this.Id = Id;
            this.Name = Name;
            this.Description = Description;
            this.Value = Value;
            this.TrophyImage = TrophyImage;
        }

        // Percent done, 0 to 100, kept in the saved values.
        public float Progress
        {
            // A missing key reads as 0. The value is stored as an int, so setting 37.9 keeps 37.
            // Menus.Achievement truncates before comparing, so a later 37.9 counts as no progress.
            get { return Saver.GetInt("Achievement_" + Id); }
            set { Saver.Set("Achievement_" + Id, (int)value); }
        }
    }

    /// <summary>
    /// An Id that is not in this array leaves Menus.Achievement's entry null.
    /// </summary>
    public static Achievement[] Achievements = new Achievement[]
    {
        new Achievement("playAMatch", "First Kick", "Play a match", 10, 0),
        new Achievement("wins1", "Winner", "Win 10 matches", 50, 1),
        new Achievement("wins2", "Veteran", "Win 50 matches", 200, 2),
        new Achievement("wins3", "Legend", "Win 400 matches", 1000, 3),
        new Achievement("beatFriend1", "Bragging Rights", "Beat a friend", 20, 4),
        new Achievement("beatFriend2", "Friendly Rivalry", "Beat friends 10 times", 100, 5),
        new Achievement("beatFriend3", "No Mercy", "Beat friends 50 times", 400, 6),
        new Achievement("rematchWins1", "Payback", "Win 2 rematches", 20, 7),
        new Achievement("rematchWins2", "Settle The Score", "Win 10 rematches", 100, 8),
        new Achievement("rematchWins3", "Revenge Master", "Win 50 rematches", 400, 9),
        new Achievement("seasonWins1", "Season Starter", "Win 10 season games", 50, 10),
        new Achievement("seasonWins2", "Season Regular", "Win 50 season games", 200, 11),
        new Achievement("seasonWins3", "Season Star", "Win 400 season games", 1000, 12),
        new Achievement("seasonChamp", "Champion", "Win a season", 300, 13),
        new Achievement("playoffWins1", "Contender", "Win 10 playoff games", 50, 14),
        new Achievement("playoffWins2", "Clutch", "Win 50 playoff games", 200, 15),
        new Achievement("playoffWins3", "Unstoppable", "Win 400 playoff games", 1000, 16),
        new Achievement("playoffChamp", "Playoff Champion", "Win the playoffs", 300, 17),
        new Achievement("friend1", "Friendly", "Have a friend enter your code", 20, 4),
        new Achievement("friend2", "Popular", "Have 5 friends enter your code", 100, 5),
        new Achievement("friend3", "Famous", "Have 20 friends enter your code", 400, 6),
    };
}
