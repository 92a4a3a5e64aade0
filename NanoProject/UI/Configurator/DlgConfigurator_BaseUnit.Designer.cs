namespace NanoProject.UI.Configurator
{
   internal sealed partial class DlgConfigurator_BaseUnit
   {
      private System.ComponentModel.IContainer components = null;

      protected override void Dispose (bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose ();
         }
         base.Dispose (disposing);
      }

      #region Windows Form Designer generated code

      private void InitializeComponent ()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (DlgConfigurator_BaseUnit));
         this.grpAnalogInputs = new System.Windows.Forms.GroupBox ();
         this.upDnUpper1 = new System.Windows.Forms.NumericUpDown ();
         this.label8 = new System.Windows.Forms.Label ();
         this.lblUpperValue = new System.Windows.Forms.Label ();
         this.upDnLower1 = new System.Windows.Forms.NumericUpDown ();
         this.lblAI1 = new System.Windows.Forms.Label ();
         this.label7 = new System.Windows.Forms.Label ();
         this.lblLowerValue = new System.Windows.Forms.Label ();
         this.upDnUpper0 = new System.Windows.Forms.NumericUpDown ();
         this.upDnLower0 = new System.Windows.Forms.NumericUpDown ();
         this.lblAI0 = new System.Windows.Forms.Label ();
         this.grpHSC1 = new System.Windows.Forms.GroupBox ();
         this.lblHSC1Output = new System.Windows.Forms.Label ();
         this.cboHSC1Match = new System.Windows.Forms.ComboBox ();
         this.cboHSC1Mode = new System.Windows.Forms.ComboBox ();
         this.cboHSC1Output = new System.Windows.Forms.ComboBox ();
         this.lblHSC1Match = new System.Windows.Forms.Label ();
         this.lblHSC1Mode = new System.Windows.Forms.Label ();
         this.chkHSC1Enabled = new System.Windows.Forms.CheckBox ();
         this.cboHSC0Output = new System.Windows.Forms.ComboBox ();
         this.grpHSC0 = new System.Windows.Forms.GroupBox ();
         this.lblHSC0Output = new System.Windows.Forms.Label ();
         this.cboHSC0Match = new System.Windows.Forms.ComboBox ();
         this.cboHSC0Mode = new System.Windows.Forms.ComboBox ();
         this.lblHSC0Match = new System.Windows.Forms.Label ();
         this.lblHSC0Mode = new System.Windows.Forms.Label ();
         this.chkHSC0Enabled = new System.Windows.Forms.CheckBox ();
         this.btnCancel = new System.Windows.Forms.Button ();
         this.btnOK = new System.Windows.Forms.Button ();
         this.grpOptionSlots = new System.Windows.Forms.GroupBox ();
         this.lblBaseSlotConfig1 = new System.Windows.Forms.Label ();
         this.btnConfigureBaseSlot1 = new System.Windows.Forms.Button ();
         this.cboBaseSlot1 = new System.Windows.Forms.ComboBox ();
         this.lblRTCConfig = new System.Windows.Forms.Label ();
         this.btnConfigureRTC = new System.Windows.Forms.Button ();
         this.cboBaseSlot2 = new System.Windows.Forms.ComboBox ();
         this.lblBaseModelLbl = new System.Windows.Forms.Label ();
         this.lblBaseModelTxt = new System.Windows.Forms.Label ();
         this.lblBaseDescription = new System.Windows.Forms.Label ();
         this.lbDescriptionTxt = new System.Windows.Forms.Label ();
         this.groupBox1 = new System.Windows.Forms.GroupBox ();
         this.grpAnalogInputs.SuspendLayout ();
         ((System.ComponentModel.ISupportInitialize) (this.upDnUpper1)).BeginInit ();
         ((System.ComponentModel.ISupportInitialize) (this.upDnLower1)).BeginInit ();
         ((System.ComponentModel.ISupportInitialize) (this.upDnUpper0)).BeginInit ();
         ((System.ComponentModel.ISupportInitialize) (this.upDnLower0)).BeginInit ();
         this.grpHSC1.SuspendLayout ();
         this.grpHSC0.SuspendLayout ();
         this.grpOptionSlots.SuspendLayout ();
         this.groupBox1.SuspendLayout ();
         this.SuspendLayout ();
         // 
         // grpAnalogInputs
         // 
         this.grpAnalogInputs.Controls.Add (this.upDnUpper1);
         this.grpAnalogInputs.Controls.Add (this.label8);
         this.grpAnalogInputs.Controls.Add (this.lblUpperValue);
         this.grpAnalogInputs.Controls.Add (this.upDnLower1);
         this.grpAnalogInputs.Controls.Add (this.lblAI1);
         this.grpAnalogInputs.Controls.Add (this.label7);
         this.grpAnalogInputs.Controls.Add (this.lblLowerValue);
         this.grpAnalogInputs.Controls.Add (this.upDnUpper0);
         this.grpAnalogInputs.Controls.Add (this.upDnLower0);
         this.grpAnalogInputs.Controls.Add (this.lblAI0);
         resources.ApplyResources (this.grpAnalogInputs, "grpAnalogInputs");
         this.grpAnalogInputs.Name = "grpAnalogInputs";
         this.grpAnalogInputs.TabStop = false;
         // 
         // upDnUpper1
         // 
         resources.ApplyResources (this.upDnUpper1, "upDnUpper1");
         this.upDnUpper1.Maximum = new decimal (new int[] { 10000, 0, 0, 0 });
         this.upDnUpper1.Minimum = new decimal (new int[] { 10000, 0, 0, -2147483648 });
         this.upDnUpper1.Name = "upDnUpper1";
         // 
         // label8
         // 
         resources.ApplyResources (this.label8, "label8");
         this.label8.ForeColor = System.Drawing.SystemColors.ControlText;
         this.label8.Name = "label8";
         // 
         // lblUpperValue
         // 
         resources.ApplyResources (this.lblUpperValue, "lblUpperValue");
         this.lblUpperValue.ForeColor = System.Drawing.SystemColors.ControlText;
         this.lblUpperValue.Name = "lblUpperValue";
         // 
         // upDnLower1
         // 
         resources.ApplyResources (this.upDnLower1, "upDnLower1");
         this.upDnLower1.Maximum = new decimal (new int[] { 10000, 0, 0, 0 });
         this.upDnLower1.Minimum = new decimal (new int[] { 10000, 0, 0, -2147483648 });
         this.upDnLower1.Name = "upDnLower1";
         // 
         // lblAI1
         // 
         resources.ApplyResources (this.lblAI1, "lblAI1");
         this.lblAI1.Name = "lblAI1";
         // 
         // label7
         // 
         resources.ApplyResources (this.label7, "label7");
         this.label7.ForeColor = System.Drawing.SystemColors.ControlText;
         this.label7.Name = "label7";
         // 
         // lblLowerValue
         // 
         resources.ApplyResources (this.lblLowerValue, "lblLowerValue");
         this.lblLowerValue.ForeColor = System.Drawing.SystemColors.ControlText;
         this.lblLowerValue.Name = "lblLowerValue";
         // 
         // upDnUpper0
         // 
         resources.ApplyResources (this.upDnUpper0, "upDnUpper0");
         this.upDnUpper0.Maximum = new decimal (new int[] { 10000, 0, 0, 0 });
         this.upDnUpper0.Minimum = new decimal (new int[] { 10000, 0, 0, -2147483648 });
         this.upDnUpper0.Name = "upDnUpper0";
         // 
         // upDnLower0
         // 
         resources.ApplyResources (this.upDnLower0, "upDnLower0");
         this.upDnLower0.Maximum = new decimal (new int[] { 10000, 0, 0, 0 });
         this.upDnLower0.Minimum = new decimal (new int[] { 10000, 0, 0, -2147483648 });
         this.upDnLower0.Name = "upDnLower0";
         // 
         // lblAI0
         // 
         resources.ApplyResources (this.lblAI0, "lblAI0");
         this.lblAI0.Name = "lblAI0";
         // 
         // grpHSC1
         // 
         this.grpHSC1.Controls.Add (this.lblHSC1Output);
         this.grpHSC1.Controls.Add (this.cboHSC1Match);
         this.grpHSC1.Controls.Add (this.cboHSC1Mode);
         this.grpHSC1.Controls.Add (this.cboHSC1Output);
         this.grpHSC1.Controls.Add (this.lblHSC1Match);
         this.grpHSC1.Controls.Add (this.lblHSC1Mode);
         this.grpHSC1.Controls.Add (this.chkHSC1Enabled);
         resources.ApplyResources (this.grpHSC1, "grpHSC1");
         this.grpHSC1.Name = "grpHSC1";
         this.grpHSC1.TabStop = false;
         // 
         // lblHSC1Output
         // 
         resources.ApplyResources (this.lblHSC1Output, "lblHSC1Output");
         this.lblHSC1Output.Name = "lblHSC1Output";
         // 
         // cboHSC1Match
         // 
         this.cboHSC1Match.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cboHSC1Match.FormattingEnabled = true;
         resources.ApplyResources (this.cboHSC1Match, "cboHSC1Match");
         this.cboHSC1Match.Name = "cboHSC1Match";
         // 
         // cboHSC1Mode
         // 
         this.cboHSC1Mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cboHSC1Mode.FormattingEnabled = true;
         resources.ApplyResources (this.cboHSC1Mode, "cboHSC1Mode");
         this.cboHSC1Mode.Name = "cboHSC1Mode";
         // 
         // cboHSC1Output
         // 
         this.cboHSC1Output.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cboHSC1Output.FormattingEnabled = true;
         resources.ApplyResources (this.cboHSC1Output, "cboHSC1Output");
         this.cboHSC1Output.Name = "cboHSC1Output";
         // 
         // lblHSC1Match
         // 
         resources.ApplyResources (this.lblHSC1Match, "lblHSC1Match");
         this.lblHSC1Match.Name = "lblHSC1Match";
         // 
         // lblHSC1Mode
         // 
         resources.ApplyResources (this.lblHSC1Mode, "lblHSC1Mode");
         this.lblHSC1Mode.Name = "lblHSC1Mode";
         // 
         // chkHSC1Enabled
         // 
         resources.ApplyResources (this.chkHSC1Enabled, "chkHSC1Enabled");
         this.chkHSC1Enabled.Name = "chkHSC1Enabled";
         this.chkHSC1Enabled.UseVisualStyleBackColor = true;
         this.chkHSC1Enabled.Click += new System.EventHandler (this.chkHSC1Enabled_Click);
         // 
         // cboHSC0Output
         // 
         this.cboHSC0Output.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cboHSC0Output.FormattingEnabled = true;
         resources.ApplyResources (this.cboHSC0Output, "cboHSC0Output");
         this.cboHSC0Output.Name = "cboHSC0Output";
         // 
         // grpHSC0
         // 
         this.grpHSC0.Controls.Add (this.lblHSC0Output);
         this.grpHSC0.Controls.Add (this.cboHSC0Match);
         this.grpHSC0.Controls.Add (this.cboHSC0Output);
         this.grpHSC0.Controls.Add (this.cboHSC0Mode);
         this.grpHSC0.Controls.Add (this.lblHSC0Match);
         this.grpHSC0.Controls.Add (this.lblHSC0Mode);
         this.grpHSC0.Controls.Add (this.chkHSC0Enabled);
         resources.ApplyResources (this.grpHSC0, "grpHSC0");
         this.grpHSC0.Name = "grpHSC0";
         this.grpHSC0.TabStop = false;
         // 
         // lblHSC0Output
         // 
         resources.ApplyResources (this.lblHSC0Output, "lblHSC0Output");
         this.lblHSC0Output.Name = "lblHSC0Output";
         // 
         // cboHSC0Match
         // 
         this.cboHSC0Match.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cboHSC0Match.FormattingEnabled = true;
         resources.ApplyResources (this.cboHSC0Match, "cboHSC0Match");
         this.cboHSC0Match.Name = "cboHSC0Match";
         // 
         // cboHSC0Mode
         // 
         this.cboHSC0Mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cboHSC0Mode.FormattingEnabled = true;
         resources.ApplyResources (this.cboHSC0Mode, "cboHSC0Mode");
         this.cboHSC0Mode.Name = "cboHSC0Mode";
         // 
         // lblHSC0Match
         // 
         resources.ApplyResources (this.lblHSC0Match, "lblHSC0Match");
         this.lblHSC0Match.Name = "lblHSC0Match";
         // 
         // lblHSC0Mode
         // 
         resources.ApplyResources (this.lblHSC0Mode, "lblHSC0Mode");
         this.lblHSC0Mode.Name = "lblHSC0Mode";
         // 
         // chkHSC0Enabled
         // 
         resources.ApplyResources (this.chkHSC0Enabled, "chkHSC0Enabled");
         this.chkHSC0Enabled.Name = "chkHSC0Enabled";
         this.chkHSC0Enabled.UseVisualStyleBackColor = true;
         this.chkHSC0Enabled.Click += new System.EventHandler (this.chkHSC0Enabled_Click);
         // 
         // btnCancel
         // 
         resources.ApplyResources (this.btnCancel, "btnCancel");
         this.btnCancel.Name = "btnCancel";
         this.btnCancel.UseVisualStyleBackColor = true;
         this.btnCancel.Click += new System.EventHandler (this.btnCancel_Click);
         // 
         // btnOK
         // 
         resources.ApplyResources (this.btnOK, "btnOK");
         this.btnOK.Name = "btnOK";
         this.btnOK.UseVisualStyleBackColor = true;
         this.btnOK.Click += new System.EventHandler (this.btnOK_Click);
         // 
         // grpOptionSlots
         // 
         this.grpOptionSlots.Controls.Add (this.lblBaseSlotConfig1);
         this.grpOptionSlots.Controls.Add (this.btnConfigureBaseSlot1);
         this.grpOptionSlots.Controls.Add (this.cboBaseSlot1);
         resources.ApplyResources (this.grpOptionSlots, "grpOptionSlots");
         this.grpOptionSlots.Name = "grpOptionSlots";
         this.grpOptionSlots.TabStop = false;
         // 
         // lblBaseSlotConfig1
         // 
         resources.ApplyResources (this.lblBaseSlotConfig1, "lblBaseSlotConfig1");
         this.lblBaseSlotConfig1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
         this.lblBaseSlotConfig1.Name = "lblBaseSlotConfig1";
         // 
         // btnConfigureBaseSlot1
         // 
         resources.ApplyResources (this.btnConfigureBaseSlot1, "btnConfigureBaseSlot1");
         this.btnConfigureBaseSlot1.Name = "btnConfigureBaseSlot1";
         this.btnConfigureBaseSlot1.UseVisualStyleBackColor = true;
         this.btnConfigureBaseSlot1.Click += new System.EventHandler (this.btnConfigureBaseSlot1_Click);
         // 
         // cboBaseSlot1
         // 
         this.cboBaseSlot1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cboBaseSlot1.FormattingEnabled = true;
         resources.ApplyResources (this.cboBaseSlot1, "cboBaseSlot1");
         this.cboBaseSlot1.Name = "cboBaseSlot1";
         this.cboBaseSlot1.SelectionChangeCommitted += new System.EventHandler (this.cboBaseSlot1_SelectionChangeCommitted);
         // 
         // lblRTCConfig
         // 
         resources.ApplyResources (this.lblRTCConfig, "lblRTCConfig");
         this.lblRTCConfig.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
         this.lblRTCConfig.Name = "lblRTCConfig";
         // 
         // btnConfigureRTC
         // 
         resources.ApplyResources (this.btnConfigureRTC, "btnConfigureRTC");
         this.btnConfigureRTC.Name = "btnConfigureRTC";
         this.btnConfigureRTC.UseVisualStyleBackColor = true;
         this.btnConfigureRTC.Click += new System.EventHandler (this.btnConfigureRTC_Click);
         // 
         // cboBaseSlot2
         // 
         this.cboBaseSlot2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         resources.ApplyResources (this.cboBaseSlot2, "cboBaseSlot2");
         this.cboBaseSlot2.FormattingEnabled = true;
         this.cboBaseSlot2.Name = "cboBaseSlot2";
         this.cboBaseSlot2.SelectionChangeCommitted += new System.EventHandler (this.cboBaseSlot2_SelectionChangeCommitted);
         // 
         // lblBaseModelLbl
         // 
         resources.ApplyResources (this.lblBaseModelLbl, "lblBaseModelLbl");
         this.lblBaseModelLbl.Name = "lblBaseModelLbl";
         // 
         // lblBaseModelTxt
         // 
         resources.ApplyResources (this.lblBaseModelTxt, "lblBaseModelTxt");
         this.lblBaseModelTxt.Name = "lblBaseModelTxt";
         // 
         // lblBaseDescription
         // 
         resources.ApplyResources (this.lblBaseDescription, "lblBaseDescription");
         this.lblBaseDescription.Name = "lblBaseDescription";
         // 
         // lbDescriptionTxt
         // 
         resources.ApplyResources (this.lbDescriptionTxt, "lbDescriptionTxt");
         this.lbDescriptionTxt.Name = "lbDescriptionTxt";
         // 
         // groupBox1
         // 
         this.groupBox1.Controls.Add (this.lblRTCConfig);
         this.groupBox1.Controls.Add (this.btnConfigureRTC);
         this.groupBox1.Controls.Add (this.cboBaseSlot2);
         resources.ApplyResources (this.groupBox1, "groupBox1");
         this.groupBox1.Name = "groupBox1";
         this.groupBox1.TabStop = false;
         // 
         // DlgConfigurator_BaseUnit
         // 
         resources.ApplyResources (this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add (this.groupBox1);
         this.Controls.Add (this.grpHSC1);
         this.Controls.Add (this.grpHSC0);
         this.Controls.Add (this.lblBaseDescription);
         this.Controls.Add (this.lblBaseModelTxt);
         this.Controls.Add (this.lblBaseModelLbl);
         this.Controls.Add (this.grpOptionSlots);
         this.Controls.Add (this.btnCancel);
         this.Controls.Add (this.btnOK);
         this.Controls.Add (this.grpAnalogInputs);
         this.Controls.Add (this.lbDescriptionTxt);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         this.HelpButton = true;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "DlgConfigurator_BaseUnit";
         this.ShowInTaskbar = false;
         this.Load += new System.EventHandler (this.DlgConfigurator_BaseUnit_Load);
         this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler (this.DlgConfigurator_BaseUnit_HelpButtonClicked);
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler (this.DlgConfigurator_BaseUnit_FormClosing);
         this.HelpRequested += new System.Windows.Forms.HelpEventHandler (this.DlgConfigurator_BaseUnit_HelpRequested);
         this.grpAnalogInputs.ResumeLayout (false);
         this.grpAnalogInputs.PerformLayout ();
         ((System.ComponentModel.ISupportInitialize) (this.upDnUpper1)).EndInit ();
         ((System.ComponentModel.ISupportInitialize) (this.upDnLower1)).EndInit ();
         ((System.ComponentModel.ISupportInitialize) (this.upDnUpper0)).EndInit ();
         ((System.ComponentModel.ISupportInitialize) (this.upDnLower0)).EndInit ();
         this.grpHSC1.ResumeLayout (false);
         this.grpHSC1.PerformLayout ();
         this.grpHSC0.ResumeLayout (false);
         this.grpHSC0.PerformLayout ();
         this.grpOptionSlots.ResumeLayout (false);
         this.groupBox1.ResumeLayout (false);
         this.ResumeLayout (false);
         this.PerformLayout ();
      }

      #endregion

      private System.Windows.Forms.GroupBox grpAnalogInputs;
      private System.Windows.Forms.Label lblAI1;
      private System.Windows.Forms.Label lblAI0;
      private System.Windows.Forms.GroupBox grpHSC0;
      private System.Windows.Forms.GroupBox grpHSC1;
      private System.Windows.Forms.ComboBox cboHSC1Match;
      private System.Windows.Forms.ComboBox cboHSC1Mode;
      private System.Windows.Forms.Label lblHSC1Match;
      private System.Windows.Forms.Label lblHSC1Mode;
      private System.Windows.Forms.CheckBox chkHSC1Enabled;
      private System.Windows.Forms.ComboBox cboHSC0Match;
      private System.Windows.Forms.ComboBox cboHSC0Mode;
      private System.Windows.Forms.Label lblHSC0Match;
      private System.Windows.Forms.Label lblHSC0Mode;
      private System.Windows.Forms.CheckBox chkHSC0Enabled;
      private System.Windows.Forms.Button btnCancel;
      private System.Windows.Forms.Button btnOK;
      private System.Windows.Forms.GroupBox grpOptionSlots;
      private System.Windows.Forms.ComboBox cboBaseSlot1;
      private System.Windows.Forms.ComboBox cboBaseSlot2;
      private System.Windows.Forms.Button btnConfigureRTC;
      private System.Windows.Forms.Button btnConfigureBaseSlot1;
      private System.Windows.Forms.Label lblBaseModelLbl;
      private System.Windows.Forms.Label lblBaseModelTxt;
      private System.Windows.Forms.Label lblRTCConfig;
      private System.Windows.Forms.Label lblBaseSlotConfig1;
      private System.Windows.Forms.Label lblBaseDescription;
      private System.Windows.Forms.Label lbDescriptionTxt;
      private System.Windows.Forms.Label lblHSC1Output;
      private System.Windows.Forms.ComboBox cboHSC0Output;
      private System.Windows.Forms.Label lblHSC0Output;
      private System.Windows.Forms.ComboBox cboHSC1Output;
      private System.Windows.Forms.GroupBox groupBox1;
      private System.Windows.Forms.NumericUpDown upDnUpper1;
      private System.Windows.Forms.NumericUpDown upDnLower1;
      private System.Windows.Forms.NumericUpDown upDnUpper0;
      private System.Windows.Forms.NumericUpDown upDnLower0;
      private System.Windows.Forms.Label lblUpperValue;
      private System.Windows.Forms.Label lblLowerValue;
      private System.Windows.Forms.Label label8;
      private System.Windows.Forms.Label label7;
   }
}
