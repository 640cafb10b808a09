using ProtoCSClass;
using Sog;

namespace GameLogic
{
    static class ArtifactPart
    {

        public static void CalcArtifactProp(ref HeroInfo heroInfo, HeroProp heroProp)
        {
            // The weapon and the artifact are looked up in the same table, weapon first. Either
            // one is skipped when its id is not positive.
            CalcArtifactProp(ref heroInfo, heroProp, heroInfo.Dbhero.WeaponId, heroInfo.Dbhero.WeaponLevel);
            CalcArtifactProp(ref heroInfo, heroProp, heroInfo.Artifact.ArtifactDescId, heroInfo.Artifact.ArtifactLevel);
        }

        public static void CalcArtifactProp(ref HeroInfo heroInfo, HeroProp heroProp,int descId,int level)
        {
            if (descId <= 0)
            {
                return;
            }

            // Keyed by (descId, level). A missing row is logged and adds nothing.
            ArtifactPropDesc desc = ArtifactPropDescMgr.Instance.GetConfig(descId, level);
            if (desc == null)
            {
                TraceLog.Error("EquipmentPart.CalcArtifactProp error desc level {0} {1}", descId, level);
                return;
            }

            if (desc.fightPower > 0)
            {
                heroProp.AddValue(CSPropIDType.ExtraPower, desc.fightPower);
            }
            for (int j = 0; j < desc.propType.Length; j++)
            {
                // propType and propValue are read in parallel, so propValue must be at least as
                // long as propType. The first entry with a non-positive type or a zero value ends
                // the list. Negative values still apply.
                if (desc.propType[j] <= 0 || desc.propValue[j] == 0)
                {
                    break;
                }

                heroProp.AddValue((CSPropIDType)desc.propType[j], desc.propValue[j]);
            }
        }
    }
}
