/*
 * Classifies battle spells, checks whether a hero may cast one at a given target, starts the cast,
 * and applies a spell's or buff's effects to the targets it picks for each hit.
 * CheckCastSpellAction looks up the spell, runs CheckHeroCanCastSpell and CheckSpellCastTarget,
 * and returns a SpellCastParam of the kind CastSpell takes. CastSpell fires buff events, sets the
 * cooldown, pays the cost, applies one-shot bonuses, and then either casts at once or writes the
 * spell into the caster's spellCastingInst. DoSpellEffect and DoSpellBuffEffect walk the effect
 * descriptors for one hit index, choose targets, filter dodges for spells, roll each effect's rate
 * and add buffs. The class keeps no state of its own; it changes heroes, spells, cast params and,
 * for a while, AIScriptBattle._logLevel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sog;
using SkillSystem;
using ProtoCSClass;

namespace GameLogic
{
    using SpellDesc = global::SpellDesc;
    using EffectDesc = global::EffectDesc;
    using SpellEffectDesc = global::SpellEffectDesc;
    /// <summary>
    /// Every member is static. All the state it changes lives in the heroes, spells, buffs and cast
    /// params it is given.
    /// </summary>
    internal static class BattleSpellSvc
    {
        /// <summary>
        /// A normal spell is an Active or Replace spell with categoryParam 1. The sibling checks
        /// use categoryParam 2 for auto and 3 for manual, so the three classes never overlap. This
        /// overload reads spell directly and needs a non-null argument.
        /// </summary>
        public static bool IsNormalSpell(BattleSpell spell)
        {
            if( spell.category == ProtoCSClass.SpellCategory.Active && spell.categoryParam == 1 ) {
                return true;
            }
            if( spell.category == ProtoCSClass.SpellCategory.Replace && spell.categoryParam == 1 ) {  // 冒险开始前是跟随buff的正常技能，冒险中的替换技能
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns false rather than throwing for a null object or for an object that is not a
        /// BattleSpell, such as a buff. Only real spells are passed on to the BattleSpell overload.
        /// </summary>
        public static bool IsNormalSpell(ISpellObj spellObj)
        {
            if( spellObj == null ) {
                return false;
            }
            BattleSpell spell = spellObj as BattleSpell;
            if( spell == null ) {
                return false;
            }
            return IsNormalSpell(spell);
        }
        /// <summary>
        /// Applies the same rule to the config record. The int fields are compared with the enum
        /// values cast to int, so a config and a live spell built from it are classified the same
        /// way.
        /// </summary>
        public static bool IsNormalSpell(SpellDesc desc) {
            if( desc.category == (int)ProtoCSClass.SpellCategory.Active && desc.categoryParam == 1 ) {
                return true;
            }
            if( desc.category == (int)ProtoCSClass.SpellCategory.Replace && desc.categoryParam == 1 ) {  // 冒险开始前是跟随buff的正常技能，冒险中的替换技能
                return true;
            }
            return false;
        }
        /// <summary>
        /// Ignores categoryParam, so it is true for normal, auto and manual spells alike. Only the
        /// Active and Replace categories count.
        /// </summary>
        public static bool IsActiveSpell( BattleSpell spell )
        {
            return spell.category == ProtoCSClass.SpellCategory.Active || spell.category == ProtoCSClass.SpellCategory.Replace;
        }
        /// <summary>
        /// Auto means an Active or Replace category with categoryParam 2. This is the config-side
        /// twin of the BattleSpell overload below.
        /// </summary>
        public static bool IsAutoSpell(SpellDesc desc )
        {
            if( (desc.category == (int)ProtoCSClass.SpellCategory.Active || desc.category == (int)ProtoCSClass.SpellCategory.Replace ) && desc.categoryParam == 2 ) {
                return true;
            }

            return false;
        }
        /// <summary>
        /// A null object, or one that is not a BattleSpell, gives false. Only the cast spell
        /// reaches the BattleSpell overload.
        /// </summary>
        public static bool IsAutoSpell( ISpellObj spellObj )
        {
            if( spellObj == null ) {
                return false;
            }
            BattleSpell spell = spellObj as BattleSpell;
            if( spell == null ) {
                return false;
            }

            return IsAutoSpell(spell);
        }
        /// <summary>
        /// Checks for null here as well, because the manual and auto overloads for ISpellObj can
        /// pass along the null result of an `as` cast.
        /// </summary>
        public static bool IsAutoSpell( BattleSpell spell )
        {
            if( spell == null ) {
                return false;
            }
            if( (spell.category == ProtoCSClass.SpellCategory.Active || spell.category == ProtoCSClass.SpellCategory.Replace) && spell.categoryParam == 2 ) {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Manual means an Active or Replace category with categoryParam 3, read from the config
        /// fields as ints.
        /// </summary>
        public static bool IsManualSpell(SpellDesc desc) {
            if( (desc.category == (int)ProtoCSClass.SpellCategory.Active || desc.category == (int)ProtoCSClass.SpellCategory.Replace) && desc.categoryParam == 3 ) {
                return true;
            }

            return false;
        }
        public static bool IsManualSpell(ISpellObj spellObj)
        {
            if( spellObj == null ) {
                return false;
            }
            // The `as` cast yields null for anything that is not a BattleSpell, and the
            // BattleSpell overload turns that null into false.
            return IsManualSpell(spellObj as BattleSpell);
        }
        /// <summary>
        /// Also called with the caster's current _castingSpell, which can be null when nothing is
        /// being cast. That case returns false.
        /// </summary>
        public static bool IsManualSpell(BattleSpell spell) {
            if( spell == null ) {
                return false;
            }
            if( (spell.category == ProtoCSClass.SpellCategory.Active || spell.category == ProtoCSClass.SpellCategory.Replace) && spell.categoryParam == 3 ) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Wraps the BattleSpell version so buffs and nulls count as not active.
        /// </summary>
        public static bool IsActiveSpell(ISpellObj spellObj) {
            if( spellObj == null ) {
                return false;
            }
            BattleSpell spell = spellObj as BattleSpell;
            if( spell == null ) {
                return false;
            }

            return IsActiveSpell(spell);
        }

        /// <summary>
        /// A spell counts as a bullet spell if it has any bullet type, or if its hasBulletEffect
        /// flag is 1, even when its bulletType is None.
        /// </summary>
        public static bool IsBulletSpell( BattleSpell spell) {
            return ( spell.bulletType != ProtoCSClass.BulletType.None || spell.hasBulletEffect == 1);
        }
        /// <summary>
        /// Single-target damage, damage with control, and area damage all count. Heal and buff
        /// types do not.
        /// </summary>
        public static bool IsDamageSpell( BattleSpell spell )
        {
            if( spell.spellType == SpellType.Damage 
                || spell.spellType == SpellType.DamageControl 
                || spell.spellType == SpellType.AreaDamage )
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Reads the spell tag, not spellType, so an area-damage spell can still be tagged single
        /// damage, and the reverse.
        /// </summary>
        public static bool IsSingleDamageSpell(BattleSpell spell)
        {
            return spell.spellTag == SpellTag.SingleDamage;
        }
        public static bool IsSingleDamageSpell(SpellDesc desc)
        {
            return desc.tag == (int)SpellTag.SingleDamage;
        }
        /// <summary>
        /// Covers single-target and ranged buffs.
        /// </summary>
        public static bool IsBuffSpell( BattleSpell spell )
        {
            if( spell.spellType == SpellType.Buff || spell.spellType == SpellType.RangeBuff ) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Covers single-target and ranged heals.
        /// </summary>
        public static bool IsRestoreSpell( BattleSpell spell )
        {
            if( spell.spellType == SpellType.Heal || spell.spellType == SpellType.RangeHeal ) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same three damage types as the BattleSpell overload, read from the config's int
        /// spellType.
        /// </summary>
        public static bool IsDamageSpell(SpellDesc spellDesc)
        {
            switch( (SpellType)spellDesc.spellType )
            {
                case SpellType.Damage:
                case SpellType.DamageControl:
                case SpellType.AreaDamage:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Movement effects (jump, charge, the forced-move variants) and DOT always land.
        /// FlitSpellTargetDodge skips its dodge roll for these even when the spell allows dodging.
        /// </summary>
        public static bool CanDodge(ProtoCSClass.EffectType effectType)
        {
            if (effectType == EffectType.Jump 
                || effectType == EffectType.Charge
                || effectType == EffectType.ForceMove
                || effectType == ProtoCSClass.EffectType.ForceMoveToCaster
                || effectType == ProtoCSClass.EffectType.ForceMoveByCastMode
                || effectType == ProtoCSClass.EffectType.DOT)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True only when the spell has a bullet type but its hasBulletEffect flag is 0. This is
        /// the part of IsBulletSpell that excludes spells whose bullet comes from the effect flag.
        /// </summary>
        public static bool NeedCreateBulletOnHit(BattleSpell spell) {
            return spell.hasBulletEffect == 0 && spell.bulletType != ProtoCSClass.BulletType.None;
        }
        /// <summary>
        /// Adds the target's model radius to the caster's reach and compares squared distances, so
        /// no square root is needed. Example: a reach of 4100 and a target radius of 500 give 4600,
        /// and the target is in range while the squared distance is at most 21,160,000.
        /// </summary>
        public static bool TargetInSpellRange(BattleHero caster, BattleHero target, BattleSpell spell)
        {
            int spellMaxDist = BattleSpellSvc.GetSpellMaxDist(caster, spell) + target.ModelRadius;
            if (BattleMapSvc.GetDistanceSqr(caster, target) <= spellMaxDist * spellMaxDist)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same test against a point instead of a hero, so no target radius is added.
        /// </summary>
        public static bool TargetPosInSpellRange(BattleHero caster, int posX, int posZ, BattleSpell spell)
        {
            int spellMaxDist = BattleSpellSvc.GetSpellMaxDist(caster, spell);
            if (BattleMapSvc.GetDistanceSqr(caster.posX, caster.posZ, posX, posZ) <= spellMaxDist * spellMaxDist)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Passes in the caster's remote-range bonuses from spellExt and its own model radius,
        /// which sets the minimum reach.
        /// </summary>
        public static int GetSpellMaxDist(BattleHero hero, BattleSpell spell)
        {
            return GetSpellMaxDist(spell.maxDist, spell.RangeType, hero.ModelRadius, hero.spellExt.addRemoteSpellMaxDistRate, hero.spellExt.addRemoteSpellMaxDist);
        }

        public static int GetSpellMaxDist(int spellMaxDist, ProtoCSClass.SpellRangeType spellRangeType, int modelRadius, int addRemoteSpellMaxDistRate, int addRemoteSpellMaxDist ) {

            // Only remote spells get the bonus. The rate is in thousandths, and the flat bonus is
            // added after scaling, with integer division truncating. Example: maxDist 3000, rate
            // 200 and flat 500 give 500 + 3000 * 1200 / 1000 = 4100.
            int addDist = (spellRangeType == ProtoCSClass.SpellRangeType.Remote)
                ? addRemoteSpellMaxDist + spellMaxDist * (1000 + addRemoteSpellMaxDistRate) / 1000
                : spellMaxDist;
            // Reach never drops below 1000 plus the caster's model radius. Example: a non-remote
            // spell with maxDist 800 and radius 300 gets reach 1300.
            int minDist = 1000 + modelRadius;
            if( addDist <= minDist ) {
                addDist = minDist;
            }

            return addDist;
        }
        /// <summary>
        /// Damage should not trigger effects when the target is on the caster's side or is a system
        /// NPC.
        /// </summary>
        public static bool WhetherDamageTriggerEffect(BattleHero caster, BattleHero target)
        {
            if (BattleHeroSvc.CheckIsFriend(caster, target) 
                || BattleHeroSvc.IsSystemNpc(target) 
                )
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Looks the spell up by its desc id in allSpellMap and returns null when the hero does not
        /// own it.
        /// </summary>
        public static BattleSpell GetHeroSpell(BattleHero hero, int descId )
        {
            if( hero.allSpellMap.TryGetValue(descId, out BattleSpell spell ) ) {
                return spell;
            }
            return null;
        }
        /// <summary>
        /// Returns the hero's existing spell if it has one. Otherwise it steps spellLevel down
        /// until SpellDescMgr has a config for it, logging each missing level, and adds the spell
        /// at the first level found. Example: asked for level 5 with only level 4 configured, it
        /// adds level 4. A level of 0 or less skips the loop and returns null.
        /// </summary>
        public static BattleSpell GetOrCreateValidHeroSpell( BattleObj battle, BattleHero hero, int spellId, int spellLevel )
        {
            BattleSpell spell = GetHeroSpell(hero, spellId);
            if( spell != null ) {
                return spell;
            }

            SpellDesc spellDesc = null;
            for( ;spellLevel > 0; spellLevel--) {
                spellDesc = SpellDescMgr.Instance.GetConfig(spellId, spellLevel);
                if( spellDesc != null ) {
                    break;
                }
                BattleLogExtension.Error( battle, "BattleSpellSvc.GetOrCreateValidHeroSpell hero {0} invalid spell {1} level {2} sublevel to {3}", hero.DescId, spellId, spellLevel, spellLevel-1);
                // Stops at level 1 before the decrement, so the error below reports level 1 as the
                // last level tried, not 0.
                if( spellLevel <= 1 ) {
                    break;
                }
            }

            if( spellDesc == null ) {
                BattleLogExtension.Error(battle, "BattleSpellSvc.GetOrCreateValidHeroSpell hero {0} invalid spell {1} level {2}", hero.DescId, spellId, spellLevel );
                return null;
            }
            spell = BattleSpellInitSvc.AddSpell( hero, spellId, spellLevel );

            return spell;
        }

        /// <summary>
        /// Returns 0 when the caster does not own the spell, so callers can tell a missing spell
        /// apart from a real level.
        /// </summary>
        public static int GetSpellLevel( BattleHero caster, int spellId ) {
            if( caster.allSpellMap.TryGetValue( spellId, out BattleSpell spell ) ) {
                return spell.Level;
            }

            return 0;
        }

        /// <summary>
        /// Returns the first EffectArgs whose index matches, creating and appending one when there
        /// is none. If the entry found has a different effectType, it logs an error and appends a
        /// new entry with the same index; that new entry is returned and the older one stays in the
        /// list.
        /// </summary>
        public static EffectArgs CreateEffectArgsIfNull( BattleObj battle, ISpellObj spellObj, int effectIdx, int effectType ) {
            EffectArgs args = spellObj.EffectArgs.FirstOrDefault( e=> { return e.index == effectIdx;} );
            if( args == null ) {
                args = new EffectArgs { index = effectIdx, effectType = effectType };
                spellObj.EffectArgs.Add( args );
                return args;
            }

            if( args.effectType != effectType ) {
                BattleLogExtension.Error( battle, "BattleSpellSvc.CreateEffectArgsIfNull spell {0} idx {1} old {2} new {3} not match", spellObj.DescId, effectIdx, args.effectType, effectType );
                args = new EffectArgs { index = effectIdx, effectType = effectType };
                spellObj.EffectArgs.Add( args );
            }

            return args;
        } 

        /// <summary>
        /// Starts one cast. It fires pre-cast buff events, sets the cooldown, pays the cost,
        /// applies one-shot bonuses and extra buffs, then either runs the instant cast or hands the
        /// spell to the caster's casting state to be advanced later. castParam.spellObj must be a
        /// BattleSpell; anything else is logged and dropped.
        /// </summary>
        public static void CastSpell(BattleObj battle, SpellCastParam castParam)
        {
            BattleHero casterHero = castParam.caster;
            BattleSpell spell = castParam.spellObj as BattleSpell;
            if( spell == null ) {
                BattleLogExtension.Error( battle, "BattleSpellSvc.CastSpell {0} not BattleSpell", castParam.spellObj.DescId );
                return;
            }

            // Sets the script battle's _stackOverFlowCallCounter back to zero at the start of each
            // cast.
            battle._scriptBattle._stackOverFlowCallCounter = 0;

            // Runs before any buff event, cooldown or cost step below.
            spell.CastInit();

            ulong targetHeroId = 0;
            int targetHeroDescId = 0;
            BattleHero targetHero = null;
            if( castParam.selectTarget != null ) {
                targetHero = castParam.selectTarget;
                targetHeroId = targetHero.objId;
                targetHeroDescId = targetHero.DescId;
            }
            Vector3IntFloat targetPos = null;
            if( castParam.selectPosition != null ) {
                targetPos = castParam.selectPosition;
            }

            // For manual spells the last aimed point is recorded. A selected position wins over a
            // selected hero, which wins over the caster's own position. Example: a hero target at
            // (10, 20) plus a selected position (30, 40) stores (30, 40).
            if( IsManualSpell( spell ) ) {
                int lastPosX = casterHero.posX;
                int lastPosZ = casterHero.posZ;
                if( targetHero != null ) {
                    lastPosX = targetHero.posX;
                    lastPosZ = targetHero.posZ;
                }

                if( targetPos != null ) {
                    lastPosX = targetPos.x;
                    lastPosZ = targetPos.z;
                }

                casterHero.lastManualPos = new Vector3IntFloat { x = lastPosX, z = lastPosZ };
            }

            // The trigger passed to BeforeCastSpell buffs carries the caster, the selected target
            // and this cast's sequence number.
            EffectTrigger trigger = new EffectTrigger {
                triggerCaster = casterHero,
                triggerTarget = castParam.selectTarget,
                triggerHitIdx = 0,
                triggerSpellCastParam = castParam,
                triggerSpellCastSeq = castParam.CastSeq,
            };
            trigger.SetTriggerSpellObj( castParam.spellObj );

            // Only damage spells aimed at a hero reach this point. The event parameter is 1 when
            // the target is the same as the caster's previous damage target and 2 when it differs.
            // It must be computed before lastDmgSpellTarget is overwritten below.
            if(IsDamageSpell(spell) 
                && (int)spell.castPosType == (int)SpellCastPosType.Target
                && castParam.selectTarget != null
                )
            {
                int otherEventId = (casterHero.lastDmgSpellTarget == castParam.selectTarget.objId) ? 1 : 2;
                SpellBuffEvent.ActiveBuffOnEvent(battle, casterHero, BuffEffectEvent.CastDmgSpellToTarget, otherEventId);
                casterHero.lastDmgSpellTarget = castParam.selectTarget.objId;
            }

            SpellBuffEvent.ActiveBuffOnEvent(battle, casterHero, BuffEffectEvent.BeforeCastSpell, spell.DescId, trigger );

            // The cooldown starts before the cost is paid and before any effect runs.
            BattleSpellCDSvc.SetSpellCD(casterHero, spell);
            ScriptMainlandBase scriptMainland = battle.mainlandScript;
            // The mainland script callback is optional; both the script and its delegate may be
            // null.
            if( scriptMainland != null && scriptMainland._OnCastSpell != null ) {
                scriptMainland._OnCastSpell(casterHero, spell);
            }

            // 先扣除施法消耗
            SpellConsumeSvc.DoConsume( battle, casterHero, spell, spell );

            // Bonuses from nextSpellAddProp, nextNorAtkAddProp and dmgSpellCastDealInfos are
            // applied only when the cast has no transParam yet. A cast param that already carries
            // one does not spend those charges again.
            if( castParam.transParam == null ) {
                castParam.transParam = new SpellTransParam() { srcSpell = spell };
                OnAddPropBeforeCast(casterHero, spell, castParam.transParam);
                if (IsDamageSpell(spell))
                {
                    DoDmgSpellBeforeCast(casterHero, spell, castParam.transParam);
                }
            }

            // Energy is handled after the cost has been paid.
            BattleEnergySvc.OnCastSpell( casterHero, spell );

            if ( AIScriptBattle._logLevel <= BattleConst.LLTrace ) {
                BattleLogExtension.Trace( battle, "BattleSpellSvc.CastSpell caster {0}-{1} spell {2} select target {3}-{4} seq {5}", casterHero.objId, casterHero.DescId, spell.DescId, targetHeroId, targetHeroDescId, castParam.CastSeq);
            }

            // Extra buffs on the target apply only when a hero was selected; position-only casts
            // skip them.
            if( castParam.selectTarget != null ) {
                DoExtraBuffToSelect( casterHero, castParam.selectTarget, castParam, spell );
            }

            // castAddBuff goes on the caster itself. Its level defaults to 1 when castAddBuffLv is
            // not positive.
            if( spell.castAddBuff > 0 ) {
                int spellLevel = spell.castAddBuffLv > 0 ? spell.castAddBuffLv : 1;
                SpellEffectAddBuff.AddBuff(battle, casterHero, casterHero, spell.castAddBuff, spellLevel, 1, spell.castAddBuffTime, castParam, 1);
            }

            // 瞬间施法
            if (spell.isInstant == 1)
            {
                BattleSpellControl.CastInstantSpell(casterHero, spell, castParam);
            }
            else
            {
                // 放到Cast中处理
                casterHero.spellCastingInst._castingSpell = spell;
                casterHero.spellCastingInst._needHitCount = spell.hitCount;
                casterHero.spellCastingInst._castParam = castParam;
                casterHero.spellCastingInst._castStage = SpellCastStage.Prepare;
                casterHero.spellCastingInst._nextStageLeftTime = -1;
            }

        }

        /// <summary>
        /// Decides whether an effect runs on this hit. Type 0 with hitIdx 0 runs on every hit, and
        /// type 0 with another hitIdx runs only on that hit. Type 1 runs below hitIdx and type 2
        /// above it. Any other type never runs. Example: with hitIdx 3, type 1 runs on hits 1 and
        /// 2, type 2 on hits 4 and up, and hit 3 itself only under type 0.
        /// </summary>
        private static bool CheckNeedDoEffectByIndex(EffectDesc effectDesc, int hitIndex) {

            if( effectDesc.hitIdxType == 0 ) {
                return effectDesc.hitIdx == 0 || effectDesc.hitIdx == hitIndex;
            } else if( effectDesc.hitIdxType == 1 ) {
                return hitIndex < effectDesc.hitIdx;
            } else if( effectDesc.hitIdxType == 2 ) {
                return hitIndex > effectDesc.hitIdx;
            }
            return false;
        }
        /// <summary>
        /// Applies a spell's effects for one hit. An activeFlag of 0 runs every effect that passes
        /// the hit-index check; a nonzero flag runs only the flagged ones. After choosing targets
        /// for each effect it records statistics, removes dodgers, applies the effect, and finally
        /// may destroy the bullet that delivered the hit.
        /// </summary>
        public static void DoSpellEffect(BattleObj battle, BattleSpell spell, SpellCastParam castParam, int hitIndex, uint activeFlag = 0 )
        {
            if( castParam.spellObj == null ) {
                BattleLogExtension.Error( battle, "BattleSpellSvc.DoSpellEffect caster {0}-{1} no SpellObj", castParam.caster.objId, castParam.caster.DescId );
                return;
            }

            bool selectTargetSeparately = spell.selectTargetSeparately == 1;

            bool spellHit = false;
            bool spellHitWithEffect = false;
            EffectDesc lastEffectDesc = null;
            List<EffectTarget> lastEffectTargets = null;
            SpellEffectDesc spellEffectDesc = null;

            spellEffectDesc = spell.spellEffectDesc;

            bool dieTrigger = castParam.effectTrigger != null && castParam.effectTrigger.isDeathTrigger;
            // A spell whose caster has died does nothing, unless the spell is marked deadEffect or
            // this cast comes from a death trigger. Buffs are not stopped this way. Since nothing
            // lands in this case, the bullet is not destroyed either.
            if (!spell.deadEffect && castParam.spellObj.Type == SpellObjType.Spell && BattleHeroExt.IsDead(castParam.caster) && !dieTrigger )
            {
                if ( AIScriptBattle._logLevel <= BattleConst.LLTrace ) {
                    BattleLogExtension.Trace( battle, "BattleSpellSvc.DoSpellEffect caster {0}-{1} hitIndex {2} break spell on die", castParam.caster.objId, castParam.caster.DescId, hitIndex );
                }
            }
            else
            {
                for( int i = 0; i < spellEffectDesc.effectNum; i++ )
                {
                    EffectDesc effectDesc = spellEffectDesc.effectDesc[i];

                    if( effectDesc.effectType == ( int)ProtoCSClass.EffectType.None ) {
                        continue;
                    }

                    if( !CheckNeedDoEffectByIndex( effectDesc, hitIndex) ) {
                        continue;
                    }

                    if ( activeFlag > 0 && !Sog.BitUtils.IsBitSet(activeFlag, i + 1) ) { // 每个effect_x有自己独立的标志位，用来判定该effect是否应该处理
                        continue;
                    }

                    List<EffectTarget> effectTargets = null;
                    // HeroArray effects start from the cast's attack targets, filtered by
                    // SelectEffectTargetByAttackTarget. The result becomes the list that later
                    // Share effects reuse.
                    if (effectDesc.targetType == (int)ProtoCSClass.EffectTargetType.HeroArray )
                    {
                        effectTargets = SelectEffectTargetByAttackTarget(battle, castParam.caster, effectDesc, castParam.attackTargetList, castParam, spell);
                        lastEffectDesc = effectDesc;
                        lastEffectTargets = effectTargets;
                    }
                    else if ( lastEffectDesc != null && effectDesc.targetType == (int)ProtoCSClass.EffectTargetType.Share )
                    {
                        effectTargets = new List<EffectTarget>();
                        foreach( var hit in lastEffectTargets )
                        {
                            if (hit.hero != null && hit.hero.isDead)    // 伤害目标死亡了就不产生后续效果了
                                continue;
                            effectTargets.Add( hit );
                        }
                    }
                    else
                    {
                        // Any other target type selects afresh, and its list also becomes the one
                        // that later Share effects reuse.
                        effectTargets = TargetSelectSvc.SelectEffectTarget(battle, castParam, effectDesc);
                        lastEffectDesc = effectDesc;
                        lastEffectTargets = effectTargets;
                    }

                    // Statistics receive the list before the dodge filter, so they include targets
                    // that dodge below.
                    BattleStatisticSvr.OnSpellEffect(battle, castParam, spell, effectTargets);

                    // 闪避判定
                    FlitSpellTargetDodge(battle, castParam, hitIndex, effectTargets, effectDesc);

                    // spellHitWithEffect needs at least one target to remain, while spellHit is
                    // set for any effect that passed the filters, even with an empty list.
                    if( effectTargets.Count > 0 ) {
                        DoSpellEffect(battle, castParam, effectTargets, hitIndex, effectDesc );
                        spellHitWithEffect = true;
                    }

                    spellHit = true;
                }

                // Runs once after all effects. It forgets the shared selection and empties that
                // list object.
                if( selectTargetSeparately ) {
                    lastEffectDesc = null;
                    lastEffectTargets?.Clear();
                }
            }

            // Only a bullet whose hit landed on at least one target may be destroyed here.
            if(castParam.bullet != null && spellHitWithEffect ) {
                DestroyBulletAfterHit( battle, castParam );
            }

            if ( !spellHit && AIScriptBattle._logLevel <= BattleConst.LLTrace ) {
                BattleLogExtension.Trace( battle, "BattleSpellSvc.DoSpellEffect caster {0}-{1} spell {2} lv {3} no Effect", castParam.caster.objId, castParam.caster.DescId, castParam.SpellId, castParam.SpellLevel );
            }
        }

        /// <summary>
        /// Destroys a bullet only if it is flagged _isDestroyAfterHit. It takes the bullet out of
        /// the caster's _bulletList, logging when the bullet is missing there, and still sends the
        /// destroy notice either way.
        /// </summary>
        private static void DestroyBulletAfterHit( BattleObj battle, SpellCastParam castParam ) {
            if( castParam.bullet == null ) {
                BattleLogExtension.Error(battle, "BattleSpellSvc.DestroyBulletAfterHit caster {0}-{1} spell {2} no bullet", castParam.caster.objId, castParam.caster.DescId, castParam.spellObj.DescId);
                return;
            }
            BattleBulletObj bullet = castParam.bullet;
            if( !bullet._isDestroyAfterHit ) {
                return;
            }
            if(  AIScriptBattle._logLevel <= BattleConst.LLTrace ) {
                BattleLogExtension.Trace(battle, "BattleSpellSvc.DestroyBulletAfterHit spell {0} bullet {1}", castParam.SpellId, bullet._objId);
            }
            var spellCastingInst = castParam.caster.spellCastingInst;
            if( spellCastingInst== null || !spellCastingInst._bulletList.Remove(bullet) ) {
                BattleLogExtension.Error(battle, "BattleSpellSvc.DestroyBulletAfterHit caster {0}-{1} has no bullet {2}", castParam.caster.objId, castParam.caster.DescId, bullet._objId);
            }
            BattleSpellBulletControl.NotifyDestroyBullet(battle, castParam.caster, bullet);
        }

        /// <summary>
        /// 越小越在前
        /// </summary>
        private static int SortHpRate(EffectTarget a, EffectTarget b)
        {
            long ah = 0, bh = 0;
            if (a.hero != null) ah = BattleHeroExt.GetHp(a.hero);
            if (b.hero != null) bh = BattleHeroExt.GetHp(b.hero);

            return ah.CompareTo(bh);
        }

        /// <summary>
        /// Dead targets stay eligible only for spells with hitDeadCanCreateBullet. Even then this
        /// holds only for a null descriptor or for effect type values 23 and 123.
        /// </summary>
        public static bool SpellNeedAttackDeadTarget( BattleSpell spell, EffectDesc desc ) {
            if( !spell.hitDeadCanCreateBullet ) {
                return false;
            }
            if( desc == null || desc.effectType == 23 || desc.effectType == 123 ) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Copies the attack targets, dropping dead heroes unless SpellNeedAttackDeadTarget allows
        /// them, then narrows the copy by the descriptor's targetCond. A null input list gives an
        /// empty list. The input list itself is never changed.
        /// </summary>
        public static List<EffectTarget> SelectEffectTargetByAttackTarget( BattleObj battle, BattleHero caster, EffectDesc desc, List<EffectTarget> spellAttackTarget, SpellCastParam castParam, BattleSpell spell )
        {
            List<EffectTarget> effectTarget = new List<EffectTarget>();
            if( spellAttackTarget == null ) {
                return effectTarget;
            }

            bool checkDie = !SpellNeedAttackDeadTarget(spell, desc);

            for (int i = 0; i < spellAttackTarget.Count; i++)
            {
                EffectTarget msg = spellAttackTarget[i];
                if( msg.hero != null && checkDie && msg.hero.isDead ) {
                    continue;
                }
                effectTarget.Add( msg );
            }

            // Counts the list before the dead filter, so the trace shows the full change.
            int oldNum = spellAttackTarget.Count;
            switch( (SpellConditionType)desc.targetCond )
            {
                // Removes only the first entry that is the caster, then stops.
                case SpellConditionType.TargetNotCaster:
                    for( int i = 0; i < effectTarget.Count; i++ )
                    {
                        EffectTarget hit = effectTarget[i];
                        if( hit.hero != null && hit.hero.objId == caster.objId ) {
                            effectTarget.RemoveAt( i );
                            break;
                        }
                    }
                    break;
                // Keeps the targetCondParam1 lowest-HP targets. Example: 5 targets with param 2
                // give cutNum 3, so the 3 highest are dropped from the end. A param at or above
                // the count makes cutNum zero or negative and keeps everyone.
                case SpellConditionType.LeastHp:
                    effectTarget.Sort(delegate (EffectTarget h1, EffectTarget h2) { return SortHpRate(h1, h2); });
                    int cutNum = effectTarget.Count - desc.targetCondParam1;
                    for( int i = 0; i < cutNum; i++ )
                    {
                        effectTarget.RemoveAt( effectTarget.Count-1 );
                    }
                    break;
                case SpellConditionType.None:
                    break;

                // Walks backward so that RemoveAt does not shift entries that are still to be
                // checked. Position entries without a hero are never removed.
                default:
                    for( int i = effectTarget.Count-1; i >= 0; i-- )
                    {
                        EffectTarget msg = effectTarget[i];
                        if( msg.hero == null ) {
                            continue;
                        }
                        bool res = SpellConditionSvc.CheckCasterTargetCondition( battle, caster, msg.hero, desc.targetCond, desc.targetCondParam1, desc.targetCondParam2, castParam );
                        if( !res ) {
                            effectTarget.RemoveAt( i );
                            continue;
                        }
                    }
                    break;
            }


            if ( AIScriptBattle._logLevel <= BattleConst.LLTrace ) {
                BattleLogExtension.Trace( battle, "TargetSelectSvc.SelectEffectTargetByAttackTarget caster {0} cond {1} targetNum old {2} new {3}", caster.objId, (SpellConditionType)desc.targetCond, oldNum, effectTarget.Count );
            }

            return effectTarget;
        }

        /// <summary>
        /// Predicts the targets a cast would hit, for display. It fills the cast param's attack
        /// targets, then selects with the spell's testEffectTargetDesc and returns a list without
        /// duplicates. It is empty when the caster is dead or cannot act, or when there is no test
        /// descriptor.
        /// </summary>
        public static List<EffectTarget> SelectEffectTargetForView(BattleObj battle, BattleHero caster, SpellCastParam castParam)
        {
            var oldLogLevel = AIScriptBattle._logLevel;
            // Selection logging is silenced unless printSelectTestLog is set. The old level is
            // restored under the same condition at the end.
            if (!AIScriptBattle.printSelectTestLog)
            {
                AIScriptBattle._logLevel = BattleConst.LLNoLog;
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                BattleLogExtension.Trace(battle, "BattleSpellSvc.SelectEffectTargetForView caster {0}-{1} spell {2}", caster.objId, caster.DescId, castParam.SpellId);

            // castParam.spellObj must be a BattleSpell here; the direct cast throws otherwise.
            BattleSpell spell = (BattleSpell)castParam.spellObj;

            // Fills castParam.attackTargetList, which the HeroArray branch below reads.
            BattleSpellControl.CalcSpellAttackTarget(caster, spell, castParam);

            List<EffectTarget> ret = new List<EffectTarget>();
            bool dieTrigger = castParam.effectTrigger != null && castParam.effectTrigger.isDeathTrigger;
            if (castParam.spellObj.Type == SpellObjType.Spell && BattleHeroExt.IsDead(castParam.caster) && !dieTrigger)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    BattleLogExtension.Trace(battle, "BattleSpellSvc.SelectEffectTargetForView caster {0}-{1} break spell on die", castParam.caster.objId, castParam.caster.DescId);
                }
            }
            else if( HeroStateSvc.CanCastSpellAction(castParam.caster, spell) && spell.testEffectTargetDesc != null )
            {
                List<EffectTarget> selectTarget = null;
                if( spell.testEffectTargetDesc.targetType == (int)EffectTargetType.HeroArray ) {
                    selectTarget = SelectEffectTargetByAttackTarget(battle, castParam.caster, spell.testEffectTargetDesc, castParam.attackTargetList, castParam, spell);
                } else {
                    selectTarget = TargetSelectSvc.SelectEffectTarget(battle, castParam, spell.testEffectTargetDesc);
                }

                if (selectTarget != null && selectTarget.Count > 0)
                {
                    // Contains compares EffectTarget entries by equality, so only entries that are
                    // equal to one already added are dropped.
                    foreach (var hit in selectTarget)
                    {
                        if (!ret.Contains(hit))
                        {
                            ret.Add(hit);
                        }
                    }
                } 
            }
            if (!AIScriptBattle.printSelectTestLog)
                AIScriptBattle._logLevel = oldLogLevel;
            return ret;
        }

        /// <summary>
        /// The buff counterpart of DoSpellEffect. It has no dodge filter and no dead-caster stop,
        /// and it counts executions. Here activeFlag is always applied, so a flag of 0 runs no
        /// effect at all. Effects are applied through the private DoSpellEffect with
        /// castParam.spellObj's own effect list.
        /// </summary>
        public static void DoSpellBuffEffect(BattleObj battle, SpellCastParam castParam, int hitIndex, uint activeFlag )
        {
            if (castParam.spellObj == null)
            {
                BattleLogExtension.Error( battle, "BattleSpellSvc.DoSpellBuffEffect caster {0}-{1} no SpellObj", castParam.caster.objId, castParam.caster.DescId);
                return;
            }

            bool spellHit = false;
            EffectDesc lastMatchEffectDesc = null;
            List<EffectTarget> lastMatchEffectTargets = null;
            SpellEffectDesc spellEffectDesc = null;

            spellEffectDesc = castParam.spellObj.spellEffectDesc;


            for (int i = 0; i < spellEffectDesc.effectNum; i++)
            {
                EffectDesc effectDesc = spellEffectDesc.effectDesc[i];

                if (effectDesc.effectType == (int)EffectType.None)
                {
                    continue;
                }

                if ( !CheckNeedDoEffectByIndex(effectDesc, hitIndex) ) {
                    continue;
                }

                if (!Sog.BitUtils.IsBitSet(activeFlag, i + 1))
                {
                    continue;
                }

                List<EffectTarget> effectTargets = null;
                if ( effectDesc.targetType == (int)EffectTargetType.HeroArray ) {
                    effectTargets = new List<EffectTarget>();
                    // With no condition, every attack target is used, dead heroes included.
                    if( effectDesc.targetCond == 0 ) {
                        effectTargets.AddRange( castParam.attackTargetList );
                    } else {
                        List<BattleHero> temp = new List<BattleHero>();
                        // Only the first attack target's hero is checked against the condition;
                        // the list must hold at least one entry here.
                        temp.Add( castParam.attackTargetList[0].hero );
                        // Whatever temp holds after the call is turned into effect targets with
                        // the None target type.
                        TargetSelectSvc.SelectByTargetCond( battle, castParam.caster, effectDesc, temp, castParam );
                        foreach( var hit in temp ) {
                            effectTargets.Add( TargetSelectSvc.BattleHeroToEffectTarget( hit, EffectTargetType.None ) );
                        }
                    }
                    
                    lastMatchEffectDesc = effectDesc;
                    lastMatchEffectTargets = effectTargets;
                } 
                else if (lastMatchEffectDesc != null && effectDesc.targetType == (int)EffectTargetType.Share )
                {
                    // Share copies the last list as is, without the dead-hero filter that spells
                    // use.
                    effectTargets = new List<EffectTarget>();
                    effectTargets.AddRange( lastMatchEffectTargets );
                }
                else
                {
                    effectTargets = TargetSelectSvc.SelectEffectTarget(battle, castParam, effectDesc);
                    lastMatchEffectDesc = effectDesc;
                    lastMatchEffectTargets = effectTargets;
                }
                
                if (effectTargets.Count > 0)
                {
                    DoSpellEffect(battle, castParam, effectTargets, hitIndex, effectDesc );
                }
                // Counts an execution for every effect that passed the filters, even one that
                // found no targets.
                IncBuffExecCount( battle, castParam.spellObj, effectDesc );


                spellHit = true;
            }

            if (!spellHit && AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace( battle, "BattleSpellSvc.DoSpellBuffEffect caster {0}-{1} spell {2} lv {3} no Effect", castParam.caster.objId, castParam.caster.DescId, castParam.SpellId, castParam.SpellLevel );
            }
        }

        /// <summary>
        /// Adds one to this effect's execCount in its EffectArgs. For buffs it raises
        /// buff.execCount to the highest count of any effect. Example: effect 0 at 3 and effect 1
        /// at 2 leave buff.execCount at 3. A spellObj whose Type is Buff is expected to be a
        /// BattleBuff.
        /// </summary>
        private static void IncBuffExecCount( BattleObj battle, ISpellObj spellObj, EffectDesc effectDesc )
        {
            int effectIdx = effectDesc.GetEffectIdx( spellObj.spellEffectDesc );
            EffectArgs args = CreateEffectArgsIfNull( battle, spellObj, effectIdx, effectDesc.effectType );
            if( args != null ) {
                args.execCount ++;
                if( spellObj.Type == SpellObjType.Buff ) {
                    BattleBuff buff = spellObj as BattleBuff;
                    if( args.execCount > buff.execCount ) {
                        buff.execCount = args.execCount;
                        if( AIScriptBattle._logLevel <= BattleConst.LLTrace ) {
                            BattleLogExtension.Trace(  battle, "BattleSpellSvc.IncBuffExecCount buff {0} effect {1}-{2} exeCount {3}", buff.DescId, effectIdx, effectDesc.effectType, buff.execCount );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the effect implementation from EffectMgr by type and logs an unknown type. For
        /// each target it rolls the effect rate, runs the effect on a point or a hero, and adds the
        /// descriptor's addBuff when one is configured.
        /// </summary>
        private static void DoSpellEffect(BattleObj battle, SpellCastParam castParam, List<EffectTarget> effectTarget, int hitIdx, EffectDesc effectDesc )
        {
            if (effectDesc.effectType == (int)ProtoCSClass.EffectType.None) {
                return;
            }

            int effectIdx = effectDesc.GetEffectIdx( castParam.spellObj.spellEffectDesc );
            IEffect effect = EffectMgr.Instance.GetEffect(effectDesc.effectType);
            if (effect == null)
            {
                BattleLogExtension.Error(battle, "BattleSpellSvc.DoSpellEffect castSeq {0} spell {1} index {2} invalid effect type {3}", castParam.CastSeq, castParam.SpellId, effectIdx, effectDesc.effectType);
                return;
            }

            BattleHero casterHero = castParam.caster;

            EffectTrigger effectParam = castParam.effectTrigger;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace( battle, "BattleSpellSvc.DoSpellEffect castSeq {0} spell {1} hitIdx {2} {3}", castParam.CastSeq, castParam.SpellId, hitIdx, ((ProtoCSClass.EffectType)effectDesc.effectType) );
            }

            // Set to the full list length before any rate roll, so it includes targets that fail
            // the roll.
            castParam.effectTargetCount = effectTarget.Count;

            foreach (EffectTarget msg in effectTarget)
            {
                // 概率判定
                if (effectDesc.effectRate <= 0 || battle.Random.Next(1000) < effectDesc.effectRate)
                {
                    if (msg.targetType == ProtoCSClass.EffectTargetType.Position)
                    {
                        effect.DoEffect( battle, casterHero, msg.posX, msg.posZ, castParam, hitIdx, effectDesc );

                        // On a point target the extra buff goes on the caster. Its level defaults
                        // to 1 when addBuffLv is not positive.
                        if (effectDesc.addBuff > 0)
                        {
                            int buffLevel = effectDesc.addBuffLv > 0 ? effectDesc.addBuffLv : 1;
                            SpellEffectAddBuff.AddBuff(battle, casterHero, casterHero, effectDesc.addBuff, buffLevel, 1, effectDesc.addBuffTime, castParam, hitIdx);
                        }
                    }
                    else if (msg.hero != null)
                    {
                        if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                        {
                            BattleLogExtension.Trace( battle, "BattleSpellSvc.DoSpellEffect caster {0}-{1} castSeq {2} spell {3} hitIdx {4} target {5}-{6}", casterHero.objId, casterHero.DescId, castParam.CastSeq, castParam.SpellId, hitIdx, msg.hero.objId, msg.hero.DescId );
                        }

                        effect.DoEffect(battle, casterHero, msg.hero, castParam, hitIdx, effectDesc );

                        // On a hero target the extra buff goes on that hero, with the same level
                        // default.
                        if (effectDesc.addBuff > 0)
                        {
                            int buffLevel = effectDesc.addBuffLv > 0 ? effectDesc.addBuffLv : 1;
                            SpellEffectAddBuff.AddBuff(battle, casterHero, msg.hero, effectDesc.addBuff, buffLevel, 1, effectDesc.addBuffTime, castParam, hitIdx);
                        }

                        // Only hero targets are recorded on the spell object; position targets are
                        // not.
                        castParam.spellObj.AddEffectTarget( msg.hero );

                    }
                    else
                    {
                        BattleLogExtension.Error( battle, "BattleSpellSvc.DoSpellEffect castSeq {0} spell {1} hitIdx {2} invalid target type {3}", castParam.CastSeq, castParam.SpellId, hitIdx, msg.targetType );
                    }
                }
            }
        }

        /// <summary>
        /// Removes targets that dodge. It runs only when the spell's canDodge is 1 and CanDodge
        /// allows the effect type. Friendly heroes and position entries never dodge. It walks
        /// backward so RemoveAt is safe during the loop.
        /// </summary>
        private static void FlitSpellTargetDodge(BattleObj battle, SpellCastParam castParam, int hitIndex, List<EffectTarget> effectTarget, EffectDesc desc)
        {
            BattleSpell spell = (BattleSpell)castParam.spellObj;
            if (spell.canDodge != 1 || !CanDodge((ProtoCSClass.EffectType)desc.effectType))
            {
                return;
            }

            if (effectTarget == null || effectTarget.Count == 0)
            {
                return;
            }

            for ( int i = effectTarget.Count - 1; i >= 0; i-- )
            {
                EffectTarget target = effectTarget[i];
                long dodge;
                if (target.hero != null && !BattleHeroSvc.CheckIsFriend(target.hero, castParam.caster) )
                {
                    // 20181024 修复闪避没有概率的问题
                    dodge = BattleHeroExt.GetPropNoCheck(target.hero, CSPropIDType.Dodge);
                    // Dodge is a chance in thousandths. Example: a dodge value of 150 passes when
                    // Next(1000) is below 150, which is 15%. A value of 0 or less never dodges and
                    // uses no random number.
                    if (dodge > 0 && battle.Random.Next(1000) < dodge)
                    {
                        effectTarget.RemoveAt(i);
                        if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                            Sog.TraceLog.Trace("FlitSpellTargetDodge spell {0} caster {1} target {2} dodge", spell.DescId, castParam.caster.objId, target.hero.objId);
                        
                        // The dodged hero gets a zero-damage hurt record that reports its current
                        // HP, max HP, shield and GrepHp values, flagged with specialState 1.
                        ProtoCSClass.HurtDataOne _dodgeHurtMessage = new ProtoCSClass.HurtDataOne
                        {
                            attackId = castParam.caster.objId,
                            targetId = target.hero.objId,

                            damage = 0,
                            damageType = 0,
                            initMaxhp = BattleHeroExt.GetInitHpMax(target.hero),
                            maxHp = BattleHeroExt.GetPropNoCheck(target.hero, CSPropIDType.HpMax),
                            newHp = BattleHeroExt.GetPropNoCheck(target.hero, CSPropIDType.Hp),
                            grepHp = BattleHeroExt.GetPropNoCheck(target.hero, CSPropIDType.GrepHp),
                            newShield = BattleHeroExt.GetPropNoCheck(target.hero, CSPropIDType.Shield),

                            spellId = spell.SpellId,
                            spellLv = spell.Level,
                            hurtType = 0,
                            specialState = 1,
                            type = 1001,

                            hitIdx = 1,

                        };
                        BattleObjExt.NotifyHurtOutput( battle, _dodgeHurtMessage );

                        // Dodge buff events fire on the hero that dodged, after its hurt record
                        // has been sent.
                        SpellBuffEvent.ActiveBuffOnEvent(battle, target.hero, BuffEffectEvent.Dodge );
                    }
                }
            }
        }

        /// <summary>
        /// Builds a cast of the first spell listed in the hero's MonsterBaseDesc config, aimed at
        /// the hero itself and its current position. It takes a new cast sequence number and
        /// returns null when the hero does not own that spell.
        /// </summary>
        public static SpellCastParam MakeGoodsSpellCastParam( BattleObj battle, BattleHero hero, EffectTrigger trigger = null ) {
            BattleHero caster = hero;

            int goodsSpellId = MonsterBaseDescMgr.Instance.GetConfig(hero.DescId).spellId[0];
            BattleSpell spell = GetHeroSpell( caster, goodsSpellId );
            if( spell == null ) {
                BattleLogExtension.Error( battle, "BattleSpellSvc.MakeGoodsSpellCastParam hero {0}-{1} no spell {2}", caster.objId, caster.DescId, goodsSpellId );
                return null;
            }

            return new SpellCastParam( battle.GenCastSpellSeq() ) { caster = caster, spellObj = spell, effectTrigger = trigger, selectTarget = hero, selectPosition = new Vector3IntFloat{ x = hero.posX, z = hero.posZ } };
        }

        /// <returns>0 可选， -1 不可选</returns>
        public static int CheckCastTargetType(BattleObj battle, BattleHero caster, BattleHero target, SpellCastTargetType targetType)
        {
            int ret = -1;
            switch (targetType)
            {
                case SpellCastTargetType.Enemy:
                    if (!BattleHeroSvc.CheckIsFriend(caster, target))
                    {
                        ret = 0;
                    }
                    break;
                case SpellCastTargetType.Friend:
                    if (BattleHeroSvc.CheckIsFriend(caster, target))
                    {
                        ret = 0;
                    }
                    break;
                case SpellCastTargetType.All:
                    ret = 0;
                    break;
                case SpellCastTargetType.Self:
                    if (caster.objId == target.objId)
                    {
                        ret = 0;
                    }
                    break;
                case SpellCastTargetType.AllExcludeSelf:
                    if (caster.objId != target.objId)
                    {
                        ret = 0;
                    }
                    break;
                case SpellCastTargetType.FriendExcludeSelf:
                    if (BattleHeroSvc.CheckIsFriend(caster, target) && caster.objId != target.objId)
                    {
                        ret = 0;
                    }
                    break;
                case SpellCastTargetType.SpecialSummon:
                    ret = 0;
                    break;
            }

            if ( AIScriptBattle._logLevel <= BattleConst.LLTrace ) {
                BattleLogExtension.Trace( battle, "BattleSpellSvc.CheckCastTargetType caster {0} target {1} target type {2} ret {3}", caster.objId, target.objId, targetType, ret );
            }

            return ret;
        }

        /// <summary>
        /// Validates the target and then fills castParam with the caster's start position and the
        /// chosen hero or point. For TargetPosition the point is the chosen hero's position.
        /// AnyPosition and AnyDirection must arrive with heroId 0, so they use the raw point. Other
        /// cast position types leave selectTarget and selectPosition unset.
        /// </summary>
        public static int CheckSpellCastTarget( BattleObj battle, BattleHero caster, BattleSpell spell, CastSpellTarget target, SpellCastParam castParam  ) {

            SpellCastTargetType castTarget = spell.castTargetType;
            SpellCastPosType castPos = spell.castPosType;

            if( (int)castTarget == (int)SpellCastTargetType.None ) {
                if( (int)castPos == (int)SpellCastPosType.Target || castPos == SpellCastPosType.TargetPosition  ) {
                    return -1;
                }
            }

            if( CheckCastTargetAndPosition(battle, caster, spell, target) != 0 ) {
                return -1;
            }

            castParam.casterPosOnStart = BattleHeroExt.GetPosition( caster );
            if( castPos == SpellCastPosType.TargetPosition || castPos == SpellCastPosType.AnyPosition || castPos == SpellCastPosType.AnyDirection ) {
                if( target.heroId > 0 ) {
                    BattleHero mirrorHero = BattleHeroSvc.GetHeroByObjID(battle, target.heroId, true);
                    castParam.selectTarget = mirrorHero;
                    castParam.selectPosition = new Vector3IntFloat{ x = mirrorHero.posX, z = mirrorHero.posZ };
                } else {
                    castParam.selectPosition = new Vector3IntFloat{ x = target.posX, z = target.posZ };
                }

            } else if( (int)castPos == (int)SpellCastPosType.Target ) {
                BattleHero mirrorHero = BattleHeroSvc.GetHeroByObjID(battle, target.heroId, true);
                castParam.selectTarget = mirrorHero;
                castParam.selectPosition = new Vector3IntFloat{ x = mirrorHero.posX, z = mirrorHero.posZ };
            }

            return 0;
        }


        /// <summary>
        /// Returns 0 if the target fits the spell, otherwise -1. AnyPosition and AnyDirection take
        /// a point only, and only AnyPosition is checked against range. Every other cast position
        /// needs a live hero that passes CheckCastTargetType and, when targetCond is positive, the
        /// spell's target condition.
        /// </summary>
        public static int CheckCastTargetAndPosition( BattleObj battle, BattleHero caster, BattleSpell spell, CastSpellTarget target )
        {
            SpellCastTargetType castTarget = spell.castTargetType;
            SpellCastPosType castPos = spell.castPosType;
            if( (int)castTarget == (int)SpellCastTargetType.None ) {
                if( (int)spell.castPosType == (int)SpellCastPosType.Target || spell.castPosType == SpellCastPosType.TargetPosition  ) {
                    if( AIScriptBattle._logLevel <= BattleConst.LLTrace ) {
                        BattleLogExtension.Trace( battle, "BattleSpellSvc.CheckTargetAndPosition is None" );
                    }
                    return -1;
                }
            }

            if( castPos == SpellCastPosType.AnyPosition || castPos == SpellCastPosType.AnyDirection ) {
                // 只能选位置
                if( target.heroId != 0 ) {
                    if( AIScriptBattle._logLevel <= BattleConst.LLTrace ) {
                        BattleLogExtension.Trace( battle, "BattleSpellSvc.CheckTargetAndPosition hero id must 0 not {0}", target.heroId );
                    }
                    return -1;
                }

                if( castPos == SpellCastPosType.AnyPosition && !TargetPosInSpellRange( caster, target.posX, target.posZ, spell) ) {
                    if( AIScriptBattle._logLevel <= BattleConst.LLTrace ) {
                        BattleLogExtension.Trace( battle, "BattleSpellSvc.CheckTargetAndPosition pos {0} {1} too far", target.posX, target.posZ );
                    }
                    return -1;
                }

            } else
            {
                BattleHero targetHero = BattleHeroSvc.GetHeroByObjID(battle, target.heroId, true);
                if (targetHero == null)
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        BattleLogExtension.Trace( battle, "BattleSpellSvc.CheckTargetAndPosition hero {0} is null", target.heroId );
                    }
                    return -1;
                }

                if (CheckCastTargetType(battle, caster, targetHero, castTarget) != 0)
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        BattleLogExtension.Trace( battle, "BattleSpellSvc.CheckTargetAndPosition hero {0} invalid target type", target.heroId );
                    }
                    return -1;
                }

                if (  spell.targetCond > 0 && !SpellConditionSvc.CheckCasterTargetCondition(battle, caster, targetHero, spell.targetCond, spell.targetCondParam1, spell.targetCondParam2) )
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        BattleLogExtension.Trace( battle, "BattleSpellSvc.CheckTargetAndPosition invalid hero {0}", target.heroId );
                    }
                    return -1;
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns null if the hero does not own the spell, cannot cast it, or picked a bad target.
        /// Otherwise it returns a ready SpellCastParam. With selectTest the sequence number is 0
        /// and GenCastSpellSeq is not called.
        /// </summary>
        public static SpellCastParam CheckCastSpellAction(BattleObj battle, BattleHero caster, HeroCastSpellInput input, bool aiCast, bool selectTest = false )
        {
            int spellId = input.spellId;

            BattleSpell spell = GetHeroSpell(caster, spellId);
            if (spell == null)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    BattleLogExtension.Trace( battle, "BattleSpellSvc.CheckCastSpellAction caster {0} desc {1} no spell {2}", caster.objId, caster.DescId, spellId );
                }
                return null;
            }

            if(CheckHeroCanCastSpell(battle, caster, spell, aiCast) != 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    BattleLogExtension.Trace( battle, "BattleSpellSvc.CheckCastSpellAction caster {0} spell {1} can not cast", caster.objId, spellId );
                }
                return null;
            }

            SpellCastParam ret = new SpellCastParam( selectTest ? 0 : battle.GenCastSpellSeq() ) { caster = caster, spellObj = spell };

            if (CheckSpellCastTarget(battle, caster, spell, input.target, ret) != 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    BattleLogExtension.Trace( battle, "BattleSpellSvc.CheckCastSpellAction spell {0} invalid target", spell.DescId );
                }
                return null;
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace( battle, "BattleSpellSvc.CheckCastSpellAction caster {0} spell {1} succ", caster.objId, spellId );
            }
            return ret;
        }

        /// <summary>
        /// Returns 0 when casting is allowed and -1 at the first failed check. The checks, in
        /// order: the spell is active, the hero is not moving, no manual spell is being cast, the
        /// cooldown is over (unless IsNoCd holds for the hero's side), the cost can be paid, the
        /// hero's state allows casting, and the cast condition passes. AI casts must also pass
        /// castCondAI.
        /// </summary>
        public static int CheckHeroCanCastSpell(BattleObj battle, BattleHero hero, BattleSpell spell, bool aiCast)
        {
            int spellId = spell.SpellId;

            if (!IsActiveSpell(spell))
            {
                return -1;
            }

            if (AIHeroBehavior.CheckInMoveAction(hero))
            {
                return -1;
            }

            // IsManualSpell returns false for a null _castingSpell, so an idle hero passes this
            // check.
            if (IsManualSpell(hero.spellCastingInst._castingSpell))
            {
                return -1;
            }

            // 冷却中不能施法
            if (BattleSpellCDSvc.SpellIsInCD(hero, spell) && !ILGmCmdSvc.IsNoCd( hero.initSide ) )
            {
                return -1;
            }

            if (!SpellConsumeSvc.CheckConsume(battle, hero, spell))
            {
                return -1;
            }

            if (!HeroStateSvc.CanCastSpellAction(hero, spell))
            {
                return -1;
            }

            if (spell.castCond > 0 && !SpellConditionSvc.CheckCasterCondition(battle, hero, spell.castCond, spell.castCondParam1, spell.castCondParam2))
            {
                return -1;
            }

            if (aiCast)
            {
                if (spell.castCondAI > 0)
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        BattleLogExtension.Trace( battle, "BattleSpellSvc.CheckHeroCanCastSpell hero {0}-{1} spell {2}", hero.objId, hero.DescId, spell.DescId);
                    }

                    if (!SpellConditionSvc.CheckCasterCondition(battle, hero, spell.castCondAI, spell.castCondAIParam1, spell.castCondAIParam2))
                    {
                        return -1;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// The hit hero becomes triggerTarget while the originally selected hero becomes
        /// triggerCastTarget. Spell id, level, type and range type are copied from the cast param.
        /// </summary>
        public static EffectTrigger CreateEffectTrigger( BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx ) {
            return new EffectTrigger( ) {
                triggerCaster = caster,
                triggerTarget = target,
                triggerCastTarget = castParam.selectTarget,
                triggerHitIdx = hitIdx,

                triggerSpellCastParam = castParam,
                triggerSpellCastSeq = castParam.CastSeq,
                triggerSpellId = castParam.SpellId,
                triggerSpellLevel = castParam.SpellLevel,
                triggerSpellType = castParam.SpellObjType,
                triggerSpellRangeType = castParam.SpellRangeType,
            };
        }

        /// <summary>
        /// Spells marked forbiddenOtherBattle work only on a normal combat mainland whose line
        /// position desc is 1. On a hangup mainland only normal spells are allowed.
        /// </summary>
        public static bool ForbiddenInThisMainland( BattleObj battle, BattleSpell spell ) {
            if( spell.forbiddenOtherBattle == 1 ) {
                if( !BattleObjExt.IsNormalCombatMainland( battle ) ) {
                    return true;
                }
                // 第二条阵线禁止释放
                if( battle.mainlandLineposDescId != 1 ) {
                    return true;
                }
            }

            if( BattleObjExt.IsHangupMainland( battle ) && !IsNormalSpell(spell) ) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns 1 when the hero's manual active spell could be cast now, for display, and 0
        /// otherwise. It checks the freeze flag, that the spell exists, that the hero is not
        /// entering the map, the non-AI cast checks and, for targeted spells, that at least one
        /// valid target is in view.
        /// </summary>
        public static int HeroCanCastSuperSpellForView( BattleObj battle, BattleHero hero ) {
            if( hero.castSuperSpellFreezeOther != 0 ) {
                return 0;
            }

            if( hero.manualActiveSpell == null ) {
                return 0;
            }

            if( hero.aiData._action == HeroActionType.EnterMap ) {
                return 0;
            }

            if( CheckHeroCanCastSpell(battle, hero, hero.manualActiveSpell, false) != 0 ) {
                return 0;
            }

            if( (int)hero.manualActiveSpell.castPosType == (int)SpellCastPosType.Target || hero.manualActiveSpell.castPosType == SpellCastPosType.TargetPosition ) {
                List<BattleHero> castArea = TargetSelectSvc.SelectSpellCastTarget(battle, hero, hero.aiData._targetInView, hero.manualActiveSpell);
                if( castArea == null || castArea.Count == 0 ) {
                    return 0;
                }
            }

            return 1;
        }

        /// <summary>
        /// Values 1 to 4 select a class of spell: auto, manual, auto damage, or any damage. If that
        /// class does not match, or for any other value, spellId is compared with the spell's
        /// DescId. Example: 2 matches every manual spell, and also a non-manual spell whose DescId
        /// is 2.
        /// </summary>
        public static bool CheckSpell(BattleSpell spell, int spellId ) {
            bool ret = false;
            switch( spellId ) {
                case 1:
                    ret = BattleSpellSvc.IsAutoSpell( spell );
                    break;
                case 2:
                    ret = BattleSpellSvc.IsManualSpell( spell );
                    break;
                case 3:
                    ret = BattleSpellSvc.IsAutoSpell( spell ) && BattleSpellSvc.IsDamageSpell(spell); // 后续走伤害流程的自动技能
                    break;
                case 4:
                    ret = BattleSpellSvc.IsDamageSpell(spell);
                    break;
            }

            if( ret ) {
                return true;
            }

            return spellId == spell.DescId;
        }

        /// <summary>
        /// Applies queued next-cast bonuses to transParam. Normal spells read nextNorAtkAddProp and
        /// all others read nextSpellAddProp. An entry applies when its targetSpellId matches
        /// through CheckSpell and its cooldown has passed. Example: last used at frame 100 with
        /// configCDFrame 30, it is skipped until frame 130.
        /// </summary>
        public static void OnAddPropBeforeCast( BattleHero hero, BattleSpell spell, SpellTransParam transParam ) {
            List<NextSpellExtraObj> propList = hero.nextSpellAddProp;
            if( IsNormalSpell( spell ) ) {
                propList = hero.nextNorAtkAddProp;
            }

            if( propList == null || propList.Count == 0 ) {
                return;
            }

            int curFrame = hero.Battle._game.GetLogicFrame();

            for( var i = 0;i < propList.Count; i ++ ) {

                NextSpellExtraObj msg = propList[i ];
                if( msg.targetSpellId != 0 && !CheckSpell( spell, msg.targetSpellId ) ) {  // 指定了技能ID，当前技能不满足指定条件
                    continue;
                }
                if( msg.configCDFrame > 0 && msg.lastEffectFrame > 0 && curFrame < msg.lastEffectFrame + msg.configCDFrame ) {
                    continue;
                }

                switch( (AddPropType)msg.propType ) {
                    case AddPropType.Dmg:
                        transParam.extraDamageAddRate += msg.value;
                        break;
                    case AddPropType.CriRate:
                        transParam.extraCriRate += msg.value;
                        break;
                    case AddPropType.CriPower:
                        transParam.extraCriPower += msg.value;
                        break;
                    case AddPropType.IgnoreDefRate:
                        transParam.extraIgnoreDefRate += msg.value;
                        break;
                }

                // The frame stamp and the charge below are taken even for a propType not handled
                // above.
                msg.lastEffectFrame = curFrame;

                // A positive effectNum is a charge count and the entry is removed when it reaches
                // 0. A value of 0 or less never runs out.
                if( msg.effectNum > 0 ) {
                    msg.effectNum --;
                    if( msg.effectNum == 0 ) {
                        // Stepping i back one after RemoveAt makes the loop's i++ land on the
                        // entry that moved into this slot.
                        propList.RemoveAt( i -- );
                    }
                }
                
            }

        }
        /// <summary>
        /// Runs each of the hero's damage-spell deals for this cast. limitTimes 0 is skipped, a
        /// negative value never runs out, and a positive value counts down. When it reaches 0, the
        /// buff named by buffObjId is removed with the ExecCountLimit event.
        /// </summary>
        public static void DoDmgSpellBeforeCast( BattleHero hero, BattleSpell spell,  SpellTransParam transParam ) {
            Dictionary<uint, DmgSpellCastDealInfo>  dmgSpellInfos = hero.dmgSpellCastDealInfos;
            if( dmgSpellInfos == null || dmgSpellInfos.Count == 0 ) {
                return;
            }

            // Buff removal waits until the dictionary loop has finished, so any change that
            // removal makes to dmgSpellCastDealInfos cannot happen during enumeration.
            List<uint> removeList = new List<uint>();
            foreach( var info in  dmgSpellInfos.Values ) {
                if( info.limitTimes == 0 ) {
                    continue;
                }

                DmgSepllCastCommon.CastDealDmgSpell( hero, spell, info, transParam );
                if( info.limitTimes > 0 ) {
                    info.limitTimes --;
                    if( info.limitTimes == 0 ) {
                        removeList.Add( info.buffObjId );
                    }
                }
            }

            // 为各种像 苍炎骑士这种限制次数的技能
            foreach( var buffId in removeList ) {
                BattleBuff buff = SpellBuffSvc.GetBuffByObjId( hero, buffId );
                if( buff != null ) {
                    SpellBuffSvc.RemoveBuffObj( hero.Battle, hero, buff, 0, BuffRemoveEvent.ExecCountLimit, 0, 0 );
                }
            }

        }
        /// <summary>
        /// Adds extra buffs to the selected hero. The buff list is chosen by the spell's class,
        /// with normal checked before manual and manual before auto. Each entry applies only if its
        /// Friend or Enemy type matches how caster and target relate; any other target type never
        /// applies.
        /// </summary>
        public static void DoExtraBuffToSelect( BattleHero caster, BattleHero target, SpellCastParam castParam, BattleSpell spell ) {
            if( caster.spellExtraBuffMap == null || caster.spellExtraBuffMap.Count == 0 ) {
                return;
            }
            List<ExtraBuffParam> buffList = null;
            if( IsNormalSpell(spell) ) {
                caster.spellExtraBuffMap.TryGetValue( SpellActiveParam.Normal ,out buffList );
            }
            else if( IsManualSpell(spell) ) {
                caster.spellExtraBuffMap.TryGetValue( SpellActiveParam.Manual, out buffList );
            }
            else if(IsAutoSpell(spell) ) {
                caster.spellExtraBuffMap.TryGetValue( SpellActiveParam.Auto, out buffList );
            }

            if( buffList == null || buffList.Count == 0 ) {
                return;
            }

            for( var i = 0; i < buffList.Count; i ++ ) {

                ExtraBuffParam msg = buffList[i];
                bool ok = false;
                switch( (ExtraBuffTargetType)msg.targetType ) {
                    case ExtraBuffTargetType.Friend:
                        ok = BattleHeroSvc.CheckIsFriend(caster, target);
                        break;
                    case ExtraBuffTargetType.Enemy:
                        ok = !BattleHeroSvc.CheckIsFriend(caster, target);
                        break;
                }

                if( !ok ) {
                    continue;
                }
                SpellEffectAddBuff.AddBuff( caster.Battle, caster, target, msg.buffId, msg.buffLevel, msg.buffLayer, msg.buffTime, castParam ); 

                // effectTimes works like the charges in OnAddPropBeforeCast: a positive count
                // falls by one per use and the entry is removed at 0, while 0 or less is
                // unlimited.
                if( msg.effectTimes > 0 ) {
                    msg.effectTimes --;
                    if( msg.effectTimes == 0 ) {
                        buffList.RemoveAt( i -- );
                    }
                }
            }

        }
    }
}
