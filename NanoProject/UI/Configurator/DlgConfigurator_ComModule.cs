/*
 * Shows a modal dialog that edits an Ethernet configuration: the IP mode (BootP, DHCP or static),
 * a static address, subnet mask and gateway entered as four octet boxes each, a Modbus TCP
 * watchdog time, a Modbus write mode and a fault action. Setup must run before the dialog is
 * shown, because Load reads the host and both configurations it stores. Load fills the controls
 * from the project configuration, or from the running configuration when the host is online and
 * the mode is not static. All twelve octet boxes share one KeyPress and one Leave handler, which
 * find their box through its Tag. OK validates the static settings, writes every value into the
 * project configuration and records whether anything changed, while Cancel only closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Data;
using System.Media;

using static NanoProject.NanoConfig;
using Utilities;

namespace NanoProject.UI.Configurator
{
    using NanoProject.UI.Resources;

    /// <summary>
    /// The project configuration held by the dialog is edited in place by OK, and by Load in the
    /// restricted-write case, rather than returned as a new object.
    /// </summary>
    internal sealed class DlgConfigurator_ComModule : Form
    {
        #region "Fields"

        private IContainer components;
        private GroupBox grpIPAddress;
        private RadioButton radioBootP;
        private GroupBox grpStaticIP;
        private RadioButton radioStaticIP;
        private RadioButton radioDHCP;
        private Label lblSubnetMask;
        private Label lblIPAddress;
        private Button btnCancel;
        private Button btnOK;
        private GroupBox grpTimeout;
        private NumericUpDown updModbusTCPWatchdog;
        private Label lblTimeout;
        private Label lblSeconds;
        private TextBox txtIPAddr0;
        private TextBox txtIPAddr1;
        private TextBox txtIPAddr2;
        private TextBox txtIPAddr3;
        private Label label2;
        private Label label1;
        private Label lblDot;
        private TextBox txtIPMask0;
        private TextBox txtIPMask1;
        private TextBox txtIPMask2;
        private TextBox txtIPMask3;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label lblFault;
        private ComboBox cboFaultAction;
        private ComboBox cboWriteMode;
        private Label lblWriteMode;
        private TextBox txtGateway0;
        private TextBox txtGateway1;
        private TextBox txtGateway2;
        private TextBox txtGateway3;
        private Label label6;
        private Label label7;
        private Label label8;
        private Label lblGateway;

        /// <summary>
        /// Supplies IsOnline, which Setup and Load test, and DialogOwner, which becomes the help
        /// owner.
        /// </summary>
        private IHost _Host;
        private Control _Parent;
        /// <summary>
        /// The configuration being edited, snapshotted and written back by btnOK_Click.
        /// </summary>
        private EthernetConfig _ProjectEthernetConfig;
        /// <summary>
        /// Only read when online and the project mode is not Static, to show the addresses actually
        /// in use.
        /// </summary>
        private EthernetConfig _nanoLCEthernetConfig;
        /// <summary>
        /// Both tables have an int ID column holding the enum value and a Name column holding the
        /// display text, and each backs one combo box.
        /// </summary>
        private DataTable _WriteModeDT;
        private DataTable _FaultActionDT;
        /// <summary>
        /// Set only by btnOK_Click, to whether the project configuration differs from the copy
        /// taken at the start of that click.
        /// </summary>
        private bool _ChangesMade;
        /// <summary>
        /// Each array holds one address group's boxes in octet order, index 0 being the most
        /// significant octet, so an index taken from a Tag selects the box directly.
        /// </summary>
        private TextBox[] _IPAddrTextBox;
        private TextBox[] _IPMaskTextBox;
        private TextBox[] _IPGatewayTextBox;

        #endregion

        #region "Constructors and Destructors"

        public DlgConfigurator_ComModule()
        {
            _ChangesMade = false;

            // The designer creates the text boxes here, so the arrays below must be filled after
            // this call or they would hold nulls.
            InitializeComponent();
            
            _IPAddrTextBox = new TextBox[4];
            _IPAddrTextBox[0] = txtIPAddr0;
            _IPAddrTextBox[1] = txtIPAddr1;
            _IPAddrTextBox[2] = txtIPAddr2;
            _IPAddrTextBox[3] = txtIPAddr3;

            _IPMaskTextBox = new TextBox[4];
            _IPMaskTextBox[0] = txtIPMask0;
            _IPMaskTextBox[1] = txtIPMask1;
            _IPMaskTextBox[2] = txtIPMask2;
            _IPMaskTextBox[3] = txtIPMask3;

            _IPGatewayTextBox = new TextBox[4];
            _IPGatewayTextBox[0] = txtGateway0;
            _IPGatewayTextBox[1] = txtGateway1;
            _IPGatewayTextBox[2] = txtGateway2;
            _IPGatewayTextBox[3] = txtGateway3;

            // Each octet box's Tag encodes group * 10 + octet index: addresses are 0-3, masks
            // 10-13 and gateways 20-23. The key and leave handlers decode the Tag this way. These
            // integers replace the string Tags set in the designer.
            for (int i = 0; i < 4; i++)
            {
                _IPAddrTextBox[i].Tag = i;
                _IPMaskTextBox[i].Tag = 10 + i;
                _IPGatewayTextBox[i].Tag = 20 + i;
            }
        }

        /// <summary>
        /// Disposes the designer's component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region "Designer"

        /// <summary>
        /// Builds the layout from resources and wires the shared octet, radio and button handlers.
        /// The octet boxes have CausesValidation off. The watchdog control uses decimal bit arrays
        /// whose fourth element 65536 means scale 1, so the increment is 0.1, the maximum is 25.5
        /// with one decimal place, and the start value is 1. BootP is checked by default.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgConfigurator_ComModule));
            this.grpIPAddress = new GroupBox();
            this.radioStaticIP = new RadioButton();
            this.grpStaticIP = new GroupBox();
            this.txtGateway0 = new TextBox();
            this.txtGateway1 = new TextBox();
            this.txtGateway2 = new TextBox();
            this.txtGateway3 = new TextBox();
            this.label6 = new Label();
            this.label7 = new Label();
            this.label8 = new Label();
            this.lblGateway = new Label();
            this.txtIPMask0 = new TextBox();
            this.txtIPMask1 = new TextBox();
            this.txtIPMask2 = new TextBox();
            this.txtIPMask3 = new TextBox();
            this.txtIPAddr3 = new TextBox();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.txtIPAddr0 = new TextBox();
            this.txtIPAddr1 = new TextBox();
            this.txtIPAddr2 = new TextBox();
            this.lblSubnetMask = new Label();
            this.lblIPAddress = new Label();
            this.label2 = new Label();
            this.label1 = new Label();
            this.lblDot = new Label();
            this.radioDHCP = new RadioButton();
            this.radioBootP = new RadioButton();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.grpTimeout = new GroupBox();
            this.cboWriteMode = new ComboBox();
            this.lblFault = new Label();
            this.lblWriteMode = new Label();
            this.cboFaultAction = new ComboBox();
            this.lblSeconds = new Label();
            this.updModbusTCPWatchdog = new NumericUpDown();
            this.lblTimeout = new Label();
            this.grpIPAddress.SuspendLayout();
            this.grpStaticIP.SuspendLayout();
            this.grpTimeout.SuspendLayout();
            ((ISupportInitialize)(this.updModbusTCPWatchdog)).BeginInit();
            this.SuspendLayout();
            // 
            // grpIPAddress
            // 
            this.grpIPAddress.AccessibleDescription = null;
            this.grpIPAddress.AccessibleName = null;
            resources.ApplyResources(this.grpIPAddress, "grpIPAddress");
            this.grpIPAddress.BackgroundImage = null;
            this.grpIPAddress.Controls.Add(this.radioStaticIP);
            this.grpIPAddress.Controls.Add(this.grpStaticIP);
            this.grpIPAddress.Controls.Add(this.radioDHCP);
            this.grpIPAddress.Controls.Add(this.radioBootP);
            this.grpIPAddress.Font = null;
            this.grpIPAddress.Name = "grpIPAddress";
            this.grpIPAddress.TabStop = false;
            // 
            // radioStaticIP
            // 
            this.radioStaticIP.AccessibleDescription = null;
            this.radioStaticIP.AccessibleName = null;
            resources.ApplyResources(this.radioStaticIP, "radioStaticIP");
            this.radioStaticIP.BackgroundImage = null;
            this.radioStaticIP.Font = null;
            this.radioStaticIP.Name = "radioStaticIP";
            this.radioStaticIP.TabStop = true;
            this.radioStaticIP.UseVisualStyleBackColor = true;
            this.radioStaticIP.CheckedChanged += new EventHandler(this.radioIP_CheckedChanged);
            // 
            // grpStaticIP
            // 
            this.grpStaticIP.AccessibleDescription = null;
            this.grpStaticIP.AccessibleName = null;
            resources.ApplyResources(this.grpStaticIP, "grpStaticIP");
            this.grpStaticIP.BackgroundImage = null;
            this.grpStaticIP.Controls.Add(this.txtGateway0);
            this.grpStaticIP.Controls.Add(this.txtGateway1);
            this.grpStaticIP.Controls.Add(this.txtGateway2);
            this.grpStaticIP.Controls.Add(this.txtGateway3);
            this.grpStaticIP.Controls.Add(this.label6);
            this.grpStaticIP.Controls.Add(this.label7);
            this.grpStaticIP.Controls.Add(this.label8);
            this.grpStaticIP.Controls.Add(this.lblGateway);
            this.grpStaticIP.Controls.Add(this.txtIPMask0);
            this.grpStaticIP.Controls.Add(this.txtIPMask1);
            this.grpStaticIP.Controls.Add(this.txtIPMask2);
            this.grpStaticIP.Controls.Add(this.txtIPMask3);
            this.grpStaticIP.Controls.Add(this.txtIPAddr3);
            this.grpStaticIP.Controls.Add(this.label3);
            this.grpStaticIP.Controls.Add(this.label4);
            this.grpStaticIP.Controls.Add(this.label5);
            this.grpStaticIP.Controls.Add(this.txtIPAddr0);
            this.grpStaticIP.Controls.Add(this.txtIPAddr1);
            this.grpStaticIP.Controls.Add(this.txtIPAddr2);
            this.grpStaticIP.Controls.Add(this.lblSubnetMask);
            this.grpStaticIP.Controls.Add(this.lblIPAddress);
            this.grpStaticIP.Controls.Add(this.label2);
            this.grpStaticIP.Controls.Add(this.label1);
            this.grpStaticIP.Controls.Add(this.lblDot);
            this.grpStaticIP.Font = null;
            this.grpStaticIP.Name = "grpStaticIP";
            this.grpStaticIP.TabStop = false;
            // 
            // txtGateway0
            // 
            this.txtGateway0.AccessibleDescription = null;
            this.txtGateway0.AccessibleName = null;
            resources.ApplyResources(this.txtGateway0, "txtGateway0");
            this.txtGateway0.BackgroundImage = null;
            this.txtGateway0.CausesValidation = false;
            this.txtGateway0.Font = null;
            this.txtGateway0.Name = "txtGateway0";
            this.txtGateway0.Tag = "20";
            this.txtGateway0.Leave += new EventHandler(this.txtIPOctet_Leave);
            this.txtGateway0.KeyPress += new KeyPressEventHandler(this.txtIPOctet_KeyPress);
            // 
            // txtGateway1
            // 
            this.txtGateway1.AccessibleDescription = null;
            this.txtGateway1.AccessibleName = null;
            resources.ApplyResources(this.txtGateway1, "txtGateway1");
            this.txtGateway1.BackgroundImage = null;
            this.txtGateway1.CausesValidation = false;
            this.txtGateway1.Font = null;
            this.txtGateway1.Name = "txtGateway1";
            this.txtGateway1.Tag = "21";
            this.txtGateway1.Leave += new EventHandler(this.txtIPOctet_Leave);
            this.txtGateway1.KeyPress += new KeyPressEventHandler(this.txtIPOctet_KeyPress);
            // 
            // txtGateway2
            // 
            this.txtGateway2.AccessibleDescription = null;
            this.txtGateway2.AccessibleName = null;
            resources.ApplyResources(this.txtGateway2, "txtGateway2");
            this.txtGateway2.BackgroundImage = null;
            this.txtGateway2.CausesValidation = false;
            this.txtGateway2.Font = null;
            this.txtGateway2.Name = "txtGateway2";
            this.txtGateway2.Tag = "22";
            this.txtGateway2.Leave += new EventHandler(this.txtIPOctet_Leave);
            this.txtGateway2.KeyPress += new KeyPressEventHandler(this.txtIPOctet_KeyPress);
            // 
            // txtGateway3
            // 
            this.txtGateway3.AccessibleDescription = null;
            this.txtGateway3.AccessibleName = null;
            resources.ApplyResources(this.txtGateway3, "txtGateway3");
            this.txtGateway3.BackgroundImage = null;
            this.txtGateway3.CausesValidation = false;
            this.txtGateway3.Font = null;
            this.txtGateway3.Name = "txtGateway3";
            this.txtGateway3.Tag = "23";
            this.txtGateway3.Leave += new EventHandler(this.txtIPOctet_Leave);
            this.txtGateway3.KeyPress += new KeyPressEventHandler(this.txtIPOctet_KeyPress);
            // 
            // label6
            // 
            this.label6.AccessibleDescription = null;
            this.label6.AccessibleName = null;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            this.label7.AccessibleDescription = null;
            this.label7.AccessibleName = null;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            this.label8.AccessibleDescription = null;
            this.label8.AccessibleName = null;
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // lblGateway
            // 
            this.lblGateway.AccessibleDescription = null;
            this.lblGateway.AccessibleName = null;
            resources.ApplyResources(this.lblGateway, "lblGateway");
            this.lblGateway.Font = null;
            this.lblGateway.Name = "lblGateway";
            // 
            // txtIPMask0
            // 
            this.txtIPMask0.AccessibleDescription = null;
            this.txtIPMask0.AccessibleName = null;
            resources.ApplyResources(this.txtIPMask0, "txtIPMask0");
            this.txtIPMask0.BackgroundImage = null;
            this.txtIPMask0.CausesValidation = false;
            this.txtIPMask0.Font = null;
            this.txtIPMask0.Name = "txtIPMask0";
            this.txtIPMask0.Tag = "10";
            this.txtIPMask0.Leave += new EventHandler(this.txtIPOctet_Leave);
            this.txtIPMask0.KeyPress += new KeyPressEventHandler(this.txtIPOctet_KeyPress);
            // 
            // txtIPMask1
            // 
            this.txtIPMask1.AccessibleDescription = null;
            this.txtIPMask1.AccessibleName = null;
            resources.ApplyResources(this.txtIPMask1, "txtIPMask1");
            this.txtIPMask1.BackgroundImage = null;
            this.txtIPMask1.CausesValidation = false;
            this.txtIPMask1.Font = null;
            this.txtIPMask1.Name = "txtIPMask1";
            this.txtIPMask1.Tag = "11";
            this.txtIPMask1.Leave += new EventHandler(this.txtIPOctet_Leave);
            this.txtIPMask1.KeyPress += new KeyPressEventHandler(this.txtIPOctet_KeyPress);
            // 
            // txtIPMask2
            // 
            this.txtIPMask2.AccessibleDescription = null;
            this.txtIPMask2.AccessibleName = null;
            resources.ApplyResources(this.txtIPMask2, "txtIPMask2");
            this.txtIPMask2.BackgroundImage = null;
            this.txtIPMask2.CausesValidation = false;
            this.txtIPMask2.Font = null;
            this.txtIPMask2.Name = "txtIPMask2";
            this.txtIPMask2.Tag = "12";
            this.txtIPMask2.Leave += new EventHandler(this.txtIPOctet_Leave);
            this.txtIPMask2.KeyPress += new KeyPressEventHandler(this.txtIPOctet_KeyPress);
            // 
            // txtIPMask3
            // 
            this.txtIPMask3.AccessibleDescription = null;
            this.txtIPMask3.AccessibleName = null;
            resources.ApplyResources(this.txtIPMask3, "txtIPMask3");
            this.txtIPMask3.BackgroundImage = null;
            this.txtIPMask3.CausesValidation = false;
            this.txtIPMask3.Font = null;
            this.txtIPMask3.Name = "txtIPMask3";
            this.txtIPMask3.Tag = "13";
            this.txtIPMask3.Leave += new EventHandler(this.txtIPOctet_Leave);
            this.txtIPMask3.KeyPress += new KeyPressEventHandler(this.txtIPOctet_KeyPress);
            // 
            // txtIPAddr3
            // 
            this.txtIPAddr3.AccessibleDescription = null;
            this.txtIPAddr3.AccessibleName = null;
            resources.ApplyResources(this.txtIPAddr3, "txtIPAddr3");
            this.txtIPAddr3.BackgroundImage = null;
            this.txtIPAddr3.CausesValidation = false;
            this.txtIPAddr3.Font = null;
            this.txtIPAddr3.Name = "txtIPAddr3";
            this.txtIPAddr3.Tag = "3";
            this.txtIPAddr3.Leave += new EventHandler(this.txtIPOctet_Leave);
            this.txtIPAddr3.KeyPress += new KeyPressEventHandler(this.txtIPOctet_KeyPress);
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // txtIPAddr0
            // 
            this.txtIPAddr0.AccessibleDescription = null;
            this.txtIPAddr0.AccessibleName = null;
            resources.ApplyResources(this.txtIPAddr0, "txtIPAddr0");
            this.txtIPAddr0.BackgroundImage = null;
            this.txtIPAddr0.CausesValidation = false;
            this.txtIPAddr0.Font = null;
            this.txtIPAddr0.Name = "txtIPAddr0";
            this.txtIPAddr0.Tag = "0";
            this.txtIPAddr0.Leave += new EventHandler(this.txtIPOctet_Leave);
            this.txtIPAddr0.KeyPress += new KeyPressEventHandler(this.txtIPOctet_KeyPress);
            // 
            // txtIPAddr1
            // 
            this.txtIPAddr1.AccessibleDescription = null;
            this.txtIPAddr1.AccessibleName = null;
            resources.ApplyResources(this.txtIPAddr1, "txtIPAddr1");
            this.txtIPAddr1.BackgroundImage = null;
            this.txtIPAddr1.CausesValidation = false;
            this.txtIPAddr1.Font = null;
            this.txtIPAddr1.Name = "txtIPAddr1";
            this.txtIPAddr1.Tag = "1";
            this.txtIPAddr1.Leave += new EventHandler(this.txtIPOctet_Leave);
            this.txtIPAddr1.KeyPress += new KeyPressEventHandler(this.txtIPOctet_KeyPress);
            // 
            // txtIPAddr2
            // 
            this.txtIPAddr2.AccessibleDescription = null;
            this.txtIPAddr2.AccessibleName = null;
            resources.ApplyResources(this.txtIPAddr2, "txtIPAddr2");
            this.txtIPAddr2.BackgroundImage = null;
            this.txtIPAddr2.CausesValidation = false;
            this.txtIPAddr2.Font = null;
            this.txtIPAddr2.Name = "txtIPAddr2";
            this.txtIPAddr2.Tag = "2";
            this.txtIPAddr2.Leave += new EventHandler(this.txtIPOctet_Leave);
            this.txtIPAddr2.KeyPress += new KeyPressEventHandler(this.txtIPOctet_KeyPress);
            // 
            // lblSubnetMask
            // 
            this.lblSubnetMask.AccessibleDescription = null;
            this.lblSubnetMask.AccessibleName = null;
            resources.ApplyResources(this.lblSubnetMask, "lblSubnetMask");
            this.lblSubnetMask.Font = null;
            this.lblSubnetMask.Name = "lblSubnetMask";
            // 
            // lblIPAddress
            // 
            this.lblIPAddress.AccessibleDescription = null;
            this.lblIPAddress.AccessibleName = null;
            resources.ApplyResources(this.lblIPAddress, "lblIPAddress");
            this.lblIPAddress.Font = null;
            this.lblIPAddress.Name = "lblIPAddress";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblDot
            // 
            this.lblDot.AccessibleDescription = null;
            this.lblDot.AccessibleName = null;
            resources.ApplyResources(this.lblDot, "lblDot");
            this.lblDot.Name = "lblDot";
            // 
            // radioDHCP
            // 
            this.radioDHCP.AccessibleDescription = null;
            this.radioDHCP.AccessibleName = null;
            resources.ApplyResources(this.radioDHCP, "radioDHCP");
            this.radioDHCP.BackgroundImage = null;
            this.radioDHCP.Font = null;
            this.radioDHCP.Name = "radioDHCP";
            this.radioDHCP.UseVisualStyleBackColor = true;
            this.radioDHCP.CheckedChanged += new EventHandler(this.radioIP_CheckedChanged);
            // 
            // radioBootP
            // 
            this.radioBootP.AccessibleDescription = null;
            this.radioBootP.AccessibleName = null;
            resources.ApplyResources(this.radioBootP, "radioBootP");
            this.radioBootP.BackgroundImage = null;
            this.radioBootP.Checked = true;
            this.radioBootP.Font = null;
            this.radioBootP.Name = "radioBootP";
            this.radioBootP.TabStop = true;
            this.radioBootP.UseVisualStyleBackColor = true;
            this.radioBootP.CheckedChanged += new EventHandler(this.radioIP_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // grpTimeout
            // 
            this.grpTimeout.AccessibleDescription = null;
            this.grpTimeout.AccessibleName = null;
            resources.ApplyResources(this.grpTimeout, "grpTimeout");
            this.grpTimeout.BackgroundImage = null;
            this.grpTimeout.Controls.Add(this.cboWriteMode);
            this.grpTimeout.Controls.Add(this.lblFault);
            this.grpTimeout.Controls.Add(this.lblWriteMode);
            this.grpTimeout.Controls.Add(this.cboFaultAction);
            this.grpTimeout.Controls.Add(this.lblSeconds);
            this.grpTimeout.Controls.Add(this.updModbusTCPWatchdog);
            this.grpTimeout.Controls.Add(this.lblTimeout);
            this.grpTimeout.Font = null;
            this.grpTimeout.Name = "grpTimeout";
            this.grpTimeout.TabStop = false;
            // 
            // cboWriteMode
            // 
            this.cboWriteMode.AccessibleDescription = null;
            this.cboWriteMode.AccessibleName = null;
            resources.ApplyResources(this.cboWriteMode, "cboWriteMode");
            this.cboWriteMode.BackgroundImage = null;
            this.cboWriteMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboWriteMode.Font = null;
            this.cboWriteMode.FormattingEnabled = true;
            this.cboWriteMode.Name = "cboWriteMode";
            // 
            // lblFault
            // 
            this.lblFault.AccessibleDescription = null;
            this.lblFault.AccessibleName = null;
            resources.ApplyResources(this.lblFault, "lblFault");
            this.lblFault.Font = null;
            this.lblFault.Name = "lblFault";
            // 
            // lblWriteMode
            // 
            this.lblWriteMode.AccessibleDescription = null;
            this.lblWriteMode.AccessibleName = null;
            resources.ApplyResources(this.lblWriteMode, "lblWriteMode");
            this.lblWriteMode.Font = null;
            this.lblWriteMode.Name = "lblWriteMode";
            // 
            // cboFaultAction
            // 
            this.cboFaultAction.AccessibleDescription = null;
            this.cboFaultAction.AccessibleName = null;
            resources.ApplyResources(this.cboFaultAction, "cboFaultAction");
            this.cboFaultAction.BackgroundImage = null;
            this.cboFaultAction.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboFaultAction.Font = null;
            this.cboFaultAction.FormattingEnabled = true;
            this.cboFaultAction.Name = "cboFaultAction";
            // 
            // lblSeconds
            // 
            this.lblSeconds.AccessibleDescription = null;
            this.lblSeconds.AccessibleName = null;
            resources.ApplyResources(this.lblSeconds, "lblSeconds");
            this.lblSeconds.Font = null;
            this.lblSeconds.Name = "lblSeconds";
            // 
            // updModbusTCPWatchdog
            // 
            this.updModbusTCPWatchdog.AccessibleDescription = null;
            this.updModbusTCPWatchdog.AccessibleName = null;
            resources.ApplyResources(this.updModbusTCPWatchdog, "updModbusTCPWatchdog");
            this.updModbusTCPWatchdog.DecimalPlaces = 1;
            this.updModbusTCPWatchdog.Font = null;
            this.updModbusTCPWatchdog.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.updModbusTCPWatchdog.Maximum = new decimal(new int[] { 255, 0, 0, 65536 });
            this.updModbusTCPWatchdog.Name = "updModbusTCPWatchdog";
            this.updModbusTCPWatchdog.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblTimeout
            // 
            this.lblTimeout.AccessibleDescription = null;
            this.lblTimeout.AccessibleName = null;
            resources.ApplyResources(this.lblTimeout, "lblTimeout");
            this.lblTimeout.Font = null;
            this.lblTimeout.Name = "lblTimeout";
            // 
            // DlgConfigurator_ComModule
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.grpTimeout);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpIPAddress);
            this.Font = null;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgConfigurator_ComModule";
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.DlgConfigurator_ComModule_Load);
            this.HelpButtonClicked += new CancelEventHandler(this.DlgConfigurator_ComModule_HelpButtonClicked);
            this.FormClosing += new FormClosingEventHandler(this.DlgConfigurator_ComModule_FormClosing);
            this.HelpRequested += new HelpEventHandler(this.DlgConfigurator_ComModule_HelpRequested);
            this.grpIPAddress.ResumeLayout(false);
            this.grpIPAddress.PerformLayout();
            this.grpStaticIP.ResumeLayout(false);
            this.grpStaticIP.PerformLayout();
            this.grpTimeout.ResumeLayout(false);
            this.grpTimeout.PerformLayout();
            ((ISupportInitialize)(this.updModbusTCPWatchdog)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region "Public Methods"

        /// <summary>
        /// Call this before showing the dialog. Load dereferences the host and both configs.
        /// </summary>
        public void Setup(IHost host, EthernetConfig eNetConfig, EthernetConfig runningConfig)
        {
            _Host = host;
            // Kept so the help calls can show their window over the host's dialog owner.
            _Parent = host.DialogOwner;
            _ProjectEthernetConfig = eNetConfig;
            _nanoLCEthernetConfig = runningConfig;


            // Online, every top-level control is disabled so the running settings are read-only.
            // Cancel is re-enabled and relabelled so the dialog can still be closed.
            foreach (Control ctl in Controls)
                ctl.Enabled = !_Host.IsOnline;
            btnCancel.Enabled = true;

            if (_Host.IsOnline)
            {
                // Online nothing can be edited, so the button is labelled Close instead of Cancel.
                btnCancel.Text = Resources.Close;
            }

        }

        #endregion

        #region "Private Methods"

        /// <summary>
        /// Runs when the form first loads, after Setup, so every field it dereferences is already
        /// set.
        /// </summary>
        private void DlgConfigurator_ComModule_Load(object sender, EventArgs e)
        {
            // load the dialog ---------------------------------------------------------------------

            switch (_ProjectEthernetConfig.IPMode)
            {
                // An IPMode outside these three cases leaves the designer default, BootP, checked.
                case ENetModes.BootP:
                    radioBootP.Checked = true;
                    break;
                case ENetModes.DHCP:
                    radioDHCP.Checked = true;
                    break;
                case ENetModes.Static:
                    radioStaticIP.Checked = true;
                    break;
            }

            // Setting Checked only raises CheckedChanged when the state changes, so BootP, already
            // checked by the designer, would leave the group's state unset without this line.
            grpStaticIP.Enabled = radioStaticIP.Checked;

            // Online in BootP or DHCP mode, the project holds zero addresses, so the running
            // values read from the controller are shown instead.
            if ((_Host.IsOnline) && (_ProjectEthernetConfig.IPMode != ENetModes.Static))
            {
                // Splits the 32-bit value into octets, most significant first. For example,
                // 0xC0A80101 gives 192, 168, 1, 1.
                txtIPAddr0.Text = ((_nanoLCEthernetConfig.IPAddress >> 24) & 0x000000ff).ToString();
                txtIPAddr1.Text = ((_nanoLCEthernetConfig.IPAddress >> 16) & 0x000000ff).ToString();
                txtIPAddr2.Text = ((_nanoLCEthernetConfig.IPAddress >> 8) & 0x000000ff).ToString();
                txtIPAddr3.Text = ((_nanoLCEthernetConfig.IPAddress & 0x000000ff)).ToString();

                // The mask and gateway are split the same way as the address.
                txtIPMask0.Text = ((_nanoLCEthernetConfig.SubnetMask >> 24) & 0x000000ff).ToString();
                txtIPMask1.Text = ((_nanoLCEthernetConfig.SubnetMask >> 16) & 0x000000ff).ToString();
                txtIPMask2.Text = ((_nanoLCEthernetConfig.SubnetMask >> 8) & 0x000000ff).ToString();
                txtIPMask3.Text = ((_nanoLCEthernetConfig.SubnetMask & 0x000000ff)).ToString();

                txtGateway0.Text = ((_nanoLCEthernetConfig.Gateway >> 24) & 0x000000ff).ToString();
                txtGateway1.Text = ((_nanoLCEthernetConfig.Gateway >> 16) & 0x000000ff).ToString();
                txtGateway2.Text = ((_nanoLCEthernetConfig.Gateway >> 8) & 0x000000ff).ToString();
                txtGateway3.Text = ((_nanoLCEthernetConfig.Gateway & 0x000000ff)).ToString();
            }
            else
            {
                // Zero means "not set", so the fields stay blank rather than showing 0.0.0.0.
                if (_ProjectEthernetConfig.IPAddress != 0)
                {
                    txtIPAddr0.Text = ((_ProjectEthernetConfig.IPAddress >> 24) & 0x000000ff).ToString();
                    txtIPAddr1.Text = ((_ProjectEthernetConfig.IPAddress >> 16) & 0x000000ff).ToString();
                    txtIPAddr2.Text = ((_ProjectEthernetConfig.IPAddress >> 8) & 0x000000ff).ToString();
                    txtIPAddr3.Text = ((_ProjectEthernetConfig.IPAddress & 0x000000ff)).ToString();
                }

                // Each value is tested on its own, so a project with an address but a zero gateway
                // shows the address and a blank gateway.
                if (_ProjectEthernetConfig.SubnetMask != 0)
                {
                    txtIPMask0.Text = ((_ProjectEthernetConfig.SubnetMask >> 24) & 0x000000ff).ToString();
                    txtIPMask1.Text = ((_ProjectEthernetConfig.SubnetMask >> 16) & 0x000000ff).ToString();
                    txtIPMask2.Text = ((_ProjectEthernetConfig.SubnetMask >> 8) & 0x000000ff).ToString();
                    txtIPMask3.Text = ((_ProjectEthernetConfig.SubnetMask & 0x000000ff)).ToString();
                }

                if (_ProjectEthernetConfig.Gateway != 0)
                {
                    txtGateway0.Text = ((_ProjectEthernetConfig.Gateway >> 24) & 0x000000ff).ToString();
                    txtGateway1.Text = ((_ProjectEthernetConfig.Gateway >> 16) & 0x000000ff).ToString();
                    txtGateway2.Text = ((_ProjectEthernetConfig.Gateway >> 8) & 0x000000ff).ToString();
                    txtGateway3.Text = ((_ProjectEthernetConfig.Gateway & 0x000000ff)).ToString();
                }
            }

            
            // WatchDog is stored in tenths of a second, so 25 shows as 2.5. The control's maximum
            // is 25.5 (255 at scale 1), which keeps WatchDog * 10 within a byte when it is saved.
            updModbusTCPWatchdog.Value = Convert.ToDecimal(_ProjectEthernetConfig.WatchDog) / 10;

            // Rows are added in display order: ReadWrite, RestrictedWrite when it is offered, then
            // ReadOnly.
            _WriteModeDT = new DataTable();
            DataColumnCollection dctemp = _WriteModeDT.Columns;
            dctemp.Add("ID", typeof(int));
            dctemp.Add("Name", typeof(string));
            DataRowCollection drtemp = _WriteModeDT.Rows;
            drtemp.Add(Convert.ToInt32(ModbusWriteModes.ReadWrite), Resources.Configurator_Modbus_ReadWrite);
            // This application-wide setting decides whether the restricted write row exists at
            // all.
            if (App.Config_ModbusTCPRestrictedWrite == true)
            {
                drtemp.Add(Convert.ToInt32(ModbusWriteModes.RestrictedWrite), Resources.Configurator_Modbus_RestrictedWrite);
            }
            else
            {
                // When restricted write is not offered, there is no row for it. A project set to
                // RestrictedWrite is downgraded to ReadOnly here so the combo can match a row.
                // This changes the project config on load, before OK or Cancel.
                if (_ProjectEthernetConfig.ModbusWriteMode == ModbusWriteModes.RestrictedWrite)
                {
                    _ProjectEthernetConfig.ModbusWriteMode = ModbusWriteModes.ReadOnly;
                }
            }
            drtemp.Add(Convert.ToInt32(ModbusWriteModes.ReadOnly), Resources.Configurator_Modbus_ReadOnly);
            // ValueMember and DisplayMember are set before DataSource, so the combo binds using
            // the ID and Name columns.
            this.cboWriteMode.ValueMember = "ID";
            this.cboWriteMode.DisplayMember = "Name";
            cboWriteMode.DataSource = this._WriteModeDT.DefaultView;

            // The row whose ID equals the project's write mode is selected. If none matches, the
            // selection the binding made is left alone.
            foreach (DataRowView drv in this._WriteModeDT.DefaultView)
            {
                if (Convert.ToInt32(drv["ID"]) == Convert.ToInt32(this._ProjectEthernetConfig.ModbusWriteMode))
                {
                    this.cboWriteMode.SelectedItem = drv;
                    break;
                }
            }

            // Built like the write mode table, with two rows, Fault and Warning.
            this._FaultActionDT = new DataTable();
            dctemp = _FaultActionDT.Columns; 
            dctemp.Add("ID", typeof(int));
            dctemp.Add("Name", typeof(string));
            drtemp = _FaultActionDT.Rows;
            drtemp.Add(Convert.ToInt32(FaultOptions.Fault), Resources.Configurator_FaultFault);
            drtemp.Add(Convert.ToInt32(FaultOptions.Warning), Resources.Configurator_FaultWarning);
            this.cboFaultAction.ValueMember = "ID";
            this.cboFaultAction.DisplayMember = "Name";
            cboFaultAction.DataSource = this._FaultActionDT.DefaultView;

            // Selects the row matching the project's fault action, in the same way as the write
            // mode.
            foreach (DataRowView drv in this._FaultActionDT.DefaultView)
            {
                if (Convert.ToInt32(drv["ID"]) == Convert.ToInt32(this._ProjectEthernetConfig.FaultAction))
                {
                    this.cboFaultAction.SelectedItem = drv;
                    break;
                }
            }
        }

        private void DlgConfigurator_ComModule_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Each radio in the group raises this, so one click runs it twice, once for the radio
        /// turned off and once for the one turned on. Focus only lands on the first address octet
        /// when the static group is enabled.
        /// </summary>
        private void radioIP_CheckedChanged(object sender, EventArgs e)
        {
            grpStaticIP.Enabled = radioStaticIP.Checked;
            txtIPAddr0.Focus();
        }

        private void txtIPOctet_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The constructor replaced the designer's string Tags with ints, and Convert.ToInt32
            // accepts either form.
            int tag = Convert.ToInt32(((TextBox)sender).Tag);
            TextBox[] tgroup = null;

            // tgroup stays null for a Tag outside 0-23, and the '.' branch would then dereference
            // it.
            switch(tag/10)
            {
                case 0:
                 tgroup = _IPAddrTextBox;
                    break;
                case 1:
                 tgroup = _IPMaskTextBox;
                    break;
                case 2:
                 tgroup = _IPGatewayTextBox;
                    break;
            }
            // The last digit of the Tag is the octet index. For example, Tag 12 selects the mask
            // group with tsub 2, which is txtIPMask2.
            int tsub = (tag % 10);

            switch (e.KeyChar)
            {
                case ('0'):
                case ('1'):
                case ('2'):
                case ('3'):
                case ('4'):
                case ('5'):
                case ('6'):
                case ('7'):
                case ('8'):
                case ('9'):
                    // Digits are passed to the box unchanged. Range checks wait until the box
                    // loses focus.
                    e.Handled = false;  // do nothing and do the default thing
                    break;
                // '.' moves to the next octet, as when typing a dotted address. It is ignored in
                // an empty box, and after the last octet it moves focus to the group.
                case ('.'):
                    e.Handled = true;   // advance it here
                    if (tgroup[tsub].Text.Length == 0)
                    {
                        e.Handled = true;
                        return;
                    }
                    if (tsub < 3)
                    {
                        // For example, '.' typed in txtIPMask1 (Tag 11) moves focus to txtIPMask2.
                        tgroup[tsub + 1].Focus();
                    }
                    else
                    {
                        // After the last octet, focus goes to the static group, which triggers the
                        // Leave check for that octet.
                        grpStaticIP.Focus();
                    }
                    break;
                case ('\b'):    // back space
                    e.Handled = false;  // do nothing and do the default thing
                    break;
                // Only digits, '.' and backspace reach the box from the keyboard.
                default:
                    e.Handled = true;   // vetoe key press
                    // A vetoed key plays the system asterisk sound.
                    SystemSounds.Asterisk.Play();
                    break;
            }
        }

        /// <summary>
        /// Runs when focus leaves an octet box and corrects an out-of-range value in place, showing
        /// the value as it was typed.
        /// </summary>
        private void txtIPOctet_Leave(object sender, EventArgs e)
        {
            int tag = Convert.ToInt32(((TextBox)sender).Tag);
            TextBox t = null;
            // Tags below 10 are address boxes, below 20 mask boxes, and all others gateway boxes.
            if (tag < 10)
            {
                t = _IPAddrTextBox[tag % 10];
            }
            else if (tag < 20)
            {
                t = _IPMaskTextBox[tag % 10];
            }
            else
            {
                t = _IPGatewayTextBox[tag % 10];
            }
            int i = 0;

            // A blank box leaves i at 0. The KeyPress filter keeps typed text to digits only.
            if (t.Text.Length > 0)
            {
                i = int.Parse(t.Text, System.Globalization.NumberFormatInfo.InvariantInfo);
            }
            // The first octet of the address and of the gateway must be 1-223. A blank first
            // address octet counts as 0 and is raised to 1. A blank first gateway octet is allowed
            // so the gateway can be left empty.
            if (tag == 0 || tag == 20)
            {
                // Only the gateway's first octet may be blank. The address's first octet falls
                // through with i = 0 and is raised to 1 below.
                if (tag == 20 && t.Text.Length == 0) return;
                if (i > 223)
                {
                    // For example, typing 250 in txtIPAddr0 gives 223 in the box and a warning
                    // that quotes 250, then focus returns to the box.
                    t.Text = "223";
                    MessageBox.Show(String.Format(Resources.Configurator_ENetError_InvalidFirstOctet, i), Resources.MsgBox_ConfigureComModule, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    t.Focus();
                }
                else if (i < 1)
                {
                    // For example, 0 or a blank first address octet becomes 1.
                    t.Text = "1";
                    MessageBox.Show(String.Format(Resources.Configurator_ENetError_InvalidFirstOctet, i), Resources.MsgBox_ConfigureComModule, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    t.Focus();
                }
            }
            else
            {
                // The other octets are only capped at 255. A blank octet here is filled with 0 on
                // OK.
                if (i > 255)
                {
                    // For example, 300 becomes 255. There is no lower bound, because only digits
                    // can be typed.
                    t.Text = "255";
                    MessageBox.Show(String.Format(Resources.Configurator_ENetError_InvalidOctet, i), Resources.MsgBox_ConfigureComModule, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    t.Focus();
                }
            }
        }


        /// <summary>
        /// Closes without copying any control value into the project configuration.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Validates and stores the settings. Any failed static check returns before the watchdog,
        /// write mode and fault action are saved and before the dialog closes.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            
            // save the changes on close ------------------------------------------------------
            EthernetConfig oldConfig = new EthernetConfig(_ProjectEthernetConfig);

            if (this.radioBootP.Checked)
            {
                // Zeroed addresses are what Load treats as "not set" the next time the dialog
                // opens.
                this._ProjectEthernetConfig.IPMode = ENetModes.BootP;
                // A chained assignment sets the address, mask and gateway to 0 together.
                this._ProjectEthernetConfig.IPAddress 
                    = this._ProjectEthernetConfig.SubnetMask 
                    = this._ProjectEthernetConfig.Gateway 
                    = 0;
            }
            else if (this.radioDHCP.Checked)
            {
                // DHCP clears the addresses exactly as BootP does.
                this._ProjectEthernetConfig.IPMode = ENetModes.DHCP;
                this._ProjectEthernetConfig.IPAddress
                    = this._ProjectEthernetConfig.SubnetMask
                    = this._ProjectEthernetConfig.Gateway
                    = 0;
            }
            else if (this.radioStaticIP.Checked)
            {
                this._ProjectEthernetConfig.IPMode = ENetModes.Static;

                // handle the blank entry fields
                for (int i = 0; i < 4; i++)
                {
                    // Blanks are written back into the boxes as "0", so the user sees what was
                    // saved.
                    if (this._IPAddrTextBox[i].Text.Length == 0)
                    {
                        this._IPAddrTextBox[i].Text = "0";
                    }
                    if (this._IPMaskTextBox[i].Text.Length == 0)
                    {
                        this._IPMaskTextBox[i].Text = "0";
                    }
                }
                // Each octet is shifted into place and added. For example, 192, 168, 1, 10 gives
                // 0xC0A8010A. Octets are capped at 255 only when their box loses focus.
                uint ipAddr = (uint.Parse(this.txtIPAddr0.Text, NumberFormatInfo.InvariantInfo) << 24) + (uint.Parse(this.txtIPAddr1.Text, NumberFormatInfo.InvariantInfo) << 16) + (uint.Parse(this.txtIPAddr2.Text, NumberFormatInfo.InvariantInfo) << 8) + uint.Parse(this.txtIPAddr3.Text, NumberFormatInfo.InvariantInfo);
                uint snetMask = (uint.Parse(this.txtIPMask0.Text, NumberFormatInfo.InvariantInfo) << 24) + (uint.Parse(this.txtIPMask1.Text, NumberFormatInfo.InvariantInfo) << 16) + (uint.Parse(this.txtIPMask2.Text, NumberFormatInfo.InvariantInfo) << 8) + uint.Parse(this.txtIPMask3.Text, NumberFormatInfo.InvariantInfo);

                // work out the IP config
                if (snetMask == 0x80000000 || snetMask == 0xffffffff)
                {
                    // 0xFFFFFFFF gives ~mask + 1 = 1 and 0x80000000 gives 0x80000000, so both pass
                    // the single-bit test below. They have to be rejected here, before that test
                    // runs.
                    MessageBox.Show(Resources.Configurator_ENetError_InvalidSubNetValue);
                    this.txtIPMask0.Focus();
                    return;
                }
                // A contiguous mask has ones only at the top, so ~mask + 1 is a single bit. For
                // example, 0xFFFFFF00 gives 0x000000FF + 1 = 0x100. The mask 0xFFFF00FF gives
                // 0x0000FF01, with nine bits set. A zero mask gives 0xFFFFFFFF + 1, which wraps to
                // 0, so cSum stays 0 and the mask is rejected.
                uint compSubNetMask = (uint)(~snetMask) + 1;
                int cSum = 0;
                // Counts the set bits by testing the lowest bit and shifting right until the value
                // is 0.
                for (; compSubNetMask != 0; compSubNetMask >>= 1)
                {
                    if ((compSubNetMask & 0x1) != 0)
                    {
                        ++cSum;
                    }
                }
                // cSum is the number of set bits in ~mask + 1. Any count other than one means the
                // mask's ones are not contiguous from the top.
                if (cSum != 1) // if more than one bit is detected
                {
                    MessageBox.Show(Resources.Configurator_ENetrError_InvalidSubNetFormat);
                    this.txtIPMask0.Focus();
                    return;
                }

                if ((ipAddr & snetMask) == 0)
                {
                    MessageBox.Show(Resources.Configurator_ENetrError_IPHostAllZero);
                    this.txtIPAddr0.Focus();
                    return;
                }

                if ((ipAddr & ~snetMask) == 0)
                {
                    MessageBox.Show(Resources.Configurator_ENetError_IPHostAllOnes);
                    this.txtIPAddr0.Focus();
                    return;
                }

                if ((ipAddr & ~snetMask) == ~snetMask)
                {
                    MessageBox.Show(Resources.Configurator_ENetError_IPHostAllZeros);
                    this.txtIPAddr0.Focus();
                    return;
                }

                // Address and mask are stored only after every check passes. An earlier return
                // keeps the dialog open with focus on the field at fault.
                this._ProjectEthernetConfig.IPAddress = ipAddr;
                this._ProjectEthernetConfig.SubnetMask = snetMask;
                
                // Gateway blanks are filled only after the address checks pass. The gateway itself
                // gets no check here beyond the Leave limits.
                for (int i = 0; i < 4; i++)
                {
                    if (this._IPGatewayTextBox[i].Text.Length == 0)
                    {
                        this._IPGatewayTextBox[i].Text = "0";
                    }
                }
                // Composed in the same shift-and-add way as the address, so an all-blank gateway
                // is stored as 0.
                this._ProjectEthernetConfig.Gateway =
                       (uint.Parse(this.txtGateway0.Text, NumberFormatInfo.InvariantInfo) << 24)
                     + (uint.Parse(this.txtGateway1.Text, NumberFormatInfo.InvariantInfo) << 16)
                     + (uint.Parse(this.txtGateway2.Text, NumberFormatInfo.InvariantInfo) << 8)
                     + uint.Parse(this.txtGateway3.Text, NumberFormatInfo.InvariantInfo);
                
            }
            // Converts seconds back to tenths, e.g. 2.5 becomes 25. The control's maximum of 25.5
            // keeps the result at or below 255.
            this._ProjectEthernetConfig.WatchDog = Convert.ToByte(this.updModbusTCPWatchdog.Value * 10);
            // The selected row's ID column holds the enum value as an int, which is converted back
            // through a byte.
            this._ProjectEthernetConfig.ModbusWriteMode = (ModbusWriteModes)Convert.ToByte(((DataRowView)this.cboWriteMode.SelectedItem)["ID"]);
            this._ProjectEthernetConfig.FaultAction = (FaultOptions)Convert.ToByte(((DataRowView)this.cboFaultAction.SelectedItem)["ID"]);
            // The comparison uses EthernetConfig's != against the copy taken at the start of this
            // method.
            this._ChangesMade = (this._ProjectEthernetConfig != oldConfig);

            this.Close();
        }

        /// <summary>
        /// The help button and F1 both open the same help topic.
        /// </summary>
        private void DlgConfigurator_ComModule_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Uses the owner stored by Setup, so help only works after Setup has run.
            Help.ShowHelp(this._Parent, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[HelpID.Dialog_ConfigureENet]);
        }
        private void DlgConfigurator_ComModule_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            Help.ShowHelp(this._Parent, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[HelpID.Dialog_ConfigureENet]);
        }
        #endregion
    }
}
