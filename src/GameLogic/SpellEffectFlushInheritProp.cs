namespace GameLogic
{
	class SpellEffectFlushInheritProp : SpellEffectBase
	{
		public override void DoEffect(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
		{
			if (target.creator == null){
				battle.Error("SpellEffectFlushInheritProp.DoEffect target not creator {0} {1}", target.objId, target.DescId);
				return;
			}

			int relType = desc.param1;
			int relRate = desc.param2;
			var propRel = HeroProp.GetPropRelation((ProtoCSClass.CSPropIDType)relType);
			if (propRel == null || propRel.PropTotalRate <= 0){
				battle.Error("SpellEffectFlushInheritProp.DoEffect Prop {0}", desc.param1);
				return;
			}
			target.prop.DoCopyProp(propRel, target.creator.prop);
			// The creator's props are copied first, then the total-rate prop shifts by param2
			// minus 1000. So 1000 leaves it unchanged and 1200 adds 200.
			if (relRate != 1000){
				target.prop.AddValue((ProtoCSClass.CSPropIDType)propRel.PropTotalRate, relRate - 1000);
			}
		}
	}
}
