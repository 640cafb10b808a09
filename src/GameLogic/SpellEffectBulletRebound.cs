using static GameLogic.BattleMapSvc;
using Sog;

namespace GameLogic
{
    /// 弹射：从上一个子弹目标处向作用目标发射子弹
    class SpellEffectBulletRebound : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectBulletRebound.DoEffectInner caster {0}-{1} target {2}-{3} hitIdx {4}",
                            caster.objId, caster.DescId, target.objId, target.DescId, hitIdx);
            }
            
            if(!(castParam.spellObj is BattleSpell))
            {
                battle.Error("SpellEffectBulletRebound.DoEffectInner caster {0}-{1} need BattleSpell", caster.objId, caster.DescId);
                return;
            }

            // The rebound starts from the hero the previous bullet hit, so that bullet and its
            // target are required.
            if (castParam.bullet == null || castParam.bullet._attackTarget == null || castParam.bullet._attackTarget.hero == null)
            {
                battle.Error("SpellEffectBulletRebound.DoEffectInner caster {0}-{1} need last bullet target", caster.objId, caster.DescId);
                return;
            }


            BattleHero lastTarget = castParam.bullet._attackTarget.hero;

            // 探测弹射次数
            if( desc.param3 > 0 && castParam.bullet._reboundNums >= desc.param3)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("SpellEffectBulletRebound.DoEffectInner caster:{0}-{1} Rebound:{2}-{3} enough",
                                caster.objId, caster.DescId,castParam.bullet._reboundNums,desc.param3);
                }

                return;
            }
            Fixed64Vector3 createPos = new Fixed64Vector3(lastTarget.MapActor.WorldPos);

            SpellBulletType bulletType = (SpellBulletType)desc.param1;
            int bulletSpeed = desc.param2;
            int bulletDirType = desc.param4;            // 弹射方向

            // The bullet settings are written into the shared spell object, so they stay on it for
            // later bullets of this spell.
            BattleSpell spell = (BattleSpell)castParam.spellObj;
            spell.bulletType = bulletType;
            spell.bulletSpeed = bulletSpeed;
            spell.bulletCreateAngle = 0;   
            spell.bulletCreateDis = 0;
            spell.ReboundSrcHero = target.objId;

            EffectTarget rebTarget = TargetSelectSvc.BattleHeroToEffectTarget(target ,ProtoCSClass.EffectTargetType.None);

            // A creation tag derived from the spell id: spell 1234 gives 12341.
            int createBulletTimes_Hardcode = spell.DescId * 10 + 1;

            BattleBulletObj bullet = BattleSpellBulletControl.CreateBullet(
                battle, caster, bulletType, bulletSpeed, createPos, rebTarget, spell, castParam, bulletDirType, createBulletTimes_Hardcode);

            if (bullet != null)
            {
                // The count goes up by one per hop, and the param3 limit above is checked against
                // it on the next rebound.
                bullet._reboundNums = castParam.bullet._reboundNums + 1;
                bullet._srcHero = lastTarget;

                // 每个阶段子弹进行伤害修订
                if (desc.param5 > 0)
                {
                    // Damage drops by param5 per mille per hop, compounded. With param5 200, the
                    // second hop gives 1000*800/1000*800/1000 = 640, adding -360 to the revise
                    // rate.
                    int calcValue = 1000;
                    for(int tDex=bullet._reboundNums; tDex>0; tDex--)
                    {
                        calcValue = calcValue * (1000 - desc.param5) / 1000;
                    }

                    // += keeps any revise already on the bullet's cast param.
                    bullet._castParam.newBuffReviseRate += calcValue - 1000;
                }
            }
        }
    }
}
