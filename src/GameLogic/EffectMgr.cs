namespace GameLogic
{
    /// <summary>
    /// Registry from effect type to its handler. Each handler is a single shared instance used for
    /// every effect of that type, so per-buff state goes in EffectArgs or on the hero, as
    /// BuffEffectAbsorbDmgToSave does.
    /// </summary>
    class EffectMgr
    {
        IEffect[] effects;
        /// <summary>
        /// Created on first access. Init must still be called before GetEffect returns any handler.
        /// </summary>
        public static EffectMgr Instance
        {
            get
            {
                if(_instance == null)
                {
                    _instance = new EffectMgr();
                }

                return _instance;
            }
        }

        static EffectMgr _instance = null;

        public EffectMgr()
        {
            // Every EffectType value registered in Init must be below 212, or Init throws
            // IndexOutOfRangeException. Raise this size before adding a type at or above it.
            effects = new IEffect[212];
        }

        #region Effect Init
        /// <summary>
        /// Call this once before battle logic looks up effects. Types with no line here keep a null
        /// slot, so GetEffect returns null for them just as for out-of-range values.
        /// </summary>
        public void Init()
        {
            // The EffectType members are plain int indices. If two members shared a value, the
            // later assignment would replace the earlier handler.
            effects[ProtoCSClass.EffectType.None] = new SpellEffectNone();
            effects[ProtoCSClass.EffectType.Damage] = new SpellEffectDamage();
            effects[ProtoCSClass.EffectType.Heal] = new SpellEffectHeal();
            effects[ProtoCSClass.EffectType.Revive] = new SpellEffectRevive();

            // Any handler deriving from BuffEffectBase acts only when reached through a buff owned
            // by the target. BuffEffectBase.DoEffect logs an error and does nothing for any other
            // source.
            effects[ProtoCSClass.EffectType.AddProp] = new BuffEffectAddProp();
            effects[ProtoCSClass.EffectType.ConvProp] = new BuffEffectConvProp();
            effects[ProtoCSClass.EffectType.SetState] = new BuffEffectSetState();
            effects[ProtoCSClass.EffectType.AddBuff] = new SpellEffectAddBuff();
            effects[ProtoCSClass.EffectType.RemoveBuff] = new SpellEffectRemoveBuff();
            effects[ProtoCSClass.EffectType.SetSpellCD] = new SpellEffectSetSpellCD();
            effects[ProtoCSClass.EffectType.ChangeEnergy] = new SpellEffectChangeEnergy();
            effects[ProtoCSClass.EffectType.AddRune] = new SpellEffectAddRune();
            effects[ProtoCSClass.EffectType.CleanRune] = new SpellEffectCleanRune();
            effects[ProtoCSClass.EffectType.AddPropRandom] = new BuffEffectAddPropRandom();
            effects[ProtoCSClass.EffectType.DamageByTargetMaxHp] = new SpellEffectHpRateDamage();
            effects[ProtoCSClass.EffectType.HealByTargetMaxHp] = new SpellEffectHpRateHeal();
            effects[ProtoCSClass.EffectType.DOT] = new BuffEffectDOT();
            effects[ProtoCSClass.EffectType.RelativeProp] = new BuffEffectRelativeProp();
            
            effects[ProtoCSClass.EffectType.SoulChain] = new BuffEffectSoulChain();
            effects[ProtoCSClass.EffectType.ConvBuff] = new SpellEffectConvBuff();
            effects[ProtoCSClass.EffectType.MagicField] = new SpellEffectMagicField();
            effects[ProtoCSClass.EffectType.CreateBullet] = new SpellEffectCreateBullet();
            effects[ProtoCSClass.EffectType.ForceMove] = new SpellEffectForceMove();
            effects[ProtoCSClass.EffectType.Charge] = new SpellEffectCharge();
            effects[ProtoCSClass.EffectType.Jump] = new SpellEffectJump();
            effects[ProtoCSClass.EffectType.KnockFly] = new SpellEffectKnockFly();
            effects[ProtoCSClass.EffectType.KnockBack] = new SpellEffectKnockBack();
            effects[ProtoCSClass.EffectType.LightningChain] = new SpellEffectLightningChain();

            effects[ProtoCSClass.EffectType.InstantTriggerDOT] = new SpellEffectInstantTriggerDOT();
            effects[ProtoCSClass.EffectType.AddSpellDist] = new BuffEffectAddSpellDist();
            effects[ProtoCSClass.EffectType.ChgBuffTime] = new BuffEffectChgBuffTime();
            effects[ProtoCSClass.EffectType.ModifyEffect] = new BuffEffectModifyEffect();
            effects[ProtoCSClass.EffectType.ModifySpellCriRate] = new BuffEffectModifySpellCriRate();
            effects[ProtoCSClass.EffectType.ReduceShdOnDmg] = new BuffEffectReduceShdOnDmg();
            effects[ProtoCSClass.EffectType.AddPropOutsideBattle] = new SpellEffectAddPropOutsideBattle();
            effects[ProtoCSClass.EffectType.AddPropDynamic] = new BuffEffectAddPropDynamic();
            effects[ProtoCSClass.EffectType.StealProp] = new BuffEffectStealProp();
            effects[ProtoCSClass.EffectType.Execute] = new BuffEffectExecute();
            effects[ProtoCSClass.EffectType.InterruptSpell] = new BuffEffectInterruptSpell();
            effects[ProtoCSClass.EffectType.Summon] = new SpellEffectSummon();
            effects[ProtoCSClass.EffectType.CastSpellByCond] = new SpellEffectCastSpellByCond();
            effects[ProtoCSClass.EffectType.SetShieldZero] = new SpellEffectSetShieldZero();
            effects[ProtoCSClass.EffectType.ShenXingNingZhi] = new BuffEffectShenXingNingZhi();
            effects[ProtoCSClass.EffectType.Taunt] = new BuffEffectTaunt();
            effects[ProtoCSClass.EffectType.ConvertDmgToShield] = new BuffEffectConvertDmgToShield();
            // This handler keeps its state on the buff owner's absorbDmgInfo, so only one such
            // buff is in force per hero at a time.
            effects[ProtoCSClass.EffectType.AbsorbDmgToSave] = new BuffEffectAbsorbDmgToSave();
            effects[ProtoCSClass.EffectType.XianglongSuper] = new BuffEffectXianglongSuper();
            effects[ProtoCSClass.EffectType.XianglongPush] = new SpellEffectXianglongPush();
            effects[ProtoCSClass.EffectType.AddSign] = new SpellEffectAddSign();
            effects[ProtoCSClass.EffectType.DispelBuff] = new SpellEffectDispelBuff();
            effects[ProtoCSClass.EffectType.RandomThunder] = new SpellEffectRandomThunder();
            effects[ProtoCSClass.EffectType.Shield] = new BuffEffectShield();
            effects[ProtoCSClass.EffectType.AddBuffByCond] = new SpellEffectAddBuffByCond();
            effects[ProtoCSClass.EffectType.AddPropByCond] = new BuffEffectAddPropByCond();
            effects[ProtoCSClass.EffectType.ImmuneDmg] = new BuffEffectImmuneDmg();
            effects[ProtoCSClass.EffectType.Kill] = new SpellEffectKill();
            effects[ProtoCSClass.EffectType.IncSpellDmg] = new BuffEffectIncSpellDmg();
            effects[ProtoCSClass.EffectType.DmgConvHeal] = new SpellEffectDmgConvHeal();
            effects[ProtoCSClass.EffectType.ImmuneDeadlyHit] = new BuffEffectImmuneDeadlyHit();
            effects[ProtoCSClass.EffectType.CooperativeAttack] = new BuffEffectCooperativeAttack();
            effects[ProtoCSClass.EffectType.InheritPropSummon] = new SpellEffectInheritPropSummon();
            effects[ProtoCSClass.EffectType.AddBuffTimeByDist] = new SpellEffectAddBuffTimeByDist();
            effects[ProtoCSClass.EffectType.MultiBullet] = new SpellEffectMultiBullet();
            effects[ProtoCSClass.EffectType.ForceMoveToCaster] = new SpellEffectForceMoveToCaster();
            effects[ProtoCSClass.EffectType.ForceMoveByCastMode] = new SpellEffectForceMoveByCastMode();
            effects[ProtoCSClass.EffectType.DmgAddByDistance] = new SpellEffectDmgAddByDistance();

            effects[ProtoCSClass.EffectType.HurtAddGrayHp] = new BuffEffectHurtAddGrayHp();
            effects[ProtoCSClass.EffectType.ChangeGrayHp] = new SpellEffectChangeGrayHp();
            effects[ProtoCSClass.EffectType.AbsDamage] = new SpellEffectAbsDamage();
            effects[ProtoCSClass.EffectType.GravityScherm] = new SpellEffectGravityScherm();
            effects[ProtoCSClass.EffectType.NormalSpellThump] = new BuffEffectNormalSpellThump();
            effects[ProtoCSClass.EffectType.TJSGin] = new SpellEffectTJSGin();
            effects[ProtoCSClass.EffectType.TJSGout] = new SpellEffectTJSGout();
            effects[ProtoCSClass.EffectType.AddPropByTargetMaxHp] = new BuffEffectAddPropByTargetMaxHp();
            effects[ProtoCSClass.EffectType.AddBuffLevelBySpell] = new SpellEffectAddBuffLevelBySpell();
            effects[ProtoCSClass.EffectType.SpecialDamageDS] = new SpellEffectSpecialDmg_DS();
            effects[ProtoCSClass.EffectType.LHJS] = new SpellEffectLHJS();
            effects[ProtoCSClass.EffectType.ChgHeroSide] = new BuffEffectChgHeroSide();
            effects[ProtoCSClass.EffectType.AddBuffTimeByCond] = new SpellEffectAddBuffTimeByCond();
            effects[ProtoCSClass.EffectType.AddNextSpellDmg] = new SpellEffectAddNextSpellDmg();
            effects[ProtoCSClass.EffectType.AddBuffToSelfBySpell] = new SpellEffectAddBuffToSelfBySpell();
            effects[ProtoCSClass.EffectType.DmgTransfer] = new BuffEffectDmgTransfer();
            effects[ProtoCSClass.EffectType.SpecialStun1] = new BuffEffectSpecialStun1();
            effects[ProtoCSClass.EffectType.FieldLastManualPos] = new SpellEffectFieldLastManualPos();
            effects[ProtoCSClass.EffectType.CleanSpellCd] = new SpellEffectCleanSpellCd();
            effects[ProtoCSClass.EffectType.AutoAddExtraBuff] = new BuffEffectAutoAddExtraBuff();
            effects[ProtoCSClass.EffectType.ManualAddExtraBuff] = new BuffEffectManualAddExtraBuff();
            effects[ProtoCSClass.EffectType.NormalAddExtraBuff] = new BuffEffectNormalAddExtraBuff();
            effects[ProtoCSClass.EffectType.DmgByBuffTimeLoseHp] = new BuffEffectDmgByBuffTimeLoseHp();
            effects[ProtoCSClass.EffectType.DDYZAddBuff] = new SpellEffectDDYZAddBuff();
            effects[ProtoCSClass.EffectType.AddPropByOther] = new BuffEffectAddPropByOther();
            effects[ProtoCSClass.EffectType.PerLostHpAddBuff] = new BuffEffectPerLostHpAddBuff();
            effects[ProtoCSClass.EffectType.ChangeSurvie] = new SpellEffectChangeSurvie();
            effects[ProtoCSClass.EffectType.SummonPubEnemy] = new SpellEffectSummonPubEnemy();
            effects[ProtoCSClass.EffectType.CNZD] = new SpellEffectCNZD();
            effects[ProtoCSClass.EffectType.CNZDListenBuff] = new SpellEffectCNZDListenBuff();
            effects[ProtoCSClass.EffectType.DmgBear] = new BuffEffectDmgBear();
            effects[ProtoCSClass.EffectType.AddPropByCasterTotalDmg] = new BuffEffectAddPropByCasterTotalDmg();
            effects[ProtoCSClass.EffectType.CauseDmgAddShield] = new BuffEffectCauseDmgAddShield();
            effects[ProtoCSClass.EffectType.ConditionCutSpellCd] = new BuffEffectConditionCutSpellCd();
            effects[ProtoCSClass.EffectType.SetRageMax] = new SpellEffectSetRageMax();
            effects[ProtoCSClass.EffectType.AddZhenQi] = new SpellEffectAddZhenQi();
            effects[ProtoCSClass.EffectType.GetZhenQiAddBuff] = new BuffEffectGetZhenQiAddBuff();
            effects[ProtoCSClass.EffectType.SFHWManualSpell] = new SpellEffectSFHWManualSpell();
            effects[ProtoCSClass.EffectType.SFHWAutoSpell] = new SpellEffectSFHWAutoSpell();
            effects[ProtoCSClass.EffectType.AddBuffByZhenQiRate] = new SpellEffectAddBuffByZhenQiRate();
            effects[ProtoCSClass.EffectType.BuffTrans] = new SpellEffectBuffTrans();

            effects[ProtoCSClass.EffectType.CreatorDmg] = new SpellEffectCreatorDmg();
            effects[ProtoCSClass.EffectType.Transposition] = new SpellEffectTransposition();
            effects[ProtoCSClass.EffectType.ConditionLoseHpMax] = new BuffEffectConditionLoseHpMax();
            effects[ProtoCSClass.EffectType.AddPropByLossHpMaxRate] = new BuffEffectAddPropByLossHpMaxRate();

            effects[ProtoCSClass.EffectType.XXFThrow] = new SpellEffectXXFThrow();
            effects[ProtoCSClass.EffectType.XXFThrowDmg] = new SpellEffectXXFThrowDmg();
            effects[ProtoCSClass.EffectType.SummonToTarget] = new SpellEffectSummonToTarget();
            effects[ProtoCSClass.EffectType.BulletRebound] = new SpellEffectBulletRebound();

            effects[ProtoCSClass.EffectType.ConditionInterruptSpell] = new SpellEffectConditionInterruptSpell();
            effects[ProtoCSClass.EffectType.FlushBuffTime] = new SpellEffectFlushBuffTime();
            effects[ProtoCSClass.EffectType.Roll] = new SpellEffectRoll();

            effects[ProtoCSClass.EffectType.RobotHeal] = new SpellEffectRobotHeal();
            effects[ProtoCSClass.EffectType.AddPropByLossDefRate] = new BuffEffectAddPropByLossDefRate();
            // The type name and the handler class name differ here. Look the handler up by this
            // line, not by matching names.
            effects[ProtoCSClass.EffectType.PropChgTrigger] = new BuffEffectAddExtraPropOnPropChg();

            effects[ProtoCSClass.EffectType.RemoveBuff1ByBuff2Layer] = new SpellEffectRemoveBuff1ByBuff2Layer();
            effects[ProtoCSClass.EffectType.AddBuffByTargetNum] = new SpellEffectAddBuffByTargetNum();
            effects[ProtoCSClass.EffectType.PandaHealChain] = new BuffEffectPandaHealChain();
            effects[ProtoCSClass.EffectType.PandaShenShou] = new SpellEffectPandaShenShou();

            effects[ProtoCSClass.EffectType.AddPropByTargetLoseHpRate] = new BuffEffectAddPropByTargetLoseHpRate();
            effects[ProtoCSClass.EffectType.BtzbFullEnergy] = new SpellEffectBtzbFullEnergy();
            effects[ProtoCSClass.EffectType.AddExtraDmgByDef] = new SpellEffectAddExtraDmgByDef();

            

            // The type name and the handler class name differ here as well.
            effects[ProtoCSClass.EffectType.DmgAddByRuneNumLine] = new SpellEffectDmgAddByRuneNum();
            effects[ProtoCSClass.EffectType.LeaveBattle] = new SpellEffectLeaveBattle();
            effects[ProtoCSClass.EffectType.AddPropByRecord] = new BuffEffectAddPropByRecord();
            effects[ProtoCSClass.EffectType.AddNextSpellDynamicDmg] = new SpellEffectAddNextSpellDynamicDmg();
            effects[ProtoCSClass.EffectType.WinBattle] = new SpellEffectWinBattle();
            effects[ProtoCSClass.EffectType.MagicFieldDDYZ] = new SpellEffectMagicFieldDDYZ();
            effects[ProtoCSClass.EffectType.SectorRandomCreateBullet] = new SpellEffectSectorRandomCreateBullet();

            effects[ProtoCSClass.EffectType.SuckProp] = new BuffEffectSuckProp();
            effects[ProtoCSClass.EffectType.DmgByDef] = new BuffEffectDmgByDef();

            effects[ProtoCSClass.EffectType.AddNorSpellDist] = new BuffEffectAddNorSpellDist();
            effects[ProtoCSClass.EffectType.SetBeHurtMaxDmg] = new BuffEffectSetBeHurtMaxDmg();
            effects[ProtoCSClass.EffectType.SpecialDamageZZZS] = new SpellEffectSpecialDmg_ZZZS();
            effects[ProtoCSClass.EffectType.YTSWLaser] = new SpellEffectYTSWLaser();
            effects[ProtoCSClass.EffectType.ForwardCreateBullet] = new SpellEffectForwardCreateBullet();

            effects[ProtoCSClass.EffectType.FlushCdXYEZ] = new BuffEffectFlushCdXYEZ();
            effects[ProtoCSClass.EffectType.XLZLEffectA] = new BuffEffectXLZLEffectA();
            effects[ProtoCSClass.EffectType.XLZLEffectB] = new BuffEffectXLZLEffectB();
            effects[ProtoCSClass.EffectType.DmgSpellHurtAddBuff] = new BuffEffectDmgSpellHurtAddBuff();
            effects[ProtoCSClass.EffectType.BossSpace] = new BuffEffectBossSpace();
            effects[ProtoCSClass.EffectType.SetImmuneState] = new BuffEffectSetImmuneState();
            effects[ProtoCSClass.EffectType.DmgByBuffLayer] = new BuffEffectDmgByBuffLayer();
            effects[ProtoCSClass.EffectType.ZCLYForceTransfer] = new SpellEffectZCLYForceTransfer();
            effects[ProtoCSClass.EffectType.AddGlobalSign] = new SpellEffectAddGlobalSign();

            effects[ProtoCSClass.EffectType.SpecialMaterMYJF] = new SpellEffectSpecialDmgMYJF();
            effects[ProtoCSClass.EffectType.FlyByCircle] = new SpellEffectFlyByCircle();
            effects[ProtoCSClass.EffectType.ChangeScene] = new BuffEffectChangeScene();

            effects[ProtoCSClass.EffectType.RemoveAddToOtherBuff] = new SpellEffectRemoveAddToOtherBuff();
            effects[ProtoCSClass.EffectType.AddBuffByALayer] = new SpellEffectAddBuffByALayer();
            effects[ProtoCSClass.EffectType.CreateBulletPosDir] = new SpellEffectCreateBulletPosDir();

            // The type name and the handler class name differ here as well.
            effects[ProtoCSClass.EffectType.SpecialDamageBMGW] = new SpellEffectSpecialDamage();
            effects[ProtoCSClass.EffectType.SuckPropForever] = new BuffEffectSuckPropForever();
            effects[ProtoCSClass.EffectType.AddPropBySign] = new BuffEffectAddPropBySign();
            effects[ProtoCSClass.EffectType.AddShieldGain] = new BuffEffectAddShieldGain();
            effects[ProtoCSClass.EffectType.SummonPhantom] = new SpellEffectSummonPhantom();
            
            effects[ProtoCSClass.EffectType.SpecialHurtFSZS] = new SpellEffectSpecialDmgFSZS();
            effects[ProtoCSClass.EffectType.MagicFieldJGFD] = new SpellEffectMagicFieldJGFD();
            effects[ProtoCSClass.EffectType.ConditionBackHurt] = new BuffEffectConditionBackHurt();
            effects[ProtoCSClass.EffectType.BuffCreateBullet] = new BuffEffectBuffCreateBullet();
            effects[ProtoCSClass.EffectType.ClearSign] = new SpellEffectClearSign();
            effects[ProtoCSClass.EffectType.SSSForceTransfer] = new SpellEffectSSSForceTransfer();
            effects[ProtoCSClass.EffectType.YTSWSuckEnergy] = new SpellEffectYTSWSuckEnergy();

            effects[ProtoCSClass.EffectType.DmgRateAddByBuffLayer] = new SpellEffectDmgRateAddByBuffLayer();
            effects[ProtoCSClass.EffectType.SummonOffset] = new SpellEffectSummonOffset();

            effects[ProtoCSClass.EffectType.ReplaceManualSpell] = new SpellEffectReplaceManualSpell();

            effects[ProtoCSClass.EffectType.PerLostHpValueAddBuff] = new BuffEffectPerLostHpValueAddBuff();
            effects[ProtoCSClass.EffectType.SetPaintedEggSuccess] = new SpellEffectSetPaintedEggSuccess();
            effects[ProtoCSClass.EffectType.LoseHpMaxByRate] = new BuffEffectLoseHpMaxByRate();

            effects[ProtoCSClass.EffectType.HealByTargetMaxHpLTBY] = new SpellEffectHpRateHealLTBY();
            
            effects[ProtoCSClass.EffectType.AddRuneByLineRaceNum] = new SpellEffectAddRuneByLineRaceNum();
            effects[ProtoCSClass.EffectType.DmgRateAddByHitIdx] = new SpellEffectDmgRateAddByHitIdx();
            effects[ProtoCSClass.EffectType.ShieldHGZD] = new BuffEffectShieldHGZD();
            effects[ProtoCSClass.EffectType.JTZSSplit] = new SpellEffectJTZSSplit();
            effects[ProtoCSClass.EffectType.JTZSSummmon] = new SpellEffectJTZSSummmon();
            effects[ProtoCSClass.EffectType.JTZSMix] = new SpellEffectJTZSMix();
            effects[ProtoCSClass.EffectType.Flash] = new SpellEffectFlash();
            effects[ProtoCSClass.EffectType.FlushInheritProp] = new SpellEffectFlushInheritProp();
            effects[ProtoCSClass.EffectType.NoMoveMagicField] = new SpellEffectNoMoveMagicField();
            effects[ProtoCSClass.EffectType.ChangeFacing] = new SpellEffectChangeFacing();
            effects[ProtoCSClass.EffectType.RandomNormalSpellCD] = new SpellEffectRandomNormalSpellCD();
            effects[ProtoCSClass.EffectType.AddPropByCasterBuffLayer] = new BuffEffectAddPropByCasterBuffLayer();
            effects[ProtoCSClass.EffectType.AddPropByTargetBuffLayer] = new BuffEffectAddPropByTargetBuffLayer();
            effects[ProtoCSClass.EffectType.OverflowStealToShield] = new BuffEffectOverflowStealToShield();
            effects[ProtoCSClass.EffectType.SpecialDamageMJHZ] = new SpellEffectSpecialDmgMJHZ();
            effects[ProtoCSClass.EffectType.MoveMagicField] = new SpellEffectMoveMagicField();
            effects[ProtoCSClass.EffectType.RandomRadianMagicField] = new SpellEffectRandomRadianMagicField();
            effects[ProtoCSClass.EffectType.AddCommanderEnergy] = new SpellEffectAddCommanderEnergy();
            effects[ProtoCSClass.EffectType.SpecialAtkDmg] = new SpellEffectSpecialAtkDmg();
            effects[ProtoCSClass.EffectType.AddBuffByGroup] = new SpellEffectAddBuffByGroup();
            effects[ProtoCSClass.EffectType.DissolveHeal] = new BuffEffectDissolveHeal();
            effects[ProtoCSClass.EffectType.PosGroupLoopSummon] = new BuffEffectPosGroupLoopSummon();
            effects[ProtoCSClass.EffectType.MoveToTarget] = new SpellEffectMoveToTarget();
            effects[ProtoCSClass.EffectType.AbsorbDmgAndImmune] = new BuffEffectAbsorbDmgAndImmune();

            effects[ProtoCSClass.EffectType.SummonEnemy] = new SpellEffectSummonEnemy();
            effects[ProtoCSClass.EffectType.SpellEnterCd] = new SpellEffectSpellEnterCd();
            effects[ProtoCSClass.EffectType.SummonZpzMine] = new SpellEffectSummonZpzMine();
        }
        #endregion

        /// <summary>
        /// Only checks the range of the index. A value in range can still map to a null slot.
        /// </summary>
        public bool IsValidEffect(int effectType)
        {
            return (0 <= effectType && effectType < effects.Length);
        }

        /// <summary>
        /// Returns null for both an out-of-range type and an unregistered type, so callers must
        /// check for null.
        /// </summary>
        public IEffect GetEffect(int effectType)
        {
            if(IsValidEffect(effectType))
            {
                return effects[effectType];
            }

            return null;
        }
    }
}
