/*
 * Mouse and drag-and-drop handling for the ladder diagram editor. Mouse_Move maps the pointer to a
 * grid cell and stores it in the shared _Mouse state (Row, Col, OutsideGrid and hover details),
 * and it also moves _GridMode between Debug and Drawing to follow the host's online state. Down,
 * Click, Up, DoubleClick, DragDrop and Enter all read that state, so a move must be processed
 * before them for Row and Col to be current; DragDrop and the BlockDrag case of Enter feed
 * Mouse_Move a synthetic event themselves. Mouse_Down builds the selection, Mouse_Up finishes a
 * rubber-band selection or a selection move, and Mouse_Click runs the action for the current mode,
 * such as dropping a block, pasting or setting the debug focus.
 */
#region Using directives

using System;
using System.Drawing;
using System.Diagnostics;
using System.Data;
using System.Windows.Forms;

using NanoProject.UI.CustomControls;
using NanoProject.Blocks;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.Resources;
using Utilities;
using static Utilities.Tracer;
using System.Linq;
#endregion
namespace NanoProject.UI
{
    public sealed partial class FrmLadderDiagramEditor : FrmLogicEditorBase
    {
        /// <summary>
        /// Drops a block dragged in from outside the form. The payload is an int that is cast to
        /// BlockTypes, and DragEnter shows a Move effect only when an int payload is present.
        /// </summary>
        private void FrmLadderDiagramEditor_DragDrop(object sender, DragEventArgs e)
        {
            int blockint = (int)e.Data.GetData(typeof(int));
            _BlockDrawingMode = (BlockTypes)blockint;

            // The drop point is converted to client coordinates and passed through Mouse_Move so
            // that _Mouse.Row, _Mouse.Col and OutsideGrid describe the drop target. If the point
            // equals the last processed move, Mouse_Move returns early and the earlier state
            // stands.
            Point Mouse = PointToClient(Control.MousePosition);
            MouseEventArgs MArgs = new MouseEventArgs(MouseButtons.None, 0, Mouse.X, Mouse.Y, 0);

            Mouse_Move(sender, MArgs);

            if (!_Mouse.OutsideGrid)
            {
                // A drop outside the grid places nothing, but the mode below is still reset to
                // Drawing either way.
                UI_DropRungElement(BlockTypes.None, BlockAddress.None, Directions.None);
            }

            _GridMode = GridModes.Drawing;
        }

        /// <summary>
        /// Only int payloads, which DragDrop reads as a block type, are accepted as a move.
        /// Anything else is refused.
        /// </summary>
        private void FrmLadderDiagramEditor_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(int)))
                e.Effect = DragDropEffects.Move;
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Records the clicked cell as the edit target, then opens the expression editor when the
        /// pointer is inside a block.
        /// </summary>
        private void Mouse_DoubleClick(object sender, MouseEventArgs e)
        {
            _EditBlockAddress = new BlockAddress(_Mouse.Row, _Mouse.Col);

            // While a connection is being drawn, a double click is handled as a single click so
            // the connect operation continues instead of opening an editor.
            if (_InProcessSegmentStart.Anchor != Anchors.None)
            {
                MouseTrace.TraceEvent(TraceEventType.Verbose, 101, "DoubleClick Aborted, Connect in process");
                Mouse_Click(sender, e);
                return;
            }

            if (_Mouse.InsideBlock)
            {
                // Drag mode is cleared before the editor opens so that a later button-up does not
                // finish a drag that never happened.
                _Mouse.DragMode = ObjectDragModes.None;
                Block_EditExpression(sender, e);
            }
            OnStatusChanged(Resources.Resources.Status_Ready);
        }

        private void Mouse_Click(object sender, MouseEventArgs e)
        {
            MouseTrace.TraceEvent(TraceEventType.Verbose, 100, "Click: [{0},{1}]");
            _EditBlockAddress = new BlockAddress(_Mouse.Row, _Mouse.Col);

            // A rubber-band selection under 6 units in height or width counts as a plain click.
            // Abs is used because the rectangle has negative size when dragged up or left. For
            // example, width 50 and height 4 clears the drag mode, and the click then proceeds.
            if (_Mouse.DragMode != ObjectDragModes.None)
            {
                if (_Mouse.DragMode == ObjectDragModes.Selection)
                {
                    if ((System.Math.Abs(_Selection.SelRectP.SelRect.Height) < 6) || (System.Math.Abs(_Selection.SelRectP.SelRect.Width) < 6))
                    {
                        _Mouse.DragMode = ObjectDragModes.None;
                    }
                }
            }
            // Any drag still active means this click ended a drag gesture, so no click action
            // runs.
            if (_Mouse.DragMode != ObjectDragModes.None)
            {
                return;
            }

            if (e.Button == MouseButtons.Right)       //Right Click
            {
                MouseClick_RightClick(e.Location);
                return;
            }

            // Only BlockDrop, Paste and Debug act on a left click. Each of the first two performs
            // its action once and then returns to Drawing.
            switch (_GridMode)
            {

                case GridModes.BlockDrop:
                    DropLadderElement();
                    _GridMode = GridModes.Drawing;
                    break;
                case GridModes.Paste:
                    CCP_Paste();
                    _GridMode = GridModes.Drawing;
                    break;
                case GridModes.Debug:
                    if (_Mouse.InsideBlock)
                    {
                        BlockAddress Current = new BlockAddress(_Mouse.Row, _Mouse.Col);

                        // Clicking any cell of a multi-cell block gives the debug focus to the
                        // block's root cell.
                        if (!_Cells[Current].IsRootCell)
                        {
                            _DebugCellFocusAddress = new BlockAddress(_Cells[Current].RootCell.Address);
                        }
                        else
                            _DebugCellFocusAddress = new BlockAddress(Current);

                        // The redraw list starts with the previously selected address, if there is
                        // one, so its highlight is repainted away after Selection_Clear.
                        _Selection.AffectedCells = new LogicEditor.RedrawCellList(this);

                        if (_Selection.BlockAddresses.Count > 0)
                        {
                            _Selection.AffectedCells.Add(_Selection.BlockAddresses[0]);
                        }

                        Selection_Clear();

                        _Selection.BlockAddresses.Add(Current);
                        _Selection.AffectedCells.Add(Current);
                        _Selection.AffectedCells.Redraw();

                        // Hosts are told which block is now being debugged. In the else branch
                        // below they receive null for an empty cell.
                        OnDebugBlockChanged(_Cells[Current].Block);
                    }
                    else
                    {
                        // Off a block, the debug focus follows the bare cell under the mouse, and
                        // that cell becomes the single selection.
                        _DebugCellFocusAddress.Row = _Mouse.Row;
                        _DebugCellFocusAddress.Col = _Mouse.Col;

                        Selection_Clear();

                        _Selection.BlockAddresses.Add(_DebugCellFocusAddress);
                        _Selection.AffectedCells.Add(_DebugCellFocusAddress);
                        _Selection.AffectedCells.Redraw();

                        OnDebugBlockChanged(null);
                    }
                    break;
            }

            // The cursor is refreshed because the mode may have just changed back to Drawing.
            SetTargetCursor();
        }

        /// <summary>
        /// Selection logic for a button press in Drawing mode. Pressing in another editor first
        /// activates this one.
        /// </summary>
        private void Mouse_Down(object sender, MouseEventArgs e)
        {
            if (_IHost.IsActiveEditor(this) == false)
            {
                Activate();
            }
            BlockAddress Current;

            bool DeselectAll;

            MouseTrace.TraceEvent(TraceEventType.Verbose, 30,
                string.Format("Down: [{0},{1}] Button {2}", e.X, e.Y, e.Button));

            // Debug mode selects on click instead of press, so a press does nothing here.
            if (_GridMode == GridModes.Debug)
            {
                return;
            }

            // The first press after a popup menu only dismisses the menu and is consumed.
            if (_PopUpMenu == true)
            {
                _PopUpMenu = false;
                return;
            }

            if (_GridMode == GridModes.Drawing)
            {
                // Current resolves to the root cell when the pointer is on a secondary cell of a
                // block, so selection always refers to the block's root address.
                Current = BlockAddress.None;

                if (_Cells.IsEmpty(_Mouse.Row, _Mouse.Col))
                {
                    Current = new BlockAddress(_Mouse.Row, _Mouse.Col);
                }
                else
                {
                    if (_Cells.ContainsBlock(_Mouse.Row, _Mouse.Col) && !_Cells[_Mouse.Row, _Mouse.Col].IsRootCell)
                    {
                        Current = _Cells[_Mouse.Row, _Mouse.Col].RootCell.Address;
                    }
                    else
                        Current = new BlockAddress(_Mouse.Row, _Mouse.Col);
                }

                DeselectAll = false;

                // The existing selection is dropped on an empty cell or on a press without Ctrl,
                // unless a note edge is being resized or the target is already selected. Pressing
                // on an already-selected item keeps the group intact so it can be moved.
                if (_Cells.IsEmpty(_Mouse.Row, _Mouse.Col) || !_KeyDown[_Key.Control])
                {
                    if (Selection_ItemsSelected && _Mouse.NoteResizeSide == Sides.None && !_Selection.HasBlock(Current))
                    {
                        DeselectAll = true;
                    }
                }

                // A press on an occupied cell with no block, segment or note under the pointer
                // also drops the selection.
                if ((!_Cells.IsEmpty(_Mouse.Row, _Mouse.Col) &&
                    !_Mouse.CellHasBlock) &&
                    _Mouse.Segment == MouseSegments.None &&
                    _Mouse.NoteNumber == -1 &&
                    _Mouse.NoteResizeSide == Sides.None &&
                    Selection_ItemsSelected)
                {
                    DeselectAll = true;
                }

                if (DeselectAll == true)
                {
                    Selection_Clear();
                }


                // A note that is not yet selected takes priority over a block in the same cell.
                if (_Mouse.NoteNumber != -1 && !_Selection.NoteIDs.Contains(_Mouse.NoteNumber))                //A note was clicked
                {
                    _Selection.AffectedCells = new LogicEditor.RedrawCellList(this);
                    Selection_AddNote(_Mouse.NoteNumber);
                    _Selection.AffectedCells.Redraw();
                }
                else if ((_Mouse.InsideBlock) && (_Cells[_Mouse.Row, _Mouse.Col].Block.Type != BlockTypes.RungEnd))
                {
                    _Selection.AffectedCells = new LogicEditor.RedrawCellList(this);

                    bool SelectionPreviouslyEmpty = _Selection.IsEmpty(_Cells);

                    Selection_AddBlock(Current);

                    if (SelectionPreviouslyEmpty)
                    {
                        _Selection.IsEmpty(_Cells);
                    }

                    _Selection.AffectedCells.Redraw();

                    // The magnifier stays hidden while the pointer is over the magnifier form
                    // itself. Otherwise it is repainted with the current block.
                    if ((_IHost.BlockMagnifierForm != null) && _IHost.BlockMagnifierForm.MagnifierEnabled)
                    {
                        _IHost.BlockMagnifierForm.Visible = _IHost.BlockMagnifierForm.MagnifierEnabled && (!_IHost.BlockMagnifierForm.HitTest(Control.MousePosition));
                        LDE_PaintBlockToBitmap();
                    }
                }
            }
        }

        private void Mouse_Up(object sender, MouseEventArgs e)
        {
            MouseTrace.TraceEvent(TraceEventType.Verbose, 40, string.Format("Button Up: [{0},{1}]", e.X, e.Y));

            // Cell size in screen pixels at the current zoom. It is used only for the move
            // threshold below.
            float scx = DrawingMetrics.CellSize.Width * LadderChartContainer.Zoom.sx;
            float scy = DrawingMetrics.CellSize.Height * LadderChartContainer.Zoom.sy;

            // Stops the auto-scroll timer so scrolling does not continue once the button is
            // released.
            if (_Mouse.ScrollTimer.Enabled)
            {
                _Mouse.ScrollTimer.Stop();
            }

            switch (_Mouse.DragMode)
            {
                case ObjectDragModes.Selection:
                    {
                        if (_Selection.SelRectP.Defined)
                        {
                            // The rubber band is marked undefined first so it is not drawn again
                            // after this pass.
                            _Selection.SelRectP.Defined = false;

                            System.Drawing.Rectangle NewSelection = _Selection.SelRectV.Selection;
                            // Without Ctrl the band replaces the current selection. With Ctrl it
                            // adds to it.
                            if (!_KeyDown[_Key.Control])
                            {
                                Selection_Clear();
                            }

                            // Every grid cell is tested against the band using unzoomed cell
                            // rectangles. For example, with a cell size of 40×20, row 2, column 3
                            // is (120, 40, 40, 20). Only cells holding a block, segments or a note
                            // are added to the selection.
                            for (int Row = 0; Row < LadderChartContainer.NumberOfRows; Row++)
                            {
                                for (int Col = 0; Col < LadderChartContainer.NumberOfCols; Col++)
                                {
                                    RectangleF CellRect = new RectangleF(Col * DrawingMetrics.CellSize.Width, Row * DrawingMetrics.CellSize.Height, DrawingMetrics.CellSize.Width, DrawingMetrics.CellSize.Height);
                                    if (CellRect.IntersectsWith(Rectangle.Ceiling(NewSelection)))
                                    {
                                        if (_Cells.ContainsBlock(Row, Col) || _Cells.ContainsSegments(Row, Col) || _Cells.ContainsNote(Row, Col))
                                        {
                                            Selection_AddCell(new BlockAddress(Row, Col));
                                        }
                                    }
                                }
                            }
                            this.Cursor = Cursors.Default;
                            _CursorType = CursorTypes.Default;
                            Invalidate(RedrawModes.ViewPort);
                        }
                        break;
                    }
                case ObjectDragModes.SelectionMove:
                    {
                        Point ScreenPoint = PointToScreen(new Point(e.X, e.Y));

                        if (!_Selection.IsEmpty(_Cells))
                        {
                            // A move counts only if the pointer traveled more than a third of a
                            // zoomed cell on either axis. For example, scx = 60 gives a 20-pixel
                            // threshold, so a 25-pixel drag moves the selection and a 15-pixel
                            // drag does nothing.
                            if (System.Math.Max(System.Math.Abs(_DragStart.X), System.Math.Abs(ScreenPoint.X)) - System.Math.Min(System.Math.Abs(_DragStart.X), System.Math.Abs(ScreenPoint.X)) > (int)(scx / 3.0f) ||
                                System.Math.Max(System.Math.Abs(_DragStart.Y), System.Math.Abs(ScreenPoint.Y)) - System.Math.Min(System.Math.Abs(_DragStart.Y), System.Math.Abs(ScreenPoint.Y)) > (int)(scy / 3.0f))
                            {
                                Drag_DragOutLine();
                                CCP_Move();
                            }
                        }
                        this.Cursor = Cursors.Default;
                        _CursorType = CursorTypes.Default;
                        break;
                    }
                case ObjectDragModes.None:
                    break;
                case ObjectDragModes.NoteResize:
                    break;
                case ObjectDragModes.ConnectorEdit:
                    break;
            }

            // Drag state is cleared on every release, whatever the mode, so the next gesture
            // starts fresh.
            _Mouse.DragMode = ObjectDragModes.None;
            _Mouse.NoteResizeSide = Sides.None;
        }

        public void Mouse_Move(object sender, MouseEventArgs e)
        {
            // Repeated events at the same coordinates are ignored, including the synthetic ones
            // from DragDrop and Enter.
            if ((_Mouse.LastMoveArg != null) && ((_Mouse.LastMoveArg.X == e.X) && (_Mouse.LastMoveArg.Y == e.Y)))
            {
                return;
            }

            // Guards against re-entry. Every exit path below clears InMove again.
            if (_Mouse.InMove)
            {
                return;
            }

            _Mouse.InMove = true;
            _Mouse.LastMoveArg = e;

            float scx = DrawingMetrics.CellSize.Width * LadderChartContainer.Zoom.sx;
            float scy = DrawingMetrics.CellSize.Height * LadderChartContainer.Zoom.sy;

            // Hover details are reset on each move so values from the previous position do not
            // carry over.
            _Mouse.CellHasBlock = false;
            _Mouse.NoteNumber = -1;
            _Mouse.Segment = MouseSegments.None;

            _Mouse.Position = new System.Drawing.Point(e.X, e.Y);
            _Mouse.Anchor = Anchors.None;


            // The grid mode follows the host. Online forces Debug, and going offline turns Debug
            // back into Drawing. Other modes, such as BlockDrop or Paste, are left unchanged.
            if (_IHost.IsOnline)
            {
                _GridMode = GridModes.Debug;
            }
            else
            {
                if (_GridMode == GridModes.Debug)
                {
                    _GridMode = GridModes.Drawing;
                }
            }

            // BlockAddress.None signals that the point lies outside the grid.
            NanoProject.Blocks.BlockAddress Current = MouseMove_GetMouseInfo(e.Location, scx, scy);

            _Mouse.OutsideGrid = (Current == NanoProject.Blocks.BlockAddress.None);
            // The previous cell is captured before Row and Col are updated, so cell changes and
            // magnifier updates can be detected.
            NanoProject.Blocks.BlockAddress Previous = new BlockAddress(_Mouse.Row, _Mouse.Col);

            // Outside the grid, Row and Col keep the last in-grid cell.
            if (!_Mouse.OutsideGrid)
            {
                _Mouse.Row = Current.Row;
                _Mouse.Col = Current.Col;
            }
            // The hover cursor is updated only when no drag is active, so a drag keeps its own
            // cursor.
            if (_Mouse.DragMode == ObjectDragModes.None)
            {
                SetTargetCursor();
            }

            if (_Mouse.OutsideGrid)
            {
                _Mouse.InMove = false;
                if (_IHost.BlockMagnifierForm != null)
                {
                    _IHost.BlockMagnifierForm.Visible = false;
                }
                return;
            }

            if ((_IHost.BlockMagnifierForm != null) && _IHost.BlockMagnifierForm.MagnifierEnabled)
            {
                ShowMagnifier(Current, Previous);
            }

            // The cell name is built as the column name followed by the row number. For example,
            // Col 2 and Row 5 give ColumnNames.Items[2] + "5".
            if ((_Mouse.Row != Previous.Row) || (_Mouse.Col != Previous.Col))
            {
                OnCellChanged(ColumnNames.Items[_Mouse.Col] + System.Convert.ToString(_Mouse.Row));
            }

            // Each branch only clears the re-entry flag.
            switch (_GridMode)
            {
                case GridModes.BlockDrop:
                    {
                        _Mouse.InMove = false;
                        break;
                    }

                case GridModes.BlockDrag:
                    {
                        _Mouse.InMove = false;

                        break;
                    }
                default:
                    {
                        _Mouse.InMove = false;
                        break;
                    }
            }
        }

        /// <summary>
        /// Sets the cursor for the current mode when the pointer enters the editor.
        /// </summary>
        private void Mouse_Enter(object sender, EventArgs e)
        {
            Point Mouse = PointToClient(Control.MousePosition);

            MouseTrace.TraceEvent(TraceEventType.Verbose, 10, "Enter");

            switch (_GridMode)
            {
                case GridModes.Drawing:
                    {
                        this.Cursor = Cursors.Default;
                        _CursorType = CursorTypes.Default;
                        break;
                    }
                case GridModes.BlockDrop:
                    {
                        // Decision and Compare show contact cursors, while Control, Math, Message
                        // and Move show coil cursors. None, Note and Wait leave the cursor
                        // unchanged.
                        switch (_BlockDrawingMode)
                        {
                            case BlockTypes.None:
                                break;
                            case BlockTypes.Note:
                                break;
                            case BlockTypes.Wait:
                                break;
                            case BlockTypes.Decision:
                                {
                                    this.Cursor = _ContactCursor;
                                    _CursorType = CursorTypes.Contact;
                                    break;
                                }
                            case BlockTypes.Compare:
                                {
                                    this.Cursor = _CompareContactCursor;
                                    _CursorType = CursorTypes.Contact;
                                    break;
                                }
                            case BlockTypes.Control:
                                {
                                    this.Cursor = _CoilCursor;
                                    _CursorType = CursorTypes.Coil;
                                    break;
                                }
                            case BlockTypes.Math:
                                {
                                    this.Cursor = _MathCoilCursor;
                                    _CursorType = CursorTypes.Coil;
                                    break;
                                }
                            case BlockTypes.Message:
                                {
                                    this.Cursor = _MessageCoilCursor;
                                    _CursorType = CursorTypes.Coil;
                                    break;
                                }
                            case BlockTypes.Move:
                                {
                                    this.Cursor = _MoveCoilCursor;
                                    _CursorType = CursorTypes.Coil;
                                    break;
                                }
                            case BlockTypes.NoOp:
                                {
                                    this.Cursor = _NoOpCursor;
                                    _CursorType = CursorTypes.NoOp;
                                    break;
                                }
                        }
                        break;
                    }
                case GridModes.BlockDrag:
                    {
                        // A block dragged in completes on entry. The position is taken relative to
                        // ChartContainer, run through Mouse_Move, and the element is dropped
                        // immediately.
                        Mouse = ChartContainer.PointToClient(Control.MousePosition);

                        System.Windows.Forms.MouseEventArgs MArgs = new System.Windows.Forms.MouseEventArgs(MouseButtons.None, 0, Mouse.X, Mouse.Y, 0);

                        Mouse_Move(sender, MArgs);

                        DropLadderElement();

                        _GridMode = GridModes.Drawing;
                        // Returns before Captured is set, since the drag has already finished.
                        return;
                    }
                case GridModes.Paste:
                    this.Cursor = _PasteCursor;
                    _CursorType = CursorTypes.Paste;
                    break;
            }

            // Marks the pointer as inside the editor. Mouse_Leave clears it.
            _Mouse.Captured = true;
        }

        /// <summary>
        /// Restores the default cursor, clears the capture flag and hides the magnifier when the
        /// pointer leaves.
        /// </summary>
        private void Mouse_Leave(object sender, EventArgs e)
        {
            MouseTrace.TraceEvent(TraceEventType.Verbose, 10, "Leave");

            this.Cursor = Cursors.Default;
            _CursorType = CursorTypes.Default;

            _Mouse.Captured = false;
            if (_IHost.BlockMagnifierForm != null)
            {
                _IHost.BlockMagnifierForm.Visible = false;
            }
        }
    }



}
