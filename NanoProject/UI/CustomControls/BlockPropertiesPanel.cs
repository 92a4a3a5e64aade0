/*
 * Edits one flowchart block's comment and its zero, one or two outgoing connections. Setup must
 * run first: it copies the block's state into pending fields and the controls. The destination
 * text boxes validate typed addresses on Leave or Return into pending destination blocks, and the
 * swap button toggles a pending Yes/No flag. SaveChanges then compares the pending values with the
 * block and applies the differences through the editor, recording undo steps, and sets the change
 * flags read by callers.
 */
#region UsingDirectives
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using NanoProject.Blocks;
using NanoProject.UI.Resources;
using NanoProject.UI.UndoRedo;
#endregion

namespace NanoProject.UI.CustomControls
{
	internal sealed class BlockPropertiesPanel : UserControl
	{
		#region FormDesignerInitializationCode
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.TextBox txtRightDestination;
		private System.Windows.Forms.Label lblBlockNumberValue;
		private System.Windows.Forms.GroupBox grpLeftDestination;
		private System.Windows.Forms.TextBox txtLeftDestination;
		private System.Windows.Forms.Label lblLeftDestination;
		private System.Windows.Forms.CheckBox chkLeftWaitOneScan;
		private System.Windows.Forms.Label lblBlockNumberLabel;
		private System.Windows.Forms.Label lblComments;
		private System.Windows.Forms.Label lblRightDestination;
		private System.Windows.Forms.RichTextBox rtbComments;
		private System.Windows.Forms.CheckBox chkRightWaitOneScan;
		private System.Windows.Forms.Button btnSwapYesNo;
		private System.Windows.Forms.GroupBox grpRightDestination;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BlockPropertiesPanel));
			this.txtRightDestination = new System.Windows.Forms.TextBox();
			this.lblBlockNumberValue = new System.Windows.Forms.Label();
			this.grpLeftDestination = new System.Windows.Forms.GroupBox();
			this.txtLeftDestination = new System.Windows.Forms.TextBox();
			this.lblLeftDestination = new System.Windows.Forms.Label();
			this.chkLeftWaitOneScan = new System.Windows.Forms.CheckBox();
			this.lblBlockNumberLabel = new System.Windows.Forms.Label();
			this.lblComments = new System.Windows.Forms.Label();
			this.lblRightDestination = new System.Windows.Forms.Label();
			this.rtbComments = new System.Windows.Forms.RichTextBox();
			this.chkRightWaitOneScan = new System.Windows.Forms.CheckBox();
			this.btnSwapYesNo = new System.Windows.Forms.Button();
			this.grpRightDestination = new System.Windows.Forms.GroupBox();
			this.grpLeftDestination.SuspendLayout();
			this.grpRightDestination.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtRightDestination
			// 
			this.txtRightDestination.AccessibleDescription = null;
			this.txtRightDestination.AccessibleName = null;
			resources.ApplyResources(this.txtRightDestination, "txtRightDestination");
			this.txtRightDestination.BackgroundImage = null;
			this.txtRightDestination.Font = null;
			this.txtRightDestination.Name = "txtRightDestination";
			this.txtRightDestination.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDestination_KeyDown);
			this.txtRightDestination.Leave += new System.EventHandler(this.txtDestination_Leave);
			// 
			// lblBlockNumberValue
			// 
			this.lblBlockNumberValue.AccessibleDescription = null;
			this.lblBlockNumberValue.AccessibleName = null;
			resources.ApplyResources(this.lblBlockNumberValue, "lblBlockNumberValue");
			this.lblBlockNumberValue.Font = null;
			this.lblBlockNumberValue.Name = "lblBlockNumberValue";
			// 
			// grpLeftDestination
			// 
			this.grpLeftDestination.AccessibleDescription = null;
			this.grpLeftDestination.AccessibleName = null;
			resources.ApplyResources(this.grpLeftDestination, "grpLeftDestination");
			this.grpLeftDestination.BackgroundImage = null;
			this.grpLeftDestination.BackColor = Color.FromArgb(192, 255, 192);
			this.grpLeftDestination.Controls.Add(this.txtLeftDestination);
			this.grpLeftDestination.Controls.Add(this.lblLeftDestination);
			this.grpLeftDestination.Controls.Add(this.chkLeftWaitOneScan);
			this.grpLeftDestination.Font = null;
			this.grpLeftDestination.Name = "grpLeftDestination";
			this.grpLeftDestination.TabStop = false;
			// 
			// txtLeftDestination
			// 
			this.txtLeftDestination.AcceptsReturn = true;
			this.txtLeftDestination.AccessibleDescription = null;
			this.txtLeftDestination.AccessibleName = null;
			resources.ApplyResources(this.txtLeftDestination, "txtLeftDestination");
			this.txtLeftDestination.BackgroundImage = null;
			this.txtLeftDestination.Font = null;
			this.txtLeftDestination.Name = "txtLeftDestination";
			this.txtLeftDestination.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDestination_KeyDown);
			this.txtLeftDestination.Leave += new System.EventHandler(this.txtDestination_Leave);
			// 
			// lblLeftDestination
			// 
			this.lblLeftDestination.AccessibleDescription = null;
			this.lblLeftDestination.AccessibleName = null;
			resources.ApplyResources(this.lblLeftDestination, "lblLeftDestination");
			this.lblLeftDestination.Font = null;
			this.lblLeftDestination.Name = "lblLeftDestination";
			// 
			// chkLeftWaitOneScan
			// 
			this.chkLeftWaitOneScan.AccessibleDescription = null;
			this.chkLeftWaitOneScan.AccessibleName = null;
			resources.ApplyResources(this.chkLeftWaitOneScan, "chkLeftWaitOneScan");
			this.chkLeftWaitOneScan.BackgroundImage = null;
			this.chkLeftWaitOneScan.Font = null;
			this.chkLeftWaitOneScan.Name = "chkLeftWaitOneScan";
			this.chkLeftWaitOneScan.UseVisualStyleBackColor = true;
			// 
			// lblBlockNumberLabel
			// 
			this.lblBlockNumberLabel.AccessibleDescription = null;
			this.lblBlockNumberLabel.AccessibleName = null;
			resources.ApplyResources(this.lblBlockNumberLabel, "lblBlockNumberLabel");
			this.lblBlockNumberLabel.Font = null;
			this.lblBlockNumberLabel.Name = "lblBlockNumberLabel";
			// 
			// lblComments
			// 
			this.lblComments.AccessibleDescription = null;
			this.lblComments.AccessibleName = null;
			resources.ApplyResources(this.lblComments, "lblComments");
			this.lblComments.Font = null;
			this.lblComments.Name = "lblComments";
			// 
			// lblRightDestination
			// 
			this.lblRightDestination.AccessibleDescription = null;
			this.lblRightDestination.AccessibleName = null;
			resources.ApplyResources(this.lblRightDestination, "lblRightDestination");
			this.lblRightDestination.Font = null;
			this.lblRightDestination.Name = "lblRightDestination";
			// 
			// rtbComments
			// 
			this.rtbComments.AccessibleDescription = null;
			this.rtbComments.AccessibleName = null;
			resources.ApplyResources(this.rtbComments, "rtbComments");
			this.rtbComments.BackgroundImage = null;
			this.rtbComments.Font = null;
			this.rtbComments.Name = "rtbComments";
			// 
			// chkRightWaitOneScan
			// 
			this.chkRightWaitOneScan.AccessibleDescription = null;
			this.chkRightWaitOneScan.AccessibleName = null;
			resources.ApplyResources(this.chkRightWaitOneScan, "chkRightWaitOneScan");
			this.chkRightWaitOneScan.BackgroundImage = null;
			this.chkRightWaitOneScan.Font = null;
			this.chkRightWaitOneScan.Name = "chkRightWaitOneScan";
			this.chkRightWaitOneScan.UseVisualStyleBackColor = true;
			// 
			// btnSwapYesNo
			// 
			this.btnSwapYesNo.AccessibleDescription = null;
			this.btnSwapYesNo.AccessibleName = null;
			resources.ApplyResources(this.btnSwapYesNo, "btnSwapYesNo");
			this.btnSwapYesNo.BackgroundImage = null;
			this.btnSwapYesNo.Font = null;
			this.btnSwapYesNo.Name = "btnSwapYesNo";
			this.btnSwapYesNo.UseVisualStyleBackColor = true;
			this.btnSwapYesNo.Click += new System.EventHandler(this.btnSwapYesNo_Click);
			// 
			// grpRightDestination
			// 
			this.grpRightDestination.AccessibleDescription = null;
			this.grpRightDestination.AccessibleName = null;
			resources.ApplyResources(this.grpRightDestination, "grpRightDestination");
			this.grpRightDestination.BackgroundImage = null;
			this.grpRightDestination.BackColor = Color.FromArgb(255, 192, 192);
			this.grpRightDestination.Controls.Add(this.txtRightDestination);
			this.grpRightDestination.Controls.Add(this.chkRightWaitOneScan);
			this.grpRightDestination.Controls.Add(this.lblRightDestination);
			this.grpRightDestination.Font = null;
			this.grpRightDestination.Name = "grpRightDestination";
			this.grpRightDestination.TabStop = false;
			// 
			// PropertiesUI
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.lblBlockNumberValue);
			this.Controls.Add(this.grpLeftDestination);
			this.Controls.Add(this.lblBlockNumberLabel);
			this.Controls.Add(this.lblComments);
			this.Controls.Add(this.rtbComments);
			this.Controls.Add(this.btnSwapYesNo);
			this.Controls.Add(this.grpRightDestination);
			this.Font = null;
			this.Name = "PropertiesUI";
			this.grpLeftDestination.ResumeLayout(false);
			this.grpLeftDestination.PerformLayout();
			this.grpRightDestination.ResumeLayout(false);
			this.grpRightDestination.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
		#endregion

		#region FormState
		/// <summary>
		/// The editor is used by SaveChanges to delete drawn connectors and to record undo steps.
		/// </summary>
		private NanoProject.UI.LogicEditor.FrmLogicEditorBase _FCE;
		private BlockBase _Block;
		/// <summary>
		/// Used to detect a leave toward OK and to raise OK when Return is pressed on a valid
		/// entry.
		/// </summary>
		private IDataItemValidation _IDataItemValidation;

		/// <summary>
		/// Both flags are set only by SaveChanges. A wait-state change sets the block's ChangesMade
		/// but neither flag.
		/// </summary>
		private bool _HasBlockChanges;
		private bool _HasConnectorChanges;
		public bool HasConnectorChanges { get { return _HasConnectorChanges; } }
		public bool HasBlockChanges { get { return _HasBlockChanges; } }
		public bool HasChanges { get { return this.HasConnectorChanges || this.HasBlockChanges; } }

		/// <summary>
		/// True when the left, clockwise group held the No connection at Setup. SaveChanges swaps
		/// the connections only if the current value differs from this one.
		/// </summary>
		private bool _InitialYesNoSwappedState;
		private bool _CurrentYesNoSwappedState;
		/// <summary>
		/// These are the same tints the designer gives the group boxes, e.g. 0xc0,0xff,0xc0 is
		/// 192,255,192 for Yes.
		/// </summary>
		private Color _YesColor;
		private Color _NoColor;

		/// <summary>
		/// Pending values for the left group, compared with the live connection in SaveChanges.
		/// </summary>
		private Connection _ClockwiseConnection;
		private BlockBase _ClockwiseDestBlock;
		private bool _ClockwiseWaitState;

		/// <summary>
		/// Pending values for the right group, filled only for blocks with two connections.
		/// </summary>
		private Connection _CounterClockwiseConnection;
		private BlockBase _CounterClockwiseDestBlock;
		private bool _CounterClockwiseWaitState;

		/// <summary>
		/// Set by txtDestination_Leave and read by the Return handler to decide whether to raise
		/// OK.
		/// </summary>
		private bool _EntryValid;
		#endregion

		#region Constructors
		public BlockPropertiesPanel()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			_HasBlockChanges = false;
			_HasConnectorChanges = false;
			_YesColor = Color.FromArgb(255, 0xc0, 0xff, 0xc0);
			_NoColor = Color.FromArgb(255, 0xff, 0xc0, 0xc0);
		}
		#endregion

		#region Events - Paint
		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// isOnline only disables the editing controls; the fields are filled either way. The wait
		/// checkboxes are hidden in both modes, so the wait states are carried through as read from
		/// each connection.
		/// </summary>
		public void Setup(BlockBase block, NanoProject.UI.LogicEditor.FrmLogicEditorBase editor, IDataItemValidation dataItemValidationInterface, bool isOnline)
		{
			this._Block = block;
			this._FCE = editor;
			this._IDataItemValidation = dataItemValidationInterface;

			if (isOnline)
			{
				grpLeftDestination.Enabled = false;
				grpRightDestination.Enabled = false;
				rtbComments.Enabled = false;
				btnSwapYesNo.Enabled = false;
			}
			lblBlockNumberValue.Text = FormatBlockAddress(_Block);

			//done for both online and offline modes
			chkLeftWaitOneScan.Visible = false;
			chkLeftWaitOneScan.TabStop = false;
			chkRightWaitOneScan.Visible = false;
			chkRightWaitOneScan.TabStop = false;

			//setup grpDestinations: set which are visible and which are enabled
			if (_Block.Connections == null)
				throw new Exception("PropertiesTab.Setup: Block has no connection collection");

			// The connection count picks the layout. Counts other than 0, 1 or 2 match no case, so
			// the groups keep their designer state.
			switch (_Block.Connections.Count)
			{
				case 0: //from a End Block, otherwise invalid
					grpLeftDestination.Visible = false;
					grpLeftDestination.Enabled = false;
					grpLeftDestination.TabStop = false;

					grpRightDestination.Visible = false;
					grpRightDestination.Enabled = false;
					grpRightDestination.TabStop = false;
					break;
				// The single connection goes into the left group as a neutral "Destination" with
				// no Yes/No tint.
				case 1: //OneDestinationBlock derived 
					//Right destination is not visible and left destination is not named
					grpRightDestination.Visible = false;
					grpRightDestination.Enabled = false;
					grpRightDestination.TabStop = false;

					//Swap is not visible
					btnSwapYesNo.Visible = false;
					btnSwapYesNo.Enabled = false;
					btnSwapYesNo.TabStop = false;

					//name the left destination Destination
					grpLeftDestination.Text = Resources.Resources.BlockDlgLabel_Destination;
					grpLeftDestination.BackColor = SystemColors.Control;

					//set up the single connection: type will always be OUT
					_ClockwiseConnection = _Block.Connections[0];
					// A single-destination block must have an Out connection; any other type
					// aborts Setup.
					if (_ClockwiseConnection.Type != ConnectionTypes.Out)
						throw new Exception("PropertiesTab.Setup: Connection for a single destination block is not of type 'Out'!");

					if (_ClockwiseConnection.DestBlock == null)
					{
						_ClockwiseDestBlock = null;
						_ClockwiseWaitState = _ClockwiseConnection.OneScanWait;
						this.txtLeftDestination.Text = string.Empty;
					}
					else
					{
						_ClockwiseDestBlock = _ClockwiseConnection.DestBlock;
						_ClockwiseWaitState = _ClockwiseConnection.OneScanWait;
						this.txtLeftDestination.Text = FormatBlockAddress(_ClockwiseConnection.DestBlock);
					}

					break;
				case 2: //TwoDestinationBlock derived
					//determine the order of the Yes/No
					if (_Block.Connections[1].SourceAnchor == Anchors.BlockRightSide)
					{
						// The second connection leaves the right side, so the first one is
						// clockwise and is shown in the left group.
						_ClockwiseConnection = _Block.Connections[0];
						_CounterClockwiseConnection = _Block.Connections[1];
					}
					else
					{
						_ClockwiseConnection = _Block.Connections[1];
						_CounterClockwiseConnection = _Block.Connections[0];
					}

					//set up the clockwise connection
					if (_ClockwiseConnection.DestBlock == null) //no destination block
					{
						_ClockwiseDestBlock = null;
						_ClockwiseWaitState = _ClockwiseConnection.OneScanWait;
						this.txtLeftDestination.Text = string.Empty;
					}
					else
					{
						_ClockwiseDestBlock = _ClockwiseConnection.DestBlock;
						_ClockwiseWaitState = _ClockwiseConnection.OneScanWait;
						this.txtLeftDestination.Text = FormatBlockAddress(_ClockwiseConnection.DestBlock);
					}

					//set up the counter clockwise connection
					if (_CounterClockwiseConnection.DestBlock == null) //no destination block
					{
						_CounterClockwiseDestBlock = null;
						_CounterClockwiseWaitState = _CounterClockwiseConnection.OneScanWait;
						this.txtRightDestination.Text = string.Empty;
					}
					else
					{
						_CounterClockwiseDestBlock = _CounterClockwiseConnection.DestBlock;
						_CounterClockwiseWaitState = _CounterClockwiseConnection.OneScanWait;
						this.txtRightDestination.Text = FormatBlockAddress(_CounterClockwiseConnection.DestBlock);
					}

					//Left destination box contains the Yes destination connection
					//left group contains the clockwise connection; this connection could be yes or no type
					if (_ClockwiseConnection.Type == ConnectionTypes.Yes)
					{
						// The left group already holds Yes, so the layout starts unswapped.
						_InitialYesNoSwappedState = false;
						this.grpLeftDestination.Text = Resources.Resources.BlockDlgLabel_Yes;
						this.grpLeftDestination.BackColor = _YesColor;
						this.grpRightDestination.Text = Resources.Resources.BlockDlgLabel_No;
						this.grpRightDestination.BackColor = _NoColor;
					}
					else
					{
						_InitialYesNoSwappedState = true;
						this.grpLeftDestination.Text = Resources.Resources.BlockDlgLabel_No;
						this.grpLeftDestination.BackColor = _NoColor;
						this.grpRightDestination.Text = Resources.Resources.BlockDlgLabel_Yes;
						this.grpRightDestination.BackColor = _YesColor;
					}
					// Current starts equal to initial, so an even number of swap clicks, e.g. two,
					// leads to no swap on save.
					_CurrentYesNoSwappedState = _InitialYesNoSwappedState;
					break;
			}

			//setup other controls
			rtbComments.Text = _Block.Comments;
		}

		/// <summary>
		/// Steps run in order: comment, clockwise connection, counter-clockwise connection, Yes/No
		/// swap. It relies on Setup having filled the connection fields and on the text boxes
		/// having passed validation.
		/// </summary>
		public void SaveChanges() //assumes valid data
		{
			//Block Properties ---------------------
			if (rtbComments.Text != _Block.Comments)
			{
				_Block.Comments = rtbComments.Text;
				_HasBlockChanges = true;
				_Block.ChangesMade = true;
			}

			//Connector Properties ---------------------
			if (_Block is NoDestinationBlock) //from a block that has no connectors, exit
				return;

			//Connector Properties: Clockwise Connection, which will exist for 1 and 2 destination blocks
			if (_ClockwiseDestBlock != _ClockwiseConnection.DestBlock) //Disconnect and reconnect in new position
			{
				// A connection still attached at a drawn anchor has its connector removed and its
				// DestAnchor cleared before it is re-pointed.
				if (_ClockwiseConnection.DestAnchor != Anchors.None)
				{
					_FCE.DeleteConnector(_Block.Address, _ClockwiseConnection.SourceAnchor);
					_ClockwiseConnection.DestAnchor = Anchors.None;
				}

				// The undo step is recorded while the connection still holds its old destination,
				// before UpdateConnection changes it.
				_FCE.Recorder.RecordConnectionStep(NanoProject.UI.UndoRedo.RecorderStepActions.Change, _Block, _ClockwiseConnection);

				// The pending block is null when the text box was left blank.
				_Block.UpdateConnection(_ClockwiseConnection.Type, _ClockwiseDestBlock);
				_HasConnectorChanges = true;
				_Block.ChangesMade = true;
			}

			if (_ClockwiseConnection.OneScanWait != _ClockwiseWaitState)
			{
				_ClockwiseConnection.OneScanWait = _ClockwiseWaitState;
				_Block.ChangesMade = true;
			}

			//no more connectors if we are a 1 destination block
			if (_Block is OneDestinationBlock)
				return;

			//Connector Properties: Counter Clockwise Connection
			if (_CounterClockwiseDestBlock != _CounterClockwiseConnection.DestBlock) //Disconnect and reconnect in new position
			{
				// Same disconnect, record and update sequence as for the clockwise connection.
				if (_CounterClockwiseConnection.DestAnchor != Anchors.None)
				{
					_FCE.DeleteConnector(_Block.Address, _CounterClockwiseConnection.SourceAnchor);
					_CounterClockwiseConnection.DestAnchor = Anchors.None;
				}

				_FCE.Recorder.RecordConnectionStep(NanoProject.UI.UndoRedo.RecorderStepActions.Change, _Block, _CounterClockwiseConnection);

				_Block.UpdateConnection(_CounterClockwiseConnection.Type, _CounterClockwiseDestBlock);
				_HasConnectorChanges = true;
				_Block.ChangesMade = true;
			}

			if (_CounterClockwiseConnection.OneScanWait != _CounterClockwiseWaitState)
			{
				_CounterClockwiseConnection.OneScanWait = _CounterClockwiseWaitState;
				_Block.ChangesMade = true;
			}

			//check for Yes/No swapped states
			if (_InitialYesNoSwappedState != _CurrentYesNoSwappedState)	//user has swapped connections
			{
				// The swap is recorded before Connections.SwapYesNo runs, so the step is logged
				// before the connections change.
				_FCE.Recorder.RecordBlockStep(RecorderStepActions.SwapYesNo, _Block);

				//Types of the connections object are as found in the block's class definition.
				//Swapping the connections  makes the clockwise connection as the Yes connection again.
				_Block.Connections.SwapYesNo();

				_HasBlockChanges = true;
				_Block.ChangesMade = true;
			}
		}
		/// <summary>
		/// Builds the column name plus the zero-based row offset by Limits.FirstRow, padded to two
		/// digits. For example, Col 1 with a row sum of 5 gives ColumnNames.Items[1] followed by
		/// "05". Columns outside 0–4 give "???". txtDestination_Leave parses this form back.
		/// </summary>
		public string FormatBlockAddress(BlockBase block)
		{
			switch (block.Col)
			{
				case 0: return string.Format("{0}{1:d2}", ColumnNames.Items[0], block.Row + Limits.FirstRow);
				case 1: return string.Format("{0}{1:d2}", ColumnNames.Items[1], block.Row + Limits.FirstRow);
				case 2: return string.Format("{0}{1:d2}", ColumnNames.Items[2], block.Row + Limits.FirstRow);
				case 3: return string.Format("{0}{1:d2}", ColumnNames.Items[3], block.Row + Limits.FirstRow);
				case 4: return string.Format("{0}{1:d2}", ColumnNames.Items[4], block.Row + Limits.FirstRow);
				default: return "???";
			}
		}
		#endregion

		#region Events - Destinations txtBox
		//this event handler applies to the txtLeftDestination and txtRightDestination textbox controls
		private void txtDestination_KeyDown(object sender, KeyEventArgs e)
		{
			// Return runs the same validation as leaving the box, then triggers OK only if the
			// entry passed.
			if (e.KeyCode == Keys.Return)
			{
				txtDestination_Leave(sender, new EventArgs());
				if (_EntryValid)
				{
					_IDataItemValidation.OK_Click_Callback(sender, null);
				}
			}
		}

		//this event handler applies to the txtLeftDestination and txtRightDestination textbox controls
		private void txtDestination_Leave(object sender, EventArgs e)
		{
			//if lostfocus to OK button, we are preparing to close
			if (DataItemValidation.IsUnValidatedLeaveOK(_IDataItemValidation, this))
				return;

			// It is reset here so that every rejecting return below leaves it false. The early
			// return above keeps its previous value.
			_EntryValid = false;
			TextBox control = (TextBox)sender;
			// Trimming first means a box with only spaces counts as blank.
			control.Text = control.Text.Trim();

			//blank spec means no connection to the indicated anchor; this is OK.
			if (control.Text.Length == 0)
			{
				// A blank box clears the pending destination for whichever box raised the event,
				// chosen by control name.
				if (control.Name == "txtLeftDestination")
				{
					_ClockwiseDestBlock = null;
					_EntryValid = true;
					return;
				}
				else // control.Name => "txtRightDestination"
				{
					_CounterClockwiseDestBlock = null;
					_EntryValid = true;
					return;
				}
			}

			// Converting to upper case lets a lower-case column letter match.
			control.Text = control.Text.ToUpper();

			//string format check
			#region determine which column was entered
			int col;
			// The first character is compared with each of the five column names. The blank case
			// has already returned, so Substring(0, 1) always has a character.
			if (control.Text.Substring(0, 1) == ColumnNames.Items[0])
			{
				col = 0;
			}
			else if (control.Text.Substring(0, 1) == ColumnNames.Items[1])
			{
				col = 1;
			}
			else if (control.Text.Substring(0, 1) == ColumnNames.Items[2])
			{
				col = 2;
			}
			else if (control.Text.Substring(0, 1) == ColumnNames.Items[3])
			{
				col = 3;
			}
			else if (control.Text.Substring(0, 1) == ColumnNames.Items[4])
			{
				col = 4;
			}
			else
			{
				//text box content not valid
				MessageBox.Show(Resources.Resources.Error_BlockEdit_InvalidNanoBlockAddress, Resources.Resources.MsgBox_DestinationProperty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				// Focus returns to the box so the user stays on the invalid entry.
				control.Focus();
				return;
			}
			#endregion

			#region determine which row was entered
			int row;
			// The rest of the text is parsed as an invariant integer; NumberStyles.Integer also
			// accepts surrounding spaces and a sign.
			if (!int.TryParse(control.Text.Substring(1), NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out row))
			{
				MessageBox.Show(Resources.Resources.Error_BlockEdit_InvalidNanoBlockAddress, Resources.Resources.MsgBox_DestinationProperty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				control.Focus();
				return;
			}
			#endregion

			//syntax check should be OK to make address from this data
			BlockAddress address = new BlockAddress(row - Limits.FirstRow, col);
			// The typed row is shifted back by Limits.FirstRow before lookup; a null result means
			// no block is at that address.
			BlockBase block = _Block.FlowChart.BlockReferenceForAddress(address);

			//block at address must exist
			if (block == null)
			{
				MessageBox.Show(string.Format(Resources.Resources.Error_BlockEdit_BlockDoesNotExist, control.Text), Resources.Resources.MsgBox_DestinationProperty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				control.Focus();
				return;
			}

			//block at address must not be a Enable block
			if (block.Type == BlockTypes.Enable)
			{
				// Enable blocks are refused as destinations.
				MessageBox.Show(string.Format(Resources.Resources.Error_BlockEdit_EnableAsDestination, control.Text), Resources.Resources.MsgBox_DestinationProperty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				control.Focus();
				return;
			}

			//OK, accept the destination block reference and update the text box display
			if (control.Name == "txtLeftDestination")
				_ClockwiseDestBlock = block;
			else // control.Name => "txtRightDestination"
				_CounterClockwiseDestBlock = block;
			// Only entries that pass every check reach here and update a pending destination.
			_EntryValid = true;
		}
		#endregion

		#region Events - Swap Yes/No Buttons
		private void btnSwapYesNo_Click(object sender, EventArgs e)
		{
			// Only the pending flag and the group labels and colours change here; the block is
			// untouched until SaveChanges.
			_CurrentYesNoSwappedState = !_CurrentYesNoSwappedState;

			if (_CurrentYesNoSwappedState == true)
			{
				//left button represents a No destination, so color is red
				grpLeftDestination.Text = Resources.Resources.BlockDlgLabel_No;
				grpLeftDestination.BackColor = _NoColor;

				//right button represents a Yes destination, so color is green
				grpRightDestination.Text = Resources.Resources.BlockDlgLabel_Yes;
				grpRightDestination.BackColor = _YesColor;
			}
			else
			{
				//left button represents a Yes destination, so color is green
				grpLeftDestination.Text = Resources.Resources.BlockDlgLabel_Yes;
				grpLeftDestination.BackColor = _YesColor;

				//right button represents a No destination, so color is red
				grpRightDestination.Text = Resources.Resources.BlockDlgLabel_No;
				grpRightDestination.BackColor = _NoColor;
			}
		}
		#endregion

	}
}
