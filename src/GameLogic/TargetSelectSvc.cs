using System;
using System.Collections.Generic;
using Sog;
using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// 实现技能选择逻辑，类比EffectMgr。
    /// </summary>
    static class TargetSelectSvc
    {
        /// <summary>
        /// A unit that has left the battle is never valid, not even as the buff's own owner,
        /// because this check runs before the owner exception.
        /// </summary>
        public static bool IsValidTargetHeroType(ISpellObj spellObj, BattleHero caster, BattleHero target)
        {
            if (target.isLeave)
                return false;
            //如果目标是buff自己 就算召唤物 半人马也依然可以选中（主要Buff都会选择到自己）
            if (spellObj is BattleBuff buff)
            {
                if (target == buff.owner)
                    return true;
            }
            // Shadows, magic fields and commanders are dropped here, so any caller that must reach
            // them has to skip this check.
            if (target.specialType == HeroSpecialType.Shadow)
                return false;
            var heroType = target.heroType;
            if (heroType == HeroType.MagicField || heroType == HeroType.Commander)
                return false;
            return true;
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not shift the entries still to be visited.
        /// </summary>
        public static void SelectByHeroType(ISpellObj spellObj, List<BattleHero> targetList, BattleHero caster)
        {
            for (var i = targetList.Count - 1; i >= 0; i--)
            {
                var target = targetList[i];
                if (!IsValidTargetHeroType(spellObj, caster, target))
                {
                    targetList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Drops every target outside the spell's range, but the caster itself is always kept
        /// whatever the distance.
        /// </summary>
        public static void SelectDistance(BattleHero caster, List<BattleHero> targetList, BattleSpell spell)
        {
            //满足距离要求才能放技能 
            for (var i = targetList.Count - 1; i >= 0; i--)
            {
                var target = targetList[i];
                if (caster != target)
                {
                    if (!BattleSpellSvc.TargetInSpellRange(caster, target, spell))
                    {
                        targetList.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the cast target candidates for a spell. The steps run in a fixed order: gather by
        /// side, then selectability, life, hero type, range, target filter and condition. Removal
        /// always goes from the back, so the relative order of the gathered candidates is kept to
        /// the end.
        /// </summary>
        public static List<BattleHero> SelectSpellCastTarget(BattleObj battle, BattleHero caster, BattleHero aiEnemy, BattleSpell spell)
        {
            var targetType = spell.castTargetType;
            var targetList = new List<BattleHero>();
            // The direction-by-caster filter fills the list alone and returns at once, so none of
            // the selectability, life, type, range or condition checks below apply to it.
            if (spell.targetFilter == TargetFliterType.DirectionByCaster)
            {
                TargetFilterSvc.FilterDirectionByCaster(caster, spell, targetList, spell.targetFilterParam1);
                return targetList;
            }
            switch (targetType)
            {
                case SpellCastTargetType.Enemy:
                    {
                        var targets = BattleHeroSvc.GetEnemy(battle, caster);
                        // Remove returns false when the AI enemy is not among the enemies, so an
                        // enemy that is not a current candidate is never added. When it is found,
                        // it is moved to the front instead of being added twice.
                        if (aiEnemy != null && targets.Remove(aiEnemy))
                        {
                            targetList.Add(aiEnemy);
                        }
                        targetList.AddRange(targets);
                    }
                    break;
                case SpellCastTargetType.Friend:
                    targetList.AddRange(BattleHeroSvc.GetFriend(battle, caster));
                    break;
                case SpellCastTargetType.All:
                    targetList.AddRange(battle.herosA);
                    targetList.AddRange(battle.herosB);
                    targetList.AddRange(battle.pubEnemy);
                    break;
                case SpellCastTargetType.Self:
                    targetList.Add(caster);
                    break;
                case SpellCastTargetType.FriendExcludeSelf:
                    targetList.AddRange(BattleHeroSvc.GetFriend(battle, caster));
                    // List.Remove only drops the first match, which is enough because the caster
                    // appears once in the friend list.
                    targetList.Remove(caster);
                    break;
                case SpellCastTargetType.AllExcludeSelf:
                    targetList.AddRange(battle.herosA);
                    targetList.AddRange(battle.herosB);
                    targetList.AddRange(battle.pubEnemy);
                    targetList.Remove(caster);
                    break;
                case SpellCastTargetType.SpecialSummon:
                    targetList.AddRange(caster.summons);
                    break;
                default:
                    // The list stays empty here, so the filters below run over nothing and the
                    // caller gets an empty list.
                    battle.Error($"{nameof(TargetSelectSvc)}.{nameof(SelectSpellCastTarget)} battle {battle.BattleId} spell {spell.DescId} invalid targetType {targetType}");
                    break;
            }
            //所有的英雄都要做下面的检查 主要是为了过滤假人、魅影
            //这里的逻辑也可以放到后面checkspellcast的地方
            SelectCanSelected(battle, spell, caster, targetType, targetList);
            // Runs after SelectCanSelected, so dead units are also dropped on casts that are not
            // aimed at enemies.
            SelectAlive(battle, targetList);
            // Self and special-summon casts skip the hero-type check, because the caster or its
            // summons may be of a kind that the check would otherwise reject.
            if (targetType != SpellCastTargetType.SpecialSummon && targetType != SpellCastTargetType.Self)
            {
                //不主动攻击半人马和魅影
                SelectByHeroType(spell, targetList, caster);
            }
            SelectDistance(caster, targetList, spell);
            TargetFilterSvc.FilterTarget(battle, caster, spell, spell.targetFilter, spell.targetFilterParam1,
                targetList);
           
            // A condition value of zero or less means there is no condition. Null is passed for
            // the cast parameter because no cast exists yet at this point.
            if(spell.targetCond > 0)
            {
                for(int i = targetList.Count - 1; i >= 0; --i)
                {
                    var target = targetList[i];
                    if(!SpellConditionSvc.CheckCasterTargetCondition(battle, caster, target, spell.targetCond, spell.targetCondParam1, spell.targetCondParam2,null))
                    {
                        targetList.RemoveAt(i);
                    }
                }
            }
            
            return targetList;
        }

        /// <summary>
        /// Can return null: when the type is invalid, or when an event-side type has no trigger.
        /// Callers must handle a null target.
        /// </summary>
        public static BattleHero SelectBuffCastTarget(BattleObj battle, BattleBuff buff, EffectTrigger effectTrigger)
        {
            var targetType = buff.targetType;
            //使用buff target表
            BattleHero target = null;
            switch (targetType)
            {
                case BuffCastTargetType.BuffOwner:
                    target = buff.owner;
                    break;
                case BuffCastTargetType.BuffCaster:
                    target = buff.caster;
                    break;
                case BuffCastTargetType.EventActiveSide:
                    target = effectTrigger == null ? null : effectTrigger.triggerCaster;
                    break;
                case BuffCastTargetType.EventPassiveSide:
                    target = effectTrigger == null ? null : effectTrigger.triggerTarget;
                    break;
                default:
                    battle.Error($"{nameof(TargetSelectSvc)}.{nameof(SelectBuffCastTarget)} battle {battle.BattleId} buff {buff.DescId} invalid targetType {targetType}");
                    break;
            }
            // A null target is logged as id 0.
            var targetId = (uint)(target == null ? 0 : target.objId);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                battle.Trace($"{nameof(TargetSelectSvc)}.{nameof(SelectBuffCastTarget)} buff {buff.DescId} caster {buff.caster.objId} owner {buff.owner.objId} targetType {targetType} targetId {targetId}");
            return target;
        }

        /// <summary>
        /// 获得特效作用的目标
        /// </summary>
        public static List<EffectTarget> SelectEffectTarget(BattleObj battle, SpellCastParam castParam, EffectDesc effectDesc)
        {
            // Returns one entry per affected hero, or one position entry. A None target type is a
            // configuration error and yields an empty list.
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                battle.Trace(
                    $"{nameof(TargetSelectSvc)}.{nameof(SelectEffectTarget)} caster {castParam.caster.objId} spell {castParam.spellObj.DescId} {(EffectTargetType)effectDesc.targetType} selectPos {castParam.selectPosition}");
            var ret = new List<EffectTarget>();
            if (effectDesc.targetType == (int)EffectTargetType.None)
            {
                battle.Error($"{nameof(TargetSelectSvc)}.{nameof(SelectEffectTarget)} caster {castParam.caster.objId} spell {castParam.spellObj.DescId} targetType is None, you need calc target before call this function!");
                return ret;
            }

            // A position target carries only the selected point and no hero, so no life, type or
            // count filtering is done.
            if (effectDesc.targetType == (int)EffectTargetType.Position)
            {
                ret.Add(new EffectTarget()
                {
                    targetType = EffectTargetType.Position,
                    posX = castParam.selectPosition.x,
                    posZ = castParam.selectPosition.z
                });
                return ret;
            }
            
            // The effect's own code picks the targets, and none of the area, life, type, condition
            // or count filters below apply. If the spell object is neither a spell nor a buff, the
            // result is empty.
            if (effectDesc.targetType == (int)EffectTargetType.DecideByEffectLua)
            {
                List<BattleHero> targets = null;
                if (castParam.spellObj is BattleSpell spell)
                {
                    targets = SelectEffectDecideTarget(battle, castParam, spell, effectDesc);
                }
                else if (castParam.spellObj is BattleBuff buff)
                {
                    targets = SelectEffectDecideTarget(battle, castParam, buff, effectDesc);
                }

                if (targets != null && targets.Count > 0)
                {
                    foreach (var tar in targets)
                    {
                        ret.Add(BattleHeroToEffectTarget(tar,(EffectTargetType)effectDesc.targetType));
                    }
                }
                return ret;
            }

            var innerList = SelectEffectTargetInner(battle, castParam, effectDesc);
            foreach (var hero in innerList)
            {
                ret.Add(BattleHeroToEffectTarget(hero,(EffectTargetType)effectDesc.targetType));
            }
            return ret;
        }


        /// <summary>
        /// Order matters: gather and shape, then life, hero type, condition, target filter and
        /// finally the count cap. The cap comes last so that it counts only the targets that passed
        /// every other check.
        /// </summary>
        public static List<BattleHero> SelectEffectTargetInner(BattleObj battle, SpellCastParam castParam, EffectDesc effectDesc)
        {
            var targetList = new List<BattleHero>();
            var skipCheckHero = false;
            if (effectDesc.areaType == (int) EffectAreaType.P2P)
            {
                SelectP2P(battle, ref skipCheckHero, castParam, effectDesc, targetList);
                // Point-to-point uses its own life check so that a caster killed by a death
                // trigger can still be targeted.
                SelectAliveP2P(battle, castParam, targetList);
            }
            else
            {
                SelectArea(battle, ref skipCheckHero, castParam, effectDesc, targetList);
                SelectAlive(battle, targetList);
            }
            // Selectors set skipCheckHero when they pick a unit on purpose (self, buff owner,
            // commander, by desc id), so that the hero-type check does not throw it out again.
            if (!skipCheckHero)
            {
                SelectByHeroType(castParam.spellObj, targetList, castParam.caster);
            }
            SelectByTargetCond(battle, castParam.caster, effectDesc, targetList, castParam);
            TargetFilterSvc.FilterTarget(battle, castParam.caster, castParam.spellObj, (TargetFliterType)effectDesc.targetFilter, effectDesc.targetFilterParam1,
                targetList);
            // Example: 5 candidates left with targetNumMax 3 gives deleteNum 2, and the last two
            // in list order are dropped. With targetNumMax 0 or less, the cap is 1.
            var deleteNum = targetList.Count - CalcTargetNum(battle, effectDesc);
            if (deleteNum > 0)
            {
                DeleteTargetByNum(battle, targetList, deleteNum, effectDesc);
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace(
                    $"{nameof(TargetSelectSvc)}.{nameof(SelectEffectTargetInner)} valid target num {targetList.Count}");
            }

            return targetList;
        }

        
        /// <summary>
        /// Picks single targets without any geometry. Each target type returns early, so only one
        /// branch ever adds to the list.
        /// </summary>
        private static void SelectP2P(BattleObj battle, ref bool skipCheckHero, SpellCastParam castParam, EffectDesc effectDesc,
            List<BattleHero> targetList)
        {
            //被动技的话 第一个作用在caster身上的点对点效果 他的施加对象是技能种类的target
            if (effectDesc.targetType == (int) EffectTargetType.PassiveSelf && castParam.spellObj.Type == SpellObjType.Spell)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace($"{nameof(TargetSelectSvc)}.{nameof(SelectP2P)} caster {castParam.caster.objId} select self");
                }

                targetList.Add(castParam.caster);
                skipCheckHero = true;
                return;
            }

            // These four types only resolve for buffs. For a spell they leave the list empty.
            if (effectDesc.targetType == (int) EffectTargetType.Caster || effectDesc.targetType == (int) EffectTargetType.BuffOwner
                || effectDesc.targetType == (int)EffectTargetType.FirstEnemy || effectDesc.targetType == (int) EffectTargetType.BuffAttacker)
            {
                //bufftrigger点对点等于使用者 triggercaster
                if (castParam.spellObj.Type == SpellObjType.Buff)
                {
                    var buff = (BattleBuff) castParam.spellObj;
                    if (effectDesc.targetType == (int) EffectTargetType.Caster)
                    {
                        // Unlike the buff owner, the buff caster still goes through the hero-type
                        // check.
                        targetList.Add(buff.caster);
                        if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                        {
                            battle.Trace($"{nameof(TargetSelectSvc)}.{nameof(SelectP2P)} BuffCaster {buff.caster.objId}");
                        }

                        return;
                    }

                    if (effectDesc.targetType == (int) EffectTargetType.BuffOwner)
                    {
                        targetList.Add(buff.owner);
                        skipCheckHero = true;
                        return;
                    }

                    if (effectDesc.targetType == (int) EffectTargetType.FirstEnemy)
                    {
                        // The owner's current AI view target. Nothing is added when it has none.
                        if (buff.owner.aiData._targetInView != null)
                        {
                            targetList.Add(buff.owner.aiData._targetInView);
                        }

                        return;
                    }

                    if (effectDesc.targetType == (int)EffectTargetType.BuffAttacker)
                    {
                        targetList.Add(buff.attacker);
                        return;
                    }
                }

                return;
            }

            if (effectDesc.targetType == (int) EffectTargetType.CreatureCaster)
            {
                // Only a created unit has a creator. For any other caster the list stays empty,
                // and this is only traced.
                if (castParam.caster.creator != null)
                {
                    targetList.Add(castParam.caster.creator);
                }
                else
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        battle.Trace($"{nameof(TargetSelectSvc)}.{nameof(SelectP2P)} castParam.caster.creator is null {castParam.SpellId}");
                    }
                }

                return;
            }

            if (effectDesc.targetType == (int)EffectTargetType.CommanderCharacters)
            {
                var commander = BattleHeroSvc.GetCommander(battle, castParam.caster);
                if(commander != null)
                {
                    targetList.Add(commander);
                    skipCheckHero = true;
                }
                return;
            }

            // Explicit attack targets take priority over the selected target. Entries with no hero
            // are skipped.
            if (castParam.attackTargetList != null && castParam.attackTargetList.Count > 0)
            {
                //对于点对点的技能/被动触发(from harm/currenthp) attacktargets是空列表，所以需要对选取的地方进行特殊对应.
                foreach (var tar in castParam.attackTargetList)
                {
                    if (tar.hero != null)
                    {
                        targetList.Add(tar.hero);
                        if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                        {
                            battle.Trace($"{nameof(TargetSelectSvc)}.{nameof(SelectP2P)} target {tar.hero.objId}");
                        }
                    }
                }
            }
            else
            {
                if (castParam.selectTarget != null)
                {
                    var target = castParam.selectTarget;
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        battle.Trace($"{nameof(TargetSelectSvc)}.{nameof(SelectP2P)} target {target.objId}");
                    }

                    targetList.Add(target);
                }
            }
        }

        /// <summary>
        /// Scans every creature with no life or map check, so dead units with this desc id are
        /// included until a later life filter runs.
        /// </summary>
        private static void SelectDescId(BattleObj battle, int descId, List<BattleHero> targetList)
        {
            foreach (var hero in battle.creatures)
            {
                if (hero.DescId == descId)
                {
                    targetList.Add(hero);
                }
            }
        }

        private static void SelectDescIdNotSelf(BattleObj battle, BattleHero caster, int descId,
            List<BattleHero> targetList)
        {
            foreach (var hero in battle.creatures)
            {
                if (hero.DescId == descId)
                {
                    // Compared by object id, so other units with the same desc id are still kept.
                    if (hero.objId != caster.objId)
                        targetList.Add(hero);
                }
            }
        }

        private static void SelectDescIdAndFriend(BattleObj battle, BattleHero caster, int descId, List<BattleHero> targetList)
        {
            foreach (var hero in battle.creatures)
            {
                if (hero.DescId == descId && BattleHeroSvc.CheckIsFriend(caster, hero))
                {
                    targetList.Add(hero);
                }
            }
        }

        private static void SelectDescIdAndEnemy(BattleObj battle, BattleHero caster, int descId,
            List<BattleHero> targetList)
        {
            foreach (var hero in battle.creatures)
            {
                if (hero.DescId == descId && !BattleHeroSvc.CheckIsFriend(caster, hero))
                {
                    targetList.Add(hero);
                }
            }
        }


        /// <summary>
        /// Only a buff with an owner yields anything, and then it gives the owner's living enemies,
        /// not the caster's.
        /// </summary>
        private static void SelectBuffOwnerEnemy(BattleObj battle, ISpellObj spellObj, List<BattleHero> targetList)
        {
            if (spellObj == null || spellObj.Type != SpellObjType.Buff)
                return;
            var buff = spellObj as BattleBuff;
            if (buff == null || buff.owner == null)
                return;
            targetList.AddRange(BattleHeroSvc.GetAliveEnemy(battle,buff.owner));
        }

        /// <summary>
        /// Gathers candidates by target type, drops units that are off the map, resolves the area
        /// centre and applies the area shape.
        /// </summary>
        private static void SelectArea(BattleObj battle, ref bool skipCheckHero, SpellCastParam castParam, EffectDesc effectDesc,
            List<BattleHero> targetList)
        {
            var targetType = (EffectTargetType) effectDesc.targetType;
            var caster = castParam.caster;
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
                case EffectTargetType.Self:
                    skipCheckHero = true;
                    targetList.Add(caster);
                    break;
                case EffectTargetType.FriendDescId:
                    skipCheckHero = true;
                    SelectDescIdAndFriend(battle, caster, effectDesc.targetCondParam1, targetList);
                    break;
                case EffectTargetType.EnemyDescId:
                    skipCheckHero = true;
                    SelectDescIdAndEnemy(battle, caster, effectDesc.targetCondParam1, targetList);
                    break;
                case EffectTargetType.Summon:
                    targetList.AddRange(caster.summons);
                    break;
                case EffectTargetType.BuffOwnerEnemy:
                    SelectBuffOwnerEnemy(battle, castParam.spellObj, targetList);
                    break;
                case EffectTargetType.DescIdNotSelf:
                    skipCheckHero = true;
                    SelectDescIdNotSelf(battle, caster, effectDesc.targetCondParam1, targetList);
                    break;
                case EffectTargetType.FriendExcludeSelf:
                    // Unlike the Friend case, this takes only living friends.
                    targetList.AddRange(BattleHeroSvc.GetAliveFriendNoSelf(battle, caster));
                    break;
                case EffectTargetType.SpecialSummon:
                    skipCheckHero = true;
                    targetList.AddRange(caster.summons);
                    break;
                case EffectTargetType.Commander:
                    skipCheckHero = true;
                    var hero = BattleHeroSvc.GetCommander(battle, caster);
                    if (hero != null)
                    {
                        targetList.Add(hero);
                    }
                    break;
                case EffectTargetType.None:
                    break;
                default:
                    battle.Error($"{nameof(TargetSelectSvc)}.{nameof(SelectArea)} battle {battle.BattleId} caster {caster.objId} spell {castParam.SpellId} invalid effecttarget {targetType}");
                    // Returns before the map and area steps. The list is still empty at this
                    // point.
                    return;
            }
            //删掉不在地图里的所有目标 （假人被击飞了的情况下）
            for (var i = targetList.Count - 1; i >= 0; i--)
            {
                if (!targetList[i].MapActor.IsInMap())
                {
                    targetList.RemoveAt(i);
                }
            }
            Vector3IntFloat tarPos = null;
            ISpellObj spellObj = castParam.spellObj;
            if (spellObj is BattleSpell spell)
            {
                // Casts on the ground use the chosen point, not a unit.
                if (spell.castPosType == SpellCastPosType.AnyPosition || spell.castPosType == SpellCastPosType.AnyDirection) //可以对地施法，要检查坐标
                {
                    tarPos = castParam.selectPosition;
                }
                else if (spell.castPosType == SpellCastPosType.TargetPosition)
                {
                    tarPos = castParam.selectPosition;
                }
                else if (spell.castPosType == SpellCastPosType.Target)
                {
                    // A Target cast with no selected unit is logged, and the code then falls back
                    // to the selected point below.
                    if (castParam.selectTarget != null)
                    {
                        tarPos = castParam.selectTarget.GetPosition();
                    }
                    else
                    {
                        battle.Error($"{nameof(TargetSelectSvc)}.{nameof(SelectArea)} spell {castParam.SpellId} castPos is Target, but no Target");
                    }
                }
            }
            // Also covers buffs and any other cast position type: the selected point is the
            // default centre.
            if (tarPos == null)
            {
                tarPos = castParam.selectPosition;
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace($"{nameof(TargetSelectSvc)}.{nameof(SelectArea)} x {tarPos.x} z {tarPos.z}");
            }
            var startHero = castParam.selectTarget;
            GetTargetByArea(battle, castParam, startHero, tarPos, effectDesc, targetList);
        }

        private static void GetTargetByArea(BattleObj battle, SpellCastParam castParam, BattleHero selectTarget, Vector3IntFloat tarPos, EffectDesc effectDesc, List<BattleHero> targetList)
        {
            var caster = castParam.caster;
            var spellObj = castParam.spellObj;
            var sid = spellObj.SpellId;
            switch ((EffectAreaType) effectDesc.areaType)
            {
                case EffectAreaType.Circle:
                    // CX_Caster centres the circle where the caster stood when the cast started.
                    // CX_CopyTarget uses where it stands now. Any other value keeps the resolved
                    // target point.
                    if (effectDesc.areaParam2 == (int) Efft_SPAreaCircle.CX_Caster)
                        tarPos = castParam.casterPosOnStart;
                    else if (effectDesc.areaParam2 == (int) Efft_SPAreaCircle.CX_CopyTarget)
                        tarPos = caster.GetPosition();
                    SelectCircle(battle, caster, spellObj, tarPos, effectDesc.areaParam1, targetList);
                    break;
                case EffectAreaType.Rect:
                    SelectRect(battle, caster, spellObj, tarPos, effectDesc, targetList);
                    break;
                case EffectAreaType.Sector:
                    // With caster facing, the aim point is placed one facing vector in front of
                    // the caster. The sector therefore points where the caster faces, not at the
                    // chosen point.
                    if (effectDesc.areaParam3 == (int) Efft_SPAreaSector.SX_CasterFacing)
                    {
                        var facingVec3 = GameUtils.FacingToVec3(caster.facing);
                        tarPos =
                            GameUtils.FixedToIntFloat(caster.MapActor.WorldPos +
                                                      facingVec3); //死士有层数的时候朝向会变，位置不变
                    }

                    SelectSector(battle, caster, spellObj, tarPos, effectDesc.areaParam1, effectDesc.areaParam2, targetList);
                    break;
                case EffectAreaType.SectorWithSelect:
                    SelectSectorWithSelect(battle, caster, spellObj, tarPos, effectDesc, targetList);
                    break;
                case EffectAreaType.Tricyclic:
                    SelectTricyclic(battle, caster, spellObj, tarPos, effectDesc, targetList);
                    break;
                case EffectAreaType.CircleOffset:
                    SelectCircleOffset(battle, caster, spellObj, tarPos, effectDesc, targetList);
                    break;
                case EffectAreaType.RectWithSelect:
                    SelectRectByTargetPos(battle, caster, spellObj, tarPos, effectDesc, targetList);
                    break;
                case EffectAreaType.TYSWSelect:
                    SelectByTYSW(battle, caster, spellObj, tarPos, effectDesc, targetList);
                    break;
                case EffectAreaType.RectWithBuffOwner:
                    SelectRectWithBuffOwner(battle, caster, spellObj, effectDesc, targetList);
                    break;
                case EffectAreaType.ZAxlesRange:
                    SelectZAxlesRange(battle, caster, spellObj, effectDesc, targetList);
                    break;
                // SelectCamp and None apply no shape, so every gathered candidate is kept.
                case EffectAreaType.SelectCamp:
                break;
                case EffectAreaType.None:
                    break;
                default:
                    battle.Error($"{nameof(TargetSelectSvc)}.{nameof(GetTargetByArea)} battle {battle.BattleId} caster {caster.objId} spell {sid} invalid areaType {(EffectAreaType)effectDesc.areaType} index {effectDesc.GetEffectIdx(spellObj.spellEffectDesc)}");
                    break;
            }
        }

        /// <summary>
        /// Three circles of radius areaParam1 whose centres sit areaParam2 away from the chosen
        /// point, spaced 120 degrees apart and starting 120 degrees before the caster-to-point
        /// direction. Each circle filters its own copy of the full list, and the results are
        /// joined. A unit inside two circles is therefore listed twice and counts twice against the
        /// target cap.
        /// </summary>
        public static void SelectTricyclic(BattleObj battle, BattleHero caster, ISpellObj spellObj,
            Vector3IntFloat selectPos, EffectDesc effectDesc, List<BattleHero> targetList)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace($"{nameof(TargetSelectSvc)}.{nameof(SelectTricyclic)} origin target num {targetList.Count}");
            }

            var targetListTemp = new List<BattleHero>();
            //正三角形
            //计算角度
            //需要计算坐标点，圆中点就在坐标点上
            var startAngle = ILMath.GetAngle(caster.posX, caster.posZ, selectPos.x, selectPos.z) - 120;
            for (var i = 0; i < 3; i++)
            {
                var angle = startAngle + i * 120;
                // The sine and cosine are scaled by 1000. With areaParam2 = 2000 and a cosine of
                // 500, the x offset is 2000 * 500 / 1000 = 1000.
                var pos = new Vector3IntFloat
                {
                    x = selectPos.x + effectDesc.areaParam2 * ILMath.Cos(angle) / 1000, 
                    z = selectPos.z + effectDesc.areaParam2 * ILMath.Sin(angle) / 1000
                };
                var list = new List<BattleHero>();
                list.AddRange(targetList);
                SelectCircle(battle, caster, spellObj, pos, effectDesc.areaParam1, list);
                targetListTemp.AddRange(list);
            }
            targetList.Clear();
            targetList.AddRange(targetListTemp);
        }

        /// <summary>
        /// A target counts as inside when its model circle touches the area circle, so its radius
        /// widens the hit zone.
        /// </summary>
        public static void SelectCircle(BattleObj battle, BattleHero caster, ISpellObj spellObj, Vector3IntFloat selectPos, int radius, List<BattleHero> targets)
        {
            for (var i = targets.Count - 1; i >= 0; i--)
            {
                var target = targets[i];
                if (!ILMath.IsCollisionCircleCircle(target.posX, target.posZ, target.ModelRadius, selectPos.x,
                    selectPos.z, radius))
                {
                    targets.RemoveAt(i);
                }
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace($"{nameof(TargetSelectSvc)}.{nameof(SelectCircle)} ox {selectPos.x} oz {selectPos.z} radius {radius}");
            }

            // The debug area output is sent only when JSON output and the area display are both
            // on, and only for spells.
            if (AIScriptBattle.needJsonOutput && ILGmCmdSvc.ShowSpellArea() && spellObj is BattleSpell spell)
            {
                var output = new SpellEffectAreaInfoOutput()
                {
                    heroObjId = (uint)caster.objId,
                    spellId = spell.DescId,
                    maxDist = BattleSpellSvc.GetSpellMaxDist(caster, spell),
                    areaType = (int)EffectAreaType.Circle,
                    areaParam1 = radius,
                    areaPosX = selectPos.x,
                    areaPosZ = selectPos.z
                };
                battle.NotifyOutput(BattleIOType.SpellAreaInfoOutput, output.Serialize());
            }
        }

        /// <summary>
        /// The rectangle is aimed from the caster toward the chosen point. Its centre sits half of
        /// areaParam2 ahead of the caster. Example: caster at (0,0), cosine 1000 and sine 0,
        /// areaParam2 4000 gives centre (2000,0).
        /// </summary>
        public static void SelectRect(BattleObj battle, BattleHero caster, ISpellObj spellObj, Vector3IntFloat selectPos, EffectDesc effectDesc, List<BattleHero> targets)
        {
            var length = effectDesc.areaParam1;
            var width = effectDesc.areaParam2;
            var angle = ILMath.GetAngle(caster.posX, caster.posZ, selectPos.x, selectPos.z);
            var cos = ILMath.Cos(angle);
            var sin = ILMath.Sin(angle);
            var halfLength = width / 2;
            var ox = caster.posX + halfLength * cos / 1000;
            var oy = caster.posZ + halfLength * sin / 1000;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace($"{nameof(TargetSelectSvc)}.{nameof(SelectRect)} caster {caster.posX} {caster.posZ} selectPos {selectPos.x} {selectPos.z} angle {angle} cos {cos} sin {sin} length {width} width {length} ox {ox} oy {oy}");
            }

            // Only directional attacks exclude the caster. Other rect effects can still hit it.
            if (spellObj.IsDirectional == SpellDirectionalAttack.Attack)
            {
                targets.Remove(caster); //方向性技能不能把自己选中
            }

            for (var i = targets.Count - 1; i >= 0; i--)
            {
                var target = targets[i];
                if (!ILMath.IsCollisionCircleRect(target.posX, target.posZ, target.ModelRadius, ox, oy, width, length,
                    angle))
                {
                    targets.RemoveAt(i);
                }
            }
            
            if (AIScriptBattle.needJsonOutput && ILGmCmdSvc.ShowSpellArea() && spellObj is BattleSpell spell)
            {
                var output = new SpellEffectAreaInfoOutput()
                {
                    heroObjId = (uint)caster.objId,
                    spellId = spell.DescId,
                    maxDist = BattleSpellSvc.GetSpellMaxDist(caster, spell),
                    areaType = (int)EffectAreaType.Rect,
                    areaParam1 = length,
                    areaParam2 = width,
                    areaPosX = ox,
                    areaPosZ = oy,
                    areaDir = (int)(long)GameUtils.AngleToFacing(angle)
                };
                battle.NotifyOutput(BattleIOType.SpellAreaInfoOutput, output.Serialize());
            }
        }

        /// <summary>
        /// Aimed along the buff owner's facing, not toward any point. If the spell object is not a
        /// buff, the error is logged and the caster is used instead.
        /// </summary>
        public static void SelectRectWithBuffOwner(BattleObj battle, BattleHero caster, ISpellObj spellObj, EffectDesc effectDesc, List<BattleHero> targets)
        {
            var buff = spellObj as BattleBuff;

            var castHero = caster;
            if (buff != null)
            {
                castHero = buff.owner;
            }
            else
            {
                battle.Error($"{nameof(TargetSelectSvc)}.{nameof(SelectRectWithBuffOwner)} error desc {spellObj.SpellId}");
            }
            var length = effectDesc.areaParam1;
            var width = effectDesc.areaParam2;
            var angle = (int)(long)GameUtils.FacingToAngle(castHero.facing);
            var cos = ILMath.Cos(angle);
            var sin = ILMath.Sin(angle);
            var halfLength = width / 2;
            var ox = castHero.posX + halfLength * cos / 1000;
            var oy = castHero.posZ + halfLength * sin / 1000;

            for (var i = targets.Count - 1; i >= 0; i--)
            {
                var target = targets[i];
                if (!ILMath.IsCollisionCircleRect(target.posX, target.posZ, target.ModelRadius, ox, oy, width, length,
                    angle))
                {
                    targets.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// The apex is at the caster and it opens toward the chosen point. Targets are tested by
        /// their model circle against the sector.
        /// </summary>
        public static void SelectSector(BattleObj battle, BattleHero caster, ISpellObj spellObj, Vector3IntFloat selectPos, int randius,
            int sectorAngle, List<BattleHero> targets)
        {
            var ox = caster.posX;
            var oy = caster.posZ;
            var angle = ILMath.GetAngle(caster.posX, caster.posZ, selectPos.x, selectPos.z);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace($"{nameof(TargetSelectSvc)}.{nameof(SelectSector)} ox {ox} oy {oy} base radius {randius} sectorAngle {sectorAngle} faceAngle {angle}");
            }

            if (spellObj != null && spellObj.IsDirectional == SpellDirectionalAttack.Attack)
            {
                targets.Remove(caster); //方向性技能不能把自己选中
            }

            for (var i = targets.Count - 1; i >= 0; i--)
            {
                var target = targets[i];
                if (!ILMath.IsCollisionCircleSector(target.posX, target.posZ, target.ModelRadius, ox, oy, randius, angle,
                    sectorAngle))
                {
                    targets.RemoveAt(i);
                }
            }

            if (AIScriptBattle.needJsonOutput && ILGmCmdSvc.ShowSpellArea() && spellObj is BattleSpell spell)
            {
                var output = new SpellEffectAreaInfoOutput()
                {
                    heroObjId = (uint)caster.objId,
                    spellId = spell.DescId,
                    maxDist = BattleSpellSvc.GetSpellMaxDist(caster, spell),
                    areaType = (int)EffectAreaType.Sector,
                    areaParam1 = randius,
                    areaParam2 = sectorAngle,
                    areaPosX = ox,
                    areaPosZ = oy,
                    areaDir = (int)(long)GameUtils.AngleToFacing(angle)
                };
                battle.NotifyOutput(BattleIOType.SpellAreaInfoOutput, output.Serialize());
            }
        }

        /// <summary>
        /// The apex is at the chosen point, but the sector still opens along the caster-to-point
        /// direction.
        /// </summary>
        public static void SelectSectorWithSelect(BattleObj battle, BattleHero caster, ISpellObj spellObj, Vector3IntFloat selectPos, EffectDesc effectDesc,
            List<BattleHero> targets)
        {
            var ox = selectPos.x;
            var oy = selectPos.z;
            var sectorAngle = effectDesc.areaParam2;
            var angle = ILMath.GetAngle(caster.posX, caster.posZ, selectPos.x, selectPos.z);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace($"{nameof(TargetSelectSvc)}.{nameof(SelectSector)} ox {ox} oy {oy} base radius {effectDesc.areaParam1} sectorAngle {sectorAngle} faceAngle {angle}");
            }

            if (spellObj.IsDirectional == SpellDirectionalAttack.Attack)
            {
                targets.Remove(caster); //方向性技能不能把自己选中
            }

            for (var i = targets.Count - 1; i >= 0; i--)
            {
                var target = targets[i];
                if (!ILMath.IsCollisionCircleSector(target.posX, target.posZ, target.ModelRadius, ox, oy, effectDesc.areaParam1, angle,
                    sectorAngle))
                {
                    targets.RemoveAt(i);
                }
            }

            if (AIScriptBattle.needJsonOutput && ILGmCmdSvc.ShowSpellArea() && spellObj is BattleSpell spell)
            {
                var output = new SpellEffectAreaInfoOutput()
                {
                    heroObjId = (uint)caster.objId,
                    spellId = spell.DescId,
                    maxDist = BattleSpellSvc.GetSpellMaxDist(caster, spell),
                    areaType = (int)EffectAreaType.Sector,
                    areaParam1 = effectDesc.areaParam1,
                    areaParam2 = sectorAngle,
                    areaPosX = ox,
                    areaPosZ = oy,
                    areaDir = (int)(long)GameUtils.AngleToFacing(angle)
                };
                battle.NotifyOutput(BattleIOType.SpellAreaInfoOutput, output.Serialize());
            }
        }

        /// <summary>
        /// The centre is the caster's facing vector turned by -areaParam3 degrees and scaled by
        /// areaParam2 / 1000. With 1500, for example, the centre is 1.5 facing vectors away from
        /// the caster.
        /// </summary>
        public static void SelectCircleOffset(BattleObj battle, BattleHero caster, ISpellObj spellObj, Vector3IntFloat selectPos, EffectDesc effectDesc, List<BattleHero> targets)
        {
            var vector = GameUtils.RotateAboutPoint2DDegrees(GameUtils.FacingToVec3(caster.facing), Fixed64Vector3.zero,
                -effectDesc.areaParam3);
            var curposition = caster.MapActor.WorldPos + vector * ((Fixed64)effectDesc.areaParam2 / (Fixed64)1000);
            SelectCircle(battle, caster, spellObj, GameUtils.FixedToIntFloat(curposition), effectDesc.areaParam1,
                targets);
        }

        /// <summary>
        /// A rectangle from the start unit to the chosen point, centred halfway, whose extent along
        /// the line equals their distance. Example: start (0,0), point (6000,0) gives an extent of
        /// 6000 and a centre of (3000,0). With areaParam2 = 1 on a buff, the buff attacker is the
        /// start unit.
        /// </summary>
        public static void SelectRectByTargetPos(BattleObj battle, BattleHero caster, ISpellObj spellObj, Vector3IntFloat selectPos, EffectDesc effectDesc, List<BattleHero> targets)
        {
            var startHero = caster;
            if (effectDesc.areaParam2 == 1)
            {
                var buff = spellObj as BattleBuff;
                if (buff != null)
                {
                    startHero = buff.attacker;
                }
            }
            
            
            var length = effectDesc.areaParam1;
            var width = BattleMapSvc.GetDistance(startHero.posX, startHero.posZ, selectPos.x, selectPos.z);
            var angle = ILMath.GetAngle(startHero.posX, startHero.posZ, selectPos.x, selectPos.z);
            var cos = ILMath.Cos(angle);
            var sin = ILMath.Sin(angle);
            var halfLength = width / 2;
            var ox = startHero.posX + halfLength * cos / 1000;
            var oy = startHero.posZ + halfLength * sin / 1000;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace($"{nameof(TargetSelectSvc)}.{nameof(SelectRectByTargetPos)} startHero {startHero.posX} {startHero.posZ} selectPos {selectPos.x} {selectPos.z} angle {angle} cos {cos} sin {sin} length {width} width {length} ox {ox} oy {oy}");
            }

            if (spellObj.IsDirectional == SpellDirectionalAttack.Attack)
            {
                targets.Remove(caster); //方向性技能不能把自己选中
            }

            for (var i = targets.Count - 1; i >= 0; i--)
            {
                var target = targets[i];
                if (!ILMath.IsCollisionCircleRect(target.posX, target.posZ, target.ModelRadius, ox, oy, width, length,
                    angle))
                {
                    targets.RemoveAt(i);
                }
            }
            
            if (AIScriptBattle.needJsonOutput && ILGmCmdSvc.ShowSpellArea() && spellObj is BattleSpell spell)
            {
                var output = new SpellEffectAreaInfoOutput()
                {
                    heroObjId = (uint)startHero.objId,
                    spellId = spell.DescId,
                    maxDist = BattleSpellSvc.GetSpellMaxDist(startHero, spell), 
                    areaType = (int)EffectAreaType.Rect,
                    areaParam1 = length,
                    areaParam2 = width,
                    areaPosX = ox,
                    areaPosZ = oy,
                    areaDir = (int)(long)GameUtils.AngleToFacing(angle)
                };
                battle.NotifyOutput(BattleIOType.SpellAreaInfoOutput, output.Serialize());
            }
        }

        /// <summary>
        /// A cap of zero or less still allows one target, never zero.
        /// </summary>
        private static int CalcTargetNum(BattleObj battle, EffectDesc effectDesc)
        {
            if (effectDesc.targetNumMax <= 0)
                return  1;
            return effectDesc.targetNumMax;
        }

        /// <summary>
        /// areaParam1 is passed to GetBuff as the buff to look for, areaParam2 is the rectangle
        /// width and areaParam3 is the circle radius. A target stays if it is inside the circle
        /// around the chosen point, or inside any rectangle that runs from a living unit carrying
        /// that buff from the caster (or from the caster's creation) toward the point.
        /// </summary>
        public static void SelectByTYSW(BattleObj battle, BattleHero caster, ISpellObj spellObj, Vector3IntFloat selectPos, EffectDesc effectDesc, List<BattleHero> targets)
        {
            var areaType = effectDesc.areaParam1;
            var scope = effectDesc.areaParam2;
            var radius = effectDesc.areaParam3;

            var extraHeroList = new List<BattleHero>();
            for (int i = 0;i < battle.creatures.Count;i++)
            {
                var hero = battle.creatures[i];
                // Dead or departed units never anchor a rectangle.
                if (hero.isDead || hero.isLeave)
                    continue;
                var buff = SpellBuffSvc.GetBuff(hero, areaType);
                if (buff == null)
                    continue;
                if (buff.caster == caster || buff.caster.creator == caster)
                {
                    extraHeroList.Add(hero);
                }
            }

            for (var i = targets.Count - 1; i >= 0; i--)
            {
                var target = targets[i];
                if (!ILMath.IsCollisionCircleCircle(target.posX, target.posZ, target.ModelRadius, selectPos.x, 
                    selectPos.z, radius))
                {
                    var isKill = false;
                    for (var j = 0; j < extraHeroList.Count; j++)
                    {
                        var extraHero = extraHeroList[j];
                        var length = BattleMapSvc.GetDistance(extraHero.posX, extraHero.posZ, selectPos.x, selectPos.z);
                        var angle = ILMath.GetAngle(extraHero.posX, extraHero.posZ, selectPos.x, selectPos.z);
                        var cos = ILMath.Cos(angle);
                        var sin = ILMath.Sin(angle);
                        var halfLength = length / 2;
                        var ox = extraHero.posX + halfLength * cos / 1000;
                        var oy = extraHero.posZ + halfLength * sin / 1000;
                        if (ILMath.IsCollisionCircleRect(target.posX, target.posZ, target.ModelRadius, ox, oy, length, scope,
                    angle))
                        {
                            isKill = true;
                            break;
                        }
                    }
                    
                    if(!isKill)
                    {
                        targets.RemoveAt(i);
                    }
                }    
            }
            
            if (AIScriptBattle.needJsonOutput && ILGmCmdSvc.ShowSpellArea() && spellObj is BattleSpell spell)
            {
                var output = new SpellEffectAreaInfoOutput()
                {
                    spellId = spell.DescId,
                    areaType = (int)EffectAreaType.TYSWSelect,
                    areaParam1 = effectDesc.areaParam1,
                    areaParam2 = effectDesc.areaParam2,
                    areaParam3 = effectDesc.areaParam3,
                    areaPosX = selectPos.x,
                    areaPosZ = selectPos.z
                };
                battle.NotifyOutput(BattleIOType.SpellAreaInfoOutput, output.Serialize());
            }
        }

        /// <summary>
        /// Trims from the end, so the candidates gathered or sorted first are the ones kept.
        /// </summary>
        private static void DeleteTargetByNum(BattleObj battle, List<BattleHero> targetList, int deleteNum,
            EffectDesc effectDesc)
        {
            if (deleteNum <= 0)
                return;
            for (var i = 0; i < deleteNum; i++)
            {
                var index = targetList.Count - 1;
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace($"{nameof(TargetSelectSvc)}.{nameof(DeleteTargetByNum)} target {targetList[index].objId} removed");
                }

                targetList.RemoveAt(index);
            }
        }

        public static void SelectAliveP2P(BattleObj battle, SpellCastParam castParam, List<BattleHero> targetList)
        {
            for (var i = targetList.Count - 1; i >= 0; i--)
            {
                // A caster killed by a death trigger stays in the list even though it is dead.
                // Every other dead target is removed.
                if (targetList[i].objId == castParam.caster.objId && castParam.effectTrigger != null
                                                                  && castParam.effectTrigger.isDeathTrigger)
                {
                }
                else
                {
                    if (targetList[i].IsDead())
                    {
                        if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                        {
                            battle.Trace($"{nameof(TargetSelectSvc)}.{nameof(SelectAliveP2P)} target {targetList[i].objId} removed");
                        }

                        targetList.RemoveAt(i);
                    }
                }
            }
        }

        public static void SelectAlive(BattleObj battle, List<BattleHero> targetList)
        {
            for (var i = targetList.Count - 1; i >= 0; i--)
            {
                if (targetList[i].IsDead())
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        battle.Trace($"{nameof(TargetSelectSvc)}.{nameof(SelectAlive)} target {targetList[i].objId} removed");
                    }

                    targetList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Only enemy casts are filtered here. A unit is dropped if it cannot be selected, or,
        /// while the boss space is open, if the boss-space rule rejects its special type.
        /// </summary>
        public static void SelectCanSelected(BattleObj battle, BattleSpell spell, BattleHero caster, SpellCastTargetType castType, List<BattleHero> targetList)
        {
            if (castType == SpellCastTargetType.Enemy)
            {
                for (var i = targetList.Count - 1; i >= 0; i--)
                {
                    var target = targetList[i];
                    if (castType == SpellCastTargetType.Enemy && !HeroStateSvc.CanSelected(target))
                    {
                        targetList.RemoveAt(i);
                    }
                    else if(battle.booSpace.bOpen && !BuffEffectBossSpace.IsValidTargetHeroSpecialType(spell, target, caster))
                    {
                        targetList.RemoveAt(i);
                    }
                }
            }
        }

        public static void SelectByTargetCond(BattleObj battle, BattleHero caster, EffectDesc desc, List<BattleHero> targetList, SpellCastParam castParam)
        {
            var orginNum = targetList.Count;
            var cond = (SpellConditionType) desc.targetCond;
            switch (cond)
            {
                case SpellConditionType.None:
                    break;
                case SpellConditionType.TargetNotCaster:
                    targetList.Remove(caster);
                    break;
                // Sorted by rising HP, then trimmed from the back to keep targetCondParam1 units.
                // If that value is at least the count, num is zero or less and nothing is removed.
                case SpellConditionType.LeastHp:
                    targetList.Sort((h1, h2) => h1.GetHp() < h2.GetHp() ? -1 : (h1.GetHp() > h2.GetHp() ? 1 : 0));
                    var num = targetList.Count -  desc.targetCondParam1;
                    for (var i = 0; i < num; i++)
                    {
                        targetList.RemoveAt(targetList.Count - 1);
                    }
                    break;
                default:
                    for (var i = targetList.Count - 1; i >= 0; i--)
                    {
                        if (!SpellConditionSvc.CheckCasterTargetCondition(battle, caster, targetList[i], desc.targetCond,
                            desc.targetCondParam1, desc.targetCondParam2, castParam))
                        {
                            targetList.RemoveAt(i);
                        }
                    }
                    break;
            }
            
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace($"{nameof(TargetSelectSvc)}.{nameof(SelectByTargetCond)} caster {caster.objId} cond {(SpellConditionType)desc.targetCond} targetNum old {orginNum} new {targetList.Count}");
            }
        }

        /// <summary>
        /// Keeps targets whose z is in the half-open range [areaParam1, areaParam2). A target at
        /// exactly max is dropped.
        /// </summary>
        public static void SelectZAxlesRange(BattleObj battle, BattleHero caster, ISpellObj spellObj, EffectDesc effectDesc,
            List<BattleHero> targets)
        {
            var min = effectDesc.areaParam1;
            var max = effectDesc.areaParam2;
            for (var i = targets.Count - 1; i >= 0; i--)
            {
                var target = targets[i];
                if (target.posZ < min || target.posZ >= max)
                {
                    targets.RemoveAt(i);
                }
            }
        }

        public delegate bool CheckHeroDeadDelegate(BattleObj battle, int spellId, BattleHero target);
        
        public static List<BattleHero> SelectEffectDecideTarget(BattleObj battle, SpellCastParam castParam, BattleSpell spell, EffectDesc effectDesc)
        {
            var effect = EffectMgr.Instance.GetEffect(effectDesc.effectType);
            if (effect == null)
            {
                battle.Error($"{nameof(TargetSelectSvc)}.{nameof(SelectEffectDecideTarget)} spell {spell.SpellId} index {effectDesc.GetEffectIdx(castParam.spellObj.spellEffectDesc)} invalid effect type {effectDesc.effectType}");
                return null;
            }

            return effect.SelectEffectTargetList(battle, castParam, spell, effectDesc);
        }

        public static List<BattleHero> SelectEffectDecideTarget(BattleObj battle, SpellCastParam castParam, BattleBuff buff, EffectDesc effectDesc)
        {
            var effect = EffectMgr.Instance.GetEffect(effectDesc.effectType);
            if (effect == null)
            {
                battle.Error($"{nameof(TargetSelectSvc)}.{nameof(SelectEffectDecideTarget)} buff {buff.SpellId} index {effectDesc.GetEffectIdx(castParam.spellObj.spellEffectDesc)} invalid effect type {effectDesc.effectType}");
                return null;
            }

            // A buff needs its per-effect arguments before the effect can choose targets. Null
            // from either lookup is logged and returned as null, which the caller treats as no
            // targets.
            var effectIdx = effectDesc.GetEffectIdx(buff.spellEffectDesc);
            var effectArgs = BattleSpellSvc.CreateEffectArgsIfNull(battle, buff, effectIdx, effectDesc.effectType);
            if (effectArgs == null)
            {
                battle.Error($"{nameof(TargetSelectSvc)}.{nameof(SelectEffectDecideTarget)} buff {buff.DescId} invalid effectIdx {effectIdx}");
                return null;
            }
            return effect.SelectEffectTargetList(battle, castParam, buff, effectArgs, effectDesc);
        }

        /// <summary>
        /// Returns every creature with this desc id whose model circle touches the circle around
        /// the target. Life is not checked, and the target itself is included if it has the same
        /// desc id.
        /// </summary>
        public static List<BattleHero> GetNearPointHero(BattleHero target, int descId, int radius)
        {
            var ret = new List<BattleHero>();
            SelectDescId(target.Battle, descId, ret);
            for (var i = ret.Count - 1; i >= 0; --i)
            {
                var hero = ret[i];
                if (!ILMath.IsCollisionCircleCircle(hero.posX, hero.posZ, hero.ModelRadius, target.posX, target.posZ, radius))
                {
                    ret.RemoveAt(i);
                }
            }
            return ret;
        }

        public static EffectTarget BattleHeroToEffectTarget(BattleHero hero, 
            EffectTargetType targetType = EffectTargetType.None)
        {
            // A null hero gives a default target with no hero and no position set.
            if (hero == null)
            {
                return new EffectTarget();
            }
            // Object id 0 gives a position-only entry, with no hero reference attached.
            if(hero.objId == 0)
            {
                return new EffectTarget()
                {
                    targetType = targetType,
                    posX = hero.posX,
                    posZ = hero.posZ
                };
            }
            else
            {
                return new EffectTarget()
                {
                    targetType = targetType,
                    posX = hero.posX,
                    posZ = hero.posZ,
                    hero = hero
                };
            }
        }
    }
}
