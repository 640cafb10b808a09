namespace GameLogic
{
    /// <summary>
    /// 刷新buff时间
    /// </summary>
    class SpellEffectFlushBuffTime : SpellEffectOnTarget
    {
        /// <summary>
        /// If param1 is 1, the buff with DescId param2 is refreshed. If param1 is 2, every live
        /// buff whose buffType2 includes param2 is refreshed. A nonzero param3 sets that exact
        /// time.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (desc.param1 == 1)
            {
                BattleBuff buff = SpellBuffSvc.GetBuff(target, desc.param2);
                if (buff != null)
                {
                    FlushBuffTime(buff, desc.param3);
                }
            }
            else if (desc.param1 == 2)
            {
                for (int i = 0; i < target.buffList.Count; ++i)
                {
                    BattleBuff buff = target.buffList[i];
                    if (buff.needRemove)
                    {
                        continue;
                    }

                    foreach (var type2 in buff.buffType2)
                    {
                        if ((int)type2 == desc.param2)
                        {
                            FlushBuffTime(buff, desc.param3);
                            // The break stops a buff that lists the type twice from being
                            // refreshed twice.
                            break;
                        }
                    }
                }
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectFlushBuffTime.DoEffectInner hero:{0}-{1} param:{1}-{2}",
                    caster.objId, target.objId, desc.param1, desc.param2);
            }

        }

        /// <summary>
        /// A nonzero setTime overwrites the remaining time, even downward, without reading config.
        /// </summary>
        public static void FlushBuffTime(BattleBuff buff, int setTime)
        {
            if (setTime != 0)
            {
                buff.remainTime = setTime;
                return;
            }

            //获取对应等级Buff详细配置
            SpellBuffDesc config = SpellBuffDescMgr.Instance.GetConfig(buff.DescId, buff.Level);
            if (config == null)
            {
                return;
            }
            // A negative remaining time is left untouched.
            if (buff.remainTime < 0)
            {
                return;
            }
            // Only extends the time. With remaining 2, a config duration of 5 sets 5; with
            // remaining 6 it stays 6. A duration of -1 always applies.
            if (config.duration == -1 || config.duration > buff.remainTime)
            {
                //将Buff剩余时间设为新增时间
                buff.remainTime = config.duration;
            }
        }
    }
}
