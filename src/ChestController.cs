/*
 * Fills the reward chest's quantity label, name label and image from a reward, plays the chest
 * sound and closes the popup through WindowManager. Skill rewards use the skill image; inventory
 * and power-up rewards share the inventory image. All three reuse TextQty and TextSkill. SetAmount
 * changes only the quantity.
 */
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class ChestController : MonoBehaviour
{
    public Text TextQty;
    public Text TextSkill;
    public RawImage ImageSkill;
    public RawImage ImageInventory;

    public void CloseRewardPopup()
    {
        Singleton<WindowManager>.Instance.Back(false);
    }

    public void SetSkill(RewardEditorModel reward)
    {
        ImageSkill.texture = reward.getImage().texture;
        TextQty.text = reward.amount.ToString();
        TextSkill.text = reward.SkillName;
    }

    public void SetInventory(RewardEditorModel reward)
    {
        ImageInventory.texture = reward.getImage().texture;
        TextQty.text = reward.amount.ToString();
        TextSkill.text = reward.InventoryName;
    }

    /// <summary>
    /// Differs from SetInventory only in taking the name from PowerUpName.
    /// </summary>
    public void SetPowerUp(RewardEditorModel reward)
    {
        ImageInventory.texture = reward.getImage().texture;
        TextQty.text = reward.amount.ToString();
        TextSkill.text = reward.PowerUpName;
    }

    public void SetAmount(int amount)
    {
        TextQty.text = amount.ToString();
    }

    public void PlaySound()
    {
        Singleton<SoundManager>.Instance.playSfx("sfx_hsc_ui_chest");
    }

}
