using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Data;
using System.Runtime.InteropServices;
using System.ComponentModel;


namespace NanoSimulatorNS
{
	public class TimerStartException : ApplicationException
	{
		public TimerStartException(string message) :
			base(message) {}
	}

	public class QueryPerfCounter {
	  private long start;
	  private long stop;
	  private long frequency;
	  private decimal multiplier = new decimal(1.0e9);
	  // Stopwatch reads the same high-resolution counter as kernel32, also where there is none.
	  private static bool QueryPerformanceCounter(out long lpPerformanceCount) {
	    lpPerformanceCount = System.Diagnostics.Stopwatch.GetTimestamp(); return true; }
	  private static bool QueryPerformanceFrequency(out long lpFrequency) {
	    lpFrequency = System.Diagnostics.Stopwatch.Frequency; return true; }

	  /// <summary>
	  /// The frequency is fixed for the counter, so it is read once. Construction fails with a
	  /// Win32Exception when no high-resolution counter is available.
	  /// </summary>
	  public QueryPerfCounter() {
	    if(!QueryPerformanceFrequency(out frequency))
	      throw new Win32Exception();
	  }
	  
	  public void Start() {
	    QueryPerformanceCounter(out start);
	  }
	  
	  public void Stop() {
	    QueryPerformanceCounter(out stop);
	  }
	  
	  /// <summary>
	  /// Returns nanoseconds per iteration, because the multiplier is 1e9. For example, 3,000,000
	  /// ticks at a frequency of 10,000,000 is 0.3 s, which gives 300,000,000 ns. Over 10
	  /// iterations that is 30,000,000 ns. Call Start and Stop first.
	  /// </summary>
	  public double Duration(int iterations) {
	    return ((stop - start) * (double)multiplier / frequency) / iterations;
	  }
	}

	public class StateChangeEventArgs : EventArgs
	{
		#region Envent State Administration

		private string _Message = "";

		//Constructors
		public StateChangeEventArgs() {}
		public StateChangeEventArgs(string message)
		{
			_Message = message;
		}

		public string Message
		{
			get {return _Message;}
			set {_Message = value;}
		}

		#endregion
	}

	public class FlowChartState
	{
		#region Flowchart State Administration

		//A FlowChart has all the states needed to execute a Flowchart of Blocks
		public NanoProject.FlowChart Flowchart;
		public List<BlockState> BlockStates;
		
		//Execution state
		public bool LastEnableState;       //Enbale state from last call to Execute
		public NanoProject.Blocks.BlockBase NextBlock;    //Next Block to execute
		public int NextBlockRow;           //Next execution block row in ListView
		public int NextBlockCol;

		//Wait Block Functionality
		public bool WaitBlockActive;
		public long WaitBlockAccumulator;
		public long WaitBlockPreset;
		public bool FirstScanAfterEasyTracReset;

		public int ScansFromLastReset;

		public FlowChartState(NanoProject.FlowChart flowchart)
		{
			//Copy from Flowchart
			Flowchart = flowchart;
			// BlockStates keeps the same order as Flowchart.Blocks, so index 0 is the first block.
			BlockStates = new List<BlockState>(Flowchart.Blocks.Count);

			//Initialize the BlockStates
			int blockNumber = -1;
			BlockState blockState;
			foreach(NanoProject.Blocks.BlockBase block in Flowchart.Blocks)
			{
				if(block.Number < blockNumber)	
				{
					throw new Exception("FlowChartState.FlowChartState: Blocks numbers are out of order.");
				}
				else
				{
					blockState = new BlockState(block);
					BlockStates.Add(blockState);
				}
			}

			//Initial execution state
			LastEnableState = false;
			NextBlock = null;
			WaitBlockAccumulator = 0;

			//Easy Tracker functionality
			FirstScanAfterEasyTracReset = true;
		}

		/// <summary>
		/// Needs at least one block, since BlockStates[0] is read. Execution restarts at the first
		/// block in list order.
		/// </summary>
		public void ResetState()
		{
			//Initial execution state
			NextBlock = BlockStates[0].Block;
			LastEnableState = false;

			//Reset the states of all blocks
			foreach(BlockState blockState in BlockStates)
			{
				blockState.ResetState();
			}
		}

		/// <summary>
		/// NextBlock is null until ResetState runs, so calling this earlier throws.
		/// </summary>
		public override string ToString()
		{
			return String.Format("'{0}' State (Order={1}, Enable={2}, Block={3}, ScanCount={4}",
				Flowchart.Name, Flowchart.ExecutionOrder, LastEnableState.ToString(), NextBlock.Number, ScansFromLastReset);
		}

		/// <summary>
		/// Clears only tracking data and the scan count. NextBlock, the wait timers and the block
		/// execution states are left as they are.
		/// </summary>
		public void ResetEasyTracStates()
		{
			//Reset the easy Tracker state of all blocks
			foreach(BlockState blockState in BlockStates)
				blockState.BlockTracking = 0;

			//Reset Easy Tracker functionality
			FirstScanAfterEasyTracReset = true;

			//Reset the scan count
			ScansFromLastReset = 0;
		}

		#endregion
	}
}
