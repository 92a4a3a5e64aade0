using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using NanoProject.Blocks;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.UndoRedo;
using Utilities;

namespace NanoProject.UI
{
    /// <summary>
    /// Flowchart editor: cell painting, mouse tracking helpers, block creation, the start of an
    /// in-process line and row insertion.
    /// </summary>
    public sealed partial class FrmFlowChartEditor : FrmLogicEditorBase
    {
        #region Paint

        /// <summary>
        /// Paints the visible cells: background, grid, block and the segments of each cell, then
        /// the notes. A full (ViewPort) redraw goes through the cell buffer; a partial redraw paints
        /// only the cells whose zoomed rectangle meets the clip, straight onto the window.
        /// </summary>
        private void FCE_Paint(object sender, PaintEventArgs e)
        {
            Tracer.PaintTrace.TraceEvent(TraceEventType.Verbose, 10,
                string.Format(@"Flowchart Paint: Clipping Rectangle: ({0},{1}) {2} X {3}",
                    e.ClipRectangle.X, e.ClipRectangle.Y, e.ClipRectangle.Width, e.ClipRectangle.Height));

            if (_NoPaint || _DrawingCache.DesignerBrush == null || _Cells == null)
            {
                _RedrawMode = RedrawModes.None;
                return;
            }

            // One row and one column more than the fully visible range, for the cells cut off at
            // the bottom and right edges.
            int rowCount = Math.Min(FlowChartContainer.BottomRow + 2, FlowChartContainer.NumberOfRows);
            int colCount = Math.Min(FlowChartContainer.RightCol + 2, FlowChartContainer.NumberOfCols);

            if (e.ClipRectangle.Equals(FlowChartContainer.FlowChart.ClientRectangle))
                _RedrawMode = RedrawModes.ViewPort;

            Graphics g;
            if (_RedrawMode == RedrawModes.ViewPort)
            {
                if (e.ClipRectangle.Width == 0 || e.ClipRectangle.Height == 0)
                    return;
                if (_CellBuffer == null || _CellBuffer.Width != e.ClipRectangle.Width || _CellBuffer.Height != e.ClipRectangle.Height)
                {
                    if (_CellBuffer != null)
                        _CellBuffer.Dispose();
                    _CellBuffer = new Bitmap(e.ClipRectangle.Width, e.ClipRectangle.Height, e.Graphics);
                }
                g = Graphics.FromImage(_CellBuffer);
                g.FillRectangle(_DrawingCache.DesignerBrush, FlowChartContainer.FlowChart.ClientRectangle);
            }
            else
            {
                g = e.Graphics;
            }

            g.ScaleTransform(FlowChartContainer.Zoom.sx, FlowChartContainer.Zoom.sy);

            bool monitoring = _IHost.IsMonitoring;
            Rectangle emptyCell = Rectangle.Ceiling(new RectangleF(0, 0, DrawingMetrics.CellSize.Width, DrawingMetrics.CellSize.Height));

            for (int row = FlowChartContainer.TopRow; row < rowCount; row++)
            {
                for (int col = FlowChartContainer.LeftCol; col < colCount; col++)
                {
                    int vscroll = (int)((row - FlowChartContainer.VerticalScrollBar.RowValue) * DrawingMetrics.CellSize.Height);
                    int hscroll = (int)((col - FlowChartContainer.HorizontalScrollBar.ColumnValue) * DrawingMetrics.CellSize.Width);

                    if (_RedrawMode == RedrawModes.ViewPort ||
                        e.ClipRectangle.IntersectsWith(FlowChartContainer.CellRectangleZoom(row, col)))
                    {
                        g.TranslateTransform(hscroll, vscroll);
                        BlockAddress cellAddress = new BlockAddress(row, col);
                        FCE_PaintCell(g, cellAddress, emptyCell, monitoring);
                        g.TranslateTransform(-hscroll, -vscroll);
                    }
                }
            }

            if (_IHost.ShowNotes)
                FCE_PaintNotes(g);

            if (_RedrawMode == RedrawModes.ViewPort)
            {
                e.Graphics.DrawImage(_CellBuffer, new Point(0, 0));
                g.Dispose();
            }
            e.Graphics.ResetTransform();
            _RedrawMode = RedrawModes.None;
        }

        /// <summary>
        /// Repaints the visible chart at once (ViewPort); All also repaints the row and column
        /// selectors. A single cell is repainted through RedrawCell.
        /// </summary>
        public override void Invalidate(RedrawModes RedrawMode)
        {
            if (RedrawMode == RedrawModes.All)
            {
                RowSelectorPnl.Invalidate();
                ColSelectorPnl.Invalidate();
            }
            else if (RedrawMode != RedrawModes.ViewPort)
                return;
            if (FlowChartContainer.FlowChart.IsDisposed)
                return;
            using (Graphics g = Graphics.FromHwnd(FlowChartContainer.FlowChart.Handle))
            {
                FCE_Paint(this, new PaintEventArgs(g, FlowChartContainer.FlowChart.ClientRectangle));
            }
        }

        /// <summary>
        /// Paints one cell at the origin of g: background, grid (and anchors while a line is being
        /// drawn), the block, then the segments that pass through the cell.
        /// </summary>
        private void FCE_PaintCell(Graphics g, BlockAddress cellAddress, Rectangle emptyCell, bool monitoring)
        {
            int row = cellAddress.Row;
            int col = cellAddress.Col;

            Brush background = _DrawingCache.DesignerBrush;
            if (_IHost.IsOnline)
            {
                if (_DebugCellFocusAddress == cellAddress)
                    background = _DrawingCache.DesignerEzTracBrush;
            }
            else if ((_Selection.HasBlock(cellAddress) && !_Cells.ContainsBlock(cellAddress)) ||
                     _Selection.Rows.Contains(row) || _Selection.Columns.Contains(col))
            {
                background = _DrawingCache.DesignerSelectedBrush;
            }
            g.FillRectangle(background, emptyCell);

            if (_GridLinesVisible)
                g.DrawRectangle(_DrawingCache.GridPen, emptyCell);

            if (_InProcessSegmentStart.Anchor != Anchors.None && _AnchorsVisible)
            {
                for (int i = (int)Anchors.TopCenter; i <= (int)Anchors.Center; i++)
                    g.DrawRectangle(_DrawingCache.SegmentAnchorPen, Rectangle.Ceiling(DrawingMetrics.AnchorSquares[i]));
            }

            FCE_PaintBlock(g, cellAddress, PaintDestination.Screen, monitoring);

            if (_Cells[row, col] != null)
            {
                List<Segment> list = _Cells[row, col].Segments;
                for (int i = 0; i < list.Count; i++)
                {
                    Segment segment = list[i];
                    Directions next = (i != list.Count - 1) ? list[i + 1].Direction : Directions.Up;
                    EasyTracStates state = EasyTracStates.Unknown;
                    if (monitoring && _EasyTracConnectorStates != null)
                    {
                        int index = _FCEConnectors.IndexOfKey(segment.ConnectorID);
                        if (index >= 0 && index < _EasyTracConnectorStates.Count)
                            state = _EasyTracConnectorStates[index];
                    }
                    _Draw.Segment(g, LineStyles.Permanent, segment, next, cellAddress, segment.Start.Origin, segment.End.End,
                        _Selection.ConnectorIDs.Contains(segment.ConnectorID), _ColorBlocks, monitoring, _CrossOverOption, state);
                }
            }

            FCE_PaintLine(g, _InProcessLine, LineStyles.InProcess, cellAddress, monitoring);
            FCE_PaintLine(g, _InProcessMouseLine, LineStyles.InProcessMouse, cellAddress, monitoring);
        }

        /// <summary>
        /// Paints the segments of a line in progress that start in the given cell.
        /// </summary>
        private void FCE_PaintLine(Graphics g, List<Segment> line, LineStyles style, BlockAddress cellAddress, bool monitoring)
        {
            if (line == null)
                return;
            for (int i = 0; i < line.Count; i++)
            {
                if (line[i].Start.Address != cellAddress)
                    continue;
                Directions next = (i != line.Count - 1) ? line[i + 1].Direction : Directions.Up;
                _Draw.Segment(g, style, line[i], next, cellAddress, i == 0, i == line.Count - 1, false, _ColorBlocks,
                    monitoring, _CrossOverOption, EasyTracStates.Unknown);
            }
        }

        /// <summary>
        /// Paints the notes that lie in the visible part of the chart, as the printout does.
        /// </summary>
        private void FCE_PaintNotes(Graphics g)
        {
            StringFormat noteFormat = (StringFormat)StringFormat.GenericDefault.Clone();
            noteFormat.FormatFlags |= StringFormatFlags.LineLimit;
            noteFormat.Trimming = StringTrimming.EllipsisCharacter;

            foreach (Note note in _Flowchart.Notes.Values)
            {
                PointF p = new PointF((note.Address.Col - FlowChartContainer.LeftCol) * DrawingMetrics.CellSize.Width,
                    (note.Address.Row - FlowChartContainer.TopRow) * DrawingMetrics.CellSize.Height);
                g.TranslateTransform(p.X, p.Y);
                if (note.Border || _Selection.NoteIDs.Contains(note.ID))
                {
                    g.DrawRectangle(_Selection.NoteIDs.Contains(note.ID) ? _DrawingCache.LinePenSelected : _DrawingCache.BlockEdgePen,
                        note.LayoutRect.Left, note.LayoutRect.Top, note.LayoutRect.Width, note.LayoutRect.Height);
                }
                StringAlignment alignment = note.NoteAlignment == NoteAlignments.Center ? StringAlignment.Center : StringAlignment.Near;
                noteFormat.Alignment = alignment;
                noteFormat.LineAlignment = alignment;
                g.DrawString(note.Text, note.Font, _DrawingCache.BlockTextBrush, note.LayoutRect, noteFormat);
                g.TranslateTransform(-p.X, -p.Y);
            }
        }

        /// <summary>
        /// Sets the block fill colour: the EasyTrac colour of the block while it is traced, the
        /// colour of its block type when blocks are coloured, the designer background otherwise.
        /// </summary>
        private void FCE_PaintBlockBackground(Graphics g, Cell cell, bool colorBlocks, bool easyTrackActive)
        {
            if (easyTrackActive)
            {
                switch ((EasyTracStates)cell.Block.EasyTracState.FCEState)
                {
                    case EasyTracStates.Always:
                        _DrawingCache.BlockFillBrush.Color = _DrawingCache.EasyTracAlwaysBlockFill;
                        return;
                    case EasyTracStates.Sometimes:
                        _DrawingCache.BlockFillBrush.Color = _DrawingCache.EasyTracSometimesBlockFill;
                        return;
                    case EasyTracStates.Never:
                        _DrawingCache.BlockFillBrush.Color = _DrawingCache.EasyTracNeverBlockFill;
                        return;
                }
            }
            if (colorBlocks)
                Product_BlockFillColor(cell);
            else
                _DrawingCache.BlockFillBrush.Color = _DrawingCache.DesignerBrush.Color;
        }

        /// <summary>
        /// Draws the block outline for its kind: Enable and one-destination Decision blocks have
        /// their own shapes, two-destination blocks are diamonds, the rest are squares.
        /// </summary>
        private void FCE_PaintBlockShape(Graphics g, Cell cell, bool colorBlocks, bool monitorMode)
        {
            SegmentPoint holdPoint;
            if (_InProcessSegmentStart.Anchor == Anchors.None)
                holdPoint = new SegmentPoint();
            else if (_InProcessLine.Count > 0)
                holdPoint = _InProcessLine[0].Start;
            else
                holdPoint = _InProcessSegmentStart;

            if (cell.Block is TwoDestinationBlock)
            {
                _Draw.DiamondBlock(g, _Cells, cell, _Selection, holdPoint, colorBlocks, monitorMode);
            }
            else
            {
                switch (cell.Block.Type)
                {
                    case BlockTypes.Enable:
                        _Draw.EnableBlock(g, _Cells, cell, _Selection, colorBlocks, monitorMode);
                        break;
                    case BlockTypes.Decision:
                        _Draw.DiamondBlock_OneDestination(g, _Cells, cell, _Selection, holdPoint, colorBlocks, monitorMode);
                        break;
                    default:
                        _Draw.SquareBlock(g, _Cells, cell, _Selection, holdPoint, colorBlocks, monitorMode);
                        break;
                }
            }
        }

        /// <summary>
        /// Draws the laid-out block text: titles or descriptions inside, labels outside.
        /// </summary>
        private void FCE_PaintBlockText(Graphics g, Cell cell)
        {
            _Draw.BlockText(g, cell.InsideText, _DescriptionMode ? _DrawingCache.BlockTitleDescFont : _DrawingCache.BlockInsideTextFont);
            _Draw.BlockText(g, cell.OutsideText, _DrawingCache.BlockOutsideTextFont);
            _DrawingCache.BlockTextBrush.Color = _DrawingCache.BlockText;
        }

        /// <summary>
        /// Draws the block number above the block's right corner (Enable blocks have none), when
        /// block numbers are shown; the magnifier shows the block without it.
        /// </summary>
        private void FCE_PaintBlockNumbers(Graphics g, Cell cell, PaintDestination destination)
        {
            if (!App.Config_DisplayBlockNumbers || destination == PaintDestination.Magnifier || cell.Block.Type == BlockTypes.Enable)
                return;

            string number = cell.Block.FormattedBlockNumber;
            SizeF size = g.MeasureString(number, _DrawingCache.BlockNumberFont);
            PointF point = new PointF(DrawingMetrics.BlockNumberOffsetX - size.Width,
                ((cell.Block is TwoDestinationBlock) ? DrawingMetrics.BlockNumberOffsetY2D : DrawingMetrics.BlockNumberOffsetY) - size.Height);
            g.DrawString(number, _DrawingCache.BlockNumberFont, _DrawingCache.BlockTextBrush, point);
        }

        /// <summary>
        /// Paints the block under the mouse into the magnifier's bitmap, scaled to its width.
        /// </summary>
        private void FCE_PaintBlockToBitmap()
        {
            if (_IHost.BlockMagnifierForm == null || !_Cells.ContainsBlock(_Mouse.Row, _Mouse.Col))
                return;

            Bitmap bitmap = _IHost.BlockMagnifierForm.BlockBitmap;
            float scale = (float)bitmap.Width / DrawingMetrics.CellSize.Width;
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.ScaleTransform(scale, scale);
                using (Brush backBrush = new SolidBrush(Color.LemonChiffon))
                {
                    g.FillRectangle(backBrush, new RectangleF(0, 0, DrawingMetrics.CellSize.Width, DrawingMetrics.CellSize.Height));
                }
                BlockAddress root = FCEUtil.GetRootCellAddress(_Cells, new BlockAddress(_Mouse.Row, _Mouse.Col));
                FCE_PaintBlock(g, root, PaintDestination.Magnifier, false);
            }
            _IHost.BlockMagnifierForm.UpdateBitmap();
        }

        #endregion

        #region Mouse Helpers

        /// <summary>
        /// Works out the cell under a point of the chart surface and fills in what the mouse is
        /// over there: the anchor near it, whether it is inside a block and which note it is on.
        /// Returns BlockAddress.None outside the grid.
        /// </summary>
        private BlockAddress MouseMove_GetMouseInfo(Point location, float cellWidth, float cellHeight)
        {
            int col = FlowChartContainer.LeftCol + (int)Math.Floor(location.X / cellWidth);
            int row = FlowChartContainer.TopRow + (int)Math.Floor(location.Y / cellHeight);

            _Mouse.OutsideGrid = location.X < 0 || location.Y < 0 ||
                                 row >= FlowChartContainer.NumberOfRows || col >= FlowChartContainer.NumberOfCols;
            if (_Mouse.OutsideGrid)
                return BlockAddress.None;

            PointF relative = new PointF((location.X - (col - FlowChartContainer.LeftCol) * cellWidth) / FlowChartContainer.Zoom.sx,
                                         (location.Y - (row - FlowChartContainer.TopRow) * cellHeight) / FlowChartContainer.Zoom.sy);
            _Mouse.CellRelative = Point.Round(relative);
            _Mouse.HorzLocation = relative.X / DrawingMetrics.CellSize.Width;
            _Mouse.VertLocation = relative.Y / DrawingMetrics.CellSize.Height;
            _Mouse.CellHasBlock = _Cells.ContainsBlock(row, col);
            _Mouse.Anchor = FCEUtil.AnchorAt(relative, _Mouse.CellHasBlock);
            _Mouse.InsideBlock = _Mouse.CellHasBlock && DrawingMetrics.BlockRect.Contains(relative);

            // Notes lie over the cells; the last one drawn is on top.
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

        private void Mouse_Enter(object sender, EventArgs e)
        {
            Tracer.MouseTrace.TraceEvent(TraceEventType.Verbose, 10, "Enter");

            switch (_GridMode)
            {
                case GridModes.Drawing:
                    Cursor = Cursors.Default;
                    _CursorType = CursorTypes.Default;
                    break;
                case GridModes.BlockDrop:
                    if (_BlockDrawingMode == BlockTypes.Decision || _BlockDrawingMode == BlockTypes.Compare)
                    {
                        Cursor = _DiamondCursor;
                        _CursorType = CursorTypes.Diamond;
                    }
                    else
                    {
                        Cursor = _BlockCursor;
                        _CursorType = CursorTypes.Block;
                    }
                    break;
                case GridModes.BlockDrag:
                    {
                        // A block dragged off the grid and back is dropped where it comes back in.
                        Point mouse = FlowChartContainer.FlowChart.PointToClient(Control.MousePosition);
                        Mouse_Move(sender, new MouseEventArgs(MouseButtons.None, 0, mouse.X, mouse.Y, 0));
                        if (!_Mouse.OutsideGrid)
                            CreateBlock();
                        _GridMode = GridModes.Drawing;
                        return;
                    }
                case GridModes.Paste:
                    Cursor = _PasteCursor;
                    _CursorType = CursorTypes.Paste;
                    break;
            }
            _Mouse.Captured = true;
        }

        private void Mouse_Leave(object sender, EventArgs e)
        {
            Tracer.MouseTrace.TraceEvent(TraceEventType.Verbose, 10, "Leave");

            Cursor = Cursors.Default;
            _CursorType = CursorTypes.Default;
            _Mouse.Captured = false;
            if (_IHost.BlockMagnifierForm != null)
                _IHost.BlockMagnifierForm.Visible = false;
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
                    FlowChartContainer.ScrollUpOneRow();
                    break;
                case Sides.Bottom:
                    FlowChartContainer.ScrollDownOneRow();
                    break;
                case Sides.Left:
                    FlowChartContainer.SetTopCell(new BlockAddress(FlowChartContainer.TopRow, Math.Max(FlowChartContainer.LeftCol - 1, 0)));
                    break;
                case Sides.Right:
                    FlowChartContainer.SetTopCell(new BlockAddress(FlowChartContainer.TopRow, FlowChartContainer.LeftCol + 1));
                    break;
            }
        }

        /// <summary>
        /// Starts the scroll timer while the mouse is within a quarter cell of an edge of the chart
        /// surface during a drag, and stops it elsewhere.
        /// </summary>
        private void AutoScrollInZone()
        {
            Rectangle area = FlowChartContainer.FlowChart.ClientRectangle;
            int zoneX = (int)(DrawingMetrics.CellSize.Width * FlowChartContainer.Zoom.sx / 4);
            int zoneY = (int)(DrawingMetrics.CellSize.Height * FlowChartContainer.Zoom.sy / 4);
            Point p = _Mouse.Position;

            _Mouse.ScrollZone = Sides.None;
            if (p.Y < area.Top + zoneY) _Mouse.ScrollZone = Sides.Top;
            else if (p.Y > area.Bottom - zoneY) _Mouse.ScrollZone = Sides.Bottom;
            else if (p.X < area.Left + zoneX) _Mouse.ScrollZone = Sides.Left;
            else if (p.X > area.Right - zoneX) _Mouse.ScrollZone = Sides.Right;

            _Mouse.AutoScroll = _Mouse.ScrollZone != Sides.None;
            if (_Mouse.AutoScroll && !_Mouse.ScrollTimer.Enabled)
                _Mouse.ScrollTimer.Start();
            else if (!_Mouse.AutoScroll && _Mouse.ScrollTimer.Enabled)
                _Mouse.ScrollTimer.Stop();
        }

        /// <summary>
        /// Right click on a block selects it and opens the block popup (edit expression or
        /// properties, delete, cut, copy, paste); elsewhere it cancels a line in progress.
        /// </summary>
        private void MouseClick_RightClick(Point location)
        {
            if (_ConnectMode == ConnectModes.InProcess)
            {
                IPL_Reset();
                return;
            }
            if (!_Cells.ContainsBlock(_Mouse.Row, _Mouse.Col) || _IHost.IsMonitoring)
                return;

            BlockAddress root = FCEUtil.GetRootCellAddress(_Cells, new BlockAddress(_Mouse.Row, _Mouse.Col));
            if (!_Selection.HasBlock(root))
            {
                Selection_Clear();
                _Selection.AffectedCells = new RedrawCellList(this);
                Selection_AddBlock(root);
                _Selection.AffectedCells.Redraw();
            }
            _EditBlockAddress = root;

            _BlockPopUpMenu.Items.Clear();
            _BlockPopUpMenu.Items.Add(EditDialogTab.Expression.ToString(), BlockMenuImage(BlockPopUpMenuImages.Expression), Block_EditExpression);
            _BlockPopUpMenu.Items.Add(EditDialogTab.Properties.ToString(), BlockMenuImage(BlockPopUpMenuImages.Properties), Block_EditProperties);
            _BlockPopUpMenu.Items.Add(new ToolStripSeparator());
            _BlockPopUpMenu.Items.Add(mnuEditDelete.Text, BlockMenuImage(BlockPopUpMenuImages.Delete), mnuEditDelete_Click);
            _BlockPopUpMenu.Items.Add(mnuEditCut.Text, BlockMenuImage(BlockPopUpMenuImages.Cut), mnuEditCut_Click);
            _BlockPopUpMenu.Items.Add(mnuEditCopy.Text, BlockMenuImage(BlockPopUpMenuImages.Copy), mnuEditCopy_Click);
            _BlockPopUpMenu.Items.Add(mnuEditPaste.Text, BlockMenuImage(BlockPopUpMenuImages.Paste), mnuEditPaste_Click);
            _PopUpMenu = true;
            _BlockPopUpMenu.Show(FlowChartContainer.FlowChart, location);
        }

        private Image BlockMenuImage(BlockPopUpMenuImages item)
        {
            return ((int)item < BlockContextMenuImages.Images.Count) ? BlockContextMenuImages.Images[(int)item] : null;
        }

        /// <summary>
        /// A click that ended no drag selects the connector under the mouse, or clears the
        /// selection when the click hit nothing (select false keeps the selection as it is).
        /// </summary>
        private void MouseClick_TrySelectConnector(bool select)
        {
            if (!select || _GridMode != GridModes.Drawing || _ConnectMode == ConnectModes.InProcess || _Cells.IsEmpty(_Mouse.Row, _Mouse.Col))
                return;

            List<Segment> segments = FCEUtil.GetMouseSegments(_Cells, _Mouse.Segment, _Mouse.Anchor, new BlockAddress(_Mouse.Row, _Mouse.Col));
            if (segments == null || segments.Count == 0 || _Mouse.InsideBlock)
                return;

            int connectorID = segments[0].ConnectorID;
            _Selection.AffectedCells = new RedrawCellList(this);
            if (!_KeyDown[_Key.Control])
                Selection_Clear();
            if (!_Selection.ConnectorIDs.Contains(connectorID))
                Selection_AddConnector(connectorID);
            _Selection.AffectedCells.Redraw();
        }

        #endregion

        #region Block Creation

        /// <summary>
        /// Drops a new block of the type chosen in the toolbox at the cell under the mouse, as one
        /// undoable step, and ends the drop. A block needs an empty cell with room for its height.
        /// </summary>
        private void CreateBlock()
        {
            BlockAddress address = new BlockAddress(_Mouse.Row, _Mouse.Col);
            if (_BlockDrawingMode == BlockTypes.None || _IHost.IsMonitoring)
                return;
            if (_BlockDrawingMode == BlockTypes.Note)
            {
                CreateNote(address);
                return;
            }
            if (!_Cells.IsEmpty(address) && (_Cells.ContainsBlock(address) || _Cells[address].Segments.Count > 0))
            {
                OnStatusChanged(Resources.Resources.Status_Ready);
                return;
            }

            BlockBase block = Product_CreateBlock(_BlockDrawingMode);
            if (address.Row + block.Height > FlowChartContainer.NumberOfRows - 2)
            {
                if (!_Cells.ExpandArray(Math.Min(address.Row + block.Height + 2, App.Product.MaxNumberRows), FlowChartContainer.NumberOfCols))
                    return;
                // The row count is stored on the chart, as the ladder editor does, so the next
                // open keeps the expanded size.
                _Flowchart.OriginalRowCount = FlowChartContainer.NumberOfRows;
            }

            _Recorder.Start(RecorderOperationTypes.Create, string.Format(Resources.Resources.UnDo_Item_BlockType, BlockNames.Items[block.Type]));
            block.DAL_ID = _Flowchart.NextTempBlockID();
            block.Address = address;
            block.UpdateBlockText();
            _Flowchart.AddBlock(block, true);

            if (_Cells[address] == null)
                _Cells[address] = new Cell(address);
            _Cells[address].Block = block;
            _Cells[address].IsRootCell = true;
            for (int row = 1; row < block.Height; row++)
            {
                if (_Cells[address.Row + row, address.Col] == null)
                    _Cells[address.Row + row, address.Col] = new Cell(address.Row + row, address.Col);
                _Cells[address.Row + row, address.Col].Block = block;
                _Cells[address.Row + row, address.Col].RootCell = _Cells[address];
                _Cells[address.Row + row, address.Col].IsRootCell = false;
            }
            Layout_CellText(_Cells[address]);

            _Recorder.RecordBlockStep(RecorderStepActions.Create, block);
            _Recorder.Stop();

            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.PasteEvent,
                string.Format("CreateBlock {0} at {1} in flowchart '{2}'", block.Type, address, _Flowchart.Name));
            _Flowchart.ChangesMade = true;
            RedrawCell(address);

            // One block per toolbox choice: the grid goes back to the mode it had before.
            _GridMode = _CachedMode;
            _BlockDrawingMode = BlockTypes.None;
            Cursor = Cursors.Default;
            _CursorType = CursorTypes.Default;
            OnDrawingModeReset();
            OnStatusChanged(Resources.Resources.Status_Ready);
        }

        /// <summary>
        /// The toolbox's note: its text is written in the note dialog, and it is placed in the cell
        /// where the mouse is, at the mouse's point in that cell.
        /// </summary>
        private void CreateNote(BlockAddress address)
        {
            using (BlockEditDialogs.DlgEditNote dlg = new BlockEditDialogs.DlgEditNote())
            {
                dlg.Setup(_IHost.DialogOwner, this, _Mouse.CellRelative, address);
                _IHost.ShowModalDialog(dlg);
                if (dlg.Result == DialogResult.OK)
                {
                    Note note = dlg.Note;
                    _Flowchart.AddNote(note);
                    _Recorder.Start(RecorderOperationTypes.Create, string.Format(Resources.Resources.Note, note.ID));
                    _Recorder.RecordNoteStep(RecorderStepActions.Create, note.ID, note);
                    _Recorder.Stop();
                    if (_Cells[address] == null)
                        _Cells[address] = new Cell(address);
                    _Cells[address].Notes.Add(note.ID, Layout_Note(note));
                    RedrawCellList redrawCellList = new RedrawCellList(this);
                    redrawCellList.Add(note);
                    redrawCellList.Redraw();
                }
            }
            _GridMode = _CachedMode;
            _BlockDrawingMode = BlockTypes.None;
            OnDrawingModeReset();
            OnStatusChanged(Resources.Resources.Status_Ready);
        }

        #endregion

        #region In-Process Line

        /// <summary>
        /// Starts a connector at the anchor under the mouse: the block's hot zone when it has one.
        /// </summary>
        private void IPL_Start()
        {
            BlockAddress address = new BlockAddress(_Mouse.Row, _Mouse.Col);
            BlockAddress root = FCEUtil.GetRootCellAddress(_Cells, address);
            Anchors anchor = (_Cells[root].HotZone != Anchors.None) ? _Cells[root].HotZone : _Mouse.Anchor;
            if (anchor == Anchors.Center || anchor == Anchors.None)
                anchor = Anchors.BottomCenter;

            _InProcessSegmentStart = new SegmentPoint(true, false, anchor, address);
            _InProcessLine = new List<Segment>();
            _InProcessMouseLine = new List<Segment>();
            _InProcessPrepend = null;
            _IPLTopCell = new BlockAddress(FlowChartContainer.TopRow, FlowChartContainer.LeftCol);
            _ConnectMode = ConnectModes.InProcess;
            Invalidate(RedrawModes.ViewPort);
        }

        /// <summary>
        /// Extends the line in progress to the clicked point; reaching a block's entry completes
        /// the connection.
        /// </summary>
        private void IPL_Continue()
        {
            IPL_ExtendbyMany(true, true, true);
        }

        /// <summary>
        /// Takes back the last segment of the line in progress; with none left the line is
        /// cancelled.
        /// </summary>
        private void IPL_ResetSegment(bool paintFlag)
        {
            if (_InProcessLine.Count == 0)
            {
                _ConnectMode = ConnectModes.None;
                _InProcessSegmentStart.Anchor = Anchors.None;
                _InProcessSegmentStart.Address = BlockAddress.None;
                if (paintFlag)
                    Invalidate(RedrawModes.ViewPort);
                return;
            }
            Segment segment = _InProcessLine[_InProcessLine.Count - 1];
            _InProcessSegmentStart = segment.Start;
            _InProcessLine.RemoveAt(_InProcessLine.Count - 1);
            FlowChartContainer.SetTopCell(_IPLTopCell);
            if (paintFlag)
            {
                RedrawCellList redrawList = new RedrawCellList(this);
                redrawList.Add(_InProcessMouseLine);
                redrawList.Add(segment);
                redrawList.Redraw();
            }
        }

        #endregion

        #region Rows

        /// <summary>
        /// Opens an empty row at insertRow: cells, blocks and notes from that row down move one
        /// row down, and connectors that cross into the new row get their segments through it.
        /// </summary>
        private void RowInsertAt(int insertRow)
        {
            if (FlowChartContainer.NumberOfRows >= App.Product.MaxNumberRows)
                return;
            _Recorder.EraseAll();
            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.RowInsertEvent,
                string.Format("RowInsertAt(row={1}) in flowchart '{0}'!", _Flowchart.Name, insertRow));

            List<int> connectorIDs = new List<int>(_FCEConnectors.Keys);
            foreach (int id in connectorIDs)
                _FCEConnectors.UnlinkSegmentsFromCells(_Cells, id);

            if (!_Cells.ExpandArray(FlowChartContainer.NumberOfRows + 1, FlowChartContainer.NumberOfCols))
                throw new Exception("FrmFlowChartEditor.RowInsertAt: Internal Error - Tried to expand flowchart beyond product limits.");
            _Flowchart.OriginalRowCount = FlowChartContainer.NumberOfRows;

            for (int row = FlowChartContainer.NumberOfRows - 1; row > insertRow; row--)
            {
                for (int col = 0; col < FlowChartContainer.NumberOfCols; col++)
                {
                    _Cells[row, col] = _Cells[row - 1, col];
                    _Cells[row - 1, col] = null;
                    if (_Cells[row, col] == null)
                        continue;
                    _Cells[row, col].Address = new BlockAddress(row, col);
                    if (_Cells[row, col].Block != null && _Cells[row, col].IsRootCell)
                        _Cells[row, col].Block.Address = new BlockAddress(row, col);
                }
            }
            foreach (Note note in _Flowchart.Notes.Values)
            {
                if (note.Address.Row >= insertRow)
                    note.Address = new BlockAddress(note.Address.Row + 1, note.Address.Col);
            }

            foreach (int id in connectorIDs)
            {
                FCEConnector connector = _FCEConnectors[id];
                for (int i = connector.Count - 1; i >= 0; i--)
                {
                    Segment segment = connector[i];
                    bool startBelow = segment.Start.Address.Row >= insertRow;
                    bool endBelow = segment.End.Address.Row >= insertRow;
                    if (startBelow)
                        segment.Start.Address = new BlockAddress(segment.Start.Address.Row + 1, segment.Start.Address.Col);
                    if (endBelow)
                        segment.End.Address = new BlockAddress(segment.End.Address.Row + 1, segment.End.Address.Col);
                    if (startBelow == endBelow)
                        continue;

                    // The segment crossed the boundary where the row was opened: it is replaced
                    // by a straight run through the new row.
                    List<Segment> run = new List<Segment>();
                    FCEUtil.StraightLine(id, _Cells, run, segment.Direction, segment.Type,
                        segment.Start.Address, segment.Start.Anchor, segment.End.Address, segment.End.Anchor);
                    run[0].Start = segment.Start;
                    run[run.Count - 1].End = segment.End;
                    connector.RemoveAt(i);
                    connector.InsertRange(i, run);
                }
                _FCEConnectors.LinkSegmentsToCells(_Cells, id);
            }

            _Flowchart.UpdateXRef();
            _Flowchart.ChangesMade = true;
        }

        #endregion
    }
}
