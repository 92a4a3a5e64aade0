namespace NanoProject.UI.CustomControls
{
    partial class IPAddressEntryControl : System.Windows.Forms.UserControl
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
            this.txtOctet3 = new System.Windows.Forms.TextBox();
            this.txtOctet0 = new System.Windows.Forms.TextBox();
            this.txtOctet1 = new System.Windows.Forms.TextBox();
            this.txtOctet2 = new System.Windows.Forms.TextBox();
            this.lblDot2 = new System.Windows.Forms.Label();
            this.lblDot1 = new System.Windows.Forms.Label();
            this.lblDot0 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtOctet3
            // 
            this.txtOctet3.CausesValidation = false;
            this.txtOctet3.Location = new System.Drawing.Point(127, 1);
            this.txtOctet3.MaxLength = 3;
            this.txtOctet3.Name = "txtOctet3";
            this.txtOctet3.Size = new System.Drawing.Size(27, 20);
            this.txtOctet3.TabIndex = 17;
            this.txtOctet3.Tag = "3";
            this.txtOctet3.WordWrap = false;
            this.txtOctet3.Leave += new System.EventHandler(this.txtIPOctet_Leave);
            this.txtOctet3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtIPOctet_KeyPress);
            // 
            // txtOctet0
            // 
            this.txtOctet0.CausesValidation = false;
            this.txtOctet0.Location = new System.Drawing.Point(1, 1);
            this.txtOctet0.MaxLength = 3;
            this.txtOctet0.Name = "txtOctet0";
            this.txtOctet0.Size = new System.Drawing.Size(27, 20);
            this.txtOctet0.TabIndex = 14;
            this.txtOctet0.Tag = "0";
            this.txtOctet0.WordWrap = false;
            this.txtOctet0.Leave += new System.EventHandler(this.txtIPOctet_Leave);
            this.txtOctet0.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtIPOctet_KeyPress);
            // 
            // txtOctet1
            // 
            this.txtOctet1.CausesValidation = false;
            this.txtOctet1.Location = new System.Drawing.Point(43, 1);
            this.txtOctet1.MaxLength = 3;
            this.txtOctet1.Name = "txtOctet1";
            this.txtOctet1.Size = new System.Drawing.Size(27, 20);
            this.txtOctet1.TabIndex = 15;
            this.txtOctet1.Tag = "1";
            this.txtOctet1.WordWrap = false;
            this.txtOctet1.Leave += new System.EventHandler(this.txtIPOctet_Leave);
            this.txtOctet1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtIPOctet_KeyPress);
            // 
            // txtOctet2
            // 
            this.txtOctet2.CausesValidation = false;
            this.txtOctet2.Location = new System.Drawing.Point(85, 1);
            this.txtOctet2.MaxLength = 3;
            this.txtOctet2.Name = "txtOctet2";
            this.txtOctet2.Size = new System.Drawing.Size(27, 20);
            this.txtOctet2.TabIndex = 16;
            this.txtOctet2.Tag = "2";
            this.txtOctet2.WordWrap = false;
            this.txtOctet2.Leave += new System.EventHandler(this.txtIPOctet_Leave);
            this.txtOctet2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtIPOctet_KeyPress);
            // 
            // lblDot2
            // 
            this.lblDot2.AutoSize = true;
            this.lblDot2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.lblDot2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDot2.Location = new System.Drawing.Point(114, 5);
            this.lblDot2.Name = "lblDot2";
            this.lblDot2.Size = new System.Drawing.Size(11, 16);
            this.lblDot2.TabIndex = 20;
            this.lblDot2.Text = ".";
            // 
            // lblDot1
            // 
            this.lblDot1.AutoSize = true;
            this.lblDot1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.lblDot1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDot1.Location = new System.Drawing.Point(72, 5);
            this.lblDot1.Name = "lblDot1";
            this.lblDot1.Size = new System.Drawing.Size(11, 16);
            this.lblDot1.TabIndex = 19;
            this.lblDot1.Text = ".";
            // 
            // lblDot0
            // 
            this.lblDot0.AutoSize = true;
            this.lblDot0.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.lblDot0.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDot0.Location = new System.Drawing.Point(30, 5);
            this.lblDot0.Name = "lblDot0";
            this.lblDot0.Size = new System.Drawing.Size(11, 16);
            this.lblDot0.TabIndex = 18;
            this.lblDot0.Text = ".";
            // 
            // CtrlIPAddressEntry
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtOctet3);
            this.Controls.Add(this.txtOctet0);
            this.Controls.Add(this.txtOctet1);
            this.Controls.Add(this.txtOctet2);
            this.Controls.Add(this.lblDot2);
            this.Controls.Add(this.lblDot1);
            this.Controls.Add(this.lblDot0);
            this.Name = "CtrlIPAddressEntry";
            this.Size = new System.Drawing.Size(157, 22);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txtOctet3;
        private System.Windows.Forms.TextBox txtOctet0;
        private System.Windows.Forms.TextBox txtOctet1;
        private System.Windows.Forms.TextBox txtOctet2;
        private System.Windows.Forms.Label lblDot2;
        private System.Windows.Forms.Label lblDot1;
        private System.Windows.Forms.Label lblDot0;
    }

}
