/*
 * Runs the events.json battle for 600 frames and checks the buff chains triggered by shield
 * breaks, knockbacks and dissolve heals. Parse turns every payload of one event type into JsonData
 * so the tests can filter by field. Each test builds and runs its own battle from scratch.
 */
using System.Collections.Generic;
using LitJson;
using Xunit;

namespace GameLogic.Tests
{
    /// <summary>
    /// example/events.json: Warden (1500001) starts with a shield (buff 1500101), Shattered
    /// (1500102, on BeBreakShield adds Grievous Wound 1500104, a dissolve-heal buff) and Momentum
    /// (1500103, on Knockback heals him); his Shield Bash (1500012) knocks its target back.
    /// </summary>
    public class BuffEventTests
    {
        static BattleHost RunEvents()
        {
            BattleHost host = new BattleHost();
            host.Send(InputMsgType.InitBattle, new InputMsgInitBattle { battleInfo = BattleHost.ExampleFile("events.json") });
            host.Send(InputMsgType.StartBattle);
            host.Frames(600);
            return host;
        }

        static List<JsonData> Parse(List<string> jsons)
        {
            List<JsonData> ret = new List<JsonData>();
            foreach (string json in jsons)
            {
                ret.Add(JsonMapper.ToObject(json));
            }
            return ret;
        }

        [Fact]
        public void BrokenShieldFiresTheOwnersBeBreakShieldBuff()
        {
            BattleHost host = RunEvents();

            List<JsonData> added = Parse(host.Of(1010));
            // Exactly one Grievous Wound is added in the whole battle, and it lands on the Warden
            // (objId 1).
            JsonData wound = Assert.Single(added.FindAll(a => (int)a["buffId"] == 1500104));
            Assert.Equal(1, (int)wound["targetId"]);
            // The shield buff 1500101 is among the removed buffs, which is what triggers the
            // BeBreakShield chain.
            Assert.Contains(Parse(host.Of(1011)), r => (int)r["buffId"] == 1500101);
        }

        [Fact]
        public void KnockBackFiresTheCastersKnockbackBuff()
        {
            BattleHost host = RunEvents();

            List<JsonData> hurts = Parse(host.Of(1001));
            // Hurt events include heals, so Momentum's heals on the Warden show up as 1001 events
            // with spellId 1500103.
            int bashes = hurts.FindAll(h => (int)h["spellId"] == 1500012).Count;
            int momentum = hurts.FindAll(h => (int)h["spellId"] == 1500103 && (int)h["targetId"] == 1).Count;
            Assert.True(bashes > 0);
            // One Momentum heal per Shield Bash hit, so the two counts must match.
            Assert.Equal(bashes, momentum);
        }

        [Fact]
        public void DissolveHealBuffSendsItsChanges()
        {
            BattleHost host = RunEvents();

            // The first 1114 change adds the whole 150; later ones report what a heal lost.
            List<JsonData> changes = Parse(host.Of(1114));
            Assert.True(changes.Count >= 2);
            JsonData first = changes[0];
            Assert.Equal(1500104, (int)first["buffId"]);
            Assert.Equal(150, (long)first["chgValue"]);
            Assert.Equal(150, (long)first["nowValue"]);
            // Heals on the owner eat the amount away: each change is what the heal lost.
            JsonData absorbed = changes[1];
            Assert.True((long)absorbed["chgValue"] < 0);
            // nowValue is what remains of the 150. For example, a change of -40 leaves 110.
            Assert.Equal(150 + (long)absorbed["chgValue"], (long)absorbed["nowValue"]);
            // The last change brings the amount down to 0.
            Assert.Equal(0, (long)changes[changes.Count - 1]["nowValue"]);
        }
    }
}
