/*
 * Holds one division's serialized settings and the player's progress along a ladder of positions 0
 * to Length - 1. Each match result moves CurrentPosition up or down by one, clamped to that range,
 * and the derived properties read the position to tell whether the division ended at the top or
 * the bottom. Opponent selection draws a random team, stores it on the Blackboard singleton, then
 * draws players from that team until one passes an availability check and stores that player too.
 * AddSavedData restores the progress fields from a DivisionData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using ElmeNex.Core.Utils;
using HeadSoccerStats;

[System.Serializable]
public class DivisionModel
{
	public enum DivisionCategory
	{
		Bronze,         
		Silver,
		Gold
	};

	public enum Handycap
	{
		WithoutPowerUp,
		WithoutDash,
		WithoutGoalsAgainst
	}


	[Header("Division info")]
	public int ID;
	public DivisionCategory Category;
	public int Number;  
	public float enemyQualityMean;
	public float enemyQualityDeviation;
	public List<string> LastOpponentsIds;
	public int Length;
	public int StartingPosition;
	public int CurrentPosition;
	public int PreviousPosition;
	public List<AssetID> Stadiums;
	public AssetID Emblem;
	public RewardModel Reward;
    public bool GatchaReceived;
    public bool LastMatchRewardReceived;

    public bool UserInFirstPosition
	{
		get
		{
			// The top of the ladder is index Length - 1, so with Length 5 position 4 counts as
			// first.
			return CurrentPosition >= Length - 1;
		}
	}

	public bool UserInLastPosition
	{
		get
		{ 
			// The && chain short-circuits, so DivisionManager is only asked once the position is 0
			// and ID is above 0.
			return CurrentPosition <= 0 && ID > 0 && CanDescend ;
		}
	}

	public bool DivisionDidEnd
	{
		get 
		{
			// Unlike UserInLastPosition, reaching position 0 ends the division even when
			// descending is not allowed.
			return CurrentPosition <= 0 || CurrentPosition >= Length - 1;
		}
	}

	public bool PositionDidChange
	{
		get
		{
			return CurrentPosition != PreviousPosition;
		}
	}

	public bool CanDescend
	{
		get
		{
			// Delegates to the DivisionManager singleton, so reading this or UserInLastPosition
			// needs that manager.
			return Singleton<DivisionManager>.Instance.CanDescend( this );
		}
	}

    [Space( 10f )]
    [Header( "Score info" )]
    public int PointsPerVictory;
	public int PointsPerDefeat;
	public int NoGoalsAgainstBonus;
	public int NoPowerUpBonus;
	public int PositiveGoalAverageFactor;
	public int NegativeGoalAverageFactor;
	public float WonMatchesStreakFactor;
	public int AscendPoints;
	public float AscendFactor;
	public float CategoryFactor;

    [Header( "Match reward" )]
    [Space( 10f )]
    public int matchBaseReward;
	public float divisionMultiplier;
	public int divisionAddition;
	public float categoryMultiplier;
	public int categoryAddition;

    [Space( 10f )]
    [Header( "Gatcha reward" )]
	public int gatchaReward;

    [Space( 10f )]
    [Header( "Difficulty info" )]
    public int DifficultySteps;
	public int DifficultyStepLength;
	public Handycap DifficultyHandycap;
    [Space( 10f )]
    [Header( "Analytics info" )]
    public int MatchesPlayed;
	public int WonMatches;
	public int LostMatches;
	public int WonMatchesStreak;
  
	public void GetNextTeamAndPlayerOpponent(SkillSet skillSet = null)
	{
        // Only teams whose Division field equals 1 are candidates.
        List<TeamModel> listSuitableTeams = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.Teams.Where(t => t.Division == 1).ToList();

        // Removing the most recent opponent stops the same team from being drawn twice in a row,
        // as long as another candidate remains.
        if ( LastOpponentsIds.Count != 0 )
        {
		    TeamModel lastOpponentTeamModel = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.GetTeamByID( LastOpponentsIds.Last() );
            if ( listSuitableTeams.Contains(lastOpponentTeamModel) )
            listSuitableTeams.Remove(lastOpponentTeamModel);
        }

        // Integer Random.Range excludes its upper bound, so the index falls in 0 to Count - 1.
        TeamModel teamModel =  listSuitableTeams[Random.Range(0, listSuitableTeams.Count)];

        if ( teamModel == null )
        {
            Debug.LogWarning("Random by deviation didn't find a suitable candidate. Piking one team randomly");
            // This second draw uses the full list and does not exclude the last opponent.
            listSuitableTeams = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.Teams.Where(t => t.Division == 1).ToList();
            teamModel = listSuitableTeams[Random.Range(0, listSuitableTeams.Count)];
        }

		// The team must be on the Blackboard before ChangeOpponentParts, because
		// getAvailableOponnnet reads OpponentTeam from there.
		Singleton<Blackboard>.Instance.OpponentTeam = teamModel;
		ChangeOpponentParts( skillSet );

    }


	public void ChangeOpponentParts(SkillSet skillSet = null)
	{
        PlayerModel player = getAvailableOponnnet();
        // A supplied SkillSet replaces the CPU skills of the generated player.
        if ( skillSet != null )
        player.CPUSkills = skillSet;

        Singleton<Blackboard>.Instance.OpponentPlayer = player;
	}

	private PlayerModel getAvailableOponnnet()
	{
		var playerModel =  Singleton<Blackboard>.Instance.OpponentTeam.GenerateRadomPlayer( Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase, true );

		// There is no attempt limit, so this loop ends only when GenerateRadomPlayer returns a
		// player that passes isAvailablePlayerModel.
		while ( !isAvailablePlayerModel(playerModel,Singleton<Blackboard>.Instance.OpponentTeam ) )
		{
			playerModel =  Singleton<Blackboard>.Instance.OpponentTeam.GenerateRadomPlayer( Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase, true );
		}

		return playerModel;
	}

	private bool isAvailablePlayerModel( PlayerModel playerModel, TeamModel team )
	{
		bool available = false;

		if ( playerModel != null )
		{
			// A null player is rejected, and a goalkeeper is accepted only when the team has at
			// least one KitG entry.
			if ( !playerModel.GoalKeeper || ( playerModel.GoalKeeper && team.KitG.Count > 0 ) )
				available = true;
		}

		return available;
	}

    public void AddSavedData( DivisionData savedData )
    {
        CurrentPosition = savedData.CurrentPosition;
        PreviousPosition = savedData.PreviousPosition;
        LastOpponentsIds = savedData.LastOpponentsId.ToList;

        WonMatchesStreak = savedData.WonMatchesStreak;

		MatchesPlayed = savedData.MatchesPlayed;
		WonMatches = savedData.WonMatches;
		WonMatchesStreak = savedData.WonMatchesStreak;
		GatchaReceived = savedData.GatchaReceived;
        LastMatchRewardReceived = savedData.LastMatchRewardReceived;

    }

	public void UpdateDivisionWithLastMatch( MatchStatistics matchStatistics )
	{

		MatchesPlayed++;
		// Saving the old position first lets PositionDidChange compare against it.
		PreviousPosition = CurrentPosition;
		// Only a ScoreAverage above 0 counts as a win, and a value of exactly 0 takes the loss
		// branch.
		if ( matchStatistics.ScoreAverage > 0 )
		{
			WonMatches++;
			WonMatchesStreak++;
			CurrentPosition++;
		}
		else
		{
			LostMatches++;
			WonMatchesStreak = 0;
			CurrentPosition--;
		}

		// With Length 5, a win at position 4 gives 5, which is clamped back to 4, so
		// PositionDidChange reports false.
		CurrentPosition = Mathf.Clamp( CurrentPosition, 0, Length - 1 );

        // The id added here is the one the next GetNextTeamAndPlayerOpponent removes from its
        // candidates.
        LastOpponentsIds.Add(matchStatistics.OpponentTeamModelTeamID);
	}


	public override string ToString()
	{
		string description = "Category: " + Category + ". Division: " + Number;
		return description;
	}
}
