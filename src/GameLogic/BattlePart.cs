using ProtoCSClass;

namespace GameLogic
{
    static class BattlePart
    {
        /// <summary>
        /// Collects every spell of the hero, including treasure and commander spells when those are
        /// given. Only effects of type 35 change heroProp here; every other effect type is ignored
        /// by this method.
        /// </summary>
        public static void CalcSpellProp(ref HeroInfo heroInfo, HeroProp heroProp, TreasureInfo treasureInfo = null, CommanderInfo commanderInfo = null)
        {
            foreach (var spellInfo in HeroSpellSvc.GetHeroAllSpell(ref heroInfo, treasureInfo, commanderInfo))
            {
                var desc = SpellEffectDescMgr.Instance.GetConfig(spellInfo.id, spellInfo.value);
                if (desc != null)
                {
                    for (int j = 0; j < desc.effectNum; j++)
                    {
                        EffectDesc effectDesc = desc.effectDesc[j];
                        switch (effectDesc.effectType)
                        {
                            case 35: AddPropOutsideBattle(heroProp, effectDesc); break;
                        }
                    }
                }
            }
        }

        private static void AddPropOutsideBattle(HeroProp heroProp, EffectDesc desc)
        {
            // An effect carries up to three (prop id, amount) pairs in param1 to param6. A pair is
            // skipped when its id is not positive or its amount is zero, so negative amounts still
            // apply.
            if (desc.param1 > 0 && desc.param2 != 0)
            {
                heroProp.AddValue((CSPropIDType)desc.param1, desc.param2, true);
            }
            if (desc.param3 > 0 && desc.param4 != 0)
            {
                heroProp.AddValue((CSPropIDType)desc.param3, desc.param4, true);
            }
            if (desc.param5 > 0 && desc.param6 != 0)
            {
                heroProp.AddValue((CSPropIDType)desc.param5, desc.param6, true);
            }
        }
    }
}
