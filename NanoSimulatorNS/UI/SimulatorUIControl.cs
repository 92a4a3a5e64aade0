/*
 * Hosts the simulator front panel: run-control buttons, a read-only scan count, a NanoLC panel and
 * three I/O module panels that all share the simulator's IOExchangeData. Simulator and Project
 * must be set, through the constructor or the properties, before Setup builds the child panels. On
 * Load the control subscribes to the simulator's state changes and starts a timer whose ticks poll
 * the simulator and every child panel through UpdateUI. The buttons forward straight to simulator
 * calls, and the state-change handler enables only the buttons valid for the current ScanMode.
 * SimulatorUI_Exit unhooks that handler and stops the simulator.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;


namespace NanoSimulatorNS.UI
{
	/// <summary>
	/// user control that wraps up all the simulator ui elements
	/// </summary>
	public sealed class SimulatorUIControl : System.Windows.Forms.UserControl
	{
		#region private fields
		private System.ComponentModel.IContainer components = null;
		//
		// ui items
		//
		private SimulatorUI_NanoLC _NanoLCBase = null;
		/// <summary>
		/// Holds the panels for IOSlot1 to IOSlot3; it stays null until Setup runs, and both
		/// UpdateUI and DataEntryActive iterate it.
		/// </summary>
		private SimulatorUI_IOModule[] _IOModules  = null;
		private System.Windows.Forms.Form _Parent = null;
		private System.Windows.Forms.TextBox txtScanCount;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.Timer tmrUpdateUI;
		private System.Windows.Forms.Button btnStart;
		private System.Windows.Forms.Button btnPause;
		private System.Windows.Forms.Button btnSingleScan;
		private System.Windows.Forms.Button btnStop;
		private System.Windows.Forms.Button btnResume;
		private System.Windows.Forms.Button btnSingleStep;
		private System.Windows.Forms.Label label21;
		//
		//
		//
		private IOExchangeData _IOExchange = null;

		/// <summary>
		/// Created in code rather than in components, and handed to the NanoLC panel so both share
		/// one tooltip.
		/// </summary>
		private System.Windows.Forms.ToolTip _ToolTip;
		#endregion
		#region Dispose
		/// <summary> 
		/// Clean up any resources being used.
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
		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimulatorUIControl));
			this.txtScanCount = new System.Windows.Forms.TextBox();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.tmrUpdateUI = new System.Windows.Forms.Timer(this.components);
			this.btnStart = new System.Windows.Forms.Button();
			this.btnPause = new System.Windows.Forms.Button();
			this.btnSingleScan = new System.Windows.Forms.Button();
			this.btnStop = new System.Windows.Forms.Button();
			this.btnResume = new System.Windows.Forms.Button();
			this.btnSingleStep = new System.Windows.Forms.Button();
			this.label21 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// txtScanCount
			// 
			resources.ApplyResources(this.txtScanCount, "txtScanCount");
			this.txtScanCount.Name = "txtScanCount";
			this.txtScanCount.ReadOnly = true;
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "StatusBar_Stopped.ico");
			this.imageList.Images.SetKeyName(1, "StatusBar_Running.ico");
			this.imageList.Images.SetKeyName(2, "StatusBar_Paused.ico");
			// 
			// tmrUpdateUI
			// 
			this.tmrUpdateUI.Tick += new System.EventHandler(this.tmrUpdateUI_Tick);
			// 
			// btnStart
			// 
			resources.ApplyResources(this.btnStart, "btnStart");
			this.btnStart.Name = "btnStart";
			this.btnStart.UseVisualStyleBackColor = true;
			this.btnStart.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnStart_MouseDown);
			// 
			// btnPause
			// 
			resources.ApplyResources(this.btnPause, "btnPause");
			this.btnPause.Name = "btnPause";
			this.btnPause.UseVisualStyleBackColor = true;
			this.btnPause.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnPause_MouseDown);
			// 
			// btnSingleScan
			// 
			resources.ApplyResources(this.btnSingleScan, "btnSingleScan");
			this.btnSingleScan.Name = "btnSingleScan";
			this.btnSingleScan.UseVisualStyleBackColor = true;
			this.btnSingleScan.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnSingleScan_MouseDown);
			// 
			// btnStop
			// 
			resources.ApplyResources(this.btnStop, "btnStop");
			this.btnStop.Name = "btnStop";
			this.btnStop.UseVisualStyleBackColor = true;
			this.btnStop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnStop_MouseDown);
			// 
			// btnResume
			// 
			resources.ApplyResources(this.btnResume, "btnResume");
			this.btnResume.Name = "btnResume";
			this.btnResume.UseVisualStyleBackColor = true;
			this.btnResume.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnResume_MouseDown);
			// 
			// btnSingleStep
			// 
			resources.ApplyResources(this.btnSingleStep, "btnSingleStep");
			this.btnSingleStep.Name = "btnSingleStep";
			this.btnSingleStep.UseVisualStyleBackColor = true;
			this.btnSingleStep.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnSingleStep_MouseDown);
			// 
			// label21
			// 
			resources.ApplyResources(this.label21, "label21");
			this.label21.Name = "label21";
			// 
			// SimulatorUIControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label21);
			this.Controls.Add(this.btnSingleStep);
			this.Controls.Add(this.btnResume);
			this.Controls.Add(this.btnStop);
			this.Controls.Add(this.btnSingleScan);
			this.Controls.Add(this.btnPause);
			this.Controls.Add(this.btnStart);
			this.Controls.Add(this.txtScanCount);
			this.Name = "SimulatorUIControl";
			this.Load += new System.EventHandler(this.SimulatorUI_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#region public properties
		public NanoProject.IProject Project
		{
			get;set;
		}
		public NanoSimulator Simulator
		{
			get;set;
		}
		#endregion
		#region constructors
		internal SimulatorUIControl()
		{
			//
			// This call is required by the Windows Form Designer.
			//
			InitializeComponent();
			//
			// create our own tooltip
			//
			_ToolTip = new ToolTip();
			// Delays are in milliseconds; ShowAlways lets tips appear even when the parent form is
			// not active.
			_ToolTip.AutoPopDelay = 5000;
			_ToolTip.InitialDelay = 1000;
			_ToolTip.ReshowDelay = 500;
			_ToolTip.ShowAlways = true;
			//
		}
		internal SimulatorUIControl(NanoSimulator simulator, NanoProject.IProject project)
			: this()
		{
			Simulator= simulator;
			Project = project;
	
		}
		#endregion
		#region public methods
		/// <summary>
		/// Needs Simulator already set, since it reads Simulator.IOExchange first; each module
		/// receives the same exchange object, so their points read and write the simulator's bits.
		/// </summary>
		public void Setup(System.Windows.Forms.Form parent)
		{
			//
			// setup
			//
			_Parent = parent;
			//
			// get the simulator's io exchange data object
			//
			_IOExchange = Simulator.IOExchange;
			//
			// create the nanolc panel
			//
			this._NanoLCBase = new SimulatorUI_NanoLC(_Parent, Simulator, Project, _ToolTip);
			_NanoLCBase.Location = new System.Drawing.Point(1,2);
			this.Controls.Add(_NanoLCBase);
			//
			// create io modules
			//
			this._IOModules = new SimulatorUI_IOModule[3];
			_IOModules[0] = new SimulatorUI_IOModule(this.Project, NanoProject.ModuleTypes.IOSlot1, this._IOExchange);
			// Modules sit 105 pixels apart to the right of the NanoLC panel: x = 235, 340, 445.
			_IOModules[0].Location = new System.Drawing.Point(235,2);
			this.Controls.Add(_IOModules[0]);
			//
			_IOModules[1] = new SimulatorUI_IOModule(this.Project, NanoProject.ModuleTypes.IOSlot2, this._IOExchange);
			_IOModules[1].Location = new System.Drawing.Point(340,2);
			this.Controls.Add(_IOModules[1]);
			//
			_IOModules[2] = new SimulatorUI_IOModule(this.Project, NanoProject.ModuleTypes.IOSlot3, this._IOExchange);
			_IOModules[2].Location = new System.Drawing.Point(445,2);
			this.Controls.Add(_IOModules[2]);
		}
		#endregion
		#region control events
		/// <summary>
		/// onload method - called when parent form loads
		/// </summary>
		private void SimulatorUI_Load(object sender, EventArgs e)
		{
			//
			// connect to the simulator state events
			//
			if (Simulator != null)
			{
				// Subscribes only if Simulator is already set when the control loads; a simulator
				// assigned later gets no handler, and the buttons keep the defaults below.
				Simulator.StateChangeEvent += new StateChangeEventHandler(OnSimulatorStateChange);
			}
			//
			// default the buttons
			//
			btnStart.Enabled = true;
			btnStop.Enabled = false;
			btnPause.Enabled = false;
			btnSingleScan.Enabled = false;
			btnSingleStep.Enabled = false;
			//
			tmrUpdateUI.Enabled = true;
		}
		/// <summary>
		/// called when the parent form is closed/exited
		/// </summary>
		public void SimulatorUI_Exit()
		{
			// Removing a newly built delegate works because delegates compare equal by target and
			// method; unhooking before Stop keeps any state change raised by Stop from reaching
			// the buttons.
			Simulator.StateChangeEvent -= new StateChangeEventHandler(OnSimulatorStateChange);
			Simulator.Stop();
		}

		public bool DataEntryActive
		{
			get
			{
				bool res = false;
				//
				// nano lc
				//
				if (this._NanoLCBase != null)
				{
					// Non-short-circuit OR: every child is queried, and the result is true if the
					// NanoLC panel or any module reports active entry.
					res = res | _NanoLCBase.DataEntryActive;
				}
				//
				// io modules
				//
				foreach (SimulatorUI_IOModule ioModule in this._IOModules)
				{
					if (ioModule != null)
					{
						res = res | ioModule.DataEntryActive;
					}
				}
				//
				return (res);
			}
		}
		#endregion
		#region ui update functions
		/// <summary>
		/// update method - update UI from state variables
		/// </summary>
		private void UpdateUI()
		{
			//
			// default
			//
			if (Simulator == null)
			{
				return;
			}
			//
			// update count
			//
			this.txtScanCount.Text = Simulator.ScanCount.ToString();
			//
			// update the nanolc
			//
			this._NanoLCBase.UpdateUI();
			//
			// update the iomodules
			//
			int i;
			// Assumes Setup has run, since _NanoLCBase and _IOModules are only created there.
			for (i=0 ; i<_IOModules.Length ; i++)
			{
				_IOModules[i].UpdateUI();
			}
		}
		/// <summary>
		/// called when a keydown event occurs that is not consumed by the control
		/// </summary>
		public void KeyboardKeyDown(KeyEventArgs e)
		{
			if (_NanoLCBase != null)
			{
				_NanoLCBase.KeyboardKeyDown(e);
			}
		}
		#endregion
		#region private methods
		private void btnStart_MouseDown(object sender, MouseEventArgs e)
		{
			Simulator.Start();
		}

		private void btnStop_MouseDown(object sender, MouseEventArgs e)
		{
			Simulator.Stop();
		}

		private void btnPause_MouseDown(object sender, MouseEventArgs e)
		{
			Simulator.Pause();
		}

		private void btnResume_MouseDown(object sender, MouseEventArgs e)
		{
			// Resume reuses Start; the state handler enables this button only while the simulator
			// is Paused.
			Simulator.Start();
		}

		private void btnSingleScan_MouseDown(object sender, MouseEventArgs e)
		{
			Simulator.SingleScan();
		}

		private void btnSingleStep_MouseDown(object sender, MouseEventArgs e)
		{
			Simulator.SingleStep();
		}

		private void OnSimulatorStateChange(object sender, StateChangeEventArgs e)
		{
			// Example: in Paused, Stop, Resume, SingleScan and SingleStep are enabled while Start
			// and Pause are disabled; in Running only Stop and Pause are enabled.
			this.btnStart.Enabled = (Simulator.ScanMode == ScanModes.Stopped);
			this.btnStop.Enabled = (Simulator.ScanMode == ScanModes.Running || Simulator.ScanMode == ScanModes.Paused);
			this.btnPause.Enabled = (Simulator.ScanMode == ScanModes.Running);
			this.btnResume.Enabled = (Simulator.ScanMode == ScanModes.Paused);
			this.btnSingleScan.Enabled = (Simulator.ScanMode == ScanModes.Paused);
			this.btnSingleStep.Enabled = (Simulator.ScanMode == ScanModes.Paused);
		}
		#endregion

		private void tmrUpdateUI_Tick(object sender, EventArgs e)
		{
			// Stopping the timer during the update and restarting it afterwards restarts the
			// interval, so the next tick comes a full interval after the update finishes.
			tmrUpdateUI.Enabled = false;
			this.UpdateUI();
			tmrUpdateUI.Enabled = true;
		}
	}
}
