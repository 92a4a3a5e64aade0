/*
 * Loads a flowchart model into the ladder editor's cell grid and writes its connectors back when
 * saving. Open sizes the grid, places each non-note block in its cells, and replays stored
 * connector point lists through the in-process line machinery. It then collects connector and
 * connection errors, lays out notes, and may auto-route and save. Save compresses each on-screen
 * connector's segments into the turning points stored on the flowchart, the same form Open reads
 * back. The remaining members handle mouse-wheel zoom and scroll, note text layout with grid
 * growth, per-cell debug flags, single-cell repaints, and the corner and cross-over flags on
 * connector segments.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;

using NanoProject.Blocks;
using NanoProject.UI.CustomControls;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.Resources;
using NanoProject.UI.UndoRedo;
using Utilities;

namespace NanoProject.UI {
    public sealed partial class FrmLadderDiagramEditor:FrmLogicEditorBase {

        #region File Operations:  Open/Save

        /// <summary>
        /// Painting stays suppressed through _NoPaint from the start of loading until the grid,
        /// connectors and notes are all built; only then is the form invalidated. Errors found
        /// while rebuilding go to the caller's list as warnings when importing, or to a log file
        /// and a message box otherwise.
        /// </summary>
        public override void Open(ErrorList errors, bool importing) {
            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCE_Open, String.Format("Opening Flowchart {0}. ", _Flowchart.Name));
            Tracer.IndentEditEventsTrace();
            ErrorList openErrors = new ErrorList();

            // Mark as Loading first when opening the FCE to avoid issues with prompts from Black/Report
            _NoPaint = true;
            CalculateZoomFactors();
            SetPreferences();

            // Set our chart panel size!
            int Rows;
            // Rows get room beyond the stored count, with a floor of 10 and a ceiling at the
            // product limit. A stored count of 4 gives 5 < 10, so 10 rows; a count of 20 gives 22
            // rows when the limit is larger. Columns below get at most one extra, with a floor of
            // 5.
            if (_Flowchart.OriginalRowCount + 1 < 10) Rows = 10;
            else if (_Flowchart.OriginalRowCount + 1 < App.Product.MaxNumberRows) Rows = _Flowchart.OriginalRowCount + 2;
            else Rows = App.Product.MaxNumberRows;
            int Cols;
            if (_Flowchart.OriginalColCount + 1 < 5) Cols = 5;
            else if (_Flowchart.OriginalColCount + 1 < App.Product.MaxNumberCols) Cols = _Flowchart.OriginalColCount + 1;
            else Cols = App.Product.MaxNumberCols;
            LadderChartContainer.SetPanelSize(Rows, Cols);
            // The cell array is sized from the container's own row and column counts after
            // SetPanelSize, so both agree on the grid.
            _Cells = new Cells(LadderChartContainer.NumberOfRows, LadderChartContainer.NumberOfCols, LadderChartContainer);

            BlockAddress address;
            // Setup our cell array with blocks and all of the connectors
            foreach (BlockBase block in _Flowchart.Blocks) {
                // Notes are not placed as blocks here; they are attached to cells after the
                // connectors are rebuilt.
                if (block.Type != BlockTypes.Note) {
                    address = block.Address;
                    // The block's own address holds the root cell; every other cell the block
                    // covers points back to it.
                    _Cells[address] = new Cell(address.Row, address.Col);
                    _Cells[address].Block = block;
                    _Cells[address].IsRootCell = true;
                    // A block taller than one row also fills the cells below it in the same
                    // column: Height 3 at row 5 fills rows 6 and 7 as non-root cells whose
                    // RootCell is the row 5 cell.
                    if (block.Height > 1) {
                        for (int x = 1; x < block.Height; x++) {
                            _Cells[address.Row + x, address.Col] = new Cell(address.Row + x, address.Col);
                            _Cells[address.Row + x, address.Col].Block = block;
                            _Cells[address.Row + x, address.Col].RootCell = _Cells[address];
                            _Cells[address.Row + x, address.Col].IsRootCell = false;
                        }
                    }
                    // Text layout is done once per block, on its root cell.
                    Layout_CellText(_Cells[block.Address]);
                }
            }

            CollapseLastRung();

            // Build FCE Connectors
            _Flowchart.ResetChangesMade();  // Stop junk changes being made on opening an FCE
            // Each stored connector is a point list keyed by ID. It is either rejected, rebuilt as
            // a single loop-back segment, or replayed point by point.
            var Keys = _Flowchart.Connectors.Keys;
            var IDsToRemove = new List<int>();
            foreach (int Key in Keys) {
                var ConnectorPoints = _Flowchart.Connectors[Key];
                var Segments = new List<Segment>();
                // The shared _Errors is cleared per connector so that only this connector's
                // validation messages are copied into openErrors below.
                _Errors.ResetErrors();
                if (!ValidateFlowchartConnector(ConnectorPoints)) {
                    // The message names the first and last points by column name, row offset from
                    // Limits.FirstRow, and anchor.
                    string errMsg = String.Format(Resources.Resources.Error_FCEConnectorErrorDetails, ColumnNames.Items[ConnectorPoints[0].Address.Col], ConnectorPoints[0].Address.Row - Limits.FirstRow, ConnectorPoints[0].Anchor, ColumnNames.Items[ConnectorPoints[ConnectorPoints.Count - 1].Address.Col], ConnectorPoints[ConnectorPoints.Count - 1].Address.Row - Limits.FirstRow, ConnectorPoints[ConnectorPoints.Count - 1].Anchor);
                    // The section heading is added only while openErrors is still empty, which at
                    // this stage means once, ahead of the first bad connector.
                    if (openErrors.Count == 0) openErrors.Add(Resources.Resources.Error_FCEConnectorErrorSection);
                    openErrors.Add("  " + errMsg);
                    openErrors.AddFromErrorList(_Errors, 4);
                    // Removal is deferred until the loop ends so the Keys collection being
                    // enumerated is not changed mid-loop.
                    IDsToRemove.Add(Key);
                    // A null entry is added for the rejected connector; the corner and cross-over
                    // pass checks for null connectors.
                    _FCEConnectors.AddConnector(_Cells, null);
                } else if (ConnectorPoints.Count == 2 && ConnectorPoints[0].Address == ConnectorPoints[1].Address) {
                    // When flowchart connector start == end, and no Y changes.
                    Segments.Add(new Segment(
                        new SegmentPoint(true, false, ConnectorPoints[0].Anchor, new BlockAddress(ConnectorPoints[0].Address.Row, ConnectorPoints[0].Address.Col)),
                        new SegmentPoint(false, true, ConnectorPoints[1].Anchor, new BlockAddress(ConnectorPoints[1].Address.Row, ConnectorPoints[1].Address.Col)), LineTypes.LoopBack, Directions.Loop, Key));
                    // Two identical points, which Save writes for a single loop-back segment,
                    // become one LoopBack segment carrying the connector's key.
                    _FCEConnectors.AddConnector(_Cells, new FCEConnector(Segments));
                } else {
                    // Other connectors are redrawn as if the user drew them. The in-process line
                    // starts at the first point, marked as origin. Each later point is then loaded
                    // into _Mouse and passed to IPL_ExtendbyMany in turn.
                    _ConnectMode = ConnectModes.InProcess;
                    _InProcessLine.Clear();
                    _InProcessSegmentStart.Address = new BlockAddress(ConnectorPoints[0].Address.Row, ConnectorPoints[0].Address.Col);
                    _InProcessSegmentStart.Origin = true;
                    _InProcessSegmentStart.End = false;
                    _InProcessSegmentStart.Anchor = ConnectorPoints[0].Anchor;
                    for (int i = 1; i < ConnectorPoints.Count; i++) {
                        _Mouse.Row = ConnectorPoints[i].Address.Row;
                        _Mouse.Col = ConnectorPoints[i].Address.Col;
                        _Mouse.Anchor = ConnectorPoints[i].Anchor;
                        IPL_ExtendbyMany(false, false, false);
                    }
                }
            }
            // Bad connectors are removed from both the flowchart model and the editor's connector
            // collection.
            foreach (int ID in IDsToRemove) { _Flowchart.RemoveConnector(ID); _FCEConnectors.Remove(ID); }

            // Block connections are checked after the connectors are rebuilt, with _Errors cleared
            // so no connector messages carry over.
            _Errors.ResetErrors();
            foreach (BlockBase B in _Flowchart.Blocks) {
                foreach (Connection conn in B.Connections) {
                    conn.Validate(B, _Errors);
                }
            }
            // Connection errors are appended under their own heading, after any connector errors.
            if (_Errors.HasErrors) {
                openErrors.Add(Resources.Resources.Error_BlockConnectionErrorSection);
                openErrors.AddFromErrorList(_Errors, 2);
            }
            if (openErrors.HasErrors) {
                // When importing, errors are returned to the caller prefixed with "WARNING: ", and
                // nothing is shown or logged here.
                if (importing) {
                    foreach (String s in openErrors) errors.Add("WARNING: " + s);
                } else {
                    // Otherwise the flowchart is flagged as changed during open, and the full list
                    // is written to a log in the preferences folder.
                    _Flowchart.ChangedDuringOpen = true;
                    FileInfo LogFile = new FileInfo(App.PreferencesPath + "\\FlowChartOpenErrors.Log");
                    // FileInfo.Delete does nothing when the file is absent. Deleting first matters
                    // because OpenWrite does not truncate, so a shorter new log would otherwise
                    // keep the tail of the old one.
                    LogFile.Delete();
                    using (StreamWriter sw = new StreamWriter(LogFile.OpenWrite())) {
                        sw.WriteLine(String.Format("The following errors were encountered while opening the '{0}' flowchart!.", _Flowchart.Name));
                        sw.WriteLine();
                        for (int i = 0; i < openErrors.Count; i++) {
                            sw.WriteLine(openErrors[i]);
                            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCE_OpenError, openErrors[i]);
                        }
                    }
                    MessageBox.Show(RichText.Format(String.Format(Resources.Resources.Error_FCEOpenRecoverableErrors, App.PreferencesPath)));
                }
            }
            // Notes marked deleted are skipped; each live note is laid out and added to its cell's
            // Notes under the note's key. A null cell is treated as the note lying beyond the
            // product limits and throws.
            foreach (var keyValue in _Flowchart.Notes) {
                if (!keyValue.Value.Deleted) {
                    var cell = _Cells.GetCell(keyValue.Value.Address.Row, keyValue.Value.Address.Col);

                    if (cell == null)
                        throw new Exception(
                            "FrmLadderLogicEditor.Open:  Internal Error - Tried to expand flowchart beyond product limits.");
                    cell.Notes.Add(keyValue.Key, Layout_Note(keyValue.Value));
                }
            }

            Text = _Flowchart.Name;
            // A new recorder is created for this editor and left stopped.
            _Recorder = new Recorder(this);
            _Recorder.State = RecorderStates.Stopped;

            // Errors collected while reading project preferences are shown together in one message
            // box.
            if (App.PrefMgr[PrefType.Project].Errors.Count > 0) {
                var ErrMsg = new StringBuilder();
                foreach (string s in App.PrefMgr[PrefType.Project].Errors) { ErrMsg.Append(s); ErrMsg.Append(Environment.NewLine); }
                MessageBox.Show(Resources.Resources.Preferences_XML_Error_Open + Environment.NewLine + Environment.NewLine + ErrMsg.ToString(), Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            // The auto-route flag is cleared before saving so the saved flowchart does not
            // auto-route again on its next open. An import is saved as well, even without
            // auto-routing.
            if (_Flowchart.AutoRouteOnOpen) {
                AutoRouteGenerate();
                _Flowchart.AutoRouteOnOpen = false;
                Save();
            } else if (importing){
                Save();
            }
            // The view starts at the top-left cell.
            LadderChartContainer.SetTopCell(new BlockAddress(0,0));

            ResetAllVerticals();
            // Painting resumes only now; a minimized window skips the full redraw.
            _NoPaint = false;
            if (WindowState!=FormWindowState.Minimized) Invalidate(RedrawModes.All);

            // Editor-state consistency is checked only when edit-event tracing is on.
            if (Tracer.EditEventsTraceEnabled)
                ValidateEditorState(_Errors);

            Tracer.UnIndentEditEventsTrace();
            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCE_OpenDetails, "Flowchart Opened");
        }

        #region AutoRoute generator
        /// <summary>
        /// Marks every connection unrouted, then routes in two passes. The first pass routes any
        /// connection whose destination is at most one row and one column away; the second routes
        /// selected remaining connections by block type. Each block's ChangesMade is saved and
        /// restored around its routing, so auto-routing alone does not mark blocks as changed.
        /// </summary>
        public void AutoRouteGenerate() {
            var Address = new BlockAddress();

            foreach (var block in _Flowchart.Blocks) {
                foreach (var con in block.Connections) {
                    con.Routed = false;
                }
            }

            bool ChangesMade;
            foreach (var block in _Flowchart.Blocks) {
                if (block.Type != BlockTypes.Note) {
                    ChangesMade = block.ChangesMade;
                    foreach (var con in block.Connections) {
                        if (con.DestBlock != null) {
                            if (!con.Routed) {
                                Address.Col = block.Address.Col;
                                Address.Row = block.Address.Row;
                                // Example: a block at row 3, column 2 with its destination at row
                                // 4, column 3 differs by 1 and 1, so it is routed here and marked
                                // Routed, which keeps the later pass from routing it again.
                                if ((Math.Abs(Address.Row - con.DestBlock.Row) <= 1) && (Math.Abs(Address.Col - con.DestBlock.Col) <= 1)) {
                                    IPL_AutoRoute(new FlowChartPoint(Address, con.SourceAnchor), new FlowChartPoint(con.DestBlock.Address, Anchors.BlockTop), false, false, false, false);
                                    con.Routed = true;
                                }
                            }
                        }
                    }
                    block.ChangesMade = ChangesMade;
                }
            }

            Connection conn;
            BlockBase DestBlock;
            foreach (var block in _Flowchart.Blocks) {
                if (block.Type != BlockTypes.Note) {
                    ChangesMade = block.ChangesMade;
                    Address.Col = block.Address.Col;
                    Address.Row = block.Address.Row;
                    switch (block.Type) {
                        case BlockTypes.Control:
                        case BlockTypes.Message:
                        case BlockTypes.Move:
                        case BlockTypes.Math:
                            // Out connections are routed here only when their destination sits in
                            // the product's last column; others stay unrouted.
                            conn = block.FindConnection(ConnectionTypes.Out);
                            if ((!conn.Routed)) {
                                if ((conn.DestBlock.Col == App.Product.MaxColIndex))
                                IPL_AutoRoute(new FlowChartPoint(Address, conn.SourceAnchor), new FlowChartPoint(conn.DestBlock.Address, Anchors.BlockTop), false, false, false, false);
                            }
                            break;
                        case BlockTypes.Decision:
                        case BlockTypes.Compare:
                        case BlockTypes.NoOp:
                            conn = block.FindConnection(ConnectionTypes.Yes);
                            DestBlock = conn.DestBlock;
                            // An unrouted Yes connection is routed whether or not its destination
                            // shares the block's row.
                            if (!conn.Routed && block.Row != DestBlock.Row) {
                                IPL_AutoRoute(new FlowChartPoint(Address, conn.SourceAnchor), new FlowChartPoint(conn.DestBlock.Address, Anchors.BlockTop), false, false, false, false);
                            }else if (!conn.Routed) {
                                IPL_AutoRoute(new FlowChartPoint(Address, conn.SourceAnchor), new FlowChartPoint(conn.DestBlock.Address, Anchors.BlockTop), false, false, false, false);
                            }
                            break;
                        // These block types get no second-pass routing.
                        case BlockTypes.None:
                        case BlockTypes.RungEnd:
                        case BlockTypes.Enable:
                        case BlockTypes.Wait:
                        case BlockTypes.Note:
                            break;
                    }
                    block.ChangesMade = ChangesMade;
                }
            }
        }
        #endregion generator
        
        #region Save

        /// <summary>
        /// Rebuilds _Flowchart.Connectors from the editor's connectors, renumbering keys from 0 in
        /// enumeration order. It then saves the flowchart and switches the editor to Existing mode.
        /// </summary>
        public override void Save() {
            var ConnectorPoints = new List<ConnectorPoint>();
            var LastDirection = Directions.None;
            List<Segment> ConSegs;
            DeleteAllConnectors();

            // The recorder's history is erased on every save.
            if (_Recorder != null) _Recorder.EraseAll();
            int index = 0;
            _Flowchart.Connectors.Clear();
            foreach(var pair in _FCEConnectors) {
                ConSegs = pair.Value;
                ConnectorPoints = new List<ConnectorPoint>();
                LastDirection = Directions.None;
                // Only turning points are stored: the first segment's start, the start of each
                // segment whose direction differs from the one before, and the last segment's end.
                // Segments Right, Right, Down, Down give three points: the start of segment 0, the
                // start of segment 2, and the end of segment 3.
                for (int i = 0; i < ConSegs.Count; i++) {
                    if (i == 0) {
                        ConnectorPoints.Add(new ConnectorPoint(ConSegs[0].Start.Address, ConSegs[0].Start.Anchor, ConSegs[0].Type));
                        LastDirection = ConSegs[0].Direction;
                    }
                    if (ConSegs[i].Direction != LastDirection) {
                        ConnectorPoints.Add(new ConnectorPoint(ConSegs[i].Start.Address, ConSegs[i].Start.Anchor, ConSegs[i].Type));
                        LastDirection = ConSegs[i].Direction;
                    }
                }
                var J = ConSegs.Count-1;
                ConnectorPoints.Add(new ConnectorPoint(ConSegs[J].End.Address, ConSegs[J].End.Anchor, ConSegs[J].Type));
                _Flowchart.Connectors.Add(index,ConnectorPoints);
                index++;
            }
            _Flowchart.LastEditDate = DateTime.Now;
            // The current grid width is stored with the flowchart.
            _Flowchart.NumberOfCols = LadderChartContainer.NumberOfCols;
            _Flowchart.Save(false);
            _Mode = CreationMode.Existing;
        }
        #endregion File Operations:  Open/Save
        #endregion File Operations
        /// <summary>
        /// We will process mousewheel messages here (up and down)
        /// In addition to control + mousewheel up (zoom in) and control + mousewheel down (zoom out)
        /// to be more VS-like.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m) {
            // 0x20a is WM_MOUSEWHEEL, whose wheel delta is the signed high word of wParam. The low
            // 32 bits are taken first so the conversion also works in a 64-bit process.
            if ((m.Msg == 0x20a)) {
                int wParam = unchecked((int)m.WParam.ToInt64());
                int value = Win32API.HiWord(wParam);
                // With Control held, the wheel zooms in or out; otherwise it scrolls by the tick
                // count set for the current zoom level. The message still goes on to base.WndProc
                // afterwards.
                if (_KeyDown[_Key.Control]) {
                    if (value > 0)
                        ToolBar_ZoomIn();
                    else if (value < 0)
                        ToolBar_ZoomOut();
                } else {
                    int Ticks = _ZoomFactors[_Flowchart.Zoom].ScrollTickCount;
                    // Up
                    if (value > 0)
                        LadderChartContainer.ScrollUp(Ticks);
                    // Down
                    else if (value < 0)
                        LadderChartContainer.ScrollDown(Ticks);
                }
            }
            // 0x14 is WM_ERASEBKGND. Answering 0 without calling the base skips the default
            // background erase and leaves all drawing to the paint code.
            if (m.Msg == (int)0x14) {
                m.Result = new System.IntPtr(0);
                return;
            }
            base.WndProc (ref m);
        }

        /// <summary>
        /// Lays out a note's text and fixes its LayoutRect, whose X and Y are offsets inside the
        /// note's cell. A note never laid out (Width 0) gets a width from its measured text, up to
        /// two cell widths. An existing note keeps its width but is widened to at least two 'W'
        /// characters where room allows, and its height never shrinks. The grid grows when the note
        /// nears the bottom.
        /// </summary>
        public override List<BlockText> Layout_Note(Note note) {
            Graphics g = Graphics.FromHwnd(LadderChartContainer.FlowChart.Handle);
            PointF OffsetPoint = new PointF(note.LayoutRect.X, note.LayoutRect.Y);
            // The right margin is the last column's anchor 8 X position. MaxCharsPerRow is a width
            // in drawing units: the smaller of two cell widths rounded up and the room between the
            // note's left edge and that margin.
            float RightMargin = (LadderChartContainer.NumberOfCols * DrawingMetrics.CellSize.Width) - (DrawingMetrics.CellSize.Width - DrawingMetrics.AnchorPoints[8].X);
            float LeftMargin = note.Col * DrawingMetrics.CellSize.Width + OffsetPoint.X;
            double MaxCharsPerRow = Math.Min(Math.Ceiling(DrawingMetrics.CellSize.Width * 2), (RightMargin - LeftMargin));
            List<BlockText> Result = null;
            RectangleF rect;
            if (note.LayoutRect.Width == 0) {
                var Size = g.MeasureString(note.Text, note.Font);
                // Text narrower than two cells gets 10 units of padding; wider text is wrapped at
                // two cell widths.
                if (Size.Width < DrawingMetrics.CellSize.Width*2) {
                    rect = new RectangleF(OffsetPoint, new SizeF(Size.Width + 10, 0));
                } else {
                    rect = new RectangleF(OffsetPoint, new SizeF(DrawingMetrics.CellSize.Width*2, 0));
                }
                Result = Layout_InsideBlockTextEx(g, note.Text, note.Font, ref rect, TextAlignments.Left);
                rect = new RectangleF(OffsetPoint, new SizeF(rect.Width, rect.Height));
                // Layout_InsideBlockTextEx can change rect through ref, so rect is rebuilt at the
                // offset with the returned size. LayoutRect itself is measured separately,
                // wrapping at MaxCharsPerRow.
                note.LayoutRect = Rectangle.Ceiling(new RectangleF(OffsetPoint, g.MeasureString(note.Text, note.Font, (int)MaxCharsPerRow)));
            } else {
                float GraphicRectX = Math.Min(2f * g.MeasureString("W", note.Font).Width, (float)MaxCharsPerRow);
                rect = new RectangleF(OffsetPoint, new SizeF(Math.Max(GraphicRectX,note.LayoutRect.Width),0));
                Result = Layout_InsideBlockTextEx(g, note.Text, note.Font, ref rect, TextAlignments.Left);
                var sf = g.MeasureString(note.Text, note.Font, (int)rect.Width);
                note.LayoutRect = new RectangleF(OffsetPoint.X, OffsetPoint.Y, rect.Width, Math.Max(sf.Height, note.LayoutRect.Height));
            }
            // The final layout, using the note's alignment, replaces the earlier Result; the
            // earlier calls only settle rect's size.
            var Align = (note.NoteAlignment == NoteAlignments.Center) ? TextAlignments.TopRight : TextAlignments.Left;
            Result = Layout_InsideBlockTextEx(g, note.Text, note.Font, ref rect, Align );
            g.Dispose();

            // lastRow is the grid row holding the note's bottom edge. Row 5, cell height 40, top
            // 10 and height 100 give (200 + 110) / 40 = 7.75, truncated to row 7.
            int lastRow = (int)((note.Row * DrawingMetrics.CellSize.Height + note.LayoutRect.Top + note.LayoutRect.Height) / DrawingMetrics.CellSize.Height);

            // Within two rows of the bottom, the grid grows to three rows past lastRow, capped at
            // the product maximum; OriginalRowCount then records the new row count.
            if (lastRow >= LadderChartContainer.NumberOfRows - 2) {
                if (!_Cells.ExpandArray(Math.Min(lastRow + 3, App.Product.MaxNumberRows), LadderChartContainer.NumberOfCols)) {
                    throw new Exception("FrmLadderLogicEditor.Block_Create: Internal Error - Tried to expand flowchart beyond product rows limit.");
                }
                _Flowchart.OriginalRowCount = LadderChartContainer.NumberOfRows;
            }
            return Result;
        }

        /// <summary>
        /// Debug flags are combined bitwise as a byte. This method sets the given bits, the one
        /// below clears them, and both ignore a null cell.
        /// </summary>
        public void SetCellDebugStateFlags(BlockAddress address, Cell.DebugStateFlags flags) {
            var cell = _Cells[address];
            if (cell != null) {
                cell.DebugState = (Cell.DebugStateFlags)((byte)cell.DebugState | (byte)flags);
            }
        }
        public void ClearCellDebugStateFlags(BlockAddress address, Cell.DebugStateFlags flags) {
            var cell = _Cells[address];
            if (cell != null) {
                cell.DebugState = (Cell.DebugStateFlags)((byte)cell.DebugState & ~(byte)flags);
            }
        }

        /// <summary>
        /// Repaints one cell through LDE_Paint in Cell redraw mode, using the zoomed cell rectangle
        /// as the clip, but only for cells in view; one row past BottomRow is still accepted.
        /// </summary>
        public override void RedrawCell(BlockAddress Address) {
            if (Address.Row >= LadderChartContainer.TopRow && Address.Row <= LadderChartContainer.BottomRow + 1 &&
                Address.Col >= LadderChartContainer.LeftCol && Address.Col <= LadderChartContainer.RightCol) {
                using (Graphics g = Graphics.FromHwnd(LadderChartContainer.FlowChart.Handle)) {
                    _RedrawMode = RedrawModes.Cell;
                    LDE_Paint(this, new PaintEventArgs(g, LadderChartContainer.CellRectangleZoom(Address.Row, Address.Col)));
                }
            }
        }
        #region Vertical IPL commands

        /// <summary>
        /// Sets or clears the cross-over flag where TargetSegment ends at the same cell and anchor
        /// as a crossing segment of the other orientation whose start is not a corner. A horizontal
        /// target gets the flag on its own end. A vertical target sets it on the crossing segment's
        /// end and on the start of the segment after it in the collection.
        /// </summary>
        void IPL_ToggleCrossOver(Segment TargetSegment, List<Segment> SegmentCollection, bool SetFlag) {
            int C = SegmentCollection.Count;
            for (int i = 0; i < C; i++) {
                Segment S = SegmentCollection[i];
                if (S.End.Address == TargetSegment.End.Address && S.End.Anchor == TargetSegment.End.Anchor) {
                    if (TargetSegment.Direction == Directions.Left || TargetSegment.Direction == Directions.Right) {
                        if (S.Direction == Directions.Up || S.Direction == Directions.Down) {
                            if (!S.Start.Corner) {
                                TargetSegment.End.CrossOver = SetFlag;
                            }
                        }
                    }
                    if (TargetSegment.Direction == Directions.Up || TargetSegment.Direction == Directions.Down) {
                        if (S.Direction == Directions.Left || S.Direction == Directions.Right) {
                            if (!S.Start.Corner) {
                                SegmentCollection[i].End.CrossOver = SetFlag;
                                SegmentCollection[i + 1].Start.CrossOver = SetFlag;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes segment flags in three steps. It clears corner and cross-over flags on
        /// connectors whose first segment is not Normal, marks corners on Normal connectors
        /// wherever the direction changes, then scans every occupied cell anchor by anchor to set
        /// cross-over flags.
        /// </summary>
        private void ResetCornersAndHopOvers() {
            // Cleanup
            foreach (FCEConnector C in _FCEConnectors.Values) {
                if (C != null && C[0].Type != LineTypes.Normal) {
                    foreach (Segment S in C) {
                        S.Start.Corner = false;
                        S.Start.CrossOver = false;
                        S.End.Corner = false;
                        S.End.CrossOver = false;
                    }
                }
            }
            // Corner Detection
            foreach (KeyValuePair<int, FCEConnector> pair in _FCEConnectors) {
                FCEConnector C = pair.Value;
                if (C != null && C.Count != 0 && C[0].Type == LineTypes.Normal) {
                    Segment Prev = C[0];
                    for (int j = 1; j < C.Count; j++) {
                        // Example: directions Right, Down, Down mark the end of segment 0 and the
                        // start of segment 1 as corners.
                        if (C[j].Direction != Prev.Direction) {
                            Prev.End.Corner = true;
                            C[j].Start.Corner = true;
                        }
                        Prev = C[j];
                    }
                }
            }
            // These are the nine anchors checked in each cell for crossings.
            var AnchorFiles = new List<Anchors>();
            AnchorFiles.AddRange(new Anchors[] {Anchors.Left, Anchors.BottomLeft, Anchors.BlockBottom, Anchors.BottomCenter, Anchors.BottomRight, Anchors.TopLeft, Anchors.TopCenter, Anchors.TopRight, Anchors.Right});
            // HopOver Detection
            var Address = new BlockAddress();
            for (int i = 0; i < LadderChartContainer.NumberOfRows; i++) {
                for (int j = 0; j < LadderChartContainer.NumberOfCols; j++) {
                    Address.SetRowCol(i, j);
                    if (!_Cells.IsEmpty(Address) && _Cells[Address].Segments.Count > 0) {
                        foreach (Anchors Anchor in AnchorFiles) {
                            // Segments touching this anchor inside this cell are gathered, then
                            // filtered in three steps.
                            var CellSegs = new List<Segment>();
                            foreach (Segment Seg in _Cells[i, j].Segments) {
                                if ((Seg.Start.Anchor == Anchor && Seg.Start.Address == Address) || (Seg.End.Anchor == Anchor && Seg.End.Address == Address))
                                    CellSegs.Add(Seg);
                            }
                            // Remove Corners
                            bool Found;
                            // Each removal breaks out and restarts the foreach, because removing
                            // from a List while enumerating it throws; the loop ends when a full
                            // pass removes nothing.
                            do {
                                Found = false;
                                foreach (Segment Seg in CellSegs) {
                                    if ((Seg.Start.Corner && Seg.Start.Anchor == Anchor && Seg.Start.Address == Address) || (Seg.End.Corner && Seg.End.Anchor == Anchor && Seg.End.Address == Address)) {
                                        CellSegs.Remove(Seg);
                                        Found = true;
                                        break;
                                    }
                                }
                            } while (Found);
                            // Remove Horizontal
                            Found = false;
                            do {
                                Found = false;
                                foreach (Segment Seg in CellSegs) {
                                    // This step removes by line type, so every Normal or LoopBack
                                    // segment is dropped whatever its direction.
                                    if (Seg.Type == LineTypes.Normal || Seg.Type == LineTypes.LoopBack) {
                                        CellSegs.Remove(Seg);
                                        Found = true;
                                        break;
                                    }
                                }
                            } while (Found);
                            // Remove Vertical (Skip if no Result)
                            bool WasVertical = false;
                            // Removing the vertical segments also records whether any was present;
                            // every segment left at this point already touches the anchor.
                            do {
                                Found = false;
                                foreach (Segment Seg in CellSegs) {
                                    if (Seg.Direction == Directions.Up || Seg.Direction == Directions.Down) {
                                        Found = true;
                                        CellSegs.Remove(Seg);
                                        if (Seg.End.Anchor == Anchor || Seg.Start.Anchor == Anchor) {
                                            WasVertical = true;
                                        }
                                        break;
                                    }
                                }
                            } while (Found);
                            // Only when a vertical segment met this anchor and other segments
                            // remain are those remaining segments marked as crossing over at the
                            // anchor.
                            if (WasVertical && CellSegs.Count > 0) {
                                foreach (Segment S in CellSegs) {
                                    if (S.Start.Anchor == Anchor) S.Start.CrossOver = true;
                                    if (S.End.Anchor == Anchor) S.End.CrossOver = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
