using System;

namespace NanoSimulatorNS
{
    [Flags]
    internal enum BitFields : byte
    {
        None = 0,
        BitVal = 1,
        Enabled = 2,
        Done = 4,
        Forced = 8,
        ForceVal = 16,
        PulseOn = 32,
        FlashOn = 64,
        /// <summary>
        /// Combined masks: 17 is BitVal plus ForceVal, and 24 is Forced plus ForceVal.
        /// </summary>
        ForceOrBitVal = 17,
        ForcingBits = 24,
        /// <summary>
        /// Names the decision tests use: a timer's or counter's ON is its Done bit, its Enable
        /// conditions test Enabled, and a flashing output toggles while FlashOn is set.
        /// </summary>
        Transition = Done,
        Filter = Enabled,
        PWMOn = FlashOn
    }

    [Flags]
    internal enum ValueFields : byte
    {
        /// <summary>
        /// NumVal is 0, so a Flags test with it is always true; these act as indexes rather than
        /// bits.
        /// </summary>
        NumVal = 0,
        Accumulator = 1,
        Preset = 2
    }
}
