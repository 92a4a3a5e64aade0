using System;
using System.Drawing;
using System.Windows.Forms;
using Utilities;

using NanoProject.Rules;

namespace NanoProject.UI
{
	/// <summary>
	/// Summary description for DlgDatePicker.
	/// </summary>
	internal sealed class DlgDatePicker : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MonthCalendar ctrlDatePicker;
		private System.ComponentModel.IContainer components;
		private DateTime _SelectedDate;
		/// <summary>
		/// Starts as Cancel, so the dialog reports Cancel unless a date is clicked.
		/// </summary>
		private DialogResult _Results = DialogResult.Cancel;

		/// <summary>
		/// Dialog reult
		/// </summary>
		public DialogResult Results
		{
			get
			{
				return _Results;
			}
		}

		/// <summary>
		/// date user selected
		/// </summary>
		public DateTime SelectedDate
		{
			get
			{
				return _SelectedDate;
			}
		}

		/// <summary>
		/// Dialog constructor
		/// </summary>
		public DlgDatePicker()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The range from MathRules replaces the 2000 to 2099 range the designer sets.
			ctrlDatePicker.MinDate = MathRules.MIN_DATE;
			ctrlDatePicker.MaxDate = MathRules.MAX_DATE;
		}

		private void DlgDatePicker_Load(object sender, EventArgs e)
		{
			// With no border, the form is sized so the calendar has the same margin on every side;
			// at location (6,6) that is the calendar size plus 12.
			this.Width = ctrlDatePicker.Width + (2 * ctrlDatePicker.Location.X);
			this.Height = ctrlDatePicker.Height + (2 * ctrlDatePicker.Location.Y);
		}

		/// <summary>
		/// user has selected a date
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ctrlDatePicker_DateSelected(object sender, DateRangeEventArgs e)
		{
			// Only the first day of a selected range is kept.
			_SelectedDate = ctrlDatePicker.SelectionStart;

			_Results = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Key stroke processor
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ctrlDatePicker_KeyDown(object sender, KeyEventArgs e)
		{
			// The form has no border or buttons, so Escape is the only way to cancel, and it works
			// only while the calendar has focus.
			if (e.KeyCode == Keys.Escape)
			{
				_Results = DialogResult.Cancel;
				Close();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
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
			this.ctrlDatePicker = new System.Windows.Forms.MonthCalendar();
			this.SuspendLayout();
			// 
			// ctrlDatePicker
			// 
			this.ctrlDatePicker.BackColor = System.Drawing.SystemColors.Info;
			this.ctrlDatePicker.Location = new System.Drawing.Point(6, 6);
			this.ctrlDatePicker.MaxDate = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
			this.ctrlDatePicker.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.ctrlDatePicker.Name = "ctrlDatePicker";
			this.ctrlDatePicker.ShowWeekNumbers = true;
			this.ctrlDatePicker.TabIndex = 0;
			this.ctrlDatePicker.TitleBackColor = System.Drawing.Color.Maroon;
			this.ctrlDatePicker.DateSelected += new DateRangeEventHandler(this.ctrlDatePicker_DateSelected);
			this.ctrlDatePicker.KeyDown += new KeyEventHandler(this.ctrlDatePicker_KeyDown);
			// 
			// DlgDatePicker
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.SaddleBrown;
			this.ClientSize = new System.Drawing.Size(384, 242);
			this.Controls.Add(this.ctrlDatePicker);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "DlgDatePicker";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Calendar";
			this.Load += new System.EventHandler(this.DlgDatePicker_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
