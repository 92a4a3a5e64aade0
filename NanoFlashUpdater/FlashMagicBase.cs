using System;
using System.Linq;
using System.Runtime.InteropServices;
using NanoFlashUpdater;

namespace NanoFlashUpdater
{
    class FlashMagicBase : IFlashMagic
    {
        #region IFlashMagic interface
        /// <summary>
        /// Options are passed by reference with their size, so the native side can check the struct
        /// layout it receives.
        /// </summary>
        [DllImport("flashmagicarmcortex.dll", EntryPoint = "_fm_connect")]
        public static extern IntPtr Connect(
               ref FlashMagic.ConnectOptions options,
               int optionssize);

        /// <summary>
        /// The returned pointer belongs to the native library; callers should read it, not free it.
        /// </summary>
        public IntPtr Version()
        {
            return _Version();
        }

        public IntPtr SelectDebugMode(int mode, string path)
        {
            return _SelectDebugMode(mode, path);
        }

        public void SetTimeouts(uint shortTimeout, uint longTimeout)
        {
            _SetTimeouts(shortTimeout, longTimeout);
        }

        /// <summary>
        /// The callback delegate must stay alive until the call returns.
        /// </summary>
        public IntPtr Erase(int mode, uint blocks, int protectisp, FlashMagic.ProgressCallBack progressCallBack, IntPtr callbackparam, string path)
        {
            return _Erase(mode, blocks, protectisp, progressCallBack, callbackparam, path);
        }

        /// <summary>
        /// Undoes any earlier SetTimeouts call.
        /// </summary>
        public void SetDefaultTimeouts()
        {
            _SetDefaultTimeouts();
        }

        /// <summary>
        /// Arguments are forwarded unchanged in the native parameter order, so any reorder here
        /// must match the import below.
        /// </summary>
        public IntPtr Program(string path,
                                            int checksums,
                                            int fill,
                                            Byte fillbyte,
                                            int protectisp,
                                            string jitcmd,
                                            string jitoptions,
                                            int jittimeout,
                                            int finishopt,
                                            uint options,
                                            FlashMagic.ProgressCallBack progressCallBack,
                                            IntPtr callbackparam)
        {
            return _Program(path, checksums, fill, fillbyte, protectisp, jitcmd, jitoptions, jittimeout, finishopt, options, progressCallBack, callbackparam);
        }

        /// <summary>
        /// As with Erase, the callback must outlive the call.
        /// </summary>
        public IntPtr Verify(string path, int ignorechecksumlocs, FlashMagic.ProgressCallBack progressCallBack, IntPtr callbackparam)
        {
            return _Verify(path, ignorechecksumlocs, progressCallBack, callbackparam);
        }

        public IntPtr Reset(int type, uint address, uint options)
        {
            return _Reset(type, address, options);
        }

        /// <summary>
        /// Call after Reset when flashing is finished so the serial port is released.
        /// </summary>
        public IntPtr Disconnect()
        {
            return _Disconnect();
        }

        #endregion

        #region Private functions beginning with underscore
        /// <summary>
        /// Public, unlike the other underscore imports, so it can also be called without an
        /// instance.
        /// </summary>
        [DllImport("flashmagicarmcortex.dll", EntryPoint = "_fm_version")]
        public static extern IntPtr _Version();

        /// <summary>
        /// Ansi marshalling matches the library's char strings; a Unicode string would be passed as
        /// wide characters and misread.
        /// </summary>
        [DllImport("flashmagicarmcortex.dll", CharSet = CharSet.Ansi, EntryPoint = "_fm_select_debug_mode")]
        private static extern IntPtr _SelectDebugMode(
            int mode,
            string path);    // Debug file stored in same folder as Flashmagic.exe

        // Timeout values in milliseconds
        [DllImport("flashmagicarmcortex.dll", EntryPoint = "_fm_set_timeouts")]
        private static extern void _SetTimeouts(uint shortTimeout, uint longTimeout);

        // Erase the flash (takes about 16-19 seconds with a 57600 connection)
        [DllImport("flashmagicarmcortex.dll", CharSet = CharSet.Ansi, EntryPoint = "_fm_erase")]
        private static extern IntPtr _Erase(
                        int mode,                               // FLG_ERASE_BLOCKS, FLG_ERASE_DEVICE
                        uint blocks,                            // A bitwise mask representing what blocks to erase
                        int protectisp,                         // Allow us to protect the ISP region from the JIT section and erase
                        FlashMagic.ProgressCallBack progressCallBack, // Callback function managing the system state -- manages forced target reset state
                        IntPtr callbackparam,                // Parameters sent through to the callback function
                        string path);

        // Reset timeouts to their default values
        [DllImport("flashmagicarmcortex.dll", EntryPoint = "_fm_set_default_timeouts")]
        private static extern void _SetDefaultTimeouts();

        // Program the flash (takes about 2-3 minutes with a 57600 connection)
        [DllImport("flashmagicarmcortex.dll", CharSet = CharSet.Ansi, EntryPoint = "_fm_program")]
        private static extern IntPtr _Program(
                    string path,                                    // Flash file name
                    int checksums,                                  // If program should attempt to generate checksums
                    int fill,                                       // If the binary does not finish on a 4k boundary we can pad it out with FFs
                    Byte fillbyte,                                  // What value we should be using to pad out
                    int protectisp,                                 // Protect the boot if the site
                    string jitcmd,                                  // Any command line options we should be passign to the JIT EXE
                    string jitoptions,                              // Any options to associate with passing data into the JIT EXE
                    int jittimeout,
                    int finishopt,                               // What do we do once programming is completed
                    uint options,                                   // Future use options
                    FlashMagic.ProgressCallBack progressCallBack, 	// Callback function for progress status -- manages forced target reset state
                    IntPtr callbackparam);                          // Parameters sent through to the callback function

        // Verify the flash (takes about 30 seconds with a 57600 connection)
        [DllImport("flashmagicarmcortex.dll", CharSet = CharSet.Ansi, EntryPoint = "_fm_verify")]
        private static extern IntPtr _Verify(
                        string path,                                    // Flash file name
                        int ignorechecksumlocs,                         // Ignore checksum locations during verification
                        FlashMagic.ProgressCallBack progressCallBack, 			// Callback function for progress status -- manages forced target reset state
                        IntPtr callbackparam);                          // Parameters sent through to the callback function

        // Reset the arm with FM_RESET_HW (type)
        [DllImport("flashmagicarmcortex.dll", CharSet = CharSet.Ansi, EntryPoint = "_fm_reset")]
        private static extern IntPtr _Reset(
                        int type,                                       // Type of reset to use: FM_RESET_HW
                        uint address,                                   // Address if we are using soft reset
                        uint options);                                  // Future use options

        // Disconnect from the arm
        [DllImport("flashmagicarmcortex.dll", EntryPoint = "_fm_disconnect")]
        private static extern IntPtr _Disconnect();
        #endregion
    }
}
