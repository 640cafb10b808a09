using System;
using System.Collections.Generic;
using System.Linq;
using ProtoCSClass;
using Sog;

namespace GameLogic
{
    static class BattleHeroSvc
    {

        #region 基础

        public static bool IsSystemNpc(this BattleHero hero)
        {
            return (hero.heroType == HeroType.MagicField);
        }

        /// <summary>
        /// 判断两个英雄是否友军
        /// </summary>
        public static bool CheckIsFriend(BattleHero heroA, BattleHero heroB)
        {
            // A hero always counts as its own friend, even on the NPC side. Two different NPC-side
            // heroes are never friends.
            if (heroA.objId == heroB.objId)
                return true;
            return heroA.fightSide == heroB.fightSide && heroA.fightSide != (int)BattleSide.AllEnemy;
        }

        /// <summary>
        /// 获取阵营所有单位 
        /// </summary>
        public static List<BattleHero> GetHeroBySide(BattleObj battle, int side)
        {
            return GetHeroBySideUnsafe(battle, side);
        }

        /// <summary>
        /// 获取阵营所有单位[这个方法不能添加没有AI的逻辑]
        /// GetHeroBySide方法在AI,DoHero都会使用的，不能包含相应的逻辑
        /// </summary>
        static List<BattleHero> GetHeroBySideUnsafe(BattleObj battle, int side)
        {
            if (side == (int)BattleSide.SideA)
            {
                return battle.herosA;
            }
            else if (side == (int)BattleSide.SideB)
            {
                return battle.herosB;
            }
            else if (side == (int)BattleSide.AllEnemy)
            {
                return battle.pubEnemy;
            }
            return null;
        }

        #endregion

        #region 友军
        public static List<BattleHero> GetFriend(BattleObj battle, BattleHero self)
        {
            return AIHeroTargetSelect.HeroSelectNearHero(self, false, false, true);
        }

        public static List<BattleHero> GetAliveFriend(BattleObj battle, BattleHero self)
        {
            return AIHeroTargetSelect.HeroSelectNearHero(self, false, true, true);
        }

        public static List<BattleHero> GetAliveFriendNoSelf(BattleObj battle, BattleHero self)
        {
            return AIHeroTargetSelect.HeroSelectNearHero(self, false, true, false);
        }
        #endregion

        #region 敌军
        public static List<BattleHero> GetEnemy(BattleObj battle, BattleHero self)
        {
            return AIHeroTargetSelect.HeroSelectNearHero(self, true, false, false);
        }

        public static List<BattleHero> GetAliveEnemy(BattleObj battle, BattleHero self)
        {
            return AIHeroTargetSelect.HeroSelectNearHero(self, true, true, false);
        }

        public static BattleHero GetCommander(BattleObj battle, BattleHero self)
        {
            // Returns the first commander on the hero's initial side, or null when there is none.
            foreach (BattleHero commander in battle.commanderList)
            {
                if (commander.initSide == self.initSide)
                    return commander;
            }
            return null;
        }
        #endregion

        #region 碰撞检测
        /// <summary>
        /// 指定地点周围敌军个数
        /// </summary>
        public static int GetEnemyAroundPos(BattleObj battle, BattleHero hero, int x, int z, int radius)
        {
            int num = 0;
            List<BattleHero> list = GetAliveEnemy(battle, hero);
            foreach (var h in list)
            {
                // Heroes marked NoCalAroundPos are never counted. A hero counts when its model
                // circle overlaps the given circle.
                if (h.specialType != HeroSpecialType.NoCalAroundPos && ILMath.IsCollisionCircleCircle(x, z, radius, h.posX, h.posZ, h.ModelRadius))
                    num++;
            }
            return num;
        }

        /// <summary>
        /// 指定地点周围友军个数
        /// </summary>
        public static int GetFriendAroundPos(BattleObj battle, BattleHero hero, int x, int z, int radius)
        {
            int num = 0;
            List<BattleHero> list = GetAliveFriend(battle, hero);
            foreach (var h in list)
            {
                // The asking hero is never counted among its own friends.
                if (h == hero)
                    continue;
                if (ILMath.IsCollisionCircleCircle(x, z, radius, h.posX, h.posZ, h.ModelRadius))
                    num++;
            }
            return num;
        }
        #endregion

        #region 其它
        public static List<BattleHero> GetHeroByDescId(BattleObj battle, int descId)
        {
            return battle.creaturesMap.Values.Where(h => !h.isDead && h.DescId == descId).ToList();
        }

        public static List<BattleHero> GetHeroByColorType(BattleObj battle, int side, int color)
        {
            return battle.creaturesMap.Values.Where(h => !h.isDead && h.initSide == side && (int)GetHeroColorType(h) == color).ToList();
        }

        public static HeroColorType GetHeroColorType(BattleHero hero)
        {
            HeroStarDetail star = (HeroStarDetail)hero.star;
            switch (star)
            {
                case HeroStarDetail.Green:
                    return HeroColorType.Green;
                case HeroStarDetail.Blue_1:
                    return HeroColorType.Blue;
                case HeroStarDetail.Blue_2:
                    return HeroColorType.Blue;
                case HeroStarDetail.Purple_1:
                    return HeroColorType.Purple;
                case HeroStarDetail.Purple_2:
                    return HeroColorType.Purple;
                case HeroStarDetail.Gold_1:
                    return HeroColorType.Gold;
                case HeroStarDetail.Gold_2:
                    return HeroColorType.Gold;
                case HeroStarDetail.Gold_3:
                    return HeroColorType.Gold;
                case HeroStarDetail.Red_1:
                    return HeroColorType.Red;
                case HeroStarDetail.Red_2:
                    return HeroColorType.Red;
                case HeroStarDetail.Red_3:
                    return HeroColorType.Red;
            }
            // Star values not named above fall through to these numeric ranges; anything else is
            // None.
            if (13 <= (int)hero.star && (int)hero.star <= 17)
                return HeroColorType.Diamond;
            if (18 <= (int)hero.star && (int)hero.star <= 23)
                return HeroColorType.Black;
            return HeroColorType.None;
        }

        public static BattleHero GetHeroByObjID(BattleObj battle, uint objID, bool needAlive = true)
        {
            var hero = battle.GetHeroByObjId(objID);
            if (hero == null)
                return null;
            if (needAlive && hero.isDead)
                return null;
            return hero;
        }
        #endregion

        #region 伤害来源与伤害系数
        public static bool IsValidDmgInfluenceType(DamageInfluenceType infType)
        {
            // Valid influence types are 1 to 5, stored at data[type - 1]. For example, type 3 uses
            // data[2].
            if (0 < (int)infType && (int)infType < 6)
                return true;
            return false;
        }

        public static DamageInfluenceFactor GetDmgInfluenceFactor(this BattleHero hero, DamageInfluenceType infType)
        {
            if (IsValidDmgInfluenceType(infType))
                return hero.dmgInfluence.data[(int)infType - 1];
            return null;
        }

        public static bool AddDamageInfluence(this BattleHero hero, DamageInfluenceType infType, DamageInfluenceNode node)
        {
            DamageInfluenceFactor factor = GetDmgInfluenceFactor(hero, infType);
            if (factor == null)
            {
                hero.Battle.Error("BattleHeroSvc.AddDamageInfluence invalid opType {0}", infType);
                return false;
            }
            // New entries are refused once the list already holds more than 10.
            if (factor.infList.Count > 10)
            {
                hero.Battle.Error("BattleHeroSvc.AddDamageInfluence opType {0} too many, limit 10", infType);
                return false;
            }
            //检查是否有同ID的，有就多叠效果
            foreach (var exist in factor.infList)
            {
                // An entry with the same buff object and effect index is rejected, so each buff
                // effect adds at most one node.
                if (exist.buffObjId == node.buffObjId && exist.index == node.index)
                {
                    hero.Battle.Error("BattleHeroSvc.AddDamageInfluence {0} dumplicate buff {1} buffObj {2} effectIdx {3}", infType, node.buffId, node.buffObjId, exist.index);
                    return false;
                }
            }
            factor.infList.Add(node);
            return true;
        }

        public static void RemoveDamageInfluence(this BattleHero hero, DamageInfluenceType infType, uint buffObjId, int effectIdx)
        {
            DamageInfluenceFactor factor = GetDmgInfluenceFactor(hero, infType);
            if (factor == null)
            {
                hero.Battle.Error("BattleHeroSvc.RemoveDamageInfluence invalid opType {0}", infType);
                return;
            }
            // Only the last matching node is removed; AddDamageInfluence keeps at most one per
            // buff object and effect index.
            for (int i = factor.infList.Count - 1; i >= 0; --i)
            {
                DamageInfluenceNode exist = factor.infList[i];
                if (exist.buffObjId == buffObjId && exist.index == effectIdx)
                {
                    factor.infList.RemoveAt(i);
                    break;
                }
            }
        }

        public static bool IsAutoAction(BattleHero hero)
        {
            return false;
        }

        public static bool CheckDamageInfluenceCond(BattleHero self, BattleHero other, DamageInfluenceNode node)
        {
            // A node with no condition never matches. HpRateLessThan compares against the per
            // mille HP rate.
            if (node.cond == (int)DamageInfluenceCond.none)
                return false;
            switch (node.cond)
            {
                case (int)DamageInfluenceCond.targetId:
                    return other.objId == node.condParam1;
                case (int)DamageInfluenceCond.targetHpLessRate:
                    return BattleHeroExt.GetHpRate(other) < node.condParam1;
            }
            return false;
        }
        #endregion

        #region 属性
        public static int InitHeroProp(BattleObj battleObj, BattleHero hero)
        {
            if (HeroDescMgr.Instance.GetConfig(hero.heroInfo.Dbhero.DescId) == null)
                return -1;
            TreasureInfo treasureInfo = null;
            CommanderInfo commanderInfo = null;
            // Only sides A and B get treasure and commander data; any other side passes null for
            // both.
            if (hero.initSide == (int)BattleSide.SideA)
            {
                treasureInfo = battleObj.initBattleData.TreasureInfoA;
                commanderInfo = battleObj.initBattleData.CommanderInfoA;
            }
            else if (hero.initSide == (int)BattleSide.SideB)
            {
                treasureInfo = battleObj.initBattleData.TreasureInfoB;
                commanderInfo = battleObj.initBattleData.CommanderInfoB;
            }
            if (!CalculatePlayerPropUtils.CalculateHeroProp(ref hero.heroInfo, hero.prop, treasureInfo, commanderInfo, battleObj.initBattleData.ProvingGroundBlessLevel))
                return -1;

            return 0;
        }

        /// <summary>
        ///阵型属性加成
        /// </summary>
        /// <returns>属性加成列表</returns>
        public static List<IDValue32IL> TeamAddprop(List<int> heros, out int maxid)
        {
            maxid = 0;
            //未实现
            return new List<IDValue32IL>();

        }

        /// <summary>
        /// 阵型职业属性加成
        /// </summary>
        /// <param name="heros"></param>
        public static void HerosProfAddprop(List<BattleHero> heros)
        {
            List<int> ints = new List<int>();
            foreach (var hero in heros)
            {
                ints.Add(hero.DescId);
            }

            int maxid = 0;
            // TeamAddprop always returns an empty list, so this currently only fills HP to HpMax
            // and recomputes power.
            List<IDValue32IL> idValue32IL = TeamAddprop(ints, out maxid);
            foreach (var value in idValue32IL)
            {
                foreach (var hero in heros)
                {
                    hero.prop.AddValue((CSPropIDType)value.id, value.value, true);
                }
            }

            foreach (var hero in heros)
            {
                hero.prop.SetValueNoCheck(CSPropIDType.Hp, hero.prop.GetValueNoCheck(CSPropIDType.HpMax), true);
                hero.prop.power = CalculatePlayerPropUtils.CalculateHeroPower(hero.prop);
                hero.prop.m_Prop[(int)CSPropIDType.Power] = hero.prop.power;
                if (hero.fightInfo != null)
                    hero.fightInfo.Power = hero.prop.power;
            }
        }

        public static bool IsVaildProfType(int profType)
        {
            // Valid profession types are 0 to 6.
            return profType >= 0 && profType < 7;
        }
        #endregion

        #region 卡关计时
        public static bool SideHeroAllDead(BattleObj battle, BattleSide side)
        {
            foreach (var hero in GetHeroBySide(battle, (int)side))
            {
                if (!hero.IsDead())
                    return false;
            }
            return true;
        }

        public static void DeleteDeathHeroFromList(BattleObj battle, List<BattleHero> list)
        {
            // The loop runs backwards so RemoveAt does not skip the entry after a removed one.
            for (int i = list.Count - 1; i >= 0; --i)
            {
                BattleHero hero = list[i];
                if (hero.IsDead())
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        battle.Trace("BattleHeroSvc.DeleteDeathHeroFromList battle {0} hero {1}", battle.BattleId, hero.objId);
                    }

                    list.RemoveAt(i);
                }
            }
        }
        #endregion

        #region 伤害及治疗计算

        public static void HeroCastActiveSpell(BattleObj battle, SpellCastParam castParam, BattleSpell spell)
        {
            BattleHero hero = castParam.caster;
            // Instant spells do not start the shared attack cooldown.
            if (spell.isInstant == YesOrNoEnum.No)
            {
                BattleSpellCDSvc.SetSpellCommonCD(hero, hero.normalAttackCd);
            }
            //更新英雄方向
            if (BattleHeroExt.NeedTurnOnMoveAttack(hero) && spell.castOrientation == SpellCastOrientation.Target && castParam.caster != castParam.selectTarget && castParam.selectPosition != BattleHeroExt.GetPosition(castParam.caster))
            {
                Sog.Fixed64 facing = Sog.GameUtils.Vec3ToFacing((castParam.selectPosition.ToFixed64() - hero.MapActor.WorldPos).Normalized);
                hero.MapActor.SetFacing(facing);
                hero.facing = (int)(long)facing;
                hero.MapActor.SetAlignWithTarget(castParam.selectPosition.ToFixed64());
            }
            if (hero.heroType == HeroType.Hero && BattleSpellSvc.IsManualSpell(spell))
            {
                castParam.isHeroCastManualSpell = true;
                // Manual hero spells set the time at which the other-unit freeze ends: now plus
                // the spell's freezeOtherTime.
                hero._castSpellfreezeOtherTimeResumeTime = BattleObjExt.GetLogicTimeMs(battle) + spell.freezeOtherTime;
            }

            BattleSpellSvc.CastSpell(battle, castParam);
            //什么时机施放主动技能触发buff
            SpellBuffEvent.RemoveBuffOnEvent(battle, hero, BuffRemoveEvent.CastSpell, castParam.SpellId, castParam.CastSeq);
        }

        public static void OnHurt(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, HurtDataOne hurt)
        {
            if (hurt == null)
            {
                battle.Error("BattleHeroSvc.OnHurt battle {0} hero {1}-{2} hurt is null", battle.BattleId, target.objId, target.DescId);
                return;
            }
            hurt.attackId = castParam.AttackerId;
            uint hurtId = castParam.AttackerId;
            // DoDamageImmune returns 0 when the hit is immune. An immune hit stops here, before
            // any soul chain split, damage bearing or damage transfer.
            if (DoDamageImmune(battle, caster, target, castParam, hitIdx, hurtId, hurt) == 0)
            {
                hurt.newShield = BattleHeroExt.GetShieldValue(target);
                return;
            }
            if (target.soulChainCount > 0)
            {
                SoulChainData sc = null;
                foreach (var soul in battle.soulChains)
                {
                    if (soul.heroList.FirstOrDefault(h => h.objId == target.objId) != null)
                    {
                        sc = soul;
                        break;
                    }
                }
                // Only the first chain that contains the target is used, and a chain with a single
                // member does not split the hit.
                if (sc != null && sc.heroList.Count > 1)
                {
                    // Every member's share is rounded up by one. For example, 1000 damage over 3
                    // linked heroes gives 334 each, and 0 damage still gives 1 each. Dead members
                    // are skipped and their share is not handed to the others.
                    long dmg = hurt.damage / sc.heroList.Count + 1;
                    hurt.damage = dmg;
                    for (int i = 0; i < sc.heroList.Count; i++)
                    {
                        BattleHero other = sc.heroList[i];
                        if (other.objId == target.objId || other.IsDead())
                            continue;
                        HurtDataOne soulHurt = new HurtDataOne();
                        soulHurt.attackId = caster.objId;
                        soulHurt.targetId = other.objId;
                        soulHurt.spellId = sc.buffId;
                        soulHurt.spellLv = sc.buffLevel;
                        soulHurt.damage = (int)dmg;
                        soulHurt.damageType = hurt.damageType;
                        soulHurt.lostHpType = hurt.lostHpType;
                        soulHurt.type = (int)CSOpType.Hurt;
                        soulHurt.hitIdx = 1;
                        DoHurt(battle, caster, other, castParam, hitIdx, soulHurt);
                        battle.NotifyHurtOutput(soulHurt);
                    }
                }
            }

            BattleHero bearHero;
            HurtDataOne bearHurt;

            //承担伤害计算
            DoHurtBear(battle, caster, target, hurt, out bearHero, out bearHurt);

            // The damage is captured before DoHurt because DealHurt negates hurt.damage. It is
            // also captured after the soul chain split and after DoHurtBear, so damage transfer
            // uses the share this target actually took.
            long hurtDmg = hurt.damage;
            DoHurt(battle, caster, target, castParam, hitIdx, hurt);

            if (bearHero != null && bearHurt != null)
            {
                DoHurt(battle, caster, bearHero, castParam, hitIdx, bearHurt);
                BattleSpecialStatisticsSvc.StatistOnHurtByOther(bearHero, bearHurt);
                BattleObjExt.NotifyHurtOutput(battle, bearHurt);
            }

            // Transfers use the original caster as attacker and run through the full DoHurt steps
            // for each receiver.
            for (int i = 0; i < target.dmgTransferList.Count; i++)
            {
                IDValue32IL data = target.dmgTransferList[i];
                var other = GetHeroByObjID(battle, (uint)data.id);
                if (other != null)
                {
                    HurtDataOne data1 = new HurtDataOne();
                    data1.attackId = caster.objId;
                    data1.targetId = other.objId;
                    data1.spellId = hurt.spellId;
                    data1.spellLv = hurt.spellLv;
                    // dmgTransferList values are per mille of the target's damage. For example, a
                    // 1000 hit with value 250 sends 250 to the other hero. Only living heroes
                    // receive it, and each transfer is reported separately.
                    data1.damage = (int)(hurtDmg * data.value / 1000);
                    data1.damageType = hurt.damageType;
                    data1.lostHpType = hurt.lostHpType;
                    data1.type = (int)CSOpType.Hurt;
                    data1.hitIdx = 1;
                    DoHurt(battle, caster, other, castParam, hitIdx, data1);
                    BattleObjExt.NotifyHurtOutput(battle, data1);
                }
            }
        }

        /// <summary>
        /// DealHurt stores the hit as a negative hurt.damage, so every step after it in DoHurt
        /// (buff events, statistics, life steal, damage-to-shield) sees the damage as a negative
        /// number. The mainland script hook runs first and can still change the positive damage
        /// before it is applied.
        /// </summary>
        public static void DoHurt(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, HurtDataOne hurt)
        {
            ScriptMainlandBase script = battle.mainlandScript;
            if (script != null && script._OnDoHurt != null)
                script._OnDoHurt(battle, caster, target, hurt);

            DealHurt(battle, caster, target, castParam, hitIdx, hurt);

            RecordNewHurtTime(battle, caster, target);

            //伤害触发Buff
            SpellBuffEvent.OnHeroHurtEnemy(battle, caster, target, castParam, hitIdx, hurt.attackId, hurt);
            BattleSpellControl.OnHurt(battle, target, castParam, hurt);
            BattleEnergySvc.OnHurt(target, castParam, hurt);//承受伤害气血涨
            BattleStatisticSvr.OnHurt(battle, caster, target, hurt, castParam);
            BattleSpecialStatisticsSvc.OnHurt(battle, caster, target, hurt, castParam);

            DoHurtExtraBuff(caster, target, castParam);

            if (script != null && script._OnHurt != null)
                script._OnHurt(battle, caster, target, hurt);
            //磁控增伤器统计
            if (castParam.spellObj is BattleBuff)
            {
                BattleBuff buff = (BattleBuff)castParam.spellObj;
                //磁控站发生伤害统计
                if (buff.owner.heroType == HeroType.MagicField)
                {
                    BattleMagicFieldSvc.OnDamageEnemy(battle, buff.owner, buff);
                }
            }

            // beHurtHeros lists each attacker once.
            if (!target.beHurtHeros.Contains(caster.objId))
            {
                target.beHurtHeros.Add(caster.objId);
            }

            DoLifeSteal(battle, caster, target, castParam, hitIdx, hurt);

            DoDmgTransShield(battle, caster, hurt, hitIdx);
        }

        static void DealHurt(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, HurtDataOne hurt)
        {
            int spellId = 0;
            if (castParam != null)
                spellId = castParam.SpellId;
            // hurtMaxDmg caps a single hit only when it is positive.
            if (target.hurtMaxDmg > 0)
                hurt.damage = Math.Min(hurt.damage, target.hurtMaxDmg);
            // hurtSeq rises once per hurt or heal record on this target, immune records included.
            hurt.hurtSeq = target.hurtSeq++;
            hurt.initMaxhp = BattleHeroExt.GetInitHpMax(target);
            hurt.maxHp = target.prop.GetValueNoCheck(CSPropIDType.HpMax);
            hurt.grepHp = target.prop.GetValueNoCheck(CSPropIDType.GrepHp);
            hurt.hitIdx = hitIdx;
            hurt.effectPosX = target.posX;
            hurt.effectPosZ = target.posZ;
            // ILGmCmdSvc overrides run after the cap: smash type 1 forces a fixed large hit, while
            // type 2 or a target in safe mode forces exactly 1.
            int heroHurtType = ILGmCmdSvc.GetSmashType(caster);
            if (heroHurtType == 1)
            {
                hurt.damage = 9999999;
            }
            else if (heroHurtType == 2 || ILGmCmdSvc.IsSafeMode(target))
            {
                hurt.damage = 1;
            }
            if (hurt.damage < 0)
            {
                //玩家伤害回复必须大于等于0 policy change
                battle.Error("BattleHeroSvc.DealHurt battle {0} hero {1}-{2} invalid dmg {3}", battle.BattleId, target.objId, target.DescId, hurt.damage);
                hurt.damage = 0;
            }
            // A zero hit returns the target's current HP and shield unchanged, with no buff or
            // death handling in DealHurt.
            if (hurt.damage == 0)
            {
                hurt.newHp = target.prop.GetValueNoCheck(CSPropIDType.Hp);
                hurt.newShield = BattleHeroExt.GetShieldValue(target);
                hurt.grepHp = target.prop.GetValueNoCheck(CSPropIDType.GrepHp);
                hurt.effectPosX = target.posX;
                hurt.effectPosZ = target.posZ;
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BattleHeroSvc.DealHurt hero {0}-{1} damage 0", target.objId, target.DescId);
                }
                return;
            }
            long oldDamage = hurt.damage;
            // From here on hurt.damage holds the hit as a negative value, while oldDamage keeps
            // the positive amount still to be applied after shields. For example, a 1200 hit is
            // stored as -1200.
            hurt.damage = -1 * hurt.damage;

            long oldHp = target.prop.GetValueNoCheck(CSPropIDType.Hp);
            // A target already at zero HP only gets chgHp filled in. newHp, shield and death
            // handling are left as they are.
            if (oldHp <= 0)
            {
                hurt.chgHp = -oldDamage;
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BattleHeroSvc.DealHurt hero {0}-{1} damage {2} already dead", target.objId, target.DescId, hurt.chgHp);
                }

                return;
            }

            // When both the converting buff and its target shield buff are present, the whole
            // remaining hit becomes zero HP loss whatever the rate. The shield gain is recorded as
            // a positive chgShield.
            DoShieldBuffConvertDmgToShield(battle, caster, target, spellId, hitIdx, hurt, ref oldDamage);

            // lostHpType 1 skips shields entirely and goes straight to HP. lostHpType 2 below lets
            // shields absorb but never takes HP.
            if (hurt.lostHpType != 1)
            {
                DoShieldBuffAbsorbDamage(battle, caster, target, spellId, castParam, hitIdx, hurt, ref oldDamage);
            }

            // HP is read again after the shield steps, so the deadly check uses the HP value
            // current at this point.
            oldHp = target.prop.GetValueNoCheck(CSPropIDType.Hp);
            if (oldDamage > 0 && hurt.lostHpType != 2)
            {
                hurt.chgHp = -oldDamage;

                //判断是否伤害为致死性伤害，如果伤害致死，伤害处理为
                //会损失最大生命值的也要加进来
                bool isLostHpMax = CheckHeroNeedLostHpMax(battle, caster, target);
                long curHpMax = target.GetHpMax();

                bool isDeadlyHit = oldDamage >= oldHp;
                if (isLostHpMax)
                    isDeadlyHit = oldDamage >= curHpMax;
                // newHp is the signed HP change, not the resulting HP, and it is never below
                // -oldHp (or -HpMax).
                long newHp;
                if (isDeadlyHit)
                {
                    newHp = -oldHp;
                    if (isLostHpMax)
                        newHp = -curHpMax;

                    //致死伤害抵挡
                    if (target.spellExt.immuneDeadlyHitCount > 0)
                    {
                        //加1进行修正
                        newHp += 1;
                        target.spellExt.immuneDeadlyHitCount -= 1;
                        if (target.spellExt.immuneDeadlyHitCount <= 0)
                            SpellBuffSvc.RemoveBuff(battle, target, target.spellExt.immuneDeadlyHitBuffId, 0, BuffRemoveEvent.SpellRemove, spellId, hitIdx);
                    }
                }
                else
                {
                    newHp = -oldDamage;
                }

                if (isLostHpMax)
                {
                    BattleHeroExt.AddProp(target, CSPropIDType.HpMax, newHp);
                }
                else
                {
                    BattleHeroExt.AddProp(target, CSPropIDType.Hp, newHp);
                }
                DoPandaHealChain(target, castParam, newHp, hitIdx, isDeadlyHit);

                SpellBuffEvent.OnLostHp(battle, target, -newHp);

                // HurtAddGrepHpRate is per mille of HP lost. For example, losing 1000 at rate 50
                // adds 50 GrepHp.
                long grepHp = BattleHeroExt.GetPropNoCheck(target, CSPropIDType.HurtAddGrepHpRate);
                if (grepHp > 0)
                {
                    BattleHeroExt.AddGrepHP(target, -newHp * grepHp / 1000);
                }

                // Damage to a friend (or to oneself) counts toward neither the caster's totalHurt
                // nor the battle totals. TotalDamageHp only counts damage to side B in mainland
                // battles.
                if (!CheckIsFriend(caster, target))
                {
                    if (battle.initBattleData.Type == CSBattleType.Mainland && target.initSide == (int)BattleSide.SideB)
                    {
                        battle.battleStats.TotalDamageHp -= newHp;
                    }
                    //英雄输出伤害新增
                    caster.totalHurt -= newHp;

                }

                if (isDeadlyHit)
                {
                    //====================致死性伤害buff效果============================
                    SpellBuffEvent.ActiveBuffOnEvent(battle, target, BuffEffectEvent.DeadlyHit, 0);
                }
            }

            // This HP floor applies only for rates strictly between 0 and 1000. For example, HpMax
            // 10000 with minHpRateWin 300 sets HP to 3000 whenever the rate falls below it, and it
            // does so before the death check.
            if (target.minHpRateWin > 0 && target.minHpRateWin < 1000 && BattleHeroExt.GetHpRate(target) < target.minHpRateWin)
            {
                long hpValue = target.prop.GetValueNoCheck(CSPropIDType.HpMax) * target.minHpRateWin / 1000;
                target.prop.SetValueNoCheck(CSPropIDType.Hp, hpValue, true);
            }
            hurt.maxHp = target.prop.GetValueNoCheck(CSPropIDType.HpMax);
            hurt.newHp = target.prop.GetValueNoCheck(CSPropIDType.Hp);
            hurt.grepHp = target.prop.GetValueNoCheck(CSPropIDType.GrepHp);
            hurt.newShield = BattleHeroExt.GetShieldValue(target);

            if (castParam != null)
            {
                // On an HP or shield loss both chgHp and chgShield are negative, so the negated
                // sum is the positive damage landed.
                castParam.spellObj.TotalValidDamage += -1 * (hurt.chgHp + hurt.chgShield);
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleHeroSvc.DealHurt hero {0}-{1} damage {2} oldHp {3} chgHp {4} newHp {5}", target.objId, target.DescId, hurt.damage, oldHp, hurt.chgHp, hurt.newHp);
            }

            // Death is handled once only: a hero already marked dead is not passed to OnHeroDie
            // again.
            if (target.prop.GetValueNoCheck(CSPropIDType.Hp) <= 0 && !target.isDead)
            {
                OnHeroDie(battle, target, caster, castParam, hitIdx, false);
            }
        }

        static void DoPandaHealChain(BattleHero target, SpellCastParam castParam, long lostHp, int hitIdx, bool isDeadlyHit)
        {
            // The chain's enemy, friend and caster are read without null checks, so they must be
            // set whenever pandaHealChain is set.
            if (target.pandaHealChain == null || castParam == null)
                return;
            int healBuffId = target.pandaHealChain.effectBuffId;
            int healBuffLv = target.pandaHealChain.effectBuffLevel;
            BattleHero caster = target.pandaHealChain.caster;
            BattleHero enemy = target.pandaHealChain.enemy;
            BattleHero friend = target.pandaHealChain.friend;
            PandaHealChain pandaHealChain = target.pandaHealChain;
            // Damage to the linked enemy heals the living friend. A deadly hit on the friend
            // instead heals the friend from its own HpMax and then removes the chain buff from it.
            if (target.objId == enemy.objId && !friend.IsDead() && pandaHealChain.dmgToHealRate > 0)
            {//回复友方，友方只能是存活的
                // lostHp arrives as the negative HP change, so healHp starts negative and is made
                // positive after the heal modifiers. For example, -1000 at dmgToHealRate 200 with
                // caster Heal 100 and friend BeHeal 0 gives -220, which heals 220.
                long healHp = lostHp * pandaHealChain.dmgToHealRate / 1000;
                long casterHeal = caster.prop.GetValueNoCheck(CSPropIDType.Heal);
                long friendBeHeal = friend.prop.GetValueNoCheck(CSPropIDType.BeHeal);
                healHp = healHp * (1000 + casterHeal) * (1000 + friendBeHeal) / 1000000;
                healHp = Math.Abs(healHp);
                int logicMs = BattleObjExt.GetLogicTimeMs(target.Battle);
                if (pandaHealChain.secHealLimit > 0)
                {
                    // The per-second cap uses a window that restarts once more than 1000 ms have
                    // passed since it began. Each heal is clipped to what is left of secHealLimit
                    // in the current window, and a heal of 0 or less is dropped.
                    if (logicMs > pandaHealChain.curSecStartMs + 1000)
                    {
                        pandaHealChain.curSecStartMs = logicMs;
                        pandaHealChain.curSecHealTotal = 0;
                    }
                    healHp = Math.Min(healHp, pandaHealChain.secHealLimit - pandaHealChain.curSecHealTotal);
                    pandaHealChain.curSecHealTotal += healHp;
                }
                if (healHp <= 0)
                    return;

                HurtDataOne hurt = new HurtDataOne();
                hurt.targetId = friend.objId;
                hurt.hitIdx = hitIdx;
                hurt.effectPosX = friend.posX;
                hurt.effectPosZ = friend.posZ;
                hurt.spellId = healBuffId;
                hurt.spellLv = healBuffLv;
                hurt.damage = (int)healHp;
                hurt.hurtType = 1;
                hurt.type = (int)CSOpType.Hurt;
                OnHeal(target.Battle, caster, friend, castParam, hitIdx, hurt);
                BattleObjExt.NotifyHurtOutput(target.Battle, hurt);
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    target.Battle.Trace("BattleHeroSvc.DoPandaHealChain target is enemy, target {0}-{1} lostHp {2}, friend {3}-{4} healHp {5}", target.objId, target.DescId, lostHp, friend.objId, friend.DescId, healHp);
                }
            }
            else if (target.objId == friend.objId && isDeadlyHit && pandaHealChain.friendDeadlyHitHealRate > 0)
            {//受到致死伤害时友军回复生命
                long healHp = friend.prop.GetValueNoCheck(CSPropIDType.HpMax) * pandaHealChain.friendDeadlyHitHealRate / 1000;
                long casterHeal = caster.prop.GetValueNoCheck(CSPropIDType.Heal);
                long friendBeHeal = friend.prop.GetValueNoCheck(CSPropIDType.BeHeal);
                healHp = healHp * (1000 + casterHeal) * (1000 + friendBeHeal) / 1000000;
                HurtDataOne hurt = new HurtDataOne();
                hurt.targetId = friend.objId;
                hurt.hitIdx = hitIdx;
                hurt.effectPosX = friend.posX;
                hurt.effectPosZ = friend.posZ;
                hurt.spellId = castParam.spellObj.SpellId;
                hurt.spellLv = castParam.spellObj.Level;
                hurt.damage = healHp;
                hurt.hurtType = 1;
                hurt.type = (int)CSOpType.Hurt;
                OnHeal(target.Battle, caster, friend, castParam, hitIdx, hurt);
                BattleObjExt.NotifyHurtOutput(target.Battle, hurt);
                SpellBuffSvc.RemoveBuff(target.Battle, target, healBuffId, 0, BuffRemoveEvent.SpellRemove, castParam.SpellId);
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    target.Battle.Trace("BattleHeroSvc.DoPandaHealChain target is friend, target {0}-{1} lostHp {2}, friend {3}-{4} healHp {5}", target.objId, target.DescId, lostHp, friend.objId, friend.DescId, healHp);
                }
            }
        }

        static void DoPandaHealChainOnDie(BattleHero target, SpellCastParam castParam, int hitIdx)
        {
            if (target.pandaHealChain == null || target.pandaHealChain.enemyDieHealFriendRate == 0)
                return;
            PandaHealChain pandaHealChain = target.pandaHealChain;
            BattleHero friend = pandaHealChain.friend;
            if (target.objId == pandaHealChain.enemy.objId && !friend.IsDead())
            {//目标是enemy,友方存活
                // For example, a friend with HpMax 10000 and enemyDieHealFriendRate 100 gets 1000,
                // before the caster Heal and friend BeHeal modifiers.
                long healHp = friend.prop.GetValueNoCheck(CSPropIDType.HpMax) * pandaHealChain.enemyDieHealFriendRate / 1000;
                long casterHeal = pandaHealChain.caster.prop.GetValueNoCheck(CSPropIDType.Heal);
                long friendBeHeal = friend.prop.GetValueNoCheck(CSPropIDType.BeHeal);
                healHp = healHp * (1000 + casterHeal) * (1000 + friendBeHeal) / 1000000;
                HurtDataOne hurt = new HurtDataOne();
                hurt.targetId = friend.objId;
                hurt.hitIdx = hitIdx;
                hurt.effectPosX = friend.posX;
                hurt.effectPosZ = friend.posZ;
                hurt.spellId = castParam.spellObj.SpellId;
                hurt.spellLv = castParam.spellObj.Level;
                hurt.damage = (int)healHp;
                hurt.hurtType = 1;
                hurt.type = (int)CSOpType.Hurt;
                OnHeal(target.Battle, pandaHealChain.caster, friend, castParam, hitIdx, hurt);
                BattleObjExt.NotifyHurtOutput(target.Battle, hurt);
                SpellBuffSvc.RemoveBuff(target.Battle, target, pandaHealChain.effectBuffId, 0, BuffRemoveEvent.SpellRemove, castParam.SpellId);
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    target.Battle.Trace("BattleHeroSvc.DoPandaHealChainOnDie friend {0}-{1} healHp {2}", friend.objId, friend.DescId, healHp);
                }
            }
        }

        static void DoShieldBuffConvertDmgToShield(BattleObj battle, BattleHero caster, BattleHero target, int spellId, int hitIdx, HurtDataOne hurt, ref long damage)
        {
            var convertBuff = target.shieldBuff.FirstOrDefault(h => h.convertDmgToShieldBuffId > 0 && !h.needRemove);
            if (convertBuff == null)
                return;
            var shieldBuff = target.shieldBuff.FirstOrDefault(h => h.DescId == convertBuff.convertDmgToShieldBuffId && !h.needRemove);
            if (shieldBuff == null)
                return;
            // For example, a 1000 hit with convertDmgToShieldRate 400 adds 400 to the shield, and
            // the hit is cleared below.
            long homeShield = (long)convertBuff.convertDmgToShieldRate * damage / 1000;
            if (homeShield > 0)
            {
                hurt.chgShield = homeShield;
                shieldBuff.shieldRemain += homeShield;
            }
            damage = 0;
        }

        static void DoShieldBuffAbsorbDamage(BattleObj battle, BattleHero caster, BattleHero target, int spellId, SpellCastParam castParam, int hitIdx, HurtDataOne hurt, ref long damage)
        {
            if (damage == 0)
                return;
            // A shield with shieldType 0 absorbs every damage type; any other type only absorbs
            // matching damage. When a shield breaks it is removed and the next matching one takes
            // the rest.
            BattleBuff shieldBuff = target.shieldBuff.FirstOrDefault(h => ((h.shieldType == 0 || h.shieldType == hurt.damageType) && !h.needRemove && h.shieldRemain > 0));
            while (shieldBuff != null && damage > 0)
            {
                if (damage >= shieldBuff.shieldRemain)
                {
                    hurt.chgShield += -1 * shieldBuff.shieldRemain;
                    damage -= shieldBuff.shieldRemain;
                    shieldBuff.shieldRemain = 0;
                    SpellBuffEvent.OnBreakShield(battle, caster, target, castParam, hitIdx, hurt.attackId, shieldBuff.shieldType);

                    EffectTrigger data = BattleSpellSvc.CreateEffectTrigger(caster, target, castParam, hitIdx);
                    data.extraParam1 = shieldBuff.DescId;
                    data.extraParam2 = shieldBuff.Level;
                    SpellBuffSvc.RemoveBuffObj(battle, target, shieldBuff, 0, BuffRemoveEvent.SpellRemove, spellId, hitIdx, data);

                    shieldBuff = target.shieldBuff.FirstOrDefault(h => ((h.shieldType == 0 || h.shieldType == hurt.damageType) && !h.needRemove && h.shieldRemain > 0));
                }
                else
                {
                    hurt.chgShield += -1 * damage;
                    shieldBuff.shieldRemain -= damage;
                    // 按比例流失层数
                    if (shieldBuff.shieldLayerMax > 0)
                    {
                        // The layers left are the remaining value divided by shieldLayerMax,
                        // rounded up. For example, layerMax 100 and 250 remaining leaves 3 layers,
                        // so a shield at 5 layers loses 2.
                        long floorLayer = shieldBuff.shieldRemain / shieldBuff.shieldLayerMax;
                        if (shieldBuff.shieldRemain % shieldBuff.shieldLayerMax > 0)
                        {
                            floorLayer = floorLayer + 1;
                        }

                        if (floorLayer < shieldBuff.Layer)
                        {
                            EffectTrigger data = BattleSpellSvc.CreateEffectTrigger(caster, target, castParam, hitIdx);
                            data.extraParam1 = shieldBuff.DescId;
                            data.extraParam2 = shieldBuff.Level;
                            SpellBuffSvc.RemoveBuffObj(battle, target, shieldBuff, shieldBuff.Layer - (int)floorLayer, BuffRemoveEvent.SpellRemove, spellId, hitIdx, data);

                        }
                    }
                    else
                    {
                        battle.Error("BattleHeroSvc.DoShieldBuffAbsorbDamage shieldLayerMax is 0 caster {0}-{1} target {2}-{3} buff {4}-{5} shieldRemain  {6} shieldMax {7}",
                            caster.objId, caster.DescId, target.objId, target.DescId, shieldBuff.objId, shieldBuff.DescId,
                            shieldBuff.shieldRemain, shieldBuff.shieldMax);
                    }

                    // Setting damage to zero ends the loop, because the partly used shield covered
                    // the rest of the hit.
                    damage = 0;
                }
            }
        }

        //很像护盾，被治疗溢出，并不叠加护盾， 只抵消本次溢出的治疗
        static void DoBuffAbsorbHeal(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, HurtDataOne heal)
        {
            BattleBuff dissolveHealBuff = target.dissolveHealBuff.FirstOrDefault(h => !h.needRemove && h.dissolveHealRemain > 0);
            long healValue = heal.damage;
            while (dissolveHealBuff != null && healValue > 0)
            {
                long absorb = Math.Min(healValue, dissolveHealBuff.dissolveHealRemain);
                healValue -= absorb;
                dissolveHealBuff.dissolveHealRemain -= absorb;
                BuffEffectDissolveHeal.SynShowDissolveHealChange(battle, dissolveHealBuff, -1 * absorb);
                if (dissolveHealBuff.dissolveHealRemain <= 0)
                {
                    EffectTrigger data = BattleSpellSvc.CreateEffectTrigger(caster, target, castParam, hitIdx);
                    data.extraParam1 = dissolveHealBuff.DescId;
                    data.extraParam2 = dissolveHealBuff.Level;
                    SpellBuffSvc.RemoveBuffObj(battle, target, dissolveHealBuff, 0, BuffRemoveEvent.SpellRemove, 0, 0, data);
                    dissolveHealBuff = target.dissolveHealBuff.FirstOrDefault(h => !h.needRemove && h.dissolveHealRemain > 0);
                }
            }
            heal.damage = healValue;
        }

        static void DoLifeSteal(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, HurtDataOne hurt)
        {
            if (castParam.spellObj.CanLifeSteal <= 0)
                return;
            if (!BattleSpellSvc.WhetherDamageTriggerEffect(caster, target))
                return;
            long stealRate = caster.prop.GetValueNoCheck(CSPropIDType.Steal);
            int refStealRate = castParam.spellObj.LifeStealRate;
            int refStealRateOnCri = castParam.spellObj.LifeStealRateOnCri;
            if (BattleSpellSvc.IsNormalSpell(castParam.spellObj))
                stealRate += caster.prop.GetValueNoCheck(CSPropIDType.NorAtkStealRate);
            //加载temp Buff的Steal
            stealRate += castParam.ExtraSteal;
            //根据temp Buff钩子传入的条件激活Steal增量
            stealRate += GetTransCondProp(caster, target, CSPropIDType.Steal, castParam);
            //根据技能钩子effectSpell传入的条件激活Steal增量
            stealRate += BattleDamageCalc.GetRelativeProp(battle, caster, target, castParam, 0, CSPropIDType.Steal);
            // The steal rate is the spell's base rate plus the caster's Steal prop, the
            // normal-attack bonus, the temp buff value and both conditional hooks, all in per
            // mille.
            long stealRateTotle = refStealRate + stealRate;
            long stealAll = stealRateTotle;
            //暴击额外吸血
            if (hurt.isCrit == 1)
            {
                stealAll += refStealRateOnCri;
            }
            if (stealAll <= 0)
                return;

            long heal = 1000 + caster.prop.GetValueNoCheck(CSPropIDType.Heal);
            // Life steal is a self-heal, so the caster's own BeHeal is used and the target's is
            // not.
            long beHeal = 1000 + caster.prop.GetValueNoCheck(CSPropIDType.BeHeal);

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleHeroSvc.DoLifeSteal caster {0} baseSteal {1} heal {2} beHeal {3} spell {4}", caster.objId, stealRateTotle, heal, beHeal, castParam.SpellId);
            }

            // hurt.damage is negative after DealHurt, so value comes out negative, and the heal
            // branch flips it back to positive. For example, a 1000 hit stored as -1000, with
            // stealAll 100 and Heal and BeHeal both 0, gives value -1000*100*1000*1000/1e9 = -100,
            // which heals 100.
            long value = hurt.damage * stealAll * heal * beHeal / 1000000000;
            HurtDataOne hurtData = new HurtDataOne();
            hurtData.targetId = caster.objId;
            hurtData.hitIdx = hitIdx;
            hurtData.effectPosX = caster.posX;
            hurtData.effectPosZ = caster.posZ;
            hurtData.spellId = castParam.spellObj.SpellId;
            hurtData.spellLv = castParam.spellObj.Level;
            hurtData.type = (int)CSOpType.Hurt;
            if (HeroStateSvc.IsInState(target, HeroStateID.HealToDmg))
            {
                hurtData.damage = -1 * (int)value;
                hurtData.lostHpType = 0;
                hurtData.damageType = 0;
                DealHurt(battle, caster, target, castParam, hitIdx, hurtData);
            }
            else
            {
                hurtData.damage = -1 * (int)value;
                hurtData.damageType = 0;
                hurtData.hurtType = 2; //吸血的统计伤害
                DealHealData(battle, caster, caster, castParam, hitIdx, hurtData);
                //戮力同心统计吸血
                BattleSpecialStatisticsSvc.StatistSteal(caster, hurtData);
                // Only heal that passed the HP cap in DealHealData (overflowHeal) turns into a
                // shield.
                DoLifeStealOverflow(battle, caster, hurtData.overflowHeal);
            }
            BattleObjExt.NotifyHurtOutput(battle, hurtData);
        }

        static void DoLifeStealOverflow(BattleObj battle, BattleHero caster, long healValue)
        {
            if (healValue <= 0 || caster.overflowStealShield == null)
                return;
            OverflowStealShield stealShield = caster.overflowStealShield;
            // For example, an overflow of 500 with transRate 400 gives 200, before CalcShieldGain
            // adjusts it.
            long newShield = healValue * stealShield.transRate / 1000;
            newShield = SpellShieldGainSvc.CalcShieldGain(caster, newShield);
            if (newShield <= 0)
                return;
            SpellCastParam param = new SpellCastParam(battle.GenCastSpellSeq());
            param.caster = caster;
            param.spellObj = stealShield.srcBuff;
            //增加buff
            stealShield.shieldBuff = SpellEffectAddBuff.AddBuff(battle, caster, caster, stealShield.buffId, 1, 1, 0, param);
            if (stealShield.shieldBuff == null)
            {
                battle.Error("BattleHeroSvc.DoLifeStealOverflow AddBuff fail {0} hero {1} {2}", stealShield.buffId, caster.objId, caster.DescId);
                return;
            }
            long oldShield = stealShield.shieldBuff.shieldRemain;
            // The shield buff is added again on every overflow and then topped up from its current
            // value, capped at maxSheild when that is set. For example, 300 remaining plus 200 new
            // with a cap of 400 gives 400, and 100 is reported.
            long chgShield = stealShield.shieldBuff.shieldRemain + newShield;
            long max = chgShield;
            if (stealShield.maxSheild > 0)
            {
                max = stealShield.maxSheild;
                if (chgShield > stealShield.maxSheild)
                    chgShield = stealShield.maxSheild;
            }
            // Setting shieldLayerMax to the full maximum means the whole shield counts as one
            // layer when damage later wears it down.
            stealShield.shieldBuff.shieldLayerMax = max;
            stealShield.shieldBuff.shieldRemain = chgShield;
            stealShield.shieldBuff.shieldMax = max;
            stealShield.shieldBuff.shieldType = 0;
            long incShield = chgShield - oldShield;
            if (incShield > 0)
            {
                HurtDataOne shield = BuffEffectShield.MakeShieldData(caster, caster, stealShield.shieldBuff, incShield, stealShield.shieldBuff.shieldRemain);
                BattleObjExt.NotifyHurtOutput(battle, shield);
            }
        }

        static bool DoAbsorbDmgToSave(BattleObj battle, BattleHero caster, BattleHero target, HurtDataOne hurt)
        {
            bool isImmuneDmg = false;
            if (hurt.damage <= 0 || target.absorbDmgInfo == null)
                return isImmuneDmg;
            AbsorbDmgInfo absorbDmgInfo = target.absorbDmgInfo;
            BattleBuff buff = absorbDmgInfo.absorbDmgToSaveBuff;
            if (buff == null)
                return isImmuneDmg;
            if (!AbsorbDmgInfo.CheckCanAbsorbDmg(battle, caster, target, null, absorbDmgInfo))
                return isImmuneDmg;
            isImmuneDmg = absorbDmgInfo.immuneDmg;
            // For example, a 1000 hit at absorbDmgToSaveRate 300 stores 300, clamped to
            // absorbDmgMax when that is positive. The return value is the buff's immuneDmg flag,
            // and it only counts when the absorb conditions pass.
            long addDmg = hurt.damage * absorbDmgInfo.absorbDmgToSaveRate / 1000;
            absorbDmgInfo.absorbDmgValue += addDmg;
            if (absorbDmgInfo.absorbDmgMax > 0)
                absorbDmgInfo.absorbDmgValue = Math.Min(absorbDmgInfo.absorbDmgValue, absorbDmgInfo.absorbDmgMax);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleHeroSvc.DoAbsorbDmgToSave caster {0} target {1} AbsorbDmgToSaveRate {2} AbsorbDmgValue {3} AbsorbDmgMax {4} buff {5}",
                    caster.objId, target.objId, absorbDmgInfo.absorbDmgToSaveRate, absorbDmgInfo.absorbDmgValue, absorbDmgInfo.absorbDmgMax, buff.DescId);
            }

            return isImmuneDmg;
        }

        /// <summary>
        /// Returns 0 when the hit is immune and -1 when it is not. Immune damage still adds to
        /// totalImmuneDamage.
        /// </summary>
        static int CheckAndDoImmuneDamage(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, HurtDataOne hurt)
        {
            //检查伤害致死，吸收buff效果
            if (DoAbsorbDmgToSave(battle, caster, target, hurt) || HeroStateSvc.IsInState(target, HeroStateID.ImmuneDamage))
            {
                //有效伤害
                if (hurt.damage > 0)
                    target.totalImmuneDamage += hurt.damage;
                return 0;
            }
            // Count-based immunity only applies to active spells of type Spell whose range type
            // matches, unless the range type is SpellRangeNone or lower. Only hits at or above the
            // threshold use a charge.
            DmgImmuneEx dmgImmuneInfo = target.spellExt.dmgImmuneEx;
            if (dmgImmuneInfo.dmgImmuneCount <= 0)
                return -1;
            if (castParam.spellObj.Type != SpellObjType.Spell)
                return -1;
            SpellRangeType rangeType = dmgImmuneInfo.dmgImmuneSpellRangeType;
            BattleSpell spell = castParam.spellObj as BattleSpell;
            if (spell == null || !BattleSpellSvc.IsActiveSpell(spell) ||( rangeType > SpellRangeType.SpellRangeNone && rangeType != spell.RangeType))
                return -1;
            long immuneDmg = 0;
            //类型
            if (dmgImmuneInfo.dmgImmuneHpLimitType == 1)
            {
                // Type 1 makes the threshold per mille of HpMax. For example, HpMax 20000 with dmg
                // 100 means hits of 2000 or more are blocked.
                immuneDmg = target.prop.GetValueNoCheck(CSPropIDType.HpMax) * dmgImmuneInfo.dmg / 1000;
            }
            else
            {
                immuneDmg = dmgImmuneInfo.dmg;
            }
            if (hurt.damage < immuneDmg)
                return -1;
            dmgImmuneInfo.dmgImmuneCount -= 1;

            if (dmgImmuneInfo.dmgImmuneCount <= 0)
                SpellBuffSvc.RemoveBuff(battle, target, dmgImmuneInfo.dmgImmuneBuffId, 0, BuffRemoveEvent.SpellRemove, castParam.SpellId, hitIdx);
            SpellBuffEvent.ActiveBuffOnEvent(battle, target, BuffEffectEvent.DmgImmuneEx, 0);
            return 0;
        }

        static int DoDamageImmune(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, uint attackId, HurtDataOne hurt)
        {
            int res = CheckAndDoImmuneDamage(battle, caster, target, castParam, hitIdx, hurt);
            if (res != 0)
                return -1;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleHeroSvc.DoDamageImmune target {0} immune spell {1} hitIdx {2}", target.objId, castParam.SpellId, hitIdx);
            }
            // An immune hit is still reported, with the target's current HP and the Immuned state,
            // so it goes out like a normal record.
            hurt.hurtSeq = target.hurtSeq++;
            hurt.hitIdx = hitIdx;
            hurt.initMaxhp = BattleHeroExt.GetInitHpMax(target);
            hurt.maxHp = target.prop.GetValueNoCheck(CSPropIDType.HpMax);
            hurt.newHp = target.prop.GetValueNoCheck(CSPropIDType.Hp);
            hurt.grepHp = target.prop.GetValueNoCheck(CSPropIDType.GrepHp);
            hurt.effectPosX = target.posX;
            hurt.effectPosZ = target.posZ;
            hurt.specialState = (int)SpecialState.Immuned;

            return 0;
        }

        public static void OnDamageRebound(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, HurtDataOne reboundHurt)
        {
            // Caster and target are swapped: the hero that was hit deals the rebound back to the
            // caster. It goes straight to DealHurt with none of the DoHurt follow-up.
            DealHurt(battle, target, caster, castParam, 1, reboundHurt);
        }

        public static void OnHeal(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, HurtDataOne hurt)
        {
            hurt.hitIdx = hitIdx;
            DealHealData(battle, caster, target, castParam, hitIdx, hurt);
            SpellBuffEvent.OnSelfHealTarget(battle, caster, target, castParam, hitIdx, hurt);
        }

        static void DealHealData(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, HurtDataOne heal)
        {
            heal.attackId = castParam.AttackerId;
            heal.hurtSeq = target.hurtSeq++;
            heal.initMaxhp = BattleHeroExt.GetInitHpMax(target);
            heal.maxHp = target.prop.GetValueNoCheck(CSPropIDType.HpMax);
            heal.grepHp = target.prop.GetValueNoCheck(CSPropIDType.GrepHp);
            if (heal.damage < 0)
            {
                //玩家治疗必须大于等于0 policy change
                battle.Error("BattleHeroSvc.OnHeal battle {0} hero {1} invalid heal {2}", battle.BattleId, target.objId, heal.damage);
                heal.damage = 0;
            }
            //类型为治疗时先检查是是否有消溶治疗效果
            if (heal.damageType == 0)
            {
                DoBuffAbsorbHeal(battle, caster, target, castParam, hitIdx, heal);
            }
            if (heal.damage <= 0)
            {
                //伤害为0时属性不变
                heal.newShield = target.prop.GetValueNoCheck(CSPropIDType.Shield);
                heal.newHp = target.prop.GetValueNoCheck(CSPropIDType.Hp);
                heal.grepHp = target.prop.GetValueNoCheck(CSPropIDType.GrepHp);
                return;
            }
            long oldHp = target.prop.GetValueNoCheck(CSPropIDType.Hp);
            // A dead hero cannot be healed, and the record keeps only the fields filled in so far.
            if (oldHp <= 0)
            {
                //已死亡英雄无法被治疗
                battle.Error("BattleHeroSvc.OnHeal battle {0} hero {1} already dead", battle.BattleId, target.objId);
                return;
            }
            //如果是类型为治疗
            if (heal.damageType == 0)
            {
                heal.chgHp = heal.damage;
                heal.newHp = oldHp + heal.damage;
                // Heal beyond the HpMax snapshot is kept in overflowHeal for the life steal
                // shield. SetHp runs only when HP actually rises.
                if (heal.newHp > heal.maxHp)
                {
                    heal.overflowHeal = heal.newHp - heal.maxHp;
                    heal.newHp = heal.maxHp;
                }
                //生命属性升高才调用setHP
                if (heal.newHp > oldHp)
                {
                    BattleHeroExt.SetHp(target, heal.newHp);
                }
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BattleHeroSvc.OnHeal hero {0} heal {1} oldHp {2} newHp {3}", target.objId, heal.damage, oldHp, heal.newHp);
                }
            }
            heal.newHp = target.prop.GetValueNoCheck(CSPropIDType.Hp);
            heal.grepHp = target.prop.GetValueNoCheck(CSPropIDType.GrepHp);
            heal.newShield = BattleHeroExt.GetShieldValue(target);
            heal.effectPosX = target.posX;
            heal.effectPosZ = target.posZ;

            BattleStatisticSvr.OnHeal(battle, caster, heal);
        }

        public static void OnHeroDie(BattleObj battle, BattleHero hero, BattleHero caster, SpellCastParam castParam, int hitIdx, bool skipKillEnergy)
        {
            int spellId = 0;
            if (castParam != null)
                spellId = castParam.SpellId;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleHeroSvc.OnHeroDie hero {0}-{1} caster {2}-{3} spell {4} hitIdx {5}", hero.objId, hero.DescId, caster.objId, caster.DescId, spellId, hitIdx);
            }

            // SetDead runs first, so every death hook below already sees the hero as dead. The
            // panda chain heal runs before the linked-hero and buff death events.
            hero.SetDead();
            //更新英雄攻速信息
            BattleLogicUpdate.UpdateAtkSpeedInfo(hero);

            DoPandaHealChainOnDie(hero, castParam, hitIdx);//熊猫的被动技能发动

            SpellBuffSvc.DealLinkHeroDead(battle, hero);

            // 敌方死亡时触发Buff
            SpellBuffEvent.OnHeroDie(battle, hero, caster, castParam, hitIdx);

            // 法术死亡触发法术
            BattleSpellControl.OnHeroDie(battle, hero);

            if (!skipKillEnergy)
                BattleEnergySvc.OnKillEnemy(caster, hero);

            BattleRelic.OnHeroDie(battle, hero, caster);

            ScriptMainlandBase script = battle.mainlandScript;
            if (script != null && script._OnHeroDie != null)
                script._OnHeroDie(battle, hero, caster, castParam, hitIdx);

            BattleStatisticSvr.OnHeroDie(battle, hero, caster);
            BattleSpecialStatisticsSvc.OnHeroDie(battle, hero, caster);
        }

        #endregion

        #region 被动技能
        public static void HeroCastPassiveSpell(BattleObj battle, BattleHero hero)
        {
            foreach (BattleSpell spell in hero.passiveSpellList)
            {
                if (BattleSpellSvc.ForbiddenInThisMainland(battle, spell))
                    continue;

                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BattleHeroSvc.HeroCastPassiveSpell hero {0}-{1} spell {2}", hero.objId, hero.DescId, spell.DescId);
                }

                //被动技施放器
                SpellCastParam castParam = new SpellCastParam(battle.GenCastSpellSeq());
                castParam.caster = hero;
                castParam.spellObj = spell;
                castParam.selectTarget = hero;
                castParam.selectPosition = new Vector3IntFloat() { x = hero.posX, z = hero.posZ };

                BattleSpellSvc.CastSpell(battle, castParam);
            }
            // 战斗开始时刷新属性
            BattlePropCalcSvc.InitStartProp(battle, hero);
        }
        #endregion

        #region 距离判断

        public static bool IsFullHp(BattleHero hero)
        {
            // The HP rate is per mille, so 1000 means full.
            return BattleHeroExt.GetHpRate(hero) == 1000;
        }

        public static int GetModelRadiusGridMode(BattleHero hero)
        {
            // In grid mode, any model radius up to 900 counts as 400.
            if (hero.ModelRadius <= 900)
                return 400;
            return hero.ModelRadius;
        }

        public static int GetHeroAttackDist(BattleHero hero)
        {
            if (hero.normalSpell == null)
                return 0;
            return BattleSpellSvc.GetSpellMaxDist(hero, hero.normalSpell);
        }

        public static bool InAttackRange(BattleHero caster, BattleHero target)
        {
            long dist = BattleMapSvc.GetDistanceSqr(caster, target);
            // Compared squared and strictly. For example, attack distance 300 and target radius
            // 100 give a limit of 160000 on the squared distance.
            long range = BattleHeroSvc.GetHeroAttackDist(caster) + target.ModelRadius;
            if (range * range > dist)
                return true;
            return false;
        }

        #endregion

        #region 锁魂处理
        public static void DoSoulChainDamageShare(BattleObj battle)
        {
            MergeSoulChain(battle);
            if (battle.soulChainCtx.Count == 0)
                return;
            List<SoulChainContext> ctxList = new List<SoulChainContext>();
            foreach (var ctx in battle.soulChainCtx)
            {
                SoulChainData sc = null;
                foreach (var soul in battle.soulChains)
                {
                    if (soul.heroList.FirstOrDefault(h => h.objId == ctx.target.objId) != null)
                    {
                        sc = soul;
                        break;
                    }
                }
                if (sc == null || sc.heroList.Count == 0)
                {
                    battle.Error("BattleHeroSvc.DoSoulChainDamageShare hero {0}-{1} chain count {2} not in any soul chain", ctx.target.objId, ctx.target.DescId, ctx.target.soulChainCount);
                    //孤儿伤害处理
                    DoHurt(ctx.battle, ctx.caster, ctx.target, ctx.castParam, ctx.hitIdx, ctx.hurt);
                    continue;
                }

                // Queued hits are split with the same round-up-by-one share as OnHurt, over every
                // chain member, the target and dead members included. A target outside every chain
                // takes its hit whole.
                long dmg = ctx.hurt.damage / sc.heroList.Count + 1;
                foreach (var hero in sc.heroList)
                {
                    ctxList.Add(new SoulChainContext()
                    {
                        battle = battle,
                        castParam = ctx.castParam,
                        caster = ctx.caster,
                        target = hero,
                        hurt = new HurtDataOne()
                        {
                            spellId = ctx.hurt.spellId,
                            spellLv = ctx.hurt.spellLv,
                            damage = dmg,
                            damageType = ctx.hurt.damageType,
                            lostHpType = ctx.hurt.lostHpType,
                            type = (int)CSOpType.Hurt,
                            hitIdx = 1
                        },
                        hitIdx = ctx.hitIdx
                    });
                }
            }
            //合并相同的伤害
            List<SoulChainContext> showCtxList = new List<SoulChainContext>();
            foreach (var ctx in ctxList)
            {
                if (showCtxList.FirstOrDefault(c => c.caster.objId == ctx.caster.objId && c.target.objId == ctx.target.objId && c.castParam.SpellId == ctx.castParam.SpellId) == null)
                {
                    showCtxList.Add(ctx);
                }
            }
            foreach (var sequeued in showCtxList)
            {
                long sequeuedDamage = 0;
                foreach (var dmg in ctxList)
                {
                    if (sequeued.caster.objId == dmg.caster.objId && sequeued.target.objId == dmg.target.objId && sequeued.castParam.SpellId == dmg.castParam.SpellId)
                    {
                        sequeuedDamage += dmg.hurt.damage;
                    }
                }
                sequeued.hurt.damage = sequeuedDamage;
                DoHurt(sequeued.battle, sequeued.caster, sequeued.target, sequeued.castParam, sequeued.hitIdx, sequeued.hurt);
            }

            // The queue is cleared after every share has been dealt, so each queued hit is applied
            // once.
            battle.soulChainCtx.Clear();
        }

        static void MergeSoulChain(BattleObj battle)
        {
            if (!battle.hasNewSoulChain)
                return;
            // Merging only runs after a new chain was added. It clears casterId, buffId and
            // buffLevel on every chain, so shares from a merged chain are then reported with
            // spellId 0 from OnHurt.
            battle.hasNewSoulChain = false;
            foreach (SoulChainData soul in battle.soulChains)
            {
                soul.casterId = 0;
                soul.buffId = 0;
                soul.buffLevel = 0;
            }
            //优化：只有一个链接的匹配环过滤
            if (battle.soulChains.Count <= 1)
                return;
            //优化：只有两个链接的匹配环过滤
            if (battle.soulChains.Count == 2)
            {
                MergeIntersectSoulChain2(battle);
                return;
            }
            //优化：只有3个链接的匹配环过滤
            if (battle.soulChains.Count == 3)
            {
                MergeIntersectSoulChain3(battle);
                return;
            }
            //n个链接的匹配环过滤
            MergeIntersectSoulChainN(battle);
        }
        static void MergeIntersectSoulChain2(BattleObj battle)
        {
            if (battle.soulChains.Count != 2)
                return;
            SoulChainData data0 = battle.soulChains[0];
            SoulChainData data1 = battle.soulChains[1];
            if (data0.heroList.Intersect(data1.heroList).Any())
            {
                data0.heroList.AddRange(data1.heroList.Except(data0.heroList).ToList());
                battle.soulChains.RemoveAt(1);
            }
        }
        static void MergeIntersectSoulChain3(BattleObj battle)
        {
            if (battle.soulChains.Count != 3)
                return;
            SoulChainData data0 = battle.soulChains[0];
            SoulChainData data1 = battle.soulChains[1];
            SoulChainData data2 = battle.soulChains[2];
            // The pairs are merged in the order 1-2, 0-2, 0-1, so a chain that only touches chain
            // 1 still reaches chain 0 through chain 1. Emptied chains are dropped at the end.
            if (data1.heroList.Intersect(data2.heroList).Any())
            {
                data1.heroList.AddRange(data2.heroList.Except(data1.heroList).ToList());
                data2.heroList.Clear();
            }
            if (data0.heroList.Intersect(data2.heroList).Any())
            {
                data0.heroList.AddRange(data2.heroList.Except(data0.heroList).ToList());
                data2.heroList.Clear();
            }
            if (data0.heroList.Intersect(data1.heroList).Any())
            {
                data0.heroList.AddRange(data1.heroList.Except(data0.heroList).ToList());
                data1.heroList.Clear();
            }

            for (int i = battle.soulChains.Count - 1; i >= 0; --i)
            {
                if (battle.soulChains[i].heroList.Count == 0)
                    battle.soulChains.RemoveAt(i);
            }
        }
        /// <summary>
        /// Compares lists element by element; when one list is a prefix of the other, the shorter
        /// sorts first.
        /// </summary>
        static int SortSoulIndexer(List<int> a, List<int> b)
        {
            int i = 0;
            while (i < a.Count && i < b.Count)
            {
                if (a[i] < b[i])
                    return -1;
                if (a[i] > b[i])
                    return 1;
                ++i;
            }
            if (a.Count < b.Count)
                return -1;
            if (a.Count != b.Count)
                return 1;
            return 0;
        }
        static void MergeIntersectSoulChainN(BattleObj battle)
        {
            // Each hero maps to the chain indices it belongs to, in ascending order, because i
            // only grows.
            Dictionary<uint, List<int>> heroToChainMap = new Dictionary<uint, List<int>>();
            for (int i = 0; i < battle.soulChains.Count; ++i)
            {
                SoulChainData scd = battle.soulChains[i];
                foreach (BattleHero hero in scd.heroList)
                {
                    List<int> chainList;
                    if (heroToChainMap.TryGetValue(hero.objId, out chainList))
                    {
                        chainList.Add(i);
                    }
                    else
                    {
                        heroToChainMap.Add(hero.objId, new List<int>() { i });
                    }
                }
            }
            List<List<int>> chainIndexer = heroToChainMap.Values.ToList();
            // Sorting the lists in lexicographic order, shorter prefix first, handles lower chain
            // indices first, so a group's representative is its smallest index.
            chainIndexer.Sort((a, b) => { return SortSoulIndexer(a, b); });
            int[] scdMap = new int[battle.soulChains.Count];
            for (int i = 0; i < scdMap.Length; ++i)
                scdMap[i] = -1;
            // scdMap holds each chain's representative. For example, chains 0:{A,B}, 1:{B,C},
            // 2:{D} give the lists [0],[0,1],[1],[2] and the map 0,0,0,2, so chain 1 merges into 0
            // and D stays alone.
            for (int i = 0; i < chainIndexer.Count; ++i)
            {
                List<int> scdIndexer = chainIndexer[i];
                if (scdIndexer.Count == 1)
                {
                    if (scdMap[scdIndexer[0]] == -1)
                        scdMap[scdIndexer[0]] = scdIndexer[0];
                }
                else
                {
                    int minIdx = int.MaxValue;
                    for (int j = 0; j < scdIndexer.Count; ++j)
                    {
                        int scdIdx = scdIndexer[j];
                        if (scdMap[scdIdx] != -1 && scdMap[scdIdx] < minIdx)
                            minIdx = scdMap[scdIdx];
                    }
                    // When no chain in the list has a representative yet, all of them take the
                    // list's first, and smallest, index. Otherwise they all join the smallest
                    // representative already assigned.
                    if (minIdx == int.MaxValue)//无下标
                    {
                        for (int j = 0; j < scdIndexer.Count; ++j)
                        {
                            int scdIdx = scdIndexer[j];
                            scdMap[scdIdx] = scdIndexer[0];
                        }
                    }
                    else//已有下标
                    {
                        for (int j = 0; j < scdIndexer.Count; ++j)
                        {
                            int scdIdx = scdIndexer[j];
                            int oldIdx = scdMap[scdIdx];
                            if (oldIdx != -1 && oldIdx != minIdx)
                            {
                                for (int k = 0; k < scdMap.Length; ++k)
                                {
                                    if (scdMap[k] == oldIdx)
                                        scdMap[k] = minIdx;
                                }
                            }
                            scdMap[scdIdx] = minIdx;
                        }
                    }
                }
            }
            // Each chain whose representative is another index moves its heroes, without
            // duplicates, into that chain and is left empty for removal.
            for (int i = 0; i < scdMap.Length; ++i)
            {
                if (scdMap[i] != i)
                {
                    List<BattleHero> mergeTo = battle.soulChains[scdMap[i]].heroList;
                    mergeTo.AddRange(battle.soulChains[i].heroList.Except(mergeTo).ToList());
                    battle.soulChains[i].heroList.Clear();
                }
            }
            for (int i = battle.soulChains.Count - 1; i >= 0; --i)
            {
                if (battle.soulChains[i].heroList.Count == 0)
                    battle.soulChains.RemoveAt(i);
            }
        }
        #endregion

        #region 分担伤害
        public static void DoHurtBear(BattleObj battle, BattleHero caster, BattleHero target, HurtDataOne hurt, out BattleHero bearHero, out HurtDataOne bearHurt)
        {
            bearHero = null;
            bearHurt = null;

            if (target.dmgBear == null)
                return;
            // With the default needAlive, a dead or missing bearer leaves the hit unchanged.
            bearHero = GetHeroByObjID(battle, target.dmgBear.targetObjId);
            if (bearHero == null)
                return;
            // tramRate is the per mille the target keeps, and the rest goes to the bearer. For
            // example, a 1000 hit with tramRate 300 gives the bearer 700 and leaves the target
            // 300. The target always keeps at least 1, so with tramRate 0 the total dealt is one
            // more than the hit.
            long bearDmg = (long)hurt.damage * (1000 - target.dmgBear.tramRate) / 1000;
            hurt.damage -= (int)bearDmg;
            //最小值修正
            hurt.damage = Math.Max(1, hurt.damage);
            bearHurt = new HurtDataOne();
            bearHurt.attackId = target.objId;
            bearHurt.targetId = bearHero.objId;
            bearHurt.spellId = target.dmgBear.spellId;
            bearHurt.spellLv = target.dmgBear.spellLevel;
            bearHurt.damage = (int)bearDmg;
            bearHurt.damageType = hurt.damageType;
            bearHurt.lostHpType = hurt.lostHpType;
            bearHurt.type = (int)CSOpType.Hurt;
            bearHurt.hitIdx = 1;
        }

        public static void DoDmgTransShield(BattleObj battle, BattleHero caster, HurtDataOne hurt, int hitIdx)
        {
            //先判断是否有标志位,没有就直接返回
            if (!(caster.doDmgToShield))
                return;
            //判断是否生效判断buff
            BattleBuff homeBuff = caster.buffList.FirstOrDefault(buff => (buff.causeDmgAddShieldBuffId > 0 && !buff.needRemove));
            if (homeBuff == null)
                return;
            int homeRate = homeBuff.causeDmgAddShieldRate;
            int homeBuffId = homeBuff.causeDmgAddShieldBuffId;
            // Only hits that actually took HP (chgHp below zero) feed the shield, so a hit fully
            // absorbed by shields adds nothing.
            if (homeRate <= 0 || hurt.chgHp >= 0 || homeBuffId <= 0)
                return;
            // hurt.damage is already negative here, because this runs after DealHurt, so it is
            // negated to get a positive amount. For example, a 2000 hit with homeRate 100 adds 200
            // to both the shield's remaining value and its maximum.
            long value = (-1) * hurt.damage * homeRate / 1000;
            if (value <= 0)
                return;
            BattleBuff buff = caster.shieldBuff.FirstOrDefault(h => h.DescId == homeBuffId && !h.needRemove);
            if (buff == null)
                return;
            buff.shieldRemain += (int)value;
            buff.shieldMax += (int)value;

            HurtDataOne shield = BuffEffectShield.MakeShieldData(caster, caster, buff, value, buff.shieldRemain);
            battle.NotifyHurtOutput(shield);
        }
        #endregion

        #region 被致命伤
        public static bool CheckHeroNeedLostHpMax(BattleObj battle, BattleHero caster, BattleHero target)
        {
            if (target.loseHpMaxDatas != null && target.loseHpMaxDatas.Count > 0)
            {
                for (int i = 0; i < target.loseHpMaxDatas.Count; i++)
                {
                    LoseHpMaxData data = target.loseHpMaxDatas[i];
                    if (SpellConditionSvc.CheckCasterTargetCondition(battle, caster, target, data.ConditionType, data.Param1, data.Param2))
                        return true;
                }
            }
            return false;
        }
        #endregion
        #region 生存判断
        /// <summary>
        /// RemoveHero only marks the hero dead and fires SelfDie. It skips the kill energy, relic,
        /// script and statistics hooks that OnHeroDie runs, and a hero already dead is left alone.
        /// </summary>
        public static void RemoveHero(BattleHero hero, HeroDieReson dieReson)
        {
            if (hero.isDead)
                return;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                hero.Battle.Trace("BattleHeroSvc.RemoveHero  hero {0}-{1}", hero.objId, hero.DescId);
            }
            hero.SetDead();
            //更新英雄攻速信息
            BattleLogicUpdate.UpdateAtkSpeedInfo(hero);
            SpellBuffEvent.ActiveBuffOnEvent(hero.Battle, hero, BuffEffectEvent.SelfDie, (int)dieReson);
        }
        #endregion

        #region 属性添加额外修改
        public static void OnAddProp(BattleHero hero, long propId, long chgVal, BattleBuff buff, bool showCli)
        {
            //触发加成属性变化才执行修改
            if (!IsPropChgTriggerEvent((CSPropIDType)propId))
                return;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                hero.Battle.Trace("BattleHeroSvc.OnAddProp hero {0}-{1} prop {2} chgVal {3} spellId {4}", hero.objId, hero.DescId, propId, chgVal, buff.SpellId);
            }

            AddExtraProp(hero, propId, chgVal, buff, showCli);

            SpellBuffEvent.OnBuffAddProp(hero, propId, chgVal);
        }

        public static bool IsPropChgTriggerEvent(CSPropIDType propId)
        {
            // Only these two props trigger extra prop changes and OnBuffAddProp.
            if (propId == CSPropIDType.TotalAtkSpeedRate || propId == CSPropIDType.TotalRateAtk)
                return true;
            return false;
        }

        static void AddExtraProp(BattleHero hero, long propId, long chgVal, BattleBuff buff, bool showCli)
        {
            foreach (HeroPropChgData data in hero.heroPropChgList)
            {
                if (data.srcPropId == propId)
                {
                    bool cond = false;
                    //条件判断和作用目标
                    if (data.cond == 1)
                    {
                        // Condition 1 fires only for a positive change from a buff cast by a
                        // friendly hero other than this one. Any other condition value never
                        // fires.
                        cond = CheckIsFriend(buff.caster, hero) && buff.caster.objId != hero.objId && chgVal > 0;
                    }
                    if (cond)
                    {
                        long chgValAdd = 0;
                        if (data.rule == 1)
                        {
                            // Rule 1 is per mille. For example, a change of 200 with ruleParam1
                            // 500 adds 100 to the target prop.
                            chgValAdd = chgVal * data.ruleParam1 / 1000;
                        }

                        if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                        {
                            hero.Battle.Trace("BattleHeroSvc.AddExtraProp hero {0}-{1} srcProp {2} chgVal {3} targetProp {4} chgVal {5}",
                                hero.objId, hero.DescId, propId, chgVal, data.targetPropId, chgValAdd);
                        }
                        if (chgValAdd != 0)
                        {
                            // The show buff is picked only while no node exists yet, so it is
                            // created just for the first trigger of this entry.
                            int showBuff = data.chgPropList.Count == 0 ? GetShowBuffIdByPropId(data.targetPropId) : 0;
                            HeroPropChgNode node = null;
                            foreach (HeroPropChgNode n in data.chgPropList)
                            {
                                if (n.triggerBuffId == buff.DescId)
                                {
                                    node = n;
                                    break;
                                }
                            }
                            if (node == null)
                            {
                                node = new HeroPropChgNode();
                                node.triggerBuffId = buff.DescId;
                                data.chgPropList.Add(node);
                            }
                            BattleHeroExt.AddProp(hero, (CSPropIDType)data.targetPropId, chgValAdd);
                            // One node per triggering buff adds up the target prop changes and
                            // takes the latest buff's remaining time.
                            node.targetPropChgVal += chgValAdd;
                            node.remainTime = buff.remainTime;

                            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                            {
                                hero.Battle.Trace("BattleHeroSvc.AddExtraProp hero {0}-{1} prop {2} chgVal {3} new {4} chgPropList num {5}",
                                    hero.objId, hero.DescId, (CSPropIDType)data.targetPropId, chgValAdd, hero.prop.GetValue((CSPropIDType)data.targetPropId), data.chgPropList.Count);
                            }


                            if (showCli)
                            {
                                BattleObjExt.NotifyPropChangeOutput(hero.Battle, hero.objId, data.targetPropId, chgValAdd);
                            }
                            if (showBuff > 0)
                            {
                                //新添加属性加成buff用来表现
                                SpellCastParam param = new SpellCastParam(hero.Battle.GenCastSpellSeq());
                                param.caster = hero;
                                SpellBuffCreator.CreateBuff(hero.Battle, hero, hero, showBuff, 1, 1, buff.remainTime, param);
                            }
                        }
                    }
                }
            }
        }
        static int GetShowBuffIdByPropId(int propId)
        {
            // Only this one prop id has a show buff; all others return 0.
            if (propId == 100)
                return 120;
            return 0;
        }
        #endregion

        #region 伤害来源打点
        public static void RecordNewHurtTime(BattleObj battle, BattleHero caster, BattleHero target)
        {
            int curMs = BattleObjExt.GetLogicTimeMs(battle);
            int hurtTime;
            if (target.hurtTimeMap.TryGetValue(caster.objId, out hurtTime))
            {
                // Keeps the latest hit time from each attacker.
                target.hurtTimeMap[caster.objId] = Math.Max(curMs, hurtTime);
            }
            else
            {
                target.hurtTimeMap.Add(caster.objId, curMs);
            }
        }
        #endregion

        #region 额外BUFF
        public static void DoHurtExtraBuff(BattleHero caster, BattleHero target, SpellCastParam castParam)
        {
            if (castParam == null || castParam.transParam == null
                || castParam.transParam.extraBuffInfo == null || castParam.transParam.extraBuffInfo.Count == 0)
                return;
            List<TransExtraBuff> infoList = castParam.transParam.extraBuffInfo;
            for (int i = 0; i < infoList.Count; i++)
            {
                TransExtraBuff info = infoList[i];
                // Each extra buff is added to a target at most once per cast, tracked in
                // addHeroes.
                if (!info.addHeroes.Contains(target.objId))
                {
                    info.addHeroes.Add(target.objId);
                    SpellEffectAddBuff.AddBuff(caster.Battle, caster, target, info.buffId,
                        info.buffLevel, info.buffLayer, info.buffTime, castParam);
                }
            }
        }

        public static long GetTransCondProp(BattleHero caster, BattleHero target, CSPropIDType propId, SpellCastParam castParam)
        {
            if (castParam == null || castParam.transParam == null)
                return 0;
            List<TransCondAddProp> infoList = null;
            // Only Steal has conditional additions; any other prop gives 0.
            if (propId == CSPropIDType.Steal)
                infoList = castParam.transParam.condAddSteal;
            if (infoList == null || infoList.Count == 0)
                return 0;
            long totle = 0;
            for (int i = 0; i < infoList.Count; i++)
            {
                TransCondAddProp info = infoList[i];
                if (SpellConditionSvc.CheckCasterTargetCondition(caster.Battle, caster, target, info.conditionType,
                    info.condParam1, info.condParam2, castParam))
                    totle += info.value;
            }
            return totle;
        }
        #endregion
    }

}
