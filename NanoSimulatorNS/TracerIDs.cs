namespace NanoSimulatorNS
{
	/// <summary>
	/// Event IDs of the simulator's trace events.
	/// </summary>
	public enum TracerIDs
	{
		SimControl,
		SimTick,
		SimThread,
		Block
	}
}
