namespace NanoProject.UI.CustomControls
{
    partial class GSMPhoneNoControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GSMPhoneNoControl));
            this.lblPhoneNumber = new System.Windows.Forms.Label();
            this.txtPhoneNo = new System.Windows.Forms.TextBox();
            this.chkCallAccept = new System.Windows.Forms.CheckBox();
            this.chkFaultMonitor = new System.Windows.Forms.CheckBox();
            this.chkControlMonitor = new System.Windows.Forms.CheckBox();
            this.chkChartMessage = new System.Windows.Forms.CheckBox();
            this.chkMsgConfirm = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblPhoneNumber
            // 
            resources.ApplyResources(this.lblPhoneNumber, "lblPhoneNumber");
            this.lblPhoneNumber.Name = "lblPhoneNumber";
            // 
            // txtPhoneNo
            // 
            resources.ApplyResources(this.txtPhoneNo, "txtPhoneNo");
            this.txtPhoneNo.Name = "txtPhoneNo";
            this.txtPhoneNo.TextChanged += new System.EventHandler(this.txtPhoneNo_TextChanged);
            this.txtPhoneNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPhoneNo_KeyPress);
            // 
            // chkCallAccept
            // 
            resources.ApplyResources(this.chkCallAccept, "chkCallAccept");
            this.chkCallAccept.Name = "chkCallAccept";
            this.chkCallAccept.UseVisualStyleBackColor = true;
            this.chkCallAccept.CheckedChanged += new System.EventHandler(this.chkCallType_CheckedChanged);
            // 
            // chkFaultMonitor
            // 
            resources.ApplyResources(this.chkFaultMonitor, "chkFaultMonitor");
            this.chkFaultMonitor.Name = "chkFaultMonitor";
            this.chkFaultMonitor.UseVisualStyleBackColor = true;
            this.chkFaultMonitor.CheckedChanged += new System.EventHandler(this.chkCallType_CheckedChanged);
            // 
            // chkControlMonitor
            // 
            resources.ApplyResources(this.chkControlMonitor, "chkControlMonitor");
            this.chkControlMonitor.Name = "chkControlMonitor";
            this.chkControlMonitor.UseVisualStyleBackColor = true;
            this.chkControlMonitor.CheckedChanged += new System.EventHandler(this.chkCallType_CheckedChanged);
            // 
            // chkChartMessage
            // 
            resources.ApplyResources(this.chkChartMessage, "chkChartMessage");
            this.chkChartMessage.Name = "chkChartMessage";
            this.chkChartMessage.UseVisualStyleBackColor = true;
            this.chkChartMessage.CheckedChanged += new System.EventHandler(this.chkCallType_CheckedChanged);
            // 
            // chkMsgConfirm
            // 
            resources.ApplyResources(this.chkMsgConfirm, "chkMsgConfirm");
            this.chkMsgConfirm.Name = "chkMsgConfirm";
            this.chkMsgConfirm.UseVisualStyleBackColor = true;
            this.chkMsgConfirm.CheckedChanged += new System.EventHandler(this.chkCallType_CheckedChanged);
            // 
            // GSMPhoneNoControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkMsgConfirm);
            this.Controls.Add(this.chkControlMonitor);
            this.Controls.Add(this.chkFaultMonitor);
            this.Controls.Add(this.chkCallAccept);
            this.Controls.Add(this.txtPhoneNo);
            this.Controls.Add(this.lblPhoneNumber);
            this.Controls.Add(this.chkChartMessage);
            this.Name = "CtrlGSMPhoneNoControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblPhoneNumber;
        private System.Windows.Forms.TextBox txtPhoneNo;
        private System.Windows.Forms.CheckBox chkCallAccept;
        private System.Windows.Forms.CheckBox chkFaultMonitor;
        private System.Windows.Forms.CheckBox chkControlMonitor;
        private System.Windows.Forms.CheckBox chkChartMessage;
        private System.Windows.Forms.CheckBox chkMsgConfirm;
    }
}
