using Xunit;

namespace GameLogic.Tests
{
    /// <summary>
    /// Buffs and spell effects that only tests/rows holds, on the shipped battle: the GM puts a buff
    /// on the unit that also casts it, or has Blade (1) cast a spell at goblin 3 first.
    /// </summary>
    public class EffectTests
    {
        static BattleHost Start(params string[] gmCmds)
        {
            BattleHost host = new BattleHost();
            host.Send(InputMsgType.InitBattle, new InputMsgInitBattle { battleInfo = BattleHost.ExampleFile("battle.json") });
            host.Send(InputMsgType.StartBattle);
            foreach (string cmd in gmCmds)
            {
                host.Input(7, "{\"cmdstr\":\"" + cmd + "\"}");
            }
            return host;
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
    }
}
