/*
 * Splits 16- and 32-bit values into bytes by shifting and masking with 0xFF; lsb and byte0 give
 * the lowest byte.
 */
namespace Utilities
{
    public static class ByteHelper
    {
        public static byte lsb(ushort value) { return (byte)(value & 0x00FF); } 
        public static byte msb(ushort value) { return (byte)((value >> 8) & 0x00FF); } 

        public static byte lsb(short value) { return (byte)(value & 0x00FF); } 
        /// <summary>
        /// For negative shorts the mask drops the sign bits, so -2 (0xFFFE) gives msb 0xFF.
        /// </summary>
        public static byte msb(short value) { return (byte)((value >> 8) & 0x00FF); } 

        public static byte byte0(uint value) { return (byte)(value & 0x000000FF); }
        public static byte byte1(uint value) { return (byte)((value >> 8) & 0x000000FF); }
        public static byte byte2(uint value) { return (byte)((value >> 16) & 0x000000FF); }
        public static byte byte3(uint value) { return (byte)((value >> 24) & 0x000000FF); }
    }

}
