/*
 * Like PlayerAverage, but opens the player-selection window rather than the inventory popup.
 */
using ElmeNex.Core.Utils;
using UnityEngine;

public class PlayerAveragePlaceholder : PlayerAverage
{
  public override void OpenInventoryPopup()
  {
    Blackboard.Instance.UserPlayer = playerModel;
    Singleton<WindowManager>.Instance.NavigateTo(WindowId.PlayerEditorPlayerSelection);
  }
}
