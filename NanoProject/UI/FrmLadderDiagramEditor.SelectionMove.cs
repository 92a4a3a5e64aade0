/*
 * Moves the current selection of blocks, connections and notes to a new place in the ladder grid
 * by a row/column offset taken from the mouse drag. CCP_Move first copies the selection into the
 * shared _PasteBuffer through CCP_SerializeSelection and measures the buffer's extent. It then
 * turns the mouse position into an offset, checks bounds and whether each item can be dropped, and
 * inside one undo recording deletes the originals. After that it recreates blocks, inner
 * connections, connections that cross the selection border, and notes at the shifted addresses.
 * The helper methods turn a connector's segments into a direction list, compute the buffer's
 * corner and extent, and find the connector that starts at a block's anchor cell. For tall blocks
 * that cell is the bottom row for BottomCenter and the middle row for other anchors.
 */
using NanoProject.Blocks;
using NanoProject.UI.AutoRouteNS;
using NanoProject.UI.LogicEditor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using Utilities;

namespace NanoProject.UI
{
    public sealed partial class FrmLadderDiagramEditor : LogicEditor.FrmLogicEditorBase
    {
        /// <summary>
        /// Returns true only when the move was applied. It returns false when permanent blocks
        /// cannot be removed from the selection, when nothing is selected, when the drop offset is
        /// zero, or when validation collects any reason (a message box is shown in that case).
        /// _Mouse.Row/Col is the drop target and _Mouse.DragStart the drag origin.
        /// </summary>
        private bool CCP_Move()
        {
            // The cut error text is passed to Selection_RemovePermanentBlocks; a false result
            // stops the move before any tracing or paste-buffer work.
            if (!Selection_RemovePermanentBlocks(Resources.Resources.Error_Cut_SelectionHasPermanentBlock))
                return false;

            // A selection needs at least one block or one note to be moved; connections alone do
            // not count.
            if (!_Selection.HasAnyBlocks(_Cells) && !_Selection.HasAnyNotes(_Cells))
                return false;

            try
            {
                Tracer.TraceEditEvent(System.Diagnostics.TraceEventType.Verbose, EditEventID.MoveEvent, string.Format("CCP_Move in flowchart '{0}'!", _Flowchart.Name));
                // The indent is undone by UnIndentEditEventsTrace on both the success path and the
                // error-message path below.
                Tracer.IndentEditEventsTrace();

                // Each refusal reason is appended here followed by a newline. A non-empty buffer
                // is the only signal used to refuse the move.
                StringBuilder errorBuffer = new StringBuilder();
                SortedList<int, LogicEditor.InCellRouteAround> inCellRouteArounds = new SortedList<int, LogicEditor.InCellRouteAround>();
                // The selection's connector IDs are read before any change to the grid and are
                // handed to CCP_TestBlockDropability for every block item.
                List<int> connectorIDs = _Selection.ConnectorIDs;
                // Fills _PasteBuffer with items at their original addresses; the passes below read
                // those items and stamp destination addresses onto them.
                CCP_SerializeSelection();

                // Left/Top are the smallest column/row and Right/Bottom the largest column/row
                // covered by the buffer, as built by CCP_GetExtentOfPasteBuffer.
                Rectangle ext = CCP_GetExtentOfPasteBuffer();
                BlockAddress topLeftPasteCorner = CCP_GetTopLeftPasteCorner();

                // the following adjustment is for instances where the paste buffer contains
                // notes, which periodically have a fractional row that hangs off the scene
                // both top-left and bottom-right
                if (_Mouse.DragStart.Row != ext.Top || _Mouse.DragStart.Col != ext.Left)
                {
                    // Both branches shift the target by the same signed difference. For
                    // example, with DragStart.Row 5 and ext.Top 3 the mouse moves
                    // up 2; with DragStart.Row 2 and ext.Top 3 the mouse moves down 1. After
                    // this, DragStart equals the extent's top-left, so deltaMove is measured from
                    // the buffer's own corner.
                    if (_Mouse.DragStart.Row > ext.Top)
                        _Mouse.Row = _Mouse.Row - (_Mouse.DragStart.Row - ext.Top);
                    else
                        _Mouse.Row = _Mouse.Row - (_Mouse.DragStart.Row - ext.Top);

                    if (_Mouse.DragStart.Col > ext.Left)
                        _Mouse.Col = _Mouse.Col - (_Mouse.DragStart.Col - ext.Left);
                    else
                        _Mouse.Col = _Mouse.Col - (_Mouse.DragStart.Col - ext.Left);

                    _Mouse.DragStart = new BlockAddress(ext.Top, ext.Left);
                }

                // The offset is the target cell minus the buffer's top-left. For example, with
                // ext.Top 3, ext.Left 4 and the mouse at row 7, column 4, deltaMove is (4, 0), so
                // everything moves down four rows.
                BlockAddress deltaMove = new BlockAddress(_Mouse.Row - ext.Top, _Mouse.Col - ext.Left);

                // If the delta is zero then it means the user has dragged the 
                // items and released it at the same location.
                if(_Mouse.DragStart != BlockAddress.None && deltaMove.Row == 0 &&
                    deltaMove.Col == 0)
                {
                    return false;
                }

                // First pass: each block item gets its destination, original address plus offset.
                // A companion block that is also in the buffer moves by the same offset; a
                // companion outside the buffer keeps its original address because it is not moved.
                foreach (PasteBuffer.PasteItem item in _PasteBuffer)
                {
                    if (item is PasteBuffer.BlockPasteItem)
                    {
                        PasteBuffer.BlockPasteItem blockItem = (PasteBuffer.BlockPasteItem)item;

                        blockItem.BlockPasteAddress = new BlockAddress(blockItem.BlockAddress.Row + deltaMove.Row,
                                                                     blockItem.BlockAddress.Col + deltaMove.Col);

                        if (_PasteBuffer.HasBlock(blockItem.CompanionBlockAddress, false))
                        {
                            blockItem.CompanionBlockPasteAddress = new BlockAddress(blockItem.CompanionBlockAddress.Row + deltaMove.Row,
                                                                                    blockItem.CompanionBlockAddress.Col + deltaMove.Col);
                        }
                        else
                        {
                            blockItem.CompanionBlockPasteAddress = new BlockAddress(blockItem.CompanionBlockAddress);
                        }
                    }
                }

                // The shifted extent must stay within rows 0..MaxNumberRows-1 and columns
                // 0..NumberOfCols-1. For example, with ext.Bottom 10, deltaMove.Row 5 and
                // MaxNumberRows 12, 15 > 11 adds the out-of-bounds reason.
                if ((deltaMove.Row + ext.Top < 0) || ((deltaMove.Row + ext.Bottom) > Utilities.App.Product.MaxNumberRows - 1) ||
                    (deltaMove.Col + ext.Left < 0) || ((deltaMove.Col + ext.Right) > LadderChartContainer.NumberOfCols - 1))
                {
                    errorBuffer.AppendFormat(Resources.Resources.CCP_CantMoveReason5, new object[0]);
                    errorBuffer.Append(Environment.NewLine);
                }

                // Per-item drop tests run only when the bounds check passed, so an out-of-range
                // move reports that single reason.
                if (errorBuffer.Length <= 0)
                {
                    // check to see if we are going to fail in dropping blocks in any of the init pass or dropping pass
                    foreach (PasteBuffer.PasteItem item in _PasteBuffer)
                    {
                        if (item is PasteBuffer.BlockPasteItem)
                        {
                            PasteBuffer.BlockPasteItem blockItem = (PasteBuffer.BlockPasteItem)item;
                            // Both test methods append any reason they find to errorBuffer; the
                            // grid is not changed while testing.
                            CCP_TestBlockDropability(EditOpTypes.Move, blockItem, connectorIDs, errorBuffer);
                        }
                        else if (item is PasteBuffer.ConnectionPasteItem)
                        {
                            PasteBuffer.ConnectionPasteItem connItem = (PasteBuffer.ConnectionPasteItem)item;
                            CCP_TestForConnectorRoutability(EditOpTypes.Move, connItem, errorBuffer);
                        }
                    }

                    if (errorBuffer.Length <= 0)
                    {
                        // The counts only choose the undo label: one block alone gives Block, two
                        // or more blocks give Blocks, notes alone give Note or Notes, and any mix
                        // of blocks and notes gives Selection.
                        int blockCount, connCount, noteCount;
                        _PasteBuffer.PasteItemsCount(out blockCount, out connCount, out noteCount);

                        string undoItem;
                        if (blockCount == 1 && noteCount == 0)
                            undoItem = Resources.Resources.UnDo_Item_Block;
                        else if (blockCount > 1 && noteCount == 0)
                            undoItem = Resources.Resources.UnDo_Item_Blocks;
                        else if (blockCount == 0 && noteCount == 1)
                            undoItem = Resources.Resources.UnDo_Item_Note;
                        else if (blockCount == 0 && noteCount > 1)
                            undoItem = Resources.Resources.UnDo_Item_Notes;
                        else
                            undoItem = Resources.Resources.UnDo_Item_Selection;

                        // Every step up to _Recorder.Stop is recorded under this one Move
                        // operation, so a single undo reverts the delete and all the recreations
                        // together.
                        _Recorder.Start(UndoRedo.RecorderOperationTypes.Move, undoItem);

                        // Connections that cross the selection border are gathered from the whole
                        // grid before Selection_Delete runs, while the original blocks and
                        // connectors are still in their cells to be read.
                        List<PasteBuffer.ConnectionPasteItem> neoBuffer = new List<PasteBuffer.ConnectionPasteItem>();
                        for (int row = 0; row < LadderChartContainer.NumberOfRows; row++)
                            for (int col = 0; col < LadderChartContainer.NumberOfCols; col++)
                            {
                                if (_Cells.ContainsRootBlock(row, col))
                                {
                                    BlockBase block = _Cells[row, col].Block;
                                    foreach (Connection conn in block.Connections)
                                        if (conn.DestBlock != null)
                                        {
                                            // The connector starts on the block's bottom row for
                                            // BottomCenter/BlockBottom anchors and on its middle
                                            // row otherwise. For a block of height 3 that is row
                                            // +2 or +1; for height 4 it is row +3 or +1 because of
                                            // integer division.
                                            BlockAddress pasteBoardAnchor = block.Address;
                                            if (conn.SourceAnchor == Anchors.BottomCenter || conn.SourceAnchor == Anchors.BlockBottom)
                                                pasteBoardAnchor.Row = pasteBoardAnchor.Row + (block.Height - 1);
                                            else
                                                pasteBoardAnchor.Row = pasteBoardAnchor.Row + (block.Height - 1) / 2;

                                            LogicEditor.FCEConnector connector = _FCEConnectors.GetConnector(new SegmentPoint(true, false, conn.SourceAnchor, pasteBoardAnchor));

                                            // A null result means that end of the connection is
                                            // not part of the selection.
                                            PasteBuffer.BlockPasteItem orgBlockPasteItem = _PasteBuffer.FindBlockItem(block.Address, true);
                                            PasteBuffer.BlockPasteItem destBlockPasteItem = null;
                                            if (conn.DestBlock != null)
                                                destBlockPasteItem = _PasteBuffer.FindBlockItem(conn.DestBlock.Address, true);

                                            // Source outside and destination inside: the source
                                            // stays where it is and the destination becomes the
                                            // moved block's paste address. Connections with both
                                            // ends inside or both ends outside add nothing here;
                                            // inner ones are already in the paste buffer.
                                            if (orgBlockPasteItem == null && destBlockPasteItem != null)
                                            {
                                                RouteList routeList = null;
                                                if (connector != null)
                                                    routeList = connector.GetRouteList();

                                                PasteBuffer.ConnectionPasteItem connItem
                                                    = new PasteBuffer.ConnectionPasteItem(block.Address, destBlockPasteItem.BlockPasteAddress,
                                                                                          conn.Type, LineTypes.None,
                                                                                          conn.SourceAnchor, conn.DestAnchor,
                                                                                          conn.OneScanWait, routeList);
                                                neoBuffer.Add(connItem);
                                            }
                                            else if (orgBlockPasteItem != null && destBlockPasteItem == null)
                                            {
                                                // Source inside and destination outside: the source
                                                // anchor cell is shifted by the offset, and the
                                                // destination keeps its current address.
                                                BlockAddress neoOrgAddress = new BlockAddress(pasteBoardAnchor.Row + deltaMove.Row, pasteBoardAnchor.Col + deltaMove.Col);
                                                RouteList routeList = null;
                                                if (connector != null)
                                                    routeList = connector.GetRouteList();

                                                PasteBuffer.ConnectionPasteItem connItem
                                                    = new PasteBuffer.ConnectionPasteItem(neoOrgAddress, conn.DestBlock.Address,
                                                                                          conn.Type, LineTypes.None,
                                                                                          conn.SourceAnchor, conn.DestAnchor,
                                                                                          conn.OneScanWait, routeList);
                                                neoBuffer.Add(connItem);
                                            }
                                        }
                                }
                            }

                        _Recorder.RecordNoOpStep(UndoRedo.RecorderStepActions.NoOp, "*** Delete Selection ***");
                        // Deletes the original selection as part of the Move recording, which
                        // frees the cells before anything is dropped at the new addresses.
                        Selection_Delete(EditOpTypes.Move, true, false);
                        _Recorder.RecordNoOpStep(UndoRedo.RecorderStepActions.NoOp, "*** Paste Selection ***");

                        _Recorder.RecordNoOpStep(UndoRedo.RecorderStepActions.NoOp, "*** Drop Blocks ***");
                        // Drop pass: recreates each block item at its BlockPasteAddress;
                        // connections and notes are handled in later passes, once all blocks
                        // exist.
                        foreach (PasteBuffer.PasteItem item in _PasteBuffer)
                        {
                            if (item is PasteBuffer.BlockPasteItem)
                            {
                                PasteBuffer.BlockPasteItem blockItem = (PasteBuffer.BlockPasteItem)item;

                                // A missing cell at the destination raises an exception. The
                                // finally block still clears the paste buffer, but the recording
                                // and trace indent opened above are not closed on this path.
                                LogicEditor.Cell tempCell = _Cells.GetCell(blockItem.BlockPasteAddress);
                                if (tempCell == null)
                                    throw new Exception("FrmLadderLogicEditor.CCP_Move:  Internal Error - Tried to expand flowchart beyond product limits.");

                                // A landing row within the last two rows grows the grid by two
                                // rows, capped at MaxNumberRows. Failing to grow throws.
                                if (blockItem.BlockPasteAddress.Row >= LadderChartContainer.NumberOfRows - 2)
                                    if (!_Cells.ExpandArray(Math.Min(LadderChartContainer.NumberOfRows + 2, Utilities.App.Product.MaxNumberRows), LadderChartContainer.NumberOfCols))
                                        throw new Exception("FrmLadderLogicEditor.CCP_Move: Internal Error - Tried to expand flowchart beyond product limits.");

                                // The new block is a fresh instance of the stored type, gets a
                                // temporary ID from the flowchart, and then takes its properties
                                // back from the paste item.
                                BlockBase neoBlock = Product_CreateBlock(blockItem.BlockType);
                                neoBlock.DAL_ID = _Flowchart.NextTempBlockID();
                                blockItem.RestoreBlock(neoBlock);
                                BlockAddress neoAddress = blockItem.BlockPasteAddress;
                                neoBlock.UpdateBlockText();

                                _Flowchart.AddBlock(neoBlock, true);

                                //
                                // the addition of blocks wipes out the segments in cells
                                // under the new blocks, so now we have to layoutover these
                                // cells back the way their routing was before the paste
                                //

                                //
                                // first draw the block in the cell
                                //
                                _Cells[neoAddress].Block = neoBlock;
                                _Cells[neoAddress].IsRootCell = true;
                                // A block taller than one row fills Height consecutive rows of its
                                // column. Each lower cell points back to the root cell through
                                // RootCell and is created if it is missing. For example, height 3
                                // at row 5 also fills rows 6 and 7.
                                if (neoBlock.Height > 1)
                                {
                                    for (int i = 1; i < neoBlock.Height; i++)
                                    {
                                        if (_Cells[neoAddress.Row + i, neoAddress.Col] == null)
                                            _Cells[neoAddress.Row + i, neoAddress.Col] = new Cell(neoAddress.Row + i, neoAddress.Col);

                                        _Cells[neoAddress.Row + i, neoAddress.Col].Block = neoBlock;
                                        _Cells[neoAddress.Row + i, neoAddress.Col].RootCell = _Cells[neoAddress];
                                        _Cells[neoAddress.Row + i, neoAddress.Col].IsRootCell = false;
                                    }
                                }

                                // Cell text is laid out only after the block is attached to its
                                // root cell.
                                Layout_CellText(_Cells[blockItem.BlockPasteAddress]);

                                // The creation is recorded after the block is placed so undo can
                                // remove it.
                                _Recorder.RecordBlockStep(UndoRedo.RecorderStepActions.Create, neoBlock);

                                //
                                // and service all the routing that was in and around the cells
                                //
                                List<LogicEditor.InCellRouteAround> orgInCellInformation = new List<LogicEditor.InCellRouteAround>();

                                foreach (KeyValuePair<int, LogicEditor.InCellRouteAround> itemInCell in inCellRouteArounds)
                                    orgInCellInformation.Add(itemInCell.Value);

                                if (orgInCellInformation.Count > 0)
                                    IPL_ApplyInCellRouteAround(_Cells[neoAddress], orgInCellInformation, false);
                            }
                        }

                        // Inner-connection pass: each ConnectionPasteItem's source is looked up by
                        // its original address, and orgItem.BlockPasteAddress then gives the newly
                        // dropped block.
                        _Recorder.RecordNoOpStep(UndoRedo.RecorderStepActions.NoOp, "*** Restore Inner Connections ***");
                        foreach (PasteBuffer.PasteItem item in _PasteBuffer)
                        {
                            if (item is PasteBuffer.ConnectionPasteItem)
                            {
                                PasteBuffer.ConnectionPasteItem connItem = (PasteBuffer.ConnectionPasteItem)item;
                                PasteBuffer.BlockPasteItem orgItem = _PasteBuffer.FindBlockItem(connItem.SourceAddress, false);
                                BlockBase orgBlock = _Cells[orgItem.BlockPasteAddress].Block;
                                Connection conn = null;
                                // Maps the stored type to the new block's existing Out, Yes or No
                                // connection; any other type throws.
                                if (connItem.ConnectionType == ConnectionTypes.Out)
                                    conn = orgBlock.Connections.Find(Connections.OutConnection);
                                else if (connItem.ConnectionType == ConnectionTypes.Yes)
                                    conn = orgBlock.Connections.Find(Connections.YesConnection);
                                else if (connItem.ConnectionType == ConnectionTypes.No)
                                    conn = orgBlock.Connections.Find(Connections.NoConnection);
                                else
                                    throw new Exception("FrmLadderLogicEditor.CCP_Move: Invalid connection type in paste buffer!");

                                // The change is recorded before the connection is modified, so
                                // undo captures its earlier state.
                                _Recorder.RecordConnectionStep(UndoRedo.RecorderStepActions.Change, orgBlock, conn);

                                PasteBuffer.BlockPasteItem destItem = _PasteBuffer.FindBlockItem(connItem.DestAddress, true);
                                // When the destination was also moved, the connection points to
                                // the newly dropped destination and its stored route is redrawn.
                                // Otherwise the else branch below applies the stored anchors to
                                // the current destination.
                                if (destItem != null)
                                {
                                    conn.DestBlock = _Cells[destItem.BlockPasteAddress].Block;
                                    conn.DestAnchor = connItem.DestAnchor;

                                    if (connItem.RouteList != null)
                                    {
                                        // Replay starts a fresh in-process line at the new source
                                        // block, on the same bottom-or-middle row rule used above,
                                        // marked as the connector origin. Each stored direction is
                                        // then fed to IPL_ExtendbyOne one cell at a time.
                                        _InProcessLine = new List<LogicEditor.Segment>();
                                        _InProcessSegmentStart.Address = new BlockAddress(orgItem.BlockPasteAddress);

                                        if (conn.SourceAnchor == Anchors.BottomCenter || conn.SourceAnchor == Anchors.BlockBottom)
                                            _InProcessSegmentStart.Row += orgBlock.Height - 1;
                                        else
                                            _InProcessSegmentStart.Row += (orgBlock.Height - 1) / 2;

                                        _InProcessSegmentStart.Anchor = connItem.SourceAnchor;
                                        _InProcessSegmentStart.Origin = true;

                                        foreach (Directions direction in connItem.RouteList)
                                        {
                                            _Direction = direction;

                                            // call the core section of 'IPL_ExtendbyOne'
                                            IPL_ExtendbyOne(false, false, false, false, false);
                                            // The first routing error stops the replay; the
                                            // remaining directions are not applied.
                                            if (_IPLError)
                                                break;
                                        }

                                        // On success a DoLoop line type is copied onto every
                                        // segment of the newly created connector, and the
                                        // connector is recorded. On failure the partial line is
                                        // reset and the destination anchor is cleared.
                                        if (_IPLError == false)
                                        {
                                            if (connItem.LineType == LineTypes.DoLoop)
                                                foreach (LogicEditor.Segment seg in _FCEConnectors[_FCEConnectors.LastConnectorID])
                                                    seg.Type = LineTypes.DoLoop;

                                            _Recorder.RecordConnectorStep(UndoRedo.RecorderStepActions.Create, _FCEConnectors.LastConnectorID, false);

                                        }
                                        else
                                        {
                                            IPL_Reset();
                                            conn.DestAnchor = Anchors.None;
                                        }
                                    } // if (connItem.Route != null)
                                }
                                else
                                {
                                    // The destination is not in the buffer: the connection keeps
                                    // its current DestBlock and takes the stored type and anchors.
                                    orgBlock.UpdateConnection(connItem.ConnectionType, conn.DestBlock, connItem.SourceAnchor, connItem.DestAnchor);
                                }
                            }
                        }

                        // Cross-border pass: the addresses in neoBuffer already reflect the offset
                        // on whichever end moved, so both blocks are read straight from the cells.
                        _Recorder.RecordNoOpStep(UndoRedo.RecorderStepActions.NoOp, "*** Update cross-boarder connections/connectors ***");
                        foreach (PasteBuffer.ConnectionPasteItem connItem in neoBuffer)
                        {
                            BlockBase orgBlock = _Cells[connItem.SourceAddress].Block;
                            BlockBase destBlock = _Cells[connItem.DestAddress].Block;

                            // Looks up the source block's connection of the stored type; the
                            // stored source anchor, destination, destination anchor and one-scan
                            // wait are then copied onto it.
                            Connection conn = orgBlock.Connections.FindConnection(connItem.ConnectionType);

                            conn.SourceAnchor = connItem.SourceAnchor;
                            conn.DestAnchor = connItem.DestAnchor;
                            conn.DestBlock = destBlock;
                            conn.OneScanWait = connItem.OneScanWait;
                            conn.DestAnchor = Anchors.None;

                            _Recorder.RecordConnectionStep(UndoRedo.RecorderStepActions.Create, orgBlock, conn);

                            // The stored route only signals that a connector existed; the path
                            // itself is computed fresh by IPL_AutoRoute between the new endpoints.
                            if (connItem.RouteList != null)
                            {
                                int connectorCount = _FCEConnectors.Count;

                                // The route starts on the bottom row for bottom anchors. For
                                // right-side anchors it starts on the middle row, and the anchor
                                // is chosen by height parity: even heights use
                                // BlockRightBottomSide and odd heights BlockRightSide. For
                                // example, height 2 gives row +0 and BlockRightBottomSide.
                                BlockAddress orgAddress = orgBlock.Address;
                                if (conn.SourceAnchor == Anchors.BottomCenter || conn.SourceAnchor == Anchors.BlockBottom)
                                    orgAddress.Row = orgAddress.Row + (orgBlock.Height - 1);
                                else if (conn.SourceAnchor == Anchors.BlockRightSide || conn.SourceAnchor == Anchors.BlockRightBottomSide)
                                {
                                    orgAddress.Row = orgAddress.Row + (orgBlock.Height - 1) / 2;
                                    conn.SourceAnchor = (orgBlock.Height % 2 == 0) ? Anchors.BlockRightBottomSide : Anchors.BlockRightSide;
                                }

                                IPL_AutoRoute(new FlowChartPoint(orgAddress, conn.SourceAnchor), new FlowChartPoint(connItem.DestAddress, connItem.DestAnchor), false, false, true, false);

                                // A connector step is recorded only when autorouting added exactly
                                // one connector; otherwise the connection keeps no connector in
                                // the recording.
                                if (_FCEConnectors.Count == connectorCount + 1)
                                    _Recorder.RecordConnectorStep(UndoRedo.RecorderStepActions.Create, _FCEConnectors.LastConnectorID, false);
                            }
                        }

                        _Recorder.RecordNoOpStep(UndoRedo.RecorderStepActions.NoOp, "*** Drop Notes ***");
                        // Notes pass: each note is created anew at its original address plus the
                        // offset, with a new ID from NextNoteID and DAL_ID -1. Border, alignment,
                        // font, text and layout size are copied, and the in-cell position is taken
                        // from _Mouse.CellRelative.
                        foreach (PasteBuffer.PasteItem item in _PasteBuffer)
                        {
                            if (item is PasteBuffer.NotePasteItem)
                            {
                                PasteBuffer.NotePasteItem noteItem = (PasteBuffer.NotePasteItem)item;

                                Note neoNote = new Note();

                                float x = DrawingMetrics.CellSize.Width * LadderChartContainer.Zoom.sx, y = DrawingMetrics.CellSize.Height * LadderChartContainer.Zoom.sy;
                                RectangleF noteLayout = new RectangleF(new PointF((noteItem.Address.Col - LadderChartContainer.HorizontalScrollBar.ColumnValue) * x,
                                                                                  (noteItem.Address.Row - LadderChartContainer.VerticalScrollBar.RowValue) * y),
                                                                       new SizeF(x, y));

                                neoNote.Address = new BlockAddress(noteItem.Address.Row + deltaMove.Row, noteItem.Address.Col + deltaMove.Col);
                                neoNote.ChangesMade = true;
                                neoNote.DAL_ID = -1;
                                neoNote.Border = noteItem.Border;
                                neoNote.NoteAlignment = noteItem.NoteAlignment;
                                neoNote.Font = noteItem.Font;
                                neoNote.Text = noteItem.Text;

                                neoNote.LayoutRect.Height = noteItem.LayoutRect.Height;
                                neoNote.LayoutRect.Width = noteItem.LayoutRect.Width;
                                neoNote.LayoutRect.X = _Mouse.CellRelative.X;
                                neoNote.LayoutRect.Y = _Mouse.CellRelative.Y;

                                neoNote.ID = _Flowchart.NextNoteID();
                                // The note is stored both in the flowchart's Notes and in its
                                // cell's Notes under the same ID, so both lookups must stay in
                                // step.
                                _Flowchart.Notes.Add(neoNote.ID, neoNote);

                                LogicEditor.Cell neoCell = _Cells.GetCell(neoNote.Address);
                                if (neoCell == null)
                                    // we are now throwing an exception because if the cell is null, then it was not expanded to
                                    // accommodate the new cell.  This will allow for contracting ladders during dragging WYSIWYG
                                    throw new Exception("FrmLadderLogicEditor.CCP_Move:  Internal Error - Tried to expand flowchart beyond product limits.");
                                // The cell keeps the result of Layout_Note for drawing, keyed by
                                // the note ID.
                                neoCell.Notes.Add(neoNote.ID, Layout_Note(neoNote));

                                _Recorder.RecordNoteStep(UndoRedo.RecorderStepActions.Create, neoNote.ID, neoNote);
                            }
                        }

                        // Closes the Move recording, then validates and refreshes the editor:
                        // verticals are reset, everything is redrawn, Cut/Copy are disabled, the
                        // status is set and the cross-reference is updated.
                        _Recorder.Stop();

                        ValidateEditorState(_Errors);

                        Tracer.UnIndentEditEventsTrace();
                        ResetAllVerticals();
                        Invalidate(RedrawModes.All);
                        EditMenuItemEnable(false, EditMenuItems.Cut | EditMenuItems.Copy);
                        OnStatusChanged(Resources.Resources.Status_PasteComplete);
                        _Flowchart.UpdateXRef();

                        return true;
                    }
                }

                // Reached only with a non-empty errorBuffer, and every reason ends with
                // Environment.NewLine, so this removes just the trailing newline.
                errorBuffer.Length = errorBuffer.Length - Environment.NewLine.Length;

                MessageBox.Show(Resources.Resources.CCP_CantMoveHeader + Environment.NewLine + errorBuffer.ToString(), Resources.Resources.MsgBox_ActionIncomplete,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                // return FlowChart to its pre-drag state
                _InProcessSegmentStart = new LogicEditor.SegmentPoint();
                // Nothing in the flowchart was deleted before validation failed, so only the
                // in-process line, grid mode and cursor are reset here.
                _InProcessSegmentStart.Anchor = Anchors.None;
                _InProcessLine = new List<LogicEditor.Segment>();
                _GridMode = GridModes.Drawing;
                _CursorType = CursorTypes.Default;
                this.Cursor = Cursors.Default;

                ValidateEditorState(_Errors);

                Tracer.UnIndentEditEventsTrace();
                _Flowchart.UpdateXRef();
                return false;
            }
            finally
            {
                // Runs on every exit, including the early returns inside the try and any thrown
                // exception, so the paste buffer never outlives one move.
                _PasteBuffer.Clear();
            }
        }

        /// <summary>
        /// Rebuilds _PasteBuffer from the selection. For each selected address that holds a block,
        /// it adds a block item and then a connection item for every connection that has a
        /// destination; all selected notes follow. Addresses with no cell or no block are skipped.
        /// </summary>
        private void CCP_SerializeSelection()
        {
            _PasteBuffer.Clear();
            _PasteBuffer.SourceFlowchart = this.FlowChart;

            foreach (BlockAddress orgAddress in _Selection.BlockAddresses)
            {
                if (_Cells[orgAddress] != null && _Cells[orgAddress].Block != null)
                {
                    BlockBase orgBlock = _Cells[orgAddress].Block;

                    BlockAddress orgCompanion = BlockAddress.None;
                    PasteBuffer.BlockPasteItem orgBlockItem = new PasteBuffer.BlockPasteItem(orgBlock);
                    _PasteBuffer.Add(orgBlockItem);

                    foreach (Connection conn in orgBlock.Connections)
                    {
                        if (conn.Type == ConnectionTypes.Yes)
                        {
                            // YesNoSwapped is true whenever the Yes connection leaves from any
                            // anchor other than BottomCenter.
                            orgBlockItem.YesNoSwapped = (conn.SourceAnchor != Anchors.BottomCenter);
                        }

                        if (conn.DestBlock != null)
                        {
                            // By default the connection starts at the block's address. When the
                            // connection has a destination anchor and a drawn connector is found,
                            // the connector's StartCellAddress and its route are stored instead;
                            // otherwise the route stays null.
                            BlockAddress beginSelected = orgAddress;
                            RouteList route = null;
                            if (conn.DestAnchor != Anchors.None)
                            {
                                int connectorNum = CCP_FindConnectorID(orgAddress, conn.SourceAnchor);
                                if (connectorNum != -1)
                                    beginSelected = _FCEConnectors[connectorNum].StartCellAddress;

                                // CCP_GetRoute returns null for the not-found ID -1, so a
                                // connection without a connector carries no route.
                                route = CCP_GetRoute(connectorNum);

                            }

                            LineTypes lineType = LineTypes.Normal;
                            TwoDestinationBlock twoDestBlock = orgBlock as TwoDestinationBlock;
                            if (twoDestBlock != null && conn.DestBlock.Address == orgAddress && conn.SourceAnchor == Anchors.BlockRightSide)
                                lineType = LineTypes.Normal;

                            PasteBuffer.ConnectionPasteItem connItem
                                = new PasteBuffer.ConnectionPasteItem(beginSelected, conn.DestBlock.Address, conn.Type, lineType,
                                                                      conn.SourceAnchor, conn.DestAnchor, conn.OneScanWait, route);
                            _PasteBuffer.Add(connItem);
                        }
                    }
                }
            }

            foreach (int noteID in _Selection.NoteIDs)
            {
                // The note is read through the flowchart's Notes indexer by its selected ID, and
                // its address, layout, style, text and ID are copied into the item.
                Note note = _Flowchart.Notes[noteID];
                PasteBuffer.NotePasteItem noteItem
                    = new PasteBuffer.NotePasteItem(note.Address, note.LayoutRect, note.Border, note.NoteAlignment, note.Font, note.Text, noteID);
                _PasteBuffer.Add(noteItem);
            }
        }

        //
        // this function can be used to make a copy of a rung for the rung clipboard
        //
        private void CCP_SerializeRung(Rung rung)
        {
            // clear the buffer of any previous contents
            _PasteBuffer.Clear();
            // Replaces whatever the buffer held with a single rung item for the given rung, tagged
            // with this flowchart as the source.
            _PasteBuffer.SourceFlowchart = this.FlowChart;

            PasteBuffer.RungPasteItem pasteItem = new PasteBuffer.RungPasteItem(rung);

            // Add the paste item to the buffer
            _PasteBuffer.Add(pasteItem);
        }

        // routine to recreate a given route from a connector, used in CCP
        private RouteList CCP_GetRoute(int connectorNumber)
        {
            // -1 is the not-found result of CCP_FindConnectorID; an ID missing from _FCEConnectors
            // also gives null.
            if (connectorNumber == -1)
                return null;

            if (!_FCEConnectors.ContainsKey(connectorNumber))
                return null;

            // The route is the ordered list of segment directions. Replaying it step by step from
            // the same start cell, as CCP_Move does with IPL_ExtendbyOne, redraws the same path.
            RouteList route = new AutoRouteNS.RouteList();
            foreach (LogicEditor.Segment segment in _FCEConnectors[connectorNumber])
                route.Add(segment.Direction);

            return route;

        }

        /// <summary>
        /// Starts one past the last row and column and takes the minimum row and the minimum column
        /// separately over block addresses, connection source addresses and note addresses. The
        /// result can combine the row of one item with the column of another; an empty buffer
        /// returns the starting value.
        /// </summary>
        private BlockAddress CCP_GetTopLeftPasteCorner()
        {
            BlockAddress returnValue = new BlockAddress(LadderChartContainer.NumberOfRows, LadderChartContainer.NumberOfCols);

            foreach (PasteBuffer.PasteItem item in _PasteBuffer)
            {
                switch (item.ItemType)
                {
                    case FlowChartObjectTypes.Block:
                        {
                            returnValue.Row = Math.Min(returnValue.Row, ((PasteBuffer.BlockPasteItem)item).BlockAddress.Row);
                            returnValue.Col = Math.Min(returnValue.Col, ((PasteBuffer.BlockPasteItem)item).BlockAddress.Col);
                        } break;
                    case FlowChartObjectTypes.Connection:
                        {
                            returnValue.Row = Math.Min(returnValue.Row, ((PasteBuffer.ConnectionPasteItem)item).SourceAddress.Row);
                            returnValue.Col = Math.Min(returnValue.Col, ((PasteBuffer.ConnectionPasteItem)item).SourceAddress.Col);
                        } break;
                    case FlowChartObjectTypes.Note:
                        {
                            returnValue.Row = Math.Min(returnValue.Row, ((PasteBuffer.NotePasteItem)item).Address.Row);
                            returnValue.Col = Math.Min(returnValue.Col, ((PasteBuffer.NotePasteItem)item).Address.Col);
                        } break;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Blocks count their full height in rows but only their own column. A connection counts
        /// every point its route steps through, but only when its route is non-empty and both ends
        /// are blocks in the buffer. Notes reach as far as their layout's bottom and right in whole
        /// cells. Width and height are maxCol-minCol and maxRow-minRow, so Right and Bottom equal
        /// the maxima.
        /// </summary>
        private Rectangle CCP_GetExtentOfPasteBuffer()
        {
            int minRow = Int32.MaxValue; int maxRow = 0; int minCol = Int32.MaxValue; int maxCol = 0;

            foreach (PasteBuffer.PasteItem item in _PasteBuffer)
            {
                switch (item.ItemType)
                {
                    case FlowChartObjectTypes.Block:
                        {
                            PasteBuffer.BlockPasteItem blockItem = (PasteBuffer.BlockPasteItem)item;
                            minRow = Math.Min(blockItem.BlockAddress.Row, minRow);
                            maxRow = Math.Max(blockItem.BlockAddress.Row + blockItem.Height - 1, maxRow);
                            minCol = Math.Min(blockItem.BlockAddress.Col, minCol);
                            maxCol = Math.Max(blockItem.BlockAddress.Col, maxCol);
                        } break;
                    case FlowChartObjectTypes.Connection:
                        {
                            PasteBuffer.ConnectionPasteItem connItem = (PasteBuffer.ConnectionPasteItem)item;

                            if (connItem.RouteList != null && connItem.RouteList.Count > 0 &&
                                _PasteBuffer.HasBlock(connItem.SourceAddress, true) && _PasteBuffer.HasBlock(connItem.DestAddress, true))
                            {
                                SegmentPoint thisSegmentEnd = new SegmentPoint(false, false, connItem.SourceAnchor, connItem.SourceAddress);
                                // Each route point is added to the extent before the segment end
                                // advances by that step's direction, starting from the
                                // connection's source address.
                                for (int pos = 0; pos < connItem.RouteList.Count; pos++)
                                {
                                    minRow = Math.Min(thisSegmentEnd.Address.Row, minRow);
                                    maxRow = Math.Max(thisSegmentEnd.Address.Row, maxRow);
                                    minCol = Math.Min(thisSegmentEnd.Address.Col, minCol);
                                    maxCol = Math.Max(thisSegmentEnd.Address.Col, maxCol);
                                    thisSegmentEnd.MoveToNextPoint(connItem.RouteList[pos]);
                                }
                            }
                        } break;
                    case FlowChartObjectTypes.Note:
                        {
                            PasteBuffer.NotePasteItem noteItem = (PasteBuffer.NotePasteItem)item;
                            minRow = Math.Min(noteItem.Row, minRow);
                            // The integer cast truncates. For example, with a cell height of 20
                            // and LayoutRect.Bottom 45, a note at row 6 reaches row 8.
                            int r = noteItem.Row + (int)(noteItem.LayoutRect.Bottom / LogicEditor.DrawingMetrics.CellSize.Height);
                            maxRow = Math.Max(r, maxRow);
                            minCol = Math.Min(noteItem.Col, minCol);
                            int c = noteItem.Col + (int)(noteItem.LayoutRect.Right / LogicEditor.DrawingMetrics.CellSize.Width);
                            maxCol = Math.Max(c, maxCol);

                        } break;
                }
            }
            return new Rectangle(minCol, minRow, maxCol - minCol, maxRow - minRow);
        }

        // find the index of the connector which originates at the given cell and anchor
        public int CCP_FindConnectorIndex(BlockAddress cellAddress, Anchors anchor)
        {
            LogicEditor.Cell orgCell = _Cells[cellAddress];
            Cell effectiveCell = null;
            // For a tall block the search cell is the bottom row for BottomCenter and the middle
            // row for any other anchor. For example, height 5 gives row +4 or row +2.
            if (orgCell.Block.Height > 1)
            {
                if (anchor == Anchors.BottomCenter)
                    effectiveCell = _Cells[orgCell.Address.Row + (orgCell.Block.Height - 1), orgCell.Address.Col];
                else
                {
                    effectiveCell = _Cells[orgCell.Address.Row + (orgCell.Block.Height - 1) / 2, orgCell.Address.Col];
                }
            }
            else
                effectiveCell = orgCell;

            foreach (LogicEditor.Segment seg in effectiveCell.Segments)
            {
                // Only the segment that begins the connector (Origin) in this exact cell with the
                // requested anchor counts as a match.
                if (seg.Start.Origin && seg.Start.Address == effectiveCell.Address && seg.Start.Anchor == anchor)
                    return _FCEConnectors.IndexOfKey(seg.ConnectorID);
            }

            return -1;
        }

        // convenience function to find the ConnectorID without enumerating it's index
        public int CCP_FindConnectorID(BlockAddress cellAddress, Anchors anchor)
        {
            // Same cell choice and segment match as CCP_FindConnectorIndex, but returns the
            // segment's ConnectorID directly, or -1 when nothing matches.
            LogicEditor.Cell orgCell = _Cells[cellAddress];
            Cell effectiveCell = null;
            if (orgCell.Block.Height > 1)
            {
                if (anchor == Anchors.BottomCenter)
                    effectiveCell = _Cells[orgCell.Address.Row + (orgCell.Block.Height - 1), orgCell.Address.Col];
                else
                {
                    effectiveCell = _Cells[orgCell.Address.Row + (orgCell.Block.Height - 1) / 2, orgCell.Address.Col];
                }
            }
            else
                effectiveCell = orgCell;

            foreach (LogicEditor.Segment seg in effectiveCell.Segments)
            {
                if (seg.Start.Origin && seg.Start.Address == effectiveCell.Address && seg.Start.Anchor == anchor)
                    return seg.ConnectorID;
            }

            return -1;
        }

    }
}
