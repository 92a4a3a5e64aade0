/*
 * Builds a collapsible panel that edits the data items of one type. The panel has a header strip
 * with an expand button and a title, a splitter, and a DataGridView bound through a BindingSource
 * to the project's data-item view for that type. The constructor lays out the controls and adds
 * three leading columns, then the columns the given DITypes value calls for, ending with a
 * fill-width description column. Grid events check the bound DataRow's column errors, turn the log
 * checkbox into bits of Attributes and back, and open the cross-reference for a row. Resize
 * computes the expanded height, so it has to run before the panel is expanded. Collapsing is
 * refused while rows hold column errors, and each completed toggle reports the panel's index to
 * the manager delegate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace NanoProject.UI.CustomControls
{
	/// <summary>
	/// Other methods reach the child controls by position: Controls[0] is the grid, Controls[1] the
	/// splitter and Controls[2] the header panel, whose Controls[0] is the button and Controls[1]
	/// the title label. These positions come from the order in which the constructor adds the
	/// controls, so adding, removing or reordering children breaks every such cast.
	/// </summary>
	public class DataItemPanel : Panel, IDisposable
	{
		#region DataItemPanelManagerDelegate

		/// <summary>
		/// Signature of the callback the panel calls with its own index after each completed expand
		/// or collapse.
		/// </summary>
		public delegate void DataItemsPanelManager(int Index);

		#endregion

		#region DataItemPanelStates Enumeration

		/// <summary>
		/// Collapsed shows only the header strip at _CollapsedHeight; Expanded also shows and
		/// enables the grid at _ExpandedHeight.
		/// </summary>
		public enum DataItemPanelStates
		{
			Collapsed,
			Expanded
		}

		#endregion

		#region Fields

		/// <summary>
		/// Container whose client width sets this panel's width, both at construction and in
		/// Resize.
		/// </summary>
		private Panel _HostPanel;
		/// <summary>
		/// Supplies IsOnline and the connection event that switches the grid between read-only and
		/// editable.
		/// </summary>
		private IHost _Host;
		private IProject _Project;

		/// <summary>
		/// Passed unchanged to _PanelManager so the owner can tell which panel toggled.
		/// </summary>
		private int _Index;
		private DITypes _Type;
		private DataItemsPanelManager _PanelManager;
		/// <summary>
		/// Height of the header strip alone, measured from the header font in the constructor.
		/// </summary>
		private int _CollapsedHeight;
		/// <summary>
		/// Assigned only in Resize and applied on expand, so Resize has to have run before the
		/// first expand.
		/// </summary>
		private int _ExpandedHeight;

		/// <summary>
		/// Binds the grid to the project's view for _Type; Dispose sets it to null, and Resize then
		/// returns at once.
		/// </summary>
		private BindingSource _BS;
		private DataItemPanelStates _PanelState;
		/// <summary>
		/// Built only for DITMRCNTR. It is a schema copy of the project's subtype table that holds
		/// the four timer and counter entries, and this panel owns and disposes it.
		/// </summary>
		private DataTable _TimerSubTypeDT;
		/// <summary>
		/// Set when a row error message or the collapse error summary has just been shown.
		/// CheckGridValue consumes it once to skip the next check, and the value-changed handler
		/// clears it before each check.
		/// </summary>
		private bool _ErrorShowed;

		/// <summary>
		/// Static, so all panels share it; each constructor sets it to the index of the Logical_ID
		/// column, 1, and the cross-reference click reads the logical ID through it.
		/// </summary>
		public static int LogicalIDColumn = 0;
		/// <summary>
		/// Column indexes of the DataView-backed subtype combos for DIOUTPUT and DIREGISTER, kept
		/// so Dispose can find and dispose those views.
		/// </summary>
		private int _OutputTypeComboColumn;
		private int _RegisterTypeComboColumn;
		/// <summary>
		/// Chosen in the constructor; they decide which optional columns the switch adds and are
		/// read only while the columns are built.
		/// </summary>
		private bool _ShowInitialValueColumn;
		private bool _ShowRetentiveColumn;
		private bool _ShowLogColumn;

		/// <summary>
		/// Holds the "Expand" and "Collapse" images the header button swaps between;
		/// InitializeComponent creates it inside components.
		/// </summary>
		private ImageList imageList;
		private IContainer components;

		#endregion

		#region Constructors

		/// <summary>
		/// Builds the whole panel: collapsed, bound and with its columns. index and panelManager
		/// are only stored for the toggle callback, and dataType picks the columns. The grid starts
		/// hidden and disabled until the panel is expanded.
		/// </summary>
		public DataItemPanel(Panel container, IHost host, IProject project, int index, DITypes dataType, DataItemsPanelManager panelManager)
		{
			// Runs first because button1 below takes imageList, which exists only once this has
			// run.
			InitializeComponent();

			_HostPanel = container;
			_Host = host;
			_Project = project;
			_Index = index;
			_Type = dataType;
			_PanelManager = panelManager;
			_PanelState = DataItemPanelStates.Collapsed;
			_ErrorShowed = false;
			this._ShowInitialValueColumn = false;
			// The retentive checkbox column follows the base configuration's retentive support.
			this._ShowRetentiveColumn = _Project.Configuration.BaseSupportsRetentive;
			// The log checkbox column needs both the ComSlot hardware ID test and a nonzero
			// Log_IP; if either fails, no type gets it.
			this._ShowLogColumn = _Project.Configuration.ModuleConfigList[ModuleTypes.ComSlot].HardwareID == 2 && _Project.GSMConfiguration.Log_IP != 0;

			// Width left after a vertical scrollbar (SystemInformation.VerticalScrollBarWidth),
			// less 2 pixels. For example, a host width of 800 with a 17-pixel scrollbar
			// gives 781.
			int panelWidth = container.ClientRectangle.Width - SystemInformation.VerticalScrollBarWidth - 2;
			Visible = true;
			Enabled = true;
			AutoScroll = false;

			// The prefix is set on the shared project preference manager before any key below is
			// read; SetPreferences sets it again before it rereads the same keys.
			Utilities.App.PrefMgr[Utilities.PrefType.Project].Prefix = "Nano.DataItemEditor";
			Font = Utilities.App.PrefMgr[Utilities.PrefType.Project].Font("HeaderFont");
			ForeColor = Utilities.App.PrefMgr[Utilities.PrefType.Project].GetColor("HeaderFontColor");
			BackColor = Utilities.App.PrefMgr[Utilities.PrefType.Project].GetColor("BackColor");
			Size buttonSize = new Size();

			// Reading Handle creates the window handle if needed, so text can be measured before
			// the panel is shown.
			using (Graphics g = Graphics.FromHwnd(Handle))
			{
				// Header height is one line of the header font plus 14 pixels; a font measuring 15
				// pixels high gives 29.
				_CollapsedHeight = (int)g.MeasureString("W", Font).Height + 14;

				using (Font buttonFont = new Font(Font, FontStyle.Bold))
				{
					SizeF size = g.MeasureString(Resources.Resources.DataItemEditor_OpenPanelButton, buttonFont);
					int buttonWidth = (Convert.ToInt32(Math.Max(size.Width, size.Height))) + 4;
					buttonSize.Width = buttonWidth;
					buttonSize.Height = buttonWidth;
				}
			}

			// Only the height matters here; Resize later sets the width from the host panel.
			Size = new Size(Width, _CollapsedHeight);

			// Header strip (button and title), splitter and grid are built here and added at the
			// end in a fixed order.
			Panel panel1 = new Panel();
			Button button1 = new Button();
			Label label1 = new Label();

			//Create the Divider
			Splitter splitter1 = new Splitter();

			DataGridView grid1 = new DataGridView();

			panel1.Name = "Panel1";
			panel1.Location = new Point(2, 2);
			panel1.Size = new Size(panelWidth, _CollapsedHeight);
			panel1.Dock = DockStyle.Top;
			panel1.TabStop = false;
			panel1.BackColor = Utilities.App.PrefMgr[Utilities.PrefType.Project].GetColor("BackColor");
			// Draws the divider under the collapsed header; see CollapsedPanel_Paint.
			panel1.Paint += new PaintEventHandler(CollapsedPanel_Paint);

			button1.Name = "Button1";
			button1.Size = new Size(21, 21);
			button1.FlatStyle = FlatStyle.Flat;
			button1.FlatAppearance.BorderSize = 0;
			button1.FlatAppearance.CheckedBackColor = Color.Transparent;
			button1.FlatAppearance.MouseDownBackColor = Color.Transparent;
			button1.FlatAppearance.MouseOverBackColor = Color.Transparent;
			button1.Cursor = Cursors.Hand;
			button1.ImageList = imageList;
			button1.ImageKey = "Expand";
			button1.ImageAlign = ContentAlignment.MiddleCenter;
			button1.Font = new Font(Font, FontStyle.Bold);
			button1.Padding = new Padding(0);
			button1.TextAlign = ContentAlignment.TopCenter;
			button1.Location = new Point(2, 2);
			button1.Visible = true;
			button1.Enabled = true;
			button1.TabStop = true;
			// The button toggles the panel; the State property goes through the same handler.
			button1.Click += new EventHandler(CollapseButton_Click);

			label1.Name = "Label1";
			// Title width follows the host panel less 40 pixels, which leaves room for the button
			// at the left.
			label1.Size = new Size(this._HostPanel.Width - 40, _CollapsedHeight - 6);

			label1.Location = new Point(30, 4);
			label1.Visible = true;
			label1.Enabled = true;
			label1.Font = Utilities.App.PrefMgr[Utilities.PrefType.Project].Font("HeaderFont");
			label1.ForeColor = Utilities.App.PrefMgr[Utilities.PrefType.Project].GetColor("HeaderFontColor");
			label1.BackColor = Utilities.App.PrefMgr[Utilities.PrefType.Project].GetColor("BackColor");
			// The title is the localized name of this panel's data-item type.
			label1.Text = DataItem.DITypeLocalized[_Type];

			panel1.Controls.AddRange(new Control[] { button1, label1 });

			// Sits between header and grid; SetPreferences later gives it the grid font colour.
			splitter1.Name = "Splitter1";
			splitter1.Dock = DockStyle.Top;
			splitter1.TabStop = false;

			grid1.Name = "DataGrid1";
			grid1.Location = new Point(2, label1.Height + 5);
			grid1.Visible = false;
			grid1.Enabled = false;
			grid1.ForeColor = Utilities.App.PrefMgr[Utilities.PrefType.Project].GetColor("GridFontColor");
			grid1.BackgroundColor = Utilities.App.PrefMgr[Utilities.PrefType.Project].GetColor("GridBackColor");
			grid1.AllowUserToAddRows = false;
			grid1.RowHeadersVisible = false;
			grid1.AllowUserToDeleteRows = false;
			grid1.AllowUserToResizeRows = false;
			grid1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			// Cells enter edit mode only on F2. DataItemGrid_CellEnter sends F2 or F4, so entering
			// a cell still starts editing.
			grid1.EditMode = DataGridViewEditMode.EditOnF2;
			grid1.StandardTab = false;
			grid1.BorderStyle = BorderStyle.None;
			grid1.MultiSelect = false;
			// Columns are built by hand below, so only the chosen fields of the view appear.
			grid1.AutoGenerateColumns = false;
			grid1.Dock = DockStyle.Fill;
			grid1.ShowCellToolTips = false;
			grid1.ScrollBars = ScrollBars.Both;
			grid1.EnableHeadersVisualStyles = false;
			grid1.CellEnter += new DataGridViewCellEventHandler(DataItemGrid_CellEnter);
			// Once the edited value is stored (Mono raises CellValidated before it stores the value).
			grid1.CellValueChanged += new DataGridViewCellEventHandler(DataItemGrid_CellValidated);
			// Link clicks in column 0 open the cross-reference through this handler.
			grid1.CellContentClick += new DataGridViewCellEventHandler(DataItemGrid_CellContentClicked);
			grid1.DataError += new DataGridViewDataErrorEventHandler(DataItemGrid_DataError);
			grid1.RowsAdded += new DataGridViewRowsAddedEventHandler(DataItemGrid_RowsAdded);
			// Parsing and formatting carry the Points_to_Log checkbox to and from the Attributes
			// bits.
			grid1.CellParsing += new DataGridViewCellParsingEventHandler(DataItemGrid_CellParsing);
			grid1.CellFormatting += new DataGridViewCellFormattingEventHandler(DataItemGrid_CellFormatting);
			// From here on the grid's read-only state follows connection changes; the check below
			// sets it for the current state.
			this._Host.ConnectionStateChangeEvent += new EventHandler<ConnectionStateEventArgs>(FrmDataItemEditor_ConnectionStateChangeEvent);
			if (_Host.IsOnline)
				grid1.ReadOnly = true;

			// The grid binds through a BindingSource so that Filter and Bindings can expose it to
			// the owner.
			_BS = new BindingSource();
			// The binding source hands its filter down to the project's shared view (Mono does so
			// on binding), so it carries the view's own filter.
			_BS.Filter = _Project.GetDataItemView(_Type).RowFilter;
			_BS.DataSource = _Project.GetDataItemView(_Type);
			// Binding before sizing lets _BS.Count set the initial grid height. For example, 5
			// rows, 23-pixel headers and a 17-pixel scroll bar give (5 + 2) * 23 + 2 + 17 = 180.
			grid1.DataSource = _BS;
			//Calculate initial panel height based on number of rows and current system prefs
			grid1.Size = new Size(panelWidth, (((_BS.Count + 2) * grid1.ColumnHeadersHeight) + 2 + SystemInformation.HorizontalScrollBarHeight));
			// This add order fixes Controls[0], [1] and [2] as grid, splitter and header, which
			// every later cast depends on. Docking then puts the header at the top, the splitter
			// below it and the grid in the rest.
			Controls.Add(grid1);
			Controls.Add(splitter1);
			Controls.Add(panel1);

			//set datagrid appearance
			grid1.DefaultCellStyle.ForeColor = Utilities.App.PrefMgr[Utilities.PrefType.Project].GetColor("GridFontColor");
			grid1.DefaultCellStyle.BackColor = Utilities.App.PrefMgr[Utilities.PrefType.Project].GetColor("GridBackColor");
			grid1.DefaultCellStyle.Font = Utilities.App.PrefMgr[Utilities.PrefType.Project].Font("GridFont");
			grid1.ColumnHeadersDefaultCellStyle.ForeColor = Utilities.App.PrefMgr[Utilities.PrefType.Project].GetColor("GridHeaderFontColor");
			grid1.ColumnHeadersDefaultCellStyle.BackColor = Utilities.App.PrefMgr[Utilities.PrefType.Project].GetColor("GridHeaderBackColor");
			grid1.ColumnHeadersDefaultCellStyle.Font = Utilities.App.PrefMgr[Utilities.PrefType.Project].Font("GridHeaderFont");

			//Common First Column
			int CurrentDisplayIndex = 0;
			// Column 0 is always the cross-reference link. Each later column is added at
			// CurrentDisplayIndex, so its collection index and its display index stay equal.
			grid1.Columns.Add(new DataGridViewLinkColumn());
			DataGridViewLinkColumn linkColumn = (DataGridViewLinkColumn)grid1.Columns[CurrentDisplayIndex];
			// The column's Name is the localized button text, which
			// DataItemGrid_CellContentClicked compares to recognise link clicks.
			linkColumn.Name = Resources.Resources.DataItemEditor_CrossReference_Button;
			linkColumn.Text = Resources.Resources.DataItemEditor_CrossReference_Button;
			linkColumn.HeaderText = Resources.Resources.DataItemEditor_CrossReference_Button;
			linkColumn.UseColumnTextForLinkValue = true;
			linkColumn.LinkBehavior = LinkBehavior.HoverUnderline;
			linkColumn.TrackVisitedState = true;
			linkColumn.UseColumnTextForLinkValue = true;
			linkColumn.DisplayIndex = CurrentDisplayIndex;
			linkColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

			CurrentDisplayIndex++;

			DataGridViewCheckBoxColumn checkBoxColumn = null;
			DataGridViewTextBoxColumn textboxColumn = null;
			// Column 1 is the read-only Logical_ID, shown as text and named after its property.
			grid1.Columns.Add(new DataGridViewTextBoxColumn());
			textboxColumn = (DataGridViewTextBoxColumn)grid1.Columns[CurrentDisplayIndex];
			textboxColumn.HeaderText = Resources.Resources.DataItemEditor_LogicalID_Column_Header;
			textboxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			textboxColumn.DataPropertyName = "Logical_ID";
			textboxColumn.Name = textboxColumn.DataPropertyName;
			textboxColumn.DisplayIndex = CurrentDisplayIndex;
			textboxColumn.ReadOnly = true;
			textboxColumn.ValueType = typeof(System.String);
			textboxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			LogicalIDColumn = CurrentDisplayIndex;

			CurrentDisplayIndex++;

			// Column 2 is the editable Tag_Name, fixed at 250 pixels wide and capped at 30 typed
			// characters.
			grid1.Columns.Add(new DataGridViewTextBoxColumn());
			textboxColumn = (DataGridViewTextBoxColumn)grid1.Columns[CurrentDisplayIndex];
			textboxColumn.HeaderText = Resources.Resources.DataItemEditor_TagName_Column_Header;
			textboxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			textboxColumn.Width = 250;
			textboxColumn.DataPropertyName = "Tag_Name";
			textboxColumn.MaxInputLength = 30;
			textboxColumn.DisplayIndex = CurrentDisplayIndex;
			textboxColumn.ValueType = typeof(System.String);
			textboxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

			CurrentDisplayIndex++;

			// Every case adds its type-specific columns and then jumps to DITypes.DIAIN, so
			// the description column is always the last, fill-width column.
			switch (dataType)
			{
				// DIINPUT gets at most the log column before the shared description column.
				case DITypes.DIINPUT:
					if (!this._ShowLogColumn)
						goto case DITypes.DIAIN;

					//Points to Log
					grid1.Columns.Add(new DataGridViewCheckBoxColumn());
					checkBoxColumn = (DataGridViewCheckBoxColumn)grid1.Columns[CurrentDisplayIndex];
					checkBoxColumn.HeaderText = Resources.Resources.DataItemEditor_PointsToLog_Column_Header;
					checkBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
					// The checkbox binds to the whole Attributes value. The name Points_to_Log
					// lets CellParsing and CellFormatting recognise the column and map its bool to
					// and from one bit.
					checkBoxColumn.DataPropertyName = "Attributes";
					checkBoxColumn.DisplayIndex = CurrentDisplayIndex;
					checkBoxColumn.ValueType = typeof(bool);
					checkBoxColumn.Name = "Points_to_Log";
					CurrentDisplayIndex++;
					goto case DITypes.DIAIN;
				// Same as DIINPUT: an optional log column, then the description.
				case DITypes.DIFKEY:
					if (!this._ShowLogColumn)
						goto case DITypes.DIAIN;

					//Points to Log
					grid1.Columns.Add(new DataGridViewCheckBoxColumn());
					checkBoxColumn = (DataGridViewCheckBoxColumn)grid1.Columns[CurrentDisplayIndex];
					checkBoxColumn.HeaderText = Resources.Resources.DataItemEditor_PointsToLog_Column_Header;
					checkBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
					checkBoxColumn.DataPropertyName = "Attributes";
					checkBoxColumn.DisplayIndex = CurrentDisplayIndex;
					checkBoxColumn.ValueType = typeof(bool);
					checkBoxColumn.Name = "Points_to_Log";
					CurrentDisplayIndex++;
					goto case DITypes.DIAIN;
				// Flags may get log, retentive and initial-value checkboxes, in that order, each
				// under its own flag.
				case DITypes.DIFLAG:
					if (this._ShowLogColumn)
					{
						//Points to Log
						grid1.Columns.Add(new DataGridViewCheckBoxColumn());
						checkBoxColumn = (DataGridViewCheckBoxColumn)grid1.Columns[CurrentDisplayIndex];
						checkBoxColumn.HeaderText = Resources.Resources.DataItemEditor_PointsToLog_Column_Header;
						checkBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
						checkBoxColumn.DataPropertyName = "Attributes";
						checkBoxColumn.DisplayIndex = CurrentDisplayIndex;
						checkBoxColumn.ValueType = typeof(bool);
						checkBoxColumn.Name = "Points_to_Log";
						CurrentDisplayIndex++;
					}
					// Retentive binds straight to its own field, so no parsing hook is involved.
					if (this._ShowRetentiveColumn)
					{
						//Retentive
						grid1.Columns.Add(new DataGridViewCheckBoxColumn());
						checkBoxColumn = (DataGridViewCheckBoxColumn)grid1.Columns[CurrentDisplayIndex];
						checkBoxColumn.HeaderText = Resources.Resources.DataItemEditor_Retentive_Column_Header;
						checkBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
						checkBoxColumn.DataPropertyName = "Retentive";
						checkBoxColumn.DisplayIndex = CurrentDisplayIndex;
						checkBoxColumn.ValueType = typeof(bool);
						CurrentDisplayIndex++;
					}
					if (!this._ShowInitialValueColumn)
						goto case DITypes.DIAIN;

					//Initial Value
					grid1.Columns.Add(new DataGridViewCheckBoxColumn());
					checkBoxColumn = (DataGridViewCheckBoxColumn)grid1.Columns[CurrentDisplayIndex];
					checkBoxColumn.HeaderText = Resources.Resources.DataItemEditor_InitialValue_Column_Header;
					checkBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
					checkBoxColumn.DataPropertyName = "Initial_Bool_Value";
					checkBoxColumn.DisplayIndex = CurrentDisplayIndex;
					checkBoxColumn.ValueType = typeof(bool);
					textboxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

					CurrentDisplayIndex++;
					goto case DITypes.DIAIN;
				// System flags get the same optional columns as DIFLAG.
				case DITypes.DISYSFLAG:
					if (this._ShowLogColumn)
					{
						//Points to Log
						grid1.Columns.Add(new DataGridViewCheckBoxColumn());
						checkBoxColumn = (DataGridViewCheckBoxColumn)grid1.Columns[CurrentDisplayIndex];
						checkBoxColumn.HeaderText = Resources.Resources.DataItemEditor_PointsToLog_Column_Header;
						checkBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
						checkBoxColumn.DataPropertyName = "Attributes";
						checkBoxColumn.DisplayIndex = CurrentDisplayIndex;
						checkBoxColumn.ValueType = typeof(bool);
						checkBoxColumn.Name = "Points_to_Log";
						CurrentDisplayIndex++;
					}
					if (this._ShowRetentiveColumn)
					{
						//Retentive
						grid1.Columns.Add(new DataGridViewCheckBoxColumn());
						checkBoxColumn = (DataGridViewCheckBoxColumn)grid1.Columns[CurrentDisplayIndex];
						checkBoxColumn.HeaderText = Resources.Resources.DataItemEditor_Retentive_Column_Header;
						checkBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
						checkBoxColumn.DataPropertyName = "Retentive";
						checkBoxColumn.DisplayIndex = CurrentDisplayIndex;
						checkBoxColumn.ValueType = typeof(bool);
						CurrentDisplayIndex++;
					}
					if (!this._ShowInitialValueColumn)
						goto case DITypes.DIAIN;

					//Initial Value
					grid1.Columns.Add(new DataGridViewCheckBoxColumn());
					checkBoxColumn = (DataGridViewCheckBoxColumn)grid1.Columns[CurrentDisplayIndex];
					checkBoxColumn.HeaderText = Resources.Resources.DataItemEditor_InitialValue_Column_Header;
					checkBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
					checkBoxColumn.DataPropertyName = "Initial_Bool_Value";
					checkBoxColumn.DisplayIndex = CurrentDisplayIndex;
					checkBoxColumn.ValueType = typeof(bool);
					textboxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

					CurrentDisplayIndex++;
					goto case DITypes.DIAIN;
				// Outputs get the optional checkboxes, then a subtype combo, then a pulse or flash
				// value column.
				case DITypes.DIOUTPUT:
					if (this._ShowLogColumn)
					{
						//Points to Log
						grid1.Columns.Add(new DataGridViewCheckBoxColumn());
						checkBoxColumn = (DataGridViewCheckBoxColumn)grid1.Columns[CurrentDisplayIndex];
						checkBoxColumn.HeaderText = Resources.Resources.DataItemEditor_PointsToLog_Column_Header;
						checkBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
						checkBoxColumn.DataPropertyName = "Attributes";
						checkBoxColumn.DisplayIndex = CurrentDisplayIndex;
						checkBoxColumn.ValueType = typeof(bool);
						checkBoxColumn.Name = "Points_to_Log";
						CurrentDisplayIndex++;
					}
					if (this._ShowRetentiveColumn)
					{
						//Retentive
						grid1.Columns.Add(new DataGridViewCheckBoxColumn());
						checkBoxColumn = (DataGridViewCheckBoxColumn)grid1.Columns[CurrentDisplayIndex];
						checkBoxColumn.HeaderText = Resources.Resources.DataItemEditor_Retentive_Column_Header;
						checkBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
						checkBoxColumn.DataPropertyName = "Retentive";
						checkBoxColumn.DisplayIndex = CurrentDisplayIndex;
						checkBoxColumn.ValueType = typeof(bool);
						CurrentDisplayIndex++;
					}
					if (this._ShowInitialValueColumn)
					{
						//Initial Value
						grid1.Columns.Add(new DataGridViewCheckBoxColumn());
						checkBoxColumn = (DataGridViewCheckBoxColumn)grid1.Columns[CurrentDisplayIndex];
						checkBoxColumn.HeaderText = Resources.Resources.DataItemEditor_InitialValue_Column_Header;
						checkBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
						checkBoxColumn.DataPropertyName = "Initial_Bool_Value";
						checkBoxColumn.DisplayIndex = CurrentDisplayIndex;
						checkBoxColumn.ValueType = typeof(bool);
						CurrentDisplayIndex++;
					}

					//Output Type
					grid1.Columns.Add(new DataGridViewComboBoxColumn() { CellTemplate = new SubTypeComboBoxCell() });
					DataGridViewComboBoxColumn comboColumn = (DataGridViewComboBoxColumn)grid1.Columns[CurrentDisplayIndex];
					comboColumn.HeaderText = Resources.Resources.DataItemEditor_TimerType_Column_Header;
					comboColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
					comboColumn.DisplayIndex = CurrentDisplayIndex;
					// The list offers only the MSec and HrsMinSec subtypes, filtered by their
					// numeric enum values. A stored subtype outside that list still shows its name
					// through SubTypeComboBoxCell's whole-table lookup.
					comboColumn.DataSource = new DataView(_Project.SubTypeDT, "ID=" + Convert.ToInt64(DISubTypes.MSec) + " OR ID=" + Convert.ToInt64(DISubTypes.HrsMinSec), string.Empty, DataViewRowState.CurrentRows);
					comboColumn.DisplayMember = "Description";
					comboColumn.ValueMember = "ID";
					comboColumn.DataPropertyName = "SubType_ID";
					using (Graphics g = Graphics.FromHwnd(grid1.Handle))
					{
						// The drop-down is as wide as the first subtype description plus 15
						// pixels, so the subtype table needs at least one row here.
						comboColumn.DropDownWidth = (int)g.MeasureString(Convert.ToString(_Project.SubTypeDT.Rows[0]["Description"]), grid1.DefaultCellStyle.Font).Width + 15;
					}
					comboColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;

					// Remembered so Dispose can dispose this DataView.
					_OutputTypeComboColumn = CurrentDisplayIndex;
					CurrentDisplayIndex++;

					//Flash/Pulse Value
					grid1.Columns.Add(new DataGridViewTextBoxColumn());
					textboxColumn = (DataGridViewTextBoxColumn)grid1.Columns[CurrentDisplayIndex];
					textboxColumn.HeaderText = Resources.Resources.DataItemEditor_PulseFlash_Value_Column_Header;
					textboxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
					// Initial_Value holds the pulse or flash value. Because it is the last text
					// column before the description, the DIAIN case gives it the type Int32.
					textboxColumn.DataPropertyName = "Initial_Value";
					textboxColumn.Name = textboxColumn.DataPropertyName;
					textboxColumn.DisplayIndex = CurrentDisplayIndex;
					textboxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

					CurrentDisplayIndex++;
					goto case DITypes.DIAIN;
				// Timers and counters get the optional log and retentive checkboxes, a subtype
				// combo over a table this panel owns, and a preset column.
				case DITypes.DITMRCNTR:
					if (this._ShowLogColumn)
					{
						//Points to Log
						grid1.Columns.Add(new DataGridViewCheckBoxColumn());
						checkBoxColumn = (DataGridViewCheckBoxColumn)grid1.Columns[CurrentDisplayIndex];
						checkBoxColumn.HeaderText = Resources.Resources.DataItemEditor_PointsToLog_Column_Header;
						checkBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
						checkBoxColumn.DataPropertyName = "Attributes";
						checkBoxColumn.DisplayIndex = CurrentDisplayIndex;
						checkBoxColumn.ValueType = typeof(bool);
						checkBoxColumn.Name = "Points_to_Log";
						CurrentDisplayIndex++;
					}
					if (this._ShowRetentiveColumn)
					{
						textboxColumn.ValueType = typeof(System.String);
						grid1.Columns.Add(new DataGridViewCheckBoxColumn());
						checkBoxColumn = (DataGridViewCheckBoxColumn)grid1.Columns[CurrentDisplayIndex];
						checkBoxColumn.HeaderText = Resources.Resources.DataItemEditor_Retentive_Column_Header;
						checkBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
						checkBoxColumn.DataPropertyName = "Retentive";
						checkBoxColumn.DisplayIndex = CurrentDisplayIndex;
						checkBoxColumn.ValueType = typeof(bool);
						CurrentDisplayIndex++;
					}

					//SubType
					grid1.Columns.Add(new DataGridViewComboBoxColumn() { CellTemplate = new SubTypeComboBoxCell() });
					comboColumn = (DataGridViewComboBoxColumn)grid1.Columns[CurrentDisplayIndex];
					comboColumn.HeaderText = Resources.Resources.DataItemEditor_TimerType_Column_Header;
					comboColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
					comboColumn.DisplayIndex = CurrentDisplayIndex;
					// Clone copies only the schema, so the table starts empty and holds just the
					// rows added below.
					_TimerSubTypeDT = _Project.SubTypeDT.Clone();
					// The view selects the four subtypes this column offers and is disposed once
					// its rows are copied.
					using (DataView tempView = new DataView(_Project.SubTypeDT, "ID=" + Convert.ToInt64(DISubTypes.Counter) + " OR ID=" + Convert.ToInt64(DISubTypes.Unconfigured) + " OR ID=" + Convert.ToInt64(DISubTypes.HrsMinSec) + " OR ID=" + Convert.ToInt64(DISubTypes.MSec), string.Empty, DataViewRowState.CurrentRows))
					{
						foreach (DataRowView rowView in tempView)
						{
							DataRow newRow = _TimerSubTypeDT.NewRow();
							newRow["ID"] = rowView["ID"];
							// Counter and Unconfigured keep their shared descriptions, while
							// HrsMinSec and MSec get timer-specific labels. The IDs stay the same,
							// so SubType_ID values match both tables.
							switch ((DISubTypes)(int)Convert.ToInt64(rowView["ID"]))
							{
								case DISubTypes.Counter:
								case DISubTypes.Unconfigured:
									newRow["Description"] = rowView["Description"];
									break;
								case DISubTypes.HrsMinSec:
									newRow["Description"] = Resources.Resources.DataItemEditor_TimerCounterSeconds;
									break;
								case DISubTypes.MSec:
									newRow["Description"] = Resources.Resources.DataItemEditor_TimerCounterDuration;
									break;
							}
							_TimerSubTypeDT.Rows.Add(newRow);
						}
					}
					// Bound to the table itself, so SubTypeComboBoxCell's lookup searches only
					// these four rows with their renamed descriptions.
					comboColumn.DataSource = _TimerSubTypeDT;
					comboColumn.DisplayMember = "Description";
					comboColumn.ValueMember = "ID";
					comboColumn.DataPropertyName = "SubType_ID";
					using (Graphics g = Graphics.FromHwnd(grid1.Handle))
					{
						comboColumn.DropDownWidth = (int)g.MeasureString(Convert.ToString(_Project.SubTypeDT.Rows[0]["Description"]), grid1.DefaultCellStyle.Font).Width + 15;
					}
					comboColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
					CurrentDisplayIndex++;

					//Preset Value
					grid1.Columns.Add(new DataGridViewTextBoxColumn());
					textboxColumn = (DataGridViewTextBoxColumn)grid1.Columns[CurrentDisplayIndex];
					textboxColumn.HeaderText = Resources.Resources.DataItemEditor_TimerPreset_Column_Header;
					textboxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
					textboxColumn.DataPropertyName = "Initial_Value";
					textboxColumn.Name = textboxColumn.DataPropertyName;
					textboxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
					textboxColumn.DisplayIndex = CurrentDisplayIndex;

					CurrentDisplayIndex++;
					goto case DITypes.DIAIN;
				// Registers get the optional log and retentive checkboxes, a subtype combo
				// offering seven subtypes, and an optional initial value.
				case DITypes.DIREGISTER:
					if (this._ShowLogColumn)
					{
						//Points to Log
						grid1.Columns.Add(new DataGridViewCheckBoxColumn());
						checkBoxColumn = (DataGridViewCheckBoxColumn)grid1.Columns[CurrentDisplayIndex];
						checkBoxColumn.HeaderText = Resources.Resources.DataItemEditor_PointsToLog_Column_Header;
						checkBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
						checkBoxColumn.DataPropertyName = "Attributes";
						checkBoxColumn.DisplayIndex = CurrentDisplayIndex;
						checkBoxColumn.ValueType = typeof(bool);
						checkBoxColumn.Name = "Points_to_Log";
						CurrentDisplayIndex++;
					}
					if (this._ShowRetentiveColumn)
					{
						textboxColumn.ValueType = typeof(System.String);
						grid1.Columns.Add(new DataGridViewCheckBoxColumn());
						checkBoxColumn = (DataGridViewCheckBoxColumn)grid1.Columns[CurrentDisplayIndex];
						checkBoxColumn.HeaderText = Resources.Resources.DataItemEditor_Retentive_Column_Header;
						checkBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
						checkBoxColumn.DataPropertyName = "Retentive";
						checkBoxColumn.DisplayIndex = CurrentDisplayIndex;
						CurrentDisplayIndex++;
					}

					//SubType
					grid1.Columns.Add(new DataGridViewComboBoxColumn() { CellTemplate = new SubTypeComboBoxCell() });
					comboColumn = (DataGridViewComboBoxColumn)grid1.Columns[CurrentDisplayIndex];
					comboColumn.HeaderText = Resources.Resources.DataItemEditor_TimerType_Column_Header;
					comboColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
					comboColumn.DisplayIndex = CurrentDisplayIndex;
					// The filter lists Integer, Date, Time, DayOfWeek, Counter, MSec and
					// HrsMinSec. Other stored subtypes still show their names through the cell's
					// whole-table lookup.
					comboColumn.DataSource = new DataView(_Project.SubTypeDT, "ID=" + Convert.ToInt64(DISubTypes.Integer) + " OR ID=" + Convert.ToInt64(DISubTypes.Date) + " OR ID=" + Convert.ToInt64(DISubTypes.Time) + " OR ID=" + Convert.ToInt64(DISubTypes.DayOfWeek) + " OR ID=" + Convert.ToInt64(DISubTypes.Counter) + " OR ID=" + Convert.ToInt64(DISubTypes.MSec) + " OR ID=" + Convert.ToInt64(DISubTypes.HrsMinSec), string.Empty, DataViewRowState.CurrentRows);
					comboColumn.DisplayMember = "Description";
					comboColumn.ValueMember = "ID";
					comboColumn.DataPropertyName = "SubType_ID";
					using (Graphics g = Graphics.FromHwnd(grid1.Handle))
					{
						comboColumn.DropDownWidth = (int)g.MeasureString(Convert.ToString(_Project.SubTypeDT.Rows[0]["Description"]), grid1.DefaultCellStyle.Font).Width + 15;
					}
					comboColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;

					//Register Type
					_RegisterTypeComboColumn = CurrentDisplayIndex;
					CurrentDisplayIndex++;

					// Added only with _ShowInitialValueColumn set; otherwise the last text column
					// stays Tag_Name and keeps its String type.
					if (this._ShowInitialValueColumn)
					{
						//Initial Value
						grid1.Columns.Add(new DataGridViewTextBoxColumn());
						textboxColumn = (DataGridViewTextBoxColumn)grid1.Columns[CurrentDisplayIndex];
						textboxColumn.HeaderText = Resources.Resources.DataItemEditor_InitialValue_Column_Header;
						textboxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
						textboxColumn.DataPropertyName = "Initial_Value";
						textboxColumn.Name = textboxColumn.DataPropertyName;
						textboxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
						textboxColumn.DisplayIndex = CurrentDisplayIndex;

						CurrentDisplayIndex++;
					}
					goto case DITypes.DIAIN;
				// DIHSC panels get the optional log column and a preset column bound to
				// Initial_Value.
				case DITypes.DIHSC:
					if (this._ShowLogColumn)
					{
						//Points to Log
						grid1.Columns.Add(new DataGridViewCheckBoxColumn());
						checkBoxColumn = (DataGridViewCheckBoxColumn)grid1.Columns[CurrentDisplayIndex];
						checkBoxColumn.HeaderText = Resources.Resources.DataItemEditor_PointsToLog_Column_Header;
						checkBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
						checkBoxColumn.DataPropertyName = "Attributes";
						checkBoxColumn.DisplayIndex = CurrentDisplayIndex;
						checkBoxColumn.ValueType = typeof(bool);
						checkBoxColumn.Name = "Points_to_Log";
						CurrentDisplayIndex++;
					}

					//Initial Value
					grid1.Columns.Add(new DataGridViewTextBoxColumn());
					textboxColumn = (DataGridViewTextBoxColumn)grid1.Columns[CurrentDisplayIndex];
					textboxColumn.HeaderText = Resources.Resources.DataItemEditor_TimerPreset_Column_Header;
					textboxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
					textboxColumn.DataPropertyName = "Initial_Value";
					textboxColumn.Name = textboxColumn.DataPropertyName;
					textboxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
					textboxColumn.DisplayIndex = CurrentDisplayIndex;
					CurrentDisplayIndex++;
					goto case DITypes.DIAIN;

				// Message items show their subtype read-only over the unfiltered subtype table.
				// DisplayStyle Nothing draws it as plain text with no drop-down button.
				case DITypes.DIMESSAGE:
					//Subtype
					grid1.Columns.Add(new DataGridViewComboBoxColumn() { CellTemplate = new SubTypeComboBoxCell() });
					comboColumn = (DataGridViewComboBoxColumn)grid1.Columns[CurrentDisplayIndex];
					comboColumn.HeaderText = Resources.Resources.DataItemEditor_TimerType_Column_Header;
					comboColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
					comboColumn.ReadOnly = true;
					comboColumn.DisplayIndex = CurrentDisplayIndex;
					comboColumn.DataSource = new DataView(_Project.SubTypeDT);
					comboColumn.DisplayMember = "Description";
					comboColumn.ValueMember = "ID";
					comboColumn.DataPropertyName = "SubType_ID";
					using (Graphics g = Graphics.FromHwnd(grid1.Handle))
					{
						comboColumn.DropDownWidth = (int)g.MeasureString(Convert.ToString(_Project.SubTypeDT.Rows[0]["Description"]), grid1.DefaultCellStyle.Font).Width + 15;
					}
					comboColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
					CurrentDisplayIndex++;
					goto case DITypes.DIAIN;

				// Every case ends here. If the last text column added was Initial_Value, it
				// becomes Int32, so text that is not a whole number raises DataError instead of
				// reaching the row. For DIAIN and DIAOUT the last text column is Tag_Name, which
				// stays String.
				case DITypes.DIAOUT:
				case DITypes.DIAIN:
					//Description
					if (textboxColumn.Name == "Initial_Value")
						textboxColumn.ValueType = typeof(System.Int32);
					grid1.Columns.Add(new DataGridViewTextBoxColumn());
					textboxColumn = (DataGridViewTextBoxColumn)grid1.Columns[CurrentDisplayIndex];
					textboxColumn.HeaderText = Resources.Resources.DataItemEditor_Description_Column_Header;
					// Fill makes the description take whatever width the other columns leave.
					textboxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
					textboxColumn.DataPropertyName = "Description";
					textboxColumn.DisplayIndex = CurrentDisplayIndex;
					textboxColumn.ValueType = typeof(System.String);
					textboxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

					CurrentDisplayIndex++;
					// The grid sizes itself to its content. Resize later sets an explicit height. Under
					// Mono a docked grid that sizes itself resizes on each paint and never settles once
					// its rows need a scroll bar, so there Resize alone sets the height.
					grid1.AutoSize = System.Type.GetType("Mono.Runtime") == null;
					grid1.Refresh();
					break;

				default:
					// A DITypes value that no case handles stops construction here with an
					// exception.
					throw new Exception("FrmDataItemEditor.DataItemPanel - Unhandled DITypes passed");
			}
		}

		#endregion

		#region Interface

		#region Properties

		/// <summary>
		/// Setting the state toggles through CollapseButton_Click only when the new state differs
		/// from the current one. A collapse can be refused while rows have errors, so the state may
		/// still read Expanded after it is set to Collapsed.
		/// </summary>
		public DataItemPanelStates State
		{
			get { return _PanelState; }
			set
			{
				switch (value)
				{
					case DataItemPanelStates.Collapsed:
						if (_PanelState == DataItemPanelStates.Expanded)
						{
							CollapseButton_Click(this, new EventArgs());
						}
						break;
					case DataItemPanelStates.Expanded:
						if (_PanelState == DataItemPanelStates.Collapsed)
						{
							CollapseButton_Click(this, new EventArgs());
						}
						break;
				}
			}
		}

		public DITypes Type
		{
			get { return _Type; }
		}

		/// <summary>
		/// Reads or replaces the binding source's row filter, which narrows the rows of the type's
		/// view that the grid shows.
		/// </summary>
		public string Filter
		{
			get
			{
				return _BS.Filter;
			}
			set
			{
				_BS.Filter = value;
			}
		}

		/// <summary>
		/// Exposes the binding source itself, so callers can read its current row and count.
		/// </summary>
		public BindingSource Bindings
		{
			get { return _BS; }
		}

		/// <summary>
		/// Lets the owner read or reset the one-shot flag that CheckGridValue honours.
		/// </summary>
		public bool ErrorShowed
		{
			get { return _ErrorShowed; }
			set { _ErrorShowed = value; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Fits the panel to the host width and computes the grid and expanded heights from the row
		/// count at the time of the call; the expanded height is computed nowhere else.
		/// </summary>
		public void Resize()
		{
			// _BS is null after Dispose, and then there is nothing to size.
			if (_BS == null)
				return;

			int panelWidth = (_HostPanel.ClientRectangle.Width - SystemInformation.VerticalScrollBarWidth - 2);
			Width = panelWidth;
			DataGridView tempGrid = (DataGridView)Controls[0];

			//Set the size of panel with the current read only settings
			int numRows = (_BS.Count < 20) ? _BS.Count : 20;
			// The grid gets the heights of at most 20 rows plus three header heights. For example,
			// 30 rows of 22 pixels with 23-pixel headers give 20 * 22 + 3 * 23 = 509.
			int ActiveHeight = 0;
			for (int i = 0; i < numRows; i++) { ActiveHeight += tempGrid.Rows[i].Height; }//Get dyamic height of active rows
			ActiveHeight += tempGrid.ColumnHeadersHeight * 3;
			tempGrid.Size = new Size(panelWidth, (ActiveHeight));
			// The expanded panel fits the header, the grid and a horizontal scroll bar; a 29-pixel
			// header, a 509-pixel grid and a 17-pixel bar make 555.
			_ExpandedHeight = _CollapsedHeight + tempGrid.Height + SystemInformation.HorizontalScrollBarHeight;
			// The splitter and the header take the new width too.
			Controls[1].Width = panelWidth;
			Controls[2].Width = panelWidth;

			Invalidate();
		}

		/// <summary>
		/// Rereads the header and grid fonts and colours from preferences and applies them to the
		/// panel, the title label, the splitter and the grid, reaching each through its fixed child
		/// position.
		/// </summary>
		public void SetPreferences()
		{
			Utilities.App.PrefMgr[Utilities.PrefType.Project].Prefix = "Nano.DataItemEditor";
			Font = Utilities.App.PrefMgr[Utilities.PrefType.Project].Font("HeaderFont");
			ForeColor = Utilities.App.PrefMgr[Utilities.PrefType.Project].GetColor("HeaderFontColor");
			BackColor = Utilities.App.PrefMgr[Utilities.PrefType.Project].GetColor("BackColor");

			// Controls[2].Controls[1] is the title label inside the header panel.
			Controls[2].Controls[1].Font = Utilities.App.PrefMgr[Utilities.PrefType.Project].Font("HeaderFont");
			Controls[2].Controls[1].ForeColor = Utilities.App.PrefMgr[Utilities.PrefType.Project].GetColor("HeaderFontColor");
			Controls[2].Controls[1].BackColor = Utilities.App.PrefMgr[Utilities.PrefType.Project].GetColor("BackColor");
			Controls[1].ForeColor = Utilities.App.PrefMgr[Utilities.PrefType.Project].GetColor("GridFontColor");
			((DataGridView)Controls[0]).BackgroundColor = Utilities.App.PrefMgr[Utilities.PrefType.Project].GetColor("GridBackColor");
			DataGridViewCellStyle tempCellStyle = ((DataGridView)Controls[0]).DefaultCellStyle;
			tempCellStyle.ForeColor = Utilities.App.PrefMgr[Utilities.PrefType.Project].GetColor("GridFontColor");
			tempCellStyle.BackColor = Utilities.App.PrefMgr[Utilities.PrefType.Project].GetColor("GridBackColor");
			tempCellStyle.Font = Utilities.App.PrefMgr[Utilities.PrefType.Project].Font("GridFont");
			tempCellStyle = ((DataGridView)Controls[0]).ColumnHeadersDefaultCellStyle;
			tempCellStyle.ForeColor = Utilities.App.PrefMgr[Utilities.PrefType.Project].GetColor("GridHeaderFontColor");
			tempCellStyle.BackColor = Utilities.App.PrefMgr[Utilities.PrefType.Project].GetColor("GridHeaderBackColor");
			tempCellStyle.Font = Utilities.App.PrefMgr[Utilities.PrefType.Project].Font("GridHeaderFont");

		}

		/// <summary>
		/// Return true if no error, else return false
		/// </summary>
		public bool CheckGridValue(DataGridView grid)
		{
			// Expects a current cell. The error is the one the project set on the bound row's column
			// (Mono's cell ErrorText does not show row errors); an empty string when there is none or
			// the cell is bound to no column (the cross-reference link).
			string column = grid.CurrentCell.OwningColumn.DataPropertyName;
			string errorText = column.Length == 0 ? string.Empty : ((DataRowView)_BS.Current).Row.GetColumnError(column);

			// A message was just shown, so this call clears the flag and passes without showing it
			// again; the next call checks normally.
			if (_ErrorShowed)
			{
				_ErrorShowed = false;
				return true;
			}

			if (errorText.Length > 0)
			{
				MessageBox.Show(string.Format(Resources.Resources.DataItemEditor_RowError, grid.CurrentCell.Value, grid.Columns[grid.CurrentCell.ColumnIndex].HeaderText, errorText), Resources.Resources.MsgBox_DataItemEditor, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				// After the message, the two subtype-not-configured errors are cleared from
				// Initial_Value and the missing-tag-name error from Tag_Name, so each is reported
				// once.
				if (errorText == Resources.Resources.DataItem_Number_SubTypeNotConfigured || errorText == Resources.Resources.DataItem_Timer_SubTypeNotConfigured)
				{
					((DataRowView)_BS.Current).Row.SetColumnError("Initial_Value", string.Empty);
				}
				if (errorText == Resources.Resources.DataItem_Tag_Name_Required)
				{
					((DataRowView)_BS.Current).Row.SetColumnError("Tag_Name", string.Empty);
				}
				// A subtype-in-use error is cleared from SubType_ID and focus is left as it is.
				// Any other error refocuses the grid and queues a Left key for it.
				if(errorText == Resources.Resources.DataItem_SubTypeInUse)
                {
					((DataRowView)_BS.Current).Row.SetColumnError("SubType_ID", string.Empty);
                }
				else
				{
					Controls[0].Focus();
					SendKeys.Send("{LEFT}");
				}
				// Reopens editing on the current cell with its text selected, and marks the
				// message as shown so the next check is skipped.
				grid.BeginEdit(true);
				_ErrorShowed = true;
				return false;
			}
			return true;
		}

		#endregion

		#endregion

		#region Private Helpers

		/// <summary>
		/// Stops the grid's own error dialog and exception, then shows a formatting message chosen
		/// by the current column's header text.
		/// </summary>
		private void DataItemGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			e.Cancel = true; //Stop RowEnter WB bindings Exception
			e.ThrowException = false;

			DataGridView grid = (DataGridView)sender;

			// This is an equality test, not a flag test: only that exact combination of contexts
			// shows a message, and every other context passes silently.
			if (e.Context == (DataGridViewDataErrorContexts.Parsing | DataGridViewDataErrorContexts.Commit | DataGridViewDataErrorContexts.CurrentCellChange))
			{
				if (grid.CurrentCell.OwningColumn.HeaderText == Resources.Resources.DataItemEditor_PulseFlash_Value_Column_Header)
				{
					MessageBox.Show(Resources.Resources.DataItemEditor_PulseValue_FormattingError, Resources.Resources.MsgBox_DataItemEditor, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else if (grid.CurrentCell.OwningColumn.HeaderText == Resources.Resources.DataItemEditor_TimerPreset_Column_Header)
				{
					MessageBox.Show(Resources.Resources.DataItemEditor_Preset_FormattingError, Resources.Resources.MsgBox_DataItemEditor, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else if (grid.CurrentCell.OwningColumn.HeaderText == Resources.Resources.DataItemEditor_InitialValue_Column_Header)
				{
					MessageBox.Show(Resources.Resources.DataItemEditor_InitialValue_FormattingError, Resources.Resources.MsgBox_DataItemEditor, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				

			}

		}

		/// <summary>
		/// Sends F4 to open the list when the cell edits through a combo box, and F2 to every other
		/// cell, because the grid enters edit mode only on F2. Cells with no edit type, such as
		/// checkboxes, also get F2.
		/// </summary>
		private void DataItemGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
		{

			DataGridView Grid = (DataGridView)sender;
			//Send F4 key to dropdowns - F2 to all other cells
			if (Grid[e.ColumnIndex, e.RowIndex].EditType != null &&
					Grid[e.ColumnIndex, e.RowIndex].EditType.ToString() == "System.Windows.Forms.DataGridViewComboBoxEditingControl")
			{
				SendKeys.Send("{F4}");
			}
			else
			{
				SendKeys.Send("{F2}");
			}
		}

		/// <summary>
		/// Wired to CellValueChanged. Clearing the flag first makes every new value get checked,
		/// even right after a message.
		/// </summary>
		private void DataItemGrid_CellValidated(object sender, DataGridViewCellEventArgs e)
		{
			DataGridView Grid = (DataGridView)sender;
			_ErrorShowed = false;
			CheckGridValue(Grid);
		}

		/// <summary>
		/// Header clicks have RowIndex -1 and are skipped. A link-cell click passes the row's
		/// Logical_ID text to the editor's cross-reference handler.
		/// </summary>
		private void DataItemGrid_CellContentClicked(object sender, DataGridViewCellEventArgs e)
		{
			if (((DataGridView)Controls[0]).Columns[e.ColumnIndex].Name == Resources.Resources.DataItemEditor_CrossReference_Button && e.RowIndex != -1)
			{
				DataGridViewRow row = ((DataGridView)sender).Rows[e.RowIndex];
				FrmDataItemEditor.OnXRefSelected(Convert.ToString(row.Cells[DataItemPanel.LogicalIDColumn].Value));
			}

		}

		/// <summary>
		/// After rows are added, flag rows from the project's first system-flag index onward, and
		/// register rows from the first system-register index onward, become read-only and greyed.
		/// </summary>
		private void DataItemGrid_RowsAdded(object sender, EventArgs e)
		{
			if (this._Type == DITypes.DIFLAG)
			{
				// The loop restyles every row from that index to the end on each call, not only
				// the new rows, and does nothing when the index is at or past the row count.
				for (int i = this._Project.FirstSystemFlagIndex; i < ((DataGridView)Controls[0]).Rows.Count; i++)
				{
					((DataGridView)Controls[0]).Rows[i].ReadOnly = true;
					((DataGridView)Controls[0]).Rows[i].DefaultCellStyle.BackColor = Color.Snow;
					((DataGridView)Controls[0]).Rows[i].DefaultCellStyle.ForeColor = Color.Gray;
				}
			}
			else if (this._Type == DITypes.DIREGISTER)
			{
				for (int i = this._Project.FirstSystemRegisterIndex; i < ((DataGridView)Controls[0]).Rows.Count; i++)
				{
					((DataGridView)Controls[0]).Rows[i].ReadOnly = true;
					((DataGridView)Controls[0]).Rows[i].DefaultCellStyle.BackColor = Color.Snow;
					((DataGridView)Controls[0]).Rows[i].DefaultCellStyle.ForeColor = Color.Gray;
				}
			}
		}

		/// <summary>
		/// While the panel is collapsed, draws a line two pixels above the header's bottom, across
		/// the header's width; an expanded panel gets no line.
		/// </summary>
		private void CollapsedPanel_Paint(object sender, PaintEventArgs e)
		{
			if (_PanelState == DataItemPanelStates.Collapsed)
			{
				e.Graphics.DrawLine(SystemPens.GradientActiveCaption, 0, _CollapsedHeight - 2, Controls[2].Width, _CollapsedHeight - 2);
			}
		}

		/// <summary>
		/// Toggles the panel. Expanding shows and enables the grid at _ExpandedHeight and switches
		/// the button to the collapse image.
		/// </summary>
		private void CollapseButton_Click(object sender, EventArgs e)
		{
			switch (_PanelState)
			{
				case DataItemPanelStates.Collapsed:
					_PanelState = DataItemPanelStates.Expanded;
					Height = _ExpandedHeight;
					Controls[0].Visible = true;
					Controls[0].Enabled = true;
					((Button)Controls[2].Controls[0]).ImageKey = "Collapse";

					break;
				case DataItemPanelStates.Expanded:
					//Summarize errors before collapsing
					bool combinedError = false;
					// Collapsing first gathers one line per column error across every row of the
					// type's view; any single error blocks the collapse.
					StringBuilder summary = new StringBuilder(Environment.NewLine);
					foreach (DataRowView TempView in _Project.GetDataItemView(_Type))
					{
						DataRow tempRow = TempView.Row;

						if (tempRow.HasErrors)
						{
							DataColumn[] columnArray = tempRow.GetColumnsInError();
							for (int i = 0; i <= columnArray.GetUpperBound(0); i++)
							{
								// Each line gives the row's Logical_ID, the grid header of the
								// column in error (empty when no grid column binds it) and the
								// error text.
								summary.Append(string.Format(Resources.Resources.DataItemEditor_RowError, tempRow["Logical_ID"], ColumnHeader(columnArray[i].ColumnName), tempRow.GetColumnError(columnArray[i])));
								summary.Append(Environment.NewLine);
								combinedError = true;
							}
						}
					}
					// With errors, the summary is shown, _ErrorShowed is set, and the method
					// returns before the state changes or the manager is called.
					if (combinedError == true)
					{
						MessageBox.Show(string.Format(Resources.Resources.DataItemEditor_ErrorSummary, summary), Resources.Resources.MsgBox_DataItemEditor, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						_ErrorShowed = true;
						return;
					}

					_PanelState = DataItemPanelStates.Collapsed;
					Height = _CollapsedHeight;
					Controls[0].Visible = false;
					Controls[0].Enabled = false;
					((Button)Controls[2].Controls[0]).ImageKey = "Expand";
					break;
			}

			// Reports this panel's index after either completed toggle.
			_PanelManager(this._Index);
		}
		/// <summary>
		/// Keeps the grid read-only for as long as the host is online.
		/// </summary>
		private void FrmDataItemEditor_ConnectionStateChangeEvent(object obj, ConnectionStateEventArgs e)
		{
			((DataGridView)this.Controls[0]).ReadOnly = _Host.IsOnline;
		}
		/// <summary>
		/// Turns the log checkbox's bool into a full Attributes value by setting or clearing the
		/// log bit in the row's current Attributes, so the bound column receives a uint and not a
		/// bool.
		/// </summary>
		private void DataItemGrid_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
		{
			if (((DataGridView)Controls[0]).Columns[e.ColumnIndex].Name == "Points_to_Log")
			{
				DataView dataItemView = this._Project.GetDataItemView(this._Type);
				// Reads the row from the type's view by grid row index, which relies on the grid
				// rows following that view's order.
				uint attributes = Convert.ToUInt32(dataItemView[e.RowIndex]["Attributes"]);

				if ((bool)e.Value)
					e.Value = DataItem.SetPointToLog(attributes);
				else
					e.Value = DataItem.ClearPointToLog(attributes);

				// Marks the value as parsed so the grid does not convert it again.
				e.ParsingApplied = true;
			}
		}

		/// <summary>
		/// Shows the log bit of Attributes as the checkbox state, and the cross-reference text in
		/// its link cells (Mono draws a link cell's value only, not the column text).
		/// </summary>
		private void DataItemGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.ColumnIndex == 0 && e.Value == null)
			{
				e.Value = Resources.Resources.DataItemEditor_CrossReference_Button;
				e.FormattingApplied = true;
			}
			if (((DataGridView)Controls[0]).Columns[e.ColumnIndex].Name == "Points_to_Log")
			{
				DataView dataItemView = this._Project.GetDataItemView(this._Type);
				uint attributes = Convert.ToUInt32(dataItemView[e.RowIndex]["Attributes"]);

				// The checkbox reflects only the log bit; the other bits of Attributes do not
				// affect it.
				if (DataItem.GetPointToLog(attributes))
					e.Value = true;
				else
					e.Value = false;

				e.FormattingApplied = true;
			}
		}
		/// <summary>
		/// Returns the header of the first grid column bound to the named data column, or an empty
		/// string when no column is bound to it; the collapse summary uses it.
		/// </summary>
		public string ColumnHeader(string TargetColumn)
		{
			foreach (DataGridViewColumn element in ((DataGridView)Controls[0]).Columns)
			{
				if (element.DataPropertyName == TargetColumn) { return element.HeaderText; }
			}
			return string.Empty;
		}

		/// <summary>
		/// Cell of the subtype combo columns. It shows a subtype's DisplayMember text, stores the
		/// picked entry's ValueMember and opens its list on the cell's own entry, as the grid's combo
		/// cell does on Windows. Mono's combo cell shows the stored number, hands the picked text to
		/// the numeric SubType_ID column (which refuses it) and opens on the entry picked last.
		/// </summary>
		private class SubTypeComboBoxCell : DataGridViewComboBoxCell
		{
			/// <summary>
			/// Looks in the whole subtype table under the list, so a type the list does not offer
			/// (an unconfigured register) still shows its name.
			/// </summary>
			private object Lookup(object key, string keyMember, string resultMember)
			{
				// A DataTable source is searched directly, and a DataView source through its whole
				// underlying table, so the view's filter plays no part.
				foreach (DataRow entry in (DataSource as DataTable ?? ((DataView)DataSource).Table).Rows)
				{
					// Keys compare as strings, so an int 5 and a long 5 both match as "5".
					if (Convert.ToString(entry[keyMember]) == Convert.ToString(key)) { return entry[resultMember]; }
				}
				return null;
			}

			protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
			{
				// Shows the description for a stored ID. An ID that is not found shows as its own
				// text, and null shows as an empty string.
				return Convert.ToString(Lookup(value, ValueMember, DisplayMember) ?? value);
			}

			/// <summary>
			/// Turns the picked description back into its ID for SubType_ID.
			/// </summary>
			public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
			{
				// Nothing picked (the list does not offer the cell's type) keeps the cell's type.
				return Lookup(formattedValue, DisplayMember, ValueMember) ?? Value;
			}

			public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
			{
				// Clearing the selection before setting Text makes the list open on the item whose
				// text matches this cell, not on the item picked earlier.
				base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
				((ComboBox)DataGridView.EditingControl).SelectedIndex = -1;
				DataGridView.EditingControl.Text = Convert.ToString(initialFormattedValue);
			}
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Detaches the host and grid handlers and unbinds the grid. Only the subtype tables and
		/// views this panel created, and its image list, are disposed. The shared project tables are
		/// left alone. The base then releases the panel and its grid.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// When finalizing, only the base runs; the handlers, the binding and the owned data
			// are released only on explicit disposal.
			if (!disposing)
			{
				base.Dispose(disposing);
				return;
			}
			// Removing this handler stops the host from calling into the panel after disposal.
			_Host.ConnectionStateChangeEvent -= new EventHandler<ConnectionStateEventArgs>(FrmDataItemEditor_ConnectionStateChangeEvent);
			((DataGridView)Controls[0]).CellEnter -= new DataGridViewCellEventHandler(DataItemGrid_CellEnter);
			((DataGridView)Controls[0]).CellValueChanged -= new DataGridViewCellEventHandler(DataItemGrid_CellValidated);
			((DataGridView)Controls[0]).CellContentClick -= new DataGridViewCellEventHandler(DataItemGrid_CellContentClicked);
			((DataGridView)Controls[0]).DataError -= new DataGridViewDataErrorEventHandler(DataItemGrid_DataError);
			((DataGridView)Controls[0]).RowsAdded -= new DataGridViewRowsAddedEventHandler(DataItemGrid_RowsAdded);
			((DataGridView)Controls[0]).DataSource = null;
			_BS = null;
			// Disposes the subtype source that each type created: the output and register
			// DataViews, found through their saved column indexes, and the timer table.
			switch (_Type)
			{
				case DITypes.DIOUTPUT:
					((DataView)((DataGridViewComboBoxColumn)((DataGridView)Controls[0]).Columns[_OutputTypeComboColumn]).DataSource).Dispose();
					break;
				case DITypes.DITMRCNTR:
					_TimerSubTypeDT.Dispose();
					break;
				case DITypes.DIREGISTER:
					((DataView)((DataGridViewComboBoxColumn)((DataGridView)Controls[0]).Columns[_RegisterTypeComboColumn]).DataSource).Dispose();
					break;
			}
			// Disposes the container that holds imageList.
			components.Dispose();
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataItemPanel));
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Magenta;
			this.imageList.Images.SetKeyName(0, "Collapse");
			this.imageList.Images.SetKeyName(1, "Expand");
			this.ResumeLayout(false);
		}
		#endregion
	}
}
