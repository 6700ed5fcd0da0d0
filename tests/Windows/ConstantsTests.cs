/*
 * The fixed tables as the game reads them: power-ups found by their two-digit id (the slot's
 * default selection among them), leagues and cups a new slot copies, skill prices and values for
 * every level a skill can reach, and server tables replacing the built-in ones.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests.Windows
{
    public class ConstantsTests
    {
        [Fact]
        public void PowerUpsAreFoundByTwoDigitIdAndByName()
        {
            // 13.ToString("D2") gives the two-digit id "13". The entry found by that id must be
            // the same one found by its privateName, and the Distinct count checks that no two
            // entries share a privateName.
            Dictionary<string, string> selected = Constants.powerUpsDictionary.First(p => p["id"].Equals(13.ToString("D2")));
            Assert.Equal(selected, Constants.powerUpsDictionary.First(p => p["privateName"].Equals(selected["privateName"])));
            Assert.Equal(Constants.powerUpsDictionary.Count, Constants.powerUpsDictionary.Select(p => p["privateName"]).Distinct().Count());
            Assert.Contains("English", Constants.knownLanguages);
        }

        [Fact]
        public void LeaguesAndCupsAreNewPlayableListsOnEachRead()
        {
            // Each read of leagues and tournaments should build a new list, so setting
            // leagues[0].won below must not show up in a second read.
            List<LeagueCup> leagues = Constants.leagues;
            List<TournamentCup> cups = Constants.tournaments;

            Assert.Equal(9, leagues.Count);
            Assert.Equal(9, cups.Count);
            // Each league has a positive, even number of matches and each cup has 8, 16 or 32. The
            // first league starts open, and every cup after the first is locked behind a positive
            // price.
            Assert.All(leagues, l => Assert.True(l.matches > 0 && l.matches % 2 == 0));
            Assert.All(cups, c => Assert.Contains(c.matches, new[] { 8, 16, 32 }));
            Assert.False(leagues[0].locked);
            Assert.True(cups.Skip(1).All(c => c.locked && c.unlockprice > 0));
            Assert.Equal("World", leagues[8].name);
            // The award lists hold one entry per league and one per cup, so the counts must match.
            Assert.Equal(Constants.awardsLeagueList.Count, leagues.Count);
            Assert.Equal(Constants.awardsTournamentList.Count, cups.Count);

            leagues[0].won = true;
            Assert.False(Constants.leagues[0].won);
        }

        [Fact]
        public void SkillTablesCoverEveryLevelAndServerTablesReplaceThem()
        {
            // skillPricesList has MAX_LEVEL entries indexed from zero, so the top level's prices
            // sit at index MAX_LEVEL - 1 and must be higher than those at index 1.
            Assert.Equal(Skill.MAX_LEVEL, Constants.skillPricesList.Count);
            Assert.All(new[] { "speed", "kick", "jump", "dash", "power" }, key => Assert.True(Constants.skillPricesList[Skill.MAX_LEVEL - 1][key] > Constants.skillPricesList[1][key]));
            foreach (Constants.SkillValues table in new[] { Constants.userSkills, Constants.aiValues })
            {
                // Both tables must key every stat by level numbers written as strings, counting
                // MAX_LEVEL of them from MIN_LEVEL. If MIN_LEVEL were 1 and MAX_LEVEL 10, the keys
                // would be "1" through "10".
                Assert.All(new[] { "SPEED", "JUMP", "DASH", "POWERUP", "KICK_X", "KICK_Y", "HEAD_X", "HEAD_Y" },
                    key => Assert.Equal(Enumerable.Range(Skill.MIN_LEVEL, Skill.MAX_LEVEL).Select(l => l.ToString()), table[key].Keys));
            }
            Assert.True(Constants.userSkills["SPEED"]["10"] > Constants.userSkills["SPEED"]["1"]);

            // AddRange overwrites an existing key instead of failing. SPEED's inner table is
            // replaced, so "1" reads 2, and JUMP is added, which gives two keys in all.
            Constants.SkillValues values = new Constants.SkillValues { { "SPEED", new Dictionary<string, float> { { "1", 1f } } } };
            values.AddRange(new Dictionary<string, Dictionary<string, float>> { { "SPEED", new Dictionary<string, float> { { "1", 2f } } }, { "JUMP", new Dictionary<string, float>() } });
            Assert.Equal(2f, values["SPEED"]["1"]);
            Assert.Equal(2, values.Count);
        }
    }
}
