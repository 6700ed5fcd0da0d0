/*
 * One entry of the inventory database (InventoryManagerDatabase.Items): its tag ID, the asset it
 * shows, its price and its selection state in the editor/inventory views. Using a skill item
 * upgrades that skill of the user's player.
 */
using System;
using ElmeNex.Core.Utils;

[Serializable]
public class InventoryItem
{
    public enum States
    {
        Unselected,
        Selected,
        Available,
        Equipped
    }

    /// <summary>What the item costs: the currency, how much of it, and its price tier.</summary>
    [Serializable]
    public class Price
    {
        public Currency currency;
        public int quantity;
        public PriceTier tier;
    }

    public string name;
    public string administrationId;
    public InventoryItemID inventoryItemID = new InventoryItemID();
    /// <summary>When it has tags, buying the item grants every database item compatible with it.</summary>
    public InventoryItemID relatedBy = new InventoryItemID();
    public string resourcePath;
    public int units = 1;
    public bool consumable;
    public Price buyPrice = new Price();
    public States state;
    public States initialState;

    public InventoryItem()
    {
    }

    public InventoryItem(InventoryItemID inventoryItemID)
    {
        this.inventoryItemID = inventoryItemID;
    }

    public InventoryItemID InventoryItemId
    {
        get { return inventoryItemID; }
        set { inventoryItemID = value; }
    }

    /// <summary>
    /// A skill item upgrades that skill of the user's player and stores the new skills; other
    /// items have nothing to do when used.
    /// </summary>
    public void Use()
    {
        if (!inventoryItemID.Contains("Category", "Skill"))
        {
            return;
        }

        SkillSet skills = Singleton<Blackboard>.Instance.UserPlayer.UserSkills;
        switch (inventoryItemID.GetTagValue("Element").Replace(" ", string.Empty))
        {
            case "Speed":
                skills.UpgradeSpeed();
                break;
            case "Kick":
                skills.UpgradeKick();
                break;
            case "Jump":
                skills.UpgradeJump();
                break;
            case "Dash":
                skills.UpgradeDash();
                break;
            case "PowerUp":
                skills.UpgradePowerUp();
                break;
            default:
                return;
        }
        Singleton<Blackboard>.Instance.UpgradeSkill();
    }

    /// <summary>A selected (previewed) item goes back to the state it had before.</summary>
    public void DiscardPreview()
    {
        if (state == States.Selected)
        {
            state = initialState;
        }
    }

    public void ResetState()
    {
        state = initialState;
    }
}
