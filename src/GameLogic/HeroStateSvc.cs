using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// One reference counter per BuffType2, indexed by the enum value, so that overlapping sources
    /// stack.
    /// </summary>
    class HeroImmuneState
    {
        public int[] value = new int[(int)ProtoCSClass.BuffType2.TYPE2_COUNT];
    }
	
	static class HeroImmuneStateSvc
	{

        /// <summary>
        /// Both bounds are exclusive. This keeps the index inside the array and rejects TYPE1_NOMAL
        /// itself.
        /// </summary>
        public static bool IsValidID(ProtoCSClass.BuffType2 id)
        {
            return BuffType2.TYPE1_NOMAL < id && id < BuffType2.TYPE2_COUNT;
        }
        /// <summary>
        /// Each AddState must be matched by a SubState. After the increment the count is at least
        /// 1, so false in practice means an invalid id.
        /// </summary>
        public static bool AddState(BattleHero hero, ProtoCSClass.BuffType2 id)
        {
            if (!IsValidID(id))
            {
                return false;
            }

            hero.immuneState.value[(int)id]++;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                hero.Battle.Trace("HeroImmuneStateSvc.AddState hero {0} {1} {2}", hero.objId,
                    id, hero.immuneState.value[(int)id]);
            }
            if (hero.immuneState.value[(int)id] >= 1)
            {
                return true;
            }
            return false;
        }

        public static void SubState(BattleHero hero, ProtoCSClass.BuffType2 id)
        {
            if (!IsValidID(id))
            {
                return;
            }

            // The count never drops below zero, and an unmatched SubState is ignored.
            if (hero.immuneState.value[(int)id] > 0)
            {
                hero.immuneState.value[(int)id]--;

                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    hero.Battle.Trace("HeroImmuneStateSvc.SubState hero {0} {1} {2}", hero.objId,
                        id, hero.immuneState.value[(int)id]);
                }
            }
        }

        /// <summary>
        /// Drops every stack at once, however many sources added it.
        /// </summary>
        public static void ClearState(BattleHero hero, ProtoCSClass.BuffType2 id)
        {
            if (!IsValidID(id))
            {
                return;
            }

            if (hero.immuneState.value[(int)id] > 0)
            {
                hero.immuneState.value[(int)id] = 0;

                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    hero.Battle.Trace("HeroImmuneStateSvc.ClearState hero {0} {1}", hero.objId, id);
                }
            }
        }
		

        public static bool IsInState(BattleHero hero, ProtoCSClass.BuffType2 id)
        {
            return IsValidID(id) && hero.immuneState.value[(int)id] > 0;
        }
	}
	
    static class HeroStateSvc
    {
        // -----------------------------------------------------------------------
        // 查询状态相关函数, 根据业务规则定义
        //

        //能否选中为目标
        public static bool CanSelected(this BattleHero hero)
        {
            // A hero that has left the battle can never be targeted, whatever its states are.
            if(IsInState(hero, HeroStateID.NoSelected) || hero.isLeave)
            {
                return false;
            }

            return true;
        }

        //这里是是否被禁止action，业务逻辑检测时使用
        public static bool CanMove(this BattleHero hero)
        {
            // Movement is blocked by a state, by the ForBitMove prop, or by the AI force timer,
            // each checked on its own.
            if (IsInNoMoveState(hero))
            {
                return false;
            }

            if (hero.GetProp(CSPropIDType.ForBitMove) > 0)
            {
                return false;
            }
            if (hero.aiData._forceNoMoveTimeLeft > 0)
            {
                return false;
            }

            return true;
        }

        //检测是否可以释放技能和动作
        //spell需要根据caster, target, locationpos等条件计算
        public static bool CanCastSpellAction(BattleHero hero, BattleSpell spell = null)
        {
            // Order matters here. SystemNoAction blocks everything, even ImmuneBeControlled.
            // ImmuneBeControlled then allows the cast before any silence, disarm or no-spell
            // check.
            if (IsInState(hero, HeroStateID.SystemNoAction))
            {
                return false;
            }

            if(IsInState(hero, HeroStateID.ImmuneBeControlled))
            {
                return true;
            }
            // Passive spells, and active spells under OnlyCastActive, skip the no-spell states
            // below. With a null spell only the state checks apply.
            if(spell != null)
            {
                if(spell.category == SpellCategory.Passive)
                {
                    return true;
                }
                if(IsInState(hero, HeroStateID.OnlyCastActive) && BattleSpellSvc.IsActiveSpell(spell))
                {
                    return true;
                }
            }

            if (IsInNoSpellState(hero))
            {
                return false;
            }

            // Normal spells are blocked by Disarm only. All other spells are blocked by Silence,
            // or by a forced target that is limited to normal spells.
            if(spell != null)
            {
                if(BattleSpellSvc.IsNormalSpell(spell))
                {
                    if(IsInState(hero, HeroStateID.Disarm))
                    {
                        return false;
                    }
                }
                else
                {
                    if (IsInState(hero, HeroStateID.Silence))
                    {
                        return false;
                    }
                    if (hero.forceAttackTarget != null && hero.forceAttackOnlyNormalSpell)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        //免疫控制状态（定身，打断，靠近散开, )、范>真气有效
        public static bool ImmuneBeControlled(this BattleHero hero, bool checkSuper)
        {
            // castSuperSpellFreezeOther counts only when checkSuper is set. ImmuneBeForceMove and
            // ImmuneBeDown always count it.
            if(checkSuper && hero.castSuperSpellFreezeOther != 0)
            {
                return true;
            }

            return IsInState(hero, HeroStateID.ImmuneBeControlled) ||
                IsInState(hero, HeroStateID.ImmuneDamage) ||
                IsInState(hero, HeroStateID.OnlyCastActive) ||
                IsInState(hero, HeroStateID.ImmuneControllCanMove);
        }

        //免疫受强制移动状态，包含免疫控制
        public static bool ImmuneBeForceMove(this BattleHero hero)
        {
            if(hero.castSuperSpellFreezeOther != 0)
            {
                return true;
            }

            // The per-type immune counter is consulted here. ImmuneControllCanMove does not grant
            // this immunity, unlike ImmuneBeControlled.
            if (HeroImmuneStateSvc.IsInState(hero, BuffType2.ForceMove))
            {
                return true;
            }

            return IsInState(hero, HeroStateID.ImmuneBeControlled) ||
                IsInState(hero, HeroStateID.ImmuneDamage) ||
                IsInState(hero, HeroStateID.OnlyCastActive);
        }

        //免疫受击退,包含免疫控制
        public static bool ImmuneBeDown(this BattleHero hero)
        {
            if (hero.castSuperSpellFreezeOther != 0)
            {
                return true;
            }

            if (HeroImmuneStateSvc.IsInState(hero, BuffType2.BeDown))
            {
                return true;
            }

            return IsInState(hero, HeroStateID.ImmuneBeControlled) ||
                IsInState(hero, HeroStateID.ImmuneDamage) ||
                IsInState(hero, HeroStateID.OnlyCastActive);
        }

        // -----------------------------------------------------------------------

        public static bool IsValidID(ProtoCSClass.HeroStateID id)
        {
            return HeroStateID.SystemStateStart <= id && id < HeroStateID.SystemStateEnd;
        }

        // hero特定状态
        public static bool AddState(BattleHero hero, ProtoCSClass.HeroStateID id)
        {
            // SystemStateStart is inclusive and SystemStateEnd is exclusive.
            if (!IsValidID(id))
            {
                return false;
            }

            hero.state.value[(int)id]++;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                hero.Battle.Trace("HeroStateSvc.AddState hero {0} {1} {2}", hero.objId,
                    id, hero.state.value[(int)id]);
            }

            // The JSON AddState notice fires only on the 0 to 1 transition, so stacked sources
            // produce a single notice.
            if(hero.state.value[(int)id] == 1 && AIScriptBattle.needJsonOutput)
            {
                var addStateOut = new AddStateOutput();
                addStateOut.heroObjId = hero.objId;
                addStateOut.stateId = (int)id;
                hero.Battle.NotifyOutput(BattleIOType.AddState, SerializeObj.Serialize(addStateOut));
            }

            // Unlike the JSON notice, these run on every add: the stun time is refreshed and the
            // hide and stop notices are resent on each stack.
            if(hero.state.value[(int)id] >= 1)
            {
                switch(id)
                {
                    case HeroStateID.Stun:
                        hero.lastAddStunTimeMs = hero.Battle.GetLogicTimeMs();
                        break;
                    case HeroStateID.HideShow:
                        hero.Battle.NotifyHeroHideState(hero.objId, 1);
                        break;
                    case HeroStateID.Frozen:
                        hero.Battle.NotifyHeroStopState(hero.objId, 1);
                        break;
                }

                return true;
            }
            return false;
        }

        public static void SubState(BattleHero hero, ProtoCSClass.HeroStateID id)
        {
            if (!IsValidID(id))
            {
                return;
            }

            if (hero.state.value[(int)id] > 0)
            {
                hero.state.value[(int)id]--;

                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    hero.Battle.Trace("HeroStateSvc.SubState hero {0} {1} {2}", hero.objId,
                        id, hero.state.value[(int)id]);
                }

                // The side effects run only when the last stack goes, and StaticAtkSpeed ending
                // recomputes attack speed.
                if (hero.state.value[(int)id] == 0)
                {
                    switch (id)
                    {
                        case HeroStateID.HideShow:
                            hero.Battle.NotifyHeroHideState(hero.objId, 0);
                            break;
                        case HeroStateID.Frozen:
                            hero.Battle.NotifyHeroStopState(hero.objId, 0);
                            break;
                        case HeroStateID.StaticAtkSpeed:
                            BattleLogicUpdate.UpdateAtkSpeedInfo(hero);
                            break;
                    }

                    if (AIScriptBattle.needJsonOutput)
                    {
                        var rmStateOut = new RemoveStateOutput();
                        rmStateOut.heroObjId = hero.objId;
                        rmStateOut.stateId = (int)id;
                        hero.Battle.NotifyOutput(BattleIOType.RemoveState, SerializeObj.Serialize(rmStateOut));
                    }
                }
            }
        }

        /// <summary>
        /// ClearState sends the JSON RemoveState notice but, unlike SubState reaching zero, sends
        /// no hide or stop notice and no attack-speed update.
        /// </summary>
        public static void ClearState(BattleHero hero, ProtoCSClass.HeroStateID id)
        {
            if (!IsValidID(id))
            {
                return;
            }

            if (hero.state.value[(int)id] > 0)
            {
                hero.state.value[(int)id] = 0;

                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    hero.Battle.Trace("HeroStateSvc.ClearState hero {0} {1}", hero.objId,
                        id);
                }

                if (AIScriptBattle.needJsonOutput)
                {
                    var rmStateOut = new RemoveStateOutput();
                    rmStateOut.heroObjId = hero.objId;
                    rmStateOut.stateId = (int)id;
                    hero.Battle.NotifyOutput(BattleIOType.RemoveState, SerializeObj.Serialize(rmStateOut));
                }
            }
        }

        public static bool IsInState(this BattleHero hero, ProtoCSClass.HeroStateID id)
        {
            return IsValidID(id) && hero.state.value[(int)id] > 0;
        }

        /// <summary>
        /// This list includes NoMove but not SystemNoAction. IsInterruptSpellState has the reverse,
        /// and IsInControlState differs again.
        /// </summary>
        public static bool IsControlState(ProtoCSClass.HeroStateID id)
        {
            switch(id)
            {
                case HeroStateID.Stun:
                case HeroStateID.Sleep:
                case HeroStateID.NoMove:
                case HeroStateID.Frozen:
                    return true;
            }

            return false;
        }

        public static bool IsInterruptSpellState(ProtoCSClass.HeroStateID id)
        {
            switch(id)
            {
                case HeroStateID.Stun:
                case HeroStateID.Sleep:
                case HeroStateID.Frozen:
                case HeroStateID.SystemNoAction:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// This reads the counters directly, so it relies on these ids being inside the array.
        /// </summary>
        public static bool IsInControlState(this BattleHero hero)
        {
            if(hero.state.value[(int)HeroStateID.Stun] > 0 ||
                hero.state.value[(int)HeroStateID.Frozen] > 0 ||
                hero.state.value[(int)HeroStateID.Sleep] > 0 ||
                hero.state.value[(int)HeroStateID.SystemNoAction] > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// HideShow blocks both casting here and moving in IsInNoMoveState.
        /// </summary>
        public static bool IsInNoSpellState(BattleHero hero)
        {
            if (hero.state.value[(int)HeroStateID.Stun] > 0 ||
                hero.state.value[(int)HeroStateID.Sleep] > 0 ||
                hero.state.value[(int)HeroStateID.Frozen] > 0 ||
                hero.state.value[(int)HeroStateID.SystemNoAction] > 0 ||
                hero.state.value[(int)HeroStateID.HideShow] > 0)
            {
                return true;
            }

            return false;
        }

        public static bool IsInNoMoveState(BattleHero hero)
        {
            if (hero.state.value[(int)HeroStateID.Stun] > 0 ||
                hero.state.value[(int)HeroStateID.Sleep] > 0 ||
                hero.state.value[(int)HeroStateID.Frozen] > 0 ||
                hero.state.value[(int)HeroStateID.NoMove] > 0 ||
                hero.state.value[(int)HeroStateID.NoMoveAndAttack] > 0 ||
                hero.state.value[(int)HeroStateID.SystemNoAction] > 0 ||
                hero.state.value[(int)HeroStateID.HideShow] > 0)
            {
                return true;
            }

            return false;
        }
    }
}
