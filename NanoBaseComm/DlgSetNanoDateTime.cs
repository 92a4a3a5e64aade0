/*
 * Reads the clock of a nanoLC through INanoComm, lets the user edit the date and time, and writes
 * them back. Setup must be called before the form is shown, because Load queries the device at
 * once. Apply, OK and Enter send the combined date and time, read it back and display the device's
 * value. Any failed device call sets Result to Abort and closes the form. OK closes with OK only
 * after a successful apply.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using Utilities;
using Resource = NanoBaseComm.UI.Resources.Resources;

namespace NanoBaseComm
{
	namespace UI
	{
		/// <summary>
		/// Allows the user to query or set the nanoLC date and time. 
		/// </summary>
		internal sealed class DlgSetNanoDateTime : Form
		{
			public DlgSetNanoDateTime()
			{
		
				// This call is required by the Windows Form Designer.
				InitializeComponent();

			}
		
#region Properties
		
		public DialogResult Result
		{
			get
			{
				return _Result;
			}
		}
#endregion

#region Private Fields
		
		private Control _Parent;
		private INanoComm _NanoLC;
		/// <summary>
		/// Stays at its default (None) until a button or a failed device call sets it.
		/// </summary>
		private DialogResult _Result;
#endregion
		
		public void Setup(Control parent, INanoComm nanoLC)
		{
			_Parent = parent;
			_NanoLC = nanoLC;
		}
		
#region Events
		
		private void DlgSetNanoDateTime_Load(object sender, System.EventArgs e)
		{
			if (! _NanoLC.QueryDateTime() )
			{
				_Result = DialogResult.Abort;
				this.Close();
				return;
			}

			// A successful query can still leave errors recorded; they are shown in one message
			// box and then reset.
			if (_NanoLC.Errors.HasErrors)
			{
				MessageBox.Show(_NanoLC.Errors.ToFormattedList(), Resource.MsgBox_nanoLCDateTime, MessageBoxButtons.OK);
				_NanoLC.Errors.ResetErrors();
			}

			datePicker.SelectionStart = _NanoLC.NanoDateTime;
			timePicker.Value = _NanoLC.NanoDateTime;


		}
		
		private void btnSetToSystem_Click(object sender, System.EventArgs e)
		{
			datePicker.SelectionStart = DateTime.Now;
			timePicker.Value = DateTime.Now;
		}
		
		private void DlgSetNanoDateTime_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				e.Handled = true;
				// Enter acts as OK. The null sender and arguments are passed on to btnApply_Click,
				// which does not use them.
				btnOK_Click(null, null);
			}
		}
		
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			btnApply_Click(sender, e);
			// btnApply_Click has already closed the form when a device call failed, so OK must not
			// overwrite Abort.
			if (_Result == DialogResult.Abort)
			{
				return;
			}
			_Result = DialogResult.OK;
			this.Close();
		}
		
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			_Result = DialogResult.Cancel;
			this.Close();
		}
		
		private void btnApply_Click(object sender, System.EventArgs e)
		{
			DateTime Date = datePicker.SelectionStart;
			DateTime Time = timePicker.Value;
			// Takes the year, month and day from the calendar and the hour, minute and second from
			// the time picker. Milliseconds are dropped, so 14:07:09.500 is sent as 14:07:09.
			DateTime Both = new DateTime(Date.Year, Date.Month, Date.Day, Time.Hour, Time.Minute, Time.Second);
			
			// The query runs only when the set succeeded, and reading back displays the value the
			// device actually holds.
			if (!_NanoLC.SetDateTime(Both) || !_NanoLC.QueryDateTime())
			{
				_Result = DialogResult.Abort;
				this.Close();
				return;
			}
		
			datePicker.SelectionStart = _NanoLC.NanoDateTime;
			timePicker.Value = _NanoLC.NanoDateTime;
		}
		
		private void DlgSetNanoDateTime_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Help.ShowHelp(_Parent, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[Utilities.HelpID.Dialog_SetDateTime]);
		}
		
		private void DlgSetNanoDateTime_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			Help.ShowHelp(_Parent, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[Utilities.HelpID.Dialog_SetDateTime]);
		}
		
#endregion

#region Windows Form Designer generated code

		private IContainer components;
		private Button btnSetToSystem;
		private GroupBox groupBox1;
		private Button btnOK;
		private DateTimePicker timePicker;
		private MonthCalendar datePicker;
		private Button btnCancel;
		private Button btnApply;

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
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgSetNanoDateTime));
			this.btnSetToSystem = new Button();
			this.groupBox1 = new GroupBox();
			this.datePicker = new MonthCalendar();
			this.timePicker = new DateTimePicker();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.btnApply = new Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			//
			// btnSetToSystem
			//
			resources.ApplyResources(this.btnSetToSystem, "btnSetToSystem");
			this.btnSetToSystem.Name = "btnSetToSystem";
			this.btnSetToSystem.UseVisualStyleBackColor = true;
			this.btnSetToSystem.Click += new EventHandler(this.btnSetToSystem_Click);
			//
			// groupBox1
			//
			this.groupBox1.Controls.Add(this.datePicker);
			this.groupBox1.Controls.Add(this.timePicker);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			//
			// datePicker
			//
			resources.ApplyResources(this.datePicker, "datePicker");
			this.datePicker.MaxDate = new DateTime(2254, 12, 31, 0, 0, 0, 0);
			this.datePicker.MaxSelectionCount = 1;
			this.datePicker.MinDate = new DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.datePicker.Name = "datePicker";
			this.datePicker.ShowToday = false;
			//
			// timePicker
			//
			this.timePicker.Format = DateTimePickerFormat.Time;
			resources.ApplyResources(this.timePicker, "timePicker");
			this.timePicker.MaxDate = new DateTime(2254, 12, 31, 0, 0, 0, 0);
			this.timePicker.MinDate = new DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.timePicker.Name = "timePicker";
			this.timePicker.ShowUpDown = true;
			//
			// btnOK
			//
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			//
			// btnCancel
			//
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			//
			// btnApply
			//
			resources.ApplyResources(this.btnApply, "btnApply");
			this.btnApply.Name = "btnApply";
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new EventHandler(this.btnApply_Click);
			//
			// DlgSetNanoDateTime
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnSetToSystem);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgSetNanoDateTime";
			this.ShowInTaskbar = false;
			this.Load += new EventHandler(this.DlgSetNanoDateTime_Load);
			this.HelpButtonClicked += new CancelEventHandler(this.DlgSetNanoDateTime_HelpButtonClicked);
			this.HelpRequested += new HelpEventHandler(this.DlgSetNanoDateTime_HelpRequested);
			this.KeyDown += new KeyEventHandler(this.DlgSetNanoDateTime_KeyDown);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

#endregion
	}
	
}
}
