using System;
using System.Linq;
using Sog;

namespace GameLogic
{
    /// <summary>
    /// 召唤随行兵
    /// </summary>
    class SpellEffectSummonToTarget : SpellEffectBase
    {
        public override void DoEffect(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // Summons join the caster's starting side, not its current one.
            DoSummon(battle, caster, caster.initSide, target, hitIdx, desc);
        }

        public static void DoSummon(BattleObj battle, BattleHero caster, int side, BattleHero target, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectSummonToTarget.DoSummon caster {0}-{1}", caster.objId, caster.DescId);
            }
            var monsterId = desc.param1;
            var monsterDesc = MonsterBaseDescMgr.Instance.GetConfig(monsterId);
            if (monsterDesc == null)
            {
                battle.Error("SpellEffectSummonToTarget.DoSummon invalid monster descId {0}", monsterId);
                return;
            }
            var num = caster.summons.Count(h => h.DescId == monsterId && !h.IsDead());
            // Example: 2 alive, param2 = 3 new, cap param6 = 4 gives 1, so one existing summon of
            // this kind is removed before the new ones appear.
            var curNum = num + desc.param2 - desc.param6;  //实际需要召唤数量=原有数量+预召唤数量-召唤上限
            if (curNum > 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("SpellEffectSummonToTarget.DoSummon monster {0} num {1} >= max {2}", desc.param1, num, desc.param6);
                }
                //召唤上限已足够、清除掉多余数量随从
                for (int i = 0; i < caster.summons.Count; i++)
                {
                    // Matching summons are removed in list order, so the earliest entries go
                    // first.
                    var hero = caster.summons[i];
                    if (hero.IsDead() || hero.DescId != monsterId)
                    {
                        continue;
                    }
                    BattleHeroSvc.RemoveHero(hero, HeroDieReson.SKillRemove);
                    curNum -= 1;
                    if (curNum <= 0)
                    {
                        break;
                    }
                }
            }
            // Each summon searches its own free spot near the target, param5 plus the target's
            // radius away.
            for (int i = 0; i < desc.param2; i++)
            {
                Fixed64Vector3 posInfo = AIHeroMoveSvc.CalcValidTargetPos(battle, caster.MapActor.WorldPos, target.MapActor.WorldPos, monsterDesc.modelRadius, true, desc.param5 + target.ModelRadius);
                // World coordinates become integer thousandths, truncated: 1.2345 gives 1234.
                var posx = (int)(posInfo.x * 1000);
                var posz = (int)(posInfo.z * 1000);
                var facing = GameUtils.Vec3ToFacing(target.MapActor.WorldPos - posInfo);
                var monster = SpellEffectSummon.CreateMonster(battle, caster, side, monsterDesc, desc.param3, desc.param4, posx, posz, (int)facing);
                // Passive spells start only for monsters that were actually created.
                if (monster != null)
                    BattleHeroSvc.HeroCastPassiveSpell(battle, monster);
            }
        }
    }
}
