using System;

namespace NanoProject
{
    /// <summary>
    /// Hardware IDs of the modules that can sit in the communication slot. They match the
    /// HardwareID column of the module catalogue (nanoConfigurations.xml); GSM is 2, as
    /// NanoConfig.HasGsmModule tests.
    /// </summary>
    public static class CommModuleConstants
    {
        public const uint ModuleID_Ethernet = 1;
        public const uint ModuleID_GSM = 2;
    }
}
