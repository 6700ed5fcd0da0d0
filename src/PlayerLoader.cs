/*
 * Drives one side of a pre-match player picker. With isCpu unset it edits the user's footballer
 * and kit, and with isCpu set it edits the opponent's; both read and write the shared Blackboard
 * singleton and its save slot. Selection state lives in Blackboard fields: LeftPlayerIndex and
 * userPlayerSelectedID for the user, RightPlayerIndex and cpuPlayerSelectedID for the opponent.
 * The arrow handlers, Refresh and DetectPlayers agree with each other through those fields. Kit
 * choices go through PlayerClothes or CPUClothes into the per-team maps UserEquipation and
 * CpuEquipation, keyed by team ID, while LocksManager and BuyButtonLoader show or hide the buy
 * button for kits 1 and 2.
 */
using System.Linq;
using DG.Tweening;
using System;
using System.Collections.Generic;
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class PlayerLoader : MonoBehaviour {

	/// <summary>
	/// Player currently shown. Its TeamId is passed back to LoadSelectedPlayer by the arrow
	/// handlers, and its GoalKeeper flag answers SelectedPlayerIsGoalkeeper.
	/// </summary>
	PlayerObject selectedPlayer;
	public Text footballerName;
	public Button buttonBuy;
	public Animator playerAnimator;
	public Animator lockAnimator;
	public Animator buttonBuyAnimator;
	public Text buyButtonLabel;
	public Image powerUpTexture;
	public GameObject AverageDisplayer;
	public List<GameObject> playerSelection;
	public List<GameObject> EquipmentButtons;
	public List<Animator> EquipmentButtonsAnimators;
	/// <summary>
	/// Chooses the side this widget serves: true reads and writes the opponent's Blackboard fields,
	/// false the user's.
	/// </summary>
	public bool isCpu;
	/// <summary>
	/// Set by SetIsUnlocked after each kit write: false for kit 0, otherwise true while the
	/// matching slot unlock flag is still false.
	/// </summary>
	public bool isEquipmentLocked;

	public AudioClip buttonSound;

	/// <summary>
	/// Roster cycled by the arrow handlers. LeftPlayerIndex and RightPlayerIndex index into these
	/// lists, so they must stay below Count.
	/// </summary>
	List<PlayerObject> userTeam;
	List<PlayerObject> opponentTeam;

	/// <summary>
	/// Seeds missing per-team kit entries so that Refresh and SurvivalInit, which read by indexer,
	/// find a key. Each team falls back to its Equipation value, or to 0 when Equipation has none.
	/// An entry already present is left unchanged.
	/// </summary>
	public void UpdateKitsKeys() {
		if (!Singleton<Blackboard>.Instance.slot.UserEquipation.ContainsKey(Singleton<Blackboard>.Instance.UserTeam.ID)) {
			Singleton<Blackboard>.Instance.slot.UserEquipation[Singleton<Blackboard>.Instance.UserTeam.ID] = Singleton<Blackboard>.Instance.slot.Equipation.GetValueOrDefault(Singleton<Blackboard>.Instance.UserTeam.ID, 0);
		}
		if (!Singleton<Blackboard>.Instance.slot.CpuEquipation.ContainsKey(Singleton<Blackboard>.Instance.OpponentTeam.ID)) {
			Singleton<Blackboard>.Instance.slot.CpuEquipation[Singleton<Blackboard>.Instance.OpponentTeam.ID] = Singleton<Blackboard>.Instance.slot.Equipation.GetValueOrDefault(Singleton<Blackboard>.Instance.OpponentTeam.ID, 0);
		}
	}

	void Awake() {
	}

	void Start() {
		ConfigureWidgetPerGameMode();
	}

	/// <summary>
	/// The CPU side shows its selection objects only in Friendly mode; the user side shows them in
	/// every mode except TeamChallenge.
	/// </summary>
	void ConfigureWidgetPerGameMode() {
		if (isCpu) {
			foreach (GameObject go in playerSelection) {
				go.SetActive(Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Friendly);
			}
		} else {
			foreach (GameObject go in playerSelection) {
				go.SetActive(Singleton<Blackboard>.Instance.gameMode != Blackboard.GameMode.TeamChallenge);
			}
		}
	}

	/// <summary>
	/// On the Main window the default player loads whichever side this is. Elsewhere nothing loads
	/// in TeamChallenge; otherwise the user side loads its player and the CPU side its opponent.
	/// </summary>
	void OnEnable() {
		if (Singleton<WindowManager>.Instance.CurrentWindow.WindowId == WindowId.Main) {
			LoadDefaultPlayer();
		} else if (Singleton<Blackboard>.Instance.gameMode != Blackboard.GameMode.TeamChallenge) {
			if (!isCpu) {
				LoadDefaultPlayer();
			} else {
				LoadDefaultOpponent();
			}
		}
	}

	void OnDestroy() {
		// Cancels pending Invoke calls scheduled under this name; the string must match the method
		// name used when scheduling.
		CancelInvoke("BuyButtonDisablerDelayer");
	}

	/// <summary>
	/// Shows the stroked power-up icon from Resources/PowerUps_Menu. The CPU side takes the name
	/// from EmblemFather.teamPowerups at indexOpponent and records it in cpuPowerUpPrivateName. The
	/// user side resolves SelectedPowerup through Constants.powerUpsDictionary and checks the
	/// inventory count.
	/// </summary>
	public void LoadPowerUp() {
		if (powerUpTexture != null) {
			string privateName = string.Empty;
			string path = string.Empty;
			if (isCpu) {
				privateName = EmblemFather.teamPowerups[Singleton<Blackboard>.Instance.indexOpponent];
				Singleton<Blackboard>.Instance.cpuPowerUpPrivateName = EmblemFather.teamPowerups[Singleton<Blackboard>.Instance.indexOpponent];
				path = "PowerUps_Menu/" + privateName + "_Stroked";
				powerUpTexture.sprite = (Sprite)Resources.Load(path, typeof(Sprite));
			} else {
				// ToString("D2") pads to two digits, so selection 3 matches the entry whose id is
				// "03". First throws when no entry matches.
				privateName = Constants.powerUpsDictionary.First(x => x["id"].Equals(Singleton<Blackboard>.Instance.slot.SelectedPowerup.ToString("D2")))["privateName"];
				// These three tags identify this power-up's entry in GlobalInventory.
				List<Tag> tags = new List<Tag>();
				tags.Add(new Tag("Type", "Inventory"));
				tags.Add(new Tag("Category", "Power Up"));
				tags.Add(new Tag("Element", privateName));
				InventoryItemDynamic powerUp = Singleton<Blackboard>.Instance.slot.GlobalInventory.GetItem(tags);
				path = "PowerUps_Menu/" + privateName + "_Stroked";
				powerUpTexture.sprite = (Sprite)Resources.Load(path, typeof(Sprite));
				// An owned count of zero dims the icon to half alpha while keeping it visible.
				if (powerUp.Quantity() == 0) {
					powerUpTexture.color = new Color(1f, 1f, 1f, 0.5f);
				}
			}
		}
	}

	public void ShowOpponentPlayer() {
		LoadDefaultOpponent();
	}

	public void LoadDefaultPlayer() {
	}

	void ReportTeamChangesUpdate() {
		// The popup receives the localized team-updates message and the OK label as its
		// parameters.
		WindowViewConfiguration news_popup = new WindowViewConfiguration(WindowContext.None, new List<object>() { Localization.Get("TEAM_UPDATES_MADE"), Localization.Get("OK") });
		Singleton<WindowManager>.Instance.NavigateTo(WindowId.InfoPopup, news_popup);
	}

	/// <summary>
	/// Redraws this side from Blackboard state. The user side reloads its selected player and
	/// reapplies its stored kit. The CPU side in TeamChallenge picks a random opponent through
	/// SurvivalInit, and otherwise reloads the stored opponent and kit. The indexer reads need an
	/// entry for the team ID, which UpdateKitsKeys provides.
	/// </summary>
	public void Refresh() {
		if (!isCpu) {
			LoadSelectedPlayer(Singleton<Blackboard>.Instance.UserTeam.ID, Singleton<Blackboard>.Instance.userPlayerSelectedID, isCpu);
			PlayerClothes(Singleton<Blackboard>.Instance.slot.UserEquipation[Singleton<Blackboard>.Instance.UserTeam.ID]);
		} else if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge) {
			SurvivalInit();
		} else {
			LoadSelectedPlayer(Singleton<Blackboard>.Instance.OpponentTeam.ID, Singleton<Blackboard>.Instance.cpuPlayerSelectedID, isCpu);
			CPUClothes(Singleton<Blackboard>.Instance.slot.CpuEquipation[Singleton<Blackboard>.Instance.OpponentTeam.ID]);
		}
	}

	/// <summary>
	/// Picks the opponent's player at random. It gathers the indices of players flagged Custom,
	/// falls back to every index when none are flagged, and draws one. The chosen Number becomes
	/// cpuPlayerSelectedID, EnemyClothes takes the opponent's stored kit or 0, and then the player
	/// and kit load.
	/// </summary>
	void SurvivalInit() {
		List<PlayerObject> notCustomizedPlayers = new List<PlayerObject>();
		List<int> notCustomizedIndex = new List<int>();
		for (int index = 0; index < notCustomizedPlayers.Count; index++) {
			if (notCustomizedPlayers[index].Custom) {
				notCustomizedIndex.Add(index);
			}
		}
		if (notCustomizedIndex.Count == 0) {
			for (int index = 0; index < notCustomizedPlayers.Count; index++) {
				notCustomizedIndex.Add(index);
			}
		}
		// The int overload of Random.Range excludes its upper bound: with three candidates,
		// Range(0, 3) yields 0, 1 or 2.
		int rdn = UnityEngine.Random.Range(0, notCustomizedIndex.Count);
		Singleton<Blackboard>.Instance.cpuPlayerSelectedID = notCustomizedPlayers[notCustomizedIndex[rdn]].Number;
		Singleton<Blackboard>.Instance.slot.EnemyClothes = Singleton<Blackboard>.Instance.slot.CpuEquipation.GetValueOrDefault(Singleton<Blackboard>.Instance.OpponentTeam.ID, 0);
		LoadSelectedPlayer(Singleton<Blackboard>.Instance.OpponentTeam.ID, Singleton<Blackboard>.Instance.cpuPlayerSelectedID, true);
		CPUClothes(Singleton<Blackboard>.Instance.slot.CpuEquipation[Singleton<Blackboard>.Instance.OpponentTeam.ID]);
	}

	/// <summary>
	/// Syncs EnemyClothes to the opponent team's stored kit, or 0 if none is stored. It then shows
	/// the stored CPU player and advances to the next opponent when LoadSelectedPlayer refuses it.
	/// </summary>
	public void LoadDefaultOpponent() {
		Singleton<Blackboard>.Instance.slot.EnemyClothes = Singleton<Blackboard>.Instance.slot.CpuEquipation.GetValueOrDefault(Singleton<Blackboard>.Instance.OpponentTeam.ID, 0);
		if (!LoadSelectedPlayer(Singleton<Blackboard>.Instance.OpponentTeam.ID, Singleton<Blackboard>.Instance.cpuPlayerSelectedID, true)) {
			CPUsNextPlayer();
		}
	}

	/// <summary>
	/// Takes the Number at LeftPlayerIndex as the user's selection and tries to load it. When the
	/// player is accepted, an active league or tournament also records the number. The return value
	/// tells the arrow handlers whether to keep stepping.
	/// </summary>
	bool SaveCurrentPlayer() {
		Singleton<Blackboard>.Instance.userPlayerSelectedID = userTeam[Singleton<Blackboard>.Instance.LeftPlayerIndex].Number;
		bool isAllowed = LoadSelectedPlayer(Singleton<Blackboard>.Instance.UserTeam.ID, Singleton<Blackboard>.Instance.userPlayerSelectedID, false);
		if (isAllowed) {
			if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.League && Singleton<Blackboard>.Instance.slot.CurrentLeague.Active) {
				Singleton<Blackboard>.Instance.slot.CurrentLeague.PlayerNumber = Singleton<Blackboard>.Instance.userPlayerSelectedID;
			} else if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tournament && Singleton<Blackboard>.Instance.slot.CurrentTournament.Active) {
				Singleton<Blackboard>.Instance.slot.CurrentTournament.PlayerNumber = Singleton<Blackboard>.Instance.userPlayerSelectedID;
			}
		}
		return isAllowed;
	}

	/// <summary>
	/// Returns true for every input, so every caller treats each player as accepted and never takes
	/// its retry branch.
	/// </summary>
	public bool LoadSelectedPlayer(string playersTeam, int number, bool isCpu) {
		return true;
	}

	void LoadEditorPlayer() {
	}

	/// <summary>
	/// Writes the kit index to this side's Blackboard field: OpponentKit for the CPU, UserKit for
	/// the user.
	/// </summary>
	void LoadClothesToPlayer(int option) {
		if (isCpu) {
			Singleton<Blackboard>.Instance.OpponentKit = option;
		} else {
			Singleton<Blackboard>.Instance.UserKit = option;
		}
	}

	/// <summary>
	/// Loads the sprite at assetPath from Resources and assigns it to the first child
	/// SpriteRenderer whose tag matches, inactive children included. Later matches are left
	/// untouched.
	/// </summary>
	void LoadAssetToPlayer(string tag, string assetPath) {
		SpriteRenderer[] renderList = this.gameObject.GetComponentsInChildren<SpriteRenderer>(true);
		foreach (SpriteRenderer item in renderList) {
			if (item.transform.tag == tag) {
				Sprite sprite = (Sprite)Resources.Load(assetPath, typeof(Sprite));
				item.sprite = null;
				Resources.UnloadAsset(item.sprite);
				item.sprite = sprite;
				break;
			}
		}
	}

	/// <summary>
	/// Clears the sprite on every child SpriteRenderer with this tag, inactive ones included,
	/// whereas LoadAssetToPlayer stops at the first match.
	/// </summary>
	void LoadNothingToPlayer(string tag) {
		SpriteRenderer[] renderList = this.gameObject.GetComponentsInChildren<SpriteRenderer>(true);
		foreach (SpriteRenderer item in renderList) {
			if (item.transform.tag == tag) {
				item.sprite = null;
				Resources.UnloadAsset(item.sprite);
			}
		}
	}

	/// <summary>
	/// Steps the user's selection back one roster slot, wrapping from 0 to the last index: with 5
	/// players, index 0 becomes 4. When SaveCurrentPlayer rejects a player, the method recurses to
	/// step again, ending only once a player is accepted.
	/// </summary>
	public void UsersPreviousPlayer() {
		if (userTeam == null) {
			LoadDefaultPlayer();
		}
		Singleton<Blackboard>.Instance.LeftPlayerIndex--;
		if (Singleton<Blackboard>.Instance.LeftPlayerIndex < 0) {
			Singleton<Blackboard>.Instance.LeftPlayerIndex = userTeam.Count - 1;
		}
		if (!SaveCurrentPlayer()) {
			UsersPreviousPlayer();
		} else {
			Singleton<Blackboard>.Instance.userPlayerSelectedID = userTeam[Singleton<Blackboard>.Instance.LeftPlayerIndex].Number;
			Debugger.LogVerbose("Detected left player " + Singleton<Blackboard>.Instance.userPlayerSelectedID + " with index: " + Singleton<Blackboard>.Instance.LeftPlayerIndex);
			LoadSelectedPlayer(selectedPlayer.TeamId, userTeam[Singleton<Blackboard>.Instance.LeftPlayerIndex].Number, false);
		}
	}

	/// <summary>
	/// Steps forward, wrapping Count back to 0: with 5 players, index 4 becomes 5 and then 0. A
	/// rejected player triggers another step.
	/// </summary>
	public void UsersNextPlayer() {
		if (userTeam == null) {
			LoadDefaultPlayer();
		}
		Singleton<Blackboard>.Instance.LeftPlayerIndex++;
		if (Singleton<Blackboard>.Instance.LeftPlayerIndex == userTeam.Count) {
			Singleton<Blackboard>.Instance.LeftPlayerIndex = 0;
		}
		if (!SaveCurrentPlayer()) {
			UsersNextPlayer();
		} else {
			Singleton<Blackboard>.Instance.userPlayerSelectedID = userTeam[Singleton<Blackboard>.Instance.LeftPlayerIndex].Number;
			Debugger.LogVerbose("Detected left player " + Singleton<Blackboard>.Instance.userPlayerSelectedID + " with index: " + Singleton<Blackboard>.Instance.LeftPlayerIndex);
			LoadSelectedPlayer(selectedPlayer.TeamId, userTeam[Singleton<Blackboard>.Instance.LeftPlayerIndex].Number, false);
		}
	}

	public void DetectTeams() {
	}

	/// <summary>
	/// Re-derives this side's roster index from the stored player number. When no player has that
	/// Number, FirstOrDefault gives null, IndexOf returns -1 and the index falls back to 0. The
	/// stored number is then rewritten from the index, so a stale number snaps to the first player.
	/// </summary>
	public void DetectPlayers() {
		if (isCpu) {
			PlayerObject nonCustom = opponentTeam.Where(player => player.Number == Singleton<Blackboard>.Instance.cpuPlayerSelectedID).FirstOrDefault();
			Singleton<Blackboard>.Instance.RightPlayerIndex = opponentTeam.IndexOf(nonCustom) != -1 ? opponentTeam.IndexOf(nonCustom) : 0;
			Singleton<Blackboard>.Instance.cpuPlayerSelectedID = opponentTeam[Singleton<Blackboard>.Instance.RightPlayerIndex].Number;
		} else {
			PlayerObject custom = userTeam.Where(player => player.Number == Singleton<Blackboard>.Instance.userPlayerSelectedID).FirstOrDefault();
			Singleton<Blackboard>.Instance.LeftPlayerIndex = userTeam.IndexOf(custom) != -1 ? userTeam.IndexOf(custom) : 0;
			Singleton<Blackboard>.Instance.userPlayerSelectedID = userTeam[Singleton<Blackboard>.Instance.LeftPlayerIndex].Number;
		}
	}

	/// <summary>
	/// Stores a kit choice only when it matches the kit the side already shows. The user side
	/// requires slot.Clothes to equal teamIndex outside TeamChallenge, and the CPU side requires
	/// EnemyClothes to equal it. A user pick in TeamChallenge goes straight to EditorPlayerEQ. A
	/// call that matches no branch changes nothing.
	/// </summary>
	public void SelectEquipment(int teamIndex) {
		if (!isCpu && Singleton<Blackboard>.Instance.slot.Clothes == teamIndex && Singleton<Blackboard>.Instance.gameMode != Blackboard.GameMode.TeamChallenge) {
			if (Singleton<Blackboard>.Instance.slot.UserEquipation.ContainsKey(Singleton<Blackboard>.Instance.UserTeam.ID)) {
				Singleton<Blackboard>.Instance.slot.UserEquipation[Singleton<Blackboard>.Instance.UserTeam.ID] = teamIndex;
			} else {
				Singleton<Blackboard>.Instance.slot.UserEquipation.Add(Singleton<Blackboard>.Instance.UserTeam.ID, teamIndex);
			}
		} else if (!isCpu && Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge) {
			Singleton<Blackboard>.Instance.slot.EditorPlayerEQ = teamIndex;
		} else if (isCpu && Singleton<Blackboard>.Instance.slot.EnemyClothes == teamIndex) {
			if (Singleton<Blackboard>.Instance.slot.CpuEquipation.ContainsKey(Singleton<Blackboard>.Instance.OpponentTeam.ID)) {
				Singleton<Blackboard>.Instance.slot.CpuEquipation[Singleton<Blackboard>.Instance.OpponentTeam.ID] = teamIndex;
			} else {
				Singleton<Blackboard>.Instance.slot.CpuEquipation.Add(Singleton<Blackboard>.Instance.OpponentTeam.ID, teamIndex);
			}
		}
	}

	/// <summary>
	/// Mirrors UsersPreviousPlayer for the opponent using RightPlayerIndex, wrapping below 0 to
	/// Count - 1. Each candidate is checked directly against OpponentTeam.ID rather than through
	/// SaveCurrentPlayer, so league and tournament state are never written.
	/// </summary>
	public void CPUsPreviousPlayer() {
		Singleton<Blackboard>.Instance.RightPlayerIndex--;
		if (Singleton<Blackboard>.Instance.RightPlayerIndex < 0) {
			Singleton<Blackboard>.Instance.RightPlayerIndex = opponentTeam.Count - 1;
		}
		Singleton<Blackboard>.Instance.cpuPlayerSelectedID = opponentTeam[Singleton<Blackboard>.Instance.RightPlayerIndex].Number;
		if (!LoadSelectedPlayer(Singleton<Blackboard>.Instance.OpponentTeam.ID, Singleton<Blackboard>.Instance.cpuPlayerSelectedID, true)) {
			CPUsPreviousPlayer();
		} else {
			Singleton<Blackboard>.Instance.cpuPlayerSelectedID = opponentTeam[Singleton<Blackboard>.Instance.RightPlayerIndex].Number;
			LoadSelectedPlayer(selectedPlayer.TeamId, opponentTeam[Singleton<Blackboard>.Instance.RightPlayerIndex].Number, true);
		}
	}

	/// <summary>
	/// Forward counterpart: RightPlayerIndex reaching Count wraps to 0, and a rejected candidate
	/// recurses to the next one.
	/// </summary>
	public void CPUsNextPlayer() {
		Singleton<Blackboard>.Instance.RightPlayerIndex++;
		if (Singleton<Blackboard>.Instance.RightPlayerIndex == opponentTeam.Count) {
			Singleton<Blackboard>.Instance.RightPlayerIndex = 0;
		}
		Singleton<Blackboard>.Instance.cpuPlayerSelectedID = opponentTeam[Singleton<Blackboard>.Instance.RightPlayerIndex].Number;
		if (!LoadSelectedPlayer(Singleton<Blackboard>.Instance.OpponentTeam.ID, Singleton<Blackboard>.Instance.cpuPlayerSelectedID, true)) {
			CPUsNextPlayer();
		} else {
			Singleton<Blackboard>.Instance.cpuPlayerSelectedID = opponentTeam[Singleton<Blackboard>.Instance.RightPlayerIndex].Number;
			LoadSelectedPlayer(selectedPlayer.TeamId, opponentTeam[Singleton<Blackboard>.Instance.RightPlayerIndex].Number, true);
		}
	}

	/// <summary>
	/// A user pick in TeamChallenge writes EditorPlayerEQ; otherwise the user team's UserEquipation
	/// entry is overwritten or added. The lock flag is then refreshed for the chosen kit.
	/// </summary>
	void SetUserClothes(int index) {
		if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge && !isCpu) {
			Singleton<Blackboard>.Instance.slot.EditorPlayerEQ = index;
		} else if (Singleton<Blackboard>.Instance.slot.UserEquipation.ContainsKey(Singleton<Blackboard>.Instance.UserTeam.ID)) {

			Singleton<Blackboard>.Instance.slot.UserEquipation[Singleton<Blackboard>.Instance.UserTeam.ID] = index;
		} else {
			Singleton<Blackboard>.Instance.slot.UserEquipation.Add(Singleton<Blackboard>.Instance.UserTeam.ID, index);
		}
		SetIsUnlocked(index);
	}

	/// <summary>
	/// Overwrites or adds the opponent team's CpuEquipation entry, then updates isEquipmentLocked
	/// for that kit.
	/// </summary>
	void SetCPUClothes(int index) {
		if (Singleton<Blackboard>.Instance.slot.CpuEquipation.ContainsKey(Singleton<Blackboard>.Instance.OpponentTeam.ID)) {
			Singleton<Blackboard>.Instance.slot.CpuEquipation[Singleton<Blackboard>.Instance.OpponentTeam.ID] = index;
		} else {
			Singleton<Blackboard>.Instance.slot.CpuEquipation.Add(Singleton<Blackboard>.Instance.OpponentTeam.ID, index);
		}
		SetIsUnlocked(index);
	}

	/// <summary>
	/// Kit 0 is always unlocked, and kits 1 and 2 follow the save slot's unlock flags. Any other
	/// index leaves isEquipmentLocked at its previous value.
	/// </summary>
	void SetIsUnlocked(int index) {
		switch (index) {
			case 0:
				isEquipmentLocked = false;
				break;
			case 1:
				isEquipmentLocked = !Singleton<Blackboard>.Instance.slot.SecondEquipmentUnlocked;
				break;
			case 2:
				isEquipmentLocked = !Singleton<Blackboard>.Instance.slot.ThirdEquipmentUnlocked;
				break;
		}
	}

	/// <summary>
	/// Applies a user kit in this order: highlight its button, update the buy UI and slot.Clothes,
	/// set UserKit, then store it per team.
	/// </summary>
	public void PlayerClothes(int index) {
		SelectButtonClothes(index);
		LocksManager(index, false);
		LoadClothesToPlayer(index);
		SetUserClothes(index);
	}

	/// <summary>
	/// CPU kits skip the button highlight and the lock UI; only the Blackboard kit and the per-team
	/// entry change.
	/// </summary>
	public void CPUClothes(int index) {
		LoadClothesToPlayer(index);
		SetCPUClothes(index);
	}

	/// <summary>
	/// An index outside the list matches no animator, so every button plays Deselected.
	/// </summary>
	void SelectButtonClothes(int index) {
		for (int i = 0; i < EquipmentButtonsAnimators.Count; i++) {
			if (i == index) {
				EquipmentButtonsAnimators[i].Play("Selected");
			} else {
				EquipmentButtonsAnimators[i].Play("Deselected");
			}
		}
	}

	/// <summary>
	/// The isCpu parameter hides the field of the same name, so the caller picks the side. The buy
	/// button updates only when the side's team is found by reference in the database's Teams. Any
	/// index other than 1 or 2 hides the button. EnemyClothes or Clothes is written either way, and
	/// SelectEquipment later compares against that value.
	/// </summary>
	void LocksManager(int index, bool isCpu) {
		if (isCpu) {
			if (Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.Teams.Any(team => (object)team == (object)Singleton<Blackboard>.Instance.OpponentTeam)) {
				switch (index) {
					case 1:
						BuyButtonLoader(!Singleton<Blackboard>.Instance.slot.SecondEquipmentUnlocked, index);
						break;
					case 2:
						BuyButtonLoader(!Singleton<Blackboard>.Instance.slot.ThirdEquipmentUnlocked, index);
						break;
					default:
						BuyButtonLoader(false, index);
						break;
				}
			}
			Singleton<Blackboard>.Instance.slot.EnemyClothes = index;
		} else {
			if (Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.Teams.Any(team => (object)team == (object)Singleton<Blackboard>.Instance.UserTeam)) {
				switch (index) {
					case 1:
						BuyButtonLoader(!Singleton<Blackboard>.Instance.slot.SecondEquipmentUnlocked, index);
						break;
					case 2:
						BuyButtonLoader(!Singleton<Blackboard>.Instance.slot.ThirdEquipmentUnlocked, index);
						break;
					default:
						BuyButtonLoader(false, index);
						break;
				}
			}
			Singleton<Blackboard>.Instance.slot.Clothes = index;
		}
	}

	/// <summary>
	/// Shows the buy button when isEnabled is true and hides it otherwise. It acts only when the
	/// button's interactable state disagrees with the request. In DivisionLobby it plays Show or
	/// Hide animator states. Elsewhere, showing fades AverageDisplayer out over 0.25 s, then fades
	/// the button and lock in after a 0.25 s delay and makes the button interactable when the fade
	/// completes. Hiding runs the reverse sequence.
	/// </summary>
	public void BuyButtonLoader(bool isEnabled, int unlockIndex) {
		// Without a label the widget has no buy UI, so nothing else is touched.
		if (buyButtonLabel == null) {
			return;
		}
		// The price text is set only while that kit is still locked; otherwise the previous text
		// stays.
		switch (unlockIndex) {
			case 1:
				if (!Singleton<Blackboard>.Instance.slot.SecondEquipmentUnlocked) {
					buyButtonLabel.text = "40";
				}
				break;
			case 2:
				if (!Singleton<Blackboard>.Instance.slot.ThirdEquipmentUnlocked) {
					buyButtonLabel.text = "20";
				}
				break;
		}
		if (isEnabled) {
			if (!buttonBuy.IsInteractable()) {
				if (Singleton<WindowManager>.Instance.CurrentWindow.WindowId == WindowId.DivisionLobby) {
					buttonBuyAnimator.Play("Show");
					if (lockAnimator != null) {
						lockAnimator.Play("Show");
					}
				} else {
					if (AverageDisplayer != null) {
						DOTween.To(
							floatValue => AverageDisplayer.GetComponent<CanvasGroup>().alpha = floatValue, 1.0f, 0.0f, 0.25f);
					}
					if (buttonBuy != null) {
						DOTween.To(
							floatValue => buttonBuy.GetComponent<CanvasGroup>().alpha = floatValue, 0.0f, 1.0f, 0.25f).SetDelay(0.25f).OnComplete(() => buttonBuy.interactable = true);
					}
					if (lockAnimator != null) {
						DOTween.To(
							floatValue => lockAnimator.GetComponent<CanvasGroup>().alpha = floatValue, 0.0f, 1.0f, 0.25f).SetDelay(0.25f);
					}
				}
			}
		} else {
			if (buttonBuy.IsInteractable()) {
				if (Singleton<WindowManager>.Instance.CurrentWindow.WindowId == WindowId.DivisionLobby) {
					buttonBuyAnimator.Play("Hide");
					if (lockAnimator != null) {
						lockAnimator.Play("Hide");
					}
				} else {
					if (buttonBuy != null) {
						DOTween.To(
							floatValue => buttonBuy.GetComponent<CanvasGroup>().alpha = floatValue, 1.0f, 0.0f, 0.25f).OnComplete(() => buttonBuy.interactable = false);
					}
					if (lockAnimator != null) {
						DOTween.To(
							floatValue => lockAnimator.GetComponent<CanvasGroup>().alpha = floatValue, 1.0f, 0.0f, 0.25f);
					}
					if (AverageDisplayer != null) {
						DOTween.To(
							floatValue => AverageDisplayer.GetComponent<CanvasGroup>().alpha = floatValue, 0.0f, 1.0f, 0.25f).SetDelay(0.25f);
					}
				}
			}
		}
	}

	/// <summary>
	/// Reads the GoalKeeper flag of the currently shown player.
	/// </summary>
	public bool SelectedPlayerIsGoalkeeper() {
		return selectedPlayer.GoalKeeper;
	}

	/// <summary>
	/// Marks kit 1 or 2 as unlocked in the save slot, sends an analytics design event and saves the
	/// Blackboard. Any other index logs an error and returns before anything is saved.
	/// </summary>
	void SetEquipmentUnlocked(int equipmentIndex) {
		switch (equipmentIndex) {
			case 1:
				Singleton<Blackboard>.Instance.slot.SecondEquipmentUnlocked = true;
				break;
			case 2:
				Singleton<Blackboard>.Instance.slot.ThirdEquipmentUnlocked = true;
				break;
			default:
				Debugger.LogError("Variable equipmentIndex has to be 1 or 2 and it's: " + equipmentIndex);
				return;
		}
		Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("SetEquipmentUnlocked");
		Singleton<Blackboard>.Instance.Save(2);
	}
}
