/*
 * Asks the user for a flow chart cell address, made of a column name followed by a row number, or
 * for a block number from 0 to 999 when that option is allowed. The result is exposed through
 * Result, GoToCell and GoToBlock. Setup must run before the form is shown, since Load builds the
 * range label from the limits that Setup stores. btnOK_Click does all the validation. On bad input
 * it shows a warning and keeps the dialog open with the text selected, and only a valid entry sets
 * Result to OK and closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using NanoProject.UI.LogicEditor;
using NanoProject.Blocks;


namespace NanoProject.UI
{
	/// <summary>
	/// An object of this class is displayed by Goto Cell menu item of
	/// the Logic Editor menu. The following functions of this class are
	/// referenced publically:
	///   - DlgGotoCell, constructor
	///   - Setup: Initializes the dialog
	///   - Result: DialogResult: Indicates if the user clicked OK or Cancel
	///   - GoToCell: BlockAddress: As selected by the user
	///   - GoToBlock: int: Block number as selected by the user, or -1
	///   
	/// </summary>
	/// <remarks></remarks>
	internal sealed class DlgGotoCell : Form
	{
		private FrmLogicEditorBase _Host;
		private FlowChart _FlowChart;
		/// <summary>
		/// OK only once a valid cell or block has been accepted; any other way of closing leaves
		/// Cancel.
		/// </summary>
		private DialogResult _Result;
		/// <summary>
		/// Zero-based column and row of the chosen cell; it stays BlockAddress.None until a cell is
		/// accepted.
		/// </summary>
		private BlockAddress _GoToCell;
		private int _GoToBlock;
		private int _MaxRowNumber;
		private int _MaxColNumber;
		private bool _AllowBlockNumbers;

		private IContainer components;
		private Button btnOK;
		private Button btnCancel;
		private GroupBox grpBox;
		private TextBox txtGoto;
		private Label lblPromptCellOrBlock;
		private Label lblValidRange;
		private Label lblPromptCellOnly;

		public DlgGotoCell()
		{
			_GoToBlock = -1;
			this.InitializeComponent();
		}

        /// <summary>
        /// Configure the dialog for display
        /// </summary>
        /// <param name="host"></param>
        /// <param name="flowChart"></param>
        /// <param name="numberOfRows"></param>
        /// <param name="numberOfCols"></param>
        /// <param name="allowBlockNumber"></param>
		public void Setup(FrmLogicEditorBase host, FlowChart flowChart, int numberOfRows, int numberOfCols, bool allowBlockNumber)
		{
			_Host = host;
			_FlowChart = flowChart;
			// The row limit is kept as the user sees it, counted from Limits.FirstRow: with 20
			// rows and a first row of 1 the maximum is 20. The column limit is a zero-based index
			// into ColumnNames.Items, so 8 columns give 7.
			_MaxRowNumber = numberOfRows - 1 + Limits.FirstRow;
			_MaxColNumber = numberOfCols - 1;
			_AllowBlockNumbers = allowBlockNumber;
		}

		private void FrmGotoCell_Load(System.Object sender, System.EventArgs e)
		{
            _Result = DialogResult.Cancel;
            _GoToCell = BlockAddress.None;

			// Put label for that option which is to be displayed
			lblPromptCellOnly.Left = lblPromptCellOrBlock.Left;
			lblPromptCellOnly.Top = lblPromptCellOrBlock.Top;
			lblPromptCellOrBlock.Visible = _AllowBlockNumbers;
			lblPromptCellOnly.Visible = !_AllowBlockNumbers;

			// Show valid range
			if (_AllowBlockNumbers)
			{
				this.lblValidRange.Text = string.Format("{0}{1}-{2}{3} or 0-999", ColumnNames.Items[0], Limits.FirstRow, ColumnNames.Items[_MaxColNumber], _MaxRowNumber);
			}
			else
			{
				this.lblValidRange.Text = string.Format("{0}{1}-{2}{3}", ColumnNames.Items[0], Limits.FirstRow, ColumnNames.Items[_MaxColNumber], _MaxRowNumber);
			}

			// Initialize TextBox
			this.txtGoto.Focus();
		}

		/// <summary>
		/// Closing through the title bar or any other path leaves Result at Cancel.
		/// </summary>
		private void FrmGotoCell_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Make sure _Result has been set properly
			if (_Result != DialogResult.OK)
			{
				_Result = DialogResult.Cancel;
			}
		}

		private void txtGoto_KeyPress(System.Object sender, KeyPressEventArgs e)
		{
			// Pressing Enter in the text box runs the same validation as the OK button.
			if (e.KeyChar == '\r')
			{
				// When enter is pressed, OK button is pushed
				btnOK_Click(this, new EventArgs());
			}
		}

		private void btnOK_Click(System.Object sender, System.EventArgs e)
		{
			string num = null;
			
			// If the user hits OK without entering anything, this is the same
			// as pressing Cancel
			if (txtGoto.Text.Trim().Length == 0)
			{
				_Result = DialogResult.Cancel;
				this.Close();
				return;
			}

			// Initialize and get rid of any white space
			this.txtGoto.Text = this.txtGoto.Text.Trim().ToUpper();

			// If the option of block numbers is allowed, it is necessary to find
			// out if block numbers were entered or not
			if (_AllowBlockNumbers && int.TryParse(txtGoto.Text, System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo, out _GoToBlock))
			{
				// A whole number is taken as a block number only when blocks are allowed, and it
				// must lie between 0 and 999.
				if (((_GoToBlock < 0) || _GoToBlock > 999))
				{
					MessageBox.Show(Resources.Resources.Error_BlockNumberInvalid, Resources.Resources.MsgBox_FCE_GoToCell, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					_GoToBlock = - 1;
					txtGoto.Focus();
					txtGoto.SelectAll();
					return;
				}
				else
				{
					_Result = DialogResult.OK;
					Close();
					return;
				}
			}
			
			// Get the cell character and make sure it is valid
			string cell = txtGoto.Text.Substring(0, 1);
			// Only the first character is compared with the column names. A match beyond
			// _MaxColNumber is rejected in the same way as no match.
			_GoToCell.Col = -1;
			int CtrCol;
			for (CtrCol = 0; (CtrCol <= ColumnNames.Items.Length - 1); CtrCol++)
			{
				if (cell == ColumnNames.Items[CtrCol])
				{
					_GoToCell.Col = CtrCol;
					break;
				}
			}
			if ((_GoToCell.Col == -1) || (_GoToCell.Col > _MaxColNumber))
			{
				MessageBox.Show(string.Format(Resources.Resources.Error_ColAddressInvalid, ColumnNames.Items[0], ColumnNames.Items[_MaxColNumber]), Resources.Resources.MsgBox_FCE_GoToCell, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				txtGoto.Focus();
				txtGoto.SelectAll();
				return;
			}
			
			// Get the row number and make sure it is valid
			num = txtGoto.Text.Substring(1, txtGoto.Text.Length - 1);
			// The text after the first character is the row. A lone column name gives an empty
			// string, which fails to parse here.
			if (!int.TryParse(num, System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo, out _GoToCell.Row))
			{
				MessageBox.Show(string.Format(Resources.Resources.Error_RowAddressInvalid, Limits.FirstRow, _MaxRowNumber), Resources.Resources.MsgBox_FCE_GoToCell, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				txtGoto.Focus();
				txtGoto.SelectAll();
				return;
			}
			// The typed row is made zero-based: with a first row of 1, input B12 gives row 11. The
			// valid range is 0 to _MaxRowNumber - FirstRow.
			_GoToCell.Row -= Limits.FirstRow;
			if ((_GoToCell.Row < 0) || (_GoToCell.Row > _MaxRowNumber - Limits.FirstRow))
			{
				MessageBox.Show(string.Format(Resources.Resources.Error_RowAddressInvalid, Limits.FirstRow, _MaxRowNumber), Resources.Resources.MsgBox_FCE_GoToCell, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				txtGoto.Focus();
				txtGoto.SelectAll();
				return;
			}

			// Go to cell
			_GoToBlock = -1;
			_Result = DialogResult.OK;
			Close();
		}

		private void btnCancel_Click(System.Object sender, System.EventArgs e)
		{
            _Result = DialogResult.Cancel;
			Close();
		}

        public DialogResult Result
        {
            get { return _Result; }
        }

        /// <summary>
        /// The row is zero-based and relative to Limits.FirstRow.
        /// </summary>
        public BlockAddress GoToCell
        {
            get { return _GoToCell; }
        }

        public int GoToBlock
        {
            get { return _GoToBlock; }
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgGotoCell));
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.grpBox = new GroupBox();
			this.lblPromptCellOnly = new Label();
			this.lblValidRange = new Label();
			this.txtGoto = new TextBox();
			this.lblPromptCellOrBlock = new Label();
			this.grpBox.SuspendLayout();
			this.SuspendLayout();
			//
			// btnOK
			//
			this.btnOK.AccessibleDescription = null;
			this.btnOK.AccessibleName = null;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.BackgroundImage = null;
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			//
			// btnCancel
			//
			this.btnCancel.AccessibleDescription = null;
			this.btnCancel.AccessibleName = null;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.BackgroundImage = null;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			//
			// grpBox
			//
			this.grpBox.AccessibleDescription = null;
			this.grpBox.AccessibleName = null;
			resources.ApplyResources(this.grpBox, "grpBox");
			this.grpBox.BackgroundImage = null;
			this.grpBox.Controls.Add(this.lblPromptCellOnly);
			this.grpBox.Controls.Add(this.lblValidRange);
			this.grpBox.Controls.Add(this.txtGoto);
			this.grpBox.Controls.Add(this.lblPromptCellOrBlock);
			this.grpBox.Font = null;
			this.grpBox.Name = "grpBox";
			this.grpBox.TabStop = false;
			//
			// lblPromptCellOnly
			//
			this.lblPromptCellOnly.AccessibleDescription = null;
			this.lblPromptCellOnly.AccessibleName = null;
			resources.ApplyResources(this.lblPromptCellOnly, "lblPromptCellOnly");
			this.lblPromptCellOnly.Font = null;
			this.lblPromptCellOnly.Name = "lblPromptCellOnly";
			//
			// lblValidRange
			//
			this.lblValidRange.AccessibleDescription = null;
			this.lblValidRange.AccessibleName = null;
			resources.ApplyResources(this.lblValidRange, "lblValidRange");
			this.lblValidRange.Font = null;
			this.lblValidRange.Name = "lblValidRange";
			//
			// txtGoto
			//
			this.txtGoto.AccessibleDescription = null;
			this.txtGoto.AccessibleName = null;
			resources.ApplyResources(this.txtGoto, "txtGoto");
			this.txtGoto.BackgroundImage = null;
			this.txtGoto.CharacterCasing = CharacterCasing.Upper;
			this.txtGoto.Font = null;
			this.txtGoto.Name = "txtGoto";
			this.txtGoto.KeyPress += new KeyPressEventHandler(this.txtGoto_KeyPress);
			//
			// lblPromptCellOrBlock
			//
			this.lblPromptCellOrBlock.AccessibleDescription = null;
			this.lblPromptCellOrBlock.AccessibleName = null;
			resources.ApplyResources(this.lblPromptCellOrBlock, "lblPromptCellOrBlock");
			this.lblPromptCellOrBlock.Font = null;
			this.lblPromptCellOrBlock.Name = "lblPromptCellOrBlock";
			//
			// DlgGotoCell
			//
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.grpBox);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Font = null;
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = "FrmGotoCell";
			this.ShowInTaskbar = false;
			this.Load += new EventHandler(this.FrmGotoCell_Load);
			this.FormClosed += new FormClosedEventHandler(this.FrmGotoCell_FormClosed);
			this.grpBox.ResumeLayout(false);
			this.grpBox.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
