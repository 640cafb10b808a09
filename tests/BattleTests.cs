/*
 * Runs whole battles from battle.json and checks the event log they leave. RunBlade rewrites the
 * first side-A hero's level and star in the input JSON before init, then requires a side-A win.
 * FirstBladeHit reads the first hit of that hero on goblin 3 with spell 10011. The last test shows
 * that a battle whose mainland is missing from the tables never starts.
 */
using LitJson;
using Xunit;

namespace GameLogic.Tests
{
    public class BattleTests
    {
        [Fact]
        public void ShippedBattleRunsToAWinner()
        {
            BattleHost host = new BattleHost();
            host.Send(InputMsgType.InitBattle, new InputMsgInitBattle { battleInfo = BattleHost.ExampleFile("battle.json") });
            host.Send(InputMsgType.StartBattle);
            host.Frames(600);

            // Two 1004 events and two 1003 events appear, with exactly one 1006 whose Result is 1.
            Assert.Equal(2, host.Of(1004).Count);
            Assert.NotEmpty(host.Of(1001));
            Assert.Equal(2, host.Of(1003).Count);
            string end = Assert.Single(host.Of(1006));
            Assert.Equal(1, (int)JsonMapper.ToObject(end)["battleStats"]["Result"]);
        }

        static BattleHost RunBlade(int level, int star)
        {
            JsonData info = JsonMapper.ToObject(BattleHost.ExampleFile("battle.json"));
            // Edits the first entry of HerosA.List before the JSON reaches InitBattle; the rest of
            // battle.json stays as shipped.
            info["HerosA"]["List"][0]["Dbhero"]["Level"] = level;
            info["HerosA"]["List"][0]["Dbhero"]["Star"] = star;
            BattleHost host = new BattleHost();
            host.Send(InputMsgType.InitBattle, new InputMsgInitBattle { battleInfo = info.ToJson() });
            host.Send(InputMsgType.StartBattle);
            host.Frames(600);
            Assert.Equal(1, (int)JsonMapper.ToObject(Assert.Single(host.Of(1006)))["battleStats"]["Result"]);
            return host;
        }

        static int FirstBladeHit(BattleHost host)
        {
            // Matches an exact substring, so it depends on the field order of the event JSON.
            // Damage is negative, so it is negated to give a positive size.
            return -(int)JsonMapper.ToObject(host.Of(1001).Find(j => j.Contains("\"attackId\":1,\"targetId\":3,\"spellId\":10011")))["damage"];
        }

        /// <summary>
        /// Blade's level and star pick its growth in HeroStarLevelPropDesc: 1200 base hp plus 120000
        /// growth times 1000 (level 1, star 1) or 75000 (level 50, star 3) per million.
        /// </summary>
        [Fact]
        public void HigherLevelAndStarGiveMoreHpAndHarderHits()
        {
            BattleHost low = RunBlade(1, 1);
            BattleHost high = RunBlade(50, 3);

            // 120000 * 1000 / 1000000 = 120, and 1200 + 120 = 1320 maxHp.
            Assert.Equal(1320, (int)JsonMapper.ToObject(low.Of(1004)[0])["heros"][0]["maxHp"]);
            // 120000 * 75000 / 1000000 = 9000, and 1200 + 9000 = 10200 maxHp.
            Assert.Equal(10200, (int)JsonMapper.ToObject(high.Of(1004)[0])["heros"][0]["maxHp"]);
            Assert.True(FirstBladeHit(high) > 5 * FirstBladeHit(low));
        }

        [Fact]
        public void BattleOnAnUnknownMainlandNeverEnds()
        {
            BattleHost host = new BattleHost();
            // Mainland 99999 has no row, so mainlandDesc stays null. No hero enters and no end
            // event comes within 30 frames.
            host.Send(InputMsgType.InitBattle, new InputMsgInitBattle { battleInfo = "{\"BattleId\":5,\"MainlandId\":99999,\"Type\":1}" });
            host.Send(InputMsgType.StartBattle);
            host.Frames(30);

            Assert.Null(AIScriptBattle.GetBattle().mainlandDesc);
            Assert.Empty(host.Of(1004));
            Assert.Empty(host.Of(1006));
        }
    }
}
