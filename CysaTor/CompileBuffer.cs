/*
 * Holds a compiled project image as a growable byte list, plus a read cursor and a table of
 * section start offsets, and offers sequential reads, CRC checks, comparisons and a text dump over
 * it. Writers append bytes with Add or AddRange and record where each section begins with
 * SetSectionStart. Readers then seek a section and pull bytes with GetByte or GetUInt16, which
 * advance the one shared read index. Section lengths are never stored: each is the distance to the
 * next section's recorded start, so matching, CRC and size calculations need the neighbouring
 * sections recorded too.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using NanoProject;
using NanoProject.Blocks;
using Utilities;

namespace CysaTor
{
    public class CompileBuffer : IEnumerable
    {
        #region Constructor and Configuration
        public CompileBuffer() 
        {
            // The starting capacity only presizes the list; the buffer still grows past it as
            // bytes are appended.
            const int defaultCapacity = 13000;

            CommonCtor(defaultCapacity);
        }

        public CompileBuffer(int capacity)
        {
            CommonCtor(capacity);
        }

        private void CommonCtor(int capacity)
        {
            _ByteBuffer = new List<byte>(capacity);
            _ReadIndex = 0;
            // Offsets are keyed by the enum, so the sorted order follows the Sections declaration
            // order rather than insertion order.
            _SectionStarts = new SortedList<Sections, int>();
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Members are listed in buffer order: section lengths elsewhere are the gap from a
        /// section's start to the start of the next member here, with ModuleConfigData running to
        /// the end of the buffer.
        /// </summary>
        public enum Sections
        {
            ProjectInfo,
            InitialData,
            RetentiveMasks,
            DataItemPresets,
            Flowcharts,
            Messages,
            ModuleConfigData
        };

        public int BlockCount;
        public int MsgFieldCount;

        #endregion

        #region Properties and Indexer

        private List<byte> _ByteBuffer;
        public List<byte> ByteBuffer
        {
            [DebuggerStepThrough]
            get { return _ByteBuffer; }
            // Replacing the list keeps the current read index and section starts, so they no
            // longer describe the new bytes unless reset or recorded again.
            set { _ByteBuffer = value; }
        }


        /// <summary>
        /// Reads and writes any position directly, without using or moving the read index; an index
        /// outside the list throws from the underlying list.
        /// </summary>
        public byte this[int index] // indexer declaration
        {
            [DebuggerStepThrough]
            get { return _ByteBuffer[index]; }
            set { _ByteBuffer[index] = value; }
        }

        public int Count
        {
            [DebuggerStepThrough]
            get { return _ByteBuffer.Count; }
        } 
        #endregion

        #region Buffer Access Functions
        /// <summary>
        /// Only the bytes are removed; the read index and recorded section starts stay as they
        /// were, so ResetReadIndex and ClearSections are needed when starting a new image.
        /// </summary>
        public void Clear()
        {
            _ByteBuffer.Clear();
        }

        public void Add(byte byteValue)
        {
            _ByteBuffer.Add(byteValue);
        }

        public void AddRange(byte[] buffer)
        {
            for (int i = 0; i < buffer.Length; i++)
            {
                _ByteBuffer.Add(buffer[i]);
            }
        }

        public void AddRange(List<byte> byteList)
        {
            _ByteBuffer.AddRange(byteList);
        }

        /// <summary>
        /// Only the other buffer's bytes are appended; its read index and section starts are not
        /// carried over, and offsets recorded there refer to its own start, not to where those
        /// bytes land here.
        /// </summary>
        public void AddRange(CompileBuffer compileBuffer)
        {
            _ByteBuffer.AddRange(compileBuffer._ByteBuffer);
        }

        /// <summary>
        /// Deletes any existing file first, because OpenWrite does not truncate and a shorter image
        /// would leave old trailing bytes. It then writes every byte in order. Any exception, such
        /// as an unwritable path, is swallowed, so a failed write is silent.
        /// </summary>
        public void WriteToLogFile(string fileName)
        {
            FileInfo fileInfo = new FileInfo(fileName);
            try
            {
                fileInfo.Delete();
                using (BinaryWriter bWriter = new BinaryWriter(fileInfo.OpenWrite()))
                {
                    foreach (byte byteValue in this)
                    {
                        bWriter.Write(byteValue);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Replaces the bytes with the file's contents, one byte per Read call until Read returns 0
        /// at end of file. The read index and section starts are left untouched, and open errors
        /// such as a missing file reach the caller.
        /// </summary>
        public void ReadFromLogFile(string fileName)
        {
            Clear();
            FileInfo fileInfo = new FileInfo(fileName);
            using (BinaryReader bReader = new BinaryReader(fileInfo.OpenRead()))
            {
                byte[] byteBuf = new byte[1];
                int actualBytesRead = bReader.Read(byteBuf, 0, 1);
                while (actualBytesRead != 0)
                {
                    Add(byteBuf[0]);
                    actualBytesRead = bReader.Read(byteBuf, 0, 1);
                }

            }
        }
        #endregion

        #region Read Access Functions
        private int _ReadIndex;
        public int ReadIndex
        {
            [DebuggerStepThrough]
            get { return _ReadIndex; }
        }

        public void ResetReadIndex()
        {
            _ReadIndex = 0;
        }

        /// <summary>
        /// Values above Count are clamped to Count, so a following GetByte throws; with Count 100,
        /// SetReadIndex(150) leaves the index at 100.
        /// </summary>
        public void SetReadIndex(int newIndex)
        {
            if (newIndex > Count)
            {
                _ReadIndex = Count;
            }
            else
            {
                _ReadIndex = newIndex;
            }
        }
        #endregion

        #region Section Functions
        public void ClearSections()
        {
            _SectionStarts.Clear();
        }

        /// <summary>
        /// Each section may be recorded once; a second call throws, so ClearSections must run
        /// before recording a new layout. The index is not checked against Count.
        /// </summary>
        public void SetSectionStart(int index, Sections section)
        {
            if (_SectionStarts.ContainsKey(section))
            {
                throw (new Exception("CompileBuffer.SetSectionStart: Section has already been set."));
            }
            _SectionStarts.Add(section, index);
        }

        /// <summary>
        /// Throws when the section was never recorded; SeekSection is the form that does not throw.
        /// </summary>
        public int GetSectionStart(Sections section)
        {

            if (!_SectionStarts.ContainsKey(section))
            {
                throw (new Exception("CompileBuffer.GetSectionStart: Requested setion was never set."));
            }
            return _SectionStarts[section];
        }

        private SortedList<Sections, int> _SectionStarts;

        /// <summary>
        /// Moves the shared read index to the section start, or returns false and leaves the index
        /// unchanged when the section was never recorded.
        /// </summary>
        public bool SeekSection(Sections section)
        {
            if (!_SectionStarts.ContainsKey(section))
            {
                return false;
            }
            _ReadIndex = _SectionStarts[section];
            return true;
        }

        /// <summary>
        /// Clears, then copies the starts of the first five sections only; Messages and
        /// ModuleConfigData are not copied. If the source lacks any of the five it throws, leaving
        /// this buffer with the ones copied so far.
        /// </summary>
        public void CopySectionStarts(CompileBuffer fromBuf)
        {
            _SectionStarts.Clear();
            SetSectionStart(fromBuf.GetSectionStart(Sections.ProjectInfo), Sections.ProjectInfo);
            SetSectionStart(fromBuf.GetSectionStart(Sections.InitialData), Sections.InitialData);
            SetSectionStart(fromBuf.GetSectionStart(Sections.RetentiveMasks), Sections.RetentiveMasks);
            SetSectionStart(fromBuf.GetSectionStart(Sections.DataItemPresets), Sections.DataItemPresets);
            SetSectionStart(fromBuf.GetSectionStart(Sections.Flowcharts), Sections.Flowcharts);
        }

        /// <summary>
        /// Both sections must be recorded or GetSectionStart throws. For Flowcharts at 0x100 and
        /// ModuleConfigData at 0x300 the result is 0x200 + 2 = 514.
        /// </summary>
        public int GetProjectCompileSize()
        {
            int size = GetSectionStart(Sections.ModuleConfigData)
                        - GetSectionStart(Sections.Flowcharts) + 2;
            return size;
        }

        /// <summary>
        /// Compares everything before ModuleConfigData byte by byte by direct index, returning
        /// false at the first difference. A different ModuleConfigData start means a different
        /// prefix length, so that fails before any byte is compared.
        /// </summary>
        public bool ProjectMatchTest(CompileBuffer matchBuf)
        {
            bool encipherCells = false;

            // Project information and initial data must be same size, and data must match...

            if (GetSectionStart(Sections.ModuleConfigData)
                != matchBuf.GetSectionStart(Sections.ModuleConfigData))
            {
                return false;
            }

            // Both read indices end at 0; the loop below indexes directly and does not move them.
            SetReadIndex(0);
            matchBuf.SetReadIndex(0);
            for (int i = 0; i < GetSectionStart(Sections.ModuleConfigData); i++)
            {
                if (i == 0x3f) // skip schema byte...
                {
                    continue;
                }

                // The flag comes from this buffer's byte 0x47 when the loop reaches it, so it only
                // affects the later offsets 0x49–0x54 and 0x76–0x77. Either bit of 0x0c turns it
                // on, as 0x04 or 0x08 would.
                if (i == 0x47)
                {
                    encipherCells = ((ByteBuffer[i] & (byte)0x0c) != 0);
                }

                // skip baud code if SIM card is enciphered...
                if (encipherCells && ((i >= 0x49 && i <= 0x54) || (i >= 0x76 && i <= 0x77)))
                {
                    continue;
                }

                if (ByteBuffer[i] != matchBuf.ByteBuffer[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Compares one section of this buffer with the bytes at the same offsets in matchBuf and
        /// advances both read indices. The length comes only from this buffer's section table, so
        /// matchBuf needs no section starts of its own.
        /// </summary>
        public bool SectionMatchTest(CompileBuffer matchBuf,
                                        byte binarySchema, 
                                        Sections section)
        {
        
        // Check length of sections...
            if(!SeekSection(section))
            {
                return false;
            }

            // Both cursors start at this buffer's section offset, so the section is compared at
            // identical positions in the two images.
            matchBuf.SetReadIndex(ReadIndex);

            int length;
            // Each length is the gap to the next section's start, which must also be recorded or
            // GetSectionStart throws; Flowcharts at 0x100 and Messages at 0x180 give 128 bytes.
            switch (section)
            {
                case Sections.ProjectInfo:
                    length = GetSectionStart(Sections.InitialData) - ReadIndex;
                    break;

                case Sections.InitialData:
                    length = GetSectionStart(Sections.RetentiveMasks) - ReadIndex;
                    break;

                case Sections.RetentiveMasks:
                    length = GetSectionStart(Sections.DataItemPresets) - ReadIndex;
                    break;

                case Sections.DataItemPresets:
                    length = GetSectionStart(Sections.Flowcharts) - ReadIndex;
                    break;

                case Sections.Flowcharts:
                    length = GetSectionStart(Sections.Messages) - ReadIndex;
                    break;

                case Sections.Messages:
                    length = GetSectionStart(Sections.ModuleConfigData) - ReadIndex;
                    break;

                case Sections.ModuleConfigData:
                    length = Count - ReadIndex;
                    break;

                default:
                    return false;
            }
        
            // Check that section fits within both buffers...
            if (ReadIndex + length > matchBuf.Count)
            {
                // Only matchBuf needs a bounds check, because the length was derived from this
                // buffer's own offsets.
                return false;
            }

            for (int i = 0; i < length; i++)
            {
                // The schema offset is tested on matchBuf's cursor before reading, and both
                // cursors still advance past it so they stay aligned.
                if (section == Sections.ProjectInfo && matchBuf.ReadIndex == 0x3f) // skip schema byte...
                {
                    GetByte();
                    matchBuf.GetByte();
                    continue;
                }
                
                if (GetByte() != matchBuf.GetByte())
                {
                    // Returning early leaves both read indices just past the differing byte.
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region Standard Buffer Accesses
        public byte GetByte()
        {
            // The postfix increment takes effect before the indexer runs, so a read past the end
            // throws but still advances the index.
            return (this[_ReadIndex++]);
        }

        public UInt16 GetUInt16()
        {
            // C# evaluates operands left to right, so the first byte read is the low byte: bytes
            // 0x34 then 0x12 give 0x1234.
            return ((UInt16)(GetByte() + (GetByte() << 8)));
        }

        public byte PeekByte()
        {
            // Returns the byte at the read index without advancing it; at the end of the buffer it
            // throws.
            return (this[_ReadIndex]);
        }
        #endregion

        #region CRC Routines
        /// <summary>
        /// Bit-reflected CRC-16 with polynomial 0xA001, initial value 0xFFFF and no final XOR, the
        /// form used by Modbus RTU. It covers bytes from startIndex up to but not including
        /// endIndex, and an empty range returns 0xFFFF.
        /// </summary>
        public UInt16 ComputeCRC(int startIndex, int endIndex)
        {
            const ushort crcPoly = 0xA001;


            // ====== Steps in CRC ======
            // 1. setup
            UInt16 crc = 0xFFFF;

            // 2. calculate
            while (startIndex < endIndex)
            {
                crc = (ushort)(crc ^ this[startIndex++]);

                for (int i = 0; i < 8; i++)
                {
                    // Each step shifts right one bit and folds in the polynomial when the bit
                    // shifted out was 1, so every byte is processed least significant bit first.
                    crc = (ushort)(((crc & 0x0001) == 0x0001) ? (crc >> 1) ^ crcPoly : (crc >> 1));
                }
            }

            // 3. CRC complete. Report the result.
            return (crc);
        }

        public UInt16 ComputeCRC(int startIndex)
        {
            return ComputeCRC(startIndex, Count);
        }
        /// <summary>
        /// Appends the CRC of everything from startIndex to the current end, low byte first. With
        /// that byte order, a CRC over the same range plus these two bytes comes out to 0, which is
        /// what both IsCRCValid overloads test.
        /// </summary>
        public void AddCRC(int startIndex)
        {
            //calculate CRC and add to end of message...
            UInt16 crc = ComputeCRC(startIndex);
            Add((byte)(crc & 0x00ff));
            Add((byte)(crc >> 8 & 0x00ff));
        }

        /// <summary>
        /// Expects the read index to sit just before the two stored CRC bytes. It moves the index
        /// past them and checks that the CRC from startIndex up to that point is 0, leaving the
        /// index advanced whatever the result.
        /// </summary>
        public bool IsCRCValid(int startIndex)
        {
            _ReadIndex += 2;  // skip over crc bytes
            UInt16 crc = ComputeCRC(startIndex, _ReadIndex);

            return (crc == 0);
        }

        public bool IsCRCValid(Sections section)
        {
            // Throws if the section, or the section used as its end, was never recorded.
            int sectionStart = GetSectionStart(section);
            int sectionEnd = 0;
            // Flowcharts and ModuleConfigData have no case, and Messages runs to the start of
            // ModuleConfigData when that is set, else to the end of the buffer. Those unhandled
            // sections leave the end at 0, so they report invalid.
            switch (section)
            {
                case Sections.ProjectInfo:
                    sectionEnd = GetSectionStart(Sections.InitialData);
                    break;
                case Sections.InitialData:
                    sectionEnd = GetSectionStart(Sections.RetentiveMasks);
                    break;
                case Sections.RetentiveMasks:
                    sectionEnd = GetSectionStart(Sections.DataItemPresets);
                    break;
                case Sections.DataItemPresets:
                    sectionEnd = GetSectionStart(Sections.Flowcharts);
                    break;
                case Sections.Messages:
                    sectionEnd = _SectionStarts.ContainsKey(Sections.ModuleConfigData)
                                    ? GetSectionStart(Sections.ModuleConfigData) : Count;
                    break;
            }

            // An end at or before the start, such as two sections recorded at the same offset, is
            // reported invalid rather than taking the CRC of an empty range.
            if ((sectionEnd == 0) || (sectionEnd <= sectionStart))
            {
                return false;
            }

            // A section ending in its own CRC, appended the way AddCRC does it, gives 0 here.
            UInt16 crc = this.ComputeCRC(sectionStart, sectionEnd);
            return (crc == 0);
        }
        #endregion

        /// <summary>
        /// Enumerates the stored bytes in order as boxed objects; the foreach in WriteToLogFile
        /// goes through this.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return ((IEnumerator)_ByteBuffer.GetEnumerator());
        }

        /// <summary>
        /// Writes a hex-annotated text listing of the Flowcharts section by walking it with the
        /// shared read index, which is left wherever the walk stops. Each line starts with the
        /// absolute offset and the offset from the current flowchart's start.
        /// </summary>
        public void DumpFlowcharts(string dumpFile)
        {
            if (dumpFile == string.Empty)
            {
                dumpFile = @"c:\fcdump.txt";
            }
            FileInfo fileInfo = new FileInfo(dumpFile);
            // Deleting first keeps a shorter dump from leaving old text at the end, since
            // OpenWrite does not truncate.
            fileInfo.Delete();

            ushort schema_II_flag = this._ByteBuffer[0];

            using (StreamWriter sw = new StreamWriter(fileInfo.OpenWrite()))
            {
                // If Flowcharts was never recorded, SeekSection returns false and the walk starts
                // from the current read index.
                this.SeekSection(CompileBuffer.Sections.Flowcharts);
                sw.Write(string.Format("{0,5:x4}  ", ReadIndex));
                // The number of flowcharts to walk comes from absolute byte 0x20 of the image, not
                // from the section itself.
                ushort flowchartCount = this._ByteBuffer[0x20];
                sw.WriteLine(string.Format("Number of Flowcharts: {0}", flowchartCount));
                sw.WriteLine(string.Empty);

                for (int fcIndex = 0; fcIndex < flowchartCount; fcIndex++)
                {
                    int fcStartIndex = this._ReadIndex;

                    sw.Write(string.Format("{0,5:x4} {1,4:x3}  ", this._ReadIndex, _ReadIndex - fcStartIndex));
                    sw.WriteLine(string.Format("   FC Length: {0} ", flowchartCount));

                    sw.Write(string.Format("{0,5:x4} {1,4:x3}  ", this._ReadIndex, _ReadIndex - fcStartIndex));
                    // Each flowchart starts with a 12-byte name read as ASCII with trailing spaces
                    // trimmed, followed by single bytes for ID, version and block count.
                    byte[] name = new byte[12];
                    int i;
                    for (i = 0; i < name.Length; i++)
                    {
                        name[i] = this.GetByte();
                    }
                    ASCIIEncoding asciiEncoding = new ASCIIEncoding();
                    string toStr = asciiEncoding.GetString(name).TrimEnd();
                    sw.WriteLine(string.Format("   FC Name:   {0}", toStr));

                    sw.Write(string.Format("{0,5:x4} {1,4:x3}  ", this._ReadIndex, _ReadIndex - fcStartIndex));
                    ushort fcFolderIndex = this.GetByte();
                    sw.WriteLine(string.Format("   FC ID:     {0} ", fcFolderIndex));
                    
                    sw.Write(string.Format("{0,5:x4} {1,4:x3}  ", this._ReadIndex, _ReadIndex - fcStartIndex));
                    byte fcVersion = this.GetByte();
                    sw.WriteLine(string.Format("   FC Ver.:   {0} ", fcVersion));

                    sw.Write(string.Format("{0,5:x4} {1,4:x3}  ", this._ReadIndex, _ReadIndex - fcStartIndex));
                    ushort fcBlockCount = this.GetByte();
                    sw.WriteLine(string.Format("   FC # Blks: {0} ", fcBlockCount));



                    for (int blockIndex = 0; blockIndex < fcBlockCount; blockIndex++)
                    {
                        sw.WriteLine(string.Format("                Block #: {0} ", blockIndex));

                        sw.Write(string.Format("{0,5:x4} {1,4:x3}  ", this._ReadIndex, _ReadIndex - fcStartIndex));
                        byte cellRow = this.GetByte();
                        byte cellCol = this.GetByte();

                        // A column byte above 15 sets the flag printed on the cell line, and its
                        // low four bits give the column: 0x13 sets the flag with column 3.
                        bool yesOnBottom = (cellCol > 15);
                        cellCol &= 0xf;

                        BlockAddress blockAddress = new BlockAddress(cellRow, cellCol);

                        if (yesOnBottom)
                        {
                            sw.WriteLine(string.Format("       Cell:   {0} {1}  {2} No @ Bottom ", cellRow, cellCol, blockAddress));
                        }
                        else
                        {
                            sw.WriteLine(string.Format("       Cell:   {0} {1}  {2}", cellRow, cellCol, blockAddress));
                        }

                        sw.Write(string.Format("{0,5:x4} {1,4:x3}  ", this._ReadIndex, _ReadIndex - fcStartIndex));
                        byte blockLength = this.GetByte();
                        sw.WriteLine(string.Format("       Length: {0}", blockLength));

                        // get data
                        int dataLength = blockLength - 2;  // we already read cell and length
                        // The token is peeked so it stays among the data bytes printed below; the
                        // first block of each flowchart is classed by position, not by token.
                        BlockTypes blockType = this.GetBlockTypeFromToken(blockIndex, cellCol, 
                                                                this.PeekByte());

                        // An unrecognized token ends the whole dump here; the using block still
                        // closes the writer, so the listing is left partial.
                        if(blockType == BlockTypes.None)
                            return;

                        // Two-exit blocks give up two data bytes to their extra exit, so each
                        // block uses the same total: with length 6, a move prints 4 data bytes and
                        // a 2-byte Out, while a decision prints 2 data bytes and 2-byte Yes and
                        // No.
                        if (blockType == BlockTypes.Decision || blockType == BlockTypes.Compare) 
                            dataLength -= 2;

                        sw.Write(string.Format("{0,5:x4} {1,4:x3}  ", this._ReadIndex, _ReadIndex - fcStartIndex));
                        sw.Write(string.Format("       Data:   ", blockLength));
                        for (int blockDataIndex = 0; blockDataIndex < dataLength; blockDataIndex++)
                        {
                            sw.Write(string.Format("{0,02:x2} ", this.GetByte()));
                        }
                        sw.WriteLine(string.Format("  ({0})", blockType));

                        sw.Write(string.Format("{0,5:x4} {1,4:x3}  ", this._ReadIndex, _ReadIndex - fcStartIndex));
                        if (blockType == BlockTypes.Decision ||
                             blockType == BlockTypes.Compare)
                        {
                            sw.Write(string.Format("       Yes:    ", blockLength));
                            sw.Write(string.Format("{0,02:x2} ", this.GetByte())); // skip over size
                            sw.WriteLine(string.Format("{0,02:x2} ", this.GetByte()));
                            sw.Write(string.Format("{0,5:x4} {1,4:x3}  ", this._ReadIndex, _ReadIndex - fcStartIndex));
                            sw.Write(string.Format("       No:     ", blockLength));
                            sw.Write(string.Format("{0,02:x2} ", this.GetByte())); // skip over size
                            sw.WriteLine(string.Format("{0,02:x2} ", this.GetByte()));
                        }
                        else
                        {
                            sw.Write(string.Format("       Out:    ", blockLength));
                            sw.Write(string.Format("{0,02:x2} ", this.GetByte())); // skip over size
                            sw.WriteLine(string.Format("{0,02:x2} ", this.GetByte()));
                        }
                    }
                    // Each flowchart ends with a little-endian offset from its own start to the
                    // next flowchart. The debug assertion checks that the walk used exactly that
                    // many bytes: a start of 0x200 with offset 0x40 must leave the index at 0x240.
                    ushort nextFCIndex = this.GetUInt16();
                    sw.WriteLine(string.Empty);

                    // Make sure we are at the start of the next flowchart...
                    int fcEndIndex = fcStartIndex + nextFCIndex;
                    Debug.Assert(fcEndIndex == _ReadIndex);
                }
            }

        }


        /// <summary>
        /// The first block of every flowchart is treated as the entry block regardless of its
        /// token. Token ranges map to block types, and tokens 0x80 and above are all decisions.
        /// </summary>
        private BlockTypes GetBlockTypeFromToken(int blockIndex, int col, byte blockToken)
        {
            if (blockIndex == 0)
            {
                return (BlockTypes.Enable);
            }

            if (blockToken >= 0x40 && blockToken <= 0x5F)
            {
                // Tokens 0x40..0x5F are control blocks in any column.
                return (BlockTypes.Control);
            }

            if (blockToken >= 0x70 && blockToken <= 0x75)
            {
                return (BlockTypes.Compare);
            }

            if (blockToken == 0x78)
            {
                return (BlockTypes.Move);
            }

            if (blockToken == 0x7A)
            {
                return (BlockTypes.Message);
            }

            if (blockToken >= 0x7C && blockToken <= 0x7E)
            {
                return (BlockTypes.Wait);
            }

            if (blockToken >= 0x80)
            {
                return (BlockTypes.Decision);
            }
            // Tokens below 0x40, 0x60–0x6F, 0x76, 0x77, 0x79, 0x7B and 0x7F match no range and
            // give None, which stops DumpFlowcharts.
            return (BlockTypes.None);
        }
    }
}
