using System;
using System.Threading;

namespace NanoBaseComm
{
    #region Status Information
    /// <summary>
    /// Structure containing the status flag information from the MSG80 message.
    /// </summary>
    public struct NanoStatus
    {
        /// <summary>
        /// The length of the structure as a binary record.
        /// </summary>
        private static readonly int BinaryRecordLength = 5;

        public enum LockMode
        {
            Lock = 0,
            UnLock = 1,
        };

        #region Conditions Flag Bits

        private const byte LockedBit = 0x01;
        private const byte RTCMemoryFaultBit = 0x02;

        #endregion

        /// <summary>
        /// Holds the current operating mode of the Nano.
        /// </summary>
        public NanoModes Mode;

        /// <summary>
        /// The reason for the Nano having stopped.
        /// </summary>
        public NanoStoppedModes StoppedMode;

        /// <summary>
        /// Indicates the Nano has been loaded in a local debug mode via a serial connection from the NanoManager software.
        /// </summary>
        public bool LocalDebug;

        /// <summary>
        /// True means the Nano has been locked.
        /// </summary>
        public bool Locked;

        /// <summary>
        /// True means there is a fault in the backup memory containing the real time clock settings.
        /// </summary>
        public bool RTCMemoryFault;

        /// <summary>
        /// The time base the main loop has been set to run.
        /// 1 = 8ms.
        /// 2 = 15ms.
        /// 3 = 30ms.
        /// 4 = 62ms.
        /// 5 = 125ms.
        /// 6 = 250ms.
        /// 7 = 500ms.
        /// 8 = 1000ms.
        /// </summary>
        public byte ScanTime;

        /// <summary>
        /// The current lock password.
        /// </summary>
        public UInt16 Password;

        /// <summary>
        /// Create a status structure from a byte buffer.
        /// </summary>
        /// <param name='buf'>The buffer to load the status from.</param>
        /// <param name='offset'>The offset in the buffer at which to start.</param>
        public void FromByteBuf(byte[] buf, ref int offset)
        {
            // The first byte packs two fields. With the top bit clear, the whole byte is the mode
            // and there is no stop reason. With the top bit set, the mode is Stopped and the low 7
            // bits give the stop reason. For example, 0x05 gives mode 5, while 0x83 gives Stopped
            // with reason 3.
            byte mode = buf[offset++];

            if ((mode & 0x80) == 0x00)
            {
                Mode = (NanoModes)mode;
                StoppedMode = NanoStoppedModes.None;
            }
            else
            {
                Mode = NanoModes.Stopped;
                StoppedMode = (NanoStoppedModes)(mode & 0x7F);
            }
            // The second byte is a bit set: bit 0 marks the lock state and bit 1 marks a clock
            // memory fault. Other bits are ignored.
            byte conditions = buf[offset++];
            Locked = ((conditions & LockedBit) == LockedBit);
            RTCMemoryFault = ((conditions & RTCMemoryFaultBit) == RTCMemoryFaultBit);
            // The password is stored low byte first. C# evaluates operands left to right, so the
            // first offset++ reads the low byte and the second reads the high byte. For example,
            // bytes 0x34 then 0x12 give 0x1234.
            Password = (UInt16)(buf[offset++] | buf[offset++] << 8);
            // The read advances offset by 5 in total, which matches BinaryRecordLength. The caller
            // must supply at least 5 bytes from the starting offset.
            ScanTime = buf[offset++];
        }

        /// <summary>
        /// Serialize a status structure into a byte buffer at the specified offset.
        /// </summary>
        /// <param name='buf'>The buffer to serialize into.</param>
        /// <param name='offset'>The offset in the buffer to serialize the structure at.</param>
        public void ToByteBuf(byte[] buf, ref int offset)
        {
            // Writes the same 5-byte layout that FromByteBuf reads. The buffer needs 5 free bytes
            // from offset, and offset ends 5 further on.
            buf[offset++] = (Mode == NanoModes.Stopped && StoppedMode != NanoStoppedModes.None) ? (byte)(0x80 | ((byte)StoppedMode & 0x7F)) : (byte)Mode;
            byte conditions = (byte)((Locked ? LockedBit : 0x00) | (RTCMemoryFault ? RTCMemoryFaultBit : 0x00));
            buf[offset++] = conditions;
            // Low byte first, mirroring the read. For example, 0x1234 is written as 0x34 then
            // 0x12.
            buf[offset++] = (byte)(Password & 0xFF);
            buf[offset++] = (byte)((Password >> 8) & 0xFF);
            buf[offset++] = ScanTime;
        }
    }
    #endregion
}
