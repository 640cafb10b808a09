namespace Sog
{
    /// <summary>
    /// The logic clock: 30 logic frames per second. Movement, jumps and bullets advance by one
    /// frame's time per step.
    /// </summary>
    public static class GameTime
    {
        /// <summary>Three frames last exactly 100 ms (33 + 33 + 34).</summary>
        public const int LogicTimeThreeFramesMs = 100;

        /// <summary>One frame in seconds, 1/30 (0.033333).</summary>
        public static readonly Fixed64 LogicTimeOneFrameFixed64 = (Fixed64)1 / 30;

        /// <summary>Time of one movement step (charge, knock-back, magic-field moves): one frame.</summary>
        public static readonly Fixed64 LogicTimeMoveFixed64 = LogicTimeOneFrameFixed64;

        /// <summary>Time of one bullet flight step: one frame.</summary>
        public static readonly Fixed64 LogicTimeBulletFixed64 = LogicTimeOneFrameFixed64;
    }
}
