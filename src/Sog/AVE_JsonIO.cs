namespace Sog
{
    /// <summary>
    /// A view event carrying JSON: IOType names what it is (a BattleIOType value or one of the
    /// script's own numbers such as 1111 for positions), DataJson is the payload, normally the
    /// JSON string made by SerializeObj.Serialize.
    /// </summary>
    public class AVE_JsonIO : GameLogic.IAIViewEvent
    {
        public int IOType;
        public object DataJson;

        public override string ToString()
        {
            return "AVE_JsonIO " + IOType + " " + DataJson;
        }
    }
}
