/*
 * Save record of a SkillSet: one SkillDataStore per skill.
 */
using System.Collections.Generic;
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;

[DataClass("HSSKILLSET", 5, 5)]
public class SkillSetDataStore : DataContainer
{
    [Child("Skills", 5)]
    public List<SkillDataStore> Skills = new List<SkillDataStore>();

    public SkillSetDataStore()
    {
    }

    /// <summary>
    /// Adds one SkillDataStore for each skill, in the order that skillSet.Skills gives them. The
    /// parameterless constructor leaves the list empty.
    /// </summary>
    public SkillSetDataStore(SkillSet skillSet)
    {
        foreach (Skill skill in skillSet.Skills)
        {
            Skills.Add(new SkillDataStore(skill));
        }
    }
}
