using System;

namespace NanoSimulatorNS
{
    // Multimedia timer modes: the timer event occurs once, or at regular intervals.
    internal enum MMTimerMode : int
    {
        OneShot = 0,
        Periodic = 1
    }

    /// <summary>
    /// Timer capabilities structure.
    /// </summary>
    internal struct TimerCaps
    {
        public int periodMin;
        public int periodMax;
    }

    /// <summary>
    /// Tracing categories; combine the values to turn on several at once.
    /// </summary>
    [Flags]
    public enum TraceFlags : int
    {
        /// <summary>
        /// 8 is unused; Verbose sets the low 16 bits, so it turns on every category.
        /// </summary>
        None = 0,
        Control = 1,
        CommCalls = 2,
        Ticks = 4,
        Scan = 16,
        Flowchart = 32,
        Blocks = 64,
        Verbose = 65535
    }
}
