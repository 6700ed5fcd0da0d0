/*
 * The game save: a first start makes a new game and saves it, a later start loads it, and a damaged
 * save is dropped for its backup or, without one, for a new game.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests.Start
{
    public class SaveTests
    {
        private static HeadSoccerSlot Slot
        {
            get { return Blackboard.Instance.slot; }
        }

        [Fact]
        public void SavedSlotIsLoadedOnTheNextStart()
        {
            StartWorld.StartAtMain();
            Assert.Equal(1, Slot.AppStartedCounter);
            Assert.True(File.Exists(StartWorld.DataFile("HeadSoccer.dat")));

            Slot.Money = 1234;
            Slot.Gold = 56;
            StartWorld.Save();
            StartWorld.Restart();

            Assert.Equal(2, Slot.AppStartedCounter);
            Assert.Equal(1234, Slot.Money);
            Assert.Equal(56, Slot.Gold);
        }

        [Fact]
        public void DamagedSaveFallsBackToTheBackupThenToANewGame()
        {
            StartWorld.StartAtMain();
            Slot.Money = 1000;
            StartWorld.Save();
            Slot.Money = 2000;
            StartWorld.Save();

            File.WriteAllText(StartWorld.DataFile("HeadSoccer.dat"), "damaged");
            StartWorld.Restart();
            Assert.Equal(1000, Slot.Money);

            File.WriteAllText(StartWorld.DataFile("HeadSoccer.dat"), "damaged");
            File.WriteAllText(StartWorld.DataFile("HeadSoccer.dat.bak"), "damaged");
            StartWorld.Restart();
            Assert.Equal(1, Slot.AppStartedCounter);
            Assert.NotEqual(1000, Slot.Money);
        }
    }
}
