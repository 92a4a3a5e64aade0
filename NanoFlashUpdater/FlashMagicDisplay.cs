/*
 * Implements IFlashMagic by forwarding each call unchanged to the matching export of the native
 * flashmagicarm.dll through P/Invoke, returning the native-int result code as is. No arguments are
 * checked or converted here, so every range rule is left to the native library. Connect is the one
 * import outside the interface: it is public and static, so callers reach it through the class
 * itself. Any connection state lives in the native library between calls, not in this object,
 * which holds no fields.
 */
using System.Runtime.InteropServices;

namespace NanoFlashUpdater
{
    internal class FlashMagicDisplay : IFlashMagic
    {
        /// <summary>
        /// The options struct goes by reference, and optionssize carries its byte size alongside,
        /// as from Marshal.SizeOf on the struct.
        /// </summary>
        [DllImport("flashmagicarm.dll", EntryPoint = "_fm_connect")]
        public static extern nint Connect(ref FlashMagic.ConnectOptions options, int optionssize);

        [DllImport("flashmagicarm.dll", EntryPoint = "_fm_version")]
        public static extern nint _Version();

        /// <summary>
        /// CharSet.Ansi marshals path as a single-byte, null-terminated string, which also applies
        /// to the other string-taking imports below.
        /// </summary>
        [DllImport("flashmagicarm.dll", EntryPoint = "_fm_select_debug_mode", CharSet = CharSet.Ansi)]
        private static extern nint _SelectDebugMode(int mode, string path);

        [DllImport("flashmagicarm.dll", EntryPoint = "_fm_set_timeouts")]
        private static extern void _SetTimeouts(uint shortTimeout, uint longTimeout);

        /// <summary>
        /// The progress delegate is marshaled to a function pointer; it must stay referenced by the
        /// caller for as long as native code may still call it, or the garbage collector can
        /// reclaim it.
        /// </summary>
        [DllImport("flashmagicarm.dll", EntryPoint = "_fm_erase", CharSet = CharSet.Ansi)]
        private static extern nint _Erase(int mode, uint blocks, int protectisp, FlashMagic.ProgressCallBack progressCallBack, nint callbackparam, string path);

        [DllImport("flashmagicarm.dll", EntryPoint = "_fm_set_default_timeouts")]
        private static extern void _SetDefaultTimeouts();

        /// <summary>
        /// Twelve arguments pass in declaration order, so their order here must match the native
        /// export exactly; swapping two of the int parameters would still compile.
        /// </summary>
        [DllImport("flashmagicarm.dll", EntryPoint = "_fm_program", CharSet = CharSet.Ansi)]
        private static extern nint _Program(string path, int checksums, int fill, byte fillbyte, int protectisp, string jitcmd, string jitoptions, int jittimeout, int finishopt, uint options, FlashMagic.ProgressCallBack progressCallBack, nint callbackparam);

        [DllImport("flashmagicarm.dll", EntryPoint = "_fm_verify", CharSet = CharSet.Ansi)]
        private static extern nint _Verify(string path, int ignorechecksumlocs, FlashMagic.ProgressCallBack progressCallBack, nint callbackparam);

        [DllImport("flashmagicarm.dll", EntryPoint = "_fm_reset", CharSet = CharSet.Ansi)]
        private static extern nint _Reset(int type, uint address, uint options);

        [DllImport("flashmagicarm.dll", EntryPoint = "_fm_disconnect")]
        private static extern nint _Disconnect();

        // IFlashMagic implementations, using _functions
        public nint Version()
        {
            return _Version();
        }

        public nint SelectDebugMode(int mode, string path)
        {
            return _SelectDebugMode(mode, path);
        }

        public void SetTimeouts(uint shortTimeout, uint longTimeout)
        {
            _SetTimeouts(shortTimeout, longTimeout);
        }

        public nint Erase(int mode, uint blocks, int protectisp, FlashMagic.ProgressCallBack progressCallBack, nint callbackparam, string path)
        {
            return _Erase(mode, blocks, protectisp, progressCallBack, callbackparam, path);
        }

        public void SetDefaultTimeouts()
        {
            _SetDefaultTimeouts();
        }

        public nint Program(string path, int checksums, int fill, byte fillbyte, int protectisp, string jitcmd, string jitoptions, int jittimeout, int finishopt, uint options, FlashMagic.ProgressCallBack progressCallBack, nint callbackparam)
        {
            return _Program(path, checksums, fill, fillbyte, protectisp, jitcmd, jitoptions, jittimeout, finishopt, options, progressCallBack, callbackparam);
        }

        public nint Verify(string path, int ignorechecksumlocs, FlashMagic.ProgressCallBack progressCallBack, nint callbackparam)
        {
            return _Verify(path, ignorechecksumlocs, progressCallBack, callbackparam);
        }

        /// <summary>
        /// type, address and options go through untouched, so an out-of-range reset type is
        /// reported only by the returned code.
        /// </summary>
        public nint Reset(int type, uint address, uint options)
        {
            return _Reset(type, address, options);
        }

        public nint Disconnect()
        {
            return _Disconnect();
        }
    }
}
