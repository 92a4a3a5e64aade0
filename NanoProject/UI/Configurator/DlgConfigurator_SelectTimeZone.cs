/*
 * Shows a small tool-window dialog where the user picks a GMT offset from a fixed list, and
 * reports the pick through Result and TimeZone. The Load handler binds the list. Choosing an entry
 * closes the dialog with OK. Escape closes it with Cancel. With the close box hidden, Escape is
 * the only cancel path the dialog offers.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace NanoProject.UI.Configurator
{
	/// <summary>
	/// (ociTimeZone)
	/// This is a separate dialog as the combo would require changes to ObjectCheckSum if done directly
	/// </summary>	
	public class DlgConfigurator_SelectTimeZone : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox cboTimeZone;
		/// <summary>
		/// Starts as Cancel and becomes OK only in the selection handler, so any close without a
		/// committed pick reports Cancel.
		/// </summary>
		private System.Windows.Forms.DialogResult _Result;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label lblTimeZone;
		private System.Windows.Forms.Label lblEsc;

		/// <summary>
		/// Reads the GMT_Diff column of the selected row as whole hours. Several descriptions share
		/// one value, e.g. both GMT+00:00 rows give 0, so the chosen city text cannot be told apart
		/// from the result.
		/// </summary>
		public int TimeZone { get { return System.Convert.ToInt32(cboTimeZone.SelectedValue); } }
		public System.Windows.Forms.DialogResult Result{get{return _Result;}}

		public DlgConfigurator_SelectTimeZone()
		{
			InitializeComponent();
			_Result = System.Windows.Forms.DialogResult.Cancel;
		}
		private void DlgConfigurator_SelectTimeZone_Load(object sender, System.EventArgs e)
		{
			// The value and display columns are named before DataSource is assigned, so binding
			// uses them at once.
			this.cboTimeZone.ValueMember = "GMT_Diff";
			this.cboTimeZone.DisplayMember = "Description";

			DataTable dt = new DataTable();
			dt.Columns.Add("GMT_Diff",typeof(int));
			dt.Columns.Add("Description",typeof(string));

			dt.Rows.Add(new object[] { 0 , "(GMT+00:00) Casablanca, Monrovia, Reykjavik" });
			dt.Rows.Add(new object[] { 0 , "(GMT+00:00) Greenwich Mean Time ; Dublin, Edinburgh, Lisbon, London" });
			dt.Rows.Add(new object[] { 1 , "(GMT+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna" });
			dt.Rows.Add(new object[] { 1 , "(GMT+01:00) Belgrade, Bratislava, Budapest, Ljubljana, Prague" });
			dt.Rows.Add(new object[] { 1 , "(GMT+01:00) Brussels, Copenhagen, Madrid, Paris" });
			dt.Rows.Add(new object[] { 1 , "(GMT+01:00) Sarajevo, Skopje, Warsaw, Zagreb" });
			dt.Rows.Add(new object[] { 1 , "(GMT+01:00) West Central Africa" });
			dt.Rows.Add(new object[] { 2 , "(GMT+02:00) Amman" });
			dt.Rows.Add(new object[] { 2 , "(GMT+02:00) Athens, Bucharest, Istanbul" });
			dt.Rows.Add(new object[] { 2 , "(GMT+02:00) Beirut" });
			dt.Rows.Add(new object[] { 2 , "(GMT+02:00) Cairo" });
			dt.Rows.Add(new object[] { 2 , "(GMT+02:00) Harare, Pretoria" });
			dt.Rows.Add(new object[] { 2 , "(GMT+02:00) Helsinki, Kyiv, Riga, Sofia, Tallinn, Vilnius" });
			dt.Rows.Add(new object[] { 2 , "(GMT+02:00) Jerusalem" });
			dt.Rows.Add(new object[] { 2 , "(GMT+02:00) Minsk" });
			dt.Rows.Add(new object[] { 2 , "(GMT+02:00) Windhoek" });
			
			this.cboTimeZone.DataSource = dt;
		}
		private void cboTimeZone_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			// SelectionChangeCommitted is raised by user choice, not by the index change from
			// binding the DataSource, so loading the list does not close the dialog.
			_Result=DialogResult.OK;
			this.Close();
		}
		private void DlgConfigureRegister_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyPreview is set in InitializeComponent, so the form gets Escape even while the
			// combo has focus.
			if (Convert.ToInt32(e.KeyCode)==(int)Keys.Escape)
			{
				_Result=DialogResult.Cancel;
				this.Close();
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgConfigurator_SelectTimeZone));
			this.cboTimeZone = new System.Windows.Forms.ComboBox();
			this.lblTimeZone = new System.Windows.Forms.Label();
			this.lblEsc = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// cboTimeZone
			// 
			this.cboTimeZone.AccessibleDescription = null;
			this.cboTimeZone.AccessibleName = null;
			resources.ApplyResources(this.cboTimeZone, "cboTimeZone");
			this.cboTimeZone.BackgroundImage = null;
			this.cboTimeZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTimeZone.Font = null;
			this.cboTimeZone.FormattingEnabled = true;
			this.cboTimeZone.Name = "cboTimeZone";
			this.cboTimeZone.SelectionChangeCommitted += new System.EventHandler(this.cboTimeZone_SelectionChangeCommitted);
			// 
			// lblTimeZone
			// 
			this.lblTimeZone.AccessibleDescription = null;
			this.lblTimeZone.AccessibleName = null;
			resources.ApplyResources(this.lblTimeZone, "lblTimeZone");
			this.lblTimeZone.Font = null;
			this.lblTimeZone.Name = "lblTimeZone";
			// 
			// lblEsc
			// 
			this.lblEsc.AccessibleDescription = null;
			this.lblEsc.AccessibleName = null;
			resources.ApplyResources(this.lblEsc, "lblEsc");
			this.lblEsc.Font = null;
			this.lblEsc.Name = "lblEsc";
			// 
			// DlgConfigurator_SelectTimeZone
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Info;
			this.BackgroundImage = null;
			this.ControlBox = false;
			this.Controls.Add(this.lblEsc);
			this.Controls.Add(this.lblTimeZone);
			this.Controls.Add(this.cboTimeZone);
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = null;
			this.KeyPreview = true;
			this.Name = "DlgConfigurator_SelectTimeZone";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.DlgConfigurator_SelectTimeZone_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DlgConfigureRegister_KeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
