/*
 * Stores bits packed eight to a byte in a byte list. The list is filled with zeros, copied from a
 * byte array slice, or read from successive CompileBuffer.GetByte calls. Bits are read or changed
 * either by an absolute index or by a data-item type plus an index within that type's region. The
 * retentive constructor lays the regions out back to back (outputs, analog outputs, flags,
 * timer/counters, registers) and stores their start offsets in static fields shared by every
 * instance. So typed access on any buffer uses the layout from the most recent retentive
 * construction, and every offset is zero until one has run.
 */
using System;
using System.Collections.Generic;

namespace CysaTor
{
    internal class BitBuffer : List<byte>
    {
        public enum Mode
        {
            SingleType,
            RetentiveFlags,
        }

        /// <summary>
        /// Region starts in bytes: each one is the previous start plus Cmplr.GetBitBufferSize of
        /// the previous type's MaxDataItems.
        /// </summary>
        static private int OutputOffset;
        static private int AOutOffset;
        static private int FlagOffset;
        static private int TmrCntrOffset;
        static private int RegisterOffset;
        static private int BufSize;
        /// <summary>
        /// Mask[n] selects bit n, least significant first, so bit 0 of a byte is 0x01 and bit 7 is
        /// 0x80.
        /// </summary>
        static private readonly Byte[] Mask = new Byte[8]
        {0x1,0x2,0x4,0x08,0x10,0x20,0x40,0x80};

        Mode _Mode;

        /// <summary>
        /// After base(size) the Capacity equals size, so the loop appends exactly size zero bytes
        /// and Count ends equal to size.
        /// </summary>
        public BitBuffer(int size)
            : base(size)
        {
            _Mode = Mode.SingleType;
            for (int count = 0; count < Capacity; count++)
            {
                Add(0x00);
            }
        }

        /// <summary>
        /// Copies buf[offset] through buf[offset + size - 1] in order; a slice that runs past the
        /// end of the array throws from the array indexer.
        /// </summary>
        public BitBuffer(byte[] buf, int offset, int size)
            : base(size)
        {
            _Mode = Mode.SingleType;
            for (int count = 0; count < Capacity; count++)
            {
                Add(buf[offset + count]);
            }
        }

        /// <summary>
        /// Calls GetByte once per byte, size times in all, and stores the results in the order they
        /// are returned.
        /// </summary>
        public BitBuffer(CompileBuffer compileBuffer, int size)
            : base(size)
        {
            _Mode = Mode.SingleType;
            for (int count = 0; count < Capacity; count++)
            {
                Add(compileBuffer.GetByte());
            }
        }
        /// <summary>
        /// Reserver for retentive data
        /// </summary>
        public BitBuffer(Mode mode)
        {
            // Any mode other than RetentiveFlags leaves the list empty, with _Mode at its default
            // SingleType and the static offsets unchanged.
            if (mode == Mode.RetentiveFlags)
            {
                OutputOffset = 0;
                AOutOffset = OutputOffset + Cmplr.GetBitBufferSize(Cmplr.MaxDataItems[NanoProject.DITypes.DIOUTPUT]);
                FlagOffset = AOutOffset + Cmplr.GetBitBufferSize(Cmplr.MaxDataItems[NanoProject.DITypes.DIAOUT]);
                TmrCntrOffset = FlagOffset + Cmplr.GetBitBufferSize(Cmplr.MaxDataItems[NanoProject.DITypes.DIFLAG]);
                RegisterOffset = TmrCntrOffset + Cmplr.GetBitBufferSize(Cmplr.MaxDataItems[NanoProject.DITypes.DITMRCNTR]);
                BufSize = RegisterOffset + Cmplr.GetBitBufferSize(Cmplr.MaxDataItems[NanoProject.DITypes.DIREGISTER]);

                // Capacity is set before filling, so the loop adds BufSize zero bytes, covering
                // all five regions.
                Capacity = BufSize;
                _Mode = Mode.RetentiveFlags;
                for (int count = 0; count < Capacity; count++)
                {
                    Add(0x00);
                }
            }
        }

       
        void CalcOffsets()
        { }

        enum OpType
        {
            Set,
            Clear,
            Get
        }
        /// <summary>
        /// The untyped overloads pass 0, which binds to the int overload as a zero offset, so index
        /// counts from the first byte of the whole buffer.
        /// </summary>
        public void SetBit(int index)
        {
            BitOp(OpType.Set, 0, index);
        }

        public void ClearBit(int index)
        {
            BitOp(OpType.Clear, 0, index);
        }

        public bool GetBit(int index)
        {
            return BitOp(OpType.Get, 0, index);
        }

        public void SetBit(NanoProject.DITypes type, int index)
        {
            BitOp(OpType.Set, type, index);
        }

        public void ClearBit(NanoProject.DITypes type, int index)
        {
            BitOp(OpType.Clear, type, index);
        }

        public bool GetBit(NanoProject.DITypes type, int index)
        {
            return BitOp(OpType.Get, type, index);
        }

        /// <summary>
        /// Each case rejects an index at or above that type's MaxDataItems before the region start
        /// is used; any type outside the five throws.
        /// </summary>
        private bool BitOp(OpType opType, NanoProject.DITypes type, int index)
        {
            int typeOffset = 0;
            switch (type)
            {
                case 
                    NanoProject.DITypes.DIOUTPUT:
                    {
                        if (index >= Cmplr.MaxDataItems[NanoProject.DITypes.DIOUTPUT])
                        {
                          throw new Exception("RetentiveBuffer:SetBit - DIOUTPUT index too big.");   
                        }
                        typeOffset = OutputOffset;
                        break;
                    }
                case
                    NanoProject.DITypes.DIAOUT:
                    {
                        if (index >= Cmplr.MaxDataItems[NanoProject.DITypes.DIAOUT])
                        {
                            throw new Exception("RetentiveBuffer:SetBit - DIOUTPUT index too big.");
                        }
                        typeOffset = AOutOffset;
                        break;
                    }
                case
                    NanoProject.DITypes.DIFLAG:
                    {
                        if (index >= Cmplr.MaxDataItems[NanoProject.DITypes.DIFLAG])
                        {
                            throw new Exception("RetentiveBuffer:SetBit - DIOUTPUT index too big.");
                        }
                        typeOffset = FlagOffset;
                        break;
                    }
                case
                    NanoProject.DITypes.DITMRCNTR:
                    {
                        if (index >= Cmplr.MaxDataItems[NanoProject.DITypes.DITMRCNTR])
                        {
                            throw new Exception("RetentiveBuffer:SetBit - DIOUTPUT index too big.");
                        }
                        typeOffset = TmrCntrOffset;
                        break;
                    }
                case
                    NanoProject.DITypes.DIREGISTER:
                    {
                        if (index >= Cmplr.MaxDataItems[NanoProject.DITypes.DIREGISTER])
                        {
                            throw new Exception("RetentiveBuffer:SetBit - DIOUTPUT index too big.");
                        }
                        typeOffset = RegisterOffset;
                        break;
                    }
                default:
                    {
                        throw new Exception("RetentiveBuffer:SetBit - Invalid DiType.");
                    }
                
            }
            return BitOp(opType, typeOffset, index);
        }
        /// <summary>
        /// Splits index into a byte and a bit: index 13 gives byte 1, bit 5 and mask 0x20, and with
        /// a region start of 4 the byte touched is this[5].
        /// </summary>
        private bool BitOp(OpType opType, int typeOffset ,int index)
        {
            int byteOffset = index / 8;
            int bitOffset = index % 8;
            switch (opType)
            {
                case OpType.Set:
                    {
                        // Set ORs the mask in and returns true; an address at or past Count throws
                        // from the List indexer.
                        this[typeOffset + byteOffset] = (byte)(this[typeOffset + byteOffset] | Mask[bitOffset]);
                        return true;
                    }
                case
                    OpType.Clear:
                    {
                        // Clear ANDs with the complement of the mask (0xDF for bit 5), which
                        // leaves the other seven bits as they were, and returns false.
                        this[typeOffset + byteOffset] =
                            (byte) (this[typeOffset + byteOffset] & ~Mask[bitOffset]);
                        return false;
                        
                    }
                case OpType.Get:
                    {
                        // Get returns only whether the masked bit is one and changes nothing.
                        return (this[typeOffset + byteOffset] & Mask[bitOffset]) != 0;
                    }
                default:
                    return false;
            }
        }
    }

}
