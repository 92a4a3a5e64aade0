using System;
using System.Drawing;
using System.Windows.Forms;
using NanoProject.Blocks;
using NanoProject.UI.LogicEditor;

namespace NanoProject.UI
{
    /// <summary>
    /// Ladder diagram editor: mouse tracking helpers, the drop cursor and the drop of the element
    /// chosen in the ladder toolbar.
    /// </summary>
    public sealed partial class FrmLadderDiagramEditor : FrmLogicEditorBase
    {
        #region Mouse Helpers

        /// <summary>
        /// Works out the cell under a point of the chart surface and fills in what the mouse is
        /// over there: the anchor near it, whether it is inside a block and which note it is on.
        /// Returns BlockAddress.None outside the grid.
        /// </summary>
        private BlockAddress MouseMove_GetMouseInfo(Point location, float cellWidth, float cellHeight)
        {
            int col = LadderChartContainer.LeftCol + (int)Math.Floor(location.X / cellWidth);
            int row = LadderChartContainer.TopRow + (int)Math.Floor(location.Y / cellHeight);

            if (location.X < 0 || location.Y < 0 ||
                row >= LadderChartContainer.NumberOfRows || col >= LadderChartContainer.NumberOfCols)
                return BlockAddress.None;

            PointF relative = new PointF((location.X - (col - LadderChartContainer.LeftCol) * cellWidth) / LadderChartContainer.Zoom.sx,
                                         (location.Y - (row - LadderChartContainer.TopRow) * cellHeight) / LadderChartContainer.Zoom.sy);
            _Mouse.CellRelative = Point.Round(relative);
            _Mouse.HorzLocation = relative.X / DrawingMetrics.CellSize.Width;
            _Mouse.VertLocation = relative.Y / DrawingMetrics.CellSize.Height;
            _Mouse.CellHasBlock = _Cells.ContainsBlock(row, col);
            _Mouse.Anchor = FCEUtil.AnchorAt(relative, _Mouse.CellHasBlock);
            _Mouse.InsideBlock = _Mouse.CellHasBlock;

            PointF chartPoint = new PointF(relative.X + col * DrawingMetrics.CellSize.Width, relative.Y + row * DrawingMetrics.CellSize.Height);
            foreach (Note note in _Flowchart.Notes.Values)
            {
                RectangleF noteRect = new RectangleF(note.Address.Col * DrawingMetrics.CellSize.Width + note.LayoutRect.Left,
                    note.Address.Row * DrawingMetrics.CellSize.Height + note.LayoutRect.Top, note.LayoutRect.Width, note.LayoutRect.Height);
                if (noteRect.Contains(chartPoint))
                    _Mouse.NoteNumber = note.ID;
            }

            return new BlockAddress(row, col);
        }

        /// <summary>
        /// Keeps the block magnifier on the block under the mouse; it is hidden over empty cells
        /// and while the mouse is over the magnifier itself.
        /// </summary>
        private void ShowMagnifier(BlockAddress current, BlockAddress previous)
        {
            if (!_Cells.ContainsBlock(current))
            {
                _IHost.BlockMagnifierForm.Visible = false;
                return;
            }
            if (current != previous || !_IHost.BlockMagnifierForm.Visible)
            {
                _IHost.BlockMagnifierForm.Visible = _IHost.BlockMagnifierForm.MagnifierEnabled &&
                                                    !_IHost.BlockMagnifierForm.HitTest(Control.MousePosition);
                LDE_PaintBlockToBitmap();
            }
        }

        /// <summary>
        /// While a drag is near an edge of the chart surface, scrolls one row or column per tick
        /// towards that edge.
        /// </summary>
        private void Mouse_ScrollTimerTick(object sender, EventArgs e)
        {
            if (!_Mouse.AutoScroll)
            {
                _Mouse.ScrollTimer.Stop();
                return;
            }
            switch (_Mouse.ScrollZone)
            {
                case Sides.Top:
                    LadderChartContainer.ScrollUpOneRow();
                    break;
                case Sides.Bottom:
                    LadderChartContainer.ScrollDownOneRow();
                    break;
                case Sides.Left:
                    LadderChartContainer.SetTopCell(new BlockAddress(LadderChartContainer.TopRow, Math.Max(LadderChartContainer.LeftCol - 1, 0)));
                    break;
                case Sides.Right:
                    LadderChartContainer.SetTopCell(new BlockAddress(LadderChartContainer.TopRow, LadderChartContainer.LeftCol + 1));
                    break;
            }
        }

        /// <summary>
        /// Right click on an element selects it and opens the block popup (edit expression or
        /// properties, delete, cut, copy, paste); elsewhere it ends a drop.
        /// </summary>
        private void MouseClick_RightClick(Point location)
        {
            if (_GridMode == GridModes.BlockDrop)
            {
                ResetDrawMode();
                return;
            }
            if (!_Cells.ContainsBlock(_Mouse.Row, _Mouse.Col) || _IHost.IsMonitoring)
                return;

            BlockAddress address = new BlockAddress(_Mouse.Row, _Mouse.Col);
            if (!_Selection.HasBlock(address))
            {
                Selection_Clear();
                _Selection.AffectedCells = new RedrawCellList(this);
                Selection_AddBlock(address);
                _Selection.AffectedCells.Redraw();
            }
            _EditBlockAddress = address;

            _BlockPopUpMenu.Items.Clear();
            _BlockPopUpMenu.Items.Add(EditDialogTab.Expression.ToString(), BlockMenuImage(BlockPopUpMenuImages.Expression), Block_EditExpression);
            _BlockPopUpMenu.Items.Add(EditDialogTab.Properties.ToString(), BlockMenuImage(BlockPopUpMenuImages.Properties), Block_EditProperties);
            _BlockPopUpMenu.Items.Add(new ToolStripSeparator());
            _BlockPopUpMenu.Items.Add(mnuEditDelete.Text, BlockMenuImage(BlockPopUpMenuImages.Delete), mnuEditDelete_Click);
            _BlockPopUpMenu.Items.Add(mnuEditCut.Text, BlockMenuImage(BlockPopUpMenuImages.Cut), mnuEditCut_Click);
            _BlockPopUpMenu.Items.Add(mnuEditCopy.Text, BlockMenuImage(BlockPopUpMenuImages.Copy), mnuEditCopy_Click);
            _BlockPopUpMenu.Items.Add(mnuEditPaste.Text, BlockMenuImage(BlockPopUpMenuImages.Paste), mnuEditPaste_Click);
            _PopUpMenu = true;
            _BlockPopUpMenu.Show(LadderChartContainer.FlowChart, location);
        }

        private Image BlockMenuImage(BlockPopUpMenuImages item)
        {
            return ((int)item < BlockContextMenuImages.Images.Count) ? BlockContextMenuImages.Images[(int)item] : null;
        }

        #endregion

        #region Element Drop

        /// <summary>
        /// Sets the cursor for the cell under the mouse: in drop and drag modes it shows whether
        /// and how the chosen element would be dropped there (below, to the right, replacing).
        /// </summary>
        private void SetTargetCursor()
        {
            if (_GridMode != GridModes.BlockDrop && _GridMode != GridModes.BlockDrag)
            {
                if (_GridMode == GridModes.Paste)
                {
                    Cursor = _PasteCursor;
                    _CursorType = CursorTypes.Paste;
                }
                else if (_CursorType != CursorTypes.Default && _CursorType != CursorTypes.Connect)
                {
                    Cursor = Cursors.Default;
                    _CursorType = CursorTypes.Default;
                }
                return;
            }

            CursorTypes cursorType = CursorTypes.NoDrop;
            BlockAddress target = new BlockAddress(_Mouse.Row, _Mouse.Col);
            bool dropBelowOK, dropRightOK;
            if (!_Mouse.OutsideGrid)
            {
                switch (_BlockDrawingMode)
                {
                    case BlockTypes.Decision:
                    case BlockTypes.Compare:
                        IsContactDropOK(_BlockDrawingMode, target, out cursorType, out dropBelowOK, out dropRightOK);
                        break;
                    case BlockTypes.Control:
                    case BlockTypes.Math:
                    case BlockTypes.Message:
                    case BlockTypes.Move:
                        IsCoilDropOK(_BlockDrawingMode, target, out cursorType);
                        break;
                    case BlockTypes.NoOp:
                        IsNoOpDropOK(target, out cursorType);
                        break;
                    case BlockTypes.RungEnd:
                        cursorType = UI_IsValidRungDrop(_Mouse.Row, 1) ? CursorTypes.Rung : CursorTypes.NoDrop;
                        break;
                }
            }

            bool compare = _BlockDrawingMode == BlockTypes.Compare;
            switch (cursorType)
            {
                case CursorTypes.Contact: Cursor = compare ? _CompareContactCursor : _ContactCursor; break;
                case CursorTypes.ContactLeft: Cursor = compare ? _CompareContactLeftCursor : _ContactLeftCursor; break;
                case CursorTypes.ContactUp: Cursor = compare ? _CompareContactUpCursor : _ContactUpCursor; break;
                case CursorTypes.ReplaceContact: Cursor = _ContactReplaceCursor; break;
                case CursorTypes.Coil:
                    switch (_BlockDrawingMode)
                    {
                        case BlockTypes.Math: Cursor = _MathCoilCursor; break;
                        case BlockTypes.Message: Cursor = _MessageCoilCursor; break;
                        case BlockTypes.Move: Cursor = _MoveCoilCursor; break;
                        default: Cursor = _CoilCursor; break;
                    }
                    break;
                case CursorTypes.ReplaceCoil: Cursor = _CoilReplaceCursor; break;
                case CursorTypes.NoOp: Cursor = _NoOpCursor; break;
                case CursorTypes.NoOpLeft: Cursor = _NoOpLeftCursor; break;
                case CursorTypes.Rung: Cursor = _RungCursor; break;
                default: Cursor = Cursors.No; break;
            }
            _CursorType = cursorType;
        }

        /// <summary>
        /// Drops the element chosen in the ladder toolbar at the cell under the mouse, the way the
        /// drop cursor shows: a contact below or to the right, a coil, a no-op, a rung, or a
        /// replacement of the element there. Where nothing can be dropped nothing happens.
        /// </summary>
        private void DropLadderElement()
        {
            SetTargetCursor();
            BlockAddress target = new BlockAddress(_Mouse.Row, _Mouse.Col);
            switch (_CursorType)
            {
                case CursorTypes.ContactUp:
                    UI_DropRungElement(_BlockDrawingMode, target, Directions.Up);
                    break;
                case CursorTypes.ContactLeft:
                case CursorTypes.NoOpLeft:
                    UI_DropRungElement(_BlockDrawingMode, target, Directions.Left);
                    break;
                case CursorTypes.Contact:
                case CursorTypes.Coil:
                case CursorTypes.NoOp:
                    UI_DropRungElement(_BlockDrawingMode, target, Directions.None);
                    break;
                case CursorTypes.ReplaceContact:
                case CursorTypes.ReplaceCoil:
                    UI_ReplaceRungElement(_BlockDrawingMode, target);
                    break;
                case CursorTypes.Rung:
                    UI_DropRung(_Mouse.Row);
                    break;
            }
        }

        #endregion
    }
}
