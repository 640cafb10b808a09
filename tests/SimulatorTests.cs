using LitJson;
using ProtoCSClass;
using Xunit;

namespace GameLogic.Tests
{
    public class SimulatorTests
    {
        /// <summary>
        /// example/simulate.json: Blade and Cleric with quality 1 equipment, the treasure run and
        /// star phase 1 on side A against a bare Cleric on side B, started the way the host does.
        /// </summary>
        [Fact]
        public void SimulatorRequestRunsToAWinner()
        {
            BattleHost host = new BattleHost();
            CsBattleSimulatorReq req = SerializeObj.DeSerialize<CsBattleSimulatorReq>(BattleHost.ExampleFile("simulate.json"));
            BattleInfoAll info = BattleSimulatorSvc.GetBattleInfoBySimulatorReq(req);
            Assert.Equal(CSBattleType.Simulator, info.Type);
            Assert.Equal(2, info.HerosA.List[0].Equipment.Count);
            Assert.Equal(1000111, Assert.Single(info.TreasureInfoA.SlotData.PartSlots).Id);
            // Star phase 1 sets talent 1 of hero 157 to level 1.
            Assert.Equal(1, info.HerosA.List[0].Dbhero.StarTalentByteArray[0]);

            host.Send(InputMsgType.InitBattle, new InputMsgInitBattle { battleInfo = SerializeObj.Serialize(info) });
            host.Send(InputMsgType.StartBattle);
            host.Frames(900);

            JsonData sideB = JsonMapper.ToObject(host.Of(1004)[1])["heros"][0];
            Assert.Equal(2, (int)sideB["side"]);
            Assert.Equal(2, (int)sideB["linePos"]);
            Assert.Equal(22000, (int)sideB["posZ"]);
            string end = Assert.Single(host.Of(1006));
            Assert.Equal(1, (int)JsonMapper.ToObject(end)["battleStats"]["Result"]);
        }

        /// <summary>
        /// A commander stands on side A with the props of MonsterPropDesc 10001 and
        /// MonsterFeatureDesc 1002, and its CommanderPropDesc row adds 200 HpMax to each hero.
        /// </summary>
        [Fact]
        public void CommanderJoinsWithItsProps()
        {
            BattleHost host = new BattleHost();
            CsBattleSimulatorReq req = SerializeObj.DeSerialize<CsBattleSimulatorReq>(BattleHost.ExampleFile("simulate.json"));
            req.CommmanderId = 1000201;
            req.CommmanderLevel = 1;
            host.Send(InputMsgType.InitBattle, new InputMsgInitBattle { battleInfo = SerializeObj.Serialize(BattleSimulatorSvc.GetBattleInfoBySimulatorReq(req)) });
            host.Send(InputMsgType.StartBattle);

            BattleHero commander = Assert.Single(AIScriptBattle.GetBattle().commanderList);
            Assert.Equal(5000, commander.GetPropNoCheck(CSPropIDType.HpMax));
            Assert.Equal(100, commander.GetPropNoCheck(CSPropIDType.Atk));
            Assert.Equal(1920, (int)JsonMapper.ToObject(host.Of(1004)[0])["heros"][0]["maxHp"]);
            host.Frames(900);
            Assert.Equal(1, (int)JsonMapper.ToObject(Assert.Single(host.Of(1006)))["battleStats"]["Result"]);
        }
    }
}
