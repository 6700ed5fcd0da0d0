/*
 * Runs one tab of an inventory category bar. Init binds it to an InventorySelector, a category key
 * and an icon. Select tells the selector to switch and widens the tab before revealing its label,
 * and Unselect cancels that tween, hides the label and narrows the tab again. The unseen badge is
 * optional and is refreshed per category.
 */
#pragma warning disable
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ElmeNex.Core.Utils;

public class InventoryCategoryButton : MonoBehaviour
{
    #region FIELDS

#pragma warning disable 0649
    [SerializeField]
    private Button button;
    [SerializeField]
    private Image buttonImage;
    [SerializeField]
    private Image iconImage;
    [SerializeField]
    private BadgeManager unseenBadge;
    [SerializeField]
    private Sprite selectedButtonSprite;
    [SerializeField]
    private Sprite unselectedButtonSprite;
    [SerializeField]
    private Text buttonLabel;
    [SerializeField]
    private LayoutElement layoutElement;
#pragma warning restore 0649

    private InventorySelector inventorySelector;
    private string category;

    #endregion
    #region PROPERTIES

    public string Category
    {
        get
        {
            return this.category;
        }
    }

    #endregion

    #region METHODS

    public void Init(InventorySelector inventorySelector, string category, Sprite categoryIcon)
    {
        this.inventorySelector = inventorySelector;
        this.category = category;
        this.iconImage.sprite = categoryIcon;

        // The "Type" category gets a larger minimum size, and inside this branch the ternary
        // always yields the key "PLAYERS".
        if (category == "Type")
        {
            layoutElement.minWidth = 325;
            layoutElement.minHeight = 140;
            buttonLabel.text = Localization.Get((category != "Type" ? category : "Players".ToUpper()));
        }
        else
        {
            buttonLabel.text = Localization.Get(category);
        }

        if (this.unseenBadge != null)
        {
            unseenBadge.Init();
            unseenBadge.Refresh(category);
        }
    }


    public void RefreshUnseenBadge(string category)
    {
        if (this.unseenBadge != null)
        {
            unseenBadge.Refresh(category);
        }
    }

    public void Select()
    {
        inventorySelector.ChangeCategory(category);
        this.buttonImage.color = new Color32(79, 224, 0, 255);      

        // Only the width is tweened, to 300 over 0.25 s; the current minHeight is passed back so
        // the height stays, and the label appears only when the tween completes.
        layoutElement.DOMinSize(new Vector2(300, layoutElement.minHeight), 0.25f).OnComplete(()=> 
            {
                buttonLabel.gameObject.SetActive(true);
            });
        
    }

    public void Unselect()
    {        
        this.buttonImage.color = new Color32(79, 79, 79, 255);      
        // Killing the running tween first means a Select still in progress never reaches its
        // OnComplete, so the label cannot reappear after being hidden.
        layoutElement.DOKill();
        buttonLabel.gameObject.SetActive(false);

        layoutElement.DOMinSize(new Vector2(170, layoutElement.minHeight), 0.25f);
    }

    public void Disable()
    {
        this.button.interactable = false;
    }

    public void Enable()
    {
        this.button.interactable = true;
    }

    #endregion
}
#pragma warning restore
