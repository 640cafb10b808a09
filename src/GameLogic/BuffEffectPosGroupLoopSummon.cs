using System.Collections.Generic;

namespace GameLogic
{
    //特定阵法循环召唤
    internal class BuffEffectPosGroupLoopSummon : BuffEffectBase
    {
        /// <summary>
        /// Picks a formation group from the inclusive range param5..param6 that earlier executions
        /// have not used yet. It then summons up to param2 monsters of group param1 onto that
        /// group's positions. args.argList keeps the used group ids from one execution to the next.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            BattleHero father = buff.caster;
            int monsterGroupId = desc.param1;
            int num = desc.param2;
            int attrPct = desc.param3;
            int evoLv = desc.param4;
            int minPosGroupId = desc.param5;
            int maxPosGroupId = desc.param6;
            MonsterGroupDesc monsterGroupDesc = MonsterGroupDescMgr.Instance.GetConfig(monsterGroupId);
            if (monsterGroupDesc == null)
            {
                battle.Error("BuffEffectPosGroupLoopSummon.DoEffectInner error monsterGroupId {0}", monsterGroupId);
                return;
            }
            // The range must hold at least two ids. Equal or reversed bounds are rejected before
            // anything is summoned.
            if (maxPosGroupId <= minPosGroupId)
            {
                battle.Error("BuffEffectPosGroupLoopSummon.DoEffectInner error param buff {0}", buff.SpellId);
                return;
            }
            var idxList = new List<int>();
            for (var idx = minPosGroupId; idx <= maxPosGroupId; ++idx)
            {
                if (!args.argList.Contains(idx))
                {
                    idxList.Add(idx);
                }
            }

            var posGroupId = 0;
            // Every id in the range has been used, e.g. range 1..3 with {1,2,3} recorded. The
            // history is cleared and any id may be picked; Next excludes its upper bound, hence
            // the +1.
            if (idxList.Count == 0)
            {
                battle.Debug("BuffEffectPosGroupLoopSummon.DoEffectInner no can use groupId buff {0}", buff.SpellId);
                args.argList.Clear();
                posGroupId = battle.Random.Next(minPosGroupId, maxPosGroupId + 1);
            }
            else
            {
                var idx = battle.Random.Next(idxList.Count);
                posGroupId = idxList[idx];
            }

            var posGroupDesc = MainlandPosGroupDescMgr.Instance.GetConfig(posGroupId, father.initSide);
            if (posGroupDesc == null)
            {
                battle.Error("BuffEffectPosGroupLoopSummon.DoEffectInner error posGroupId buff {0} {1}", buff.SpellId, posGroupId);
                return;
            }
            // The id is recorded only after its config is found, so a missing config does not mark
            // the id as used.
            args.argList.Add(posGroupId);
            // The count never exceeds what the group defines. monsterId must hold at least this
            // many entries.
            num = System.Math.Min(monsterGroupDesc.num, num);
            var posList = SpellEffectSummon.GetPosListByDesc(father, posGroupDesc, 1500, num);
            for (var i = 0; i < num; ++i)
            {
                var monsterDescId = monsterGroupDesc.monsterId[i];
                // A skipped slot still keeps position i, so later monsters stay on their own
                // positions.
                if (monsterDescId <= 0)
                {
                    continue;
                }

                MonsterBaseDesc monsterDesc = MonsterBaseDescMgr.Instance.GetConfig(monsterDescId);
                if (monsterDesc == null)
                {
                    battle.Error("BuffEffectPosGroupLoopSummon.DoEffectInner invalid monster descId {0}", monsterDescId);
                    continue;
                }
                // Side 2 faces 180 by default. A position with setRatation overrides the default
                // on either side.
                var sr = 0;
                if (father.initSide == 2)
                {
                    sr = 180;
                }

                // When there are fewer positions than monsters, the extra monsters are not
                // summoned.
                if (posList == null || posList.Count <= i)
                {
                    continue;
                }
                var sx = posList[i].x;
                var sz = posList[i].z;
                if (posList[i].setRatation)
                {
                    sr = posList[i].r;
                }
                BattleHero hero = SpellEffectSummon.CreateMonster(battle, father, father.initSide, monsterDesc, attrPct, evoLv, sx, sz,sr);
                if (hero != null)
                {
                    // Passive spells are cast as soon as the monster is created.
                    BattleHeroSvc.HeroCastPassiveSpell(battle, hero);
                }
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
        }
    }
}
