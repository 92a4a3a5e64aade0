using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Utilities;
using NanoProject.Blocks;
using NanoProject.UI.LogicEditor;

namespace NanoProject.UI
{
    // -----------------------------------------
    //          FrmLadderDiagramEditor
    // -----------------------------------------
    public sealed partial class FrmLadderDiagramEditor : FrmLogicEditorBase
    {
        #region "Printing"
        private void LDE_Print(Object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            Graphics g = e.Graphics;

            // Do determine the list of text items to write on each page.

            if (_PrintInfo.FirstTime == true) // True means first Flowchart Page or Report Page
            {
                // lastRow is one past the last used row, an exclusive bound. It stays 0 for an
                // empty chart, which prints a single page with no rows.
                _PrintInfo.lastRow = 0; // '0 ordinal
                for (int row = 0; row < this.LadderChartContainer.NumberOfRows; row++)
                {
                    for (int col = 0; col < 5; col++)
                    {
                        if (false == _Cells.IsEmpty(row, col))
                            _PrintInfo.lastRow = row + 1;
                    }
                }


                // '  1) Determine size and location of various title and page rectangle - relative to the print area rectangle (via e)
                // '     Put these in _PrintInfo

                // '  2) Determine the total number of rows

                // '  3) Determine the number of rows per page _PrintInfo.RowsPerPage and set zoom factor accordingly.

                SizeF textSizef = g.MeasureString("W", this.Font);
                textSizef.Height = Convert.ToSingle(textSizef.Height * 1.2); // Cheet - extra height.

                // The PageBounds includes the whole Printer Paper! Can not use this directly. Have to adjust for Printer Settings / Preferences

                _PrintInfo.BorderRect = Rectangle.Ceiling(new RectangleF(e.PageBounds.X, e.PageBounds.Y + textSizef.Height, e.PageBounds.Width - 75, e.PageBounds.Height - (textSizef.Height * 2)));
                //                                                       Left = 0,                      Top 0 + 1 line height  Width                Height - 2 text lines

                // Printable Height may be less than that calculated above depending on the Pinter selected Printer/Paper Size.

                _PrintInfo.FlowChartRect = new Rectangle(_PrintInfo.BorderRect.X + 20, _PrintInfo.BorderRect.Y + 20, _PrintInfo.BorderRect.Width - 20, _PrintInfo.BorderRect.Height - 20);
                // Zoom is chosen so the five columns fill the page width exactly; rows then follow
                // from this width-driven scale.
                _PrintInfo.Zoom = (float)_PrintInfo.FlowChartRect.Width / 5f / DrawingMetrics.CellSize.Width;
                // Rows per page is the whole number of zoomed cell heights that fit, minus one row
                // of margin. For example, 900 / 80 = 11.25 rounds to 11, giving 10 rows.
                // Convert.ToInt32 rounds to nearest, so without the minus one a partial row could
                // be counted.
                _PrintInfo.RowsPerPage = (Convert.ToInt32(_PrintInfo.FlowChartRect.Height / (float)(DrawingMetrics.CellSize.Height * _PrintInfo.Zoom)) - 1);
                // Shrinks the drawing area to an exact multiple of the zoomed row height, so the
                // clip and border below match whole rows.
                _PrintInfo.FlowChartRect.Height = Convert.ToInt32(_PrintInfo.RowsPerPage * (float)(DrawingMetrics.CellSize.Height * _PrintInfo.Zoom));
                _PrintInfo.CurrentRow = 0;
                _PrintInfo.FirstTime = false;

                // '  4) Establish the position of and text for page header rectangles.
                _PrintInfo.PageText = new List<BlockText>();
                _PrintInfo.PageText.Add(new BlockText(_Project.Name, new PointF(e.PageBounds.X, (float)e.PageBounds.Y)));
                _PrintInfo.PageText.Add(new BlockText(_Flowchart.Name, new PointF(_PrintInfo.BorderRect.X + _PrintInfo.BorderRect.Width - e.Graphics.MeasureString(_Flowchart.Name, this.Font).Width, e.PageBounds.Y)));
                _PrintInfo.PageText.Add(new BlockText(System.DateTime.Now.ToString("f"), new PointF(e.PageBounds.X, e.PageBounds.Y + e.PageBounds.Height - textSizef.Height)));

                SizeF pageNumberSize = e.Graphics.MeasureString("Page 99", this.Font);
                _PrintInfo.PageNumberPt = new PointF(e.PageBounds.X + e.PageBounds.Width - e.Graphics.MeasureString("Page 99", this.Font).Width, e.PageBounds.Y + e.PageBounds.Height - textSizef.Height);
                _PrintInfo.PageNumber = 0;
            }

            int fromRow = _PrintInfo.CurrentRow;
            int toRow = fromRow + _PrintInfo.RowsPerPage;
            // The last page is reached when the next block of rows would pass lastRow. When the
            // rows end exactly on a page boundary, the else branch still asks for one more page,
            // which then prints with no rows.
            if (toRow > _PrintInfo.lastRow)
            {
                toRow = _PrintInfo.lastRow;
                e.HasMorePages = false;
            }
            else
                e.HasMorePages = true;

            _PrintInfo.PageNumber += 1;
            // CurrentRow carries across PrintPage calls; FirstTime must be set back to true before
            // a new print job, or the next job starts from the old row.
            _PrintInfo.CurrentRow = toRow;

            // On monochrome output, the shared drawing cache is forced to black on white. The
            // colours are restored from preferences at the end of this method, so both blocks must
            // change the same members.
            if (false == _FlowChartDocument.DefaultPageSettings.Color)
            {
                _DrawingCache.GridPen.Color = Color.Black;
                _DrawingCache.DesignerBrush.Color = Color.White;

                // Colors for text
                _DrawingCache.BlockFillBrush.Color = Color.White;
                _DrawingCache.BlockTextBrush.Color = Color.Black;
                _DrawingCache.BlockSelectedText = Color.Black;

                _DrawingCache.BlockEdgePen.Color = Color.Black;
                _DrawingCache.LinePen.Color = Color.Black;
                _DrawingCache.LinePenSelected.Color = Color.Black;
                _DrawingCache.LineBrush.Color = Color.Black;
            }

            // Print the page header information.
            foreach (BlockText t in _PrintInfo.PageText)
            {
                g.DrawString(t.Text, this.Font, Brushes.Black, t.Address);
            }

            g.DrawString(string.Format("Page {0:00}", _PrintInfo.PageNumber), this.Font, Brushes.Black, _PrintInfo.PageNumberPt);

            // Print the cell number headers
            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            sf.Alignment = StringAlignment.Center;

            float left = 0;

            float cell_width = DrawingMetrics.CellSize.Width * _PrintInfo.Zoom;
            for (int i = 0; i < 5; i++)
            {
                left = _PrintInfo.BorderRect.X + i * cell_width + 20;
                // Each ruler cell is drawn at the origin after translation, and the translation is
                // then undone, so the transform returns to its base after every column.
                g.TranslateTransform(left, _PrintInfo.BorderRect.Y);
                Rectangle cellRect = Rectangle.Ceiling(new RectangleF(0, 0, cell_width, 20));
                g.DrawRectangle(_DrawingCache.GridPen, cellRect);
                g.DrawString(ColumnNames.Items[i], _DrawingCache.RulerFont, Brushes.Black, cellRect, sf);
                g.TranslateTransform(-left, -_PrintInfo.BorderRect.Y);
            }

            // Print the row number headers
            int curRow = 0;
            float top = 0;
            float cell_height = DrawingMetrics.CellSize.Height * _PrintInfo.Zoom;
            for (int i = fromRow; i < toRow; i++)
            {
                top = _PrintInfo.BorderRect.Y + curRow * cell_height + 20;
                g.TranslateTransform(_PrintInfo.BorderRect.X, top);
                Rectangle cellRect = Rectangle.Ceiling(new RectangleF(0, 0, 20, cell_height));
                g.DrawRectangle(_DrawingCache.GridPen, cellRect);
                // Row labels show the chart row plus Limits.FirstRow, so the printed numbering
                // matches the editor's numbering rather than the 0-based index.
                g.DrawString(Convert.ToString(i + Limits.FirstRow), _DrawingCache.RulerFont, Brushes.Black, cellRect, sf);
                g.TranslateTransform(-_PrintInfo.BorderRect.X, -top);
                curRow += 1;
            }

            // Clip Region to only print thos rows on the page.
            g.SetClip(new Rectangle(_PrintInfo.BorderRect.X, _PrintInfo.BorderRect.Y + 20, _PrintInfo.BorderRect.Width, Convert.ToInt32((toRow - fromRow) * (DrawingMetrics.CellSize.Height * _PrintInfo.Zoom))));
            g.TranslateTransform(_PrintInfo.FlowChartRect.X, _PrintInfo.FlowChartRect.Y);
            g.ScaleTransform(_PrintInfo.Zoom, _PrintInfo.Zoom);

            curRow = 0;
            for (int curR = fromRow; curR < toRow; curR++)
            {
                for (int curCol = 0; curCol < 5; curCol++)
                {
                    // curRow is the row's position on the page, while curR indexes the chart, so
                    // every page draws from its top.
                    PointF loc = new PointF(curCol * DrawingMetrics.CellSize.Width, curRow * DrawingMetrics.CellSize.Height);
                    g.TranslateTransform(loc.X, loc.Y);

                    if (_Cells.ContainsBlock(curR, curCol))
                    {
                        Cell cell = _Cells[curR, curCol];
                        LDE_PaintBlock(g, PaintDestination.Printer, cell.Address, false);
                    }

                    if (!_BlockPaintMode)
                    {
                        if (_Cells[curR, curCol] != null)
                            _Draw.Verticals(g, _Cells, _Cells[curR, curCol], _Selection, false);

                        // Only draw rung mustang lines right of the very first rung so there is no redundentcy
                        if ((curR != 0) && (curCol == 0))
                        {
                            // Power Rail
                            Pen pen = _IHost.IsOnline ? _DrawingCache.LDE_PenEasyTracOn : _DrawingCache.LinePen;
                            g.DrawLine(pen, DrawingMetrics.PowerRail_Top, DrawingMetrics.PowerRail_Bottom);
                        }
                    }
                    else
                        _Draw.Segments(g, _Cells, curR, curCol, _EasyTracCellSegments, _CrossOverOption, _IHost.IsMonitoring);

                    g.TranslateTransform(-loc.X, -loc.Y);
                }

                curRow++;
            }

            // The transforms and clip must be reset before the border, which is drawn in page
            // coordinates.
            g.ResetTransform();
            g.ResetClip();

            using (Pen borderpen = new Pen(Brushes.Black, 2))
            {
                // Workaround .net printing TopLeft corner issue
                g.DrawRectangle(borderpen, new Rectangle(_PrintInfo.BorderRect.X, _PrintInfo.BorderRect.Y, _PrintInfo.BorderRect.Width, Convert.ToInt32((toRow - fromRow) * (DrawingMetrics.CellSize.Height * _PrintInfo.Zoom)) + 20));
            }
            // Restores the cache colours changed above from the colour preferences. BlockFillBrush
            // is set to white above but is not restored here.
            if (false == _FlowChartDocument.DefaultPageSettings.Color)
            {
                App.PrefMgr[PrefType.Project].Prefix = @"Nano.FlowChart";
                _DrawingCache.GridPen.Color = App.PrefMgr[PrefType.Project].GetColor("GridLinesColor");
                _DrawingCache.DesignerBrush.Color = App.PrefMgr[PrefType.Project].GetColor("BackColor");
                _DrawingCache.BlockTextBrush.Color = App.PrefMgr[PrefType.Project].GetColor("BlockTextColor");
                _DrawingCache.BlockSelectedText = App.PrefMgr[PrefType.Project].GetColor("BlockSelectedTextColor");
                _DrawingCache.BlockEdgePen.Color = App.PrefMgr[PrefType.Project].GetColor("BlockBorder");
                _DrawingCache.LinePen.Color = App.PrefMgr[PrefType.Project].GetColor("ConnectingLinesColor");
                _DrawingCache.LinePenSelected.Color = App.PrefMgr[PrefType.Project].GetColor("ConnectingLinesSelectedColor");
                _DrawingCache.LineBrush.Color = App.PrefMgr[PrefType.Project].GetColor("ConnectingLinesColor");
            }
        }
        #endregion


        #region "Context Callbacks"

        #region "Locals Callback"
        private void mnuWindowLocals_Click(object sender, EventArgs e)
        {
        }
        #endregion

        #endregion


        #region "Cut / Copy / Paste"

        private void CCP_Cut()
        {
            CCP_SerializeSelection();
            // The selection is serialized before permanent blocks are checked. If the check fails,
            // the buffer already holds the selection, but nothing is deleted.
            if (!Selection_RemovePermanentBlocks(Resources.Resources.Error_Cut_SelectionHasPermanentBlock))
                return;

            // The element is then deleted as Delete deletes it, through the rung command that
            // relinks its neighbours, and only where Delete would be allowed.
            if (_Selection.BlockAddresses.Count == 1 && IsElementDeleteOK(_Selection.BlockAddresses[0]))
            {
                UI_DeleteRungElement(_Selection.BlockAddresses[0]);
                Selection_Clear();
            }
            _Flowchart.UpdateXRef();
        }


        private void CCP_Copy()
        {
            CCP_SerializeSelection();
            if (!Selection_RemovePermanentBlocks(Resources.Resources.Error_Copy_SelectionHasPermanentBlock))
                return;
            _Flowchart.UpdateXRef();
        }


        private bool CCP_Paste()
        {
            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.PasteEvent, string.Format("CCP_Paste in flowchart '{0}'!", _Flowchart.Name));
            Tracer.IndentEditEventsTrace();

            StringBuilder sbError = new StringBuilder();

            SortedList<int, InCellRouteAround> inCellReroutes = new SortedList<int, InCellRouteAround>();
            Rectangle bufferExtent = CCP_GetExtentOfPasteBuffer();

            // Get transform point.
            BlockAddress transformPoint = CCP_GetTopLeftPasteCorner();

            // #       1. Check for maximum integrity
            //  1.1 Will maximum blocks per flowchart or product be exceeded?

            int blockPasteItemCount = 0;
            foreach (PasteBuffer.PasteItem pasteItem in _PasteBuffer)
                if (pasteItem.ItemType == FlowChartObjectTypes.Block)
                    blockPasteItemCount++;

            // The project limit is tested first. Only one count error is reported even if both
            // limits are exceeded.
            if (_Project.BlockCount + blockPasteItemCount > Utilities.App.Product.MaxBlocksPerProject)
                sbError.AppendFormat(Resources.Resources.Error_BlockCountExceeded_Project, Utilities.App.Product.MaxBlocksPerProject);
            else if (_Flowchart.BlockCount + blockPasteItemCount > Utilities.App.Product.MaxBlocksPerChart)
                sbError.AppendFormat(Resources.Resources.Error_BlockCountExceeded_Flowchart, Utilities.App.Product.MaxBlocksPerChart);

            //  2.   Apply transform such that top left of paste rectangle is at current mouse position.
            //  a) get paste rectangle of cells. Dont forget cells could be overlapped by blocks.
            //  b) get transform from (a) to mouse location
            //  c) apply transform to all cells in paste group getting new address and extent Of cells
            //  d) test extent of cells to see if move would cross Limits.FirstRow or Limits.FirstCol or _Cells.lastRow + 1 or maxCol
            //  d) test cell grid for ability to accommodate new layout
            if (sbError.Length <= 0)
            {
                // The offset moves the buffer's top-left paste corner onto the mouse cell. The
                // same offset is applied to blocks, companions and notes.
                BlockAddress transform = new BlockAddress(_Mouse.Row - transformPoint.Row, _Mouse.Col - transformPoint.Col);

                // Apply transform point to transform all blocks to new location.
                foreach (PasteBuffer.PasteItem pasteItem in _PasteBuffer)
                {
                    PasteBuffer.BlockPasteItem bpi = pasteItem as PasteBuffer.BlockPasteItem;
                    if (bpi != null)
                    {
                        bpi.BlockPasteAddress = new BlockAddress(bpi.BlockAddress.Row + transform.Row, bpi.BlockAddress.Col + transform.Col);
                        
                        // A companion that was copied with the block moves by the same offset. One
                        // outside the buffer keeps its original address, so the link still points
                        // at the block that stayed put.
                        if (_PasteBuffer.HasBlock(bpi.CompanionBlockAddress,false))
                            bpi.CompanionBlockPasteAddress = new BlockAddress(bpi.CompanionBlockAddress.Row + transform.Row, bpi.CompanionBlockAddress.Col + transform.Col);
                        else
                            bpi.CompanionBlockPasteAddress = new BlockAddress(bpi.CompanionBlockAddress);
                    }
                }

                // Bounds check on the whole shifted buffer extent, not per block. For example, an
                // extent with Top = 3 and a transform row of -5 gives -2 and is rejected. Bottom
                // and Right are compared against the last valid index, MaxNumberRows - 1 and
                // NumberOfCols - 1.
                if ((transform.Row + bufferExtent.Top < 0) || (transform.Row + bufferExtent.Bottom > Utilities.App.Product.MaxNumberRows - 1) || (transform.Col + bufferExtent.Left < 0) || (transform.Col + bufferExtent.Right > LadderChartContainer.NumberOfCols - 1))
                {
                    sbError.AppendFormat(Resources.Resources.CCP_CantMoveReason5);
                    sbError.Append(Environment.NewLine);
                }

                if (sbError.Length <= 0)
                {
                    // Test Paste Items for errors - not interconnectivity but can't paste block onto itself.
                    foreach (PasteBuffer.PasteItem pasteItem in _PasteBuffer)
                    {
                        switch (pasteItem.ItemType)
                        {
                            case FlowChartObjectTypes.Block:
                                // A ladder element gets its rung and its rung links only from the
                                // rung commands (drop, replace, rung paste); a pasted block would
                                // have neither, so even a block whose cells are free is refused.
                                if (CCP_TestBlockDropability(EditOpTypes.Paste, (PasteBuffer.BlockPasteItem)pasteItem, null, sbError))
                                {
                                    PasteBuffer.BlockPasteItem bpi = (PasteBuffer.BlockPasteItem)pasteItem;
                                    sbError.AppendFormat(Resources.Resources.CCP_CantDropReason5_Paste, FCEUtil.BlockTitle(bpi.BlockType), ColumnNames.Items[bpi.BlockAddress.Col], bpi.BlockAddress.Row + Limits.FirstRow);
                                    sbError.Append(Environment.NewLine);
                                }
                                break;
                            case FlowChartObjectTypes.Connection:
                                CCP_TestForConnectorRoutability(EditOpTypes.Paste, (PasteBuffer.ConnectionPasteItem)pasteItem, sbError);
                                break;
                        }
                    }

                    if (sbError.Length <= 0)
                    {
                        int paste_flowchartObjectCount, paste_CommentCount;

                        // The second count, the connection count, is discarded; the undo label
                        // depends only on the block-type items and notes.
                        _PasteBuffer.PasteItemsCount(out paste_flowchartObjectCount, out _, out paste_CommentCount);

                        string undoLabel;
                        if (paste_flowchartObjectCount == 1 && paste_CommentCount == 0)
                            undoLabel = Resources.Resources.UnDo_Item_Block;
                        else if (paste_flowchartObjectCount > 1 && paste_CommentCount == 0)
                            undoLabel = Resources.Resources.UnDo_Item_Blocks;
                        else if (paste_flowchartObjectCount == 0 && paste_CommentCount == 1)
                            undoLabel = Resources.Resources.UnDo_Item_Note;
                        else if (paste_flowchartObjectCount == 0 && paste_CommentCount > 1)
                            undoLabel = Resources.Resources.UnDo_Item_Notes;
                        else
                            undoLabel = Resources.Resources.UnDo_Item_Selection;

                        // Everything between Start and Stop is a single undo step. An exception
                        // thrown below leaves the recording open.
                        _Recorder.Start(UndoRedo.RecorderOperationTypes.Paste, undoLabel);

                        // Do paste operation here since checked for blocks paste validity above and will error out if problems beyond ability of editor to fix with error thereby
                        foreach (PasteBuffer.PasteItem pasteItem in _PasteBuffer)
                        {
                            PasteBuffer.BlockPasteItem bpi = pasteItem as PasteBuffer.BlockPasteItem;
                            if (bpi != null)
                            {
                                // If pasting to rest of catalog block item, Expand the cell cache to accommodate, if needed.
                                // Create room for pasted blocks if need be.
                                Cell paste_cell = _Cells.GetCell(bpi.BlockPasteAddress);
                                if (paste_cell == null)
                                    throw new Exception("FrmLadderLogicEditor.CCP_Paste:  Internal Error - Tried to expand flowchart beyond product limits.");

                                // When the pasted block lands in the last two rows, the grid grows
                                // by two rows, capped at Product.MaxNumberRows, so bottom rung
                                // padding remains below the logic. A false return means the cap
                                // was already reached.
                                if (bpi.BlockPasteAddress.Row >= LadderChartContainer.NumberOfRows - 2)  // Assumes pasteData address fits in pasteRect fully - this is only 1 Cell because this is is rung padding at bottom of rung logic chart.
                                    if (!_Cells.ExpandArray(Math.Min(LadderChartContainer.NumberOfRows + 2, Utilities.App.Product.MaxNumberRows), LadderChartContainer.NumberOfCols))
                                        throw new Exception("FrmLadderLogicEditor.CCP_Paste: Internal Error - Tried to expand flowchart beyond product limits.");


                                BlockBase newBlock = Product_CreateBlock(bpi.BlockType);
                                newBlock.DAL_ID = _Flowchart.NextTempBlockID();
                                bpi.RestoreBlock(newBlock);
                                BlockAddress newBlockAddress = bpi.BlockPasteAddress;  // New overwritten BlockAddress with Paste Address.
                                newBlock.UpdateBlockText();
                                _Flowchart.AddBlock(newBlock, true);
                                _Cells[newBlockAddress].Block = newBlock;
                                _Cells[newBlockAddress].IsRootCell = true;

                                if (newBlock.Height > 1)
                                {
                                    // The cells below the root of a tall block point back to the
                                    // root cell. Any that are missing are created so each row of
                                    // the block has an owner.
                                    for (int row = 1; row < newBlock.Height; row++)
                                    {
                                        if (_Cells[newBlockAddress.Row + row, newBlockAddress.Col] == null) // Phantom - get the cells we don't know about
                                            _Cells[newBlockAddress.Row + row, newBlockAddress.Col] = new Cell(newBlockAddress.Row + row, newBlockAddress.Col);

                                        _Cells[newBlockAddress.Row + row, newBlockAddress.Col].Block = newBlock;
                                        _Cells[newBlockAddress.Row + row, newBlockAddress.Col].RootCell = _Cells[newBlockAddress];
                                        _Cells[newBlockAddress.Row + row, newBlockAddress.Col].IsRootCell = false;
                                    }
                                }

                                // Needed if block added to unused part of grid. Need to set location and size so that drawing can proceed.
                                Layout_CellText(_Cells[bpi.BlockPasteAddress]);

                                // Do undo step.
                                _Recorder.RecordBlockStep(UndoRedo.RecorderStepActions.Create, newBlock);
                            }
                        }

                        foreach (PasteBuffer.PasteItem pasteItem in _PasteBuffer)
                        {
                            if (pasteItem is PasteBuffer.ConnectionPasteItem)
                            {
                                PasteBuffer.ConnectionPasteItem connectionCopy = (PasteBuffer.ConnectionPasteItem)pasteItem;

                                PasteBuffer.BlockPasteItem source = _PasteBuffer.FindBlockItem(connectionCopy.SourceAddress,false);
                                BlockBase sourceBlock = _Cells[source.BlockPasteAddress].Block;

                                // The source lookup passes false and the destination lookup passes
                                // true for the second HasBlock/FindBlockItem argument. A
                                // destination outside the buffer yields null.
                                PasteBuffer.BlockPasteItem destination = _PasteBuffer.FindBlockItem(connectionCopy.DestAddress,true);
                                Anchors destAnchor = connectionCopy.DestAnchor;

                                BlockBase destinationBlockBase;
                                if (destination != null)
                                {
                                    destinationBlockBase = _Cells[destination.BlockPasteAddress].Block;
                                    destAnchor = connectionCopy.DestAnchor;
                                }
                                else
                                {
                                    destinationBlockBase = null;
                                    // A destination outside the buffer normally leaves the
                                    // connection unlinked with the default T01 anchor. It is
                                    // relinked only when pasting back into the source chart and
                                    // the configuration keeps connections when their connector is
                                    // deleted.
                                    destAnchor = Anchors.None;

                                    // If pasting back onto original flowchart that has destination block but not part of the paste data, then replace that connection.
                                    if (App.Config_DeleteConnectionWithConnector == false && _PasteBuffer.SourceFlowchart == FlowChart)
                                        destinationBlockBase = _Cells[connectionCopy.DestAddress].Block;
                                }

                                sourceBlock.UpdateConnection(connectionCopy.ConnectionType, destinationBlockBase, connectionCopy.SourceAnchor, destAnchor);

                                // Paste connector if exists as last thing. Don't paste if was copied from a nonconnected block.
                                if (destination != null && connectionCopy.RouteList != null)
                                {
                                    _InProcessLine = new List<Segment>();
                                    // The R02 pin sits on the bottom row of the source block, and
                                    // other pins sit on the middle row. For example, with Height 2
                                    // the offsets are 1 and 0.
                                    int pinOffset = (connectionCopy.SourceAnchor == Anchors.BottomCenter) ? sourceBlock.Height - 1 : (sourceBlock.Height - 1) / 2;

                                    // Added block height shift - because digital block is 2 cells high, pins should be at centerline of block or bottom, not bottom of root block.
                                    _InProcessSegmentStart.Address = new BlockAddress(source.BlockPasteAddress.Row + pinOffset, source.BlockPasteAddress.Col);
                                    _InProcessSegmentStart.Anchor = connectionCopy.SourceAnchor;
                                    _InProcessSegmentStart.Origin = true;  // Replacing ...

                                    foreach (Directions d in connectionCopy.RouteList)
                                    {
                                        _Direction = d;
                                        IPL_ExtendbyOne(false, false, false, false, false);
                                    }

                                    if (connectionCopy.LineType == LineTypes.Normal)  // This is because INPL_ExtendByOne default for lines is Rectilinear and must redo for simple line.
                                    {
                                        foreach (Segment seg in _FCEConnectors[_FCEConnectors.LastConnectorID])
                                            seg.Type = LineTypes.Normal;
                                    }

                                    _Recorder.RecordConnectorStep(UndoRedo.RecorderStepActions.Create, _FCEConnectors.LastConnectorID, false);
                                }
                            }
                        }

                        // Now paste the notes in the buffer.
                        foreach (PasteBuffer.PasteItem pasteItem in _PasteBuffer)
                        {
                            if (pasteItem is PasteBuffer.NotePasteItem)
                            {
                                PasteBuffer.NotePasteItem notePasteItem = (PasteBuffer.NotePasteItem)pasteItem;

                                Note note = new Note();
                                note.Address = new BlockAddress(notePasteItem.Address.Row + transform.Row, notePasteItem.Address.Col + transform.Col);
                                note.ChangesMade = true;
                                note.DAL_ID = -1;  // New.
                                note.Border = notePasteItem.Border;
                                note.NoteAlignment = notePasteItem.NoteAlignment;
                                note.Font = notePasteItem.Font;
                                note.Text = notePasteItem.Text;
                                note.LayoutRect = notePasteItem.LayoutRect;
                                note.ID = _Flowchart.NextNoteID();

                                // setting ID so cant use _Flowchart.AddNote
                                _Flowchart.Notes.Add(note.ID, note);
                                Cell paste_cell = _Cells.GetCell(note.Address);
                                if (paste_cell == null)
                                    throw new Exception("FrmLadderLogicEditor.CCP_Paste:  Internal Error - Tried to expand flowchart beyond product limits.");

                                paste_cell.Notes.Add(note.ID, Layout_Note(note));

                                _Recorder.RecordNoteStep(UndoRedo.RecorderStepActions.Create, note.ID, note);
                            }
                        }

                        // Paste addresses are cleared on both success and failure, so a later
                        // paste recomputes them from the buffer.
                        _PasteBuffer.ResetPasteAddresses();
                        _Recorder.Stop();
                        ResetAllVerticals();
                        Invalidate(RedrawModes.All);
                        EditMenuItemEnable(false, EditMenuItems.Cut | EditMenuItems.Copy);
                        OnStatusChanged(Resources.Resources.Status_PasteComplete);
                        ValidateEditorState(_Errors);
                        Tracer.UnIndentEditEventsTrace();
                        _Flowchart.UpdateXRef();
                        return true;
                    }
                }
            }

            _PasteBuffer.ResetPasteAddresses();
            // Every failure path above ends its message with Environment.NewLine, so this trims
            // that last break before display; it relies on sbError being non-empty here, since
            // every route that reaches this point has appended at least one error.
            sbError.Length = sbError.Length - Environment.NewLine.Length;
            MessageBox.Show(Resources.Resources.CCP_CantPasteHeader + Environment.NewLine + sbError.ToString(), Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            // After a failed paste, any partly built line and the drawing mode are reset, so the
            // grid does not stay mid-route.
            _InProcessSegmentStart = new SegmentPoint();
            _InProcessSegmentStart.Anchor = Anchors.None;
            _InProcessLine = new List<Segment>();
            _GridMode = GridModes.Drawing;
            _CursorType = CursorTypes.Default;
            this.Cursor = Cursors.Default;

            ValidateEditorState(_Errors);
            Tracer.UnIndentEditEventsTrace();
            _Flowchart.UpdateXRef();
            return false;
        }

        private bool CCP_PasteRung(int targetRow, NanoProject.UI.PasteBuffer.RungPasteItem rungPasteItem)
        {
            if (_Flowchart.Type != ChartTypes.LadderChart)
                return false;

            _Recorder.Start(UndoRedo.RecorderOperationTypes.Paste, Resources.Resources.UnDo_Item_Rung);


            Rung rung = new Rung(_Flowchart);
            rung.FirstRow = targetRow;
            // LastRow is inclusive. For example, a 3-row rung pasted at row 10 spans rows 10 to
            // 12.
            rung.LastRow = targetRow + rungPasteItem.Height - 1;

            foreach (PasteBuffer.BlockPasteItem bpi in rungPasteItem.BlockPasteItems)
            {
                // RungEnd items are skipped because the new Rung supplies its own RungEnd, which
                // connections map onto by address below.
                if (bpi.BlockType == BlockTypes.RungEnd)
                    continue;

                BlockBase newBlock = Product_CreateBlock(bpi.BlockType);
                newBlock.DAL_ID = _Flowchart.NextTempBlockID();
                bpi.RestoreBlock(newBlock);

                // Check for known special since add block made some assumptions.
                if (bpi == rungPasteItem.FirstContact)
                    rung.FirstContact = newBlock as ContactBlock;

                // Not likely a copy of a rung will have a coil, but this is just in case.
                if (bpi == rungPasteItem.FirstCoil)
                    rung.FirstCoil = newBlock as CoilBlock;

                // pasteItem.BlockAddress is address of block to place at given row and col

                int blockHeight = bpi.BlockAddress.Row - rungPasteItem.FirstRow; // Zero based.
                newBlock.Row = rung.FirstRow + blockHeight;
                newBlock.Col = bpi.BlockAddress.Col;

                rung.AddBlock(newBlock);
            }

            foreach (PasteBuffer.ConnectionPasteItem connectionPasteItem in rungPasteItem.ConnectionPasteItems)
            {
                int sourceRowOffset = 0;
                BlockAddress rungSourceAddress = new BlockAddress();
                sourceRowOffset = connectionPasteItem.SourceAddress.Row - rungPasteItem.FirstRow; // Relative to 0
                rungSourceAddress.Row = rung.FirstRow + sourceRowOffset;
                rungSourceAddress.Col = connectionPasteItem.SourceAddress.Col;

                // Connections whose source is the rung end are not rebuilt.
                if (rungSourceAddress != rung.RungEnd.Address)
                {
                    BlockBase sourceBlock = rung.FindBlock(rungSourceAddress);
                    int destRowOffset = connectionPasteItem.DestAddress.Row - rungPasteItem.FirstRow; // Relative to 0
                    BlockAddress destAddress = new BlockAddress();
                    destAddress.Row = rung.FirstRow + destRowOffset;
                    destAddress.Col = connectionPasteItem.DestAddress.Col;

                    BlockBase destBlock = null;
                    if (destAddress == rung.RungEnd.Address)
                        destBlock = rung.RungEnd;
                    else
                        destBlock = rung.FindBlock(destAddress);

                    sourceBlock.UpdateConnection(connectionPasteItem.ConnectionType, destBlock);
                }
            }

            // The rung is inserted into the grid before block text is laid out, since
            // Layout_CellText reads cells at the blocks' new addresses.
            LDE_InsertRung(targetRow, rung);

            _PasteBuffer.ResetPasteAddresses();
            _Recorder.Stop();
            ResetAllVerticals();

            foreach (BlockBase block in rung.Blocks)
            {
                block.UpdateBlockText();
                if (block != rung.RungEnd)
                {
                    Cell cell = _Cells[block.Address];
                    Layout_CellText(cell);
                }
            }
            Invalidate(RedrawModes.All);
            EditMenuItemEnable(false, EditMenuItems.Cut | EditMenuItems.Copy);
            OnStatusChanged(Resources.Resources.Status_PasteComplete);
            ValidateEditorState(_Errors);
            Tracer.UnIndentEditEventsTrace();
            _Flowchart.UpdateXRef();
            return true;
        }
        #endregion
    }
}
