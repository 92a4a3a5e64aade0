/*
 * Drives a controller over a serial port with a framed request/reply protocol. Connect opens the
 * port, sends a Connect command and starts a heartbeat timer. Every later operation builds a frame
 * in Transact, writes it, and waits in ReadReply for a reply that echoes the command and sequence.
 * _LinkLock serialises all port access, so the heartbeat thread and callers never interleave
 * frames. Public methods return false on failure with a localized reason in Errors, and cache what
 * successful queries read. Data items are addressed on the wire by the token and type index that
 * ICompilerService gives for each type and logical index.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using Utilities;
using NanoProject;
using CysaTor;

namespace NanoBaseComm
{
    /// <summary>
    /// Connection to a controller on a serial port.
    /// Every command goes out as one frame: command (1), sequence (1), payload length (2, low byte
    /// first), payload, CRC-16 (2, low byte first) over all bytes before it. The controller answers
    /// with command echo (1), sequence echo (1), response code (1, a NanoResponses value), payload
    /// length (2), payload and CRC-16. The project image moves in numbered records of
    /// RecordSize bytes through TransferRecord after UploadProject or DownloadProject.
    /// </summary>
    public class NanoCommSerial : NanoComm
    {
#region Constants
        /// <summary>
        /// Data bytes carried by one TransferRecord.
        /// </summary>
        public const int RecordSize = 128;

        /// <summary>
        /// Reply header bytes: command echo, sequence echo, response code and two length bytes.
        /// ReadReply reads these first to learn how many payload bytes follow.
        /// </summary>
        private const int ReplyHeaderLength = 5;
        private const int MaxEasyTracCount = 4;
        /// <summary>
        /// Sent in place of a timer/counter field number when SetValueDataItems targets the item
        /// itself.
        /// </summary>
        private const byte NoTCField = 0xFF;
#endregion

#region Construction
        /// <summary>
        /// Starts with no device and empty status arrays, so the array properties are non-null
        /// before any query. The port is not opened until Connect.
        /// </summary>
        public NanoCommSerial(IProject project, ICompilerService compilerService, NanoDeviceTypes device, bool heartBeatDisabled)
            : base(device)
        {
            _Project = project;
            _CompilerService = compilerService;
            _HeartBeatDisabled = heartBeatDisabled;
            _ConnectedDevice = NanoDeviceTypes.None;
            _NanoFlowchartStatus = new NanoFlowchartStatus[0];
            _ActiveEasyTrac = new NanoEasyTracStatus[0];
        }
#endregion

#region Data Members
        private IProject _Project;
        private ICompilerService _CompilerService;
        private bool _HeartBeatDisabled;
        private SerialPort _Port;
        /// <summary>
        /// Incremented before each frame and wraps from 255 to 0. Each reply must echo it, which
        /// rejects a late reply to an earlier command.
        /// </summary>
        private byte _Sequence;
        /// <summary>
        /// Guards _Port and every frame exchange. Monitor locks are reentrant, so Command and
        /// DownloadProject can hold it while Transact takes it again.
        /// </summary>
        private readonly object _LinkLock = new object();
        /// <summary>
        /// Null means the heartbeat is stopped. HeartBeatTick checks this before and after its
        /// exchange.
        /// </summary>
        private Timer _HeartBeatTimer;
        private NanoEasyTracStatus[] _ActiveEasyTrac;
        /// <summary>
        /// Holds the items in the order they were sent by SelectActiveDataItems.
        /// QueryActiveDataItems maps its four-byte values back by this order.
        /// </summary>
        private List<NanoDataItemStatus> _ActiveItems = new List<NanoDataItemStatus>();
        /// <summary>
        /// Keyed by ItemKey and never cleared, so GetLastValues keeps showing an item's last value
        /// after it leaves the selection.
        /// </summary>
        private Dictionary<string, int> _LastValues = new Dictionary<string, int>();
#endregion

#region Properties
        public override int EasyTracSamplePeriod
        {
            // Both update periods read as 0 while disconnected.
            get { return _Connected ? App.Config_EasyTracUpdateInterval : 0; }
        }

        public override int DataItemUpdatePeriod
        {
            get { return _Connected ? App.Config_DataItemUpdateInterval : 0; }
        }

        public override NanoEasyTracStatus[] ActiveEasyTrac
        {
            get { return _ActiveEasyTrac; }
        }

        public override int MaxEasyTracSessions
        {
            get { return MaxEasyTracCount; }
        }
#endregion

#region Connection
        /// <summary>
        /// Opens the port (9600 baud, 8 data bits, odd parity, 1 stop bit, no handshake) and
        /// announces the lowest binary schema this program writes. On failure Errors holds the
        /// reason as its first entry and the port is closed again.
        /// </summary>
        public override bool Connect(string connectionString)
        {
            base.Connect(connectionString);
            // A second Connect without Disconnect starts over on a freshly opened port.
            StopHeartBeat();
            ClosePort();
            // Errors and the heartbeat fault are reset, so after a failed Connect the first Errors
            // entry is this attempt's reason.
            _Errors.Clear();
            _HeartBeatFault = false;
            _ConnectedDevice = NanoDeviceTypes.None;
            try
            {
                // Arguments are port name, baud rate, parity, data bits and stop bits.
                _Port = new SerialPort(connectionString, 9600, Parity.Odd, 8, StopBits.One);
                _Port.Handshake = Handshake.None;
                _Port.DtrEnable = false;
                _Port.RtsEnable = false;
                _Port.Open();
                // Drops bytes received before this session, so the first reply header is read from
                // a frame boundary.
                _Port.DiscardInBuffer();
            }
            catch (UnauthorizedAccessException)
            {
                // UnauthorizedAccessException is what SerialPort throws when the port is already
                // open elsewhere.
                return ConnectFailed(NanoResponses.ComPortAccessError);
            }
            catch (Exception ex)
            {
                Trace("Open " + connectionString + ": " + ex.Message);
                return ConnectFailed(NanoResponses.OpenError);
            }

            byte[] reply;
            // The payload is one byte, the minimum binary schema. The reply must be exactly one
            // byte, taken as the device type.
            if (!Transact(NanoCommands.Connect, new byte[] { (byte)ProjectSchema.MinBinarySchema }, App.Config_NormalTimeout, 1, out reply))
                return ConnectFailed(NanoResponses.None);

            _ConnectedDevice = (NanoDeviceTypes)reply[0];
            _Connected = true;
            _ConnectTickCount = Environment.TickCount;
            StartHeartBeat();
            return true;
        }

        private bool ConnectFailed(NanoResponses response)
        {
            if (response != NanoResponses.None)
                AddError(response);
            ClosePort();
            return false;
        }

        public override void Disconnect()
        {
            StopHeartBeat();
            // The Disconnect command is sent only while connected. Its result is ignored, and the
            // port is closed either way.
            if (_Connected)
            {
                byte[] reply;
                _Errors.Clear();
                Transact(NanoCommands.Disconnect, null, App.Config_NormalTimeout, 0, out reply);
            }
            _Connected = false;
            _ConnectedDevice = NanoDeviceTypes.None;
            ClosePort();
        }

        private void ClosePort()
        {
            lock (_LinkLock)
            {
                if (_Port != null)
                {
                    // Close can throw IOException when the device has gone. It is swallowed so the
                    // port is still disposed and cleared.
                    try
                    {
                        if (_Port.IsOpen)
                            _Port.Close();
                    }
                    catch (IOException)
                    {
                    }
                    _Port.Dispose();
                    _Port = null;
                }
            }
        }

        public override void Dispose()
        {
            Disconnect();
        }
#endregion

#region Heart Beat
        private void StartHeartBeat()
        {
            // No timer is created when the heartbeat is disabled or the interval is zero or less.
            if (_HeartBeatDisabled || App.Config_HeartBeatInterval <= 0)
                return;
            // The first tick comes one interval after start, then once per interval.
            _HeartBeatTimer = new Timer(HeartBeatTick, null, App.Config_HeartBeatInterval, App.Config_HeartBeatInterval);
        }

        private void StopHeartBeat()
        {
            // The field is cleared before Dispose, so a tick already running sees null at its
            // checks and neither sends nor raises events.
            Timer timer = _HeartBeatTimer;
            _HeartBeatTimer = null;
            if (timer != null)
                timer.Dispose();
        }

        /// <summary>
        /// Runs on a worker thread. A tick that finds another command on the link skips its
        /// heartbeat, since that command shows the link is alive. The events are raised after the
        /// link is free again, so a handler may disconnect.
        /// </summary>
        private void HeartBeatTick(object state)
        {
            // TryEnter does not block. If another exchange holds the lock, this tick returns at
            // once.
            if (_HeartBeatTimer == null || !Monitor.TryEnter(_LinkLock))
                return;
            bool ok;
            try
            {
                byte[] reply;
                // A heartbeat reply carries the same five-byte status record as QueryStatus, so a
                // good beat also refreshes the status.
                ok = Transact(NanoCommands.Heartbeat, null, App.Config_HeartBeatTimeout, NanoStatusLength, out reply);
                if (ok)
                    ReadStatus(reply);
            }
            finally
            {
                Monitor.Exit(_LinkLock);
            }

            // Checked again because Disconnect or SetDebugOptions may have stopped the heartbeat
            // during the exchange. In that case no event is raised.
            if (_HeartBeatTimer == null)
                return;
            if (ok)
            {
                _HeartBeatFault = false;
                OnHeartBeat(new NanoHeartBeatEventArgs());
            }
            else
            {
                // One failed beat stops the timer, so HeartBeatError is raised once per failure
                // until the heartbeat is started again.
                _HeartBeatFault = true;
                StopHeartBeat();
                OnHeartBeatError(new NanoHeartBeatEventArgs());
            }
        }

        /// <summary>
        /// Bit 0 of the options turns the heartbeat off on both ends.
        /// </summary>
        public override bool SetDebugOptions(uint debugOptions)
        {
            // BitConverter gives the four bytes in the machine's byte order. The local flag
            // changes only after the controller accepts the command.
            if (!Command(NanoCommands.SetDebugOptions, BitConverter.GetBytes(debugOptions), 0))
                return false;
            _HeartBeatDisabled = (debugOptions & 0x01) != 0;
            if (_HeartBeatDisabled)
                StopHeartBeat();
            else if (_HeartBeatTimer == null)
                StartHeartBeat();
            return true;
        }
#endregion

#region Queries
        private static readonly int NanoStatusLength = 5;
        private static readonly int ProjectInfoLength = 33;

        public override bool QueryStatus()
        {
            byte[] reply;
            if (!Command(NanoCommands.QueryStatus, null, NanoStatusLength, out reply))
                return false;
            ReadStatus(reply);
            return true;
        }

        private void ReadStatus(byte[] reply)
        {
            int offset = 0;
            _NanoStatus.FromByteBuf(reply, ref offset);
            // The status record has no local-debug bit: local edit mode is what it means.
            _NanoStatus.LocalDebug = _NanoStatus.Mode == NanoModes.Edit;
        }

        /// <summary>
        /// Reads the project info record followed by the configuration record.
        /// </summary>
        public override bool QueryConfig()
        {
            byte[] reply;
            // The reply must be exactly the 33-byte project info plus the configuration size. Both
            // records are read from one offset that advances.
            if (!Command(NanoCommands.QueryConfig, null, ProjectInfoLength + NanoConfig.TotalConfigSize, out reply))
                return false;
            int offset = 0;
            _NanoProjectInfo.FromByteBuf(reply, ref offset);
            // If the controller reports an unknown binary schema, the configuration is parsed with
            // the latest one.
            byte schema = ProjectSchema.IsBinarySchemaValid(_NanoProjectInfo.BinarySchema)
                ? _NanoProjectInfo.BinarySchema : (byte)ProjectSchema.LatestBinarySchema;
            Cmplr.FromByteBuf(_Configuration, reply, ref offset, schema);
            return true;
        }

        public override bool QueryRevision()
        {
            byte[] reply;
            if (!Command(NanoCommands.QueryRevision, null, NanoRevision.BinaryRecordLength, out reply))
                return false;
            int offset = 0;
            _NanoRevision.FromByteBuf(reply, ref offset);
            return true;
        }

        /// <summary>
        /// The date and time record: year (2, low byte first), month, day, hour, minute, second.
        /// </summary>
        public override bool QueryDateTime()
        {
            byte[] reply;
            if (!Command(NanoCommands.QueryDateTime, null, 7, out reply))
                return false;
            try
            {
                // The year is reply[0] + 256 * reply[1]; << binds tighter than |.
                _NanoDateTime = new DateTime(reply[0] | reply[1] << 8, reply[2], reply[3], reply[4], reply[5], reply[6]);
            }
            catch (ArgumentOutOfRangeException)
            {
                // A date the controller cannot form as a valid DateTime, such as month 13, is
                // reported as UnknownError.
                return Fail(NanoResponses.UnknownError);
            }
            return true;
        }

        public override bool SetDateTime(DateTime dateTime)
        {
            // Uses the same seven-byte layout that QueryDateTime reads.
            byte[] payload = { (byte)(dateTime.Year & 0xFF), (byte)(dateTime.Year >> 8), (byte)dateTime.Month,
                               (byte)dateTime.Day, (byte)dateTime.Hour, (byte)dateTime.Minute, (byte)dateTime.Second };
            return Command(NanoCommands.SetDateTime, payload, 0);
        }

        /// <summary>
        /// One mode, row and column byte per flowchart, after a count byte.
        /// </summary>
        public override bool QueryFlowchartStatus()
        {
            byte[] reply;
            // -1 accepts any length, because the size depends on the count byte checked next.
            if (!Command(NanoCommands.QueryFlowchartStatus, null, -1, out reply))
                return false;
            // Three bytes per flowchart after the count byte, so a count of 2 needs exactly 7
            // bytes.
            if (reply.Length < 1 || reply.Length != 1 + reply[0] * 3)
                return Fail(NanoResponses.SizeMismatch);
            var status = new NanoFlowchartStatus[reply[0]];
            for (int i = 0; i < status.Length; i++)
            {
                status[i].Mode = (NanoFlowchartModes)reply[1 + i * 3];
                status[i].Row = reply[2 + i * 3];
                status[i].Col = reply[3 + i * 3];
            }
            // The cached array is replaced only after the whole reply has been parsed.
            _NanoFlowchartStatus = status;
            return true;
        }
#endregion

#region Settings
        public override bool SetPasswords(int password)
        {
            // Only the low 16 bits are sent. A password of 0x12345 goes out as 0x45, 0x23 and is
            // cached as 0x2345.
            if (!Command(NanoCommands.SetPasswords, new byte[] { (byte)(password & 0xFF), (byte)((password >> 8) & 0xFF) }, 0))
                return false;
            _NanoStatus.Password = (ushort)password;
            return true;
        }

        public override bool SetLockMode(int lockCode1, int lockCode2, NanoStatus.LockMode lockMode)
        {
            // Each lock code is sent as its low 16 bits, low byte first, followed by the mode
            // byte.
            byte[] payload = { (byte)(lockCode1 & 0xFF), (byte)((lockCode1 >> 8) & 0xFF),
                               (byte)(lockCode2 & 0xFF), (byte)((lockCode2 >> 8) & 0xFF), (byte)lockMode };
            if (!Command(NanoCommands.SetLockMode, payload, 0))
                return false;
            _NanoStatus.Locked = lockMode == NanoStatus.LockMode.Lock;
            return true;
        }

        public override bool SetRunMode(NanoModes requestedMode)
        {
            byte[] reply;
            // Uses the run command timeout instead of the normal one, through Transact directly.
            return Transact(NanoCommands.SetRunMode, new byte[] { (byte)requestedMode }, App.Config_RunCommandTimeout, 0, out reply);
        }

        public override bool ClearProject()
        {
            return Command(NanoCommands.ClearProject, null, 0);
        }

        /// <summary>
        /// After the acknowledgement the controller's bootloader owns the line, so the link is
        /// closed without a Disconnect command.
        /// </summary>
        public override bool SetBootLoadMode()
        {
            if (!Command(NanoCommands.SetBootLoadMode, null, 0))
                return false;
            // Stops the heartbeat first, so no tick tries to use the port the bootloader now owns.
            StopHeartBeat();
            _Connected = false;
            _ConnectedDevice = NanoDeviceTypes.None;
            ClosePort();
            return true;
        }
#endregion

#region Project Transfer
        /// <summary>
        /// Announces the image length and CRC, then sends it in numbered records.
        /// </summary>
        public override bool DownloadProject(CompileBuffer compileBuf)
        {
            int length = compileBuf.Count;
            // The CRC covers the whole buffer from index 0. The header sends length and CRC as two
            // bytes each, low byte first.
            ushort crc = compileBuf.ComputeCRC(0);
            byte[] reply;
            byte[] header = { (byte)(length & 0xFF), (byte)(length >> 8), (byte)(crc & 0xFF), (byte)(crc >> 8) };
            // The lock is held for the whole transfer, so heartbeat ticks skip and other commands
            // wait between records.
            lock (_LinkLock)
            {
                _Errors.Clear();
                if (!Transact(NanoCommands.DownloadProject, header, App.Config_DownloadTimeout, 0, out reply))
                    return false;
                // A 300-byte image goes as records 0, 1 and 2 of 128, 128 and 44 bytes. Each
                // record payload is a two-byte record number and then the data.
                for (int record = 0; record * RecordSize < length; record++)
                {
                    int start = record * RecordSize;
                    int count = Math.Min(RecordSize, length - start);
                    byte[] payload = new byte[2 + count];
                    payload[0] = (byte)(record & 0xFF);
                    payload[1] = (byte)(record >> 8);
                    for (int i = 0; i < count; i++)
                        payload[2 + i] = compileBuf[start + i];
                    /// <summary>
                    /// Any record failure aborts the transfer with the reason in Errors.
                    /// </summary>
                    if (!Transact(NanoCommands.TransferRecord, payload, App.Config_DownloadTimeout, 0, out reply))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the image length and CRC, then asks for each record in turn and appends it to
        /// compileBuf; the assembled image must match the CRC.
        /// </summary>
        public override bool UploadProject(CompileBuffer compileBuf)
        {
            byte[] reply;
            lock (_LinkLock)
            {
                _Errors.Clear();
                // The UploadProject reply must be exactly four bytes: image length, then CRC, each
                // low byte first.
                if (!Transact(NanoCommands.UploadProject, null, App.Config_NormalTimeout, 4, out reply))
                    return false;
                int length = reply[0] | reply[1] << 8;
                ushort crc = (ushort)(reply[2] | reply[3] << 8);
                // Bytes are appended after what compileBuf already holds. The CRC is checked from
                // this start index only.
                int start = compileBuf.Count;
                for (int record = 0; record * RecordSize < length; record++)
                {
                    /// <summary>
                    /// The last record is shorter when the length is not a multiple of 128. Each
                    /// reply must carry the two-byte record number plus exactly that many bytes.
                    /// </summary>
                    int count = Math.Min(RecordSize, length - record * RecordSize);
                    if (!Transact(NanoCommands.TransferRecord, new byte[] { (byte)(record & 0xFF), (byte)(record >> 8) },
                                  App.Config_NormalTimeout, 2 + count, out reply))
                        return false;
                    /// <summary>
                    /// A reply for a different record number is rejected, so records cannot be
                    /// appended out of order.
                    /// </summary>
                    if ((reply[0] | reply[1] << 8) != record)
                        return Fail(NanoResponses.SequenceError);
                    for (int i = 0; i < count; i++)
                        compileBuf.Add(reply[2 + i]);
                }
                // An empty image skips the CRC check.
                if (length > 0 && compileBuf.ComputeCRC(start) != crc)
                    return Fail(NanoResponses.CRCError);
            }
            return true;
        }
#endregion

#region EasyTrac
        public override bool AddEasyTracFlowchart(int flowchartNumber)
        {
            return Command(NanoCommands.AddEasyTracFlowchart, new byte[] { (byte)flowchartNumber }, 0);
        }

        public override bool RemoveEasyTracFlowchart(int flowchartNumber)
        {
            return Command(NanoCommands.RemoveEasyTracFlowchart, new byte[] { (byte)flowchartNumber }, 0);
        }

        /// <summary>
        /// After a count byte, each traced flowchart gives its execution order, mode, row,
        /// column, block count and five status bytes per block.
        /// </summary>
        public override bool QueryEasyTracStatus(bool resetHistory)
        {
            byte[] reply;
            if (!Command(NanoCommands.QueryEasyTracStatus, new byte[] { (byte)(resetHistory ? 1 : 0) }, -1, out reply))
                return false;
            var sessions = new List<NanoEasyTracStatus>();
            int offset = 1;
            // The reply.Length > 0 guard keeps an empty reply from being indexed. The check after
            // the loop then rejects it.
            for (int i = 0; reply.Length > 0 && i < reply[0]; i++)
            {
                // Each flowchart needs its five header bytes, then five status bytes per block,
                // before anything is read.
                if (offset + 5 > reply.Length || offset + 5 + reply[offset + 4] * 5 > reply.Length)
                    return Fail(NanoResponses.SizeMismatch);
                var status = new NanoEasyTracStatus();
                status.FlowchartExecutionOrder = reply[offset++];
                status.Mode = (NanoFlowchartModes)reply[offset++];
                status.Row = reply[offset++];
                status.Col = reply[offset++];
                status.BlockCount = reply[offset++];
                // At most BlockStatus.Length bytes are copied, but offset still advances by the
                // full block count so the next flowchart stays aligned.
                int statusBytes = Math.Min(status.BlockCount * 5, status.BlockStatus.Length);
                Array.Copy(reply, offset, status.BlockStatus, 0, statusBytes);
                offset += status.BlockCount * 5;
                sessions.Add(status);
            }
            // Bytes left over after the counted flowcharts are a mismatch. One flowchart with 2
            // blocks must give exactly 1 + 5 + 10 = 16 bytes.
            if (reply.Length < 1 || offset != reply.Length)
                return Fail(NanoResponses.SizeMismatch);
            _ActiveEasyTrac = sessions.ToArray();
            return true;
        }
#endregion

#region Data Items
        /// <summary>
        /// Sends the data items of the table, as token and type index pairs after a count byte;
        /// QueryActiveDataItems then reads their values in the same order.
        /// </summary>
        public override bool SelectActiveDataItems(DataTable itemsDT)
        {
            var items = new List<NanoDataItemStatus>();
            var payload = new List<byte>();
            // Placeholder for the count byte, filled in once all rows are processed.
            payload.Add(0);
            foreach (DataRow row in itemsDT.Rows)
            {
                var item = new NanoDataItemStatus();
                item.Type = (DITypes)row["DIType"];
                item.Index = DataItem.GetLogicalIndex((string)row["Logical_ID"]);
                item.TCField = TCFields.None;
                items.Add(item);
                AddItemAddress(payload, item);
            }
            // The count must fit in one byte. The check comes before anything is sent, and an
            // oversized table changes nothing.
            if (items.Count > 255)
                return Fail(NanoResponses.SizeMismatch);
            payload[0] = (byte)items.Count;
            if (!Command(NanoCommands.SelectActiveDataItems, payload.ToArray(), 0))
                return false;
            // The selection is stored only after the controller accepts it, so values stay matched
            // to what the controller sends.
            _ActiveItems = items;
            return true;
        }

        /// <summary>
        /// Reads a four-byte value (low byte first) for each selected data item and shows it in
        /// the table's Value column.
        /// </summary>
        public override bool QueryActiveDataItems(DataTable itemsDT)
        {
            byte[] reply;
            // The reply must be four bytes per selected item. An empty selection expects an empty
            // reply.
            if (!Command(NanoCommands.QueryActiveDataItems, null, _ActiveItems.Count * 4, out reply))
                return false;
            for (int i = 0; i < _ActiveItems.Count; i++)
                _LastValues[ItemKey(_ActiveItems[i].Type, _ActiveItems[i].Index)] = BitConverter.ToInt32(reply, i * 4);
            GetLastValues(itemsDT);
            return true;
        }

        /// <summary>
        /// Rows with no stored value keep their current Value. Stored values are formatted with
        /// each row's own subtype.
        /// </summary>
        public override void GetLastValues(DataTable itemsDT)
        {
            foreach (DataRow row in itemsDT.Rows)
            {
                DITypes type = (DITypes)row["DIType"];
                int value;
                if (_LastValues.TryGetValue(ItemKey(type, DataItem.GetLogicalIndex((string)row["Logical_ID"])), out value))
                    row["Value"] = DataItem.ConvertInt32ToDataItemValueString(type, (DISubTypes)row["DISubType"], value, false, true);
            }
        }

        /// <summary>
        /// Fills ForceList from the controller: a count byte, then token, type index and a
        /// four-byte value for each forced data item.
        /// </summary>
        public override bool QueryForces()
        {
            byte[] reply;
            if (!Command(NanoCommands.QueryForces, null, -1, out reply))
                return false;
            // Six bytes per forced item after the count byte: token, type index and a four-byte
            // value.
            if (reply.Length < 1 || reply.Length != 1 + reply[0] * 6)
                return Fail(NanoResponses.SizeMismatch);
            _ForceList.Clear();
            for (int i = 0; i < reply[0]; i++)
            {
                int offset = 1 + i * 6;
                var item = new NanoDataItemStatus();
                // FindItem reverses the token and type index into a type and logical index. A pair
                // no type produces makes the whole query fail.
                if (!FindItem(reply[offset], reply[offset + 1], out item.Type, out item.Index))
                    return Fail(NanoResponses.UnknownError);
                item.Forced = true;
                item.TCField = TCFields.None;
                item.Value = DataItem.ConvertInt32ToDataItemValueString(item.Type, DISubTypes.Integer, BitConverter.ToInt32(reply, offset + 2), false, true);
                _ForceList.Add(item);
            }
            return true;
        }

        /// <summary>
        /// Each item: token, type index, forced flag and a four-byte value; a cleared flag
        /// removes the force.
        /// </summary>
        public override bool ForceDataItems(NanoDataItemStatus[] forces)
        {
            // Each force entry carries a forced flag byte. When the flag is cleared, SendItems
            // sends 0 as the value.
            return SendItems(NanoCommands.ForceDataItem, forces, item => new byte[] { (byte)(item.Forced ? 1 : 0) }, true);
        }

        public override bool RemoveAllForces()
        {
            if (!Command(NanoCommands.RemoveAllForces, null, 0))
                return false;
            _ForceList.Clear();
            return true;
        }

        public override bool SetBitDataItems(NanoDataItemStatus[] bitItems)
        {
            // Bit items carry only a 1 or 0 byte derived from the item's value. No four-byte value
            // follows.
            return SendItems(NanoCommands.SetBitDataItems, bitItems, item => new byte[] { (byte)(ItemValue(item) != 0 ? 1 : 0) }, false);
        }

        /// <summary>
        /// Each item: token, type index, timer/counter field (0xFF for none) and a four-byte value.
        /// Only a timer/counter or HSC has fields; any other item is set itself, whatever TCField holds.
        /// </summary>
        public override bool SetValueDataItems(NanoDataItemStatus[] valueItems)
        {
            return SendItems(NanoCommands.SetValueDataItems, valueItems,
                item => new byte[] { item.TCField == TCFields.None || (item.Type != DITypes.DITMRCNTR && item.Type != DITypes.DIHSC) ? NoTCField : (byte)item.TCField }, true);
        }

        /// <summary>
        /// Builds a count byte, then per item the address, the bytes from extra, and, when
        /// withValue is set, a four-byte value. A value that cannot be converted fails before
        /// anything is sent.
        /// </summary>
        private bool SendItems(NanoCommands command, NanoDataItemStatus[] items, Func<NanoDataItemStatus, byte[]> extra, bool withValue)
        {
            var payload = new List<byte>();
            payload.Add((byte)items.Length);
            try
            {
                foreach (NanoDataItemStatus item in items)
                {
                    AddItemAddress(payload, item);
                    payload.AddRange(extra(item));
                    if (withValue)
                        payload.AddRange(BitConverter.GetBytes(item.Forced || command != NanoCommands.ForceDataItem ? ItemValue(item) : 0));
                }
            }
            catch (FormatException)
            {
                // A FormatException from value conversion is reported as NAK.
                return Fail(NanoResponses.NAK);
            }
            return Command(command, payload.ToArray(), 0);
        }

        private void AddItemAddress(List<byte> payload, NanoDataItemStatus item)
        {
            // Two bytes per item: the type's token and the type index for its logical index, both
            // from the compiler service.
            payload.Add(_CompilerService.GetTokenForType(item.Type));
            payload.Add(_CompilerService.GetTypeIndex(item.Type, item.Index));
        }

        /// <summary>
        /// A number is sent as it is; other text (the ON/OFF bit texts) is converted by the data
        /// item rules of its type.
        /// </summary>
        private static int ItemValue(NanoDataItemStatus item)
        {
            int value;
            if (string.IsNullOrEmpty(item.Value))
                return 0;
            // Parsed with invariant culture, so a value such as 1,000 or a decimal fails here and
            // goes to the type's own conversion.
            if (int.TryParse(item.Value, System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo, out value))
                return value;
            return DataItem.ConvertDataItemValueStringToInt32(item.Type, DISubTypes.None, item.Value);
        }

        /// <summary>
        /// Finds the data item type and logical index that encode to the given token and type index.
        /// </summary>
        private bool FindItem(byte token, byte typeIndex, out DITypes type, out int index)
        {
            // Searches every data item type. For each type whose token matches, it tries logical
            // indexes 0 to 255 and takes the first index that encodes to typeIndex.
            foreach (DITypes candidate in Enum.GetValues(typeof(DITypes)))
            {
                byte candidateToken;
                try
                {
                    candidateToken = _CompilerService.GetTokenForType(candidate);
                }
                catch (KeyNotFoundException)
                {
                    continue;
                }
                if (candidateToken != token)
                    continue;
                for (int i = 0; i < 256; i++)
                {
                    if (_CompilerService.GetTypeIndex(candidate, i) == typeIndex)
                    {
                        type = candidate;
                        index = i;
                        return true;
                    }
                }
            }
            type = default(DITypes);
            index = 0;
            return false;
        }

        private static string ItemKey(DITypes type, int index)
        {
            // Produces keys such as "DIHSC:3". The type name keeps equal indexes of different
            // types apart.
            return type + ":" + index;
        }
#endregion

#region Framing
        private bool Command(NanoCommands command, byte[] payload, int replyLength)
        {
            byte[] reply;
            return Command(command, payload, replyLength, out reply);
        }

        private bool Command(NanoCommands command, byte[] payload, int replyLength, out byte[] reply)
        {
            lock (_LinkLock)
            {
                // Errors is cleared for each command, so it reports only the latest failure.
                _Errors.Clear();
                return Transact(command, payload, App.Config_NormalTimeout, replyLength, out reply);
            }
        }

        /// <summary>
        /// Sends one command frame and reads its reply. replyLength is the payload length the
        /// reply must have, or -1 for any. On failure the matching NanoResponses text is added to
        /// Errors and what is left on the line is discarded.
        /// </summary>
        private bool Transact(NanoCommands command, byte[] payload, int timeout, int replyLength, out byte[] reply)
        {
            reply = null;
            lock (_LinkLock)
            {
                // A closed or missing port fails at once with ComPortError, without writing.
                if (_Port == null || !_Port.IsOpen)
                    return Fail(NanoResponses.ComPortError);
                payload = payload ?? new byte[0];
                byte sequence = ++_Sequence;
                // The frame is four header bytes, the payload and two CRC bytes, so a one-byte
                // payload makes a 7-byte frame.
                byte[] frame = new byte[payload.Length + 6];
                frame[0] = (byte)command;
                frame[1] = sequence;
                frame[2] = (byte)(payload.Length & 0xFF);
                frame[3] = (byte)(payload.Length >> 8);
                Array.Copy(payload, 0, frame, 4, payload.Length);
                // The CRC covers every frame byte except the two CRC bytes, and is stored low byte
                // first.
                ushort crc = ComputeCRC(frame, frame.Length - 2);
                frame[frame.Length - 2] = (byte)(crc & 0xFF);
                frame[frame.Length - 1] = (byte)(crc >> 8);

                try
                {
                    // Stale input is dropped before writing, so leftover bytes are not taken as
                    // the start of this reply.
                    _Port.DiscardInBuffer();
                    _Port.Write(frame, 0, frame.Length);
                }
                catch (Exception ex)
                {
                    Trace(command + " write: " + ex.Message);
                    return Fail(NanoResponses.TransmitError);
                }

                NanoResponses response = ReadReply(command, sequence, timeout, replyLength, out reply);
                if (response != NanoResponses.OK)
                {
                    Trace(command + " failed: " + response);
                    try
                    {
                        // Waits briefly for the rest of a bad or late reply to arrive, then
                        // discards it so the next command starts clean. Errors here are ignored.
                        Thread.Sleep(50);
                        _Port.DiscardInBuffer();
                    }
                    catch (Exception)
                    {
                    }
                    reply = null;
                    return Fail(response);
                }
                return true;
            }
        }

        private NanoResponses ReadReply(NanoCommands command, byte sequence, int timeout, int replyLength, out byte[] reply)
        {
            reply = null;
            // One deadline, at least 100 ms away, covers both the header and body reads.
            int deadline = Environment.TickCount + Math.Max(timeout, 100);
            byte[] header = new byte[ReplyHeaderLength];
            NanoResponses readResult = ReadExactly(header, 0, header.Length, deadline);
            if (readResult != NanoResponses.OK)
                return readResult;
            int length = header[3] | header[4] << 8;
            // The body is the payload length from header bytes 3 and 4, plus the two CRC bytes.
            byte[] rest = new byte[length + 2];
            readResult = ReadExactly(rest, 0, rest.Length, deadline);
            if (readResult != NanoResponses.OK)
                return readResult;

            byte[] whole = new byte[header.Length + rest.Length];
            header.CopyTo(whole, 0);
            rest.CopyTo(whole, header.Length);
            // The CRC is checked before any header field, so a corrupt frame is reported as
            // CRCError rather than a mismatch.
            if (ComputeCRC(whole, whole.Length - 2) != (ushort)(rest[length] | rest[length + 1] << 8))
                return NanoResponses.CRCError;
            if (header[0] != (byte)command)
                return NanoResponses.CmdMismatch;
            if (header[1] != sequence)
                return NanoResponses.SequenceError;
            // A non-OK code from the controller is returned as that NanoResponses value. A code
            // the enum does not define becomes UnknownError.
            if (header[2] != (byte)NanoResponses.OK)
                return Enum.IsDefined(typeof(NanoResponses), header[2]) ? (NanoResponses)header[2] : NanoResponses.UnknownError;
            // The length check applies only to OK replies, so error replies of any length report
            // their own code.
            if (replyLength >= 0 && length != replyLength)
                return NanoResponses.SizeMismatch;
            reply = new byte[length];
            Array.Copy(rest, reply, length);
            return NanoResponses.OK;
        }

        private NanoResponses ReadExactly(byte[] buffer, int offset, int count, int deadline)
        {
            while (count > 0)
            {
                // Read may return fewer bytes than asked for. The loop repeats with the remaining
                // time until count reaches 0 or the deadline passes.
                int remaining = deadline - Environment.TickCount;
                if (remaining <= 0)
                    return NanoResponses.TimeoutError;
                try
                {
                    _Port.ReadTimeout = remaining;
                    int read = _Port.Read(buffer, offset, count);
                    offset += read;
                    count -= read;
                }
                catch (TimeoutException)
                {
                    return NanoResponses.TimeoutError;
                }
                catch (Exception ex)
                {
                    Trace("read: " + ex.Message);
                    return NanoResponses.ComPortError;
                }
            }
            return NanoResponses.OK;
        }

        /// <summary>
        /// CRC-16 with polynomial 0xA001 and seed 0xFFFF, as used for the project image.
        /// </summary>
        private static ushort ComputeCRC(byte[] data, int count)
        {
            // Reflected CRC-16 with the same parameters as the Modbus RTU CRC. Each byte is XORed
            // into the low end, then each of 8 shifts right XORs in 0xA001 when the bit shifted
            // out was 1.
            ushort crc = 0xFFFF;
            for (int n = 0; n < count; n++)
            {
                crc ^= data[n];
                for (int i = 0; i < 8; i++)
                    crc = (ushort)(((crc & 0x0001) != 0) ? (crc >> 1) ^ 0xA001 : (crc >> 1));
            }
            return crc;
        }

        private bool Fail(NanoResponses response)
        {
            AddError(response);
            return false;
        }

        private void AddError(NanoResponses response)
        {
            // The resource key is built from the response name, for example
            // nanoLC_CommError_CRCError.
            _Errors.Add(Resources.Resources.ResourceManager.GetString("nanoLC_CommError_" + response, Resources.Resources.Culture));
        }

        private static void Trace(string message)
        {
            // Trace output is written only when nano communication tracing is enabled.
            if (Tracer.NanoComTraceEnabled)
                Tracer.NanoComTrace.TraceEvent(TraceEventType.Verbose, 0, "NanoCommSerial: " + message);
        }
#endregion
    }
}
