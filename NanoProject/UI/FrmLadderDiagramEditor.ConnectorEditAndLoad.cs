/*
 * Handles the ladder diagram editor's connector re-editing, form start-up and keyboard input.
 * ConnectorEdit copies a selected connector, trims its destination end into the in-process line
 * and deletes it, so the user can redraw that end; if Escape is pressed, ConnectorEdit_Reset puts
 * the original connector and its block connection back. LDE_Load sets up the editor's state,
 * cursors, key masks, menus and chart event handlers, and it must run before any of those handlers
 * fire. LDE_KeyDown records the pressed keys in _KeyDown and then acts according to the current
 * grid mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NanoProject.Blocks;
using NanoProject.UI.LogicEditor;

namespace NanoProject.UI
{
    public sealed partial class FrmLadderDiagramEditor : FrmLogicEditorBase
    {
	    #region //EDITEDGE#3 - Connector.Reconnect

        /// <summary>
        /// Starts re-routing the single selected connector, and needs at least one entry in
        /// _Selection.ConnectorIDs. It keeps two copies: _InProcessEditConnector is the untouched
        /// original, which ConnectorEdit_Reset uses to restore it, and _InProcessLine is the part
        /// the user keeps drawing from. Example: a 4-segment connector leaves 2 segments, and
        /// drawing resumes at the end of the second one. A connector with 1 or 2 segments leaves
        /// none, so drawing restarts at the source anchor. The connector is deleted last, after
        /// both copies exist.
        /// </summary>
        private void ConnectorEdit()
        {
            // Turns off the pop-up menu flag so the re-route is not taken for a context-menu
            // action.
            _PopUpMenu = false;
            //Only one connector ID can be selected in the call
            int connectorID = _Selection.ConnectorIDs[0];

	        //Make a copy of the connector being edited, to be used when new connections are made
            _InProcessEditConnector = _FCEConnectors.CopyConnector(_FCEConnectors[connectorID]);
            // Connect mode is set before the connector is deleted, so the editor is already in
            // line-drawing mode when the deletion redraws it.
            _ConnectMode = ConnectModes.InProcess;

            //Make a copy of the connector being edited, to be used when new connections are made
            _InProcessLine = _FCEConnectors.CopyConnector(_FCEConnectors[connectorID]);
            //Remove the destination portion of the connector segments (the last two segments)
            // - note that the source anchor segment may also be the destination segment
            for (int i = 0; i < 2 && _InProcessLine.Count > 0; i++)
                _InProcessLine.RemoveAt(_InProcessLine.Count - 1);

            //Set the values of segment starting point for remaining length drawing
            if (_InProcessLine.Count == 0) //Source anchor is same as destination anchor
                IPL_ResetSegment(true);
            else
                _InProcessSegmentStart = _InProcessLine[_InProcessLine.Count - 1].End;

            //Delete the connector from the logic
            Selection_Delete(EditOpTypes.Delete, true, false);

        }

        /// <summary>
        /// Undoes a ConnectorEdit that was cancelled with Escape. It is valid only while
        /// _InProcessEditConnector holds the original copy. It drops the undo entry made by the
        /// delete, adds the connector back as a new connector, and then rewires the source block to
        /// the original destination.
        /// </summary>
        private void ConnectorEdit_Reset()
        {
			//Restore the connector that was deleted
			_Recorder.EraseLastItem(); //Remove the undo action recorded
			// The restored connector gets a new ID from the list, so the loop below stamps that ID
			// onto each of its segments.
			_FCEConnectors.AddConnector(_Cells, new FCEConnector(_InProcessEditConnector));
            foreach (Segment s in _FCEConnectors[_FCEConnectors.LastConnectorID])
                s.ConnectorID = _FCEConnectors.LastConnectorID;

			//Update the logic to the original (pre-edit) connector
			//Important: Do this AFTER the restore above, as the Tag associated with the restoring block
			//           needs to be restored to the connector connecting to the deleted connector.
			Segment sourceSegment = _InProcessEditConnector[0];
			// The original's first segment starts at the source block and its last segment ends at
			// the destination block. Both are used to rebuild the logical link.
			Segment destinationSegment = _InProcessEditConnector[_InProcessEditConnector.Count - 1];
			BlockBase sourceBlock = _Cells[sourceSegment.Start.Address].Block;
			BlockBase destinationBlock = _Cells[destinationSegment.End.Address].Block;

			// A one-destination block has only its bottom-centre Out connection, so the link is
			// rebuilt from there.
			if (sourceBlock is OneDestinationBlock)
				sourceBlock.UpdateConnection(ConnectionTypes.Out, destinationBlock,
				                             Anchors.BottomCenter, destinationSegment.End.Anchor);
			else if (sourceBlock is TwoDestinationBlock)
			{
				//Need to check whether the source block was directly wired, or at the end
				//of the connector.  If a direct wire, determine whether it is an RHS anchor.  If
				//so, need to set the connection based upon the source connection type, and not at
				//the end of the connector line, else we'd lose the type (directed up vs. down)
				Connection sourceConnection = null;
				// Only right-side and bottom-centre source anchors are handled. Any other anchor
				// leaves the two-destination block's connections as they are.
				switch (sourceSegment.Start.Anchor)
				{
					case Anchors.BlockRightSide:
					case Anchors.BlockRightBottomSide:
						// Reuses the type of the block's existing right-side source connection, so
						// the restored link keeps its up/down sense.
						sourceConnection = sourceBlock.Connections.Find(Connections.RightSideAnchor_Source);
						sourceBlock.UpdateConnection(sourceConnection.Type, destinationBlock,
						                             sourceSegment.Start.Anchor, destinationSegment.End.Anchor);
						break;
					case Anchors.BottomCenter:
						sourceConnection =
							_Cells[_InProcessLine[0].Start.Address].Block.Connections.Find(Connections.BottomAnchor_Source);
						sourceBlock.UpdateConnection(sourceConnection.Type, destinationBlock,
						                             Anchors.BottomCenter, destinationSegment.End.Anchor);
						break;
				}
			}
			// Clearing the copy ends the edit. Escape handling checks this field for null to
			// decide whether a reset is needed.
			_InProcessEditConnector = null;
        }

		#endregion
		#region //EDITEDGE#4 - Commands

		/// <summary>
		/// Replaces targetSegment in segmentList with every item of replacementList, keeping their
		/// order. The index is found with ==, then each replacement is inserted just before the
		/// target, and the target is removed last. Example: [A,T,B] with [X,Y] becomes [A,X,T,B],
		/// then [A,X,Y,T,B], then [A,X,Y,B]. An empty replacement list just removes the target. If
		/// the target is absent, the index ends at Count, the replacements are appended and Remove
		/// removes nothing.
		/// </summary>
		private void ReplaceSegment(List<Segment> segmentList, Segment targetSegment, List<Segment> replacementList)
        {
            int index = 0;
            for (; index < segmentList.Count; index++)
                if (segmentList[index] == targetSegment)
                    break;

            for (int i = 0, j = replacementList.Count; i < j; i++)
            {
                segmentList.Insert(index, replacementList[i]);
                index++;
            }
            segmentList.Remove(targetSegment);
        }

	    #endregion EDITEDGE#4

	    #region Event Handlers (LDE-specific)

		/// <summary>
		/// Static, so handlers attached here are shared by every editor instance.
		/// </summary>
		public static event LadderDiagramSavedAsDelegate LadderDiagramSavedAs;

		/// <summary>
		/// Reports false when nothing is subscribed. With several subscribers, each delegate writes
		/// the out parameter in turn, so the value returned comes from the last one called.
		/// </summary>
		private void OnLadderDiagramSavedAs(out bool cancel)
		{
			cancel = false;
			if (LadderDiagramSavedAs != null) LadderDiagramSavedAs(out cancel);
		}

		/// <summary>
		/// Static like LadderDiagramSavedAs, so every open ladder editor raises it to the same
		/// subscribers.
		/// </summary>
		public static event LadderBlockViewChangedDelegate LadderBlockViewChanged;

		private void OnLadderBlockViewChanged(bool enabled)
		{
			if (LadderBlockViewChanged != null) LadderBlockViewChanged(enabled);
		}

		#endregion Event Handlers (LDE specific)

		/// <summary>
		/// Reports no changes while _Flowchart is null, for example before a chart has been loaded.
		/// </summary>
		public override bool ChangesMade
        {
            get { return _Flowchart != null && _Flowchart.ChangesMade; }
        }


        public override CloseOptions CloseOption
        {
            get { return _CloseOption; }
            set { _CloseOption = value; }
        }

	    #region //FORM#1 - FrmLDE, constructors, Event Handlers & UI updates

	    /// <summary>
	    /// InitializeComponent must run first, because ChartContainer and the selector panels are
	    /// designer-created controls. The base editor works through ChartContainer, which is
	    /// pointed at the ladder chart container here.
	    /// </summary>
	    internal FrmLadderDiagramEditor(IHost host, NanoProject.UI.PasteBuffer.ProjectPasteBuffer pasteBuffer)
            : base(host, pasteBuffer)
        {
            InitializeComponent();
            ChartContainer = LadderChartContainer;

			ColSelectorPnl.Height = 20;
			RowSelectorPnl.Width = 20;

			// Allocates the _EasyTracCellSegments array with 30 entries, all set to the enum's
			// default value.
			_EasyTracCellSegments = new EasyTracStates[30];
        }
        
        /// <summary>
        /// Sets the editor's working state in dependency order. Modes and collections come first,
        /// then the drawing cache and LDE_Draw that uses it, then cursors, mouse and key state, and
        /// only then the chart event handlers, so no handler sees an uninitialised field. The grid
        /// starts in Debug mode when the host is monitoring and in Drawing mode otherwise.
        /// Product_Load runs at the end, and _SpinningUp is cleared only after it returns.
        /// </summary>
        private void LDE_Load(object sender, EventArgs e)
        {
            //Class/object global variable initialization
            _Mode = CreationMode.Uploaded;
            _RedrawMode = RedrawModes.None;
            // _CachedMode is set to Drawing in either case, so a later switch back from Debug has
            // a drawing mode to return to.
            _GridMode = _IHost.IsMonitoring ? GridModes.Debug : GridModes.Drawing;
            OnDrawingModeReset();
            _CachedMode = GridModes.Drawing;
            _ConnectMode = ConnectModes.None;
            _BlockDrawingMode = BlockTypes.None;
            _CloseOption = CloseOptions.Normal;
            _DescriptionMode = false;
            _PopUpMenu = false;
            _InProcessLine = new List<Segment>();
            // An anchor of None means no line is being drawn. Key handling and ConnectorEdit_Reset
            // both test this value.
            _InProcessSegmentStart = new SegmentPoint();
            _InProcessSegmentStart.Anchor = Anchors.None;
            _InProcessMouseLine = new List<Segment>();
            _EditBlockAddress = BlockAddress.None;
            _FCEConnectors = new FCEConnectorList();
            _Notes = new List<Note>();
            _Selection = new Selections();

            //Main form display/control initialization
            EditMenuItemEnable(false, EditMenuItems.CCP);

            _DrawingCache = new DrawingCache();
            _Draw = new LDE_Draw(_DrawingCache);

            //Load the Cursors defined by the application
            _BlockCursor = CursorUtilities.Load(NanoProject.UI.Resources.Resources_Cursors.Block);
            _ConnectCursor = CursorUtilities.Load(NanoProject.UI.Resources.Resources_Cursors.Connect);
            _DiamondCursor = CursorUtilities.Load(NanoProject.UI.Resources.Resources_Cursors.Diamond);
            _RungCursor = CursorUtilities.Load(NanoProject.UI.Resources.Resources_Cursors.LDERung);
            _ContactCursor = CursorUtilities.Load(NanoProject.UI.Resources.Resources_Cursors.LDEContact);
            _ContactLeftCursor = CursorUtilities.Load(NanoProject.UI.Resources.Resources_Cursors.LDEContactLeft);
            _ContactUpCursor = CursorUtilities.Load(NanoProject.UI.Resources.Resources_Cursors.LDEContactUp);
            _CompareContactCursor = CursorUtilities.Load(NanoProject.UI.Resources.Resources_Cursors.LDECompare);
            _CompareContactLeftCursor = CursorUtilities.Load(NanoProject.UI.Resources.Resources_Cursors.LDECompareLeft);
            _CompareContactUpCursor = CursorUtilities.Load(NanoProject.UI.Resources.Resources_Cursors.LDECompareUp);
            _NoOpCursor = CursorUtilities.Load(NanoProject.UI.Resources.Resources_Cursors.LDENoOp);
            _NoOpLeftCursor = CursorUtilities.Load(NanoProject.UI.Resources.Resources_Cursors.LDENoOpLeft);
            _ContactReplaceCursor = CursorUtilities.Load(NanoProject.UI.Resources.Resources_Cursors.LDEReplaceContact);
            _CoilCursor = CursorUtilities.Load(NanoProject.UI.Resources.Resources_Cursors.LDECoil);
            _CoilReplaceCursor = CursorUtilities.Load(NanoProject.UI.Resources.Resources_Cursors.LDEReplaceCoil);
            _MathCoilCursor = CursorUtilities.Load(NanoProject.UI.Resources.Resources_Cursors.LDEMath);
            _MessageCoilCursor = CursorUtilities.Load(NanoProject.UI.Resources.Resources_Cursors.LDEMessage);
            _MoveCoilCursor = CursorUtilities.Load(NanoProject.UI.Resources.Resources_Cursors.LDEMove);
            _NoteResizeCursor = CursorUtilities.Load(NanoProject.UI.Resources.Resources_Cursors.Hand);
            _MoveCursor = CursorUtilities.Load(NanoProject.UI.Resources.Resources_Cursors.Move);
            _PasteCursor = CursorUtilities.Load(NanoProject.UI.Resources.Resources_Cursors.Paste);
            _CursorType = CursorTypes.Default;

            //Mouse object variable initialization
            _Mouse = new MouseState();
            _Mouse.Captured = false;
            _Mouse.Position = Point.Empty;
            _Mouse.DragMode = ObjectDragModes.None;
            _Mouse.DragStart = BlockAddress.None;
            _Mouse.CellRelative = Point.Empty;
            _Mouse.Row = 2;
            _Mouse.Col = 2;
            _Mouse.Anchor = Anchors.None;
            _Mouse.Segment = MouseSegments.None;
            _Mouse.NoteResizeSide = Sides.None;
            _Mouse.AutoScroll = false;
            // The auto-scroll timer is only created and wired here. It fires Mouse_ScrollTimerTick
            // every 250 ms once something enables it.
            _Mouse.ScrollTimer = new Timer();
            _Mouse.ScrollTimer.Tick += new EventHandler(Mouse_ScrollTimerTick);
            _Mouse.ScrollTimer.Interval = 250;

            //Key object variable initialization
            _Key = new KeyBits();
            // Note: the masks are calculated in order
            _Key.Alt = System.Collections.Specialized.BitVector32.CreateMask();
            // Each CreateMask call returns the next bit after the mask it is given, so the order
            // of these lines fixes the bits: Alt is 1, BackSpace 2, Control 4, and so on up to
            // PageDown, which is 16384 (bit 14).
            _Key.BackSpace = System.Collections.Specialized.BitVector32.CreateMask(_Key.Alt);
            _Key.Control = System.Collections.Specialized.BitVector32.CreateMask(_Key.BackSpace);
            _Key.Delete = System.Collections.Specialized.BitVector32.CreateMask(_Key.Control);
            _Key.DownArrow = System.Collections.Specialized.BitVector32.CreateMask(_Key.Delete);
            _Key.Escape = System.Collections.Specialized.BitVector32.CreateMask(_Key.DownArrow);
            _Key.LeftArrow = System.Collections.Specialized.BitVector32.CreateMask(_Key.Escape);
            _Key.RightArrow = System.Collections.Specialized.BitVector32.CreateMask(_Key.LeftArrow);
            _Key.Shift = System.Collections.Specialized.BitVector32.CreateMask(_Key.RightArrow);
            _Key.UpArrow = System.Collections.Specialized.BitVector32.CreateMask(_Key.Shift);
            _Key.ShiftToggle = System.Collections.Specialized.BitVector32.CreateMask(_Key.UpArrow);
            _Key.Home = System.Collections.Specialized.BitVector32.CreateMask(_Key.ShiftToggle);
            _Key.End = System.Collections.Specialized.BitVector32.CreateMask(_Key.Home);
            _Key.PageUp = System.Collections.Specialized.BitVector32.CreateMask(_Key.End);
            _Key.PageDown = System.Collections.Specialized.BitVector32.CreateMask(_Key.PageUp);

            // Starts with every key bit cleared.
            _KeyDown = new System.Collections.Specialized.BitVector32(0);

            //Cell pop-up menu initialize
            _BlockPopUpMenu = new ContextMenuStrip();

            //Connector pop-up menu initialize
            _ConnectorPopUpMenu = new ContextMenuStrip();
            
            // Reports the first column's name with row 0 as the starting current cell.
            OnCellChanged(ColumnNames.Items[0] + Convert.ToString(0));

            LadderChartContainer.HorizontalScroll += new EventHandler(this.HorizontalScrollEvent);
            LadderChartContainer.VerticalScroll += new EventHandler(this.VerticalScrollEvent);

            LadderChartContainer.FlowChart.MouseLeave += new EventHandler(this.Mouse_Leave);
            LadderChartContainer.FlowChart.MouseDown += new MouseEventHandler(this.Mouse_Down);
            LadderChartContainer.FlowChart.MouseMove += new MouseEventHandler(this.Mouse_Move);
            LadderChartContainer.FlowChart.MouseClick += new MouseEventHandler(this.Mouse_Click);
            LadderChartContainer.FlowChart.MouseDoubleClick += new MouseEventHandler(this.Mouse_DoubleClick);
            LadderChartContainer.FlowChart.MouseEnter += new EventHandler(this.Mouse_Enter);
            LadderChartContainer.FlowChart.MouseUp += new MouseEventHandler(this.Mouse_Up);
            LadderChartContainer.FlowChart.Paint += new PaintEventHandler(this.LDE_Paint);

            LadderChartContainer.KeyDown += new KeyEventHandler(this.LDE_KeyDown);
            LadderChartContainer.KeyUp += new KeyEventHandler(this.LDE_KeyUp);
            LadderChartContainer.LostFocus += new EventHandler(this.LDE_LostFocus);
            this.ClientSizeChanged += new EventHandler(this.LDE_ClientSizeChanged);

            // The row selector menu is built after the chart handlers are attached and before
            // Product_Load runs.
            LoadRowContextMenu();

            Product_Load();

            _SpinningUp = false;
            _DebugCellFocusAddress = new BlockAddress(0, 0);

        }

        /// <summary>
        /// Builds the row selector's context menu in three groups separated by "-" items: cut, copy
        /// and paste rung; then insert and delete rung; then insert a row before or after, and
        /// delete a row. Each item's Name is the text of its RowPopUpMenuItems value, which is the
        /// key the menu's string indexer matches. Insert and delete items take their icon from
        /// RowColSelectorImages under that same key.
        /// </summary>
        private void LoadRowContextMenu()
        {
            #region Row Context

            _RowSelectorPopUpMenu = new ContextMenuStrip();

            ToolStripMenuItem subMenuItem = null;
            subMenuItem = new ToolStripMenuItem(NanoProject.UI.Resources.Resources.RowSelectorContextMenu_CutRung, null,
                                                new EventHandler(mnuCutRung_Click));
            subMenuItem.Name = RowPopUpMenuItems.CutRung.ToString();
            _RowSelectorPopUpMenu.Items.Add(subMenuItem);
            subMenuItem = new ToolStripMenuItem(NanoProject.UI.Resources.Resources.RowSelectorContextMenu_CopyRung, null,
                                                new EventHandler(mnuCopyRung_Click));
            subMenuItem.Name = RowPopUpMenuItems.CopyRung.ToString();
            _RowSelectorPopUpMenu.Items.Add(subMenuItem);
            subMenuItem = new ToolStripMenuItem(NanoProject.UI.Resources.Resources.RowSelectorContextMenu_PasteRung, null,
                                                new EventHandler(mnuPasteRung_Click));
            subMenuItem.Name = RowPopUpMenuItems.PasteRung.ToString();
            _RowSelectorPopUpMenu.Items.Add(subMenuItem);
            // A ToolStrip menu turns a "-" entry into a separator line.
            _RowSelectorPopUpMenu.Items.Add("-");
            subMenuItem = new ToolStripMenuItem(NanoProject.UI.Resources.Resources.RowSelectorContextMenu_InsertRung,
                                                RowColSelectorImages.Images[RowPopUpMenuItems.InsertRung.ToString()],
                                                new EventHandler(mnuRungInsert_Click));
            subMenuItem.Name = RowPopUpMenuItems.InsertRung.ToString();
            _RowSelectorPopUpMenu.Items.Add(subMenuItem);
            subMenuItem = new ToolStripMenuItem(NanoProject.UI.Resources.Resources.RowSelectorContextMenu_DeleteRung,
                                                RowColSelectorImages.Images[RowPopUpMenuItems.DeleteRung.ToString()],
                                                new EventHandler(mnuRungDelete_Click));
            subMenuItem.Name = RowPopUpMenuItems.DeleteRung.ToString();
            _RowSelectorPopUpMenu.Items.Add(subMenuItem);
            _RowSelectorPopUpMenu.Items.Add("-");
            subMenuItem = new ToolStripMenuItem(NanoProject.UI.Resources.Resources.RowSelectorContextMenu_InsertBefore,
                                                RowColSelectorImages.Images[RowPopUpMenuItems.InsertRowBefore.ToString()],
                                                new EventHandler(mnuRowInsertBefore));
            subMenuItem.Name = RowPopUpMenuItems.InsertRowBefore.ToString();
            _RowSelectorPopUpMenu.Items.Add(subMenuItem);
            subMenuItem = new ToolStripMenuItem(NanoProject.UI.Resources.Resources.RowSelectorContextMenu_InsertAfter,
                                                RowColSelectorImages.Images[RowPopUpMenuItems.InsertRowAfter.ToString()],
                                                new EventHandler(mnuRowInsertAfter));
            subMenuItem.Name = RowPopUpMenuItems.InsertRowAfter.ToString();
            _RowSelectorPopUpMenu.Items.Add(subMenuItem);
            subMenuItem = new ToolStripMenuItem(NanoProject.UI.Resources.Resources.RowSelectorContextMenu_DeleteRow2,
                                                RowColSelectorImages.Images[RowPopUpMenuItems.DeleteRow.ToString()],
                                                new EventHandler(mnuRowDelete));
            subMenuItem.Name = RowPopUpMenuItems.DeleteRow.ToString();
            _RowSelectorPopUpMenu.Items.Add(subMenuItem);

            #endregion
        }

	/// <summary>
	/// Rebuilds the zoom table from the chart's current width, so it has to be called again after a
	/// resize. The ratio is the scale at which five cells fill the width. Example: a
	/// 1000-pixel-wide chart with 100-pixel cells gives ratio 2, so 100% draws at 2.0 and 200% at
	/// 4.0. The second ZoomSetting value rises in steps from 1 to 5 as the zoom gets smaller. The
	/// dictionary is created new on each call, so Add does not hit duplicate keys from an earlier
	/// call.
	/// </summary>
	private void CalculateZoomFactors()
        {
            _ZoomFactors = new Dictionary<string, ZoomSetting>();

	    // determine basic ratio to use
            float ratio = (float)LadderChartContainer.FlowChart.Width / 5.0f / DrawingMetrics.CellSize.Width;

	    // calculate/set zoom
            _ZoomFactors.Add(Resources.Resources_Invariant.Zoom_Percent_200, new ZoomSetting((2.00f * ratio), 1));
            _ZoomFactors.Add(Resources.Resources_Invariant.Zoom_Percent_190, new ZoomSetting((1.90f * ratio), 1));
            _ZoomFactors.Add(Resources.Resources_Invariant.Zoom_Percent_180, new ZoomSetting((1.80f * ratio), 1));
            _ZoomFactors.Add(Resources.Resources_Invariant.Zoom_Percent_175, new ZoomSetting((1.75f * ratio), 1));
            _ZoomFactors.Add(Resources.Resources_Invariant.Zoom_Percent_170, new ZoomSetting((1.70f * ratio), 1));
            _ZoomFactors.Add(Resources.Resources_Invariant.Zoom_Percent_160, new ZoomSetting((1.60f * ratio), 1));
            _ZoomFactors.Add(Resources.Resources_Invariant.Zoom_Percent_150, new ZoomSetting((1.50f * ratio), 1));
            _ZoomFactors.Add(Resources.Resources_Invariant.Zoom_Percent_140, new ZoomSetting((1.40f * ratio), 1));
            _ZoomFactors.Add(Resources.Resources_Invariant.Zoom_Percent_130, new ZoomSetting((1.30f * ratio), 1));
            _ZoomFactors.Add(Resources.Resources_Invariant.Zoom_Percent_125, new ZoomSetting((1.25f * ratio), 1));
            _ZoomFactors.Add(Resources.Resources_Invariant.Zoom_Percent_120, new ZoomSetting((1.20f * ratio), 1));
            _ZoomFactors.Add(Resources.Resources_Invariant.Zoom_Percent_110, new ZoomSetting((1.10f * ratio), 1));
            _ZoomFactors.Add(Resources.Resources_Invariant.Zoom_Percent_100, new ZoomSetting(ratio, 1));
            _ZoomFactors.Add(Resources.Resources_Invariant.Zoom_Percent_75, new ZoomSetting((0.75f * ratio), 2));
            _ZoomFactors.Add(Resources.Resources_Invariant.Zoom_Percent_50, new ZoomSetting((0.50f * ratio), 3));
            _ZoomFactors.Add(Resources.Resources_Invariant.Zoom_Percent_25, new ZoomSetting((0.25f * ratio), 5));
            _ZoomFactors.Add(Resources.Resources_Invariant.Zoom_Percent_20, new ZoomSetting((0.20f * ratio), 5));
            _ZoomFactors.Add(Resources.Resources_Invariant.Zoom_Percent_15, new ZoomSetting((0.15f * ratio), 5));
            _ZoomFactors.Add(Resources.Resources_Invariant.Zoom_Percent_10, new ZoomSetting((0.10f * ratio), 5));

            // Needs _Flowchart to be set and its Zoom text to be one of the keys above, or the
            // dictionary lookup throws KeyNotFoundException. The same factor is applied to both
            // axes, so zooming never distorts the aspect ratio.
            LadderChartContainer.Zoom.sx = _ZoomFactors[_Flowchart.Zoom].ZoomFactor;
            LadderChartContainer.Zoom.sy = _ZoomFactors[_Flowchart.Zoom].ZoomFactor;
        }

        #region KeyEvents

        /// <summary>
        /// Every key bit is rewritten on each keypress, so only the modifiers held and the current
        /// key are set. Later code in this method reads _KeyDown rather than e.KeyCode.
        /// </summary>
        private void LDE_KeyDown(object sender, KeyEventArgs e)
        {
            //Key bits
            _KeyDown[_Key.Alt] = e.Alt;
            _KeyDown[_Key.Control] = e.Control;
            _KeyDown[_Key.Shift] = e.Shift;
            _KeyDown[_Key.BackSpace] = e.KeyCode == Keys.Back;
            _KeyDown[_Key.Delete] = e.KeyCode == Keys.Delete;
            _KeyDown[_Key.DownArrow] = e.KeyCode == Keys.Down;
            _KeyDown[_Key.Escape] = e.KeyCode == Keys.Escape;
            _KeyDown[_Key.LeftArrow] = e.KeyCode == Keys.Left;
            _KeyDown[_Key.RightArrow] = e.KeyCode == Keys.Right;
            _KeyDown[_Key.UpArrow] = e.KeyCode == Keys.Up;
            _KeyDown[_Key.Home] = e.KeyCode == Keys.Home;
            _KeyDown[_Key.End] = e.KeyCode == Keys.End;
            _KeyDown[_Key.PageDown] = e.KeyCode == Keys.PageUp;
            _KeyDown[_Key.PageUp] = e.KeyCode == Keys.PageDown;

            // The Caps Lock and Num Lock states are refreshed on every keypress.
            OnKeyLocksChanged(System.Windows.Forms.Control.IsKeyLocked(Keys.CapsLock),
                              System.Windows.Forms.Control.IsKeyLocked(Keys.NumLock));

            // Zoom keys are ignored while a drag is in progress.
            if (_Mouse.DragMode == ObjectDragModes.None)
            {
                if (e.KeyCode == Keys.OemMinus)
                    ToolBar_ZoomOut();
                else if (e.KeyCode == Keys.Oemplus)
                    ToolBar_ZoomIn();
            }

            switch (_GridMode)
            {
                // Plain scrolling keys are used only when Control is up and no line is being
                // drawn. While a line is in progress, the arrow keys steer it instead.
                case GridModes.Drawing:
                    //Keyboard scrolling
                    if (!_KeyDown[_Key.Control] && _InProcessSegmentStart.Anchor == Anchors.None)
                        switch (e.KeyCode)
                        {
                            case Keys.Home: LadderChartContainer.ScrollToTop(); break;
                            // Scrolls so that the row one below the chart's extent is the bottom
                            // row.
                            case Keys.End: LadderChartContainer.SetBottomRow((ChartExtent.Row + 1)); break;
                            case Keys.PageUp: LadderChartContainer.ScrollUpOnePage(); break;
                            case Keys.PageDown: LadderChartContainer.ScrollDownOnePage(); break;
                            case Keys.Down: LadderChartContainer.ScrollDownOneRow(); break;
                            case Keys.Up: LadderChartContainer.ScrollUpOneRow(); break;
                            default: break;
                        }
                    //Delete selected rung element
                    if (_KeyDown[_Key.Delete] && _Selection.BlockAddresses.Count == 1)
                    {
                        // The first contact and the first coil of a rung cannot be deleted with
                        // the Delete key. Any other element must also pass IsElementDeleteOK.
                        BlockBase b = _Cells[_Selection.BlockAddresses[0]].Block;
                        if (b == b.Rung.FirstContact || b == b.Rung.FirstCoil)
                        {
                            MessageBox.Show(NanoProject.UI.Resources.Resources.Error_LDE_DeleteFirstContactOrCoil,
                                            NanoProject.UI.Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK,
                                            MessageBoxIcon.Warning);
                        }
                        else if (!IsElementDeleteOK(b.Address))
                        {
                            MessageBox.Show(NanoProject.UI.Resources.Resources.Error_LDE_DeleteElementNotAllowed,
                                            NanoProject.UI.Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK,
                                            MessageBoxIcon.Warning);
                        }
                        else
                        {
                            UI_DeleteRungElement(_Selection.BlockAddresses[0]);
                            Selection_Clear();
                        }
                    }

                    //ESC to clear drawing of connector and selection
                    if (_KeyDown[_Key.Escape])
                    {
                        //Connector ID selected and in edit, reset prior to deselecting
                        if (_InProcessEditConnector != null) ConnectorEdit_Reset();

                        //Kill edit of line in process
                        if (_InProcessSegmentStart.Anchor != Anchors.None) IPL_Reset();

                        //Kill edit move of blocks selected
                        switch (_Mouse.DragMode)
                        {
                            case ObjectDragModes.Selection: break;
                            case ObjectDragModes.NoteResize:
                                // Draws the reversible frame again over the same rectangle, which
                                // erases the resize outline shown during the note drag.
                                ControlPaint.DrawReversibleFrame(_ResizeNoteRect, _DrawingCache.DesignerBrush.Color, FrameStyle.Thick);
                                _ResizeNoteRect = Rectangle.Empty;
                                break;
                            // Erases the drag outline before clearing the drag data, while the
                            // outline's position is still known.
                            case ObjectDragModes.SelectionMove: 
                                Drag_DragOutLine();
                                _Drag.Clear();
                                break;
                            default: break;
                        }

                        Selection_Clear();
                        if (_AnchorsVisible) Invalidate(RedrawModes.ViewPort);
                    }

                    //In process line handlers
                    if (_InProcessSegmentStart.Anchor != Anchors.None)
                    {
                        //Backspace to last vertex of drawing line
                        if (_KeyDown[_Key.BackSpace]) 
                            IPL_ResetSegment(true);

                        //Arrow key direction control for line drawing
                        else if (_KeyDown[_Key.UpArrow] || _KeyDown[_Key.DownArrow] || _KeyDown[_Key.LeftArrow] ||
                                 _KeyDown[_Key.RightArrow])
                        {
                            //Arrow key direction control for line drawing
                            if (_KeyDown[_Key.UpArrow]) _Direction = Directions.Up;
                            else if (_KeyDown[_Key.DownArrow]) _Direction = Directions.Down;
                            else if (_KeyDown[_Key.LeftArrow]) _Direction = Directions.Left;
                            else if (_KeyDown[_Key.RightArrow]) _Direction = Directions.Right;

                            //Erase guideline, if drawn
                            if (_InProcessMouseLine.Count > 0)
                            {
                                // The mouse guideline is dropped whenever the keyboard takes over
                                // steering.
                                _InProcessMouseLine = new List<Segment>();
                                Invalidate(RedrawModes.ViewPort);
                            }

                            //Backup one segment if direction equals reverse of prior segment set
                            if (_InProcessLine.Count > 0 &&
                                FCEUtil.ReverseDirection(_Direction) == _InProcessLine[_InProcessLine.Count - 1].Direction)
                            {
                                IPL_ResetSegment(true);
                                return;
                            }

                            //No last segment on stack, reset drawing if wrong keystroke
                            if (_InProcessLine.Count == 0)
                            {
                                // When no segment has been drawn yet, moving back into the source
                                // block cancels the whole line. That is Left from a right-side
                                // anchor or Up from a bottom-centre anchor.
                                if (_InProcessSegmentStart.Anchor == Anchors.BlockRightSide && _Direction == Directions.Left)
                                {
                                    IPL_Reset();
                                    return;
                                }
                                else if (_InProcessSegmentStart.Anchor == Anchors.BottomCenter && _Direction == Directions.Up)
                                {
                                    IPL_Reset();
                                    return;
                                }
                            }

                            //Allow source starting anchor(s) to move off lifeline with first keystroke
                            IPL_ExtendbyOne(true, true, true, false, true);
                        }
                    }

                    //Select the connector for edit via keyboard
                    if (_KeyDown[_Key.BackSpace] && _Selection.BlockAddresses.Count == 0 && _Selection.ConnectorIDs.Count == 1 &&
                        _Selection.NoteIDs.Count == 0)
                        ConnectorEdit();
                    break;
                // Escape leaves block placement or dragging. It returns to Drawing mode, restores
                // the default cursor, resets the toolbar's drawing mode and shows the Ready
                // status.
                case GridModes.BlockDrop:
                case GridModes.BlockDrag:
                    //Escape keystroke sequence - used when a DrawMode is in progress
                    if (_KeyDown[_Key.Escape])
                    {
                        _GridMode=GridModes.Drawing;

                        //Set the class variables
                        _CursorType=CursorTypes.Default;
                        this.Cursor=Cursors.Default;

                        //Return the ToolBar to normal mode
                        OnDrawingModeReset();
                        OnStatusChanged(NanoProject.UI.Resources.Resources.Status_Ready);
                    }
                    break;
                // Escape cancels a paste. Unlike block modes, the toolbar drawing mode is not
                // reset here.
                case GridModes.Paste:
                    if (_KeyDown[_Key.Escape])
                    {
                        _GridMode=GridModes.Drawing;

                        //Set the class variables
                        _CursorType=CursorTypes.Default;
                        this.Cursor=Cursors.Default;

                        OnStatusChanged(NanoProject.UI.Resources.Resources.Status_Ready);
                    }
                    break;
                // In Debug mode, every key is passed to MoveDebugCellFocus.
                case GridModes.Debug: MoveDebugCellFocus(); break;
                default: break;
            }
        }

        #endregion // KeyEvents

	    #endregion
    }
}
