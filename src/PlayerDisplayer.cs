/*
 * Shows either the user's or the opponent's player, depending on `opponent`: the rendered body,
 * the name, the power-up icon and counter, and widgets whose visibility depends on the game mode.
 * OnEnable hooks SetView to that side's Blackboard player-change and kit-change events and hooks
 * OnPlayerRendered to the renderer; OnDisable removes the same hooks. Start sets up widget
 * visibility first and then calls SetView once. SetView starts a render and a spinner; the
 * renderer's callback stops the spinner and raises OnPlayerDisplayed. Subscribe and Unsubscribe
 * separately tie the user's skill upgrades to delayed celebration animations.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DebugTools;
using ElmeNex.Core.Utils;

public class PlayerDisplayer : MonoBehaviour {
								public delegate void PlayerRendererHandler();

								/// <summary>
								/// Chooses which Blackboard data, kit, events and widget rules this
								/// displayer uses: the opponent's when true, the user's when false.
								/// </summary>
								public bool opponent;
								public bool editedPlayers;
								public PlayerRenderer playerRenderer;
								public Animator playerRendererAnimator;
								/// <summary>
								/// When false, SetView hides the renderer's sprites instead of
								/// rendering, but it still updates the name and the power-up.
								/// </summary>
								public bool Enabled = true;
								public bool RenderAsync = true;
								public bool EnableSpinner = true;
								public Text footballerName;
								public Image powerUpTexture;
								public Text powerUpTextCounter;
								public GameObject powerUpCounter;
								public SpinnerController spinner;
								public AverageController average;
								public Button improveButton;

								/// <summary>
								/// Re-read from the Blackboard on every SetView call, so a change
								/// event always shows the current player.
								/// </summary>
								private PlayerModel playerModel;

								/// <summary>
								/// Raised only after the renderer reports completion, which comes
								/// after the spinner has been stopped.
								/// </summary>
								public event PlayerRendererHandler OnPlayerDisplayed;

								public List<GameObject> playerSelection; // For Friendly Mode that need to hide in specific conditions

								/// <summary>
								/// Hooks are added only when the Blackboard instance is valid;
								/// otherwise even the renderer callback stays unhooked. OnDisable
								/// must remove exactly the same set of hooks.
								/// </summary>
								public void OnEnable () {
																if (!opponent) {
																								if (Singleton<Blackboard>.IsInstanceValid) {
																																Singleton<Blackboard>.Instance.OnUserPlayerChanged += SetView;
																																Singleton<Blackboard>.Instance.OnUserKitChanged += SetView;
																																playerRenderer.OnPlayerRendered += OnPlayerRendered;
																								}
																}
																else {
																								if (Singleton<Blackboard>.IsInstanceValid) {
																																Singleton<Blackboard>.Instance.OnOpponentPlayerChanged += SetView;
																																Singleton<Blackboard>.Instance.OnOpponentKitChanged += SetView;
																																playerRenderer.OnPlayerRendered += OnPlayerRendered;
																								}
																}
								}

								/// <summary>
								/// Every animation starts after a 1 s wait. For Speed and Jump, the
								/// stop-trigger delay adds GetCurrentAnimatorClipInfo(0).Length,
								/// which is the number of clips in layer 0's state read when this
								/// is called; one clip gives a delay of 1 + 1 = 2 s. Kick sets no
								/// follow-up. Any other type throws.
								/// </summary>
								public void SpeedOnOnSkillUpgrade(Skill.SkillType type)
								{
																float wait = 1f;
																switch (type) {
																case Skill.SkillType.Speed:
																		StartCoroutine(SetTriggerWithDelay("RunForward", wait));
																		StartCoroutine(GoBackToIdleWithDelayAndTrigger(playerRendererAnimator.GetCurrentAnimatorClipInfo(0).Length + wait, "StopRunning"));
																		break;
																case Skill.SkillType.Jump:
																		StartCoroutine(SetTriggerWithDelay("Jump", wait));
																		StartCoroutine(GoBackToIdleWithDelayAndTrigger(playerRendererAnimator.GetCurrentAnimatorClipInfo(0).Length + wait, "StopJumping"));
																		break;
																case Skill.SkillType.Kick:
																		StartCoroutine(SetTriggerWithDelay("Kick", wait));
																		break;
																case Skill.SkillType.Dash:
																		StartCoroutine(PlayAnimationWithDelay("Playerstandar_dash", wait));
																		// Both coroutines wait the same 1 s; the idle
																		// coroutine then also waits out the dash state's
																		// length before returning to idle.
																		StartCoroutine(GoBackToIdleWithDelayAndAnimation(wait, "Playerstandar_Idle"));
																		break;
																case Skill.SkillType.PowerUp:
																		StartCoroutine(PlayAnimationWithDelay("Playerstandar_win05", wait));
																		// The extra 0.5 s is added before the win state's
																		// length is measured.
																		StartCoroutine(GoBackToIdleWithDelayAndAnimation(0.5f + wait, "Playerstandar_Idle"));
																		break;
																default:
																		throw new System.ArgumentOutOfRangeException("type", type, null);
																}
								}

								private IEnumerator PlayAnimationWithDelay(string animation, float delay)
								{
																yield return new WaitForSeconds(delay);
																playerRendererAnimator.Play(animation);
								}

								private IEnumerator SetTriggerWithDelay(string triggerName, float delay)
								{
																yield return new WaitForSeconds(delay);
																playerRendererAnimator.SetTrigger(triggerName);
								}

								private IEnumerator GoBackToIdleWithDelayAndTrigger(float delay, string trigger)
								{
																yield return new WaitForSeconds(delay);
																playerRendererAnimator.SetTrigger(trigger);
								}

								/// <summary>
								/// The single frame yield after the delay lets a Play started at
								/// the same moment take effect, so the state length read next
								/// belongs to the new animation and not the previous one.
								/// </summary>
								private IEnumerator GoBackToIdleWithDelayAndAnimation(float delay, string animationName)
								{
																yield return new WaitForSeconds(delay);
																yield return null;
																yield return new WaitForSeconds(playerRendererAnimator.GetCurrentAnimatorStateInfo(0).length);
																playerRendererAnimator.Play(animationName);
								}

								private void OnDisable () {
																if (!opponent) {
																								if (Singleton<Blackboard>.IsInstanceValid) {
																																Singleton<Blackboard>.Instance.OnUserPlayerChanged -= SetView;
																																Singleton<Blackboard>.Instance.OnUserKitChanged -= SetView;
																																playerRenderer.OnPlayerRendered -= OnPlayerRendered;
																								}
																}
																else {
																								if (Singleton<Blackboard>.IsInstanceValid) {
																																Singleton<Blackboard>.Instance.OnOpponentPlayerChanged -= SetView;
																																Singleton<Blackboard>.Instance.OnOpponentKitChanged -= SetView;
																																playerRenderer.OnPlayerRendered -= OnPlayerRendered;
																								}
																}
								}

								/// <summary>
								/// Always targets the user's skill set, whatever `opponent` is set
								/// to; callers must pair it with Subscribe.
								/// </summary>
								public void Unsubscribe ()
								{
																Singleton<Blackboard>.Instance.UserPlayer.UserSkills.OnSkillSetUpgrade -= SpeedOnOnSkillUpgrade;
								}

								public void Subscribe ()
								{
																Singleton<Blackboard>.Instance.UserPlayer.UserSkills.OnSkillSetUpgrade += SpeedOnOnSkillUpgrade;
								}

								/// <summary>
								/// A missing renderer is only logged here; SetView copes with it
								/// and still updates the name and power-up.
								/// </summary>
								private void Start () {
																if (playerRenderer == null) {
																								Debugger.LogError("PlayerRenderer not setted.", LogColor.DARK_GREY, LogStyle.BOLD);
																}

																// Runs before SetView, so visibility is settled
																// before the first render.
																ConfigureWidgetPerGameMode();

																SetView();
								}

								/// <summary>
								/// Visibility is read once, at Start; it is not updated if the mode
								/// or window changes later.
								/// </summary>
								private void ConfigureWidgetPerGameMode ()
								{
																if (opponent) {
																								foreach (GameObject item in playerSelection) {
																																item.SetActive(Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Friendly);
																								}
																}
																else {
																								foreach (GameObject item in playerSelection) {
																																// && binds tighter than ||, so this reads
																																// (DivisionLobby && more than one player) || (mode
																																// not TeamChallenge && mode not Division && window
																																// not Inventory). For example, Division mode in
																																// DivisionLobby with two players shows the items,
																																// while Division mode in any other window hides
																																// them.
																																item.SetActive((Singleton<WindowManager>.Instance.CurrentWindow.WindowId == WindowId.DivisionLobby && HasMoreThanOnePlayer() )
																																								||
																																								Singleton<Blackboard>.Instance.gameMode != Blackboard.GameMode.TeamChallenge && Singleton<Blackboard>.Instance.gameMode != Blackboard.GameMode.Division && Singleton<WindowManager>.Instance.CurrentWindow.WindowId != WindowId.Inventory);
																								}
																}

																if (improveButton != null) {
																								// Shown only for the user side, and not in Friendly
																								// mode.
																								bool showImproveButton = Singleton<Blackboard>.Instance.gameMode != Blackboard.GameMode.Friendly && !opponent;
																								improveButton.gameObject.SetActive(showImproveButton);
																}

																if (average != null) {
																								average.gameObject.SetActive(Singleton<Blackboard>.Instance.gameMode != Blackboard.GameMode.Friendly);
																}
								}

								protected bool HasMoreThanOnePlayer ()
								{
																// Counts the slot's entries whose TeamID is not
																// "BRIBERIX"; it returns true only when at least two
																// remain.
																List<PlayerModelDynamicParts> players = Singleton<Blackboard>.Instance.slot.PlayerModelDynamicPartsList.Where (player => !player.TeamID.Equals ("BRIBERIX")).ToList ();
																bool moreThanOne = players != null && players.Count > 1;
																return moreThanOne;
								}

								public void OnPlayerRendered () {
																if (spinner != null)
									spinner.StopSpinner();
																if (OnPlayerDisplayed != null)
																								OnPlayerDisplayed();
								}

								/// <summary>
								/// Triggered both by Start and by the Blackboard change events
								/// hooked in OnEnable.
								/// </summary>
								private void SetView () {
																if (!opponent) {
																								playerModel = Singleton<Blackboard>.Instance.UserPlayer;
																}
																else {
																								playerModel = Singleton<Blackboard>.Instance.OpponentPlayer;
																}

																if (playerRenderer != null) {
																								if (Enabled) {
																																playerRenderer.Render(playerModel.GetPartsToRender(GetCurrentKit(), Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase), RenderAsync, true);

																																if (spinner != null && EnableSpinner)
																																								spinner.StartSpinnerOfType(SpinnerController.SpinnerType.Circular, 2);
																								}
																								else {
																																// Called with both flags false, when the displayer
																																// is disabled, so that nothing stale stays visible.
																																playerRenderer.ManageSpriteRenderers(false, false);
																								}
																}
																else {
																								Debugger.LogWarning("PlayerRenderer not setted in PlayerDisplayer", LogColor.DARK_GREY, LogStyle.BOLD);
																}

																if (footballerName != null) {
																								footballerName.text = playerModel.Name;
																}
																else {
																								Debugger.LogWarning("FootballerName not setted in PlayerDisplayer", LogColor.DARK_GREY, LogStyle.BOLD);
																}

																// Runs even when the renderer or the name label is
																// missing.
																SetPowerupView();
								}

								private int GetCurrentKit () {
																if (opponent) {
																								return Singleton<Blackboard>.Instance.OpponentKit;
																}
																return Singleton<Blackboard>.Instance.UserKit;
								}

								/// <summary>
								/// Does nothing without powerUpTexture. A null or empty name falls
								/// back to the cross sprite.
								/// </summary>
								public void SetPowerupView ()
								{
									if (powerUpTexture != null)
									{
											string powerUpPrivateName = string.Empty;

												if (powerUpCounter != null) {
													powerUpCounter.SetActive (!opponent);
												}

												if (opponent)
												{
														// Opponent power-ups are matched by position: the
														// opponent team's index in the database Teams list
														// picks the entry at the same index in
														// EmblemFather.teamPowerups. An index of -1 or one
														// past the list's end gives null, which becomes the
														// cross sprite.
														int tIndex = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.Teams.IndexOf (Singleton<Blackboard>.Instance.OpponentTeam);
														powerUpPrivateName = (tIndex >= 0 && EmblemFather.teamPowerups.Count () > tIndex) ? EmblemFather.teamPowerups [tIndex] : null;
												}
												else
												{
														// Formats SelectedPowerup as two digits to match the
														// dictionary ids, so 3 becomes "03". First throws if
														// no entry matches.
														powerUpPrivateName = Constants.powerUpsDictionary.Where(x => x["id"].Equals(Singleton<Blackboard>.Instance.slot.SelectedPowerup.ToString("D2"))).First()["privateName"];

														List<Tag> ids = new List<Tag>();
														ids.Add (new Tag ("Type", "Inventory"));
														ids.Add (new Tag ("Category", "Power Up"));
														// The inventory lookup uses the Blackboard's
														// userPowerUpEntry name, not the name resolved just
														// above.
														ids.Add (new Tag ("Element", Singleton<Blackboard>.Instance.userPowerUpEntry["privateName"]));
														InventoryItemDynamic inventoryItem = Singleton<Blackboard>.Instance.slot.GlobalInventory.GetItem(ids);
														if (powerUpTextCounter != null)
																powerUpTextCounter.text = inventoryItem.Quantity().ToString();

														if (inventoryItem.Quantity() == 0)
														{
																// Loads the sprite from a subfolder, so "X" becomes
																// "PowerUps_Menu/Unavailable/X_Stroked".
																powerUpPrivateName = "Unavailable/" + powerUpPrivateName;
														}
												}
												var combinedName = "PowerUps_Menu/cross";
												if (!string.IsNullOrEmpty(powerUpPrivateName))
												{
														combinedName = "PowerUps_Menu/" + powerUpPrivateName + "_Stroked";
												}
													
											// With the "as" cast, a missing resource clears the
											// sprite instead of throwing.
											powerUpTexture.sprite = Resources.Load (combinedName, typeof(Sprite)) as Sprite;

									}
								}

								public void ShowPowerUpSelector ()
								{
									Singleton<WindowManager>.Instance.NavigateTo(WindowId.PowerUpSelectionPopup);
									Singleton<SingletonAnalyticsManager>.Instance.GoogleAnalyticsSendPowerUpInteractionEvent();
								}

								public void InventoryItemSelected (InventoryItem item)
								{
								}

								public void InventoryCategorySelected (string category)
								{
								}

								/// <summary>
								/// Reads CurrentWindow after navigating, so the tutorial check
								/// applies to whatever window WindowManager reports once the popup
								/// is open. Only the two listed configurator types get their
								/// tutorial turned off.
								/// </summary>
								public virtual void OpenInventoryPopup ()
								{
																Singleton<WindowManager>.Instance.NavigateTo(WindowId.InventoryPopup);

																if (!Singleton<Blackboard>.Instance.slot.SkillImprovementTutorialCompleted) {
																								NavigationWindow currentWindow = Singleton<WindowManager>.Instance.CurrentWindow;
																								if (currentWindow == null)
																																return;

																								WindowViewConfigurator windowViewConfigurator = currentWindow.WindowViewConfigurator;
																								if (windowViewConfigurator == null)
																																return;

																								if (windowViewConfigurator is MatchPlayersViewConfigurator)
																																((MatchPlayersViewConfigurator)windowViewConfigurator).DisableTutorial();
																								else if (windowViewConfigurator is DivisionLobbyViewConfigurator)
																																((DivisionLobbyViewConfigurator)windowViewConfigurator).DisableTutorial();
																}
								}
}
