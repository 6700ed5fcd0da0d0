/*
 * Lists the players of the user team as PlayerAverage entries under a scroll content. Before
 * showing, it makes the team with the highest UserTeamAverage the user team, subscribes to team
 * changes and builds the list. Coming to the foreground rebuilds the list and going to the
 * background clears it. The team-change subscription is dropped before hiding.
 */
using ElmeNex.Core.Utils;
using System.Linq;
using UnityEngine;

public class PlayerResume : WindowLogic
{
  #region Private Fields
  [SerializeField]
  private GameObject PlayerAverage;
  [SerializeField]
  private GameObject PlayerAveragePlaceholder;
  [SerializeField]
  private Transform scrollContent;

  [SerializeField]
  private Camera scrollCamera;
  [SerializeField]
  private GUIPlayerInfo _playerInfo;
  #endregion

  #region Protected Methods

  protected override void WindowPreShow(Window window, bool forward)
  {
    // First throws when the database has no teams; on a tie the earliest team in database order
    // wins, as OrderByDescending is stable.
    Singleton<Blackboard>.Instance.UserTeam = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.Teams.OrderByDescending(t => t.UserTeamAverage).First();
    if (Singleton<Blackboard>.IsInstanceValid)
    {
      Singleton<Blackboard>.Instance.OnUserTeamChanged += LoadSelectedUserOpponentTeam;
    }
    LoadSelectedUserOpponentTeam();
    if (_playerInfo != null)
    {
      _playerInfo.RefreshInformation(true);
    }
  }

  protected override void WindowPreHide(Window window, bool forward)
  {
    if (Singleton<Blackboard>.IsInstanceValid)
    {
      Singleton<Blackboard>.Instance.OnUserTeamChanged -= LoadSelectedUserOpponentTeam;
    }
  }
  #endregion
  #region Private Methods

  protected override void WindowOnForeground(Window window)
  {
    LoadSelectedUserOpponentTeam();
    if (_playerInfo != null)
    {
      _playerInfo.RefreshInformation(true);
    }
  }

  protected override void WindowOnBackground(Window window)
  {
    ClearPlayers();
  }

  private void LoadSelectedUserOpponentTeam()
  {
    ClearPlayers();
    // Entries are sorted by UserSkills.Average, while each entry displays the extrapolated
    // average.
    foreach (PlayerModel player in Singleton<Blackboard>.Instance.UserTeam.Players.OrderByDescending(p => p.UserSkills.Average))
    {
      GameObject playerAverageObj = Instantiate(PlayerAverage);
      playerAverageObj.transform.parent = scrollContent;
      // Reset after reparenting, since setting parent keeps the world transform and would
      // otherwise alter the local scale.
      playerAverageObj.transform.localScale = Vector3.one;
      playerAverageObj.GetComponent<PlayerAverage>().Initialize(player);
    }

    // For one team ID two placeholder entries follow; with a last dynamic part ID of 50 the male
    // gets 49 and the female 48.
    if (Singleton<Blackboard>.Instance.UserTeam.ID.Equals("BRIBERIX"))
    {
      int lastPlayerID = Singleton<Blackboard>.Instance.slot.PlayerModelDynamicPartsList.Last().ID;

      GameObject playerMaleObj = Instantiate(PlayerAveragePlaceholder);
      playerMaleObj.transform.parent = scrollContent;
      playerMaleObj.transform.localScale = Vector3.one;
      playerMaleObj.GetComponent<PlayerAverage>().Initialize(Singleton<Blackboard>.Instance.CreatePlaceholder(GenderType.Male, lastPlayerID - 1));

      GameObject playerFemaleObj = Instantiate(PlayerAveragePlaceholder);
      playerFemaleObj.transform.parent = scrollContent;
      playerFemaleObj.transform.localScale = Vector3.one;
      playerFemaleObj.GetComponent<PlayerAverage>().Initialize(Singleton<Blackboard>.Instance.CreatePlaceholder(GenderType.Female, lastPlayerID - 2));
    }
  }

  private void ClearPlayers()
  {
    var count = scrollContent.childCount;
    // Count is read once; Destroy takes effect at the end of the frame, so children keep their
    // indices during the loop.
    for (int i = 0; i < count; i++)
    {
      Destroy(scrollContent.GetChild(i).gameObject);
    }
  }
  #endregion
}
