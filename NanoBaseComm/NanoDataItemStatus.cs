using System;
using NanoProject;

namespace NanoBaseComm
{
    #region Data Item Status
    /// <summary>
    /// One data item as exchanged with the controller: its type and logical index, the value as
    /// displayed text, whether it is forced and, for timer/counters, which field is meant.
    /// </summary>
    public struct NanoDataItemStatus
    {
        /// <summary>
        /// The data item type.
        /// </summary>
        public DITypes Type;

        /// <summary>
        /// The logical index of the data item within its type.
        /// </summary>
        public int Index;

        /// <summary>
        /// The value as text: the bit text for bits, a number for values.
        /// </summary>
        public string Value;

        /// <summary>
        /// True when the data item is forced.
        /// </summary>
        public bool Forced;

        /// <summary>
        /// The timer/counter field the value belongs to.
        /// </summary>
        public TCFields TCField;
    }
    #endregion
}
