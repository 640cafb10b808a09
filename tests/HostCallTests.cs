/*
 * Calls host-facing methods on a bare script that has no config and no battle.
 */
using Xunit;

namespace GameLogic.Tests
{
    public class HostCallTests
    {
        [Fact]
        public void ApkBuildVersionIsTheLastPartOfAThreePartVersion()
        {
            AIScriptBattle script = new AIScriptBattle();
            // 0 before any apkVersion is set. "2.4.1" gives 1, while a two-part version or a
            // non-numeric last part gives 0.
            Assert.Equal(0, script.GetApkBuildVersion());
            script.SetConfigParams("apkVersion", "2.4.1");
            Assert.Equal(1, script.GetApkBuildVersion());
            script.SetConfigParams("apkVersion", "2.4");
            Assert.Equal(0, script.GetApkBuildVersion());
            script.SetConfigParams("apkVersion", "2.4.x");
            Assert.Equal(0, script.GetApkBuildVersion());
        }

        [Fact]
        public void SerializeTimeReturnsTheInputReadAndWrittenAgain()
        {
            AIScriptBattle script = new AIScriptBattle();
            // The input's fields come back in the output.
            string json = (string)script.TestSerializeTime("{\"seq\":7,\"type\":2}", 3);
            Assert.Contains("\"seq\":7", json);
            Assert.Contains("\"type\":2", json);
            // Feeding the output back in with 0 returns the same string, so the round trip is
            // stable.
            Assert.Equal(json, script.TestSerializeTime(json, 0));
        }

        [Fact]
        public void InitSerializeWarmsUpWithoutAnError()
        {
            // Record.Exception returns null when the call does not throw.
            Assert.Null(Record.Exception(() => new AIScriptBattle().InitSerialize()));
        }
    }
}
