/*
 * Save data declared for the framework tests: a user with one kind of slot holding every kind of
 * member the serializers write, and a resolver that always loads side B.
 */
using System;
using System.Collections.Generic;
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Serialization.Conflict;
using ElmeNex.Core.SaveGame.Data;
using ElmeNex.Core.Utils;

namespace Tests.Framework
{
    public enum TestKind
    {
        None,
        Striker,
        Keeper
    }

    [DataClass("TUSER", 0, 0)]
    public class TestUser : UserData
    {
        [Data("Nick", 0, "")]
        public string Nick;
    }

    [DataClass("TSLOT", 0, 1)]
    public class TestSlot : DataContainer
    {
        [Data("Money", 0, 500)]
        protected CryptedData<int> _money;

        [Data("Name", 0, "PLAYER")]
        public string Name;

        [Data("Kind", 1, TestKind.Striker)]
        public TestKind Kind;

        [Data("When")]
        public DateTime When;

        [Child("Scores")]
        public List<int> Scores;

        [Child("Teams")]
        public Dictionary<string, int> Teams;

        [Child("Best")]
        public TestItem Best;

        public int Money
        {
            get { return _money.StoredValue; }
            set { _money.StoredValue = value; }
        }
    }

    [DataClass("TITEM", 0, 0)]
    public class TestItem : DataContainer
    {
        [Data("Level", 0, 1)]
        public int Level;
    }

    /// <summary>
    /// The same token as TestItem at a version TestItem does not know yet.
    /// </summary>
    [DataClass("TITEM", 0, 5)]
    public class FutureTestItem : DataContainer
    {
        [Data("Level", 0, 1)]
        public int Level;
    }

    public class PickBResolver : DefaultConflictResolver
    {
        protected override void Resolve(ConflictData dataA, ConflictData dataB)
        {
            if (dataB.UseSerializer)
            {
                ChooseB();
            }
            else
            {
                ChooseA();
            }
        }
    }
}
