namespace NanoSimulatorNS
{
	/// <summary>
	/// Event IDs of the block evaluator's trace events.
	/// </summary>
	public enum DebuggerTraceID
	{
		Block = TracerIDs.Block
	}
}
