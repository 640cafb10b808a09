/*
 * Loads game tables from tab-separated text whose first row names the columns, then looks rows up
 * by their key columns with GetConfig. A column named with a number after the field fills an array
 * slot. For scalar arrays the pattern is name_size_index; for arrays of objects it is
 * name_index_field. Arrays keep their size from the row class whatever the header names. The tests
 * also check that a cloned row owns its slots, that GetEffectIdx finds a slot only in the row that
 * holds it, and that a row too large for its slots is not loaded.
 */
using SkillSystem;
using Xunit;

namespace GameLogic.Tests
{
    public class SpellTableTests
    {
        [Fact]
        public void SpellEffectRowReadsEffectSlotsAndClonesThemApart()
        {
            SpellEffectDescMgr mgr = new SpellEffectDescMgr();
            mgr.SetReadKeyOnlyInit(true);
            // Rows are keyed by id and level, and effectDesc_1_areaParam2 fills field areaParam2
            // of slot 1.
            Assert.True(mgr.Init("SpellEffectDesc.txt",
                "id\tlevel\teffectNum\teffectDesc_0_effectType\teffectDesc_0_param1\teffectDesc_1_effectType\teffectDesc_1_areaParam2\n" +
                "100\t1\t2\t1\t500\t35\t3000\n" +
                "100\t2\t9\t1\t600\t0\t0\n"));

            SpellEffectDesc desc = mgr.GetConfig(100, 1);
            Assert.Equal(2, desc.effectNum);
            Assert.Equal(1, desc.effectDesc[0].effectType);
            Assert.Equal(500, desc.effectDesc[0].param1);
            Assert.Equal(3000, desc.effectDesc[1].areaParam2);
            // Slot 7 exists but is not filled, which shows there are eight slots.
            Assert.Equal(0, desc.effectDesc[7].effectType);
            // GetEffectIdx gives the position of this slot within the given row's effectDesc
            // array.
            Assert.Equal(1, desc.effectDesc[1].GetEffectIdx(desc));
            // A fresh EffectDesc sits in no slot of the row, so it gives -1.
            Assert.Equal(-1, new EffectDesc().GetEffectIdx(desc));

            // The clone's slots are separate objects, so changing one leaves the source row's
            // value at 500.
            SpellEffectDesc clone = desc.CloneDesc();
            clone.effectDesc[0].param1 += 100;
            Assert.Equal(600, clone.effectDesc[0].param1);
            Assert.Equal(500, desc.effectDesc[0].param1);
            Assert.Equal(0, clone.effectDesc[0].GetEffectIdx(clone));
            // The clone's own slot is not found in the source row.
            Assert.Equal(-1, clone.effectDesc[0].GetEffectIdx(desc));

            // effectNum 9 does not fit the eight slots, so the row cannot be read.
            Assert.Null(mgr.GetConfig(100, 2));
        }

        [Fact]
        public void SpellRowFillsArraysAndConditionObjects()
        {
            SpellDescMgr mgr = new SpellDescMgr();
            Assert.True(mgr.Init("SpellDesc.txt",
                "id\tlevel\tmaxDist\teveryHitInterval_4_3\treplaceSpellCond_1_Param2\tdmgRevise_2_dmgRate\n" +
                "7\t3\t4500\t200\t12\t150\n"));

            SpellDesc desc = mgr.GetConfig(7, 3);
            Assert.Equal(4500, desc.maxDist);
            // everyHitInterval_4_3 is slot 3 of an array of 4.
            Assert.Equal(200, desc.everyHitInterval[3]);
            // interruptEvent is not in the header, yet it still has 4 slots.
            Assert.Equal(4, desc.interruptEvent.Length);
            Assert.Equal(12, desc.replaceSpellCond[1].Param2);
            Assert.Equal(150, desc.dmgRevise[2].dmgRate);
            // Condition objects exist in every slot, and slots the row never names keep zero
            // fields.
            Assert.Equal(0, desc.dmgRevise[0].condType);
        }

        [Fact]
        public void HeroAndStarTablesAnswerTheirLookups()
        {
            HeroDescMgr heroes = new HeroDescMgr();
            heroes.SetReadKeyOnlyInit(true);
            // Keyed by id alone, and a text column reads as a string.
            Assert.True(heroes.Init("HeroDesc.txt", "id\tname\trace\tcommSpellID\n1001\tarcher\t2\t50\n"));
            Assert.Equal("archer", heroes.GetConfig(1001).name);
            Assert.Equal(50, heroes.GetConfig(1001).commSpellID);

            TreasurePartStarPropMgr stars = new TreasurePartStarPropMgr();
            // Keyed by starCode and star together.
            Assert.True(stars.Init("TreasurePartStarProp.txt", "starCode\tstar\texPropRate\n3\t1\t1000\n3\t2\t1200\n"));
            Assert.Equal(1200, stars.GetConfig(3, 2).exPropRate);

            HeroFetterDescMgr fetters = new HeroFetterDescMgr();
            Assert.True(fetters.Init("HeroFetterDesc.txt", "heroId\tfetterGroup\tconditionType_3_1\tpropAwardID_3_1\n1001\t1\t4\t88\n"));
            Assert.Equal(88, fetters.GetConfig(1001, 1).propAwardID[1]);
            // conditionType_3_1 sizes the array at 3 and fills slot 1.
            Assert.Equal(3, fetters.GetConfig(1001, 1).conditionType.Length);

            HeroEquipPropEnhanceMgr enhance = new HeroEquipPropEnhanceMgr();
            Assert.True(enhance.Init("HeroEquipPropEnhance.txt", "id\tenhancePropId_5_0\tenhancePropRate_5_0\n5\t12\t150\n"));
            Assert.Equal(150, enhance.GetConfig(5).enhancePropRate[0]);
        }
    }
}
