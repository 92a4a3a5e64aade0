/*
 * Shows a dialog where the user picks a serial port for each of two instruments, using the user
 * preferences "Primary" and "Memory" under the "User.Communications" prefix. Setup must be called
 * before the dialog is shown: it stores the control that help windows are shown over, and when
 * online it disables editing. On load, each combo gets a default entry, then the computer's serial
 * port names, then the saved port with a suffix added if it is no longer present. On OK, the
 * suffix is removed, the default entry is turned back into "None", and both values are written to
 * the preferences.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualBasic.Devices;
using Utilities;
using NanoBaseComm.UI.Resources;

namespace NanoBaseComm.UI
{
    /// <summary>
    /// Sets or views the current communication port setups.
    /// </summary>
    internal sealed class DlgConnectionSettings : Form
    {
        /// <summary>
        /// Appended to a saved port name that this computer no longer reports. Load, the selection
        /// handler and OK all rely on this exact text to add, detect and remove the mark.
        /// </summary>
        private const string PortUnavailableSuffix = "***";
        /// <summary>
        /// The value stored in preferences when no port is chosen. It is never shown in the combos;
        /// the localized default entry stands in for it.
        /// </summary>
        private const string UnconfiguredPort = "None";

        private System.ComponentModel.IContainer components;
        private Button btnCancel;
        private Button btnOK;
        private GroupBox grpPorts;
        private Label lblNanoMM;
        private Label lblNanoLC;
        private ComboBox cboNanoMM;
        private ComboBox cboNanoLC;
        private Label lblComPortUnavailable;

        /// <summary>
        /// Set by Setup and used as the owner control for help windows. OK and Cancel set it back
        /// to null.
        /// </summary>
        private Control _Parent;


        #region NestedClasses

        /// <summary>
        /// Holds one shared Ports instance, whose SerialPortNames lists the serial ports this
        /// computer reports when Load runs.
        /// </summary>
        internal static class Computer
        {
            internal static readonly Ports Ports = new Ports();
        }

        #endregion 


        #region Instance Construction / Destruction

        /// <summary>
        /// The class constructor.
        /// </summary>
        public DlgConnectionSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the designer's component container only on an explicit dispose, then lets the
        /// base form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion


        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgConnectionSettings));
            btnCancel = new Button();
            btnOK = new Button();
            grpPorts = new GroupBox();
            lblComPortUnavailable = new Label();
            cboNanoMM = new ComboBox();
            cboNanoLC = new ComboBox();
            lblNanoMM = new Label();
            lblNanoLC = new Label();
            grpPorts.SuspendLayout();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.AccessibleDescription = null;
            btnCancel.AccessibleName = null;
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.BackgroundImage = null;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // btnOK
            // 
            btnOK.AccessibleDescription = null;
            btnOK.AccessibleName = null;
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.BackgroundImage = null;
            btnOK.Name = "btnOK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // grpPorts
            // 
            grpPorts.AccessibleDescription = null;
            grpPorts.AccessibleName = null;
            resources.ApplyResources(grpPorts, "grpPorts");
            grpPorts.BackgroundImage = null;
            grpPorts.Controls.Add(lblComPortUnavailable);
            grpPorts.Controls.Add(cboNanoMM);
            grpPorts.Controls.Add(cboNanoLC);
            grpPorts.Controls.Add(lblNanoMM);
            grpPorts.Controls.Add(lblNanoLC);
            grpPorts.Font = null;
            grpPorts.Name = "grpPorts";
            grpPorts.TabStop = false;
            // 
            // lblComPortUnavailable
            // 
            lblComPortUnavailable.AccessibleDescription = null;
            lblComPortUnavailable.AccessibleName = null;
            resources.ApplyResources(lblComPortUnavailable, "lblComPortUnavailable");
            lblComPortUnavailable.BackColor = System.Drawing.Color.Yellow;
            lblComPortUnavailable.Font = null;
            lblComPortUnavailable.Name = "lblComPortUnavailable";
            // 
            // cboNanoMM
            // 
            cboNanoMM.AccessibleDescription = null;
            cboNanoMM.AccessibleName = null;
            resources.ApplyResources(cboNanoMM, "cboNanoMM");
            cboNanoMM.BackgroundImage = null;
            cboNanoMM.DropDownStyle = ComboBoxStyle.DropDownList;
            cboNanoMM.Font = null;
            cboNanoMM.FormattingEnabled = true;
            cboNanoMM.Name = "cboNanoMM";
            cboNanoMM.SelectionChangeCommitted += new EventHandler(ComPort_SelectionChangeCommitted);
            // 
            // cboNanoLC
            // 
            cboNanoLC.AccessibleDescription = null;
            cboNanoLC.AccessibleName = null;
            resources.ApplyResources(cboNanoLC, "cboNanoLC");
            cboNanoLC.BackgroundImage = null;
            cboNanoLC.DropDownStyle = ComboBoxStyle.DropDownList;
            cboNanoLC.Font = null;
            cboNanoLC.FormattingEnabled = true;
            cboNanoLC.Name = "cboNanoLC";
            cboNanoLC.SelectionChangeCommitted += new EventHandler(ComPort_SelectionChangeCommitted);
            // 
            // lblNanoMM
            // 
            lblNanoMM.AccessibleDescription = null;
            lblNanoMM.AccessibleName = null;
            resources.ApplyResources(lblNanoMM, "lblNanoMM");
            lblNanoMM.Font = null;
            lblNanoMM.Name = "lblNanoMM";
            // 
            // lblNanoLC
            // 
            lblNanoLC.AccessibleDescription = null;
            lblNanoLC.AccessibleName = null;
            resources.ApplyResources(lblNanoLC, "lblNanoLC");
            lblNanoLC.Font = null;
            lblNanoLC.Name = "lblNanoLC";
            // 
            // DlgConnectionSettings
            // 
            AccessibleDescription = null;
            AccessibleName = null;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = null;
            Controls.Add(grpPorts);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Font = null;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            HelpButton = true;
            Icon = null;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DlgConnectionSettings";
            ShowInTaskbar = false;
            Load += new EventHandler(DlgConnectionSettings_Load);
            HelpButtonClicked += new System.ComponentModel.CancelEventHandler(DlgConnectionSettings_HelpButtonClicked);
            HelpRequested += new HelpEventHandler(DlgConnectionSettings_HelpRequested);
            grpPorts.ResumeLayout(false);
            grpPorts.PerformLayout();
            ResumeLayout(false);
        }

        #endregion


        #region Instance Methods

        /// <summary>
        /// Call before showing. While online the dialog is view-only, and Cancel becomes Close.
        /// </summary>
        public void Setup(Control parent, bool isOnline)
        {
            // Without a Setup call, _Parent stays null and help windows have no owner control.
            _Parent = parent;

            cboNanoLC.Enabled = !isOnline;
            cboNanoMM.Enabled = !isOnline;
            btnOK.Enabled     = !isOnline;

            if (isOnline)
                btnCancel.Text = Resources.Resources.Close;
        }

        #endregion


        #region Instance Event Handlers

        private void DlgConnectionSettings_Load(object sender, EventArgs e)
        {
            // With the prefix set, Item("Primary") and Item("Memory") below read the
            // communications keys.
            App.PrefMgr[PrefType.User].Prefix = "User.Communications";

            // The default entry is added before any port and is not part of the sorted lists, so
            // it always stays at index 0.
            cboNanoLC.Items.Add(Resources.Resources.ConnectionSettings_Default);
            cboNanoMM.Items.Add(Resources.Resources.ConnectionSettings_Default);

            // Each instrument gets its own list because each may add its own unavailable entry.
            List<string> ports1 = new List<string>();
            // Both lists start as copies of the same port names.
            List<string> ports2 = new List<string>();
            foreach (string port in Computer.Ports.SerialPortNames )
            {
                ports1.Add(port);
                ports2.Add(port);
            }

            string port1 = App.PrefMgr[PrefType.User].Item("Primary");
            // "None" means no port was chosen, so it is never flagged as missing.
            if (port1 != UnconfiguredPort
            &&  !ports1.Contains(port1))
            {
                // A saved port that is no longer on this computer still gets listed, marked with
                // the suffix, so the saved choice can be shown; for example "COM3" becomes
                // "COM3***".
                port1 = App.PrefMgr[PrefType.User].Item("Primary") + PortUnavailableSuffix;
                ports1.Add(port1);
                lblComPortUnavailable.Visible = true;
            }

            // Same check as for Primary. The suffixed entry is added only to the Memory combo's
            // list.
            string port2 = App.PrefMgr[PrefType.User].Item("Memory");
            if (port2 != UnconfiguredPort
            &&  !ports2.Contains(port2))
            {
                port2 = App.PrefMgr[PrefType.User].Item("Memory") + PortUnavailableSuffix;
                ports2.Add(port2);
                // For the Memory port, the warning label is shown at load only for a client
                // other than Nano.
                if (App.Product.Client != Clients.Nano)
                    lblComPortUnavailable.Visible = true;
            }

            // Both lists use the default string order, so "COM10" comes before "COM2", and a
            // suffixed entry is sorted along with the real ports.
            ports1.Sort(); ports2.Sort();
            foreach (string port in ports1)
                cboNanoLC.Items.Add(port);
            foreach (string port in ports2)
                cboNanoMM.Items.Add(port);

            // Selecting the default first leaves it selected whenever SetCbo finds no matching
            // item.
            cboNanoLC.SelectedIndex = 0;
            cboNanoMM.SelectedIndex = 0;
            App.PrefMgr[PrefType.User].Prefix = "User.Communications";

            SetCbo(cboNanoLC, port1);
            SetCbo(cboNanoMM, port2);
        }
        /// <summary>
        /// Selects the item whose text equals currentValue. If no item matches, the current
        /// selection is left as it is. For example, "None" becomes the default text and selects
        /// index 0, and "COM3***" selects the entry that Load added.
        /// </summary>
        private void SetCbo(ComboBox cbo, string currentValue)
        {
            // The stored "None" is shown as the localized default entry; OK maps it back.
            if (currentValue == UnconfiguredPort) 
                currentValue = Resources.Resources.ConnectionSettings_Default;
            
            foreach (object val in cbo.Items )
            {
                if ((string)val == currentValue)
                {
                    cbo.SelectedItem = currentValue;
                    return;
                }
            }
        }

        /// <summary>
        /// Attached to both combos. This event fires only when the user makes a choice, so the
        /// selections made in Load do not change the label set there.
        /// </summary>
        private void ComPort_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The warning shows while either combo holds an entry marked unavailable.
            lblComPortUnavailable.Visible = cboNanoLC.Text.EndsWith(PortUnavailableSuffix) 
                                        ||  cboNanoMM.Text.EndsWith(PortUnavailableSuffix);
        }

        #endregion


        #region Button Event Handlers

        private void btnOK_Click(object sender, EventArgs e)
        {
            // In a DropDownList combo, Text is the text of the selected item, for example
            // "COM3***", the default entry, or a real port name.
            string port1 = cboNanoLC.Text;
            // The suffix is removed so only the bare port name is saved.
            if (port1.EndsWith(PortUnavailableSuffix))
                port1 = port1.Substring(0, port1.Length - PortUnavailableSuffix.Length);
            else if (port1 == Resources.Resources.ConnectionSettings_Default)
                port1 = UnconfiguredPort;

            string port2 = cboNanoMM.Text;
            if (port2.EndsWith(PortUnavailableSuffix))
                port2 = port2.Substring(0, port2.Length - PortUnavailableSuffix.Length);
            else if (port2 == Resources.Resources.ConnectionSettings_Default)
                port2 = UnconfiguredPort;

            // The "Primary" and "Memory" keys are read and written with this prefix set.
            App.PrefMgr[PrefType.User].Prefix = "User.Communications";
            App.PrefMgr[PrefType.User].UpdateDataElement("Primary", port1);
            App.PrefMgr[PrefType.User].UpdateDataElement("Memory", port2);

            // Setting DialogResult to OK lets the caller of ShowDialog tell a save apart from
            // Cancel or a closed window.
            _Parent = null;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Closes without writing any preferences. A modal dialog closed this way returns Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            _Parent = null;
            Close();
        }

        #endregion

        #region Form Help Button Event Handlers

        private void DlgConnectionSettings_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Help is shown over the control passed to Setup.
            Help.ShowHelp(_Parent, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[HelpID.Dialog_ConnectionSettings]);
        }
        /// <summary>
        /// Raised by F1. It opens the same help topic as the title-bar help button.
        /// </summary>
        private void DlgConnectionSettings_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelp(_Parent, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[HelpID.Dialog_ConnectionSettings]);
        }

        #endregion

    }
}
