using System.Collections.Generic;

using ProtoCSClass;
using Sog;

namespace GameLogic
{
    // 蹦蹦有珍 动态传参，是实际的圆心技能作用点范围召唤的法阵技能
    internal class SpellEffectMagicFieldDDYZ : SpellEffectMagicField
    {
        /// <summary>
        /// Acts only when the spell object is a BattleBuff with an owner. Alive enemies of that
        /// owner within param2 of it are filtered by EnemyNumAroundMore, and a type 22 magic field
        /// is summoned from the first one found.
        /// </summary>
        public override void DoEffect(BattleObj battle, BattleHero caster, BattleHero target,
            SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
            // 寻找作用点，用作圆心
            List<BattleHero> findHero = new List<BattleHero>();
            BattleBuff buff = castParam.spellObj as BattleBuff;

            // A buff without an owner has no centre point, so nothing is summoned.
            if (buff == null || buff.owner == null)
            {
                return;
            }

            int checkRadius = effectDesc.param2;
            int findNum = effectDesc.param3;
            EffectDesc summonEffectDesc = new EffectDesc();
            BattleHero source = caster;

            summonEffectDesc.effectType = 22;
            summonEffectDesc.param1 = effectDesc.param1;
            summonEffectDesc.param2 = effectDesc.param2;
            summonEffectDesc.param3 = 0;
            summonEffectDesc.param4 = effectDesc.param4;
            summonEffectDesc.param5 = effectDesc.param5;
            summonEffectDesc.param6 = 1;
            summonEffectDesc.addBuff = effectDesc.addBuff;
            summonEffectDesc.addBuffLv = effectDesc.addBuffLv;
            summonEffectDesc.addBuffTime = effectDesc.addBuffTime;

            findHero.AddRange(BattleHeroSvc.GetAliveEnemy(battle, buff.owner));
            // Walks backwards so that RemoveAt does not skip the next entry.
            for (int i = findHero.Count - 1; i >= 0; i--)
            {
                BattleHero eachHero = findHero[i];

                if (!ILMath.IsCollisionCircleCircle(eachHero.posX, eachHero.posZ, eachHero.ModelRadius, buff.owner.posX,
                    buff.owner.posZ, checkRadius))
                {
                    findHero.RemoveAt(i);
                }
            }

            TargetFilterSvc.FilterTarget(battle, castParam.caster, castParam.spellObj,
                TargetFliterType.EnemyNumAroundMore, findNum, findHero);

            // With a hit, the chosen enemy becomes the source and param2 is forced to -1. With no
            // hit, the caster stays the source and param2 keeps the search radius.
            if (findHero.Count > 0)
            {
                source = findHero[0];
                summonEffectDesc.param2 = -1;
            }

            Fixed64Vector3 initPos;
            Fixed64Vector3 velocity;

            GetSummonPos(battle, castParam, caster, source, summonEffectDesc, out initPos, out velocity);

            SummonSomeMagicFieldInInitPos(battle, caster, velocity, initPos, source, castParam, hitIdx,
                summonEffectDesc);
        }
    }
}
