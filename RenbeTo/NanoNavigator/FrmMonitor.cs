using System;
using System.Data;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;

using Utilities;

using NanoBaseComm;
using NanoProject;
using NanoProject.UI;
using NanoProject.Blocks;

using RenbeTo.NanoNavigator.Resources;

using NanoSimulatorNS;
using NanoSimulatorNS.UI;

namespace RenbeTo.NanoNavigator
{
	internal sealed class FrmMonitor : System.Windows.Forms.Form
	{
		private object _syncObject = new object();

		public FrmMonitor() : base()
		{

			//This call is required by the Windows Form Designer.
			this.InitializeComponent();

			//Add any initialization after the InitializeComponent() call.
			_GridContextMenu = new System.Windows.Forms.ContextMenuStrip();
			// The grids also carry the menu as their own, filled as it opens and kept shut while
			// empty: Mono's grid never raises CellContextMenuStripNeeded.
			_GridContextMenu.Opening += delegate(object sender, CancelEventArgs e) { LoadGridContextMenu(); e.Cancel = _GridContextMenu.Items.Count == 0; };
			// A single-element array is reused for every command. A field that a handler does not
			// assign keeps its value from the previous command, for example TCField after a timer
			// or counter edit.
			_DIStatus = new NanoDataItemStatus[1];
			_DIStatus[0] = default(NanoDataItemStatus);
			_LastForceList = new System.Collections.Generic.List<NanoDataItemStatus>();
			_SwitchGrid = (int)GridSwitchs.None;
			_Closing = false;
		}

		#region Our Members

		[ServiceDependency]
		public ISimulatorService SimulatorService { get; set; }

		public enum GridSwitchs : int
		{
			None = 0,
			SwitchToFlowchart,
			SwitchToBlock,
			SwitchToForces,
			SwitchToSystemFlags
		}

		internal void SwitchGrid(GridSwitchs newGrid)
		{
			// Can be called from any thread. The request is picked up on the next tick.
			Interlocked.Exchange(ref _SwitchGrid, (int)newGrid);
		}

		public bool IsScrolling
		{
			get
			{
				lock (_syncObject)
				{
					return _isScrolling;
				}
			}
			set
			{
				lock (_syncObject)
				{
					_isScrolling = value;
				}
			}
		}

        #endregion
        
        #region Support for synchronized timer

        /// <summary>
        /// Timer states: 0 idle, 1 a tick is working, -1 stopped for good.
        /// </summary>
        private static int SyncVal_Idle = 0;
		private static int SyncVal_Busy = 1;
		private static int SyncVal_ShutDown = -1;

        #endregion

        #region Private members

        // Columns of the debug data tables
        private const int RowLogicalID = 0;
        private const int RowTagName = 1;
        private const int RowTypeText = 2;
        private const int RowTypeNum = 3;
        private const int RowSubTypeText = 4;
        private const int RowSubTypeNum = 5;
        private const int RowValue = 6;
        private const int RowInitialValue = 7;

        // Columns of the grid views
        private const int GridColLogicalID = 0;
        private const int GridColTagName = 1;
        private const int GridColDataType = 2;
        private const int GridColDataSubType = 3;
        private const int GridColDataValue = 4;
        private const int GridColCrossRef = 5;

        // System metrics indices
        private const int SM_CXVSCROLL = 2;
        private const int SM_CYHSCROLL = 3;

        private FrmMain _Host;

        private NanoProject.IProject _Project;

        private BindingSource[] _BS;    // For the grid views

        private long _FlowChartID;      // ID of current flowchart (-1 if none)
        private long _BlockID;          // ID of current block (-1 if none)
        private int _SwitchGrid;
        private bool _SimulatorEnabled;

        private FlowChart _ActiveFlowchart;     // Flowchart currently active in grid (null if none)
        private BlockBase _ActiveBlock;         // Block currently active in grid (null if none)

        private DataGridViewCellStyle _ForcedCellStyle;
        private DataGridViewCellStyle _ValueCellStyle;

        private ContextMenuStrip _GridContextMenu;

        private NanoDataItemStatus[] _DIStatus;
        private System.Collections.Generic.List<NanoDataItemStatus> _LastForceList;

        private System.Timers.Timer _AutoQueryTimer;

        private int _AutoQuerySync;  // Used to keep timer and screen operations synchronized

        private SimulatorUIControl SimulatorControl;  

        private bool _Closing;

        private bool _isScrolling;

        // Information about grid row for the context menu
        private DataRowView _GridContextRow;
        private DITypes _GridContextDIType;

        #endregion

        #region Start-up and close methods

        private void ConstructSimulatorUI() {

			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMonitor));

			this.splitContainer1.Panel1.SuspendLayout();
			this.SimulatorControl = this.SimulatorService.CreateUIControl();
			this.splitContainer1.Panel1.Controls.Add(this.SimulatorControl);
			resources.ApplyResources(this.SimulatorControl, "SimulatorControl");
			this.SimulatorControl.Name = "SimulatorControl";
			this.SimulatorControl.Tag = Nano_Resources.String2;
			resources.ApplyResources(this.SimulatorControl, "SimulatorControl");
			this.SimulatorControl.Name = "SimulatorControl";
			this.SimulatorControl.Tag = Nano_Resources.String2;
			this.splitContainer1.SplitterDistance = this.SimulatorControl.Height;
			this.splitContainer1.Panel1.ResumeLayout();
		}

		public void Setup(RenbeTo.NanoNavigator.FrmMain host, NanoProject.IProject project)
		{
			_Host = host;
			_Project = project;

			// The simulator control is built even when no simulator is connected. LoadWindowSize
			// uses its size for the default window size.
			ConstructSimulatorUI();

			_SimulatorEnabled = (_Host.NanoLC.Device == NanoDeviceTypes.nanoSimulator);


			// Always clear the query lists before starting debugging.
			_Project.DebugDS.Tables[(int)DebugWindowTabs.Forces].Clear();

			// Create the timer for the auto-query
			_AutoQueryTimer = new System.Timers.Timer();
			if (_Host.NanoLC.DataItemUpdatePeriod > 0)
			{
				// Turn on auto data item queries
				_AutoQueryTimer.Interval = _Host.NanoLC.DataItemUpdatePeriod;
				_AutoQueryTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.AutoQuery_TimerTick);
				// AutoReset must be false or the queries will not
				// be synchronized.
				_AutoQueryTimer.AutoReset = false;
				_AutoQueryTimer.SynchronizingObject = this;
			}

			// Create binding sources for the grids
			_BS = new BindingSource[4];
			// There is one binding source per DebugWindowTabs value, indexed by that value.
			for (int j = 0; j < 4; j++) {
				_BS[j] = new BindingSource();
			}

			// Configure UI based on connection
			if (_SimulatorEnabled)
			{
				splitContainer1.Panel1Collapsed = false;
				SimulatorControl.Setup(this);
				this.Icon = Nano_Resources.Simulator_16x16;
			}
			else
			{
				splitContainer1.Panel1Collapsed = true;
				this.Icon = Nano_Resources.monitor_16x16;
			}

			// Set-up the synchronization flag
			IsScrolling = false;
		}

		public void SetPreferences()
		{
			// The preference prefix is shared state. LoadWindowSize and FormClosing leave it on
			// the position prefix, so it is set back here before reading colors.
			App.PrefMgr[PrefType.Project].Prefix = "Nano.DebugWindow";
            // Configure the uimanager user preferences for each grid
			SetGridPreferences(DebugWindowTabs.FlowChart);
			SetGridPreferences(DebugWindowTabs.Block);
			SetGridPreferences(DebugWindowTabs.Forces);
			SetGridPreferences(DebugWindowTabs.SystemFlags);
		}

		private void SetGridPreferences(DebugWindowTabs TargetTab)
		{
			// Get the grid to configure
			DataGridView uiGrid = null;
			switch (TargetTab) {
				case DebugWindowTabs.FlowChart:
					uiGrid = dgvFlowchart;
					break;
				case DebugWindowTabs.Block:
					uiGrid = dgvBlock;
					break;
				case DebugWindowTabs.Forces:
					uiGrid = dgvForces;
					break;
				case DebugWindowTabs.SystemFlags:
					uiGrid = dgvSystemFlags;
					break;
			}

			uiGrid.ForeColor = App.PrefMgr[PrefType.Project].GetColor("GridFontColor");
			uiGrid.BackgroundColor = App.PrefMgr[PrefType.Project].GetColor("GridBackColor");
			// This sets the font and back color for all cells in the grid
			uiGrid.DefaultCellStyle.ForeColor = App.PrefMgr[PrefType.Project].GetColor("GridFontColor");
			uiGrid.DefaultCellStyle.BackColor = App.PrefMgr[PrefType.Project].GetColor("GridBackColor");
			uiGrid.DefaultCellStyle.Font = App.PrefMgr[PrefType.Project].Font("GridFont");
			// Header preferences are set seperately, via the Default HeaderCell Style Property
			uiGrid.ColumnHeadersDefaultCellStyle.ForeColor = App.PrefMgr[PrefType.Project].GetColor("GridHeaderFontColor");
			uiGrid.ColumnHeadersDefaultCellStyle.BackColor = App.PrefMgr[PrefType.Project].GetColor("GridHeaderBackColor");
			uiGrid.ColumnHeadersDefaultCellStyle.Font = App.PrefMgr[PrefType.Project].Font("GridHeaderFont");

			// _ForcedCellStyle is created in FrmMonitor_Load, so this method must run after that.
			// Each grid writes the same style, and the last grid configured decides the colors.
			_ForcedCellStyle.BackColor = App.PrefMgr[PrefType.Project].GetColor("ForcedColor");

			_ValueCellStyle.BackColor = uiGrid.BackgroundColor;
		
		}

		private void FrmMonitor_Load(object sender, System.EventArgs e)
		{
            // Set up each grid
            SetupGridViews(DebugWindowTabs.FlowChart);
			SetupGridViews(DebugWindowTabs.Block);
			SetupGridViews(DebugWindowTabs.Forces);
			SetupGridViews(DebugWindowTabs.SystemFlags);

			// Load the size and position of the window
			LoadWindowSize();

			// Create a cell style for forced data items
			_ForcedCellStyle = new DataGridViewCellStyle(dgvFlowchart.DefaultCellStyle);
			_ForcedCellStyle.Font = new Font(dgvFlowchart.DefaultCellStyle.Font, FontStyle.Bold);
			_ValueCellStyle = new DataGridViewCellStyle(dgvFlowchart.DefaultCellStyle);
			_ValueCellStyle.Font = new Font(dgvFlowchart.DefaultCellStyle.Font, FontStyle.Bold);

			// Set user preferences (must be done after creating grids)
			SetPreferences();

			// Start auto-query
			AutoQuery_Start();
		}

		private void LoadWindowSize()
		{
			App.PrefMgr[PrefType.Project].Prefix = "Nano.DebugWindow.Position";
			Size size = new Size(Convert.ToInt32(App.PrefMgr[PrefType.Project].Item("Width")), Convert.ToInt32(App.PrefMgr[PrefType.Project].Item("Height")));
			Point location = new Point(Convert.ToInt32(App.PrefMgr[PrefType.Project].Item("Left")), Convert.ToInt32(App.PrefMgr[PrefType.Project].Item("Top")));
			// Calculate the size of the border around the window
			int xborder = this.Width - this.ClientSize.Width;
			int yborder = this.Height - this.ClientSize.Height;
			// A missing preference converts to 0, which means no saved size exists.
			if (size.Height == 0)
			{
				// No previous size, so center the window and set the default size

				// Set the default width to the grey viewing window.
				size.Width = SimulatorControl.Width + xborder;
				// Set the default height to fit the tabs.
				size.Height = yborder + tabControlMain.Height;
				if (_SimulatorEnabled)
				{
					size.Height += SimulatorControl.Height;
				}
				else
				{
					size.Height -= SimulatorControl.Height;
				}
				// The window is placed at the host's right and bottom edges, inset by two scroll
				// bar widths. With host Right = 1600, scroll bar = 17 and width = 600, X = 1600 -
				// (34 + 600) = 966.
				location = new Point(_Host.Right - (2 * SystemInformation.VerticalScrollBarWidth + size.Width), _Host.Top + (_Host.ClientRectangle.Height - 2 * SystemInformation.HorizontalScrollBarHeight) - size.Height);
			}
			else
			{
				// Center the form if the form is off of the host by more than half
				//  Left side of window beyond half the width of the window
				if (location.X + size.Width - _Host.Left < size.Width * 0.5)
				{
					location.X = _Host.Left - (int)(size.Width * 0.5);
				}
				//  Right side of window beyond half the width of the window
				else if (_Host.Right - location.X < size.Width * 0.5)
				{
					location.X =  _Host.Right - (int)(size.Width * 0.5);
				}
				//  Top of window beyond half the height of the window
				if (location.Y + size.Height - _Host.Top < size.Height * 0.5)
				{
					location.Y = _Host.Top - (int)(size.Height * 0.5);
				}
				//  Bottom of window beyond half the height of the window
				else if (_Host.Bottom - location.Y < size.Height * 0.5)
				{
					location.Y = _Host.Bottom - (int)(size.Height * 0.5); 
				}

				// Ensure minimum size
				if ( _SimulatorEnabled) 
				{
					size.Width =  Math.Max(SimulatorControl.Width + xborder, size.Width);
					// The saved height leaves out the simulator, as the closing code stores it, so
					// the simulator height is added back here.
					size.Height += SimulatorControl.Height;
				}
			 }

			this.Size = size;
			this.Location = location;

		}

		private void FrmMonitor_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{	
			// Clean up the simulator UI if it's being used.
			if (_SimulatorEnabled){
				SimulatorControl.SimulatorUI_Exit();
			}

			// Skip the clean-up if the cause is the process manager,
			// shutdown or the parent window closing.
			if (e.CloseReason != CloseReason.TaskManagerClosing && 
				e.CloseReason != CloseReason.WindowsShutDown  &&
				e.CloseReason != CloseReason.MdiFormClosing)
			{

				// Protect against trying to close down twice.
				if (_Closing)
				{
					return;
				}
				_Closing = true;

				// Shutdown the auto-query timer (make sure we're idle first)
				// Set our own value so that the AutoQueryStop sub doesn't think
				// the timer is still busy.
				_AutoQuerySync = SyncVal_Idle;
				// This is needed if the the Monitor window is closed properly.
				AutoQuery_Stop("FrmDebugInfo_FormClosing");

				//Get the size of the window for saving
				if (this.WindowState == FormWindowState.Normal)
				{
					// Only save the height of the grey viewing area of the SIM
					int Height = this.Height;
					if (_SimulatorEnabled)
					{
						Height -= SimulatorControl.Height;
					}

					App.PrefMgr[PrefType.Project].Prefix = "Nano.DebugWindow.Position";
					App.PrefMgr[PrefType.Project].UpdateDataElement("Width", Convert.ToString(this.Width));
					App.PrefMgr[PrefType.Project].UpdateDataElement("Height", Convert.ToString(Height));
					App.PrefMgr[PrefType.Project].UpdateDataElement("Top", Convert.ToString(this.Top));
					App.PrefMgr[PrefType.Project].UpdateDataElement("Left", Convert.ToString(this.Left));
				}

				// Save the user preferences
				_Project.Preferences = App.PrefMgr[PrefType.Project].GetPreferencesContent();
			}
			
		}

		private void FrmMonitor_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			//Destroy the timer
			_AutoQueryTimer.Dispose();

			//Notify the main form that the window has closed
			_Host.MonitorWindowClosed();
		}
		#endregion
		
		#region Grid Views

		private void SetupGridViews(DebugWindowTabs TargetTab)
		{
			// Get the grid to configure
			DataGridView uiGrid = null;
			switch (TargetTab)
			{
				case DebugWindowTabs.FlowChart:
					uiGrid = dgvFlowchart;
					break;
				case DebugWindowTabs.Block:
					uiGrid = dgvBlock;
					break;
				case DebugWindowTabs.Forces:
					uiGrid = dgvForces;
					break;
				case DebugWindowTabs.SystemFlags:
					uiGrid = dgvSystemFlags;
					break;
			}

			uiGrid.AllowUserToAddRows = false;
			uiGrid.RowHeadersVisible = false;
			uiGrid.AllowUserToDeleteRows = false;
			uiGrid.AllowUserToResizeRows = false;
			uiGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			uiGrid.EditMode = DataGridViewEditMode.EditOnF2;
			uiGrid.StandardTab = false;
			uiGrid.MultiSelect = false;
			uiGrid.AutoGenerateColumns = false;
			uiGrid.ShowCellToolTips = false;
			uiGrid.ScrollBars = ScrollBars.Both;
			uiGrid.EnableHeadersVisualStyles = false;

			// Register the event handlers for the Grid
			uiGrid.CellPainting += new DataGridViewCellPaintingEventHandler(DebugGrid_CellPainting);
			uiGrid.CellMouseDown += new DataGridViewCellMouseEventHandler(DebugGrid_CellMouseDown);
			uiGrid.DataError += new DataGridViewDataErrorEventHandler(DebugGrid_DataError);
			uiGrid.CellContentClick += new DataGridViewCellEventHandler(DebugGrid_CellContentClick);
			uiGrid.CellContextMenuStripNeeded += new DataGridViewCellContextMenuStripNeededEventHandler(DebugGrid_CellContextMenuStripNeeded);
			uiGrid.ContextMenuStrip = _GridContextMenu;
			// The grid's scroll bars are child controls. Only the ones present at setup get the
			// handler.
			foreach (Control ctl in uiGrid.Controls)
			{
				if (ctl is VScrollBar)
				{
					(ctl as VScrollBar).Scroll += new ScrollEventHandler(DebugGrid_ScrollBar_Scroll);
				}
				else if (ctl is HScrollBar)
				{
					(ctl as HScrollBar).Scroll += new ScrollEventHandler(DebugGrid_ScrollBar_Scroll);
				}
			}

			{
				// The logical id column
				DataGridViewTextBoxColumn col;
				// Columns must be added in this order, because each index has to equal its GridCol
				// constant.
				uiGrid.Columns.Add(new DataGridViewTextBoxColumn());
				col = (DataGridViewTextBoxColumn)uiGrid.Columns[GridColLogicalID];
				col.HeaderText = NanoProject.UI.Resources.Resources.DataItemEditor_LogicalID_Column_Header;
				col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
				col.DataPropertyName = "Logical_ID";
				col.DisplayIndex = GridColLogicalID;
				col.ReadOnly = true;
				col.ValueType = typeof(string);

				// The tag name column
				uiGrid.Columns.Add(new DataGridViewTextBoxColumn());
				col = (DataGridViewTextBoxColumn)uiGrid.Columns[GridColTagName];
				col.HeaderText = NanoProject.UI.Resources.Resources.DataItemEditor_TagName_Column_Header;
				col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
				col.DataPropertyName = "Tag_Name";
				col.ReadOnly = true;
				col.DisplayIndex = GridColTagName;
				col.ValueType = typeof(string);

				// The data type column
				uiGrid.Columns.Add(new DataGridViewTextBoxColumn());
				col = (DataGridViewTextBoxColumn)uiGrid.Columns[GridColDataType];
				col.HeaderText = Nano_Resources.Debug_Type;
				col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
				col.DataPropertyName = "Type";
				col.ReadOnly = true;
				col.DisplayIndex = GridColDataType;
				col.ValueType = typeof(string);

				// The data sub-type column
				uiGrid.Columns.Add(new DataGridViewTextBoxColumn());
				col = (DataGridViewTextBoxColumn)uiGrid.Columns[GridColDataSubType];
				col.HeaderText = Nano_Resources.Debug_Subtype;
				col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
				col.DataPropertyName = "SubType";
				col.ReadOnly = true;
				col.DisplayIndex = GridColDataSubType;
				col.ValueType = typeof(string);

				// The data item value column
				uiGrid.Columns.Add(new DataGridViewTextBoxColumn());
				col = (DataGridViewTextBoxColumn)uiGrid.Columns[GridColDataValue];
				col.HeaderText = Nano_Resources.Debug_Value;
				col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
				col.DataPropertyName = "Value";
				col.ReadOnly = true;
				col.DisplayIndex = GridColDataValue;
				col.ValueType = typeof(string);

				// The cross reference column
				uiGrid.Columns.Add(new DataGridViewLinkColumn());
				DataGridViewLinkColumn linkCol;
				linkCol = (DataGridViewLinkColumn)uiGrid.Columns[GridColCrossRef];
				linkCol.Name = NanoProject.UI.Resources.Resources.DataItemEditor_CrossReference_Button;
				linkCol.Text = NanoProject.UI.Resources.Resources.DataItemEditor_CrossReference_Button;
				linkCol.HeaderText = NanoProject.UI.Resources.Resources.DataItemEditor_CrossReference_Button;
				linkCol.UseColumnTextForLinkValue = true;
				linkCol.LinkBehavior = LinkBehavior.HoverUnderline;
				linkCol.TrackVisitedState = true;
				linkCol.UseColumnTextForLinkValue = true;
				linkCol.DisplayIndex = GridColCrossRef;
				// Mono's link cells drop the column's UseColumnTextForLinkValue, which leaves them
				// empty and never clicked, so the cells get the column's text as they are formatted.
				uiGrid.CellFormatting += delegate(object sender, DataGridViewCellFormattingEventArgs e) { if (e.ColumnIndex == GridColCrossRef) e.Value = linkCol.Text; };
				uiGrid.AutoSize = true;
				uiGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			}

			// Link to the binding source once the columns are there. Mono binds a grid's columns
			// to the data only when it is linked and its source holds its list, so the source
			// gets its table's view first.
			_BS[(int)TargetTab].DataSource = _Project.DebugDS.Tables[(int)TargetTab].DefaultView;
			uiGrid.DataSource = _BS[(int)TargetTab];


		}

		private void DebugGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{

			// Arg checks
			if (e.RowIndex < 0)
			{
				return;
			}

			// Paint a cell-specific background color if the cell needs it
			if ((e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
			{
				e.Handled = true;
				Rectangle cellRectangle = new Rectangle(e.CellBounds.X, e.CellBounds.Y, e.CellBounds.Width, e.CellBounds.Height);
				using (var cellBackgroundBrush = new LinearGradientBrush(cellRectangle, Color.Green, Color.LightGreen, 90))
				{
					e.Graphics.FillRectangle(cellBackgroundBrush, cellRectangle);
				}
			}

			// If this is one of the value cells, format is according to whether 
			// the item is forced or not.
			if (e.ColumnIndex == 4)
			{
				DataGridView grid = (DataGridView)sender;
				// If this is a forced item, use a red background
				if (grid[e.ColumnIndex, e.RowIndex].Style == _ForcedCellStyle)
				{
					// Do the background color
					Rectangle cellRectangle = new Rectangle(e.CellBounds.X, e.CellBounds.Y, e.CellBounds.Width, e.CellBounds.Height);
					using (var cellBackgroundBrush = new LinearGradientBrush(cellRectangle, Color.DarkRed, Color.Red, 90))
					{
						e.Graphics.FillRectangle(cellBackgroundBrush, cellRectangle);
					}

					// If we don't do this then the redraw get's funny about the boxed
					//  around the text box... not the background... weird.
					e.Paint(e.ClipBounds, DataGridViewPaintParts.ContentForeground);
					// Cancel painting of background by system
					e.Handled = true;
				}
				else
				{
					e.Paint(e.ClipBounds, (DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.ErrorIcon | DataGridViewPaintParts.Focus));
				}
			}
			else
			{
				e.Paint(e.ClipBounds, (DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.ErrorIcon | DataGridViewPaintParts.Focus));
			}

		}
		#endregion

		#region Input - keyboard, grid context menu
		private void FrmMonitor_KeyDown(object sender, KeyEventArgs e)
		{
		// KeyPreview lets the form see keys before the focused grid does.
		if (_SimulatorEnabled)
			{
				this.SimulatorControl.KeyboardKeyDown(e);
			}

		}

		private void FrmMonitor_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			HelpID ID = _SimulatorEnabled ? HelpID.Dialog_Simulator : HelpID.Dialog_Monitor;

			Help.ShowHelp(this, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[ID]);
		}

		private void DebugGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			// These are cleared on every mouse down. A left click, or a click on a header, leaves
			// no target, and the menu then comes up empty and is not shown.
			_GridContextRow = null;
			_GridContextDIType = DITypes.DINULL;

			if (e.Button != MouseButtons.Right)
			{
				return;
			}
			if (e.ColumnIndex < 0 || e.RowIndex < 0)
			{
				return;
			}

			DataGridView clickedGrid = (DataGridView)sender;
			// Making this the current cell matters because the menu handlers read FocusGrid and
			// FocusRow, not the saved row.
			clickedGrid.CurrentCell = clickedGrid[e.ColumnIndex, e.RowIndex];

			// Save the clicked grid row and data type
			_GridContextRow = (DataRowView)clickedGrid.Rows[e.RowIndex].DataBoundItem;
			_GridContextDIType = (DITypes)_GridContextRow[RowTypeNum];

			// System flags are read only
			if (IsSystemFlag(_GridContextRow))
			{
				_GridContextRow = null;
				_GridContextDIType = DITypes.DINULL;
			}
		}
		private void DebugGrid_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
		{
			LoadGridContextMenu();
			e.ContextMenuStrip = (_GridContextMenu.Items.Count > 0) ? _GridContextMenu : null;
		}

		private void LoadGridContextMenu()
		{
			_GridContextMenu.Items.Clear();

			switch (_GridContextDIType)
			{
				case DITypes.DIFLAG:
				case DITypes.DISYSFLAG:
					_GridContextMenu.Items.Add(Nano_Resources.Debug_TurnOn, null, TurnOn_Click);
					_GridContextMenu.Items.Add(Nano_Resources.Debug_TurnOff, null, TurnOff_Click);
					_GridContextMenu.Items.Add("-");
					_GridContextMenu.Items.Add(Nano_Resources.Debug_ForceOn, null, ForceOn_Click);
					_GridContextMenu.Items.Add(Nano_Resources.Debug_ForceOff, null, ForceOff_Click);
					_GridContextMenu.Items.Add(Nano_Resources.Debug_UnForce, null, UnForce_Click);
					break;

				case DITypes.DIINPUT:
					_GridContextMenu.Items.Add(Nano_Resources.Debug_ForceOn, null, ForceOn_Click);
					_GridContextMenu.Items.Add(Nano_Resources.Debug_ForceOff, null, ForceOff_Click);
					_GridContextMenu.Items.Add(Nano_Resources.Debug_UnForce, null, UnForce_Click);
					break;

				case DITypes.DIREGISTER:
					_GridContextMenu.Items.Add(Nano_Resources.Debug_SetValue, null, SetValue_Click);
					_GridContextMenu.Items.Add(Nano_Resources.Debug_ZeroValue, null, ZeroValue_Click);
					break;

				case DITypes.DITMRCNTR:
				case DITypes.DIHSC:
					// Don't allow setting the accumulator of a timer
					if (_GridContextDIType != DITypes.DITMRCNTR)
					{
						_GridContextMenu.Items.Add(Nano_Resources.Debug_SetAccumulator, null, SetAccumulator_Click);
					}
					_GridContextMenu.Items.Add(Nano_Resources.Debug_ZeroAccumulator, null, ZeroAccumulator_Click);
					_GridContextMenu.Items.Add("-");
					_GridContextMenu.Items.Add(Nano_Resources.Debug_SetPreset, null, SetPreset_Click);
					_GridContextMenu.Items.Add(Nano_Resources.Debug_ZeroPreset, null, ZeroPreset_Click);
					break;

				case DITypes.DIOUTPUT:
					// Don't allow modifying outputs
					break;
			}

			// Remove the saved grid row and cell
			_GridContextRow = null;
			_GridContextDIType = DITypes.DINULL;	
		}


		#endregion

		#region Context Menu Actions

		/// <summary>
		/// Returns true for a system flag, and shows a warning when it does.
		/// </summary>
		private bool IsSystemFlag(DataRowView row)
		{
			uint attributes = _Project.GetDataItem((string)row[RowLogicalID]).Attributes;
			if (DataItem.IsSystemFlag(attributes))
			{
				MessageBox.Show(Nano_Resources.DebugInfo_InvalidSystemOperation, Nano_Resources.MsgBox_nanoLCMonitor, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return true;
			}
			else
			{
				return false;
			}
		}

		private void TurnOn_Click(object sender, System.EventArgs e)
		{
			_DIStatus[0].Type = (DITypes)this.FocusRow[RowTypeNum];
			_DIStatus[0].Index = DataItem.GetLogicalIndex((string)(this.FocusRow[RowLogicalID]));
			_DIStatus[0].Value = Nano_Resources.DataItem_BitText_ON;

			// Any failed write stops debugging.
			if (!_Host.NanoLC.SetBitDataItems(_DIStatus))
			{
				_Host.StopDebugging(true);
			}
		}

		private void TurnOff_Click(object sender, System.EventArgs e)
		{
			_DIStatus[0].Type = (DITypes)this.FocusRow[RowTypeNum];
			_DIStatus[0].Index = DataItem.GetLogicalIndex((string)(this.FocusRow[RowLogicalID]));
			_DIStatus[0].Value = Nano_Resources.DataItem_BitText_OFF;

			if (!_Host.NanoLC.SetBitDataItems(_DIStatus))
			{
				_Host.StopDebugging(true);
			}
		}

		private void ForceOn_Click(object sender, System.EventArgs e)
		{
			_DIStatus[0].Type = (DITypes)this.FocusRow[RowTypeNum];
			_DIStatus[0].Index = DataItem.GetLogicalIndex((string)(this.FocusRow[RowLogicalID]));
			_DIStatus[0].Forced = true;
			_DIStatus[0].Value = Nano_Resources.DataItem_BitText_ON;

			if (!_Host.NanoLC.ForceDataItems(_DIStatus))
			{
				_Host.StopDebugging(true);
				return;
			}

			// Update the forcelist
			UpdateForces();
	
		}

		private void ForceOff_Click(object sender, System.EventArgs e)
		{
			_DIStatus[0].Type = (DITypes)this.FocusRow[RowTypeNum];
			_DIStatus[0].Index = DataItem.GetLogicalIndex((string)(this.FocusRow[RowLogicalID]));
			_DIStatus[0].Forced = true;
			_DIStatus[0].Value = Nano_Resources.DataItem_BitText_OFF;

			if (!_Host.NanoLC.ForceDataItems(_DIStatus))
			{
				_Host.StopDebugging(true);
				return;
			}

			// Update the forcelist
			UpdateForces();

		}

		private void UnForce_Click(object sender, System.EventArgs e)
		{
			_DIStatus[0].Type = (DITypes)this.FocusRow[RowTypeNum];
			_DIStatus[0].Index = DataItem.GetLogicalIndex((string)(this.FocusRow[RowLogicalID]));
			// Unforcing sends Forced false with an empty value.
			_DIStatus[0].Forced = false;
			_DIStatus[0].Value = string.Empty;

			if (!_Host.NanoLC.ForceDataItems(_DIStatus))
			{
				_Host.StopDebugging(true);
				return;
			}

			// Update the forcelist
			UpdateForces();

		}

		private void Xref_Click(object sender, System.EventArgs e)
		{
			DataGridView uiGrid = this.FocusGrid;
			_Host.OpenProjectInformationForXref(Convert.ToString(uiGrid.Rows[uiGrid.CurrentCell.RowIndex].Cells[GridColLogicalID].Value));
		}

		private void SetValue_Click(object sender, System.EventArgs e)
		{
			DataGridView uiGrid = this.FocusGrid;
			DataRowView row = (DataRowView)uiGrid.Rows[uiGrid.CurrentCell.RowIndex].DataBoundItem;
			string strValue = string.Empty;

			DialogResult res = _Host.ProjectUIService.ShowEnterDebugValueDialog(_Host, _Project, (DITypes)row[RowTypeNum], (DISubTypes)row[RowSubTypeNum], TCFields.None, Nano_Resources.Debug_SetValue, true, out strValue);

			if (res == DialogResult.OK)
			{
				_DIStatus[0].Type = (DITypes)row[RowTypeNum];
				_DIStatus[0].Index = DataItem.GetLogicalIndex((string)row[RowLogicalID]);
				_DIStatus[0].Value = strValue;

				if (!_Host.NanoLC.SetValueDataItems(_DIStatus))
				{
					_Host.StopDebugging(true);
				}
			}

		}

		private void ZeroValue_Click(object sender, System.EventArgs e)
		{
			DataGridView uiGrid = this.FocusGrid;
			// Get the DataRowView of the targeted row
			DataRowView row = (DataRowView)uiGrid.Rows[uiGrid.CurrentCell.RowIndex].DataBoundItem;

			// Reset to zero is not the same thing as resetting to the initial value.
			string strValue = "0";
			switch ((DISubTypes)row[RowSubTypeNum])
			{
				case DISubTypes.Date:
					strValue = "1/1/2000";
					break;
				case DISubTypes.Time:
					strValue = "00:00:00";
					break;
				case DISubTypes.HrsMinSec:
					strValue = "00:00:00";
					break;
				case DISubTypes.MSec:
					strValue = "0.000";
					break;
			}


			_DIStatus[0].Type = (DITypes)row[RowTypeNum];
			_DIStatus[0].Index = DataItem.GetLogicalIndex((string)row[RowLogicalID]);
			_DIStatus[0].Value = strValue;
			if (!_Host.NanoLC.SetValueDataItems(_DIStatus))
			{
				_Host.StopDebugging(true);
			}

		}

		private void SetAccumulator_Click(object sender, System.EventArgs e)
		{
			this.SetTimerCounter(TCFields.Accumulator);
		}

		private void SetPreset_Click(object sender, System.EventArgs e)
		{
			this.SetTimerCounter(TCFields.Preset);
		}

		private void ZeroAccumulator_Click(object sender, System.EventArgs e)
		{
			this.ZeroTimerCounter(TCFields.Accumulator);
		}

		private void ZeroPreset_Click(object sender, System.EventArgs e)
		{
			this.ZeroTimerCounter(TCFields.Preset);
		}

		private void SetTimerCounter(TCFields field)
		{
			DataGridView uiGrid = this.FocusGrid;
			// Get the DataRowView of the targeted row
			DataRowView row = (DataRowView)uiGrid.Rows[uiGrid.CurrentCell.RowIndex].DataBoundItem;

			string title = Nano_Resources.Debug_SetPreset;
			// The title defaults to the preset title. Only the accumulator field changes it.
			if (field == TCFields.Accumulator)
			{
				title = Nano_Resources.Debug_SetAccumulator;	
			}
			string strValue = string.Empty;

			DialogResult res = _Host.ProjectUIService.ShowEnterDebugValueDialog(_Host, _Project, (DITypes)row[RowTypeNum], (DISubTypes)row[RowSubTypeNum], field, title, true, out strValue);

			if (res == DialogResult.OK)
			{
				_DIStatus[0].Type = (DITypes)row[RowTypeNum];
				_DIStatus[0].TCField = field;
				_DIStatus[0].Index = DataItem.GetLogicalIndex((string)row[RowLogicalID]);
				_DIStatus[0].Value = strValue;
				if (!_Host.NanoLC.SetValueDataItems(_DIStatus))
				{
					_Host.StopDebugging(true);
					return;
				}
			}

		}

		private void ZeroTimerCounter(TCFields field)
		{
			DataGridView uiGrid = this.FocusGrid;
			DataRowView row = (DataRowView)uiGrid.Rows[uiGrid.CurrentCell.RowIndex].DataBoundItem;

			// Reset to zero is not the same thing as resetting to the initial value.
			string strValue = "0";
			switch ((DISubTypes)row[RowSubTypeNum])
			{
				case DISubTypes.Date:
					strValue = "1/1/2000";
					break;
				case DISubTypes.Time:
					strValue = "00:00:00";
					break;
				case DISubTypes.HrsMinSec:
					strValue = "00:00:00";
					break;
				case DISubTypes.MSec:
					strValue = "0.000";
					break;
			}


			_DIStatus[0].Type = (DITypes)row[RowTypeNum];
			_DIStatus[0].TCField = field;
			_DIStatus[0].Index = DataItem.GetLogicalIndex((string)row[RowLogicalID]);
			_DIStatus[0].Value = strValue;
			if (!_Host.NanoLC.SetValueDataItems(_DIStatus))
			{
				_Host.StopDebugging(true);
			}
		}

		#endregion
	
		private void DebugGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			//Check for row headers
			if ((e.RowIndex == -1))
			{
				return;
			}

			//Look for cross reference button in grid
			string colName = ((DataGridView)sender).Columns[e.ColumnIndex].Name;

			// This matches the link column's Name, which is set from the same resource string.
			if (colName == NanoProject.UI.Resources.Resources.DataItemEditor_CrossReference_Button)
			{
				DataGridViewRow row = ((DataGridView)sender).Rows[e.RowIndex];
				_Host.OpenProjectInformationForXref(Convert.ToString(row.Cells[GridColLogicalID].Value));
			}

		}

		private void DebugGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			e.Cancel = true;
			e.ThrowException = false;
			DataGridView uiGrid = (DataGridView)sender;

			// Report entries that can't be converted to the data item's type
			if (e.Context == (DataGridViewDataErrorContexts.Parsing | DataGridViewDataErrorContexts.Commit | DataGridViewDataErrorContexts.CurrentCellChange))
			{
				MessageBox.Show("Unable to convert entry value into the appropriate type for the data item.  This could be caused by a corrupted project file.", Nano_Resources.MsgBox_nanoLCMonitor, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		private void DebugGrid_ScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			// Get the scroll status of the grids so that we don't update the grid
			// while a user is in the middle of scrolling.
			IsScrolling = (e.Type != ScrollEventType.EndScroll);
		}

		private void MainTab_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Update the grid contents if necessary
			switch ((DebugWindowTabs)tabControlMain.SelectedIndex)
			{
				case DebugWindowTabs.FlowChart:
					FlowChart flowchart = null;
					// It's possible that there is no session yet
					if (_Host.CurrentEasyTracSession != null)
					{
						flowchart = _Host.CurrentEasyTracSession.FlowChart;
					}
					this.RefreshFlowChartGrid(flowchart);
					_ = this.UpdateForces();
					break;

				case DebugWindowTabs.Block:
					_ = this.UpdateForces();
					break;

				case DebugWindowTabs.Forces:
					// GetForces rebuilds the table only when the set of forces changes. The first
					// visit binds the view, and later visits reset the bindings.
					_ = this.GetForces();
					if (_BS[(int)DebugWindowTabs.Forces].DataSource == null)
					{
						_BS[(int)DebugWindowTabs.Forces].DataSource = _Project.DebugDS.Tables[(int)DebugWindowTabs.Forces].DefaultView;
					}
					else
					{
						_BS[(int)DebugWindowTabs.Forces].ResetBindings(false);
					}

					_ = this.UpdateForces();
					break;

				case DebugWindowTabs.SystemFlags:
					_ = this.UpdateForces();
					break;

			}

			// Update titles as necessary
			SetTitle();
		}

		#region Auto-query timer

		public void AutoQuery_Start()
		{

			Tracer.DebugEventsTrace.TraceEvent(TraceEventType.Verbose, 0, "FrmDebugInfo.AutoQuery_Start");
			// Off-line connections don't set the DataItemUpdatePeriod
			// so there is nothing to do in that case.
			if (_Host.NanoLC.DataItemUpdatePeriod == 0)
			{
				return;
			}

			// No flowchart or block is active 
			_ActiveFlowchart = null;
			_ActiveBlock = null;

			// Pick the appropriate tab to start out with
			// If there is a current EasyTrac session use the flowchart tab
			// otherwise use the system flags tab.
			if (_Host.CurrentEasyTracSession != null)
			{
				_SwitchGrid = (int)GridSwitchs.SwitchToFlowchart;
				// Setting SelectedIndex raises SelectedIndexChanged when the index changes. That
				// fills the grid at once, before the first tick.
				tabControlMain.SelectedIndex = (int)DebugWindowTabs.FlowChart;
			}
			else
			{
				_SwitchGrid = (int)GridSwitchs.SwitchToSystemFlags;
				tabControlMain.SelectedIndex = (int)DebugWindowTabs.SystemFlags;
			}

			// Enable the timer
			_AutoQueryTimer.Enabled = true;
		}

		// Called whenever debugging is turned off.
		public void AutoQuery_Stop(string whoCalled)
		{
			Tracer.DebugEventsTrace.TraceEvent(TraceEventType.Verbose, 0, "FrmDebugInfo.AutoQuery_Stop from " + whoCalled);
			_AutoQueryTimer.Enabled = false;

			// Wait if the Timer tick is in the middle of it's job.
			// By using a CompareExchange we ensure that there isn't a
			// thread context switch between the assignment.
			// Don't do this is we just closed the Monitor window.
			if (_AutoQuerySync != SyncVal_ShutDown)
			{
				while (Interlocked.CompareExchange(ref _AutoQuerySync, SyncVal_ShutDown, SyncVal_Idle) != SyncVal_Idle)
				{
					// Just wait for the timer to stop
					Tracer.DebugEventsTrace.TraceEvent(TraceEventType.Verbose, 0, "FrmDebugInfo.AutoQuery_Stop Waiting for timer tick to complete .............");
					Thread.Sleep(10);
				}
			}

			// A switch request that has not been handled yet is dropped.
			_SwitchGrid = (int)GridSwitchs.None;
		}

		private void AutoQuery_TimerTick(object sender, System.Timers.ElapsedEventArgs e)
		{
			Tracer.DebugEventsTrace.TraceEvent(TraceEventType.Verbose, 0, "FrmDebugInfo.AutoQuery_TimerTick");
			// Get the status of the device
			if (!_Host.NanoLC.QueryStatus())
			{
				// If communications with the device fail then turn off debugging
				_Host.StopDebugging(true);
			}

			// The _Host.StopDebugging also shuts down the timer.
			if (!_Host.IsMonitoring)
			{
				return;
			}

			// Synchronizing the data item update with the active grid keeps it updated smooth.
			// There are cases when this is not needed, but this simple technique is problem free, tho
			// less than 100% efficient.

			int switchResults = Interlocked.CompareExchange(ref _AutoQuerySync, SyncVal_Busy, SyncVal_Idle);
			if (switchResults == SyncVal_Idle)
			{
				// Determine the current flowchart
				FlowChart currentFlowChart = null;
				// It's possible that there is no session yet
				if (_Host.CurrentEasyTracSession != null)
				{
					currentFlowChart = _Host.CurrentEasyTracSession.FlowChart;
				}

				// Decide if the flowchart grid need an update
				bool onFlowChart = true;
				if (currentFlowChart != null)
				{
					if (_ActiveFlowchart != currentFlowChart)
					{
						this.RefreshFlowChartGrid(currentFlowChart);
						// The grid was just rebuilt for the new chart, so the switch handling
						// below must not refresh it a second time.
						onFlowChart = false;
					}
				}

				int switchFlag = (int)GridSwitchs.None;
				// The pending switch request is read and cleared in one step. Each request from
				// SwitchGrid is handled on exactly one tick, even when it is posted from another
				// thread.
				switchFlag = Interlocked.Exchange(ref _SwitchGrid, switchFlag);
				switch ((GridSwitchs)switchFlag)
				{
					// Force the window to a particular tab which has
					// the specified block or data item.
					case GridSwitchs.SwitchToFlowchart:
						if (onFlowChart && tabControlMain.SelectedIndex == (int)DebugWindowTabs.FlowChart)
						{
							this.RefreshFlowChartGrid(currentFlowChart);
						}
						break;

					case GridSwitchs.SwitchToBlock:
						// If there is no active block and the user is on the flowchart tab, stay there
						if (_Host.CurrentEasyTracBlock == null && tabControlMain.SelectedIndex == (int)DebugWindowTabs.FlowChart)
						{
							if (onFlowChart)
							{
								this.RefreshFlowChartGrid(currentFlowChart);
							}
						}
						else
						{
							this.RefreshBlockGrid(_Host.CurrentEasyTracBlock);
						}
						break;

					case GridSwitchs.SwitchToForces:
						this.RefreshForcesGrid();
						break;

					case GridSwitchs.SwitchToSystemFlags:
						this.RefreshSystemFlagGrid();
						break;
				}
				
				// Check the communications status again
				if (!_Host.NanoLC.Connected)
				{
					Tracer.DebugEventsTrace.TraceEvent(TraceEventType.Verbose, 0, "   Calling AutoQueryStop from TimerTick because not connected");
					// Turn off the timer
					_AutoQuerySync = SyncVal_Idle;
					this.AutoQuery_Stop("TimerTick 1");
					return;
				}

				// Query the current value of the data items for the current grid.
				if (!_Host.NanoLC.QueryActiveDataItems(_Project.DebugDS.Tables[(int)DebugWindowTabs.FlowChart]))
				{
					Tracer.DebugEventsTrace.TraceEvent(TraceEventType.Verbose, 0, "   Calling AutoQueryStop from TimerTick because QueryActiveItems failed");
					// Turn off the timer
					_AutoQuerySync = SyncVal_Idle;
					this.AutoQuery_Stop("TimerTick 2");
					// Only way this can happen is for the connection to be lost.
					_Host.StopDebugging(true);
					return;
				}

				// Read the current values from the query buffer
				if (tabControlMain.SelectedIndex != (int)DebugWindowTabs.FlowChart)
				{
					// The flowchart table was filled by QueryActiveDataItems above. Any other
					// selected tab copies the last polled values into its own table.
					_Host.NanoLC.GetLastValues(_Project.DebugDS.Tables[tabControlMain.SelectedIndex]);
				}

				// Updates which data items are forced,
				// also update the forces grid if we are on it
				if(!this.UpdateForces())
				{
					return;
				}

				// Update titles as necessary
				SetTitle();

				// Enable the timer
				_AutoQueryTimer.Enabled = true;
				_AutoQuerySync = SyncVal_Idle;

			}

			Tracer.DebugEventsTrace.TraceEvent(TraceEventType.Verbose, 0, "  FrmDebugInfo.AutoQuery_TimerTick Done");
		}

		#endregion

		#region Class Properties

		private DataGridView FocusGrid
		{
			get
			{
				// The tab page order in InitializeComponent must match DebugWindowTabs.
				// SelectedIndex is cast to it here and is also used directly to index
				// DebugDS.Tables and _BS.
				switch ((DebugWindowTabs)tabControlMain.SelectedIndex)
				{
					case DebugWindowTabs.FlowChart:
						return dgvFlowchart;
					case DebugWindowTabs.Block:
						return dgvBlock;
					case DebugWindowTabs.Forces:
						return dgvForces;
					case DebugWindowTabs.SystemFlags:
						return dgvSystemFlags;
					default:
						return null;
				}
			}
		}

		private DataRowView FocusRow
		{
			get
			{
				DataGridView uiGrid = this.FocusGrid;
				// This needs a current cell. FocusGrid returns null for an unknown tab.
				return (DataRowView)uiGrid.Rows[uiGrid.CurrentCell.RowIndex].DataBoundItem;
			}
		}

		#endregion
		
		#region Force Management

		/// <summary>
		/// Returns false after stopping debugging if the force query fails. Otherwise it rebuilds
		/// the forces table only when the forced items change.
		/// </summary>
		private bool GetForces()
		{
			// Get the data item info for the forced items
			if (!_Host.NanoLC.QueryForces())
			{
				_Host.StopDebugging(true);
				return false;
			}

			// Compare the new forces in _Host.NanoLC.ForceList to the existing
			// forces in _lastForceList
			bool changed = true;
			// The comparison is by position and looks only at Type and Index. The same items in a
			// new order, such as [A,B] then [B,A], count as changed. A change in value alone does
			// not rebuild the table.
			if (_LastForceList.Count == _Host.NanoLC.ForceList.Count)
			{
				changed = false;
				for (int j = 0; j < _LastForceList.Count; j++)
				{
					changed = (_LastForceList[j].Type != _Host.NanoLC.ForceList[j].Type) || (_LastForceList[j].Index != _Host.NanoLC.ForceList[j].Index);
					if (changed)
					{
						break;
					}
				}
			}
			if (!changed)
			{
				// No change
				return true;
			}

			// Update our reference
			_LastForceList.Clear();
			_LastForceList.AddRange(_Host.NanoLC.ForceList);

			// Create the records
			DataTable forcelist = _Project.DebugDS.Tables[(int)DebugWindowTabs.Forces];
			forcelist.Clear();
			DataItem di;
			foreach (NanoDataItemStatus i in _Host.NanoLC.ForceList)
			{
				di = _Project.GetDataItem(i.Type, i.Index);
				this.AddDebugRow(di.ID, DebugWindowTabs.Forces);
				// Set the value
				forcelist.Rows[forcelist.Rows.Count - 1][RowValue] = i.Value;
			}
			forcelist.DefaultView.Sort = "Logical_ID";

			// Add the red highlight
			for (int x = 0; x < this.dgvForces.Rows.Count; x++)
			{
				dgvForces.Rows[x].Cells[GridColDataValue].Style = _ForcedCellStyle;
			}

			return true;
		}

        /// <summary>
		/// Updates which data items are forced, also update the forces grid if we are on it.
        /// </summary>
        /// <returns></returns>
		private bool UpdateForces()
		{
			// This returns false only when GetForces fails. Debugging has already been stopped in
			// that case.
			DataGridView uiGrid = null;
			// uiGrid stays null for an index outside DebugWindowTabs, and the loop below would
			// then fail.
			switch (tabControlMain.SelectedIndex) {
			    case (int)DebugWindowTabs.FlowChart:
					uiGrid = dgvFlowchart;
					break;
				case (int)DebugWindowTabs.Block:
					uiGrid = dgvBlock;
						break;
				case (int)DebugWindowTabs.Forces:
					uiGrid = dgvForces;
					break;
				case (int)DebugWindowTabs.SystemFlags:
					uiGrid = dgvSystemFlags;
					break;
			}

			// Set the value cells to use the default style (remove any highlighting for forces)
			for (int x = 0; x < uiGrid.Rows.Count; x++)
			{
				uiGrid.Rows[x].Cells[GridColDataValue].Style = uiGrid.DefaultCellStyle;
			}

			// Update the forces info for the device
			if (!this.GetForces())
			{
				return false;	
			}

			// With no forces, the cleared styles above are the final state.
			if (_Project.DebugDS.Tables[(int)DebugWindowTabs.Forces].Rows.Count == 0)
			{
				return true;
			}

			// For each row in the grid, check if the item is forced.
			for (int x = 0; x < uiGrid.Rows.Count; x++)
			{
				DataRowView row = (DataRowView)uiGrid.Rows[x].DataBoundItem;
				// For each row in the forces list
				foreach (DataRow frow in _Project.DebugDS.Tables[(int)DebugWindowTabs.Forces].Rows)
				{
					// Column 0 in both tables is Logical_ID, so the comparison is by logical ID.
					if ((string)frow[0] == (string)row[0])
					{
						uiGrid.Rows[x].Cells[GridColDataValue].Style = _ForcedCellStyle;
						break;
					}
				}
			}

			return true;
		}

		#endregion

		#region Title Management
		private void SetTitle()
		{
			string title = Nano_Resources.DebugInfo_Title_NN;
			switch ((DebugWindowTabs)tabControlMain.SelectedIndex)
			{
				case DebugWindowTabs.FlowChart:
					if (_ActiveFlowchart != null)
					{
						this.Text = string.Format(Nano_Resources.DebugInfo_Title_FlowchartGrid, title, _ActiveFlowchart.Name);
					}
					else
					{
						this.Text = title;
					}
					break;

				case DebugWindowTabs.Block:
					if (_ActiveFlowchart == null)
					{
						this.Text = title;
					}
					else
					{
						// Check if no block is in the grid
						if (_ActiveBlock == null)
						{
							this.Text = string.Format(Nano_Resources.DebugInfo_Title_BlockGrid_NoBlock, title, _ActiveFlowchart.Name);
						}
						else
						{
							switch (_ActiveFlowchart.Type)
							{
								case ChartTypes.Flowchart:
									if (_ActiveBlock == null)
									{
										this.Text = string.Format(Nano_Resources.DebugInfo_Title_BlockGrid_NoBlock, title, _ActiveFlowchart.Name);
									}
									else
									{
										this.Text = string.Format(Nano_Resources.DebugInfo_Title_BlockGrid, title, _ActiveFlowchart.Name, BlockNames.Items[_ActiveBlock.Type], _ActiveBlock.Address.ToDisplayString());
									}
									break;

								case ChartTypes.LadderChart:
									if (_ActiveBlock == null || _ActiveBlock.Type == BlockTypes.NoOp)
									{
										this.Text = string.Format(Nano_Resources.DebugInfo_Title_BlockGrid_NoElement, title, _ActiveFlowchart.Name);
									}
									else
									{
										// Check for contact or coil
										if (_ActiveBlock is TwoDestinationBlock)
										{
											this.Text = string.Format(Nano_Resources.DebugInfo_Title_BlockGrid_Contact, title, _ActiveFlowchart.Name, _ActiveBlock.Address.ToDisplayString());
										}
										else
										{
											this.Text = string.Format(Nano_Resources.DebugInfo_Title_BlockGrid_Coil, title, _ActiveFlowchart.Name, _ActiveBlock.Address.ToDisplayString());
										}
									}
									break;
							}
						}
					}
					break;

				case DebugWindowTabs.Forces:
					this.Text = string.Format(Nano_Resources.DebugInfo_Title_ForcesGrid, title);
					break;

				case DebugWindowTabs.SystemFlags:
					this.Text = string.Format(Nano_Resources.DebugInfo_Title_SystemFlagGrid, title);
					break;
			}
		}
		#endregion

		#region Grid Refresh
		public void RefreshFlowChartGrid(FlowChart flowchart)
		{	
			// Check if we are already on the right flowchart
			if (_ActiveFlowchart == flowchart)
			{
				return;
			}

			_ActiveFlowchart = flowchart;
			// Get the ID
			if (_ActiveFlowchart == null)
			{
				_FlowChartID = -1;
			}
			else
			{
				// Tell the grid about the chart type
				if (_ActiveFlowchart.Type == ChartTypes.Flowchart)
				{
					// Update the tab texts
					tabFlowchart.Text = Nano_Resources.Monitor_ChartTab_FCE;
					tabBlock.Text = Nano_Resources.Monitor_BlockTab_FCE;
				}
				else
				{
					// Update the tab texts
					tabFlowchart.Text = Nano_Resources.Monitor_ChartTab_LDE;
					tabBlock.Text = Nano_Resources.Monitor_BlockTab_LDE;
				}
				_FlowChartID = _ActiveFlowchart.DAL_ID;
			}

			// Clear the grid and refill it with the new DIs and blocks
			_Project.DebugDS.Tables[(int)DebugWindowTabs.FlowChart].Clear();
			// First, get all the blocks that write to this flowchart (including the flowchart)
			DataRow[] xrefRows = _Project.XRef.Select(string.Format("Flowchart_ID={0}", _FlowChartID), string.Empty);
			// When Select finds nothing, GetUpperBound(0) is -1 and the loop does not run.
			for (int k = 0; k <= xrefRows.GetUpperBound(0); k++)
			{
				object diID = xrefRows[k]["DataItem_ID"];

				DataRow diRow = _Project.DataItemDT.Rows.Find(diID);
				// The Flowchart_ID is actually a cross-ref to the FlowchartBlock with
				// the ID 0.  The blocks inside the flowchart appear each with their
				// own row.
				// We want to make sure that there are no duplicates from this source.
				if (diRow != null)
				{
					// Rows with DataType_ID 105 are left out of this grid, the same way
					// RefreshBlockGrid leaves them out.
					if (Convert.ToInt32(diRow["DataType_ID"]) == 105)
					{
						// Ignore FBL status of FCEs per SC 5813
						continue;
					}
					else
					{
						// Duplicates are detected through Rows.Find on Logical_ID. This needs the
						// debug table's primary key to be Logical_ID.
						DataRow existingRow = _Project.DebugDS.Tables[(int)DebugWindowTabs.FlowChart].Rows.Find(diRow["Logical_ID"]);
						// Make sure we don't already have the data item
						if (existingRow == null)
						{
							this.AddDebugRow(diID, DebugWindowTabs.FlowChart);
						}
					}
				}		
			}
			_Project.DebugDS.Tables[(int)DebugWindowTabs.FlowChart].DefaultView.Sort = "Logical_ID";

			// Force the grid to refresh because we know the object is brand new.
			if (_BS[(int)DebugWindowTabs.FlowChart].DataSource == null)
			{
				_BS[(int)DebugWindowTabs.FlowChart].DataSource = _Project.DebugDS.Tables[(int)DebugWindowTabs.FlowChart].DefaultView;
			}
			else
			{
				_BS[(int)DebugWindowTabs.FlowChart].ResetBindings(false);
			}

			// Clear previous queries/forces and start the new queries
			if (!_Host.NanoLC.SelectActiveDataItems(_Project.DebugDS.Tables[(int)DebugWindowTabs.FlowChart]))
			{
				// Turn off debugging if there is a problem
				_Host.StopDebugging(true);
			}
			else
			{
				// Update which DIs are forced
				_ = this.UpdateForces();
			}

			// Update titles as necessary
			SetTitle();
		}

		public void RefreshBlockGrid(BlockBase block)
		{
			// Check if we are already on the right block
			if (_ActiveBlock == block)
			{
				return;
			}

			// Get the ID
			if (block == null)
			{
				_BlockID = -1;
			}
			else
			{
				_BlockID = block.DAL_ID;
			}
			// The block is recorded before the early return below. A later call with the same
			// block therefore returns at the first check, even though the table was not rebuilt.
			_ActiveBlock = block;


			if (_BlockID == -32767 && tabControlMain.SelectedIndex == (int)DebugWindowTabs.FlowChart)
			{
				return;
			}

			// Clear the grid and refill it with the new DIs and blocks
			_Project.DebugDS.Tables[(int)DebugWindowTabs.Block].Clear();
			// First, get all the blocks that write to this flowchart (including the flowchart)
			DataRow[] xrefRows = _Project.XRef.Select(string.Format("Block_ID={0}", _BlockID), string.Empty);
			for (int k = 0; k <= xrefRows.GetUpperBound(0); k++)
			{
				object diID = xrefRows[k]["DataItem_ID"];

				// Make sure we don't add FCE status items (SC 5165)
				DataRow diRow = _Project.DataItemDT.Rows.Find(diID);
				if (diRow != null && Convert.ToInt32(diRow["DataType_ID"]) == 105)
				{
					// Ignore FBL status of FCEs per SC 5813
					continue;
				}

				// We have to make sure that there isn't a second cross-ref row
				// for the same data item from this call to Select (these are
				// in arbitrary order).
				bool AlreadyDone = false;
				// The first occurrence wins. For DataItem_IDs [7, 9, 7], item 7 is added once and
				// item 9 once.
				for (int m = 0; m < k; m++)
				{
					// Compare the two rows referencing this block
					if (xrefRows[k]["DataItem_ID"].Equals(xrefRows[m]["DataItem_ID"]))
					{
						AlreadyDone = true;
					}
				}
				// Make sure we don't already have the data item
				if (!AlreadyDone)
				{
					this.AddDebugRow(xrefRows[k]["DataItem_ID"], DebugWindowTabs.Block);
				}
			}
			_Project.DebugDS.Tables[(int)DebugWindowTabs.Block].DefaultView.Sort = "Logical_ID";

			// Force the grid to refresh because we know the object is brand new.
			if (_BS[(int)DebugWindowTabs.Block].DataSource == null)
			{
				_BS[(int)DebugWindowTabs.Block].DataSource = _Project.DebugDS.Tables[(int)DebugWindowTabs.Block].DefaultView;
			}
			else
			{
				_BS[1].ResetBindings(false);
			}

			// Changing tabs raises SelectedIndexChanged, which runs UpdateForces as well.
			tabControlMain.SelectedIndex = (int)DebugWindowTabs.Block;

			// Update which DIs are forced
			_ = this.UpdateForces();

			// Update titles as necessary
			SetTitle();
		}

		public void RefreshForcesGrid()
		{
			tabControlMain.SelectedIndex = (int)DebugWindowTabs.Forces;

			// Update titles as necessary
			SetTitle();
		}

		public void RefreshSystemFlagGrid()
		{
			// Always refresh because STP can change
			_Project.DebugDS.Tables[(int)DebugWindowTabs.SystemFlags].Clear();
			// Load all the system flags
			DataView diView = _Project.GetDataItemView(DITypes.DIFLAG);
			// The loop starts at FirstSystemFlagIndex and stops at the view's row count. It relies
			// on the GetDataItem index lining up with the flag view.
			for (int j = _Project.FirstSystemFlagIndex; j < diView.Count; j++)
			{
				this.AddDebugRow(_Project.GetDataItem(DITypes.DIFLAG, j).ID, DebugWindowTabs.SystemFlags);
			}
			_Project.DebugDS.Tables[(int)DebugWindowTabs.SystemFlags].DefaultView.Sort = "Logical_ID";

			// Force the grid to refresh because we know the object is brand new.
			if (_BS[(int)DebugWindowTabs.SystemFlags].DataSource == null)
			{
				_BS[(int)DebugWindowTabs.SystemFlags].DataSource = _Project.DebugDS.Tables[(int)DebugWindowTabs.SystemFlags].DefaultView;
			}
			else
			{
				_BS[3].ResetBindings(false);
			}

			// Refresh the tab selection
			tabControlMain.SelectedIndex = (int)DebugWindowTabs.SystemFlags;

			// Update which DIs are forced
			_ = this.UpdateForces();

			// Update titles as necessary
			SetTitle();
		}

		public void ClearGrids()
		{
			// Clear the flowchart grid
			_ActiveFlowchart = null;
			_Project.DebugDS.Tables[(int)DebugWindowTabs.FlowChart].Clear();
			_ActiveBlock = null;
			_Project.DebugDS.Tables[(int)DebugWindowTabs.Block].Clear();
		}
		#endregion

        #region Help Methods

        private void AddDebugRow(object DataItemKey, DebugWindowTabs TargetTab)
		{
			// Create a new debug row
			DataRow newDIRow;
			DataRow sourceDIRow = _Project.DataItemDT.Rows.Find(DataItemKey);
			newDIRow = _Project.DebugDS.Tables[(int)TargetTab].NewRow();
			newDIRow[RowLogicalID] = sourceDIRow["Logical_ID"];
			newDIRow[RowTagName] = sourceDIRow["Tag_Name"];
			// Find returns null for an unknown key. Convert.ToInt64 throws on DBNull. The source
			// row must therefore exist and have both type IDs.
			DITypes diType = (DITypes)Convert.ToInt64(sourceDIRow["DataType_ID"]);
			newDIRow[RowTypeText] = DataItem.DITypeLocalized[diType];
			newDIRow[RowTypeNum] = diType;
			DISubTypes diSubType = (DISubTypes)Convert.ToInt64(sourceDIRow["SubType_ID"]);
			newDIRow[RowSubTypeText] = DataItem.DISubTypeLocalized[diSubType];
			newDIRow[RowSubTypeNum] = diSubType;
			// The Value column is left empty here and filled by the device queries.
			newDIRow[RowInitialValue] = sourceDIRow["Initial_Value"];

			_Project.DebugDS.Tables[(int)TargetTab].Rows.Add(newDIRow);

		}
		#endregion

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl tabControlMain;
		private System.Windows.Forms.TabPage tabFlowchart;
		private System.Windows.Forms.TabPage tabBlock;
		private System.Windows.Forms.TabPage tabForces;
		private System.Windows.Forms.DataGridView dgvBlock;
		private System.Windows.Forms.DataGridView dgvFlowchart;
		private System.Windows.Forms.DataGridView dgvForces;
		private System.Windows.Forms.TabPage tabSystemFlags;
		private System.Windows.Forms.DataGridView dgvSystemFlags;
		private System.Windows.Forms.SplitContainer splitContainer1;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMonitor));
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.tabControlMain = new System.Windows.Forms.TabControl();
			this.tabFlowchart = new System.Windows.Forms.TabPage();
			this.dgvFlowchart = new System.Windows.Forms.DataGridView();
			this.tabBlock = new System.Windows.Forms.TabPage();
			this.dgvBlock = new System.Windows.Forms.DataGridView();
			this.tabForces = new System.Windows.Forms.TabPage();
			this.dgvForces = new System.Windows.Forms.DataGridView();
			this.tabSystemFlags = new System.Windows.Forms.TabPage();
			this.dgvSystemFlags = new System.Windows.Forms.DataGridView();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.tabControlMain.SuspendLayout();
			this.tabFlowchart.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvFlowchart)).BeginInit();
			this.tabBlock.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvBlock)).BeginInit();
			this.tabForces.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvForces)).BeginInit();
			this.tabSystemFlags.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvSystemFlags)).BeginInit();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.tabControlMain);
			// 
			// tabControlMain
			// 
			this.tabControlMain.Controls.Add(this.tabFlowchart);
			this.tabControlMain.Controls.Add(this.tabBlock);
			this.tabControlMain.Controls.Add(this.tabForces);
			this.tabControlMain.Controls.Add(this.tabSystemFlags);
			resources.ApplyResources(this.tabControlMain, "tabControlMain");
			this.tabControlMain.Name = "tabControlMain";
			this.tabControlMain.SelectedIndex = 0;
			this.tabControlMain.SelectedIndexChanged += new System.EventHandler(this.MainTab_SelectedIndexChanged);
			// 
			// tabFlowchart
			// 
			this.tabFlowchart.Controls.Add(this.dgvFlowchart);
			resources.ApplyResources(this.tabFlowchart, "tabFlowchart");
			this.tabFlowchart.Name = "tabFlowchart";
			this.tabFlowchart.UseVisualStyleBackColor = true;
			// 
			// dgvFlowchart
			// 
			this.dgvFlowchart.AllowUserToAddRows = false;
			this.dgvFlowchart.AllowUserToDeleteRows = false;
			this.dgvFlowchart.AllowUserToResizeColumns = false;
			this.dgvFlowchart.AllowUserToResizeRows = false;
			this.dgvFlowchart.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			resources.ApplyResources(this.dgvFlowchart, "dgvFlowchart");
			this.dgvFlowchart.MultiSelect = false;
			this.dgvFlowchart.Name = "dgvFlowchart";
			this.dgvFlowchart.ReadOnly = true;
			this.dgvFlowchart.RowTemplate.Height = 24;
			// 
			// tabBlock
			// 
			this.tabBlock.Controls.Add(this.dgvBlock);
			resources.ApplyResources(this.tabBlock, "tabBlock");
			this.tabBlock.Name = "tabBlock";
			this.tabBlock.UseVisualStyleBackColor = true;
			// 
			// dgvBlock
			// 
			this.dgvBlock.AllowUserToAddRows = false;
			this.dgvBlock.AllowUserToDeleteRows = false;
			this.dgvBlock.AllowUserToResizeColumns = false;
			this.dgvBlock.AllowUserToResizeRows = false;
			this.dgvBlock.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			resources.ApplyResources(this.dgvBlock, "dgvBlock");
			this.dgvBlock.MultiSelect = false;
			this.dgvBlock.Name = "dgvBlock";
			this.dgvBlock.ReadOnly = true;
			this.dgvBlock.RowTemplate.Height = 24;
			// 
			// tabForces
			// 
			this.tabForces.Controls.Add(this.dgvForces);
			resources.ApplyResources(this.tabForces, "tabForces");
			this.tabForces.Name = "tabForces";
			this.tabForces.UseVisualStyleBackColor = true;
			// 
			// dgvForces
			// 
			this.dgvForces.AllowUserToAddRows = false;
			this.dgvForces.AllowUserToDeleteRows = false;
			this.dgvForces.AllowUserToResizeColumns = false;
			this.dgvForces.AllowUserToResizeRows = false;
			this.dgvForces.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			resources.ApplyResources(this.dgvForces, "dgvForces");
			this.dgvForces.MultiSelect = false;
			this.dgvForces.Name = "dgvForces";
			this.dgvForces.ReadOnly = true;
			this.dgvForces.RowTemplate.Height = 24;
			// 
			// tabSystemFlags
			// 
			this.tabSystemFlags.Controls.Add(this.dgvSystemFlags);
			resources.ApplyResources(this.tabSystemFlags, "tabSystemFlags");
			this.tabSystemFlags.Name = "tabSystemFlags";
			this.tabSystemFlags.UseVisualStyleBackColor = true;
			// 
			// dgvSystemFlags
			// 
			this.dgvSystemFlags.AllowUserToAddRows = false;
			this.dgvSystemFlags.AllowUserToDeleteRows = false;
			this.dgvSystemFlags.AllowUserToResizeColumns = false;
			this.dgvSystemFlags.AllowUserToResizeRows = false;
			this.dgvSystemFlags.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			resources.ApplyResources(this.dgvSystemFlags, "dgvSystemFlags");
			this.dgvSystemFlags.MultiSelect = false;
			this.dgvSystemFlags.Name = "dgvSystemFlags";
			this.dgvSystemFlags.ReadOnly = true;
			// 
			// FrmMonitor
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer1);
			this.KeyPreview = true;
			this.Name = "FrmMonitor";
			this.Load += new System.EventHandler(this.FrmMonitor_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmMonitor_FormClosed);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMonitor_FormClosing);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FrmMonitor_HelpRequested);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmMonitor_KeyDown);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.tabControlMain.ResumeLayout(false);
			this.tabFlowchart.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvFlowchart)).EndInit();
			this.tabBlock.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvBlock)).EndInit();
			this.tabForces.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvForces)).EndInit();
			this.tabSystemFlags.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvSystemFlags)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}

	
}
