/*
 * Runs whole battles through BattleHost in the modes other than a plain run: the test battle,
 * hangup, skip and replay. Each test sends an init message and StartBattle, steps frames, sends
 * view inputs by type number with a JSON body, and reads output events by numeric id through
 * host.Of. Event 1006 ends a battle and carries the recorded battleInput, which the replay tests
 * wrap with the battle info and play back through InitReplayBattle. A replay is judged equal when
 * it gives the same result and the same damage per target. AIScriptBattle.GetBattle is a static
 * lookup read straight after the messages, so each assertion sees the battle the latest host
 * created.
 */
using System.Collections.Generic;
using LitJson;
using Xunit;

namespace GameLogic.Tests
{
    /// <summary>
    /// The other ways to run a battle: the test battle, hangup, skip and replay.
    /// </summary>
    public class ReplayAndSkipTests
    {
        /// <summary>
        /// A spell choice: caster 1 casts spell 700011 at level 1 at target hero 0 at the origin.
        /// The replay test sends it as inputs 4 and 2.
        /// </summary>
        const string SelectTest = "{\"casterId\":1,\"spellId\":700011,\"spellLv\":1,\"target\":{\"heroId\":0,\"posX\":0,\"posZ\":0}}";
        /// <summary>
        /// pauseFrame is 60, the frame on which the replay test sends its select inputs.
        /// </summary>
        const string Resume = "{\"casterId\":1,\"pauseFrame\":60}";

        [Fact]
        public void TestBattleRunsHero157ToItsEnd()
        {
            BattleHost host = new BattleHost();
            host.Send(InputMsgType.InitTestBattle, new InputMsgInitTestBattle { mainlandId = 10001 });
            host.Send(InputMsgType.StartBattle);
            host.Frames(600);
            host.Input(3, "{}");

            // The first 1004 event lists the heroes, and mainland 10001's test battle fields hero
            // 157 first.
            Assert.Equal(157, (int)JsonMapper.ToObject(host.Of(1004)[0])["heros"][0]["descId"]);
            // Result 1 is the result every finished battle in these tests is expected to give.
            Assert.Equal(1, (int)JsonMapper.ToObject(Assert.Single(host.Of(1006)))["battleStats"]["Result"]);
            Assert.Equal("{\"heros\":[157]}", Assert.Single(host.Of(999)));
        }

        [Fact]
        public void HangupBattleKeepsSendingGoblins()
        {
            BattleHost host = new BattleHost();
            host.Send(InputMsgType.InitHangupBattle, new InputMsgInitHangupBattle { hangupInfo = BattleHost.ExampleFile("hangup.json") });
            host.Send(InputMsgType.StartBattle);
            host.Frames(900);

            // The init message carries only the file text, so mainland 700001 must come from
            // inside hangup.json.
            Assert.Equal(700001, AIScriptBattle.GetBattle().MainlandId);
            Assert.True(host.Of(1003).Count > 2);
            Assert.True(host.Of(1004).Count > 2);
            // After 900 frames there is still no 1006 end event, because a hangup battle keeps
            // going.
            Assert.Empty(host.Of(1006));
        }

        [Fact]
        public void HangupInfoOfANonHangupMainlandMakesNoBattle()
        {
            BattleHost host = new BattleHost();
            // Mainland 10001 is the one the test battle uses. Given as hangup info, it creates no
            // battle at all.
            host.Send(InputMsgType.InitHangupBattle, new InputMsgInitHangupBattle { hangupInfo = "{\"mainlandId\":10001,\"lineHeroList\":[{\"DescId\":157,\"Level\":1,\"Star\":1,\"LinePos\":2}]}" });

            Assert.Null(AIScriptBattle.GetBattle());
        }

        [Fact]
        public void SkipEndsTheBattleAtOnceAndItsReplayGivesTheResult()
        {
            string battleInfo = BattleHost.ExampleFile("battle.json");
            BattleHost host = new BattleHost();
            host.Send(InputMsgType.InitBattle, new InputMsgInitBattle { battleInfo = battleInfo });
            host.Send(InputMsgType.StartBattle);
            host.Frames(100);
            host.Send(InputMsgType.SkipBattle);
            // The event count is taken right after the skip, so the ten further frames can be
            // shown to add nothing.
            int events = host.Events.Count;
            host.Frames(10);

            JsonData end = JsonMapper.ToObject(Assert.Single(host.Of(1006)));
            // The skip was sent after 100 frames, so it is recorded as a single input of type 30
            // on frame 100 with no params.
            Assert.Equal("[{\"Type\":30,\"Frame\":100,\"Params\":[]}]", end["battleInput"].ToJson());
            Assert.Equal(events, host.Events.Count);

            // Builds the same shape as replay.json: the battle info under BattleInfoAll and the
            // recorded list under BattleInput.
            string replayInfo = "{\"BattleInfoAll\":" + battleInfo + ",\"BattleInput\":" + end["battleInput"].ToJson() + "}";
            BattleHost replay = new BattleHost();
            replay.Send(InputMsgType.InitReplayBattle, new InputMsgInitReplayBattle { replayInfo = replayInfo });
            replay.Send(InputMsgType.StartBattle);
            replay.Frames(600);

            // Exactly one 998 event. The last part of this test shows that the event is missing
            // when the recorded input is never applied.
            Assert.Single(replay.Of(998));
            Assert.Equal(1, (int)JsonMapper.ToObject(Assert.Single(replay.Of(1006)))["battleStats"]["Result"]);

            // A battle started before the replay reached its input does not get that input.
            BattleHost next = new BattleHost();
            next.Send(InputMsgType.InitReplayBattle, new InputMsgInitReplayBattle { replayInfo = replayInfo });
            // The later InitBattle replaces the replay. Even after 150 frames, past the recorded
            // frame 100, the skip is never applied.
            next.Send(InputMsgType.InitBattle, new InputMsgInitBattle { battleInfo = battleInfo });
            next.Send(InputMsgType.StartBattle);
            next.Frames(150);
            Assert.Empty(next.Of(998));
        }

        [Fact]
        public void SkipSentBeforeTheGridMapWaitsForIt()
        {
            BattleHost host = new BattleHost();
            // The skip comes before any battle exists, so it has to be held until one does.
            host.Send(InputMsgType.SkipBattle);
            host.Send(InputMsgType.InitBattle, new InputMsgInitBattle { battleInfo = BattleHost.ExampleFile("battle.json") });

            // InitBattle alone creates no battle yet.
            Assert.Null(AIScriptBattle.GetBattle());

            // StartBattle applies the held skip, which gives exactly one end event and a finished
            // battle.
            host.Send(InputMsgType.StartBattle);

            Assert.Single(host.Of(1006));
            Assert.True(AIScriptBattle.GetBattle().IsBattleFinished());
        }

        [Fact]
        public void ReplayGivesTheRecordedResultAndHurt()
        {
            JsonData shipped = JsonMapper.ToObject(BattleHost.ExampleFile("replay.json"));
            BattleHost host = new BattleHost();
            // Replays the shipped battle live, sending the inputs on the same frames, so the
            // recorded input list must match the shipped BattleInput exactly.
            host.Send(InputMsgType.InitBattle, new InputMsgInitBattle { battleInfo = shipped["BattleInfoAll"].ToJson() });
            host.Send(InputMsgType.StartBattle);
            host.Frames(60);
            // Both select inputs and the Resume go in after frame 60, so all three are recorded on
            // the same frame as Resume's pauseFrame.
            host.Input(4, SelectTest);
            host.Input(2, SelectTest);
            host.Input(5, Resume);
            host.Frames(90);
            // Input 1 with bAuto true goes in 90 frames later.
            host.Input(1, "{\"bAuto\":true}");
            host.Frames(600);
            JsonData recorded = JsonMapper.ToObject(Assert.Single(host.Of(1006)));
            Assert.Equal(shipped["BattleInput"].ToJson(), recorded["battleInput"].ToJson());

            BattleHost replay = new BattleHost();
            replay.Send(InputMsgType.InitReplayBattle, new InputMsgInitReplayBattle { replayInfo = BattleHost.ExampleFile("replay.json") });
            replay.Send(InputMsgType.StartBattle);
            // Sixty-one frames carry the replay past frame 60, where the recorded inputs take
            // effect.
            replay.Frames(61);
            // The select test pauses the replay until the view resumes it, as it does in the run.
            replay.Input(5, Resume);
            replay.Frames(600);

            JsonData replayed = JsonMapper.ToObject(Assert.Single(replay.Of(1006)));
            Assert.Equal(1, (int)recorded["battleStats"]["Result"]);
            Assert.Equal((int)recorded["battleStats"]["Result"], (int)replayed["battleStats"]["Result"]);
            // Compares total damage per target rather than the order of events, so both runs must
            // hurt the same targets by the same amounts.
            Assert.Equal(HurtTotals(host), HurtTotals(replay));
        }

        /// <summary>
        /// HeroHurt damage summed per target.
        /// </summary>
        static SortedDictionary<int, int> HurtTotals(BattleHost host)
        {
            // Keys are kept sorted so that two results compare equal entry by entry, whatever
            // order the hurt events came in.
            SortedDictionary<int, int> ret = new SortedDictionary<int, int>();
            foreach (string json in host.Of(1001))
            {
                JsonData hurt = JsonMapper.ToObject(json);
                int target = (int)hurt["targetId"];
                // Leaves sum at 0 for a new target. For example, hurts of 100 and then 50 on
                // target 3 give {3: 150}.
                ret.TryGetValue(target, out int sum);
                ret[target] = sum + (int)hurt["damage"];
            }
            return ret;
        }
    }
}
