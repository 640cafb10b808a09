using System.Collections.Generic;
using ProtoCSClass;

namespace GameLogic
{
    // 属性为正则增加 为负减少
    internal class BuffEffectAddProp : BuffEffectBase
    {
        /// <summary>
        /// Applies up to three prop changes, from (param1,param2), (param3,param4) and
        /// (param5,param6). A pair is skipped when its prop id is invalid or its value is zero.
        /// Each pair's prop id and applied total are kept in (arg1,arg2), (arg3,arg4) and
        /// (arg5,arg6), so removal undoes exactly what was added.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (buff.owner.IsDead())
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectAddProp.DoEffectInner hero {0}-{1} is dead", buff.owner.objId, buff.owner.DescId);
                }
                return;
            }

            // Positive buffs are scaled up by the caster's DoPositiveAddRate, in thousandths. With
            // ThousandRate 1000, value 100, 2 layers and rate 200 give 100 * 2 * 1200 / 1000 =
            // 240.
            long addValueRate = BConst.ThousandRate;

            if (buff.buffType == BuffType.Positive)
            {
                addValueRate += buff.caster.prop.GetValueNoCheck(CSPropIDType.DoPositiveAddRate);
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddProp.DoEffectInner hero {0}-{1} buff {2} layer {3} addRate:{4}", buff.owner.objId, buff.owner.DescId, buff.DescId, buff.Layer, addValueRate);
            }

            if (HeroProp.IsValidProp(desc.param1) && desc.param2 != 0)
            {
                // This passes the total for all layers, not a change. AddProp applies only the
                // difference from what is already applied, so calling again after a layer change
                // adjusts the prop and does not stack it.
                AddProp(battle, buff, desc.param1, desc.param2 * buff.Layer * addValueRate / BConst.ThousandRate, ref args.arg1, ref args.arg2, true, true);
                // Only the sign of the value affects which icon is chosen.
                buff.owner.propIconData.OnAddProp(desc.param1, desc.param2, buff);
            }

            if (HeroProp.IsValidProp(desc.param3) && desc.param4 != 0)
            {
                AddProp(battle, buff, desc.param3, desc.param4 * buff.Layer * addValueRate / BConst.ThousandRate, ref args.arg3, ref args.arg4, true, true);
                buff.owner.propIconData.OnAddProp(desc.param3, desc.param4, buff);
            }

            if (HeroProp.IsValidProp(desc.param5) && desc.param6 != 0)
            {
                AddProp(battle, buff, desc.param5, desc.param6 * buff.Layer * addValueRate / BConst.ThousandRate, ref args.arg5, ref args.arg6, true, true);
                buff.owner.propIconData.OnAddProp(desc.param5, desc.param6, buff);
            }

            battle.NotifyHeroHeadIcon(buff.owner);
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddProp.RemoveEffectInner hero {0}-{1} buff {2}", buff.owner.objId, buff.owner.DescId, buff.DescId);
            }

            // arg1 > 0 means a prop was recorded for this pair. Pairs skipped on add stay zero and
            // are left alone.
            if (args.arg1 > 0 && args.arg2 != 0)
            {
                ResetProp(battle, buff, ref args.arg1, ref args.arg2);
            }

            if (args.arg3 > 0 && args.arg4 != 0)
            {
                ResetProp(battle, buff, ref args.arg3, ref args.arg4);
            }

            if (args.arg5 > 0 && args.arg6 != 0)
            {
                ResetProp(battle, buff, ref args.arg5, ref args.arg6);
            }

            buff.owner.propIconData.DoRemoveBuff(buff);
            battle.NotifyHeroHeadIcon(buff.owner);
        }

        protected override void RemoveEffectByLayerInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc, int rmLayer)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddProp.RemoveEffectByLayerInner hero {0}-{1} buff {2}", buff.owner.objId, buff.owner.DescId, buff.DescId);
            }

            // Recomputes the total from the current buff.Layer and passes it through AddProp, so
            // only the difference is applied. No hero-side effect and no client notice is raised.
            long addValueRate = BConst.ThousandRate;

            if (buff.buffType == BuffType.Positive)
            {
                addValueRate += buff.caster.prop.GetValueNoCheck(CSPropIDType.DoPositiveAddRate);
            }

            if (args.arg1 > 0 && args.arg2 != 0)
            {
                AddProp(battle, buff, desc.param1, desc.param2 * buff.Layer * addValueRate / BConst.ThousandRate, ref args.arg1, ref args.arg2, false, false);
            }

            if (args.arg3 > 0 && args.arg4 != 0)
            {
                AddProp(battle, buff, desc.param3, desc.param4 * buff.Layer * addValueRate / BConst.ThousandRate, ref args.arg3, ref args.arg4, false, false);
            }

            if (args.arg5 > 0 && args.arg6 != 0)
            {
                AddProp(battle, buff, desc.param5, desc.param6 * buff.Layer * addValueRate / BConst.ThousandRate, ref args.arg5, ref args.arg6, false, false);
            }
        }

        // 添加属性 propIdCache 缓存加的prop类型 chgValueCache 缓存改的属性值
        protected void AddProp(BattleObj battle, BattleBuff buff, int propId, long propNewVal, ref long propIdCache, ref long chgValueCache, bool doEffect, bool showCli = true)
        {
            // The first call fixes which prop this slot tracks. A later call for a different prop
            // is refused, so the cached amount always belongs to one prop.
            if (propIdCache == 0)
            {
                propIdCache = propId;
            }

            if (propIdCache != propId)
            {
                battle.Error("BuffEffectAddProp.AddProp hero {0}-{1} buff {2} prop id {3} {4} not match", buff.owner.objId, buff.owner.DescId, buff.DescId, (CSPropIDType)propIdCache, (CSPropIDType)propId);
                return;
            }

            long oldProp = 0; // 属性原始值
            CSPropIDType propId1 = CSPropIDType.None;
            CSPropIDType propId2 = CSPropIDType.None;
            GetRelativePropAndMaxProp((CSPropIDType)propId, ref propId1, ref propId2);

            // For props tied to HpMax, the old maximum is read before the change so that current
            // Hp can follow it afterwards.
            if(propId2 != CSPropIDType.None)
            {
                oldProp = buff.owner.prop.GetValueNoCheck(propId2);
            }

            // The cache holds the total currently applied, so only the difference is added: cache
            // 200 and new 240 add 40. The cache moves only when the owner accepted the change, so
            // a refused change is tried in full on the next call.
            long deltaValue = propNewVal - chgValueCache;

            if (deltaValue != 0 && buff.owner.AddProp((CSPropIDType)propIdCache, deltaValue))
            {
                chgValueCache = propNewVal;

                if (doEffect)
                {
                    BattleHeroSvc.OnAddProp(buff.owner, propIdCache, deltaValue, buff, showCli);
                }

                if (showCli && buff.needNotifyView == 1)
                {
                    battle.NotifyPropChangeOutput(buff.owner.objId, propId, deltaValue);
                }
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddProp.AddProp hero {0}-{1} buff {2} prop {3} chgVal {4} new {5}", buff.owner.objId, buff.owner.DescId, buff.DescId, (CSPropIDType)propId, propNewVal, buff.owner.prop.GetValue((CSPropIDType)propId));
            }

            if (propId2 != CSPropIDType.None)
            {
                long newProp = buff.owner.prop.GetValueNoCheck(propId2); // 属性被修改后的值值

                long delta = 0;

                // When the maximum rises, only positive buffs raise current Hp by the same amount.
                // When it falls, Hp is lowered only if it now exceeds the new maximum.
                if(newProp > oldProp)
                {
                    if(buff.buffType == BuffType.Positive)
                    {
                        delta = newProp - oldProp;
                        buff.owner.AddProp(propId1, delta);
                    }
                }
                else if(newProp < oldProp)
                {
                    // 如果主属性大于上限值 主属性就变成上限值
                    long orgProp = buff.owner.GetPropNoCheck(propId1);

                    if (orgProp > newProp)
                    {
                        delta = newProp - orgProp;
                        buff.owner.SetProp(propId1, newProp);
                    }
                }

                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectAddProp.AddProp currProp {0} newVal {1} maxProp {2} newVal {3}", propId1, buff.owner.GetPropNoCheck(propId1), propId2, newProp);
                }

                // Sent even when delta is zero, so the client always receives the new maximum.
                NotifyHurtDataOnMaxPropChange(buff.caster, buff.owner, propId1, delta);
            }
        }

        /// <summary>
        /// Undoes the whole cached amount in one step and then zeroes it. With nothing cached it
        /// does nothing. The prop id cache is kept, so this slot stays bound to the same prop.
        /// </summary>
        protected void ResetProp(BattleObj battle, BattleBuff buff, ref long propIdCache, ref long chgValueCache)
        {
            if (chgValueCache == 0)
            {
                return;
            }

            buff.owner.AddProp((CSPropIDType)propIdCache, -chgValueCache);

            CSPropIDType propId1 = CSPropIDType.None;
            CSPropIDType propId2 = CSPropIDType.None;
            GetRelativePropAndMaxProp((CSPropIDType)propIdCache, ref propId1, ref propId2);

            if(propId2 != CSPropIDType.None)
            {
                long origProp = buff.owner.prop.GetValueNoCheck(propId1); // 属性值
                long maxProp = buff.owner.prop.GetValueNoCheck(propId2); // 最大值

                // Lowering HpMax can leave Hp above it, so Hp is clamped and the loss is reported.
                // Hp is never raised here.
                if(origProp > maxProp)
                {
                    buff.owner.SetProp(propId1, maxProp);    
                    NotifyHurtDataOnMaxPropChange(buff.caster, buff.owner, propId1, maxProp - origProp);
                }
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddProp.ResetProp hero {0}-{1} buff {2} prop {3} add {4} new {5}", buff.owner.objId, buff.owner.DescId, buff.DescId, propIdCache, -chgValueCache, buff.owner.prop.GetValue((CSPropIDType)propIdCache));
            }

            chgValueCache = 0;
        }

        /// <summary>
        /// Only props related to HpMax have a paired current value. For other props both outputs
        /// stay None and there is no Hp follow-up.
        /// </summary>
        private void GetRelativePropAndMaxProp(CSPropIDType chgProp, ref CSPropIDType propId, ref CSPropIDType maxPropId)
        {
            if(HeroProp.IsRelatedPropNoCheck(chgProp, CSPropIDType.HpMax))
            {
                propId = CSPropIDType.Hp;
                maxPropId = CSPropIDType.HpMax;
                return;
            }
        }

        private void NotifyHurtDataOnMaxPropChange(BattleHero caster, BattleHero target, CSPropIDType propId, long chgVal)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                target.Battle.Trace("BuffEffectAddProp.NotifyHurtDataOnMaxPropChange hero {0}-{1} prop {2} chg {3}", target.objId, target.DescId, propId, chgVal);
            }

            // hp和maxhp变化时 hurt会 给cli
            HurtDataOne hurtOne = new HurtDataOne();
            // Shows the new Hp and maximum to the client without a hit. chgHp is set only when the
            // changed prop is Hp.
            hurtOne.attackId = caster.objId;
            hurtOne.targetId = target.objId;
            hurtOne.initMaxhp = target.GetInitHpMax();
            hurtOne.maxHp = target.prop.GetValueNoCheck(CSPropIDType.HpMax);
            hurtOne.newHp = target.prop.GetValueNoCheck(CSPropIDType.Hp);
            hurtOne.grepHp = target.prop.GetValueNoCheck(CSPropIDType.GrepHp);
            hurtOne.effectPosX = target.posX;
            hurtOne.effectPosZ = target.posZ;
            hurtOne.type = (int)HurtShowType.MaxPropChange; // 不掉血，但要改变血量属性等值
            hurtOne.hitIdx = 1;

            if(propId == CSPropIDType.Hp)
            {
                hurtOne.chgHp = chgVal;
            }

            target.Battle.NotifyHurtOutput(hurtOne);
        }
    }

    /// <summary>
    /// Tracks which buffs currently show each icon kind, keyed by buff object id. needNotify is
    /// raised only when a set goes from empty to non-empty or from non-empty to empty.
    /// </summary>
    public class PropIconData
    {
        public bool needNotify = false;
        public Dictionary<uint, bool> atkUpBuffList;
        public Dictionary<uint, bool> defUpBuffList;
        public Dictionary<uint, bool> atkDownBuffList;
        public Dictionary<uint, bool> defDownBuffList;

        public PropIconData()
        {
            needNotify = false;
            atkUpBuffList = new Dictionary<uint, bool>();
            defUpBuffList = new Dictionary<uint, bool>();
            atkDownBuffList = new Dictionary<uint, bool>();
            defDownBuffList = new Dictionary<uint, bool>();
        }

        /// <summary>
        /// Buffs not marked for view never touch the icon sets, whether added or removed.
        /// </summary>
        internal void OnAddProp(int propId, long value, BattleBuff buff)
        {
            if (buff.needNotifyView != 1)
            {
                return;
            }

            uint buffObjId = buff.objId;

            var iconCfg = PropTipTypeDescMgr.Instance.GetConfig(propId);

            if (iconCfg == null)
            {
                return;
            }

            int iconType = iconCfg.TipType;

            // Negative values use the tip type plus 10. A result that is not one of the four icon
            // types shows nothing.
            if (value < 0)
            {
                iconType += 10;
            }

            AddIconType(iconType, buffObjId);
        }

        private void AddIconType(int iconType, uint buffObjId)
        {
            Dictionary<uint, bool> buffList = null;

            switch (iconType)
            {
                case (int)BuffPropIconType.AtkUp:
                    buffList = atkUpBuffList;
                    break;
                case (int)BuffPropIconType.DefUp:
                    buffList = defUpBuffList;
                    break;
                case (int)BuffPropIconType.AtkDown:
                    buffList = atkDownBuffList;
                    break;
                case (int)BuffPropIconType.DefDown:
                    buffList = defDownBuffList;
                    break;
            }

            // A buff is counted once per icon, however many of its props map to that icon.
            if (buffList == null || buffList.ContainsKey(buffObjId))
            {
                return;
            }

            int sizeBefore = buffList.Count;
            buffList.Add(buffObjId, true);

            if (sizeBefore == 0)
            {
                needNotify = true;
            }
        }

        internal void DoRemoveBuff(BattleBuff buff)
        {
            if (buff.needNotifyView != 1)
            {
                return;
            }

            uint buffObjId = buff.objId;

            if (atkUpBuffList.Remove(buffObjId) && atkUpBuffList.Count == 0)
            {
                needNotify = true;
            }

            if (defUpBuffList.Remove(buffObjId) && defUpBuffList.Count == 0)
            {
                needNotify = true;
            }

            if (atkDownBuffList.Remove(buffObjId) && atkDownBuffList.Count == 0)
            {
                needNotify = true;
            }

            if (defDownBuffList.Remove(buffObjId) && defDownBuffList.Count == 0)
            {
                needNotify = true;
            }
        }
    }
}
