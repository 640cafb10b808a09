namespace GameLogic
{
    /// <summary>
    /// Summons magic-field monsters around a center point, either moving or fixed, and optionally
    /// buffs each one.
    /// </summary>
    class SpellEffectMagicField : SpellEffectBase
    {
        /// <summary>
        /// The center is the caster's position. The direction points from caster to target, or
        /// along the caster's facing when it casts on itself. The distance is param2 / 1000, so
        /// 1500 places the summon 1.5 units from the center.
        /// </summary>
        public static void GetSummonPos(BattleObj battle, SpellCastParam castParam, BattleHero caster, BattleHero target, EffectDesc effectDesc, out Sog.Fixed64Vector3 centerPos, out Sog.Fixed64Vector3 summonPos)
        {
            centerPos = caster.MapActor.WorldPos;
            var forward = Sog.Fixed64Vector3.forward;
            if (caster != target)
            {
                forward = (target.MapActor.WorldPos - centerPos).Normalized;
            }
            else // 在自己身上召唤则朝向自己当前面向
            {
                forward = Sog.GameUtils.FacingToVec3(caster.facing);
            }
            var summonDistance = effectDesc.param2;
            // A negative param2 moves the center to the target and uses the absolute distance.
            if (summonDistance < 0)
            {
                centerPos = target.MapActor.WorldPos;
                summonDistance = -summonDistance;
            }
            // A param2 of 0 falls back to 800, which is 0.8 units.
            if (summonDistance == 0)
            {
                summonDistance = 800;
            }
            if (effectDesc.param1 == 10033)
            {
                // 镰刀重斩时的buff，以buff施法者点位为中心
                var buff = castParam.spellObj as BattleBuff;
                if (buff != null)
                {
                    centerPos = buff.owner.MapActor.WorldPos;
                }
            }
            if (effectDesc.param1 == 10012)
            {
                summonPos = centerPos - forward * summonDistance / 1000; // 背后召唤
            }
            else
            {
                summonPos = centerPos + forward * summonDistance / 1000;
            }
            // 罗伊召唤的猛犸位置，直接取camp位置
            if (effectDesc.param1 == 10041)
            {
                // x and y are zeroed here, and only z is taken from the caster.
                summonPos = new Sog.Fixed64Vector3(Sog.Fixed64.zero, Sog.Fixed64.zero, caster.MapActor.WorldPos.z);
            }
            // An unwalkable position falls back to the center, which is the target's position when
            // param2 was negative. The check runs only while the caster is on the map.
            if (caster.MapActor.IsInMap() && !Sog.AIMapSvc.IsValidPos(battle._game, summonPos))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("SpellEffectMagicField.GetSummonPos summonPos invalid {0}, use caster pos {1}", summonPos, centerPos);
                }
                summonPos = centerPos;
            }
        }
        public override void DoEffect(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
            Sog.Fixed64Vector3 centerPos;
            Sog.Fixed64Vector3 summonPos;
            GetSummonPos(battle, castParam, caster, target, effectDesc, out centerPos, out summonPos);
            SummonSomeMagicFieldInInitPos(battle, caster, summonPos, centerPos, target, castParam, hitIdx, effectDesc);
        }
        // 跟释放的英雄没有关系，所以需要单独设置召唤的位置
        public override void DoEffect(BattleObj battle, BattleHero caster, int posX, int posZ, SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
            // The fallback is the caster's position, and the center is always the caster. The
            // target is null here, and MoveToTarget reads target.MapActor, so it needs the
            // overload that has a target.
            var summonPos = Sog.GameUtils.IntFloatToFixedPos(posX, posZ);
            if (caster.MapActor.IsInMap() && !Sog.AIMapSvc.IsValidPos(battle._game, summonPos))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("SpellEffectMagicField.DoEffect summonPos invalid {0}, use caster pos {1}", summonPos, caster.MapActor.WorldPos);
                }
                summonPos = caster.MapActor.WorldPos;
            }

            var centerPos = caster.MapActor.WorldPos;

            SummonSomeMagicFieldInInitPos(battle, caster, summonPos, centerPos, null, castParam, hitIdx, effectDesc);
        }

        public void SummonSomeMagicFieldInInitPos(BattleObj battle, BattleHero caster, Sog.Fixed64Vector3 summonInitPos, Sog.Fixed64Vector3 centerPos, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
            // param1 is the monster id, param2 the orbit radius, param3 the move type, param4 the
            // survival time, param5 the buff id, and param6 the count, where values below 2 mean
            // one.
            var monId = effectDesc.param1;
            var moveRoundRadius = effectDesc.param2;
            var moveType = (MagicFieldMoveType)effectDesc.param3;
            var survieTime = effectDesc.param4;
            var buffLevel = castParam.SpellLevel;
            var buffTime = -1;
            var addBuffId = effectDesc.param5;
            SpellBuffDesc addBuffDesc = null;
            // A negative addBuff switches the buff level and time to addBuffLv/addBuffTime.
            // Otherwise the spell level and a time of -1 are used.
            if ((int)effectDesc.addBuff < 0)
            {
                buffLevel = effectDesc.addBuffLv;
                buffTime = effectDesc.addBuffTime;
            }
            if (addBuffId > 0)
            {
                addBuffDesc = SpellBuffSvc.GetBuffDescDynamicLevel(addBuffId, buffLevel);
            }

            var number = effectDesc.param6 > 1 ? effectDesc.param6 : 1;
            var circle = true; // 沿着圆周召唤
            // Summons fan out 30 degrees apart by default. Orbiting types and monster 10011 are
            // spread evenly around the full circle, so 4 of them sit 90 degrees apart.
            var deltaAngle = 30;
            // 位于自己周围旋转施放的，圆周召唤
            if (moveType == MagicFieldMoveType.MoveRoundOwner || moveType == MagicFieldMoveType.CommonMoveRoundOwner || monId == 10011)
            {
                circle = false;
                if (number > 1)
                {
                    deltaAngle = 360 / number;
                }
            }
            // This centers the fan on the initial point. For example, 4 at 30 degrees gives
            // 4/2*30-15 = 45, so the angles are 45, 15, -15 and -45. 3 at 30 degrees gives 30, 0
            // and -30.
            int startDelta;
            if (number % 2 == 0)
            {
                startDelta = number / 2 * deltaAngle - deltaAngle / 2;
            }
            else
            {
                startDelta = (number - 1) / 2 * deltaAngle;
            }
            var summonPos = Sog.GameUtils.RotateAboutPoint2DDegrees(summonInitPos, centerPos, startDelta);
            for (var i = 0; i < number; ++i)
            {
                var realSummonPos = summonPos;
                // 圆周跳点 超出阻挡区域跳回去
                if (circle && caster.MapActor.IsInMap() && !Sog.AIMapSvc.IsValidPos(battle._game, realSummonPos, battle.polygonVertex))
                {
                    realSummonPos = summonInitPos;
                }
                // Move type 6 takes each position from config group monId*100+1 for the caster's
                // side, overriding the fan. For example, monId 10020 uses group 1002001. A missing
                // config or index skips that summon and its buff.
                if (effectDesc.param3 == 6)
                {
                    var groupId = monId * 100 + 1;
                    var summonIndex = i;
                    var config = MainlandPosGroupDescMgr.Instance.GetConfig(groupId, caster.initSide);
                    if (config == null)
                    {
                        battle.Error("SpellEffectMagicField.SummonSomeMagicFieldInInitPos invalid monster descId {0} groupPosId {1} no config desc", monId, groupId);
                        continue;
                    }
                    if (summonIndex >= config.posX.Length)
                    {
                        battle.Error("SpellEffectMagicField.SummonSomeMagicFieldInInitPos invalid monster descId {0}  summonNumIndex {1} too large", monId, summonIndex);
                        continue;
                    }
                    realSummonPos = Sog.GameUtils.IntFloatToFixedPos(config.posX[summonIndex], config.posZ[summonIndex]);
                }
                // i is passed as the index into the MoveToPosGroup point list.
                var newHero = DoSummonMagicField(battle, caster, realSummonPos, centerPos, target, castParam, monId, moveType, survieTime, moveRoundRadius, i);
                summonPos = Sog.GameUtils.RotateAboutPoint2DDegrees(summonPos, centerPos, -deltaAngle);
                // The buff is added only when the summon was created and the buff desc was found.
                if (newHero != null && addBuffDesc != null)
                {
                    SpellBuffCreator.CreateBuff(battle, caster, newHero, addBuffId, addBuffDesc.level, 1, buffTime, castParam, hitIdx);
                }
            }

        }
        // 召唤魔法栅栏，可移动城墙
        protected BattleHero DoSummonMagicField(BattleObj battle, BattleHero caster, Sog.Fixed64Vector3 summonPos, Sog.Fixed64Vector3 centerPos, BattleHero target, SpellCastParam castParam, int monsterId, MagicFieldMoveType moveType, int survieTime, int moveRoundRadius = 0, int summonNumIndex = 0)
        {
            // A missing monster config creates nothing and returns null.
            var monsterBaseDesc = MonsterBaseDescMgr.Instance.GetConfig(monsterId);
            if (monsterBaseDesc == null)
            {
                battle.Error("SpellEffectMagicField.DoSummonMagicField invalid monster descId {0}", monsterId);
                return null;
            }
            var featureId = CommDefine.MagicFeatureId;
            var propId = CommDefine.MagicPropId;

            // Side 2 faces 180 and other sides face 0. The move type and monster checks below
            // override this in order, so the 10041 facing wins over all of them.
            var facing = 0;
            if (caster.initSide == 2)
            {
                facing = 180;
            }
            // 可移动城墙朝向
            switch (moveType)
            {
                case MagicFieldMoveType.MoveToTarget:
                    facing = (int)Sog.GameUtils.Vec3ToFacing(target.MapActor.WorldPos - summonPos);
                    break;
                case MagicFieldMoveType.MoveToCenterPos:
                    facing = (int)Sog.GameUtils.Vec3ToFacing(centerPos - summonPos);
                    break;
            }
            if (monsterId == 10035)
            {
                // 镰刀重斩时buff上会记录攻击的对象 params之类带过来不方便 基本和区域buff绑定了 临时方案
                var buff = castParam.spellObj as BattleBuff;
                if (buff != null && buff.owner.aiData._targetInView != null)
                {
                    var targetPos = buff.owner.aiData._targetInView.MapActor.WorldPos;
                    facing = (int)Sog.GameUtils.Vec3ToFacing(targetPos - summonPos);
                }
            }
            if (monsterId == 10041) // 罗伊召唤的跑向对方大本营 + 固定90度朝向
            {
                facing = 90;
            }
            // Positions are passed as int thousandths, truncated, so x 1.5 becomes 1500.
            var newHero = BattleMagicFieldSvc.CreateMonster(battle, caster, monsterBaseDesc, featureId, propId, (int)(summonPos.x * 1000), (int)(summonPos.z * 1000), facing);
            if (newHero == null)
            {
                battle.Error("SpellEffectMagicField.DoSummonMagicField CreateMonster monster descId {0} failed, spell {1}", monsterId, castParam.SpellId);
                return null;
            }
            BattleHeroSvc.HeroCastPassiveSpell(battle, newHero); // 每个召唤物被动施法时间不一样 所以以对象为单位去触发的
            newHero.creator = caster;
            newHero.aiData._destoryOnOwnerDie = monsterBaseDesc.destroyOnOwnerDie;
            newHero.aiData._magicFieldMoveType = moveType;
            newHero.survieTime = survieTime; // 隐藏属性 有生存时间 没有的话当做是一直存在的
            if (newHero.aiData._magicFieldMoveType == MagicFieldMoveType.MoveToTarget)
            {
                AIHeroBehavior.SetAITarget(newHero, target);
                newHero.aiData._targetMovePos = target.MapActor.WorldPos;
            }
            else if (newHero.aiData._magicFieldMoveType == MagicFieldMoveType.MoveToPosGroup) // 固定目标点
            {
                // This uses the same group id rule as above. An index past the list falls back to
                // the first point. A missing config leaves the type as MoveToPosGroup.
                var groupId = (int)monsterId * 100 + 1;
                var config = MainlandPosGroupDescMgr.Instance.GetConfig(groupId, caster.initSide);
                if (config == null)
                {
                    battle.Error("SpellEffectMagicField.DoSummonMagicField invalid monster descId {0} groupPosId {1} no config desc", monsterId, groupId);
                }
                else
                {
                    if (summonNumIndex >= config.posX.Length)
                    {
                        battle.Error("SpellEffectMagicField.DoSummonMagicField invalid monster descId {0}  summonNumIndex {1} too large", monsterId, summonNumIndex);
                        summonNumIndex = 0;
                    }
                    newHero.aiData._targetMovePos = Sog.GameUtils.IntFloatToFixedPos(config.posX[summonNumIndex], config.posZ[summonNumIndex]);
                    // Once the fixed point is stored in _targetMovePos, the type switches to
                    // MoveToTarget so it is followed as a move target.
                    newHero.aiData._magicFieldMoveType = MagicFieldMoveType.MoveToTarget;
                }
            }
            else if (newHero.aiData._magicFieldMoveType == MagicFieldMoveType.MoveRoundOwner) // 绕着person转
            {
                // The orbit starts at the angle from the creator to the summon's spawn point, so
                // each summon on a circle starts at its own angle.
                newHero.aiData._moveRoundRadius = moveRoundRadius;
                var forward = (newHero.MapActor.WorldPos2 - newHero.creator.MapActor.WorldPos2).Normalized;
                newHero.aiData._moveDirType = (int)Sog.GameUtils.Vec2ToFacing(forward);
            }
            else if (newHero.aiData._magicFieldMoveType == MagicFieldMoveType.InitPosGroup) // 初始化位置设置后就不动了
            {
                // After placement the summon stays put with move type None.
                newHero.aiData._magicFieldMoveType = MagicFieldMoveType.None;
            }
            else if (newHero.aiData._magicFieldMoveType == MagicFieldMoveType.NoMoveSetAiTarget) // 初始化位置设置后就不动了
            {
                AIHeroBehavior.SetAITarget(newHero, target);
                newHero.aiData._magicFieldMoveType = MagicFieldMoveType.None;
            }
            else if (newHero.aiData._magicFieldMoveType == MagicFieldMoveType.MoveToCenterPos)
            {
                // Like the fixed group point, the center becomes a MoveToTarget destination.
                newHero.aiData._targetMovePos = centerPos;
                newHero.aiData._magicFieldMoveType = MagicFieldMoveType.MoveToTarget;
            }
            // 绕中心点转
            else if (newHero.aiData._magicFieldMoveType == MagicFieldMoveType.CommonMoveRoundOwner)
            {
                newHero.aiData._moveRoundRadius = moveRoundRadius;
                var forward = (newHero.MapActor.WorldPos2 - newHero.creator.MapActor.WorldPos2).Normalized;
                newHero.aiData._moveDirType = (int)Sog.GameUtils.Vec2ToFacing(forward);
            }
            // 销毁事件
            newHero.aiData._magicFieldDestroyEvent = (MagicFieldDestroyEvent)monsterBaseDesc.magicFieldDestroyEvent;
            newHero.aiData._magicFieldDestroyEventParam1 = monsterBaseDesc.destroyEventParam1;
            return newHero;
        }
    }
}
