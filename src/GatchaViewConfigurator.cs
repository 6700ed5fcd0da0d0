/*
 * Configures a window's view: when StaticConfigure runs, the division emblem shows
 * DivisionManager's GoingToDivision. ActivateOrDisableLeaderboardButton shows the leaderboard
 * button only while the local social user is authenticated.
 */
using UnityEngine;
using UnityEngine.UI;
using ElmeNex.Core.Utils;
public class GatchaViewConfigurator : WindowViewConfigurator
{
	[SerializeField]
	private DivisionEmblem divisionEmblem;
	[SerializeField]
	private GameObject leaderboardButton;

	protected internal override void StaticConfigure()
	{
		this.SetDivisionEmblem();
	}

	private void SetDivisionEmblem()
	{
		this.divisionEmblem.SetView(Singleton<DivisionManager>.Instance.GoingToDivision);
	}

	private void ActivateOrDisableLeaderboardButton()
	{
		this.leaderboardButton.SetActive(Social.localUser.authenticated);
	}
}
