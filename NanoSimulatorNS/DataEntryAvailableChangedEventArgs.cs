using System;

namespace NanoSimulatorNS
{
	/// <summary>
	/// Tells the listeners of an operator panel whether an entered data value is available.
	/// </summary>
	public class DataEntryAvailableChangedEventArgs : EventArgs
	{
		private bool _DataEntryAvailable;

		public DataEntryAvailableChangedEventArgs(bool dataEntryAvailable)
		{
			_DataEntryAvailable = dataEntryAvailable;
		}

		public bool DataEntryAvailable
		{
			get { return _DataEntryAvailable; }
		}
	}
}
