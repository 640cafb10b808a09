namespace GameLogic
{
    // 离场回收结构体
    public class LeaveBattleData
    {
        public int leaveTimeMs; // 离场时间
        public ReturnCondType returnCond; // 归来条件
        public int returnParam1;
        public int returnParam2;
        public bool remainInMap; // 用完整的图片表示，周围英雄不会被闪开
        public LeaveBattleData(int leaveTimeMs)
        {
            this.leaveTimeMs = leaveTimeMs;
        }
    }
    /// <summary>
    /// Takes a hero out of combat. param1 becomes leaveTimeMs, param2 picks the return condition,
    /// param3/param4 are its parameters, and param5 == 1 keeps the hero on the map.
    /// </summary>
    class SpellEffectLeaveBattle : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectLeaveBattle.DoEffectInner target {0}-{1}", target.objId, target.DescId);
            }
            if (target.isDead)
            {
                return;
            }
            // A duration of zero or less does nothing, and no LeaveBattleData is created.
            if (desc.param1 <= 0)
            {
                return;
            }
            // A hero that is already out keeps its current data. A second leave is logged and
            // ignored rather than overwriting it.
            if (target.isLeave)
            {
                battle.Error("SpellEffectLeaveBattle.DoEffectInner hero:{0}-{1} isLeave", target.objId, target.DescId);
                return;
            }
            target.leaveBattleData = new LeaveBattleData(desc.param1);
            target.leaveBattleData.remainInMap = desc.param5 == 1;
            // Only param2 values 1 to 3 set a return condition. Any other value leaves the
            // condition fields at their defaults.
            if ((int)desc.param2 > 0 && (int)desc.param2 < 4)
            {
                target.leaveBattleData.returnCond = (ReturnCondType)desc.param2;
                target.leaveBattleData.returnParam1 = desc.param3;
                target.leaveBattleData.returnParam2 = desc.param4;
            }
            OnHeroLeaveBattle(battle, target);
        }
        /// <summary>
        /// An expired leave time always wins and reports TimeLimit. The conditions below return
        /// true when no matching hero is alive, including when none exists at all. Any other
        /// condition returns false, so only the time can end the leave.
        /// </summary>
        public static bool CheckCanReturn(BattleObj battle, BattleHero hero, LeaveBattleData leaveData, out ReturnCondType returnReason)
        {
            returnReason = ReturnCondType.None;
            if (leaveData.leaveTimeMs <= 0)
            {
                returnReason = ReturnCondType.TimeLimit;
                return true;
            }
            returnReason = leaveData.returnCond;
            switch (leaveData.returnCond)
            {
                case ReturnCondType.PointFriendAllDie: // 指定友方英雄都死亡
                    var heroList = battle.herosB;
                    // Side 1 searches herosA and every other side searches herosB.
                    if (hero.initSide == 1)
                    {
                        heroList = battle.herosA;
                    }
                    for (var i = 0; i < heroList.Count; ++i)
                    {
                        var pointHero = heroList[i];
                        if (pointHero.DescId == leaveData.returnParam1 && !pointHero.IsDead())
                        {
                            return false;
                        }
                    }
                    return true;
                case ReturnCondType.SelfSummonAllDie: // 自己召唤出来的都死亡
                    for (var i = 0; i < hero.summons.Count; ++i)
                    {
                        var summon = hero.summons[i];
                        // Only summons of HeroType.Summon keep the hero out. An empty summons list
                        // returns true at once.
                        if (!summon.IsDead() && summon.heroType == ProtoCSClass.HeroType.Summon)
                        {
                            return false;
                        }
                    }
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Must be called after leaveBattleData is set, because remainInMap is read from it here.
        /// isLeave is set only after the states and map removal.
        /// </summary>
        public static void OnHeroLeaveBattle(BattleObj battle, BattleHero hero)
        {
            // 离场状态
            // 无敌, 隐藏，
            HeroStateSvc.AddState(hero, ProtoCSClass.HeroStateID.ImmuneDamage);
            HeroStateSvc.AddState(hero, ProtoCSClass.HeroStateID.HideShow);
            if (!hero.leaveBattleData.remainInMap)
            {
                BattleInitSvc.OnHeroLeaveBattle(hero);
            }
            hero.isLeave = true;
        }
        /// <summary>
        /// This undoes OnHeroLeaveBattle. The map restore is skipped when remainInMap was set, and
        /// the data is cleared before the states are removed. The ReturnBattle buff event fires
        /// last, with the reason as its int parameter.
        /// </summary>
        public static void OnHeroReturnBattle(BattleObj battle, BattleHero hero, int returnReason)
        {
            hero.isLeave = false;
            if (hero.leaveBattleData != null && !hero.leaveBattleData.remainInMap)
            {
                BattleInitSvc.OnHeroReturnBattle(hero);
            }
            hero.leaveBattleData = null;
            HeroStateSvc.SubState(hero, ProtoCSClass.HeroStateID.ImmuneDamage);
            HeroStateSvc.SubState(hero, ProtoCSClass.HeroStateID.HideShow);
            SpellBuffEvent.ActiveBuffOnEvent(battle, hero, ProtoCSClass.BuffEffectEvent.ReturnBattle, (int)returnReason, null);
        }
    }
}
