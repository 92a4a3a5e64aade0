namespace NanoProject.UI.UndoRedo
{
    internal partial class FrmRecorder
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmRecorder));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeUnDo = new System.Windows.Forms.TreeView();
            this.lblUnDo = new System.Windows.Forms.Label();
            this.treeReDo = new System.Windows.Forms.TreeView();
            this.lblReDo = new System.Windows.Forms.Label();
            this.btnUnDo = new System.Windows.Forms.Button();
            this.btnReDo = new System.Windows.Forms.Button();
            this.btnExpand = new System.Windows.Forms.Button();
            this.chkAutoExpand = new System.Windows.Forms.CheckBox();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.AccessibleDescription = null;
            this.splitContainer1.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.BackgroundImage = null;
            this.splitContainer1.Font = null;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.AccessibleDescription = null;
            this.splitContainer1.Panel1.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.BackgroundImage = null;
            this.splitContainer1.Panel1.Controls.Add(this.treeUnDo);
            this.splitContainer1.Panel1.Controls.Add(this.lblUnDo);
            this.splitContainer1.Panel1.Font = null;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AccessibleDescription = null;
            this.splitContainer1.Panel2.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.BackgroundImage = null;
            this.splitContainer1.Panel2.Controls.Add(this.treeReDo);
            this.splitContainer1.Panel2.Controls.Add(this.lblReDo);
            this.splitContainer1.Panel2.Font = null;
            // 
            // treeUnDo
            // 
            this.treeUnDo.AccessibleDescription = null;
            this.treeUnDo.AccessibleName = null;
            resources.ApplyResources(this.treeUnDo, "treeUnDo");
            this.treeUnDo.BackgroundImage = null;
            this.treeUnDo.Name = "treeUnDo";
            // 
            // lblUnDo
            // 
            this.lblUnDo.AccessibleDescription = null;
            this.lblUnDo.AccessibleName = null;
            resources.ApplyResources(this.lblUnDo, "lblUnDo");
            this.lblUnDo.Font = null;
            this.lblUnDo.Name = "lblUnDo";
            // 
            // treeReDo
            // 
            this.treeReDo.AccessibleDescription = null;
            this.treeReDo.AccessibleName = null;
            resources.ApplyResources(this.treeReDo, "treeReDo");
            this.treeReDo.BackgroundImage = null;
            this.treeReDo.Name = "treeReDo";
            // 
            // lblReDo
            // 
            this.lblReDo.AccessibleDescription = null;
            this.lblReDo.AccessibleName = null;
            resources.ApplyResources(this.lblReDo, "lblReDo");
            this.lblReDo.Font = null;
            this.lblReDo.Name = "lblReDo";
            // 
            // btnUnDo
            // 
            this.btnUnDo.AccessibleDescription = null;
            this.btnUnDo.AccessibleName = null;
            resources.ApplyResources(this.btnUnDo, "btnUnDo");
            this.btnUnDo.BackgroundImage = null;
            this.btnUnDo.Font = null;
            this.btnUnDo.Name = "btnUnDo";
            this.btnUnDo.UseVisualStyleBackColor = true;
            this.btnUnDo.Click += new System.EventHandler(this.btnUnDo_Click);
            // 
            // btnReDo
            // 
            this.btnReDo.AccessibleDescription = null;
            this.btnReDo.AccessibleName = null;
            resources.ApplyResources(this.btnReDo, "btnReDo");
            this.btnReDo.BackgroundImage = null;
            this.btnReDo.Font = null;
            this.btnReDo.Name = "btnReDo";
            this.btnReDo.UseVisualStyleBackColor = true;
            this.btnReDo.Click += new System.EventHandler(this.btnReDo_Click);
            // 
            // btnExpand
            // 
            this.btnExpand.AccessibleDescription = null;
            this.btnExpand.AccessibleName = null;
            resources.ApplyResources(this.btnExpand, "btnExpand");
            this.btnExpand.BackgroundImage = null;
            this.btnExpand.Font = null;
            this.btnExpand.Name = "btnExpand";
            this.btnExpand.UseVisualStyleBackColor = true;
            this.btnExpand.Click += new System.EventHandler(this.btnExpand_Click);
            // 
            // chkAutoExpand
            // 
            this.chkAutoExpand.AccessibleDescription = null;
            this.chkAutoExpand.AccessibleName = null;
            resources.ApplyResources(this.chkAutoExpand, "chkAutoExpand");
            this.chkAutoExpand.BackgroundImage = null;
            this.chkAutoExpand.Font = null;
            this.chkAutoExpand.Name = "chkAutoExpand";
            this.chkAutoExpand.UseVisualStyleBackColor = true;
            this.chkAutoExpand.CheckedChanged += new System.EventHandler(this.chkAutoExpand_CheckedChanged);
            // 
            // FrmRecorder
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.chkAutoExpand);
            this.Controls.Add(this.btnExpand);
            this.Controls.Add(this.btnReDo);
            this.Controls.Add(this.btnUnDo);
            this.Font = null;
            this.Icon = null;
            this.Name = "FrmRecorder";
            this.Load += new System.EventHandler(this.FrmRecorder_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmRecorder_FormClosed);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnUnDo;
        private System.Windows.Forms.Button btnReDo;
        private System.Windows.Forms.Button btnExpand;
        private System.Windows.Forms.CheckBox chkAutoExpand;
        private System.Windows.Forms.Label lblUnDo;
        private System.Windows.Forms.Label lblReDo;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TreeView treeUnDo;
        private System.Windows.Forms.TreeView treeReDo;
    }
}
