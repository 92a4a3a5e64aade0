/*
 * Runs a modal wizard that finds a controller on a serial port, connects, queries its
 * configuration, status and revision, shows the device and project details, and reports back
 * through Results, Action and NanoComm. Setup creates the comm link and clears the value labels.
 * Load lists the ports and picks the first step from the 'Primary' communications preference;
 * ProcessStep then advances the step state machine and ShowTab draws the tab it selects. The Back,
 * Next and Finish handlers read the current tab to choose the next step or to close with an
 * outcome. The chosen port travels through that preference, which the port combo writes and each
 * connect reads, and a utilities button offers a firmware update, preceded by a project backup, or
 * clearing the device's project.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using NanoProject;
using CysaTor;
using NanoFlashUpdater;
using Microsoft.VisualBasic.Devices;
namespace NanoBaseComm.UI
{
	/// <summary>
	/// Setup must be called after construction and before the form is shown, because Load,
	/// ProcessStep, KeyDown and FormClosing all use _NanoComm, which only Setup assigns. After
	/// ShowDialog returns, the caller reads Results, Action and NanoComm.
	/// </summary>
	sealed internal class DlgConnectionWizard : Form
	{
		// Configure this dialog as follows:
		// 
		// ' On-demand:
		// Setup this dialog through calling the Setup() function (returns result)
		// 


		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		// Form overrides dispose to clean up the component list.
		// Required by the Windows Designer
		private System.ComponentModel.IContainer components;

		// NOTE: The following procedure is required by the Windows Form Designer
		// It can be modified using the Windows Form Designer.  
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgConnectionWizard));
			this.btnBack = new System.Windows.Forms.Button();
			this.cboPort = new System.Windows.Forms.ComboBox();
			this.btnFinish = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.pbxController_96 = new System.Windows.Forms.PictureBox();
			this.grpNanoDevice = new System.Windows.Forms.GroupBox();
			this.lblBaseIDTxt = new System.Windows.Forms.Label();
			this.lblBaseID = new System.Windows.Forms.Label();
			this.grpIPConfig = new System.Windows.Forms.GroupBox();
			this.lblIPAddressLabel = new System.Windows.Forms.Label();
			this.lblGateway = new System.Windows.Forms.Label();
			this.lblIPAddress = new System.Windows.Forms.Label();
			this.lblSubnetMask = new System.Windows.Forms.Label();
			this.lblGatewayLabel = new System.Windows.Forms.Label();
			this.lblMaskLabel = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.lblComModule = new System.Windows.Forms.Label();
			this.lblBaseRev = new System.Windows.Forms.Label();
			this.lblDisplayRevTxt = new System.Windows.Forms.Label();
			this.lblDisplayRev = new System.Windows.Forms.Label();
			this.lblBaseRevTxt = new System.Windows.Forms.Label();
			this.lblRunStatus = new System.Windows.Forms.Label();
			this.lblLocalDebugStatusTxt = new System.Windows.Forms.Label();
			this.lblLockStatus = new System.Windows.Forms.Label();
			this.lblRunStatusTxt = new System.Windows.Forms.Label();
			this.lblLockStatusTxt = new System.Windows.Forms.Label();
			this.lblLocalDebugStatus = new System.Windows.Forms.Label();
			this.grpProject = new System.Windows.Forms.GroupBox();
			this.lblProjNumFlowchartsTxt = new System.Windows.Forms.Label();
			this.lblProjNumFlowcharts = new System.Windows.Forms.Label();
			this.lblProjRevisionTxt = new System.Windows.Forms.Label();
			this.lblProjNameTxt = new System.Windows.Forms.Label();
			this.lblProjRevision = new System.Windows.Forms.Label();
			this.lblProjName = new System.Windows.Forms.Label();
			this.rtbWizard = new System.Windows.Forms.RichTextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.grpStatus = new System.Windows.Forms.GroupBox();
			this.btnNanoUtilities = new System.Windows.Forms.Button();
			this.pbxYourControllerBeam = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pbxController_96)).BeginInit();
			this.grpNanoDevice.SuspendLayout();
			this.grpIPConfig.SuspendLayout();
			this.grpProject.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.grpStatus.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbxYourControllerBeam)).BeginInit();
			this.SuspendLayout();
			//
			//btnBack
			//
			resources.ApplyResources(this.btnBack, "btnBack");
			this.btnBack.Name = "btnBack";
			this.btnBack.UseVisualStyleBackColor = true;
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			//
			//cboPort
			//
			resources.ApplyResources(this.cboPort, "cboPort");
			this.cboPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPort.FormattingEnabled = true;
			this.cboPort.Name = "cboPort";
			this.cboPort.SelectionChangeCommitted += new System.EventHandler(this.cboPort_SelectionChangeCommitted);
			//
			//btnFinish
			//
			resources.ApplyResources(this.btnFinish, "btnFinish");
			this.btnFinish.Name = "btnFinish";
			this.btnFinish.UseVisualStyleBackColor = true;
			this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
			//
			//btnCancel
			//
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			//
			//btnNext
			//
			resources.ApplyResources(this.btnNext, "btnNext");
			this.btnNext.Name = "btnNext";
			this.btnNext.UseVisualStyleBackColor = true;
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			//
			//pbxController_96
			//
			resources.ApplyResources(this.pbxController_96, "pbxController_96");
			this.pbxController_96.Name = "pbxController_96";
			this.pbxController_96.TabStop = false;
			//
			//grpNanoDevice
			//
			this.grpNanoDevice.Controls.Add(this.lblBaseIDTxt);
			this.grpNanoDevice.Controls.Add(this.lblBaseID);
			this.grpNanoDevice.Controls.Add(this.grpIPConfig);
			this.grpNanoDevice.Controls.Add(this.label8);
			this.grpNanoDevice.Controls.Add(this.lblComModule);
			this.grpNanoDevice.Controls.Add(this.lblBaseRev);
			this.grpNanoDevice.Controls.Add(this.lblDisplayRevTxt);
			this.grpNanoDevice.Controls.Add(this.lblDisplayRev);
			this.grpNanoDevice.Controls.Add(this.lblBaseRevTxt);
			resources.ApplyResources(this.grpNanoDevice, "grpNanoDevice");
			this.grpNanoDevice.Name = "grpNanoDevice";
			this.grpNanoDevice.TabStop = false;
			//
			//lblBaseIDTxt
			//
			resources.ApplyResources(this.lblBaseIDTxt, "lblBaseIDTxt");
			this.lblBaseIDTxt.Name = "lblBaseIDTxt";
			//
			//lblBaseID
			//
			resources.ApplyResources(this.lblBaseID, "lblBaseID");
			this.lblBaseID.Name = "lblBaseID";
			//
			//grpIPConfig
			//
			this.grpIPConfig.Controls.Add(this.lblIPAddressLabel);
			this.grpIPConfig.Controls.Add(this.lblGateway);
			this.grpIPConfig.Controls.Add(this.lblIPAddress);
			this.grpIPConfig.Controls.Add(this.lblSubnetMask);
			this.grpIPConfig.Controls.Add(this.lblGatewayLabel);
			this.grpIPConfig.Controls.Add(this.lblMaskLabel);
			resources.ApplyResources(this.grpIPConfig, "grpIPConfig");
			this.grpIPConfig.Name = "grpIPConfig";
			this.grpIPConfig.TabStop = false;
			//
			//lblIPAddressLabel
			//
			resources.ApplyResources(this.lblIPAddressLabel, "lblIPAddressLabel");
			this.lblIPAddressLabel.Name = "lblIPAddressLabel";
			//
			//lblGateway
			//
			resources.ApplyResources(this.lblGateway, "lblGateway");
			this.lblGateway.Name = "lblGateway";
			//
			//lblIPAddress
			//
			resources.ApplyResources(this.lblIPAddress, "lblIPAddress");
			this.lblIPAddress.Name = "lblIPAddress";
			//
			//lblSubnetMask
			//
			resources.ApplyResources(this.lblSubnetMask, "lblSubnetMask");
			this.lblSubnetMask.Name = "lblSubnetMask";
			//
			//lblGatewayLabel
			//
			resources.ApplyResources(this.lblGatewayLabel, "lblGatewayLabel");
			this.lblGatewayLabel.Name = "lblGatewayLabel";
			//
			//lblMaskLabel
			//
			resources.ApplyResources(this.lblMaskLabel, "lblMaskLabel");
			this.lblMaskLabel.Name = "lblMaskLabel";
			//
			//label8
			//
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			//
			//lblComModule
			//
			resources.ApplyResources(this.lblComModule, "lblComModule");
			this.lblComModule.Name = "lblComModule";
			//
			//lblBaseRev
			//
			resources.ApplyResources(this.lblBaseRev, "lblBaseRev");
			this.lblBaseRev.Name = "lblBaseRev";
			//
			//lblDisplayRevTxt
			//
			resources.ApplyResources(this.lblDisplayRevTxt, "lblDisplayRevTxt");
			this.lblDisplayRevTxt.Name = "lblDisplayRevTxt";
			//
			//lblDisplayRev
			//
			resources.ApplyResources(this.lblDisplayRev, "lblDisplayRev");
			this.lblDisplayRev.Name = "lblDisplayRev";
			//
			//lblBaseRevTxt
			//
			resources.ApplyResources(this.lblBaseRevTxt, "lblBaseRevTxt");
			this.lblBaseRevTxt.Name = "lblBaseRevTxt";
			//
			//lblRunStatus
			//
			resources.ApplyResources(this.lblRunStatus, "lblRunStatus");
			this.lblRunStatus.Name = "lblRunStatus";
			//
			//lblLocalDebugStatusTxt
			//
			resources.ApplyResources(this.lblLocalDebugStatusTxt, "lblLocalDebugStatusTxt");
			this.lblLocalDebugStatusTxt.Name = "lblLocalDebugStatusTxt";
			//
			//lblLockStatus
			//
			resources.ApplyResources(this.lblLockStatus, "lblLockStatus");
			this.lblLockStatus.Name = "lblLockStatus";
			//
			//lblRunStatusTxt
			//
			resources.ApplyResources(this.lblRunStatusTxt, "lblRunStatusTxt");
			this.lblRunStatusTxt.Name = "lblRunStatusTxt";
			//
			//lblLockStatusTxt
			//
			resources.ApplyResources(this.lblLockStatusTxt, "lblLockStatusTxt");
			this.lblLockStatusTxt.Name = "lblLockStatusTxt";
			//
			//lblLocalDebugStatus
			//
			resources.ApplyResources(this.lblLocalDebugStatus, "lblLocalDebugStatus");
			this.lblLocalDebugStatus.Name = "lblLocalDebugStatus";
			//
			//grpProject
			//
			this.grpProject.Controls.Add(this.lblProjNumFlowchartsTxt);
			this.grpProject.Controls.Add(this.lblProjNumFlowcharts);
			this.grpProject.Controls.Add(this.lblProjRevisionTxt);
			this.grpProject.Controls.Add(this.lblProjNameTxt);
			this.grpProject.Controls.Add(this.lblProjRevision);
			this.grpProject.Controls.Add(this.lblProjName);
			resources.ApplyResources(this.grpProject, "grpProject");
			this.grpProject.Name = "grpProject";
			this.grpProject.TabStop = false;
			//
			//lblProjNumFlowchartsTxt
			//
			resources.ApplyResources(this.lblProjNumFlowchartsTxt, "lblProjNumFlowchartsTxt");
			this.lblProjNumFlowchartsTxt.Name = "lblProjNumFlowchartsTxt";
			//
			//lblProjNumFlowcharts
			//
			resources.ApplyResources(this.lblProjNumFlowcharts, "lblProjNumFlowcharts");
			this.lblProjNumFlowcharts.Name = "lblProjNumFlowcharts";
			//
			//lblProjRevisionTxt
			//
			resources.ApplyResources(this.lblProjRevisionTxt, "lblProjRevisionTxt");
			this.lblProjRevisionTxt.Name = "lblProjRevisionTxt";
			//
			//lblProjNameTxt
			//
			resources.ApplyResources(this.lblProjNameTxt, "lblProjNameTxt");
			this.lblProjNameTxt.Name = "lblProjNameTxt";
			//
			//lblProjRevision
			//
			resources.ApplyResources(this.lblProjRevision, "lblProjRevision");
			this.lblProjRevision.Name = "lblProjRevision";
			//
			//lblProjName
			//
			resources.ApplyResources(this.lblProjName, "lblProjName");
			this.lblProjName.Name = "lblProjName";
			//
			//rtbWizard
			//
			this.rtbWizard.BackColor = System.Drawing.SystemColors.Control;
			this.rtbWizard.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.rtbWizard, "rtbWizard");
			this.rtbWizard.Name = "rtbWizard";
			this.rtbWizard.ReadOnly = true;
			//
			//groupBox1
			//
			this.groupBox1.Controls.Add(this.cboPort);
			this.groupBox1.Controls.Add(this.rtbWizard);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			//
			//grpStatus
			//
			this.grpStatus.Controls.Add(this.lblRunStatus);
			this.grpStatus.Controls.Add(this.lblLocalDebugStatusTxt);
			this.grpStatus.Controls.Add(this.lblLocalDebugStatus);
			this.grpStatus.Controls.Add(this.lblLockStatus);
			this.grpStatus.Controls.Add(this.lblLockStatusTxt);
			this.grpStatus.Controls.Add(this.lblRunStatusTxt);
			resources.ApplyResources(this.grpStatus, "grpStatus");
			this.grpStatus.Name = "grpStatus";
			this.grpStatus.TabStop = false;
			//
			//btnNanoUtilities
			//
			this.btnNanoUtilities.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.btnNanoUtilities, "btnNanoUtilities");
			this.btnNanoUtilities.Name = "btnNanoUtilities";
			this.btnNanoUtilities.UseVisualStyleBackColor = false;
			this.btnNanoUtilities.Click += new System.EventHandler(this.btnNanoUtilities_Click);
			//
			//pbxYourControllerBeam
			//
			resources.ApplyResources(this.pbxYourControllerBeam, "pbxYourControllerBeam");
			this.pbxYourControllerBeam.Name = "pbxYourControllerBeam";
			this.pbxYourControllerBeam.TabStop = false;
			//
			//DlgConnectionWizard
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnNanoUtilities);
			this.Controls.Add(this.grpStatus);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.grpProject);
			this.Controls.Add(this.grpNanoDevice);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnFinish);
			this.Controls.Add(this.btnBack);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.pbxYourControllerBeam);
			this.Controls.Add(this.pbxController_96);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgNanoConnectionManager";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.DlgNanoConnectionManager_Load);
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.DlgNanoConnectionManager_HelpButtonClicked);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DlgNanoConnectionManager_FormClosing);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DlgNanoConnectionManager_HelpRequested);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DlgNanoConnectionManager_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.pbxController_96)).EndInit();
			this.grpNanoDevice.ResumeLayout(false);
			this.grpNanoDevice.PerformLayout();
			this.grpIPConfig.ResumeLayout(false);
			this.grpIPConfig.PerformLayout();
			this.grpProject.ResumeLayout(false);
			this.grpProject.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.grpStatus.ResumeLayout(false);
			this.grpStatus.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbxYourControllerBeam)).EndInit();
			this.ResumeLayout(false);
		}
		private Button btnBack;
		private Button btnFinish;
		private Button btnCancel;
		private Button btnNext;
		private PictureBox pbxController_96;
		private ComboBox cboPort;
		private GroupBox grpNanoDevice;
		private GroupBox grpProject;
		private Label lblBaseRev;
		private Label lblLockStatus;
		private Label lblRunStatus;
		private Label lblDisplayRev;
		private Label lblLockStatusTxt;
		private Label lblRunStatusTxt;
		private Label lblDisplayRevTxt;
		private Label lblBaseRevTxt;
		private Label lblProjRevisionTxt;
		private Label lblProjNameTxt;
		private Label lblProjRevision;
		private Label lblProjName;
		private RichTextBox rtbWizard;
		private Label lblProjNumFlowcharts;
		private Label lblProjNumFlowchartsTxt;
		private GroupBox groupBox1;
		private Label lblLocalDebugStatus;
		private Label lblLocalDebugStatusTxt;
		private Label label8;
		private Label lblComModule;
		private GroupBox grpStatus;
		private GroupBox grpIPConfig;
		private Label lblIPAddressLabel;
		private Label lblGateway;
		private Label lblGatewayLabel;
		private Label lblMaskLabel;
		private Label lblSubnetMask;
		private Label lblIPAddress;
		private Button btnNanoUtilities;
		private PictureBox pbxYourControllerBeam;
		private Label lblBaseIDTxt;
		private Label lblBaseID;


		/// <summary>
		/// Owner window passed to Setup; it is used as the owner of the password dialog and of the
		/// help viewer.
		/// </summary>
		private Control _Parent;
		/// <summary>
		/// Outcome exposed through Results. Setup sets it to Cancel. Only Next on the HasProject
		/// tab and Finish on the NoProject or HasProject tab set it to OK, and the utilities path
		/// forces it back to Cancel.
		/// </summary>
		private DialogResult _Results;
		/// <summary>
		/// What the caller should do next: UploadProject after Next on HasProject, NewProject after
		/// Finish, Nothing after the boot-load key chord. btnNext closes the form only when this
		/// holds something other than Nothing.
		/// </summary>
		private ConnectionManagerActions _Action;
		/// <summary>
		/// Created by Setup with the nanoLC device type, but ProcessStep, ShowTab and
		/// DisplayNanoInfo branch on its ConnectedDevice rather than on the type passed at
		/// creation.
		/// </summary>
		private INanoComm _NanoComm;
		// Steps for the Nano Connection Manager
		private enum Steps
		{
			/// <summary>
			/// State-machine positions consumed by ProcessStep. WaitForUser and CommError are
			/// resting states: ProcessStep only redraws the current tab for them, and a button
			/// handler must set a new step to move on.
			/// </summary>
			WaitForUser = 0x0000,
			SelectComPort = 0x0001,
			ConnectToNano = 0x0002,
			QueryNano = 0x0003,
			CommError = 0x0063
		}
		/// <summary>
		/// Written before each ProcessStep call. ProcessStep overwrites it with WaitForUser or
		/// CommError once a step has run, so a repeated ProcessStep call never repeats a connect.
		/// </summary>
		private Steps _NextStep;

		// Tabs available for the Nano Connection Manager
		private enum Tabs
		{
			/// <summary>
			/// Screens the wizard can show. ShowTab maps each value to a message resource and a
			/// Back/Next/Finish set, and the click handlers switch on it to decide what a button
			/// means.
			/// </summary>
			SelectComPort,
			ConnectFailure,
			LocalDebug,
			NoProject,
			HasProject,
			OpenUploadPrompt,
			WrongProject,
			ProjectMatch,
			ProjectNoMatch,
			CommError,
			ConnectionAttempt
		}
		/// <summary>
		/// Last tab chosen for display. The button handlers rely on it matching what is on screen,
		/// so each change is followed by ShowTab; ProcessStep does this at its end.
		/// </summary>
		private Tabs _CurrentTab;

		/// <summary>
		/// Services supplied to the constructor, which rejects null for each. Outside Setup, only
		/// the backup path uses the project and compiler services, and only the firmware-update
		/// path uses the flash-updater service.
		/// </summary>
		private IBaseCommService _BaseCommService;
		private IProjectService _ProjectService;
		private ICompilerService _CompilerService;
		private IFlashUpdaterService _FlashUpdaterService;

		// Properties

		public DialogResult Results
		{
			get
			{
				return _Results;
			}
		}

		public ConnectionManagerActions Action
		{
			get
			{
				return _Action;
			}
		}

		/// <summary>
		/// This is the link the wizard used. FormClosing calls Disconnect on it whenever it still
		/// reports Connected.
		/// </summary>
		public INanoComm NanoComm
		{
			get
			{
				return _NanoComm;
			}
		}


		// On-demand constructor
		public DlgConnectionWizard(IBaseCommService baseCommService, IProjectService projectService, ICompilerService compilerService, IFlashUpdaterService flashUpdaterService)
		{
			// save depenedencies
			if (baseCommService == null)
			{
				// The single-string ArgumentNullException constructor takes a parameter name, so
				// this text becomes ParamName.
				throw new ArgumentNullException("BaseCommService dependency");
			}
			if (projectService == null)
			{
				throw new ArgumentNullException("ProjectService dependency");
			}
			if (compilerService == null)
			{
				throw new ArgumentNullException("CompilerService dependency");
			}
			if (flashUpdaterService == null)
			{
				throw new ArgumentNullException("FlashUpdaterService dependency");
			}
			_BaseCommService = baseCommService;
			_ProjectService = projectService;
			_CompilerService = compilerService;
			_FlashUpdaterService = flashUpdaterService;
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		// Setup this dialog to look for Nano on the COMM ports
		// 
		// In: Parent - parent owner window
		public void Setup(Control parent)
		{
			// Save a copy of our parent control
			_Parent = parent;

			// Default return
			_Results = DialogResult.Cancel;

			// Create comm module
			Utilities.App.PrefMgr[Utilities.PrefType.User].Prefix = "User.Communications";
			// The comm object is created once per Setup call and reused for every connect attempt
			// in this dialog. Later code sets the Prefix again before each 'Primary' lookup.
			_NanoComm = _BaseCommService.CreateComm(null, NanoDeviceTypes.nanoLC);

			// Clear any existing info
			lblBaseRevTxt.Text = string.Empty;
			// Clearing matters because DisplayNanoInfo fills these labels only after a successful
			// query, and it leaves the run-status text alone for modes other than Running and
			// Stopped.
			lblBaseIDTxt.Text = string.Empty;
			lblDisplayRevTxt.Text = string.Empty;
			lblRunStatusTxt.Text = string.Empty;
			lblLockStatusTxt.Text = string.Empty;
			lblProjNameTxt.Text = string.Empty;
			lblProjRevisionTxt.Text = string.Empty;
			lblProjNumFlowchartsTxt.Text = string.Empty;
		}


		// Initialize controls
		private void DlgNanoConnectionManager_Load(System.Object sender, System.EventArgs e)
		{
			// Set general control defaults
			pbxController_96.Visible = true;
			pbxYourControllerBeam.Visible = false;

			// The utilities button is shown only when boot-load mode is enabled in config. The
			// preference branch below may change Enabled again but never Visible.
			btnNanoUtilities.Enabled = Utilities.App.Config_BootLoadModeEnabled;
			btnNanoUtilities.Visible = Utilities.App.Config_BootLoadModeEnabled;

			// Fill combobox with valid com ports
			cboPort.Items.Add(Resources.Resources.ConnectionSettings_Default);
			// Entry 0 is the default item added just above, so serial port names start at index 1.
			// Throughout the dialog, SelectedIndex 0 means the default was chosen.
			var ports = Computer.Ports;
			var portEnum = ports.SerialPortNames.GetEnumerator();
			while (portEnum.MoveNext())
			{
				cboPort.Items.Add(portEnum.Current);
			}

			// Check prefernce for primary connection
			Utilities.App.PrefMgr[Utilities.PrefType.User].Prefix = "User.Communications";
			// A Primary preference of 'None' means no port has been chosen yet, and the wizard
			// opens on port selection. Any other value is looked up in the list, and the wizard
			// connects at once.
			if (Utilities.App.PrefMgr[Utilities.PrefType.User].Item("Primary") == "None")
			{
				// Default so we should try subnet, default
				cboPort.SelectedIndex = 0;
				btnNanoUtilities.Enabled = false;
				_NextStep = Steps.SelectComPort;
			}
			else
			{
				// Check 'connect to last known good location first' checkbox
				// Otherwise go to Connection dialog to get a port and check for nano
				int iLocation = cboPort.FindString(Utilities.App.PrefMgr[Utilities.PrefType.User].Item("Primary"));
				// FindString matches the first item that begins with the text, ignoring case, and
				// returns -1 when none does. In that case the default entry is selected, but
				// ConnectToNano still uses the stored preference rather than this selection.
				if ((iLocation == -1))
				{
					iLocation = 0;
				}
				cboPort.SelectedIndex = iLocation;
				btnNanoUtilities.Enabled = true;
				_NextStep = Steps.ConnectToNano;
			}

			// Go to 1st step in Nano Contact Manager Wizard
			ProcessStep();
		}

		// Give the blotter itself a line across the bottom
		private void pnlBlotter_Paint(System.Object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Draws a one-pixel gray line one pixel above the bottom of the clip rectangle,
			// stopping three pixels short of its right edge. Because it uses the clip rectangle, a
			// partial repaint places the line at the bottom of the invalidated area.
			e.Graphics.DrawLine(new Pen(Color.Gray, 1.0F), e.ClipRectangle.Left, e.ClipRectangle.Bottom - 1, e.ClipRectangle.Right - 3, e.ClipRectangle.Bottom - 1);
		}

		/// <summary>
		/// KeyPreview is on, so this sees keystrokes before the focused control does.
		/// Ctrl+Shift+Alt+F12 connects to the 'Primary' port as stored (not passed through
		/// PortName), stops the program if it is not already stopped, and switches the device to
		/// boot-load mode. _Results stays Cancel, as Setup left it, and _Action becomes Nothing.
		/// </summary>
		private void DlgNanoConnectionManager_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// If C-S-A-F12 then direct set to bootload mode
			if (e.KeyCode == Keys.F12 && e.Control == true && e.Alt == true && e.Shift == true)
			{
				// Connect to Nano
				if (!_NanoComm.Connected)
				{
					_NanoComm.Connect(Utilities.App.PrefMgr[Utilities.PrefType.User].Item("Primary"));
				}
				// QueryStatus refreshes Status so that the Mode check below reads current values.
				_NanoComm.QueryStatus();
				if (_NanoComm.Status.Mode != NanoModes.Stopped)
				{
					_NanoComm.SetRunMode(NanoModes.Stopped);
				}
				_NanoComm.SetBootLoadMode();

				// Close Dialog
				_Action = ConnectionManagerActions.Nothing;
				this.Close();
			}
		}

		// Handle processing for each of the steps in the Nano Connection Manager
		private void ProcessStep()
		{
			// Runs the step in _NextStep, leaves _NextStep at WaitForUser or CommError and
			// _CurrentTab at the tab to show, then redraws through ShowTab. Example: a saved port
			// of 'com3' with a device that holds a project makes ConnectToNano connect to 'COM3'
			// and recurse into QueryNano. QueryNano picks HasProject, and the nested call's
			// ShowTab draws it.
			switch (_NextStep)
			{
				case Steps.SelectComPort:
					// Check serial port preference @ index 0 which is not found:
					// - Then disable next button
					// Otherwise enable Next allow
					if (cboPort.SelectedIndex != 0)
					{
						// Next is only enabled here, never disabled. ShowTab at the end recomputes
						// it as SelectedIndex > 0.
						btnNext.Enabled = true;
					}
					// Set Next Step, Tab and Show
					_NextStep = Steps.WaitForUser;
					_CurrentTab = Tabs.SelectComPort;
					break;
				case Steps.ConnectToNano:
					// Set Tab then show (so user knows we are processing)
					_CurrentTab = Tabs.ConnectionAttempt;
					// The ConnectionAttempt tab is drawn, and DoEvents lets it paint before the
					// synchronous Connect call holds the UI thread. Without DoEvents, the previous
					// tab would stay on screen during the attempt.
					ShowTab();
					global::System.Windows.Forms.Application.DoEvents();

					// Connect to Nano
					_NanoComm.Errors.ResetErrors();

					// The port comes from the stored preference, which
					// cboPort_SelectionChangeCommitted writes. PortName upper-cases it unless it
					// is a path.
					string iPort = PortName(Utilities.App.PrefMgr[Utilities.PrefType.User].Item("Primary"));
					if (_NanoComm.Connect(iPort))
					{
						// Connected, continue on with querying the device
						_NextStep = Steps.QueryNano;
						// The recursive call runs QueryNano and ends with its own ShowTab, so this
						// branch returns instead of falling through to a second ShowTab.
						ProcessStep();
						return;
					}
					else
					{
						// Error code = Unsupported BaseFW
						if (_NanoComm.Errors[0] == NanoBaseComm.Resources.Resources.nanoLC_CommError_BadSchema)
						{
							global::System.Windows.Forms.MessageBox.Show(Utilities.RichText.Format(Resources.Resources.nanoLC_Connect_UnsupportedBase), Resources.Resources.MsgBox_nanoLC_Connect, global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Warning);

							// Error code = Unsupported COMM ports 3 and 4
						}
						else if (iPort == "COM3" || iPort == "COM4")
						{
							global::System.Windows.Forms.MessageBox.Show(Utilities.RichText.Format(Resources.Resources.nanoLC_Connect_COM3COM4Error), Resources.Resources.MsgBox_nanoLC_Connect, global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Warning);
						}
					}
					// Set Next Step, Tab and Show
					_NextStep = Steps.WaitForUser;
					// Every failed connect ends on ConnectFailure, where Next retries and Back
					// returns to port selection. Errors[0] is compared with the bad-schema
					// resource text to choose the firmware warning, and COM3 or COM4 gets its own
					// warning. Any other failure shows no message box, only this tab.
					_CurrentTab = Tabs.ConnectFailure;
					break;
				case Steps.QueryNano:
					// Get a little more info from the device
					if (_NanoComm.ConnectedDevice == NanoDeviceTypes.nanoLC || _NanoComm.ConnectedDevice == NanoDeviceTypes.YourControllerBeam)
					{
						// The && chain stops at the first failed query; for example, a failed
						// QueryConfig skips QueryStatus and QueryRevision. Any failure routes to
						// the CommError tab, which leaves only Cancel enabled.
						if (!(_NanoComm.QueryConfig() && _NanoComm.QueryStatus() && _NanoComm.QueryRevision()))
						{
							_NextStep = Steps.CommError;
							_CurrentTab = Tabs.CommError;
						}
					}
					else if (_NanoComm.ConnectedDevice == NanoDeviceTypes.nanoMM)
					{
						// Get a little more info from the MM
						// If comms fails, flag a comm error
						if (!(_NanoComm.QueryConfig()))
						{
							// A memory module is only asked for its configuration; its status and
							// revision are not queried.
							_NextStep = Steps.CommError;
							_CurrentTab = Tabs.CommError;
						}
					}
					// Enabled whatever the query outcome, so the utilities stay reachable from the
					// CommError tab.
					btnNanoUtilities.Enabled = true;
					// Device types other than these three skip both query branches and reach
					// DisplayNanoInfo without a fresh query.
					if (_NextStep == Steps.CommError)
					{
						break;
					}
					// Update our dialog with latest device info
					DisplayNanoInfo();

					// Local project editing active?
					if (_NanoComm.Status.LocalDebug)
					{
						// Disconnect
						_NanoComm.Disconnect();
						// Jump to local debug tab
						_NextStep = Steps.WaitForUser;
						// With local editing active, the link is dropped at once. Next on
						// LocalDebug retries the whole connect from ConnectToNano.
						_CurrentTab = Tabs.LocalDebug;
					}
					else if (_NanoComm.ProjectInfo.IsNullProject)
					{
						// NoProjectInfo
						_NextStep = Steps.WaitForUser;
						_CurrentTab = Tabs.NoProject;
					}
					else
					{
						// HasProjectInfo
						_NextStep = Steps.WaitForUser;
						_CurrentTab = Tabs.HasProject;
					}

					break;
				case Steps.WaitForUser:
				// Resting states fall straight through to ShowTab, which redraws the current tab
				// unchanged.
				case Steps.CommError:
					break;
			}

			// Show the new tab based upon new next step
			ShowTab();
		}

		// Fill in the blotter text and the buttons state+labels based upon the current tab
		private void ShowTab()
		{
			// On every tab, Cancel is re-enabled and the port combo hidden; only SelectComPort
			// shows the combo again. Each case then sets Back, Next and Finish, the labels and the
			// message. Labels come from one '|'-separated resource per tab and are assigned by
			// position: part 0 to Back, 1 to Next and 2 to Finish.
			btnCancel.Enabled = true;
			cboPort.Visible = false;

			string[] iButtonLabels;
			string iMessage = string.Empty;
			switch (_CurrentTab)
			{
				case Tabs.SelectComPort:
					btnBack.Enabled = false;
					// Next is enabled only once a real port (index above 0) is selected.
					// cboPort_SelectionChangeCommitted keeps this in step as the choice changes.
					btnNext.Enabled = cboPort.SelectedIndex > 0;
					btnFinish.Enabled = false;
					iButtonLabels = GetButtonLabels(Resources.Resources.ConnectionManager_0_ButtonTxt_SelectComPort);
					iMessage = Resources.Resources.ConnectionManager_0_Message_SelectComPort;
					cboPort.Visible = true;
					break;
				case Tabs.ConnectFailure:
					btnBack.Enabled = true;
					btnNext.Enabled = true;
					btnFinish.Enabled = false;
					iButtonLabels = GetButtonLabels(Resources.Resources.ConnectionManager_1_ButtonTxt_ConnectFailure);
					iMessage = Resources.Resources.ConnectionManager_1_Message_ConnectFailure;
					break;
				case Tabs.LocalDebug:
					// Local project editing is active
					// Attempting to upload an existing project would render the nano-controller useless.
					btnBack.Enabled = false;
					btnNext.Enabled = true;
					btnFinish.Enabled = false;
					iButtonLabels = GetButtonLabels(Resources.Resources.ConnectionManager_2_ButtonTxt_LocalDebug);
					iMessage = Resources.Resources.ConnectionManager_2_Message_LocalDebug;
					break;
				case Tabs.NoProject:
					btnBack.Enabled = false;
					btnNext.Enabled = false;
					btnFinish.Enabled = true;
					iButtonLabels = GetButtonLabels(Resources.Resources.ConnectionManager_3_ButtonTxt_NoProject);
					// NoProject and HasProject choose the message by device. nanoLC and nanoMM
					// each have their own text; any other device, such as YourControllerBeam,
					// leaves iMessage empty.
					if (_NanoComm.ConnectedDevice == NanoDeviceTypes.nanoLC)
					{
						iMessage = Resources.Resources.ConnectionManager_3_Message_NoProject;
					}
					else
					{
						if (_NanoComm.ConnectedDevice == NanoDeviceTypes.nanoMM)
						{
							iMessage = Resources.Resources.ConnectionManager_3a_Message_NoProject;
						}
					}
					break;
				case Tabs.HasProject:
					btnBack.Enabled = false;
					btnNext.Enabled = true;
					btnFinish.Enabled = true;
					iButtonLabels = GetButtonLabels(Resources.Resources.ConnectionManager_4_ButtonTxt_HasProject);
					if (_NanoComm.ConnectedDevice == NanoDeviceTypes.nanoLC)
					{
						iMessage = Resources.Resources.ConnectionManager_4_Message_HasProject;
					}
					else
					{
						if (_NanoComm.ConnectedDevice == NanoDeviceTypes.nanoMM)
						{
							iMessage = Resources.Resources.ConnectionManager_4a_Message_HasProject;
						}
					}
					break;
				case Tabs.OpenUploadPrompt:
					btnBack.Enabled = false;
					btnNext.Enabled = true;
					btnFinish.Enabled = true;
					iButtonLabels = GetButtonLabels(Resources.Resources.ConnectionManager_5_ButtonTxt_OpenUploadPrompt);
					iMessage = Resources.Resources.ConnectionManager_5_Message_OpenUploadPrompt;
					break;
				case Tabs.WrongProject:
					btnBack.Enabled = true;
					btnNext.Enabled = false;
					btnFinish.Enabled = true;
					iButtonLabels = GetButtonLabels(Resources.Resources.ConnectionManager_6_ButtonTxt_WrongProject);
					iMessage = Resources.Resources.ConnectionManager_6_Message_WrongProject;
					break;
				case Tabs.ProjectMatch:
					btnBack.Enabled = false;
					btnNext.Enabled = false;
					btnFinish.Enabled = true;
					iButtonLabels = GetButtonLabels(Resources.Resources.ConnectionManager_7_ButtonTxt_ProjectMatch);
					iMessage = Resources.Resources.ConnectionManager_7_Message_ProjectMatch;
					break;
				case Tabs.ProjectNoMatch:
					btnBack.Enabled = true;
					btnNext.Enabled = true;
					btnFinish.Enabled = true;
					iButtonLabels = GetButtonLabels(Resources.Resources.ConnectionManager_8_ButtonTxt_ProjectNoMatch);
					iMessage = Resources.Resources.ConnectionManager_8_Message_ProjectNoMatch;
					break;
				case Tabs.CommError:
					btnBack.Enabled = false;
					btnNext.Enabled = false;
					btnFinish.Enabled = false;
					iButtonLabels = GetButtonLabels(Resources.Resources.ConnectionManager_9a_ButtonTxt_CommError);
					iMessage = Resources.Resources.ConnectionManager_9a_Message_CommError;
					break;
				case Tabs.ConnectionAttempt:
					btnBack.Enabled = false;
					btnNext.Enabled = false;
					btnFinish.Enabled = false;
					iButtonLabels = GetButtonLabels(Resources.Resources.ConnectionManager_9b_ButtonTxt_ConnectionAttempt);
					iMessage = Resources.Resources.ConnectionManager_9b_Message_ConnectionAttempt;
					break;
				default:
					btnBack.Enabled = false;
					btnNext.Enabled = false;
					btnFinish.Enabled = false;
					iButtonLabels = GetButtonLabels(Resources.Resources.ConnectionManagerTab_Default);
					iMessage = string.Empty;
					break;
			}
			// Fill in blotter text
			rtbWizard.Text = Utilities.RichText.Format(iMessage);

			// Fill in button text
			btnBack.Text = iButtonLabels[0];
			// These index reads need at least three parts in the tab's label resource. Fewer parts
			// throw IndexOutOfRangeException, and extra parts are ignored.
			btnNext.Text = iButtonLabels[1];
			btnFinish.Text = iButtonLabels[2];
		}

		// Windows port names are upper-cased (so "com3" matches COM3); device paths such as
		// /dev/ttyUSB0 are case-sensitive and stay as they are.
		private static string PortName(string port)
		{
			// StartsWith is called on the argument, so a null port throws NullReferenceException
			// here.
			return port.StartsWith("/") ? port : port.ToUpper();
		}

		// Takes a "|" delimited string and gets the individual labels
		// Will always return 3 buttons and trims whitespace
		private string[] GetButtonLabels(string labelString)
		{
			// Example: 'Back |Next| Finish ' splits into three parts, which are trimmed to 'Back',
			// 'Next' and 'Finish'. An empty part stays as an empty label, and a string with no '|'
			// yields a single element.
			string iButtonString = labelString;
			string[] iLabels = iButtonString.Split('|');

			// Trim whitespace, in case strings didnt' adhere to our format exactly
			for (int i = 0; i < iLabels.Length; i++)
			{
				iLabels[i] = iLabels[i].Trim();
			}
			return iLabels;
		}

		// Populate the labels on the dialog with our comm info
		private void DisplayNanoInfo()
		{
			// Enable the dialog groups and labels for the connected device
			grpProject.Enabled = _NanoComm.Connected;
			// Group enabling follows Connected. Every status label is enabled only for nanoLC, so
			// a YourControllerBeam shows its values greyed out, while a nanoMM gets the
			// not-applicable texts.
			grpNanoDevice.Enabled = _NanoComm.Connected;
			lblBaseRevTxt.Enabled = _NanoComm.ConnectedDevice == NanoDeviceTypes.nanoLC ? true : false;
			lblBaseIDTxt.Enabled = _NanoComm.ConnectedDevice == NanoDeviceTypes.nanoLC ? true : false;
			lblDisplayRevTxt.Enabled = _NanoComm.ConnectedDevice == NanoDeviceTypes.nanoLC ? true : false;
			lblRunStatusTxt.Enabled = _NanoComm.ConnectedDevice == NanoDeviceTypes.nanoLC ? true : false;
			lblLockStatusTxt.Enabled = _NanoComm.ConnectedDevice == NanoDeviceTypes.nanoLC ? true : false;
			lblLocalDebugStatusTxt.Enabled = _NanoComm.ConnectedDevice == NanoDeviceTypes.nanoLC ? true : false;

			lblBaseRev.Enabled = _NanoComm.ConnectedDevice == NanoDeviceTypes.nanoLC ? true : false;
			lblBaseID.Enabled = _NanoComm.ConnectedDevice == NanoDeviceTypes.nanoLC ? true : false;
			lblDisplayRev.Enabled = _NanoComm.ConnectedDevice == NanoDeviceTypes.nanoLC ? true : false;
			lblRunStatus.Enabled = _NanoComm.ConnectedDevice == NanoDeviceTypes.nanoLC ? true : false;
			lblLockStatus.Enabled = _NanoComm.ConnectedDevice == NanoDeviceTypes.nanoLC ? true : false;
			lblLocalDebugStatus.Enabled = _NanoComm.ConnectedDevice == NanoDeviceTypes.nanoLC ? true : false;

			if (_NanoComm.ConnectedDevice == NanoDeviceTypes.nanoMM)
			{
				grpNanoDevice.Text = Resources.Resources.ConnectionSettings_DeviceName_MemoryModule;

				// Just clear the values
				lblBaseRevTxt.Text = string.Format(Resources.Resources.ConnectionManager_NotApplicable);
				lblBaseIDTxt.Text = string.Format(Resources.Resources.ConnectionManager_NotApplicable);
				lblDisplayRevTxt.Text = string.Format(Resources.Resources.ConnectionManager_NotApplicable);
				lblRunStatusTxt.Text = Resources.Resources.ConnectionManager_NotApplicable;
				lblLockStatusTxt.Text = Resources.Resources.ConnectionManager_NotApplicable;
				lblLocalDebugStatusTxt.Text = Resources.Resources.ConnectionManager_NotApplicable;
			}
			else
			{
				grpNanoDevice.Text = Resources.Resources.ConnectionSettings_DeviceName_NanoLC;

				// The revision text is the major number followed by the minor number modulo 100,
				// padded to two digits. Major 3 with minor 107 gives 107 % 100 = 7 and the text
				// '307'; minor 12 gives '312'.
				lblBaseRevTxt.Text = string.Format("{0}{1:d02}", _NanoComm.Revision.BaseFW_MajorRev, (_NanoComm.Revision.BaseFW_MinorRev % 100));
				// BaseID is right-aligned in a field of seven characters, so 1234 becomes three
				// spaces followed by '1234'. Longer values are not cut.
				lblBaseIDTxt.Text = string.Format("{0,7}", _NanoComm.Configuration.BaseID);
				lblDisplayRevTxt.Text = string.Format("{0}{1:d02}", _NanoComm.Revision.DisplayFW_MajorRev, (_NanoComm.Revision.DisplayFW_MinorRev % 100));

				// Check for COM module
				if ((_NanoComm.Configuration.ModuleConfigList[ModuleTypes.ComSlot].HardwareID == 1))
				{
					// IP details are shown only when the module in the com slot reports hardware
					// ID 1. Otherwise these controls keep their current visibility and text.
					grpIPConfig.Visible = true;
					lblIPAddress.Visible = true;
					lblSubnetMask.Visible = true;
					lblGateway.Visible = true;
					var ethernet = _NanoComm.Configuration.Ethernet;
					lblIPAddress.Text = string.Format("{0}.{1}.{2}.{3}", ((ethernet.IPAddress >> 24) & 0xFF).ToString(), ((ethernet.IPAddress >> 16) & 0xFF).ToString(), ((ethernet.IPAddress >> 8) & 0xFF).ToString(), (ethernet.IPAddress & 0xFF).ToString());
					lblSubnetMask.Text = string.Format("{0}.{1}.{2}.{3}", ((ethernet.SubnetMask >> 24) & 0xFF).ToString(), ((ethernet.SubnetMask >> 16) & 0xFF).ToString(), ((ethernet.SubnetMask >> 8) & 0xFF).ToString(), (ethernet.SubnetMask & 0xFF).ToString());
					lblGateway.Text = string.Format("{0}.{1}.{2}.{3}", ((ethernet.Gateway >> 24) & 0xFF).ToString(), ((ethernet.Gateway >> 16) & 0xFF).ToString(), ((ethernet.Gateway >> 8) & 0xFF).ToString(), (ethernet.Gateway & 0xFF).ToString());
				}

				// Modes other than Running and Stopped leave the previous run-status text in
				// place.
				if (_NanoComm.Status.Mode == NanoModes.Running)
				{
					lblRunStatusTxt.Text = NanoBaseComm.Resources.Resources.NanoStatus_Running;
				}
				else if (_NanoComm.Status.Mode == NanoModes.Stopped)
				{
					lblRunStatusTxt.Text = NanoBaseComm.Resources.Resources.NanoStatus_Stopped;
				}
				if (_NanoComm.Status.Locked)
				{
					lblLockStatusTxt.Text = NanoBaseComm.Resources.Resources.NanoStatus_Locked;
				}
				else
				{
					lblLockStatusTxt.Text = NanoBaseComm.Resources.Resources.NanoStatus_UnLocked;
				}
				if (_NanoComm.Status.LocalDebug)
				{
					lblLocalDebugStatusTxt.Text = NanoBaseComm.Resources.Resources.NanoStatus_LocalEditActive;
				}
				else
				{
					lblLocalDebugStatusTxt.Text = NanoBaseComm.Resources.Resources.NanoStatus_LocalEditInactive;
				}

			}

			// Project fields are cleared for a null project and filled otherwise. The revision
			// reads as major.minor, so 2 and 5 show as '2.5'.
			if (_NanoComm.ProjectInfo.IsNullProject)
			{
				lblProjNameTxt.Text = string.Empty;
				lblProjRevisionTxt.Text = string.Empty;
				lblProjNumFlowchartsTxt.Text = string.Empty;
			}
			else
			{
				lblProjNameTxt.Text = _NanoComm.ProjectInfo.Name;
				lblProjRevisionTxt.Text = string.Format("{0}.{1}", _NanoComm.ProjectInfo.MajorVersion, _NanoComm.ProjectInfo.MinorVersion);
				lblProjNumFlowchartsTxt.Text = _NanoComm.ProjectInfo.FlowchartCount.ToString();
			}
		}


		// We only need to update the dialog here, not really the YC
		private void DisplayYourLitesInfo()
		{
			// Fills the same labels for a YourControllerBeam. The display-revision, lock,
			// local-debug and IP fields are hidden, base ID is disabled, and the rest is set as in
			// DisplayNanoInfo, without the not-applicable texts. It reads Revision, Status and
			// ProjectInfo, so the link needs to have been queried first. DisplayNanoInfo never
			// sets Visible on the hidden labels, so they stay hidden after this runs.
			btnNanoUtilities.Text = "Utilities";
			btnNanoUtilities.TextAlign = ContentAlignment.MiddleCenter;

			grpProject.Enabled = _NanoComm.Connected;
			grpNanoDevice.Enabled = _NanoComm.Connected;
			lblBaseRevTxt.Enabled = _NanoComm.ConnectedDevice == NanoDeviceTypes.nanoLC ? true : false;
			lblBaseIDTxt.Enabled = false;
			lblDisplayRevTxt.Visible = false;
			lblRunStatusTxt.Enabled = _NanoComm.ConnectedDevice == NanoDeviceTypes.nanoLC ? true : false;
			lblLockStatusTxt.Visible = false;
			lblLocalDebugStatusTxt.Visible = false;

			lblBaseRev.Enabled = _NanoComm.ConnectedDevice == NanoDeviceTypes.nanoLC ? true : false;
			lblBaseID.Enabled = false;
			lblDisplayRev.Visible = false;
			lblRunStatus.Enabled = _NanoComm.ConnectedDevice == NanoDeviceTypes.nanoLC ? true : false;
			lblLockStatus.Visible = false;
			lblLocalDebugStatus.Visible = false;

			grpNanoDevice.Text = "Your-ControllerBeam";
			grpIPConfig.Visible = false;


			lblBaseRevTxt.Text = string.Format("{0}{1:d02}", _NanoComm.Revision.BaseFW_MajorRev, (_NanoComm.Revision.BaseFW_MinorRev % 100));
			if (_NanoComm.Status.Mode == NanoModes.Running)
			{
				lblRunStatusTxt.Text = NanoBaseComm.Resources.Resources.NanoStatus_Running;
			}
			else if (_NanoComm.Status.Mode == NanoModes.Stopped)
			{
				lblRunStatusTxt.Text = NanoBaseComm.Resources.Resources.NanoStatus_Stopped;
			}

			if (_NanoComm.ProjectInfo.IsNullProject)
			{
				lblProjNameTxt.Text = string.Empty;
				lblProjRevisionTxt.Text = string.Empty;
				lblProjNumFlowchartsTxt.Text = string.Empty;
			}
			else
			{
				lblProjNameTxt.Text = _NanoComm.ProjectInfo.Name;
				lblProjRevisionTxt.Text = string.Format("{0}.{1}", _NanoComm.ProjectInfo.MajorVersion, _NanoComm.ProjectInfo.MinorVersion);
				lblProjNumFlowchartsTxt.Text = _NanoComm.ProjectInfo.FlowchartCount.ToString();
			}
		}

		// Button Click methods

		private void btnCancel_Click(System.Object sender, System.EventArgs e)
		{
			// Closes with Cancel without touching _Action; FormClosing then drops the link.
			_Results = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Back has meaning only on ConnectFailure, where it returns to port selection; every other
		/// tab throws. Of the tabs ProcessStep selects, ShowTab enables Back only on
		/// ConnectFailure.
		/// </summary>
		private void btnBack_Click(System.Object sender, System.EventArgs e)
		{
			switch (_CurrentTab)
			{
				case Tabs.ConnectFailure:
					// Go back to connect to Nano Controller
					_NextStep = Steps.SelectComPort;
					ProcessStep();
					break;
				case Tabs.LocalDebug:
					throw new Exception("DlgNanoConnectioNmanager.btnBack_Click: Invalid option for 'LocalDebug'!");
				case Tabs.NoProject:
					throw new Exception("DlgNanoConnectioNmanager.btnBack_Click: Invalid option for 'NoProject'!");
				case Tabs.SelectComPort:
				case Tabs.HasProject:
				case Tabs.WrongProject:
				case Tabs.ProjectMatch:
				case Tabs.ProjectNoMatch:
				case Tabs.CommError:
				case Tabs.ConnectionAttempt:
				default:
					throw new Exception("DlgNanoConnectioNmanager.btnNext_Click: Invalid state for Back!");
			}
		}

		/// <summary>
		/// Next on SelectComPort, ConnectFailure or LocalDebug runs a fresh connect. On HasProject
		/// it unlocks the device if needed and ends the wizard with an upload request. Other tabs
		/// throw.
		/// </summary>
		private void btnNext_Click(System.Object sender, System.EventArgs e)
		{
			switch (_CurrentTab)
			{
				case Tabs.SelectComPort:
					_NextStep = Steps.ConnectToNano;
					ProcessStep();
					break;
				case Tabs.ConnectFailure:
					// See if they just want to connect again
					_NextStep = Steps.ConnectToNano;
					ProcessStep();
					break;
				case Tabs.LocalDebug:
					// Attempt to connect again
					_NextStep = Steps.ConnectToNano;
					ProcessStep();
					break;
				case Tabs.NoProject:
					throw new Exception("DlgNanoConnectioNmanager.btnNext_Click: Invalid option for 'NoProject'!");
				case Tabs.HasProject:
					// Check for project access lock and get password
					if (_NanoComm.Status.Locked)
					{
						// A locked device needs its password first. The password dialog receives
						// Status.Password. Any result other than OK shows a message and returns,
						// leaving the wizard open on HasProject. On OK, the entered password is
						// cast to int and passed to SetLockMode to unlock the device.
						using (DlgGetNanoPassword dlg = new DlgGetNanoPassword())
						{
							// Setup dialog and show it
							dlg.Setup(_Parent, _NanoComm.Status.Password, AccessPasswordReasons.UnlockNanoLC);
							dlg.ShowDialog();

							// Cancel = not trying to upload anymore
							// confirm that their password was OK
							if (dlg.Results != DialogResult.OK)
							{
								global::System.Windows.Forms.MessageBox.Show(Resources.Resources.StartupDialog_Upload_IncorrectPassword, Resources.Resources.MsgBox_StartupDialog, global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Information);
								return;
							}

							// Unlock Nano so we can upload
							_NanoComm.SetLockMode((int)dlg.EnteredPassword, 0, NanoStatus.LockMode.UnLock);
						}
					}

					// Good to go, set that we are ready to download
					_Results = DialogResult.OK;
					// UploadProject tells the caller to upload; the block below then disconnects
					// and closes.
					_Action = ConnectionManagerActions.UploadProject;
					break;
				case Tabs.ConnectionAttempt:
				default:
					throw new Exception("DlgNanoConnectioNmanager.btnNext_Click: Invalid state for Next!");
			}

			// Clean up Nano Comm and Close dialog, for these tab conditions
			if (_Action != ConnectionManagerActions.Nothing)
			{
				// Reached by every case that neither threw nor returned. For the reconnect cases,
				// ProcessStep has already run, and the close happens only if _Action holds
				// something other than Nothing.
				_NanoComm.Disconnect();
				this.Close();
			}
		}

		/// <summary>
		/// Finish on NoProject or HasProject returns OK with NewProject, then disconnects and
		/// closes. Any other tab throws.
		/// </summary>
		private void btnFinish_Click(System.Object sender, System.EventArgs e)
		{
			switch (_CurrentTab)
			{
				case Tabs.SelectComPort:
					throw new Exception("DlgNanoConnectioNmanager.btnBack_Click: Invalid option for 'SelectComPort'!");
				case Tabs.ConnectFailure:
					throw new Exception("DlgNanoConnectioNmanager.btnBack_Click: Invalid option for 'ConnectFailure'!");
				case Tabs.LocalDebug:
					throw new Exception("DlgNanoConnectioNmanager.btnBack_Click: Invalid option for 'LocalDebug'!");
				case Tabs.NoProject:
					// Send new project message
					_Results = DialogResult.OK;
					_Action = ConnectionManagerActions.NewProject;
					break;
				case Tabs.HasProject:
					_Results = DialogResult.OK;
					_Action = ConnectionManagerActions.NewProject;
					break;
				case Tabs.ConnectionAttempt:
				default:
					throw new Exception("DlgNanoConnectioNmanager.btnFinish_Click: Invalid state for Finish!");
			}

			// Clean up
			_NanoComm.Disconnect();
			// Close dialog
			this.Close();
		}

		/// <summary>
		/// Index 0 is the default entry, so Next is enabled only for a real port. The selection's
		/// display text is saved as the 'Primary' preference. That stored value, not the combo, is
		/// what ConnectToNano, BackupProject, ClearProject and UpdateFirmware connect to; choosing
		/// the default stores the default entry's text.
		/// </summary>
		private void cboPort_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// Check to see if the 'Default' was chosen:
			// - Then disable next button
			// Otherwise enable Next allow
			if (cboPort.SelectedIndex != 0)
			{
				btnNext.Enabled = true;
			}
			else
			{
				btnNext.Enabled = false;
			}

			// Update our port preferences, so main window can use them
			Utilities.App.PrefMgr[Utilities.PrefType.User].Prefix = "User.Communications";
			Utilities.App.PrefMgr[Utilities.PrefType.User].UpdateDataElement("Primary", Convert.ToString(cboPort.SelectedItem));
		}

		// Close comm link if we were open
		private void DlgNanoConnectionManager_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Runs on every close, including Cancel, the key chord and the utilities path. It
			// disconnects whenever the link still reports Connected.
			if (_NanoComm.Connected)
			{
				_NanoComm.Disconnect();
			}
		}

		/// <summary>
		/// Backs up the device's project to flashprojbackup.nano under PreferencesPath. A fresh
		/// uploaded-mode project is given the user name and the default project preferences. Only
		/// for a nanoLC whose config query succeeds and which holds a project does it upload,
		/// uncompile, save and return true. Every other path disconnects, disposes the project and
		/// returns false.
		/// </summary>
		private bool BackupProject()
		{

			// Create a new project that all our info will be uploaded into (not to be uncompiled yet into PC mem)
			IProject backupProject = _ProjectService.CreateProject(CreationMode.Uploaded);

			// Fill in some general property information
			backupProject.New();
			backupProject.CreatedBy = Utilities.App.UserName;
			backupProject.EditedBy = Utilities.App.UserName;
			backupProject.Preferences = Utilities.App.PrefMgr[Utilities.PrefType.User].GetPreferencesContent(Utilities.App.PreferencesPath, Utilities.App.DefaultProjectPreferencesFile);

			//  Make a copy of the current hardware prefences and put it into the Project
			if ((Utilities.App.PrefMgr[Utilities.PrefType.Project] != null))
			{
				// The existing Project preferences are dropped, and a new set is built from
				// backupProject.Preferences. After this call, the Project slot holds the defaults
				// just read.
				Utilities.App.PrefMgr[Utilities.PrefType.Project] = null;
			}
			Utilities.App.PrefMgr[Utilities.PrefType.Project] = new Utilities.Preferences(Utilities.App.PrefMgr, Utilities.PrefType.Project.ToString());
			Utilities.App.PrefMgr[Utilities.PrefType.Project].Load(backupProject.Preferences);

			backupProject.Name = NanoProject.UI.Resources.Resources.Project_NoProjectName;
			backupProject.Description = string.Empty;

			// Create compilebuffer
			CompileBuffer uploadBuffer = new CompileBuffer(13000);

			// Connect to Nano and get project
			_NanoComm.Errors.ResetErrors();
			// The port is taken from the preference as stored, without PortName. On success the
			// link is closed before uncompiling and saving, so the serial port is free again when
			// UpdateFirmware continues.
			if (_NanoComm.Connect(Utilities.App.PrefMgr[Utilities.PrefType.User].Item("Primary")))
			{
				if (_NanoComm.ConnectedDevice == NanoDeviceTypes.nanoLC)
				{
					if (_NanoComm.QueryConfig())
					{
						if (!(_NanoComm.ProjectInfo.IsNullProject))
						{
							// Upload project
							if (_NanoComm.UploadProject(uploadBuffer))
							{
								// Clean up comm
								_NanoComm.Disconnect();
								// Uncompile project
								_CompilerService.UncompileProject(backupProject, uploadBuffer, true);
								// Save project
								backupProject.SaveAs(Utilities.App.PreferencesPath + "\\flashprojbackup.nano");
								((IDisposable)backupProject).Dispose();
								return true;
							}
						}
					}
				}
			}

			// Clean up Nano Comm
			_NanoComm.Disconnect();
			((IDisposable)backupProject).Dispose();
			return false;
		}

		/// <summary>
		/// Opens the utilities menu. When firmware update or project clearing returns anything
		/// other than Cancel, the wizard closes with Results set to Cancel, so the caller sees
		/// Cancel even after a successful update or clear. A Cancel result leaves the wizard open.
		/// </summary>
		private void btnNanoUtilities_Click(System.Object sender, System.EventArgs e)
		{
			using (DlgNanoUtilities dlg = new DlgNanoUtilities())
			{
				dlg.ShowDialog();

				switch (dlg.SelectedAction)
				{
					case DlgNanoUtilities.NanoUtilAction.UpdateFirmware:
						if (this.UpdateFirmware() != DialogResult.Cancel)
						{
							_Results = DialogResult.Cancel;
							this.Close();
						}
						break;
					case DlgNanoUtilities.NanoUtilAction.ClearProject:
						if (this.ClearProject() != DialogResult.Cancel)
						{
							_Results = DialogResult.Cancel;
							this.Close();
						}
						break;
					case DlgNanoUtilities.NanoUtilAction.None:
						// Cancel
						break;
				}
			}
		}

		/// <summary>
		/// Frees the port and backs up the project; the update proceeds whatever BackupProject
		/// returns. It then derives the port name and number from the 'Primary' preference and
		/// returns the flash updater dialog's result. A name without trailing digits gives an empty
		/// match, on which ushort.Parse throws FormatException; digits above 65535 throw
		/// OverflowException.
		/// </summary>
		private DialogResult UpdateFirmware()
		{

			DialogResult _UploadResults = DialogResult.Cancel;

			// Have to disconnect our comm, otherwise the updater will fail when it tries to get port
			if (_NanoComm.Connected)
			{
				_NanoComm.Disconnect();
			}

			// Backup Project first
			BackupProject();


			// Fill in com settings
			string portString = PortName(Utilities.App.PrefMgr[Utilities.PrefType.User].Item("Primary"));
			// The port number is the name's trailing digits: "COM12" gives 12, "/dev/ttyUSB9" gives 9.
			uint portNum = ushort.Parse(System.Text.RegularExpressions.Regex.Match(portString, @"\d+$").Value);

			// Get subdirectory in this application's root directory
			string loadFilePath = System.IO.Path.GetDirectoryName(global::System.Windows.Forms.Application.ExecutablePath);
			// The firmware folder sits beside the executable's directory: for an executable in
			// X\bin, it is X combined with FirmwareSubDirectory.
			System.IO.DirectoryInfo parent_dir = System.IO.Directory.GetParent(loadFilePath);
			loadFilePath = System.IO.Path.Combine(parent_dir.FullName, Utilities.App.FirmwareSubDirectory);

			// Do flash updating dialog, via flash updater IC and return result
			_UploadResults = _FlashUpdaterService.ShowFlashUpdaterDialog(this, portString, Convert.ToUInt32(portNum), NanoFlashUpdater.BaudRate.BAUD_RATE_19200, 11.0592, loadFilePath, string.Empty);

			return _UploadResults;

		}

		/// <summary>
		/// Asks for confirmation and returns Cancel only if the user declines, which keeps the
		/// wizard open. Otherwise it connects if needed, stops the program and clears the project.
		/// It returns OK whether that worked or not, so the wizard closes after any attempt.
		/// </summary>
		private DialogResult ClearProject()
		{

			// Clear Project and Reset Nano User Ouput values

			DialogResult clearResult = DialogResult.Cancel;

			clearResult = global::System.Windows.Forms.MessageBox.Show(Utilities.RichText.Format(Resources.Resources.nanoLC_ClearProject_Confirmation), Resources.Resources.MsgBox_nanoLC_Connect, global::System.Windows.Forms.MessageBoxButtons.OKCancel, global::System.Windows.Forms.MessageBoxIcon.Warning);

			if (clearResult == DialogResult.Cancel)
			{
				// User say no
				return DialogResult.Cancel;
			}

			//Did not connect, try to connect


			if (!(_NanoComm.Connected))
			{
				_NanoComm.Errors.ResetErrors();
				string iPort = PortName(Utilities.App.PrefMgr[Utilities.PrefType.User].Item("Primary"));
				if (!(_NanoComm.Connect(iPort)))
				{
					// Error code = Unsupported BaseFW
					if (_NanoComm.Errors[0] == NanoBaseComm.Resources.Resources.nanoLC_CommError_BadSchema)
					{
						global::System.Windows.Forms.MessageBox.Show(Utilities.RichText.Format(Resources.Resources.nanoLC_Connect_UnsupportedBase), Resources.Resources.MsgBox_nanoLC_Connect, global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Warning);

						// Error code = Unsupported COMM ports 3 and 4
					}
					else if (iPort == "COM3" || iPort == "COM4")
					{
						global::System.Windows.Forms.MessageBox.Show(Utilities.RichText.Format(Resources.Resources.nanoLC_Connect_COM3COM4Error), Resources.Resources.MsgBox_nanoLC_Connect, global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Warning);

						// Else show generic error
					}
					else
					{
						global::System.Windows.Forms.MessageBox.Show(Utilities.RichText.Format(Resources.Resources.nanoLC_Connect_ConnectError), Resources.Resources.MsgBox_nanoLC_Connect, global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Warning);
					}
					// A failed connect shows a firmware, COM3/COM4 or generic warning and still
					// returns OK.
					return DialogResult.OK;
				}
			}

			// Try to clear project, if it fails then leave
			if (!(_NanoComm.SetRunMode(NanoModes.Stopped) && _NanoComm.ClearProject()))
			{
				// Because of &&, ClearProject runs only after the stop succeeds. On failure the
				// link stays open here, and FormClosing disconnects it when the wizard closes.
				global::System.Windows.Forms.MessageBox.Show(Utilities.RichText.Format(Resources.Resources.nanoLC_ClearProject_Error), Resources.Resources.MsgBox_nanoLC_Connect, global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Warning);
				return DialogResult.OK;
			}
			else
			{
				_NanoComm.Disconnect();
			}

			return DialogResult.OK;
		}
		/// <summary>
		/// The title-bar help button and F1 open the same help topic, owned by the window passed to
		/// Setup.
		/// </summary>
		private void DlgNanoConnectionManager_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Help.ShowHelp(_Parent, Utilities.ProductHelp.HelpFile, HelpNavigator.TopicId, Utilities.ProductHelp.Keywords[(Utilities.HelpID.Dialog_ConnectionWizard)]);
		}


		private void DlgNanoConnectionManager_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			Help.ShowHelp(_Parent, Utilities.ProductHelp.HelpFile, HelpNavigator.TopicId, Utilities.ProductHelp.Keywords[(Utilities.HelpID.Dialog_ConnectionWizard)]);
		}

		/// <summary>
		/// Holds one shared Microsoft.VisualBasic.Devices.Ports instance, created by the static
		/// constructor on first use. Load reads SerialPortNames from it to list the ports.
		/// </summary>
		internal static class Computer
		{
			static Computer()
			{
				Ports = new Ports();
			}

			internal static readonly Ports Ports;
		}
	}
}
