using System.Collections.Generic;
using Sog;
using ProtoCSClass;
namespace GameLogic
{
    /// <summary>
    /// Per-cast context passed through spell execution. Each derived getter returns a neutral value
    /// when its source object is null.
    /// </summary>
    internal class SpellCastParam
    {
        /// <summary>
        /// The cast sequence is fixed here, since the setter is private.
        /// </summary>
        public SpellCastParam(int seq)
        {
            CastSeq = seq;
        }

        public int CastSeq { get; private set; }

        #region 施法人/施法目标

        public BattleHero caster;//技能施法人

        /// <summary>
        /// 0 stands for no caster.
        /// </summary>
        public uint CasterId { get { return caster == null ? 0: caster.objId; } }

        #endregion

        #region 技能实体

        public ISpellObj spellObj;      //技能实体（普通技能取车库技能 主动伤害类buff取伤害技能实体，带被动效果的取技能实体等）

        public int SpellId { get { return spellObj == null ? 0 : spellObj.DescId; } }
        /// <summary>
        /// Without a spell object the level reads as 1, not 0, while SpellId reads as 0.
        /// </summary>
        public int SpellLevel { get { return spellObj == null ? 1 : spellObj.Level; } }
        public SpellObjType SpellObjType { get { return spellObj == null ? SpellObjType.Null : spellObj.Type; } }
        public SpellRangeType SpellRangeType { get { return spellObj == null ? ProtoCSClass.SpellRangeType.None : spellObj.RangeType; } }

        #endregion

        #region No1:施法目标 No2:施法位置

        public BattleHero selectTarget;       //玩家主动施法选择的目标（强制指向目标）

        public Vector3IntFloat selectPosition;   //玩家主动施法选择的地点

        public Vector3IntFloat casterPosOnStart; //施法人开始施法时的位置 (动态变化)
        #endregion

        #region 技能触发原因
        /// <summary>
        /// 0 means the cast was not set off by another spell.
        /// </summary>
        public int TriggerSpellId { get { return effectTrigger == null ? 0: effectTrigger.triggerSpellId;} }

        public int TriggerSpellCastSeq { get { return effectTrigger == null ? 0 : effectTrigger.triggerSpellCastSeq; } }

        #endregion

        #region 攻击目标

        private BattleHero _attacker; //整个技能链条的攻击人
        /// <summary>
        /// Until SetAttacker gets a hero, the caster counts as the attacker. Passing null restores
        /// that fallback.
        /// </summary>
        public BattleHero Attacker { get { return _attacker == null ? caster : _attacker; } }

        public uint AttackerId { get { return Attacker == null ? 0 : Attacker.objId; } }

        public void SetAttacker(BattleHero hero)
        {
            _attacker = hero;
        }

        public List<EffectTarget> attackTargetList; //武器特效的目标（离散型，可包含英灵召唤的目标）

        #endregion

        #region 子弹

        public BattleBulletObj bullet;    //触发技能产生的子弹         
        #endregion

        #region 技能变换参数信息

        public SpellTransParam transParam;

        /// <summary>
        /// Without transParam every extra rate below reads as 0, so the cast gets no bonus.
        /// </summary>
        public BattleSpell SrcSpell { get { return transParam == null ? null : transParam.srcSpell; } }

        public long ExtraDamageAddRate { get { return transParam == null ? 0 : transParam.extraDamageAddRate; } }

        public long ExtraCriRate { get { return transParam == null ? 0 : transParam.extraCriRate; } }

        public long ExtraCriPower { get { return transParam == null ? 0 : transParam.extraCriPower; } }

        public long ExtraSteal { get { return transParam == null ? 0 : transParam.extraSteal; } }

        public long ExtraIgnoreDefRate { get { return transParam == null ? 0 : transParam.extraIgnoreDefRate; } }
     
        #endregion

        #region 特殊BUFF
        
        public BattleHero newBuffAttacker;

        public int newBuffReviseRate;           //新附加的BUFF恒定修正

        #endregion

        #region 施法目标

        public int effectTargetCount; //技能单位

        public object customObj;
        #endregion

        #region 其他

        public EffectTrigger effectTrigger; //技能意外触发相关信息 
        
        public bool isManualCast; //是否技能开始就触发的

        public object customParam1;

        public bool isHeroCastManualSpell; //骑士的手动施法 传过来是true

        #endregion
    }

    internal class TransExtraBuff
    {
        public int buffId;
        public int buffLevel;
        public int buffLayer;
        public int buffTime;
        /// <summary>
        /// Starts empty, so heroes can be added without a null check.
        /// </summary>
        public List<uint> addHeroes = new List<uint>();
    }

    internal class TransCondAddProp
    {
        public int conditionType;
        public int condParam1;
        public int condParam2;
        public long value;
    }

    internal class SpellTransParam
    {
        //技能属性改变
        public BattleSpell srcSpell;     //如果这个buff是一个属性值 属性值从这里取（可能会改变）
        public long extraDamageAddRate;
        public long extraCriRate;
        public long extraCriPower;
        public long extraSteal;
        public long extraIgnoreDefRate;
        public long recordRate;
        public List<TransCondAddProp> condAddSteal;
        public List<TransExtraBuff> extraBuffInfo;
    }

    internal class DmgSpellCastDealInfo
    {
        public uint buffObjId;
        public CastDealType dealType;
        public int limitTimes;
        public int p1;
        public int p2;
        public int p3;
        public int p4;
        public int p5;
        public int p6;
    }


    /// <summary>
    /// Rates are ten-thousandths, so a dmgRate of 10000 means 100% and 2500 means 25%.
    /// </summary>
    internal class DamageCalcParam
    {
        public int seq; //效果参数索引，在fixEffectArgs中，引用改索引+1
        public uint heroObjId;
        public int profProp; //计算伤害的职业属性[1,2,3,4] = {力量,智力,敏捷,根性}防止变身
        public int profType; //计算伤害的职业类型-职业类型，[1,2,3,4] = {物理,物理,物理,魔法}防止变身
        public int level; //计算伤害的职业等级，简单的[1,10]
        public long atk; //计算伤害的攻击力，简单的100-10000
        public long dmgRate; //计算伤害的伤害比例， 万分比[0,10000]
        public long criPower; //计算伤害的暴击伤害比例， 万分比[0,xx]
        public long criRate; //计算伤害的暴击比例，万分比[0,xx]
        public long dmgConvRate; //计算伤害的伤害转化比例，万分比[0,xx]
        public long phyRateAdd; //计算伤害加物理攻击，万分比[0,xx]
        public long magicRateAdd; //计算伤害加魔法攻击，万分比[0,xx]
    };
}
