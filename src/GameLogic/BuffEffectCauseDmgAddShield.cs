
namespace GameLogic
{
    //效果：140 对目标加盾/并设置局内盾量与伤害比
    //	唯一标识	效果	效果参数1	效果参数2	效果参数3
    //  140	    140	convertDmgToShieldBuffId，啥ＢＵＦＦ不需要，可以不填或者设置为０	独立加盾(新盾不等于盾量转换值)
    //0.1%
    class BuffEffectCauseDmgAddShield : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args,SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            BattleHero src = buff.caster;
            BattleHero dst = buff.owner;

            buff.causeDmgAddShieldBuffId = desc.param1;
            buff.causeDmgAddShieldRate = desc.param2;

            // doDmgToShield is one flag per hero, shared by every buff of this type on the owner.
            buff.owner.doDmgToShield = true;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectCauseDmgAddShield.DoEffectInner caster {0}-{1} target {2}-{3} buff {4}-{5} convertDmgToShieldBuffId {6}", src.objId, src.DescId, dst.objId, dst.DescId, buff.objId, buff.DescId, buff.convertDmgToShieldBuffId);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            BattleHero src = buff.caster;
            BattleHero dst = buff.owner;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectCauseDmgAddShield.RemoveEffectInner caster {0}-{1} target {2}-{3} buff {4}-{5}", src.objId, src.DescId, dst.objId, dst.DescId, buff.objId, buff.DescId);
            }

            buff.causeDmgAddShieldBuffId = 0;
            buff.causeDmgAddShieldRate = 0;

            // The flag is cleared first, then set again if another live buff (not marked
            // needRemove) still has a cause id above 0. Removing one of several such buffs
            // therefore leaves it on, and this buff's own id was zeroed above, so it cannot count
            // itself.
            buff.owner.doDmgToShield = false;

            for (int i = 0; i < buff.owner.buffList.Count; i++)
            {
                BattleBuff other = buff.owner.buffList[i];
                if(!other.needRemove && other.causeDmgAddShieldBuffId > 0)
                {
                    buff.owner.doDmgToShield = true;
                    break;
                }
            }
            
        }

    }
}
