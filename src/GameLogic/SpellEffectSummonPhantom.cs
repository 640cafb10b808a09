using System;
using System.Collections.Generic;
using ProtoCSClass;
using Sog;

namespace GameLogic
{
    /// <summary>
    /// 召唤幻象随行兵
    /// 规则1：随机选取几个敌方英雄，为其召唤幻象
    /// </summary>
    class SpellEffectSummonPhantom : SpellEffectBase
    {
        public override void DoEffect(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // param1 picks the rule and param2 the count. Only rule 1 yields a list; any other
            // rule ends here with an error.
            var targets = GetTargets(battle, caster, target, desc.param1, desc.param2);
            if (targets == null || targets.Count == 0)
            {
                battle.Error("SpellEffectSummonPhantom.DoEffect error count spell:{0}", castParam.spellObj.SpellId);
                return;
            }
            var creatorLevel = desc.param3;
            var configLevel = desc.param4;
            var posGroupId = desc.param5;
            var buffId = desc.param6;
            var side = caster.initSide;
            if (creatorLevel == 0)
            {
                // A level of 0 is treated as level 1.
                creatorLevel = 1;
            }
            var posGroupConfig = MainlandPosGroupDescMgr.Instance.GetConfig(posGroupId, side);
            // One position is requested per target.
            var posList = SpellEffectSummon.GetPosListByDesc(caster, posGroupConfig, 1500, targets.Count);
            // All or nothing: if the group yields fewer positions than targets, no phantom is
            // created.
            if (posList == null || posList.Count < targets.Count)
            {
                battle.Error("SpellEffectSummonPhantom.DoEffect error posGroup spell:{0} {1}", castParam.spellObj.SpellId, desc.param5);
                return;
            }
            //目标与位置一一对应
            for (int idx = 0; idx < targets.Count; idx++)
            {
                // Target idx gets position idx, so the order of targets decides the spots.
                var hero = targets[idx];
                var phantomDesc = HeroPhantomDescMgr.Instance.GetConfig(creatorLevel, hero.DescId);
                if (phantomDesc == null)
                {
                    battle.Error("SpellEffectSummonPhantom.DoEffect no phantomDesc {0}", hero.DescId);
                    continue;
                }
                var monsterDesc = MonsterBaseDescMgr.Instance.GetConfig(phantomDesc.monsterId);
                if (monsterDesc == null)
                {
                    battle.Error("SpellEffectSummonPhantom.DoEffect no monsterdesc {0} {1}", hero.DescId, phantomDesc.monsterId);
                    continue;
                }
                var posx = posList[idx].x;
                var posz = posList[idx].z;
                var facing = 0;
                // Side B phantoms face 180 and others face 0, unless the position carries its own
                // rotation.
                if (caster.initSide == (int)BattleSide.SideB)
                {
                    facing = 180;
                }
                if (posList[idx].setRatation)
                {
                    facing = posList[idx].r;
                }
                var monster = SpellEffectSummon.CreateMonster(battle, caster, side, monsterDesc, phantomDesc.featureId, configLevel, posx, posz, facing);
                if (monster == null) continue;
                // The buff goes on the copied enemy hero, not on the phantom, and only when the
                // phantom was created.
                if (buffId > 0)
                {
                    SpellEffectAddBuff.AddBuff(battle, caster, hero, buffId, 1, 1, 0, castParam, hitIdx);
                }
                BattleHeroSvc.HeroCastPassiveSpell(battle, monster);
            }
        }

        /// <summary>
        /// 获下幻象怪的目标群
        /// </summary>
        /// <param name="battle"></param>
        /// <param name="caster"></param>
        /// <param name="target"></param>
        /// <param name="rule"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private static List<BattleHero> GetTargets(BattleObj battle, BattleHero caster, BattleHero target, int rule, int count)
        {
            // Returns null for any rule but 1.
            List<BattleHero> targets = null;
            if (rule == 1)
            {
                //随机选取几个敌人
                var random = battle.Random;
                targets = BattleHeroSvc.GetAliveEnemy(battle, caster);
                // The loop runs backwards so RemoveAt does not skip the entry after a removed one.
                for (var idx = targets.Count - 1; idx >= 0; idx--)
                {
                    //过滤掉非英雄
                    if (targets[idx].heroType != HeroType.Hero) targets.RemoveAt(idx);
                }
                // Random picks are removed from the battle's own Random until count remain. A
                // count of 0 or less empties the list, and the caller then logs an error.
                while (targets.Count > count)
                {
                    var miss = random.Next(targets.Count);
                    targets.RemoveAt(miss);
                }
                return targets;
            }
            return targets;
        }
    }
}
