/*
 * Runs the player setup screen, where five skills are bought with money before a match. Each
 * Expand button refreshes the controllers and reads a price from Constants.skillPricesList by the
 * skill's current level and key. It then either pays and upgrades, or opens the exchange popup
 * with the missing amount. After a purchase it runs a level-up check and saves the Blackboard. The
 * screen also keeps the rewarded-video coin label in step with the user level, and GoToMatch
 * decides between starting a match and showing the improve-your-skills popup.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class PlayerConfiguration: WindowLogic {

	public Button playButton;

	public SkillController speedController;
	public SkillController kickController;
	public SkillController jumpController;
	public SkillController dashController;
	public SkillController powerUpController;

	public GUIPlayerInfo guiPlayerInfo;

	public Button playVideoButton;
	public Text playVideoReward;

	[SerializeField] AnimationCurve easeIdleCurve;
	[SerializeField] AnimationCurve easeUpgradeCurve;

	/// <summary>
	/// Coin amount for a watched video. SetRewardForVideo sets it, and ShowVideoRewardMessage
	/// passes it to the popup.
	/// </summary>
	int coinsReward;

	#region Start/End View
	/// <summary>
	/// Runs once on creation: it delays the play button, refreshes every controller and fills the
	/// video reward label.
	/// </summary>
	void Start() {
		EnablePlayButtonWithDelay();

		UpdateSkillControllers();

		SetRewardForVideo();
	}
	/// <summary>
	/// The controllers are rebuilt each time the window is shown or returns to the front, so levels
	/// and free upgrades changed in other windows appear here.
	/// </summary>
	protected override void WindowShown(Window window) {
		UpdateControllers();
	}
	protected override void WindowPreHide(Window window, bool forward) {
	}
	protected override void WindowOnBackground(Window window) {
	}
	protected override void WindowOnForeground(Window window) {
		UpdateControllers();
	}
	public void ShowSkillsInfoMessage() {
		WindowManager.Instance.NavigateTo(WindowId.SkillsInfoPopup, null);
	}
	#endregion

	#region Skills
	/// <summary>
	/// Each call refreshes all five controllers and clears the ImprovingSkill input lock. With
	/// false nothing is saved and no level check runs, so this is a plain refresh.
	/// </summary>
	void UpdateSkillControllers() {
		UpdateSpeed(false);
		UpdateKick(false);
		UpdateJump(false);
		UpdateDash(false);
		UpdatePowerUp(false);
	}
	void UpdateControllers() {
		// Each controller gets its skill's current level, the number of price tiers, the key used
		// in the price dictionaries and the free upgrades left.
		speedController.UpdateController(
			Blackboard.Instance.UserPlayer.UserSkills.Speed.CurrentLevel,
			Constants.skillPricesList.Count,
			"speed",
			Blackboard.Instance.FreeSkillsRemaining("Speed")
			);
		kickController.UpdateController(
			Blackboard.Instance.UserPlayer.UserSkills.Kick.CurrentLevel,
			Constants.skillPricesList.Count,
			"kick",
			Blackboard.Instance.FreeSkillsRemaining("Kick")
			);
		jumpController.UpdateController(
			Blackboard.Instance.UserPlayer.UserSkills.Jump.CurrentLevel,
			Constants.skillPricesList.Count,
			"jump",
			Blackboard.Instance.FreeSkillsRemaining("Jump")
			);
		dashController.UpdateController(
			Blackboard.Instance.UserPlayer.UserSkills.Dash.CurrentLevel,
			Constants.skillPricesList.Count,
			"dash",
			Blackboard.Instance.FreeSkillsRemaining("Dash")
			);
		// The key "power" must match the one ExpandPowerButton reads from the price table, while
		// the free-skill lookup uses the name "Power Up".
		powerUpController.UpdateController(
			Blackboard.Instance.UserPlayer.UserSkills.PowerUp.CurrentLevel,
			Constants.skillPricesList.Count,
			"power",
			Blackboard.Instance.FreeSkillsRemaining("Power Up")
			);
	}
	/// <summary>
	/// Only the Expand methods pass true, which adds the level check and a save after the upgrade.
	/// The ImprovingSkill lock is removed on every call, so a lock taken just before this call
	/// lasts only until it returns.
	/// </summary>
	void UpdateSpeed(bool effectsAfterBlink) {
		UpdateControllers();
		if (effectsAfterBlink) {
			UpdateUserLevel();
			Blackboard.Instance.Save();
		}
		InputManager.Instance.RemoveLockContext(InputManagerLockContext.ImprovingSkill);
	}
	void UpdateKick(bool effectsAfterBlink) {
		UpdateControllers();
		if (effectsAfterBlink) {
			UpdateUserLevel();
			Blackboard.Instance.Save();
		}
		InputManager.Instance.RemoveLockContext(InputManagerLockContext.ImprovingSkill);
	}
	void UpdateJump(bool effectsAfterBlink) {
		UpdateControllers();
		if (effectsAfterBlink) {
			UpdateUserLevel();
			Blackboard.Instance.Save();
		}
		InputManager.Instance.RemoveLockContext(InputManagerLockContext.ImprovingSkill);
	}
	void UpdateDash(bool effectsAfterBlink) {
		UpdateControllers();
		if (effectsAfterBlink) {
			UpdateUserLevel();
			Blackboard.Instance.Save();
		}
		InputManager.Instance.RemoveLockContext(InputManagerLockContext.ImprovingSkill);
	}
	void UpdatePowerUp(bool effectsAfterBlink) {
		UpdateControllers();
		if (effectsAfterBlink) {
			UpdateUserLevel();
			Blackboard.Instance.Save();
		}
		InputManager.Instance.RemoveLockContext(InputManagerLockContext.ImprovingSkill);
	}
	#endregion

	#region PlayButton
	/// <summary>
	/// The button stays disabled for two seconds. Invoke finds EnablePlayButton by its name string,
	/// so renaming that method silently stops the re-enable.
	/// </summary>
	public void EnablePlayButtonWithDelay() {
		playButton.interactable = false;
		float from = 8.0f;
		float to = 12.9f;
		float increment = Mathf.Sign(to - from) * ((Mathf.Max(from, to) - Mathf.Min(from, to)) / 10);

		for (float value = from; Mathf.Sign(to - from) > 0.0f ? (value <= to) : (value >= from); value += increment) {
			Console.WriteLine(value.ToString("N2"));
		}

		Invoke("EnablePlayButton", 2f);
	}
	void EnablePlayButton() {
		playButton.interactable = true;
	}
	public void DisablePlayButton() {
		playButton.interactable = false;
	}
	#endregion

	#region USelection
	private enum Skill {
		Speed,
		Kick,
		Jump,
		Dash,
		PowerUp
	}

	/// <summary>
	/// Shows the level-up popup once per level gain, because LastLevel is set to UserLevel
	/// afterwards and a repeat call then does nothing. For example, LastLevel 3 and UserLevel 4
	/// open the popup with "3", "4" and "5" and log both unlocks for level 3. The first popup value
	/// is always UserLevel - 1, not LastLevel.
	/// </summary>
	void UpdateUserLevel() {
		if (Blackboard.Instance.slot.LastLevel < Blackboard.Instance.slot.UserLevel) {
			WindowManager.Instance.NavigateTo(WindowId.LevelUpPopup, new WindowViewConfiguration(WindowContext.LevelUp, new List<object>() { (Blackboard.Instance.slot.UserLevel - 1).ToString(), Blackboard.Instance.slot.UserLevel.ToString(), "5" }));
			SingletonAnalyticsManager.Instance.DesignUnlockedCupDesign((Blackboard.Instance.slot.UserLevel - 1).ToString(), SingletonAnalyticsManager.UnlockMode.Play);
			SingletonAnalyticsManager.Instance.DesignUnlockedLeagueDesign((Blackboard.Instance.slot.UserLevel - 1).ToString(), SingletonAnalyticsManager.UnlockMode.Play);
			Blackboard.Instance.slot.LastLevel = Blackboard.Instance.slot.UserLevel;
		}
		// guiPlayerInfo may be unassigned. When it is set, it refreshes on every call, whether or
		// not a level was gained.
		if (guiPlayerInfo != null) {
			guiPlayerInfo.RefreshInformation(true);
		}
	}

	/// <summary>
	/// Runs before each upgrade is applied. It resets the losing streak that GoToMatch checks, logs
	/// the experience, runs the level check and recomputes the video reward.
	/// </summary>
	public void PostBarUpdatePopup() {
		Blackboard.Instance.slot.ContinousLosedMatches = 0;
		SendUnlockedTickToAnalytics();
		SingletonAnalyticsManager.Instance.PlayerSkillLevel(Blackboard.Instance.slot.Experience);
		UpdateUserLevel();
		SetRewardForVideo();
	}
	void SendUnlockedTickToAnalytics() {
	}
	public void ExpandSpeedButton() {
		UpdateControllers();

		// The list is indexed by the skill's current level and each entry is keyed by skill, so
		// level 2 reads skillPricesList[2]["speed"]. A level equal to the list's count would be
		// out of range.
		int price = Constants.skillPricesList[Blackboard.Instance.UserPlayer.UserSkills.Speed.CurrentLevel]["speed"];
		if (Blackboard.Instance.slot.Money >= price) {
			SingletonCurrencyManager.Instance.ModifyCurrency(
				CurrencyAction.Substract,
				Currency.Money,
				price,
				CurrencyContext.NoIAP);
			// This is logged before the upgrade, so the item name carries the old level in two
			// digits: level 3 gives "Speed03".
			SingletonAnalyticsManager.Instance.ResourceUpgradeSkill(
				SingletonAnalyticsManager.resourceCurrency.mainCurrency,
				price,
				"Speed" + Blackboard.Instance.UserPlayer.UserSkills.Speed.CurrentLevel.ToString("00"),
				Blackboard.Instance.UserPlayer.ID.ToString());
			// The order matters. The streak reset and the first level check see the pre-upgrade
			// state. The skill is upgraded after that, and UpdateSpeed(true) checks the level
			// again and saves.
			PostBarUpdatePopup();
			Blackboard.Instance.UserPlayer.UserSkills.UpgradeSpeed();
			Blackboard.Instance.UpgradeSkill();
			// UpdateSpeed releases this lock at its end, so it covers only the refresh and save
			// that follow.
			InputManager.Instance.AddLockContext(InputManagerLockContext.ImprovingSkill);
			UpdateSpeed(true);
		} else {
			ShowExchangePopup(price);
		}
	}
	/// <summary>
	/// Same flow as ExpandSpeedButton, using the "kick" key and the kick upgrade.
	/// </summary>
	public void ExpandKickButton() {
		UpdateControllers();

		int price = Constants.skillPricesList[Blackboard.Instance.UserPlayer.UserSkills.Kick.CurrentLevel]["kick"];
		if (Blackboard.Instance.slot.Money >= price) {
			SingletonCurrencyManager.Instance.ModifyCurrency(
				CurrencyAction.Substract,
				Currency.Money,
				price,
				CurrencyContext.NoIAP);
			SingletonAnalyticsManager.Instance.ResourceUpgradeSkill(
				SingletonAnalyticsManager.resourceCurrency.mainCurrency,
				price,
				"Kick" + Blackboard.Instance.UserPlayer.UserSkills.Kick.CurrentLevel.ToString("00"),
				Blackboard.Instance.UserPlayer.ID.ToString());
			PostBarUpdatePopup();
			Blackboard.Instance.UserPlayer.UserSkills.UpgradeKick();
			Blackboard.Instance.UpgradeSkill();
			InputManager.Instance.AddLockContext(InputManagerLockContext.ImprovingSkill);
			UpdateKick(true);
		} else {
			ShowExchangePopup(price);
		}
	}
	/// <summary>
	/// Same flow as ExpandSpeedButton, using the "jump" key and the jump upgrade.
	/// </summary>
	public void ExpandJumpButton() {
		UpdateControllers();

		int price = Constants.skillPricesList[Blackboard.Instance.UserPlayer.UserSkills.Jump.CurrentLevel]["jump"];
		if (Blackboard.Instance.slot.Money >= price) {
			SingletonCurrencyManager.Instance.ModifyCurrency(
				CurrencyAction.Substract,
				Currency.Money,
				price,
				CurrencyContext.NoIAP);
			SingletonAnalyticsManager.Instance.ResourceUpgradeSkill(
				SingletonAnalyticsManager.resourceCurrency.mainCurrency,
				price,
				"Jump" + Blackboard.Instance.UserPlayer.UserSkills.Jump.CurrentLevel.ToString("00"),
				Blackboard.Instance.UserPlayer.ID.ToString());
			PostBarUpdatePopup();
			Blackboard.Instance.UserPlayer.UserSkills.UpgradeJump();
			Blackboard.Instance.UpgradeSkill();
			InputManager.Instance.AddLockContext(InputManagerLockContext.ImprovingSkill);
			UpdateJump(true);
		} else {
			ShowExchangePopup(price);
		}
	}
	/// <summary>
	/// Same flow as ExpandSpeedButton, using the "dash" key and the dash upgrade.
	/// </summary>
	public void ExpandDashButton() {
		UpdateControllers();

		int price = Constants.skillPricesList[Blackboard.Instance.UserPlayer.UserSkills.Dash.CurrentLevel]["dash"];
		if (Blackboard.Instance.slot.Money >= price) {
			SingletonCurrencyManager.Instance.ModifyCurrency(
				CurrencyAction.Substract,
				Currency.Money,
				price,
				CurrencyContext.NoIAP);
			SingletonAnalyticsManager.Instance.ResourceUpgradeSkill(
				SingletonAnalyticsManager.resourceCurrency.mainCurrency,
				price,
				"Dash" + Blackboard.Instance.UserPlayer.UserSkills.Dash.CurrentLevel.ToString("00"),
				Blackboard.Instance.UserPlayer.ID.ToString());
			PostBarUpdatePopup();
			Blackboard.Instance.UserPlayer.UserSkills.UpgradeDash();
			Blackboard.Instance.UpgradeSkill();
			InputManager.Instance.AddLockContext(InputManagerLockContext.ImprovingSkill);
			UpdateDash(true);
		} else {
			ShowExchangePopup(price);
		}
	}
	/// <summary>
	/// Same flow as ExpandSpeedButton, using the "power" key and the power-up upgrade. The
	/// analytics name starts with "PowerUp".
	/// </summary>
	public void ExpandPowerButton() {
		UpdateControllers();

		int price = Constants.skillPricesList[Blackboard.Instance.UserPlayer.UserSkills.PowerUp.CurrentLevel]["power"];
		if (Blackboard.Instance.slot.Money >= price) {
			SingletonCurrencyManager.Instance.ModifyCurrency(
				CurrencyAction.Substract,
				Currency.Money,
				price,
				CurrencyContext.NoIAP);
			SingletonAnalyticsManager.Instance.ResourceUpgradeSkill(
				SingletonAnalyticsManager.resourceCurrency.mainCurrency,
				price,
				"PowerUp" + Blackboard.Instance.UserPlayer.UserSkills.PowerUp.CurrentLevel.ToString("00"),
				Blackboard.Instance.UserPlayer.ID.ToString());
			PostBarUpdatePopup();
			Blackboard.Instance.UserPlayer.UserSkills.UpgradePowerUp();
			Blackboard.Instance.UpgradeSkill();
			InputManager.Instance.AddLockContext(InputManagerLockContext.ImprovingSkill);
			UpdatePowerUp(true);
		} else {
			ShowExchangePopup(price);
		}
	}
	void ShowExchangePopup(int price) {
		List<object> messagesPopup = new List<object>(1);
		// The popup gets the shortfall: a price of 500 with 320 money passes 180. The Expand
		// methods call this only when money is below the price, so the value is positive.
		messagesPopup.Add(price - Blackboard.Instance.slot.Money); // Message for popup
		WindowViewConfiguration config = new WindowViewConfiguration(WindowContext.ExchangeMoney, messagesPopup);
		WindowManager.Instance.NavigateTo(WindowId.ExchangeMoneyPopup, config);
	}
	#endregion

	#region RewardedVideos
	public void PlaySkillVideo() {
		// This only records the view in analytics. No coins are granted here.
		SingletonAnalyticsManager.Instance.DesignAdVideoWatched("Skills", null);
	}

	void ShowVideoRewardMessage() {
		// The popup gets the coin amount followed by the flags false and true. The reward is then
		// recomputed from the current level.
		WindowManager.Instance.NavigateTo(WindowId.RetryVideoPopup, new WindowViewConfiguration(WindowContext.VideoRewardShop, new List<object>() { coinsReward.ToString(), false, true }));
		SetRewardForVideo();
	}

	void SetRewardForVideo() {
		// User level 1 reads element 0 of the awards list. The value is floored, so 12.7 becomes
		// 12 coins.
		coinsReward = Mathf.FloorToInt(Constants.awardsFriendlyList[Blackboard.Instance.slot.UserLevel - 1]);
		playVideoReward.text = Localization.Get("FREE") + " " + coinsReward;
	}
	#endregion

	#region NavigationFunctions
	public void GoToMatch() {
		// A losing streak at or above the server-configured threshold shows the
		// improve-your-skills popup instead of a match. Any skill purchase resets the streak to
		// zero in PostBarUpdatePopup.
		if (Blackboard.Instance.slot.ContinousLosedMatches >= Blackboard.Instance.config.serverDataSave.improveYourSkillsMessage) {
			WindowManager.Instance.NavigateTo(WindowId.ImproveYourSkillsPopup, null);
		} else {
			StartTheMatch();
		}
	}

	public void StartTheMatch() {
		// In team challenge mode the logged team is the edited player's team. Otherwise it is the
		// user's team.
		SingletonAnalyticsManager.Instance.DesignSelectedPlayer(Blackboard.Instance.userPlayerSelectedID.ToString(),
		Blackboard.Instance.gameMode.Equals(Blackboard.GameMode.TeamChallenge) ? Blackboard.Instance.EditorPlayer.TeamId : Blackboard.Instance.UserTeam.ID);
		Blackboard.Instance.sceneToLoad = Blackboard.Scene.Game;
		SoundManager.Instance.fadeOutMusic();
		WindowManager.Instance.NavigateTo(WindowId.MatchLoader, null);
	}
	#endregion
}
