using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Links a final prop id to its base, equipment, total and optional extra parts, each as a
    /// value id plus a rate id. All ids are stored as ints, and the extra pair defaults to None.
    /// MinRate is kept even when IsLimitMinRate is false and defaults to 50.
    /// </summary>
    public class HeroPropIDRelation
    {
        public int PropFinal;
        public int PropBase;
        public int PropBaseRate;
        public int PropEquip;
        public int PropEquipRate;
        public int PropTotal;
        public int PropTotalRate;
        public int PropExtra;
        public int PropExtraRate;
        public bool IsLimitMinRate;
        public int MinRate;
        public HeroPropIDRelation(CSPropIDType final, CSPropIDType propbase, CSPropIDType baserate,
            CSPropIDType equip, CSPropIDType equiprate, CSPropIDType total, CSPropIDType totalrate,
            CSPropIDType extraValue = CSPropIDType.None, CSPropIDType extraRate = CSPropIDType.None,
            bool isLimitMinRate = false, int minRate = 50)
        {
            PropFinal = (int)final;
            PropBase = (int)propbase;
            PropBaseRate = (int)baserate;
            PropEquip = (int)equip;
            PropEquipRate = (int)equiprate;
            PropTotal = (int)total;
            PropTotalRate = (int)totalrate;
            PropExtra = (int)extraValue;
            PropExtraRate = (int)extraRate;
            IsLimitMinRate = isLimitMinRate;
            MinRate = minRate;
        }
    }
}
