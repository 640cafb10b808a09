using System.Collections.Generic;

namespace GameLogic
{
    /// <summary>
    /// Refreshes the cooldown of one chosen spell and adds a cooldown cut for it. Each buff
    /// instance tracks up to two cuts: seqs in arg1/arg2 and spell ids in arg4/arg5.
    /// </summary>
    class BuffEffectFlushCdXYEZ : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            //获取技能列表
            var caster = buff.owner;
            // maxWeight starts at 0, so spells with weight -1 never enter the list; only the
            // spells sharing the highest weight are kept.
            var maxWeight = 0;
            var dealList = new List<BattleSpell>();
            //从列表中缩小需计算的范围
            for (var i = 0; i < caster.spellList.Count; i++)
            {
                var spell = caster.spellList[i];
                if (!BattleSpellCDSvc.IsNeedDealCdSpell(spell))
                {
                    continue;
                }
                var weight = GetSpellWeight(spell, caster, args);
                if (weight < maxWeight)
                {
                    continue;
                }
                if (weight > maxWeight)
                {
                    maxWeight = weight;
                    dealList.Clear();
                }
                dealList.Add(spell);
            }

            if (dealList.Count == 0)
            {
                battle.Debug("BuffEffectFlushCdXYEZ.DoEffectInner hero:{0}-{1} spellList zero", caster.objId, caster.DescId);
                return;
            }
            // Ties among the top weight are broken at random.
            var randKey = battle.Random.Next(dealList.Count);
            var spellRt = dealList[randKey];
            //把当前技能的CD调到一个小值，并且会清掉本次减的cd时间，确保下次还能命中到本技能上
            BattleSpellCDSvc.AddSpellCD(caster, spellRt, -1 * spellRt.cd);
            // Once both slots are used, the cooldown is still refreshed but no further cut is
            // added.
            if(args.arg1>0 && args.arg2 > 0)
            {
                battle.Debug("BuffEffectFlushCdXYEZ.DoEffectInner hero:{0}-{1} had sub two", caster.objId, caster.DescId);
                return;
            }
            // A spell that already has a cut from this instance does not get a second one.
            if (args.arg4 == spellRt.DescId || args.arg5 == spellRt.DescId)
            {
                battle.Debug("BuffEffectFlushCdXYEZ.DoEffectInner hero:{0}-{1} spell:{2} had sub", caster.objId, caster.DescId, spellRt.DescId);
                return;
            }
            var effectSeq = battle.GenCastSpellSeq();
            // The first free slot is used, so arg1/arg4 are filled before arg2/arg5.
            if (args.arg1 == 0)
            {
                args.arg1 = effectSeq;
                args.arg4 = spellRt.DescId;
            }
            else
            {
                args.arg2 = effectSeq;
                args.arg5 = spellRt.DescId;
            }
            
            CutSpellParam param = new CutSpellParam
            {
                effectSeq = effectSeq,
                cutValue = desc.param1,
                funcType = CutSpellFuncType.PointSpellCutTime,
                checkParam = spellRt.DescId,
                conditionType = 0
            };
            // The key is a fresh seq, and removal uses the seqs stored in arg1/arg2.
            caster.cutSpellCdTimeMap.Add(effectSeq, param);
        }

        /// <summary>
        /// Weights: -1 excluded (not a cooldown spell, or cd at or above OnceSpellCd), 1 already
        /// cut, 2 ready (cd &lt;= 0), 3 on cooldown. Higher wins, so spells on cooldown are chosen
        /// first.
        /// </summary>
        static int GetSpellWeight(BattleSpell spell, BattleHero hero, EffectArgs args)
        {
            if (!BattleSpellCDSvc.IsNeedDealCdSpell(spell) || spell.cd >= BattleSpellCDSvc.OnceSpellCd)
            {
                return -1;
            }
            //刚刷新的技能优先级低于满CD
            if (spell.DescId == args.arg4 || spell.DescId == args.arg5)
            {
                return 1;
            }
            if (spell.cd <= 0)
            {
                return 2;
            }
            return 3;
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            var caster = buff.owner;
            // A zero slot was never used, so only cuts this instance added are removed.
            if (args.arg1 > 0)
            {
                caster.cutSpellCdTimeMap.Remove(args.arg1);
            }
            if (args.arg2 > 0)
            {
                caster.cutSpellCdTimeMap.Remove(args.arg2);
            }
        }
    }
}
