using System;
using System.Media;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.Windows.Forms;

namespace NanoFlashUpdater
{
    // These next two components enforce the rule that the bootloader can't be used unless its initialized.
    // The inner base class handles that and the outer base class is just a convient way of wrapping the
    // two devices under a single class type. It doesn't matter that the specifcs of the types are named
    // differently. These could be combined, but for some reason keeping them separated seems cleaner.

    /// <summary>
    /// This class provides safe connect and disconnect semantics for a Base bootloader. 
    /// </summary>
    class BootloaderBaseConnection : IDisposable
    {
        private bool _IsDisposed;
        private bool _IsReset;

        /// <summary>
        /// Constructor for the Base Bootloader connection.
        /// </summary>
        /// <param name="comPortNumber">The COM port number to make the connection on.</param>
        public BootloaderBaseConnection(uint comPortNumber, BaudRate baudRate, double oscillatorFrequency)
        {
                // The session is opened in the constructor, so each instance stands for one open
                // session. Wrap it in a using block so that Dispose ends it.
                FlashMagic.ConnectOptions ConnOptions = new FlashMagic.ConnectOptions();
                ConnOptions.osc = oscillatorFrequency;
                ConnOptions.port = (int)comPortNumber;
                ConnOptions.baudrate = (int)baudRate;
                // This selects the base unit's device. The display connection differs only in this
                // device and in the Connect entry point.
                ConnOptions.selecteddevice = FlashMagic.FM_LPC1765;
                ConnOptions.highspeed = 0;
                ConnOptions.clocks = 12;
                ConnOptions.halfduplex = 0;
                ConnOptions.hwconfig = 0;
                ConnOptions.hwt1 = 0;
                ConnOptions.hwt2 = 0;
                ConnOptions.i2caddr = 0;
                ConnOptions.maxbaudrate = 115200;
                ConnOptions.usinginterface = 0;
                ConnOptions.interfacetype = 0;                  


                // The native Connect call is given the marshalled size of the options structure
                // along with the structure.
                int ConnectOptions_Size = Marshal.SizeOf(ConnOptions);
                IntPtr Result = FlashMagicBase.Connect(ref ConnOptions, (int)ConnectOptions_Size);
                // Connect returns a pointer to a native result, which is copied here into a
                // managed FlashMagic.Result.
                FlashMagic.Result ConnectResult = (FlashMagic.Result)Marshal.PtrToStructure(Result, typeof(FlashMagic.Result));
                // Only a result of 1 counts as connected. Any other code throws from the
                // constructor, so the caller gets no instance and no disconnect is sent.
                if (ConnectResult.result != 1)
                {
                    throw new Exception("Bootloader connection error code: " + ConnectResult.result);
                }
        }

        /// <summary>
        /// Destructor for the Base Bootloader connection which makes sure that the device is disconnected. 
        /// </summary>
        ~BootloaderBaseConnection()
        {
                Dispose(false);
        }

        /// <summary>
        /// Implement the IDisposable interface. This function performs the disconnect.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // This guard ensures a second Dispose sends no further disconnect.
            if (!_IsDisposed)
            {
                // The disconnect happens only on an explicit Dispose. The finalizer path only
                // marks the object disposed.
                if (disposing)
                {
                    // After Reset, the disconnect call is skipped for this session.
                    if (!_IsReset)
                    {
                        IntPtr Result = FlashMagic.Base.Disconnect();
                        FlashMagic.Result DisconnectResult = (FlashMagic.Result)Marshal.PtrToStructure(Result, typeof(FlashMagic.Result));
                    }
                }
            }
            _IsDisposed = true;
        }

        /// <summary>
        /// Call this once the device has been reset, so that Dispose does not send a disconnect.
        /// </summary>
        public void Reset()
        {
            _IsReset = true;
        }
    } // class BootloaderBaseConnection

    /// <summary>
    /// This class provides safe connect and disconnect semantics for a Display bootloader. 
    /// </summary>
    class BootloaderDisplayConnection : IDisposable
    {
        private bool _IsDisposed;
        private bool _IsReset;

        /// <summary>
        /// Constructor for the Display Bootloader connection.
        /// </summary>
        /// <param name="comPortNumber">The COM port number to make the connection on.</param>
        public BootloaderDisplayConnection(uint comPortNumber, BaudRate baudRate, double oscillatorFrequency)
        {
         
            FlashMagic.ConnectOptions ConnOptions = new FlashMagic.ConnectOptions();
            ConnOptions.osc = oscillatorFrequency;
            ConnOptions.port = (int)comPortNumber;
            ConnOptions.baudrate = (int)baudRate;
            // This selects the display unit's device. Every other option matches the base
            // connection.
            ConnOptions.selecteddevice = FlashMagic.FM_LPC2103;
            ConnOptions.highspeed = 0;
            ConnOptions.clocks = 12;
            ConnOptions.halfduplex = 0;
            ConnOptions.hwconfig = 0;
            ConnOptions.hwt1 = 0;
            ConnOptions.hwt2 = 0;
            ConnOptions.i2caddr = 0;
            ConnOptions.maxbaudrate = 115200;
            ConnOptions.usinginterface = 0;
            ConnOptions.interfacetype = 0;                  


            int ConnectOptions_Size = Marshal.SizeOf(ConnOptions);
            // The display uses its own Connect entry point, with the same size argument and result
            // handling as the base.
            IntPtr Result = FlashMagicDisplay.Connect(ref ConnOptions, (int)ConnectOptions_Size);
            FlashMagic.Result ConnectResult = (FlashMagic.Result)Marshal.PtrToStructure(Result, typeof(FlashMagic.Result));
            if (ConnectResult.result != 1)
            {
                throw new Exception("Bootloader connection error code: " + ConnectResult.result);
            }
        }

        ~BootloaderDisplayConnection()
        {
                Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_IsDisposed)
            {
                if (disposing)
                {
                    // After Reset, the display disconnect is skipped, as for the base connection.
                    if (!_IsReset)
                    {
                        IntPtr Result = FlashMagic.Display.Disconnect();
                        FlashMagic.Result DisconnectResult = (FlashMagic.Result)Marshal.PtrToStructure(Result, typeof(FlashMagic.Result));
                    }
                }
            }
            _IsDisposed = true;
        }

        public void Reset()
        {
            _IsReset = true;
        }
    } // class BootloaderDisplayConnection
} // namespace NanoFlashUpdater
