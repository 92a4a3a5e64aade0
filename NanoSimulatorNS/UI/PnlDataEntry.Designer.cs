namespace NanoSimulatorNS.UI
{
	partial class PnlDataEntry
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PnlDataEntry));
			this.txtEntryValue = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// txtEntryValue
			// 
			this.txtEntryValue.BackColor = System.Drawing.Color.Ivory;
			resources.ApplyResources(this.txtEntryValue, "txtEntryValue");
			this.txtEntryValue.ForeColor = System.Drawing.Color.LightGray;
			this.txtEntryValue.Name = "txtEntryValue";
			this.txtEntryValue.ReadOnly = true;
			// 
			// PnlDataEntry
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.txtEntryValue);
			this.Name = "PnlDataEntry";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.TextBox txtEntryValue;
	}
}
