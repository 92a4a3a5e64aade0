using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;


namespace System.IO.Ports
{
    /// <summary>
    /// Provides a mechanism to control and communicated with serial ports.
    /// </summary>
    public partial class Win32SerialPort : Component
    {
        /// <summary>
        /// Public constantant for infinite timeout.
        /// </summary>
        public const int InfiniteTimeout = -1;

        /// <summary>
        /// The windows CommTimeOuts structure.
        /// </summary>
        private Win32SerialPortInterop.COMMTIMEOUTS commTimeouts = new Win32SerialPortInterop.COMMTIMEOUTS(true);

        /// <summary>
        /// The current handshake setting.
        /// </summary>
        private Handshake Handshake_;

        /// <summary>
        /// The serial port handle.
        /// </summary>
        private IntPtr hFile = (IntPtr)Win32SerialPortInterop.Win32SerialPortInterop.INVALID_HANDLE_VALUE;
        /// <summary>
        /// The port name.
        /// </summary>
        private string PortName_ = "COM1";
        /// <summary>
        /// The baud rate.
        /// </summary>
        private int BaudRate_ = 9600;

        /// <summary>
        /// The number of data bits.
        /// </summary>
        private int DataBits_ = 8;

        /// <summary>
        /// The parity setting.
        /// </summary>
        private Parity Parity_ = Parity.Odd;

        /// <summary>
        /// The currnet break state.
        /// </summary>
        private bool BreakState_;

        /// <summary>
        /// The number of stop bits to use.
        /// </summary>
        private StopBits StopBits_ = StopBits.One;

        /// <summary>
        /// The new line string.
        /// </summary>
        private string NewLine_ = "\r\n";

        /// <summary>
        /// The character to replace the parity error.
        /// </summary>
        private byte ParityReplace_ = 255;

        /// <summary>
        /// The port receive buffer size.
        /// </summary>
        private int ReadBufferSize_ = 4096;

        /// <summary>
        /// The port send buffer size.
        /// </summary>
        private int WriteBufferSize_ = 2048;

        /// <summary>
        /// The currnet RTS setting.
        /// </summary>
        private bool RtsEnable_;

        /// <summary>
        /// The currnet DTR setting.
        /// </summary>
        private bool DtrEnable_;

        /// <summary>
        /// The number of receive bytes that trigger a receive event.
        /// </summary>
        private int ReceivedBytesThreshold_ = 1;

        /// <summary>
        /// Discards null bytes if true.
        /// </summary>
        private bool DiscardNull_;

        /// <summary>
        /// The current encoding.
        /// </summary>
        private Encoding Encoding_ = Encoding.ASCII;

        /// <summary>
        /// Contructor.
        /// </summary>
        public Win32SerialPort()
        {
        }

        /// <summary>
        /// Contructor.
        /// </summary>
        public Win32SerialPort(System.ComponentModel.IContainer container)
        {
            //Not supported
            throw new IOException();
        }

        /// <summary>
        /// Contructor.
        /// </summary>
        public Win32SerialPort(string portName)
        {
            // The name is stored first so that CheckPortName compares against it. A port that is
            // not currently listed raises IOException.
            this.PortName = portName;
            CheckPortName();
        }

        /// <summary>
        /// Contructor.
        /// </summary>
        public Win32SerialPort(string portName, int baudRate)
        {
            this.PortName = portName;
            this.BaudRate = baudRate;
            CheckPortName();
        }

        /// <summary>
        /// Contructor.
        /// </summary>
        public Win32SerialPort(string portName, int baudRate, Parity parity)
        {
            this.PortName = portName;
            this.BaudRate = baudRate;
            this.Parity = parity;
            CheckPortName();
        }

        /// <summary>
        /// Contructor.
        /// </summary>
        public Win32SerialPort(string portName, int baudRate, Parity parity, int dataBits)
        {
            this.PortName = portName;
            this.BaudRate = baudRate;
            this.Parity = parity;
            this.DataBits = dataBits;
            CheckPortName();
        }

        /// <summary>
        /// Contructor.
        /// </summary>
        public Win32SerialPort(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            this.PortName = portName;
            this.BaudRate = baudRate;
            this.Parity = parity;
            this.DataBits = dataBits;
            this.StopBits = stopBits;
            CheckPortName();
        }

        /// <summary>
        /// Checks the port name against the current list of port names.
        /// </summary>
        private void CheckPortName()
        {
            // The comparison is an exact, case-sensitive string match against the names the system
            // reports.
            string[] portNames = GetPortNames();
            foreach (string name in portNames)
            {
                if (name == PortName)
                {
                    return;
                }
            }
            throw new IOException();
        }

        /// <summary>
        /// Gets the port state.
        /// </summary>
        private void GetCommState(out Win32SerialPortInterop.DCB dcb)
        {
            if (!Win32SerialPortInterop.Win32SerialPortInterop.GetCommState(hFile, out dcb))
            {
                Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
            }
        }

        /// <summary>
        /// Sets the port state.
        /// </summary>
        private void SetCommState(ref Win32SerialPortInterop.DCB dcb)
        {
            if (!Win32SerialPortInterop.Win32SerialPortInterop.SetCommState(hFile, ref dcb))
            {
                Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
            }
        }

        /// <summary>
        /// Veifies the comm state setting.
        /// </summary>
        private bool VerifyCommState(ref Win32SerialPortInterop.DCB dcbConfig)
        {
            Win32SerialPortInterop.DCB dcb;
            // Only baud rate, byte size, parity and stop bits are compared. Other DCB fields may
            // differ without failing the check.
            return Win32SerialPortInterop.Win32SerialPortInterop.GetCommState(hFile, out dcb) &&
                dcb.BaudRate == dcbConfig.BaudRate &&
                dcb.ByteSize == dcbConfig.ByteSize &&
                dcb.btParity == dcbConfig.btParity &&
                dcb.btStopBits == dcbConfig.btStopBits;
        }

        /// <summary>
        /// Saves the state of the comm.
        /// </summary>
        private void SaveCommState()
        {
            // While the port is closed, the settings are only kept in fields. Open applies them
            // through this method.
            if (IsOpen)
            {
                // There are up to 10 attempts, each with a 10 ms pause before and after
                // SetCommState, so a worst case takes about 200 ms.
                int retries = 10;
                Win32SerialPortInterop.DCB dcbCurrent;

                do
                {
                    GetCommState(out dcbCurrent);
                    dcbCurrent.BaudRate = (uint)BaudRate;
                    dcbCurrent.ByteSize = (byte)DataBits;
                    dcbCurrent.btParity = (byte)Parity;
                    // StopBits.None and StopBits.One both map to 0. StopBits.OnePointFive maps to
                    // 1 and StopBits.Two maps to 2 in the DCB.
                    dcbCurrent.btStopBits = StopBits == System.IO.Ports.StopBits.Two
                        ? (byte)2
                        : StopBits == System.IO.Ports.StopBits.OnePointFive ? (byte)1 : (byte)0;

                    // Binary mode is on, while parity checking, hardware and software flow
                    // control, error replacement and null stripping are all off. DTR and RTS are
                    // driven separately through EscapeCommFunction.
                    dcbCurrent.Binary = true;
                    dcbCurrent.CheckParity = false;
                    dcbCurrent.OutxCtsFlow = false;
                    dcbCurrent.OutxDsrFlow = false;
                    dcbCurrent.DtrControl = Win32SerialPortInterop.DtrControl.Disable;
                    dcbCurrent.RtsControl = Win32SerialPortInterop.RtsControl.Disable;
                    dcbCurrent.DsrSensitivity = false;
                    dcbCurrent.TxContinueOnXoff = false;
                    dcbCurrent.OutX = false;
                    dcbCurrent.InX = false;
                    dcbCurrent.ReplaceErrorChar = false;
                    dcbCurrent.Null = false;
                    dcbCurrent.AbortOnError = false;

                    System.Threading.Thread.Sleep(10);
                    SetCommState(ref dcbCurrent);
                    System.Threading.Thread.Sleep(10);
                    retries--;
                }
                while (retries > 0 && !VerifyCommState(ref dcbCurrent));
                // Running out of attempts raises IOException instead of leaving the settings
                // unconfirmed without notice.
                if (retries <= 0)
                {
                    throw new IOException();
                }
            }
        }

        /// <summary>
        /// Saves the state of the comm time outs.
        /// </summary>
        private void SaveCommTimeouts()
        {
            // Timeouts are applied only to an open handle. Open calls this again so that values
            // set earlier take effect.
            if (IsOpen)
            {
                if (!Win32SerialPortInterop.Win32SerialPortInterop.SetCommTimeouts(hFile, ref commTimeouts))
                {
                    Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
                }
            }
        }

        /// <summary>
        /// Saves the state of the comm port's line and tx break settings.
        /// </summary>
        private void SaveEscapeFunction(Win32SerialPortInterop.ExtendedFunctions dwFunc)
        {
            if (IsOpen)
            {
                if (!Win32SerialPortInterop.Win32SerialPortInterop.EscapeCommFunction(hFile, dwFunc))
                {
                    Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the serial port is open.
        /// </summary>
        [Browsable(false)]
        public bool IsOpen
        {
            get
            {
                // The port counts as open exactly when hFile differs from the INVALID_HANDLE_VALUE
                // sentinel, so Close must restore that sentinel.
                return hFile.ToInt32() != Win32SerialPortInterop.Win32SerialPortInterop.INVALID_HANDLE_VALUE;
            }
        }

        /// <summary>
        /// Gets or sets the port for communications, including WindowsNT device names such as specifying "COM1:" or "LPT1:" in PortName.
        /// </summary>
        [MonitoringDescription("PortName")]
        [DefaultValue("COM1")]
        [Browsable(true)]
        public string PortName
        {
            get
            {
                return PortName_;
            }
            set
            {
                if (this.PortName_ != value)
                {
                    if (value == null)
                    {
                        throw new ArgumentNullException();
                    }
                    // A name starting with a backslash is rejected because Open adds the device
                    // prefix itself. Empty names are rejected as well.
                    if (value.Length == 0 || value.StartsWith("\\"))
                    {
                        throw new ArgumentException();
                    }
                    // The name cannot change while a handle is open, because the handle belongs to
                    // the old name.
                    if (IsOpen)
                    {
                        throw new InvalidOperationException();
                    }
                    this.PortName_ = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the serial baud rate.
        /// </summary>
        [MonitoringDescription("BaudRate")]
        [DefaultValue(9600)]
        [Browsable(true)]
        public int BaudRate
        {
            get
            {
                return BaudRate_;
            }
            set
            {
                // The value is stored first. If the port is open, the full line state is rewritten
                // and verified, which can throw IOException after the field has already changed.
                BaudRate_ = value;
                SaveCommState();
            }
        }

        /// <summary>
        /// Gets or sets the standard number of data bits per byte.
        /// </summary>
        [MonitoringDescription("DataBits")]
        [DefaultValue(8)]
        [Browsable(true)]
        public int DataBits
        {
            get
            {
                return DataBits_;
            }
            set
            {
                DataBits_ = value;
                SaveCommState();
            }
        }

        /// <summary>
        /// Gets or sets the serial handshaking protocol.
        /// </summary>
        [MonitoringDescription("Handshake")]
        [Browsable(true)]
        public Handshake Handshake
        {
            get
            {
                return Handshake_;
            }
            set
            {
                // This setter only accepts the current value on an open port. Any other value
                // throws.
                if (!IsOpen)
                {
                    throw new InvalidOperationException();
                }
                if (this.Handshake_ != value)
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Gets or sets the parity-checking protocol.
        /// </summary>
        [MonitoringDescription("Parity")]
        [Browsable(true)]
        public Parity Parity
        {
            get
            {
                return Parity_;
            }
            set
            {
                Parity_ = value;
                SaveCommState();
            }
        }

        /// <summary>
        /// Gets or sets the standard stop bit per byte.
        /// </summary>
        [MonitoringDescription("StopBits")]
        [Browsable(true)]
        public StopBits StopBits
        {
            get
            {
                return StopBits_;
            }
            set
            {
                StopBits_ = value;
                SaveCommState();
            }
        }

        /// <summary>
        /// Gets the state of the Break signal.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool BreakState
        {
            get
            {
                return BreakState_;
            }
            set
            {
                if (IsOpen)
                {
                    if (BreakState_ != value)
                    {
                        this.BreakState_ = value;
                        // The stored state changes before the call, and the call's result is not
                        // checked.
                        Win32SerialPortInterop.Win32SerialPortInterop.EscapeCommFunction(hFile,
                              BreakState_ ? Win32SerialPortInterop.ExtendedFunctions.SETBREAK :
                              Win32SerialPortInterop.ExtendedFunctions.CLRBREAK);
                    }
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the DTR circuit is enabled during serial communication
        /// </summary>
        [MonitoringDescription("DtrEnable")]
        [DefaultValue(false)]
        [Browsable(true)]
        public bool DtrEnable
        {
            get
            {
                return DtrEnable_;
            }
            set
            {
                // When the port is closed, the value is still remembered, and Open applies it to
                // the new handle.
                if (DtrEnable_ != value)
                {
                    this.DtrEnable_ = value;
                    Win32SerialPortInterop.Win32SerialPortInterop.EscapeCommFunction(hFile,
                        DtrEnable_ ? Win32SerialPortInterop.ExtendedFunctions.SETDTR :
                        Win32SerialPortInterop.ExtendedFunctions.CLRDTR);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the RTS circuit is enabled during serial communication
        /// </summary>
        [MonitoringDescription("RtsEnable")]
        [DefaultValue(false)]
        [Browsable(true)]
        public bool RtsEnable
        {
            get
            {
                return RtsEnable_;
            }
            set
            {
                // As with DTR, a value set while the port is closed is kept and applied during
                // Open.
                if (this.RtsEnable_ != value)
                {
                    this.RtsEnable_ = value;
                    Win32SerialPortInterop.Win32SerialPortInterop.EscapeCommFunction(hFile,
                        RtsEnable_ ? Win32SerialPortInterop.ExtendedFunctions.SETRTS :
                                     Win32SerialPortInterop.ExtendedFunctions.CLRRTS);                }
            }
        }

        /// <summary>
        /// Gets the value of the Clear to Send line.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CtsHolding
        {
            get
            {
                if (IsOpen)
                {
                    Win32SerialPortInterop.COMSTAT comStat;
                    uint dwErrors;
                    // Besides returning COMSTAT, ClearCommError clears the device's pending error
                    // flags, so reading this property has that side effect.
                    if (Win32SerialPortInterop.Win32SerialPortInterop.ClearCommError(hFile, out dwErrors, out comStat))
                    {
                        // In the COMSTAT flag word, bit 0x01 is the CTS hold bit, 0x02 the DSR
                        // hold bit and 0x04 the RLSD (carrier detect) hold bit.
                        return (comStat.Flags & 0x01u) != 0u;
                    }
                    else
                    {
                        Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
                    }
                }
                else
                {
                    throw new InvalidOperationException();
                }
                // This is reached only if the error conversion above does not throw.
                return false;
            }
        }

        /// <summary>
        /// Gets the value of the Data Set Ready (DSR) signal.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DsrHolding
        {
            get
            {
                if (IsOpen)
                {
                    Win32SerialPortInterop.COMSTAT comStat;
                    uint dwErrors;
                    if (Win32SerialPortInterop.Win32SerialPortInterop.ClearCommError(hFile, out dwErrors, out comStat))
                    {
                        return (comStat.Flags & 0x02u) != 0u;
                    }
                    else
                    {
                        Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
                    }
                }
                else
                {
                    throw new InvalidOperationException();
                }
                return false;
            }
        }

        /// <summary>
        /// Gets the value of the Carrier detect line for the port.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CDHolding
        {
            get
            {
                if (IsOpen)
                {
                    Win32SerialPortInterop.COMSTAT comStat;
                    uint dwErrors;
                    if (Win32SerialPortInterop.Win32SerialPortInterop.ClearCommError(hFile, out dwErrors, out comStat))
                    {
                        return (comStat.Flags & 0x04u) != 0u;
                    }
                    else
                    {
                        Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
                    }
                }
                else
                {
                    throw new InvalidOperationException();
                }
                return false;
            }
        }

        /// <summary>
        /// Gets the number of bytes of data in the receive buffer.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int BytesToRead
        {
            get
            {
                if (IsOpen)
                {
                    Win32SerialPortInterop.COMSTAT comStat;
                    uint dwErrors;
                    if (Win32SerialPortInterop.Win32SerialPortInterop.ClearCommError(hFile, out dwErrors, out comStat))
                    {
                        // cbInQue counts bytes received by the driver but not yet read.
                        return (int)comStat.cbInQue;
                    }

                    Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
                }
                else
                {
                    throw new InvalidOperationException();
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the number of bytes of data in the send buffer.
        /// </summary>        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int BytesToWrite
        {
            get
            {
                if (IsOpen)
                {
                    Win32SerialPortInterop.COMSTAT comStat;
                    uint dwErrors;
                    if (Win32SerialPortInterop.Win32SerialPortInterop.ClearCommError(hFile, out dwErrors, out comStat))
                    {
                        return (int)comStat.cbOutQue;
                    }
                }
                else
                {
                    throw new InvalidOperationException();
                }
                // When ClearCommError fails, this returns 0 instead of throwing.
                return 0;
            }
        }

        /// <summary>
        /// Gets or sets the value used to interpret the end of a call to the ReadLine() and WriteLine method.
        /// </summary>
        [DefaultValue("\r\n")]
        [Browsable(false)]
        [MonitoringDescription("NewLine")]
        public string NewLine
        {
            get
            {
                return NewLine_;
            }
            set
            {
                this.NewLine_ = value;
            }
        }

        /// <summary>
        /// Gets or sets the byte that replaces invalid bytes in a data stream when a parity error occurs.
        /// </summary>
        [MonitoringDescription("ParityReplace")]
        [DefaultValue((byte)63)]
        [Browsable(true)]
        public byte ParityReplace
        {
            get
            {
                return ParityReplace_;
            }
            set
            {
                throw new IOException();
            }
        }

        /// <summary>
        /// Setups the com port's serial driver
        /// </summary>
        private void SetupComm()
        {
            if (IsOpen)
            {
                // This asks the driver for queue sizes matching ReadBufferSize and
                // WriteBufferSize. It runs on Open, after the handle exists.
                if (!Win32SerialPortInterop.Win32SerialPortInterop.SetupComm(hFile, (uint)ReadBufferSize, (uint)WriteBufferSize))
                {
                    Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
                }
            }
        }

        /// <summary>
        /// Gets or sets the size of the internal buffer for the Read method.
        /// </summary>
        [MonitoringDescription("ReadBufferSize")]
        [DefaultValue((int)4096)]
        [Browsable(true)]
        public int ReadBufferSize
        {
            get
            {
                return ReadBufferSize_;
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException();
                }
                // Odd sizes are rejected with IOException, so a value such as 4095 fails while
                // 4096 passes.
                if (value % 2 != 0)
                {
                    throw new IOException();
                }
                // Sizes can change only while the port is closed. They take effect at the next
                // Open.
                if (IsOpen)
                {
                    throw new InvalidOperationException();
                }
                ReadBufferSize_ = value;
                SetupComm();
            }
        }

        /// <summary>
        /// Gets or sets the write buffer.
        /// </summary>
        [MonitoringDescription("WriteBufferSize")]
        [DefaultValue(2048)]
        [Browsable(true)]
        public int WriteBufferSize
        {
            get
            {
                return WriteBufferSize_;
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException();
                }
                if (value % 2 != 0)
                {
                    throw new IOException();
                }
                if (IsOpen)
                {
                    throw new InvalidOperationException();
                }
                WriteBufferSize_ = value;
                SetupComm();
            }
        }

        /// <summary>
        /// Gets or sets the time to wait until a read operationis completed.
        /// </summary>
        [DefaultValue(InfiniteTimeout)]
        [Browsable(true)]
        [MonitoringDescription("ReadTimeout")]
        public int ReadTimeout
        {
            get
            {
                return (int)commTimeouts.ReadIntervalTimeout;
            }
            set
            {
                // The only negative value allowed is InfiniteTimeout (-1). The cast to uint turns
                // it into 0xFFFFFFFF.
                if ((value < 0 && value != InfiniteTimeout))
                {
                    throw new ArgumentOutOfRangeException();
                }
                if (commTimeouts.ReadIntervalTimeout != value)
                {
                    // One value fills both the interval timeout and the total constant, and the
                    // getter reads the interval back. For example, 500 sets both to 500 ms.
                    commTimeouts.ReadIntervalTimeout = (uint)(commTimeouts.ReadTotalTimeoutConstant = (uint)value);
                    SaveCommTimeouts();
                }
            }
        }

        /// <summary>
        /// Gets or sets the time out value for the Write method.
        /// </summary>
        [DefaultValue(InfiniteTimeout)]
        [Browsable(true)]
        [MonitoringDescription("WriteTimeout")]
        public int WriteTimeout
        {
            get
            {
                return (int)commTimeouts.WriteTotalTimeoutConstant;
            }
            set
            {
                if ((value < 0 && value != InfiniteTimeout))
                {
                    throw new ArgumentOutOfRangeException();
                }
                if (commTimeouts.WriteTotalTimeoutConstant != value)
                {
                    // -1 becomes 0xFFFFFFFF after the cast. The getter casts it back to -1.
                    commTimeouts.WriteTotalTimeoutConstant = (uint)value;
                    SaveCommTimeouts();
                }
            }
        }

        /// <summary>
        /// Gets or sets the receive threshold.
        /// </summary>
        [DefaultValue(1)]
        [Browsable(true)]
        [MonitoringDescription("ReceivedBytesThreshold")]
        public int ReceivedBytesThreshold
        {
            get
            {
                return ReceivedBytesThreshold_;
            }

            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException();
                }
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether null bytes are ignored when transmitted between the port and the receive buffer.
        /// </summary>
        [MonitoringDescription("DiscardNull")]
        [DefaultValue(false)]
        [Browsable(true)]
        public bool DiscardNull
        {
            get
            {
                return DiscardNull_;
            }
            set
            {
                if (!IsOpen)
                {
                    throw new InvalidOperationException();
                }
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Gets or sets the byte encoding for pre- and post-translation of characters.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [MonitoringDescription("Encoding")]
        public Encoding Encoding
        {
            get
            {
                return Encoding_;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// This is a workaround for Windows XP/Vista, the serial port ownership has to be taken and then released...
        /// so the user don't have to call "System.IO.Ports.SerialPort(PortName, BaudRate, Parity, DataBits, StopBits).Open();" and another "Close()"
        /// </summary>
        public void Open()
        {
            if (IsOpen)
            {
                throw new InvalidOperationException();
            }

            // The port must be listed by the system before any handle is taken.
            CheckPortName();

            // A temporary SerialPort is opened and closed with 200 ms pauses, so Open always takes
            // at least about 400 ms before the native handle is created.
            System.IO.Ports.SerialPort _serialPort = new System.IO.Ports.SerialPort(this.PortName, this.BaudRate,
                                                                                    this.Parity, this.DataBits,
                                                                                    this.StopBits);
            _serialPort.Open();
            System.Threading.Thread.Sleep(200);
            _serialPort.Close();
            System.Threading.Thread.Sleep(200);

            // The \\.\ device prefix is added here, which is why PortName may not start with a
            // backslash. FileShare.None makes the handle exclusive, so other openers fail while it
            // is held.
            hFile = Win32SerialPortInterop.Win32SerialPortInterop.CreateFile(@"\\.\" + PortName_,
                FileAccess.ReadWrite, FileShare.None, 0,
                FileMode.Open,
                0, IntPtr.Zero);

            if (!IsOpen)
            {
                Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
            }
            // The order is driver queues, then line settings, then timeouts, then BREAK, DTR and
            // RTS taken from the stored fields. Settings made while the port was closed are
            // applied here.
            SetupComm();
            SaveCommState();
            SaveCommTimeouts();
            Win32SerialPortInterop.Win32SerialPortInterop.EscapeCommFunction(hFile,
               BreakState_ ? Win32SerialPortInterop.ExtendedFunctions.SETBREAK :
               Win32SerialPortInterop.ExtendedFunctions.CLRBREAK);
            Win32SerialPortInterop.Win32SerialPortInterop.EscapeCommFunction(hFile,
                DtrEnable_ ? Win32SerialPortInterop.ExtendedFunctions.SETDTR :
                Win32SerialPortInterop.ExtendedFunctions.CLRDTR);
            Win32SerialPortInterop.Win32SerialPortInterop.EscapeCommFunction(hFile,
                RtsEnable_ ? Win32SerialPortInterop.ExtendedFunctions.SETRTS :
                Win32SerialPortInterop.ExtendedFunctions.CLRRTS);
        }

        /// <summary>
        /// Closes the port connection and sets the IsOpen property to false.
        /// </summary>
        public void Close()
        {
            if (IsOpen)
            {
                if (!Win32SerialPortInterop.Win32SerialPortInterop.CloseHandle(hFile))
                {
                    Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
                }

                // Restoring the sentinel makes IsOpen report false, so the handle cannot be closed
                // twice.
                hFile = (IntPtr)Win32SerialPortInterop.Win32SerialPortInterop.INVALID_HANDLE_VALUE;
            }
            else
            {
                // Calling Close on a closed port throws. Dispose checks IsOpen first to avoid
                // this.
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Discards data from the receive buffer.
        /// </summary>
        public void DiscardInBuffer()
        {
            if (IsOpen)
            {
                if (!Win32SerialPortInterop.Win32SerialPortInterop.PurgeComm(hFile,
                    Win32SerialPortInterop.PurgeFlags.PURGE_RXCLEAR))
                {
                    Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
                }
            }
            else
            {
                throw new InvalidOperationException();
            }
        }


        /// <summary>
        /// Discards data from the transmit buffer.
        /// </summary>
        public void DiscardOutBuffer()
        {
            if (IsOpen)
            {
                if (!Win32SerialPortInterop.Win32SerialPortInterop.PurgeComm(hFile,
                    Win32SerialPortInterop.PurgeFlags.PURGE_TXCLEAR))
                {
                    Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
                }
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Closes the port if it is still open.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Dispose only closes the handle, so it is harmless to call it on a port that is
            // already closed.
            if (IsOpen)
            {
                Close();
            }
        }

        /// <summary>
        /// Gets the names of the serial ports on this computer.
        /// </summary>
        public static string[] GetPortNames()
        {
            return System.IO.Ports.SerialPort.GetPortNames();
        }

        /// <summary>
        /// Performs a synchronous read of a certain amount of bytes from the port hanlde.
        /// </summary>
        /// <param name='buffer'>The buffer to write the result to.</param>
        /// <param name='count'>The number of bytes to read.</param>
        /// <returns>The total number of bytes read.</returns>
        private int Read(byte[] buffer, int count)
        {
            if (!IsOpen)
            {
                throw new InvalidOperationException();
            }

            uint dwBytesRead = 0;

            // This is a synchronous ReadFile with no overlapped structure. It blocks for as long
            // as the timeouts set through ReadTimeout allow.
            if (!Win32SerialPortInterop.Win32SerialPortInterop.ReadFile(hFile, buffer, (uint)count, out dwBytesRead, IntPtr.Zero))
            {
                Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
            }

            // A read that returns no bytes is reported as TimeoutException, so this method never
            // returns 0.
            if (dwBytesRead == 0)
            {
                throw new TimeoutException();
            }
            return (int)dwBytesRead;
        }


        /// <summary>
        /// Reads a number of bytes from the SerialPort input buffer and writes those bytes into a byte array at the specified offset.
        /// </summary>
        /// <param name='buffer'>The buffer to write the bytes to.</param>
        /// <param name='offset'>Where in the buffer to write the bytes.</param>
        /// <param name='count'>The number of bytes to read.</param>
        /// <returns>The number of bytes successfully read.</returns>
        public int Read(byte[] buffer, int offset, int count)
        {
            int readLen = 0;
            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset", "offset must be positive.");
            }
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count", "count must be positive.");
            }

            // A count of 0 reads nothing and returns 0 without touching the port.
            if (count > 0)
            {
                byte[] array = new byte[count];
                readLen = Read(array, count);
                for (uint i = 0; i <= array.GetUpperBound(0); i++)
                {
                    buffer[offset + i] = array[i];
                }
            }
            return readLen;
        }

        /// <summary>
        /// Performs a synchronous read of a given number of charaters from the port hanlde.
        /// </summary>
        /// <param name='buffer'>The array of type char to write the data into.</param>
        /// <param name='offset'>Where in the character array to write.</param>
        /// <param name='count'>Get number of bytes into the character array.</param>
        /// <returns>The number of bytes successfully read.</returns>
        /// <remarks>This function assumes that the data is in an 8-bit ascii code format.</remarks>
        public int Read(char[] buffer, int offset, int count)
        {
            int readLen;
            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset", "offset must be positive.");
            }
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count", "count must be positive.");
            }

            readLen = 0;

            if (count > 0)
            {
                byte[] array = new byte[count];
                readLen = Read(array, count);
                for (uint i = 0; i <= array.GetUpperBound(0); i++)
                {
                    // Each byte is widened to a char with the same code, 0 to 255, and no Encoding
                    // is applied.
                    buffer[offset + i] = (char)array[i];
                }
            }
            return readLen;
        }

        /// <summary>
        /// Reads a byte from the SerialPort input buffer.
        /// </summary>
        /// <returns>The byte, as an integer, representing the byte read.</returns>
        public int ReadByte()
        {
            byte[] data = new byte[1];
            // Read throws on a timeout, so in normal use this returns the byte instead of 0.
            if (1 == Read(data, 1))
            {
                return data[0];
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Reads a character from the SerialPort input buffer.
        /// </summary>
        /// <returns>The charater read.</returns>
        /// <remarks>This function assumes that the data is in an 8-bit ascii code format.</remarks>
        public int ReadChar()
        {
            byte[] data = new byte[1];
            if (1 == Read(data, 1))
            {
                return (int)data[0];
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Reads all immediately available bytes, based on the encoding, in both the stream and the input buffer of the SerialPort object.
        /// </summary>
        /// <returns>A string containing all immediately available bytes based on the encoding.</returns>
        /// <remarks>This function assumes that the data is in an 8-bit ascii code format.</remarks>
        public string ReadExisting()
        {
            string retVal = "";
            // The length is taken from the driver queue at this moment. Bytes that arrive later
            // are left for the next read.
            int len = BytesToRead;
            byte[] array = new byte[len];
            int count = len > 0 ? Read(array, len) : 0;
            if (count > 0)
            {
                for (uint i = 0; i <= array.GetUpperBound(0); i++)
                {
                    retVal += (char)array[i];
                }
            }
            return retVal;
        }

        /// <summary>
        /// Reads up to NewLine value in the input buffer.
        /// </summary>
        /// <returns>A string containing all characters up to NewLine.</returns>
        /// <remarks>This function assumes that the data is in an 8-bit ascii code format.</remarks>
        public string ReadLine()
        {
            return ReadTo(NewLine);
        }

        /// <summary>
        /// Reads up to the value parameter in the input buffer.
        /// </summary>
        /// <param name='value'>The string value to look for.</param>
        /// <returns>A string containing all the characters up to the value parameter in the input buffer.</returns>
        /// <remarks>This function assumes that the data is in an 8-bit ascii code format.</remarks>
        public string ReadTo(string value)
        {
            string retVal = "";

            // An empty terminator returns an empty string without reading anything.
            if ((value.Length > 0))
            {
                // Characters are read one at a time until the terminator appears. The returned
                // string still ends with the terminator. A timeout in ReadChar ends the loop with
                // TimeoutException, and the characters collected so far are discarded.
                while (!retVal.Contains(value))
                {
                    retVal += (char)ReadChar();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Writes up to a given number of characters to the serial port using data from a buffer.
        /// </summary>
        /// <param name='buffer'>The array of type char that contains the data to write to the port.</param>
        /// <param name='offset'>The offset in the buffer array.</param>
        /// <param name='count'>The number of characters to write.</param>
        /// <remarks>This function assumes that the buffer is in an 8-bit ascii code format.</remarks>
        public void Write(char[] buffer, int offset, int count)
        {
            byte[] array = new byte[count];
            for (uint i = 0; i <= array.GetUpperBound(0); i++)
            {
                // Each char keeps only its low 8 bits. For example, 'A' (0x41) stays 0x41, while
                // U+20AC becomes 0xAC.
                array[i] = (byte)buffer[offset + i];
            }
            Write(array, 0, count);
        }

        /// <summary>
        /// Writes the specified string to the serial port.
        /// </summary>
        /// <param name='text'>The string to write to the output buffer.</param>
        /// <remarks>This function assumes that the buffer is in an 8-bit ascii code format.</remarks>
        public void Write(string text)
        {
            // A null text throws NullReferenceException here.
            char[] array = text.ToCharArray();
            Write(array, 0, array.Length);
        }

        /// <summary>
        /// Writes the specified string and the NewLine value to the command line.
        /// </summary>
        /// <param name='text'>The string to write to the serial port.</param>
        public void WriteLine(string text)
        {
            Write(text);
            // The text and the NewLine are written as two separate writes, so with a write timeout
            // the text can be sent without its terminator.
            Write(NewLine);
        }

        /// <summary>
        /// Gets the underlying System.IO.Stream object for a SerialPort object.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Always thrown.</exception>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Stream BaseStream
        {
            get
            {
                if (!IsOpen)
                {
                    throw new InvalidOperationException();
                }
                // Even an open port throws here, because this type exposes no stream.
                throw new NotSupportedException();
            }
        }
    }
}
