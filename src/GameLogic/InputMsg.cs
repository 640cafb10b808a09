namespace GameLogic
{
    /// <summary>
    /// What the host asks of the battle. AIScriptBattle.SendInputMsg keeps UpdateOneFrame apart
    /// from the rest, which are handled in arrival order on the next Update.
    /// </summary>
    internal enum InputMsgType
    {
        None = 0,
        InitBattle = 1,         // _msg is InputMsgInitBattle
        InitTestBattle = 2,     // _msg is InputMsgInitTestBattle
        InitHangupBattle = 3,   // _msg is InputMsgInitHangupBattle
        InitReplayBattle = 4,   // _msg is InputMsgInitReplayBattle
        StartBattle = 5,        // no _msg
        JsonInput = 6,          // _msg is InputMsgJsonInput
        SkipBattle = 7,         // no _msg
        UpdateOneFrame = 8,     // no _msg
    }

    /// <summary>
    /// One message from the host: its type and the payload that type names (null for those
    /// without one).
    /// </summary>
    internal class InputMsg
    {
        public InputMsgType _type;
        public object _msg;
    }

    /// <summary>
    /// A battle input of BattleIOType IOType, with its JSON body.
    /// </summary>
    internal class InputMsgJsonInput
    {
        public int IOType;
        public object DataJson;
    }

    /// <summary>
    /// A main-line battle: battleInfo is the JSON of a BattleInfoAll.
    /// </summary>
    internal class InputMsgInitBattle
    {
        public object battleInfo;
    }

    /// <summary>
    /// A test battle built from the mainland's own config.
    /// </summary>
    internal class InputMsgInitTestBattle
    {
        public int mainlandId;
    }

    /// <summary>
    /// A hangup battle: hangupInfo is the JSON of a HangupBattleInfo.
    /// </summary>
    internal class InputMsgInitHangupBattle
    {
        public object hangupInfo;
    }

    /// <summary>
    /// A replay: replayInfo is the JSON of a CSBattleReplay (start data and recorded inputs).
    /// </summary>
    internal class InputMsgInitReplayBattle
    {
        public object replayInfo;
    }

    /// <summary>
    /// An event the battle hands back to the host view (Sog.AVE_JsonIO carries the battle outputs).
    /// The battle only queues them; the host reads each kind through its own class.
    /// </summary>
    internal interface IAIViewEvent
    {
    }
}
