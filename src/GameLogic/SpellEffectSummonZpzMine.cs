using System;
using Sog;

namespace GameLogic
{
    /// <summary>
    /// 在目标周围环形召唤地雷
    /// </summary>
    class SpellEffectSummonZpzMine : SpellEffectBase
    {
        public override void DoEffect(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            var monsterId = desc.param1;
            var count = desc.param2;
            var magciFFieldLevel = desc.param3;
            var featureId = desc.param4;
            var rangeRadius = desc.param5;

            var buffId = desc.param6;

            var monsterDesc = MonsterBaseDescMgr.Instance.GetConfig(monsterId);
            if (monsterDesc == null)
            {
                battle.Error("SpellEffectSummonZpzMine.DoEffect error monsterId {0}", monsterId);
                return;
            }
            // Positions form a ring of radius param5 around the target; buffId is passed to the
            // ring search too.
            var posList = SpellEffectNoMoveMagicField.GetPosListByRing(battle, caster.MapActor.WorldPos, target.MapActor.WorldPos, count, monsterDesc.modelRadius, rangeRadius, buffId);
            if (posList == null || posList.Count == 0)
            {
                battle.Error("SpellEffectSummonZpzMine.DoEffect error param {0} {1} ", rangeRadius, buffId);
                return;
            }
            // The ring may give more or fewer spots than asked, so the smaller number is used.
            var realCount = Math.Min(count, posList.Count);

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectSummonZpzMine.DoEffect monster {0} count {1} {2}", monsterId, count, posList.Count);
            }
            // All mines share one facing: 180 on side B, otherwise 0.
            var facing = 0;
            if (caster.initSide == (int)BattleSide.SideB)
            {
                facing = 180;
            }
            for (var idx = 0; idx < realCount; idx++)
            {
                // World coordinates become integer thousandths, truncated.
                var posx = (int)(posList[idx].x * 1000);
                var posz = (int)(posList[idx].z * 1000);
                var monster = SpellEffectSummon.CreateMonster(battle, caster, caster.initSide, monsterDesc, magciFFieldLevel, featureId, posx, posz, facing);
                if (monster == null) continue;
                BattleHeroSvc.HeroCastPassiveSpell(battle, monster);
            }
        }
    }
}
