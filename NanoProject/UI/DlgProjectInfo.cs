/*
 * Shows a tool window with two tabs. One tab is a grid of compile messages bound to a
 * CompileMessageTable. The other is a cross-reference grid listing where one data item, chosen by
 * logical ID, is used in charts and messages. Setup must run before the form loads, because Load,
 * the update callback and the handlers all read the host, project and table it stores. Load
 * restores the saved size and position, fills the cross-reference grid and colors error and
 * warning rows, and FormClosing writes the position back to the project preferences. Double-clicks
 * and the context menus turn the current row into one of the static Jump events, which other code
 * subscribes to for navigation.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CysaTor;
using Utilities;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.UI;
using NanoProject.UI.Resources;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace NanoProject.UI
{
	/// <summary>
	/// Project information dialog, displays project messages and cross reference information.
	/// 
	/// WARNING: Some UI elements (e.g., context menu caption) are set in code because of MS issue with
	/// GetObject creating null textboxes on instantiation.
	/// </summary>
    public sealed partial class DlgProjectInfo : Form
    {
        #region Member Data
        /// <summary>
        /// Supplies DialogOwner, the window that Load sizes and places this dialog against.
        /// </summary>
        private IHost _Host;
        /// <summary>
        /// The message source bound through _BS; it is also the subscriber list this dialog joins
        /// in Setup and leaves in FormClosing.
        /// </summary>
        private CompileMessageTable _CompileMsgTable;
        private IProject _Project;
        /// <summary>
        /// Created in Setup; the messages grid's current row, Filter and Position all go through
        /// it, and FormClosed disposes it.
        /// </summary>
        private BindingSource _BS;
        /// <summary>
        /// This and _WarningCellStyle are copies of the messages grid's default style with only
        /// BackColor changed; one instance is shared by every error row and one by every warning
        /// row.
        /// </summary>
        private DataGridViewCellStyle _ErrorCellStyle;
        private DataGridViewCellStyle _WarningCellStyle;
        /// <summary>
        /// A view over the project's XRef table filtered to one data item; FillXRefGrid disposes
        /// and replaces it each time it runs.
        /// </summary>
        private System.Data.DataView _XRefView;
        /// <summary>
        /// The logical ID of the data item shown on the cross-reference tab; an empty string leaves
        /// that grid empty.
        /// </summary>
        private string _XRefLogicalID;
        #endregion

        #region Public Datatypes
        /// <summary>
        /// The argument to SelectTab; each value maps to one tab page by its control name.
        /// </summary>
        public enum Tabs { XRef, Messages};
       	/// <summary>
       	/// The order must match the order in which the constructor adds columns, because each value
       	/// is used both as a DisplayIndex and as the cell index into dgvXRef rows. The first three
       	/// columns are hidden keys that are read back on double-click.
       	/// </summary>
       	private enum XRefCols { FlowchartID, BlockID, MessageID, Type, Name, Location, Address, Action };
        #endregion

        #region Public Delegates
        public delegate void JumpToChartDelegate(string chartName);
        /// <summary>
        /// The Jump events and ProjectInfoClosed are static, so handlers attached once are shared
        /// by every instance of the dialog and stay attached after it closes.
        /// </summary>
        public static event JumpToChartDelegate JumpToChart;
        /// <summary>
        /// Raises JumpToChart with a flowchart name, or does nothing when there are no subscribers;
        /// the other On* helpers below follow the same pattern.
        /// </summary>
        private void OnJumpToChart(string chartName)
        {
            if (JumpToChart != null)
                JumpToChart(chartName);
        }

        /// <summary>
        /// Raised from both grids: by message rows whose object is a block and by cross-reference
        /// rows that resolve to a chart block.
        /// </summary>
        public delegate void JumpToBlockDelegate(BlockBase block);
        public static event JumpToBlockDelegate JumpToBlock;
        private void OnJumpToBlock(BlockBase block)
        {
            if (JumpToBlock != null)
                JumpToBlock(block);
        }

        public delegate void JumpToMessageDelegate(int messageIndex);
        public static event JumpToMessageDelegate JumpToMessage;
        /// <summary>
        /// The argument is a message index, not an ID; callers convert first, through
        /// GetMessageIndexForID or DataItem.GetLogicalIndex.
        /// </summary>
        private void OnJumpToMessage(int messageIndex)
        {
            if (JumpToMessage != null)
                JumpToMessage(messageIndex);
        }

        /// <summary>
        /// Raised only from the messages grid, when a message row's object is a DataItem.
        /// </summary>
        public delegate void JumpToDataItemDelegate(DataItem dataItem);
        public static event JumpToDataItemDelegate JumpToDataItem;
        private void OnJumpToDataItem(DataItem dataItem)
        {
            if (JumpToDataItem != null)
                JumpToDataItem(dataItem);
        }

        public delegate void ProjectInfoClosedDelegate();
        public static event ProjectInfoClosedDelegate ProjectInfoClosed;
        /// <summary>
        /// Raised last in FormClosed, after both grids are disposed.
        /// </summary>
        private void OnProjectInfoClosed()
        {
            if (ProjectInfoClosed != null)
                ProjectInfoClosed();
        }
        #endregion

        #region Constructor(s)/Destructor/Dispose Overrides
        /// <summary>
        /// Builds the grid columns in code; no data is bound until Setup runs, so the form needs
        /// Setup before it is shown.
        /// </summary>
        public DlgProjectInfo()
        {
            InitializeComponent();
            dgvMessages.Dock = DockStyle.Fill;
            // Columns are created below and bound by DataPropertyName, so auto-generation from the
            // table's columns is turned off.
            dgvMessages.AutoGenerateColumns = false;
            dgvMessages.BorderStyle = BorderStyle.Fixed3D;
            dgvMessages.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            dgvMessages.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;

            // Cloning the default style keeps its font, alignment and selection colors, so only
            // the back color differs from ordinary rows.
            _ErrorCellStyle = new DataGridViewCellStyle(dgvMessages.DefaultCellStyle);
            _ErrorCellStyle.BackColor = Color.FromArgb( 255, 0xFF, 0xC0, 0xC0);
            _WarningCellStyle = new DataGridViewCellStyle(dgvMessages.DefaultCellStyle);
            _WarningCellStyle.BackColor = Color.Wheat;

            // Messages tab: add two columns to grid
            // 1) column for message text
            // 2) filler coolumn b/c the ListView was really nice at expanding columns;
            //    we want the same here when dock-filling the DataGridView
            dgvMessages.Columns.Add(new DataGridViewTextBoxColumn());
            // Bound to the table's Text column and sized to its longest cell, so it can grow wider
            // than the grid.
            DataGridViewTextBoxColumn txtBox = (DataGridViewTextBoxColumn)dgvMessages.Columns[0];
            txtBox.DataPropertyName = "Text";
            txtBox.DisplayIndex = 0;
            txtBox.ReadOnly = true;
            txtBox.ValueType = typeof(string);
            txtBox.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;


            dgvMessages.Columns.Add(new DataGridViewTextBoxColumn());
            txtBox = (DataGridViewTextBoxColumn)dgvMessages.Columns[1];
            // Bound by name to Filler; with Fill sizing it takes whatever width the text column
            // leaves, so a row's highlight spans the grid.
            txtBox.DataPropertyName = "Filler";
            txtBox.DisplayIndex = 1;
            txtBox.ReadOnly = true;
            txtBox.ValueType = typeof(string);
            txtBox.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            // X-reference Tab: set up grid's nature and add columns
            dgvXRef.Dock = DockStyle.Fill;
            dgvXRef.AutoGenerateColumns = false;
            dgvXRef.BorderStyle = BorderStyle.Fixed3D;
            // i counts columns as they are added, so each Columns[i++] is the column just created
            // and its index equals its XRefCols value.
            DataGridViewTextBoxColumn txtCol = null;
            int i = 0;

            dgvXRef.Columns.Add(new DataGridViewTextBoxColumn());
            txtCol = (DataGridViewTextBoxColumn)dgvXRef.Columns[i++];
            txtCol.HeaderText = string.Empty;
            // Hidden key columns hold the chart, block and message IDs as Int64 so that
            // dgvXRef_CellDoubleClick can resolve the row again.
            txtCol.Width = txtCol.MinimumWidth;
            txtCol.Visible = false;
            txtCol.DisplayIndex = (int)XRefCols.FlowchartID;
            txtCol.ReadOnly = true;
            txtCol.ValueType = typeof(System.Int64);

            dgvXRef.Columns.Add(new DataGridViewTextBoxColumn());
            txtCol = (DataGridViewTextBoxColumn)dgvXRef.Columns[i++];
            txtCol.HeaderText = string.Empty;
            txtCol.Width = txtCol.MinimumWidth;
            txtCol.Visible = false;
            txtCol.DisplayIndex = (int)XRefCols.BlockID;
            txtCol.ReadOnly = true;
            txtCol.ValueType = typeof(System.Int64);

            dgvXRef.Columns.Add(new DataGridViewTextBoxColumn());
            txtCol = (DataGridViewTextBoxColumn)dgvXRef.Columns[i++];
            txtCol.HeaderText = string.Empty;
            txtCol.Width = txtCol.MinimumWidth;
            txtCol.Visible = false;
            txtCol.DisplayIndex = (int)XRefCols.MessageID;
            txtCol.ReadOnly = true;
            txtCol.ValueType = typeof(System.Int64);

            dgvXRef.Columns.Add(new DataGridViewTextBoxColumn());
            txtCol = (DataGridViewTextBoxColumn)dgvXRef.Columns[i++];
            txtCol.HeaderText = Resources.Resources.InfoXRef_DocumentType;
            txtCol.Width = 80;
            txtCol.DisplayIndex = (int)XRefCols.Type;
            txtCol.ReadOnly = true;
            txtCol.ValueType = typeof(string);

            dgvXRef.Columns.Add(new DataGridViewTextBoxColumn());
            txtCol = (DataGridViewTextBoxColumn)dgvXRef.Columns[i++];
            txtCol.HeaderText = Resources.Resources.InfoXRef_DocumentName;
            txtCol.Width = 120;
            txtCol.DisplayIndex = (int)XRefCols.Name;
            txtCol.ReadOnly = true;
            txtCol.ValueType = typeof(string);

            dgvXRef.Columns.Add(new DataGridViewTextBoxColumn());
            txtCol = (DataGridViewTextBoxColumn)dgvXRef.Columns[i++];
            txtCol.HeaderText = Resources.Resources.InfoXRef_Location;
            txtCol.Width = 120;
            txtCol.DisplayIndex = (int)XRefCols.Location;
            txtCol.ReadOnly = true;
            txtCol.ValueType = typeof(string);

            dgvXRef.Columns.Add(new DataGridViewTextBoxColumn());
            txtCol = (DataGridViewTextBoxColumn)dgvXRef.Columns[i++];
            txtCol.HeaderText = Resources.Resources.InfoXRef_Address;
            txtCol.Width = 70;
            txtCol.DisplayIndex = (int)XRefCols.Address;
            txtCol.ReadOnly = true;
            txtCol.ValueType = typeof(string);

            dgvXRef.Columns.Add(new DataGridViewTextBoxColumn());
            txtCol = (DataGridViewTextBoxColumn)dgvXRef.Columns[i++];
            txtCol.HeaderText = Resources.Resources.InfoXRef_Action;
            txtCol.Width = 100;
            txtCol.DisplayIndex = (int)XRefCols.Action;
            txtCol.ReadOnly = true;
            txtCol.ValueType = typeof(string);
            // The Action column, last in display order, takes up the grid's spare width.
            txtCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }
        #endregion

        #region Property Accessors
        /// <summary>
        /// Setting this re-queries and repaints the cross-reference tab at once, whereas Setup
        /// assigns the field directly and leaves the first fill to Load.
        /// </summary>
        public string XRefLogicalID
        {
            get {return _XRefLogicalID;}
            set
            {
                _XRefLogicalID = value;
                FillXRefGrid();
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Must run before the form is shown: it binds the messages grid to the table, subscribes
        /// to message updates and records the data item for the cross-reference tab.
        /// </summary>
        public void Setup(IHost host, IProject project, CompileMessageTable compileMsgTable, string logicalID)
        {
            _Host = host;
            _Project = project;
            _CompileMsgTable = compileMsgTable;
            _BS = new BindingSource();
            _BS.DataSource = _CompileMsgTable;   // gets grid headers, too
            dgvMessages.DataSource = _BS;
            // From here on the table calls CompileMessageUpdate_CallBack on updates, until
            // FormClosing unsubscribes.
            _CompileMsgTable.RegisterCompileMessageUpdateCallBackSubscriber(new CompileMessageTable.CompileMessageUpdateCallBack(CompileMessageUpdate_CallBack));
            _XRefLogicalID = logicalID;
        }
        #endregion

        #region Private Methods
        private void FrmProjectInfo_Load(object sender, EventArgs e)
        {
            // Attached here rather than in InitializeComponent; it takes over the painting of
            // every body cell in the cross-reference grid.
            dgvXRef.CellPainting += new DataGridViewCellPaintingEventHandler(XrefGrid_CellPainting);
            // Width, Height, Left and Top are read under this prefix, and FormClosing writes them
            // back under the same one.
            App.PrefMgr[PrefType.Project].Prefix = "Nano.ProjectInformation.Position";
            Size extents = new Size( Convert.ToInt32(App.PrefMgr[PrefType.Project].Item("Width")), Convert.ToInt32(App.PrefMgr[PrefType.Project].Item("Height")));
            Point loc = new Point( Convert.ToInt32(App.PrefMgr[PrefType.Project].Item("Left")), Convert.ToInt32(App.PrefMgr[PrefType.Project].Item("Top")));
            // A height of 0 is taken to mean there are no saved extents, so the dialog defaults to
            // 525 wide and a quarter of the owner's client height, placed at the owner's lower
            // left.
            if (extents.Height == 0)
            {
                extents = new Size(525, _Host.DialogOwner.ClientRectangle.Height / 4);
                // locate near lower left
                loc = new Point(_Host.DialogOwner.Left + SystemInformation.VerticalScrollBarWidth,
                                 _Host.DialogOwner.Top + _Host.DialogOwner.ClientRectangle.Height - SystemInformation.HorizontalScrollBarHeight - this.Height);
            }
            else
            {
                // intuitively search for FlowchartTabView on screen
                if (loc.X + extents.Width - _Host.DialogOwner.Left < extents.Width * .5f)
                    loc.X = _Host.DialogOwner.Left - (int)(extents.Width *.5f);
                else if (_Host.DialogOwner.Right - loc.X < extents.Width * .5f)
                    loc.X = _Host.DialogOwner.Right - (int)(extents.Width * .5f);

                // Together with the horizontal check above, this keeps at least half the dialog
                // over the owner. With owner Top 100 and saved height 400, a Y of -250 gives
                // -250+400-100 = 50, which is less than 200, so Y becomes 100-200 = -100 and the
                // dialog overlaps the owner by 200. The bottom edge is clamped the same way
                // against Bottom.
                if (loc.Y + extents.Height - _Host.DialogOwner.Top < extents.Height * .5f)
                    loc.Y = _Host.DialogOwner.Top - (int)(extents.Height * .5f);
                else if (_Host.DialogOwner.Bottom - loc.Y < extents.Height * .5f)
                    loc.Y = _Host.DialogOwner.Bottom - (int)(extents.Height * .5f);
            }
            // Size and Location are applied only now, after the saved or default values have been
            // adjusted.
            this.Size = extents;
            this.Location = loc;

            // The first fill uses the logical ID that Setup stored.
            FillXRefGrid();

            // get our tagged levels
            DataRowView rowView;
            // Styles the rows already bound when the dialog opens, since later rows are styled in
            // dgvOutputMessages_RowsAdded; other levels keep the default style.
            foreach (DataGridViewRow row in dgvMessages.Rows)
            {
                rowView = (DataRowView)row.DataBoundItem;
                if (Convert.ToInt32(rowView["Level"]) == (int)CompileMessageTable.MsgLevels.Error)
                {
                    row.Cells[0].Style = _ErrorCellStyle;
                    row.Cells[1].Style = _ErrorCellStyle;
                }
                else if (Convert.ToInt32(rowView["Level"]) == (int)CompileMessageTable.MsgLevels.Warning)
                {
                    row.Cells[0].Style = _WarningCellStyle;
                    row.Cells[1].Style = _WarningCellStyle;
                }
            }
        }

        /// <summary>
        /// Saves the window bounds and leaves the message table's subscriber list.
        /// </summary>
        private void FrmProjectInfo_FormClosing(object sender, FormClosingEventArgs e)
        {
        
            // Unsubscribes with a fresh delegate built from the same method and instance that
            // Setup registered.
            _CompileMsgTable.RemoveCompileMessageUpdateCallBackSubscriber(new CompileMessageTable.CompileMessageUpdateCallBack(CompileMessageUpdate_CallBack));
            App.PrefMgr[PrefType.Project].Prefix = "Nano.ProjectInformation.Position";

            App.PrefMgr[PrefType.Project].UpdateDataElement("Width", Convert.ToString(this.Width));
            App.PrefMgr[PrefType.Project].UpdateDataElement("Height", Convert.ToString(this.Height));
            App.PrefMgr[PrefType.Project].UpdateDataElement("Top", Convert.ToString(this.Top));
            App.PrefMgr[PrefType.Project].UpdateDataElement("Left", Convert.ToString(this.Left));
            // Copies the updated preference content into the project, so the saved bounds are kept
            // in its Preferences.
            _Project.Preferences = App.PrefMgr[PrefType.Project].GetPreferencesContent();
        }

        private void ProjectInformation_FormClosed(object sender, FormClosedEventArgs e)
        {
			// _BS is null only if Setup was never called.
			if(_BS != null)
			{
            	_BS.Dispose();	// next lines force flush buffered updates
			}

        	dgvMessages.Dispose();       
            dgvXRef.Dispose();

            // Notifies subscribers only after the binding source and both grids are disposed.
            OnProjectInfoClosed();
        }

        /// <summary>
        /// A value other than XRef or Messages leaves the current tab selected.
        /// </summary>
        public void SelectTab(Tabs tab)
        {
            if (tab == Tabs.XRef)
                this.tabControl.SelectTab("tabXRef");
            else if (tab == Tabs.Messages)
                this.tabControl.SelectTab("tabMessages");
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Disposes the designer container, which owns both context menus because they were created
        /// with it.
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

        #region Event Handlers
        /// <summary>
        /// Called by the table on update; it moves the binding position to the last row so that the
        /// newest message becomes current in the grid.
        /// </summary>
        private void CompileMessageUpdate_CallBack()
        {
            _BS.Position = _CompileMsgTable.Rows.Count - 1;
            // Mono sizes the text column to its cells only as the grid lays out, not as rows are
            // added, and left it as narrow as the empty table's.
            dgvMessages.AutoResizeColumn(0);
        }

        /// <summary>
        /// Sets a row filter on the binding source and restyles the rows, but only when the filter
        /// text actually changes.
        /// </summary>
        private void SetCompileMessageFilter()
        {
            // filter to errors & Warnings
            System.Text.StringBuilder filter = new System.Text.StringBuilder(100);
            // The built filter admits all four levels, in the form Level=a OR Level=b OR Level=c
            // OR Level=d with each enum's integer value.
            filter.AppendFormat("Level={0} OR Level={1}", (int)CompileMessageTable.MsgLevels.Information, (int)CompileMessageTable.MsgLevels.Diagnostic);
            filter.AppendFormat(" OR Level={0}", (int)CompileMessageTable.MsgLevels.Error);
            filter.AppendFormat(" OR Level={0}", (int)CompileMessageTable.MsgLevels.Warning);
            // Rows are rebuilt from the filtered list when Filter changes, so the level styles are
            // reapplied right after it.
            if (_BS.Filter != filter.ToString())
            {
                _BS.Filter = filter.ToString();

                // get our tagged levels
                DataRowView rowView;
                foreach (DataGridViewRow row in dgvMessages.Rows)
                {
                    rowView = (DataRowView)row.DataBoundItem;
                    if (Convert.ToInt32(rowView["Level"]) == (int)CompileMessageTable.MsgLevels.Error)
                    {
                        row.Cells[0].Style = _ErrorCellStyle;
                        row.Cells[1].Style = _ErrorCellStyle;
                    }
                    else if (Convert.ToInt32(rowView["Level"]) == (int)CompileMessageTable.MsgLevels.Warning)
                    {
                        row.Cells[0].Style = _WarningCellStyle;
                        row.Cells[1].Style = _WarningCellStyle;
                    }
                }
            }
        }


        /// <summary>
        /// Colors the newly bound row by its Level column; both cells, filler included, get the
        /// style so the whole row is tinted.
        /// </summary>
        private void dgvOutputMessages_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            DataGridViewRow cell = dgvMessages.Rows[e.RowIndex];
            DataRowView row = (DataRowView)cell.DataBoundItem;
		
            if (Convert.ToInt32(row["Level"]) == (int)CompileMessageTable.MsgLevels.Error)
            {
                cell.Cells[0].Style = _ErrorCellStyle;
                cell.Cells[1].Style = _ErrorCellStyle;
            }
            else if (Convert.ToInt32(row["Level"]) == (int)CompileMessageTable.MsgLevels.Warning)
            {
                cell.Cells[0].Style = _WarningCellStyle;
                cell.Cells[1].Style = _WarningCellStyle;
            }
        }

        /// <summary>
        /// Dispatches on the runtime type of the row's Object column to the matching Jump event;
        /// the first matching type wins, and any other type does nothing. The event args are never
        /// read, which is what lets the context menu call this with null.
        /// </summary>
        private void dgvOutputMessages_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // get our data object; don't release, compiler has ownership
            System.Data.DataRow cmt_row = _CompileMsgTable.DefaultView[_BS.Position].Row;
            // The row comes from the table's DefaultView at the binding source's current position,
            // which a right-click sets through CurrentCell beforehand.
            object info = cmt_row["Object"];
            if(info is FlowChart)
            {
                OnJumpToChart( ((FlowChart)info).Name );
            }
        	else if (info is BlockBase)
        	{
                OnJumpToBlock((BlockBase)info);
        	}
            else if (info is Message)
            {
                // Messages are navigated by index, which is derived from the message's LogicalID.
                OnJumpToMessage( DataItem.GetLogicalIndex( ((Message)info).LogicalID ));
            }
            else if (info is DataItem)
            {
                OnJumpToDataItem((DataItem) info);
            }
        }

        /// <summary>
        /// A right-click on a body cell makes it current and sets the menu caption from the row's
        /// Type and Level; an empty caption later cancels the menu.
        /// </summary>
        private void dgvOutputMessages_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
        	if (e.ColumnIndex < 0 || e.RowIndex < 0)
        		return;
       		if (e.Button != MouseButtons.Right)
                return;

            dgvMessages.CurrentCell = dgvMessages[e.ColumnIndex, e.RowIndex];

            // The caption is cleared first so that a row matching no case leaves it empty. For
            // example, an Information-level block message gets no menu, while a Diagnostic
            // flowchart message gets the open-flowchart caption.
            this.dgvMessages.ContextMenuStrip.Items[0].Text = String.Empty;
            DataRowView row = (DataRowView)dgvMessages.Rows[e.RowIndex].DataBoundItem;
            CompileMessageTable.MsgTypes type = (CompileMessageTable.MsgTypes)row["Type"];
            CompileMessageTable.MsgLevels level = (CompileMessageTable.MsgLevels)row["Level"];
            if(type == CompileMessageTable.MsgTypes.FlowchartMsg && level == CompileMessageTable.MsgLevels.Diagnostic)
            {
                this.dgvMessages.ContextMenuStrip.Items[0].Text = Resources.Resources.CompileMessageContextMenu_OpenFlowchart;
            }
            else if(type == CompileMessageTable.MsgTypes.FlowblockMsg)
            {
	        	if (level == CompileMessageTable.MsgLevels.Error)
        			this.dgvMessages.ContextMenuStrip.Items[0].Text = Resources.Resources.CompileMessageContextMenu_GoToError;
	        	else if (level == CompileMessageTable.MsgLevels.Warning)
        			this.dgvMessages.ContextMenuStrip.Items[0].Text = Resources.Resources.CompileMessageContextMenu_GoToWarning;
            }
            else if(type == CompileMessageTable.MsgTypes.DataItemMsg)
            {
	        	if (level == CompileMessageTable.MsgLevels.Error)
					this.dgvMessages.ContextMenuStrip.Items[0].Text = Resources.Resources.CompileMessageContextMenu_GoToError;
			    else if (level == CompileMessageTable.MsgLevels.Warning)
        			this.dgvMessages.ContextMenuStrip.Items[0].Text = Resources.Resources.CompileMessageContextMenu_GoToWarning;
             }
            else if(type == CompileMessageTable.MsgTypes.MessageMsg)
            {
                if (level == CompileMessageTable.MsgLevels.Error)
                    this.dgvMessages.ContextMenuStrip.Items[0].Text = Resources.Resources.CompileMessageContextMenu_GoToError;
                else if (level == CompileMessageTable.MsgLevels.Warning)
                    this.dgvMessages.ContextMenuStrip.Items[0].Text = Resources.Resources.CompileMessageContextMenu_GoToWarning;
            }
        }

        /// <summary>
        /// Cancels the menu when the right-click handler left no caption, so only rows that can be
        /// navigated show it.
        /// </summary>
        private void mnuMessageGoTo_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.dgvMessages.ContextMenuStrip.Items[0].Text.Length == 0)
                e.Cancel = true;
        }

        /// <summary>
        /// Where the menu was clicked is ignored; its single item always navigates from the current
        /// row.
        /// </summary>
        private void mnuMessageGoTo_MouseClick(object sender, MouseEventArgs e)
        {
            // same behavior as double-click
            dgvOutputMessages_CellContentDoubleClick(sender, null);
        }

        /// <summary>
        /// Draw specialized background for the address column.
        /// </summary>
        private void XrefGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
        	if (e.RowIndex < 0)		// ignore header row
        		return;

            DataGridViewCell cell = this.dgvXRef.Rows[e.RowIndex].Cells[e.ColumnIndex];
            
            Rectangle cb = e.CellBounds;
            // A copy of the cell bounds; the fill covers the whole cell before the grid draws the
            // border over it.
            Rectangle rect = new Rectangle(cb.X, e.CellBounds.Y, e.CellBounds.Width, e.CellBounds.Height);
            Brush brush = null;

            // Paint the background: just one color on selection, else customize back drop
            if ((e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
            {
                // Selected rows get a vertical gradient (90 degrees) from green to light green
                // instead of the style's selection back color.
                brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect,
                                                                         System.Drawing.Color.Green,
                                                                         System.Drawing.Color.LightGreen,
                                                                         90f);
            }
            else
            {
                brush = new SolidBrush(e.CellStyle.BackColor);
            }
            e.Graphics.FillRectangle(brush, rect);
            brush.Dispose();

            // Set up the text cell value as a rendering string - may need to 
            // substitute characters at render time with symbol fonts.
            String value = (String)e.FormattedValue;
            Color color;
            if ((e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
            {
                color = e.CellStyle.SelectionForeColor;
            }
            else
            {
                color = e.CellStyle.ForeColor;
            }

            // Get color to paint text with and the font height to align text with; render text
            brush = new SolidBrush(color);
            // Centers text vertically: with a 20-pixel cell and a measured height of 13.5, y =
            // 20/2 - 6.75 = 3.25. Height / 2 is integer division, so a 21-pixel cell also gives 10
            // rather than 10.5.
            float renderTextHeight = e.Graphics.MeasureString(value, e.CellStyle.Font).Height;
        	float y = e.CellBounds.Height / 2 - renderTextHeight / 2;
        	PointF textPoint = new PointF(e.CellBounds.X + e.CellStyle.Padding.Left, e.CellBounds.Y + y);

        	// Only the Action column goes through DrawTextWithSymbols, which can substitute
        	// symbol-font characters; every other column uses plain DrawString.
        	if (e.ColumnIndex == (int)XRefCols.Action)
        		LogicEditorBase.DrawingUtilities.DrawTextWithSymbols(e.Graphics, brush, e.CellStyle.Font, value, textPoint);
        	else
            	e.Graphics.DrawString(value, e.CellStyle.Font, brush, textPoint);

      		brush.Dispose();

            // Background and content are already drawn, so only the border, error icon and focus
            // are left to the grid, and Handled stops its default painting from drawing over them.
            e.Paint(e.ClipBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ErrorIcon | DataGridViewPaintParts.Focus);
            e.Handled = true;
        }

        /// <summary>
        /// Rebuilds the cross-reference rows for _XRefLogicalID from the project's XRef table,
        /// disposing the previous view first. Rows that resolve to a chart become block rows;
        /// otherwise, rows whose message ID maps to an index become message rows, and rows matching
        /// neither are skipped.
        /// </summary>
        private void FillXRefGrid()
        {
            if (_XRefView != null)
                _XRefView.Dispose();
            this.dgvXRef.Rows.Clear();

	      	// clear grid if none is selected
	        if (_XRefLogicalID.Length == 0)
	        	return;

            DataItem dataItem = _Project.GetDataItem(_XRefLogicalID);
            // Filters by the data item's ID, not its logical ID: a data item with ID 42 yields
            // DataItem_ID='42'. CurrentRows leaves out deleted rows.
            _XRefView = new System.Data.DataView(_Project.XRef, String.Format("DataItem_ID='{0}'", dataItem.ID), String.Empty, System.Data.DataViewRowState.CurrentRows);

            // The header shows the logical ID and the tag name, separated by two spaces.
            this.lblDataItem.Text = _XRefLogicalID + "  " + dataItem.TagName;

            // This is not that efficent:
            // Chart_ID : this reduces diagraming code below making blocks exist only in the context of their container
            // _Project.GetBlockByID(blockId) is another search we avoid 
            //
            foreach (DataRowView viewRow in _XRefView)
            {
                // Both lookups run for every row, but a found chart takes precedence over a
                // message match.
                long chartId = Convert.ToInt64(viewRow["Flowchart_ID"]);
                FlowChart chart = _Project.FlowchartRefForID(chartId);
                long messageId = Convert.ToInt64(viewRow["Message_ID"]);
                int messageIndex = _Project.GetMessageIndexForID(messageId);
                // flowchart reference
                if (chart != null)
                {
                    long blockId = Convert.ToInt64(viewRow["Block_ID"]);
                    BlockBase block = chart.BlockReferenceForDalID(blockId);
                    if (block == null)
                        break;

                    int rowIndex = dgvXRef.Rows.Add();
                    dgvXRef.Rows[rowIndex].Cells[(int)XRefCols.FlowchartID].Value = chartId;
                    dgvXRef.Rows[rowIndex].Cells[(int)XRefCols.BlockID].Value = blockId;
                    // Block rows store 0 as the message ID and message rows store 0 as the chart
                    // ID, so double-click can resolve either kind through the same lookups.
                    dgvXRef.Rows[rowIndex].Cells[(int)XRefCols.MessageID].Value = 0;
                    dgvXRef.Rows[rowIndex].Cells[(int)XRefCols.Type].Value = chart.Type == ChartTypes.Flowchart ?
                        Resources.Resources.XRef_TypeFlowchart : Resources.Resources.XRef_TypeLadderChart;
                    dgvXRef.Rows[rowIndex].Cells[(int)XRefCols.Name].Value = chart.Name;
                    dgvXRef.Rows[rowIndex].Cells[(int)XRefCols.Location].Value = block.BlockName;
                    dgvXRef.Rows[rowIndex].Cells[(int)XRefCols.Address].Value = block.FormatBlockAddress;
                    // Column 4 of the view supplies the action text for both kinds of row, and it
                    // is painted with symbol substitution.
                    dgvXRef.Rows[rowIndex].Cells[(int)XRefCols.Action].Value = viewRow[4];
                }
                else if (messageIndex != -1)
                {
                    int rowIndex = dgvXRef.Rows.Add();
                    dgvXRef.Rows[rowIndex].Cells[(int)XRefCols.FlowchartID].Value = 0;
                    // For message rows, column 1 of the view is kept in the BlockID cell and also
                    // formatted into the Address text.
                    dgvXRef.Rows[rowIndex].Cells[(int)XRefCols.BlockID].Value = viewRow[1];
                    dgvXRef.Rows[rowIndex].Cells[(int)XRefCols.MessageID].Value = messageId;
                    dgvXRef.Rows[rowIndex].Cells[(int)XRefCols.Type].Value = Resources.Resources.XRef_TypeMessage;
                    // The Name shown is the logical ID of the message data item at that index.
                    DataItem dataItemMsg = _Project.GetDataItem(DITypes.DIMESSAGE, messageIndex);
                    dgvXRef.Rows[rowIndex].Cells[(int)XRefCols.Name].Value = string.Format(dataItemMsg.Logical_ID);
                    dgvXRef.Rows[rowIndex].Cells[(int)XRefCols.Location].Value = Resources.Resources.XRef_LocationMessageField;
                    dgvXRef.Rows[rowIndex].Cells[(int)XRefCols.Address].Value = string.Format(Resources.Resources.XRef_AddressMessageFormat, viewRow[1]);
                    dgvXRef.Rows[rowIndex].Cells[(int)XRefCols.Action].Value = viewRow[4];
                }
            }
        }

        /// <summary>
        /// Recomputes the target from the hidden key cells of the clicked row, in the same order as
        /// FillXRefGrid: chart first, then message index.
        /// </summary>
        private void dgvXRef_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
        	if (e.ColumnIndex < 0 || e.RowIndex < 0)
        		return;

            // A message row's chart ID is 0, so it reaches the message branch only when the lookup
            // of 0 finds no chart.
            Int64 chartId = Convert.ToInt64(this.dgvXRef[(int)XRefCols.FlowchartID, e.RowIndex].Value);
            FlowChart chart = _Project.FlowchartRefForID(chartId);
            Int64 blockId = Convert.ToInt64(this.dgvXRef[(int)XRefCols.BlockID, e.RowIndex].Value);
            Int64 messageId = Convert.ToInt64(this.dgvXRef[(int)XRefCols.MessageID, e.RowIndex].Value);
            int messageIndex = _Project.GetMessageIndexForID(messageId);

            if (chart != null)
            {
                BlockBase block = chart.BlockReferenceForDalID(blockId);
                OnJumpToBlock(block);
            }
            else if (messageIndex != -1)
            {
                OnJumpToMessage(Convert.ToInt32(messageIndex));
            }
        }

        /// <summary>
        /// A right-click only moves the current cell, so that SelectedRows refers to the clicked
        /// row when the menu acts; with FullRowSelect the whole row is selected.
        /// </summary>
        private void dgvXRef_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
        	if (e.ColumnIndex < 0 || e.RowIndex < 0)
        		return;

       		if (e.Button != MouseButtons.Right)
                return;

            this.dgvXRef.CurrentCell = this.dgvXRef[e.ColumnIndex, e.RowIndex];
        }

        /// <summary>
        /// The click handler reads SelectedRows[0], so the menu is suppressed when the grid has no
        /// rows at all.
        /// </summary>
        private void mnuXRefGoTo_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.dgvXRef.Rows.Count == 0)
                e.Cancel = true;
        }

        /// <summary>
        /// Reuses the double-click path for the first selected row; the column index only has to be
        /// non-negative to pass its guard.
        /// </summary>
        private void mnuXRefGoTo_MouseClick(object sender, MouseEventArgs e)
        {
            // only one responistate item
            dgvXRef_CellDoubleClick(sender, new DataGridViewCellEventArgs((int)XRefCols.FlowchartID, this.dgvXRef.SelectedRows[0].Index));
        }
        #endregion
    }
}
