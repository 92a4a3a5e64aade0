/*
 * Gathers the shared definitions for calls into the native flash-programming library: size limits,
 * status and progress codes, marshalled option and result layouts, and the progress callback
 * signature. A static constructor creates one FlashMagicBase and one FlashMagicDisplay, which
 * other code reaches through Base and Display.
 */
using System;
using System.Runtime.InteropServices;

namespace NanoFlashUpdater
{
    class FlashMagic
    {
        /// <summary>
        /// These match the SizeConst values on Result.data (60) and Result.details (400), so change
        /// them together with those attributes.
        /// </summary>
        public static readonly int MAXDATALEN = 60;
        public static readonly int MAXDETAILSLEN = 400;

        public static readonly int FM_DEBUG_MODE_OFF = 0;
        public static readonly int FM_DEBUG_MODE_ON = 1;

        public static readonly int FM_BLOCKS = -1;
        public static readonly int FM_NEEDED = -2;
        public static readonly int FM_DEVICE = -3;

        /// <summary>
        /// Numbered from 1, so ERASING_BLOCK is 1 and JIT_COMPLETE is 9.
        /// </summary>
        public enum CallbackStatusT
        {
            ERASING_BLOCK = 1,
            ERASING_DEVICE,
            PROGRAMMING,
            CHECKSUMS,
            FILLING_MEMORY,
            VERIFYING,
            READING,
            ERASING_PAGE,
            JIT_COMPLETE
        }

        /// <summary>
        /// Successes are positive (OK 1, OK_BLANK 2, OK_NOTBLANK 3) and every failure is negative,
        /// so a test of result &lt; 0 catches any error.
        /// </summary>
        public enum StatusT
        {
            OK = 1,
            OK_BLANK,
            OK_NOTBLANK,
            ERROR = -1,
            ERROR_PORT = -2,
            ERROR_BAUDRATE = -3,
            ERROR_AUTOBAUD = -4,
            ERROR_INVALID_PARAMS = -5,
            ERROR_UNKNOWN_DEVICE = -6,
            ERROR_CONNECT = -7,
            ERROR_READ = -8,
            ERROR_FILE = -9,
            ERROR_PROGRAM = -10,
            ERROR_HEX_CHECKSUM = -11,
            ERROR_CHECKSUMS = -12,
            ERROR_GENERATE_CHECKSUMS = -13,
            ERROR_FILL = -14,
            ERROR_OPEN = -15,
            ERROR_UNSUPPORTED = -16,
            ERROR_VERIFY = -17,
            ERROR_CMD = -18,
            ERROR_ALLOCATION = -19,
            ERROR_CANCELLED = -20,
            ERROR_SECURITY = -21,
            ERROR_NACK = -22,
            ERROR_JIT = -23,
            ERROR_PASSWORD = -24,
            ERROR_ALREADYAUTOBAUDED = -25
        }

        public static readonly int FM_LPC1765 = 2006;
        public static readonly int FM_LPC2103 = 1007;

        /// <summary>
        /// Pack = 1 leaves no padding, so the 8-byte osc is followed directly by the ints and the
        /// one-byte i2caddr; Connect receives this by ref with its size, so field order and types
        /// must stay as declared.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Auto)]
        public struct ConnectOptions
        {
            public Double osc;
            public int port;
            public int baudrate;
            public int selecteddevice;
            public int highspeed;
            public int clocks;
            public int halfduplex;
            public int hwconfig;
            public int hwt1;
            public int hwt2;
            public Byte i2caddr;

            public int maxbaudrate;
            public int usinginterface;
            public int interfacetype;
        }

        /// <summary>
        /// data is marshalled as an inline 60-byte array and details as an inline 400-character
        /// string.
        /// </summary>
        public struct Result
        {
            public int result;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 60)]
            public byte[] data;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 400)]
            public string details;
        }

        /// <summary>
        /// An instance passed to Erase, Program or Verify must stay referenced while native code
        /// can still call it, or it may be garbage collected.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int ProgressCallBack(int status, uint value, uint value2, IntPtr callbackparam);

        public static FlashMagicBase Base { get; private set; }
        public static FlashMagicDisplay Display { get; private set; }

        /// <summary>
        /// Runs once, before the first static member access, and the private setters mean Base and
        /// Display are set only here.
        /// </summary>
        static FlashMagic()
        {
            Base = new FlashMagicBase();
            Display = new FlashMagicDisplay();
        }
    }
}
