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

            Assert.Equal(2, host.Of(1004).Count);
            Assert.NotEmpty(host.Of(1001));
            Assert.Equal(2, host.Of(1003).Count);
            string end = Assert.Single(host.Of(1006));
            Assert.Equal(1, (int)JsonMapper.ToObject(end)["battleStats"]["Result"]);
        }

        [Fact]
        public void BattleOnAnUnknownMainlandNeverEnds()
        {
            BattleHost host = new BattleHost();
            host.Send(InputMsgType.InitBattle, new InputMsgInitBattle { battleInfo = "{\"BattleId\":5,\"MainlandId\":99999,\"Type\":1}" });
            host.Send(InputMsgType.StartBattle);
            host.Frames(30);

            Assert.Null(AIScriptBattle.GetBattle().mainlandDesc);
            Assert.Empty(host.Of(1004));
            Assert.Empty(host.Of(1006));
        }
    }
}
