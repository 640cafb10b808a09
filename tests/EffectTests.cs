using System.Collections.Generic;
using LitJson;
using ProtoCSClass;
using Xunit;

namespace GameLogic.Tests
{
    /// <summary>
    /// Buffs and spell effects that only tests/rows holds, on the shipped battle: the GM puts a buff
    /// on the unit that also casts it, or has Blade (1) cast a spell at goblin 3 first.
    /// </summary>
    public class EffectTests
    {
        /// <summary>
        /// The shipped battle, started, with the GM commands sent.
        /// </summary>
        static BattleHost Start(params string[] gmCmds)
        {
            BattleHost host = GmCommandTests.Start();
            foreach (string cmd in gmCmds)
            {
                GmCommandTests.Gm(host, cmd);
            }
            return host;
        }

        static List<JsonData> Hurts(BattleHost host, int targetId)
        {
            return host.Of(1001).ConvertAll(j => JsonMapper.ToObject(j)).FindAll(h => (int)h["targetId"] == targetId);
        }

        /// <summary>
        /// Flicker (50012) ticks every 50 ms for 1 s, so while it lasts its owner's buffs tick every
        /// frame. Once it ends, Bleed (50011, 3 s) must not be charged the time that built up
        /// meanwhile.
        /// </summary>
        [Fact]
        public void BuffsKeepTheirTimeAfterAHighFrequencyBuffEnds()
        {
            BattleHost host = Start("addbuff 1 50012 1 1 0", "addbuff 1 50011 1 1 0");
            host.Frames(80);
            Assert.Contains(host.Of(1011), j => j.Contains("\"targetId\":1,\"buffId\":50012"));
            Assert.DoesNotContain(host.Of(1011), j => j.Contains("\"targetId\":1,\"buffId\":50011"));
            host.Frames(20);
            Assert.Contains(host.Of(1011), j => j.Contains("\"targetId\":1,\"buffId\":50011"));
        }

        /// <summary>
        /// Rally (50013) gives Blade 100 Atk per enemy within 100000: both goblins, not his one
        /// friend.
        /// </summary>
        [Fact]
        public void DynamicPropCountsTheEnemiesAround()
        {
            BattleHost host = Start();
            BattleHero blade = BattleHeroSvc.GetHeroByObjID(AIScriptBattle.GetBattle(), 1, true);
            long atk = blade.GetPropNoCheck(CSPropIDType.Atk);
            GmCommandTests.Gm(host, "addbuff 1 50013 1 1 0");
            Assert.Equal(atk + 200, blade.GetPropNoCheck(CSPropIDType.Atk));
        }

        /// <summary>
        /// Burn (50014) on goblin 3 deals damage type 1 when put on and then every 5 s. Blade's
        /// Flare (50015) settles it at once, with 8.6 s left: one more tick of the same damage.
        /// </summary>
        [Fact]
        public void InstantTriggerSettlesTheDotsRemainingTicks()
        {
            BattleHost host = Start("addbuff 3 50014 1 1 0", "addspell 1 50015 1 0", "nextCastSpell 1 50015");
            host.Frames(45);
            List<JsonData> dots = Hurts(host, 3).FindAll(h => (int)h["isDot"] == 1);
            Assert.Equal(2, dots.Count);
            Assert.Equal((int)dots[0]["damage"], (int)dots[1]["damage"]);
            Assert.Equal(1, (int)dots[1]["damageType"]);
            Assert.Contains(host.Of(1011), j => j.Contains("\"buffId\":50014") && j.Contains("\"removeSpellId\":50015"));
        }

        /// <summary>
        /// Thorns (50017) on Blade turns each hit he deals into a real damage hurt of half as much.
        /// </summary>
        [Fact]
        public void SpecialDamageIsARealHurt()
        {
            BattleHost host = Start("addbuff 1 50017 1 1 0");
            host.Frames(80);
            JsonData thorn = Hurts(host, 3).Find(h => (int)h["spellId"] == 50017);
            Assert.Equal((int)CSOpType.Hurt, (int)thorn["type"]);
            Assert.Equal((int)DamageType.Real, (int)thorn["damageType"]);
        }

        /// <summary>
        /// Blade's Beam (50016) is a 3000 long, 1000 wide laser: damage type 1 (param2) at 100% Atk
        /// (param1 1000000).
        /// </summary>
        [Fact]
        public void LaserDealsItsDamageAndType()
        {
            BattleHost host = Start("addspell 1 50016 1 0", "nextCastSpell 1 50016");
            host.Frames(45);
            JsonData beam = Hurts(host, 3).Find(h => (int)h["attackId"] == 1);
            Assert.Equal(1, (int)beam["damageType"]);
            Assert.True((int)beam["damage"] < -50);
        }

        [Fact]
        public void RangeBonusesLengthenOnlyRemoteSpells()
        {
            Assert.Equal(4100, BattleSpellSvc.GetSpellMaxDist(3000, SpellRangeType.Remote, 300, 200, 500));
            Assert.Equal(3000, BattleSpellSvc.GetSpellMaxDist(3000, SpellRangeType.Melee, 300, 200, 500));
        }
    }
}
