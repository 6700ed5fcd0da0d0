/*
 * Shows one subcategory tab of the inventory selector. Selecting it tells the selector to switch
 * subcategory and tints the button; unselecting only restores the tint.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventorySubcategoryButton : MonoBehaviour
{
    [SerializeField]
    private Image buttonImage;
    [SerializeField]
    private Color _selectedColor;
    [SerializeField]
    private Color _unselectedColor;
    [SerializeField]
    private Text subcategoryName;
    [SerializeField]
    private Image subcategoryIcon;
    
    private InventorySelector inventorySelector;
    private string subcategory;

    public void Init(InventorySelector inventorySelector, string category, string subcategory, Sprite subcategoryIcon)
    {
        // A subcategory with the same name as its category gets no button. The object is hidden
        // before the selector is stored, and the activeSelf checks in Select and Unselect keep the
        // hidden button from being used.
        if (category.Equals(subcategory))
        {
            gameObject.SetActive(false);
            return;
        }
        this.inventorySelector = inventorySelector;
        this.subcategory = subcategory;
        this.subcategoryIcon.sprite = subcategoryIcon;
        subcategoryName.text = subcategory;
        subcategoryName.gameObject.SetActive(false);
    }

    public void Select()
    {
        if (gameObject.activeSelf)
        {
            inventorySelector.ChangeSubcategory(subcategory);
            buttonImage.color = _selectedColor;
        }
    }

    public void Unselect()
    {
        if (gameObject.activeSelf)
        {
            buttonImage.color = _unselectedColor;
        }
    }
}
