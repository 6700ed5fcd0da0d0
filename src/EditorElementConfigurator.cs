/*
 * Sets up one editor grid button as an asset, delete or skin option and applies it when pressed.
 * Each Set method records the button type and asset and sets the thumbnail. Asset and delete
 * buttons also place the selection highlight according to the asset's category. Select uses the
 * stored type to change Blackboard's editor player. It then saves a snapshot of that player to the
 * slot and refreshes the renderer when the editor window is current. One Set method must run
 * before Select.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditorElementConfigurator : MonoBehaviour
{
    public Image partImage;
    public Image selectedImage;
    public RectTransform selectedImageTransform;

    private AssetData asset;
    private ButtonType buttonType;

    #region Fashion

    public void SetAsset(AssetData asset)
    {
        buttonType = ButtonType.Asset;
        this.asset = asset;
        partImage.sprite = Resources.Load<Sprite>(asset.ResourcePath);

        SetPositions(asset);
    }

    /// <summary>
    /// Shows the given sprite instead of loading the asset's own, but keeps the asset so that
    /// Select knows which category to remove.
    /// </summary>
    public void SetDelete(AssetData asset, Sprite sprite)
    {
        buttonType = ButtonType.Delete;
        this.asset = asset;
        partImage.sprite = sprite;
        SetPositions(asset);
    }

    #endregion

    #region Skin

    /// <summary>
    /// Skin buttons skip SetPositions, so their highlight keeps its existing position and size.
    /// </summary>
    public void SetSkin(AssetData asset)
    {
        buttonType = ButtonType.Skin;
        this.asset = asset;
        partImage.sprite = Resources.Load<Sprite>(asset.ResourcePath);
    }

    #endregion

    /// <summary>
    /// Categories not listed here leave the highlight transform as it is.
    /// </summary>
    private void SetPositions(AssetData asset)
    {
        switch (asset.assetID.Category)
        {
            case "Hair":
                SetImagePosition(new Vector2(0f, -15f), new Vector2(230f, 230f));
                break;
            case "Eyes":
                SetImagePosition(new Vector2(-10f, -30f), new Vector2(230f, 150f));
                break;
            case "Nose":
                SetImagePosition(new Vector2(-15f, -5f), new Vector2(150f, 230f));
                break;
            case "Mouth":
                SetImagePosition(new Vector2(-25f, 50f), new Vector2(200f, 230f));
                break;
            case "Beard":
                SetImagePosition(new Vector2(-5f, 20f), new Vector2(230f, 230f));
                break;
        }
    }

    public void SetImagePosition(Vector2 position, Vector2 dimensions)
    {
        selectedImageTransform.localPosition = position;
        selectedImageTransform.sizeDelta = dimensions;
    }

    #region VISUAL_SELECTION

    /// <summary>
    /// Throws if no sprite has been assigned to partImage.
    /// </summary>
    public string GetPartTextureName()
    {
        return partImage.sprite.name;
    }

    /// <summary>
    /// Only alpha changes, so the highlight stays active and keeps its layout while invisible.
    /// </summary>
    public void MarkAsSelected()
    {
        selectedImage.color = new Color(1f, 1f, 1f, 1f);
    }

    public void MarkAsNoSelected()
    {
        selectedImage.color = new Color(1f, 1f, 1f, 0f);
    }

    #endregion

    #region SELECTION

    public void Select()
    {
        switch (buttonType)
        {
            case ButtonType.Skin:
                // Uses the first variation of the asset ID, so Variations must hold at least one
                // entry.
                Blackboard.Instance.EditorPlayer.ChangeSkinColor(
                    HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase, asset.assetID.Variations[0]);
                break;
            case ButtonType.Asset:
                Blackboard.Instance.EditorPlayer.AddEditorElement(
                    HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase, asset, true);
                break;
            case ButtonType.Delete:
                // Removes the asset's whole category, for example every "Hair" part, not just this
                // one asset.
                Blackboard.Instance.EditorPlayer.RemovePart(new System.Collections.Generic.List<string>
                {
                    asset.assetID.Category
                });
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }

        // A fresh snapshot after each change keeps the slot in step with the edited player.
        Blackboard.Instance.slot.EditorPlayerStore = new PlayerModelStore(Blackboard.Instance.EditorPlayer);

        // The refresh needs both checks: the current window must be the editor, and its logic must
        // actually be an EditorLogic.
        if (WindowManager.Instance.CurrentWindow.WindowId == WindowId.Editor)
        {
            EditorLogic currentLogic = WindowManager.Instance.CurrentWindow.WindowLogic as EditorLogic;
            if (currentLogic != null)
                currentLogic.RefreshPlayerRenderer();
        }
    }

    #endregion

    private enum ButtonType
    {
        Skin,
        Asset,
        Delete
    }
}
