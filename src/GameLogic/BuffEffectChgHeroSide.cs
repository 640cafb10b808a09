using System;
using System.Collections.Generic;


namespace GameLogic
{
    //139
    class BuffEffectChgHeroSide : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args,SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // Only the first execution switches side; later ticks keep whatever side the unit is
            // on.
            if (buff.execCount > 0)
            {
                return;
            }
            

            // The new side defaults to the caster's side, and param1 > 0 forces a given side.
            int newSide = buff.caster.fightSide;
            if(desc.param1 > 0)
            {
                // 指定了阵营
                newSide = desc.param1;
            }

            if (buff.owner.fightSide == newSide)
            {
                return;
            }
            // Only a unit still on its initial side can be switched, so two side changes never
            // stack.
            if (buff.owner.fightSide!= buff.owner.initSide)
            {
                battle.Error("BuffEffectChgHeroSide.DoEffectInner change fail");
                return;
            }

            // 用来还原
            args.arg1 = newSide;

            buff.owner.fightSide = newSide;
            // The old target is cleared so it is not kept across the side change.
            buff.owner.aiData._targetInView = null;
            // With param2 > 0, the unit is aimed straight away at a unit of its former side.
            if(desc.param2 > 0)
            {
                // 攻击对方阵营目标
                // 根据目标选择策略选择目标

                buff.owner.aiData._targetInView = GetPointSideAITarget(buff.owner, buff.owner.initSide);
            }

            if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectChgHeroSide.DoEffectInner hero {0}-{1} buff {2} oldSide {3} newSide {4}", buff.owner.objId, buff.owner.DescId, buff.DescId, buff.owner.initSide, newSide);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            int oldSide = buff.owner.fightSide;
            // If another change has moved the unit since apply, it is left as it is.
            if (buff.owner.fightSide == args.arg1)
            {
                buff.owner.fightSide = buff.owner.initSide;
                buff.owner.aiData._targetInView = null;
            }

            if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectChgHeroSide.RemoveEffectInner hero {0}-{1} buff {2} oldSide {3} newSide {4}", buff.owner.objId, buff.owner.DescId, buff.DescId, oldSide, buff.owner.fightSide);
            }
        }

        /// <summary>
        /// Among alive enemies on pointSide that can be selected, a higher select right wins, then
        /// a shorter distance. On equal right, a target up to 2000 farther can still win if its
        /// x-offset is under 1000 and at least 1500 below the current pick's. For example, a pick
        /// at 3000 with x-offset 2600 loses to one at 4500 with x-offset 800, because 800 &lt;
        /// 1100; curTargetDist stays 3000.
        /// </summary>
        static BattleHero GetPointSideAITarget(BattleHero hero, int pointSide)
        {
            List<BattleHero> newTargetList = BattleHeroSvc.GetAliveEnemy(hero.Battle, hero);
            BattleHero newTarget = null;
            BattleHero AILimitTarget = null;
            int curMaxRight = 0;
            // Start value only; the first eligible target is always taken because newTarget is
            // null.
            int curTargetDist = 500000;

            for (int i = 0; i < newTargetList.Count; i++)
            {
                BattleHero t = newTargetList[i];
                var tSide = t.fightSide;
                if (HeroStateSvc.CanSelected(t) && tSide == pointSide)
                {
                    int selectRight = AIHeroTargetSelect.GetAiSelectRight(hero, t);
                    int distance = (int)BattleMapSvc.GetDistance(hero, t);

                    // 正常符合条件
                    if (newTarget == null || selectRight > curMaxRight)
                    {
                        newTarget = t;
                        AILimitTarget = t;
                        curTargetDist = distance;
                        curMaxRight = selectRight;
                    }
                    else if (selectRight == curMaxRight)
                    {
                        if (distance < curTargetDist)
                        {
                            newTarget = t;
                            AILimitTarget = t;
                            curTargetDist = distance;
                        }
                        // 之前选过
                        else if ((distance < curTargetDist + 2000) && (AILimitTarget != null))
                        {
                            int absDistX = Math.Abs(t.posX - hero.posX);
                            if (absDistX < 1000)
                            {
                                if (absDistX < Math.Abs(newTarget.posX - hero.posX) - 1500)
                                {
                                    newTarget = t;
                                }
                            }
                        }
                    }
                }
            }
            return newTarget;
        }
    }
}
