using System.Collections.Generic;
using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// 战斗中额外的全局属性
    /// </summary>
    internal class ExtraPropNode
    {
        /// <summary>
        /// Key of this node inside ExtraPropObj.m_extraPropNodes.
        /// </summary>
        public uint buffObjId;

        /// <summary>
        /// buff的叠加层数
        /// </summary>
        public long Value;

        /// <summary>
        /// RemoveNode refuses to delete a node with this flag false.
        /// </summary>
        public bool canDel;
    }

    /// <summary>
    /// 额外的数值节点集合
    /// </summary>
    internal class ExtraPropObj
    {
        /// <summary>
        /// Sum for the Add variant, or the compounded rate minus 1000 for the Mul variant.
        /// </summary>
        public long m_finalValue;

        public CSPropIDType m_propType;

        public CSPropIDType m_extraPropType;

        public CSPropIDType m_extraRatePropType;

        public Dictionary<uint, ExtraPropNode> m_extraPropNodes;

        /// <summary>
        /// 构造函数
        /// </summary>
        protected ExtraPropObj(CSPropIDType propType)
        {
            m_propType = propType;
            m_extraPropNodes = new Dictionary<uint, ExtraPropNode>();
            var propRelation = HeroProp.GetPropRelation(m_propType);
            if (propRelation != null)
            {
                m_extraPropType = (CSPropIDType) propRelation.PropExtra;
                m_extraRatePropType = (CSPropIDType) propRelation.PropExtraRate;
            }
        }

        /// <summary>
        /// 创建额外属性节点
        /// </summary>
        public ExtraPropNode CreateOrGetNode(uint id)
        {
            // An existing node is returned unchanged. canDel is only set to true on creation.
            if (!m_extraPropNodes.ContainsKey(id))
            {
                m_extraPropNodes.Add(id, new ExtraPropNode {buffObjId = id, canDel = true});
            }
            return m_extraPropNodes[id];
        }

        /// <summary>
        /// 删除额外属性节点
        /// </summary>
        public bool RemoveNode(uint id)
        {
            ExtraPropNode info;
            // Returns false for an unknown id as well as for a node with canDel false.
            var canRemove = m_extraPropNodes.TryGetValue(id, out info) && info.canDel;
            if (!canRemove)
            {
                return false;
            }
            return m_extraPropNodes.Remove(id);
        }

        public virtual void CalFinalResult(BattleHero hero)
        {
        }
    }

    /// <summary>
    /// 额外数值节点集合（Add）
    /// </summary>
    internal class ExtraPropAddObj : ExtraPropObj
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ExtraPropAddObj(CSPropIDType prop)
            : base(prop)
        {
        }

        /// <summary>
        /// 设置最终基础数值变化
        /// </summary>
        public override void CalFinalResult(BattleHero hero)
        {
            if (!HeroProp.IsValidProp(m_extraPropType))
            {
                return;
            }

            // With no nodes this writes 0. Example: node values 50 and -20 give 30.
            m_finalValue = 0;
            foreach (var info in m_extraPropNodes.Values)
            {
                m_finalValue += info.Value;
            }

            hero.SetProp(m_extraPropType, m_finalValue);
        }

        /// <summary>
        /// 检查指定的属性是否支持
        /// </summary>
        public static bool CheckProp(CSPropIDType propType)
        {
            var propRelation = HeroProp.GetPropRelation(propType);
            if (propRelation == null)
            {
                return false;
            }

            // Supported only when the prop has a relation whose PropExtra is valid.
            return HeroProp.IsValidProp(propRelation.PropExtra);
        }
    }

    /// <summary>
    /// 额外数值节点集合（Mul）
    /// </summary>
    internal class ExtraPropMulObj : ExtraPropObj
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ExtraPropMulObj(CSPropIDType prop)
            : base(prop)
        {
        }

        /// <summary>
        /// 设置最终比例变化
        /// </summary>
        public override void CalFinalResult(BattleHero hero)
        {
            if (!HeroProp.IsValidProp(m_extraRatePropType))
            {
                return;
            }

            // Node values compound as thousandths, truncating at every step. Example: 200 and 100
            // give 1000 -> 1200 -> 1320, stored as 320. With no nodes, 0 is stored.
            m_finalValue = 1000;
            foreach (var info in m_extraPropNodes.Values)
            {
                m_finalValue = m_finalValue * (1000 + info.Value) / 1000;
            }
            m_finalValue -= 1000;

            hero.SetProp(m_extraRatePropType, m_finalValue);
        }

        public static bool CheckProp(CSPropIDType propType)
        {
            var propRelation = HeroProp.GetPropRelation(propType);
            if (propRelation == null)
            {
                return false;
            }

            // Supported only when the prop has a relation whose PropExtraRate is valid.
            return HeroProp.IsValidProp(propRelation.PropExtraRate);
        }
    }
}
