using System;
using System.Collections.Generic;
using Sog;
using ProtoCSClass;
using System.Linq;

namespace GameLogic
{
	/// <summary>
    /// 技能触发条件计算
	/// </summary>
    internal static class SpellConditionSvc
    {
        /// <summary>
        /// 比较值
        /// </summary>
        private static bool CompareValue(int rop, int v1, int v2)
        {
            // Any rop outside the five known operators makes the comparison fail.
            switch ((Rop)rop)
            {
                case Rop.LT:
                    return v1 < v2;
                case Rop.EQ:
                    return v1 == v2;
                case Rop.GT:
                    return v1 > v2;
                case Rop.LE:
                    return v1 <= v2;
                case Rop.GE:
                    return v1 >= v2;
            }
            return false;
        }

        /// <summary>
        /// 比较值
        /// </summary>
        private static bool CompareValue(int rop, long v1, long v2)
        {
            switch ((Rop)rop)
            {
                case Rop.LT:
                    return v1 < v2;
                case Rop.EQ:
                    return v1 == v2;
                case Rop.GT:
                    return v1 > v2;
                case Rop.LE:
                    return v1 <= v2;
                case Rop.GE:
                    return v1 >= v2;
            }
            return false;
        }

        /// <summary>
        /// 相等比较
        /// </summary>
        private static bool CheckEqual(int eop, int v1, int v2)
        {
            // Any eop other than NE or EQ fails.
            switch ((Eop)eop)
            {
                case Eop.NE:
                    return v1 != v2;
                case Eop.EQ:
                    return v1 == v2;
            }
            return false;
        }

        /// <summary>
        /// 检测释放者条件
        /// </summary>
        public static bool CheckCasterCondition(BattleObj battle, BattleHero caster, int condType, int param1,int param2)
        {
            // Target and castParam are null on this path. So only condition types that read
            // neither are usable, and those that dereference target will throw.
            return CheckConditionInner(battle, caster, null, condType, param1, param2, null);
        }

        /// <summary>
        /// 检测目标条件
        /// </summary>
        public static bool CheckCasterTargetCondition(BattleObj battle, BattleHero caster, BattleHero target, 
                                                             int condType, int param1, int param2, SpellCastParam castParam = null)
        {
            return CheckConditionInner(battle, caster, target, condType, param1, param2, castParam);
        }

        /// <summary>
        /// 检测条件
        /// </summary>
        private static bool CheckConditionInner(BattleObj battle, BattleHero caster, BattleHero target,
                                                    int condType, int param1, int param2, SpellCastParam castParam)
        {
            // Each case reads param1 and param2 in its own way. The meaning of a parameter depends
            // entirely on the condition type.
            switch ((SpellConditionType)condType)
            {
                case SpellConditionType.None:
                    return true;
                case SpellConditionType.CasterTargetPropCmp:    //释放者和目标的属性比较
                    return CompareHeroProp(caster, target, param1, param2);
                case SpellConditionType.TargetDebuffNum:    //目标debuff数
                    return CheckTargetDebuffNum(target, param1, param2);
                case SpellConditionType.TargetHpRate:   //目标Hp比例
                    return CheckTargetHpRate(target, param1, param2);
                case SpellConditionType.TargetObjId:   //目标ID
                    return CheckTargetObjId(target, param1, param2);
                case SpellConditionType.TargetProf:    //目标职业
                    return CheckTargetProf(target, param1, param2);
                case SpellConditionType.CasterBuffId:  //释放者buff
                    return CheckHeroBuffId(caster, param1, param2);
                case SpellConditionType.TargetBuffId:   //目标buff
                    return CheckHeroBuffId(target, param1, param2);
                case SpellConditionType.TargetNotCaster:   //目标不是释放者了
                    return target != caster;
                case SpellConditionType.TargetNotCastTarget:   //目标不是选取目标
                    // With no cast context, this check passes.
                    if (castParam == null)
                        return true;
                    return target != castParam.selectTarget;
                case SpellConditionType.NoFriendAround:   //释放者周围没有好友
                    // Param2 1 centres the search on the caster. Any other value centres it on the
                    // target.
                    var center = param2 == 1 ? caster : target;
                    return CheckNoFriendAround(battle, center, param1);
                case SpellConditionType.CasterTargetHpRateCmp:   //释放者和目标的hp比例比较
                    return CompareHeroHpRate(caster, target, param1);
                case SpellConditionType.TargetDescId:    //目标descid
                    return CheckTargetDescId(target, param1, param2);
                case SpellConditionType.TargetHeroType:   //目标类型
                    return CheckTargetHeroType(target, param1, param2);
                case SpellConditionType.CasterHpRate:   //释放者hp比例
                    return CheckCasterHpRate(caster, param1, param2);
                case SpellConditionType.DescIdHeroCountEQ://场上英雄数量
                    // Rop is fixed at 0 here, so the comparison is whichever Rop member has value
                    // 0.
                    return CheckHeroNum(battle, param1, 0, param2);
                case SpellConditionType.DescIdHeroCountLess://场上英雄数量
                    return CheckDescIdHeroCountLess(battle, param1, param2);
                case SpellConditionType.DescIdHeroCountMore://场上英雄数量
                    return CheckDescIdHeroCountMore(battle, param1, param2);
                case SpellConditionType.TargetHeroSide://目标英雄阵营
                    return CheckTargetHeroSide(target, param1, param2);
                case SpellConditionType.CastSpellId:  //施法技能Id
                    return CheckSpellId(castParam, param1, param2);
                case SpellConditionType.TargetRace:  //施法目标种族
                    return CheckTargetRace(target, param1, param2);
                case SpellConditionType.EnemyAroundGE: //敌人数量大于
                    // GT against param2 - 1 means at least param2 enemies. For example, param2 3
                    // passes on 3 or more.
                    return CheckEnemyAround(battle, caster, param1, param2-1, (int)Rop.GT);
                case SpellConditionType.OwnerBuffId:   //buff拥有者
                    // The buff id is checked on the buff's owner, so this needs the spell object
                    // to be a BattleBuff. It fails otherwise.
                    if (castParam == null)
                        return false;
                    if (!(castParam.spellObj is BattleBuff))
                        return false;
                    var buff = castParam.spellObj as BattleBuff;
                    return CheckHeroBuffId(buff.owner, param1, param2);
                case SpellConditionType.TargetPropMore://目标属性GreatorThan
                    return CompareValue((int)Rop.GT, (long)target.GetProp((CSPropIDType)param1), (long)param2);
                case SpellConditionType.TargetPropLess://目标属性LessThan
                    return CompareValue((int)Rop.LT, (long)target.GetProp((CSPropIDType)param1), (long)param2);
                case SpellConditionType.BuffIdEnemyNumLess://敌人数量 少 包含自己
                    // LT against param2 + 1 passes while the number of alive enemies carrying buff
                    // param1 is at most param2.
                    return CheckBuffIdHeroNum(caster, false, param1, (int)Rop.LT, param2+1);
                case SpellConditionType.SummonCount://召唤物数量
                    return CompareValue(param1, caster.GetSelfSummonCount(), param2);
                case SpellConditionType.CasterBuffType2:  //释放者buff类型
                    return CheckHeroBuffType2(caster, param1, param2);
                case SpellConditionType.TargetBuffType2://目标buff类型
                    return CheckHeroBuffType2(target, param1, param2);
                case SpellConditionType.EnemyAroundLE: //敌人数量小于
                    // LT against param2 + 1 means at most param2 enemies. For example, param2 2
                    // passes on 0, 1 or 2.
                    return CheckEnemyAround(battle, caster, param1, param2+1, (int)Rop.LT);
                case SpellConditionType.SummonId:   //召唤物存在与否
                    return CheckSummonId(caster, param1, param2); 
                case SpellConditionType.TargetHasSign://目标存在某个标记
                    return CheckHeroSign(castParam, target, param1, param2, true);
                case SpellConditionType.TargetNoSign://目标不存在某个标记
                    return CheckHeroSign(castParam, target, param1, param2, false);
                case SpellConditionType.CasterHasTargetSign://释放者 存在目标 我方标记
                    return CheckHeroTargetSign(castParam, caster, param1, param2);
                case SpellConditionType.OddsDoubleByHpRate://几率: 根据血量比例  odds-doubel
                    return CheckOddsByHeroHpRate(battle, target, param1, param2);
                case SpellConditionType.SameLineHeroNum://同列英雄数量
                    return CheckLineHeroNum(battle, caster, param1, param2);
                case SpellConditionType.CasterHasBuffAttack://释放者存在Buff
                    return CheckCasterHasBuffAttack(caster, castParam, param1, param2);
                case SpellConditionType.TargetHasShieldBuff://护盾
                    return CheckTargetHasShieldBuff(target, param1);
                case SpellConditionType.TargetBuffLayer://目标buff层数
                    return CheckBuffLayer(target, param1, param2);
                case SpellConditionType.InTargetAtkRange://在目标攻击范围内
                    return CheckInTargetAtkRange(caster, target);
                case SpellConditionType.CasterAtkRate:   //释放者攻击前摇速度
                    return CheckCasterAtkRate(caster, param1, param2);
                case SpellConditionType.TargetBeControl:  //目标被控制
                    return CheckTargetBeControl(target, param1);
                case SpellConditionType.TargetIsCreatorEnemy:  //目标是创建者的敌人 
                    return CheckTargetIsCreatorEnemy(caster, target, param1);
                case SpellConditionType.CasterBuff1OrTargetBuff2:  //释放者存在buff1或目标存在buff2
                    return CheckHeroBuffId(caster, 1, param1) || CheckHeroBuffId(target, 1, param2);
                case SpellConditionType.CasterBuff1AndTargetBuff2:  //释放者存在buff1且目标存在buff2
                    return CheckHeroBuffId(caster, 1, param1) && CheckHeroBuffId(target, 1, param2);
                case SpellConditionType.TargetReboundStartHero:  //施法技能弹射起点英雄
                    return CheckTargetReboundStartHero(castParam, target, param1);
                case SpellConditionType.CasterEnergy:
                    return CompareValue(param1, caster.GetProp(CSPropIDType.Energy), (long)param2);
                case SpellConditionType.TargetEnergy:
                    return CompareValue(param1, target.GetProp(CSPropIDType.Energy), (long)param2);
                case SpellConditionType.LatelyStun:
                    return CheckIsLatelyStun(caster, target, param1, param2);
                case SpellConditionType.XXFThrowCondition:
                    return CheckTargetXXFThrowCondition(target, param1, param2);
                case SpellConditionType.IsPointLine:
                    return CheckIsPointLine(caster, target, param1, param2);
                case SpellConditionType.OwmerLostHpRateDuration:
                    return CheckOwmerLostHpRateDuration(castParam, param1, param2);
                case SpellConditionType.IsSameLine:
                    return CheckIsSameLine(caster, target, param1);
                case SpellConditionType.TargetInState:
                    return CheckTargetInState(target, param1, param2);
                case SpellConditionType.CasterActiveSpell:
                    return CheckHeroSpell(caster, param1);
                case SpellConditionType.CasterBuffType: 
                    return CheckHeroBuffType(caster, param1, param2);
                case SpellConditionType.TargetBuffType:
                    return CheckHeroBuffType(target, param1, param2);
                case SpellConditionType.TargetCastingSpell:
                    // With no spell being cast, this fails.
                    return target.spellCastingInst._castingSpell != null && target.spellCastingInst._castingSpell.SpellId == param1;
                case SpellConditionType.TargetISAiTarget:
                    return CheckHeroTargetISAiTarget(caster, target, castParam, param1);
                case SpellConditionType.CasterFacingNoAliveEnemy:
                    return CheckFacingNoAliveEnemy(caster, param1, param2);
                case SpellConditionType.CasterEnemyNotBuffGroup:
                    return CheckCasterEnemyNotBuffGroup(caster, param1, param2);
                case SpellConditionType.CasterFriendNotBuffGroup:
                    return CheckCasterFriendNotBuffGroup(caster, param1, param2);
                case SpellConditionType.TargetRangeType:  //目标英雄攻击范围
                    return CheckTargetRangeType(target, param1, param2);
                case SpellConditionType.EventCasterNotBuffCaster:  //触发者不是释放者
                    return CheckEventCasterNotBuffCaster(castParam);
                case SpellConditionType.HaveBuffGroupAnyone:  //释放者/目标存在buff组中任一buff
                    return CheckHaveBuffGroupAnyone(caster, target, param1, param2);
                case SpellConditionType.TriggerEgg:  //触发彩蛋
                    return CheckTriggerEgg(caster, param1, param2);
                case SpellConditionType.DistTargetToHisAi:
                    return CheckDistTargetToHisAi(target, param1, param2);
                case SpellConditionType.TargetRadiusHasBuffFriend:
                    return CheckTargetRadiusHasBuffFridend(target, param1, param2);
                case SpellConditionType.InSide:
                    return CheckInSide(caster, param1);
                case SpellConditionType.TatgetNoBuffGroupAnyone:  // 目标没有buff
                    return CheckHeroNoBuffGroupAnyone(target, param1);
                case SpellConditionType.TargetInFrontOfCaster:  //目标在施法者正前方
                    return CheckTargetInFrontOfCaster(caster, target, param1, param2);
                case SpellConditionType.TargetToCasterDist:
                    return CheckTargetToCasterDist(caster, target, param1, param2);
                case SpellConditionType.TargetAroundHaveEnemy:
                    return CheckTargetAroundHaveEnemy(caster, target, param1, param2);
                case SpellConditionType.CasterRuneAbove:
                    // Above is >= and Less is <, so the pair splits every rune value without
                    // overlap.
                    return BattleSpellRuneSvc.GetRuneValue(caster, param1) >= param2;
                case SpellConditionType.CasterRuneLess:
                    return BattleSpellRuneSvc.GetRuneValue(caster, param1) < param2;
                case SpellConditionType.CasterBuffLayer:  //施法者buff层数
                    return CheckBuffLayer(caster, param1, param2);
                case SpellConditionType.OnlyTargetAlive:  //目标身边英雄是否活着
                    return CheckOnlyHeroAlive(caster);
                case SpellConditionType.CasterNoBuffGroupAnyone:  // 施法者身上没有buff
                    return CheckHeroNoBuffGroupAnyone(caster, param1);
                case SpellConditionType.TargetImmuneControl:  // 目标是否免疫控制
                    return CheckHeroImmuneControl(target, param1);
                case SpellConditionType.InSpecifiedMainland:  // 在指定战场
                    return CheckInSpecifiedMainland(battle, param1, param2);
                case SpellConditionType.SpecifiedDescIdGroup:  // 指定英雄组
                    return CheckSpecifiedDescIdGroup(target, param1, param2);
                case SpellConditionType.CastingSpellDmgHeroCount:  // 施法者当前技能已造成伤害的英雄数量
                    return CheckCastingSpellDmgHeroCount(caster, param1, param2);
                case SpellConditionType.TargetProfType:  // 目标的职业类型
                    return CheckHeroProfType(target, param1, param2);
                case SpellConditionType.CasterHasEventTargetSign://释放者 存在事件目标 我方标记
                    return CheckCasterHasEventTargetSign(caster, castParam, param1, param2);
                case SpellConditionType.CasterWithTargetFacingOffsetAngle:   //施法者基于目标面向方向的偏移角度
                    return CheckCasterWithTargetFacingOffsetAngle(caster, target, param1, param2);
                case SpellConditionType.PointSpellAndTargetDead:  //地点施法选中的目标死亡
                    return CheckPointSpellAndTargetDead(caster, target, castParam, param1);
                case SpellConditionType.NormalSpellRangeHaveEnemy:  //普攻范围内有敌人
                    return CheckNormalSpellRangeHaveEnemy(caster, param1);
                default:
                    // Unknown condition types are logged and fail, so a new enum member needs a
                    // case here.
                    BattleLogExtension.Error(battle, "SpellConditionSvc.CheckCondition Not Support Cond {0}", (SpellConditionType)condType);
                    return false;
            }
        }

        private static bool CheckInSpecifiedMainland(BattleObj battle, int mainlandType, int mainlandSubType)
        {
            // A type of 0 or less passes on any mainland. A subtype of 0 or less accepts any
            // subtype.
            if (mainlandType <= 0)
                return true;
            return mainlandType == battle.mainlandDesc.mainlandType && (mainlandSubType <= 0 || mainlandSubType == battle.mainlandDesc.subtype);
        }

        private static bool CompareHeroProp(BattleHero caster, BattleHero target, int rop, int propId)
        {
            // Unknown prop ids fail instead of reaching GetProp.
            if (!HeroProp.IsValidProp(propId))
                return false;
            return CompareValue(rop, caster.GetProp((CSPropIDType)propId), target.GetProp((CSPropIDType)propId));
        }

        private static bool CheckTargetDebuffNum(BattleHero target, int rop, int checkVal)
        {
            // Buffs flagged for removal are not counted.
            var val = target.buffList.Count(h => SpellBuffSvc.IsNegativeBuff(h.buffType) && !h.needRemove);
            return CompareValue(rop, val, checkVal);
        }

        private static bool CheckTargetHpRate(BattleHero target, int rop, int checkVal)
        {
            return CompareValue(rop, target.GetHpRate(), checkVal);
        }

        private static bool CheckTargetObjId(BattleHero target, int eop, int objId)
        {
            return CheckEqual(eop, (int)target.objId, objId);
        }

        private static bool CheckTargetProf(BattleHero target, int eop, int prof)
        {
            return CheckEqual(eop, (int)target.profProp, prof);
        }

        private static bool CheckTargetDescId(BattleHero target, int eop, int descId)
        {
            return CheckEqual(eop, target.DescId, descId);
        }

        private static bool CheckTargetHeroType(BattleHero target, int eop, int heroType)
        {
            return CheckEqual(eop, (int)target.heroType, heroType);
        }

        private static bool CheckTargetHeroSide(BattleHero target, int eop, int side)
        {
            return CheckEqual(eop, target.fightSide, side);
        }

        private static bool CheckSpellId(SpellCastParam castParam, int eop, int spellId)
        {
            if (castParam == null)
                return false;
            return CheckEqual(eop, castParam.SpellId, spellId);
        }
       
        //目标英雄种族
        private static bool CheckTargetRace(BattleHero target, int eop, int raceId)
        {
            return CheckEqual(eop, (int)target.race, raceId);
        }

        //检测buff
        private static bool CheckHeroBuffId(BattleHero hero, int hasBuff, int buffId)
        {
            var val = 0;
            var buff = SpellBuffSvc.GetBuff(hero, buffId);
            if (buff != null)
                val = 1;
            // Any nonzero hasBuff asks for the buff to be present, and 0 asks for it to be absent.
            if (hasBuff != 0)
                return val >= 1;
            return val == 0;
        }

        private static bool CheckNoFriendAround(BattleObj battle, BattleHero hero, int radius)
        {
            var list = BattleHeroSvc.GetAliveFriend(battle, hero);
            foreach (var target in list)
            {
                if (target.objId == hero.objId)
                    continue;
                if (ILMath.IsCollisionCircleCircle(hero.posX, hero.posZ, radius, target.posX, target.posZ, target.ModelRadius))
                    return false;
            }
            return true;
        }

        private static bool CheckEnemyAround(BattleObj battle, BattleHero hero, int radius, int checkVal, int rop)
        {
            var val = 0;
            var list = BattleHeroSvc.GetAliveEnemy(battle, hero);
            foreach (var target in list)
            {
                if (ILMath.IsCollisionCircleCircle(hero.posX, hero.posZ, radius, target.posX, target.posZ, target.ModelRadius))
                    val++;
            }
            
            return CompareValue(rop, val, checkVal); ;
        }

        //hero hp比例比较
        private static bool CompareHeroHpRate(BattleHero caster, BattleHero target, int rop)
        {
            return CompareValue(rop, caster.GetHpRate(), target.GetHpRate());
        }

        //Casterhp比例
        private static bool CheckCasterHpRate(BattleHero caster, int rop, int checkVal)
        {
            var val = caster.GetHpRate();
            return CompareValue(rop, val, checkVal);
        }

        private static bool CheckHeroNum(BattleObj battle, int descId, int rop, int num)
        {
            var val = battle.GetAliveHero().Count(h => h.DescId == descId);
            return CompareValue(rop, val, num);
        }

        private static bool CheckDescIdHeroCountLess(BattleObj battle, int descId, int count)
        {
            var num = 0;
            foreach (var hero  in battle.creatures)
            {
                if (!hero.IsDead() && hero.DescId == descId)
                {
                    num++;
                }
            }
            // Only creatures that are not dead are counted. Count 0 can never pass.
            return num < count;
        }

        private static bool CheckDescIdHeroCountMore(BattleObj battle, int descId, int count)
        {
            var num = 0;
            foreach (var hero in battle.creatures)
            {
                if (!hero.IsDead() && hero.DescId == descId)
                {
                    num++;
                    // This returns as soon as the count passes the threshold, since further
                    // matches can't change the result.
                    if (num > count)
                    {
                        return true;
                    }
                }
            }
            return num > count;
        }

        private static bool CheckBuffIdHeroNum(BattleHero hero, bool isFriend, int buffId, int rop, int checkVal)
        {
            var list = isFriend ? BattleHeroSvc.GetAliveFriend(hero.Battle, hero) : BattleHeroSvc.GetAliveEnemy(hero.Battle, hero);
            int val = 0;
            foreach (var item in list)
            {
                var buff = SpellBuffSvc.GetBuff(item, buffId);
                if (buff != null)
                    val++;
            }
            return CompareValue(rop, val, checkVal);
        }

        //检测Hero的buff类型2
        private static bool CheckHeroBuffType2(BattleHero hero, int hasBuff, int buffType2)
        {
            int num = 0;
            foreach (var buff in hero.buffList)
            {
                if (buff.needRemove)
                    continue;
                foreach (var type in buff.buffType2)
                {
                    if ((int)type == buffType2)
                    {
                        num = 1;
                        break;
                    }
                }
            }
            // Nonzero hasBuff means some live buff lists this type2, and 0 means none does.
            if (hasBuff != 0)
                return num >= 1;
            return num == 0;
        }

        //检测Hero的buff类型
        private static bool CheckHeroBuffType(BattleHero hero, int hasBuff, int buffType)
        {
            int num = 0;
            foreach (var buff in hero.buffList)
            {
                if (!buff.needRemove && (int)buff.buffType == buffType)
                {
                    num = 1;
                    break;
                }
            }
            if (hasBuff != 0)
                return num >= 1;
            return num == 0;
        }

        private static bool CheckSummonId(BattleHero hero, int exist, int summonId)
        {
            int num = 0;
            foreach (var hero1 in hero.summons)
            {
                if (!hero1.IsDead() && hero1.DescId == summonId)
                {
                    num = 1;
                    break;
                }
            }
            // Only summons that are not dead count.
            if (exist != 0)
                return num >= 1;
            return num == 0;
        }
        /// <summary>
        /// 是否存在标记
        /// </summary>
        static bool CheckHeroSign(SpellCastParam castParam,BattleHero hero, int signType, int signId,bool exist)
        {
            if(castParam == null)
            {
                return false;
            }
            var creatorId = BattleSignSvc.GetSignCreatorId(hero.Battle, castParam, (SignCreateType)signType);
            // A creator id of 0 fails the check whether the sign is wanted present or absent. So
            // TargetNoSign also fails when no creator resolves.
            if(creatorId == 0)
            {
                return false;
            }
            var sign = BattleSignSvc.GetSign(hero, creatorId, signId);
            return (sign != null) == exist;
        }

        static bool CheckHeroTargetSign(SpellCastParam castParam, BattleHero hero, int signId,int count)
        {
            if (castParam == null)
                return false;
            // The creator is always resolved as the target type, and the sign needs at least count
            // stacks.
            var creatorId = BattleSignSvc.GetSignCreatorId(hero.Battle, castParam, SignCreateType.Target);
            if (creatorId == 0)
                return false;
            var sign = BattleSignSvc.GetSign(hero, creatorId, signId);
            return sign != null && sign.count >= count;
        }

        /// <summary>
        /// 检测随机赔率血量比例
        /// </summary>
        static bool CheckOddsByHeroHpRate(BattleObj battle, BattleHero hero, int odds, int doubelHpRate)
        {
            var val = hero.GetHpRate();
            var rand = battle.Random.Next(1000);
            // The odds double while hp rate is under the threshold. For example, odds 100 with
            // threshold 300 gives 200 at hp rate 250 and 100 at hp rate 400. The result is then
            // checked against the roll from Next(1000).
            var checkVal = val < doubelHpRate ? 2 * odds : odds;
            return rand <= checkVal;
        }

        /// <summary>
        /// 同列英雄数量
        /// </summary>
        static bool CheckLineHeroNum(BattleObj battle, BattleHero hero,int rop, int checkVal)
        {
            var lineType = BattleLinePosSvc.GetHeroLineType(hero);
            int val = 0;
            // A hero whose initial side is neither A nor B counts as 0 heroes on its line.
            if (hero.initSide == (int)BattleSide.SideA)
            {
                val = BattleLinePosSvc.GetLineHeroNum(battle.herosA, lineType);
            }
            else if (hero.initSide == (int)BattleSide.SideB)
            {
                val = BattleLinePosSvc.GetLineHeroNum(battle.herosB, lineType);
            }
            return CompareValue(rop, val, checkVal);
        }

        /// <summary>
        /// 技能释放攻击 存在某个buff
        /// </summary>
        static bool CheckCasterHasBuffAttack(BattleHero caster, SpellCastParam castParam, int buffId, int spellId)
        {
            if(castParam == null || castParam.SpellObjType != SpellObjType.Spell)
            {
                return false;
            }
            if (CheckHeroBuffId(caster, 1, buffId))
            {
                // Spell ids 0, 1 and 2 are reserved codes here: any active spell, the normal
                // attack, and an active spell that is not the normal attack. A real spell with one
                // of these ids cannot be matched directly.
                if(spellId == 0)    //玩家释放技能
                {
                    return BattleSpellSvc.IsActiveSpell(castParam.spellObj);
                }
                else if(spellId == 1)   //普通攻击
                {
                    return BattleSpellSvc.IsNormalSpell(castParam.spellObj);
                }
                else if(spellId == 2)   //玩家选择的奥义
                {
                    return BattleSpellSvc.IsActiveSpell(castParam.spellObj) && !BattleSpellSvc.IsNormalSpell(castParam.spellObj);
                }
                // Any other value must equal the cast spell id.
                return castParam.SpellId == spellId;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 检测是否拥有护盾
        /// </summary>
        static bool CheckTargetHasShieldBuff(BattleHero hero, int checkHave)
        {
           // Buffs pending removal don't count. A positive checkHave wants a shield and 0 wants
           // none, so a negative value never passes.
           foreach(var item in hero.buffList)
            {
                if (!item.needRemove && item.buffType == BuffType.Shield)
                {
                    return checkHave > 0;
                }
            }
            return checkHave == 0;
        }

        /// <summary>
        /// 检测buff 数量
        /// </summary>
        static bool CheckBuffLayer(BattleHero hero, int buffID, int layer)
        {
            // Only the first live buff with this id is checked. With no such buff the check fails,
            // even for layer 0.
            foreach (var item in hero.buffList)
            {
                if (!item.needRemove && item.DescId == buffID)
                {
                    return item.Layer >= layer;
                }
            }
            return false;
        }

        /// <summary>
        /// 在对方的攻击距离内
        /// </summary>
        static bool CheckInTargetAtkRange(BattleHero hero, BattleHero target)
        {
            var atkDist = BattleHeroSvc.GetHeroAttackDist(target);
            // The caster's body circle is tested against a circle of the target's attack distance
            // around the target.
            return ILMath.IsCollisionCircleCircle(hero.posX, hero.posZ, hero.ModelRadius, target.posX, target.posZ, atkDist);
        }

        /// <summary>
        /// 攻击前摇速度是否在一定范围内
        /// </summary>
        static bool CheckCasterAtkRate(BattleHero hero, int rop, int checkVal)
        {
            int val = (int)hero.GetPropNoCheck(CSPropIDType.AtkSpeedRate);
            return CompareValue(rop, val, checkVal);
        }

        /// <summary>
        /// 检测是否处于受控状态
        /// </summary>
        static bool CheckTargetBeControl(BattleHero hero, int state)
        {
            if(state > 0)
            {
                return HeroStateSvc.IsInControlState(hero);
            }
            else
            {
                return !HeroStateSvc.IsInControlState(hero);
            }
        }

        /// <summary>
        /// 检测目标是否是创造者的敌人
        /// </summary>
        static bool CheckTargetIsCreatorEnemy(BattleHero caster, BattleHero target, int isEnemy)
        {
            // A caster with no creator fails both variants.
            if(caster.creator == null)
            {
                return false;
            }
            if(isEnemy > 0)
            {
                return !BattleHeroSvc.CheckIsFriend(caster.creator, target);
            }
            else
            {
                return BattleHeroSvc.CheckIsFriend(caster.creator, target);
            }
        }

        /// <summary>
        /// 检测弹射起点
        /// </summary>
        static bool CheckTargetReboundStartHero(SpellCastParam castParam, BattleHero target,int param)
        {
            // Without a rebound source, this fails for both param values.
            if(castParam == null || castParam.spellObj == null || castParam.spellObj.ReboundSrcHero == 0)
            {
                return false;
            }
            // Param 1 wants the target to be the rebound source, and any other value wants it not
            // to be.
            if(param == 1)
            {
                return target.objId == castParam.spellObj.ReboundSrcHero;
            }
            else
            {
                return target.objId != castParam.spellObj.ReboundSrcHero;
            }
        }

        /// <summary>
        /// 检测最近是否被眩晕 param2单位毫秒
        /// </summary>
        static bool CheckIsLatelyStun(BattleHero caster, BattleHero target, int param1,int param2)
        {
            int addTime;
            // Param1 0 reads the caster's stun time and any other value reads the target's.
            if (param1 == 0)
            {
                addTime = caster.lastAddStunTimeMs;
            }
            else
            {
                addTime = target.lastAddStunTimeMs;
            }
            // A time of 0 or less is read as never stunned. Otherwise this passes while no more
            // than param2 ms have passed since that stun.
            if (addTime <= 0)
            {
                return false;
            }
            int curTime = caster.Battle.GetLogicTimeMs();
            return CompareValue((int)Rop.LE, curTime - addTime, param2);//由目标决定（caster param判断caster，target param判断target）
        }

        /// <summary>
        ///  检查目标是否满足投掷条件,被特定击飞后(秽土转生女蛇)
        /// </summary>
        static bool CheckTargetXXFThrowCondition(BattleHero target,int param1, int param2)
        {
            // Params are not read. The target must not be in a move action or immune to forced
            // movement, and the near-hero selection must return someone.
            if (AIHeroBehavior.CheckInMoveAction(target))
                return false;
            if (HeroStateSvc.ImmuneBeForceMove(target))
                return false;
            var nearlyHeros = AIHeroTargetSelect.HeroSelectNearHero(target, false, true, false);
            return nearlyHeros.Count > 0;
        }

        /// <summary>
        /// 检测目标位置 巫医
        /// </summary>
        static bool CheckIsPointLine(BattleHero caster,BattleHero target, int param1, int param2)
        {
            // Param1 0 checks the caster and any other value checks the target. Line codes other
            // than 1, 2 and 3 are logged and fail.
            var checkTarget = (param1 == 0) ? caster : target;
            switch (param2)
            {
                case 1:
                    return BattleLinePosSvc.IsFrontLine(checkTarget);
                case 2:
                    return BattleLinePosSvc.IsMidLine(checkTarget);
                case 3:
                    return BattleLinePosSvc.IsBackLine(checkTarget);
            }
            Sog.TraceLog.Error("SpellConditionSvc.CheckIsPointLine erroe param caster:{0} param:{1}-{2}", caster.DescId, param1 , param2);
            return false;
        }
        
        /// <summary>
        /// 检测是否是同一行
        /// </summary>
        static bool CheckIsSameLine(BattleHero caster, BattleHero target, int param1)
        {
            bool isSameLine = BattleLinePosSvc.IsSameLine(caster, target);
            // Only param1 1 asks for the same line. Every other value asks for different lines.
            if(param1 == 1)
            {
                return isSameLine;
            }
            return !isSameLine;
        }

        /// <summary>
        /// 检测拥有者损失血量，在持续时间内
        /// </summary>
        static bool CheckOwmerLostHpRateDuration(SpellCastParam castParam,int param1, int param2)
        {
            if (castParam == null || castParam.spellObj == null)
            {
                return false;
            }
            var buff = castParam.spellObj as BattleBuff;
            if(buff == null)
            {
                return false;
            }
            // This counts only hp lost since the buff was added, against a per-mille share of max
            // hp. For example, max hp 10000 and param2 200 gives a 2000 threshold. The 1000L keeps
            // the product in long.
            long lostHp = buff.owner.lostHp - buff.ownerLostHpOnBuffAdd;
            var tmpHpMax = buff.owner.GetHpMax();
            long lostHpRate = tmpHpMax * param2 / 1000L;
            return CompareValue(param1, lostHp, lostHpRate);
        }

        /// <summary>
        ///  检查是否在某个状态
        /// </summary>
        static bool CheckTargetInState(BattleHero hero, int param1, int param2)
        {
            // Param1 above 0 wants the state and 0 wants its absence. Negative values never pass.
            if (HeroStateSvc.IsInState(hero, (HeroStateID)param2))
            {
                return param1 > 0;
            }
            else
            {
                return param1 == 0;
            }
        }

        /// <summary>
        /// 检查 caster 技能
        /// </summary>
        static bool CheckHeroSpell(BattleHero hero, int spellId)
        {
            return hero.allSpellMap.ContainsKey(spellId);
        }

        /// <summary>
        /// 检测Hero 选中目标
        /// </summary>
        static bool CheckHeroTargetISAiTarget(BattleHero caster, BattleHero target, SpellCastParam castParam, int param)
        {
            var hero = caster;
            // Param 1 checks the AI target of the buff's owner instead of the caster's, so it
            // needs the spell object to be a BattleBuff.
            if (param == 1)    //检测buff的主人
            {
                if (castParam == null || castParam.spellObj == null)
                    return false;
                var buff = castParam.spellObj as BattleBuff;
                if (buff == null)
                {
                    return false;
                }
                hero = buff.owner;
            }
            // A hero with no AI data or no target in view fails.
            if (hero.aiData == null || hero.aiData._targetInView == null)
            {
                return false;
            }
            return hero.aiData._targetInView == target;
        }

        /// <summary>
        /// 施法者攻击面向上 没有敌人
        /// </summary>
        static bool CheckFacingNoAliveEnemy(BattleHero caster, int width, int length)
        {
            var heros = BattleHeroSvc.GetAliveEnemy(caster.Battle, caster);
            //没有敌人
            if (heros.Count == 0)
                return true;
            //0度在Y轴正方向，x轴向右为正向
            var angle = (450 - caster.facing) % 360;
            //1000算1
            var cos = ILMath.Cos(angle);
            var sin = ILMath.Sin(angle);
            var centerLen = length / 2;
            //以施法者为起点的矩形，中心在 长度一半的位置
            var cx = caster.posX + centerLen * cos / 1000;
            var cz = caster.posZ + centerLen * sin / 1000;
            // Any alive enemy touching the length by width rectangle in front of the caster fails
            // the check. With no enemies at all, it passes at once.
            for (var i = heros.Count-1; i >=0; --i)
            {
                var hero = heros[i];
                if (ILMath.IsCollisionCircleRect(hero.posX, hero.posZ, hero.ModelRadius, cx, cz, 
                                        length, width, angle))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 敌人没有某些技能
        /// </summary>
        static bool CheckCasterEnemyNotBuffGroup(BattleHero caster, int buffGroupId, int spellId)
        {
            // A positive spellId first requires the caster to own that spell. If it doesn't, the
            // check fails before the group is looked at.
            if(spellId > 0)
            {
                //目标存在某技能
                var spell = BattleSpellSvc.GetHeroSpell(caster, spellId);
                if (spell == null)
                {
                    return false;
                }
            }

            //目标没有任何buff
            var group = global::SpellBuffGroupDescMgr.Instance.GetConfig(buffGroupId);
            // A missing group config counts as no buff present, so this passes.
            if (group == null)
            {
                return true;
            }
            var list = BattleHeroSvc.GetAliveEnemy(caster.Battle, caster);
            for (int i = 0; i < list.Count; i++)
            {
                for (int j = 0; j < group.num; j++)
                {
                    // Group entries are buff ids. Any alive enemy carrying any one of them fails
                    // the check.
                    var getBuff = SpellBuffSvc.GetBuff(list[i], group.spellId[j]);
                    if (getBuff != null)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 己方没有某些技能
        /// </summary>
        static bool CheckCasterFriendNotBuffGroup(BattleHero caster, int buffGroupId, int spellId)
        {
            // This requires the caster to own spellId, checked through its spell map.
            if (spellId > 0)
            {
                //目标存在某技能
                var spell = CheckHeroSpell(caster, spellId);
                if (spell == false)
                {
                    return false;
                }
            }

            //目标没有任何buff
            var group = global::SpellBuffGroupDescMgr.Instance.GetConfig(buffGroupId);
            if (group == null)
            {
                return true;
            }
            var list = BattleHeroSvc.GetAliveFriend(caster.Battle, caster);
            for (int i = 0; i < list.Count; i++)
            {
                for (int j = 0; j < group.num; j++)
                {
                    // Any alive friend carrying any buff from the group fails the check, including
                    // the caster when GetAliveFriend returns it.
                    var getBuff = SpellBuffSvc.GetBuff(list[i], group.spellId[j]);
                    if (getBuff != null)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        //目标英雄攻击范围
        private static bool CheckTargetRangeType(BattleHero target, int eop, int prof)
        {
            return CheckEqual(eop, (int)target.rangeType, prof);
        }


        /// <summary>
        /// 触发者不是释放者
        /// </summary>
        static bool CheckEventCasterNotBuffCaster(SpellCastParam castParam)
        {
            // Every link from the cast context to the trigger caster must be present, and the
            // spell object must be a BattleBuff. Otherwise this fails.
            if(castParam == null || castParam.spellObj == null || castParam.effectTrigger == null
                || castParam.effectTrigger.triggerCaster == null)
            {
                return false;
            }
            var tmpTriggerCaster = castParam.effectTrigger.triggerCaster;
            var buff = castParam.spellObj as BattleBuff;
            if(buff == null)
            {
                return false;
            }
            if(buff.caster == tmpTriggerCaster)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 目标英雄身上是否存在某一组技能
        /// </summary>
        static bool CheckHaveBuffGroupAnyone(BattleHero caster, BattleHero target, int isCaster, int groupId)
        {
            var hero = target;
            // IsCaster 1 checks the caster and any other value checks the target.
            if(isCaster == 1)
            {
                hero = caster;
            }
            // A missing group config fails here, while the NoBuffGroup checks pass on a missing
            // config.
            var config = global::SpellBuffGroupDescMgr.Instance.GetConfig(groupId);
            if(config == null)
            {
                return false;
            }
            for(int i = 0; i < config.num; i++)
            {
                var spellId = config.spellId[i];
                var getBuff = SpellBuffSvc.GetBuff(hero, spellId);
                if(getBuff != null)
                {
                    return true;
                }
            }
            return false;
        }

        static bool CheckTriggerEgg(BattleHero caster, int eggId , int heroDescId)
        {
            // The egg id must match the battle's. HeroDescId 0 needs nothing more, and otherwise a
            // matching creature must be alive and not have left.
            if(eggId == caster.Battle.initBattleData.PaintedEggId)
            {
                if(heroDescId == 0)
                {
                    return true;
                }
                for (int i = 0; i < caster.Battle.creatures.Count; i++)
                {
                    var hero = caster.Battle.creatures[i];
                    if (hero.DescId == heroDescId && !hero.isLeave && !hero.IsDead())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        static bool CheckDistTargetToHisAi(BattleHero target, int rop, long distance)
        {
            if (target.aiData._targetInView == null)
            {
                return false;
            }
            var dist = BattleMapSvc.GetDistanceSqr(target, target.aiData._targetInView);
            // Squared distances are compared, so the threshold is squared too. For example,
            // distance 3000 becomes 9,000,000, and the long parameter keeps the square in long.
            return CompareValue(rop, dist, distance*distance);
        }

        static bool CheckTargetRadiusHasBuffFridend(BattleHero target, int distance, int buffId)
        {
            foreach (var friend in BattleHeroSvc.GetAliveFriendNoSelf(target.Battle, target))
            {
                var mb = SpellBuffSvc.GetBuff(friend, buffId);
                // The search radius is shrunk by the target's model radius. For example, distance
                // 500 and ModelRadius 100 require a buffed friend's centre within 400.
                if (mb != null && BattleMapSvc.GetDistanceSqr(friend, target) <= (distance - target.ModelRadius) * (distance - target.ModelRadius))
                {
                    return true;
                }
            }
            return false;
        }

        static bool CheckInSide(BattleHero caster, int side)
        {
            var lineConfig = global::MainlandLineposDescMgr.Instance.GetConfig(caster.Battle.mainlandLineposDescId);
            // Z is measured from the midpoint between side A's centre and side B's centre. The
            // sign flips for any hero not starting on side A, so a given side value names the same
            // half relative to each hero's own start.
            var centerZ = (lineConfig.InitACenterZ + lineConfig.sideBCenterDistance / 2 - caster.posZ);
            if (caster.initSide != (int)BattleSide.SideA)
            {
                centerZ *= -1;
            }
            // Side 0 asks for positive centerZ and any other value asks for negative. A hero
            // exactly on the midline fails both.
            if (side == 0)
            {
                return centerZ > 0;
            }
            return centerZ < 0;
        }

        static bool CheckHeroNoBuffGroupAnyone(BattleHero hero, int groupId)
        {
            var config = global::SpellBuffGroupDescMgr.Instance.GetConfig(groupId);
            // A missing group config counts as carrying none of its buffs.
            if (config == null)
            {
                return true;
            }
            for (int i = 0; i < config.num; i++)
            {
                var spellId = config.spellId[i];
                var getBuff = SpellBuffSvc.GetBuff(hero, spellId);
                if (getBuff != null)
                {
                    return false;
                }
            }
            return true;
        }

        static bool CheckTargetInFrontOfCaster(BattleHero caster, BattleHero target, int sectorAngle, int radius)
        {
            // The target's body circle is tested against a sector of the given radius around the
            // caster's facing.
            return ILMath.IsCollisionCircleSector(target.posX, target.posZ, target.ModelRadius, caster.posX, caster.posZ, radius, caster.facing, sectorAngle);
        }

        static bool CheckTargetToCasterDist(BattleHero caster, BattleHero target, int rop, long distance)
        {
            var dist = BattleMapSvc.GetDistanceSqr(caster, target);
            // The comparison is done on squares, and distance is long so the squared threshold is
            // computed in long.
            return CompareValue(rop, dist, distance * distance);
        }

        static bool CheckTargetAroundHaveEnemy(BattleHero caster, BattleHero target, int chenkHave, int distance)
        {
            var enemys = BattleHeroSvc.GetAliveEnemy(caster.Battle, caster);
            foreach (var enemy in enemys)
            {
                // Here distance is an int and its square is computed in int, so it stays exact
                // only up to 46340. The enemies are the caster's, but the distance is measured
                // from the target.
                if (BattleMapSvc.GetDistanceSqr(enemy, target) <= distance * distance)
                {
                    return chenkHave == 1;
                }
            }
            return chenkHave != 1;
        }

        private static bool CheckOnlyHeroAlive(BattleHero hero)
        {
            List<BattleHero> lst = null;
            // Despite the case name, this checks the caster's own initial side. It passes only
            // when every other hero there is dead or has left, and it fails for an empty or
            // unknown side.
            if (hero.initSide == (int)BattleSide.SideA)
            {
                lst = hero.Battle.herosA;
            }
            else if (hero.initSide == (int)BattleSide.SideB)
            {
                lst = hero.Battle.herosB;
            }
            if (lst == null || lst.Count == 0)
                return false;
            foreach (var h in lst)
            {
                if (!h.isDead && !h.isLeave && h != hero)
                    return false;
            }
            return true;
        }

        private static bool CheckHeroImmuneControl(BattleHero hero, int checkIs)
        {
            // Passes when immunity to control matches checkIs == 1, so any value other than 1 asks
            // for no immunity.
            return (HeroStateSvc.ImmuneBeControlled(hero, false) == (checkIs == 1));
        }
        
        private static bool CheckSpecifiedDescIdGroup(BattleHero hero, int groupId, int buffId)
        {
            var config = global::MonsterGroupDescMgr.Instance.GetConfig(groupId);
            if(config == null)
            {
                return false;
            }
            for(int i = 0; i < config.num; i++)
            {
                if(hero.DescId == config.monsterId[i])
                {
                    // Matching a group member's DescId is not enough if buffId is positive and the
                    // hero carries that buff.
                    if (buffId > 0)
                    {
                        var buff = SpellBuffSvc.GetBuff(hero, buffId);
                        //目标不能存在某个buff
                        if(buff != null)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            // A missing group config or a DescId outside the group fails.
            return false;
        }

        private static bool CheckCastingSpellDmgHeroCount(BattleHero hero, int rop,int count)
        {
            var castingSpell = hero.spellCastingInst._castingSpell;
            // With no spell being cast, this fails.
            if (castingSpell == null)
                return false;
            return CompareValue(rop, castingSpell.totalDmgTargets.Count, count);
        }

        private static bool CheckHeroProfType(BattleHero hero, int rop, int profType)
        {
            // A positive rop asks for equality and anything else asks for inequality.
            if (rop > 0)
                return (int)hero.profType == profType;
            return (int)hero.profType != profType;
        }

        /// <summary>
        /// 检测触发者目标身上标记
        /// </summary>
        static bool CheckCasterHasEventTargetSign(BattleHero caster, SpellCastParam castParam, int signId, int count)
        {
            if (castParam == null || castParam.effectTrigger == null)
                return false;
            // The event's trigger target id is used as the sign creator. An id of 0 means there is
            // none, and the check fails.
            var signCreateId = castParam.effectTrigger.TriggerTargetId;
            if (signCreateId == 0)
                return false;
            var getSign = BattleSignSvc.GetSign(caster, signCreateId, signId);
            return getSign != null && getSign.count >= count;
        }

        /// <summary>
        /// 检测施法者基于目标面向方向的偏移角度
        /// </summary>
        static bool CheckCasterWithTargetFacingOffsetAngle(BattleHero caster, BattleHero target, int left, int right)
        {
            // A window needs left < right. Anything else is logged as bad config and fails.
            if(left >= right)
            {
                BattleLogExtension.Error(caster.Battle, "SpellConditionSvc.CheckCasterWithTargetFacingOffsetAngle error param {0} {1}",left , right);
                return false;
            }
            if (caster == null || target == null)
                return false;
            // The bearing is taken from the target toward the caster and folded into 0..359. Both
            // window edges are folded the same way, so the window can straddle 0. For example,
            // facing 350 with left -30 and right 30 gives edges 320 and 20. The right edge is
            // lifted to 380, a bearing of 10 is lifted to 370, and 370 falls inside [320, 380).
            int angle = ((int)(long)GameUtils.Vec3ToFacing(GameUtils.IntFloatToFixedPos(caster.posX - target.posX, caster.posZ - target.posZ)) + 360) % 360;
            int angleLeft = (target.facing + left + 360) % 360;
            int angleRight = (target.facing + right + 360) % 360;
            // Lifting the right edge by 360 keeps the window ordered after the wrap. With left <
            // right enforced above, the width stays right - left.
            if (angleRight <= angleLeft )
            {
                angleRight += 360;
            }
            // An angle below the left edge is tried one turn later, so bearings past 0 still land
            // in the lifted window.
            if(angle < angleLeft)
            {
                angle += 360;
            }
            return angle >= angleLeft && angle < angleRight;
        }

        /// <summary>
        /// 检测地点施法选中的目标
        /// </summary>
        static bool CheckPointSpellAndTargetDead(BattleHero caster, BattleHero target, SpellCastParam castParam, int spellId)
        {
            // The target must already be dead. The spell object's DescId, not SpellId, is matched.
            if (!target.IsDead())
                return false;
            if (castParam == null || castParam.spellObj == null)
                return false;
            return castParam.spellObj.DescId == spellId;
        }

        static bool CheckNormalSpellRangeHaveEnemy(BattleHero caster, int checkHave)
        {
            int haveEnemy = 0;
            var enemies = BattleHeroSvc.GetAliveEnemy(caster.Battle, caster);
            //找到 普通攻击
            if (caster.normalSpell != null)
            {
                foreach(var enemy in enemies)
                {
                    if (BattleSpellSvc.TargetInSpellRange(caster, enemy, caster.normalSpell))
                    {
                        haveEnemy = 1;
                        break;
                    }
                }
            }

            return haveEnemy == checkHave;
        }
    }
}
