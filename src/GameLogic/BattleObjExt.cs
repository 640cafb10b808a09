using System.Linq;
using System.Collections.Generic;
using Sog;
using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Extension helpers on BattleObj: logic time, hero lookup, finish and mainland checks, and
    /// JSON events sent to the client view.
    /// </summary>
    internal static class BattleObjExt
    {
        public static int GetLogicTimeMs(this BattleObj battle)
        {
            // With no game attached, time reads as 0.
            if (null != battle._game)
            {
                return battle._game.GetLogicTimeMs();
            }

            return 0;
        }

        /// <summary>
        /// Every battle event goes through here, wrapped in an AVE_JsonIO carrying the IO type and
        /// the serialized payload. A null battle is ignored.
        /// </summary>
        public static void NotifyOutput(this BattleObj battle, BattleIOType ioType, object dataJson)
        {
            if (battle == null)
            {
                return;
            }
            
            AVE_JsonIO e = new AVE_JsonIO();
            e.IOType = (int)ioType;
            e.DataJson = dataJson;
            // Traces only when view logging is on and the level is trace or finer.
            if (AIScriptBattle.printViewLog && AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("NotifyOutput AVE_JsonIO IOType : {0} DataJson {1}", ioType, dataJson);
            }

            battle._scriptBattle.NotifyAIViewEvent(e);
        }

        /// <summary>
        /// Lazy. The filter runs on each enumeration against the current creatures. Magic fields
        /// never count as alive heroes.
        /// </summary>
        public static IEnumerable<BattleHero> GetAliveHero(this BattleObj battle)
        {
            return battle.creatures.Where(h => !(h.IsDead() || h.heroType == HeroType.MagicField));
        }

        public static BattleHero GetHeroByObjId(this BattleObj battle, uint objId)
        {
            // An unknown objId returns the default value, null for a class.
            battle.creaturesMap.TryGetValue(objId, out var hero);
            return hero;
        }

        #region Output
        public static void NotifyHurtOutput(this BattleObj battle, HurtDataOne hurt)
        {
            // Each Notify* returns here when JSON output is off, so no payload is built or
            // serialized.
            if (!AIScriptBattle.needJsonOutput)
            {
                return;
            }

            battle.NotifyOutput(BattleIOType.HeroHurt, SerializeObj.Serialize(hurt));
        }

        public static void NotifyPropChangeOutput(this BattleObj battle, uint objId, int prop, long chgVal)
        {
            if (!AIScriptBattle.needJsonOutput)
            {
                return;
            }

            // A zero change is not reported. Props with no PropTipTypeDesc entry are dropped. Only
            // the direction of the change is sent, not the amount.
            if (chgVal == 0)
            {
                return;
            }

            PropTipTypeDesc desc = PropTipTypeDescMgr.Instance.GetConfig(prop);
            if (null != desc)
            {
                HeroPropChangeOutput re = new HeroPropChangeOutput()
                {
                    objId = objId,
                    changeList = new List<PropChangeType>()
                };
                
                re.changeList.Add(new PropChangeType()
                {
                    tipType = desc.TipType,
                    isRise = chgVal > 0
                });

                battle.NotifyOutput(BattleIOType.HeroPropChangeOutput, SerializeObj.Serialize(re));
            }
        }

        public static void NotifyHeroHideState(this BattleObj battle, uint objId, int hideState)
        {
            if (!AIScriptBattle.needJsonOutput)
            {
                return;
            }

            HeroHideStateOutput re = new HeroHideStateOutput()
            {
                objId = objId,
                hideState = hideState
            };

            battle.NotifyOutput(BattleIOType.HeroHideState, SerializeObj.Serialize(re));
        }
        
        public static void NotifyHeroStopState(this BattleObj battle, uint objId, int stopState)
        {
            if (!AIScriptBattle.needJsonOutput)
            {
                return;
            }
        
            StopHeroOutput re = new StopHeroOutput()
            {
                objId = objId,
                stopState = stopState,
            };
        
            battle.NotifyOutput(BattleIOType.HeroStopState, SerializeObj.Serialize(re));
        }
        
        public static void NotifyHeroHeadIcon(this BattleObj battle, BattleHero hero)
        {
            if (!AIScriptBattle.needJsonOutput)
            {
                return;
            }

            if (!hero.propIconData.needNotify)
            {
                return;
            }

            // The flag is cleared before sending, so one change produces one message. An empty
            // iconList is still sent, letting the view clear its icons. Icons always come in the
            // order AtkUp, DefUp, AtkDown, DefDown.
            hero.propIconData.needNotify = false;
            HeroPropIconOutput re = new HeroPropIconOutput();
            re.objId = hero.objId;
            re.iconList = new List<int>();
            if (hero.propIconData.atkUpBuffList.Count > 0)
            {
                re.iconList.Add((int)BuffPropIconType.AtkUp);
            }
            
            if (hero.propIconData.defUpBuffList.Count > 0)
            {
                re.iconList.Add((int)BuffPropIconType.DefUp);
            }
            
            if (hero.propIconData.atkDownBuffList.Count > 0)
            {
                re.iconList.Add((int)BuffPropIconType.AtkDown);
            }
            
            if (hero.propIconData.defDownBuffList.Count > 0)
            {
                re.iconList.Add((int)BuffPropIconType.DefDown);
            }
            
            battle.NotifyOutput(BattleIOType.HeroPropIconList, SerializeObj.Serialize(re));
        }

        // 指挥官能量值变化输出
        public static void NotifyASideCommanderEnergy(this BattleObj battle, int newValue, int maxValue, int reason)
        {
            if (!AIScriptBattle.needJsonOutput)
            {
                return;
            }
            
            CommanderEnergyOutput re = new CommanderEnergyOutput();
            re.reason = reason;
            re.nowValue = newValue;
            re.maxValue = maxValue;

            battle.NotifyOutput(BattleIOType.CommanderEnergyChange, SerializeObj.Serialize(re));
        }

        //静江城万古长生 削弱每回合回血比例
        public static void NotifyDissolveHealChange(this BattleObj battle, DissolveHealOutput output)
        {
            if (!AIScriptBattle.needJsonOutput)
            {
                return;
            }
            battle.NotifyOutput(BattleIOType.DissolveHealChange, SerializeObj.Serialize(output));
        }

        public static void NotifyBattleStageEnd(this BattleObj battle)
        {
            if (!AIScriptBattle.needJsonOutput)
            {
                return;
            }
            
            BattleStageEndOutput re = new BattleStageEndOutput();
            re.nowStage = battle.nowStage;
            re.maxStage = battle.maxStage;
            battle.NotifyOutput(BattleIOType.BattleStageEnd, SerializeObj.Serialize(re));
        }
        
        public static void NotifyBattleStageInitFinish(this BattleObj battle)
        {
            if (!AIScriptBattle.needJsonOutput)
            {
                return;
            }
            
            StageInitFinishOutput re = new StageInitFinishOutput();
            re.nowStage = battle.nowStage;
            re.maxStage = battle.maxStage;
            battle.NotifyOutput(BattleIOType.StageInitFinish, SerializeObj.Serialize(re));
        }

        public static void NotifyBuffCd(this BattleObj battle, BattleBuff buff)
        {
            if (!AIScriptBattle.needJsonOutput)
            {
                return;
            }

            BuffCdInfoOutput re = new BuffCdInfoOutput();
            // buff.owner must be set.
            re.heroObjId = buff.owner.objId;
            re.descId = buff.DescId;
            re.nowCd = buff.remainTime;
            re.maxCd = buff.durationCfg;
            
            battle.NotifyOutput(BattleIOType.BuffCdInfoOutput, SerializeObj.Serialize(re));
        }
        #endregion

        /// <summary>
        /// 战斗是否进入结算状态
        /// </summary>
        /// <param name="battle"></param>
        /// <returns></returns>
        public static bool IsBattleFinished(this BattleObj battle)
        {
            // Finished when marked for destroy or once any finish type is set.
            return battle.needDestroy || battle.finishType != (int)BattleResultType.None;
        }

        /// <summary>
        /// 是否普通战斗副本
        /// </summary>
        /// <param name="battle"></param>
        /// <returns></returns>
        public static bool IsNormalCombatMainland(this BattleObj battle)
        {
            // Tower defense is neither normal nor hangup. Otherwise mainlandScriptId 1 marks
            // hangup, so the two checks never both return true.
            if (battle.combatType == MainlandCombatType.TowerDefense)
            {
                return false;
            }

            if (battle.mainlandScriptId == 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 是否放置副本
        /// </summary>
        /// <param name="battle"></param>
        /// <returns></returns>
        public static bool IsHangupMainland(this BattleObj battle)
        {
            if (battle.combatType == MainlandCombatType.TowerDefense)
            {
                return false;
            }

            if (battle.mainlandScriptId == 1)
            {
                return true;
            }

            return false;
        }
    }
}
