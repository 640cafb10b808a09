using System.Collections.Generic;
using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// per lost hpProp add buff
    /// param1 hpProp
    /// @param2 is found friend sngie target
    /// @param3 add buffId
    /// @param4 add buff level
    /// @param5 add buff time
    /// arg struct
    /// a1 addStackCount
    /// </summary>
    class BuffEffectPerLostHpAddBuff : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectPerLostHpAddBuff.DoEffectInner hero {0}-{1} buff {2} param {3}-{4}-{5}", buff.owner.objId, buff.owner.DescId, buff.DescId, desc.param1, desc.param2, desc.param3);
            }

            // Only HP lost since the buff was added counts, scaled per 1000 of max HP, and arg1
            // holds the param1 steps already rewarded. For example, hpMax 10000, 2500 lost and
            // param1 100 give rate 250, 2 new steps, and arg1 becomes 2.
            long hpMax = buff.owner.GetHpMax();
            
            //已损失血量百分比
            long lostHpRate = (buff.owner.lostHp - buff.ownerLostHpOnBuffAdd) * 1000/hpMax;
            //新增加可施加次数
            long addCount = (lostHpRate - args.arg1 * desc.param1)/desc.param1;
            // Integer division drops partial steps. A step is counted once it is complete on a
            // later call, and no buff is added until then.
            if(addCount <= 0)
            {
                if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectPerLostHpAddBuff.DoEffectInner hero {0}-{1} buff {2} lose {3} not enough", buff.owner.objId, buff.owner.DescId, buff.DescId, lostHpRate);
                }
                return;
            }
            args.arg1 += addCount;
            
            BattleHero friend = buff.owner;
            // When param2 is 1, the target becomes the living friend with the lowest hp rate. The
            // owner is the starting candidate, so a tie keeps the owner.
            if(desc.param2 == 1)
            {
                List<BattleHero> friendList = BattleHeroSvc.GetFriend(battle, buff.owner);
                var minHpRate = friend.GetHpRate();
                foreach(var h in friendList)
                {
                    if(!h.isDead)
                    {
                        var hRate = h.GetHpRate();
                        if(hRate < minHpRate)
                        {
                            minHpRate = hRate;
                            friend = h;
                        }
                    }
                }
            }

            if(friend != null)
            {
                // All new steps go out in one AddBuff call as its stack count.
                SpellEffectAddBuff.AddBuff(battle, buff.caster, friend, desc.param3, desc.param4, (int)addCount, desc.param5, castParam, hitIdx);
            }
        }
        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddPropDynamic.RemoveEffectInner hero {0}-{1} buff {2}", buff.owner.objId, buff.owner.DescId, buff.DescId);
            }
        }
    }
}
