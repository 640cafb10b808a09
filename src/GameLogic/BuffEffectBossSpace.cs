
using Sog;

namespace GameLogic
{
    //区域可以影响攻防BUFF
    //buff效果类型
    //145
    class BuffEffectBossSpace : BuffEffectBase
    {
        /// <summary>
        /// The zone lives on the battle, not the buff, so a second buff of this type overwrites the
        /// center, radius, level and buff id of the first.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args,SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            battle.booSpace.bOpen = true;
            battle.booSpace.buffId = desc.param5;
            battle.booSpace.centerX = desc.param1;
            battle.booSpace.centerZ = desc.param2;
            battle.booSpace.radius = desc.param3;
            battle.booSpace.limitLevel = desc.param4;
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            // Closing does not check which buff opened the zone; center and radius keep their
            // values.
            battle.booSpace.bOpen = false;
            if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                TraceLog.Trace("BuffEffectBossSpace.RemoveEffectInner buff {0} owner {1} ", buff.objId, buff.owner.objId);
            }
        }

        // 判断 target 是不是在指定类型的 bossspace 里
        public static bool IsValidTargetHeroSpecialType(ISpellObj spellObj, BattleHero target, BattleHero caster)
        {
            // With no spellObj there is no restriction. For a buff, the source is its owner;
            // otherwise it is the caster.
            var booSpace = caster.Battle.booSpace;
            //如果有攻击者限制
            if (spellObj != null)
            {
                if (spellObj is BattleBuff)
                {
                    //这个btg会被影响,是否是在boss space里外
                    if (BattleMapSvc.IsInBossSpace(((BattleBuff)spellObj).owner) != BattleMapSvc.IsInBossSpace(target))
                    {
                        // Source and target are on different sides of the zone edge: only
                        // IsCanSelect can allow it.
                        return IsCanSelect(caster, target, booSpace.limitLevel);
                    }

                }
                else
                {
                    //这个btg会被影响,是否是在boss space里外
                    if (BattleMapSvc.IsInBossSpace(caster) != BattleMapSvc.IsInBossSpace(target))
                    {
                        return IsCanSelect(caster, target, booSpace.limitLevel);
                    }
                }

            }
            // Source and target on the same side of the edge are always valid.
            return true;
        }

        public static bool IsCanSelect(BattleHero hero, BattleHero target, int level)
        {
            // Level 1 lets only friends be picked across the edge; any other level blocks every
            // target across it.
            return level == 1 && BattleHeroSvc.CheckIsFriend(hero, target);
        }

        public static Fixed64Vector3 ToBossSpacePos(BattleHero hero, Fixed64Vector3 pos)
        {
            Fixed64Vector3 direction = (pos - hero.MapActor.WorldPos).Normalized;
            Fixed64Vector3 newPos = new Fixed64Vector3();
            // Distances here are in thousandths of a world unit, so 500 is a 0.5-unit step.
            long curDist = BattleMapSvc.GetDistance(hero.posX, hero.posZ, (int)(long)(pos.x * 1000), (int)(long)(pos.z * 1000));
            // The loop walks back from pos toward the hero and returns the first point inside the
            // zone. For example, with a target 2.3 units away (curDist 2300), it tries points 1.8,
            // 1.3, 0.8 and 0.3 units from the hero.
            while (curDist > 500)
            {
                curDist = curDist - 500;
                newPos = hero.MapActor.WorldPos + ((Fixed64)curDist * direction) / 1000;
                if (BattleMapSvc.IsInBossSpace(hero.Battle, hero.ModelRadius, newPos))
                {
                    return newPos;
                }
            }
            // If no step lands inside the zone, the fallback is the hero's own x and z.
            hero.Battle.Error("BuffEffectBossSpace.ToBossSpacePos find pos fail {0} {1}", hero.objId, hero.DescId);
            newPos.x = hero.MapActor.WorldPos.x;
            newPos.z = hero.MapActor.WorldPos.z;
            return newPos;
        }

    }
}
