using System;
using System.Collections.Generic; // for lists
using System.ComponentModel;      // for container for our code.
using System.Drawing;             // for pen/point/etc. instances 
using System.Windows.Forms;       // because this extends form. 
using System.Resources;
using Utilities;
using NanoProject.Blocks;
using NanoProject.UI.Resources;
using NanoProject.UI.CustomControls;
using NanoProject.UI.LogicEditor;

namespace NanoProject.UI
{
    /// <summary>
    /// This class provides the implementation of the ladder diagram editor
    /// </summary>
    public sealed partial class FrmLadderDiagramEditor : FrmLogicEditorBase
    {
        #region Methods

        /// <summary>
        /// Only ViewPort and All repaint here; Cell and any other mode return at once and leave
        /// painting to the next paint message. All first invalidates the row and column selector
        /// panels, then falls through as a ViewPort repaint.
        /// </summary>
        public override void Invalidate(RedrawModes RedrawMode)
        {
            // The mode is stored before the switch because LDE_PaintInit and LDE_PaintCleanup read
            // _RedrawMode instead of taking it as a parameter.
            _RedrawMode = RedrawMode;

            switch (RedrawMode)
            {
                case RedrawModes.ViewPort:
                    break;

                case RedrawModes.Cell:
                    return;

                case RedrawModes.All:
                    RowSelectorPnl.Invalidate();
                    ColSelectorPnl.Invalidate();
                    //Set the redraw pattern for the Flowchart
                    _RedrawMode = RedrawModes.ViewPort;
                    break;

                default:
                    return;
            }

            // Calling Handle on a disposed control would fail, so the paint is skipped once the
            // chart surface has been disposed.
            if (LadderChartContainer.FlowChart.IsDisposed)
                return;

            // This paints straight into the window's device context, outside the normal WM_PAINT
            // cycle. The clip rectangle is the whole client area, so LDE_PaintInit treats it as a
            // full viewport redraw.
            using (Graphics g = Graphics.FromHwnd(LadderChartContainer.FlowChart.Handle))
            {
                LDE_Paint(this, new PaintEventArgs(g, LadderChartContainer.FlowChart.ClientRectangle));
            }
        }

        /// <summary>
        /// This function paints the background of the Ladder Diagram at the specified cell, 
        /// applying EasyTrac indicator colors when necessary
        /// </summary>
        /// <param name="g">The Graphics context in which to draw</param>
        /// <param name="cellAddress">THe row in which to paint the background</param>
        /// <param name="emptyCell">The cell bounds</param>
        private void LDE_PaintCellBackground(Graphics g, BlockAddress cellAddress, Rectangle emptyCell)
        {
            int row = cellAddress.Row;
            int col = cellAddress.Col;

            // Online, the background only marks the debug focus cell. Selection highlighting is
            // ignored so it cannot hide the monitoring colours.
            if (_IHost.IsOnline)
            {
                Brush backgroundBrush = null;

                backgroundBrush = (_DebugCellFocusAddress == cellAddress) ?
                                  _DrawingCache.DesignerEzTracBrush :
                                  _DrawingCache.DesignerBrush;

                g.FillRectangle(backgroundBrush, emptyCell);
            }
            else
            {
                // A selected block position is highlighted only when its cell is empty, because an
                // occupied cell shows its selection through the block pens. A selected row or
                // column is highlighted in every cell except the top-left corner at (0,0).
                if ((_Selection.HasBlock(cellAddress) && _Cells.IsEmpty(cellAddress)) ||
                    ((_Selection.Rows.Contains(row) || _Selection.Columns.Contains(col)) && 
                    (row != 0 || col != 0)))
                {
                    g.FillRectangle(_DrawingCache.DesignerSelectedBrush, emptyCell);
                }
                else
                {
                    g.FillRectangle(_DrawingCache.DesignerBrush, emptyCell);
                }
            }
        }

        /// <summary>
        /// This function paints all grid lines in the cell
        /// </summary>
        /// <param name="g">The context in which to draw</param>
        /// <param name="emptyCell">The cell bounds</param>
        private void LDE_PaintGrid(Graphics g, Rectangle emptyCell)
        {
            // The grid pen outlines the cell on the edges shared with its neighbours, so drawing
            // cells in a different order leaves the grid unchanged.
            if (_GridLinesVisible)
                g.DrawRectangle(_DrawingCache.GridPen, emptyCell);

            // Anchor squares are shown only while a segment is being drawn, meaning its start
            // anchor is valid, and only when anchors are switched on. The fixed index list draws
            // squares 2 to 10, so any other entries of AnchorSquares are never shown here.
            if (_InProcessSegmentStart.Anchor != Anchors.None && _AnchorsVisible)
            {
                // draw every anchor
                g.DrawRectangle(_DrawingCache.SegmentAnchorPen,
                    Rectangle.Ceiling(DrawingMetrics.AnchorSquares[3]));

                g.DrawRectangle(_DrawingCache.SegmentAnchorPen,
                    Rectangle.Ceiling(DrawingMetrics.AnchorSquares[2]));

                g.DrawRectangle(_DrawingCache.SegmentAnchorPen,
                    Rectangle.Ceiling(DrawingMetrics.AnchorSquares[9]));

                g.DrawRectangle(_DrawingCache.SegmentAnchorPen,
                    Rectangle.Ceiling(DrawingMetrics.AnchorSquares[8]));

                g.DrawRectangle(_DrawingCache.SegmentAnchorPen,
                    Rectangle.Ceiling(DrawingMetrics.AnchorSquares[7]));

                g.DrawRectangle(_DrawingCache.SegmentAnchorPen,
                    Rectangle.Ceiling(DrawingMetrics.AnchorSquares[6]));

                g.DrawRectangle(_DrawingCache.SegmentAnchorPen,
                    Rectangle.Ceiling(DrawingMetrics.AnchorSquares[5]));

                g.DrawRectangle(_DrawingCache.SegmentAnchorPen,
                    Rectangle.Ceiling(DrawingMetrics.AnchorSquares[4]));

                g.DrawRectangle(_DrawingCache.SegmentAnchorPen,
                    Rectangle.Ceiling(DrawingMetrics.AnchorSquares[10]));
            }
        }

        /// <summary>
        /// This function Draws Segments that are connected to the block corresponding with the
        /// specified cellAddress
        /// </summary>
        /// <param name="g">The GDI context</param>
        /// <param name="cellAddress">The cell on which to draw</param>
        private void LDE_PaintSegments(Graphics g, BlockAddress cellAddress)
        {
            //Used to limit code verbosity
            int currCellRow = cellAddress.Row; 
            // The line pen is reset for every cell because LDE_PaintBlock changes
            // _DrawingCache.LDE_LinePen for monitored blocks. Without the reset, the last block's
            // colour would leak into the wires of the next cell.
            int currCellCol = cellAddress.Col;

            //reset to normal color so that only segments that need to get drawn with the different 
            //easytrac color pen do
            _DrawingCache.LDE_LinePen = _IHost.IsOnline ? 
                                        _DrawingCache.LDE_PenEasyTracOff : 
                                        _DrawingCache.LDE_PenNormal;

            //Normal painting, draw verticals
            if (!_BlockPaintMode)
            {
                //Draw vertical lines that link segments with different segment.Start.Columns
                if (_Cells[currCellRow, currCellCol] != null)
                    _Draw.Verticals(g, _Cells, _Cells[currCellRow, currCellCol], _Selection, false);
                
                // draw power rail for the rows after the first in column zero
                if ((currCellRow != 0 && currCellCol == 0))
                {
                    // The rail uses the "on" colour only when the first flowchart block's state is
                    // Always. This expects Blocks to have at least one entry.
                    Pen drawingPen = 
                        (_Flowchart.Blocks[0].EasyTracState.FlowchartState == EasyTracStates.Always) 
                        ? _DrawingCache.LDE_PenEasyTracOn 
                        : _DrawingCache.LinePen;

                    // Rows after the first draw their rail piece in column zero. The first row is
                    // skipped, presumably because the block in column zero draws that part itself.
                    g.DrawLine(drawingPen, DrawingMetrics.PowerRail_Top, 
                                           DrawingMetrics.PowerRail_Bottom);
                }
            }
            else //Block painting
            {
                //paint segments for the easytrac state of the block (if contained)
                _Draw.Segments(g, _Cells, currCellRow, currCellCol, _EasyTracCellSegments, _CrossOverOption, _IHost.IsMonitoring);
            }
        }

        /// <summary>
        /// This function handles various initialization requirements for the decision-making
        /// needed to paint the flowchart editor
        /// </summary>
        /// <param name="e">PaintEventArgs</param>
        /// <param name="g">"out" Graphics context in which to draw</param>
        /// <param name="rowCount">"out" total number of rows to draw</param>
        /// <param name="colCount">"out" total number of cols to draw</param>
        /// <returns>True if paint should continue, false if we should return</returns>
        private bool LDE_PaintInit(PaintEventArgs e, out Graphics g, out int rowCount, out int colCount)
        {
            // The out parameters must be assigned on every path, including the early returns where
            // the caller stops painting.
            g = null;
            rowCount = 0;
            colCount = 0;

            //Return if no data available yet
            if (_NoPaint || _DrawingCache.DesignerBrush == null)
            {
                // The redraw mode is cleared even when nothing is painted, so a stale ViewPort
                // request does not carry over to a later partial paint.
                _RedrawMode = RedrawModes.None;
                return false;
            }

            //Declare temporary graphics context to render cell using the precalculated bitmap.
            //  - Scroll window update during horizontal scroll is WAY faster
            //  - repetition of cell drawing is minimized
            g = null;

            //Calculate the Start/Stop rows/cols to iterate over
            rowCount = LadderChartContainer.BottomRow;

            // before we check to see if the flowchart blocks extend past the visible rows
            // we need to see if it partly gets cutoff by the visible rows
            if ((_Cells._Cells.GetUpperBound(0) + 1) > rowCount)
                rowCount++;

            // see if it gets cut off my one more
            if ((_Cells._Cells.GetUpperBound(0) + 1) > rowCount)
                rowCount++;

            // RightCol is inclusive, so one is added to get an exclusive upper bound. For example,
            // a RightCol of 9 gives a colCount of 10, and the loop runs columns 9 down to LeftCol.
            colCount = LadderChartContainer.RightCol + 1;

            //Check if the ViewPort has changed, cause a full redraw if so
            if (e.ClipRectangle.Equals(LadderChartContainer.FlowChart.ClientRectangle))
                _RedrawMode = RedrawModes.ViewPort;

            //Initialize buffer context and draw cell background (Add speed to flowchart paint routine)
            if (_RedrawMode == RedrawModes.ViewPort)
            {
                // The buffer is reallocated only when the clip size changes, so repeated full
                // redraws of the same size reuse one bitmap. The buffer matches the clip size but
                // is drawn at the origin, so this only lines up when the clip is the whole client
                // area.
                if (_CellBuffer == null || 
                    (_CellBuffer.Width != e.ClipRectangle.Width ||
                     _CellBuffer.Height != e.ClipRectangle.Height))
                {
                    // A zero-width or zero-height bitmap cannot be created, so a minimised or
                    // collapsed surface ends the paint here.
                    if (e.ClipRectangle.Width == 0 || e.ClipRectangle.Height == 0)
                        return false;

                    if (_CellBuffer != null)
                        _CellBuffer.Dispose();

                    // The bitmap is created from e.Graphics so it takes the screen's resolution
                    // and the DrawImage copy stays the same size.
                    _CellBuffer = new Bitmap(e.ClipRectangle.Width, e.ClipRectangle.Height, e.Graphics);
                }

                // This graphics object is owned here and disposed in LDE_PaintCleanup. The catch
                // below returns without disposing it.
                g = Graphics.FromImage(_CellBuffer);
                try
                {
                    g.FillRectangle(_DrawingCache.DesignerBrush, LadderChartContainer.ClientRectangle);
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                // For partial repaints, cells are drawn directly onto the window, and the clip
                // test in LDE_Paint limits which cells are drawn.
                g = e.Graphics;
            }

            // scale before painting so that everything becomes zoomed 
            g.ScaleTransform(LadderChartContainer.Zoom.sx, LadderChartContainer.Zoom.sy);
            // The zoom is applied once for the whole paint. The per-cell translations in LDE_Paint
            // happen in unzoomed cell units and are scaled by this transform.
            return true;
        }

        /// <summary>
        /// This function handles various post-processing requirements to complete the flowchart
        /// editor paint
        /// </summary>
        /// <param name="g">Graphics context in which to draw</param>
        /// <param name="e">PaintEventArgs</param>
        private void LDE_PaintCleanup(Graphics g, PaintEventArgs e)
        {
            // The buffer is copied before the graphics is disposed, so everything drawn into it
            // reaches the screen. The reference check keeps the caller's own e.Graphics from being
            // disposed.
            if (_RedrawMode == RedrawModes.ViewPort)
            {
                //Draw cells to screen
                e.Graphics.DrawImage(_CellBuffer, new Point(0, 0));

                //Dispose of device context once it has been drawn to the screen
                if (g != null && !ReferenceEquals(g, e.Graphics))
                    g.Dispose();
            }

            // The transform is reset because Invalidate passes in a Graphics that it wraps itself,
            // and the zoom or translations must not remain on the window context.
            e.Graphics.ResetTransform();
            _RedrawMode = RedrawModes.None;
        }

        /// <summary>
        /// This method handles paint messages for the editor.
        /// </summary>
        /// <remarks>
        /// There are 4 "sub" routines:
        ///     1 - Initialize
        ///     2 - Draw background rectangle
        ///     3 - Paint block + lines
        ///     4 - Release resources
        /// </remarks>
        /// <param name="sender">The paint initiator</param>
        /// <param name="e">PaintEventArgs</param>
        private void LDE_Paint(object sender, PaintEventArgs e)
        {
            // The trace prints height before width, in the reverse of the labels' usual order.
            Tracer.PaintTrace.TraceEvent(System.Diagnostics.TraceEventType.Verbose, 10,
                string.Format(@"Flowchart Paint: Clipping Rectangle: ({0},{1}) {2} X {3}", 
                        e.ClipRectangle.X,
                        e.ClipRectangle.Y, 
                        e.ClipRectangle.Height,
                        e.ClipRectangle.Width));

            //Initialize paint routine (rows/cols to iterate, graphic context, etc.)
            Graphics tmpg = null;
            int rowCount, colCount;

            // A false result means no graphics context was set up, so nothing at all may be drawn.
            if (!LDE_PaintInit(e, out tmpg, out rowCount, out colCount))
                return;

            //local variables for paint loop increment speed
            bool monitoring = _IHost.IsMonitoring;

            // draw background rectangle
            RectangleF cellRec = new RectangleF(0, 0, DrawingMetrics.CellSize.Width, DrawingMetrics.CellSize.Height);
            // Every cell is painted at the origin, and the graphics is shifted to the cell's
            // position instead. That way one rectangle serves every cell.
            Rectangle emptyCell = Rectangle.Ceiling(cellRec);

            // Iterate through rows/cols, painting the visible cells
            for (int logicalRow = LadderChartContainer.TopRow; logicalRow < rowCount; logicalRow++)
            {
                // start from the right and draw towards the block in column zero
                for (int logicalCol = colCount - 1; logicalCol >= LadderChartContainer.LeftCol; logicalCol--)
                {
                    // Columns run from right to left, so when a cell's wires spill over, cells
                    // nearer column zero are drawn last and cover anything overlapping from the
                    // right.
                    BlockAddress cellAddress = new BlockAddress(logicalRow, logicalCol);

                    //Move context to top/left of cell
                    int vscroll = (int) ((logicalRow - (LadderChartContainer.VerticalScrollBar.RowValue)) * DrawingMetrics.CellSize.Height);
                    // Offsets are measured from the first visible row and column. For example, row
                    // 12 with the scroll at row 10 and a cell height of 40 gives vscroll = 80.
                    int hscroll = (int) ((logicalCol - (LadderChartContainer.HorizontalScrollBar.ColumnValue)) * DrawingMetrics.CellSize.Width);
                    tmpg.TranslateTransform(hscroll, vscroll);

                    //Paint the cell						
                    bool okToPaint = false;

                    // A full redraw paints every cell in the range without checking. A partial
                    // redraw paints only cells whose zoomed rectangle meets the clip.
                    if (_RedrawMode == RedrawModes.ViewPort)
                    {
                        okToPaint = true;
                    }
                    else if (e.ClipRectangle.IntersectsWith(LadderChartContainer.CellRectangleZoom(logicalRow, logicalCol)))
                    {
                        okToPaint = true;
                    }

                    if (okToPaint)
                    {
                        Tracer.PaintTrace.TraceEvent(System.Diagnostics.TraceEventType.Verbose, 10,
                                    string.Format("Clip Intersect@ Physical [{0},{1}]]", logicalRow, logicalCol));

                        // The order matters: background, then grid, block, and finally segments,
                        // so that wires and blocks are drawn over the fill and grid.
                        LDE_PaintCellBackground(tmpg, cellAddress, emptyCell);
                        LDE_PaintGrid(tmpg, emptyCell);
                        LDE_PaintBlock(tmpg, PaintDestination.Screen, cellAddress, monitoring);
                        // LDE_PaintBlock sets pens and brushes in _DrawingCache that
                        // LDE_PaintSegments then uses, so these two calls must stay in this order.
                        LDE_PaintSegments(tmpg, cellAddress);

                    }
                    //Restore graphics context
                    tmpg.TranslateTransform(-hscroll, -vscroll);
                }
            }
            LDE_PaintCleanup(tmpg, e);
        }

        /// <summary>
        /// paints a block to the magnifier image canvas
        /// </summary>
        private void LDE_PaintBlockToBitmap()
        {
            // don't draw if there's no magnifier
            if (_IHost.BlockMagnifierForm == null)
                return;

            // get the reference to the form and its canvas
            Bitmap bitmap = _IHost.BlockMagnifierForm.BlockBitmap;

            // calculate the scale we need
            float blockWidth = (float)bitmap.Width / DrawingMetrics.CellSize.Width;

            // create a graphics
            Graphics g = System.Drawing.Graphics.FromImage(bitmap);
            // The width ratio is used for both axes, so the block is scaled evenly. For example, a
            // 200-pixel bitmap with a 50-unit cell gives a scale of 4.
            g.ScaleTransform(blockWidth, blockWidth);

            // fill the bitmap with a contrasting color for the block
            Brush backBrush = new SolidBrush(Color.LemonChiffon);
            // This uses the cell size in unscaled units; the transform above enlarges it to fill
            // the bitmap.
            g.FillRectangle(backBrush, new RectangleF(0, 0, (int)DrawingMetrics.CellSize.Width, (int)DrawingMetrics.CellSize.Height));
            backBrush.Dispose(); // cleanup

            // the block under the mouse
            int blockRow = _Mouse.Row;
            int blockCol = _Mouse.Col;

            BlockAddress cellAddress = new BlockAddress(blockRow, blockCol);

            // Monitoring colours are turned off for the magnifier, and the Magnifier destination
            // skips the screen-only selection and monitoring pens.
            LDE_PaintBlock(g, PaintDestination.Magnifier, cellAddress, false);

            // refresh
            _IHost.BlockMagnifierForm.UpdateBitmap();
        }

        /// <summary>
        /// This function handles the actual drawing of the block image
        /// </summary>
        /// <param name="g">The context in which to draw</param>
        /// <param name="destination">The drawing surface</param>
        /// <param name="cellAddress">The address of the block within the cells array</param>
        /// <param name="easyTrackActive">True if easy track color mode is desired.</param>
        private void LDE_PaintBlock(Graphics g, PaintDestination destination, BlockAddress cellAddress,
            bool easyTrackActive)
        {
            int row = cellAddress.Row;
            int col = cellAddress.Col;

            // Cells without a block are left alone, so segments only draw wires there.
            if (_Cells.ContainsBlock(cellAddress))
            {
                Tracer.PaintTrace.TraceEvent(System.Diagnostics.TraceEventType.Verbose, 10,
                        string.Format("Drawing Block@ [{0},{1}]", row, col));

                // Block colouring is always on while monitoring, whatever the user's colour
                // setting.
                bool easyTracBlockColors = _ColorBlocks;

                if (_IHost.IsMonitoring)
                    easyTracBlockColors = true;

                //Default values for cell of interest
                Cell currentCell;

                currentCell = _Cells[row, col];
                BlockBase block = currentCell.Block;

                //explicitly set the block text color so as not to shadow the block color
                _DrawingCache.BlockTextBrush.Color = _DrawingCache.BlockText;

                // The brush and pen changes here are shared state that persists after this call.
                // Each branch must set what it needs, or colours from the previous block will
                // show.
                if (_IHost.IsMonitoring && destination == PaintDestination.Screen)
                {
                    if (easyTrackActive)
                    {
                        //Override default pen color with value from the block easytrac structure
                        _DrawingCache.LDE_LinePen = block.EasyTracState.LDEState ?
                                                    _DrawingCache.LDE_PenEasyTracOn :
                                                    _DrawingCache.LDE_PenEasyTracOff;

                        //for bit state blocks, override default pen color with value(s) computed
                        //in easytrac manager for bit state elements
                        if (block.EasyTracState.BitUnknown)
                        {
                            _DrawingCache.LDE_ElementPen = _DrawingCache.LDE_PenElementUnknown;
                        }
                        else
                        {
                            _DrawingCache.LDE_ElementPen = block.EasyTracState.BitState ?
                                                           _DrawingCache.LDE_PenElementOn :
                                                           _DrawingCache.LDE_PenElementOff;
                        }

                        switch (block.Type)
                        {
                            case BlockTypes.Enable:
                                //Override default pen color with value from the block easytrac
                                //structure
                                switch (block.EasyTracState.FlowchartState)
                                {
                                    case EasyTracStates.Never:
                                        // Enable blocks are coloured from the flowchart state, not
                                        // the block state. Blocked gets a fixed red fill.
                                        _DrawingCache.BlockFillBrush.Color = _DrawingCache.EasyTracNeverBlockFill;
                                        break;

                                    case EasyTracStates.Unknown:
                                        _DrawingCache.BlockFillBrush.Color = Color.Red;
                                        break;

                                    default:
                                        _DrawingCache.BlockFillBrush.Color = _DrawingCache.EasyTracAlwaysBlockFill;
                                        break;
                                }
                                break;

                            default:
                                //Override default pen color with value from the block easytrac
                                //structure. The block state is computed by the easytrac manager,
                                //so pick it up and convert it into brush color.
                                switch (block.EasyTracState.BlockState)
                                {
                                    case EasyTracStates.Never:
                                        _DrawingCache.BlockFillBrush.Color = _DrawingCache.EasyTracNeverBlockFill;
                                        break;

                                    case EasyTracStates.Always:
                                        _DrawingCache.BlockFillBrush.Color = _DrawingCache.EasyTracAlwaysBlockFill;
                                        break;

                                    case EasyTracStates.Sometimes:
                                        _DrawingCache.BlockFillBrush.Color = _DrawingCache.EasyTracSometimesBlockFill;
                                        break;
                                    
                                    case EasyTracStates.Unknown:
                                        // Blocked uses the same fill as Never for ordinary blocks,
                                        // unlike Enable blocks. Any state not listed keeps the
                                        // fill left by the previous block.
                                        _DrawingCache.BlockFillBrush.Color = _DrawingCache.EasyTracNeverBlockFill;
                                        break;
                                }
                                break;
                        }
                    }
                    else
                    {
                        // When monitoring without block colouring, every block gets the Never fill
                        // and the pens are left as they were.
                        _DrawingCache.BlockFillBrush.Color = _DrawingCache.EasyTracNeverBlockFill;
                    }
                }
                else if (_Selection.HasBlock(currentCell.Address) && destination == PaintDestination.Screen)
                {
                    _DrawingCache.LDE_LinePen = _DrawingCache.LDE_PenSelected;
                    _DrawingCache.LDE_ElementPen = _DrawingCache.LDE_PenSelected;
                }
                else
                {
                    _DrawingCache.LDE_LinePen = _DrawingCache.LDE_PenNormal;
                    _DrawingCache.LDE_ElementPen = _DrawingCache.LDE_PenNormal;
                    // draw normal mode color for all blocks
                    _DrawingCache.BlockFillBrush.Color = Color.LightGray;
                }

                SegmentPoint debugSegmentStart;

                // When a segment is being drawn, its start point is passed to the draw calls so
                // the block can highlight where the wire starts. A segment already in progress
                // takes priority over the first anchor that was clicked.
                if (_InProcessSegmentStart.Anchor == Anchors.None)
                {
                    debugSegmentStart = new SegmentPoint();
                }
                else if (_InProcessLine.Count > 0)
                {
                    debugSegmentStart = ((_InProcessLine)[0]).Start;
                }
                else
                {
                    debugSegmentStart = _InProcessSegmentStart;
                }
                
                switch (block.Type)
                {
                    case BlockTypes.NoOp:
                        // Block mode draws a flowchart-style block; otherwise the ladder rung
                        // symbol is drawn.
                        if (_BlockPaintMode)
                            _Draw.NoOpBlock(g, _Cells, currentCell, _Selection, new SegmentPoint(), _ColorBlocks);
                        else
                            _Draw.NoOpRung(g, _Cells, currentCell, _Selection, debugSegmentStart, false);
                        break;

                    case BlockTypes.Enable:
                        _Draw.EnableBlock(g, _Cells, currentCell, _Selection, easyTracBlockColors,
                            _BlockPaintMode);
                        break;

                    case BlockTypes.Control:
                        if (_BlockPaintMode)
                            _Draw.SquareBlock(g, _Cells, currentCell, _Selection, debugSegmentStart,
                                              _ColorBlocks, _IHost.IsMonitoring);
                        else
                            _Draw.Coil(g, _Cells, currentCell, _Selection, debugSegmentStart, false);
                        break;

                    case BlockTypes.Message:
                    case BlockTypes.Move:
                    case BlockTypes.Math:
                        if (_BlockPaintMode)
                            _Draw.SquareBlock(g, _Cells, currentCell, _Selection,
                                              debugSegmentStart, _ColorBlocks, _IHost.IsMonitoring);
                        else
                            _Draw.SquareCoil(g, _Cells, currentCell);
                        break;

                    case BlockTypes.Decision:
                    case BlockTypes.Compare:
                        //Draw diamond as contact replacement
                        if (_BlockPaintMode)
                            _Draw.DiamondBlock(g, _Cells, currentCell, _Selection,
                                                debugSegmentStart, _ColorBlocks, _IHost.IsMonitoring);
                        else
                            _Draw.Contact(g, _Cells, currentCell, _Selection, debugSegmentStart,
                                          false, _IHost.IsMonitoring);
                        break;

                    // we don't support these so these shouldn't paint
                    case BlockTypes.None:
                    case BlockTypes.Note:
                    case BlockTypes.Wait:
                    case BlockTypes.RungEnd:
                // These types fall through to default, so only their text, and possibly their
                // number, is drawn.
                default:
                        break;
                }
                    
                ///////////////////////////////////////////////////////////////////////////////
                ////Draw text above the block that corresponds to the block using the font
                //// defined by the drawing cache
                ///////////////////////////////////////////////////////////////////////////////
                //if tag name mode is off or the block is an enable block then use the default labeling
                //otherwise use tag names
                if (_BlockPaintMode || currentCell.Block.Type == BlockTypes.Enable)
                {
                    _Draw.BlockText(g, currentCell.InsideText, _DrawingCache.BlockInsideTextFont);
                    _Draw.BlockText(g, currentCell.OutsideText, _DrawingCache.BlockOutsideTextFont);
                }
                else
                {
                    _Draw.BlockText(g, currentCell.InsideText, _DrawingCache.LDE_TagNameFont);
                    _Draw.BlockText(g, currentCell.OutsideText, _DrawingCache.LDE_DataItemFont);
                }

                //Draw the block number
                _DrawingCache.BlockTextBrush.Color = _DrawingCache.BlockText;

                if (_BlockPaintMode)
                {
                    switch (block.Type)
                    {
                        case BlockTypes.Control:
                        case BlockTypes.Decision:
                        case BlockTypes.Compare:
                        case BlockTypes.Message:
                        case BlockTypes.Move:
                        case BlockTypes.Math:
                        case BlockTypes.NoOp:
                            // Only these types show a block number. Its right edge is lined up to
                            // the offset by subtracting the measured text width.
                            string blockInformation = block.FormattedBlockNumber;
                            PointF formattedPoint = new PointF();

                            SizeF bnsize = g.MeasureString(blockInformation, _DrawingCache.BlockNumberFont);

                            formattedPoint.X = DrawingMetrics.BlockNumberOffsetX - bnsize.Width;

                            // Two-destination blocks use their own vertical offset so the number
                            // fits their taller layout.
                            if (block is TwoDestinationBlock)
                                formattedPoint.Y = DrawingMetrics.BlockNumberOffsetY2D - bnsize.Height;
                            else
                                formattedPoint.Y = DrawingMetrics.BlockNumberOffsetY - bnsize.Height;

                            g.DrawString(blockInformation, _DrawingCache.BlockNumberFont, _DrawingCache.BlockTextBrush, formattedPoint);
                            break;
                    }
                }

                ///////////////////////////////////////////////////////////////////////////////
                ////Check other irregular or mutually exclusive control cases below
                ///////////////////////////////////////////////////////////////////////////////

                //Draw the underlying wrapped block number for NOC's,Resets & Out's in _BlockPaintMode
                if (_BlockPaintMode)
                {
                    if (block is TwoDestinationBlock)
                    {
                        Connection rightSideAnchor = block.Connections.Find(Connections.RightSideAnchor_Source);
                        Connection bottomAnchor = block.Connections.Find(Connections.BottomAnchor_Source);
                        string bottomOrRightString = string.Empty;
                        string rightString = string.Empty;

                        if (rightSideAnchor != null && rightSideAnchor.DestBlock != null)
                        {
                            BlockBase destBlock = rightSideAnchor.DestBlock;

                            // A right-side link target redirects the bottom anchor to the link's
                            // own connection. This replaces any real bottom connection.
                            if (destBlock.Type == BlockTypes.RungEnd)
                                bottomAnchor = destBlock.Connections.FindConnection(ConnectionTypes.Out);

                            rightString = string.Format(Resources.Resources.BlockNumberFormat_Nano,
                                ColumnNames.Items[rightSideAnchor.DestBlock.Address.Col],
                                rightSideAnchor.DestBlock.Address.Row + Limits.FirstRow);
                        }

                        if (bottomAnchor != null && bottomAnchor.DestBlock != null)
                        {
                            BlockBase destBlock = bottomAnchor.DestBlock;

                            if (destBlock.Type == BlockTypes.RungEnd)
                            {
                                Connection dest = destBlock.Connections.FindConnection(ConnectionTypes.Out);
                                // The text shows the final destination followed by the
                                // intermediate link cell in the <RE@...> part. Row numbers are
                                // shifted by Limits.FirstRow for display.
                                bottomOrRightString = string.Format("{0}{1}<RE@{2}{3}>",
                                    ColumnNames.Items[dest.DestBlock.Address.Col],
                                    dest.DestBlock.Address.Row + Limits.FirstRow,
                                    ColumnNames.Items[bottomAnchor.DestBlock.Address.Col],
                                    bottomAnchor.DestBlock.Address.Row + Limits.FirstRow);
                            }
                            else
                                bottomOrRightString = string.Format(Resources.Resources.BlockNumberFormat_Nano,
                                    ColumnNames.Items[bottomAnchor.DestBlock.Address.Col],
                                    bottomAnchor.DestBlock.Address.Row + Limits.FirstRow);
                        }

                        if (rightString != string.Empty)
                        {
                            // custom tweak to avoid overlapping a wait on right conn
                            PointF offset;
                            // A bottom-right source puts the label at that connector's start
                            // instead of the right connector's.
                            if (rightSideAnchor.SourceAnchor == Anchors.BottomRight)
                                offset = new PointF(DrawingMetrics.BottomRightConnectorStart.X + 2,
                                    DrawingMetrics.BottomRightConnectorStart.Y); // + wait on scan;
                            else
                                offset = new PointF(DrawingMetrics.RightConnectorStart.X + 2,
                                    DrawingMetrics.RightConnectorStart.Y); // + wait on scan;

                            g.DrawString(rightString, _DrawingCache.BlockNumberFont, _DrawingCache.BlockTextBrush, offset);
                        }

                        if (bottomOrRightString != string.Empty)
                        {
                            // NoOp blocks place the label 10 units below their rectangle. Other
                            // blocks move it down one cell height for each extra row the block
                            // spans.
                            if (block.Type == BlockTypes.NoOp)
                                g.DrawString(bottomOrRightString, _DrawingCache.BlockNumberFont, _DrawingCache.BlockTextBrush,
                                            DrawingMetrics.OutConnectorBlockNumber.X, 
                                            DrawingMetrics.NoOpRect.Bottom + 10);
                            else
                                g.DrawString(bottomOrRightString, _DrawingCache.BlockNumberFont, _DrawingCache.BlockTextBrush,
                                             DrawingMetrics.OutConnectorBlockNumber.X, 
                                             DrawingMetrics.OutConnectorBlockNumber.Y + 
                                                            ((block.Height - 1) * DrawingMetrics.CellSize.Height));
                        }
                    }
                    else
                    {
                        Connection outConnection = block.Connections.Find(Connections.OutConnection);
                        string bottomString = string.Empty;

                        if (outConnection != null && outConnection.DestBlock != null)
                        {
                            BlockBase destBlock = outConnection.DestBlock;

                            if (destBlock.Type == BlockTypes.RungEnd)
                            {
                                Connection dest = destBlock.Connections.FindConnection(ConnectionTypes.Out);
                                bottomString = string.Format("{0}{1}<RE@{2}{3}>",
                                    ColumnNames.Items[dest.DestBlock.Address.Col],
                                    dest.DestBlock.Address.Row + Limits.FirstRow,
                                    ColumnNames.Items[outConnection.DestBlock.Address.Col],
                                    outConnection.DestBlock.Address.Row + Limits.FirstRow);
                            }
                            else
                                bottomString = string.Format(Resources.Resources.BlockNumberFormat_Nano,
                                    ColumnNames.Items[outConnection.DestBlock.Address.Col],
                                    outConnection.DestBlock.Address.Row + Limits.FirstRow);

                            g.DrawString(bottomString, _DrawingCache.BlockNumberFont, _DrawingCache.BlockTextBrush,
                                        DrawingMetrics.OutConnectorBlockNumber.X,
                                        DrawingMetrics.OutConnectorBlockNumber.Y + ((block.Height - 1) *
                                                        DrawingMetrics.CellSize.Height));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Public version for magnifier opened event
        /// </summary>
        public override void BlockMagnifierSizeChanged()
        {
            LDE_PaintBlockToBitmap();
        }

        /// <summary>
        /// This method performs the following validation actions:
        ///     - valid array rows and cols
        ///     - check for corresponding bidirectional relationship between flowchart blocks and cells
        ///     - check for corresponding bidirectional relationship between fce connector lists and cells
        ///     - check to ensure a block does not have a list of unique fce connectors
        ///     - check to ensure a there are no duplicate fce connectors
        /// </summary>
        /// <returns>True if the editor state is valid</returns>
        private bool ValidateEditorState(ErrorList errorList)
        {
            // Every check runs, even after one fails, so that all discrepancies are traced in a
            // single pass.
            bool pass = true;

            Tracer.TraceEditEvent(System.Diagnostics.TraceEventType.Verbose,
                (EditEventID)90,
                string.Format("Validating FCE State for flowchart '{0}'", _Flowchart.Name));

            Tracer.IndentEditEventsTrace();

            //Validate the _Cells array size
            if (!_Cells.ValidateSize(LadderChartContainer.NumberOfRows, LadderChartContainer.NumberOfCols))
            {
                Tracer.TraceEditEvent(System.Diagnostics.TraceEventType.Verbose,
                    EditEventID.CellsBoundsError,
                    "FCE _Cells array does not match the expected size");

                pass = false;
            }

            // The checks use &= instead of &&, so none of them is skipped once an earlier one has
            // failed.
            pass &= ValidateFlowchartBlocksAgainstCells();
            pass &= ValidateCellBlocksAgainstFlowchartBlocks();
            pass &= ValidateFCEConnectorsAgainstBlockConnections();
            pass &= ValidateBlockConnectionsAgainstFCEConnectors();
            pass &= ValidateFCEConnectorsAgainstCellsSegments();
            pass &= ValidateCellSegmentsAgainstFCEConnectors();
            pass &= ValidateUniqueFCEObjects();
            pass &= ValidateDuplicateConnectors();

            Tracer.UnIndentEditEventsTrace();

            if (pass)
            {
                Tracer.TraceEditEvent(System.Diagnostics.TraceEventType.Verbose,
                    (EditEventID)91, string.Format("FCE State Validated for flowchart '{0}'", _Flowchart.Name));
            }
            else
            {
                Tracer.TraceEditEvent(System.Diagnostics.TraceEventType.Verbose,
                    (EditEventID)91, string.Format("Invalid FCE State for flowchart '{0}'", _Flowchart.Name));
            }

            // Failure shows an error box and clears the key-down bits, because the modal dialog
            // can take the key-up messages that would otherwise clear them.
            if (!pass)
            {
                MessageBox.Show(RichText.Format(Resources.Resources.ValidationError),
                                Resources.Resources.Msgbox_ValidationError,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }

            if (!pass)
            {
                _KeyDown = new System.Collections.Specialized.BitVector32(0);
            }

            return pass;
        }

        /// <summary>
        /// Validates every flowchart block for a corresponding cell/block
        /// </summary>
        /// <returns>True if all flowchart blocks are able to look up and find a block in the
        /// cells array</returns>
        private bool ValidateFlowchartBlocksAgainstCells()
        {
            // Failures are counted through the tracer: the check passes only if no edit events
            // were traced during it. If tracing is filtered out, this count may not reflect the
            // failures.
            int cellValue = Tracer.EditEventsTraceCount;

            //Check to see if Flowchart blocks are not contained in _Cells array, or
            //reference a different object/instance.
            foreach (BlockBase block in _Flowchart.Blocks)
            {
                // Right-side links have no cell of their own, so they are skipped.
                if (block.Type != BlockTypes.RungEnd)
                {
                    if (_Cells[block.Row, block.Col] == null)
                    {
                        Tracer.TraceEditEvent(System.Diagnostics.TraceEventType.Verbose,
                            (EditEventID)1200,
                            string.Format(
                                "The corresponding cell for the Flowchart block at {0} is null.",
                                block.Address.ToString()));
                    }
                    else if (_Cells[block.Row, block.Col].Block == null)
                    {
                        Tracer.TraceEditEvent(System.Diagnostics.TraceEventType.Verbose,
                            (EditEventID)1201,
                            string.Format(
                                "The corresponding cell for the Flowchart block at {0} contains a null block reference.",
                                block.Address.ToString()));
                    }
                    else if (_Cells[block.Row, block.Col].Block != block)
                    {
                        Tracer.TraceEditEvent(System.Diagnostics.TraceEventType.Verbose,
                            (EditEventID)1202,
                            string.Format(
                                "The corresponding cell for the block@{0} <UBID-{1}> contains a reference to block@{2} <UBID-{3}>.",
                                block.Address.ToString(), block.UBID,
                                _Cells[block.Row, block.Col].Block.Address.ToString(),
                                _Cells[block.Row, block.Col].Block.UBID));
                    }
                }
            }

            // The result is true only if the trace count is unchanged, meaning nothing was
            // reported.
            return cellValue == Tracer.EditEventsTraceCount;
        }

        /// <summary>
        /// This function iterates through the cells array checking for any discrepancies between
        /// the block addresses in each cell and the corresponding block in the flowchart cache
        /// </summary>
        /// <returns>True if all cells pass their corresponding checks</returns>
        private bool ValidateCellBlocksAgainstFlowchartBlocks()
        {
            int cellValue = Tracer.EditEventsTraceCount;

            //Check to see if cell blocks are not contained in Flowchart blocks, or
            //are marked as deleted.
            for (int row = 0; row < LadderChartContainer.NumberOfRows; row++)
            {
                for (int col = 0; col < LadderChartContainer.NumberOfCols; col++)
                {
                    if (_Cells[row, col] != null)
                    {
                        BlockBase block = _Cells[row, col].Block;

                        // block can be null
                        if (block != null)
                        {
                            // A block is looked up by its address, so it only matches if the
                            // cell's block has the correct address.
                            BlockBase cacheBlock = _Flowchart.BlockReferenceForAddress(block.Address);

                            if (cacheBlock == null)
                            {
                                // These two messages go straight to EditEventsTrace and not
                                // through TraceEditEvent. Whether they change EditEventsTraceCount
                                // depends on the tracer.
                                Tracer.EditEventsTrace.TraceEvent(System.Diagnostics.TraceEventType.Verbose,
                                               1300,
                                               string.Format("Block referenced in Cell {0} was not found in Flowchart.Blocks!",
                                                             block.Address.ToString()));
                            }
                            else if (cacheBlock.Deleted)
                            {
                                Tracer.EditEventsTrace.TraceEvent(System.Diagnostics.TraceEventType.Verbose,
                                               1301,
                                               string.Format("Block referenced in Cell {0} is marked as deleted in Flowchart.Blocks!",
                                                             block.Address.ToString()));
                            }

                            foreach (Segment line in _Cells[row, col].Segments)
                            {
                                if (line.Start.Anchor == Anchors.Center ||
                                    line.End.Anchor == Anchors.Center)
                                {
                                    Tracer.TraceEditEvent(System.Diagnostics.TraceEventType.Verbose,
                                        (EditEventID) 1302,
                                        string.Format(
                                            "The cell at {0}contains both a block and a center connector segment.",
                                            block.Address.ToString()));

                                    // One report per cell is enough, so the scan stops at the
                                    // first segment that touches the centre.
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return cellValue == Tracer.EditEventsTraceCount;
        }

        #endregion Methods 
    }
}
