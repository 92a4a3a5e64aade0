using System.Windows.Forms;

namespace NanoSimulatorNS.UI
{
	/// <summary>
	/// Base of the simulator panels (controller base, operator display, I/O modules) that the
	/// simulator control refreshes and asks for an active data entry.
	/// </summary>
	internal abstract class SimulatorUI_ModuleBaseClass : UserControl
	{
		/// <summary>
		/// True while the panel takes a data entry from the keys or the keyboard.
		/// </summary>
		public abstract bool DataEntryActive { get; }

		/// <summary>
		/// Shows the simulator's current state.
		/// </summary>
		public abstract void UpdateUI();
	}
}
