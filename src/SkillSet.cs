/*
 * The five skills of a player (speed, kick, jump, dash, power-up): their levels, averages,
 * upgrades and the money spent on them. Kept in BinaryFormatter saves, so the upgrade event,
 * whose listeners are views, is not serialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class SkillSet
{
    public delegate void OnSkillSetUpgradedHandler(Skill.SkillType type);

    [field: NonSerialized]
    public event OnSkillSetUpgradedHandler OnSkillSetUpgrade;

    public Skill Speed = new Skill(Skill.SkillType.Speed);
    public Skill Kick = new Skill(Skill.SkillType.Kick);
    public Skill Jump = new Skill(Skill.SkillType.Jump);
    public Skill Dash = new Skill(Skill.SkillType.Dash);
    public Skill PowerUp = new Skill(Skill.SkillType.PowerUp);

    /// <summary>
    /// Keys of each skill in Constants.skillPricesList, by Skill.SkillType.
    /// </summary>
    private static readonly string[] PriceKeys = { "speed", "kick", "jump", "dash", "power" };

    public SkillSet()
    {
    }

    /// <summary>
    /// Every skill at the given level (clamped to the skill's range).
    /// </summary>
    public SkillSet(int level)
    {
        foreach (Skill skill in Skills)
        {
            skill.CurrentLevel = Mathf.Clamp(level, Skill.MIN_LEVEL, skill.MaxValue);
        }
    }

    public SkillSet(SkillSet skillSet)
    {
        if (skillSet != null)
        {
            CopyFrom(skillSet.Skills);
        }
    }

    public SkillSet(SkillSetDataStore store)
    {
        if (store != null)
        {
            CopyFrom(store.Skills.Select(s => new Skill((Skill.SkillType)s.Type, s.CurrentLevel, s.MaxValue)));
        }
    }

    /// <summary>
    /// The skills in Skill.SkillType order.
    /// </summary>
    public List<Skill> Skills
    {
        get { return new List<Skill> { Speed, Kick, Jump, Dash, PowerUp }; }
    }

    /// <summary>
    /// The mean level of the five skills (1..10).
    /// </summary>
    public float Average
    {
        get { return (float)Skills.Average(s => s.CurrentLevel); }
    }

    /// <summary>
    /// The mean level on the rating scale shown to the user: ten points a level (10..100).
    /// </summary>
    public int ExtrapolatedAverage
    {
        get { return Mathf.RoundToInt(Average * 10f); }
    }

    public bool CanUpgrade
    {
        get { return Skills.Any(s => s.CanUpgrade); }
    }

    /// <summary>
    /// The money the upgrades from level 1 to the current levels cost, at the prices of
    /// Constants.skillPricesList (the price of an upgrade is found at the level it starts from).
    /// </summary>
    public int UpgradesCost
    {
        get
        {
            int cost = 0;
            foreach (Skill skill in Skills)
            {
                for (int level = Skill.MIN_LEVEL; level < skill.CurrentLevel && level < Constants.skillPricesList.Count; level++)
                {
                    cost += Constants.skillPricesList[level][PriceKeys[(int)skill.Type]];
                }
            }
            return cost;
        }
    }

    public void UpgradeSpeed() { Upgrade(Speed); }
    public void UpgradeKick() { Upgrade(Kick); }
    public void UpgradeJump() { Upgrade(Jump); }
    public void UpgradeDash() { Upgrade(Dash); }
    public void UpgradePowerUp() { Upgrade(PowerUp); }

    /// <summary>
    /// Random levels for a generated player of that tier: each skill two levels wide per tier
    /// (Tier1 levels 1-2 ... Tier5 levels 9-10).
    /// </summary>
    public void GenerateRandomSkillSetForTier(Tiers tier)
    {
        int lowest = Skill.MIN_LEVEL + 2 * (int)tier;
        foreach (Skill skill in Skills)
        {
            skill.CurrentLevel = Mathf.Clamp(UnityEngine.Random.Range(lowest, lowest + 2), Skill.MIN_LEVEL, skill.MaxValue);
        }
    }

    /// <summary>
    /// A copy with the same levels and no listeners.
    /// </summary>
    public SkillSet Copy()
    {
        return new SkillSet(this);
    }

    private void Upgrade(Skill skill)
    {
        if (skill.Upgrade() && OnSkillSetUpgrade != null)
        {
            OnSkillSetUpgrade(skill.Type);
        }
    }

    private void CopyFrom(IEnumerable<Skill> skills)
    {
        foreach (Skill skill in skills)
        {
            Skill own = Skills[(int)skill.Type];
            own.MaxValue = skill.MaxValue;
            own.CurrentLevel = skill.CurrentLevel;
        }
    }
}
