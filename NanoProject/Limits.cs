
namespace NanoProject
{
    /// <summary>
    /// Fixed resource capacities of the controller, used to bound the counts of project items.
    /// </summary>
    public static class Limits
    {
        public static readonly int Max_Inputs = 64;
        public static readonly int Max_Outputs = 64;
        public static readonly int Max_Flags = 128;
        public static readonly int Max_Registers = 128;
        public static readonly int Max_Messages = 64;
        public static readonly int Max_AnalogIns = 8;
        public static readonly int Max_AnalogOuts = 8;
        public static readonly int Max_HSCs = 4;
        public static readonly int Max_SysFlags = 64;
        public static readonly int Max_TmrCntrs = 32;
        public static readonly int Max_FKeys = 16;
        public static readonly int Max_FlowchartNameLength = 12;
        public static readonly int Max_ProjectNameLength = 12;

        /// <summary>
        /// Function key that signals a message's data entry is ready; the last key of a 16-key pad.
        /// </summary>
        public const int MESSAGE_INPUT_FKEY = 15;
        
        /// <summary>
        /// Mutable, unlike the limits above, so any code can change it at run time.
        /// </summary>
        public static int FirstRow = 0;

    }

}
