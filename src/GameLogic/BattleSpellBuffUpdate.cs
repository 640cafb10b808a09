/*
 * Advances one hero's buffs and temporary property changes by the time of a logic frame.
 * UpdateBuff picks the time step and ticks each live buff through UpdateHeroBuff. That tick counts
 * down the event cooldown, checks duration and execution-count removal, then fires periodic
 * effects. Buffs flagged needRemove are skipped while ticking and cut out of the buff list and its
 * companion lists afterwards, when the hero's flag is set. UpdateHeroProp then reverts property
 * changes whose time has run out.
 */
using System;
using ProtoCSClass;

namespace GameLogic
{
    internal static class BattleSpellBuffUpdate
    {
        public static void UpdateBuff(BattleObj battle, BattleHero hero)
        {
            // Frame time alternates by frame index mod 3, so three frames add up to 100 ms, for
            // example 34 + 33 + 33.
            int timePassMs = (battle._game.GetLogicFrame() % 3 == 0)
                ? 34
                : 33;
            hero.buffUpdateTimePass += timePassMs;
            // Without high-frequency buffs, ticking waits until at least 100 ms have built up and
            // then runs once with the whole amount. Otherwise it runs every frame with the frame
            // time, and nothing builds up.
            if (hero.highFreqBuffList.Count == 0)
            {
                // For example, 67 ms already built up plus a 33 ms frame gives 100, so buffs tick
                // once with 100 and the total resets to 0.
                if (hero.buffUpdateTimePass < 100)
                    return;
                timePassMs = hero.buffUpdateTimePass;
                hero.buffUpdateTimePass = 0;
            }
            else
                hero.buffUpdateTimePass = 0;
            // The script recursion counter is reset before any buff effect runs, so the limit
            // counts calls within this one hero update.
            battle._scriptBattle._stackOverFlowCallCounter = 0;
            // Walking from the end keeps the index valid if entries at or after i leave the list
            // during a tick.
            for (int i = hero.buffList.Count - 1; i >= 0; i--)
            {
                BattleBuff buff = hero.buffList[i];
                if (buff.needRemove)
                    continue;
                UpdateHeroBuff(hero, buff, timePassMs);
            }
            if (hero.needRemoveBuff)
            {
                for (int i = hero.buffList.Count - 1; i >= 0; i--)
                {
                    BattleBuff buff = hero.buffList[i];
                    if (!buff.needRemove)
                        continue;
                    hero.buffList.RemoveAt(i);
                    // highFreqBuffList decides above whether buffs tick every frame, so it must
                    // lose the buff as well.
                    if (buff.IsHighFreqTickBuff())
                        hero.highFreqBuffList.Remove(buff);
                    SpellBuffSvc.RemoveBuffDoBuffEventMap(hero, buff);
                    SpellBuffSvc.RemoveBuffDoRemoveEventMap(hero, buff);
                }
                // Shield and dissolve-heal buffs are also held in their own lists, which are
                // filtered by the same needRemove flag.
                for (int i = hero.shieldBuff.Count - 1; i >= 0; i--)
                {
                    if (hero.shieldBuff[i].needRemove)
                        hero.shieldBuff.RemoveAt(i);
                }
                for (int i = hero.dissolveHealBuff.Count - 1; i >= 0; i--)
                {
                    if (hero.dissolveHealBuff[i].needRemove)
                        hero.dissolveHealBuff.RemoveAt(i);
                }
                hero.needRemoveBuff = false;
            }
            //不需要的需身上添加的buff特殊处理
            if (hero.needRemoveAddOtherBuff)
            {
                for (int i = hero.addOthersBuff.Count - 1; i >= 0; i--)
                {
                    if (hero.addOthersBuff[i].needRemove)
                        hero.addOthersBuff.RemoveAt(i);
                }
                hero.needRemoveAddOtherBuff = false;
            }
            // Property changes use the same time step as the buffs, including the built-up amount.
            UpdateHeroProp(hero, timePassMs);
        }

        // 逻辑帧时间差
        private static void UpdateHeroProp(BattleHero hero, int timePassMs)
        {
            // Each group holds nodes that each added targetPropChgVal to one property. An expired
            // node takes its amount back off. For example, remainTime 50 with a 100 ms step gives
            // -50, so the value is subtracted and the node is dropped.
            for (int i = hero.heroPropChgList.Count - 1; i >= 0; i--)
            {
                HeroPropChgData obj = hero.heroPropChgList[i];
                for (int j = obj.chgPropList.Count - 1; j >= 0; j--)
                {
                    HeroPropChgNode chgObj = obj.chgPropList[j];
                    chgObj.remainTime -= timePassMs;
                    if (chgObj.remainTime <= 0)
                    {
                        hero.prop.AddValue((CSPropIDType)obj.targetPropId, -chgObj.targetPropChgVal, true);
                        obj.chgPropList.RemoveAt(j);
                        if (AIScriptBattle._logLevel <= BattleConst.LLTrace) hero.Battle.Trace("BattleSpellBuffUpdate.UpdateHeroProp hero {0}-{1} prop {2} chg {3} new {4} chgPropList num {5}",
                            hero.objId, hero.DescId, (CSPropIDType)obj.targetPropId, -chgObj.targetPropChgVal, hero.prop.GetValue((CSPropIDType)obj.targetPropId), obj.chgPropList.Count);
                    }
                }
                // Once a group has no nodes left, its display buff, if it has one, is removed by
                // id.
                if (obj.chgPropList.Count == 0 && obj.showBuffId > 0)
                {
                    SpellBuffSvc.RemoveBuff(hero.Battle, hero, obj.showBuffId, 0, BuffRemoveEvent.System, 0, 0);
                }
            }
        }

        // BUFF检查间隔
        private static void UpdateHeroBuff(BattleHero hero, BattleBuff buff, int timePassMs)
        {
            UpdateBuffActiveEventCd(hero, buff, timePassMs);
            // The removal check comes first, so a buff that expires on this tick does not also
            // fire its periodic effect.
            if (UpdateCheckBuffRemove(hero, buff, timePassMs))
                return;

            if (buff.intervalConfig <= 0)
                return;
            buff.intervalLeftTime -= timePassMs; //用小的那个检查间隔着，造成的PERIODIC效果到点就生效
            if (buff.intervalLeftTime <= 0)
            {
                // Overshoot is carried over. With intervalConfig 1000, 30 ms left and a 100 ms
                // step, the result is -70, so the next wait is 930.
                buff.intervalLeftTime = buff.intervalConfig + buff.intervalLeftTime;
                if (!hero.isDead)   //死亡的按轮次失效
                    SpellBuffSvc.ActiveBuffEffect(hero.Battle, buff, BuffEffectEvent.Interval, 0L, null);
            }
        }

        // 检查BUFF是否移除处理
        private static bool UpdateCheckBuffRemove(BattleHero hero, BattleBuff buff, int timePassMs)
        {
            // 检查持续BUFF
            if (buff.remainTime != -1)
            {
                // remainTime -1 means no time limit. Other values are clamped at 0, so 80 ms left
                // with a 100 ms step removes the buff on this tick.
                buff.remainTime -= timePassMs;
                if (buff.remainTime < 0)
                    buff.remainTime = 0;
                if (buff.remainTime == 0)
                {
                    SpellBuffSvc.RemoveBuffObj(hero.Battle, hero, buff, 0, BuffRemoveEvent.DurationLimit, 0, 0, null);
                    return true;
                }
            }
            // 检查执行次数
            if (buff.execLimit > 0)
            {
                // An execLimit of 0 or less means no execution-count limit.
                if (buff.execCount >= buff.execLimit)
                {
                    SpellBuffSvc.RemoveBuffObj(hero.Battle, hero, buff, 0, BuffRemoveEvent.ExecCountLimit, 0, 0, null);
                    return true;
                }
            }
            return false;
        }

        // 扣除事件间隔BUFF的CD计时
        private static void UpdateBuffActiveEventCd(BattleHero hero, BattleBuff buff, int timePassMs)
        {
            // A config of 0 means no cooldown. Otherwise the cooldown counts down and stops at
            // zero, so 50 minus 100 gives 0.
            if (buff.activeEventCdConfig == 0)
                return;

            if (buff.activeEventCd > 0)
            {
                buff.activeEventCd -= timePassMs;
                if (buff.activeEventCd < 0)
                    buff.activeEventCd = 0;
                return;
            }
        }
    }
}
