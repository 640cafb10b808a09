/*
 * Runs tower defence battles from example/td.json, switching mainland by text replacement. Each
 * battle puts a hero out with input 16, naming the card's objId, and reads events 1050 to 1053 and
 * the end event 1006.
 */
using LitJson;
using Xunit;

namespace GameLogic.Tests
{
    /// <summary>
    /// Tower defence on the shipped mainland 900001 (example/td.json): a tower, hero cards 2 (cost 5)
    /// and 3 (cost 8), initCost 10, two goblin waves.
    /// </summary>
    public class TowerDefenceTests
    {
        static BattleHost StartTD(string mainlandId = "900001")
        {
            BattleHost host = new BattleHost();
            // The replacement needs the exact text with one space after the colon. Without a match
            // the battle runs on 900001.
            string info = BattleHost.ExampleFile("td.json").Replace("\"MainlandId\": 900001", "\"MainlandId\": " + mainlandId);
            host.Send(InputMsgType.InitBattle, new InputMsgInitBattle { battleInfo = info });
            host.Send(InputMsgType.StartBattle);
            return host;
        }

        [Fact]
        public void TDBattleWithAHeroOutWinsThroughBothWaves()
        {
            BattleHost host = StartTD();
            // The first 1052 event lists both cards.
            Assert.Equal(2, JsonMapper.ToObject(host.Of(1052)[0])["cardList"].Count);
            host.Frames(30);
            host.Input(16, "{\"objId\":2}");
            host.Frames(1400);

            JsonData heroOut = JsonMapper.ToObject(host.Of(1053)[0]);
            Assert.Equal(0, (int)heroOut["ret"]);
            // Card 2 costs 5, as the hero-out reply shows.
            Assert.Equal(5, (int)heroOut["costValue"]);
            // Both waves give one 1050 and one 1051 event each.
            Assert.Equal(2, host.Of(1050).Count);
            Assert.Equal(2, host.Of(1051).Count);
            string end = Assert.Single(host.Of(1006));
            Assert.Equal(1, (int)JsonMapper.ToObject(end)["battleStats"]["Result"]);
        }

        /// <summary>
        /// Mainland 1900001 is 900001 with no wait after a wave: the last wave still ends the battle.
        /// </summary>
        [Fact]
        public void TDBattleWithNoWaitEndsAfterTheLastWave()
        {
            BattleHost host = StartTD("1900001");
            host.Frames(30);
            host.Input(16, "{\"objId\":2}");
            host.Frames(1400);

            Assert.Equal(2, host.Of(1051).Count);
            string end = Assert.Single(host.Of(1006));
            Assert.Equal(1, (int)JsonMapper.ToObject(end)["battleStats"]["Result"]);
        }

        [Fact]
        public void HeroOutIsRefusedWithoutTheCostOrTheCard()
        {
            BattleHost host = StartTD();
            // Card 2 costs 5 of the initial 10, leaving 5.
            host.Input(16, "{\"objId\":2}");
            // Card 3 costs 8, which is more than the 5 left, so ret is -1.
            host.Input(16, "{\"objId\":3}");
            // Card 2 has already been played, so it is refused as well.
            host.Input(16, "{\"objId\":2}");

            Assert.Equal(new[] { 0, -1, -1 }, host.Of(1053).ConvertAll(json => (int)JsonMapper.ToObject(json)["ret"]));
            Assert.Equal(5, AIScriptBattle.GetBattle().tdData.costValue);
            // The second card list leaves card 3 first, after card 2 is played.
            Assert.Equal(3, (int)JsonMapper.ToObject(host.Of(1052)[1])["cardList"][0]["objId"]);
        }
    }
}
