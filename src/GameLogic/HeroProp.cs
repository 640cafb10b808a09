using System;
using System.Collections.Generic;
using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// A hero's stats as one flat array indexed by CSPropIDType. Final stats such as Atk or HpMax
    /// are derived from their input slots by RecalcProp. All instances share the static relation
    /// and copy tables.
    /// </summary>
    public class HeroProp
    {
        /// <summary>
        /// Indexed by prop ID. Every ID that feeds one final stat points at the same relation
        /// object, and IsRelatedProp depends on that shared reference. A null entry means the ID
        /// triggers no recompute.
        /// </summary>
        private static HeroPropIDRelation[] m_propRelation;
        /// <summary>
        /// The size 267 must match the upper bound in IsValidProp, GetValue and
        /// RegisterPropRelation.
        /// </summary>
        public long[] m_Prop = new long[267];
        static List<CSPropIDType> m_propIdForView;

        static List<CSPropIDType> m_copyProp;       // 复制时的拷贝列表
        static List<CSPropIDType> m_copyDoRateProp; // 复制时自乘倍率的属性列表

        public long power;

        /// <summary>
        /// The static tables are built only by the first instance to find them null, and later
        /// instances reuse them.
        /// </summary>
        public HeroProp()
        {
            if (m_propRelation == null)
            {
               RegisterPropRelation();
            }
            if (m_copyProp == null)
            {
                RegisterCopyProp();
            }
            if (m_copyDoRateProp == null)
            {
                RegisterRateCopyProp();
            }
        }
        /// <summary>
        /// The range is exclusive at both ends, so None and 267 and above are rejected.
        /// </summary>
        public static bool IsValidProp(CSPropIDType propID)
        {
            if ((int)CSPropIDType.None < (int)propID && (int)propID < 267)
            {
                return true;
            }
            return false;
        }

        public static bool IsValidProp(int propID)
        {
            if ( 0 < propID && propID < 267)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Two IDs count as related only when both map to the very same relation instance. Invalid
        /// or unmapped IDs give false.
        /// </summary>
        public static bool IsRelatedProp(CSPropIDType a, CSPropIDType b)
        {
            if (!IsValidProp(a) || !IsValidProp(b))
            {
                
                return false;
            }
            if (m_propRelation == null)
            {
               RegisterPropRelation();
            }
            HeroPropIDRelation hprA = m_propRelation[(int)a];
            HeroPropIDRelation hprB = m_propRelation[(int)b];
            if (hprA == null || hprB == null)
            {
                return false;
            }
            if (hprA == hprB)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// This does no range check, so an ID outside the array bounds throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static bool IsRelatedPropNoCheck(CSPropIDType a, CSPropIDType b)
        {
            if (m_propRelation == null)
            {
                RegisterPropRelation();
            }
            HeroPropIDRelation hprA = m_propRelation[(int)a];
            HeroPropIDRelation hprB = m_propRelation[(int)b];
            if (hprA == null || hprB == null)
            {
                return false;
            }
            if (hprA == hprB)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// An invalid ID returns false and changes nothing. Unlike SetValue, adding to Hp does not
        /// run CheckGrepHp.
        /// </summary>
        public bool AddValue(CSPropIDType id, long value, bool recalcProp = true)
        {
            if (!IsValidProp(id))
            {
                return false;
            }
            m_Prop[(int)id] += value;
            if (recalcProp)
            {
                RecalcOnPropModify(id);
            }
            return true;
        }

        /// <summary>
        /// The caller must pass an ID inside the array bounds, or the indexer throws.
        /// </summary>
        public bool AddValueNoCheck(CSPropIDType id, long value, bool recalcProp = true)
        {
            m_Prop[(int)id] += value;
            if (recalcProp)
            {
                RecalcOnPropModify(id);
            }
            return true;
        }

        public bool SetValue(CSPropIDType id, long value, bool recalcProp = true)
        {
            if (!IsValidProp(id))
            {
                return false;
            }
            m_Prop[(int)id] = value;
            if (recalcProp)
            {
                RecalcOnPropModify(id);
            }
            // HP被谁一直改来改去的，找不到，就在这强制矫正了
            if (id == CSPropIDType.Hp)
            {
                CheckGrepHp();
            }
            return true;
        }

        public bool SetValueNoCheck(CSPropIDType id, long value, bool recalcProp = true)
        {
            m_Prop[(int)id] = value;
            if (recalcProp)
            {
                RecalcOnPropModify(id);
            }
            if (id == CSPropIDType.Hp)
            {
                CheckGrepHp();
            }
            return true;
        }

        /// <summary>
        /// Out-of-range IDs read as 0, which callers cannot tell apart from a stored zero.
        /// </summary>
        public long GetValue(CSPropIDType id)
        {
            if ((int)CSPropIDType.None < (int)id && (int)id < 267)
            {
                return m_Prop[(int)id];
            }
            return 0;
        }


        /// <summary>
        /// The caller must keep the ID inside the array bounds.
        /// </summary>
        public long GetValueNoCheck(CSPropIDType id)
        {
            return m_Prop[(int)id];
        }

        /// <summary>
        /// A write to the final stat itself is left as written, since a recompute would replace it.
        /// IDs with no table entry change only their own slot.
        /// </summary>
        void RecalcOnPropModify(CSPropIDType id)
        {
            HeroPropIDRelation hpr = m_propRelation[(int) id];
            if (hpr != null && hpr.PropFinal != (int)id)
            {
                RecalcProp(hpr);
            }
        }
        /// <summary>
        /// Returns null for invalid or unmapped IDs. m_propRelation must already be built by a
        /// constructor call or RegisterPropRelation.
        /// </summary>
        public static HeroPropIDRelation GetPropRelation(CSPropIDType id)
        {
            if (IsValidProp(id))
            {
                return m_propRelation[(int) id];
            }
            return null;
        }

        /// <summary>
        /// Rates are per mille, where 1000 means 100%. For example, base 100 at base rate 200 gives
        /// 120000, and equip 50 at rate 0 gives 50000. Adding total 10 gives 10000, so the sum
        /// divided by 1000 is 180. Total rate 100 with extra rate 0 gives 1100, so the final value
        /// is 180*1100/1000 = 198, and adding extra 5 gives 203.
        /// </summary>
        public void RecalcProp(HeroPropIDRelation hpr)
        {
            // Unused terms point at the None slot. Checked setters never write that slot, so those
            // terms add nothing.
            long PropBase = m_Prop[hpr.PropBase] * (1000 + m_Prop[hpr.PropBaseRate]);
            long PropEquip = m_Prop[hpr.PropEquip] * (1000 + m_Prop[hpr.PropEquipRate]);
            // Multiplying before each division limits truncation. Reordering the steps changes the
            // rounding.
            long PropDo = (PropBase + PropEquip + m_Prop[hpr.PropTotal] *  1000 ) / 1000;
            long PropTotalRate = (1000 + m_Prop[hpr.PropTotalRate]) * (1000 + m_Prop[hpr.PropExtraRate]) / 1000;
            long PropFinal = PropDo * PropTotalRate / 1000;
            // The extra amount is added after the rates, so neither rate scales it.
            PropFinal += m_Prop[hpr.PropExtra];
            // The floor is a share of the pre-rate value PropDo. With MinRate 50 and PropDo 180 it
            // is 9, so large negative rates cannot push the result below 9.
            if (hpr.IsLimitMinRate)
            {
                long minProp = PropDo * hpr.MinRate / 1000;
                PropFinal = Math.Max(PropFinal, minProp);
            }
            m_Prop[hpr.PropFinal] = PropFinal;
        }
        /// <summary>
        /// The list is built once and shared. A caller that changes it changes it for every later
        /// caller.
        /// </summary>
        public static List<CSPropIDType> GetIDListForView()
        {
            if (m_propIdForView == null)
            {
                m_propIdForView = new List<CSPropIDType>();
                // The loop walks every enum value numerically between HpMax and BeHeal, so it
                // relies on that span being contiguous.
                for (CSPropIDType i = CSPropIDType.HpMax; i <= CSPropIDType.BeHeal; i++)
                {
                    m_propIdForView.Add(i);
                }
                m_propIdForView.Add(CSPropIDType.Hp);
                m_propIdForView.Add(CSPropIDType.Power);
                // 物理免伤 
                m_propIdForView.Add(CSPropIDType.PhysicalRateRdu);
                // 魔法免伤
                m_propIdForView.Add(CSPropIDType.MagicDmgReduceRate);
            }
            return m_propIdForView;
        }

        /// <summary>
        /// The whole table is replaced. Arguments follow the order: final, base, base rate, equip,
        /// equip rate, total, total rate, extra, extra rate, floor flag, MinRate.
        /// </summary>
        public static void RegisterPropRelation()
        {
            m_propRelation = new HeroPropIDRelation[267];

            HeroPropIDRelation hpEnergyHp = new HeroPropIDRelation(CSPropIDType.HpMax,
                CSPropIDType.BaseHpMax,
                CSPropIDType.BaseRateHpMax,
                CSPropIDType.EquipHpMax,
                CSPropIDType.EquipRateHpMax,
                CSPropIDType.TotalHpMax,
                CSPropIDType.TotalRateHpMax,
                CSPropIDType.None,
                CSPropIDType.None,
                false,
                50);

            // These Suit, Tec, Talent and other IDs share the HpMax instance. Writing any of them
            // recomputes HpMax from its base, equip and total inputs.
            m_propRelation[(int)CSPropIDType.HpMax] = hpEnergyHp;
            m_propRelation[(int)CSPropIDType.SuitHpMax] = hpEnergyHp;
            m_propRelation[(int)CSPropIDType.TecHpMax] = hpEnergyHp;
            m_propRelation[(int)CSPropIDType.TalentHpMax] = hpEnergyHp;
            m_propRelation[(int)CSPropIDType.RenownHpMax] = hpEnergyHp;
            m_propRelation[(int)CSPropIDType.TacticHpMax] = hpEnergyHp;
            m_propRelation[(int)CSPropIDType.AssistHpMax] = hpEnergyHp;

            HeroPropIDRelation hpEnergyAtk = new HeroPropIDRelation(CSPropIDType.Atk,
                CSPropIDType.BaseAtk,
                CSPropIDType.BaseRateAtk,
                CSPropIDType.EquipAtk,
                CSPropIDType.EquipRateAtk,
                CSPropIDType.TotalAtk,
                CSPropIDType.TotalRateAtk,
                CSPropIDType.ExtraAtk,
                CSPropIDType.ExtraAtkRate,
                true,
                50);

            m_propRelation[(int)CSPropIDType.Atk] = hpEnergyAtk;
            m_propRelation[(int)CSPropIDType.SuitAtk] = hpEnergyAtk;
            m_propRelation[(int)CSPropIDType.TecAtk] = hpEnergyAtk;
            m_propRelation[(int)CSPropIDType.TalentAtk] = hpEnergyAtk;
            m_propRelation[(int)CSPropIDType.RenownAtk] = hpEnergyAtk;
            m_propRelation[(int)CSPropIDType.TacticAtk] = hpEnergyAtk;
            m_propRelation[(int)CSPropIDType.AssistAtk] = hpEnergyAtk;
            // 此属性特殊，数值可能被武魂改动以后，会走基础+装备+额外这个公式
            m_propRelation[(int)CSPropIDType.SoulAtk] = hpEnergyAtk;
            m_propRelation[(int)CSPropIDType.SoulHeroAtk] = hpEnergyAtk;


            HeroPropIDRelation hpEnergyDef = new HeroPropIDRelation(CSPropIDType.Def,
                CSPropIDType.BaseDef,
                CSPropIDType.BaseRateDef,
                CSPropIDType.EquipDef,
                CSPropIDType.EquipRateDef,
                CSPropIDType.TotalDef,
                CSPropIDType.TotalRateDef,
                CSPropIDType.ExtraDef,
                CSPropIDType.ExtraDefRate,
                true,
                50);
            m_propRelation[(int)CSPropIDType.Def] = hpEnergyDef;
            m_propRelation[(int)CSPropIDType.SuitDef] = hpEnergyDef;
            m_propRelation[(int)CSPropIDType.TecDef] = hpEnergyDef;
            m_propRelation[(int)CSPropIDType.TalentDef] = hpEnergyDef;
            m_propRelation[(int)CSPropIDType.RenownDef] = hpEnergyDef;
            m_propRelation[(int)CSPropIDType.TacticDef] = hpEnergyDef;
            m_propRelation[(int)CSPropIDType.AssistDef] = hpEnergyDef;
            m_propRelation[(int)CSPropIDType.SoulDef] = hpEnergyDef;
            m_propRelation[(int)CSPropIDType.SoulHeroDef] = hpEnergyDef;

            HeroPropIDRelation hpEnergyMagicDef = new HeroPropIDRelation(CSPropIDType.MagicDef,
                CSPropIDType.BaseMagicDef,
                CSPropIDType.BaseRateMagicDef,
                CSPropIDType.EquipMagicDef,
                CSPropIDType.EquipRateMagicDef,
                CSPropIDType.TotalMagicDef,
                CSPropIDType.TotalRateMagicDef,
                CSPropIDType.ExtraMagicDef,
                CSPropIDType.ExtraMagicDefRate,
                true,
                50);
            m_propRelation[(int)CSPropIDType.MagicDef] = hpEnergyMagicDef;
            m_propRelation[(int)CSPropIDType.SuitMagicDef] = hpEnergyMagicDef;
            m_propRelation[(int)CSPropIDType.TecMagicDef] = hpEnergyMagicDef;
            m_propRelation[(int)CSPropIDType.TalentMagicDef] = hpEnergyMagicDef;
            m_propRelation[(int)CSPropIDType.RenownMagicDef] = hpEnergyMagicDef;
            m_propRelation[(int)CSPropIDType.TacticMagicDef] = hpEnergyMagicDef;
            m_propRelation[(int)CSPropIDType.AssistMagicDef] = hpEnergyMagicDef;
            m_propRelation[(int)CSPropIDType.SoulMagicDef] = hpEnergyMagicDef;
            m_propRelation[(int)CSPropIDType.SoulHeroMagicDef] = hpEnergyMagicDef;

            HeroPropIDRelation hpEnergySpeed = new HeroPropIDRelation(CSPropIDType.Speed,
                CSPropIDType.BaseSpeed,
                CSPropIDType.BaseRateSpeed,
                CSPropIDType.EquipSpeed,
                CSPropIDType.EquipRateSpeed,
                CSPropIDType.TotalSpeed,
                CSPropIDType.TotalRateSpeed,
                CSPropIDType.None,
                CSPropIDType.None,
                false,
                50);
            m_propRelation[(int)CSPropIDType.Speed] = hpEnergySpeed;
            m_propRelation[(int)CSPropIDType.SuitSpeed] = hpEnergySpeed;
            m_propRelation[(int)CSPropIDType.TecSpeed] = hpEnergySpeed;
            m_propRelation[(int)CSPropIDType.TalentSpeed] = hpEnergySpeed;
            m_propRelation[(int)CSPropIDType.RenownSpeed] = hpEnergySpeed;
            m_propRelation[(int)CSPropIDType.TacticSpeed] = hpEnergySpeed;
            m_propRelation[(int)CSPropIDType.AssistSpeed] = hpEnergySpeed;

            // The rate and extra slots here are None and the flag is false. Only the flat base,
            // equip and total amounts count, with no floor.
            HeroPropIDRelation hpEnergyCriRate = new HeroPropIDRelation(CSPropIDType.CriRate, CSPropIDType.BaseCriRate,
                CSPropIDType.None,
                CSPropIDType.EquipCriRate, CSPropIDType.None,
                CSPropIDType.TotalCriRate, CSPropIDType.None,
                CSPropIDType.None, CSPropIDType.None, false,
                50);
            m_propRelation[(int)CSPropIDType.CriRate] = hpEnergyCriRate;
            m_propRelation[(int)CSPropIDType.TecCriRate] = hpEnergyCriRate;
            m_propRelation[(int)CSPropIDType.TalentCriRate] = hpEnergyCriRate;
            m_propRelation[(int)CSPropIDType.AssistCriRate] = hpEnergyCriRate;
            HeroPropIDRelation hpEnergyCriPower = new HeroPropIDRelation(CSPropIDType.CriPower, CSPropIDType.BaseCriPower,
                CSPropIDType.None,
                CSPropIDType.EquipCriPower, CSPropIDType.None,
                CSPropIDType.TotalCriPower, CSPropIDType.None,
                CSPropIDType.None, CSPropIDType.None, false,
                50);
            m_propRelation[(int)CSPropIDType.CriPower] = hpEnergyCriPower;
            m_propRelation[(int)CSPropIDType.TecCriPower] = hpEnergyCriPower;
            m_propRelation[(int)CSPropIDType.TalentCriPower] = hpEnergyCriPower;
            m_propRelation[(int)CSPropIDType.AssistCriPower] = hpEnergyCriPower;


            HeroPropIDRelation hpEnergyUncri = new HeroPropIDRelation(CSPropIDType.Uncri, CSPropIDType.BaseUncri,
                CSPropIDType.None,
                CSPropIDType.EquipUncri, CSPropIDType.None,
                CSPropIDType.TotalUncri, CSPropIDType.None,
                CSPropIDType.None, CSPropIDType.None, false,
                50);
            m_propRelation[(int)CSPropIDType.Uncri] = hpEnergyUncri;
            m_propRelation[(int)CSPropIDType.TecUncri] = hpEnergyUncri;
            m_propRelation[(int)CSPropIDType.TalentUncri] = hpEnergyUncri;
            m_propRelation[(int)CSPropIDType.AssistUncri] = hpEnergyUncri;


            HeroPropIDRelation hpEnergyHit = new HeroPropIDRelation(CSPropIDType.Hit, CSPropIDType.BaseHit,
                CSPropIDType.None,
                CSPropIDType.EquipHit, CSPropIDType.None,
                CSPropIDType.TotalHit, CSPropIDType.None, CSPropIDType.None,
                CSPropIDType.None, false,
                50);
            m_propRelation[(int)CSPropIDType.Hit] = hpEnergyHit;
            m_propRelation[(int)CSPropIDType.TecHit] = hpEnergyHit;
            m_propRelation[(int)CSPropIDType.TalentHit] = hpEnergyHit;
            m_propRelation[(int)CSPropIDType.AssistHit] = hpEnergyHit;

            HeroPropIDRelation hpEnergyDodge = new HeroPropIDRelation(CSPropIDType.Dodge, CSPropIDType.BaseDodge,
                CSPropIDType.None,
                CSPropIDType.EquipDodge, CSPropIDType.None,
                CSPropIDType.TotalDodge, CSPropIDType.None,
                CSPropIDType.None, CSPropIDType.None, false,
                50);
            m_propRelation[(int)CSPropIDType.Dodge] = hpEnergyDodge;
            m_propRelation[(int)CSPropIDType.TecDodge] = hpEnergyDodge;
            m_propRelation[(int)CSPropIDType.TalentDodge] = hpEnergyDodge;
            m_propRelation[(int)CSPropIDType.AssistDodge] = hpEnergyDodge;

            HeroPropIDRelation hpEnergyDmgRate = new HeroPropIDRelation(CSPropIDType.DmgRate, CSPropIDType.BaseDmgRate,
                CSPropIDType.None,
                CSPropIDType.EquipDmgRate, CSPropIDType.None,
                CSPropIDType.TotalDmgRate, CSPropIDType.None, CSPropIDType.None,
                CSPropIDType.None, false,
                50);
            m_propRelation[(int)CSPropIDType.DmgRate] = hpEnergyDmgRate;
            m_propRelation[(int)CSPropIDType.TecDmgRate] = hpEnergyDmgRate;
            m_propRelation[(int)CSPropIDType.TalentDmgRate] = hpEnergyDmgRate;
            m_propRelation[(int)CSPropIDType.AssistDmgRate] = hpEnergyDmgRate;

            HeroPropIDRelation hpEnergyUndmgRate = new HeroPropIDRelation(CSPropIDType.UndmgRate, CSPropIDType.BaseUndmgRate,
                CSPropIDType.None,
                CSPropIDType.EquipUndmgRate, CSPropIDType.None,
                CSPropIDType.TotalUndmgRate, CSPropIDType.None,
                CSPropIDType.None, CSPropIDType.None, false,
                50);
            m_propRelation[(int)CSPropIDType.UndmgRate] = hpEnergyUndmgRate;
            m_propRelation[(int)CSPropIDType.TecUndmgRate] = hpEnergyUndmgRate;
            m_propRelation[(int)CSPropIDType.TalentUndmgRate] = hpEnergyUndmgRate;
            m_propRelation[(int)CSPropIDType.AssistUndmgRate] = hpEnergyUndmgRate;

            HeroPropIDRelation hpEnergyBlockRate = new HeroPropIDRelation(CSPropIDType.BlockRate, CSPropIDType.BaseBlockRate,
                CSPropIDType.None,
                CSPropIDType.EquipBlockRate, CSPropIDType.None,
                CSPropIDType.TotalBlockRate, CSPropIDType.None,
                CSPropIDType.None, CSPropIDType.None, false,
                50);
            m_propRelation[(int)CSPropIDType.BlockRate] = hpEnergyBlockRate;
            m_propRelation[(int)CSPropIDType.TecBlockRate] = hpEnergyBlockRate;
            m_propRelation[(int)CSPropIDType.TalentBlockRate] = hpEnergyBlockRate;
            m_propRelation[(int)CSPropIDType.AssistBlockRate] = hpEnergyBlockRate;

            HeroPropIDRelation hpEnergyBlockPower = new HeroPropIDRelation(CSPropIDType.BlockPower, CSPropIDType.BaseBlockPower,
                CSPropIDType.None,
                CSPropIDType.EquipBlockPower, CSPropIDType.None,
                CSPropIDType.TotalBlockPower, CSPropIDType.None,
                CSPropIDType.None, CSPropIDType.None, false,
                50);
            m_propRelation[(int)CSPropIDType.BlockPower] = hpEnergyBlockPower;
            m_propRelation[(int)CSPropIDType.TecBlockPower] = hpEnergyBlockPower;
            m_propRelation[(int)CSPropIDType.TalentBlockPower] = hpEnergyBlockPower;
            m_propRelation[(int)CSPropIDType.AssistBlockPower] = hpEnergyBlockPower;

            HeroPropIDRelation hpEnergySteal = new HeroPropIDRelation(CSPropIDType.Steal, CSPropIDType.BaseSteal,
                CSPropIDType.None,
                CSPropIDType.EquipSteal, CSPropIDType.None,
                CSPropIDType.TotalSteal, CSPropIDType.None,
                CSPropIDType.None, CSPropIDType.None, false,
                50);
            m_propRelation[(int)CSPropIDType.Steal] = hpEnergySteal;
            m_propRelation[(int)CSPropIDType.TecSteal] = hpEnergySteal;
            m_propRelation[(int)CSPropIDType.TalentSteal] = hpEnergySteal;
            m_propRelation[(int)CSPropIDType.AssistSteal] = hpEnergySteal;

            HeroPropIDRelation hpEnergyHeal = new HeroPropIDRelation(CSPropIDType.Heal, CSPropIDType.BaseHeal,
                CSPropIDType.None,
                CSPropIDType.EquipHeal, CSPropIDType.None,
                CSPropIDType.TotalHeal, CSPropIDType.None,
                CSPropIDType.None, CSPropIDType.None, false,
                50);
            m_propRelation[(int)CSPropIDType.Heal] = hpEnergyHeal;
            m_propRelation[(int)CSPropIDType.TecHeal] = hpEnergyHeal;
            m_propRelation[(int)CSPropIDType.TalentHeal] = hpEnergyHeal;
            m_propRelation[(int)CSPropIDType.AssistHeal] = hpEnergyHeal;

            HeroPropIDRelation hpEnergyBeHeal = new HeroPropIDRelation(CSPropIDType.BeHeal, CSPropIDType.BaseBeHeal,
                CSPropIDType.None,
                CSPropIDType.EquipBeHeal, CSPropIDType.None,
                CSPropIDType.TotalBeHeal, CSPropIDType.None,
                CSPropIDType.None, CSPropIDType.None, false,
                50);
            m_propRelation[(int)CSPropIDType.BeHeal] = hpEnergyBeHeal;
            m_propRelation[(int)CSPropIDType.TecBeHeal] = hpEnergyBeHeal;
            m_propRelation[(int)CSPropIDType.TalentBeHeal] = hpEnergyBeHeal;
            m_propRelation[(int)CSPropIDType.AssistBeHeal] = hpEnergyBeHeal;

            HeroPropIDRelation hpEnergyAtkSpeedValue = new HeroPropIDRelation(CSPropIDType.AtkSpeedValue, CSPropIDType.BaseAtkSpeedValue,
                CSPropIDType.None,
                CSPropIDType.EquipAtkSpeedValue, CSPropIDType.None,
                CSPropIDType.TotalAtkSpeedValue, CSPropIDType.None,
                CSPropIDType.None, CSPropIDType.None, false,
                50);
            m_propRelation[(int)CSPropIDType.AtkSpeedValue] = hpEnergyAtkSpeedValue;
            m_propRelation[(int)CSPropIDType.TecAtkSpeedValue] = hpEnergyAtkSpeedValue;
            m_propRelation[(int)CSPropIDType.TalentAtkSpeedValue] = hpEnergyAtkSpeedValue;
            m_propRelation[(int)CSPropIDType.AssistAtkSpeedValue] = hpEnergyAtkSpeedValue;

            HeroPropIDRelation hpEnergyAtkSpeedRate = new HeroPropIDRelation(CSPropIDType.AtkSpeedRate, CSPropIDType.BaseAtkSpeedRate,
                CSPropIDType.None,
                CSPropIDType.EquipAtkSpeedRate, CSPropIDType.None,
                CSPropIDType.TotalAtkSpeedRate, CSPropIDType.None,
                CSPropIDType.None, CSPropIDType.None, false,
                50);
            m_propRelation[(int)CSPropIDType.AtkSpeedRate] = hpEnergyAtkSpeedRate;
            m_propRelation[(int)CSPropIDType.TecAtkSpeedRate] = hpEnergyAtkSpeedRate;
            m_propRelation[(int)CSPropIDType.TalentAtkSpeedRate] = hpEnergyAtkSpeedRate;
            m_propRelation[(int)CSPropIDType.AssistAtkSpeedRate] = hpEnergyAtkSpeedRate;

            // Each input of a relation (base, equip, total, extra and their rates) maps to it too,
            // so writing an input recomputes the final value.
            foreach (HeroPropIDRelation hpr in new List<HeroPropIDRelation>(m_propRelation))
            {
                if (hpr == null)
                {
                    continue;
                }
                foreach (int input in new int[] { hpr.PropBase, hpr.PropBaseRate, hpr.PropEquip, hpr.PropEquipRate, hpr.PropTotal, hpr.PropTotalRate, hpr.PropExtra, hpr.PropExtraRate })
                {
                    if (input != (int)CSPropIDType.None)
                    {
                        m_propRelation[input] = hpr;
                    }
                }
            }
        }

        /// <summary>
        /// This is an instance method but fills a static list. Calling it again rebuilds the list
        /// for all instances.
        /// </summary>
        public void RegisterCopyProp()
        {
            m_copyProp = new List<CSPropIDType>();
            // Stats not listed, such as MagicDef, Speed, Dodge and the heal stats, keep the
            // target's own values on copy.
            m_copyProp.Add(CSPropIDType.Atk);
            m_copyProp.Add(CSPropIDType.Def);
            m_copyProp.Add(CSPropIDType.HpMax);
            m_copyProp.Add(CSPropIDType.CriRate);
            m_copyProp.Add(CSPropIDType.CriPower);
            m_copyProp.Add(CSPropIDType.DmgRate);
            m_copyProp.Add(CSPropIDType.UndmgRate);
            m_copyProp.Add(CSPropIDType.BlockRate);
            m_copyProp.Add(CSPropIDType.BlockPower);
            m_copyProp.Add(CSPropIDType.Hit);
        }

        /// <summary>
        /// Only these three stats are scaled by the CopyFrom rate.
        /// </summary>
        public void RegisterRateCopyProp()
        {
            m_copyDoRateProp = new List<CSPropIDType>();
            m_copyDoRateProp.Add(CSPropIDType.Atk);
            m_copyDoRateProp.Add(CSPropIDType.Def);
            m_copyDoRateProp.Add(CSPropIDType.HpMax);
        }
        /// <summary>
        /// Copies the base, equip and total inputs together with their rates. ExtraAtk-style extra
        /// amounts and rates are not copied, so the target keeps its own. IDs that are None fail
        /// IsValidProp and are skipped.
        /// </summary>
        public void DoCopyProp(HeroPropIDRelation hpr , HeroProp other)
        {
            if (IsValidProp((CSPropIDType)hpr.PropBase))
            {
                // Recompute is off here, so each step does not rebuild from half-copied inputs.
                this.SetValueNoCheck((CSPropIDType)hpr.PropBase, other.GetValueNoCheck((CSPropIDType)hpr.PropBase),false);
            }
            if (IsValidProp((CSPropIDType)hpr.PropBaseRate))
            {
                this.SetValueNoCheck((CSPropIDType)hpr.PropBaseRate, other.GetValueNoCheck((CSPropIDType)hpr.PropBaseRate), false);
            }
            if (IsValidProp((CSPropIDType)hpr.PropEquip))
            {
                this.SetValueNoCheck((CSPropIDType)hpr.PropEquip, other.GetValueNoCheck((CSPropIDType)hpr.PropEquip), false);
            }
            if (IsValidProp((CSPropIDType)hpr.PropEquipRate))
            {
                this.SetValueNoCheck((CSPropIDType)hpr.PropEquipRate, other.GetValueNoCheck((CSPropIDType)hpr.PropEquipRate), false);
            }
            if (IsValidProp((CSPropIDType)hpr.PropTotal))
            {
                this.SetValueNoCheck((CSPropIDType)hpr.PropTotal, other.GetValueNoCheck((CSPropIDType)hpr.PropTotal), false);
            }
            if (IsValidProp((CSPropIDType)hpr.PropTotalRate))
            {
                this.SetValueNoCheck((CSPropIDType)hpr.PropTotalRate, other.GetValueNoCheck((CSPropIDType)hpr.PropTotalRate), false);
            }

            // A single recompute runs after every input is in place.
            RecalcProp(hpr);
           
        }

        //从Other拷贝属性
        public void CopyFrom(HeroProp other , int rate = 1000)
        {
            // A self-copy returns before any scaling, so a hero never applies the rate on top of
            // its own stats.
            if (this == other)
            {
                return;
            }

            //需要复制的属性列表
            for (int i = 0; i < m_copyProp.Count; ++i)
            {
               
                int id = (int)m_copyProp[i];
                HeroPropIDRelation hpr = m_propRelation[id];
                if (hpr == null)
                {
                    continue;
                }
                DoCopyProp(hpr, other);   
            }

            // The rate is per mille and clamped to 50..5000. It is added to the copied total rate,
            // not multiplied. With the source's total rate at 200 and rate 1500, the result is
            // 1700, giving 170% rather than 120%*150%.
            if (rate != 1000)
            {
                if (rate < 50)
                {
                    rate = 50;
                }
                if (rate > 5000)
                {
                    rate = 5000;
                }
                for (int i = 0; i < m_copyDoRateProp.Count; ++i)
                {
                    int id = (int)m_copyDoRateProp[i];
                    HeroPropIDRelation hpr = m_propRelation[id];
                    if (hpr == null)
                    {
                        continue;
                    }
                    // A relation whose total-rate ID is zero or negative has no slot to carry the
                    // scale.
                    if (hpr.PropTotalRate <= 0)
                    {
                        continue;
                    }
                    this.AddValue((CSPropIDType)hpr.PropTotalRate, rate - 1000, true);
                }
            }

            // Hp is refilled after HpMax is final. Setting Hp runs CheckGrepHp, so any positive
            // GrepHp drops to 0 here.
            SetValueNoCheck(CSPropIDType.Hp, GetValueNoCheck(CSPropIDType.HpMax), true);
            // This records the HpMax in force right after the copy.
            SetValueNoCheck(CSPropIDType.InitHpMax, GetValueNoCheck(CSPropIDType.HpMax), true );
        }

        /// <summary>
        /// Keeps GrepHp + Hp within HpMax by lowering GrepHp only. For example, HpMax 1000, Hp 800
        /// and GrepHp 300 give GrepHp 200. If Hp is above HpMax, GrepHp goes negative.
        /// </summary>
        public void CheckGrepHp()
        {
            long hp = GetValueNoCheck(CSPropIDType.Hp);
            long hpMax = GetValueNoCheck(CSPropIDType.HpMax);
            if (GetValueNoCheck(CSPropIDType.GrepHp) + hp > hpMax)
            {
                // Recompute is off, and this is not the Hp slot, so no second GrepHp check runs.
                SetValueNoCheck(CSPropIDType.GrepHp, hpMax - hp, false);
            }
        }

        /// <summary>
        /// Subtracts each listed value as a flat amount. Only IDs above 0 with values 1..999 are
        /// used. A repeated ID is subtracted once per entry. Hp is then refilled to the new HpMax.
        /// </summary>
        public void DampingProp(List<IDValue32> iv)
        {
            for (int i = 0; i < iv.Count; ++i)
            {
                if (iv[i].Id <= 0)
                {
                    continue;
                }
                if (iv[i].Value <= 0)
                {
                    continue;
                }
                if (iv[i].Value >= 1000)
                {
                    continue;
                }
                CSPropIDType propID = (CSPropIDType)iv[i].Id;
                if (IsValidProp(propID) == false)
                {
                    continue;
                }
                SetValueNoCheck(propID, GetValue(propID) - iv[i].Value, true);
            }
            SetValueNoCheck(CSPropIDType.Hp, GetValueNoCheck(CSPropIDType.HpMax), true);
            SetValueNoCheck(CSPropIDType.InitHpMax, GetValueNoCheck(CSPropIDType.HpMax), true);
        }
    }

}
