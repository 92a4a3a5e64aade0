using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using NanoProject;

namespace NanoSimulatorNS.UI
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="Windows generated code")]
	internal partial class AnalogIOPoint : UserControl
	{
		#region // Variables
		private DITypes _Type;

		/// <summary>
		/// Position of this point in _ValuesArray. It must be within that array's bounds.
		/// </summary>
		private int _Index;

		private int _Value;
		/// <summary>
		/// The current value of the point
		/// </summary>
		public int Value
		{
			get { return _Value; }
			set
			{
				_Value = value;
				if (_OutputLabel != null)
					_OutputLabel.Text = _Value.ToString();
			}
		} // end Value

		private Label _OutputLabel;

		private Boolean _InputActive;
		/// <summary>
		/// true if the user is currently using the up/down control to enter a value
		/// </summary>
		public Boolean InputActive
		{
			get { return _InputActive; }
		} // end InputActive

		private int[] _ValuesArray;
		#endregion

		#region // Constructor
		public AnalogIOPoint(
				DITypes type		//!< AnalogInput/AnalogOutput
				, int index			//!< 0..99
				, IOExchangeData ioExchange	//!< The exchange list being read/written by this instance
				, short min			//!< IP specific limits
				, short max			//!< IP specific limits
			)
		{
			InitializeComponent();

			this.Enabled = true;

			_Type = type;
			_Index = index;

			this.lblLogicalID.Text = DataItem.MakeLogicalID(_Type, _Index);

			if (_Type == DITypes.DIAIN)	// AI
			{
				// Assigned before the limits change. Setting Maximum or Minimum can clamp the
				// current value and raise ValueChanged, which writes into this array at _Index.
				_ValuesArray = ioExchange.AnalogInputs;
				NumericUpDown control = this.upDnValue;

				control.Maximum = max;
				control.Minimum = min;

				this.Controls.Add(control);
			}
			else // AO
			{	// AO is just the raw INT
// Read only, just display what IO communications said was the value.
				_ValuesArray = ioExchange.AnalogOutputs;
				this.upDnValue.Visible = false;
	 			Label control = new Label();
				control.TextAlign = ContentAlignment.MiddleLeft;
				control.Size = new System.Drawing.Size(60, 20);
				control.Location = new System.Drawing.Point(10, 20);
				control.Text = _Value.ToString();
				_OutputLabel = control;

				this.Controls.Add(control);
			}
		} // end constructor
		#endregion

		#region // Event Handlers
		private void upDnValue_MouseDown(object sender, MouseEventArgs e)
		{
			// Stays true until the value changes or focus leaves the control.
			_InputActive = true;	// They clicked the mouse on the control
		} // end upDnValue_MouseDown

		/// <summary>
		/// Moves the change in value to the IO exchange values list
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void upDnValue_ValueChanged(object sender, EventArgs e)
		{
			// Cast from decimal. The control keeps the value within the min to max limits given to
			// the constructor.
			_ValuesArray[_Index] = (int)upDnValue.Value;
			// A committed change ends the active input, the same as leaving the control.
			_InputActive = false;
		} // end upDnChanged

		private void upDnValue_Leave(object sender, EventArgs e)
		{
			_InputActive = false;
		} // end upDnValue_Leave
		#endregion
	} // end class AnalogIOPoint
}
