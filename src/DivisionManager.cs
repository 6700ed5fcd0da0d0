/*
 * Tracks the player's place in an ordered list of divisions loaded from a resources database,
 * decides ascents and descents after matches, and derives opponent skills, match points and
 * rewards from the current division's figures. Reading Divisions while the list is null runs Init,
 * which loads the list and then picks CurrentDivision from the saved slot data. After a match,
 * DivisionMatchEnded updates the division and score. CheckDivisionChange and
 * NavigateToProperDivisionWindow read the same ascend and descend flags from CurrentDivision, so
 * calling CheckDivisionChange first changes what the window choice sees. The score display is
 * animated by a tween that raises OnScoreDisplayUpdated on each step.
 */
using ElmeNex.Core.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using JsonFx.Json;
using Debug = DebugTools.Debugger;
using Random = UnityEngine.Random;
using UnityEngine;

public class DivisionManager : PersistentSingleton<DivisionManager>
{
    #region Private Members

    /// <summary>
    /// Serialized list; while it is null, the Divisions getter fills it through Init.
    /// </summary>
    [SerializeField] private List<DivisionModel> _Divisions;
    public List<DivisionData> DivisionsVariableData;
    /// <summary>
    /// Duration in seconds of the score counter tween.
    /// </summary>
    private float tweenTime = 1.5f;

    private Ease tweenEase = Ease.InOutQuad;
    #endregion

    #region Public Properties
    public List<DivisionModel> Divisions
    {
        get
        {
            if (_Divisions == null)
            {
                Init();
            }
            return _Divisions;
        }
        set { _Divisions = value; }
    }
    public DivisionModel CurrentDivision;
    /// <summary>
    /// Ascent is checked before descent, and null is returned when neither flag holds.
    /// </summary>
    public DivisionModel GoingToDivision
    {
        get
        {
            if (UserDidAscend)
            {
                return GetNextDivision(CurrentDivision, 1);
            }
            if (UserDidDescend)
            {
                return GetNextDivision(CurrentDivision, -1);
            }
            Debug.LogError("User did not ascend nor descent. Returning null.");
            return null;
        }
    }
    /// <summary>
    /// True when the user is in first position anywhere but the last list entry. With five
    /// divisions at index 4 this is false, and UserReachedTop applies instead.
    /// </summary>
    public bool UserDidAscend
    {
        get
        {
            return CurrentDivision.UserInFirstPosition && !(Divisions.FindIndex(d => d.ID == CurrentDivision.ID) == Divisions.Count - 1);
        }
    }
    /// <summary>
    /// Needs last position, a division below (index above 0) and CanDescend's category rule.
    /// </summary>
    public bool UserDidDescend
    {
        get
        {
            return CurrentDivision.UserInLastPosition && Divisions.FindIndex(d => d.ID == CurrentDivision.ID) != 0 && CanDescend(CurrentDivision);
        }
    }
    public bool UserReachedTop
    {
        get
        {
            // Same first-position test at the last list entry, but it excludes the case where
            // PreviousPosition was Length - 1.
            return CurrentDivision.UserInFirstPosition && Divisions.FindIndex(d => d.ID == CurrentDivision.ID) == Divisions.Count - 1 && CurrentDivision.PreviousPosition != CurrentDivision.Length - 1;
        }
    }

    /// <summary>
    /// With no lower division this returns false. Otherwise the config flag allows crossing
    /// categories; without it, only a same-category division below qualifies.
    /// </summary>
    public bool CanDescend(DivisionModel division)
    {
        if (GetNextDivision(division, -1) == null) return false;
        return Blackboard.Instance.config.serverDataSave.CanDescendCategories || GetNextDivision(division, -1).Category == division.Category;
    }

    public bool PositionDidChange
    {
        get
        {
            return CurrentDivision.PositionDidChange;
        }
    }

    public bool FirstTimeAscension
    {
        get
        {
            // CheckDivisionChange raises HighestDivisionReachedID only after moving, so read this
            // before calling it.
            return UserDidAscend && Blackboard.Instance.slot.HighestDivisionReachedID == CurrentDivision.ID;
        }
    }
    public bool GatchaReceived
    {
        get
        {
            return CurrentDivision.GatchaReceived;
        }
        set
        {
            CurrentDivision.GatchaReceived = value;
            // Each change is persisted at once through Save(-1).
            Blackboard.Instance.Save(-1);
        }
    }
    public bool LastMatchRewardReceived
    {
        get
        {
            return CurrentDivision.LastMatchRewardReceived;
        }
        set
        {
            CurrentDivision.LastMatchRewardReceived = value;
            Blackboard.Instance.Save(-1);
        }
    }
    public bool FirstTimePlayingDivisionsMode
    {
        get
        {
            // Divisions.First() throws if the list is empty.
            return CurrentDivision.ID == Divisions.First().ID && CurrentDivision.MatchesPlayed == 0;
        }
    }
    public int TotalMatchesPlayed
    {
        get
        {
            return Divisions.Sum(division => division.MatchesPlayed);
        }
    }
    public bool UserIsTryingToJoinATeam;
    private int _displayScore;
    public delegate void UpdateScoreDisplayDelegate(int gold);
    public event UpdateScoreDisplayDelegate OnScoreDisplayUpdated;
    private Tween _scoreTween;

    #endregion

    #region Public Methods
    public void DivisionMatchEnded(MatchStatistics matchStatistics)
    {
        // The division is updated before points are added. GetMatchPoints then reads streak values
        // that may already include this match.
        CurrentDivision.UpdateDivisionWithLastMatch(matchStatistics);
        Blackboard.Instance.slot.ScoreDivision += GetMatchPoints(matchStatistics);
        LeaderboardManager.Instance.postDivision(CurrentDivision.ID, Blackboard.Instance.slot.ScoreDivision);
        Blackboard.Instance.Save(1);
    }

    /// <summary>
    /// An unknown enum value counts as maxed, so the selection loop never picks it.
    /// </summary>
    private bool IsSkillMax(SkillSet skillSet, SkillsEnum skill)
    {
        switch (skill)
        {
            case SkillsEnum.Dash: return skillSet.Dash.CurrentLevel >= skillSet.Dash.MaxValue;
            case SkillsEnum.Jump: return skillSet.Jump.CurrentLevel >= skillSet.Jump.MaxValue;
            case SkillsEnum.Kick: return skillSet.Kick.CurrentLevel >= skillSet.Kick.MaxValue;
            case SkillsEnum.Speed: return skillSet.Speed.CurrentLevel >= skillSet.Speed.MaxValue;
            case SkillsEnum.PowerUp: return skillSet.PowerUp.CurrentLevel >= skillSet.PowerUp.MaxValue;
            default: return true;
        }
    }

    public SkillSet GetOpponentDifficulty()
    {
        SkillSet opponent = new SkillSet();

        System.Array skills = Enum.GetValues(typeof(SkillsEnum));
        List<SkillsEnum> used = new List<SkillsEnum>();
        SkillsEnum skillToUpgrade;
        var r = new System.Random();

        // Example: DifficultySteps 2, ID 3, Category value 1, 4 wins, 1 loss, random 2 gives
        // (3+1)*((1+1)*0.5)=4, plus 4-1+2, so 9. That makes 11 upgrades. Random.Range(0, 4) yields
        // 0 to 3. A negative total means no upgrades.
        var amountOfUpgrades =
            CurrentDivision.DifficultySteps +
            (int)((CurrentDivision.ID + 1f) * (((int) CurrentDivision.Category + 1) * 0.5f) + CurrentDivision.WonMatches -
             CurrentDivision.LostMatches + Random.Range(0, 4));

        for (int i = 0; i < amountOfUpgrades && opponent.CanUpgrade; i++)
        {
            // Rerolls a maxed skill. It also rerolls a skill already used this round while an
            // unused, non-maxed one remains, so upgrades spread across skills before any repeats.
            do
            {
                Debug.LogVerbose("Selecting the next skill to improve...");
                skillToUpgrade = (SkillsEnum) skills.GetValue(r.Next(skills.Length));
            } while (IsSkillMax(opponent, skillToUpgrade) || (used.Contains(skillToUpgrade) && skills.Cast<SkillsEnum>().Any(s => !used.Contains(s) && !IsSkillMax(opponent, s))));
            Debug.LogVerbose("Improving: " + skillToUpgrade);

            switch (skillToUpgrade)
            {
                case SkillsEnum.Dash: opponent.Dash.Upgrade(); break;
                case SkillsEnum.Jump: opponent.Jump.Upgrade(); break;
                case SkillsEnum.Kick: opponent.Kick.Upgrade(); break;
                case SkillsEnum.Speed: opponent.Speed.Upgrade(); break;
                case SkillsEnum.PowerUp: opponent.PowerUp.Upgrade(); break;
            }

            used.Add(skillToUpgrade);
            // The list is cleared when its entry count reaches the number of skills, starting a
            // new round.
            if (used.Count == skills.Length)
            {
                Debug.LogVerbose("First difficulty loop complete.");
                used.Clear();
            }
        }
        return opponent;
    }

    public void CheckDivisionChange()
    {
        // Both blocks are evaluated. After an ascent, the descend check runs against the new
        // CurrentDivision.
        if (UserDidAscend)
        {
            SetNewDivision(GetNextDivision(CurrentDivision, 1));
            // Using >= keeps the highest reached ID from ever going down.
            if (CurrentDivision.ID >= Blackboard.Instance.slot.HighestDivisionReachedID)
            {
                Blackboard.Instance.slot.HighestDivisionReachedID = CurrentDivision.ID;
            }
            Blackboard.Instance.Save(0);
        }
        if (UserDidDescend)
        {
            SetNewDivision(GetNextDivision(CurrentDivision, -1));
            Blackboard.Instance.Save(0);
        }
    }

    public void SyncWithFramework()
    {
        Blackboard.Instance.slot.CurrentDivisionData = new DivisionData(CurrentDivision);
    }
    /// <summary>
    /// The leaderboard post and the slot sync happen before positions are reset to the new
    /// division's starting position.
    /// </summary>
    private void SetNewDivision(DivisionModel nextDivision)
    {
        CurrentDivision = nextDivision;
        LeaderboardManager.Instance.postDivision(CurrentDivision.ID, Blackboard.Instance.slot.ScoreDivision);
        SyncWithFramework();
        CurrentDivision.CurrentPosition = CurrentDivision.StartingPosition;
        CurrentDivision.PreviousPosition = CurrentDivision.CurrentPosition;
    }
    public DivisionModel GetNextDivision(DivisionModel division, int interval)
    {
        // An ID not in the list gives index -1. With interval 1 that returns Divisions[0], since
        // -1 + 1 = 0.
        int index = Divisions.FindIndex(d => d.ID == division.ID);
        if ((index + interval) < 0 || (index + interval) >= Divisions.Count)
        {
            return null;
        }

        return Divisions[index + interval];
    }
    public void NavigateToProperDivisionWindow()
    {
        if (UserDidAscend)
        {
            var nextDivision = GetNextDivision(CurrentDivision, 1);
            // A same-category ascent uses the generic window. A category change opens only the
            // Silver or Gold window, and any other category navigates nowhere.
            if (CurrentDivision.Category == nextDivision.Category)
            {
                Singleton<WindowManager>.Instance.NavigateTo(WindowId.DivisionEnd_AscendDivision);
            }
            else
            {
                if (nextDivision.Category == DivisionModel.DivisionCategory.Silver)
                {
                    Singleton<WindowManager>.Instance.NavigateTo(WindowId.DivisionEnd_AscendSilver);
                }
                if (nextDivision.Category == DivisionModel.DivisionCategory.Gold)
                {
                    Singleton<WindowManager>.Instance.NavigateTo(WindowId.DivisionEnd_AscendGold);
                }
            }
        }
        if (UserDidDescend)
        {
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.DivisionEnd_Descend);
        }
        if (UserReachedTop)
        {
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.DivisionEnd_AscendLastDivision);
        }
    }
    #endregion

    #region Private Methods
    public void Init()
    {
        Debug.LogInfo("Initializing Divisions...");
        // The database must load before the current division can be looked up in it.
        LoadDatabase();
        LoadCurrentDivisionInformation();
    }
    private void LoadDatabase()
    {
        // The resource path is the type's full name.
        var database = Resources.Load(typeof(DivisionDatabase).ToString(), typeof(DivisionDatabase)) as
        DivisionDatabase;
        if (database == null)
        {
            Debug.LogError("Unable to find Division database.");
            return;
        }
        Divisions = database.DivisionsData;
    }

    private void LoadCurrentDivisionInformation()
    {
        // First throws if no division matches the saved ID.
        CurrentDivision = Divisions.First(division => division.ID == Blackboard.Instance.slot.CurrentDivisionData.ID);
        CurrentDivision.AddSavedData(Blackboard.Instance.slot.CurrentDivisionData);

        // A division with no matches played starts at its starting position, whatever was saved.
        if (CurrentDivision.MatchesPlayed == 0)
        {
            CurrentDivision.CurrentPosition = CurrentDivision.StartingPosition;
        }
    }
    #endregion
    public void UpdateScoreCounter()
    {
        // While a tween is running, new requests are ignored. The target score is read when the
        // tween starts, so later changes show only on the next call.
        if (_scoreTween != null && _scoreTween.IsPlaying()) return;

        _scoreTween = DOTween.To(() => _displayScore,
                                x => _displayScore = x,
                                Blackboard.Instance.slot.ScoreDivision,
                                tweenTime)
                                .SetEase(tweenEase)
                                .OnUpdate(ScoreTweenStep);
    }

    public enum SkillsEnum
    {
        Speed, Jump, PowerUp, Dash, Kick
    }

    private void ScoreTweenStep()
    {
        // The null check skips raising the event when nothing is subscribed.
        if (OnScoreDisplayUpdated != null) OnScoreDisplayUpdated.Invoke(_displayScore);
    }

    private int GetMatchPoints(MatchStatistics matchStatistics)
    {
        float points = 0;
        // A ScoreAverage of 0 counts as a defeat, and its goal term is then 0.
        points += matchStatistics.ScoreAverage > 0 ? CurrentDivision.PointsPerVictory : -CurrentDivision.PointsPerDefeat;
        points += matchStatistics.ScoreAverage > 0 ? matchStatistics.ScoreAverage * CurrentDivision.PositiveGoalAverageFactor : matchStatistics.ScoreAverage * -CurrentDivision.NegativeGoalAverageFactor;
        points += matchStatistics.NoGoalsAgainst ? CurrentDivision.NoGoalsAgainstBonus : 0;
        points += !matchStatistics.PowerUpUsed ? CurrentDivision.NoPowerUpBonus : 0;

        float finalPoints = 0;

        // Example: 10 victory points, average 2 with factor 3 gives 16. A no-goals bonus of 5
        // brings it to 21, and CategoryFactor 20 gives 21*1.2=25.2.
        finalPoints += points * (1 + (CurrentDivision.CategoryFactor / 100f));
        // With streak factor 50 and a streak of 3, 0.5*3=1.5, so 25.2 becomes 37.8, which the int
        // cast truncates to 37. Products of 1 or less leave points unchanged, so short streaks
        // never reduce them.
        finalPoints *= (CurrentDivision.WonMatchesStreakFactor / 100f) * CurrentDivision.WonMatchesStreak > 1 ?
                       (CurrentDivision.WonMatchesStreakFactor / 100f) * CurrentDivision.WonMatchesStreak : 1;

        return (int)finalPoints;
    }

    public int GetMatchReward()
    {
        // Multipliers apply before additions: base 100, multipliers 1.5 and 2, additions 10 and 5
        // give 315. The result is floored.
        float reward = CurrentDivision.matchBaseReward * CurrentDivision.divisionMultiplier * CurrentDivision.categoryMultiplier + CurrentDivision.divisionAddition + CurrentDivision.categoryAddition;
        return Mathf.FloorToInt(reward);
    }
}
