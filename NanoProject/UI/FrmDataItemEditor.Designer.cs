namespace NanoProject.UI
{
	partial class FrmDataItemEditor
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDataItemEditor));
			this.DataItemsPanel = new System.Windows.Forms.Panel();
			this.grpCommand = new System.Windows.Forms.GroupBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnCollapseAll = new System.Windows.Forms.Button();
			this.btnExpandAll = new System.Windows.Forms.Button();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.grpCommand.SuspendLayout();
			this.SuspendLayout();
			// 
			// DataItemsPanel
			// 
			resources.ApplyResources(this.DataItemsPanel, "DataItemsPanel");
			this.DataItemsPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.DataItemsPanel.Name = "DataItemsPanel";
			// 
			// grpCommand
			// 
			this.grpCommand.Controls.Add(this.btnClose);
			this.grpCommand.Controls.Add(this.btnCollapseAll);
			this.grpCommand.Controls.Add(this.btnExpandAll);
			resources.ApplyResources(this.grpCommand, "grpCommand");
			this.grpCommand.Name = "grpCommand";
			this.grpCommand.TabStop = false;
			// 
			// btnClose
			// 
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.Name = "btnClose";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnCollapseAll
			// 
			resources.ApplyResources(this.btnCollapseAll, "btnCollapseAll");
			this.btnCollapseAll.Name = "btnCollapseAll";
			this.btnCollapseAll.UseVisualStyleBackColor = true;
			this.btnCollapseAll.Click += new System.EventHandler(this.btnCollapseAll_Click);
			// 
			// btnExpandAll
			// 
			resources.ApplyResources(this.btnExpandAll, "btnExpandAll");
			this.btnExpandAll.Name = "btnExpandAll";
			this.btnExpandAll.UseVisualStyleBackColor = true;
			this.btnExpandAll.Click += new System.EventHandler(this.btnExpandAll_Click);
			// 
			// splitter1
			// 
			resources.ApplyResources(this.splitter1, "splitter1");
			this.splitter1.Name = "splitter1";
			this.splitter1.TabStop = false;
			// 
			// FrmDataItemEditor
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.DataItemsPanel);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.grpCommand);
			this.Name = "FrmDataItemEditor";
			this.Closed += new System.EventHandler(this.FrmDataItemEditor_FormClosed);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmDataItemEditor_FormClosing);
			this.Resize += new System.EventHandler(this.FrmDataItemEditor_Resize);
			this.grpCommand.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Panel DataItemsPanel;
		private System.Windows.Forms.GroupBox grpCommand;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Button btnCollapseAll;
		private System.Windows.Forms.Button btnExpandAll;
		private System.Windows.Forms.Button btnClose;
	}
}
