using System;

namespace NanoBaseComm
{
    #region Revision Information
    /// <summary>
    /// Firmware revisions of the connected controller and the highest binary project schema its
    /// firmware accepts, as returned by the QueryRevision command.
    /// </summary>
    public struct NanoRevision
    {
        /// <summary>
        /// The length of the structure as a binary record.
        /// </summary>
        public static readonly int BinaryRecordLength = 5;

        /// <summary>
        /// Major revision of the base firmware.
        /// </summary>
        public byte BaseFW_MajorRev;

        /// <summary>
        /// Minor revision of the base firmware.
        /// </summary>
        public byte BaseFW_MinorRev;

        /// <summary>
        /// Major revision of the display firmware; 0.0 when no display is fitted.
        /// </summary>
        public byte DisplayFW_MajorRev;

        /// <summary>
        /// Minor revision of the display firmware.
        /// </summary>
        public byte DisplayFW_MinorRev;

        /// <summary>
        /// The highest binary project schema the firmware accepts.
        /// </summary>
        public byte SchemaMaximum;

        /// <summary>
        /// Reads the 5-byte record: base major, base minor, display major, display minor, schema maximum.
        /// </summary>
        /// <param name='buf'>The buffer to load the revision from.</param>
        /// <param name='offset'>The offset in the buffer at which to start.</param>
        public void FromByteBuf(byte[] buf, ref int offset)
        {
            BaseFW_MajorRev = buf[offset++];
            BaseFW_MinorRev = buf[offset++];
            DisplayFW_MajorRev = buf[offset++];
            DisplayFW_MinorRev = buf[offset++];
            SchemaMaximum = buf[offset++];
        }

        /// <summary>
        /// Serialize the revision into a byte buffer in the layout FromByteBuf reads.
        /// </summary>
        /// <param name='buf'>The buffer to serialize into.</param>
        /// <param name='offset'>The offset in the buffer to serialize the structure at.</param>
        public void ToByteBuf(byte[] buf, ref int offset)
        {
            buf[offset++] = BaseFW_MajorRev;
            buf[offset++] = BaseFW_MinorRev;
            buf[offset++] = DisplayFW_MajorRev;
            buf[offset++] = DisplayFW_MinorRev;
            buf[offset++] = SchemaMaximum;
        }
    }
    #endregion
}
