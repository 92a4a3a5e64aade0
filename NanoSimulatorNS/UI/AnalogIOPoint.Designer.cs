namespace NanoSimulatorNS.UI
{
	partial class AnalogIOPoint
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalogIOPoint));
			this.lblLogicalID = new System.Windows.Forms.Label();
			this.upDnValue = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.upDnValue)).BeginInit();
			this.SuspendLayout();
			// 
			// lblLogicalID
			// 
			resources.ApplyResources(this.lblLogicalID, "lblLogicalID");
			this.lblLogicalID.Name = "lblLogicalID";
			//
			// upDnValue
			//
			resources.ApplyResources(this.upDnValue, "upDnValue");
			this.upDnValue.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
			this.upDnValue.Name = "upDnValue";
			this.upDnValue.ValueChanged += new System.EventHandler(this.upDnValue_ValueChanged);
			this.upDnValue.Leave += new System.EventHandler(this.upDnValue_Leave);
			this.upDnValue.MouseDown += new System.Windows.Forms.MouseEventHandler(this.upDnValue_MouseDown);
			//
			// AnalogIOPoint
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.upDnValue);
			this.Controls.Add(this.lblLogicalID);
			this.Name = "AnalogIOPoint";
			((System.ComponentModel.ISupportInitialize)(this.upDnValue)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Label lblLogicalID;
		private System.Windows.Forms.NumericUpDown upDnValue;
	}
}
