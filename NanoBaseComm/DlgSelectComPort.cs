/*
 * Asks the user which serial port a nanoLC or memory module uses and saves the choice in the user
 * preferences. On load, the combo box gets a placeholder entry followed by the machine's serial
 * port names, and the port saved earlier for this device type is preselected if it is still
 * listed. OK refuses the placeholder, saves the chosen port under the device's key and sets
 * Results to OK. Any other way of closing leaves Results at Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Utilities;
using Resource = NanoBaseComm.UI.Resources.Resources;

namespace NanoBaseComm
{
	namespace UI
	{
		/// <summary>
		/// Prompt the user for the COM port to be used to communicate with the nanoLC.
		/// </summary>
		internal sealed class DlgSelectComPort : Form
		{

#region Properties
		
		public DialogResult Results
		{
			get
			{
				return _Results;
			}
		}
#endregion

#region Private Fields
		
		private NanoDeviceTypes _Device;
		/// <summary>
		/// Starts as Cancel, so closing with the Cancel button or the window's close box reports no
		/// change; only btnOK_Click sets OK.
		/// </summary>
		private DialogResult _Results = DialogResult.Cancel;
#endregion
		
		public DlgSelectComPort(NanoDeviceTypes device)
		{
			// This call is required by the designer.
			InitializeComponent();
		
			// Add any initialization after the InitializeComponent() call.
			_Device = device;
		}
		
#region Events
		
		private void DlgConnectionSettings_Load(object sender, System.EventArgs e)
		{
			if (_Device == NanoDeviceTypes.nanoLC)
			{
				lblInfoLine1.Text = String.Format(Resource.ConnectionSettings_SelectPortMessage, Resource.ConnectionSettings_DeviceName_NanoLC);
			}
			else
			{
				lblInfoLine1.Text += Resource.ConnectionSettings_DeviceName_MemoryModule;
			}

			// The placeholder always sits at index 0 and the port names follow it, so selecting
			// index 0 below shows the placeholder until a saved port is matched.
			cboPort.Items.Add(Resource.ConnectionSettings_Default);
			foreach (object port in Computer.Ports.SerialPortNames)
			{
				cboPort.Items.Add(port);
			}
			
			cboPort.SelectedIndex = 0;

			{
				// Load and OK use the same prefix and the same key names (Primary for nanoLC,
				// Memory otherwise), so the port saved by OK is the one preselected next time.
				var pref = App.PrefMgr[PrefType.User];
				
				pref.Prefix = "User.Communications";
				if (_Device == NanoDeviceTypes.nanoLC)
					SetCbo(cboPort, pref.Item("Primary"));
				else
					SetCbo(cboPort, pref.Item("Memory"));
			}
		}
		
		/// <summary>
		/// Selects Current only when an item equals it as a string. If the saved port is no longer
		/// listed, the existing selection (the placeholder) stays.
		/// </summary>
		private void SetCbo(ComboBox cbo, string Current)
		{
			foreach (string Item in cbo.Items)
			{
				if (Item == Current)
				{
					cbo.SelectedItem = Current;
					return;
				}
			}
		}
		
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			string NewPort = (string)cboPort.SelectedItem;
			if (NewPort == Resource.ConnectionSettings_Default) {
				MessageBox.Show(Resource.ConnectionSettings_DidNotSelectPort, Resource.MsgBox_ConnectionSettings, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
		
			{
				var pref = App.PrefMgr[PrefType.User];
				
				pref.Prefix = "User.Communications";
				if (_Device == NanoDeviceTypes.nanoLC)
					pref.UpdateDataElement("Primary", NewPort);
				else
					pref.UpdateDataElement("Memory", NewPort);
			}
			_Results = DialogResult.OK;
			Close();
		}
		
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		
#endregion

#region Windows Form Designer generated code

		private IContainer components;
		private Button btnCancel;
		private Button btnOK;
		private Label lblInfoLine1;
		private Label lblInfoLine2;
		private ComboBox cboPort;
		private GroupBox grpPorts;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgSelectComPort));
			this.btnCancel = new Button();
			this.btnOK = new Button();
			this.lblInfoLine1 = new Label();
			this.lblInfoLine2 = new Label();
			this.cboPort = new ComboBox();
			this.grpPorts = new GroupBox();
			this.grpPorts.SuspendLayout();
			this.SuspendLayout();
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
			// lblInfoLine1
			//
			this.lblInfoLine1.AccessibleDescription = null;
			this.lblInfoLine1.AccessibleName = null;
			resources.ApplyResources(this.lblInfoLine1, "lblInfoLine1");
			this.lblInfoLine1.Font = null;
			this.lblInfoLine1.Name = "lblInfoLine1";
			//
			// lblInfoLine2
			//
			this.lblInfoLine2.AccessibleDescription = null;
			this.lblInfoLine2.AccessibleName = null;
			resources.ApplyResources(this.lblInfoLine2, "lblInfoLine2");
			this.lblInfoLine2.Font = null;
			this.lblInfoLine2.Name = "lblInfoLine2";
			//
			// cboPort
			//
			this.cboPort.AccessibleDescription = null;
			this.cboPort.AccessibleName = null;
			resources.ApplyResources(this.cboPort, "cboPort");
			this.cboPort.BackgroundImage = null;
			this.cboPort.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboPort.Font = null;
			this.cboPort.FormattingEnabled = true;
			this.cboPort.Name = "cboPort";
			//
			// grpPorts
			//
			this.grpPorts.AccessibleDescription = null;
			this.grpPorts.AccessibleName = null;
			resources.ApplyResources(this.grpPorts, "grpPorts");
			this.grpPorts.BackgroundImage = null;
			this.grpPorts.Controls.Add(this.cboPort);
			this.grpPorts.Font = null;
			this.grpPorts.Name = "grpPorts";
			this.grpPorts.TabStop = false;
			//
			// DlgSelectComPort
			//
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.lblInfoLine2);
			this.Controls.Add(this.lblInfoLine1);
			this.Controls.Add(this.grpPorts);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Font = null;
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Icon = null;
			this.Name = "DlgSelectComPort";
			this.ShowInTaskbar = false;
			this.Load += new EventHandler(this.DlgConnectionSettings_Load);
			this.grpPorts.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

#endregion

		internal static class Computer
		{
			internal static readonly Microsoft.VisualBasic.Devices.Ports Ports;

			static Computer()
			{
				Ports = new Microsoft.VisualBasic.Devices.Ports();
			}
		}
	}
	
}
}
