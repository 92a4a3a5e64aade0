/*
 * Defines the shared types of the controller communication layer: a fixed 33-byte project header
 * record, a service that creates serial communication objects, the command interface those objects
 * expose, the byte codes for commands and responses, device and mode enums, and Win32 serial-port
 * constants. NanoProjectInfo writes its header with ToByteBuf and reads it back with FromByteBuf
 * or FromCompileBuf, all in the same field order: schema byte, 16-byte GUID, 12-byte name,
 * two-byte little-endian minor version, major version, flowchart count. The byte-buffer methods
 * take the offset by ref and leave it just past the record, so a caller can read or write several
 * records in a row.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Data;
using Win32SerialPortInterop;
using Utilities;


using NanoProject;


using CysaTor;

namespace NanoBaseComm 
{
    /// <summary>
    /// Project header held as a 33-byte binary record: 1 schema byte, 16 GUID bytes, 12 name bytes,
    /// 2 minor-version bytes, 1 major-version byte and 1 flowchart-count byte.
    /// </summary>
    public struct NanoProjectInfo
    {
        /// <summary>
        /// Used only on an invalid schema, to skip the whole record so the caller's position still
        /// lands on the next record.
        /// </summary>
        static int BinaryRecordLength = 33;
        public static readonly Guid NoProjectGUID = new Guid("00000000-0000-0000-0000-000000000000");
        public static readonly Guid NanoCreatedProjectGUID = new Guid("10000000-0000-0000-0000-000000000000");
        public Byte BinarySchema;
        public Guid GUID;
        public String Name;
        public Byte MajorVersion;
        public Int32 MinorVersion;
        public Byte FlowchartCount;

        public Boolean IsNullProject
        {
            get
            {
                return GUID == NoProjectGUID;
            }
        }

        public Boolean IsNanoCreatedProject
        {
            get
            {
                return GUID == NanoCreatedProjectGUID;
            }
        }

        /// <summary>
        /// Returns false and resets every field when the schema byte is not accepted by
        /// ProjectSchema. In both outcomes offset ends 33 bytes past where it started. The buffer
        /// must hold those 33 bytes, because there is no bounds check beyond the array's own.
        /// </summary>
        public Boolean FromByteBuf(Byte[] buf, ref Int32 offset) 
        {
			var offsetAtStart = offset;
            BinarySchema = buf[offset++];

            if (!ProjectSchema.IsBinarySchemaValid(BinarySchema))
            {
				// The schema byte has already been consumed, so the offset is rebuilt from the
				// start position and not from the current one.
				offset = offsetAtStart + BinaryRecordLength;
                GUID = NoProjectGUID;
                Name = String.Empty;
                MinorVersion = 0;
                MajorVersion = 0;
                FlowchartCount = 0;

                return false;
            }
                BinaryRecordLength = 33;

            // Guid(byte[]) takes bytes in the same order that Guid.ToByteArray produces, which
            // matches how ToByteBuf writes them.
            var bytBuf = new Byte[16]; 
			for (Int32 i = 0; i < bytBuf.Length; i++)
                bytBuf[i] = buf[offset++];
            GUID = new Guid(bytBuf);

            Int32 nameLength = 12;
            bytBuf = new Byte[nameLength];
            for (Int32 i = 0; i < bytBuf.Length; i++)
            {
                bytBuf[i] = buf[offset++];
                // Control bytes, including the 0x00 padding that ToByteBuf writes, become spaces,
                // so the Trim below removes them. For example, "Pump" padded with eight zeros
                // reads back as "Pump".
                if (bytBuf[i] < 0x20)
                    bytBuf[i] = 0x20;
            }
            var encoding = new System.Text.ASCIIEncoding();
            Name = encoding.GetString(bytBuf).Trim(new Char[] {' '});

            // Little-endian, low byte first. For example, bytes 0x34 then 0x12 give 0x1234, which
            // is 4660.
            MinorVersion = (Int32)buf[offset++];
            MinorVersion += ((Int32)buf[offset++] << 8);
            MajorVersion = buf[offset++];
            FlowchartCount = buf[offset++];

            return true;
        } 

        /// <summary>
        /// Writes exactly 33 bytes starting at offset and advances offset past them. The caller
        /// must size buf for that.
        /// </summary>
        public void ToByteBuf(Byte[] buf, ref Int32 offset) 
        {   
            BinaryRecordLength = 33;

            buf[offset++] = BinarySchema;

            Byte[] bytBuf = GUID.ToByteArray();   
            foreach (Byte b in bytBuf)
                buf[offset++] = b;

            var encoding = new System.Text.ASCIIEncoding();
            // ASCIIEncoding turns characters outside ASCII into '?', so such names do not
            // round-trip exactly.
            bytBuf = encoding.GetBytes(Name);
            var nameSize = 12;
            // Names longer than 12 bytes are cut off. Shorter ones are padded with 0x00 up to 12
            // bytes.
            for (Int32 i = 0; i < nameSize; i++) 
            {
                if (i < bytBuf.Length)
                    buf[offset++] = bytBuf[i];
                else
                    buf[offset++] = 0x00;
            }

            // Only the low 16 bits of MinorVersion are stored. For example, 70000 (0x11170) is
            // written as 0x1170 and reads back as 4464.
            buf[offset++] = (Byte)(MinorVersion & 0xFF);
            buf[offset++] = (Byte)((MinorVersion & 0xFF00) >> 8);
            buf[offset++] = MajorVersion;
            buf[offset++] = FlowchartCount;
        } 

        /// <summary>
        /// Reads the same record as FromByteBuf, but through GetByte, which advances
        /// compileBuf.ReadIndex. The start position is noted so that a rejected record can still be
        /// skipped as a whole.
        /// </summary>
        public Boolean FromCompileBuf(CompileBuffer compileBuf) 
        {
			var offset = compileBuf.ReadIndex;
            BinarySchema = compileBuf.GetByte();

            if (!ProjectSchema.IsBinarySchemaValid(BinarySchema))
            {
				// Discards the remaining 32 bytes after the schema byte until ReadIndex reaches
				// start + 33.
				while (compileBuf.ReadIndex < offset + BinaryRecordLength)
					compileBuf.GetByte();
                GUID = NoProjectGUID;
                Name = String.Empty;
                MinorVersion = 0;
                MajorVersion = 0;
                FlowchartCount = 0;

                return false;
            }
                BinaryRecordLength = 33;

            var bytBuf = new Byte[16]; 
            for (Int32 i = 0; i < bytBuf.Length; i++)
                bytBuf[i] = compileBuf.GetByte();
            GUID = new Guid(bytBuf);
            Int32 nameLength = 12;
            bytBuf = new Byte[nameLength];
            for (Int32 i = 0; i < bytBuf.Length; i++)
                bytBuf[i] = compileBuf.GetByte();
            var encoding = new System.Text.ASCIIEncoding();
            // Unlike FromByteBuf, control bytes are neither replaced nor trimmed here. Zero
            // padding therefore stays in Name as '\0' characters.
            Name = encoding.GetString(bytBuf);
            // C# evaluates operands left to right, so the first GetByte call supplies the low
            // byte, matching the order ToByteBuf writes.
            MinorVersion = compileBuf.GetByte() + (compileBuf.GetByte() << 8);
            MajorVersion = compileBuf.GetByte();
            FlowchartCount = compileBuf.GetByte();
            return true;
        } 
    }

    /// <summary>
    /// Shared object exposed through INanoComm.DisconnectLock. The flag starts true.
    /// </summary>
    public class DisconnectSyncObject
    {
        public Boolean DisconnectProcessed = true;
    }

    public class BaseCommService : IBaseCommService
    {
        public Boolean IsOnline { get; set; } 
        public Boolean IsHeartBeatDisabled { get; set; }

        [Utilities.ServiceDependency]
        public ICompilerService CompilerService { get; set; }

        /// <summary>
        /// Each call builds a new NanoCommSerial. The heartbeat flag is passed by value, so a later
        /// change to IsHeartBeatDisabled does not reach comm objects that already exist.
        /// </summary>
        public INanoComm CreateComm (IProject project, NanoDeviceTypes deviceType)
        {
            return new NanoCommSerial(project, CompilerService, deviceType, IsHeartBeatDisabled);
        }
    }
}
namespace NanoBaseComm {
    public enum DebugTableColumns
    {
        Logical_ID,
        Tag_Name,
        Type,
        DIType,
        SubType,
        DISubType,
        Value,
        Preset
    }

    public interface IBaseCommService
    {
        Boolean IsOnline { get; set; }
        Boolean IsHeartBeatDisabled { get; set; }

        INanoComm CreateComm(IProject project, NanoDeviceTypes deviceType);
    }

    /// <summary>
    /// Operations on a connected controller mostly return a Boolean result. Controller state such
    /// as status, configuration, forces and flowchart positions is read through the get-only
    /// properties, and errors are collected in Errors.
    /// </summary>
    public interface INanoComm
    {
        event EventHandler<NanoHeartBeatEventArgs> HeartBeatErrorEvent;
        event EventHandler<NanoHeartBeatEventArgs> HeartBeatEvent;

        DisconnectSyncObject DisconnectLock { get; }

        NanoEasyTracStatus[] ActiveEasyTrac { get; }
        NanoConfig Configuration { get; }
        Boolean Connected { get; }
        NanoDeviceTypes ConnectedDevice { get; }
        String ConnectionString { get; }
        Int32 DataItemUpdatePeriod { get; }
        NanoDeviceTypes Device { get; }
        Int32 EasyTracSamplePeriod { get; }
        List<NanoDataItemStatus> ForceList { get; }
        Boolean HeartBeatFault { get; }
        NanoMatchState MatchState { get; }
        Int32 MaxEasyTracSessions { get; }
        DateTime NanoDateTime { get; }
        NanoFlowchartStatus[] NanoFlowchartStatus { get; }
        NanoProjectInfo ProjectInfo { get; }
        NanoStatus Status { get; }

        Boolean AddEasyTracFlowchart(Int32 flowchartNumber);
        Boolean ClearProject();
        Boolean Connect(String connectionString);
        void Disconnect();
        Boolean DownloadProject(CompileBuffer compileBuf);
        Boolean ForceDataItems(NanoDataItemStatus[] forces);
        Boolean QueryActiveDataItems(DataTable itemsDT);
        Boolean QueryConfig();
        Boolean QueryDateTime();
        Boolean QueryEasyTracStatus(Boolean resetHistory);
        Boolean QueryFlowchartStatus();
        Boolean QueryForces();
        Boolean QueryRevision();
        Boolean QueryStatus();
        Boolean RemoveAllForces();
        Boolean RemoveEasyTracFlowchart(Int32 flowchartNumber);
        NanoRevision Revision { get; }
        Boolean SelectActiveDataItems(DataTable itemsDT);
        Boolean SetBitDataItems(NanoDataItemStatus[] bitItems);
        Boolean SetBootLoadMode();
        Boolean SetDateTime(DateTime dateTime);
        Boolean SetDebugOptions(uint debugOptions);
        Boolean SetLockMode(Int32 lockCode1, Int32 lockCode2, NanoStatus.LockMode lockMode);
        Boolean SetPasswords(Int32 password);
        Boolean SetRunMode(NanoModes requestedMode);
        Boolean SetValueDataItems(NanoDataItemStatus[] valueItems);
        Boolean UploadProject(CompileBuffer compileBuf);

        ErrorList Errors { get; }
        Boolean GetLastBitState(NanoProject.Blocks.ExpressionOperand operand);
        Int32 GetLastValue(NanoProject.Blocks.ExpressionOperand operand);
        Int32 GetLastValue(DITypes diType, Int32 diIndex, TCFields tcField);
        
        void GetLastValues(DataTable itemsDT);
        void WriteToLogFile(IProject project, String file);
		void Dispose();
    }

    /// <summary>
    /// One-byte command codes. Controller commands occupy 0x80–0x9B, and SetDebugOptions is set
    /// apart at 0xF0.
    /// </summary>
    public enum NanoCommands : byte
    {
        None = 0x00,
        Connect = 0x80,
        Disconnect = 0x81,
        Heartbeat = 0x82,
        QueryConfig = 0x83,
        QueryStatus = 0x84,
        QueryRevision = 0x85,
        SetPasswords = 0x86,
        SetLockMode = 0x87,
        SetRunMode = 0x88,
        UploadProject = 0x89,
        DownloadProject = 0x8A,
        TransferRecord = 0x8B,
        QueryDateTime = 0x8C,
        SetDateTime = 0x8D,
        ClearProject = 0x8E,
        SetBootLoadMode = 0x8F,
        QueryFlowchartStatus = 0x90,
        QueryForces = 0x91,
        AddEasyTracFlowchart = 0x92,
        RemoveEasyTracFlowchart = 0x93,
        QueryEasyTracStatus = 0x94,

        SelectActiveDataItems = 0x95,
        QueryActiveDataItems = 0x96,
        ForceDataItem = 0x97,
        RemoveAllForces = 0x98,
        SetBitDataItems = 0x99,
        SetValueDataItems = 0x9a,
        QueryActiveDataItems2 = 0x9b,

        SetDebugOptions = 0xF0,
    }

    public enum NanoDeviceTypes
    {
        None,
        nanoLC,
        nanoMM,
        Flowpro,
        nanoSimulator,
        YourControllerBeam
    }

    public enum NanoFlowchartModes
    {
        Disabled,
        Enabled,
        Waiting,
        Breakpoint,
        Conditional,
        Unconditional,
    }

    public struct NanoFlowchartStatus
    {
        public NanoFlowchartModes Mode;
        public Int32 Row;
        public Int32 Col;
    }

    public enum NanoModes
    {
        Running,
        RunningNoProj,
        Stopped,
        Edit,
        Debug,
        RunTimeEdit,
        Monitor,
        Undetermined,
        Bootloader,
    }

    /// <summary>
    /// One-byte result codes. OK is 0x01, and every other value other than None names a kind of
    /// failure.
    /// </summary>
    public enum NanoResponses : byte
    {
        None = 0x00,
        OK = 0x01,
        NAK = 0x02,
        OpenError = 0x03,
        UnknownError = 0x04,
        CRCError = 0x05,
        CmdMismatch = 0x06,
        SizeMismatch = 0x07,
        ParityError = 0x08,
        TimeoutError = 0x09,
        TransmitError = 0x0a,
        SequenceError = 0x0b,
        RemoteCRCError = 0x0c,
        RemoteSeqError = 0x0d,
        CmdIgnored = 0x0e,
        ComPortError = 0x0f,
        ComPortAccessError = 0x10,
        BadSchema = 0x11,
    }

    public enum NanoStoppedModes
    {
        None,
        NoProject,
        WrongBase,
        WrongIO,
        InvalidDateTime,
        BadBattery,
        WrongOpPanel,
        WrongComMod,
        BadRetMem,
        Unknown,
    }
}
namespace Win32SerialPortInterop
{
    /// <summary>
    /// Mirrors the Win32 COMSTAT structure. Its bit fields are packed into Flags, and the constants
    /// above are the masks for testing them. cbInQue and cbOutQue are the byte counts waiting in
    /// the receive and transmit queues.
    /// </summary>
    internal struct COMSTAT
    {
        public const UInt32 fCtsHold = 0x1;
        public const UInt32 fDsrHold = 0x2;
        public const UInt32 fRlsdHold = 0x4;
        public const UInt32 fXoffHold = 0x8;
        public const UInt32 fXoffSent = 0x10;
        public const UInt32 fEof = 0x20;
        public const UInt32 fTxim = 0x40;
        public UInt32 Flags;
        public UInt32 cbInQue;
        public UInt32 cbOutQue;
    }

    /// <summary>
    /// Values for the DTR control setting of a Win32 serial port's DCB.
    /// </summary>
    public enum DtrControl
    {
        Disable = 0,
        Enable = 1,
        Handshake = 2,
    }

    /// <summary>
    /// Function codes for the Win32 EscapeCommFunction call. Each value is a separate code.
    /// </summary>
    [Flags]
    public enum ExtendedFunctions : uint
    {
        CLRBREAK = 9,
        CLRDTR = 6,
        CLRRTS = 4,
        SETBREAK = 8,
        SETDTR = 5,
        SETRTS = 3,
        SETXOFF = 1,
        SETXON = 2,
    }

    /// <summary>
    /// Bit flags for the Win32 PurgeComm call. They can be combined, for example PURGE_RXABORT |
    /// PURGE_RXCLEAR to abort pending reads and empty the input buffer.
    /// </summary>
    [Flags] 
    public enum PurgeFlags : uint
    {
        PURGE_TXABORT = 0x0001,
        PURGE_RXABORT = 0x0002,
        PURGE_TXCLEAR = 0x0004,
        PURGE_RXCLEAR = 0x0008
    }

    /// <summary>
    /// Values for the RTS control setting of a Win32 serial port's DCB. Toggle is a valid choice
    /// only for RTS, not for DTR.
    /// </summary>
    public enum RtsControl
    {
        Disable = 0,
        Enable = 1,
        Handshake = 2,
        Toggle = 3,
    }
}
