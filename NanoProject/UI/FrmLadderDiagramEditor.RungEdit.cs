/*
 * Edits a ladder diagram: it drops, deletes and replaces contacts and coils, checks and places
 * rung drops and pastes, splices rungs into or out of the chart, and backs out the line being
 * drawn. The LDE_ methods change the rung, the _Flowchart, the _Cells grid and block connections
 * together, and pass most changes to _Recorder just before making them. The UI_ rung handlers
 * check limits and snap the target row, then hand the work to a command run by _CommandService.
 * Rungs are chained through each RungEnd's Out connection, and the last rung's end points back to
 * the first contact of Rungs[0]. The IPL_ methods unwind the in-process line segments and repaint
 * the cells they touched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Utilities;
using NanoProject.Blocks;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.CustomControls;
using NanoProject.UI.Resources;
using NanoProject.UI.PasteBuffer;
using NanoProject.UI.Commands;
using NanoProject.UI.UndoRedo;

namespace NanoProject.UI
{
    public sealed partial class FrmLadderDiagramEditor : LogicEditor.FrmLogicEditorBase
    {
        #region LDE_ events

        /// <summary>
        /// Places a new contact at dropAddress and splices it into the rung. If the cell to its
        /// left lies left of the first column of the subrung reached upward from the block above,
        /// NoOp blocks fill the rest of the row up to that subrung's last column.
        /// </summary>
        private void LDE_DropContactToRight(BlockAddress dropAddress, BlockTypes contactType, Rung rung) {
            Connection c;

            BlockBase sourceBlock = rung.FindBlockAbove(dropAddress);
            SubRung sr = GetUpwardSubRung(sourceBlock);
            BlockBase destBlock = _Cells[dropAddress.Row, dropAddress.Col - 1].Block;
            // fNeighbor is true when the block to the left starts before the subrung above, so the
            // new row must span the rest of that subrung's columns.
            bool fNeighbor = destBlock.Col < sr.FirstCol;
            SubRung sr1 = GetUpwardSubRung(destBlock);
            // bnew_upwardBlock is the block in the first column of the left neighbour's subrung.
            // The Yes branch of the block above the new row is later pointed at it.
            BlockBase bnew_upwardBlock = _Cells[sr1.Row, sr1.FirstCol].Block;
            //Collect all up stream contacts for dropAddress
            List<BlockConnPair> contacts = rung.FindAllSources(sourceBlock);
            //Collect the exit of last contact
            BlockBase exitBlock = FindExitBlock(rung, dropAddress);
            // dummies holds every block created here in column order: the chosen contact first,
            // then any NoOp fillers. blockLastM keeps the first one, the contact itself.
            List<ContactBlock> dummies = new List<ContactBlock>();
            ContactBlock blockM;
            ContactBlock blockLastM = ((ContactBlock) (blockM = (ContactBlock) Product_CreateBlock(contactType)));
            // The loop runs once when fNeighbor is false. Otherwise it fills columns through
            // sr.LastCol, and it creates no extra block once the last column is reached. For
            // example, a drop at column 2 with sr ending at column 5 places the contact at 2 and
            // NoOp blocks at 3, 4 and 5. The NoOp block is assigned to a ContactBlock variable, so
            // it must derive from ContactBlock.
            do {
                //Now its time to add dummies on the same row as the block to its left
                dummies.Add(blockM);
                blockM.SwapYesNo();
                blockM.Address = dropAddress;
                blockM.DAL_ID = _Flowchart.NextTempBlockID();
                _Recorder.RecordBlockStep(RecorderStepActions.Create, blockM);
                rung.AddBlock(blockM);
                _Flowchart.AddBlock(blockM, false);
                Cell c1 = _Cells[dropAddress];
                if (c1 == null)
                {
                    _Cells[dropAddress] = new Cell(dropAddress);
                    c1 = _Cells[dropAddress];
                }
                c1.Block = blockM;
                // A filler for the next column is created only while columns remain. At the last
                // column blockM stays the block just placed, so after the loop blockM is the
                // rightmost new block.
                if (fNeighbor && dropAddress.Col != sr.LastCol)
                {
                    blockM = (NoOpBlock)Product_CreateBlock(BlockTypes.NoOp);
                }
                // Moving right changes dropAddress, so the next pass places its block one column
                // over.
                dropAddress.Col += 1;                
            } while (fNeighbor && dropAddress.Col <= sr.LastCol);
          
            // Each new block's Yes goes to the rung's exit block, and the No links chain them left
            // to right. The last No inherits the No target of the block above the new row.
            for (int i=0;i<dummies.Count;i++)
            {
                // blockM is the rightmost new block on every pass, so this finds the same upper
                // block each time and repoints its Yes to bnew_upwardBlock.
                sourceBlock = rung.FindBlockAbove(blockM.Address);
                c = sourceBlock.FindConnection(ConnectionTypes.Yes);
                _Recorder.RecordConnectionStep(RecorderStepActions.Change, sourceBlock, c);
                c.DestBlock = bnew_upwardBlock;

                c = dummies[i].FindConnection(ConnectionTypes.Yes);
               
                _Recorder.RecordConnectionStep(RecorderStepActions.Change, dummies[i], c);
                c.DestBlock = exitBlock;               
               
                

                Connection con2 = dummies[i].FindConnection(ConnectionTypes.No);
                _Recorder.RecordConnectionStep(RecorderStepActions.Change, dummies[i], con2);
                if(i<dummies.Count-1)
                {
                    con2.DestBlock = dummies[i+1];
                }
                else
                {
                    con2.DestBlock = sourceBlock.FindConnection(ConnectionTypes.No).DestBlock;
                }
            }
            //link with all the blocks connected to the source block
            foreach (BlockConnPair item in contacts)
            {
                // Only sources at or below the new row are redirected into the rightmost new
                // block. Sources on rows above keep their links.
                if (item.Block.Row >= blockM.Row)
                {
                    _Recorder.RecordConnectionStep(RecorderStepActions.Change, item.Block, item.Connection);
                    item.Connection.DestBlock = blockM;

                }
            }
            // The left neighbour's No is pointed at the new contact. It is recorded and changed
            // only if it is not already linked there.
            Connection connCC = destBlock.FindConnection(ConnectionTypes.No);
            if (connCC.DestBlock != blockLastM)
            {
                _Recorder.RecordConnectionStep(RecorderStepActions.Change, destBlock, connCC);

                connCC.DestBlock = blockLastM;
            }
        }

        /// <summary>
        /// Removes a contact or coil and rewires its neighbours around it. Blocks that pointed at
        /// it are sent to its No or Out target, or to its Yes target. Afterwards the block is
        /// removed from the rung, the chart and its cell, the vertical links are reset and the last
        /// rung is collapsed.
        /// </summary>
        private void LDE_DeleteContactOrCoil(BlockBase delBlock) {
            Connection c;
            Rung rung = delBlock.Rung;

            if (delBlock is ContactBlock) {
                //Determine who comes before
                SubRung sr = GetUpwardSubRung(delBlock);
                List<BlockConnPair> sourceBlocks = rung.FindAllSources(delBlock);
                // Despite its name, sourceBlock is the deleted block's downstream target: No for
                // two-way blocks, Out otherwise. rightBlock is its Yes target, or null for
                // single-output blocks.
                BlockBase sourceBlock = (delBlock is TwoDestinationBlock) ? delBlock.FindConnection(ConnectionTypes.No).DestBlock : delBlock.FindConnection(ConnectionTypes.Out).DestBlock;
                BlockBase rightBlock = (delBlock is TwoDestinationBlock) ? delBlock.FindConnection(ConnectionTypes.Yes).DestBlock : null;
                foreach (Connection d in delBlock.Connections) {
                    _Recorder.RecordConnectionStep(RecorderStepActions.Change, delBlock, d);
                    d.DestBlock = null;
                }
                foreach (BlockConnPair blockConnPair in sourceBlocks) {
                    _Recorder.RecordConnectionStep(RecorderStepActions.Change, blockConnPair.Block, blockConnPair.Connection);
                    switch (blockConnPair.Connection.Type) {
                        case ConnectionTypes.Out:
                            blockConnPair.Connection.DestBlock = sourceBlock;
                            break;
                        case ConnectionTypes.No:
                            blockConnPair.Connection.DestBlock = sourceBlock;
                            break;
                        case ConnectionTypes.Yes:
                            // A Yes link into a contact in its subrung's first column is passed to
                            // the downstream No target when the linking block sits to its right.
                            // In every other case it goes to the deleted block's Yes target.
                            if (delBlock.Col == sr.FirstCol) {
                                if (delBlock.Col < blockConnPair.Block.Col) {
                                    blockConnPair.Connection.DestBlock = sourceBlock;
                                }
                                else {
                                    blockConnPair.Connection.DestBlock = rightBlock;
                                }
                            }
                            else {
                                blockConnPair.Connection.DestBlock = rightBlock;
                            }
                            break;
                    }
                }
                // When the deleted contact closes a subrung of two or more columns, the contact
                // above takes over the Yes target. All the sources are then pointed at that upper
                // contact, overriding the assignments made just above.
                if (delBlock.Col == sr.LastCol && delBlock.Col != sr.FirstCol) {
                    //I am the last contact on a multicontact subrung
                    ContactBlock upwardBlock = rung.FindBlockAbove(delBlock.Address) as ContactBlock;
                    if (upwardBlock != null) {
                        c = upwardBlock.FindConnection(ConnectionTypes.Yes);
                        _Recorder.RecordConnectionStep(RecorderStepActions.Change, upwardBlock, c);
                        c.DestBlock = rightBlock;
                    }
                    foreach (BlockConnPair blockConnPair in sourceBlocks) {
                        _Recorder.RecordConnectionStep(RecorderStepActions.Change, blockConnPair.Block, blockConnPair.Connection);
                        blockConnPair.Connection.DestBlock = upwardBlock;
                    }
                }
            }
            // Coils rewire the same way as contacts, except that every Yes link goes to rightBlock
            // with no column test.
            if (delBlock is CoilBlock) {
                List<BlockConnPair> sourceBlocks = rung.FindAllSources(delBlock);
                BlockBase sourceBlock = (delBlock is TwoDestinationBlock) ? delBlock.FindConnection(ConnectionTypes.No).DestBlock : delBlock.FindConnection(ConnectionTypes.Out).DestBlock;
                BlockBase rightBlock = (delBlock is TwoDestinationBlock) ? delBlock.FindConnection(ConnectionTypes.Yes).DestBlock : null;
                foreach (Connection d in delBlock.Connections) {
                    _Recorder.RecordConnectionStep(RecorderStepActions.Change, delBlock, d);
                    d.DestBlock = null;
                }
                foreach (BlockConnPair blockConnPair in sourceBlocks) {
                    _Recorder.RecordConnectionStep(RecorderStepActions.Change, blockConnPair.Block, blockConnPair.Connection);
                    switch (blockConnPair.Connection.Type) {
                        case ConnectionTypes.Out:
                            blockConnPair.Connection.DestBlock = sourceBlock;
                            break;
                        case ConnectionTypes.No:
                            blockConnPair.Connection.DestBlock = sourceBlock;
                            break;
                        case ConnectionTypes.Yes:
                            blockConnPair.Connection.DestBlock = rightBlock;
                            break;
                    }
                }
            }
            // Connections are detached and recorded before the block itself is recorded as deleted
            // and removed from the rung, the chart and the cell.
            _Recorder.RecordBlockStep(RecorderStepActions.Delete, delBlock);
            rung.DeleteBlock(delBlock);
            _Flowchart.DeleteBlock(delBlock);
            _Cells[delBlock.Address].Clear();
            ResetAllVerticals();
            CollapseLastRung();
        }

        /// <summary>
        /// Swaps the block at targetAddress for a new block of newBlockType. The new block keeps
        /// the old one's outgoing targets and receives every link that pointed at the old one.
        /// </summary>
        private void LDE_ReplaceContactOrCoil(BlockAddress targetAddress, BlockTypes newBlockType) {
            Cell cell = _Cells[targetAddress];
            BlockBase oldBlock = cell.Block;
            Rung rung = oldBlock.Rung;
            // Sources are gathered from the whole flowchart, not just the rung, so links from any
            // rung are moved to the new block.
            List<BlockConnPair> sourceBlocks = _Flowchart.FindAllSources(oldBlock);
            foreach (Connection c in oldBlock.Connections) {
                _Recorder.RecordConnectionStep(RecorderStepActions.Change, oldBlock, c);
            }
            foreach (BlockConnPair blockConnPair in sourceBlocks) {
                _Recorder.RecordConnectionStep(RecorderStepActions.Change, blockConnPair.Block, blockConnPair.Connection);
                blockConnPair.Connection.DestBlock = null;
            }
            _Recorder.RecordBlockStep(RecorderStepActions.Delete, oldBlock);
            rung.DeleteBlock(oldBlock);
            _Flowchart.DeleteBlock(oldBlock);
            _Cells[oldBlock.Address].Clear();

            // The old block's own connections were recorded but not cleared, so its targets are
            // still readable after deletion. The loop below copies them by connection type.
            BlockBase newBlock = Product_CreateBlock(newBlockType);

            if (newBlock is ContactBlock) {
                ((ContactBlock)newBlock).SwapYesNo();
            }

            newBlock.Address = cell.Address;
            newBlock.DAL_ID = _Flowchart.NextTempBlockID();
            _Recorder.RecordBlockStep(RecorderStepActions.Create, newBlock);
            rung.AddBlock(newBlock);
            _Flowchart.AddBlock(newBlock, false);
            cell.Block = newBlock;
            // Each connection type on the new block is looked up on the old block. For contacts
            // this happens after SwapYesNo, the same orientation LDE_DropContactToRight gives
            // them.
            foreach (Connection c in newBlock.Connections) {
                Connection c2 = oldBlock.FindConnection(c.Type);
                _Recorder.RecordConnectionStep(RecorderStepActions.Change, newBlock, c);
                c.DestBlock = c2.DestBlock;
            }
            // Incoming links detached above are pointed at the new block, each change recorded
            // first.
            foreach (BlockConnPair blockConnPair in sourceBlocks) {
                _Recorder.RecordConnectionStep(RecorderStepActions.Change, blockConnPair.Block, blockConnPair.Connection);
                blockConnPair.Connection.DestBlock = newBlock;
            }
        }

        /// <summary>
        /// A dropped rung is checked as one row tall. The row is snapped before the insert command
        /// is built.
        /// </summary>
        private void UI_DropRung(int dropRow)
        {
            if (!UI_IsValidRungDrop(dropRow, 1))
            {
                return;
            }

            dropRow = NormalizeDropRungRow(dropRow);

            // Build the command and attach it to the command service
            InsertRungParameter param = new InsertRungParameter(this, dropRow);
            InsertRungCommand command = new InsertRungCommand(param);
            _CommandService.Execute(command);
        }

        private void UI_DeleteRung(int deleteRow)
        {
            // Build the command and attach it to the command service
            DeleteRungParameter param = new DeleteRungParameter(this, deleteRow);
            DeleteRungCommand command = new DeleteRungCommand(param);
            _CommandService.Execute(command);
        }

        private void UI_CutRung(int cutRow)
        {
            // Build the command and attach it to the command service
            CutRungParameter param = new CutRungParameter(this, cutRow);
            CutRungCommand command = new CutRungCommand(param);
            _CommandService.Execute(command);
        }

        private void UI_CopyRung(int copyRow)
        {
            // Build the command and attach it to the command service
            CopyRungParameter param = new CopyRungParameter(this, copyRow);
            CopyRungCommand command = new CopyRungCommand(param);
            _CommandService.Execute(command);
        }

        /// <summary>
        /// The first paste buffer item is taken as a RungPasteItem, and its Height is the row count
        /// checked against the limits.
        /// </summary>
        private void UI_PasteRung(int pasteRow)
        {
            RungPasteItem rungPasteItem = _PasteBuffer[0] as RungPasteItem;

            if (!UI_IsValidRungDrop(pasteRow, rungPasteItem.Height))
            {
                return;
            }

            pasteRow = NormalizeDropRungRow(pasteRow);

            // Build the command and attach it to the command service
            PasteRungParameter param = new PasteRungParameter(this, pasteRow);
            PasteRungCommand command = new PasteRungCommand(param);
            _CommandService.Execute(command);
        }

        /// <summary>
        /// Returns false after showing a warning and resetting to drawing mode with the default
        /// cursor. This happens if the project or chart would pass its block limit with two more
        /// blocks, or if the computed last row reaches MaxNumberRows.
        /// </summary>
        private bool UI_IsValidRungDrop(int row, int dropRowCount)
        {
            if (_Project.BlockCount + 2 > App.Product.MaxBlocksPerProject)
            {
                MessageBox.Show(String.Format(Resources.Resources.Error_BlockCountExceeded_Project, App.Product.MaxBlocksPerProject), Resources.Resources.MsgBox_ActionIncomplete, 
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                OnDrawingModeReset();
                _GridMode = GridModes.Drawing;
                _CursorType = CursorTypes.Default;
                Cursor = Cursors.Default;
                return false;
            }

            if (_Flowchart.BlockCount + 2 > App.Product.MaxBlocksPerChart)
            {
                MessageBox.Show(String.Format(Resources.Resources.Error_BlockCountExceeded_Ladderchart, App.Product.MaxBlocksPerChart), Resources.Resources.MsgBox_ActionIncomplete, 
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                OnDrawingModeReset();
                _GridMode = GridModes.Drawing;
                _CursorType = CursorTypes.Default;
                Cursor = Cursors.Default;
                return false;
            }

            // Past the last rung, the end row is row plus the dropped rows plus two. For example,
            // row 10 with one row gives 12.
            int lastRow = row + dropRowCount - 1 + 2;
            if (row <= _Flowchart.LastRung.LastRow)
            {
                lastRow = _Flowchart.LastRung.LastRow + dropRowCount + 2;
                // In an empty gap, the chart grows only by the amount the new rows overrun the
                // next rung. For example, if the last rung ends at 20 and the next rung starts at
                // 9, a one-row drop at 8 gives 8+1-9 = 0 and stays at 20, while a three-row drop
                // gives 2 and becomes 20+2+2 = 24.
                if (IsRowEmpty(row))
                {
                    lastRow = _Flowchart.LastRung.LastRow;

                    Rung nextRung = _Flowchart.GetNextRung(row);
                    int rowsToMove = row + dropRowCount - nextRung.FirstRow;
                    if (rowsToMove > 0)
                    {
                        lastRow += (rowsToMove + 2);
                    }
                }
            }

            if (lastRow >= App.Product.MaxNumberRows)
            {
                MessageBox.Show(String.Format(Resources.Resources.Error_InsertRung_TooManyRows, App.Product.MaxNumberRows),
                    Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                OnDrawingModeReset();
                _GridMode = GridModes.Drawing;
                _CursorType = CursorTypes.Default;
                Cursor = Cursors.Default;
                return false;
            }

            return true;
        }

        private int NormalizeDropRungRow(int row) {
            if (row < 1) {
                row = 1;
            }
            else if (row <= _Flowchart.LastRung.LastRow) {
                Rung dropOnRung = _Flowchart.GetRung(row);
                // An occupied row is snapped to the first row of its rung, so a drop inside a rung
                // spanning rows 5 to 8 at row 7 becomes row 5. Empty rows and rows past the end
                // are returned unchanged.
                if (!IsRowEmpty(row)) {
                    row = dropOnRung.FirstRow;
                }
            }
            return row;
        }

        /// <summary>
        /// Creates a new rung at row. Neighbouring rung boundaries are shifted so it fits, the grid
        /// is grown if needed, and the rung is linked into the RungEnd chain.
        /// </summary>
        private Rung LDE_InsertRung(int row) {
            int gapFirstRow;
            Rung afterRung;	// The Rung that we are dropping into
            Rung beforeRung;	// The Rung before the gap, Null if the gap is empty

            // Determine where we're dropping in
            if (_Flowchart.Rungs.Count == 0) {
                afterRung = null;
                beforeRung = null;
                gapFirstRow = 1;
            }
            else if (row > _Flowchart.LastRung.LastRow) {
                afterRung = null;
                beforeRung = _Flowchart.LastRung;
                // Dropping past the end stretches the last rung over the empty rows up to the new
                // one.
                beforeRung.LastRow = row - 1;
            }
            else if (IsRowEmpty(row)) {
                // An empty row belongs to the rung above it, so that rung comes before the new one
                // and the next rung follows it.
                beforeRung = _Flowchart.GetRung(row);
                afterRung = _Flowchart.GetNextRung(row);
            }
            else {
                afterRung = _Flowchart.GetRung(row);
                gapFirstRow = afterRung.FirstRow;
                // At row 1 the rung before is the last rung, because the chain wraps from the last
                // rung's end to the first contact.
                if (gapFirstRow == 1) {
                    beforeRung = _Flowchart.LastRung;
                }
                else {
                    beforeRung = _Flowchart.GetPriorRung(gapFirstRow);
                }
            }
            // An occupied row is pushed down by one inserted row. The rung before then ends just
            // above the new rung, unless the new rung starts at row 1.
            if (afterRung != null) {
                if (!IsRowEmpty(row)) {
                    LDE_RowInsert(row);
                }
                if (beforeRung != null && row != 1) {
                    // Make rung before end at the beginning of the new rung
                    beforeRung.LastRow = row - 1;
                }
            }

            // Initialize the rungs of the new rung
            Rung newRung = _Flowchart.CreateNewRung(row);

            // The new rung extends down to the row just above the rung that follows it.
            if (afterRung != null) {
                newRung.LastRow = afterRung.FirstRow - 1;
            }
          
            // Connect up the last block of the rung before the new rung to the first block in the new rung and vice versa
            BlockBase beforeEnd = ((beforeRung == null) ? newRung.RungEnd : beforeRung.RungEnd);
            // With no following rung, the new rung's end wraps to the first contact of Rungs[0].
            BlockBase afterFirst = ((afterRung == null) ? _Flowchart.Rungs[0].FirstContact : afterRung.FirstContact);

            // Ensure that our array is big enough for all the new rungs
            if (newRung.LastRow >= LadderChartContainer.NumberOfRows - 2) {
                // The grid grows by two rows, capped at MaxNumberRows. If the grid cannot grow,
                // the method throws an exception.
                if (!_Cells.ExpandArray(Math.Min(LadderChartContainer.NumberOfRows + 2, App.Product.MaxNumberRows), LadderChartContainer.NumberOfCols)) {
                    throw new Exception("FrmFlowChartEditor.Block_Create: Internal Error - Tried to expand flowchart beyond product rows limit.");
                }
                _Flowchart.OriginalRowCount = LadderChartContainer.NumberOfRows;
            }

            // Add reference in _Cells
            foreach (BlockBase b in newRung.Blocks) {
                // RungEnd blocks have no grid cell; every other block gets a cell, created when
                // missing.
                if (b.Type != BlockTypes.RungEnd) {
                    if (_Cells[b.Address] == null) {
                        _Cells[b.Address] = new Cell(b.Address);
                    }
                    _Cells[b.Address].Block = b;
                }
            }

            // Connect it up!
            beforeEnd.UpdateConnection(ConnectionTypes.Out, newRung.FirstContact);
            newRung.RungEnd.UpdateConnection(ConnectionTypes.Out, afterFirst);

            // Reconnect any block to the enable block
            if (row == 1) {
                // A rung at row 1 becomes the first rung, so Blocks[0], taken as the enable block,
                // is pointed at its first contact.
                EnableBlock enableBlock = _Flowchart.Blocks[0] as EnableBlock;
                enableBlock.UpdateConnection(ConnectionTypes.Out, newRung.FirstContact);
            }
            return newRung;
        }

        /// <summary>
        /// Unlinks a rung by pointing the previous rung's end at the deleted rung's Out target. For
        /// the first rung, the previous rung is the last one. It then clears the rung's cells and
        /// removes it.
        /// </summary>
        private void LDE_RemoveRung(Rung deleteRung)
        {
            // Determine who goes before the drop
            Rung beforeRung = ((deleteRung == _Flowchart.FirstRung) ? _Flowchart.LastRung : _Flowchart.GetPriorRung(deleteRung.FirstRow));

            // Determine who goes after the drop
            BlockBase afterFirst = deleteRung.RungEnd.Connections.FindConnection(ConnectionTypes.Out).DestBlock;

            // Connect
            beforeRung.RungEnd.UpdateConnection(ConnectionTypes.Out, afterFirst);

            // Remove from _Cells
            foreach (BlockBase b in deleteRung.Blocks) {
                // Cells are set to null rather than cleared, dropping them from the grid entirely.
                if (b.Type != BlockTypes.RungEnd) {
                    _Cells[b.Address] = null;
                }
            }

            // Clean up the rung
            _Flowchart.RemoveRung(deleteRung);
            // This test runs after removal. A surviving rung in between takes over the deleted
            // rows. Otherwise the first rung changed or the last rung was removed, so the enable
            // block is pointed at the current first rung.
            if (beforeRung != _Flowchart.LastRung) {
                beforeRung.LastRow = deleteRung.LastRow;
            }
            else {
                _Flowchart.Blocks[0].UpdateConnection(ConnectionTypes.Out, _Flowchart.FirstRung.FirstContact);
            }

            // Trailing empty rows are trimmed from the last rung until its final row holds
            // something.
            while (IsRowEmpty(_Flowchart.LastRung.LastRow)) {
                _Flowchart.LastRung.LastRow--;
            }
        }
        /// <summary>
        /// Puts an existing rung back at row. It uses the same neighbour analysis as the other
        /// overload, and it also records each inserted row, the rung, its blocks and its
        /// connections.
        /// </summary>
        private void LDE_InsertRung(int row, Rung newRung) {
            int gapFirstRow;
            Rung afterRung = null;	// The Rung that we are dropping into
            Rung beforeRung = null;	// The Rung before the gap, Null if the gap is empty

            // Determine where we're dropping in
            if (_Flowchart.Rungs.Count == 0) {
                afterRung = null;
                beforeRung = null;
                gapFirstRow = 1;
            }
            else if (row > _Flowchart.LastRung.LastRow) {
                afterRung = null;
                beforeRung = _Flowchart.LastRung;
                beforeRung.LastRow = row - 1;
            }
            else if (IsRowEmpty(row)) {
                beforeRung = _Flowchart.GetRung(row);
                afterRung = _Flowchart.GetNextRung(row);
            }
            else {
                afterRung = _Flowchart.GetRung(row);
                gapFirstRow = afterRung.FirstRow;
                if (gapFirstRow == 1) {
                    beforeRung = _Flowchart.LastRung;
                }
                else {
                    beforeRung = _Flowchart.GetPriorRung(gapFirstRow);
                }
            }

            // Connect up the last block of the rung before the new rung to the first block in the new rung and vice versa
            BlockBase beforeEnd = ((beforeRung == null) ? newRung.RungEnd : beforeRung.RungEnd);
            BlockBase afterFirst = ((afterRung == null) ? _Flowchart.Rungs[0].FirstContact : afterRung.FirstContact);

            if (afterRung != null) {
                // For each of the rung's Height rows counted from row, a row is inserted at row
                // whenever that row is occupied.
                for (int i = 0; i < newRung.Height; i++) {
                    if (IsRowEmpty(row + i)) {
                        continue;
                    }
                    _Recorder.RecordRowStep(RecorderStepActions.Insert, row);
                    LDE_RowInsert(row);
                }
                if (beforeRung != null && row != 1) {
                    // Make rung before end at the beginning of the new rung
                    beforeRung.LastRow = row - 1;
                }
                // The restored rung ends just above the rung that follows it.
                newRung.LastRow = afterRung.FirstRow - 1;
            }

            // Insert rung
            _Flowchart.Rungs.Add(newRung);
            // Sorting by first row keeps Rungs in row order, which the prior and next rung lookups
            // depend on.
            _Flowchart.Rungs.Sort(Rung.CompareByFirstRow);
            _Recorder.RecordRungStep(RecorderStepActions.Create, newRung);

            // Ensure that our array is big enough for all the new blocks
            if (newRung.LastRow >= LadderChartContainer.NumberOfRows - 2) {
                // The grid grows to two rows past the rung's last row. For example, with 30 rows
                // and LastRow 35, expandSize is 35-29+2 = 8, giving 38 rows, capped at
                // MaxNumberRows.
                int expandSize = newRung.LastRow - (LadderChartContainer.NumberOfRows - 1) + 2;
                if (!_Cells.ExpandArray(Math.Min(LadderChartContainer.NumberOfRows + expandSize, App.Product.MaxNumberRows), LadderChartContainer.NumberOfCols)) {
                    throw new Exception("FrmFlowChartEditor.Block_Create: Internal Error - Tried to expand flowchart beyond product rows limit.");
                }
                _Flowchart.OriginalRowCount = LadderChartContainer.NumberOfRows;
            }

            // Add (previously) deleted blocks to _Cells, flowchart, record in _Recorder, etc.
            foreach (BlockBase b in newRung.Blocks) {
                // Every block, including the RungEnd, is added to the chart, but only the others
                // get cells and a create record.
                _Flowchart.AddBlock(b, true);
                if (b.Type != BlockTypes.RungEnd) {
                    if (_Cells[b.Address] == null) {
                        _Cells[b.Address] = new Cell(b.Address);
                    }
                    _Cells[b.Address].Block = b;
                    _Recorder.RecordBlockStep(RecorderStepActions.Create, b);
                }
            }

            // Reconnect connections (have to repeat loop since Flowchart.AddBlock checks if destination block already exists)
            foreach (BlockBase b in newRung.Blocks) {
                if (b.Type != BlockTypes.RungEnd) {
                    foreach (Connection c in b.Connections) {
                        _Recorder.RecordConnectionStep(RecorderStepActions.Create, b, c);
                    }
                }
            }

            // Reconnect rung
            beforeEnd.UpdateConnection(ConnectionTypes.Out, newRung.FirstContact);
            // Only the previous rung's end change is recorded here. The new rung end's Out target
            // is set without a record.
            _Recorder.RecordConnectionStep(RecorderStepActions.Create, beforeEnd, beforeEnd.FindConnection(ConnectionTypes.Out));
            newRung.RungEnd.UpdateConnection(ConnectionTypes.Out, afterFirst);

            // Reconnect any block to the enable block
            if (row == 1)
            {
                EnableBlock enableBlock = _Flowchart.Blocks[0] as EnableBlock;
                enableBlock.UpdateConnection(ConnectionTypes.Out, newRung.FirstContact);
            }
        }

        /// <summary>
        /// Removes the last drawn segment of the in-process line and moves the start point back to
        /// that segment's start. With no segments left, it leaves connect mode and clears the start
        /// point.
        /// </summary>
        private void IPL_ResetSegment(bool paintFlag) {   // Call if the passed target is invalid.
            if (_InProcessLine.Count == 0) {
                _ConnectMode = ConnectModes.None;
                _InProcessSegmentStart.Anchor = Anchors.None;
                _InProcessSegmentStart.Address = BlockAddress.None;
                if (paintFlag) {
                    Invalidate(RedrawModes.ViewPort);
                }
                return;
            }
            // The popped segment's start becomes the new start, and the view scrolls to it.
            Segment seg = _InProcessLine[_InProcessLine.Count - 1];
            _InProcessSegmentStart = seg.Start;
            _InProcessLine.RemoveAt(_InProcessLine.Count - 1);
            LadderChartContainer.SetTopCell(_InProcessSegmentStart.Address);
            // Crossover marks between the removed segment and the remaining line, and between it
            // and the segments already in its end cell, are switched off.
            IPL_ToggleCrossOver(seg, _InProcessLine, false);
            IPL_ToggleCrossOver(seg, _Cells[seg.End.Address].Segments, false);
            if (paintFlag) {
                RedrawCellList redrawList = new RedrawCellList(this);
                if (_InProcessMouseLine.Count > 0) {
                    redrawList.Add(_InProcessMouseLine);
                }
                // When the start and end share a cell, that cell is redrawn once; otherwise both
                // are redrawn, along with any mouse-line cells.
                if (_InProcessSegmentStart.Address == seg.End.Address) {
                    redrawList.Add(_InProcessSegmentStart.Address);
                }
                else {
                    redrawList.Add(_InProcessSegmentStart.Address);
                    redrawList.Add(seg.End.Address);
                }
                redrawList.Redraw();
            }
        }

        /// <summary>
        /// Drops the whole in-process line and mouse line, switches off their crossovers, clears
        /// the hot zone at the line's start cell, and removes cells left with no block or segments.
        /// </summary>
        private void IPL_Reset() {    // Call if the passed target is invalid. 
            _ConnectMode = ConnectModes.None;
            _InProcessSegmentStart = new SegmentPoint();
            _InProcessSegmentStart.Anchor = Anchors.None;
            RedrawCellList redrawList = new RedrawCellList(this);
            redrawList.Add(_InProcessLine);
            redrawList.Add(_InProcessMouseLine);
            // For each affected address, segments that start there are un-toggled against the
            // segments already stored in that cell, provided the cell is not empty.
            foreach (BlockAddress ba in redrawList) {
                foreach (Segment s in _InProcessLine) {
                    if (s.Start.Address == ba && !_Cells.IsEmpty(ba)) {
                        IPL_ToggleCrossOver(s, _Cells[ba].Segments, false);
                    }
                }
            }
            // The line's first start cell is kept so its hot zone can be cleared and the view can
            // scroll back to it afterwards.
            Cell c = null;
            if (_InProcessLine.Count > 0) {
                c = _Cells[_InProcessLine[0].Start.Address];
                c.HotZone = Anchors.None;
            }
            _InProcessLine = new List<Segment>();
            _InProcessMouseLine = new List<Segment>();
            foreach (BlockAddress ba in redrawList) {
                //If the cell is there but is not assocaited with any block or segment bin it
                if (_Cells[ba] != null && _Cells[ba].Block == null && _Cells[ba].Segments.Count == 0) {
                    // Cells created only to hold the drawn line are removed once they hold
                    // nothing.
                    _Cells[ba] = null;
                }
            }
            // Addresses were collected before the lists were replaced, so every cell the line
            // touched is still repainted.
            redrawList.Redraw();
            if (c != null) {
                LadderChartContainer.SetTopCell(c.Address);
            }
            OnStatusChanged(Resources.Resources.Status_InProcessLineCancel);
        }
        #endregion
    }
}
