using ProtoCSClass;

namespace GameLogic
{
    static class BattleMagicFieldSvc
    {

        /// <summary>
        /// The monster joins the caster's side and is linked through creator and summons, so
        /// UpdateDeadHero can unlink it on death. If creation fails, nothing is registered.
        /// </summary>
        public static BattleHero CreateMonster(BattleObj battle, BattleHero caster, MonsterBaseDesc monsterdesc,
            int featureId, int propId, int posX, int posZ, int rotation)
        {
            var hero = BattleInitSvc.CreateMonster(battle, monsterdesc.monsterBaseId, featureId, propId, caster.initSide, posX, posZ, rotation);
            if (hero == null)
            {
                BattleLogExtension.Error(battle, "BattleMagicFieldSvc.CreateMonster create monster fail");
                return null;
            }

            // The monster is placed on the map before the enter notification is sent.
            BattleControl.HeroEnterMap(battle, hero);
            hero.creator = caster;
            caster.summons.Add(hero);

            BattleIOSvc.OnHeroEnterOne(battle, hero);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "BattleMagicFieldSvc.CreateMonster succ, hero {0}-{1} pos {2} {3}", 
                    hero.objId, hero.DescId, posX, posZ);
            }

            return hero;
        }

        /// <summary>
        /// Does nothing if the field is already dead. SetDead runs before the SelfDie buff event
        /// fires.
        /// </summary>
        public static void DestroyMagicField(BattleHero magicField)
        {
            if (magicField.isDead)
            {
                return;
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(magicField.Battle, "BattleMagicFieldSvc.DestroyMagicField hero {0}-{1}", 
                    magicField.objId, magicField.DescId);
            }

            magicField.SetDead();
            SpellBuffEvent.ActiveBuffOnEvent(magicField.Battle, magicField, BuffEffectEvent.SelfDie, 0);
        }

        public static void OnDamageEnemy(BattleObj battle, BattleHero magicField, BattleBuff buff)
        {
            var monsterdesc = MonsterBaseDescMgr.Instance.GetConfig(magicField.DescId);
            if (monsterdesc == null)
            {
                BattleLogExtension.Error(battle, "BattleMagicFieldSvc.OnDamageEnemy invalid magicField monster {0}", magicField.DescId);
                return;
            }

            // The field is destroyed on hitting an enemy only when magicFieldDestroyEvent is 1.
            if (monsterdesc.magicFieldDestroyEvent == 1)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    BattleLogExtension.Trace(battle, "BattleMagicFieldSvc.OnDamageEnemy magicField {0}-{1}, need destroy", 
                        magicField.objId, magicField.DescId);
                }
                DestroyMagicField(magicField);
            }
        }
    }
}
