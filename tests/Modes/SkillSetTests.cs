/*
 * The rules of a player's skills: upgrades up to the maximum, what they cost, the averages shown
 * and compared by the modes, the skills of generated players, and the save of a skill set.
 */
using System.Collections.Generic;
using Xunit;

namespace Tests.Modes
{
    /// <summary>
    /// A new SkillSet starts every skill at level 1, and SkillSet(n) starts every skill at level n,
    /// as the assertions below show.
    /// </summary>
    public class SkillSetTests
    {
        [Fact]
        public void UpgradeRaisesOneSkillUpToItsMaximumAndTellsListeners()
        {
            SkillSet skills = new SkillSet();
            List<Skill.SkillType> upgraded = new List<Skill.SkillType>();
            skills.OnSkillSetUpgrade += type => upgraded.Add(type);

            // Twelve upgrades from level 1 reach the cap of 10 after nine; the last three change
            // nothing and raise no event, so exactly nine events arrive.
            for (int i = 0; i < 12; i++)
            {
                skills.UpgradeKick();
            }

            Assert.Equal(10, skills.Kick.CurrentLevel);
            Assert.Equal(9, upgraded.Count);
            Assert.All(upgraded, type => Assert.Equal(Skill.SkillType.Kick, type));
            // Upgrading one skill leaves the others at their starting level.
            Assert.Equal(1, skills.Speed.CurrentLevel);
            Assert.True(skills.CanUpgrade);
            // A set built with level 99 reports that no skill can be upgraded.
            Assert.False(new SkillSet(99).CanUpgrade);
        }

        [Fact]
        public void UpgradesCostIsTheSumOfThePricesOfEachLevelBought()
        {
            SkillSet skills = new SkillSet();
            skills.UpgradeSpeed();
            skills.UpgradeSpeed();
            skills.UpgradePowerUp();

            // Each price is indexed by the level being upgraded from: speed 1→2 costs entry [1]
            // and 2→3 costs entry [2], while power 1→2 costs entry [1].
            int expected = Constants.skillPricesList[1]["speed"] + Constants.skillPricesList[2]["speed"] + Constants.skillPricesList[1]["power"];
            Assert.Equal(expected, skills.UpgradesCost);
            Assert.Equal(0, new SkillSet().UpgradesCost);
        }

        [Fact]
        public void AveragesFollowTheLevelsAndCopiesAreIndependent()
        {
            SkillSet skills = new SkillSet(4);
            skills.UpgradeSpeed();

            // Five skills at level 4 with one raised to 5 give (4 * 4 + 5) / 5 = 4.2; the
            // extrapolated average is that value times 10, which is 42, and speed's percentage is
            // 5 / 10 = 0.5.
            Assert.Equal(4.2f, skills.Average, 3);
            Assert.Equal(42, skills.ExtrapolatedAverage);
            Assert.Equal(0.5f, skills.Speed.GetPercentage(), 3);

            // The copy has its own skills, so upgrading its jump leaves the original's jump at 4.
            SkillSet copy = skills.Copy();
            copy.UpgradeJump();
            Assert.Equal(4, skills.Jump.CurrentLevel);
            Assert.Equal(5, copy.Jump.CurrentLevel);
        }

        [Theory]
        [InlineData(Tiers.Tier1, 1, 2)]
        [InlineData(Tiers.Tier3, 5, 6)]
        [InlineData(Tiers.Tier5, 9, 10)]
        public void GeneratedPlayersGetTheLevelsOfTheirTier(Tiers tier, int lowest, int highest)
        {
            PlayerModel player = new PlayerModel();
            // Tier levels are drawn at random, so 20 draws check that every result stays inside
            // the tier's two-level range.
            for (int i = 0; i < 20; i++)
            {
                player.SetSkillsForTier(tier);
                Assert.All(player.CPUSkills.Skills, skill => Assert.InRange(skill.CurrentLevel, lowest, highest));
            }
        }

        [Fact]
        public void ASkillSetWithListenersGoesThroughTheBinarySave()
        {
            SkillSet skills = new SkillSet(3);
            // Dash is raised from 3 to 4 so the loaded set can be told apart from a set with one
            // uniform level.
            skills.UpgradeDash();
            skills.OnSkillSetUpgrade += type => { };

            // The saved player shares its skill set with the views that listen to it.
            PlayerModelDynamic player = new PlayerModelDynamic(7, skills, new InventoryItemDynamic());
            string saved = PlayerModelDynamic.ToStringSerialization(new List<PlayerModelDynamic> { player });
            List<PlayerModelDynamic> loaded = PlayerModelDynamic.FromStringDeserialization(saved);

            Assert.Equal(4, loaded[0].UserSkills.Dash.CurrentLevel);
            Assert.Equal(3, loaded[0].UserSkills.Speed.CurrentLevel);
            // The loaded set must still upgrade, from 4 to 5, as a newly built one would.
            loaded[0].UserSkills.UpgradeDash();
            Assert.Equal(5, loaded[0].UserSkills.Dash.CurrentLevel);
        }
    }
}
