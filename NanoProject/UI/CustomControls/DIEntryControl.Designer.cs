namespace NanoProject.UI.CustomControls
{
    internal sealed partial class DIEntryControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.btnFind = new System.Windows.Forms.Button();
            this.lblDataItem = new System.Windows.Forms.Label();
            this.txtDataItem = new System.Windows.Forms.TextBox();
            this.lblSubType = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnFind
            // 
            this.btnFind.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnFind.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFind.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnFind.Location = new System.Drawing.Point(295, 16);
            this.btnFind.Name = "btnFind";
            this.btnFind.Size = new System.Drawing.Size(16, 19);
            this.btnFind.TabIndex = 15;
            this.btnFind.TabStop = false;
            this.btnFind.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnFind.UseVisualStyleBackColor = false;
            this.btnFind.Paint += new System.Windows.Forms.PaintEventHandler(this.btnFind_Paint);
            this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
            // 
            // lblDataItem
            // 
            this.lblDataItem.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDataItem.Location = new System.Drawing.Point(0, 0);
            this.lblDataItem.Name = "lblDataItem";
            this.lblDataItem.Size = new System.Drawing.Size(311, 13);
            this.lblDataItem.TabIndex = 16;
            this.lblDataItem.Text = "lblDataItem";
            // 
            // txtDataItem
            // 
            this.txtDataItem.Location = new System.Drawing.Point(0, 16);
            this.txtDataItem.Name = "txtDataItem";
            this.txtDataItem.Size = new System.Drawing.Size(296, 20);
            this.txtDataItem.TabIndex = 17;
            this.txtDataItem.VisibleChanged += new System.EventHandler(this.txtDataItem_VisibleChanged);
            this.txtDataItem.TextChanged += new System.EventHandler(this.txtDataItem_TextChanged);
            this.txtDataItem.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDataItem_KeyDown);
            this.txtDataItem.Leave += new System.EventHandler(this.txtDataItem_Leave);
            this.txtDataItem.EnabledChanged += new System.EventHandler(this.txtDataItem_EnabledChanged);
            // 
            // lblSubType
            // 
            this.lblSubType.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblSubType.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSubType.Location = new System.Drawing.Point(70, 39);
            this.lblSubType.Name = "lblSubType";
            this.lblSubType.Size = new System.Drawing.Size(222, 15);
            this.lblSubType.TabIndex = 18;
            this.lblSubType.Text = "Day of Week";
            this.lblSubType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // DIEntryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblSubType);
            this.Controls.Add(this.txtDataItem);
            this.Controls.Add(this.btnFind);
            this.Controls.Add(this.lblDataItem);
            this.Name = "DIEntryControl";
            this.Size = new System.Drawing.Size(313, 54);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnFind;
        private System.Windows.Forms.Label lblDataItem;
        private System.Windows.Forms.TextBox txtDataItem;
        private System.Windows.Forms.Label lblSubType;
    }
}
