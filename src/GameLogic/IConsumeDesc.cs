namespace GameLogic
{
    // 扫像素消耗
    internal interface IConsumeDesc
    {
        /// <summary>
        /// Two cost slots, each with a type and two params, plus an energy cost.
        /// </summary>
        int Cost1Type
        {
            get;
        }

        int Cost1Param1
        {
            get;
        }

        int Cost1Param2
        {
            get;
        }

        int Cost2Type
        {
            get;
        }

        int Cost2Param1
        {
            get;
        }

        int Cost2Param2
        {
            get;
        }

        int CostEnergy
        {
            get;
        }
    }

}
