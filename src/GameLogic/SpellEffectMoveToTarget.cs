using System;
using System.Collections.Generic;
using ProtoCSClass;
using Sog;

namespace GameLogic
{
    /// <summary>
    /// 追踪某个目标
    /// </summary>
    internal class SpellEffectMoveToTarget : SpellEffectBase
    {
        /// <summary>
        /// Sets the caster's destination to another creature with descId param1. param2 1 picks the
        /// nearest, 2 the farthest and 3 a random one. Any other value sets the destination to
        /// null.
        /// </summary>
        public override void DoEffect(BattleObj battle, BattleHero caster, BattleHero target
            , SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
            if (caster == null)
            {
                return;
            }

            int monsterId = effectDesc.param1;
            int selectType = effectDesc.param2;

            List<BattleHero> herosInScene = GetAllTarget(caster, battle, monsterId);

            // With no candidates, the previous destination is left unchanged.
            if (herosInScene == null || herosInScene.Count == 0)
            {
                return;
            }

            BattleHero targetHero = GetTargetBySelectType(caster, herosInScene, selectType);

            caster.aiData._destination = targetHero;
        }

        /// <summary>
        /// The position is ignored, and the target passed on is null.
        /// </summary>
        public override void DoEffect(BattleObj battle, BattleHero caster, int posX, int posZ
            , SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
            DoEffect(battle, caster, null, castParam, hitIdx, effectDesc);
        }

        private List<BattleHero> GetAllTarget(BattleHero caster, BattleObj battle, int descId)
        {
            List<BattleHero> heros = new List<BattleHero>();

            for (int i = 0; i < battle.creatures.Count; i++)
            {
                BattleHero everyHero = battle.creatures[i];

                // Every creature in battle.creatures with that descId is a candidate except the
                // caster itself.
                if (everyHero.objId != caster.objId && everyHero.DescId == descId)
                {
                    heros.Add(everyHero);
                }
            }

            return heros;
        }

        private BattleHero GetTargetBySelectType(BattleHero caster, List<BattleHero> targetHeros, int selectType)
        {
            BattleHero targetHero = null;
            Fixed64 minDis = Fixed64.MaxValue;
            Fixed64 maxDis = Fixed64.MinValue;

            if (selectType == 3)
            {
                // 随机
                int index = caster.Battle.Random.Next(targetHeros.Count);

                return targetHeros[index];
            }

            for (int i = 0; i < targetHeros.Count; i++)
            {
                Fixed64 dis = (caster.MapActor.WorldPos - targetHeros[i].MapActor.WorldPos).Magnitude;

                switch (selectType)
                {
                    case 1:
                        // The null check accepts the first entry. Ties keep the earlier hero.
                        if (targetHero == null || dis < minDis)
                        {
                            targetHero = targetHeros[i];
                            minDis = dis;
                        }

                        break;
                    case 2:
                        if (targetHero == null || dis > maxDis)
                        {
                            targetHero = targetHeros[i];
                            maxDis = dis;
                        }

                        break;
                }
            }

            return targetHero;
        }
    }
}
