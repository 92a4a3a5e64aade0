/*
 * Compares a connected device against the project loaded in the editor, and provides the shared
 * base for device communication. NanoMatchState is reused for every check: CheckProject or
 * CheckHardware clears its error lists and flags, then fills them from the device's cached
 * configuration and project info and from byte-level comparisons of compiled buffers. NanoComm
 * holds that cached device state (status, configuration, project info, revision, forces) behind
 * read-only properties, raises heartbeat events, and can dump its state to a binary log. Derived
 * classes do the actual protocol work through the abstract query and set methods.
 * NanoEasyTracStatus is a plain holder for per-flowchart trace results.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Utilities;
using NanoProject;
using CysaTor;
using NanoBaseComm;
using System.Data;
using NanoProject.Blocks;

namespace NanoBaseComm
{
    // this class encapsulates all the state information that is used to determine if the connected project 
    // is the same as the one that is loaded in PKS
    public class NanoMatchState
    {
#region Constructor
        public NanoMatchState()
        {
            // The lists are created once and only cleared by each check, so callers holding a
            // reference to them see the results of the latest check.
            MismatchModuleList = new ErrorList();
            MismatchIOCountList = new ErrorList();
            MissingModuleList = new ErrorList();
        }
#endregion

#region Data Members
        /// <summary>
        /// Each check empties these lists before refilling them. IsEqual adds to the first list one
        /// entry per differing configuration byte, IsHWSufficient adds to the second, and
        /// GetMissingModules fills the third.
        /// </summary>
        public ErrorList MismatchModuleList;
        public ErrorList MismatchIOCountList;
        public ErrorList MissingModuleList;

        /// <summary>
        /// Each flag is true when that aspect of the device matches the project. A flag that the
        /// last check did not compute keeps the false set by ClearMatchState.
        /// </summary>
        public bool Guid;
        public bool Name;
        public bool Version;
        public bool HWConfig;
        public bool BaseID;
        public bool HWSufficient;
        public bool IOConfig;
        public bool IOCounts;
        public bool Project;
        public bool ProjectConfig;
        public bool InitialVals;
        public bool Retentives;
        public bool Presets;
        public bool Flowcharts;
        public bool Messages;
        public bool Logic;
#endregion
        /// <summary>
        /// Runs at the start of both checks, so stale true results from an earlier check cannot
        /// survive into a new one.
        /// </summary>
        public void ClearMatchState()
        {
            Guid = false;
            Name = false;
            Version = false;
            HWConfig = false;
            BaseID = false;
            HWSufficient = false;
            IOConfig = false;
            IOCounts = false;
            Project = false;
            ProjectConfig = false;
            InitialVals = false;
            Retentives = false;
            Presets = false;
            Flowcharts = false;
            Messages = false;
        }

        public bool IsEqual(INanoComm nanoLC, IProject project, NanoConfig config1, NanoConfig config, ErrorList errors)
        {
            // The error list may already hold entries, so success is judged by whether the count
            // grew rather than by the list being empty.
            int startingErrorCount = errors.Count;

            // get the binary schema
            byte binarySchema = nanoLC.ProjectInfo.BinarySchema;

            int offset = 0;
            // ToByteBuf must write no more than TotalConfigSize bytes, or it runs past the buffer.
            byte[] buf1 = new byte[NanoConfig.TotalConfigSize];
            config1.ToByteBuf((ushort)binarySchema, project.XRef, buf1, ref offset);

            offset = 0;
            byte[] buf2 = new byte[NanoConfig.TotalConfigSize];
            config.ToByteBuf((ushort)binarySchema, project.XRef, buf2, ref offset);

            for (int i = 0; i < NanoConfig.TotalConfigSize; ++i)
            {
                // ignore the timetag byte
                if (i != 58)
                {
                    if (buf1[i] != buf2[i])
                    {
                        // One entry is added per differing byte. For example, if the list starts
                        // with 2 entries and 3 bytes differ, it ends with 5 and the method returns
                        // false.
                        errors.Add(config1.AddMisMatchDescription(binarySchema, i));
                    }
                }
            }

            return (errors.Count == startingErrorCount);
        }

        public void CheckProject(INanoComm nanoLC, IProject _Project, CompileBuffer compileBuffer,
                                 CompileBuffer uploadBuffer, byte binarySchema)
        {
            MismatchModuleList.Clear();
            MismatchIOCountList.Clear();
            MissingModuleList.Clear();
            ClearMatchState();
            NanoProjectInfo projInfo = new NanoProjectInfo();
            uploadBuffer.SeekSection(CompileBuffer.Sections.ProjectInfo);
            projInfo.FromCompileBuf(compileBuffer);
            nanoLC.Configuration.InitializeIOStats(_Project.ConfigurationDS);

            // Major and minor are packed as major*0x10000+minor; version 2.5 becomes 0x20005
            // (131077). The two values compare correctly only while the minor number stays below
            // 0x10000.
            int deviceVersion = (nanoLC.ProjectInfo.MajorVersion * 0x10000) + nanoLC.ProjectInfo.MinorVersion;
            // int.Parse throws a FormatException if the project's version strings are not plain
            // integers.
            int versionNumber = ((int.Parse(_Project.MajorVersion, NumberFormatInfo.InvariantInfo)) * 0x10000) + 
                int.Parse(_Project.MinorVersion, NumberFormatInfo.InvariantInfo);
            Guid = _Project.GUID == nanoLC.ProjectInfo.GUID;
            Name = _Project.Name == nanoLC.ProjectInfo.Name;
            Version = (versionNumber == deviceVersion);
            BaseID = (nanoLC.Configuration.BaseID == _Project.Configuration.BaseID);
            // The list filled here records each differing byte as a mismatch description.
            HWConfig = IsEqual(nanoLC, _Project, nanoLC.Configuration, _Project.Configuration, MismatchModuleList);
            HWSufficient = nanoLC.Configuration.IsHWSufficient(_Project.Configuration, MismatchIOCountList);
            IOConfig = nanoLC.Configuration.IsEqualIOConfig(_Project.Configuration);
            IOCounts = nanoLC.Configuration.IsEqualIOCount(_Project.Configuration);
            nanoLC.Configuration.GetMissingModules(_Project.Configuration, MissingModuleList);
            // Project compares the whole compiled image. The following calls compare single
            // sections, so a caller can tell which parts differ when Project is false.
            Project = uploadBuffer.ProjectMatchTest(compileBuffer);
            ProjectConfig = uploadBuffer.SectionMatchTest(compileBuffer, binarySchema, CompileBuffer.Sections.ProjectInfo);
            InitialVals = uploadBuffer.SectionMatchTest(compileBuffer, binarySchema, CompileBuffer.Sections.InitialData);
            Retentives = uploadBuffer.SectionMatchTest(compileBuffer, binarySchema, CompileBuffer.Sections.RetentiveMasks);
            Presets = uploadBuffer.SectionMatchTest(compileBuffer, binarySchema, CompileBuffer.Sections.DataItemPresets);
            Flowcharts = uploadBuffer.SectionMatchTest(compileBuffer, binarySchema, CompileBuffer.Sections.Flowcharts);
            Messages = uploadBuffer.SectionMatchTest(compileBuffer, binarySchema, CompileBuffer.Sections.Messages);
            // The logic counts as matching only when both flowcharts and messages match.
            Logic = Flowcharts && Messages;
        }


        /// <summary>
        /// Only the hardware flags are computed here. Guid, Name, Version and the project section
        /// flags are left false.
        /// </summary>
        public void CheckHardware(INanoComm nanoLC, IProject _Project)
        {
            MismatchModuleList.Clear();
            MismatchIOCountList.Clear();
            MissingModuleList.Clear();
            ClearMatchState();

            BaseID = (nanoLC.Configuration.BaseID == _Project.Configuration.BaseID);
            HWConfig = IsEqual(nanoLC, _Project, nanoLC.Configuration, _Project.Configuration, MismatchModuleList);
            HWSufficient = nanoLC.Configuration.IsHWSufficient(_Project.Configuration, MismatchIOCountList);
            IOConfig = nanoLC.Configuration.IsEqualIOConfig(_Project.Configuration);
            IOCounts = nanoLC.Configuration.IsEqualIOCount(_Project.Configuration);
            nanoLC.Configuration.GetMissingModules(_Project.Configuration, MissingModuleList);
        }

#region Properties
        /// <summary>
        /// True when the device holds the same project (same GUID and base ID, enough hardware) but
        /// its compiled image differs. After CheckHardware alone it is false, because Guid stays
        /// cleared.
        /// </summary>
        public bool SameProjectWithDifferences
        {
            get { return (Guid && BaseID && HWSufficient && !Project); }
        }
#endregion        
    }

    /// <summary>
    /// Derived classes implement the protocol. They are expected to update the protected fields
    /// that the public properties return.
    /// </summary>
    public abstract class NanoComm : IDisposable, INanoComm
    {
#region Construction
        public NanoComm(NanoDeviceTypes device)
        {
            _Connected = false;
            _Errors = new ErrorList();
            _HeartBeatFault = false;
            _MatchState = new NanoMatchState();
            _Device = device;
            _NanoStatus = new NanoStatus();
            _Configuration = new NanoConfig();
            _NanoProjectInfo = new NanoProjectInfo();
            // The initial capacity of 30 only presets the list size; the list can still grow.
            _ForceList = new List<NanoDataItemStatus>(30);
            // Assigned once here; the private setter keeps outside code from replacing the lock.
            DisconnectLock = new DisconnectSyncObject();
        }
#endregion

#region Data Members
        protected bool _Connected;
        protected long _ConnectTickCount;
        protected ErrorList _Errors;
        protected bool _HeartBeatFault;
        protected NanoMatchState _MatchState;
        protected string _ConnectionString;
        protected NanoDeviceTypes _Device;
        protected NanoDeviceTypes _ConnectedDevice;
        protected NanoStatus _NanoStatus;
        protected NanoConfig _Configuration;
        /// <summary>
        /// Neither field is set in the constructor, so both stay null until a derived class assigns
        /// them.
        /// </summary>
        protected NanoRevision _NanoRevision;
        protected NanoProjectInfo _NanoProjectInfo;
        protected DateTime _NanoDateTime;
        protected NanoFlowchartStatus[] _NanoFlowchartStatus;
        protected List<NanoDataItemStatus> _ForceList;        
#endregion
        
#region Properties
        public DisconnectSyncObject DisconnectLock { get; private set; }

        public bool Connected
        {
            get { return _Connected; }
        }

        public NanoDeviceTypes ConnectedDevice
        {
            get { return _ConnectedDevice; }
        }

        public ErrorList Errors
        {
            get { return _Errors; }
        }

        public bool HeartBeatFault
        {
            get { return _HeartBeatFault; }
        }

        public NanoMatchState MatchState
        {
            get { return _MatchState; }
        }

        public string ConnectionString
        {
            get { return _ConnectionString; }
        }

        public NanoDeviceTypes Device
        {
            get { return _Device; }
        }

        public NanoStatus Status
        {
            get { return _NanoStatus; }
        }

        public NanoConfig Configuration
        {
            get { return _Configuration; }
        }

        public NanoRevision Revision
        {
            get { return _NanoRevision; }
        }

        public NanoProjectInfo ProjectInfo
        {
            get { return _NanoProjectInfo; }
        }

        public DateTime NanoDateTime
        {
            get { return _NanoDateTime; }
        }

        public NanoFlowchartStatus[] NanoFlowchartStatus
        {
            get { return _NanoFlowchartStatus; }
        }

        public List<NanoDataItemStatus> ForceList
        {
            get { return _ForceList; }
        }
#endregion
        
#region Public Methods

        /// <summary>
        /// Writes, in order: project info and configuration bytes, the marker "Stat", the first two
        /// status bytes, the marker "Rev:", then the revision bytes. _NanoRevision must already be
        /// assigned, or the revision step throws.
        /// </summary>
        public virtual void WriteToLogFile(IProject project, string file)
        {
            FileInfo outFile = new FileInfo(file);
            // The file is deleted first because OpenWrite does not truncate, so a longer old file
            // would leave trailing bytes.
            outFile.Delete();
            // set up the file stream to write the data to 
            using (BinaryWriter binWriter = new BinaryWriter(outFile.OpenWrite()))
            {
                // Project info and the full configuration are written into this one buffer
                // together, so their combined size must fit in 256 bytes.
                byte[] buf = new byte[256];
                int offset = 0;
                _NanoProjectInfo.ToByteBuf(buf, ref offset);
                _Configuration.ToByteBuf((ushort)_NanoProjectInfo.BinarySchema, project.XRef, buf, ref offset);
                for (int i = 0; i < offset; ++i)
                {
                    binWriter.Write(buf[i]);
                }
                string buff = "Stat";
                for (int i = 0; i < buff.Length; ++i)
                {
                    // BinaryWriter writes each char in its encoding, which is UTF-8 by default, so
                    // these ASCII markers take one byte per character.
                    binWriter.Write(buff[i]);
                }
                offset = 0;
                _NanoStatus.ToByteBuf(buf, ref offset);
                // Only the first two status bytes go to the log, however many ToByteBuf produced.
                binWriter.Write(buf[0]); binWriter.Write(buf[1]);
                buff = "Rev:";
                for (int i = 0; i < buff.Length; ++i)
                {
                    binWriter.Write(buff[i]);
                }
                offset = 0;
                _NanoRevision.ToByteBuf(buf, ref offset);
                for (int i = 0; i < offset; ++i)
                {
                    binWriter.Write(buf[i]);
                }
            }
        }
#endregion

#region Heart Beat Timer
        public event EventHandler<NanoHeartBeatEventArgs> HeartBeatEvent;

        protected void OnHeartBeat(NanoHeartBeatEventArgs e)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot cause a null reference.
            var evt = HeartBeatEvent;
            if (evt != null)
                evt(this, e);
        }

        public event EventHandler<NanoHeartBeatEventArgs> HeartBeatErrorEvent;

        protected void OnHeartBeatError(NanoHeartBeatEventArgs e)
        {
            var evt = HeartBeatErrorEvent;
            if (evt != null)
                evt(this, e);
        }
#endregion

#region Abstract Properties
        public abstract int EasyTracSamplePeriod { get; }

        public abstract int DataItemUpdatePeriod { get; }

        public abstract NanoEasyTracStatus[] ActiveEasyTrac{ get; }
   
        public abstract int MaxEasyTracSessions { get; }
        #endregion

#region Abstract Methods
        public abstract void Disconnect();

        public abstract bool QueryConfig();

        public abstract bool QueryStatus();

        public abstract bool QueryRevision();

        public abstract bool SetPasswords(int password);

        public abstract bool SetLockMode(int lockCode1, int lockCode2, NanoStatus.LockMode lockMode);

        public abstract bool SetRunMode(NanoModes requestedMode);

        public abstract bool DownloadProject(CompileBuffer compileBuf);

        public abstract bool UploadProject(CompileBuffer compileBuf);

        public abstract bool QueryDateTime();

        public abstract bool SetDateTime(DateTime dateTime);

        public abstract bool ClearProject();

        public abstract bool SetBootLoadMode();

        public abstract bool QueryFlowchartStatus();

        public abstract bool QueryForces();

        public abstract bool AddEasyTracFlowchart(int flowchartNumber);

        public abstract bool RemoveEasyTracFlowchart(int flowchartNumber);

        public abstract bool QueryEasyTracStatus(bool resetHistory);
    
        public abstract bool SelectActiveDataItems(DataTable itemsDT);

        public abstract bool QueryActiveDataItems(DataTable itemsDT);

        public abstract bool ForceDataItems(NanoDataItemStatus[] forces);

        public abstract bool RemoveAllForces();

        public abstract bool SetBitDataItems(NanoDataItemStatus[] bitItems);

        public abstract bool SetValueDataItems(NanoDataItemStatus[] valueItems);

        public abstract bool SetDebugOptions(uint debugOptions);
#endregion

#region Virtual Methods
        /// <summary>
        /// The default answers false or zero, and GetLastValues does nothing; derived classes that
        /// track live values override them.
        /// </summary>
        public virtual bool GetLastBitState(NanoProject.Blocks.ExpressionOperand operand)
        {
            return false;
        }

        virtual public int GetLastValue(ExpressionOperand operand)
        {
            return 0;
        }

        virtual public int GetLastValue(DITypes diType, int diIndex, TCFields tcField)
        {
            return 0;
        }

        public virtual void GetLastValues(DataTable itemsDT)
        {
        }

        /// <summary>
        /// The base only records the connection string and reports success. An override that opens
        /// a real link calls or replaces this.
        /// </summary>
        public virtual bool Connect(string connectionString)
        {
            _ConnectionString = connectionString;
            return true;
        }

#region IDisposable Members
        public virtual void Dispose()
        {

        }
#endregion
#endregion
    }

    public class NanoMemoryModule
    {
        /// <summary>
        /// Static readonly rather than const, so other assemblies read the value at run time
        /// instead of copying it when they compile.
        /// </summary>
        public static readonly int MAX_DOWNLOAD_SIZE = 3072;
    }

	public class NanoEasyTracStatus
	{
		public NanoEasyTracStatus()
		{
			// -1 marks an entry that has not been assigned an execution order.
			FlowchartExecutionOrder = -1;
            // Five bytes are reserved per block; a limit of 10 blocks per chart gives a 50-byte
            // array.
            BlockStatus = new byte[Utilities.App.Product.MaxBlocksPerChart * 5];
		}

		public int FlowchartExecutionOrder;
        public NanoFlowchartModes Mode;
        public int Row;
        public int Col;
        public int BlockCount;
		public byte[] BlockStatus;
	}
}
