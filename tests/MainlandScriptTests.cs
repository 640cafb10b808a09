/*
 * Plays one battle for each mainland script from its example input and checks that script's
 * effects in the event log. Run inits, starts and plays a given number of frames. Entered flattens
 * the heroes of every 1004 event into one list. Result requires exactly one 1006 event and reads
 * its Result.
 */
using System.Collections.Generic;
using LitJson;
using Xunit;

namespace GameLogic.Tests
{
    /// <summary>
    /// One battle per mainland script (MainlandDesc scriptId 1 to 6) on the shipped example inputs.
    /// </summary>
    public class MainlandScriptTests
    {
        static BattleHost Run(string exampleFile, int frames)
        {
            BattleHost host = new BattleHost();
            host.Send(InputMsgType.InitBattle, new InputMsgInitBattle { battleInfo = BattleHost.ExampleFile(exampleFile) });
            host.Send(InputMsgType.StartBattle);
            host.Frames(frames);
            return host;
        }

        /// <summary>
        /// Every hero of every 1004 (HeroEnter) event.
        /// </summary>
        static List<JsonData> Entered(BattleHost host)
        {
            List<JsonData> heros = new List<JsonData>();
            foreach (string json in host.Of(1004))
            {
                JsonData list = JsonMapper.ToObject(json)["heros"];
                for (int i = 0; i < list.Count; i++)
                {
                    heros.Add(list[i]);
                }
            }
            return heros;
        }

        static int Result(BattleHost host)
        {
            // Assert.Single fails if the battle has not ended or ended more than once.
            return (int)JsonMapper.ToObject(Assert.Single(host.Of(1006)))["battleStats"]["Result"];
        }

        [Fact]
        public void HangupScriptBoostsHeroesCutsEnemiesByFifthsAndRespawnsThem()
        {
            BattleHost host = Run("script-hangup.json", 300);

            // The first hero to enter has 1000000 hp.
            Assert.Equal(1000000, (int)Entered(host)[0]["hp"]);
            int enemies = 0;
            foreach (JsonData hero in Entered(host))
            {
                enemies += (int)hero["side"] == 2 ? 1 : 0;
            }
            // More than 3 side-2 entries show that enemies are spawned again.
            Assert.True(enemies > 3);
            // The trailing commas stop values such as 30 or -1800 from matching.
            Assert.Contains(host.Of(1001), json => json.Contains("\"targetId\":3,") && json.Contains("\"damage\":-180,"));
            // The battle does not end within 300 frames.
            Assert.Empty(host.Of(1006));
        }

        [Fact]
        public void NewbieXiuXingScriptAddsTheMentorToSideA()
        {
            BattleHost host = Run("script-newbie-xiuxing.json", 600);

            // Hero 20000 enters on side 1.
            Assert.Contains(Entered(host), hero => (int)hero["descId"] == 20000 && (int)hero["side"] == 1);
            Assert.Equal(1, Result(host));
        }

        [Fact]
        public void NewbieSpellScriptQuadruplesTheNoviceSpell()
        {
            BattleHost host = Run("script-newbie-spell.json", 600);

            int hits = 0;
            foreach (string json in host.Of(1001))
            {
                JsonData hurt = JsonMapper.ToObject(json);
                if ((int)hurt["spellId"] == 155002)
                {
                    hits++;
                    // Every hit of spell 155002 deals at least 300 damage; the payload is shown if
                    // the assert fails.
                    Assert.True((int)hurt["damage"] <= -300, json);
                }
            }
            Assert.True(hits > 0);
            Assert.Equal(1, Result(host));
        }

        [Fact]
        public void DungeonScriptAddsTheEscortAndAppliesRelics()
        {
            BattleHost host = Run("script-dungeon.json", 600);

            Assert.Contains(Entered(host), hero => (int)hero["descId"] == 1300041 && (int)hero["side"] == 1);
            // Hero 1 gains 300 energy, and a hurtType 3 event has hero 1 as both attacker and
            // target.
            Assert.Contains(host.Of(1002), json => json.Contains("\"heroObjId\":1,") && json.Contains("\"energyChg\":300,"));
            Assert.Contains(host.Of(1001), json => json.Contains("\"attackId\":1,\"targetId\":1,") && json.Contains("\"hurtType\":3,"));
            Assert.Equal(1, Result(host));
            // The escort's DescId is reported in the end stats.
            Assert.Equal(1300041, (int)JsonMapper.ToObject(host.Of(1006)[0])["battleStats"]["DungeonHeroDescId"]);
        }

        [Fact]
        public void DungeonScriptRefusingInitFailsTheBattle()
        {
            BattleHost host = Run("script-dungeon-refused.json", 30);

            // A refused init ends the battle at once with Result 2.
            Assert.Equal(2, Result(host));
            Assert.True(AIScriptBattle.GetBattle().IsBattleFinished());

            // A Diffculty past the end of PropId is refused the same way.
            JsonData info = JsonMapper.ToObject(BattleHost.ExampleFile("script-dungeon.json"));
            // Diffculty is spelled as it is in the input JSON.
            info["DungeonInfo"]["Diffculty"] = 1;
            host = new BattleHost();
            host.Send(InputMsgType.InitBattle, new InputMsgInitBattle { battleInfo = info.ToJson() });
            host.Send(InputMsgType.StartBattle);
            host.Frames(30);
            Assert.Equal(2, Result(host));
        }

        [Fact]
        public void SummonFirstHeroScriptSummonsOnTheTriggerSpell()
        {
            BattleHost host = Run("script-summon-first-hero.json", 600);

            // A 1022 event carries the trigger spell 3000009, and the summoned hero 1300053 enters
            // on side 1 exactly once.
            Assert.Contains(host.Of(1022), json => json.Contains("\"spellId\":3000009,"));
            Assert.Single(Entered(host), hero => (int)hero["descId"] == 1300053 && (int)hero["side"] == 1);
            Assert.Equal(1, Result(host));
        }

        [Fact]
        public void ManyStageRaidScriptEndsAStageAndStartsTheNext()
        {
            BattleHost host = Run("script-stageraid.json", 500);
            // After 500 frames the first stage has ended with one 1115 event, but the battle has
            // not.
            Assert.Equal(1, (int)JsonMapper.ToObject(Assert.Single(host.Of(1115)))["nowStage"]);
            Assert.Empty(host.Of(1006));

            host.Input(34, "{}");
            // Input 34 starts stage 2, reported by one 1116 event.
            Assert.Equal(2, (int)JsonMapper.ToObject(Assert.Single(host.Of(1116)))["nowStage"]);
            host.Frames(600);
            // Side A then wins within 600 more frames.
            Assert.Equal(1, Result(host));
        }
    }
}
