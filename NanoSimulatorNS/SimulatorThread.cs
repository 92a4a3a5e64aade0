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
}
