using Sog;
using System;
using ProtoCSClass;

// 战场英雄的能量服务

namespace GameLogic
{
    // 能量相关
    internal static class BattleEnergySvc
    {
        // 获取能量
        public static long GetEnergy(BattleHero hero)
        {
            return hero.GetPropNoCheck(CSPropIDType.Energy);
        }

        // 战报开始的时候初始化能量配置
        public static void StartBattle(BattleObj battle)
        {
            // A mainland with no energy config group grants no starting energy.
            var energyDescList = MainlandEnergyDescMgr.Instance.GetGroup(battle.MainlandId);
            if (energyDescList == null)
            {
                return;
            }

            foreach (var energyDesc in energyDescList)
            {
                // Type 1 entries match heroes by desc id. Entries with id 0 or below, or value 0,
                // are skipped. Values go through ChangeEnergy, so a negative value is floored at
                // zero energy.
                if (energyDesc.type == 1)   // 种族初始能量配置
                {
                    for (var i = 0; i < energyDesc.initEnergy.Length; ++i)
                    {
                        var initEnergy = energyDesc.initEnergy[i];
                        if (initEnergy.id <= 0 || initEnergy.value == 0)
                        {
                            continue;
                        }

                        var heroes = BattleHeroSvc.GetHeroByDescId(battle, initEnergy.id);
                        foreach (var hero in heroes)
                        {
                            ChangeEnergy(hero, initEnergy.value, ChgEnergyReason.EnergyCfg);
                        }
                    }
                }
                else if (energyDesc.type == 2)  // 职业初始能量配置
                {
                    for (var i = 0; i < energyDesc.initEnergy.Length; ++i)
                    {
                        var initEnergy = energyDesc.initEnergy[i];
                        if (initEnergy.id <= 0 || initEnergy.value == 0)
                        {
                            continue;
                        }

                        var heroes = BattleHeroSvc.GetHeroByColorType(battle, 1, initEnergy.id);
                        foreach (var hero in heroes)
                        {
                            ChangeEnergy(hero, initEnergy.value, ChgEnergyReason.EnergyCfg);
                        }
                    }
                }
            }
        }

        // hero 改变能量值
        public static void ChangeEnergy(BattleHero hero, long chgValue, ChgEnergyReason reason)
        {
            // A zero change returns before any trace, replay output or buff event.
            if (chgValue == 0)
            {
                return;
            }

            var battle = hero.Battle;
            var oldEnergy = GetEnergy(hero);
            var newEnergy = oldEnergy;
            var maxEnergy = hero.GetPropNoCheck(CSPropIDType.EnergyMax);
            newEnergy += chgValue;
            // A loss is floored at 0 and a gain is capped at EnergyMax. Example: old 80, max 100,
            // change +50 gives new 100 and an actual change of 20.
            if (chgValue < 0)
            {
                newEnergy = Math.Max(newEnergy, 0);
            }
            else
            {
                newEnergy = Math.Min(maxEnergy, newEnergy);
            }

            var realChgValue = newEnergy - oldEnergy;
            if (realChgValue != 0)
            {
                hero.SetProp(CSPropIDType.Energy, newEnergy);

                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BattleEnergySvc.ChangeEnergy battle {0} hero {1} value {2} old {3} new {4} max {5} reason {6}",
                        battle.BattleId, hero.objId, realChgValue, oldEnergy, newEnergy, maxEnergy, reason);
                }
            }

            // Replay output is written even when the clamped change is 0. showChg carries the
            // requested amount and energyChg the applied one.
            if (AIScriptBattle.needJsonOutput)
            {
                // 战报回放的向外输出
                var instr = new HeroEnergyChangeOutput();
                instr.heroObjId = hero.objId;
                instr.energyChg = realChgValue;
                instr.showChg = chgValue;
                instr.oldEnergy = oldEnergy;
                instr.newEnergy = newEnergy;
                instr.maxEnergy = maxEnergy;
                instr.reason = (int)reason;
                hero.Battle.NotifyOutput(BattleIOType.HeroEnergyChange, SerializeObj.Serialize(instr));
            }

            // Only energy actually gained fires OnGetEnergy, so a hero at full energy triggers
            // nothing.
            if (realChgValue > 0)
            {
                SpellBuffEvent.OnGetEnergy(battle, hero, realChgValue);
            }

            // 能量归零
            if (newEnergy == 0)
            {
                SpellBuffEvent.RemoveBuffOnEvent(battle, hero, BuffRemoveEvent.NoEnergy, 0, 0, null);
            }
        }

        // 释放法术增加能量
        public static void OnCastSpell(BattleHero hero, BattleSpell spell)
        {
            // 英雄无能量
            if (hero.IsInState(HeroStateID.NoEnergy))
            {
                return;
            }

            // Rates are in thousandths and normal spells add their own rate. Example: AddEnergy
            // 100 with rate 200 gives 100 * 1200 / 1000 = 120. A total rate of -1000 or less
            // yields nothing.
            var getEnergyRate = hero.GetPropNoCheck(CSPropIDType.GetEnergyRate);
            if (BattleSpellSvc.IsNormalSpell(spell))        
            {
                getEnergyRate += hero.GetPropNoCheck(CSPropIDType.NorAtkGetEnergyRate);
            }

            var energy = spell.AddEnergy * (1000 + getEnergyRate) / 1000;
            if (energy <= 0)
            {
                return;
            }

            ChangeEnergy(hero, energy, ChgEnergyReason.CastSpell);
        }

        // 受伤增加能量
        public static void OnHurt(BattleHero hero, SpellCastParam castParam, HurtDataOne hurt)
        {
            if (hero.IsInState(HeroStateID.NoEnergy))
            {
                return;
            }

            var battle = hero.Battle;
            var battleParam = battle.battleParam;
            // Damage accumulates, and each full 1% of InitHpMax is turned into hurtEnergyPerMaxHp
            // energy. Example: InitHpMax 1000 and a total of 25 gives 2 percent; 20 is subtracted
            // and 5 carries over to later hits.
            hero.hurtAddEnergyTotal += Math.Abs(hurt.damage);
            var initHpMax = hero.GetInitHpMax();
            var addEnergy = 0L;

            // 每损失最大血量百分之一，增加的能量
            var addEnergyByHurt = hero.hurtAddEnergyTotal * 100 / initHpMax;
            if (addEnergyByHurt > 0)
            {
                addEnergy += addEnergyByHurt * battleParam.hurtEnergyPerMaxHp;
                hero.hurtAddEnergyTotal -= addEnergyByHurt * initHpMax / 100;
            }

            var getEnergyRate = hero.GetPropNoCheck(CSPropIDType.GetEnergyRate);
            var hurtEnergyRate = hero.GetPropNoCheck(CSPropIDType.HurtGetEnergyRate);
            // Both the general and the hurt-specific rate scale the energy, in thousandths.
            var getEnergy = addEnergy * (1000 + getEnergyRate + hurtEnergyRate) / 1000;
            if (getEnergy > 0)
            {
                ChangeEnergy(hero, getEnergy, ChgEnergyReason.BeHurt);
            }

            // This is traced even when no energy was granted.
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleEnergySvc.OnHurt battle {0} hero {1} getEnergyRate {2} hurtEnergyRate {3} totalAddEnergy {4} getEnergy {5}",
                    hero.Battle.BattleId, hero.objId, getEnergyRate, hurtEnergyRate, addEnergy, getEnergy);
            }
        }

        // 杀死敌人增加能量
        public static void OnKillEnemy(BattleHero hero, BattleHero enemy)
        {
            if (hero.IsInState(HeroStateID.NoEnergy))
            {
                return;
            }

            // A killer that is already dead gains nothing.
            if (hero.IsDead())
            {
                return;
            }

            var battle = hero.Battle;
            var configEnergy = 0;
            // Hero kills use the battle-wide killEnemyEnergy. Any other enemy uses its monster
            // config, and a missing config logs an error and grants nothing.
            if (enemy.heroType == HeroType.Hero)
            {
                configEnergy = battle.battleParam.killEnemyEnergy;
            }
            else
            {
                var monsterConfig = MonsterBaseDescMgr.Instance.GetConfig(enemy.DescId);
                if (monsterConfig == null)
                {
                    battle.Error("BattleEnergySvc.OnKillEnemy invalid monster {0}", enemy.DescId);
                    return;
                }
                configEnergy = monsterConfig.killEnergy;
            }

            var getEnergyRate = hero.GetPropNoCheck(CSPropIDType.GetEnergyRate);
            var getKillEnergyRate = hero.GetPropNoCheck(CSPropIDType.KillGetEnergyRate);
            var doubleKillGetEnergy = hero.GetPropNoCheck(CSPropIDType.DoubleKillGetEnergy);
            // Example: config 100 with both rates at 100 gives 120. Any positive
            // DoubleKillGetEnergy then doubles it after the rates, to 240.
            var getEnergy = configEnergy * (1000 + getEnergyRate + getKillEnergyRate) / 1000;
            if (doubleKillGetEnergy > 0)
            {
                getEnergy += getEnergy;
            }
            if (getEnergy > 0)
            {
                ChangeEnergy(hero, getEnergy, ChgEnergyReason.KillEnermy);
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleEnergySvc.OnKillEnemy battle {0} hero {1} getEnergyRate {2} getKillEnergyRate {3} doubleKillGetEnergy {4} configEnergy {5} getEnergy {6}",
                    hero.Battle.BattleId, hero.objId, getEnergyRate, getKillEnergyRate, doubleKillGetEnergy, configEnergy, getEnergy);
            }
        }

        // 增加统帅能量
        public static void AddCommanderEnergy(
            BattleObj battle,
            int spellObjId,
            BattleHero caster,
            int value,
            CommanderEnergyChangeReason reason)
        {
            // initSide is 1-based, so side 1 maps to index 0. A side outside the array logs an
            // error and changes nothing.
            int index = caster.initSide - 1;
                if (index >= battle.CommanderEnergy.Length || index < 0)
                {
                    battle.Error("BattleEnergySvc.AddCommanderEnergy error side {0}", caster.initSide);
                    return;
                }

            // The cap comes from the first battle param row. Only the upper bound is applied to
            // the new value.
            var configParam = BattleParamDescMgr.Instance.ItemTable[0];
                    int oldValue = battle.CommanderEnergy[index];
                    int newValue = oldValue + value;
                    if (newValue > configParam.energyMax)
                    {
                        newValue = configParam.energyMax;
                    }
                    battle.CommanderEnergy[index] = newValue;

                    // Only side 1 sends a commander energy notification.
                    var isPlayer = caster.initSide == 1;
                    if (isPlayer)
                    {
                        battle.NotifyASideCommanderEnergy(newValue, configParam.energyMax, (int) reason);
                    }

                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        battle.Trace("BattleEnergySvc.AddCommanderEnergy {0} spell {1} old {2} new {3}",
                        caster.objId, spellObjId, oldValue, newValue);
                    }
                }
            
}
}
