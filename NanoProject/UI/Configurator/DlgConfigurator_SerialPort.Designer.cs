#region Using directives

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Utilities;
using System.Resources;

#endregion

namespace NanoProject.UI.Configurator
{
  public sealed partial class DlgConfigurator_SerialPort : Form
  {
    #region Fields

    private IContainer components = null;

    private Button btnCancel;
    private Button btnOK;
    private NumericUpDown nudModBusNode;
    private Label lblBaudRate;
    private Label lblParity;
    private ComboBox cboBaudRate;
    private ComboBox cboParity;
    private Label lblTimeout;
    private NumericUpDown updModbusRTUWatchdog;
    private Label lblSeconds;
    private ComboBox cboStopBits;
    private Label lblStopBite;
    private ComboBox cboFaultAction;
    private Label lblFault;
    private GroupBox ModBusGrp;
    private Label lblModBusNode;
    private ComboBox cboWriteMode;
    private Label lblWriteMode;

    private Control _Parent;
    private NanoConfig.ModbusConfig _ModbusConfig;
    
    private DataTable _BaudRateDT;
    private DataTable _ParityDT;
    private DataTable _StopBitsDT;
    private DataTable _FaultActionDT;
    private DataTable _WriteModeDT;

    private bool _ChangesMade;

    #endregion

    #region Dispose

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgConfigurator_SerialPort));
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.nudModBusNode = new System.Windows.Forms.NumericUpDown();
      this.lblBaudRate = new System.Windows.Forms.Label();
      this.lblParity = new System.Windows.Forms.Label();
      this.cboBaudRate = new System.Windows.Forms.ComboBox();
      this.cboParity = new System.Windows.Forms.ComboBox();
      this.lblTimeout = new System.Windows.Forms.Label();
      this.updModbusRTUWatchdog = new System.Windows.Forms.NumericUpDown();
      this.lblSeconds = new System.Windows.Forms.Label();
      this.cboStopBits = new System.Windows.Forms.ComboBox();
      this.lblStopBite = new System.Windows.Forms.Label();
      this.cboFaultAction = new System.Windows.Forms.ComboBox();
      this.lblFault = new System.Windows.Forms.Label();
      this.ModBusGrp = new System.Windows.Forms.GroupBox();
      this.cboWriteMode = new System.Windows.Forms.ComboBox();
      this.lblWriteMode = new System.Windows.Forms.Label();
      this.lblModBusNode = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.nudModBusNode)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.updModbusRTUWatchdog)).BeginInit();
      this.ModBusGrp.SuspendLayout();
      this.SuspendLayout();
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
      // nudModBusNode
      // 
      resources.ApplyResources(this.nudModBusNode, "nudModBusNode");
      this.nudModBusNode.Maximum = new decimal(new int[] {
            247,
            0,
            0,
            0});
      this.nudModBusNode.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.nudModBusNode.Name = "nudModBusNode";
      this.nudModBusNode.ReadOnly = true;
      this.nudModBusNode.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // lblBaudRate
      // 
      resources.ApplyResources(this.lblBaudRate, "lblBaudRate");
      this.lblBaudRate.Name = "lblBaudRate";
      // 
      // lblParity
      // 
      resources.ApplyResources(this.lblParity, "lblParity");
      this.lblParity.Name = "lblParity";
      // 
      // cboBaudRate
      // 
      this.cboBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboBaudRate.FormattingEnabled = true;
      resources.ApplyResources(this.cboBaudRate, "cboBaudRate");
      this.cboBaudRate.Name = "cboBaudRate";
      // 
      // cboParity
      // 
      this.cboParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboParity.FormattingEnabled = true;
      resources.ApplyResources(this.cboParity, "cboParity");
      this.cboParity.Name = "cboParity";
      // 
      // lblTimeout
      // 
      resources.ApplyResources(this.lblTimeout, "lblTimeout");
      this.lblTimeout.Name = "lblTimeout";
      // 
      // updModbusRTUWatchdog
      // 
      this.updModbusRTUWatchdog.DecimalPlaces = 1;
      this.updModbusRTUWatchdog.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      resources.ApplyResources(this.updModbusRTUWatchdog, "updModbusRTUWatchdog");
      this.updModbusRTUWatchdog.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            65536});
      this.updModbusRTUWatchdog.Name = "updModbusRTUWatchdog";
      this.updModbusRTUWatchdog.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // lblSeconds
      // 
      resources.ApplyResources(this.lblSeconds, "lblSeconds");
      this.lblSeconds.Name = "lblSeconds";
      // 
      // cboStopBits
      // 
      this.cboStopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboStopBits.FormattingEnabled = true;
      resources.ApplyResources(this.cboStopBits, "cboStopBits");
      this.cboStopBits.Name = "cboStopBits";
      // 
      // lblStopBite
      // 
      resources.ApplyResources(this.lblStopBite, "lblStopBite");
      this.lblStopBite.Name = "lblStopBite";
      // 
      // cboFaultAction
      // 
      this.cboFaultAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboFaultAction.FormattingEnabled = true;
      resources.ApplyResources(this.cboFaultAction, "cboFaultAction");
      this.cboFaultAction.Name = "cboFaultAction";
      // 
      // lblFault
      // 
      resources.ApplyResources(this.lblFault, "lblFault");
      this.lblFault.Name = "lblFault";
      // 
      // ModBusGrp
      // 
      this.ModBusGrp.Controls.Add(this.cboWriteMode);
      this.ModBusGrp.Controls.Add(this.lblWriteMode);
      this.ModBusGrp.Controls.Add(this.lblFault);
      this.ModBusGrp.Controls.Add(this.cboFaultAction);
      this.ModBusGrp.Controls.Add(this.lblStopBite);
      this.ModBusGrp.Controls.Add(this.cboStopBits);
      this.ModBusGrp.Controls.Add(this.lblSeconds);
      this.ModBusGrp.Controls.Add(this.updModbusRTUWatchdog);
      this.ModBusGrp.Controls.Add(this.lblTimeout);
      this.ModBusGrp.Controls.Add(this.cboParity);
      this.ModBusGrp.Controls.Add(this.cboBaudRate);
      this.ModBusGrp.Controls.Add(this.lblParity);
      this.ModBusGrp.Controls.Add(this.lblBaudRate);
      this.ModBusGrp.Controls.Add(this.nudModBusNode);
      this.ModBusGrp.Controls.Add(this.lblModBusNode);
      resources.ApplyResources(this.ModBusGrp, "ModBusGrp");
      this.ModBusGrp.Name = "ModBusGrp";
      this.ModBusGrp.TabStop = false;
      // 
      // cboWriteMode
      // 
      this.cboWriteMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboWriteMode.FormattingEnabled = true;
      resources.ApplyResources(this.cboWriteMode, "cboWriteMode");
      this.cboWriteMode.Name = "cboWriteMode";
      // 
      // lblWriteMode
      // 
      resources.ApplyResources(this.lblWriteMode, "lblWriteMode");
      this.lblWriteMode.Name = "lblWriteMode";
      // 
      // lblModBusNode
      // 
      resources.ApplyResources(this.lblModBusNode, "lblModBusNode");
      this.lblModBusNode.Name = "lblModBusNode";
      // 
      // DlgConfigurator_SerialPort
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.ModBusGrp);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.HelpButton = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DlgConfigurator_SerialPort";
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.DlgConfigurator_SerialPort_Load);
      this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.DlgConfigurator_SerialPort_HelpButtonClicked);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DlgConfigurator_SerialPort_HelpRequested);
      ((System.ComponentModel.ISupportInitialize)(this.nudModBusNode)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.updModbusRTUWatchdog)).EndInit();
      this.ModBusGrp.ResumeLayout(false);
      this.ModBusGrp.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion
  }
}
