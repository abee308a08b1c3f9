using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sport's data (the balls and their upgrades) and the rules of the season and of the playoff
/// tournament. All state lives in Saver, so both carry on after a restart.
/// </summary>
public class Sports : MonoBehaviour
{
    public class EquipmentItem
    {
        public string Name;
        public Texture2D Texture;
        public float[] BaseStats;
        // Coins to unlock; item 0 is free.
        public int Price;
    }

    public class UpgradeCategory
    {
        public string Name;
        public int UpgradeCostScale;
        public float[] UpgradeAmount;
    }

    public class EquipmentKind
    {
        public EquipmentItem[] Items;
        // Loc keys.
        public string[] StatNames;
        public UpgradeCategory[] UpgradeCategories;
    }

    public EquipmentKind[] Equipment;

    // Season: four divisions of four teams. Three knockout rounds need eight teams, so the top two
    // of every division qualify and the rest miss the playoffs.
    public string[] teamNames = new string[] { "Harbor City Gulls", "Pine Ridge Owls", "Red Mesa Coyotes", "Lakeport Pilots",
        "Stonebrook Rams", "Silver Bay Sharks", "Maple Falls Moose", "Ironton Forge",
        "Sandy Point Crabs", "Fort Ember Foxes", "Cedar Hollow Bears", "Bluewater Otters",
        "Granite Peak Goats", "Sunvale Comets", "Northwind Hawks", "Copper Creek Miners" };
    public string[] kSssnDivisions = new string[] { "North", "South", "East", "West" };
    public int kSsnTeamsPerDiv = 4;
    public int kSsnWeeksReg = 16;
    public int kSsnPlfRounds = 3;
    public int kSsnPrize = 500;

    // Playoffs: a 16-player bracket, four rounds.
    public int kPlfRounds = 4;
    public int kPlfPrize = 1000;

    // The game's own names for the playoff stock.
    static readonly string[] StockNames = new string[] { "SwishKid", "NetRipper", "BankShot", "DeepThree", "Airball Ace",
        "LuckyLefty", "ClutchCat", "RimRocker", "HotHand", "BuzzerBeater", "FadeAway", "SkyHook", "Splash Zone",
        "CourtKing", "Dribbles", "ChalkDust", "SlickRick", "NoLook", "TopShelf", "Longshot Lou", "Jumper Jen",
        "Brickhouse", "Dagger", "IceVeins", "QuickRelease", "StepBack", "Baseline Bo", "Floater", "CrossOver", "Sharpie" };

    // Season state.
    bool SsnActive;
    int SsnTeam;
    int SsnWeek;
    int[] SsnWins;
    int[] SsnOrder; // slot in the round-robin circle -> team
    List<int>[] SsnField; // teams left in each playoff round, in bracket order

    // Playoff state.
    int PlfRound;
    int PlfSlot; // your place in round 1; in round r it is PlfSlot >> (r - 1)
    string[][] PlfNames;

    public virtual void Awake()
    {
        string[] Balls = new string[] { "Rookie", "Classic", "Striker", "Comet", "Blaze", "Legend" };
        float[][] Stats = new float[][] { new float[] { 0.30f, 0.25f }, new float[] { 0.40f, 0.38f }, new float[] { 0.50f, 0.52f },
            new float[] { 0.62f, 0.58f }, new float[] { 0.70f, 0.72f }, new float[] { 0.80f, 0.80f } };
        int[] Prices = new int[] { 0, 150, 400, 900, 1800, 3500 };

        EquipmentKind Kind = new EquipmentKind();
        Kind.Items = new EquipmentItem[Balls.Length];
        for (int i = 0; i < Balls.Length; i++)
            Kind.Items[i] = new EquipmentItem { Name = Balls[i], Texture = (Texture2D)Resources.Load("Ball" + i + Settings.Suffix), BaseStats = Stats[i], Price = Prices[i] };
        Kind.StatNames = new string[] { "Accuracy", "Power" };
        // Grade A in all three adds 3 x 0.06 to each stat, so the best ball stays under 1.
        Kind.UpgradeCategories = new UpgradeCategory[] {
            new UpgradeCategory { Name = "Grip", UpgradeCostScale = 10, UpgradeAmount = new float[] { 0.04f, 0 } },
            new UpgradeCategory { Name = "Weight", UpgradeCostScale = 12, UpgradeAmount = new float[] { 0, 0.04f } },
            new UpgradeCategory { Name = "Seams", UpgradeCostScale = 15, UpgradeAmount = new float[] { 0.02f, 0.02f } } };
        Equipment = new EquipmentKind[] { Kind };

        Ssn_Load();
    }

    #region Season
    public virtual void Ssn_New(int Team)
    {
        SsnActive = true;
        SsnTeam = Team;
        SsnWeek = 1;
        SsnWins = new int[teamNames.Length];
        // The schedule: teams take the round-robin slots in a random order.
        float[] Keys = new float[teamNames.Length];
        SsnOrder = new int[teamNames.Length];
        for (int i = 0; i < Keys.Length; i++)
        {
            Keys[i] = Random.Range(0f, 1f);
            SsnOrder[i] = i;
        }
        System.Array.Sort(Keys, SsnOrder);
        foreach (List<int> Field in SsnField)
            Field.Clear();
        Ssn_Save();
    }

    public virtual void Ssn_Load()
    {
        SsnActive = Saver.GetBoolean("SsnActive");
        SsnTeam = Saver.GetInt("SsnTeam");
        SsnWeek = Mathf.Max(1, Saver.GetInt("SsnWeek"));
        SsnWins = Ints(Saver.Get("SsnWins"), teamNames.Length);
        SsnOrder = Ints(Saver.Get("SsnOrder"), teamNames.Length);
        SsnField = new List<int>[kSsnPlfRounds + 1];
        for (int r = 0; r <= kSsnPlfRounds; r++)
            SsnField[r] = new List<int>(Ints(Saver.Get("SsnField" + r), 0));
    }

    void Ssn_Save()
    {
        Saver.Set("SsnActive", SsnActive);
        Saver.Set("SsnTeam", SsnTeam);
        Saver.Set("SsnWeek", SsnWeek);
        Saver.Set("SsnWins", Join(SsnWins));
        Saver.Set("SsnOrder", Join(SsnOrder));
        for (int r = 1; r <= kSsnPlfRounds; r++)
            Saver.Set("SsnField" + r, Join(SsnField[r].ToArray()));
        Saver.Save();
    }

    public virtual void Ssn_Reset()
    {
        SsnActive = false;
        Ssn_Save();
    }

    public virtual bool Ssn_InProgress() { return SsnActive; }
    public virtual int Ssn_CurWeek() { return SsnWeek; }
    public virtual int Ssn_YourTeam() { return SsnTeam; }
    public virtual int Ssn_WinsForTeam(int Team) { return SsnWins[Team]; }
    public virtual int Ssn_DivisionForTeam(int Team) { return Team / kSsnTeamsPerDiv; }

    public virtual int Ssn_CurOpponent()
    {
        if (SsnWeek <= kSsnWeeksReg)
            return Opponent(SsnTeam, SsnWeek);

        List<int> Field = SsnField[Mathf.Min(SsnWeek - kSsnWeeksReg, kSsnPlfRounds)];
        return Field[Field.IndexOf(SsnTeam) ^ 1];
    }

    // The circle method: the last slot stays, the others turn, so in n-1 weeks every team meets
    // every other once; later weeks start the cycle again.
    int Opponent(int Team, int Week)
    {
        int Last = teamNames.Length - 1;
        int Round = (Week - 1) % Last;
        int Slot = System.Array.IndexOf(SsnOrder, Team);
        return SsnOrder[Slot == Last ? Round : Slot == Round ? Last : ((2 * Round - Slot) % Last + Last) % Last];
    }

    // Opponents with better records, and later weeks, play better.
    public virtual float Ssn_CurDifficulty()
    {
        int Played = Mathf.Min(SsnWeek - 1, kSsnWeeksReg);
        float Record = Played > 0 ? 1f * Ssn_WinsForTeam(Ssn_CurOpponent()) / Played : 0.5f;
        return Mathf.Clamp01(0.25f + 0.35f * Record + 0.2f * (SsnWeek - 1) / (kSsnWeeksReg + kSsnPlfRounds - 1));
    }

    public virtual int[] Ssn_OrderedDivision(int Division)
    {
        int[] Teams = new int[kSsnTeamsPerDiv];
        for (int i = 0; i < Teams.Length; i++)
            Teams[i] = Division * kSsnTeamsPerDiv + i;
        // Most wins first; equal records keep the team order.
        System.Array.Sort(Teams, delegate(int a, int b) { return SsnWins[a] != SsnWins[b] ? SsnWins[b] - SsnWins[a] : a - b; });
        return Teams;
    }

    public virtual string Ssn_PlayoffNames(int Week)
    {
        int Round = Week - kSsnWeeksReg;
        string Names = string.Empty;
        if (Round >= 1 && Round <= kSsnPlfRounds)
            for (int i = 0; i + 1 < SsnField[Round].Count; i += 2)
                Names += (i > 0 ? "\n" : "") + teamNames[SsnField[Round][i]] + " - " + teamNames[SsnField[Round][i + 1]];
        return Names;
    }

    // The top two of every division make the playoffs: eight teams, three knockout rounds. A
    // season that ends keeps its week number.
    public virtual void Ssn_GameFinished(bool Won)
    {
        if (!SsnActive)
            return;

        if (SsnWeek <= kSsnWeeksReg)
        {
            bool[] Played = new bool[teamNames.Length];
            for (int t = 0; t < Played.Length; t++)
                if (!Played[t])
                {
                    int Opp = Opponent(t, SsnWeek);
                    SsnWins[GameWinner(t, Opp, Won)] += 1;
                    Played[t] = Played[Opp] = true;
                }

            if (SsnWeek == kSsnWeeksReg)
            {
                // Each division's best meets the runner-up of its neighbour division.
                SsnField[1].Clear();
                for (int d = 0; d < kSssnDivisions.Length; d++)
                {
                    SsnField[1].Add(Ssn_OrderedDivision(d)[0]);
                    SsnField[1].Add(Ssn_OrderedDivision(d ^ 1)[1]);
                }
                SsnActive = SsnField[1].Contains(SsnTeam);
            }
        }
        else
        {
            int Round = SsnWeek - kSsnWeeksReg;
            SsnActive = Won && Round < kSsnPlfRounds;
            if (Round < kSsnPlfRounds)
            {
                SsnField[Round + 1].Clear();
                for (int i = 0; i + 1 < SsnField[Round].Count; i += 2)
                    SsnField[Round + 1].Add(GameWinner(SsnField[Round][i], SsnField[Round][i + 1], Won));
            }
        }

        // A won final moves on to the week after the last round.
        if (SsnActive || (Won && SsnWeek == kSsnWeeksReg + kSsnPlfRounds))
            SsnWeek += 1;
        Ssn_Save();
    }

    int GameWinner(int A, int B, bool YouWon)
    {
        if (A == SsnTeam || B == SsnTeam)
            return (A == SsnTeam) == YouWon ? A : B;
        return Random.Range(0, 2) == 0 ? A : B;
    }
    #endregion

    #region Playoffs
    public virtual void Plf_Load()
    {
        PlfRound = Saver.GetInt("PlfRound");
        PlfSlot = Saver.GetInt("PlfSlot");
        PlfNames = new string[kPlfRounds + 1][];
        for (int r = 1; r <= kPlfRounds; r++)
            PlfNames[r] = Saver.Get("PlfNames" + r).Split(',');
        if (PlfRound < 1)
            Plf_Reset();
    }

    void Plf_Save()
    {
        Saver.Set("PlfRound", PlfRound);
        Saver.Set("PlfSlot", PlfSlot);
        for (int r = 1; r <= kPlfRounds; r++)
            Saver.Set("PlfNames" + r, string.Join(",", PlfNames[r]));
        Saver.Save();
    }

    public virtual int Plf_GetRound() { return PlfRound; }

    string YourName() { return string.IsNullOrEmpty(Menus.PlayerName) ? "You" : Menus.PlayerName; }

    // Your own place always shows your current name.
    public virtual string Plf_NamesByRound(int Round)
    {
        if (Round < 1 || Round > PlfRound)
            return string.Empty;
        string[] Names = (string[])PlfNames[Round].Clone();
        Names[PlfSlot >> (Round - 1)] = YourName();
        return string.Join(",", Names);
    }

    // The found opponent takes the current opponent's place, in this round and the earlier ones.
    public virtual void Plf_FoundPerson(string Name)
    {
        string Old = PlfNames[PlfRound][(PlfSlot >> (PlfRound - 1)) ^ 1];
        for (int r = 1; r <= PlfRound; r++)
            for (int i = 0; i < PlfNames[r].Length; i++)
                if (PlfNames[r][i] == Old)
                    PlfNames[r][i] = Name.Replace(",", " ");
        Plf_Save();
    }

    // You move on; the other games of the round go either way. Taking the final starts a new
    // bracket.
    public virtual bool Plf_Win()
    {
        if (PlfRound >= kPlfRounds)
        {
            Plf_Reset();
            return true;
        }

        string[] Field = PlfNames[PlfRound];
        string[] Next = new string[Field.Length / 2];
        int You = PlfSlot >> (PlfRound - 1);
        for (int i = 0; i < Next.Length; i++)
            Next[i] = Field[2 * i + Random.Range(0, 2)];
        Next[You >> 1] = Field[You];
        PlfRound += 1;
        PlfNames[PlfRound] = Next;
        Plf_Save();
        return false;
    }

    // A new 16-player bracket; the other 15 names leave the stock.
    public virtual void Plf_Reset()
    {
        int Players = 1 << kPlfRounds;
        if (NumRs() < Players - 1)
            StockRs();
        List<string> Stock = RsList();

        if (PlfNames == null)
            PlfNames = new string[kPlfRounds + 1][];
        PlfRound = 1;
        PlfSlot = Random.Range(0, Players);
        PlfNames[1] = new string[Players];
        for (int i = 0; i < Players; i++)
        {
            int Pick = Random.Range(0, Stock.Count);
            PlfNames[1][i] = i == PlfSlot ? YourName() : Stock[Pick];
            if (i != PlfSlot)
                Stock.RemoveAt(Pick);
        }
        for (int r = 2; r <= kPlfRounds; r++)
            PlfNames[r] = new string[0];

        Saver.Set("Rs", string.Join(",", Stock.ToArray()));
        Plf_Save();
    }

    // The stock of names for the brackets, kept in Saver.
    List<string> RsList()
    {
        return new List<string>(Saver.Get("Rs").Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries));
    }

    void AddRs(string[] Names)
    {
        List<string> Stock = RsList();
        foreach (string Name in Names)
        {
            string Clean = Name.Replace(",", " ").Trim();
            if (Clean != string.Empty && Clean != Menus.PlayerName && !Stock.Contains(Clean))
                Stock.Add(Clean);
        }
        Saver.Set("Rs", string.Join(",", Stock.ToArray()));
        Saver.Save();
    }

    public virtual void StockRs() { AddRs(StockNames); }
    public virtual int NumRs() { return RsList().Count; }

    // Other players' names from the game server; it may have fewer or none.
    public virtual void CallForRs(int Count)
    {
        string[] Names = GameServer.Names(Count, Menus.PlayerName);
        if (Names != null)
            AddRs(Names);
    }
    #endregion

    // Saved int lists, as "3,0,7".
    static int[] Ints(string Text, int Length)
    {
        string[] Parts = Text.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        int[] Values = new int[Mathf.Max(Length, Parts.Length)];
        for (int i = 0; i < Parts.Length; i++)
            Values[i] = int.Parse(Parts[i]);
        return Values;
    }

    static string Join(int[] Values)
    {
        return string.Join(",", System.Array.ConvertAll(Values, v => v.ToString()));
    }
}
