/*
 * Animates an item's zoom preview. Init links the element button, shrinks the preview to zero
 * scale and loads a zoom sprite found through the item's asset. ZoomIn, ZoomOut and the forced
 * variants only set a direction and a flag. Update then grows or shrinks the image at a fixed rate
 * each frame until it reaches full or zero scale, and hides it after a shrink. In toggle mode one
 * ZoomIn call alternates between zooming in and out.
 */
using System;
using System.Collections.Generic;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class InventoryElementZoomButton : MonoBehaviour
{
    [SerializeField]
    protected Image ZoomImage;
    [SerializeField]
    protected Image ZoomDetail;

    public Button Button;
    public bool IsToggle;
    [SerializeField] protected float ZoomSpeed = 1f;

    protected bool IsZooming = false;
    protected InventoryElementButton ParentElementButton = null;
    protected Sprite ZoomSprite;
    /// <summary>
    /// +1 grows the preview towards full scale and -1 shrinks it towards zero; Update multiplies
    /// each step by it.
    /// </summary>
    protected float ZoomSign = 1f;

    private UISelectableExtension SelectableExtension;

    public bool IsInitialized { get; protected set; }

    /// <summary>
    /// Runs only once unless forceInit is true, so calling it again on an initialised button keeps
    /// the current zoom state and sprite.
    /// </summary>
    public virtual void Init(InventoryElementButton parent, bool forceInit = false)
    {
        if (!IsInitialized || forceInit)
        {
            IsZooming = false;
            IsInitialized = true;

            if (Button != null)
            {
                SelectableExtension = Button.GetComponent<UISelectableExtension>();
            }

            ParentElementButton = parent;
            ZoomSign = 1f;
            ZoomImage.transform.localScale = Vector3.zero;

            // LoadImage reads ParentElementButton, so it must come after the assignment above;
            // SetImage then shows whatever sprite it found.
            LoadImage();
            SetImage();
        }
    }

    public void Update()
    {
        if (IsInitialized && IsZooming)
        {
            Vector3 localScale = ZoomImage.transform.localScale;

            if ((ZoomSign > 0 && localScale != Vector3.one) || (ZoomSign < 0 && localScale != Vector3.zero))
            {
                float deltaTime = Time.deltaTime;
                
                // With ZoomSpeed 1 and a 0.02 s frame the scale rises by 0.02 per frame, so a full
                // zoom in takes about 50 frames.
                localScale += Vector3.one * (deltaTime * ZoomSpeed * ZoomSign);

                // Only the x component is tested, since all three change together. Clamping makes
                // the scale land exactly on zero or one, which the equality checks above need in
                // order to stop.
                if (localScale.x <= 0f)
                {
                    localScale = Vector3.zero;
                }
                else if (localScale.x >= 1f)
                {
                    localScale = Vector3.one;
                }

                ZoomImage.transform.localScale = localScale;
                ZoomImage.rectTransform.localScale = localScale;
            }
            else
            {
                Debug.Log("[InventoryElementZoomButton] Stop Zooming");
                IsZooming = false;

                if (ZoomSign < 0)
                {
                    ZoomImage.gameObject.SetActive(false);
                }
            }
        }
    }

    public virtual void ZoomIn()
    {
        if (IsToggle)
        {
            ZoomImage.gameObject.SetActive(true);

            // In toggle mode a fully zoomed-in preview zooms out; from any other scale, including
            // mid-shrink, it turns back to zooming in.
            if (ZoomSign == 1 && ZoomImage.transform.localScale == Vector3.one)
            {
                Debug.Log("[InventoryElementZoomButton] Start Zooming Out");
                ForcedZoomOut();
            }
            else
            {
                Debug.Log("[InventoryElementZoomButton] Start Zooming In");
                ForcedZoomIn();
            }
        }
        else
        {
            ForcedZoomIn();
        }
    }

    public virtual void ZoomOut()
    {
        // Only non-toggle buttons react here; toggle buttons zoom out through ZoomIn.
        if (!IsToggle)
        {
            Debug.Log("[InventoryElementZoomButton] Start Zooming Out");
            ForcedZoomOut();
        }
    }

    public virtual void ForcedZoomIn()
    {
        ZoomImage.gameObject.SetActive(true);

        if (ZoomImage.transform.localScale != Vector3.one)
        {
            IsZooming = true;
            ZoomSign = 1f;
        }
    }

    public virtual void ForcedZoomOut()
    {
        if (ZoomImage.transform.localScale != Vector3.zero)
        {
            IsZooming = true;
            ZoomSign = -1f;
        }
    }

    public virtual void ResetZoom()
    {
        if (IsInitialized)
        {
            // Snaps to zero scale with no animation and leaves the image's active state unchanged.
            IsZooming = false;
            ZoomSign = 1f;
            ZoomImage.transform.localScale = Vector3.zero;
        }
    }

    public virtual void LoadImage()
    {
        AssetData inventoryItemData =
            Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetAsset(
                ParentElementButton.assetData.AssetId);

        if (inventoryItemData != null)
        {
            // The zoom sprite sits under a sibling asset ID with the same type, category and
            // element plus a Zoom tag list. If either lookup fails, ZoomSprite keeps its previous
            // value.
            AssetID dependentAssetId = new AssetID(inventoryItemData.AssetId.Type, inventoryItemData.AssetId.Category, inventoryItemData.AssetId.Element, new List<string>{"Zoom"});
            AssetData zoomAssetData = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetAsset(dependentAssetId);
            if (zoomAssetData != null)
            {
                ZoomSprite = Resources.Load<Sprite>(zoomAssetData.ResourcePath);
            }
        }
    }

    public virtual void SetImage()
    {
        if (ZoomDetail != null)
        {
            // A null override makes the Image fall back to its own sprite.
            ZoomDetail.overrideSprite = ZoomSprite;
        }
    }

    public virtual void SetInteractable(bool interactable)
    {
        if (Button != null)
        {
            Button.interactable = interactable;
        }

        if(SelectableExtension != null)
        {
            SelectableExtension.enabled = interactable;
        }
    }
}
