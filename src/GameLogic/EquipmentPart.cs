using ProtoCSClass;
using Sog;

namespace GameLogic
{
    static class EquipmentPart
    {
        /// <summary>
        /// 获取装备属性增加量
        /// </summary>
        public static void CalcEquipmentProp(ref HeroInfo heroinfo, HeroProp heroProp)
        {
            // A missing hero desc is logged and adds nothing, even when the equipment tables hold
            // every item.
            HeroDesc heroDesc = HeroDescMgr.Instance.GetConfig(heroinfo.Dbhero.DescId);
            if (heroDesc == null)
            {
                TraceLog.Error("CalcEquipmentProp No descId {0}", heroinfo.Dbhero.DescId);
                return;
            }

            for (int i = 0; i < heroinfo.Equipment.Count; i++)
            {
                GetEquipmentBaseAddProp(heroDesc,heroinfo.Equipment[i], heroProp);
            }
        }
        
        internal static void GetEquipmentBaseAddProp(HeroDesc heroDesc,DBEquipment equipment, HeroProp heroProp)
        {
            // An equipment item missing from the table is logged and skipped, and the remaining
            // items are still added.
            EquipmentDesc desc = EquipmentDescMgr.Instance.GetConfig(equipment.DescId);
            if (desc == null)
            {
                TraceLog.Error("EquipmentPartPropUtils.GetEquipmentAddProp DescId {0} not in table", equipment.DescId);
                return;
            }

            // GetEquipmentBaseProp multiplies each grow value by this index. With 0 only the base
            // values are added.
            int upStarIdx = 0;
            int addBaseGrowth = 0;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                TraceLog.Trace("EquipmentPartPropUtils.GetEquipmentAddProp DescId {0} star {1} desc.upStarCode {2} addBaseGrowth {3}",
                equipment.DescId, 0, desc.upStarCode, addBaseGrowth 
                    );
            }

            heroProp.AddValue(CSPropIDType.EquipHpMax, GetEquipmentBaseProp(desc, CSPropIDType.EquipHpMax, upStarIdx), false);
            heroProp.AddValue(CSPropIDType.EquipDef, GetEquipmentBaseProp(desc, CSPropIDType.EquipDef, upStarIdx), false);
            heroProp.AddValue(CSPropIDType.EquipMagicDef, GetEquipmentBaseProp(desc, CSPropIDType.EquipMagicDef, upStarIdx), false);
            heroProp.AddValue(CSPropIDType.EquipAtk, GetEquipmentBaseProp(desc, CSPropIDType.EquipAtk, upStarIdx), false);
            heroProp.AddValue(CSPropIDType.EquipSpeed, GetEquipmentBaseProp(desc, CSPropIDType.EquipSpeed, upStarIdx), false);
            heroProp.AddValue(CSPropIDType.EquipHit, GetEquipmentBaseProp(desc, CSPropIDType.EquipHit, upStarIdx), false);
            heroProp.AddValue(CSPropIDType.EquipDodge, GetEquipmentBaseProp(desc, CSPropIDType.EquipDodge, upStarIdx), false);
            heroProp.AddValue(CSPropIDType.EquipCriRate, GetEquipmentBaseProp(desc, CSPropIDType.EquipCriRate, upStarIdx), false);
            heroProp.AddValue(CSPropIDType.EquipUncri, GetEquipmentBaseProp(desc, CSPropIDType.EquipUncri, upStarIdx), false);
            heroProp.AddValue(CSPropIDType.EquipUndmgRate, GetEquipmentBaseProp(desc, CSPropIDType.EquipUndmgRate, upStarIdx), false);
            heroProp.AddValue(CSPropIDType.PhysicalRateRdu, GetEquipmentBaseProp(desc, CSPropIDType.PhysicalRateRdu, upStarIdx), false);
            heroProp.AddValue(CSPropIDType.MagicDmgReduceRate, GetEquipmentBaseProp(desc, CSPropIDType.MagicDmgReduceRate, upStarIdx), false);
            heroProp.AddValue(CSPropIDType.EquipBlockRate, GetEquipmentBaseProp(desc, CSPropIDType.EquipBlockRate, upStarIdx), false);

        }

        //获取装备套装属性
        public static void GetEquipmentSuitProp(int suitId, HeroProp heroProp)
        {
            EquipSuitDesc desc = EquipSuitDescMgr.Instance.GetConfig(suitId);
            if (desc == null)
            {
                TraceLog.Error("EquipmentPartPropUtils.GetEquipmentSuitProp not find suitId {0} ", suitId);
                return;
            }
            // Only suit entries with a positive type and a positive amount are added.
            for (int i = 0; i < desc.addProp.Length; i++)
            {
                if (desc.addProp[i].Type > 0 && desc.addProp[i].Num > 0)
                {
                    heroProp.AddValue((CSPropIDType)desc.addProp[i].Type, desc.addProp[i].Num);
                }
            }
        }

        /// <summary>
        /// Value is base + grow × intensifyLv / 1000, with integer division after the multiply. For
        /// example, base 100, grow 2500, level 3 gives 100 + 7500 / 1000 = 107. A prop with no case
        /// gives 0.
        /// </summary>
        static int GetEquipmentBaseProp(EquipmentDesc desc, CSPropIDType propId, int intensifyLv)
        {
            switch (propId)
            {
                case CSPropIDType.EquipHpMax: return desc.baseHP + desc.growHP * intensifyLv / 1000;
                case CSPropIDType.EquipAtk: return desc.baseAtk + desc.growAtk * intensifyLv / 1000;
                case CSPropIDType.EquipDef: return desc.basePhyDef + desc.growPhyDef * intensifyLv / 1000;
                case CSPropIDType.EquipDodge: return desc.baseParry + desc.growParry * intensifyLv / 1000;
                case CSPropIDType.EquipCriRate: return desc.baseCri + desc.growCri * intensifyLv / 1000;
                case CSPropIDType.EquipBlockRate: return desc.baseBlockRate + desc.growBlockRate * intensifyLv / 1000;
                case CSPropIDType.EquipHit: return desc.baseHit + desc.growHit* intensifyLv / 1000;
                case CSPropIDType.EquipUncri: return desc.baseUnCri + desc.growUnCri* intensifyLv / 1000;
                case CSPropIDType.EquipUndmgRate: return desc.baseRes + desc.growRes* intensifyLv / 1000;
                case CSPropIDType.PhysicalRateRdu: return desc.basePhyRes + desc.growPhyRes* intensifyLv / 1000;
                case CSPropIDType.MagicDmgReduceRate: return desc.baseMagRes + desc.growMagRes* intensifyLv / 1000;
                
                default: return 0;
            }
        }
    }
}
