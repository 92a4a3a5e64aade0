#pragma warning disable 1591
namespace NanoBaseComm.UI
{
	partial class DlgSetNanoPassword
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgSetNanoPassword));
            this.txtNewPassword = new System.Windows.Forms.TextBox();
            this.lblNewPassword = new System.Windows.Forms.Label();
            this.lblNewPasswordConfirm = new System.Windows.Forms.Label();
            this.txtNewPasswordConfirm = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.grpNewPassword = new System.Windows.Forms.GroupBox();
            this.lblValidPW = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.grpCurrentPassword = new System.Windows.Forms.GroupBox();
            this.lblCurrentPassword = new System.Windows.Forms.Label();
            this.txtCurrentPassword = new System.Windows.Forms.TextBox();
            this.grpNewPassword.SuspendLayout();
            this.grpCurrentPassword.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtNewPassword
            // 
            resources.ApplyResources(this.txtNewPassword, "txtNewPassword");
            this.txtNewPassword.Name = "txtNewPassword";
            this.txtNewPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPassword_KeyDown);
            // 
            // lblNewPassword
            // 
            resources.ApplyResources(this.lblNewPassword, "lblNewPassword");
            this.lblNewPassword.Name = "lblNewPassword";
            // 
            // lblNewPasswordConfirm
            // 
            resources.ApplyResources(this.lblNewPasswordConfirm, "lblNewPasswordConfirm");
            this.lblNewPasswordConfirm.Name = "lblNewPasswordConfirm";
            // 
            // txtNewPasswordConfirm
            // 
            resources.ApplyResources(this.txtNewPasswordConfirm, "txtNewPasswordConfirm");
            this.txtNewPasswordConfirm.Name = "txtNewPasswordConfirm";
            this.txtNewPasswordConfirm.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPassword_KeyDown);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // grpNewPassword
            // 
            this.grpNewPassword.Controls.Add(this.lblNewPassword);
            this.grpNewPassword.Controls.Add(this.txtNewPassword);
            this.grpNewPassword.Controls.Add(this.lblNewPasswordConfirm);
            this.grpNewPassword.Controls.Add(this.txtNewPasswordConfirm);
            resources.ApplyResources(this.grpNewPassword, "grpNewPassword");
            this.grpNewPassword.Name = "grpNewPassword";
            this.grpNewPassword.TabStop = false;
            // 
            // lblValidPW
            // 
            resources.ApplyResources(this.lblValidPW, "lblValidPW");
            this.lblValidPW.Name = "lblValidPW";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // grpCurrentPassword
            // 
            this.grpCurrentPassword.Controls.Add(this.lblCurrentPassword);
            this.grpCurrentPassword.Controls.Add(this.txtCurrentPassword);
            resources.ApplyResources(this.grpCurrentPassword, "grpCurrentPassword");
            this.grpCurrentPassword.Name = "grpCurrentPassword";
            this.grpCurrentPassword.TabStop = false;
            // 
            // lblCurrentPassword
            // 
            resources.ApplyResources(this.lblCurrentPassword, "lblCurrentPassword");
            this.lblCurrentPassword.Name = "lblCurrentPassword";
            // 
            // txtCurrentPassword
            // 
            resources.ApplyResources(this.txtCurrentPassword, "txtCurrentPassword");
            this.txtCurrentPassword.Name = "txtCurrentPassword";
            this.txtCurrentPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPassword_KeyDown);
            this.txtCurrentPassword.Leave += new System.EventHandler(this.txtCurrentPassword_Leave);
            // 
            // DlgSetNanoPassword
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblValidPW);
            this.Controls.Add(this.grpCurrentPassword);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpNewPassword);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgSetNanoPassword";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DlgSetNanoPassword_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DlgSetNanoPassword_HelpRequested);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.DlgSetNanoPassword_HelpButtonClicked);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DlgSetNanoPassword_KeyDown);
            this.grpNewPassword.ResumeLayout(false);
            this.grpNewPassword.PerformLayout();
            this.grpCurrentPassword.ResumeLayout(false);
            this.grpCurrentPassword.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.TextBox txtNewPassword;
		private System.Windows.Forms.Label lblNewPassword;
		private System.Windows.Forms.Label lblNewPasswordConfirm;
		private System.Windows.Forms.TextBox txtNewPasswordConfirm;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.GroupBox grpNewPassword;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Label lblValidPW;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.GroupBox grpCurrentPassword;
		private System.Windows.Forms.Label lblCurrentPassword;
		private System.Windows.Forms.TextBox txtCurrentPassword;
	}
}
#pragma warning restore 1591
