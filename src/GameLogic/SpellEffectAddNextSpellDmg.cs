using System.Collections.Generic;
using System.Linq;

namespace GameLogic
{
    /// <summary>
    /// One pending property bonus for a hero's next normal attack or active spell. It is keyed by
    /// source spell, property and target spell.
    /// </summary>
    public class NextSpellExtraObj
    {
        public int srcSpellId;          /// 添加效果的技能
        public int propType;            /// 属性类型  攻防生减

        public int value;               /// 影响数值

        public int effectNum;           /// 影响次数  
        public int targetSpellId;       /// 下一击指定的技能
        public int configCDFrame;       /// 配置的CD时间    每次效果的后，需序列化为frame
        public int lastEffectFrame;     /// 上次触发的帧编号
    }

    class SpellEffectAddNextSpellDmg : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            AddNextSpellDmg(battle, target,castParam.spellObj, desc.param1, desc.param5, desc.param2, desc.param3,desc.param4, desc.param6);
        }

        /// <summary>
        /// spellType selects the normal-attack or active-spell list; any other type is logged and
        /// ignored. A non-positive effectNum adds nothing.
        /// </summary>
        protected static void AddNextSpellDmg(BattleObj battle, BattleHero hero,ISpellObj spellObj,int spellType, int spellId, int propType, int value, int effectNum = 1 ,int effectCd = 0)
        {
            if(propType <= (int)AddPropType.None || propType >= (int)AddPropType.Max)
            {
                battle.Error("BuffEffectAddNextSpellDmg.AddNextSpellDmg propType:{0} error", propType);
                return;
            }

            if(effectNum <= 0)
            {
                return;
            }

            List<NextSpellExtraObj> nextList = null;

            if(spellType == (int)SpellListType.NormalAttack)
            {
                nextList = hero.nextNorAtkAddProp;
            }else if(spellType == (int)SpellListType.Active)
            {
                nextList = hero.nextSpellAddProp;
            }

            if(nextList == null)
            {
                battle.Error("BuffEffectAddNextSpellDmg.AddNextSpellDmg spellType:{0} error", spellType);
                return;
            }

            int oldValue = 0;
            bool findOld = false;
            // A matching entry is overwritten rather than stacked, and its lastEffectFrame is
            // kept.
            foreach (var obj in nextList)
            {
                if(obj.srcSpellId == spellObj.DescId && obj.propType == propType 
                && obj.targetSpellId == spellId)
                {
                    findOld = true;
                    oldValue = obj.value;
                    obj.value = value;
                    obj.effectNum = effectNum;
                    // effectCd is divided by 33 to get frames, so 330 gives 10 and anything under
                    // 33 gives 0.
                    obj.configCDFrame = effectCd / 33;
                    break;
                }
            }

            if(!findOld && value != 0)  // 当value为0时，表示去掉之前的效果
            {
                nextList.Add(new NextSpellExtraObj()
                {
                    srcSpellId = spellObj.DescId,
                    targetSpellId = spellId,
                    propType = propType,
                    value = value,
                    effectNum = effectNum,
                    configCDFrame = effectCd / 33
                });
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddNextSpellDmg.AddNextSpellDmg hero:{0}-{1} spell:{2} type:{3} value:{4}-{5}",
                            hero.objId, hero.DescId, spellObj.DescId, propType, oldValue, value);
            }
        }
    }
}
