/*
 * One skill of a player: its type, its level (1 to MaxValue) and the upgrade that raises it by one.
 */
using System;

[Serializable]
public class Skill
{
    /// <summary>
    /// The order is the order of SkillSet.Skills and of the skill views indexed by type.
    /// </summary>
    public enum SkillType
    {
        Speed,
        Kick,
        Jump,
        Dash,
        PowerUp
    }

    public const int MIN_LEVEL = 1;
    public const int MAX_LEVEL = 10;

    public SkillType Type;
    public int CurrentLevel = MIN_LEVEL;
    public int MaxValue = MAX_LEVEL;

    public Skill()
    {
    }

    public Skill(SkillType type, int level = MIN_LEVEL, int maxValue = MAX_LEVEL)
    {
        Type = type;
        MaxValue = maxValue;
        CurrentLevel = Math.Max(MIN_LEVEL, Math.Min(level, maxValue));
    }

    public bool CanUpgrade
    {
        get { return CurrentLevel < MaxValue; }
    }

    /// <summary>
    /// The localized name shown beside the skill (SPEED, KICK, JUMP, DASH, POWERUP).
    /// </summary>
    public string ShortName
    {
        get { return Localization.Get(Type.ToString().ToUpperInvariant()); }
    }

    /// <summary>
    /// Raises the level by one; false when the skill is at its maximum.
    /// </summary>
    public bool Upgrade()
    {
        if (!CanUpgrade)
        {
            return false;
        }

        CurrentLevel++;
        return true;
    }

    /// <summary>
    /// The level as a part of the maximum, 0..1.
    /// </summary>
    public float GetPercentage()
    {
        return MaxValue > 0 ? (float)CurrentLevel / MaxValue : 0f;
    }
}
