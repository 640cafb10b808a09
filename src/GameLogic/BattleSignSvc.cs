using System.Collections.Generic;

namespace GameLogic
{
    /// <summary>
    /// A hero holds at most one mark per creatorId and signId pair. Adding it again refreshes the
    /// existing mark.
    /// </summary>
    static class BattleSignSvc
    {
        public static void UpdateSign(BattleHero hero)
        {
            // Walks backwards so RemoveAt does not skip marks. A mark is dropped once its
            // remaining time reads exactly 0 after the update.
            for(int i = hero.signList.Count-1; i >=0; i--)
            {
                var sign = hero.signList[i];
                BattleLogicUpdate.UpdateTimeLeft(ref sign.remainTime);
                if (sign.remainTime == 0)
                {
                    hero.signList.RemoveAt(i);
                }
            }
        }

        public static void RemoveAllSign(BattleHero hero)
        {
            // Swaps in a new list instead of clearing, so code still holding the old list keeps
            // seeing the old marks.
            hero.signList = new List<BattleSign>();
        }

        public static BattleSign GetSign(BattleHero hero, uint creatorId, int signId)
        {
            foreach(var sign in hero.signList)
            {
                if(sign.creatorId == creatorId && sign.signId == signId)
                {
                    return sign;
                }
            }
            return null;
        }

        public static void AddSign(BattleHero hero, SignCreateType signType, uint creatorId, int signId, int time)
        {
            // Re-adding resets remainTime to time rather than adding to it, and raises count by
            // one. The existing signType is kept.
            var sign = GetSign(hero, creatorId, signId);
            if(sign != null)
            {
                sign.remainTime = time;
                sign.count++;
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    BattleLogExtension.Trace(hero.Battle, "BattleSignSvc.AddSign hero {0}-{1} already has sign, creator {2} signId {3} time {4}"
                        , hero.objId, hero.DescId, creatorId, signId, time);
                }
            }
            else
            {
                sign = new BattleSign
                {
                    signType = signType,
                    creatorId = creatorId,
                    signId = signId,
                    count = 1,
                    remainTime = time
                };
                hero.signList.Add(sign);
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    BattleLogExtension.Trace(hero.Battle, "BattleSignSvc.AddSign hero {0}-{1} add new sign creator {2} signId {3} time {4}"
                        , hero.objId, hero.DescId, creatorId, signId, time);
                }
            }
        }

        /// <summary>
        /// Removes marks of this id from every creator.
        /// </summary>
        public static void ClearSign(BattleHero hero, int signId)
        {
            for(int i = hero.signList.Count-1; i>=0; i--)
            {
                if(hero.signList[i].signId == signId)
                {
                    hero.signList.RemoveAt(i);
                }
            }
        }

        public static void ClearSign(BattleHero hero, int signId, uint creatorId)
        {
            for(int i = hero.signList.Count-1; i>=0; i--)
            {
                var sign = hero.signList[i];
                if(sign.signId == signId && sign.creatorId == creatorId)
                {
                    hero.signList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Leaves only creatorId's mark of this id.
        /// </summary>
        public static void ClearOtherCreatorSign(BattleHero hero, int signId, uint creatorId)
        {
            for (int i = hero.signList.Count - 1; i >= 0; i--)
            {
                var sign = hero.signList[i];
                if (sign.signId == signId && sign.creatorId != creatorId)
                {
                    hero.signList.RemoveAt(i);
                }
            }
        }

        public static uint GetSignCreatorId(BattleObj battle, SpellCastParam castParam, SignCreateType signType)
        {
            // The creator is the caster, the buff the cast came from, or the selected target.
            // Every failure logs and returns 0.
            uint creatorId = 0;
            if (signType == SignCreateType.Caster)
            {
                creatorId = castParam.caster.objId;
            }
            else if (signType == SignCreateType.Buff)
            {
                if (castParam.SpellObjType != SpellObjType.Buff)
                {
                    battle.Error("BattleSignSvc.GetCreatorId caster {0}-{1} SignCreateType is buff, need buff", castParam.caster.objId, castParam.caster.DescId);
                    return 0;
                }
                creatorId = ((BattleBuff)castParam.spellObj).objId;
            }
            else if (signType == SignCreateType.Target)
            {
                if (castParam.selectTarget == null)
                {
                    battle.Error("BattleSignSvc.GetCreatorId caster {0}-{1} SignCreateType is Target, need selectTarget", castParam.caster.objId, castParam.caster.DescId);
                    return 0;
                }
                creatorId = castParam.selectTarget.objId;
            }
            else
            {
                battle.Error("BattleSignSvc.GetCreatorId caster {0}-{1} spell {2} SignCreateType {3} invalid", castParam.caster.objId, castParam.caster.DescId, castParam.SpellId, signType);
                return 0;
            }
            return creatorId;
        }
    }

}
