using ProtoCSClass;
using Sog;
using System;
using System.Linq;

namespace GameLogic
{
    internal static class BattleHeroExt
    {        
        public static int GetHpRate(this BattleHero hero)
        {
            var hp = hero.prop.GetValueNoCheck(CSPropIDType.Hp);
            var hpMax = hero.prop.GetValueNoCheck(CSPropIDType.HpMax);
            // Health in thousandths of HpMax. Example: Hp 250 of 1000 gives 250. SetHpMax never
            // stores an HpMax below 1.
            return (int)(hp * 1000 / hpMax);
        }

        public static long GetEergyRate(this BattleHero hero)
        {
            // Energy in thousandths of EnergyMax. Example: 30 of 120 gives 250.
            return hero.prop.GetValueNoCheck(CSPropIDType.Energy) * 1000 / hero.prop.GetValueNoCheck(CSPropIDType.EnergyMax);
        }

        public static long GetHp(this BattleHero hero)
        {
            return hero.prop.GetValueNoCheck(CSPropIDType.Hp);
        }

        public static long GetHpMax(this BattleHero hero)
        {
            return hero.prop.GetValueNoCheck(CSPropIDType.HpMax);
        }

        public static long GetInitHpMax(this BattleHero hero)
        {
            return hero.prop.GetValueNoCheck(CSPropIDType.InitHpMax);
        }

        public static long GetHpMaxLoseRate(this BattleHero hero)
        {
            long hpMax = hero.prop.GetValueNoCheck(CSPropIDType.HpMax);
            long initHpMax = hero.prop.GetValueNoCheck(CSPropIDType.InitHpMax);
            // Lost max health in thousandths of InitHpMax. Example: InitHpMax 2000 and HpMax 1500
            // give 250.
            return (initHpMax - hpMax) * 1000 / initHpMax;
        }

        public static long GetMinimumAtk(this BattleHero hero)
        {
            var atk = hero.prop.GetValueNoCheck(CSPropIDType.Atk);
            return Math.Max(1, atk);
        }

        public static bool IsDead(this BattleHero hero)
        {
            // Hp of 0 or less counts as dead even while isDead is still false.
            return hero.isDead || hero.prop.GetValueNoCheck(CSPropIDType.Hp) <= 0;
        }

        public static int GetMoveSpeed(this BattleHero hero)
        {
            return (int)hero.prop.GetValueNoCheck(CSPropIDType.Speed);
        }

        public static Fixed64 GetMoveSpeedFixed(this BattleHero hero)
        {
            // Speed is stored in thousandths. Example: 1500 becomes 1.5.
            return (Fixed64)hero.prop.GetValueNoCheck(CSPropIDType.Speed) / (Fixed64)1000;
        }

        public static long GetProp(this BattleHero hero, CSPropIDType id)
        {
            return hero.prop.GetValue(id);
        }

        public static long GetPropNoCheck(this BattleHero hero, CSPropIDType id)
        {
            return hero.prop.GetValueNoCheck(id);
        }

        public static bool AddProp(this BattleHero hero, CSPropIDType id, long value)
        {
            // Hp and HpMax go to their own methods and always report true, even for 0 or an
            // ignored positive HpMax add.
            if (id == CSPropIDType.Hp)
            {
                hero.AddHp(value);
                return true;
            }

            if (id == CSPropIDType.HpMax)
            {
                hero.AddHpMax(value);
                return true;
            }

            // For other props a zero add changes nothing and skips the change hooks.
            if (value == 0)
            {
                return false;
            }

            if (hero.prop.AddValue(id, value, true))
            {
                hero.OnHeroPropChange(id);
                return true;
            }

            return false;
        }

        public static bool SetProp(this BattleHero hero, CSPropIDType id, long value)
        {
            if (id == CSPropIDType.Hp)
            {
                hero.SetHp(value);
                return true;
            }

            if (id == CSPropIDType.HpMax)
            {
                hero.SetHpMax(value);
                return true;
            }

            // An unchanged value returns false, so the change hooks do not fire.
            var oldValue = hero.prop.GetValue(id);
            if (value == oldValue)
            {
                return false;
            }

            if (hero.prop.SetValue(id, value, true))
            {
                hero.OnHeroPropChange(id);
                return true;
            }

            return false;
        }

        public static void SetHp(this BattleHero hero, long newHp)
        {
            if (newHp < 0)
            {
                newHp = 0;
            }
            // oldHp holds HpMax here; it is the upper bound for the clamp to [0, HpMax].
            var oldHp = hero.prop.GetValueNoCheck(CSPropIDType.HpMax);
            if (newHp > oldHp)
            {
                newHp = oldHp;
            }

            // HpChg fires only when the stored value actually changes.
            if (hero.prop.GetValueNoCheck(CSPropIDType.Hp) != newHp)
            {
                hero.prop.SetValueNoCheck(CSPropIDType.Hp, newHp, false);
                SpellBuffEvent.ActiveBuffOnEvent(hero.Battle, hero, BuffEffectEvent.HpChg, 0, null);
            }
        }

        public static void SetHpMax(this BattleHero hero, long newHpMax)
        {
            // HpMax is floored at 1, which keeps GetHpRate from dividing by zero.
            if (newHpMax <= 0)
            {
                newHpMax = 1;
            }

            // Hp is lowered first so it never exceeds the new max. No HpChg event fires on this
            // path.
            if (hero.prop.GetValueNoCheck(CSPropIDType.Hp) > newHpMax)
            {
                hero.prop.SetValueNoCheck(CSPropIDType.Hp, newHpMax, false);
            }

            hero.prop.SetValueNoCheck(CSPropIDType.HpMax, newHpMax, false);
        }

        public static void AddHp(this BattleHero hero, long value)
        {
            var oldHp = hero.prop.GetValueNoCheck(CSPropIDType.Hp);
            var hpMax = hero.prop.GetValueNoCheck(CSPropIDType.HpMax);
            // The new value is clamped to [0, HpMax] after adding. Example: Hp 90, max 100, +30
            // leaves 100.
            hero.prop.AddValueNoCheck(CSPropIDType.Hp, value, false);
            var newHp = hero.prop.GetValueNoCheck(CSPropIDType.Hp);
            if (newHp < 0)
            {
                newHp = 0;
                hero.prop.SetValueNoCheck(CSPropIDType.Hp, 0, false);
            }
            else if (newHp > hpMax)
            {
                newHp = hpMax;
                hero.prop.SetValueNoCheck(CSPropIDType.Hp, hpMax, false);
            }

            if (oldHp != newHp)
            {
                SpellBuffEvent.ActiveBuffOnEvent(hero.Battle, hero, BuffEffectEvent.HpChg, 0, null);
            }
        }

        // 只允许减少血量上限
        public static void AddHpMax(this BattleHero hero, long value)
        {
            // Increases are ignored.
            if (value > 0)
            {
                return;
            }

            var hp = hero.prop.GetValueNoCheck(CSPropIDType.Hp);
            var oldHpMax = hero.prop.GetValueNoCheck(CSPropIDType.HpMax);
            var initHpMax = hero.prop.GetValueNoCheck(CSPropIDType.InitHpMax);
            var newHpMax = oldHpMax + value;
            // A result of 0 or below leaves Hp 0 and HpMax 1 rather than a zero max.
            if (newHpMax <= 0)
            {
                hero.prop.SetValueNoCheck(CSPropIDType.Hp, 0, false);
                hero.prop.SetValueNoCheck(CSPropIDType.HpMax, 1, false);
                return;
            }

            // 不能超过初始血量上限
            newHpMax = Math.Min(newHpMax, initHpMax);

            if (hp > newHpMax)
            {
                hero.prop.SetValueNoCheck(CSPropIDType.Hp, newHpMax, false);
            }
            hero.prop.SetValueNoCheck(CSPropIDType.HpMax, newHpMax, false);
        }

        private static void OnHeroPropChange(this BattleHero hero, CSPropIDType id)
        {          
            // 属性变化，特殊处理
            var propRelation = HeroProp.GetPropRelation(id);
            if (propRelation == null)
            {
                return;
            }

            // Hooks are chosen by the final prop the changed id feeds into. Ids with no relation,
            // or other finals, do nothing.
            var propFinal = (CSPropIDType)propRelation.PropFinal;
            switch (propFinal)
            {
                case CSPropIDType.AtkInterval:  // 攻击计时
                case CSPropIDType.AttackSpeed:  // 攻击速度
                    BattleLogicUpdate.UpdateAtkSpeedInfo(hero);
                    break;
                case CSPropIDType.Def:  // 防御变化，驱动被动触发
                    hero.OnHeroDefChange();
                    break;
            }
        }

        // 防御力变化
        private static void OnHeroDefChange(this BattleHero hero)
        {
            SpellBuffEvent.ActiveBuffOnEvent(hero.Battle, hero, BuffEffectEvent.PropChg, (int)CSPropIDType.Def, null);
        }        

        public static Vector3IntFloat GetPosition(this BattleHero hero)
        {
            // The vertical coordinate is always 0.
            return new Vector3IntFloat(hero.posX, 0, hero.posZ);
        }

        public static int GetLinepos(this BattleHero hero)
        {
            return hero.heroInfo.LineupPos;
        }

        // 获取AI当前的选择目标
        public static BattleHero GetCanSelectAiTarget(this BattleHero hero)
        {
            // A dead or unselectable target yields null but stays in aiData.
            if (hero.aiData._targetInView != null
                && !hero.aiData._targetInView.isDead
                && hero.aiData._targetInView.CanSelected())
            {
                return hero.aiData._targetInView;
            }

            return null;
        }

        // 获取强制攻击目标
        public static BattleHero GetForceAttackTarget(this BattleHero hero)
        {
            // The force target takes precedence over the cooperative target.
            if (hero.forceAttackTarget != null
                && !hero.forceAttackTarget.isDead
                && hero.forceAttackTarget.CanSelected())
            {
                return hero.forceAttackTarget;
            }

            if (hero.cooperativeAttackTarget != null
                && !hero.cooperativeAttackTarget.isDead
                && hero.cooperativeAttackTarget.CanSelected())
            {
                return hero.cooperativeAttackTarget;
            }

            return null;
        }

        /// <summary>
        /// 获得角色当前动作给表现服务
        /// </summary>
        public static int GetViewAction(this BattleHero hero, out int actionParam)
        {
            var viewAction = ViewAction.Units_Idle;
            actionParam = 0;
            // Checks run in this order, so an Idle or MoveToTargetPos action hides a spell being
            // cast. Control states also show the skill action. actionParam is always 0.
            if (hero.aiData._action == HeroActionType.Idle)
            {
                if (hero.CanMove())
                {
                    viewAction = ViewAction.Units_Move;
                }
            }
            else if (hero.aiData._action == HeroActionType.MoveToTargetPos)
            {
                viewAction = ViewAction.Units_Move;
            }
            else if (hero.spellCastingInst._castingSpell != null)
            {
                viewAction = ViewAction.Units_Skill;
            }
            else if(hero.IsInControlState())
            {
                viewAction = ViewAction.Units_Skill;
            }
            return (int)viewAction;
        }

        public static bool NeedTurnOnMoveAttack(this BattleHero hero)
        {
            if (hero.IsInState(HeroStateID.NoChangeFacing))
            {
                return false;
            }

            // 建筑物不能转向
            if (hero.heroType == HeroType.Base)
            {
                return false;
            }

            return true;
        }

        public static void SetAIAction(this BattleHero hero, HeroActionType action)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                hero.Battle.Trace("BattleHeroExt.SetAIAction {0}-{1} old {2} new {3}",
                    hero.objId, hero.DescId, hero.aiData._action, action);
            }

            // End hooks run while _action still holds the old action. Setting the same action
            // again runs none of them.
            if (hero.aiData._action == HeroActionType.Charge && action != HeroActionType.Charge)
            {
                AIHeroMoveSvc.ChargeEnd(hero);
            }

            if (hero.aiData._action == HeroActionType.Jump && action != HeroActionType.Jump)
            {
                AIHeroMoveSvc.JumpEnd(hero);
            }

            if (hero.aiData._action == HeroActionType.Fly && action != HeroActionType.Fly)
            {
                AIHeroMoveSvc.FlyEnd(hero);
            }

            if (hero.aiData._action == HeroActionType.Idle && action != HeroActionType.Idle)
            {
                // Leaving Idle gives the normal spell a random cooldown, bounded by
                // enterRandomNormalCd, and fires EnterMapEnd.
                if (hero.enterRandomNormalCd > 0 && hero.normalSpell != null)
                {
                    hero.normalSpell.cd = hero.Battle.Random.Next(hero.enterRandomNormalCd);
                }
                SpellBuffEvent.ActiveBuffOnEvent(hero.Battle, hero, BuffEffectEvent.EnterMapEnd, 0, null);
            }

            hero.aiData._action = action;
        }

        // 获取护盾数值
        public static long GetShieldValue(this BattleHero hero)
        {
            var shieldVal = 0L;
            foreach (var buff in hero.shieldBuff)
            {
                // Shields already marked for removal no longer count.
                if (buff.needRemove)
                {
                    continue;
                }

                shieldVal += buff.shieldRemain;                
            }
            return shieldVal;
        }

        public static void AddGrepHP(this BattleHero hero, long value)
        {
            var hp = hero.GetHp();
            var hpMax = hero.GetHpMax();
            var oldValue = hero.prop.GetValueNoCheck(CSPropIDType.GrepHp);
            var newValue = oldValue + value;
            if (newValue < 0)
            {
                hero.SetGrepHP(0);
                return;
            }

            // Above HpMax minus Hp the value becomes HpMax minus Hp. Example: max 1000 and Hp 700 give 300.
            if (newValue > hpMax - hp)
            {
                hero.SetGrepHP(hpMax - hp);
                return;
            }

            hero.SetGrepHP(newValue);
        }

        public static void SetGrepHP(this BattleHero hero, long value)
        {
            // Equal values return without writing. Any value is stored, with no event fired.
            if (value == hero.prop.GetValueNoCheck(CSPropIDType.GrepHp))
            {
                return;
            }
            hero.prop.SetValueNoCheck(CSPropIDType.GrepHp, value, false);
            
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                TraceLog.Trace("SetGrepHP:{0}", value);
            }
        }

        public static void SyncPosFacingFromAIMapActor(this BattleHero hero)
        {
            // Copies the actor's integer position and its facing back onto the hero.
            hero.posX = hero.MapActor.GetPosXInt();
            hero.posZ = hero.MapActor.GetPosZInt();
            hero.facing = hero.MapActor.Facing;
        }

        /// <summary>
        /// 获得召唤物数量
        /// </summary>
        public static int GetSelfSummonCount(this BattleHero hero)
        {
            // Summons count only while IsDead is false.
            return hero.summons.Count(h => !h.IsDead());
        }
    }
}
