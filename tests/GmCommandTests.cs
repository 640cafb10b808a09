/*
 * Start builds a fresh host, sends the example battle text as InitBattle, then StartBattle, and Gm
 * wraps a command as input 7. Each test then runs frames and reads the JSON events by IO type:
 * 1001 hurts, 1003 deaths, 1004 units entering, 1006 the battle's end, 1010 and 1011 buffs put on
 * and removed, 1020 casts, 1035 spell areas and 1116 stage changes. xUnit builds a new instance
 * per test and calls Dispose after it, so GM settings do not carry into the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LitJson;
using Xunit;

namespace GameLogic.Tests
{
    /// <summary>
    /// GM commands sent as input 7 {"cmdstr":...} on the shipped battle, grouped by what they change.
    /// </summary>
    public class GmCommandTests : IDisposable
    {
        /// <summary>
        /// The GM settings are static and testspell / showspellarea have no off switch: reset them.
        /// </summary>
        public void Dispose()
        {
            // GetField returns null if the private static gmcfg is renamed, and then this line
            // throws in every test's teardown.
            typeof(ILGmCmdSvc).GetField("gmcfg", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new GmConfig());
        }

        internal static BattleHost Start(string file = "battle.json")
        {
            BattleHost host = new BattleHost();
            host.Send(InputMsgType.InitBattle, new InputMsgInitBattle { battleInfo = BattleHost.ExampleFile(file) });
            host.Send(InputMsgType.StartBattle);
            return host;
        }

        internal static void Gm(BattleHost host, string cmd)
        {
            // The command goes into the JSON text unescaped, so it must hold no quote or
            // backslash.
            host.Input(7, "{\"cmdstr\":\"" + cmd + "\"}");
        }

        /// <summary>
        /// Damage hits (hurtType 0) as (attacker, target, damage).
        /// </summary>
        static List<long[]> Hits(BattleHost host)
        {
            List<long[]> ret = new List<long[]>();
            foreach (string json in host.Of(1001))
            {
                JsonData d = JsonMapper.ToObject(json);
                // Only hurtType 0 with a negative damage counts; zero and positive values are left
                // out.
                if ((int)d["hurtType"] == 0 && (long)d["damage"] < 0)
                {
                    ret.Add(new long[] { (long)d["attackId"], (long)d["targetId"], (long)d["damage"] });
                }
            }
            return ret;
        }

        [Fact]
        public void SmashSafeAndNocdSwitchSideADamageAndCooldowns()
        {
            BattleHost host = Start();
            Gm(host, "smash 1");
            Gm(host, "safe 1");
            Gm(host, "nocd 1");
            host.Frames(200);

            List<long[]> hits = Hits(host);
            // Hits must go both ways, or the loop below could pass with one side never checked.
            Assert.Contains(hits, h => h[1] > 2);
            Assert.Contains(hits, h => h[1] <= 2);
            foreach (long[] h in hits)
            {
                // Side A (objIds 1, 2) kills with one hit and takes 1 per hit.
                Assert.Equal(h[1] > 2 ? -9999999 : -1, h[2]);
            }
            Assert.DoesNotContain(host.Of(1030), j => (int)JsonMapper.ToObject(j)["heroObjId"] <= 2);
            // With side A taking 1 per hit and killing in one, the battle ends inside the 200
            // frames, with exactly one end event.
            Assert.Equal(1, (int)JsonMapper.ToObject(Assert.Single(host.Of(1006)))["battleStats"]["Result"]);
        }

        [Fact]
        public void BadArgumentTurnsSwitchOffAndUnknownCommandFails()
        {
            BattleHost host = Start();
            Gm(host, "smash 1");
            // Each switch is first turned on, then sent again with a bad argument: a non-number,
            // an extra argument, or none. The checks below expect all three to end off.
            Gm(host, "smash x");
            Gm(host, "safe 1");
            Gm(host, "safe 1 2");
            Gm(host, "nocd 1");
            Gm(host, "nocd");
            host.Frames(200);

            List<long[]> hits = Hits(host);
            Assert.DoesNotContain(hits, h => h[2] == -9999999);
            Assert.Contains(hits, h => h[1] <= 2 && h[2] < -1);
            Assert.Contains(host.Of(1030), j => (int)JsonMapper.ToObject(j)["heroObjId"] <= 2);
            // Called straight on the manager, an unknown command name returns -1.
            Assert.Equal(-1, ILGmCmdMgr.Instance.HandleGmCommand("nosuchcmd 1"));
        }

        [Fact]
        public void UnitCommandsAddKillAndRemoveUnits()
        {
            BattleHost host = Start();
            host.Frames(2);
            Gm(host, "addmonster 20001 2 40001 30001 6900 24000");
            // The first two 1004 events come from the battle's start, so index 2 is the added
            // unit. ObjIds 1 to 4 belong to the shipped battle, so it gets 5, and its posZ is the
            // last argument, 24000.
            JsonData added = JsonMapper.ToObject(host.Of(1004)[2])["heros"][0];
            Assert.Equal(5, (int)added["objId"]);
            Assert.Equal(24000, (int)added["posZ"]);

            Gm(host, "KillHero 5");
            Gm(host, "DeleteHero 3");
            Gm(host, "KillAllMonster");
            // KillHero 5 and DeleteHero 3 leave objId 4 to KillAllMonster; the ids are sorted
            // because their event order is not checked.
            host.Frames(1);
            List<int> dead = host.Of(1003).ConvertAll(j => (int)JsonMapper.ToObject(j)["heroObjId"]);
            dead.Sort();
            Assert.Equal(new[] { 3, 4, 5 }, dead);
            host.Frames(40);
            Assert.Equal(1, (int)JsonMapper.ToObject(Assert.Single(host.Of(1006)))["battleStats"]["Result"]);
        }

        [Fact]
        public void PropCommandsChangeAndPrintSideAProps()
        {
            BattleHost host = Start();
            Gm(host, "addatk 100");
            Gm(host, "addprop 1 1 -100");
            // addatk sends no hurt, so the one 1001 event comes from addprop: the Hp of objId 1
            // drops by 100, from 1320 to 1220, the HpMax and Hp that printprop shows below.
            JsonData hurt = JsonMapper.ToObject(Assert.Single(host.Of(1001)));
            Assert.Equal(1, (int)hurt["targetId"]);
            Assert.Equal(-100, (int)hurt["chgHp"]);
            Assert.Equal(1220, (int)hurt["newHp"]);

            TextWriter err = Console.Error;
            StringWriter log = new StringWriter();
            // printprop writes to Console.Error, so that stream is captured for this one command,
            // and the old writer is put back even if the command throws.
            Console.SetError(log);
            try
            {
                Gm(host, "printprop");
            }
            finally
            {
                Console.SetError(err);
            }
            Assert.Contains("PrintHeroProp hero 157-1 name Blade level 1|Hp 1220|HpMax 1320|Speed 2000|Atk 210", log.ToString());
        }

        [Fact]
        public void BuffCommandsAddAndRemoveABuff()
        {
            BattleHost host = Start();
            Gm(host, "addbuff 3 50011 1 1 0");
            JsonData add = JsonMapper.ToObject(Assert.Single(host.Of(1010)));
            Assert.Equal(3, (int)add["targetId"]);
            Assert.Equal(50011, (int)add["buffId"]);

            Gm(host, "delbuff 3 50011");
            JsonData remove = JsonMapper.ToObject(Assert.Single(host.Of(1011)));
            Assert.Equal(50011, (int)remove["buffId"]);
            Assert.Equal(997, (int)remove["removeEvent"]);
        }

        [Fact]
        public void SpellCommandsChooseWhatIsCast()
        {
            BattleHost host = Start();
            Gm(host, "nextCastSpell 1 10012");
            Gm(host, "addspell 1 1100012 1 0");
            host.Frames(60);
            // The Find takes the first 1020 event of objId 1, which nextCastSpell has set to
            // 10012.
            JsonData first = JsonMapper.ToObject(host.Of(1020).Find(j => (int)JsonMapper.ToObject(j)["heroObjId"] == 1));
            Assert.Equal(10012, (int)first["spellId"]);
            Assert.DoesNotContain(host.Of(1020), j => j.Contains("\"spellId\":1100012"));

            // The manual spell 1100012 is cast by the AI only in auto fight.
            Gm(host, "SetAutoFight 1");
            host.Frames(60);
            Assert.Contains(host.Of(1020), j => j.Contains("\"heroObjId\":1,\"spellId\":1100012"));
        }

        [Fact]
        public void AreaAndTestSpellCommandsShowTheArea()
        {
            BattleHost host = Start();
            Gm(host, "showspellarea");
            Gm(host, "addspell 1 1100011 1 0");
            host.Frames(60);
            JsonData area = JsonMapper.ToObject(Assert.Single(host.Of(1035)));
            Assert.Equal(1100011, (int)area["spellId"]);
            Assert.Equal(2000, (int)area["areaParam1"]);

            // testspell gives the next battle's heroes their HeroDesc spells at the test level.
            Gm(host, "testspell 2");
            TextWriter err = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                // A second Start builds a new host and battle, where testspell takes effect. The
                // log line shows spell 10012 of hero 157 brought down from level 2 to sublevel 1.
                Start();
            }
            finally
            {
                Console.SetError(err);
            }
            Assert.Contains("hero 157 invalid spell 10012 level 2 sublevel to 1", log.ToString());
        }

        [Fact]
        public void EnterNewStageMovesAManyStageBattleOn()
        {
            BattleHost host = Start("gm-stages.json");
            // gm-stages.json is a many-stage battle. After EnterNewStage, its living side B hero
            // is checked through the static battle object rather than through events.
            host.Frames(1);
            Gm(host, "EnterNewStage");
            JsonData stage = JsonMapper.ToObject(Assert.Single(host.Of(1116)));
            Assert.Equal(2, (int)stage["nowStage"]);
            BattleObj battle = AIScriptBattle.GetBattle();
            BattleHero goblin = Assert.Single(battle.herosB, h => !h.IsDead());
            Assert.Equal(22000, goblin.posZ);

            Gm(host, "KillAllMonster");
            host.Frames(40);
            Assert.Equal(1, (int)JsonMapper.ToObject(Assert.Single(host.Of(1006)))["battleStats"]["Result"]);
        }
    }
}
