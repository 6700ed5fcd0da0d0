/*
 * Dictionary of SkillSetDataStore values keyed by int. Its three constructors only forward to the
 * base, giving an empty, a seeded or a pre-sized instance.
 */
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Collections;

[DataClass("HSISD", 5u, 5u)]
public sealed class IntegerSkillSetDictionary : DataContainerDictionary<int, SkillSetDataStore>
{

#region CONSTRUCTORS

    public IntegerSkillSetDictionary() { }
    public IntegerSkillSetDictionary(System.Collections.Generic.IDictionary<int, SkillSetDataStore> dictionary) : base(dictionary) { }
    public IntegerSkillSetDictionary(int capacity) : base(capacity) { }
}
#endregion
