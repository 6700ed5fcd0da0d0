/*
 * Save record for one skill. The Skill constructor copies its Type as an int, its CurrentLevel and
 * its MaxValue. The empty constructor leaves MaxValue at 10.
 */
using System;
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Utils;
using UnityEngine;

[DataClass("HSSKILLDATA", 5, 5)]
public class SkillDataStore : DataContainer
{
    public int Type;
    public int CurrentLevel;
    public int MaxValue = Skill.MAX_LEVEL;

    public SkillDataStore() { }

    public SkillDataStore(Skill skill)
    {
        Type = (int)skill.Type;
        CurrentLevel = skill.CurrentLevel;
        MaxValue = skill.MaxValue;
    }
}
