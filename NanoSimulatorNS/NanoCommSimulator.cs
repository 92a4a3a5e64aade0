using System;
using System.Data;
using NanoBaseComm;
using NanoProject;
using NanoProject.Blocks;
using CysaTor;
using Utilities;

namespace NanoSimulatorNS
{
	/// <summary>
	/// The controller connection of the simulator: run/stop, status, data item values, forces,
	/// set bits and values, EasyTrac and flowchart status are answered from the running
	/// NanoSimulator, so the monitor and the editors work with it as with a controller.
	/// </summary>
	public class NanoCommSimulator : NanoComm
	{
		#region Member Variables
		private NanoSimulator _Simulator;
		private IProject _Project;
		private NanoEasyTracStatus[] _ActiveEasyTrac;
		#endregion

		#region Construction
		internal NanoCommSimulator(NanoSimulator simulator, IProject project, NanoDeviceTypes device)
			: base(device)
		{
			_Simulator = simulator;
			_Project = project;
			_ActiveEasyTrac = new NanoEasyTracStatus[MaxEasyTracSessions];
			for (int i = 0; i < _ActiveEasyTrac.Length; i++)
				_ActiveEasyTrac[i] = new NanoEasyTracStatus();
		}
		#endregion

		#region Properties
		public override int EasyTracSamplePeriod
		{
			get { return App.Config_EasyTracUpdateInterval; }
		}

		public override int DataItemUpdatePeriod
		{
			get { return App.Config_DataItemUpdateInterval; }
		}

		public override NanoEasyTracStatus[] ActiveEasyTrac
		{
			get { return _ActiveEasyTrac; }
		}

		/// <summary>
		/// The scan traces one flowchart at a time (ActiveEasyTracFlowchart[0]).
		/// </summary>
		public override int MaxEasyTracSessions
		{
			get { return 1; }
		}
		#endregion

		#region Connection and Status
		/// <summary>
		/// The simulator is always there: connecting reads the configuration, the project
		/// information and the status from the loaded project and the simulator.
		/// </summary>
		public override bool Connect(string connectionString)
		{
			base.Connect(connectionString);
			_Errors.ResetErrors();
			_Connected = true;
			_ConnectedDevice = _Device;
			_ConnectTickCount = DateTime.Now.Ticks;
			_NanoProjectInfo.GUID = _Project.GUID;
			_NanoProjectInfo.Name = _Project.Name;
			byte major;
			int minor;
			byte.TryParse(_Project.MajorVersion, out major);
			int.TryParse(_Project.MinorVersion, out minor);
			_NanoProjectInfo.MajorVersion = major;
			_NanoProjectInfo.MinorVersion = minor;
			_NanoProjectInfo.FlowchartCount = (byte)_Project.FlowCharts.Count;
			return QueryConfig() && QueryStatus();
		}

		public override void Disconnect()
		{
			_Connected = false;
		}

		public override bool QueryConfig()
		{
			_Configuration = _Project.Configuration;
			return true;
		}

		public override bool QueryStatus()
		{
			_NanoStatus.Mode = (_Simulator.ScanMode == ScanModes.Stopped) ? NanoModes.Stopped : NanoModes.Running;
			_NanoStatus.StoppedMode = NanoStoppedModes.None;
			return true;
		}

		public override bool QueryRevision()
		{
			return true;
		}

		public override bool SetPasswords(int password)
		{
			_NanoStatus.Password = (ushort)password;
			return true;
		}

		public override bool SetLockMode(int lockCode1, int lockCode2, NanoStatus.LockMode lockMode)
		{
			_NanoStatus.Locked = (lockMode == NanoStatus.LockMode.Lock);
			return true;
		}

		/// <summary>
		/// Running starts (or resumes) the scan, Stopped stops it; the simulator has no other mode.
		/// </summary>
		public override bool SetRunMode(NanoModes requestedMode)
		{
			switch (requestedMode)
			{
				case NanoModes.Running:
					_Simulator.Start();
					break;
				case NanoModes.Stopped:
					_Simulator.Stop();
					break;
				default:
					return false;
			}
			return QueryStatus();
		}

		public override bool QueryDateTime()
		{
			// The simulator runs on the PC clock.
			_NanoDateTime = DateTime.Now;
			return true;
		}

		/// <summary>
		/// The simulator reads the PC clock, which it does not set.
		/// </summary>
		public override bool SetDateTime(DateTime dateTime)
		{
			return false;
		}

		public override bool SetDebugOptions(uint debugOptions)
		{
			return true;
		}
		#endregion

		#region Project Transfer
		/// <summary>
		/// The simulator runs the project that is open, not a compiled image: it has no program
		/// memory to load, read back or clear, and no boot loader.
		/// </summary>
		public override bool DownloadProject(CompileBuffer compileBuf)
		{
			return false;
		}

		public override bool UploadProject(CompileBuffer compileBuf)
		{
			return false;
		}

		public override bool ClearProject()
		{
			return false;
		}

		public override bool SetBootLoadMode()
		{
			return false;
		}
		#endregion

		#region Flowchart Status and EasyTrac
		/// <summary>
		/// One entry per flowchart in execution order: its mode and the address of the block it
		/// runs next.
		/// </summary>
		public override bool QueryFlowchartStatus()
		{
			lock (_Simulator)
			{
				_NanoFlowchartStatus = new NanoFlowchartStatus[_Simulator.FlowchartStates.Count];
				for (int i = 0; i < _NanoFlowchartStatus.Length; i++)
				{
					FlowChartState fcState = _Simulator.FlowchartStates[i];
					BlockBase block = fcState.NextBlock ?? fcState.BlockStates[0].Block;
					_NanoFlowchartStatus[i].Mode = GetFlowchartMode(fcState);
					_NanoFlowchartStatus[i].Row = block.Row;
					_NanoFlowchartStatus[i].Col = block.Col;
				}
			}
			return true;
		}

		public override bool AddEasyTracFlowchart(int flowchartNumber)
		{
			lock (_Simulator)
			{
				_Simulator.ActiveEasyTracFlowchart[0] = flowchartNumber;
				_Simulator.FlowchartStates[flowchartNumber].ResetEasyTracStates();
			}
			_ActiveEasyTrac[0].FlowchartExecutionOrder = flowchartNumber;
			return true;
		}

		public override bool RemoveEasyTracFlowchart(int flowchartNumber)
		{
			lock (_Simulator)
			{
				if (_Simulator.ActiveEasyTracFlowchart[0] == flowchartNumber)
					_Simulator.ActiveEasyTracFlowchart[0] = -1;
			}
			if (_ActiveEasyTrac[0].FlowchartExecutionOrder == flowchartNumber)
				_ActiveEasyTrac[0].FlowchartExecutionOrder = -1;
			return true;
		}

		/// <summary>
		/// Packs the traced chart's block states as the editors read them: one byte per block
		/// number with Yes (bits 6-7), No (4-5), Flowchart (2-3) and Block (0-1) as EasyTracStates.
		/// With resetHistory the next query covers only the scans from now on.
		/// </summary>
		public override bool QueryEasyTracStatus(bool resetHistory)
		{
			NanoEasyTracStatus status = _ActiveEasyTrac[0];
			lock (_Simulator)
			{
				int order = _Simulator.ActiveEasyTracFlowchart[0];
				status.FlowchartExecutionOrder = order;
				if (order < 0 || order >= _Simulator.FlowchartStates.Count)
				{
					status.BlockCount = 0;
					return true;
				}
				FlowChartState fcState = _Simulator.FlowchartStates[order];
				BlockBase next = fcState.NextBlock ?? fcState.BlockStates[0].Block;
				status.Mode = GetFlowchartMode(fcState);
				status.Row = next.Row;
				status.Col = next.Col;
				status.BlockCount = Math.Min(fcState.BlockStates.Count, status.BlockStatus.Length);
				EasyTracStates chart = fcState.LastEnableState ? EasyTracStates.Always : EasyTracStates.Never;
				for (int i = 0; i < status.BlockCount; i++)
				{
					BlockState bs = fcState.BlockStates[i];
					EasyTracStates block = (EasyTracStates)(Math.Min(Math.Max(bs.BlockTracking, 0), 2) + 1);
					EasyTracStates yes = EasyTracStates.Never, no = EasyTracStates.Never;
					if (bs.BlockTracking > 0)
					{
						bool both = bs.YesBranchActive && bs.NoBranchActive;
						yes = bs.YesBranchActive ? (both ? EasyTracStates.Sometimes : EasyTracStates.Always) : EasyTracStates.Never;
						no = bs.NoBranchActive ? (both ? EasyTracStates.Sometimes : EasyTracStates.Always) : EasyTracStates.Never;
					}
					status.BlockStatus[i] = (byte)(((int)yes << 6) | ((int)no << 4) | ((int)chart << 2) | (int)block);
				}
				// While paused no scan adds to the history, so the last scan or step stays shown.
				if (resetHistory && _Simulator.ScanMode == ScanModes.Running)
					fcState.ResetEasyTracStates();
			}
			return true;
		}

		private static NanoFlowchartModes GetFlowchartMode(FlowChartState fcState)
		{
			if (!fcState.LastEnableState)
				return NanoFlowchartModes.Disabled;
			return fcState.WaitBlockActive ? NanoFlowchartModes.Waiting : NanoFlowchartModes.Enabled;
		}
		#endregion

		#region Data Items
		/// <summary>
		/// Every data item of the simulator can be read at any time, so there is nothing to select.
		/// </summary>
		public override bool SelectActiveDataItems(DataTable itemsDT)
		{
			return true;
		}

		public override bool QueryActiveDataItems(DataTable itemsDT)
		{
			GetLastValues(itemsDT);
			return true;
		}

		/// <summary>
		/// Writes the simulator's current value (and the preset of timers, counters, HSCs and
		/// outputs with a subtype) into the Value and Preset columns of each monitor row.
		/// </summary>
		public override void GetLastValues(DataTable itemsDT)
		{
			lock (_Simulator)
			{
				foreach (DataRow row in itemsDT.Rows)
				{
					DITypes type = (DITypes)row[(int)DebugTableColumns.DIType];
					DISubTypes subType = (DISubTypes)row[(int)DebugTableColumns.DISubType];
					int index = DataItem.GetLogicalIndex((string)row[(int)DebugTableColumns.Logical_ID]);
					if (!_Simulator.DIList.ContainsKey(type))
						continue;
					DataItemState state = _Simulator.DIList[type];
					if (!state.IsValueDataItem || type == DITypes.DIOUTPUT)
					{
						row[(int)DebugTableColumns.Value] = DataItem.ConvertInt32ToDataItemValueString(type, subType,
							state.TestBit(index, BitFields.ForceOrBitVal) ? 1 : 0, false, false);
						if (type == DITypes.DIOUTPUT && subType != DISubTypes.None)
							row[(int)DebugTableColumns.Preset] = DataItem.ConvertInt32ToDataItemValueString(type, subType,
								state.GetValue(index, ValueFields.Preset), true, false);
					}
					else if (type == DITypes.DITMRCNTR || type == DITypes.DIHSC)
					{
						row[(int)DebugTableColumns.Value] = DataItem.ConvertInt32ToDataItemValueString(type, subType,
							state.GetValue(index, ValueFields.Accumulator), false, false);
						row[(int)DebugTableColumns.Preset] = DataItem.ConvertInt32ToDataItemValueString(type, subType,
							state.GetValue(index, ValueFields.Preset), true, false);
					}
					else
					{
						row[(int)DebugTableColumns.Value] = DataItem.ConvertInt32ToDataItemValueString(type, subType,
							state.GetValue(index, ValueFields.NumVal), false, false);
					}
				}
			}
		}

		public override bool GetLastBitState(ExpressionOperand operand)
		{
			lock (_Simulator)
			{
				if (!_Simulator.DIList.ContainsKey(operand.DiType))
					return false;
				switch (operand.TCField)
				{
					case TCFields.Done:
						return _Simulator.GetRunTimeBit(operand.DiType, operand.LogicalIndex, BitFields.Done);
					case TCFields.Enable:
						return _Simulator.GetRunTimeBit(operand.DiType, operand.LogicalIndex, BitFields.Enabled);
					default:
						return _Simulator.GetRunTimeBit(operand.DiType, operand.LogicalIndex, BitFields.ForceOrBitVal);
				}
			}
		}

		public override int GetLastValue(ExpressionOperand operand)
		{
			lock (_Simulator)
			{
				return _Simulator.GetOperandValue(operand);
			}
		}

		public override int GetLastValue(DITypes diType, int diIndex, TCFields tcField)
		{
			lock (_Simulator)
			{
				return _Simulator.GetRunTimeValue(diType, diIndex, GetValueField(diType, tcField));
			}
		}

		/// <summary>
		/// Only a timer/counter or HSC has a preset and an accumulator; any other item's field is its value.
		/// </summary>
		private static ValueFields GetValueField(DITypes diType, TCFields tcField)
		{
			if (diType != DITypes.DITMRCNTR && diType != DITypes.DIHSC)
				return ValueFields.NumVal;
			switch (tcField)
			{
				case TCFields.Preset:
					return ValueFields.Preset;
				case TCFields.Accumulator:
					return ValueFields.Accumulator;
				default:
					return ValueFields.Accumulator;
			}
		}

		/// <summary>
		/// Turns bit items on or off. An input is also set in the I/O exchange, which the scan
		/// copies the inputs from.
		/// </summary>
		public override bool SetBitDataItems(NanoDataItemStatus[] bitItems)
		{
			lock (_Simulator)
			{
				foreach (NanoDataItemStatus item in bitItems)
				{
					if (!_Simulator.DIList.ContainsKey(item.Type))
					{
						_Errors.Add(item.Type.ToString());
						return false;
					}
					bool on = DataItem.ConvertDataItemValueStringToInt32(item.Type, DISubTypes.None, item.Value) != 0;
					_Simulator.SetRunTimeBit(item.Type, item.Index, BitFields.BitVal, on);
					if (item.Type == DITypes.DIINPUT)
						lock (_Simulator.IOExchange)
							_Simulator.IOExchange.Inputs[item.Index] = on;
				}
			}
			return true;
		}

		/// <summary>
		/// Sets values, or the preset or accumulator that TCField names. An analog input is also
		/// set in the I/O exchange, which the scan copies the analog inputs from.
		/// </summary>
		public override bool SetValueDataItems(NanoDataItemStatus[] valueItems)
		{
			lock (_Simulator)
			{
				foreach (NanoDataItemStatus item in valueItems)
				{
					if (!_Simulator.DIList.ContainsKey(item.Type) || !_Simulator.DIList[item.Type].IsValueDataItem)
					{
						_Errors.Add(item.Type.ToString());
						return false;
					}
					DataItem di = _Project.GetDataItem(item.Type, item.Index);
					DISubTypes subType = (di == null) ? DISubTypes.None : di.SubType;
					int value = DataItem.ConvertDataItemValueStringToInt32(item.Type, subType, item.Value);
					_Simulator.SetRunTimeValue(item.Type, subType, item.Index, GetValueField(item.Type, item.TCField), value);
					if (item.Type == DITypes.DIAIN)
						lock (_Simulator.IOExchange)
							_Simulator.IOExchange.AnalogInputs[item.Index] = value;
				}
			}
			return true;
		}
		#endregion

		#region Forces
		/// <summary>
		/// Forces inputs, outputs and flags (the bit items) to the given value, or unforces them (Forced false);
		/// a forced item keeps its forced value whatever the program or the inputs do.
		/// </summary>
		public override bool ForceDataItems(NanoDataItemStatus[] forces)
		{
			lock (_Simulator)
			{
				foreach (NanoDataItemStatus item in forces)
				{
					if (!_Simulator.TransientForceList.ContainsKey(item.Type)
						|| (_Simulator.DIList[item.Type].IsValueDataItem && item.Type != DITypes.DIOUTPUT))
					{
						_Errors.Add(item.Type.ToString());
						return false;
					}
					if (item.Forced)
					{
						bool on = DataItem.ConvertDataItemValueStringToInt32(item.Type, DISubTypes.None, item.Value) != 0;
						_Simulator.SetRunTimeBit(item.Type, item.Index, BitFields.ForceVal, on);
					}
					_Simulator.SetRunTimeBit(item.Type, item.Index, BitFields.Forced, item.Forced);
				}
			}
			return QueryForces();
		}

		public override bool RemoveAllForces()
		{
			lock (_Simulator)
			{
				_Simulator.RemoveAllForces();
			}
			return QueryForces();
		}

		/// <summary>
		/// Lists every forced item with its forced value.
		/// </summary>
		public override bool QueryForces()
		{
			_ForceList.Clear();
			lock (_Simulator)
			{
				foreach (DITypes type in _Simulator.TransientForceList.Keys)
				{
					DataItemState state = _Simulator.DIList[type];
					for (int i = 0; i < state.Count; i++)
					{
						if (!state.TestBit(i, BitFields.Forced))
							continue;
						NanoDataItemStatus item = new NanoDataItemStatus();
						item.Type = type;
						item.Index = i;
						item.Forced = true;
						item.TCField = TCFields.None;
						item.Value = DataItem.ConvertInt32ToDataItemValueString(type, DISubTypes.None,
							state.TestBit(i, BitFields.ForceVal) ? 1 : 0, false, false);
						_ForceList.Add(item);
					}
				}
			}
			return true;
		}
		#endregion
	}
}
