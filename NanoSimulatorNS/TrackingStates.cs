namespace NanoSimulatorNS
{
	/// <summary>
	/// EasyTrac tracking values of a block. A block run in this scan is raised to Next (the 3 that
	/// BlockState.ResetState and the start block get) and falls back to Current when the scan
	/// ends; each later scan without a run lowers it by one, down to NoTracking.
	/// </summary>
	public enum TrackingStates
	{
		NoTracking = 0,
		Current = 2,
		Next = 3
	}
}
