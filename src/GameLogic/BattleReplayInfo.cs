using System.Collections.Generic;
using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// The recorded inputs of a replay, in frame order, and the index of the next one to apply.
    /// </summary>
    class BattleReplayInfo
    {
        public List<CSBattleJsonInput> inputs;
        public int inputBegin;
    }
}
