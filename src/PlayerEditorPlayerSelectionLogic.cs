/*
 * Drives the window where the player to edit is chosen. Before showing, it subscribes to the
 * Blackboard's user-player change and the selector's unlock event, sets the selected player ID to
 * 100, shows the first-time info popup if flagged, and prepares the selector with name input and
 * categories disabled. Next is enabled only for a non-placeholder user player or after an unlock,
 * and GoToNext opens the player editor. When hidden, the window saves, drops both subscriptions
 * and cleans the selector.
 */
using DG.Tweening;
using ElmeNex.Core.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerEditorPlayerSelectionLogic : WindowLogic
{
  [SerializeField]
  private InventorySelector InventorySelector;
  [SerializeField]
  private Button NextButton;
  [SerializeField]
  private EditorNameController EditorNameController;


  #region Protected Methods

  protected override void WindowPreShow(Window window, bool forward)
  {
    base.WindowPreShow(window, forward);
    Blackboard.Instance.OnUserPlayerChanged += InstanceOnOnUserPlayerChanged;
    InventorySelector.OnPlayerUnlocked += HandleOnPlayerUnlocked;
    Blackboard.Instance.userPlayerSelectedID = 100;
    if (Singleton<Blackboard>.Instance.slot.FirstTimeEditor)
    {
      ShowInfoMessage();
    }
    InventorySelector.InitEditorNameController(true);
    InventorySelector.Init();
    EditorNameController.DisableInput();
    InventorySelector.DisableCategories();
  }

  protected override void WindowShown(Window window)
  {
    if (!Singleton<Blackboard>.Instance.slot.PlayerEditorTutorialShown)
    {
      // The flag is set and saved here, so the tutorial popup opens only the first time.
      Singleton<Blackboard>.Instance.slot.PlayerEditorTutorialShown = true;
      ShowInfo();
      Singleton<Blackboard>.Instance.Save();
    }
  }

  private void InstanceOnOnUserPlayerChanged()
  {
    if (Singleton<Blackboard>.Instance.UserPlayer.IsPlaceholder)
    {
      NextButton.interactable = false;
    }
    else
    {
      NextButton.interactable = true;
    }
  }
  #endregion

  public void ShowInfo()
  {
    Singleton<WindowManager>.Instance.NavigateTo(WindowId.PlayerEditorTutorialPopup);
  }

  public void ShowInfoMessage()
  {
    Singleton<WindowManager>.Instance.NavigateTo(WindowId.InfoPopup, new WindowViewConfiguration(WindowContext.FirstTimeEditor, new List<System.Object>() { Localization.Get("EDITOR_DESCRIPTION"), Localization.Get("OK") }));
    // Cleared without saving here; it is persisted by a later Blackboard save, such as the one
    // made when this window hides.
    Singleton<Blackboard>.Instance.slot.FirstTimeEditor = false;
  }

  public void GoToNext()
  {
    Singleton<WindowManager>.Instance.NavigateTo(WindowId.PlayerEditor);
  }

  protected override void WindowHidden(Window window)
  {
    base.WindowHidden(window);
    Singleton<Blackboard>.Instance.Save();
    if (Singleton<Blackboard>.IsInstanceValid)
    {
      Blackboard.Instance.OnUserPlayerChanged -= InstanceOnOnUserPlayerChanged;
    }
    // These removals pair with the subscriptions in WindowPreShow, so each show adds one handler
    // per event.
    InventorySelector.OnPlayerUnlocked -= HandleOnPlayerUnlocked;
    InventorySelector.DestroyElementButtonCachedInstance();
    InventorySelector.UnsubscribeAndClean();
  }

  protected virtual void HandleOnPlayerUnlocked()
  {
    NextButton.interactable = true;
  }
}
