namespace NanoProject.UI {
	partial class DlgSelectSubType {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgSelectSubType));
			this.cboRegisterSubMode = new System.Windows.Forms.ComboBox();
			this.lblType = new System.Windows.Forms.Label();
			this.lblEsc = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// cboRegisterSubMode
			// 
			this.cboRegisterSubMode.FormattingEnabled = true;
			resources.ApplyResources(this.cboRegisterSubMode, "cboRegisterSubMode");
			this.cboRegisterSubMode.Name = "cboRegisterSubMode";
			this.cboRegisterSubMode.SelectionChangeCommitted += new System.EventHandler(this.cboRegisterSubMode_SelectedIndexChanged);
			// 
			// lblType
			// 
			resources.ApplyResources(this.lblType, "lblType");
			this.lblType.Name = "lblType";
			// 
			// lblEsc
			// 
			resources.ApplyResources(this.lblEsc, "lblEsc");
			this.lblEsc.Name = "lblEsc";
			// 
			// DlgSelectSubType
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Info;
			this.ControlBox = false;
			this.Controls.Add(this.lblEsc);
			this.Controls.Add(this.lblType);
			this.Controls.Add(this.cboRegisterSubMode);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.KeyPreview = true;
			this.Name = "DlgSelectSubType";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DlgConfigureRegister_KeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.ComboBox cboRegisterSubMode;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.Label lblEsc;
	}
}
