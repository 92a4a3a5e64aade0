using System;
using System.Runtime.InteropServices;

namespace System.IO.Ports
{
    public partial class Win32SerialPort
    {
        /// <summary>
        /// Writes a number of bytes to the serial port using data from a buffer.
        /// </summary>
        /// <param name='buffer'>The byte array that contains the data to write to the port.</param>
        /// <param name='offset'>The offset in the buffer array.</param>
        /// <param name='count'>The number of bytes to write.</param>
        public void Write(byte[] buffer, int offset, int count)
        {
            if (!IsOpen)
            {
                throw new InvalidOperationException();
            }
            byte[] data = new byte[count];
            Array.Copy(buffer, offset, data, 0, count);
            uint dwBytesWritten;
            if (!Win32SerialPortInterop.Win32SerialPortInterop.WriteFile(hFile, data, (uint)count, out dwBytesWritten, IntPtr.Zero))
            {
                Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
            }
            if (dwBytesWritten < count)
            {
                throw new TimeoutException();
            }
        }
    }
}
