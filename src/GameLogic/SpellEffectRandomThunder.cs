using System;
using System.Collections.Generic;

using ProtoCSClass;
using Sog;

namespace GameLogic
{
    /// <summary>
    /// 有随机雷电技能,设置所有己方,敌方,单位,全体
    /// </summary>
    internal class SpellEffectRandomThunder : SpellEffectOnTarget
    {
        /// <summary>
        /// Casts the caster's spell param2 as a new cast aimed at this target's position.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target,
            SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            BattleSpell spell = BattleSpellSvc.GetHeroSpell(castParam.caster, desc.param2);

            if (spell == null)
            {
                battle.Error("SpellEffectRandomThunder.DoEffect caster no spell {0}", desc.param2);
                return;
            }

            // customParam1 holds the previous thunder cast. The first hit falls back to the
            // current cast, and the cast expects a SpellCastParam there.
            SpellCastParam parentSpellCastParam = (SpellCastParam)castParam.customParam1;

            if (parentSpellCastParam == null)
            {
                parentSpellCastParam = castParam;
            }

            SpellCastParam thunderCastParam = new SpellCastParam(battle.GenCastSpellSeq())
            {
                caster = caster
                , spellObj = spell
            };

            thunderCastParam.selectTarget = target;

            thunderCastParam.selectPosition = new Vector3IntFloat()
            {
                x = target.posX
                , z = target.posZ
            };

            // The trigger is built from the parent cast's selected target, which chains each
            // thunder to the one before it.
            thunderCastParam.effectTrigger =
                BattleSpellSvc.CreateEffectTrigger(caster, parentSpellCastParam.selectTarget,
                    parentSpellCastParam, hitIdx);

            BattleSpellSvc.CastSpell(battle, thunderCastParam);
            // Stored only after casting, so the next hit's trigger chains from this thunder.
            castParam.customParam1 = thunderCastParam;
        }
        /// <summary>
        /// param1 picks the pool: All covers both teams and public enemies, Enemy covers the
        /// caster's enemies and Friend its friends. An unknown type returns an empty list, and
        /// units not in the map are dropped.
        /// </summary>
        public override List<BattleHero> SelectEffectTargetList(BattleObj battle, SpellCastParam castParam
            , BattleSpell spell, EffectDesc effectDesc)
        {
            BattleHero caster = castParam.caster;
            List<BattleHero> targetList = new List<BattleHero>();
            EffectTargetType targetType = (EffectTargetType) effectDesc.param1;

            switch (targetType)
            {
                case EffectTargetType.All:
                    targetList.AddRange(battle.herosA);
                    targetList.AddRange(battle.herosB);
                    targetList.AddRange(battle.pubEnemy);
                    break;
                case EffectTargetType.Enemy:
                    targetList.AddRange(BattleHeroSvc.GetEnemy(battle, caster));
                    break;
                case EffectTargetType.Friend:
                    targetList.AddRange(BattleHeroSvc.GetFriend(battle, caster));
                    break;
                default:

                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        battle.Trace("SpellEffectRandomThunder.GetEffectTargetList invalid target type {0}",
                            effectDesc.param1);
                    }

                    return targetList;
            }

            // Walks backwards so that RemoveAt does not skip entries.
            for (int i = targetList.Count - 1; i >= 0; i--)
            {
                if (!targetList[i].MapActor.IsInMap())
                {
                    targetList.RemoveAt(i);
                }
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectRandomThunder.GetEffectTargetList target num {0}", targetList.Count);
            }

            return targetList;
        }
    }
}
