/*
 * Shows one digital point as a coloured panel with a logical ID label, bound to one bit of a
 * BitArray taken from the shared IOExchangeData. The colour depends on the point type, the enabled
 * flag and the cached state, and SetButtonColor repaints after every change. Clickable points
 * toggle their bit on mouse down and toggle it back on left-button release, so a left click acts
 * as a momentary push. The constructor builds an enabled point, while Setup builds one that stays
 * disabled until ButtonEnabled is set. UpdateOutput copies the bit back in for display.
 */
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace NanoSimulatorNS.UI
{
	/// <summary>
	/// displays one digital io point
	/// </summary>
	internal class DigitalIOPoint : System.Windows.Forms.UserControl
	{
		#region private fields
		private System.Windows.Forms.Panel pnlIOPoint;
		private System.Windows.Forms.Label lblLogicalID;
		//
		private NanoProject.DITypes _Type;
		/// <summary>
		/// Bit position inside _BitArray; BitArray indexing throws ArgumentOutOfRangeException when
		/// it is outside the array, which first shows on a mouse toggle or UpdateOutput.
		/// </summary>
		private int _Index;
		private bool _BitState;
		/// <summary>
		/// While false, the mouse handlers return without touching the bit and the panel shows the
		/// type's disabled colour.
		/// </summary>
		private bool _ButtonEnabled;
		//
		private BitArray _BitArray;
		//
		private System.ComponentModel.IContainer components = null;
		#endregion
		#region public properties
		public bool State
		{
			get { return _BitState;}
			set
			{
				// Assigning the state repaints at once, so callers never need to call
				// SetButtonColor themselves.
				_BitState = value;
				this.SetButtonColor();
			}
		}
		public bool ButtonEnabled
		{
			get { return _ButtonEnabled;}
			// Setting this does not repaint; the colour catches up on the next State assignment or
			// mouse toggle.
			set { _ButtonEnabled = value;}
		}
		#endregion
		#region constructors
		//
		// colors
		//
		Color Color_InputDisabled = System.Drawing.Color.DimGray;
		Color Color_InputOff = System.Drawing.Color.Gray;
		Color Color_InputOn = System.Drawing.Color.LightGreen;
		//
		Color Color_OutputDisabled = System.Drawing.Color.DimGray;
		Color Color_OutputOff = System.Drawing.Color.DarkRed;
		Color Color_OutputOn = System.Drawing.Color.Red;
		//
		Color Color_FKeyDisabled = System.Drawing.Color.DimGray;
		Color Color_FKeyOn = System.Drawing.Color.LightGreen;
		Color Color_FKeyOff = System.Drawing.Color.YellowGreen;
		//
		#region NanoSimulator DigitalIOPoints
		/// <summary>
		/// constructor for points defined in nano LC
		/// </summary>
		public DigitalIOPoint(NanoProject.DITypes type, int index, IOExchangeData ioExchange)
		{
			//
			// UI stuff
			//
			this.InitializeComponent();
			this.Enabled = true;
			//
			// save our properties
			// enabled always
			//
			_Type = type;
			_Index = index;
			_ButtonEnabled = true;
			// Only DIINPUT reads Inputs; every other type, FKeys included, is bound to Outputs
			// here, and only inputs get mouse handlers.
			if (_Type == NanoProject.DITypes.DIINPUT)
			{
				_BitArray = ioExchange.Inputs;
			}
			else
			{
				_BitArray = ioExchange.Outputs;
			}
			//
			this.lblLogicalID.Text = NanoProject.DataItem.MakeLogicalID(_Type, _Index);
			//
			// setup mouse handlers
			//
			if (type == NanoProject.DITypes.DIINPUT)
			{
				this.pnlIOPoint.MouseDown +=new MouseEventHandler(pnlIOPoint_MouseDown);
				this.pnlIOPoint.MouseUp +=new MouseEventHandler(pnlIOPoint_MouseUp);
			}
			//
			// set button color
			//
			this.SetButtonColor();
			//
		}
		#endregion
		#region NanoSimulatorUI DigitalIOPoints
		/// <summary>
		/// used by NanoSimulatorUI
		/// </summary>
		public void Setup(NanoProject.DITypes type, int index, IOExchangeData ioExchange)
		{
			//
			// UI stuff
			//
			InitializeComponent();
			//
			// save our properties
			//
			_Type = type;
			_Index = index;
			//
			// get our bit array 
			// may be disabled on creation
			// when we enter instr. 'select' dialog
			//
			_ButtonEnabled = false;
			// Any type not listed leaves _BitArray as it was.
			switch (_Type)
			{
				case NanoProject.DITypes.DIINPUT:
					_BitArray = ioExchange.Inputs;
					break;
				case NanoProject.DITypes.DIOUTPUT:
					_BitArray = ioExchange.Outputs;
					break;
				case NanoProject.DITypes.DIFKEY:
					_BitArray = ioExchange.FKeys;
					break;
			}
			//
			this.lblLogicalID.Text = NanoProject.DataItem.MakeLogicalID(_Type, _Index);
			//
			// setup mouse handlers
			//
			if (type == NanoProject.DITypes.DIINPUT || type == NanoProject.DITypes.DIFKEY)
			{
				// Function keys are clickable here as well, but with _ButtonEnabled false the
				// handlers do nothing until ButtonEnabled is set true.
				this.pnlIOPoint.MouseDown +=new MouseEventHandler(pnlIOPoint_MouseDown);
				this.pnlIOPoint.MouseUp +=new MouseEventHandler(pnlIOPoint_MouseUp);
			}
			//
			// set button color
			//
			this.SetButtonColor();
			//
		}
		#endregion
		#endregion
		#region public methods
		/// <summary>
		/// Copies the bound bit into State, which repaints the panel; it reads whichever array the
		/// point was bound to.
		/// </summary>
		public void UpdateOutput()
		{
			//
			// read from the output bit array
			//
			this.State = _BitArray[_Index];
		}
		#endregion
		#region protected/private methods
		private void SetButtonColor()
		{
			switch (_Type)
			{
				case NanoProject.DITypes.DIINPUT:
					if (!_ButtonEnabled)
					{
						this.pnlIOPoint.BackColor = Color_InputDisabled;
					}
					else
					{
						// Example: an enabled input whose bit is true shows LightGreen, and false
						// shows Gray.
						this.pnlIOPoint.BackColor = _BitState ? Color_InputOn : Color_InputOff;
					}
					break;
				case NanoProject.DITypes.DIOUTPUT:
					if (!_ButtonEnabled)
					{
						this.pnlIOPoint.BackColor = Color_OutputDisabled;
					}
					else
					{
						this.pnlIOPoint.BackColor = _BitState ? Color_OutputOn : Color_OutputOff;
					}
					break;
				case NanoProject.DITypes.DIFKEY:
					if (!_ButtonEnabled)
					{
						this.pnlIOPoint.BackColor = Color_FKeyDisabled;
					}
					else
					{
						this.pnlIOPoint.BackColor = _BitState ? Color_FKeyOn : Color_FKeyOff;
					}
					break;
			}
		}
		/// <summary>
		/// Toggles on a press of any mouse button and writes the new value straight into the shared
		/// bit array before repainting.
		/// </summary>
		private void pnlIOPoint_MouseDown(object sender, MouseEventArgs e)
		{
			if (!_ButtonEnabled)
			{
				return;
			}
			//
			// toggle state
			//
			_BitState = !_BitState;
			//
			// write to the bitarray
			//
			_BitArray[_Index] = _BitState;
			//
			// show
			//
			this.SetButtonColor();
		}
		/// <summary>
		/// Only a left release undoes the press, so a left click sets the bit and clears it again,
		/// while a right click leaves it toggled.
		/// </summary>
		private void pnlIOPoint_MouseUp(object sender, MouseEventArgs e)
		{
			if (!_ButtonEnabled)
			{
				return;
			}
			//
			// toggle again when the left button is released
			//
			if (e.Button == MouseButtons.Left)
			{
				_BitState = !_BitState;
				//
				// write to the bitarray
				//
				_BitArray[_Index] = _BitState;
				//
				// show
				//
				this.SetButtonColor();
			}
		}
		#endregion
		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DigitalIOPoint));
			this.pnlIOPoint = new System.Windows.Forms.Panel();
			this.lblLogicalID = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// pnlIOPoint
			// 
			this.pnlIOPoint.BackColor = System.Drawing.SystemColors.ControlDark;
			this.pnlIOPoint.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.pnlIOPoint, "pnlIOPoint");
			this.pnlIOPoint.Name = "pnlIOPoint";
			// 
			// lblLogicalID
			// 
			resources.ApplyResources(this.lblLogicalID, "lblLogicalID");
			this.lblLogicalID.Name = "lblLogicalID";
			// 
			// DigitalIOPoint
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlIOPoint);
			this.Controls.Add(this.lblLogicalID);
			this.Name = "DigitalIOPoint";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
