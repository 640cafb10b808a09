/*
 * Round-trips the generated battle message types through LitJson's JsonMapper and checks that
 * every field set on the way in, down to hero equipment, comes back unchanged, while fields the
 * JSON leaves out keep their default lists and nested messages. The second test treats EffectType
 * as a value that can index an array, be cast from a table integer, compare equal to a named
 * member, and print either that member's name or the bare number.
 */
using LitJson;
using ProtoCSClass;
using Xunit;

namespace GameLogic.Tests
{
    public class ProtoJsonTests
    {
        /// <summary>
        /// Writes straight into hero.Dbhero, so a new HeroInfo has to come with its nested hero
        /// record already created.
        /// </summary>
        static HeroInfo NewHero(int descId, int serialNum, int level, int star, int lineupPos, int posX, int posZ)
        {
            HeroInfo hero = new HeroInfo();
            hero.Dbhero.DescId = descId;
            hero.Dbhero.SerialNum = serialNum;
            hero.Dbhero.Level = level;
            hero.Dbhero.Star = star;
            hero.LineupPos = lineupPos;
            hero.PosX = posX;
            hero.PosZ = posZ;
            return hero;
        }

        [Fact]
        public void BattleInfoAllKeepsSideAHeroesThroughJson()
        {
            BattleInfoAll info = new BattleInfoAll();
            info.BattleId = 42;
            info.Type = CSBattleType.Arena;
            info.MainlandId = 10201;
            info.RandomSeed = 123456;
            info.HerosA.List.Add(NewHero(157, 1, 30, 4, 2, 1500, -2500));
            info.HerosA.List.Add(NewHero(203, 2, 45, 5, 5, -3000, 4000));
            // Only the second hero gets equipment, so the round trip must keep each hero's list
            // apart rather than share one.
            info.HerosA.List[1].Dbhero.Equipment.Add(new IDValue32() { Id = 1, Value = 9001 });

            string json = JsonMapper.ToJson(info);
            BattleInfoAll back = JsonMapper.ToObject<BattleInfoAll>(json);

            Assert.Equal(42UL, back.BattleId);
            Assert.Equal(CSBattleType.Arena, back.Type);
            Assert.Equal(10201, back.MainlandId);
            Assert.Equal(123456, back.RandomSeed);
            // HerosB is never filled, and after the round trip it must still be an empty list
            // rather than null.
            Assert.Empty(back.HerosB.List);
            Assert.Equal(2, back.HerosA.List.Count);

            HeroInfo first = back.HerosA.List[0];
            Assert.Equal(157, first.Dbhero.DescId);
            Assert.Equal(1, first.Dbhero.SerialNum);
            Assert.Equal(30, first.Dbhero.Level);
            Assert.Equal(4, first.Dbhero.Star);
            Assert.Equal(2, first.LineupPos);
            Assert.Equal(1500, first.PosX);
            Assert.Equal(-2500, first.PosZ);

            HeroInfo second = back.HerosA.List[1];
            Assert.Equal(203, second.Dbhero.DescId);
            Assert.Equal(45, second.Dbhero.Level);
            Assert.Equal(5, second.Dbhero.Star);
            Assert.Equal(5, second.LineupPos);
            Assert.Equal(-3000, second.PosX);
            Assert.Equal(4000, second.PosZ);
            Assert.Single(second.Dbhero.Equipment);
            Assert.Equal(9001, second.Dbhero.Equipment[0].Value);

            // Nested messages the JSON leaves out keep their non-null defaults.
            BattleInfoAll sparse = JsonMapper.ToObject<BattleInfoAll>("{\"MainlandId\":7}");
            Assert.Equal(7, sparse.MainlandId);
            Assert.NotNull(sparse.HerosA.List);
            // The null check reaches three messages deep, so every nested message on that path
            // must be created even though the JSON names only MainlandId.
            Assert.NotNull(sparse.CommanderInfoA.Commander.Slots);
        }

        [Fact]
        public void EffectTypeIndexesAsIntAndPrintsItsName()
        {
            // The array has 212 slots so that the highest value checked below, 211, is still a
            // valid index; the EffectType goes in as an index with no cast.
            int[] slots = new int[212];
            slots[EffectType.Damage] = 1;
            Assert.Equal(1, slots[1]);

            // Casting a table integer gives a value equal to the named member, and that value
            // prints the member's name.
            EffectType fromTable = (EffectType)23;
            Assert.True(fromTable == EffectType.CreateBullet);
            Assert.Equal("CreateBullet", fromTable.ToString());
            // A number with no named member prints as its digits.
            Assert.Equal("114", ((EffectType)114).ToString());
            Assert.Equal(211, EffectType.SummonZpzMine);
        }
    }
}
