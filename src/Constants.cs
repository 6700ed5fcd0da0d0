/*
 * The game's fixed tables: languages, power-ups, daily rewards, per-team challenges, leagues and
 * cups, stadiums, match awards, shop packs, skill prices and the skill values of the user and the
 * CPU by level ("1".."10"). The skill tables start with built-in values; Blackboard refreshes them
 * from the server and caches them in UserSkillsData.json and AIValuesData.json, read back here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElmeNex.Core.Utils;
using LitJson;

public static class Constants
{
    /// <summary>
    /// A table of values by key and level ("SPEED" -> "1".."10" -> value).
    /// </summary>
    public class SkillValues : Dictionary<string, Dictionary<string, float>>
    {
        public void AddRange(Dictionary<string, Dictionary<string, float>> values)
        {
            foreach (KeyValuePair<string, Dictionary<string, float>> pair in values)
                this[pair.Key] = pair.Value;
        }
    }

    /// <summary>
    /// A per-team challenge: its text key and the count it asks for.
    /// </summary>
    public class ChallengeData
    {
        public string KEY;
        public int COUNTER;

        public ChallengeData(string key, int counter)
        {
            KEY = key;
            COUNTER = counter;
        }
    }

    public static class LeagueTournament
    {
        /// <summary>
        /// The start of each team's record in a league: wins, losses, draws, goals for and against.
        /// </summary>
        public static IDictionary<string, int> TEAMEXTRADATA
        {
            get { return new Dictionary<string, int> { { "Won", 0 }, { "Lost", 0 }, { "Draw", 0 }, { "Favor", 0 }, { "Against", 0 } }; }
        }
    }

    public const int SkillLevels = 10;

    /// <summary>
    /// Languages with a strings file; the system language is used when listed, else English.
    /// </summary>
    public static readonly string[] knownLanguages =
    {
        "English", "Spanish", "French", "Italian", "Japanese", "Korean", "Chinese", "Portugues", "German", "Russian", "Arabic", "Hebrew"
    };

    private static readonly string[] powerUpNames =
    {
        "Ice", "Electric", "Ease", "BackFoot", "BackFootLine", "Crossbar", "Crossbar2", "Crossbar3", "ScissorKick", "ScissorKickIce",
        "ScissorKickThunder", "MassiveThunder", "Multishot", "Crossbar2Thunder", "Crossbar_Bubble", "Multishot_Rock", "Poison",
        "MediumHeadBlue", "MediumHeadElectric", "MediumHeadFire", "MediumHeadPoison", "MediumHeadTele", "MediumHeadYellow"
    };

    /// <summary>
    /// The power-ups: "id" (two digits, from "01", as slot.SelectedPowerup formatted "D2") and "privateName".
    /// </summary>
    public static readonly List<Dictionary<string, string>> powerUpsDictionary = powerUpNames
        .Select((name, i) => new Dictionary<string, string> { { "id", (i + 1).ToString("D2") }, { "privateName", name } }).ToList();

    /// <summary>
    /// One reward a day, in a row; below 50 it is gold (gems), else money.
    /// </summary>
    public static readonly List<int> dailyRewardList = new List<int> { 100, 150, 5, 250, 300, 10, 500 };

    /// <summary>
    /// The six challenges of every team, in the order GameManager checks them.
    /// </summary>
    public static readonly List<ChallengeData> challenges = new List<ChallengeData>
    {
        new ChallengeData("CHALLENGE_CLEANSHEET", 0),
        new ChallengeData("CHALLENGE_NOPOWERUP", 0),
        new ChallengeData("CHALLENGE_GOALS", 5),
        new ChallengeData("CHALLENGE_GOALDIFFERENCE", 3),
        new ChallengeData("CHALLENGE_KICKGOALS", 0),
        new ChallengeData("CHALLENGE_NOSPRINT", 0)
    };

    /// <summary>
    /// The competition names (also their text keys), easiest first.
    /// </summary>
    private static readonly string[] competitionNames = { "Newbie", "Amateur", "Rookie", "Professional", "Master", "Champion", "All-Star", "Legend", "World" };
    private static readonly int[] minimumAverages = { 0, 50, 55, 60, 65, 70, 75, 80, 85 };
    private static readonly int[] unlockPrices = { 0, 10, 20, 30, 40, 50, 60, 70, 80 };

    /// <summary>
    /// The leagues (a new list on each read): double round robin, matches = (teams - 1) * 2.
    /// </summary>
    public static List<LeagueCup> leagues
    {
        get
        {
            int[] teams = { 4, 4, 4, 6, 6, 6, 8, 8, 8 };
            return competitionNames.Select((name, i) => new LeagueCup
            {
                name = name, matches = (teams[i] - 1) * 2, prize = 500 * (i + 1), locked = i > 0,
                unlockprice = unlockPrices[i], minimumaverage = minimumAverages[i]
            }).ToList();
        }
    }

    /// <summary>
    /// The cups (a new list on each read): 8, 16 or 32 teams.
    /// </summary>
    public static List<TournamentCup> tournaments
    {
        get
        {
            return competitionNames.Select((name, i) => new TournamentCup
            {
                name = name, matches = 8 << (i / 3), prize = 600 * (i + 1), locked = i > 0,
                unlockprice = unlockPrices[i], minimumaverage = minimumAverages[i]
            }).ToList();
        }
    }

    /// <summary>
    /// Stadium sprites; the last one is the stadium of edited teams.
    /// </summary>
    public static readonly string[] stadiums = { "Stadiums/Stadium_1", "Stadiums/Stadium_2", "Stadiums/Stadium_3", "Stadiums/Stadium_EDITOR" };

    /// <summary>
    /// Coins for a friendly win, by user level (read at UserLevel - 1 and at UserLevel).
    /// </summary>
    public static readonly List<int> awardsFriendlyList = new List<int> { 50, 60, 70, 80, 90, 100, 120, 140, 160, 180 };

    /// <summary>
    /// Coins for a match won, by league and by cup.
    /// </summary>
    public static readonly List<int> awardsLeagueList = new List<int> { 60, 70, 80, 95, 110, 130, 150, 175, 200 };
    public static readonly List<int> awardsTournamentList = new List<int> { 70, 80, 90, 105, 120, 140, 160, 185, 210 };

    /// <summary>
    /// Bonus coins by goals scored in a match: the last step reached counts.
    /// </summary>
    public static readonly List<Dictionary<string, int>> awardsGoalsList = new List<Dictionary<string, int>>
    {
        Step("goals", 1, "coins", 10), Step("goals", 3, "coins", 30), Step("goals", 5, "coins", 60), Step("goals", 10, "coins", 150)
    };

    /// <summary>
    /// Shop packs: units, free extra units and, for coins, the price in gems.
    /// </summary>
    public static readonly List<Dictionary<string, int>> shopGemsList = new List<Dictionary<string, int>>
    {
        Pack(20, 0, 0), Pack(60, 5, 0), Pack(130, 20, 0), Pack(280, 60, 0), Pack(600, 150, 0)
    };

    public static readonly List<Dictionary<string, int>> shopCoinsList = new List<Dictionary<string, int>>
    {
        Pack(1000, 0, 10), Pack(3000, 300, 25), Pack(7000, 1000, 50), Pack(16000, 3000, 100), Pack(40000, 10000, 200)
    };

    /// <summary>
    /// Free rewards ("currency" 0 = money, 1 = gold): [0] sharing, [1] the like of the page.
    /// </summary>
    public static readonly List<Dictionary<string, int>> shopFreeList = new List<Dictionary<string, int>>
    {
        Step("currency", 0, "units", 250), Step("currency", 1, "units", 5)
    };

    /// <summary>
    /// The price of upgrading a skill from each level ([level][skill key]); Count is the top level.
    /// </summary>
    public static readonly List<Dictionary<string, int>> skillPricesList = new[] { 0, 100, 200, 300, 500, 750, 1000, 1500, 2000, 3000 }
        .Select(price => new[] { "speed", "kick", "jump", "dash", "power" }.ToDictionary(key => key, key => price)).ToList();

    /// <summary>
    /// The user's skill values by level.
    /// </summary>
    public static readonly SkillValues userSkills = Load("UserSkillsData", new SkillValues
    {
        { "SPEED", Levels(4f, 7f) }, { "JUMP", Levels(9f, 12f) }, { "DASH", Levels(8f, 13f) }, { "POWERUP", Levels(20f, 10f) },
        { "KICK_X", Levels(8f, 14f) }, { "KICK_Y", Levels(5f, 8f) }, { "HEAD_X", Levels(6f, 10f) }, { "HEAD_Y", Levels(4f, 7f) }
    });

    /// <summary>
    /// The CPU's skill and behaviour values by level.
    /// </summary>
    public static readonly SkillValues aiValues = Load("AIValuesData", new SkillValues
    {
        { "SPEED", Levels(3.5f, 7f) }, { "JUMP", Levels(8.5f, 12f) }, { "DASH", Levels(7f, 13f) }, { "POWERUP", Levels(22f, 10f) },
        { "KICK_X", Levels(7f, 14f) }, { "KICK_Y", Levels(5f, 8f) }, { "HEAD_X", Levels(5f, 10f) }, { "HEAD_Y", Levels(4f, 7f) },
        { "MINHEIGHTTOJUMP", Levels(2.5f, 1.5f) }, { "TIMEWAITING", Levels(0.9f, 0.3f) }, { "TIMEATTACKING", Levels(0.3f, 0.8f) }
    });

    /// <summary>
    /// Values for levels "1".."10" going evenly from the first to the last.
    /// </summary>
    private static Dictionary<string, float> Levels(float first, float last)
    {
        return Enumerable.Range(1, SkillLevels).ToDictionary(level => level.ToString(), level => first + (last - first) * (level - 1) / (SkillLevels - 1));
    }

    private static Dictionary<string, int> Step(string key1, int value1, string key2, int value2)
    {
        return new Dictionary<string, int> { { key1, value1 }, { key2, value2 } };
    }

    private static Dictionary<string, int> Pack(int units, int unitsFree, int price)
    {
        return new Dictionary<string, int> { { "units", units }, { "unitsFree", unitsFree }, { "price", price } };
    }

    /// <summary>
    /// The cached server table of that name over the built-in values, when there is one.
    /// </summary>
    private static SkillValues Load(string fileName, SkillValues values)
    {
        try
        {
            if (FileUtils.Exists(fileName, "json"))
                values.AddRange(JsonMapper.ToObject<Dictionary<string, Dictionary<string, float>>>(FileUtils.Load(fileName, "json", true)));
        }
        catch (Exception e)
        {
            DebugTools.Debugger.LogWarning("Constants: unable to read " + fileName + ". " + e.Message);
        }
        return values;
    }
}
