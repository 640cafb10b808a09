/*
 * Sends battle inputs as JSON through input messages on a started manual.json battle and checks
 * the answers in the event log. Started does the init, start and warm-up frames. Rets pulls the
 * "ret" code out of every answer of one type. CastsOf counts 1020 events for a given spellId. Some
 * tests also call BattleIOSvc directly with the running battle, bypassing the message path.
 */
using System.Collections.Generic;
using LitJson;
using ProtoCSClass;
using Xunit;

namespace GameLogic.Tests
{
    /// <summary>
    /// The inputs a running battle takes, sent as the example host sends them, on
    /// example/manual.json: Duelist (objId 1) with the manual spell 800001, Cleric (2), goblins 3, 4.
    /// </summary>
    public class BattleInputTests
    {
        /// <summary>
        /// The Duelist (1) casts the manual spell at goblin 3; only heroId picks the target, and
        /// the position is left at zero.
        /// </summary>
        const string Cast = "{\"casterId\":1,\"spellId\":800001,\"spellLv\":1,\"target\":{\"heroId\":3,\"posX\":0,\"posZ\":0}}";

        /// <summary>
        /// The frames after StartBattle let the battle run before any input is sent; the callers
        /// choose 3, 10 or 60.
        /// </summary>
        static BattleHost Started(int frames)
        {
            BattleHost host = new BattleHost();
            host.Send(InputMsgType.InitBattle, new InputMsgInitBattle { battleInfo = BattleHost.ExampleFile("manual.json") });
            host.Send(InputMsgType.StartBattle);
            host.Frames(frames);
            return host;
        }

        static List<int> Rets(BattleHost host, int ioType)
        {
            List<int> ret = new List<int>();
            foreach (string json in host.Of(ioType))
            {
                // Every answer of the requested type must carry an integer "ret", otherwise the
                // indexer fails.
                ret.Add((int)JsonMapper.ToObject(json)["ret"]);
            }
            return ret;
        }

        static int CastsOf(BattleHost host, int spellId)
        {
            // Counts over the whole log, so the number keeps growing as a test goes on.
            return host.Of(1020).FindAll(json => (int)JsonMapper.ToObject(json)["spellId"] == spellId).Count;
        }

        [Fact]
        public void AutoFightOffLeavesTheManualSpellToTheInputsAndOnLetsTheAICastIt()
        {
            BattleHost host = Started(3);
            // With auto fight off, 60 frames pass without the AI casting 800001.
            host.Input(1, "{\"bAuto\":false}");
            host.Frames(60);
            Assert.Equal(0, CastsOf(host, 800001));

            // The manual cast is answered with a single 1032 ret 0 and produces exactly one cast
            // event.
            host.Input(2, Cast);
            host.Frames(1);
            Assert.Equal(new[] { 0 }, Rets(host, 1032));
            Assert.Equal(1, CastsOf(host, 800001));

            // Back in auto fight, the AI casts 800001 once more within 300 frames, bringing the
            // total to 2.
            host.Input(1, "{\"bAuto\":true}");
            host.Frames(300);
            Assert.Equal(2, CastsOf(host, 800001));
            // Each auto-fight input is echoed as a 998 event, in the order it was sent.
            Assert.Equal(new[] { "{\"bAuto\":false}", "{\"bAuto\":true}" }, host.Of(998));
        }

        [Fact]
        public void HeroCastSpellAnswersZeroAndMinusOneInCdOrForADeadCaster()
        {
            BattleHost host = Started(60);
            // The first cast succeeds. The second, only 3 frames later, and the third, after GM
            // KillHero 1 has killed the caster, are both answered -1 without casting.
            host.Input(2, Cast);
            host.Frames(3);
            host.Input(2, Cast);
            host.Input(7, "{\"cmdstr\":\"KillHero 1\"}");
            host.Input(2, Cast);

            Assert.Equal(new[] { 0, -1, -1 }, Rets(host, 1032));
            Assert.Equal(1, CastsOf(host, 800001));
        }

        [Fact]
        public void SelectTestAnswersItsTargetsPausesAndKeepsTheSeed()
        {
            BattleHost host = Started(60);
            // Read before the selection test so that the test can show the seed is left untouched.
            int seed = AIScriptBattle.GetBattle().randomSeed;
            // Input 4 answers through 1034. The Duelist's spell answers 0 with goblin 3 as its
            // first effect target. Goblin 3's spell 20011 aimed at hero 1 answers -1, and the
            // battle is left paused.
            host.Input(4, Cast);
            host.Input(4, "{\"casterId\":3,\"spellId\":20011,\"spellLv\":1,\"target\":{\"heroId\":1,\"posX\":0,\"posZ\":0}}");

            Assert.Equal(new[] { 0, -1 }, Rets(host, 1034));
            Assert.Equal(3, (int)JsonMapper.ToObject(host.Of(1034)[0])["effectTargets"][0]);
            Assert.Equal(seed, AIScriptBattle.GetBattle().randomSeed);
            Assert.True(host.Script._pauseBattle);
        }

        [Fact]
        public void NoFrameRunsBetweenPauseAndResume()
        {
            BattleHost host = Started(10);
            // After input 14, no frame runs: the 10 frames already played gave 10 events of type
            // 1111, and the 5 paused frames add none.
            host.Input(14, "{}");
            host.Frames(5);
            Assert.Equal(10, host.Of(1111).Count);

            // Input 5 resumes the battle; the next 5 frames add 5 more 1111 events, and exactly
            // one 997 event appears.
            host.Input(5, "{\"casterId\":0,\"pauseFrame\":10}");
            host.Frames(5);
            Assert.Equal(15, host.Of(1111).Count);
            Assert.Single(host.Of(997));
        }

        [Fact]
        public void QueriesAndCancelAnswerWithTheirOutputs()
        {
            BattleHost host = Started(60);
            host.Input(33, "{\"casterObjId\":1}");
            host.Input(34, "{}");
            host.Input(1117, "{}");
            host.Input(27, "{\"heroId\":1,\"propId\":[2]}");
            host.Input(27, "{\"heroId\":99,\"propId\":[2]}");
            host.Input(32, "{}");

            // The 1118 answer's attackHeroList holds 800001 first and 158 second.
            JsonData stats = JsonMapper.ToObject(Assert.Single(host.Of(1118)))["attackHeroList"];
            Assert.Equal(800001, (int)stats[0]["DescId"]);
            Assert.Equal(158, (int)stats[1]["DescId"]);
            // Only one 1102 answer appears, so the unknown heroId 99 produces none; hero 1's prop
            // 2 reads 1200.
            Assert.Equal("{\"heroId\":1,\"level\":1,\"propList\":[{\"id\":2,\"value\":1200}]}", Assert.Single(host.Of(1102)));
            // The 899 answer lists all four heroes of manual.json.
            Assert.Equal(4, JsonMapper.ToObject(Assert.Single(host.Of(899)))["heroList"].Count);
        }

        [Fact]
        public void UnknownTypeReturnsMinusOneAndAReplayDropsAutoFight()
        {
            BattleHost host = Started(3);
            // Called directly rather than sent as a message, so the unknown type's -1 is the
            // return value and no event is involved.
            Assert.Equal(-1, BattleIOSvc.HandleBattleInput(host.Script, AIScriptBattle.GetBattle(), 77, "{}"));

            // The replay is loaded on the same host, replacing the current battle.
            host.Send(InputMsgType.InitReplayBattle, new InputMsgInitReplayBattle { replayInfo = BattleHost.ExampleFile("manual-replay.json") });
            host.Send(InputMsgType.StartBattle);
            host.Input(1, "{\"bAuto\":true}");
            host.Frames(3);
            // In a replay the bAuto input is neither echoed as 998 nor applied, and AutoFight
            // stays false.
            Assert.Empty(host.Of(998));
            Assert.False(AIScriptBattle.GetBattle().AutoFight);
        }

        [Fact]
        public void AddSpellAndSpellListReturnTheirJson()
        {
            BattleHost host = Started(3);
            BattleObj battle = AIScriptBattle.GetBattle();
            // On success the result is JSON whose "one" object carries the added spellId.
            string added = (string)BattleIOSvc.HandleAddSpell(battle, new AddSpellInput { objId = 2, spellId = 800001, level = 1 });
            Assert.Equal(800001, (int)JsonMapper.ToObject(added)["one"]["spellId"]);
            // An unknown spell id returns an empty string instead of JSON.
            Assert.Equal("", BattleIOSvc.HandleAddSpell(battle, new AddSpellInput { objId = 2, spellId = 899999, level = 1 }));

            // Hero spells come from the hero's DescId alone: 800001 lists 10011 and itself, each
            // at level 1.
            GetHeroSpellInput input = SerializeObj.DeSerialize<GetHeroSpellInput>("{\"heroInfo\":{\"Dbhero\":{\"DescId\":800001}}}");
            Assert.Equal("{\"spell\":[{\"Id\":10011,\"Value\":1},{\"Id\":800001,\"Value\":1}]}", BattleIOSvc.GetHeroSpellList(input));
        }
    }
}
