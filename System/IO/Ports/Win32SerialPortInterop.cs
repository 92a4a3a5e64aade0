/*
 * Declares the kernel32 calls Win32SerialPort uses to open, configure, read, write, purge and
 * close a serial device handle, and the DCB and COMMTIMEOUTS structures it passes to them. Every
 * import sets SetLastError, so after a false return the caller can read the Win32 error through
 * Marshal, as Write does with GetHRForLastWin32Error. DCB keeps the native structure's packed bit
 * field in one private uint and exposes each bit or bit pair as a property. Because of this, the
 * struct's field order and sizes must match the native layout exactly.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Win32SerialPortInterop
{
    /// <summary>
    /// The kernel32 communications calls used by Win32SerialPort.
    /// </summary>
    internal static class Win32SerialPortInterop
    {
        /// <summary>
        /// CreateFile's failure handle, as the int −1.
        /// </summary>
        public const int INVALID_HANDLE_VALUE = -1;

        /// <summary>
        /// CharSet.Auto makes the runtime bind the Unicode CreateFileW on Unicode Windows and
        /// marshal lpFileName as a wide string.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr CreateFile(string lpFileName, FileAccess dwDesiredAccess, FileShare dwShareMode,
            uint lpSecurityAttributes, FileMode dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

        /// <summary>
        /// Fills a DCB with the port's current settings. SetCommState below writes a DCB back, so
        /// settings can be read, changed and then applied.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool GetCommState(IntPtr hFile, out DCB lpDCB);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool SetCommState(IntPtr hFile, ref DCB lpDCB);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool SetCommTimeouts(IntPtr hFile, ref COMMTIMEOUTS lpCommTimeouts);

        /// <summary>
        /// Performs one extended function on the port, for example raising or lowering DTR or RTS,
        /// as chosen by the ExtendedFunctions value.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool EscapeCommFunction(IntPtr hFile, ExtendedFunctions dwFunc);

        /// <summary>
        /// Reports and clears the device's error flags, and fills COMSTAT with the port's status,
        /// including the byte counts waiting in its queues.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool ClearCommError(IntPtr hFile, out uint lpErrors, out COMSTAT lpStat);

        /// <summary>
        /// Asks the driver for input and output queue sizes, in bytes.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool SetupComm(IntPtr hFile, uint dwInQueue, uint dwOutQueue);

        /// <summary>
        /// Discards queued data or aborts pending reads or writes, as PurgeFlags selects.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool PurgeComm(IntPtr hFile, PurgeFlags dwFlags);

        /// <summary>
        /// With lpOverlapped set to IntPtr.Zero, the read blocks as the port's COMMTIMEOUTS allow
        /// and may report fewer bytes than asked.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool ReadFile(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToRead,
            out uint lpNumberOfBytesRead, IntPtr lpOverlapped);

        /// <summary>
        /// The byte count written can fall short of the count asked for; Write turns a short count
        /// into a TimeoutException.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool WriteFile(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToWrite,
            out uint lpNumberOfBytesWritten, IntPtr lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr hObject);
    }

    /// <summary>
    /// Mirrors the Win32 DCB structure; the one-bit flags of fFlags are reached through the bool
    /// and control properties.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct DCB
    {
        /// <summary>
        /// Holds the structure's size in bytes, which the native calls expect here.
        /// </summary>
        public uint DCBlength;
        public uint BaudRate;
        /// <summary>
        /// Holds the native one-bit and two-bit fields. It is private, so every change goes through
        /// GetFlag, SetFlag or the two control properties.
        /// </summary>
        private uint fFlags;
        private ushort wReserved;
        public ushort XonLim;
        public ushort XoffLim;
        public byte ByteSize;
        public byte btParity;
        public byte btStopBits;
        /// <summary>
        /// The native single-byte characters; sbyte keeps each of them one byte wide, so the layout
        /// stays in step.
        /// </summary>
        public sbyte XonChar;
        public sbyte XoffChar;
        public sbyte ErrorChar;
        public sbyte EofChar;
        public sbyte EvtChar;
        private ushort wReserved1;

        /// <summary>
        /// Tests one bit of fFlags. SetFlag(2, true) ORs in 0x4, and SetFlag(2, false) ANDs with
        /// ~0x4; every other bit stays as it was.
        /// </summary>
        private bool GetFlag(int bit) { return (fFlags & (1u << bit)) != 0; }
        private void SetFlag(int bit, bool value) { fFlags = value ? fFlags | (1u << bit) : fFlags & ~(1u << bit); }

        public bool Binary { get { return GetFlag(0); } set { SetFlag(0, value); } }
        public bool CheckParity { get { return GetFlag(1); } set { SetFlag(1, value); } }
        public bool OutxCtsFlow { get { return GetFlag(2); } set { SetFlag(2, value); } }
        public bool OutxDsrFlow { get { return GetFlag(3); } set { SetFlag(3, value); } }
        /// <summary>
        /// A two-bit field in bits 4–5. The getter shifts right by 4 and masks with 0x3. The setter
        /// clears those two bits, then ORs in the value's low two bits shifted left by 4, so the
        /// value 2 sets 0x20; bits above the lowest two are dropped.
        /// </summary>
        public DtrControl DtrControl
        {
            get { return (DtrControl)((fFlags >> 4) & 0x3); }
            set { fFlags = (fFlags & ~(0x3u << 4)) | (((uint)value & 0x3) << 4); }
        }
        public bool DsrSensitivity { get { return GetFlag(6); } set { SetFlag(6, value); } }
        public bool TxContinueOnXoff { get { return GetFlag(7); } set { SetFlag(7, value); } }
        public bool OutX { get { return GetFlag(8); } set { SetFlag(8, value); } }
        public bool InX { get { return GetFlag(9); } set { SetFlag(9, value); } }
        public bool ReplaceErrorChar { get { return GetFlag(10); } set { SetFlag(10, value); } }
        public bool Null { get { return GetFlag(11); } set { SetFlag(11, value); } }
        /// <summary>
        /// The same two-bit scheme in bits 12–13: the value 1 sets 0x1000 and leaves bits 4–5 and
        /// every single-bit flag alone.
        /// </summary>
        public RtsControl RtsControl
        {
            get { return (RtsControl)((fFlags >> 12) & 0x3); }
            set { fFlags = (fFlags & ~(0x3u << 12)) | (((uint)value & 0x3) << 12); }
        }
        /// <summary>
        /// Bit 14 is the highest flag reached here; bits 15–31 keep whatever GetCommState returned.
        /// </summary>
        public bool AbortOnError { get { return GetFlag(14); } set { SetFlag(14, value); } }
    }

    /// <summary>
    /// Mirrors the Win32 COMMTIMEOUTS structure (milliseconds).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct COMMTIMEOUTS
    {
        /// <summary>
        /// The longest allowed gap between two received bytes, in milliseconds.
        /// </summary>
        public uint ReadIntervalTimeout;
        public uint ReadTotalTimeoutMultiplier;
        public uint ReadTotalTimeoutConstant;
        public uint WriteTotalTimeoutMultiplier;
        public uint WriteTotalTimeoutConstant;

        /// <summary>
        /// With infinite set, reads and writes wait without limit (all zero); otherwise a read
        /// returns at once with what is buffered.
        /// </summary>
        public COMMTIMEOUTS(bool infinite)
        {
            // uint.MaxValue here, with both read totals at zero, is the Win32 combination that
            // makes ReadFile return at once with whatever is buffered. Both write fields are zero
            // in either mode, so only reads differ between the two.
            ReadIntervalTimeout = infinite ? 0u : uint.MaxValue;
            ReadTotalTimeoutMultiplier = 0;
            ReadTotalTimeoutConstant = 0;
            WriteTotalTimeoutMultiplier = 0;
            WriteTotalTimeoutConstant = 0;
        }
    }
}
