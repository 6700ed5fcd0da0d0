/*
 * Drives the player editor window. Before showing, it prepares the InventorySelector and writes
 * the video reward text. Once shown, it spawns a light-dust particle at each bulb anchor. Before
 * hiding, it hides and cleans the selector and saves the Blackboard. RequestVideo starts a
 * rewarded video, and a watched video sends an analytics event and opens a popup carrying the coin
 * reward.
 */
using ElmeNex.Core.Utils;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerEditor : WindowLogic
{
  #region Private Fields

  [SerializeField]
  private Text VideoReward;
  [SerializeField]
  private RectTransform leftBulbParticleRectTransform;
  [SerializeField]
  private RectTransform rightBulbParticleRectTransform;

  #endregion

  #region Public Fields

  public InventorySelector InventorySelector;

  #endregion
  #region Private Properties

  /// <summary>
  /// Floored value from the friendly awards list indexed by the slot's user level, so the level
  /// must be a valid index; a value of 12.7 gives 12 and the label "+12".
  /// </summary>
  private int coinsReward { get { return Mathf.FloorToInt(Constants.awardsFriendlyList[Singleton<Blackboard>.Instance.slot.UserLevel]); } }

  #endregion

  #region Protected Methods

  protected override void WindowPreShow(Window window, bool forward)
  {
    base.WindowPreShow(window, forward);
    // Selector setup runs after the base pre-show and ends with Init once the elements are shown.
    InventorySelector.InitEditorNameController(false);
    VideoReward.text = string.Format("+{0}", coinsReward);
    InventorySelector.ShowElements();
    InventorySelector.Init();
  }

  #endregion

  //Information for the player when edits the player for the first time
  public void ShowInfoMessage()
  {
    Singleton<WindowManager>.Instance.NavigateTo(WindowId.InfoPopup, new WindowViewConfiguration(WindowContext.FirstTimeEditor, new List<System.Object>() { Localization.Get("EDITOR_DESCRIPTION"), Localization.Get("OK") }));
    Singleton<Blackboard>.Instance.slot.FirstTimeEditor = false;
  }

  protected override void WindowShown(Window window)
  {
    Singleton<ParticleManager>.Instance.SpawnParticle(
                Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetLightDustParticle(),
                leftBulbParticleRectTransform,
                leftBulbParticleRectTransform);
    // The right-hand spawn passes extra arguments that the left-hand one leaves at their defaults.
    Singleton<ParticleManager>.Instance.SpawnParticle(
               Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetLightDustParticle(),
               rightBulbParticleRectTransform,
               rightBulbParticleRectTransform, -1, -1, true);
  }

  protected override void WindowHidden(Window window)
  {
    base.WindowHidden(window);
  }

  protected override void WindowPreHide(Window window, bool forward)
  {
    // The selector is hidden, unsubscribed and its cached button instance destroyed before the
    // save, and the base pre-hide runs last.
    InventorySelector.HideElements();
    InventorySelector.UnsubscribeAndClean();
    InventorySelector.DestroyElementButtonCachedInstance();
    Singleton<Blackboard>.Instance.Save();
    base.WindowPreHide(window, forward);
  }

  public void RequestVideo()
  {
    Singleton<SingletonVideoAdsManager>.Instance.ShowVideo(VideoRequestZone.PlayerEditor, VideoWatched, VideoNotWatched);
  }

  private void VideoWatched()
  {
    Singleton<SingletonAnalyticsManager>.Instance.GoogleAnalyticsSendVideoRewardConversionEvent();
    Singleton<WindowManager>.Instance.NavigateTo(
      WindowId.RetryVideoPopup,
      new WindowViewConfiguration(WindowContext.VideoRewardShop,
                                  new List<System.Object>() { coinsReward.ToString(), false, true }));
  }

  private void VideoNotWatched()
  {
  }
}
