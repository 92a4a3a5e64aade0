namespace NanoProject.UI
{
    partial class DlgProjectInfo
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgProjectInfo));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tabMessages = new System.Windows.Forms.TabPage();
            this.dgvMessages = new System.Windows.Forms.DataGridView();
            this.mnuMessageGoTo = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.goToErrorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabXRef = new System.Windows.Forms.TabPage();
            this.dgvXRef = new System.Windows.Forms.DataGridView();
            this.mnuXRefGoTo = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.goToReferenceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlXRefHeader = new System.Windows.Forms.Panel();
            this.lblItemLabel = new System.Windows.Forms.Label();
            this.lblDataItem = new System.Windows.Forms.Label();
            this.tabMessages.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMessages)).BeginInit();
            this.mnuMessageGoTo.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabXRef.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvXRef)).BeginInit();
            this.mnuXRefGoTo.SuspendLayout();
            this.pnlXRefHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabMessages
            // 
            this.tabMessages.Controls.Add(this.dgvMessages);
            resources.ApplyResources(this.tabMessages, "tabMessages");
            this.tabMessages.Name = "tabMessages";
            this.tabMessages.UseVisualStyleBackColor = true;
            // 
            // dgvMessages
            // 
            this.dgvMessages.AllowUserToAddRows = false;
            this.dgvMessages.AllowUserToDeleteRows = false;
            this.dgvMessages.AllowUserToResizeColumns = false;
            this.dgvMessages.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvMessages.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvMessages.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMessages.ColumnHeadersVisible = false;
            this.dgvMessages.ContextMenuStrip = this.mnuMessageGoTo;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvMessages.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.dgvMessages, "dgvMessages");
            this.dgvMessages.GridColor = System.Drawing.SystemColors.GrayText;
            this.dgvMessages.MultiSelect = false;
            this.dgvMessages.Name = "dgvMessages";
            this.dgvMessages.ReadOnly = true;
            this.dgvMessages.RowHeadersVisible = false;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dgvMessages.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvMessages.RowTemplate.Height = 20;
            this.dgvMessages.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvMessages.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvOutputMessages_CellContentDoubleClick);
            this.dgvMessages.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvOutputMessages_CellMouseDown);
            this.dgvMessages.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvOutputMessages_CellContentDoubleClick);
            this.dgvMessages.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgvOutputMessages_RowsAdded);
            // 
            // mnuMessageGoTo
            // 
            this.mnuMessageGoTo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.goToErrorToolStripMenuItem});
            this.mnuMessageGoTo.Name = "mnuMessageGoTo";
            resources.ApplyResources(this.mnuMessageGoTo, "mnuMessageGoTo");
            this.mnuMessageGoTo.MouseClick += new System.Windows.Forms.MouseEventHandler(this.mnuMessageGoTo_MouseClick);
            this.mnuMessageGoTo.Opening += new System.ComponentModel.CancelEventHandler(this.mnuMessageGoTo_Opening);
            // 
            // goToErrorToolStripMenuItem
            // 
            this.goToErrorToolStripMenuItem.Name = "goToErrorToolStripMenuItem";
            resources.ApplyResources(this.goToErrorToolStripMenuItem, "goToErrorToolStripMenuItem");
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabXRef);
            this.tabControl.Controls.Add(this.tabMessages);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tabXRef
            // 
            this.tabXRef.Controls.Add(this.dgvXRef);
            this.tabXRef.Controls.Add(this.pnlXRefHeader);
            resources.ApplyResources(this.tabXRef, "tabXRef");
            this.tabXRef.Name = "tabXRef";
            this.tabXRef.UseVisualStyleBackColor = true;
            // 
            // dgvXRef
            // 
            this.dgvXRef.AllowUserToAddRows = false;
            this.dgvXRef.AllowUserToDeleteRows = false;
            this.dgvXRef.AllowUserToResizeColumns = false;
            this.dgvXRef.AllowUserToResizeRows = false;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvXRef.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvXRef.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvXRef.ContextMenuStrip = this.mnuXRefGoTo;
            resources.ApplyResources(this.dgvXRef, "dgvXRef");
            this.dgvXRef.MultiSelect = false;
            this.dgvXRef.Name = "dgvXRef";
            this.dgvXRef.ReadOnly = true;
            this.dgvXRef.RowHeadersVisible = false;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dgvXRef.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.dgvXRef.RowTemplate.Height = 20;
            this.dgvXRef.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvXRef.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvXRef_CellDoubleClick);
            this.dgvXRef.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvXRef_CellMouseDown);
            // 
            // mnuXRefGoTo
            // 
            this.mnuXRefGoTo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.goToReferenceToolStripMenuItem});
            this.mnuXRefGoTo.Name = "mnuXRefGoTo";
            resources.ApplyResources(this.mnuXRefGoTo, "mnuXRefGoTo");
            this.mnuXRefGoTo.MouseClick += new System.Windows.Forms.MouseEventHandler(this.mnuXRefGoTo_MouseClick);
            this.mnuXRefGoTo.Opening += new System.ComponentModel.CancelEventHandler(this.mnuXRefGoTo_Opening);
            // 
            // goToReferenceToolStripMenuItem
            // 
            this.goToReferenceToolStripMenuItem.Name = "goToReferenceToolStripMenuItem";
            resources.ApplyResources(this.goToReferenceToolStripMenuItem, "goToReferenceToolStripMenuItem");
            // 
            // pnlXRefHeader
            // 
            this.pnlXRefHeader.Controls.Add(this.lblItemLabel);
            this.pnlXRefHeader.Controls.Add(this.lblDataItem);
            resources.ApplyResources(this.pnlXRefHeader, "pnlXRefHeader");
            this.pnlXRefHeader.Name = "pnlXRefHeader";
            // 
            // lblItemLabel
            // 
            resources.ApplyResources(this.lblItemLabel, "lblItemLabel");
            this.lblItemLabel.ForeColor = System.Drawing.SystemColors.Highlight;
            this.lblItemLabel.Name = "lblItemLabel";
            // 
            // lblDataItem
            // 
            resources.ApplyResources(this.lblDataItem, "lblDataItem");
            this.lblDataItem.ForeColor = System.Drawing.SystemColors.Highlight;
            this.lblDataItem.Name = "lblDataItem";
            // 
            // DlgProjectInfo
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgProjectInfo";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FrmProjectInfo_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProjectInformation_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmProjectInfo_FormClosing);
            this.tabMessages.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMessages)).EndInit();
            this.mnuMessageGoTo.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabXRef.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvXRef)).EndInit();
            this.mnuXRefGoTo.ResumeLayout(false);
            this.pnlXRefHeader.ResumeLayout(false);
            this.pnlXRefHeader.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabPage tabMessages;
        private System.Windows.Forms.DataGridView dgvMessages;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabXRef;
        private System.Windows.Forms.DataGridView dgvXRef;
        private System.Windows.Forms.ContextMenuStrip mnuMessageGoTo;
        private System.Windows.Forms.ToolStripMenuItem goToErrorToolStripMenuItem;
        private System.Windows.Forms.Panel pnlXRefHeader;
        private System.Windows.Forms.Label lblDataItem;
        private System.Windows.Forms.Label lblItemLabel;
        private System.Windows.Forms.ContextMenuStrip mnuXRefGoTo;
        private System.Windows.Forms.ToolStripMenuItem goToReferenceToolStripMenuItem;
    }
}
