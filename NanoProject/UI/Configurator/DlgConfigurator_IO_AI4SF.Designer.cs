using NanoProject.UI.Resources;
namespace NanoProject.UI.Configurator
{
  sealed partial class DlgConfigurator_IO_AI4SF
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
      if (disposing && components != null)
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgConfigurator_IO_AI4SF));
      this.AnalogInGrp = new System.Windows.Forms.GroupBox();
      this.groupScaling = new System.Windows.Forms.GroupBox();
      this.upDnUpper3 = new System.Windows.Forms.NumericUpDown();
      this.upDnUpper2 = new System.Windows.Forms.NumericUpDown();
      this.upDnUpper1 = new System.Windows.Forms.NumericUpDown();
      this.upDnLower3 = new System.Windows.Forms.NumericUpDown();
      this.upDnLower2 = new System.Windows.Forms.NumericUpDown();
      this.upDnLower1 = new System.Windows.Forms.NumericUpDown();
      this.upDnUpper0 = new System.Windows.Forms.NumericUpDown();
      this.upDnLower0 = new System.Windows.Forms.NumericUpDown();
      this.lblUpperValue = new System.Windows.Forms.Label();
      this.lblLowerValue = new System.Windows.Forms.Label();
      this.groupMode = new System.Windows.Forms.GroupBox();
      this.cboMode0 = new System.Windows.Forms.ComboBox();
      this.cboMode1 = new System.Windows.Forms.ComboBox();
      this.cboMode2 = new System.Windows.Forms.ComboBox();
      this.cboMode3 = new System.Windows.Forms.ComboBox();
      this.lblAIN3 = new System.Windows.Forms.Label();
      this.lblAIN2 = new System.Windows.Forms.Label();
      this.lblAIN1 = new System.Windows.Forms.Label();
      this.lblAIN0 = new System.Windows.Forms.Label();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.AnalogInGrp.SuspendLayout();
      this.groupScaling.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.upDnUpper3)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDnUpper2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDnUpper1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDnLower3)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDnLower2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDnLower1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDnUpper0)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDnLower0)).BeginInit();
      this.groupMode.SuspendLayout();
      this.SuspendLayout();
      // 
      // AnalogInGrp
      // 
      this.AnalogInGrp.Controls.Add(this.groupScaling);
      this.AnalogInGrp.Controls.Add(this.groupMode);
      this.AnalogInGrp.Controls.Add(this.lblAIN3);
      this.AnalogInGrp.Controls.Add(this.lblAIN2);
      this.AnalogInGrp.Controls.Add(this.lblAIN1);
      this.AnalogInGrp.Controls.Add(this.lblAIN0);
      resources.ApplyResources(this.AnalogInGrp, "AnalogInGrp");
      this.AnalogInGrp.Name = "AnalogInGrp";
      this.AnalogInGrp.TabStop = false;
      // 
      // groupScaling
      // 
      this.groupScaling.Controls.Add(this.upDnUpper3);
      this.groupScaling.Controls.Add(this.upDnUpper2);
      this.groupScaling.Controls.Add(this.upDnUpper1);
      this.groupScaling.Controls.Add(this.upDnLower3);
      this.groupScaling.Controls.Add(this.upDnLower2);
      this.groupScaling.Controls.Add(this.upDnLower1);
      this.groupScaling.Controls.Add(this.upDnUpper0);
      this.groupScaling.Controls.Add(this.upDnLower0);
      this.groupScaling.Controls.Add(this.lblUpperValue);
      this.groupScaling.Controls.Add(this.lblLowerValue);
      resources.ApplyResources(this.groupScaling, "groupScaling");
      this.groupScaling.Name = "groupScaling";
      this.groupScaling.TabStop = false;
      // 
      // upDnUpper3
      // 
      resources.ApplyResources(this.upDnUpper3, "upDnUpper3");
      this.upDnUpper3.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
      this.upDnUpper3.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
      this.upDnUpper3.Name = "upDnUpper3";
      this.upDnUpper3.ValueChanged += new System.EventHandler(this.upDn_ValueChanged);
      this.upDnUpper3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.upDn_KeyPress);
      // 
      // upDnUpper2
      // 
      resources.ApplyResources(this.upDnUpper2, "upDnUpper2");
      this.upDnUpper2.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
      this.upDnUpper2.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
      this.upDnUpper2.Name = "upDnUpper2";
      this.upDnUpper2.ValueChanged += new System.EventHandler(this.upDn_ValueChanged);
      this.upDnUpper2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.upDn_KeyPress);
      // 
      // upDnUpper1
      // 
      resources.ApplyResources(this.upDnUpper1, "upDnUpper1");
      this.upDnUpper1.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
      this.upDnUpper1.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
      this.upDnUpper1.Name = "upDnUpper1";
      this.upDnUpper1.ValueChanged += new System.EventHandler(this.upDn_ValueChanged);
      this.upDnUpper1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.upDn_KeyPress);
      // 
      // upDnLower3
      // 
      resources.ApplyResources(this.upDnLower3, "upDnLower3");
      this.upDnLower3.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
      this.upDnLower3.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
      this.upDnLower3.Name = "upDnLower3";
      this.upDnLower3.ValueChanged += new System.EventHandler(this.upDn_ValueChanged);
      this.upDnLower3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.upDn_KeyPress);
      // 
      // upDnLower2
      // 
      resources.ApplyResources(this.upDnLower2, "upDnLower2");
      this.upDnLower2.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
      this.upDnLower2.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
      this.upDnLower2.Name = "upDnLower2";
      this.upDnLower2.ValueChanged += new System.EventHandler(this.upDn_ValueChanged);
      this.upDnLower2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.upDn_KeyPress);
      // 
      // upDnLower1
      // 
      resources.ApplyResources(this.upDnLower1, "upDnLower1");
      this.upDnLower1.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
      this.upDnLower1.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
      this.upDnLower1.Name = "upDnLower1";
      this.upDnLower1.ValueChanged += new System.EventHandler(this.upDn_ValueChanged);
      this.upDnLower1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.upDn_KeyPress);
      // 
      // upDnUpper0
      // 
      resources.ApplyResources(this.upDnUpper0, "upDnUpper0");
      this.upDnUpper0.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
      this.upDnUpper0.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
      this.upDnUpper0.Name = "upDnUpper0";
      this.upDnUpper0.ValueChanged += new System.EventHandler(this.upDn_ValueChanged);
      this.upDnUpper0.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.upDn_KeyPress);
      // 
      // upDnLower0
      // 
      resources.ApplyResources(this.upDnLower0, "upDnLower0");
      this.upDnLower0.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
      this.upDnLower0.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
      this.upDnLower0.Name = "upDnLower0";
      this.upDnLower0.ValueChanged += new System.EventHandler(this.upDn_ValueChanged);
      this.upDnLower0.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.upDn_KeyPress);
      // 
      // lblUpperValue
      // 
      resources.ApplyResources(this.lblUpperValue, "lblUpperValue");
      this.lblUpperValue.Name = "lblUpperValue";
      // 
      // lblLowerValue
      // 
      resources.ApplyResources(this.lblLowerValue, "lblLowerValue");
      this.lblLowerValue.Name = "lblLowerValue";
      // 
      // groupMode
      // 
      this.groupMode.Controls.Add(this.cboMode0);
      this.groupMode.Controls.Add(this.cboMode1);
      this.groupMode.Controls.Add(this.cboMode2);
      this.groupMode.Controls.Add(this.cboMode3);
      resources.ApplyResources(this.groupMode, "groupMode");
      this.groupMode.Name = "groupMode";
      this.groupMode.TabStop = false;
      // 
      // cboMode0
      // 
      this.cboMode0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboMode0.FormattingEnabled = true;
      resources.ApplyResources(this.cboMode0, "cboMode0");
      this.cboMode0.Name = "cboMode0";
      // 
      // cboMode1
      // 
      this.cboMode1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboMode1.FormattingEnabled = true;
      resources.ApplyResources(this.cboMode1, "cboMode1");
      this.cboMode1.Name = "cboMode1";
      // 
      // cboMode2
      // 
      this.cboMode2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboMode2.FormattingEnabled = true;
      resources.ApplyResources(this.cboMode2, "cboMode2");
      this.cboMode2.Name = "cboMode2";
      // 
      // cboMode3
      // 
      this.cboMode3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboMode3.FormattingEnabled = true;
      resources.ApplyResources(this.cboMode3, "cboMode3");
      this.cboMode3.Name = "cboMode3";
      // 
      // lblAIN3
      // 
      resources.ApplyResources(this.lblAIN3, "lblAIN3");
      this.lblAIN3.Name = "lblAIN3";
      // 
      // lblAIN2
      // 
      resources.ApplyResources(this.lblAIN2, "lblAIN2");
      this.lblAIN2.Name = "lblAIN2";
      // 
      // lblAIN1
      // 
      resources.ApplyResources(this.lblAIN1, "lblAIN1");
      this.lblAIN1.Name = "lblAIN1";
      // 
      // lblAIN0
      // 
      resources.ApplyResources(this.lblAIN0, "lblAIN0");
      this.lblAIN0.Name = "lblAIN0";
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // btnOK
      // 
      resources.ApplyResources(this.btnOK, "btnOK");
      this.btnOK.Name = "btnOK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // DlgConfigurator_IO_AI4SF
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.AnalogInGrp);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.HelpButton = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DlgConfigurator_IO_AI4SF";
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.DlgConfigurator_IO_AI4SF_Load);
      this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.DlgConfigurator_IO_AI4SF_HelpButtonClicked);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DlgConfigurator_IO_AI4SF_HelpRequested);
      this.AnalogInGrp.ResumeLayout(false);
      this.AnalogInGrp.PerformLayout();
      this.groupScaling.ResumeLayout(false);
      this.groupScaling.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.upDnUpper3)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDnUpper2)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDnUpper1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDnLower3)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDnLower2)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDnLower1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDnUpper0)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDnLower0)).EndInit();
      this.groupMode.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.GroupBox AnalogInGrp;
    private System.Windows.Forms.ComboBox cboMode1;
    private System.Windows.Forms.ComboBox cboMode0;
    private System.Windows.Forms.Label lblAIN1;
    private System.Windows.Forms.Label lblAIN0;
    private System.Windows.Forms.ComboBox cboMode3;
    private System.Windows.Forms.ComboBox cboMode2;
    private System.Windows.Forms.Label lblAIN3;
    private System.Windows.Forms.Label lblAIN2;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.GroupBox groupScaling;
    private System.Windows.Forms.GroupBox groupMode;
    private System.Windows.Forms.Label lblUpperValue;
    private System.Windows.Forms.Label lblLowerValue;
    private System.Windows.Forms.NumericUpDown upDnUpper3;
    private System.Windows.Forms.NumericUpDown upDnUpper2;
    private System.Windows.Forms.NumericUpDown upDnUpper1;
    private System.Windows.Forms.NumericUpDown upDnLower3;
    private System.Windows.Forms.NumericUpDown upDnLower2;
    private System.Windows.Forms.NumericUpDown upDnLower1;
    private System.Windows.Forms.NumericUpDown upDnUpper0;
    private System.Windows.Forms.NumericUpDown upDnLower0;
  }
}
