/*
 * One UI entry for a player: Initialize keeps the model, renders its parts, writes its name and
 * extrapolated average, and tints the background by division when enabled. While the object exists
 * it listens to the Blackboard's user-player change event and rewrites the average text from the
 * kept model, so Initialize must run before that event fires. OpenInventoryPopup makes this player
 * the Blackboard's user player before navigating, and subclasses can change the target window.
 */
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class PlayerAverage : MonoBehaviour
{
  #region Public Fields
  public bool ChangeBackgroundColorByDivision = true;

  public Color DefaultColor = Color.white;
  public Color BronzeColor = Color.white;
  public Color SilverColor = Color.white;
  public Color GoldColor = Color.white;
  #endregion
  #region Protected Fields
  protected PlayerModel playerModel;
  #endregion
  #region Private Fields
  [SerializeField]
  private PlayerRenderer playerRenderer;
  [SerializeField]
  private Text name;
  [SerializeField]
  private Text text;
  [SerializeField]
  private Image background;
  #endregion
  #region Private Methods
  private void OnEnable()
  {
    if (Blackboard.IsInstanceValid)
    {
      // Removing before adding keeps a single subscription when the object is enabled again; it is
      // removed only in OnDestroy, so a disabled entry still updates.
      Blackboard.Instance.OnUserPlayerChanged -= SetUserIndividualPlayerStats;
      Blackboard.Instance.OnUserPlayerChanged += SetUserIndividualPlayerStats;
    }
  }

  private void OnDestroy()
  {
    if (Blackboard.IsInstanceValid)
    {
      Blackboard.Instance.OnUserPlayerChanged -= SetUserIndividualPlayerStats;
    }
  }
  #endregion
  #region Public Methods
  public void Initialize(PlayerModel playerModel)
  {
    this.playerModel = playerModel;
    playerRenderer.Render(playerModel.GetPartsToRender(0, Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase), true, true);
    text.text = playerModel.UserSkills.ExtrapolatedAverage.ToString();
    name.text = playerModel.Name;
    if (ChangeBackgroundColorByDivision)
    {
      ChangeBackgroundColor();
    }
  }

  private void SetUserIndividualPlayerStats()
  {
    text.text = playerModel.UserSkills.ExtrapolatedAverage.ToString();
  }
  #endregion
  #region Protected Methods
  protected virtual void ChangeBackgroundColor()
  {
    // Only an edited player with a current division gets a division tint; any other case, or an
    // unlisted category, keeps DefaultColor.
    Color color = DefaultColor;
    if (playerModel != null && playerModel.IsEditedPlayer && Singleton<DivisionManager>.Instance.CurrentDivision != null)
    {
      switch (Singleton<DivisionManager>.Instance.CurrentDivision.Category)
      {
        case DivisionModel.DivisionCategory.Bronze:
          color = BronzeColor;
          break;
        case DivisionModel.DivisionCategory.Silver:
          color = SilverColor;
          break;
        case DivisionModel.DivisionCategory.Gold:
          color = GoldColor;
          break;
        default:
          color = DefaultColor;
          break;
      }
    }

    // background is optional; without it the computed color is dropped.
    if (background != null)
    {
      background.color = color;
    }
  }
  #endregion
  #region Public Methods
  public virtual void OpenInventoryPopup()
  {
    // The player is stored before navigation, so it is already in place when the popup opens.
    Blackboard.Instance.UserPlayer = playerModel;
    Singleton<WindowManager>.Instance.NavigateTo(WindowId.InventoryPopup);
  }
  #endregion
}
