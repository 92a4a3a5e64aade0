/*
 * Renders one flowchart block and handles mouse input on the chart: clicks, double-clicks, presses
 * and releases. These drive selection, rubber-band selection, dragging blocks and notes, resizing
 * notes, starting connections, debug focus, paste and block drop. The handlers share state through
 * _Mouse (cell under the pointer, drag mode, note and anchor hits), _Selection, _Cells and the
 * _Recorder undo log. Mouse_Down decides what a press starts by setting _Mouse.DragMode to
 * Selection, SelectionMove or NoteResize, and fills the start rectangles or drag outlines.
 * Mouse_Up acts on that mode and always resets it to None. Mouse_Click only acts while the mode is
 * None or is a rubber band too small to count.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using NanoProject.UI.BlockEditDialogs;
using NanoProject.UI.CustomControls;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.Resources;
using NanoProject.UI.UndoRedo;
using Utilities;

namespace NanoProject.UI
{
    public sealed partial class FrmFlowChartEditor : LogicEditor.FrmLogicEditorBase
    {
        /// <summary>Paints the Destination block numbers for each block.</summary>
        /// <param name="g"></param>
        /// <param name="targetCell"></param>
        /// <remarks>
        /// The next block number can go either along its side of the block, or underneath it.
        /// These are called connectors. These coordinates are relative to a block which is 1 x 1.
        /// The drawing routine processes for a block which is 1 x 5.
        /// These coordinates were derived from the high res screens as well as the Printer. May need adjusting
        /// if these numbers change.
        /// The + nnn.x is done to line up the digits under the blocks as these digits are about 4-5 points high.
        /// For the + nnn.Y the destination (diamond, square, etc.) is taken into account.
        /// </remarks>
        private void FCE_PaintBlockDestinationNumbers(Graphics g, LogicEditor.Cell targetCell)
        {
            // Two-destination blocks have a side exit and a bottom exit, and each gets its own
            // label. Every other block has only its out connection, which is labelled below the
            // block.
            if (targetCell.Block is Blocks.TwoDestinationBlock)
            {
                Connection SideTo = targetCell.Block.Connections.Find(Connections.RightSideAnchor_Source);
                Connection BottomTo = targetCell.Block.Connections.Find(Connections.BottomAnchor_Source);

                // An empty string means no label. A string is filled only when the connection
                // exists and has a destination block.
                string btmString = string.Empty;
                string sideString = string.Empty;

                if (SideTo != null && SideTo.DestBlock != null)
                {
                    // The label is built from the destination's column name and its row plus
                    // Limits.FirstRow, so the shown row is offset from the stored row. For
                    // example, if Limits.FirstRow were 1, a stored row of 3 would show as 4.
                    sideString = string.Format(Resources.Resources.BlockNumberFormat_Nano,
                        ColumnNames.Items[SideTo.DestBlock.Address.Col],
                        SideTo.DestBlock.Address.Row + Limits.FirstRow);
                }

                if (BottomTo != null && BottomTo.DestBlock != null)
                {
                    btmString = string.Format(Resources.Resources.BlockNumberFormat_Nano,
                        ColumnNames.Items[BottomTo.DestBlock.Address.Col],
                        BottomTo.DestBlock.Address.Row + Limits.FirstRow);
                }

                // A non-empty sideString also guarantees that SideTo is not null, so the SideTo
                // reads below are safe.
                if (!string.IsNullOrEmpty(sideString))
                {
                    PointF destinationLocation;

                    PointF WaitOneScanLocation;

                    // A side connection that leaves from the bottom-right anchor is labelled at
                    // the bottom-right connector position; otherwise the right connector position
                    // is used. In both cases X is nudged right by 2.
                    if (SideTo.SourceAnchor == Anchors.BottomRight)
                    {
                        destinationLocation = new PointF(DrawingMetrics.BottomRightConnectorStart.X + 2, DrawingMetrics.BottomRightConnectorStart.Y);

                        WaitOneScanLocation = DrawingMetrics.BottomRightConnectorWaitOneScan;
                    }
                    else
                    {
                        destinationLocation = new PointF(DrawingMetrics.RightConnectorStart.X + 2, DrawingMetrics.RightConnectorStart.Y);

                        WaitOneScanLocation = DrawingMetrics.RightConnectorWaitOneScan;
                    }

                    g.DrawString(sideString, _DrawingCache.BlockNumberFont, _DrawingCache.BlockTextBrush,
                        destinationLocation);

                    // The wait-one-scan marker is moved down by (Height - 1) cell heights so it
                    // follows the lower end of a tall block. A 3-high block shifts it by two cell
                    // heights. The side label itself keeps its unshifted position.
                    if (SideTo.OneScanWait)
                    {
                        g.DrawString(Resources.Resources.BlockConnector_WaitOneScan_Indicator,
                            _DrawingCache.BlockNumberFont,
                            _DrawingCache.BlockTextBrush, WaitOneScanLocation.X,
                            WaitOneScanLocation.Y + ((targetCell.Block.Height - 1)*DrawingMetrics.CellSize.Height));
                    }
                }

                if (!string.IsNullOrEmpty(btmString))
                {
                    // The bottom label is placed at OutConnectorBlockNumber, pushed down by
                    // (Height - 1) cell heights. A 1-high block gets no shift.
                    g.DrawString(btmString, _DrawingCache.BlockNumberFont, _DrawingCache.BlockTextBrush,
                        DrawingMetrics.OutConnectorBlockNumber.X,
                        DrawingMetrics.OutConnectorBlockNumber.Y + ((targetCell.Block.Height - 1)*DrawingMetrics.CellSize.Height));

                    if (BottomTo.OneScanWait)
                    {
                        g.DrawString(Resources.Resources.BlockConnector_WaitOneScan_Indicator,
                            _DrawingCache.BlockNumberFont, _DrawingCache.BlockTextBrush,
                            DrawingMetrics.OutConnectorWaitOneScan.X,
                            DrawingMetrics.OutConnectorWaitOneScan.Y +
                            ((targetCell.Block.Height - 1)*DrawingMetrics.CellSize.Height));
                    }
                }
            }
            else
            {
                // When there is no out connection, or it has no destination, nothing is drawn for
                // this block.
                Connection p = targetCell.Block.Connections.Find(Connections.OutConnection);

                if (p != null && p.DestBlock != null)
                {
                    g.DrawString(
                        string.Format(Resources.Resources.BlockNumberFormat_Nano, ColumnNames.Items[p.DestBlock.Address.Col],
                            p.DestBlock.Address.Row + Limits.FirstRow),
                        _DrawingCache.BlockNumberFont, _DrawingCache.BlockTextBrush,
                        DrawingMetrics.OutConnectorBlockNumber.X,
                        DrawingMetrics.OutConnectorBlockNumber.Y +
                        ((targetCell.Block.Height - 1)*DrawingMetrics.CellSize.Height));
                }
            }
        }

        /// <summary>
        /// Paints the block that owns the given cell by drawing five layers in turn. If the address
        /// is a lower cell of a multi-row block, the root block is drawn instead, shifted so it
        /// lands in the right place.
        /// </summary>
        private void FCE_PaintBlock(Graphics g, Blocks.BlockAddress cellAddress, PaintDestination destination, bool easyTrackActive)
        {
            // Empty cells and cells with only segments or notes are skipped.
            if (!_Cells.ContainsBlock(cellAddress)) return;

            int cellRow = cellAddress.Row;
            int cellCol = cellAddress.Col;

            Tracer.PaintTrace.TraceEvent(TraceEventType.Verbose, 10, string.Format("Drawing Block@ [{0},{1}]", cellRow, cellCol));

            // A local copy is used so that monitoring can force coloured blocks without changing
            // the _ColorBlocks setting.
            bool ColorBlocks = _ColorBlocks;

            if (_IHost.IsMonitoring)
            {
                ColorBlocks = true;
            }

            LogicEditor.Cell cell = null;
            float xTranslation = 0;

            // A block taller than one cell fills several cells, and its non-root cells point to
            // RootCell. To paint from a lower cell, the Graphics is shifted up by the row distance
            // times the cell height. For example, a root at row 4 painted from row 6 shifts up by
            // two cell heights. The name says x, but the shift is vertical.
            if (_Cells[cellRow, cellCol].IsRootCell)
            {
                cell = _Cells[cellRow, cellCol];
            }
            else
            {
                cell = _Cells[cellRow, cellCol].RootCell;
                xTranslation = (cellRow - _Cells[cellRow, cellCol].RootCell.Address.Row)*DrawingMetrics.CellSize.Height;
                g.TranslateTransform(0, -xTranslation);
            }

            // Layer order matters: background, shape, text, block numbers, then destination
            // numbers. Each later layer is drawn over the earlier ones.
            FCE_PaintBlockBackground(g, cell, ColorBlocks, easyTrackActive);

            FCE_PaintBlockShape(g, cell, ColorBlocks, _IHost.IsMonitoring);

            FCE_PaintBlockText(g, cell);

            FCE_PaintBlockNumbers(g, cell, destination);

            FCE_PaintBlockDestinationNumbers(g, cell);

            // The shift is undone so the caller's Graphics transform is back as it was for the
            // next cell. The undo runs only when a shift was applied.
            if (xTranslation != 0)
            {
                g.TranslateTransform(0, xTranslation);
            }
        }

        /// <summary>
        /// Redraws the magnified block bitmap so it matches the magnifier's new size.
        /// </summary>
        public override void BlockMagnifierSizeChanged()
        {
            FCE_PaintBlockToBitmap();
        }

        #region -   Events   -

        /// <summary>
        ///   Mouse Double click - Highly sensitive - if you make the selector too finegrained and the graph is small, mouse
        ///   location Jitter can occur.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Mouse_DoubleClick(object sender, MouseEventArgs e)
        {
            // The mouse cell is saved as the edit address before anything else, the same way
            // Mouse_Click does.
            _EditBlockAddress = new Blocks.BlockAddress(_Mouse.Row, _Mouse.Col);

            ResetDrawMode();

            // A double-click inside a block cancels any drag and opens the expression editor. This
            // branch and the note branch below are separate checks, so both can run.
            if (_Mouse.InsideBlock)
            {
                _Mouse.DragMode = ObjectDragModes.None;

                Block_EditExpression(sender, e);
            }

            // A NoteNumber of -1 means no note is under the pointer.
            if (_Mouse.NoteNumber != -1)
            {
                _Mouse.DragMode = ObjectDragModes.None;

                // The note is added to the redraw list before editing so the area it covered is
                // repainted even if it changes size.
                RedrawCellList redrawCellList = new RedrawCellList(this);

                redrawCellList.Add(_Flowchart.Notes[_Mouse.NoteNumber]);

                using (DlgEditNote p = new DlgEditNote())
                {
                    p.Setup(_IHost.DialogOwner, this, _Mouse.NoteNumber, _IHost.IsOnline);

                    _IHost.ShowModalDialog(p);

                    // q is the flowchart's own note, looked up by the dialog note's ID. Edited
                    // fields are copied from p.Note onto q.
                    Note q = _Flowchart.Notes[p.Note.ID];

                    switch (p.Result)
                    {
                        // Cancel leaves everything as it was and returns at once, setting the
                        // status to Ready without a redraw.
                        case DialogResult.Cancel:

                            OnStatusChanged(Resources.Resources.Status_Ready);

                            return;

                        // Abort means delete. The note is logged to the undo recorder first, so
                        // the log holds its state before removal. The note is then only flagged
                        // Deleted and kept in Notes; its laid-out lines are removed from its cell.
                        case DialogResult.Abort:
                            _Recorder.Start(RecorderOperationTypes.Delete,
                                string.Format(Resources.Resources.Note, _Mouse.NoteNumber));

                            _Recorder.RecordNoteStep(RecorderStepActions.Delete, _Mouse.NoteNumber,
                                _Flowchart.Notes[_Mouse.NoteNumber]);

                            _Recorder.Stop();

                            _Flowchart.Notes[_Mouse.NoteNumber].Deleted = true;

                            _Cells[_Flowchart.Notes[_Mouse.NoteNumber].Address].Notes.Remove(_Mouse.NoteNumber);

                            OnStatusChanged(string.Format(Resources.Resources.Status_Note_Deleted, _Mouse.NoteNumber));

                            break;

                        default:
                            // Any other result counts as an edit. The undo snapshot is taken
                            // before q's fields are overwritten, so undo can bring back the old
                            // text, border, alignment and font.
                            _Recorder.Start(RecorderOperationTypes.Edit,
                                string.Format(Resources.Resources.Note, _Mouse.NoteNumber));

                            _Recorder.RecordNoteStep(RecorderStepActions.Change, _Mouse.NoteNumber,
                                _Flowchart.Notes[_Mouse.NoteNumber]);

                            _Recorder.Stop();

                            q.Text = p.Note.Text;
                            q.Border = p.Note.Border;
                            q.NoteAlignment = p.Note.NoteAlignment;
                            q.Font = p.Note.Font;
                            q.ChangesMade = true;

                            // The cached text layout is removed and rebuilt with Layout_Note,
                            // because text, font or alignment changes change the wrapped lines.
                            _Cells[p.Note.Address].Notes.Remove(p.Note.ID);
                            _Cells[p.Note.Address].Notes.Add(p.Note.ID, Layout_Note(q));

                            break;
                    }

                    // q is added again after the change so its new extent is repainted as well as
                    // the old one.
                    redrawCellList.Add(q);

                    redrawCellList.Redraw();
                }
            }

            OnStatusChanged(Resources.Resources.Status_Ready);
        }

        /// <summary>   Handle Click events on the Flow chart. </summary>
        /// <remarks>Controls inhibiting and enabling mouse. Left Clicking Selects objects.
        /// Right Clicking shows the right click menu which resides on the HostForm. </remarks>
        ///
        /// <param name="sender">   Source of the event. </param>
        /// <param name="e">        Mouse event information. </param>
        private void Mouse_Click(object sender, MouseEventArgs e)
        {
            Tracer.MouseTrace.TraceEvent(TraceEventType.Verbose, 100, "Click: [{0},{1}]", e.X, e.Y);

            // The clicked cell is saved as the edit address before any early return, for later
            // block editing.
            _EditBlockAddress = new Blocks.BlockAddress(_Mouse.Row, _Mouse.Col);

            // A rubber band smaller than 6 in either height or width counts as a plain click. For
            // example, a 20 x 4 band has height 4 < 6, so the mode goes back to None.
            if (_Mouse.DragMode != ObjectDragModes.None && _Mouse.DragMode == ObjectDragModes.Selection)
            {
                if ((Math.Abs(_Selection.SelRectP.SelRect.Height) < 6) || (Math.Abs(_Selection.SelRectP.SelRect.Width) < 6))
                    _Mouse.DragMode = ObjectDragModes.None;
            }

            // Any other drag still in progress (move, resize, a real rubber band) means this is
            // not a click.
            if (_Mouse.DragMode != ObjectDragModes.None) return;

            // A right click only shows the context menu at the pointer and skips all grid-mode
            // handling.
            if (e.Button == MouseButtons.Right)
            {
                MouseClick_RightClick(e.Location);

                return;
            }

            switch (_GridMode)
            {
                case GridModes.Debug: // When debugging a ladder, CurrentBlock is set to the one the user is attempting to modify.
                    if (_Mouse.InsideBlock)
                    {
                        Blocks.BlockAddress p = new Blocks.BlockAddress(_Mouse.Row, _Mouse.Col);

                        // Clicking a lower cell of a tall block moves the debug focus to the
                        // block's root cell.
                        if (!_Cells[p].IsRootCell)
                        {
                            _DebugCellFocusAddress = new Blocks.BlockAddress(_Cells[p].RootCell.Address);
                        }
                        else
                        {
                            _DebugCellFocusAddress = new Blocks.BlockAddress(p);
                        }

                        // The block selected before is added to the redraw list before the
                        // selection is cleared, so its highlight gets erased.
                        _Selection.AffectedCells = new RedrawCellList(this);

                        if (_Selection.BlockAddresses.Count > 0)
                        {
                            _Selection.AffectedCells.Add(_Selection.BlockAddresses[0]);
                        }

                        Selection_Clear();

                        _Selection.BlockAddresses.Add(p);

                        _Selection.AffectedCells.Add(p);

                        _Selection.AffectedCells.Redraw();

                        OnDebugBlockChanged(_Cells[p].Block);
                    }
                    else
                    {
                        // Clicking off a block moves the debug focus to the clicked cell by
                        // changing the existing address object. That same object is then put into
                        // the selection.
                        _DebugCellFocusAddress.Row = _Mouse.Row;
                        _DebugCellFocusAddress.Col = _Mouse.Col;

                        Selection_Clear();

                        _Selection.BlockAddresses.Add(_DebugCellFocusAddress);

                        _Selection.AffectedCells.Add(_DebugCellFocusAddress);

                        _Selection.AffectedCells.Redraw();

                        // Passing null reports that no block has debug focus.
                        OnDebugBlockChanged(null);
                    }

                    break;

                case GridModes.BlockDrop:
                    // A block is created only when the click lands inside the grid.
                    if (!_Mouse.OutsideGrid)
                    {
                        CreateBlock();
                    }

                    break;

                case GridModes.Drawing:
                    // While a connection is being drawn, each click continues it instead of
                    // starting a new one.
                    if (_ConnectMode == ConnectModes.InProcess)
                    {
                        IPL_Continue();
                    }
                    else
                    {
                        bool startDrawing = false;

                        if (_Cells.ContainsBlock(_Mouse.Row, _Mouse.Col))
                        {
                            // Clicking a block's bottom-centre anchor starts a connection straight
                            // away. Otherwise a connection starts only if the block's root cell
                            // reports a hot zone.
                            if (_Mouse.Anchor == Anchors.BottomCenter)
                            {
                                IPL_Start();

                                startDrawing = true;
                            }
                            else
                            {
                                Blocks.BlockAddress p = new Blocks.BlockAddress(_Mouse.Row, _Mouse.Col);

                                if (!_Cells[p].IsRootCell)
                                {
                                    p = _Cells[p].RootCell.Address;
                                }

                                if (_Cells[p].HotZone != Anchors.None)
                                {
                                    IPL_Start();

                                    startDrawing = true;
                                }
                            }

                            // The cursor shows whether a connection was started: the connect
                            // cursor if so, the default otherwise.
                            if (!startDrawing /*Not involved in a diagram*/)
                            {
                                Cursor = Cursors.Default;
                                _CursorType = CursorTypes.Default;
                            }
                            else
                            {
                                Cursor = _ConnectCursor;
                                _CursorType = CursorTypes.Connect;
                            }
                        }
                    }

                    break;

                // Paste mode lasts for one click: after pasting, the grid goes back to Drawing
                // mode.
                case GridModes.Paste:
                    CCP_Paste();
                    _GridMode = GridModes.Drawing;
                    break;

                default:
                    break;
            }
        }

        #region Drag / Drop Code

        /// <summary>
        /// Builds the note's on-screen rectangle for resizing, keeps a copy of its start, and
        /// switches to NoteResize. Mouse_Up compares the final rectangle with the start.
        /// </summary>
        private void BeginNoteResize(MouseEventArgs e, int HorizontalOffset, int VerticalOffset, float zCellWidth,
            float zCellHeight)
        {
            Note note = _Flowchart.Notes[_Selection.NoteIDs[0]];

            _ResizeNoteStartPt = PointToScreen(new Point(e.X + HorizontalOffset, e.Y + VerticalOffset));

            // The cell's position in the view is (cell - first visible cell) times the zoomed cell
            // size. For example, a note in column 5 with the view scrolled to column 2 and a
            // zoomed width of 40 gives X = 120.
            PointF p =
                new PointF((note.Address.Col - FlowChartContainer.HorizontalScrollBar.ColumnValue)*
                           zCellWidth, (note.Address.Row - FlowChartContainer.VerticalScrollBar.RowValue)*
                                       zCellHeight);

            // The note's offset inside its cell is scaled by zoom, and the selector panel widths
            // are added because the grid starts past them.
            p.X += (note.LayoutRect.X*FlowChartContainer.Zoom.sx + HorizontalOffset);
            p.Y += (note.LayoutRect.Y*FlowChartContainer.Zoom.sy + VerticalOffset);

            // The rectangle is kept in screen coordinates because Mouse_Up draws it with
            // ControlPaint.DrawReversibleFrame, which uses screen coordinates.
            _ResizeNoteRect = new Rectangle(PointToScreen(Point.Ceiling(p)),
                Size.Ceiling(new SizeF(note.LayoutRect.Size.Width*FlowChartContainer.Zoom.sx,
                    note.LayoutRect.Size.Height*FlowChartContainer.Zoom.sy)));

            // Rectangle is a struct, so this copy stays fixed while _ResizeNoteRect changes during
            // the drag.
            _ResizeNoteStartRect = new Rectangle(_ResizeNoteRect.Location, _ResizeNoteRect.Size);

            _Mouse.DragMode = ObjectDragModes.NoteResize;
        }

        /// <summary>
        /// Records where the drag starts and builds one screen-coordinate outline per selected
        /// block and note. Then it enters SelectionMove, which Mouse_Up finishes by calling
        /// CCP_Move.
        /// </summary>
        private void BeginDragDrop(int HorizontalOffset, int VerticalOffset, float zCellWidth, float zCellHeight)
        {
            _DragStart = PointToScreen(_Mouse.Position);

            _Mouse.DragStart = new Blocks.BlockAddress(_Mouse.Row, _Mouse.Col);

            _Drag = new List<DragObject>();

            foreach (Blocks.BlockAddress a in _Selection.BlockAddresses)
            {
                // Selected cells with no block, such as cells holding only segments, get no
                // outline.
                if (_Cells.ContainsBlock(a))
                {
                    PointF p = new PointF((a.Col - FlowChartContainer.HorizontalScrollBar.ColumnValue)*
                                          zCellWidth,
                        (a.Row - FlowChartContainer.VerticalScrollBar.RowValue)*zCellHeight);

                    p.X += (DrawingMetrics.BlockRect.Left*FlowChartContainer.Zoom.sx + HorizontalOffset);

                    p.Y += (DrawingMetrics.BlockRect.Left*FlowChartContainer.Zoom.sy + VerticalOffset);

                    // The outline height adds (Height - 1) cell heights, so a 3-high block's
                    // outline covers two extra cells.
                    SizeF s =
                        new SizeF(DrawingMetrics.BlockRect.Width*
                                  FlowChartContainer.Zoom.sx,
                            (DrawingMetrics.BlockRect.Width + ((_Cells[a].Block.Height - 1)*DrawingMetrics.CellSize.Height))*FlowChartContainer.Zoom.sy);

                    _Drag.Add(new DragObject(NanoProject.UI.FlowChartObjectTypes.Block, PointToScreen(Point.Ceiling(p)),
                        Size.Ceiling(s)));
                }
            }

            foreach (int id in _Selection.NoteIDs)
            {
                Note note = _Flowchart.Notes[id];

                PointF p =
                    new PointF((note.Address.Col - FlowChartContainer.HorizontalScrollBar.ColumnValue)*
                               zCellWidth,
                        (note.Address.Row - FlowChartContainer.VerticalScrollBar.RowValue)*zCellHeight);

                p.X += (note.LayoutRect.X*FlowChartContainer.Zoom.sx + HorizontalOffset);

                p.Y += (note.LayoutRect.Y*FlowChartContainer.Zoom.sy + VerticalOffset);

                SizeF sizeF = new SizeF(note.LayoutRect.Width*FlowChartContainer.Zoom.sx,
                    note.LayoutRect.Height*FlowChartContainer.Zoom.sy);

                // Each note outline is made one pixel larger in both directions.
                ++sizeF.Height;
                ++sizeF.Width;

                _Drag.Add(new DragObject(FlowChartObjectTypes.Note, PointToScreen(Point.Ceiling(p)), Size.Ceiling(sizeF)));
                // The note ID is attached to the outline just added so the drag can tell which
                // note it belongs to.
                _Drag[_Drag.Count - 1].NoteNumber = id;
            }

            // SelectionMove tells Mouse_Up to check how far the pointer moved and apply the move.
            _Mouse.DragMode = ObjectDragModes.SelectionMove;

            Cursor = _MoveCursor;
            _CursorType = CursorTypes.Move;
        }

        /// <summary>
        /// Works out which cell address was hit and clears the selection if the press falls outside
        /// it. Then it adds the note or block under the pointer. The out flag is true when a block
        /// was clicked but could not be selected.
        /// </summary>
        private void SelectCellItem(out bool nonSelectableBlockClicked)
        {
            nonSelectableBlockClicked = false;

            Blocks.BlockAddress p = Blocks.BlockAddress.None;


            // Empty cells and root cells use the mouse cell itself. A lower cell of a tall block
            // maps to the block's root address.
            if (_Cells.IsEmpty(_Mouse.Row, _Mouse.Col))
            {
                p = new Blocks.BlockAddress(_Mouse.Row, _Mouse.Col);
            }
            else if (_Cells.ContainsBlock(_Mouse.Row, _Mouse.Col) && !_Cells[_Mouse.Row, _Mouse.Col].IsRootCell)
            {
                p = _Cells[_Mouse.Row, _Mouse.Col].RootCell.Address;
            }
            else
            {
                p = new Blocks.BlockAddress(_Mouse.Row, _Mouse.Col);
            }

            bool nothingClicked = false;

            // The selection is cleared when something is selected, no note resize handle is hit,
            // and the block at p is not selected, provided the cell is empty or Control is up. So
            // Control-click on an occupied cell adds to the selection, and pressing a block
            // already selected keeps the selection so it can be dragged.
            if ((_Cells.IsEmpty(_Mouse.Row, _Mouse.Col) || !_KeyDown[_Key.Control]) && (Selection_ItemsSelected) &&
                _Mouse.NoteResizeSide == Sides.None &&
                !_Selection.HasBlock(p))
            {
                nothingClicked = true;
            }
            else if (!_Cells.IsEmpty(_Mouse.Row, _Mouse.Col) && !_Mouse.CellHasBlock &&
                     _Mouse.Segment == MouseSegments.None && _Mouse.NoteNumber == -1 &&
                     _Mouse.NoteResizeSide == Sides.None && Selection_ItemsSelected)
            {
                nothingClicked = true;
            }

            if (nothingClicked)
            {
                Selection_Clear();
            }

            // A note under the pointer takes priority over a block. It is added only if it is not
            // already selected.
            if ((_Mouse.NoteNumber != -1) && (!_Selection.NoteIDs.Contains(_Mouse.NoteNumber)))
            {
                _Selection.AffectedCells = new RedrawCellList(this);

                Selection_AddNote(_Mouse.NoteNumber);

                _Selection.AffectedCells.Redraw();
            }
            else if (_Mouse.InsideBlock)
            {
                _Selection.AffectedCells = new RedrawCellList(this);

                // Emptiness is checked before and after adding. If the selection is empty both
                // times, Selection_AddBlock did not take the block, and Mouse_Down uses the flag
                // to start a drag anyway.
                bool selectionEmpty = _Selection.IsEmpty(_Cells);

                Selection_AddBlock(p);

                nonSelectableBlockClicked = selectionEmpty && _Selection.IsEmpty(_Cells);

                _Selection.AffectedCells.Redraw();
                
                // When the magnifier is on, it is hidden while the pointer is over it, and its
                // bitmap is redrawn for the newly selected block.
                if (_IHost.BlockMagnifierForm != null && _IHost.BlockMagnifierForm.MagnifierEnabled)
                {
                    _IHost.BlockMagnifierForm.Visible = _IHost.BlockMagnifierForm.MagnifierEnabled &&
                                                        !_IHost.BlockMagnifierForm.HitTest(
                                                            Control.MousePosition);

                    FCE_PaintBlockToBitmap();
                }
            }
        }



        /// <summary>
        ///   Handle the Mouse Down event for the flowchart editor.
        /// </summary>
        /// <remarks>
        ///   1) We are certain that event sender is the flowchart or a control on the flowchart panel since those are
        ///   the only objects that have been hooked with the event handler(s).
        /// </remarks>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Mouse_Down(object sender, MouseEventArgs e)
        {
            // A press on an inactive editor makes it the active one first.
            if (!_IHost.IsActiveEditor(this))
            {
                Activate();
            }

            Tracer.MouseTrace.TraceEvent(TraceEventType.Verbose, 30,
                string.Format("Down: [{0},{1}] Button {2}", e.X, e.Y, e.Button));

            // In debug mode presses are ignored, and Mouse_Click handles the focus change.
            if (_GridMode == GridModes.Debug)
                return;

            // During a connection, paste or block drop, the press does nothing here; Mouse_Click
            // handles those modes.
            if (_InProcessSegmentStart.Anchor != Anchors.None || _GridMode == GridModes.Paste ||
                _GridMode == GridModes.BlockDrop) return;

            // The first press after a popup menu only clears the flag and does nothing else.
            if (_PopUpMenu)
            {
                _PopUpMenu = false;

                return;
            }

            // Cell size is turned into zoomed pixels, and the row/column selector panels add
            // offsets when they are visible.
            float zCellWidth = (DrawingMetrics.CellSize.Width*FlowChartContainer.Zoom.sx);
            float zCellHeight = (DrawingMetrics.CellSize.Height*FlowChartContainer.Zoom.sy);

            int HorizontalOffset = RowSelectorPnl.Visible ? RowSelectorPnl.Width : 0;
            int VerticalOffset = ColSelectorPnl.Visible ? ColSelectorPnl.Height : 0;

            bool nonSelectableBlockClicked = false;

            // A press on a block's hot zone clears the selection so a connection can start from
            // it.
            if (Mouse_IsOverHotZone())
            {
                if (_InProcessSegmentStart.Anchor == Anchors.None)
                {
                    Selection_Clear();
                }
            }
            else // Not Hot Zone
            {
                // A press on a connector segment in an occupied cell, away from any note or resize
                // handle, returns without selecting or starting a drag.
                if ((_Mouse.Segment != MouseSegments.None) && !_Cells.IsEmpty(_Mouse.Row, _Mouse.Col) &&
                    _Mouse.NoteResizeSide == Sides.None && _Mouse.NoteNumber == -1) return;

                SelectCellItem(out nonSelectableBlockClicked);
            }

            // A right press can still change the selection, but never starts a drag, resize or
            // rubber band.
            if (e.Button == MouseButtons.Right)
                return;

            // Resizing only starts when exactly one note is selected and the pointer is on one of
            // its resize sides.
            if (_Selection.NoteIDs.Count == 1)
            {
                if (_Mouse.NoteResizeSide != Sides.None)
                {
                    BeginNoteResize(e, HorizontalOffset, VerticalOffset, zCellWidth, zCellHeight);

                    return;
                }
            }

            Blocks.BlockAddress blockAddress = new Blocks.BlockAddress(_Mouse.Row, _Mouse.Col);

            if (_Cells.ContainsBlock(blockAddress))
            {
                if (!_Cells[blockAddress].IsRootCell)
                {
                    blockAddress = _Cells[_Mouse.Row, _Mouse.Col].RootCell.Address;
                }
            }

            // A drag starts when the press is on a block that could not be selected, on a selected
            // block, or on a selected note. It does not start while the connect cursor is showing.
            if ((nonSelectableBlockClicked && _Mouse.InsideBlock)
                || (Selection_BlocksSelected && _Mouse.InsideBlock && _Selection.HasBlock(blockAddress))
                || ((_Selection.NoteIDs.Count > 0) && (_Selection.NoteIDs.Contains(_Mouse.NoteNumber))))
            {
                if (_CursorType != CursorTypes.Connect)
                {
                    BeginDragDrop(HorizontalOffset, VerticalOffset, zCellWidth, zCellHeight);

                    return;
                }
            }

            // Otherwise a rubber band starts. It only counts once SelRectP becomes defined, and
            // Mouse_Click drops it as a click if it stays under 6 pixels.
            _Mouse.DragMode = ObjectDragModes.Selection; // Started a rubber band selection (maybe)...
            // The pointer is turned into chart units: subtract the cell's view origin, divide by
            // zoom, then add the cell's chart origin. For example, with a cell width of 100 and
            // zoom 0.5, column 3 scrolled from column 1 gives p.X = 100. With e.X = 130, that is
            // 30 / 0.5 = 60, plus 300, giving 360.
            PointF p =new PointF((_Mouse.Col - FlowChartContainer.HorizontalScrollBar.ColumnValue)*zCellWidth, (_Mouse.Row - FlowChartContainer.VerticalScrollBar.RowValue)*zCellHeight);

            PointF p0 = new PointF((e.X - p.X) / FlowChartContainer.Zoom.sx, (e.Y - p.Y) / FlowChartContainer.Zoom.sy);

            p0.X += _Mouse.Col * DrawingMetrics.CellSize.Width;

            p0.Y += _Mouse.Row * DrawingMetrics.CellSize.Height;

            // SelRectV holds the start in chart units, and Mouse_Up intersects it with cells.
            // SelRectP holds the same start in screen pixels for the drawn frame and the size
            // check.
            _Selection.SelRectV.Start = Point.Ceiling(p0);
            _Selection.SelRectP.Start = PointToScreen(new Point(e.X + (RowSelectorPnl.Visible ? RowSelectorPnl.Width : 0), e.Y + (ColSelectorPnl.Visible ? ColSelectorPnl.Height : 0)));
        }

        #endregion

        /// <summary>
        ///   There are two  circumstances in which the OnMouseUp is handled in the Flow Chart window
        ///   1) The cell has nothing in it, i.e. it is an open cell.
        ///   2) A rectangle has been dragged over some cells.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks>
        ///    We are certain that event sender is the flowchart or a control on the flowchart panel since those are
        ///    the only objects that have been hooked with the event handler(s).
        /// </remarks>
        private void Mouse_Up(object sender, MouseEventArgs e)
        {
            Tracer.MouseTrace.TraceEvent(TraceEventType.Verbose, 40, string.Format("Button Up: [{0},{1}]", e.X, e.Y));

            float zCellWidth = (DrawingMetrics.CellSize.Width*FlowChartContainer.Zoom.sx);
            float zCellHeight = (DrawingMetrics.CellSize.Height*FlowChartContainer.Zoom.sy);

            // Releasing the button stops the auto-scroll that runs while dragging near the edge.
            if (_Mouse.ScrollTimer.Enabled)
            {
                _Mouse.ScrollTimer.Stop();
            }

            Note note = null;
            RedrawCellList redrawCells = null;

            switch (_Mouse.DragMode)
            {
                case ObjectDragModes.None:
                {
                    // A plain release tries to select a connector. The argument is false for the
                    // right button.
                    MouseClick_TrySelectConnector(e.Button != MouseButtons.Right);
                }
                    break;

                case ObjectDragModes.Selection:
                {
                    // Nothing happens unless the band was actually drawn. Defined is cleared so
                    // the band is not reused.
                    if (_Selection.SelRectP.Defined)
                    {
                        _Selection.SelRectP.Defined = false;

                        System.Drawing.Rectangle selX = _Selection.SelRectV.Selection;
                        // Holding Control adds the band's cells to the existing selection instead
                        // of replacing it.
                        if (!_KeyDown[_Key.Control])
                        {
                            Selection_Clear();
                        }

                        // Every grid cell's chart-unit rectangle is tested against the band. Cells
                        // it touches are added if they hold a block, segments or a note.
                        for (int row = 0; row < FlowChartContainer.NumberOfRows; row++)
                        {
                            for (int col = 0; col < FlowChartContainer.NumberOfCols; col++)
                            {
                                var cp = new RectangleF(col*DrawingMetrics.CellSize.Width, row*DrawingMetrics.CellSize.Height, DrawingMetrics.CellSize.Width, DrawingMetrics.CellSize.Height);

                                if (cp.IntersectsWith(Rectangle.Ceiling(selX)))
                                {

                                    if ((_Cells.ContainsBlock(row, col) || (_Cells.ContainsSegments(row, col)) || _Cells.ContainsNote(row, col)))
                                    {
                                        Selection_AddCell( new Blocks.BlockAddress(row, col));
                                    }
                                }
                            }
                        }

                        Cursor = Cursors.Default;

                        _CursorType = CursorTypes.Default;

                        // The whole viewport is repainted to remove the band and show the new
                        // selection.
                        Invalidate(RedrawModes.ViewPort);
                    }
                }
                    break;

                case ObjectDragModes.SelectionMove:
                {
                    var selEnd = PointToScreen(new Point(e.X, e.Y));

                    if (!_Selection.IsEmpty(_Cells))
                    {
                        // The move is applied only if the pointer moved more than a third of a
                        // zoomed cell in either direction. For example, a zoomed width of 60 gives
                        // a 20-pixel limit, so a 25-pixel move applies and a 15-pixel move is
                        // dropped.
                        if ((Math.Max(Math.Abs(_DragStart.X), Math.Abs(selEnd.X)) - Math.Min(Math.Abs(_DragStart.X), Math.Abs(selEnd.X)) > (int) (zCellWidth / 3))
                        || (Math.Max(Math.Abs(_DragStart.Y), Math.Abs(selEnd.Y)) - (Math.Min(Math.Abs(_DragStart.Y), Math.Abs(selEnd.Y))) >  (int)(zCellHeight / 3)))
                        {
                            // The drag outline is erased before the selection is moved.
                            Drag_DragOutLine();

                            CCP_Move();
                        }
                    }

                    Cursor = Cursors.Default;

                    _CursorType = CursorTypes.Default;
                }
                    break;

                case ObjectDragModes.NoteResize:
                {
                    // An empty rectangle means no resize frame was set, so nothing is changed.
                    if (_ResizeNoteRect != Rectangle.Empty)
                    {
                        note = _Flowchart.Notes[_Selection.NoteIDs[0]];

                        redrawCells = new RedrawCellList(this);

                        redrawCells.Add(note);

                        // The undo snapshot is taken before LayoutRect changes, so undo restores
                        // the old size and position.
                        _Recorder.Start(RecorderOperationTypes.Resize, Resources.Resources.UnDo_Item_Note);

                        _Recorder.RecordNoteStep(RecorderStepActions.Change, _Selection.NoteIDs[0], note);

                        _Recorder.Stop();

                        // Drawing the reversible frame a second time at the same place erases the
                        // outline left by the drag.
                        ControlPaint.DrawReversibleFrame(_ResizeNoteRect, _DrawingCache.DesignerBrush.Color,
                            FrameStyle.Thick);

                        // Location offsets, width and height are all divided by zoom back into
                        // chart units.
                        note.LayoutRect = new RectangleF(
                            note.LayoutRect.X + (_ResizeNoteRect.X - _ResizeNoteStartRect.X)/FlowChartContainer.Zoom.sx,
                            note.LayoutRect.Y + (_ResizeNoteRect.Y - _ResizeNoteStartRect.Y)/FlowChartContainer.Zoom.sy,
                            _ResizeNoteRect.Width/FlowChartContainer.Zoom.sx,
                            _ResizeNoteRect.Height/FlowChartContainer.Zoom.sy);

                        // The note is marked changed and the resize state is cleared, so a later
                        // release cannot apply it again.
                        note.ChangesMade = true;

                        _ResizeNoteRect = Rectangle.Empty;

                        _Mouse.DragMode = ObjectDragModes.None;

                        // The note's text is laid out again for its new size, and the cached lines
                        // in its cell are replaced.
                        List<BlockText> lines = Layout_Note(note);

                        _Cells[note.Address].Notes.Remove(note.ID);

                        _Cells[note.Address].Notes.Add(note.ID, lines);

                        // The note is added again after resizing so both its old and new areas are
                        // repainted.
                        redrawCells.Add(note);

                        redrawCells.Redraw();

                        Cursor = Cursors.Default;

                        _CursorType = CursorTypes.Default;
                    }
                }

                    break;

                // Connector edits need no work on release.
                case ObjectDragModes.ConnectorEdit:
                    break;
            }

            // Every path ends with no drag and no resize side, so the next press starts fresh.
            _Mouse.DragMode = ObjectDragModes.None;
            _Mouse.NoteResizeSide = Sides.None;
        }

        /// <summary>
        /// Returns true only when the pointer is inside a block whose root cell reports a hot zone.
        /// A lower cell of a tall block is resolved to its root first.
        /// </summary>
        private bool Mouse_IsOverHotZone()
        {
            bool isHotZone = false;

            if (_Mouse.InsideBlock && !_Cells.IsEmpty(_Mouse.Row, _Mouse.Col))
            {
                Blocks.BlockAddress p = _Cells[_Mouse.Row, _Mouse.Col].IsRootCell ? new Blocks.BlockAddress(_Mouse.Row, _Mouse.Col) : _Cells[_Mouse.Row, _Mouse.Col].RootCell.Address;

                if (_Cells[p].HotZone != Anchors.None)
                {
                    isHotZone = true;
                }
            }

            return isHotZone;
        }

        #endregion

    }
}
