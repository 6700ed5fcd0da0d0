/*
 * Runs one skill's upgrade row on the skills screen. Init resolves the inventory item from three
 * serialized tags, UpdateController switches the row between a priced, free or maxed state, and
 * UpdateNextExperience shows the XP value for the skill's current level. While subscribed to the
 * user's skill set, each upgrade event for this row's skill restarts the bounce animation. Each
 * Subscribe adds one handler and each Unsubscribe removes one, so unpaired calls leave extra
 * handlers or none.
 */
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class SkillController : MonoBehaviour
{
    [SerializeField]
    private GameObject Text;
    [SerializeField]
    private RectTransform TextMaxPosition;
    [SerializeField]
    private RectTransform TextOriginalPosition;
    [SerializeField]
    private GameObject buyButton;
    [SerializeField]
    private Text price;
    [SerializeField]
    private GameObject maxLabel;
    [SerializeField]
    private string itemType;
    [SerializeField]
    private string itemCategory;
    /// <summary>
    /// Must equal a Skill.SkillType name once spaces are removed, e.g. "Power Up" matches PowerUp;
    /// it drives both event filtering and the XP lookup.
    /// </summary>
    [SerializeField]
    private string itemElement;
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private Text Experience;
    [SerializeField]
    private Image unseenBadge;
    [SerializeField]
    private RectTransform Star;
    [SerializeField]
    private BadgeManager _badge;
    public RectTransform StarInitialPosition;
    [HideInInspector]
    public InventoryItem item;
    [SerializeField]
    private float worldInstanceOffset = 12f;
    private Tweener tween;
    [SerializeField]
    private List<ParticleSystem> unlockLevelEffect = new List<ParticleSystem>();
    public AudioClip upgradeSkillAudioClip;

    public void Unsubscribe()
    {
        Singleton<Blackboard>.Instance.UserPlayer.UserSkills.OnSkillSetUpgrade -= this.OnOnSkillUpgrade;
    }

    public void Subscribe()
    {
        Singleton<Blackboard>.Instance.UserPlayer.UserSkills.OnSkillSetUpgrade += new SkillSet.OnSkillSetUpgradedHandler(this.OnOnSkillUpgrade);
    }

    private void OnOnSkillUpgrade(Skill.SkillType type)
    {
        // Events for other skills are ignored. Playing at normalized time 0 on layer 0 restarts
        // the bounce even if it is already running.
        if (type.ToString() != this.itemElement.Replace(" ", string.Empty))
        {
            return;
        }
        this.animator.Play("Bounce", 0, 0f);
    }

    public void Init()
    {
        List<Tag> tags = new List<Tag>();
        tags.Add(new Tag("Type", this.itemType));
        tags.Add(new Tag("Category", this.itemCategory));
        tags.Add(new Tag("Element", this.itemElement));
        // The item is assigned before the badge check, so it is set even when no badge is wired.
        this.item = Singleton<InventoryManager>.Instance.Database.GetItem(new InventoryItemID(tags), false);

        if (_badge == null)
        {
            return;
        }
        _badge.Init();

        _badge.Refresh();
    }

    public void InstantiateEffects(int position)
    {
        foreach (ParticleSystem system in this.unlockLevelEffect)
        {
            // Toggling the object off and on restarts an effect that is already playing. The
            // upgrade clip is requested once per system in the list, so an empty list plays
            // neither effects nor sound.
            system.gameObject.SetActive(false);
            system.gameObject.SetActive(true); //This to assure the particle system plays.
            this.PlayUpgradeAudio();
            system.Play();
        }
    }

    public void UpdateController(int currentLevel, int maxLevel, string skillKey, bool itsFree = false)
    {
        if (currentLevel < maxLevel)
        {
            // SetMax(false) also hides the badge, which is why the free branch below shows it
            // again afterwards.
            this.SetMax(false);
            // The price is read even for free or legacy upgrades, so skillPricesList needs an
            // entry for currentLevel and skillKey whenever the skill is below max.
            int upgradePrice = Constants.skillPricesList[currentLevel][skillKey];
            this.UpdateNextExperience();
            // N0 formats with digit grouping and no decimals in the Blackboard's culture, e.g.
            // 12500 as 12,500 or 12.500 depending on the culture.
            this.SetText(Singleton<Blackboard>.Instance.slot.UsingLegacyExp || itsFree ? Localization.Get("FREE") : upgradePrice.ToString("N0", CultureInfo.CreateSpecificCulture(Singleton<Blackboard>.Instance.SpecificCulture())));
            if (itsFree)
            {
                if (_badge == null)
                {
                    return;
                }
                _badge.gameObject.SetActive(true);
                _badge.Init();
                _badge.Refresh();
            }
            else if (_badge != null)
            {
                _badge.gameObject.SetActive(false);
            }
        }
        else
        {
            this.SetMax(true);
        }
    }

    private void UpdateNextExperience()
    {
        int index = -1;
        string skillName = this.itemElement.Replace(" ", string.Empty);
        int count = Singleton<Blackboard>.Instance.config.serverDataSave.SkillXP.Count;
        if (skillName == Skill.SkillType.Speed.ToString())
        {
            index = Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Speed.CurrentLevel;
        }
        else
        {
            if (skillName == Skill.SkillType.Jump.ToString())
            {
                index = Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Jump.CurrentLevel;
            }
            else
            {
                if (skillName == Skill.SkillType.Kick.ToString())
                {
                    index = Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Kick.CurrentLevel;
                }
                else
                {
                    if (skillName == Skill.SkillType.Dash.ToString())
                    {
                        index = Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Dash.CurrentLevel;
                    }
                    else
                    {
                        if (skillName == Skill.SkillType.PowerUp.ToString())
                        {
                            index = Singleton<Blackboard>.Instance.UserPlayer.UserSkills.PowerUp.CurrentLevel;
                        }
                    }
                }
            }
        }
        // Clamps the level into the list: with 5 XP entries, level 7 reads entry 4, and an
        // unmatched skill name stays at -1 and reads entry 0. With an empty list the index ends at
        // -1 and the text is left unchanged.
        if (index < 0)
        {
            index = 0;
        }
        else
        {
            if (index >= count)
            {
                index = count - 1;
            }
        }
        if (index >= 0 && Singleton<Blackboard>.Instance.config.serverDataSave.SkillXP != null && count > index)
        {
            this.Experience.text = Singleton<Blackboard>.Instance.config.serverDataSave.SkillXP[index].ToString();
        }
    }

    public void SetText(string price)
    {
        // The parameter shadows the price field, so this.price is the Text component; a null
        // string logs an error and keeps the old text.
        if (price != null)
        {
            this.price.text = price;
        }
        else
        {
            DG.Tweening.Core.Debugger.LogError("Price not setted as text variable.");
        }
    }

    public void PlayUpgradeAudio()
    {
        if (this.upgradeSkillAudioClip != null)
        {
            Singleton<SoundManager>.Instance.playSfx(this.upgradeSkillAudioClip, 1f, false);
        }
    }

    public void SetMax(bool max)
    {
        this.buyButton.SetActive(!max);
        this.maxLabel.SetActive(max);
        this.Experience.gameObject.SetActive(!max);
        this.Star.gameObject.SetActive(!max);
        if (max)
        {
            this.Text.transform.localPosition = new Vector3(this.TextMaxPosition.transform.localPosition.x, this.TextMaxPosition.transform.localPosition.y, this.TextMaxPosition.transform.localPosition.z);
        }
        else
        {
            this.Text.transform.localPosition = new Vector3(this.TextOriginalPosition.transform.localPosition.x, this.TextOriginalPosition.transform.localPosition.y, this.TextOriginalPosition.transform.localPosition.z);
        }

        if (_badge == null)
        {
            return;
        }
        // The badge is hidden in both states; only UpdateController's free branch turns it back
        // on.
        _badge.gameObject.SetActive(false);
    }
}
