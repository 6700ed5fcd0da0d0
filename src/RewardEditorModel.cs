/*
 * Describes one chapter reward from the admin data and grants it. Which kind of reward it is comes
 * from the first non-empty field in the order coin, skill, power, elementEditor; Currency,
 * AdminID, getImage, getType, Get and ToString all test in that same order. Item-backed kinds look
 * their InventoryItem up in the inventory database on each property access, with nothing cached.
 */
using System;
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;

/// <summary>
///  @description Information about the shop with data from AdminPanel and Edit Shop
/// </summary>
/// 
[Serializable]
public class RewardEditorModel : RewardModel
{
    /// <summary>
    /// Win count at which this reward applies; ChapterModel.Victory logs the reward when the
    /// chapter's count equals this value.
    /// </summary>
    public int level;
    public string coin;
    public string skill;
    public string power;
    public string elementEditor;   

    private const char CHARSEPARATOR = '-';

    /// <summary>
    /// Quantity credited for coin and skill rewards; power and element rewards add one item
    /// whatever this holds.
    /// </summary>
    public int amount;
    public RewardEditorModel(int level)
    {
        this.level = level;
    }

    public Currency Currency
    {
        get
        {
            // A non-empty coin that is neither Money nor Gold returns None rather than falling
            // through to the other fields; for example, coin "Gold" with a skill also set still
            // gives Gold.
            if (!string.IsNullOrEmpty(coin))
            {
                if (coin == Currency.Money.ToString())
                {
                    return Currency.Money;
                }
                if (coin == Currency.Gold.ToString())
                {
                    return Currency.Gold;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(skill))
                {
                    return Currency.Skills;
                }
                if (!string.IsNullOrEmpty(power))
                {
                    return Currency.PowerUp;
                }
                if (!string.IsNullOrEmpty(elementEditor))
                {
                    return Currency.PlayerEditor;
                }
            }

            return Currency.None;
        }
    }

    /// <summary>
    /// Coin rewards report the coin string itself; the other kinds report the administrationId of
    /// the looked-up item, and an all-empty reward gives an empty string.
    /// </summary>
    public string AdminID
    {
        get
        {
            string adminID = string.Empty;

            if (!string.IsNullOrEmpty(coin))
            {
                adminID = coin;
            }
            else if (!string.IsNullOrEmpty(skill))
            {
                adminID = SkillItem.administrationId;
            }

            else if (!string.IsNullOrEmpty(power))
            {
                adminID = PowerUpInventoryItem.administrationId;
            }
            else if (!string.IsNullOrEmpty(elementEditor))
            {
                adminID = InventoryItem.administrationId;
            }
            return adminID;
        }
    }
    /// <summary>
    /// InventoryName, SkillName and PowerUpName dereference the looked-up item directly, so each
    /// needs its own field to be set and to resolve in the database.
    /// </summary>
    public string InventoryName
    {
        get
        {
            return InventoryItem.name;
        }
    }
    public string SkillName
    {
        get
        {
            return SkillItem.name;
        }
    }

    public string PowerUpName
    {
        get
        {
            return PowerUpInventoryItem.name;
        }
    }

    private InventoryItem PowerUpInventoryItem
    {
        get
        {
            if (string.IsNullOrEmpty(power))
            {
                return null;
            }

            return Singleton<InventoryManager>.Instance.Database.GetItem(power);
        }
    }
    /// <summary>
    /// Foot elements use the database's zoomed variant, which getImage picks when elementEditor
    /// contains "foot".
    /// </summary>
    private InventoryItem Foot
    {
        get
        {
            if (string.IsNullOrEmpty(elementEditor))
            {
                return null;
            }
            return Singleton<InventoryManager>.Instance.Database.GetZoomedItem(elementEditor); 
        }
    }
    private InventoryItem InventoryItem
    {
        get
        {
            if (string.IsNullOrEmpty(elementEditor))
            {
                return null;
            }

            return Singleton<InventoryManager>.Instance.Database.GetItem(elementEditor);
        }
    }

    private InventoryItem SkillItem
    {
        get
        {
            if (string.IsNullOrEmpty(skill))
            {
                return null;
            }
            return Singleton<InventoryManager>.Instance.Database.GetItem(skill);
        }
    }

    /// <summary>
    /// Builds a Resources path from the reward kind and loads it as a Sprite; coins map to fixed
    /// sprite paths, items use their resourcePath, and a coin string other than Money or Gold
    /// leaves the path null.
    /// </summary>
    public Sprite getImage()
    {
        string path = null;

        Sprite image = null;
        if (!string.IsNullOrEmpty(coin))
        {
            if (coin == Currency.Money.ToString())
            {
                path = "Sprites/Coins3";
            }
            else if (coin == Currency.Gold.ToString())
            {
                path = "Sprites/Gem3";
            }
        }
        else if (!string.IsNullOrEmpty(skill))
        {
            path = SkillItem.resourcePath;
        }
        else if (!string.IsNullOrEmpty(power))
        {
            path = PowerUpInventoryItem.resourcePath;
        }
        else if (!string.IsNullOrEmpty(elementEditor))
        {
            if (elementEditor.Contains("foot"))
            {
                path = Foot.resourcePath;
            }
            else
            {
                path = InventoryItem.resourcePath;
            }
        }      


        // A path that loads nothing also returns null, so callers get null both for an unknown
        // kind and for a missing asset.
        if (path != null)
        {
            Debug.Log("item path " + path + " level " + level);
            
            image = (Sprite)Resources.Load(path, typeof(Sprite));
            if (image != null)
            {
                return image;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns a kind label for the first non-empty field, or null when all four are empty.
    /// </summary>
    public string getType()
    {
        string path = null;
        if (!string.IsNullOrEmpty(coin))
        {
            path ="coin";
        }
        else if (!string.IsNullOrEmpty(skill))
        {
            path = "skill";
        }
        else if (!string.IsNullOrEmpty(power))
        {
            path = "power";
        }
        else if (!string.IsNullOrEmpty(elementEditor))
        {
            path = "elementEditor";
        }
        return path;
    }

    /// <summary>
    /// Applies the reward to the player's stores; skill, power and element rewards save the
    /// blackboard afterwards, while coin rewards are not followed by a Save here.
    /// </summary>
    public void Get()
    {
        if (!string.IsNullOrEmpty(coin))
        {
            Debugger.LogInfo(string.Format("Adding {0}. Amount: {1}.", coin, amount));
            // Coins go through the currency manager as a non-IAP addition; any other coin string
            // is only logged.
            if (coin == Currency.Money.ToString())
            {
                Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add, Currency.Money, amount, CurrencyContext.NoIAP);
            }
            else if (coin == Currency.Gold.ToString())
            {
                Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add, Currency.Gold, amount, CurrencyContext.NoIAP);
            }
        }
        else if (!string.IsNullOrEmpty(skill))
        {
            Debugger.LogInfo(string.Format("Adding {0}. Amount: {1}.", skill, amount));

            // Skill ids map by exact string to the names used by AddFreeSkills; an unknown id
            // throws before Save runs, so nothing is persisted for it.
            switch (skill)
            {
                case "inventory-skill-speed":
                    Singleton<Blackboard>.Instance.AddFreeSkills("Speed", amount);
                    break;
                case "inventory-skill-jump":
                    Singleton<Blackboard>.Instance.AddFreeSkills("Jump", amount);
                    break;
                case "inventory-skill-kick":
                    Singleton<Blackboard>.Instance.AddFreeSkills("Kick", amount);
                    break;
                case "inventory-skill-dash":
                    Singleton<Blackboard>.Instance.AddFreeSkills("Dash", amount);
                    break;
                case "inventory-skill-power up":
                    Singleton<Blackboard>.Instance.AddFreeSkills("Power Up", amount);
                    break;
                default:
                    throw new NotImplementedException("Unable to add skill: " + skill);
            }

            Singleton<Blackboard>.Instance.Save(0);
        }
        else if (!string.IsNullOrEmpty(power))
        {
            Debugger.LogInfo(string.Format("Adding {0}. Amount: {1}.", power, amount));

            // The item is added to the inventory and also to the slot's UnseenInventory with a
            // count of 1.
            Singleton<InventoryManager>.Instance.AddItem(PowerUpInventoryItem);
            Singleton<Blackboard>.Instance.slot.UnseenInventory.AddItem(PowerUpInventoryItem, 1);
            Singleton<Blackboard>.Instance.Save(0);
        }
        else if (!string.IsNullOrEmpty(elementEditor))
        {
            Debugger.LogInfo(string.Format("Adding {0}. Amount: {1}.", elementEditor, amount));

            Singleton<InventoryManager>.Instance.AddItem(InventoryItem);
            Singleton<Blackboard>.Instance.slot.UnseenInventory.AddItem(InventoryItem, 1);
            Singleton<Blackboard>.Instance.Save(0);
        }
    }

    /// <summary>
    /// Example: amount 5 with coin "Gold" gives "Got 5 units of Gold"; an all-empty reward ends
    /// with "units of ".
    /// </summary>
    public override string ToString()
    {
        string description = string.Format("Got {0} units of ", amount);

        if (!string.IsNullOrEmpty(coin))
        {
            description += coin;
        }
        else if (!string.IsNullOrEmpty(skill))
        {
            description += skill;
        }
        else if (!string.IsNullOrEmpty(power))
        {
            description += power;
        }
        else if (!string.IsNullOrEmpty(elementEditor))
        {
            description += elementEditor;
        }
        return description;
    }
}
