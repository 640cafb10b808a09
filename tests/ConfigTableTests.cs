/*
 * Parses small tab-separated tables whose first row is the header, checking lookup, misses and
 * rejection of repeated keys for a two-key table and a key-only table.
 */
using Xunit;

namespace GameLogic.Tests
{
    public class ConfigTableTests
    {
        [Fact]
        public void TwoKeyTableReadsRowsAndRefusesRepeatedKeys()
        {
            ArtifactPropDescMgr mgr = new ArtifactPropDescMgr();
            // Rows are keyed by the pair (artifactId, level).
            Assert.True(mgr.Init("ArtifactPropDesc.txt", "artifactId\tlevel\tfightPower\n1\t1\t100\n1\t2\t250\n2\t1\t70\n"));
            Assert.Equal(250, mgr.GetConfig(1, 2).fightPower);
            Assert.Equal(70, mgr.GetConfig(2, 1).fightPower);
            // A pair with no row returns null rather than throwing.
            Assert.Null(mgr.GetConfig(2, 2));

            // A second row with key (1, 1) makes Init return false and counts one error.
            Assert.False(mgr.Init("ArtifactPropDesc.txt", "artifactId\tlevel\tfightPower\n1\t1\t100\n1\t1\t250\n"));
            Assert.Equal(1, mgr.GetErrorCount());
        }

        [Fact]
        public void KeyOnlyTableParsesRowOnFirstRequestAndSkipsRepeatedKeys()
        {
            MainlandDescMgr mgr = new MainlandDescMgr();
            // In key-only mode Init stores each row under its key but leaves the fields unparsed
            // until GetConfig asks for it. The blank line is skipped.
            mgr.SetReadKeyOnlyInit(true);
            Assert.True(mgr.Init("MainlandDesc.txt", "id\tname\tcombatType\n10\tplain\t1\n\n11\thill\t2\n11\tagain\t3\n"));
            // The repeated key 11 counts one error but Init still succeeds; the first row, "hill",
            // is the one kept.
            Assert.Equal(1, mgr.GetErrorCount());
            // Before the first GetConfig, the stored row's name is still unset.
            Assert.Null(mgr.ItemTable[11].name);

            MainlandDesc hill = mgr.GetConfig(11);
            Assert.Equal("hill", hill.name);
            Assert.Equal(2, hill.combatType);
            Assert.Equal(1, mgr.GetConfig(10).combatType);
            // A key with no row returns null.
            Assert.Null(mgr.GetConfig(12));
        }
    }
}
