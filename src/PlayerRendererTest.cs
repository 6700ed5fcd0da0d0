/*
 * Test harness that gathers every player from every team in a database loaded from Resources. It
 * then renders each player on playerRenderer synchronously, one player per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ElmeNex.Core.Utils;
using Random = UnityEngine.Random;

public class PlayerRendererTest : MonoBehaviour
{
	private HeadSoccerDatabase database;
	private int currentPlayer = 0;
	private List<PlayerModel> players = new List<PlayerModel>();

	public PlayerRenderer playerRenderer;

	// Use this for initialization
	private void Start()
	{
		// Uses the type's name string as the Resources path; the as-cast gives null if the asset
		// is missing or has another type.
		database = Resources.Load(typeof(HeadSoccerDatabase).ToString(), typeof(HeadSoccerDatabase)) as HeadSoccerDatabase;

		foreach (TeamModel team in database.Teams)
		{
			foreach (PlayerModel player in team.Players)
			{
				players.Add(player);
			}
		}

		StartCoroutine(LoadPlayers());
	}

	private IEnumerator GenerateRandom(List<AssetData> playerparts)
	{
		while (true)
		{
			playerRenderer.Render(new PlayerModel(HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase, "ATH", false).GetPartsToRender(1, HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase), false);
			yield return new WaitForSeconds(0.1f);
		}
	}

	private IEnumerator LoadPlayers()
	{
		foreach (PlayerModel player in players)
		{
			playerRenderer.Render(player.GetPartsToRender(1, HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase), false);
			// Waits one frame between players, so each appears for at least one frame.
			yield return 0;
		}
	}
}
