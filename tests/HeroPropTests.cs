/*
 * Each test builds a host without starting a battle and sends one JSON request: input 6 for one
 * hero's props and power, answered as 1101; input 28 for a team's power, answered as 1103; and
 * input 29 for equipment power, answered as 1104. Hero builds the hero JSON around a given
 * equipment list, Treasure adds the treasure part and commander, and Prop picks one prop value by
 * id from an answer.
 */
using LitJson;
using Xunit;

namespace GameLogic.Tests
{
    /// <summary>
    /// Hero props and power the host asks for outside a battle, on the shipped rows of hero 157:
    /// equipment 1000001/1000002, treasure part 1000111, star talent 1, commander 1000201 with card
    /// 1000211, fetter 1000301, atlas group 1000401 and institute skill 1000501.
    /// </summary>
    public class HeroPropTests
    {
        const string Treasure = "\"treasureInfo\":{\"SlotData\":{\"PartSlots\":[{\"Id\":1000111,\"Star\":1,\"Level\":1}]}},"
            + "\"commanderInfo\":{\"Commander\":{\"DescId\":1000201,\"Level\":1,\"Slots\":[1000211]}}";

        static string Hero(string equipment)
        {
            return "{\"Dbhero\":{\"DescId\":157,\"SerialNum\":1,\"Level\":1,\"Star\":1,\"StarTalentByteArray\":[1],"
                + "\"Fetter\":[{\"Id\":1000301,\"Value\":0}]},\"Equipment\":[" + equipment + "],"
                + "\"Atlas\":[{\"Id\":1000401,\"Value\":1}],\"Institute\":[{\"Id\":1000501,\"Value\":1}],\"LineupPos\":2}";
        }

        const string TwoPieces = "{\"DescId\":1000001,\"Level\":1},{\"DescId\":1000002,\"Level\":1}";

        static long Prop(JsonData output, int id)
        {
            foreach (JsonData one in output["heroProp"])
            {
                if ((int)one["id"] == id)
                {
                    return (long)one["value"];
                }
            }
            // -1 marks a prop missing from the answer, so an absent id fails the equality checks
            // instead of matching 0.
            return -1;
        }

        [Fact]
        public void CalcHeroPropAddsEverySource()
        {
            BattleHost host = new BattleHost();
            host.Input(6, "{\"seq\":1,\"heroInfo\":" + Hero(TwoPieces) + "," + Treasure + "}");

            JsonData output = JsonMapper.ToObject(Assert.Single(host.Of(1101)));
            // HpMax 1200 base + 120 level growth + 300 armor + 100 part + 200 commander + 100 fetter
            // + 50 institute skill.
            Assert.Equal(2070, Prop(output, 2));
            // Atk 100 base + 10 level growth + 40 weapon + 20 part + 15 star talent + 10 atlas + 5
            // institute level.
            Assert.Equal(200, Prop(output, 3));
            // Def 30 base + 3 level growth + 10 armor + 5 part + 8 commander card; CriRate 100 base
            // + 50 part.
            Assert.Equal(56, Prop(output, 4));
            Assert.Equal(150, Prop(output, 7));
            // (2070/10 + 56*5) + 200*3*1225/1000.
            Assert.Equal(1222, (long)output["power"]);
            // Traced: 2070/10 = 207 and 56*5 = 280 give 487; 200*3 = 600, and 600*1225/1000 gives
            // 735; 487 + 735 = 1222. Prop 29 carries the same number.
            Assert.Equal(1222, Prop(output, 29));
        }

        /// <summary>
        /// Talent step 1 (tests/rows) raises spell 10012 in its first slot and gives 50 BaseAtk in
        /// its second.
        /// </summary>
        [Fact]
        public void TalentStepGivesItsPropRewardOnly()
        {
            BattleHost host = new BattleHost();
            // TalentSteps is slipped in after Star by text replacement, so Hero's JSON must keep
            // "Star":1 followed by a comma.
            host.Input(6, "{\"seq\":2,\"heroInfo\":" + Hero(TwoPieces).Replace("\"Star\":1,", "\"Star\":1,\"TalentSteps\":1,") + "," + Treasure + "}");

            // The 200 Atk of the first test plus the step's 50 BaseAtk gives 250; the spell raise
            // in the first slot adds no prop.
            Assert.Equal(250, Prop(JsonMapper.ToObject(Assert.Single(host.Of(1101))), 3));
        }

        [Fact]
        public void CalcTeamPowerGrowsWithEquipment()
        {
            BattleHost host = new BattleHost();
            host.Input(28, "{\"seq\":3,\"type\":1,\"heroInfos\":[" + Hero(TwoPieces) + "]," + Treasure + "}");
            host.Input(28, "{\"seq\":4,\"type\":1,\"heroInfos\":[" + Hero("{\"DescId\":1000001,\"Level\":1}") + "]," + Treasure + "}");

            // Answers come back in the order sent: seq 3 first with both pieces, then seq 4 with
            // 1000001 alone.
            JsonData two = JsonMapper.ToObject(host.Of(1103)[0]);
            JsonData one = JsonMapper.ToObject(host.Of(1103)[1]);
            Assert.Equal(3, (int)two["seq"]);
            Assert.Equal(1, (int)two["type"]);
            Assert.Equal(1222, (long)two["power"]);
            // Without 1000002, its 40 weapon Atk is gone: 160*3*1225/1000 = 588, plus the
            // unchanged 487, gives 1075.
            Assert.Equal(1075, (long)one["power"]);
        }

        [Fact]
        public void CalcEquipPowerAnswersTheSeq()
        {
            BattleHost host = new BattleHost();
            host.Input(29, "{\"seq\":5}");

            // With no hero or equipment given, the power is 0 and the answer echoes the seq.
            Assert.Equal("{\"seq\":5,\"power\":0}", Assert.Single(host.Of(1104)));
        }

        [Fact]
        public void UnknownHeroGetsAnEmptyAnswer()
        {
            BattleHost host = new BattleHost();
            // DescId 999 has no hero row, so the answer keeps the seq but zeroes the rest and
            // lists no props or spells.
            host.Input(6, "{\"seq\":6,\"heroInfo\":{\"Dbhero\":{\"DescId\":999,\"Level\":1,\"Star\":1}}}");

            JsonData output = JsonMapper.ToObject(Assert.Single(host.Of(1101)));
            Assert.Equal(6, (int)output["seq"]);
            Assert.Equal(0, (int)output["descId"]);
            Assert.Equal(0, (long)output["power"]);
            Assert.Equal(0, output["heroProp"].Count);
            Assert.Equal(0, output["heroSpell"].Count);
        }
    }
}
