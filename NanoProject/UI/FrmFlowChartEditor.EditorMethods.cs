/*
 * Implements the flowchart editor form's menu handlers, undo/redo, loading and saving, mouse-wheel
 * handling and note layout. New and Open both rebuild the _Cells grid from the flowchart model and
 * finish by creating a fresh, stopped Recorder. Open also turns the stored connector point lists
 * into editor connectors, either directly or by replaying each point through the in-process line
 * builder. Save does the reverse, collapsing each editor connector back into the corner points
 * kept in _Flowchart.Connectors. Layout_Note sizes a note's text rectangle and grows the cell grid
 * when the note reaches near the bottom rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using NanoProject.Blocks;
using NanoProject.UI.CustomControls;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.UndoRedo;

using Utilities;

namespace NanoProject.UI
{
    public sealed partial class FrmFlowChartEditor : FrmLogicEditorBase
    {
        #region Menu Events

        private void mnuEditGoto_Click(object sender, EventArgs e)
        {
            // Any drawing or connecting gesture in progress is cancelled before the dialog opens
            // so the later selection change starts from a clean state.
            ResetDrawMode();

            using (DlgGotoCell Dialog = new DlgGotoCell())
            {
                Dialog.Setup(this, _Flowchart, FlowChartContainer.NumberOfRows, FlowChartContainer.NumberOfCols, false);
                _IHost.ShowModalDialog( Dialog );
                if (Dialog.Result != DialogResult.OK) return;

                // A GoToBlock of -1 means the user picked a cell rather than a block number. A
                // block number with no matching block returns without moving.
                if (Dialog.GoToBlock != -1)
                {
                    BlockBase Block = _Flowchart.BlockReferenceForNumber(Dialog.GoToBlock);
                    if (Block == null)
                        return;
                    GotoBlock(Block.Address);
                }
                else if (_Cells[Dialog.GoToCell]!=null && _Cells[Dialog.GoToCell].Block != null)
                    GotoBlock(_Cells[Dialog.GoToCell].Block.Address);
                else
                {
                    // An empty cell has no block to jump to, so the view scrolls to the cell
                    // itself and selects it. The form is restored first so the scroll and redraw
                    // are visible.
                    if (WindowState == FormWindowState.Minimized)
                    {
                        WindowState = FormWindowState.Normal;
                    }
                    FlowChartContainer.SetTopCell(Dialog.GoToCell);
                    Selection_Clear();
                    Selection_AddCell(Dialog.GoToCell);
                    Invalidate(RedrawModes.All);
                }
            }
        }

        private void mnuEditUnDo_Click(object Sender, EventArgs e)
        {
            // Undo is refused while online, and does nothing when the history is empty; in both
            // cases no draw mode or cursor changes happen.
            if (_IHost.IsOnline)
                return;

            if (_Recorder.UnDoStack.Count == 0)
                return;

            ResetDrawMode();

            // The trace is written before the undo runs because Peek reads the entry that
            // _Recorder.UnDo is about to move off the stack.
            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.UnDoEvent, string.Format("Undo of {0} in '{1}'!", _Recorder.UnDoStack.Peek().Description, _Flowchart.Name));
            Tracer.IndentEditEventsTrace();

            Cursor.Current = Cursors.WaitCursor;

            _Recorder.UnDo();

            // Both menu items are refreshed because an undo can make redo available and empty the
            // undo stack.
            EditMenuItemEnable(_Recorder.UnDoStack.Count > 0, EditMenuItems.UnDo);
            EditMenuItemEnable(_Recorder.ReDoStack.Count > 0, EditMenuItems.ReDo);

            // Corners and hop-overs are rebuilt after the recorder has restored the connectors,
            // and only then is the editor state validated and the view redrawn.
            ResetCornersAndHopOvers();

            ValidateFlowchartEditorState(_Errors);

            Tracer.UnIndentEditEventsTrace();

            Invalidate(RedrawModes.ViewPort);

            OnStatusChanged(Resources.Resources.Status_Ready);

            Cursor.Current = Cursors.Default;
            _CursorType = CursorTypes.Default;
        }

        private void mnuEditReDo_Click(object Sender, EventArgs e)
        {
            // Mirrors mnuEditUnDo_Click, including the online and empty-stack guards and the order
            // of rebuild, validate and redraw.
            if (_IHost.IsOnline)
                return;

            if (_Recorder.ReDoStack.Count == 0)
                return;

            ResetDrawMode();

            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.ReDoEvent, string.Format("Redo of {0} in '{1}'!", _Recorder.ReDoStack.Peek().Description, _Flowchart.Name));
            Tracer.IndentEditEventsTrace();

            Cursor.Current = Cursors.WaitCursor;

            // The status text is built before ReDo runs, while the entry is still on top of the
            // redo stack.
            OnStatusChanged(string.Format("Reversing {0}", _Recorder.ReDoStack.Peek().Description));

            _Recorder.ReDo();

            EditMenuItemEnable(_Recorder.UnDoStack.Count > 0, EditMenuItems.UnDo);
            EditMenuItemEnable(_Recorder.ReDoStack.Count > 0, EditMenuItems.ReDo);

            ResetCornersAndHopOvers();

            ValidateFlowchartEditorState(_Errors);

            Tracer.UnIndentEditEventsTrace();

            Invalidate(RedrawModes.ViewPort);

            OnStatusChanged(Resources.Resources.Status_Ready);

            Cursor.Current = Cursors.Default;
            _CursorType = CursorTypes.Default;
        }

        public override void Recorder_EditUnDo()
        {
            // Both senders are null; the handler does not read them.
            mnuEditUnDo_Click(null, null);
        }

        public override void Recorder_EditReDo()
        {
            mnuEditReDo_Click(null, null);
        }

        public override void ViewDropDownOpening()
        {
            // Syncs the check mark with the magnifier's current state each time the View menu
            // opens.
            mnuViewBlockMagnifier.Checked = _IHost.BlockMagnifierForm.MagnifierEnabled;
        }

        private void mnuViewZoom_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mnuItem = sender as ToolStripMenuItem;

            // The menu item's Tag holds the zoom number, so a Tag of 150 becomes "150%", the key
            // format that ZoomEditor and OnZoomChanged receive.
            string strZoomFactor = mnuItem.Tag + "%";

            ZoomEditor(strZoomFactor);

            OnZoomChanged(strZoomFactor);
        }

        private void mnuViewComments_Click(object sender, EventArgs e)
        {
            // The preference is written and then read back, so _DescriptionMode ends up holding
            // the stored value rather than only the check mark.
            _DescriptionMode = (bool)mnuViewComments.Checked;

            // Save prefs
            App.PrefMgr[PrefType.Project].Prefix = _PreferencesPrefix;
            App.PrefMgr[PrefType.Project].UpdateDataElement("TextMode", _DescriptionMode ? "1" : "0");

            _DescriptionMode = App.PrefMgr[PrefType.Project].Item("TextMode") == "1";

            Layout_AllText();
        }

        private void mnuViewNotes_Click(object sender, EventArgs e)
        {
            // The notes setting is held by the host and flipped there; the redraw is skipped when
            // this flowchart has no notes.
            _IHost.ShowNotes = !_IHost.ShowNotes;
            mnuViewNotes.Checked = _IHost.ShowNotes;

            if (_Flowchart.Notes.Count > 0)
                Invalidate(RedrawModes.ViewPort);
        }

        private void mnuViewBlockMagnifier_Click(object sender, EventArgs e)
        {
            // The magnifier window is hidden before being switched off, so turning it off does not
            // leave it on screen.
            if (_IHost.BlockMagnifierForm != null && _IHost.BlockMagnifierForm.MagnifierEnabled == true)
                _IHost.BlockMagnifierForm.Visible = false;

            _IHost.BlockMagnifierForm.MagnifierEnabled = !_IHost.BlockMagnifierForm.MagnifierEnabled;
            mnuViewBlockMagnifier.Checked = _IHost.BlockMagnifierForm.MagnifierEnabled;
        }

        private void mnuViewRefresh_Click(object sender, EventArgs e)
        {
            ResetDrawMode();

            string Comments;
            string Notes;

            // Blocks with comments or an expression get empty inside and outside text;
            // Layout_AllText then lays out the text of every block again.
            foreach (BlockBase Block in FlowChart.Blocks)
            {
                Comments = "";
                Notes = "";
                if (Block.Comments != "" || Block.ExpressionStr != "")
                {
                    Block.InsideText = Comments;
                    Block.OutsideText = Notes;
                }
            }

            Layout_AllText();
        }

        #endregion

        #region Editor Properties

        public override FCEConnectorList FCEConnectors
        {
            // Holds the editor-side connectors keyed by connector number; Open fills it and Save
            // reads it.
            get { return _FCEConnectors; }
            set { _FCEConnectors = value; }
        }
        #endregion

        #region Editor Methods

        public override void FlowChartRenamed()
        {
            Text = string.Format(Resources.Resources.Title_Open, _Flowchart.Name);
        }

        public override void SetLogicEditorState()
        {
            // Every later step reads _Flowchart, so a missing flowchart stops here with an
            // exception.
            if (_Flowchart == null)
                throw new Exception("FCE w/null Flowchart??? (SCR 80: How does this ever happen?)");

            ZoomEditor(_Flowchart.Zoom);

            OnZoomChanged(_Flowchart.Zoom);

            // Edit menu states are only set when not monitoring; Cut and Copy need a selection,
            // Paste a non-empty paste buffer, and Undo and Redo a non-empty stack.
            if (_IHost.IsMonitoring == false)
            {
                EditMenuItemEnable(_Selection != null && Selection_ItemsSelected, EditMenuItems.Cut | EditMenuItems.Copy);
                EditMenuItemEnable(_PasteBuffer != null && _PasteBuffer.Count > 0, EditMenuItems.Paste);
                EditMenuItemEnable(_Recorder != null && _Recorder.UnDoStack.Count > 0, EditMenuItems.UnDo);
                EditMenuItemEnable(_Recorder != null && _Recorder.ReDoStack.Count > 0, EditMenuItems.ReDo);

                OnDrawingModeReset();
                mnuViewNotes.Checked = _IHost.ShowNotes;
            }
        }

        public BlockAddress EditRootBlockAddress()
        {
            // Returns BlockAddress.None when _EditBlockAddress is outside the grid. A non-root
            // cell of a merged block maps to its root cell's address; otherwise the edit address
            // is returned as is.
            BlockAddress Address = BlockAddress.None;

            if (_EditBlockAddress.Col < 0 || _EditBlockAddress.Col > FlowChartContainer.NumberOfCols ||
                _EditBlockAddress.Row < 0 || _EditBlockAddress.Row > FlowChartContainer.NumberOfRows)
                Address = BlockAddress.None;
            else if (_Cells[_EditBlockAddress] != null && !_Cells[_EditBlockAddress].IsRootCell && _Cells[_EditBlockAddress].RootCell != null)
                Address = _Cells[_EditBlockAddress].RootCell.Address;
            else
                Address = _EditBlockAddress;
            
            return Address;
        }

        public override void Select_Block(BlockAddress Address)
        {
            // Replaces the selection with the one cell and redraws only the cells the selection
            // touched, not the whole view.
            Selection_Clear();
            Selection_AddCell(Address);
            _Selection.AffectedCells.Redraw();
        }

        public void GotoBlock(BlockAddress address)
        {
            // Scrolls before selecting so the selected cell is in view when the full redraw runs.
            FlowChartContainer.SetTopCell(address);

            Selection_Clear();
            Selection_AddCell(address);

            // A new BlockAddress is built from the argument so the debug focus does not share the
            // caller's instance.
            _DebugCellFocusAddress = new BlockAddress(address);
            Invalidate(RedrawModes.All);
        }

        public override void Repaint()
        {
            // Skips painting while the editor is starting up, the host is shutting down, the form
            // is being disposed or it is minimized.
            if (_SpinningUp || _IHost.IsShuttingDown || Disposing || WindowState == FormWindowState.Minimized)
                return;

            // With auto zoom on, the zoom factors are recalculated before each full redraw so they
            // follow the current window size.
            if (_AutoZoom)
                CalculateZoomFactors();

            Invalidate(RedrawModes.All);
        }

        public override void New()
        {
            _Mode = CreationMode.New;

            int ZoomRatioIndex = 0;

            // A new flowchart starts with a 10-row by 5-column panel, and _Cells is sized from the
            // container afterwards.
            int Cols = 5;

            FlowChartContainer.SetPanelSize(10, Cols);

            _Cells = new Cells(FlowChartContainer.NumberOfRows, FlowChartContainer.NumberOfCols, FlowChartContainer);

            //Add the enable
            _Flowchart.AddBlock(new EnableBlock(_Flowchart), true);
            // The enable block is always placed at row 0, column 0 with number 0, and its cell is
            // filled by hand because this path does not go through Open.
            _Flowchart.Blocks[0].Row = 0; _Flowchart.Blocks[0].Col = 0; _Flowchart.Blocks[0].Number = 0;
            _Cells[0, 0] = new Cell(0, 0); _Cells[0, 0].Block = _Flowchart.Blocks[0];

            
            // Add the help message...
            App.PrefMgr[PrefType.Project].Prefix = "Nano.Project";
            // ZoomRatioIndex here holds the help-note preference, defaulting to "1": 2 always adds
            // the note, 1 adds it only when this is the project's only flowchart, and any other
            // value adds none.
            ZoomRatioIndex = Convert.ToInt32(App.PrefMgr[PrefType.Project].ItemEx("NewFlowchartHelpNote", "1"));
            if (ZoomRatioIndex == 2 || (ZoomRatioIndex == 1 && _Project.FlowChartCount == 1))
            {
                BlockAddress NoteColRow = new BlockAddress(0, 1);
                string NoteText = string.Format(Resources.Resources.NewFlowchartHelpNote, App.Product.MaxNumberFlowcharts);
                // The note sits in cell row 0, column 1 with a fixed 650 by 210 layout rectangle;
                // Layout_Note then lays out its text and may grow the grid.
                Note note = new Note(false, -1, _Flowchart.NextNoteID(), RichText.Format(NoteText), NoteAlignments.Left, new Font("Times New Roman", 14.75f, FontStyle.Regular), NoteColRow, new RectangleF(50F, 25F, 650F, 210F));
                _Flowchart.Notes.Add(note.ID, note);
                _Cells[NoteColRow] = new Cell(NoteColRow);
                _Cells[NoteColRow].Notes.Add(note.ID, Layout_Note(note));
            }

            SetPreferences();

            CalculateZoomFactors();

            Layout_CellText(_Cells[0, 0]);

            _RowColSelectorVisible = true;
            FlowChartContainer.SetTopCell(new BlockAddress(0, 0));
            Text = _Flowchart.Name;

            if (!_SpinningUp) Invalidate(RedrawModes.ViewPort);

            // A fresh recorder is created stopped, so building the default content leaves nothing
            // to undo.
            _Recorder = new Recorder(this);
            _Recorder.State = RecorderStates.Stopped;

            // Errors collected while reading project preferences are joined one per line and shown
            // in a single message box.
            if (App.PrefMgr[PrefType.Project].Errors.Count > 0)
            {
                StringBuilder Errs = new StringBuilder();
                foreach (string err in App.PrefMgr[PrefType.Project].Errors)
                {
                    Errs.Append(err);
                    Errs.Append(Environment.NewLine);
                }
                MessageBox.Show(string.Format(Resources.Resources.Preferences_XML_Error_New, Errs.ToString()), Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        public override void Open(ErrorList errors, bool importing)
        {
            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCE_Open, string.Format("Opening Flowchart {0}. ", _Flowchart.Name));
            Tracer.IndentEditEventsTrace();

            ErrorList list_errstrings = new ErrorList();

            // _NoPaint is held true for the whole load so painting does not see a half-built grid;
            // it is cleared near the end.
            _NoPaint = true;

            CalculateZoomFactors();

            SetPreferences();

            int AdjRows = 0, AdjCols = 0;

            // Rows get two extra beyond the stored count, with 10 as the minimum and the product
            // limit as the maximum. For example, OriginalRowCount 3 gives 10 rows and 20 gives 22,
            // if the product limit is larger.
            if (_Flowchart.OriginalRowCount + 1 < 10)
                AdjRows = 10;
            else if (_Flowchart.OriginalRowCount + 1 < App.Product.MaxNumberRows)
                AdjRows = _Flowchart.OriginalRowCount + 2;
            else
                AdjRows = App.Product.MaxNumberRows;


            // Columns follow the same pattern with one extra, at least 5 and at most the product
            // limit; OriginalColCount 7 gives 8 columns.
            if (_Flowchart.OriginalColCount + 1 < 5)
                AdjCols = 5;
            else if (_Flowchart.OriginalColCount + 1 < App.Product.MaxNumberCols)
                AdjCols = _Flowchart.OriginalColCount + 1;
            else
                AdjCols = App.Product.MaxNumberCols;

            FlowChartContainer.SetPanelSize(AdjRows, AdjCols);

            _Cells = new Cells(FlowChartContainer.NumberOfRows, FlowChartContainer.NumberOfCols, FlowChartContainer);

            BlockAddress Root;
            int i;
            // Each block's root cell is marked as root. A block taller than one row also fills the
            // cells below it, and those point back to the root cell, which EditRootBlockAddress
            // relies on.
            foreach (BlockBase Block in _Flowchart.Blocks)
            {
                Root = Block.Address;
                _Cells[Root] = new Cell(Root.Row, Root.Col);
                _Cells[Root].Block = Block;
                _Cells[Root].IsRootCell = true;

                // handle merged blocks
                if (Block.Height > 1)
                {
                    for (i = 1; i < Block.Height; i++) // skip the root cell
                    {
                        _Cells[Root.Row + i, Root.Col] = new Cell(Root.Row + i, Root.Col);
                        _Cells[Root.Row + i, Root.Col].Block = Block;
                        _Cells[Root.Row + i, Root.Col].RootCell = _Cells[Root];
                        _Cells[Root.Row + i, Root.Col].IsRootCell = false;
                    }
                }
                    
                Layout_CellText(_Cells[Block.Address]);
            }

            // Failed connector keys are collected and removed only after the loop, because a
            // dictionary cannot be changed while its Keys are being enumerated.
            List<int> keysToRemove = new List<int>();

            foreach (int key in _Flowchart.Connectors.Keys)
            {
                
                List<ConnectorPoint> ConnectorPoints = _Flowchart.Connectors[key];
                
                List<Segment> FCEPoints = new List<Segment>();

                // The shared error list is cleared for each connector so AddFromErrorList copies
                // only that connector's errors.
                _Errors.ResetErrors();

                if (!ValidateFlowchartConnector(ConnectorPoints))
                {
                    // The report gives the start and end cell of the bad connector, with the
                    // column as a name, the row offset by Limits.FirstRow, and the anchor.
                    string ErrorDetails = string.Format(Resources.Resources.Error_FCEConnectorErrorDetails, ColumnNames.Items[ConnectorPoints[0].Address.Col], ConnectorPoints[0].Address.Row - Limits.FirstRow, ConnectorPoints[0].Anchor, ColumnNames.Items[ConnectorPoints[ConnectorPoints.Count - 1].Address.Col], ConnectorPoints[ConnectorPoints.Count - 1].Address.Row - Limits.FirstRow, ConnectorPoints[ConnectorPoints.Count - 1].Anchor);

                    // The section heading is added only once, before the first failed connector.
                    if (list_errstrings.Count == 0)
                        list_errstrings.Add(Resources.Resources.Error_FCEConnectorErrorSection);

                    list_errstrings.Add("  " + ErrorDetails);
                    list_errstrings.AddFromErrorList(_Errors, 4);

                    keysToRemove.Add(key);
                    // A null connector is still passed to AddConnector for a failed entry; its key
                    // is removed with the others after the loop.
                    _FCEConnectors.AddConnector(_Cells, null);
                }
                else if (ConnectorPoints.Count == 2 && ConnectorPoints[0].Address == ConnectorPoints[1].Address)
                {
                    // A two-point connector whose ends share one cell becomes a single loop-back
                    // segment that carries the connector key.
                    FCEPoints.Add(
                        new Segment(
                            new SegmentPoint(true, false, ConnectorPoints[0].Anchor, new BlockAddress(ConnectorPoints[0].Address.Row, ConnectorPoints[0].Address.Col)),
                            new SegmentPoint(false, true, ConnectorPoints[1].Anchor, new BlockAddress(ConnectorPoints[1].Address.Row, ConnectorPoints[1].Address.Col)),
                         LineTypes.LoopBack , Directions.Loop, key));
                    
                    _FCEConnectors.AddConnector(_Cells, new FCEConnector(FCEPoints));
                }
                else
                {
                    // Other connectors are rebuilt by replaying their points through the
                    // in-process line: each point is placed in _Mouse and the line is extended to
                    // it, as if the user had drawn it.
                    _ConnectMode = ConnectModes.InProcess;
                    _InProcessLine.Clear();

                    _InProcessSegmentStart.Address = new BlockAddress(ConnectorPoints[0].Address.Row, ConnectorPoints[0].Address.Col);
                    _InProcessSegmentStart.Origin = true;
                    _InProcessSegmentStart.End = false;
                    _InProcessSegmentStart.Anchor = ConnectorPoints[0].Anchor;

                    for (i = 1; i < ConnectorPoints.Count; i++)
                    {
                        _Mouse.Row = ConnectorPoints[i].Address.Row;
                        _Mouse.Col = ConnectorPoints[i].Address.Col;
                        _Mouse.Anchor = ConnectorPoints[i].Anchor;
                        IPL_ExtendbyMany(false, false, false);
                    }
                }
            }

            foreach (int key in keysToRemove)
            {
                _Flowchart.RemoveConnector(key);
                _FCEConnectors.Remove(key);
            }

            _Errors.ResetErrors();

            // After connectors are loaded, every block connection is validated into the freshly
            // cleared error list, and any errors form their own section of the report.
            foreach (BlockBase block in _Flowchart.Blocks)
            {
                foreach (Connection c in block.Connections)
                {
                    c.Validate(block, _Errors);
                }
            }

            
            
            if (_Errors.HasErrors)
            {
                list_errstrings.Add(Resources.Resources.Error_BlockConnectionErrorSection);
                list_errstrings.AddFromErrorList(_Errors, 2);
            }
           

            if (list_errstrings.HasErrors)
            {
                // When importing, problems go back to the caller as warnings. Otherwise the
                // flowchart is marked changed and the full list is written to a log file in the
                // preferences folder before the user is told.
                if (importing)
                {
                    foreach (string fce in list_errstrings)
                    {
                        errors.Add("WARNING: " + fce);
                    }
                }
                else
                {
                    _Flowchart.ChangedDuringOpen = true;

                    FileInfo errfilepath = new FileInfo(App.PreferencesPath + @"\FlowChartOpenErrors.Log");
                    // Deleting first means the log holds only this open's errors, since OpenWrite
                    // alone would overwrite without cutting off an older, longer file.
                    errfilepath.Delete();
                    System.IO.StreamWriter Writer = new System.IO.StreamWriter(errfilepath.OpenWrite());
                    try
                    {
                        Writer.WriteLine(string.Format("The following errors were encountered while opening the '{0}' flowchart!.", _Flowchart.Name));
                        Writer.WriteLine();

                        for (i = 0; i < list_errstrings.Count; i++)
                        {
                            Writer.WriteLine(list_errstrings[i]);
                            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCE_OpenDetails, list_errstrings[i]);
                        }
                    }
                    finally
                    {
                        Writer.Dispose();
                    }
                    MessageBox.Show(RichText.Format(string.Format(Resources.Resources.Error_FCEOpenRecoverableErrors, App.PreferencesPath)));
                }
            }

            // Deleted notes are skipped. A note whose cell lies outside the grid throws, because
            // GetCell returned no cell for its address.
            foreach (KeyValuePair<int, Note> note in _Flowchart.Notes)
            {
                if (note.Value.Deleted)
                    continue;

                Cell cell = _Cells.GetCell(note.Value.Address.Row, note.Value.Address.Col);
                if (cell == null)
                    throw new Exception("FrmFlowChartEditor.Open:  public Error - Tried to expand flowchart beyond product limits.");

                cell.Notes.Add(note.Key, Layout_Note(note.Value));
            }

            Text = _Flowchart.Name;
            // The recorder is created after loading, so nothing done during the open can be
            // undone.
            _Recorder = new Recorder(this);
            _Recorder.State = RecorderStates.Stopped;

            if (App.PrefMgr[PrefType.Project].Errors.Count > 0)
            {
                StringBuilder Errs = new StringBuilder();
                foreach (string err in App.PrefMgr[PrefType.Project].Errors)
                {
                    Errs.Append(err);
                    Errs.Append(Environment.NewLine);
                }
                MessageBox.Show(Resources.Resources.Preferences_XML_Error_Open + Environment.NewLine + Environment.NewLine + Errs.ToString(), Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            // Auto-routing on open runs once: the flag is cleared and the result saved so the next
            // open keeps the routes. An import is saved even without routing.
            if (_Flowchart.AutoRouteOnOpen)
            {
                AutoRouteGenerate();
                _Flowchart.AutoRouteOnOpen = false;
                Save();
            }
            else if (importing)
            {
                Save();
            }

            FlowChartContainer.SetTopCell(new BlockAddress(0, 0));

            _NoPaint = false;
            if (WindowState != FormWindowState.Minimized)
                Invalidate(RedrawModes.All);

            // The extra editor-state check runs only when edit-event tracing is on.
            if (Tracer.EditEventsTraceEnabled)
            {
                ValidateFlowchartEditorState(_Errors);
            }

            Tracer.UnIndentEditEventsTrace();
            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCE_Opened, string.Format("Flowchart Opened"));

        }

        public void AutoRouteGenerate()
        {
            // One StartAddr instance is reused for every connection; its Row and Col are reset
            // before each use.
            BlockAddress StartAddr = new BlockAddress();

            //Pass 1 - Based on a neighbor search...
            foreach (BlockBase block in _Flowchart.Blocks)
            {
                foreach (Connection c in block.Connections)
                {
                    if (c.DestBlock == null) continue;
                    if (c.DestAnchor == Anchors.NullConnectorAnchor) continue;
                    if (c.Routed) continue;

                    StartAddr.Col = block.Address.Col;
                    StartAddr.Row = block.Address.Row;
                    // A connection from a tall block starts from its bottom cell, except the right
                    // side of a Decision or Compare block, which starts halfway down. For a height
                    // of 5, h is 4, and 2 for that right side.
                    if (block.Height > 1)
                    {
                        int h = block.Height - 1;
                        if (block.Type == BlockTypes.Decision || block.Type == BlockTypes.Compare)
                            if (c.SourceAnchor == Anchors.BlockRightSide)
                                h = h / 2;
                        StartAddr.Row = StartAddr.Row + h;
                    }
                    // Pass 1 routes only connections whose target is within one row and one column
                    // of the start point, so short links are laid out before longer ones.
                    if (Math.Abs(StartAddr.Row - c.DestBlock.Row) <= 1 && Math.Abs(StartAddr.Col - c.DestBlock.Col) <= 1)
                    {
                        IPL_AutoRoute(new FlowChartPoint(StartAddr, c.SourceAnchor), new FlowChartPoint(c.DestBlock.Address, Anchors.BlockTop), false, false, true, false);
                        c.Routed = true;
                    }
                }
            }

            //Pass 2 - Based on the output list...
            foreach (BlockBase block in _Flowchart.Blocks)
            {
                foreach (Connection c in block.Connections)
                {
                    // A connection with the null anchor is not routed in this pass; its
                    // destination anchor is set to the block top.
                    if (c.DestAnchor == Anchors.NullConnectorAnchor)
                    {
                        c.DestAnchor = Anchors.BlockTop;
                        continue;
                    }
                    else if (App.Config_AutoRouteAllConnections || c.DestBlock == null || c.Routed) continue;

                    StartAddr.Col = block.Address.Col;
                    StartAddr.Row = block.Address.Row;
                    if (block.Height > 1)
                    {
                        int h = block.Height - 1;
                        if (block.Type == BlockTypes.Decision || block.Type == BlockTypes.Compare)
                            if (c.SourceAnchor == Anchors.BlockRightSide)
                                h = h / 2;
                        StartAddr.Row = StartAddr.Row + h;
                    }
                    // Every route here ends at the top of the target block, whatever destination
                    // anchor the connection had.
                    IPL_AutoRoute(new FlowChartPoint(StartAddr, c.SourceAnchor), new FlowChartPoint(c.DestBlock.Address, Anchors.BlockTop), false, false, true, false);
                    c.Routed = true;
                }
            }
        }

        public override void Save()
        {
            // Saving erases the undo history, so nothing from before the save can be undone.
            if (_Recorder != null) _Recorder.EraseAll();

            int Counter = 0;
            // Connectors are rebuilt from the editor and renumbered from 0 by Counter, so their
            // keys may differ from the ones loaded by Open.
            _Flowchart.Connectors.Clear();

            foreach (KeyValuePair<int, FCEConnector> kvp in _FCEConnectors)
            {
                List<Segment> Points = kvp.Value;
                List<ConnectorPoint> ConnectorPoints = new List<ConnectorPoint>();
                Directions dir = Directions.None;

                // A point is kept only where the direction changes. For segments going down, down,
                // then right, the points kept are the first start, the third segment's start and
                // the last end. Each connector must hold at least one segment.
                for (int i = 0; i < Points.Count; i++)
                {
                    if (i == 0)
                    {
                        ConnectorPoints.Add(new ConnectorPoint(Points[0].Start.Address, Points[0].Start.Anchor, Points[0].Type));
                        dir = Points[0].Direction;
                    }
                    if (Points[i].Direction != dir)
                    {
                        ConnectorPoints.Add(new ConnectorPoint(Points[i].Start.Address, Points[i].Start.Anchor, Points[i].Type));
                        dir = Points[i].Direction;
                    }
                }
                int lastPointIdx = Points.Count - 1;
                ConnectorPoints.Add(new ConnectorPoint(Points[lastPointIdx].End.Address, Points[lastPointIdx].End.Anchor, Points[lastPointIdx].Type));
                _Flowchart.Connectors.Add(Counter, ConnectorPoints);
                Counter++;
            }

            _Flowchart.LastEditDate = DateTime.Now;
            // The column count saved is the current panel width, which may differ from the width
            // it had when opened.
            _Flowchart.NumberOfCols = FlowChartContainer.NumberOfCols;
            _Flowchart.Save(false);
            _Mode = CreationMode.Existing;
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // The high word of WParam is taken as a signed delta. With Control held, a positive
            // delta zooms in and a negative one zooms out; otherwise the view scrolls by the
            // current zoom's ScrollTickCount.
            if (m.Msg == 0x020A)
            {
                int lpValue = Win32API.HiWord(unchecked((int)m.WParam.ToInt64()));

                if (_KeyDown[_Key.Control])
                {
                    if (lpValue > 0)
                    {
                        ToolBar_ZoomIn();
                    }

                    else if (lpValue < 0)
                    {
                        ToolBar_ZoomOut();
                    }

                }
                else
                {
                    int ScrollCount = _ZoomFactors[_Flowchart.Zoom].ScrollTickCount;
                    if (lpValue > 0)
                    {
                        FlowChartContainer.ScrollUp(ScrollCount);
                    }
                    else if (lpValue < 0)
                    {
                        FlowChartContainer.ScrollDown(ScrollCount);
                    }
                }
            }

            // The message is handled here without calling the base, which keeps the background
            // from being erased before painting.
            if (m.Msg == 0x0014)  // Prevent Flicker (no erase on 'Paint')
            {
                m.Result = new IntPtr(0);
                return;
            }

            base.WndProc(ref m);
        }

        public override List<BlockText> Layout_Note(Note note)
        {
            // Text is measured with a Graphics built from the flowchart panel's window handle; it
            // is disposed before the row check below.
            Graphics g = Graphics.FromHwnd(FlowChartContainer.FlowChart.Handle);

            PointF p = new PointF(note.LayoutRect.X, note.LayoutRect.Y);

            // maxPointX is the right-hand pixel limit of the grid and notePointX the note's left
            // edge. maxWidth is the smaller of two cells and the room left between them.
            float maxPointX = FlowChartContainer.NumberOfCols * DrawingMetrics.CellSize.Width - (DrawingMetrics.CellSize.Width - DrawingMetrics.AnchorPoints[8].X);
            float notePointX = note.Col * DrawingMetrics.CellSize.Width + p.X;

            double maxWidth = Math.Min(Math.Ceiling((double)(DrawingMetrics.CellSize.Width * 2)), maxPointX - notePointX); // max number pixels of the note

            List<BlockText> layout = null;
            RectangleF rect;

            // A zero width means the note has not been laid out yet. Its width comes from the
            // measured text plus 10 pixels, capped at two cells, and LayoutRect is then set from
            // the text measured within maxWidth.
            if (note.LayoutRect.Width == 0)
            {
                SizeF size = g.MeasureString(note.Text, note.Font);
                if (size.Width < DrawingMetrics.CellSize.Width * 2) // two cells wide
                    rect = new RectangleF(p, new SizeF(size.Width + 10, 0));
                else
                    rect = new RectangleF(p, new SizeF(DrawingMetrics.CellSize.Width * 2, 0));

                layout = Layout_InsideBlockTextEx(g, note.Text, note.Font, ref rect, TextAlignments.Left);

                rect = new RectangleF(p, new SizeF(rect.Width, rect.Height));
                note.LayoutRect = Rectangle.Ceiling(new RectangleF(p, g.MeasureString(note.Text, note.Font, (int)maxWidth)));
            }
            else
            {
                // An existing note keeps its stored width but never shrinks below two "W"
                // characters, capped by maxWidth. Its height grows to fit the text and never drops
                // below the stored height.
                float width = (float)Math.Min(2.0 * g.MeasureString("W", note.Font).Width, maxWidth); // two chars wide = two cells
                rect = new RectangleF(p, new SizeF(Math.Max(width, note.LayoutRect.Width), 0));
                layout = Layout_InsideBlockTextEx(g, note.Text, note.Font, ref rect, TextAlignments.Left);

                SizeF size = g.MeasureString(note.Text, note.Font, (int)rect.Width);
                note.LayoutRect = new RectangleF(p.X, p.Y, rect.Width, Math.Max(size.Height, note.LayoutRect.Height));
            }

            // The text is laid out a final time with the note's alignment; centered notes and all
            // others get different flag pairs, and this last layout is the one returned.
            TextAlignments alignment = (note.NoteAlignment == NoteAlignments.Center) ? (TextAlignments.TopRight | TextAlignments.TopCenter) : (TextAlignments.Left | TextAlignments.TopCenter);
            layout = Layout_InsideBlockTextEx(g, note.Text, note.Font, ref rect, alignment);

            g.Dispose();

            // requiredRows is the row index reached by the note's bottom edge, truncated. For Row
            // 8, a cell height of 100, Top 50 and Height 300, it is (800 + 350) / 100 = 11.
            int requiredRows = (int)((note.Row * DrawingMetrics.CellSize.Height + note.LayoutRect.Top + note.LayoutRect.Height) / DrawingMetrics.CellSize.Height);
            // When the note reaches within two rows of the grid's end, the grid is expanded to
            // three rows past requiredRows, capped at the product limit. An expansion that fails
            // throws, and the container's row count is then stored as OriginalRowCount.
            if (requiredRows >= FlowChartContainer.NumberOfRows - 2)
            {
                if (!_Cells.ExpandArray(Math.Min(requiredRows + 3, App.Product.MaxNumberRows), FlowChartContainer.NumberOfCols))
                    throw new Exception("FrmFlowChartEditor.Block_Create: public Error - Tried to expand flowchart beyond product rows limit.");
                _Flowchart.OriginalRowCount = (int)FlowChartContainer.NumberOfRows;
            }

            return layout;
        }


        #endregion
    }
}
