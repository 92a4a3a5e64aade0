/*
 * Simulates a controller scan cycle over a project's flowcharts. Initialize builds one state table
 * per data item type from the project, creates the IOExchangeData object that carries inputs,
 * outputs and forces to and from the emulator side, builds flowchart states in execution order and
 * starts a periodic multimedia timer. On each tick in Running mode, Scan snapshots the previous
 * state and advances timers, counters and outputs by the elapsed milliseconds. It then copies
 * inputs in from the exchange under its lock, processes HSCs, evaluates every flowchart block by
 * block and copies outputs back. Initialize must run before Start or Scan, because the tables, the
 * exchange and the flowchart states are created there.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using Utilities;
using NanoProject;
using NanoProject.Blocks;

namespace NanoSimulatorNS
{
	/// <summary>
	/// Each member is a single bit, so several can be combined in TraceLevel, and TraceTest reports
	/// whether any bit of a filter is enabled.
	/// </summary>
	[Flags]
	public enum TraceFlags : uint
	{
		None = 0x00000,
		Control = 0x00001,
		Prolog = 0x00002,
		Scan = 0x00004,
		AsyncCmd = 0x00008,
		Ticks = 0x00010,
		PacketInFromSim = 0x00020,
		PacketToSim = 0x00040,
		AsyncWriteFromSim = 0x00080,
		AsyncSettings = 0x00100,
		AsyncReadFromSim = 0x00200,
		AsyncData = 0x00400,
		ExpOld = 0x00800,
		Blocks = 0x01000,
		Recorder = 0x02000,
		Recorder2 = 0x04000,
		AsyncResponse = 0x10000,
	}
	/// <summary>
	/// The block evaluator receives this instance on every Evaluate call, so blocks read and write
	/// runtime values through the Get and Set methods below.
	/// </summary>
	public class NanoSimulator : IDisposable
	{
		private const byte NUL = (byte)'\0';
		private const byte ACK = 0x06;
		private const byte NAK = 0x15;
		// Index of F16, the key that tells the program an operator data entry is available.
		private const int MESSAGE_INPUT_FKEY = 15;

		/// <summary>
		/// Supplies the data item views, flowcharts and configuration that Initialize and Scan
		/// read.
		/// </summary>
		private NanoProject.IProject _Project = null;
		private BlockEvaluator _BlockEvaluator = null;

		/// <summary>
		/// Reset to zero by Initialize and by Start from Stopped, and incremented once per
		/// completed scan.
		/// </summary>
		private int _ScanCount = 0;                           // Count of Scans Done
		private ScanModes _ScanMode = ScanModes.Stopped;      // Current Scan Mode
		private QueryPerfCounter _PerformanceTimer = null;    // QueryPerfCounter Timer
		private MMTimer _ScanTimer = null;                    // Multimedia Timer
		/// <summary>
		/// Only used as the period when the timer is first created; a later Initialize stores a new
		/// interval but leaves an existing timer's period unchanged.
		/// </summary>
		private int _ScanTimerInterval = 50;                  // Time between Multimedia Timer Ticks
		private long _TickCount = 0;                          // Used for Tracing Purposes
		private IOExchangeData _IOExchange = null;            // Synchronizes I/O with Emulator
		/// <summary>
		/// In microseconds, computed as DateTime ticks divided by 10 because a tick is 100 ns; for
		/// example 10,000 ticks give 1,000 microseconds, or 1 ms.
		/// </summary>
		private long _TimeAtStart = 0, _TimeAtLastScan = 0;   // Time when Start/Stop pressed in Microseconds
		private int _MSecFromStart = 0, _MSecFromLastScan = 0;// Elapsed Time in MSec
		/// <summary>
		/// Re-entrancy guard: Scan returns at once while this is set, and its finally block clears
		/// it.
		/// </summary>
		private bool _ScanInProcess = false;
		private List<FlowChartState> _FlowchartStates = null;
		/// <summary>
		/// Four entries where -1 means none; only entry 0 is compared, against a flowchart's
		/// ExecutionOrder, in EvaluateFlowchart.
		/// </summary>
		private int[] _ActiveEasyTracFlowchart = null;
		/// <summary>
		/// Set when operator data entry becomes available and consumed at the start of the next
		/// Scan, which then clears F16.
		/// </summary>
		private bool _MessageInputReady = false;              // Operator Message Input Pending
		// Delegates

		public delegate void EndOfScanDelegate();
		/// <summary>
		/// Invoked after every completed scan and after Stop so that listeners can refresh their
		/// displays.
		/// </summary>
		public EndOfScanDelegate EndOfScan_Event = null;
		#region Simulator Specific Data Item States

		// Outputs, Inputs, Flags, FKeys are BitArrays
		private DataItemState _Inputs = null;
		private DataItemState _Outputs = null;
		private DataItemState _Flags = null;
		private DataItemState _FKeys = null;

		// Analog PointValue[i]
		private DataItemState _AnalogIns = null;

		// Analog Outputs: Values[O], bForced[o]
		private DataItemState _AnalogOuts = null;

		// Registers [Ci]
		private DataItemState _Registers = null;

		// Timers/Counters: Values[TC], Presets[TC], bForced[TC]
		private DataItemState _TmrCntrs = null;

		// HSCs: Values[H], bForced[o]
		private DataItemState _HSCs = null;

		// Generic DataItem Array added for use in Run Time Value Set/Get
		private SortedList<DITypes, DataItemState> _DIList = null;


		#endregion

		#region Transient Force Lists

		/// <summary>
		/// Holds force BitArrays from the exchange for inputs, outputs, flags and both analog types
		/// only, so SetRunTimeBit with the Forced field has an entry to write for those five types
		/// alone.
		/// </summary>
		private SortedList<DITypes, BitArray> _TransientForceList = null;
		#endregion

		/// <summary>
		/// For example, with TraceLevel at Scan (0x4), TraceTest(Scan | Blocks) masks to 0x4 and
		/// returns true, while TraceTest(Control) masks to 0 and returns false.
		/// </summary>
		public static bool TraceTest(TraceFlags filter)
		{
			return (filter & NanoSimulator.TraceLevel) != TraceFlags.None;
		}


		#region Read Only Properties

		public int ScanCount { get { return _ScanCount; } }
		public ScanModes ScanMode { get { return _ScanMode; } }

		public IOExchangeData IOExchange { get { return _IOExchange; } }
		public List<FlowChartState> FlowchartStates { get { return _FlowchartStates; } }
		/// <summary>
		/// EvaluateFlowchart reads index 0, so any array assigned here must have at least one
		/// element.
		/// </summary>
		public int[]  ActiveEasyTracFlowchart {get{ return _ActiveEasyTracFlowchart; } set { _ActiveEasyTracFlowchart = value; } }
		#endregion

		#region State Change Event handling
		private StateChangeEventHandler _StateChangeEvent = null;
		/// <summary>
		/// Synchronized accessors lock this instance, the same lock Scan holds, so adding or
		/// removing a handler waits for any scan in progress.
		/// </summary>
		public event StateChangeEventHandler StateChangeEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_StateChangeEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_StateChangeEvent -= value;
			}

		}
		/// <summary>
		/// Copies the delegate to a local so that a handler removed after the null check cannot
		/// cause a null call. The event argument carries the mode name, such as "Running".
		/// </summary>
		private void OnStateChangeEvent()
		{
			StateChangeEventHandler stateChangeEvent = _StateChangeEvent;
			StateChangeEventArgs e = new StateChangeEventArgs(ScanMode.ToString());

			if (stateChangeEvent != null)
			{
				stateChangeEvent(this, e);
			}
		}

		#endregion

		#region Indirect Access through DI

		/// <summary>
		/// Null until Initialize runs; afterwards keyed by the nine stored types, which is what the
		/// indexer-based Get and Set methods rely on.
		/// </summary>
		public SortedList<DITypes, DataItemState> DIList
		{
			get { return _DIList; }
		}

		internal SortedList<DITypes,BitArray> TransientForceList 
		{
			get { return _TransientForceList; }
		}

		#endregion

		/// <summary>
		/// Allocates no runtime state; Initialize must be called before any scan or accessor.
		/// </summary>
		internal NanoSimulator(NanoProject.IProject project)
		{
			_Project = project;
			_BlockEvaluator = new BlockEvaluator(_Project);
		}

		/// <summary>
		/// Flags, registers, timers, HSCs and FKeys are sized by the project's view counts, while
		/// inputs, outputs and analog channels use the fixed maxima in Limits.
		/// </summary>
		public void Initialize(int interval)
		{
			// State info arrays
			if (TraceTest(TraceFlags.Control))
				Tracer.SimulatorTrace.TraceEvent(System.Diagnostics.TraceEventType.Information, (int)TracerIDs.SimControl, "Initialize Simulator");

			_Flags = new DataItemState(DITypes.DIFLAG, _Project.GetDataItemView(DITypes.DIFLAG).Count);
			_Registers = new DataItemState(DITypes.DIREGISTER, _Project.GetDataItemView(DITypes.DIREGISTER).Count);
			_TmrCntrs = new DataItemState(DITypes.DITMRCNTR, _Project.GetDataItemView(DITypes.DITMRCNTR).Count);
			_HSCs = new DataItemState(DITypes.DIHSC, _Project.GetDataItemView(DITypes.DIHSC).Count);
			_FKeys = new DataItemState(DITypes.DIFKEY, _Project.GetDataItemView(DITypes.DIFKEY).Count);
			_Inputs = new DataItemState(DITypes.DIINPUT, NanoProject.Limits.Max_Inputs);
			_Outputs = new DataItemState(DITypes.DIOUTPUT, NanoProject.Limits.Max_Outputs);
			_AnalogIns = new DataItemState(DITypes.DIAIN, NanoProject.Limits.Max_AnalogIns);
			_AnalogOuts = new DataItemState(DITypes.DIAOUT, NanoProject.Limits.Max_AnalogOuts);

			// SortedList.Add throws on a duplicate key, and each type is added exactly once here.
			_DIList = new SortedList<DITypes, DataItemState>();
			_DIList.Add(DITypes.DIINPUT, _Inputs);
			_DIList.Add(DITypes.DIOUTPUT, _Outputs);
			_DIList.Add(DITypes.DIFLAG, _Flags);
			_DIList.Add(DITypes.DIFKEY, _FKeys);
			_DIList.Add(DITypes.DIAIN, _AnalogIns);
			_DIList.Add(DITypes.DIAOUT, _AnalogOuts);
			_DIList.Add(DITypes.DIREGISTER, _Registers);
			_DIList.Add(DITypes.DITMRCNTR, _TmrCntrs);
			_DIList.Add(DITypes.DIHSC, _HSCs);

			// Starts with no flowchart selected for EasyTrac stepping.
			_ActiveEasyTracFlowchart = new int[4];
			for (int i = 0; i < 4; i++)
				_ActiveEasyTracFlowchart[i] = -1;


			// Zero out all DataItems
			foreach (DataItemState dis in _DIList.Values)
				dis.ResetAll();

			// Create IO Exchange Data
			_IOExchange = new IOExchangeData(
				_Flags.Count,
				_Inputs.Count,
				_Outputs.Count,
				_AnalogIns.Count,
				_AnalogOuts.Count,
				_HSCs.Count,
				_FKeys.Count,
				_Project.Configuration.GetMaxDICount(DITypes.DIMESSAGE),
				8,
				4,
				20);
			// F16 is tied to the operator display, so data entry availability reaches the program
			// as a function key bit.
			_IOExchange.OperatorDisplay.DataEntryAvailableChangedEvent += new EventHandler<DataEntryAvailableChangedEventArgs>(DataEntryAvailable_ChangedEvent);

			// Create Transient Force List
			_TransientForceList = new SortedList<DITypes, BitArray>();
			_TransientForceList.Add(DITypes.DIINPUT, _IOExchange.InputForces);
			_TransientForceList.Add(DITypes.DIOUTPUT, _IOExchange.OutputForces);
			_TransientForceList.Add(DITypes.DIFLAG, _IOExchange.FlagForces);
			_TransientForceList.Add(DITypes.DIAIN, _IOExchange.AnalogInputForces);
			_TransientForceList.Add(DITypes.DIAOUT, _IOExchange.AnalogOutputForces);

			// Initialize Flowchart states
			_FlowchartStates = new List<FlowChartState>(_Project.FlowCharts.Count);
			// States are created in execution order, which is the order Scan evaluates them in.
			for(int i = 0; i < _Project.FlowCharts.Count; i++)
			{
				FlowChart fc = _Project.FlowchartRefForExecutionOrder(i);
				FlowChartState fcState = new FlowChartState(fc);
				_FlowchartStates.Add(fcState);
			}
			

			// Simulator state data
			_ScanMode = ScanModes.Stopped;
			_ScanCount = 0;
			_ScanInProcess = false;

			// Initialize misc variable
			_TickCount = 0;
			// Both start times are set here, so Start from Stopped keeps this value and measures
			// milliseconds from Initialize.
			_TimeAtStart = DateTime.Now.Ticks / 10;
			_TimeAtLastScan = _TimeAtStart;

			_MSecFromStart = 0;
			_MSecFromLastScan = 0;

			// Init Value and Preset Arrays from Where We Left Project
			DataRowView drv;
			DataItem di;
			// Flags[CR]
			for(int i=0; i < _Flags.Count; i++)
			{
				drv = _Project.GetDataItemView(DITypes.DIFLAG)[i];
				di = new DataItem(drv);
				// Only the retentive marks are loaded for flags and registers; their values stay
				// zeroed.
				_Flags.Retentive[i] = di.Retentive;
			}

			// Ci
			for(int i=0; i < _Registers.Count; i++)
			{
				drv = _Project.GetDataItemView(DITypes.DIREGISTER)[i];
				di = new DataItem(drv);
				_Registers.Retentive[i] = di.Retentive;
			}

			// TCi
			for(int i=0; i < _TmrCntrs.Count; i++)
			{
				drv = _Project.GetDataItemView(DITypes.DITMRCNTR)[i];
				di = new DataItem(drv);
				_TmrCntrs.Retentive[i] = di.Retentive;
				_TmrCntrs.SubType[i] = di.SubType;
				// The item's value string gives the preset, which is stored in the Preset field
				// rather than the running value.
				int preset = di.ConvertDataItemValueStringToInt32();
				_TmrCntrs.SetValue(i, ValueFields.Preset, preset);
			}

			// HSC
			for(int i=0; i < _HSCs.Count; i++)
			{
				drv = _Project.GetDataItemView(DITypes.DIHSC)[i];
				di = new DataItem(drv);
				_HSCs.Retentive[i] = di.Retentive;
				_HSCs.SubType[i] = di.SubType;
				int preset = di.ConvertDataItemValueStringToInt32();
				_HSCs.SetValue(i, ValueFields.Preset, preset);
			}

			// O(State/Retentive, SubType, Preset)
			for(int i=0; i < _Project.GetDataItemView(DITypes.DIOUTPUT).Count; i++)
			{
				drv = _Project.GetDataItemView(DITypes.DIOUTPUT)[i];
				di = new DataItem(drv);
				_Outputs.Retentive[i] = di.Retentive;
				_Outputs.SubType[i] = di.SubType;
				int preset = di.ConvertDataItemValueStringToInt32();
				_Outputs.SetValue(i, ValueFields.Preset, preset);
			}

			// Init TimeSpan Values
			_ScanTimerInterval = interval;

			// QueryPerfCounter
			if (_PerformanceTimer == null)
				_PerformanceTimer = new QueryPerfCounter();

			// Create Simulator Timer
			if (_ScanTimer == null)
			{
				_ScanTimer = new MMTimer();
				_ScanTimer.Tick += new System.EventHandler(TimerTick);
				_ScanTimer.Mode = MMTimerMode.Periodic;
				_ScanTimer.Period = _ScanTimerInterval;
				// The timer ticks from now on, but TimerTick only scans while the mode is Running.
				_ScanTimer.Start();
			}
		}

		/// <summary>
		/// F16 follows availability in both directions, but the pending flag is only ever set here;
		/// Scan clears it.
		/// </summary>
		private void DataEntryAvailable_ChangedEvent(object obj, DataEntryAvailableChangedEventArgs e)
		{
			_FKeys.SetBitValue(MESSAGE_INPUT_FKEY, BitFields.BitVal, e.DataEntryAvailable);
			if (e.DataEntryAvailable == true)
				_MessageInputReady = true;
		}

		/// <summary>
		/// Disposes the timer first so no further ticks arrive; TimerTick checks for a null timer
		/// before restarting it.
		/// </summary>
		public void Terminate()
		{
			if (TraceTest(TraceFlags.Control))
				Tracer.SimulatorTrace.TraceEvent(System.Diagnostics.TraceEventType.Information, (int)TracerIDs.SimControl, "Terminate Simulator");

			if (_ScanTimer != null)
			{
				_ScanTimer.Dispose();
				_ScanTimer = null;
			}
			Dispose();
		}


		public void Connect()
		{
		}

		public void Disconnect()
		{
		}


		#region Scan Mode Control Methods
		/// <summary>
		/// From Stopped this zeroes non-retentive outputs, flags, timers, HSCs and registers, while
		/// inputs, FKeys and analog values are left as they are. From Paused it only resumes, and
		/// in any other mode it does nothing.
		/// </summary>
		public void Start()
		{
			switch (_ScanMode)
			{
				case ScanModes.Stopped:
					// Re-initialize data in case we stopped due to a firmware assert
					_ScanCount = 0;
					_Outputs.ZeroAllNonRetentiveItems();
					_Flags.ZeroAllNonRetentiveItems();
					_TmrCntrs.ZeroAllNonRetentiveItems();
					_HSCs.ZeroAllNonRetentiveItems();
					_Registers.ZeroAllNonRetentiveItems();
					if (_TimeAtStart == 0)
						_TimeAtStart = DateTime.Now.Ticks / 10;
					if (TraceTest(TraceFlags.Control))
						Tracer.SimulatorTrace.TraceEvent(System.Diagnostics.TraceEventType.Information, (int)TracerIDs.SimControl, String.Format("{0,8}: Start Simulator", MSecFromStart()));
					_ScanMode = ScanModes.Running;
					OnStateChangeEvent();
					break;

				case ScanModes.Paused:
					_ScanMode = ScanModes.Running;
					OnStateChangeEvent();
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Flowchart states and the end-of-scan listeners are reset and notified even when the
		/// simulator was already stopped; the state-change event fires only on an actual change.
		/// </summary>
		public void Stop()
		{
			if (TraceTest(TraceFlags.Control))
				Tracer.SimulatorTrace.TraceEvent(System.Diagnostics.TraceEventType.Information, (int)TracerIDs.SimControl, String.Format("{0,8}: Stop Simulator", MSecFromStart()));

			switch (_ScanMode)
			{
				case ScanModes.Stopped:
					break;

				default:
					_ScanMode = ScanModes.Stopped;
					OnStateChangeEvent();
					break;
			}
			foreach (FlowChartState fcState in _FlowchartStates)
			{
				fcState.ResetState();
			}
			if (EndOfScan_Event != null)
				EndOfScan_Event();
		}

		public void Pause()
		{
			if (TraceTest(TraceFlags.Control))
				Tracer.SimulatorTrace.TraceEvent(System.Diagnostics.TraceEventType.Information, (int)TracerIDs.SimControl, String.Format("{0,8}: Pause Simulator", MSecFromStart()));

			switch (_ScanMode)
			{
				case ScanModes.Paused:
					break;

				default:
					_ScanMode = ScanModes.Paused;
					OnStateChangeEvent();
					break;
			}
		}

		/// <summary>
		/// Runs one scan on the caller's thread and leaves the mode Paused without raising
		/// StateChangeEvent for either mode change.
		/// </summary>
		public void SingleScan()
		{
			if (TraceTest(TraceFlags.Control))
				Tracer.SimulatorTrace.TraceEvent(System.Diagnostics.TraceEventType.Information, (int)TracerIDs.SimControl, String.Format("{0,8} Single Scan Simulator", MSecFromStart()));
			foreach (FlowChartState fcState in _FlowchartStates)
			{
				fcState.ResetEasyTracStates();
			}
			_ScanMode = ScanModes.SingleScan;
			Scan();
			_ScanMode = ScanModes.Paused;
		}

		/// <summary>
		/// The SingleStep mode makes EvaluateFlowchart advance the EasyTrac flowchart by one block
		/// only; other flowcharts still run a full pass.
		/// </summary>
		public void SingleStep()
		{
			if (TraceTest(TraceFlags.Control))
				Tracer.SimulatorTrace.TraceEvent(System.Diagnostics.TraceEventType.Information, (int)TracerIDs.SimControl, String.Format("{0,8} Single Scan Simulator", MSecFromStart()));
			foreach (FlowChartState fcState in _FlowchartStates)
			{
				fcState.ResetEasyTracStates();
			}
			_ScanMode = ScanModes.SingleStep;
			Scan();
			_ScanMode = ScanModes.Paused;
		}

		#endregion

		#region Simulator Timer Methods: TimerTick()

		/// <summary>
		/// The timer is stopped while the scan runs so ticks cannot overlap. It restarts
		/// afterwards, even after an exception, unless Terminate has already cleared it.
		/// </summary>
		private void TimerTick(object sender, System.EventArgs e)
		{
			try
			{
				_ScanTimer.Stop();
				_TickCount++;
				// Traces only every tenth tick to limit trace volume.
				if (TraceTest(TraceFlags.Ticks) && (_TickCount % 10) == 0)
					Tracer.SimulatorTrace.TraceEvent(System.Diagnostics.TraceEventType.Information, (int)TracerIDs.SimTick, String.Format("Simulator Timer Tick [{0,7}]", _TickCount));

				// Handle Run Mode
				if (_ScanMode == ScanModes.Running)
				{
					Scan();
				}

				if (_ScanTimer != null)
				{
					// Restart Timer
					_ScanTimer.Start();
				}
			}
			catch (Exception ex)
			{
				Tracer.SimulatorTrace.TraceEvent(System.Diagnostics.TraceEventType.Error, (int)TracerIDs.SimTick, ex.Message + "\n" + ex.StackTrace);
				Tracer.SimulatorTrace.Flush();
				if (_ScanTimer != null)
					_ScanTimer.Start();
			}
		}

		#endregion


		/// <summary>
		/// Order matters here: a pending data entry is cleared, state is snapshotted, timers and
		/// outputs advance, inputs are imported, HSCs and flowcharts run, and outputs are exported
		/// last.
		/// </summary>
		public void Scan()
		{
			if (_ScanInProcess)
				return;
			_ScanInProcess = true;
			try
			{
			_PerformanceTimer.Start();

			long elapsedMicroSec = 0;
			long stTicks = DateTime.Now.Ticks;
			elapsedMicroSec = stTicks / 10;
			// For example, with a start at 1,000,000 µs, a last scan at 1,200,000 µs and now
			// 1,250,000 µs, this gives 250 ms from start and 50 ms since the last scan.
			_MSecFromStart = (int)((elapsedMicroSec - _TimeAtStart) / 1000);
			_MSecFromLastScan = (int)((elapsedMicroSec - _TimeAtLastScan) / 1000);


			// Shares the instance lock with the synchronized event accessors.
			lock(this)
			{
				{
				if (_MessageInputReady)
					{
						_FKeys.ClearBit(MESSAGE_INPUT_FKEY, BitFields.BitVal); 
						_MessageInputReady = false;
					}
				// Snapshots must come before any processing so that previous-scan bits, such as
				// F16 below, are still available; analog values and registers are not snapshotted.
				_Inputs.SaveState();
				_Outputs.SaveState();
				_Flags.SaveState();
				_FKeys.SaveState();
				_TmrCntrs.SaveState();
				_HSCs.SaveState();


				// Timers, counters and outputs advance by the real elapsed time between scans, not
				// by the nominal timer period.
				_TmrCntrs.ProcessTmrCntrs(_MSecFromLastScan);
				_Outputs.ProcessOutputs(_MSecFromLastScan);

				// The exchange object is locked while its arrays are read, and again later while
				// outputs are written.
				lock(_IOExchange)
				{
					// Link Run Time Values/Bits
					//--------------------------
					// RemoteInputValue[x] - Remote via Packet, like AnalogInput
					_Inputs.CopyBitsFromArray(_IOExchange.Inputs, BitFields.BitVal);
					_FKeys.CopyBitsFromArray(_IOExchange.FKeys, BitFields.BitVal);
					_AnalogIns.CopyValuesFromArray(_IOExchange.AnalogInputs);

					// Special handling: F16 for msg receipt
					// Clear F16 when it stays On over two scans
					if (_FKeys.GetPreviousBit(MESSAGE_INPUT_FKEY, BitFields.BitVal) == true
						&& _FKeys.GetBit(MESSAGE_INPUT_FKEY, BitFields.BitVal) == true)
					{
						_IOExchange.FKeys[MESSAGE_INPUT_FKEY] = false;	//Clear Desire Off Value
						_FKeys.ClearBit(MESSAGE_INPUT_FKEY, BitFields.BitVal);
					}
				}
				
				// Process HSCs
				_HSCs.ProcessHSCs(_Project.Configuration.HSC, _Inputs, _Outputs);

				foreach (FlowChartState fcState in _FlowchartStates)
				{
					EvaluateFlowchart(fcState);
				}

				_ScanCount++;

				lock(_IOExchange)
				{
					// Link Run Time Values/Bits
					//--------------------------
					// Outputs - Local Output State
					_Outputs.CopyBitsToArray(_IOExchange.Outputs, BitFields.ForceOrBitVal);
					_AnalogOuts.CopyValuesToArray (_IOExchange.AnalogOutputs);
				}
				}
			}

			// The performance timer is only stopped and read when Scan tracing is on.
			if (TraceTest(TraceFlags.Scan))
			{
				_PerformanceTimer.Stop();
				double durationMS = _PerformanceTimer.Duration(1) / 1000000.0;
				// The long division happens before conversion, so 50,900 µs gives a delta of 50,
				// not 50.9.
				double delta = (elapsedMicroSec - _TimeAtLastScan) / 1000;
				Tracer.SimulatorTrace.TraceEvent(System.Diagnostics.TraceEventType.Information, (int)TracerIDs.SimThread, String.Format("Scan # {0,5} @ {1,08} (Delta: {2:f2}, Duration:{3:f3}", _ScanCount, _MSecFromStart, delta, durationMS));
			}

			// Updated after the scan so the next delta measures from this scan's start time.
			_TimeAtLastScan = elapsedMicroSec;

			if (EndOfScan_Event != null)
				EndOfScan_Event();
			}
			finally
			{
				_ScanInProcess = false;
			}
		}

		/// <summary>
		/// Block 0 is the enable test. While it is false, the flowchart is parked on block 0 and
		/// any wait is cancelled. When it turns true after being false, execution restarts at block
		/// 1. Blocks then run while each next block number is higher than the current one, so a
		/// jump backward ends the pass and resumes there on the next scan; for example 1→2→3→1 runs
		/// 1, 2 and 3, then stops with block 1 next.
		/// </summary>
		private void EvaluateFlowchart(FlowChartState fcState)
		{
			bool singleStep = false;
			// Check for EasyTrac in single step mode
			if (fcState.Flowchart.ExecutionOrder == _ActiveEasyTracFlowchart[0])
			{
				// Only the flowchart selected in entry 0 of the EasyTrac array is single-stepped.
				singleStep = _ScanMode == ScanModes.SingleStep;
				if (singleStep)
				{
					fcState.ResetEasyTracStates();
				}
			}

			fcState.BlockStates[0].BlockTracking = 3;
			fcState.BlockStates[0].NoBranchActive = false;
			if (_BlockEvaluator.Evaluate(fcState.BlockStates[0].Block, this) == false)
			{
				fcState.BlockStates[0].YesBranchActive = false;
				fcState.NextBlock = fcState.BlockStates[0].Block;
				fcState.LastEnableState = false;
				fcState.WaitBlockActive = false;
				return;
			}
			else
			{
				if (fcState.LastEnableState == false)
				{
					fcState.NextBlock = fcState.BlockStates[1].Block;
					fcState.LastEnableState = true;
				}
				fcState.BlockStates[0].YesBranchActive = true;
				BlockBase block;
				do
				{
					block = fcState.NextBlock;
					// Right after an EasyTrac reset a block's state is reset instead of having its
					// tracking count raised.
					if (fcState.FirstScanAfterEasyTracReset)
						fcState.BlockStates[block.Number].ResetState();
					else
						fcState.BlockStates[block.Number].BlockTracking++;
					Connection conn;
					// Eval Block and Determine Next Block to be tested
					if (block.Type != BlockTypes.Wait)
					{
						// A true result follows Yes on two-destination blocks and Out on others; a
						// false result follows No.
						if (_BlockEvaluator.Evaluate(block, this))
						{
							fcState.BlockStates[block.Number].YesBranchActive = true;
							conn = (block is TwoDestinationBlock)
								? block.Connections.Find(Connections.YesConnection)
								: block.Connections.Find(Connections.OutConnection);
							fcState.NextBlock = conn.DestBlock;

						}
						else
						{
							fcState.BlockStates[block.Number].NoBranchActive = true;
							conn = block.Connections.Find(Connections.NoConnection);
							fcState.NextBlock = conn.DestBlock;
						}
					}
					else
					{
						WaitBlock wb = (WaitBlock)block;
						bool waitTimeExpired = false;

						// The first visit only arms the wait and computes its preset. NextBlock
						// stays on the wait block, so the pass ends and time accumulates from the
						// next scan onward; with a 150 ms preset and 50 ms scans it expires on the
						// third scan after arming.
						if (fcState.WaitBlockActive == false)
						{
							// Show Tracing Stuff acquired at end of Wait
							if (TraceTest(TraceFlags.Blocks))
								Tracer.SimulatorTrace.TraceEvent(System.Diagnostics.TraceEventType.Information, (int)TracerIDs.Block,
									String.Format("Scan={0,3}, Wait Block @{1} ({2})", _ScanCount, wb.Address.ToString(), wb.ExpressionStr));

							fcState.WaitBlockActive = true;
							fcState.WaitBlockAccumulator = 0;
							waitTimeExpired = false;
							NanoProject.Blocks.ExpressionOperand op = wb.Expression.WaitTimeOperand;
							switch (op.DiType)
							{
								case NanoProject.DITypes.DICONSTANT:
									// For other operand types or subtypes, the preset keeps the
									// value already held by the flowchart state.
									switch (op.DiSubType)
									{
										case NanoProject.DISubTypes.HrsMinSec:
											int hours, min, sec;
											// Reads two digits at offsets 0, 3 and 6 and skips the
											// separators, so "01:02:03" gives 1000 × (3600 + 120 +
											// 3) = 3,723,000 ms. If any part fails to parse, the
											// preset is 0.
											if (Int32.TryParse(op.Value.Substring(0, 2), NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out hours))
												if (Int32.TryParse(op.Value.Substring(3, 2), NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out min))
													if (Int32.TryParse(op.Value.Substring(6, 2), NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out sec))
													{
														fcState.WaitBlockPreset = 1000 * (hours * 60 * 60 + min * 60 + sec);
														break;
													}
											fcState.WaitBlockPreset = 0;
											break;

										case NanoProject.DISubTypes.MSec:
											fcState.WaitBlockPreset = op.GetMSecValue();
											break;
									}
									break;

								case NanoProject.DITypes.DIREGISTER:
									switch (op.DiSubType)
									{
										case NanoProject.DISubTypes.HrsMinSec:
											int regVal = GetRunTimeValue(op.DiType, op.LogicalIndex, ValueFields.NumVal);
											// The register packs hours, minutes and seconds into
											// bytes, the same layout DICURRENTTIME produces;
											// 0x010203 also gives 3,723,000 ms.
											int hours = ((regVal >> 16) & 0xff);
											int min = ((regVal >> 8) & 0xff);
											int sec = (regVal & 0xff);
											fcState.WaitBlockPreset = 1000 * (hours * 60 * 60 + min * 60 + sec);
											break;

										case NanoProject.DISubTypes.MSec:
											fcState.WaitBlockPreset = GetRunTimeValue(op.DiType, op.LogicalIndex, ValueFields.NumVal);
											break;
									}
									break;
							}
						}
						else
						{
							// Add some time to accumulator
							fcState.WaitBlockAccumulator += _MSecFromLastScan;
							if (fcState.WaitBlockAccumulator >= fcState.WaitBlockPreset)
							{
								waitTimeExpired = true;
								fcState.WaitBlockActive = false;
								conn = wb.Connections.Find(Connections.OutConnection);
								fcState.NextBlock = conn.DestBlock;
							}
						}

						if (waitTimeExpired)
						{
							fcState.BlockStates[block.Number].YesBranchActive = true;
						}
						else
						{
							fcState.BlockStates[block.Number].NoBranchActive = true;
						}
					}
					// Moves the tracking marker from the block just evaluated to the next one, and
					// leaves the loop after a single block.
					if (singleStep)
					{
						fcState.BlockStates[block.Number].BlockTracking = (int)TrackingStates.NoTracking;
						fcState.BlockStates[fcState.NextBlock.Number].BlockTracking = (int)TrackingStates.Next;
					}

				} while (fcState.NextBlock.Number > block.Number && singleStep == false);
			}

			// Clear tracking flags from last block tracked
			foreach (BlockState bs in fcState.BlockStates)
			{
				// Counters at or above Current are lowered once per scan, so tracking marks fade
				// unless a block is visited again.
				if (bs.BlockTracking >= (int)TrackingStates.Current)
				{
					bs.BlockTracking--;
				}
			}
 
			// Ends the reset window after one scan and counts the scans since the last reset.
			fcState.FirstScanAfterEasyTracReset = false;
			fcState.ScansFromLastReset++;
		}

		/// <summary>
		/// Constants are parsed from their string on every call. Timers and HSCs return their
		/// accumulator, and other types return NumVal; bit-only types fall through to 0 in
		/// GetRunTimeValue.
		/// </summary>
		public int GetOperandValue(NanoProject.Blocks.ExpressionOperand operand)
		{
			switch (operand.DiType)
			{
				case NanoProject.DITypes.DICONSTANT:
					return NanoProject.DataItem.ConvertDataItemValueStringToInt32(operand.DiType, operand.DiSubType, operand.Value);
				case NanoProject.DITypes.DIHSC:
				case NanoProject.DITypes.DITMRCNTR:
					return GetRunTimeValue(operand.DiType, operand.LogicalIndex, ValueFields.Accumulator);
				default:
					return GetRunTimeValue(operand.DiType, operand.LogicalIndex, ValueFields.NumVal);
			}
		}


		internal bool GetRunTimeBit(DITypes diType, int index, BitFields field)
		{
			return (_DIList[diType].TestBit(index, field));
		}

		/// <summary>
		/// Types without a case, including DICONSTANT, return 0.
		/// </summary>
		internal int GetRunTimeValue(DITypes diType, int index, ValueFields field)
		{
			int value = 0;
			switch (diType)
			{
				case DITypes.DIREGISTER:
					value = _Registers.GetValue(index, field);
					break;

				case DITypes.DITMRCNTR:
					value = _TmrCntrs.GetValue(index, field);
					break;

				case DITypes.DIAIN:
					value = _AnalogIns.GetValue(index, field);
					break;

				case DITypes.DIAOUT:
					value = _AnalogOuts.GetValue(index, field);
					break;

				case DITypes.DIHSC:
					value = _HSCs.GetValue(index, field);
					break;

				case DITypes.DIMSGIN:	// Case of Operator Entry DataItem
					value = _IOExchange.OperatorDisplay.GetDataEntryValue(index);
					break;

				case DITypes.DICURRENTDATE:
					DateTime today = DateTime.Today;
					// Packs the year minus 2000, the month and the day into separate bytes, in the
					// same layout as the time below.
					value = ((today.Year - 2000) << 16) + (today.Month << 8) + today.Day;
					break;

				case DITypes.DICURRENTTIME:
					DateTime now = DateTime.Now;
					// For example, 13:05:09 gives (13 << 16) + (5 << 8) + 9 = 853,257.
					value = ((now.Hour) << 16) + ((now.Minute) << 8) + (now.Second);
					break;

				case DITypes.DICURRENTDOW:
					today = DateTime.Today;
					// DayOfWeek counts from Sunday = 0.
					value = (int)today.DayOfWeek;
					break;

				case DITypes.DICURRENTDOM:
					today = DateTime.Today;
					value = (today.Day);
					break;

				case DITypes.DICURRENTDOY:
					today = DateTime.Today;
					value = (today.DayOfYear);
					break;

				case DITypes.DICONSTANT:
					break;
			}

			return (value);
		}


		/// <summary>
		/// Looks up the project's item for the type and index, then formats it with the private
		/// overload.
		/// </summary>
		public string GetFormattedRunTimeValue(DITypes diType, int index)
		{
			DataItem di = _Project.GetDataItem(diType, index);
			return (GetFormattedRunTimeValue(di));
		}

		public string GetFormattedRunTimeValue(string logicalID)
		{
			DataItem di = _Project.GetDataItem(logicalID);
			return (GetFormattedRunTimeValue(di));
		}


		/// <summary>
		/// The subtype is not used; the value goes straight to the table for the type, which must
		/// be one of the nine stored types.
		/// </summary>
		internal void SetRunTimeValue(DITypes diType, DISubTypes subType, int index, ValueFields field, int value)
		{
			_DIList[diType].SetValue(index, field, value);
		}

		// Also Update Force Bits (Not Force Values, Done in Operator)
		internal void SetRunTimeBit(DITypes diType, int index, BitFields field, bool bVal)
		{
			// When the Forced field is written, the same bit is also written to the exchange's
			// transient force array for that type.
			_DIList[diType].SetBitValue(index, field, bVal);
			if (field == BitFields.Forced)
				_TransientForceList[diType][index] = bVal;
		}

		#region Force Processing Methods
		/// <summary>
		/// Clears forces in the five forceable tables and in the exchange, so both sides agree.
		/// </summary>
		public void RemoveAllForces()
		{
			_Inputs.ClearAllForces();
			_Outputs.ClearAllForces();
			_Flags.ClearAllForces();
			_AnalogIns.ClearAllForces();
			_AnalogOuts.ClearAllForces();
			_IOExchange.ClearAllForces();
		}

		#endregion

		#region Simulator Management Methods

		/// <summary>
		/// Static, so it applies to every instance; the default enables only per-scan timing
		/// traces.
		/// </summary>
		public static TraceFlags TraceLevel = TraceFlags.Scan;

		/// <summary>
		/// Computed from the current time, unlike _MSecFromStart, which only changes inside Scan.
		/// </summary>
		private int MSecFromStart()
		{
			return (int)((DateTime.Now.Ticks / 10 - _TimeAtStart) / 1000);
		}
		#endregion

		#region Runtime Data Item Access Routines

		/// <summary>
		/// Bits are shown as "On  " or "Off ", padded to four characters. Timers and HSCs show
		/// their accumulator, other values show NumVal, and types without a case return an empty
		/// string.
		/// </summary>
		private string GetFormattedRunTimeValue(DataItem di)
		{
			int iVal;
			string sVal = String.Empty;

			switch (di.Type)
			{
				case DITypes.DIINPUT:
				case DITypes.DIFLAG:
				case DITypes.DIOUTPUT:
					sVal = (_DIList[di.Type].TestBit(di.LogicalIndex, BitFields.BitVal) == true) ? "On  " : "Off ";
					break;
				case DITypes.DIAIN:
				case DITypes.DIAOUT:
				case DITypes.DIREGISTER:
					iVal = _DIList[di.Type].GetValue(di.LogicalIndex, ValueFields.NumVal);
					sVal = DataItem.ConvertInt32ToDataItemValueString(di.Type, di.SubType, iVal, false, true);
					break;
				case DITypes.DIHSC:
				case DITypes.DITMRCNTR:
					iVal = _DIList[di.Type].GetValue(di.LogicalIndex, ValueFields.Accumulator);
					sVal = DataItem.ConvertInt32ToDataItemValueString(di.Type, di.SubType, iVal, false, true);
					break;
				case DITypes.DICURRENTDOW:
					break;
				case DITypes.DICURRENTDOM:
					break;
				case DITypes.DICURRENTDOY:
					break;
			}
			return (sVal);
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Only drops state-change subscribers; the timer is released by Terminate.
		/// </summary>
		public void Dispose()
		{
			_StateChangeEvent = null;
		}
		#endregion

	}
}
