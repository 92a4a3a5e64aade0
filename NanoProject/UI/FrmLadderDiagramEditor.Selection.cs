/*
 * Lets the ladder diagram editor decide whether a contact, coil or NoOp may be dropped on, or
 * deleted from, a grid cell, and carries out those edits. The Is...OK checks run against the
 * `_Cells` grid and the rungs of `_Flowchart`. They measure "subrungs", column ranges on one row
 * bounded by the vertical bus flags stored in each cell, and return a cursor type that the caller
 * uses to shape the mouse cursor. The UI_ methods wrap each edit in a command run by
 * `_CommandService`. The LDE_ methods insert the new block into the rung, the flowchart and the
 * cell, logging each change with `_Recorder` before it is made. ResetAllVerticals and
 * ResetRungVerticals rebuild those vertical flags from the block connections, so the subrung
 * searches depend on them being current.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

using NanoProject.Blocks;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.Commands;
using NanoProject.UI.UndoRedo;

namespace NanoProject.UI
{
    public sealed partial class FrmLadderDiagramEditor : LogicEditor.FrmLogicEditorBase
    {
        /// <summary>
        /// Selects every occupied cell from column minColumn to the last column, on every row,
        /// along with its connectors. Null cells are skipped because the grid only holds cells that
        /// have been created.
        /// </summary>
        private void Selection_RightmostCells(int minColumn)
        {
            for (int i = 0; i < LadderChartContainer.NumberOfRows; i++)
            {
                for (int j = minColumn; j < LadderChartContainer.NumberOfCols; j++)
                {
                    if (_Cells[i, j] != null)
                    {
                        Selection_AddCell(_Cells[i, j].Address);
                        Selection_AddCellConnectors(_Cells[i, j].Address);
                    }
                }
            }
        }

        /// <summary>
        /// A block taller than one row occupies the same column in several consecutive rows. Each
        /// of those rows is cleared. A single-row block only loses its block and its vertical
        /// flags.
        /// </summary>
        public override void DeleteCellBlock(NanoProject.Blocks.BlockAddress cellAddress)
        {
            if (_Cells[cellAddress].Block.Height > 1)
            {
                // The height is read once before the loop, because the first pass sets the root
                // cell's Block to null and it could not be read again after that.
                int tmpHeight = _Cells[cellAddress].Block.Height;

                for (int rowIndex = 0; rowIndex < tmpHeight; rowIndex++)
                {
                    _Cells[cellAddress.Row + rowIndex, cellAddress.Col].Block = null;
                    _Cells[cellAddress.Row + rowIndex, cellAddress.Col].RootCell = null;

                    // A cell is removed from the grid only when it has no segments left. Otherwise
                    // it stays as an empty cell that still carries drawing segments.
                    if (_Cells[cellAddress.Row + rowIndex, cellAddress.Col].Segments.Count == 0)
                        _Cells[cellAddress.Row + rowIndex, cellAddress.Col] = null;
                }
            }
            else
            {
                // Clearing Verticals here means the bus flags must be rebuilt afterwards, for
                // example through ResetRungVerticals, before the subrung searches in this file are
                // used again.
                _Cells[cellAddress].Block = null;
                _Cells[cellAddress].Verticals = RungVerticals.None;
            }
        }

        public override void SwapBlockYesNo(NanoProject.Blocks.BlockAddress cellAddress)
        {
        }


        /// <summary>
        /// Draws a thick reversible frame for each dragged item, at its current position and with
        /// its outline size. ControlPaint.DrawReversibleFrame works in screen coordinates and
        /// inverts the pixels it draws over. Drawing the same frame a second time therefore erases
        /// it, which is how a drag outline is removed before it is moved.
        /// </summary>
        private void Drag_DragOutLine()
        {
            Rectangle r;

            foreach (LogicEditor.DragObject item in _Drag)
            {
                r = new Rectangle(item.Current, item.OutLineSz);
                ControlPaint.DrawReversibleFrame(r, _DrawingCache.DesignerBrush.Color, FrameStyle.Thick);
            }
        }

        /// <summary>
        /// Decides whether a NoOp can be dropped at targetAddress. On success the cursor is NoOp,
        /// when an existing contact is replaced, or NoOpLeft, when the NoOp goes into an empty cell
        /// to the right of a block. Every other case ends with NoDrop and false.
        /// </summary>
        private bool IsNoOpDropOK(NanoProject.Blocks.BlockAddress targetAddress, out CursorTypes cursorType)
        {
            cursorType = CursorTypes.NoDrop;

            // Row 0 never accepts a drop. IsContactDropOK and IsCoilDropOK apply the same rule.
            if (targetAddress.Row == 0)
                return false;

            Rung rung;

            // Rows below the last rung's last row belong to the last rung, so a drop just under
            // the diagram can extend it.
            if (targetAddress.Row > _Flowchart.LastRung.LastRow)
                rung = _Flowchart.LastRung;
            else
                rung = _Flowchart.GetRung(targetAddress.Row);

            if (_Cells.ContainsBlock(targetAddress))
            {
                BlockBase block = Cells[targetAddress].Block;

                // The two refusals are checked in this order because the rung's first contact is
                // also a ContactBlock. Without the earlier test it would fall into the general
                // contact case below.
                if (block is CoilBlock)
                {
                    cursorType = CursorTypes.NoDrop;
                    return false;
                }
                else if (block == rung.FirstContact)
                {
                    cursorType = CursorTypes.NoDrop;
                    return false;
                }
                else if (block is ContactBlock)
                {
                    // The contact is measured in two ways: the range bounded by ascending
                    // verticals around it, and the range bounded by descending verticals below it.
                    // The latter is null when no such branch exists, and then its count is 0.
                    SubRung targetUpSubRung = GetUpwardSubRung(block);
                    int targetUpContactCount = GetContactCount(targetUpSubRung);

                    // go up/down
                    SubRung targetDownSubRung = GetDownwardSubRung(block, targetUpSubRung);
                    int targetDownContactCount = GetContactCount(targetDownSubRung);

                    // Replacing the contact is allowed only when neither range holds exactly one
                    // non-NoOp block. When a count is 1, this contact is the only real contact in
                    // that range, so it cannot be swapped for a NoOp. For example, up count 3 and
                    // down count 0 pass this test.
                    if ((targetUpContactCount != 1) && (targetDownContactCount != 1))
                    {
                        cursorType = CursorTypes.NoOp;
                        return true;
                    }
                }
            }
            else // dropping on an empty target cell
            {
                bool dropBelowOK, dropRightOK;
                // An empty cell is checked with the contact rules, using Decision as the dropped
                // type. A NoOp is then accepted only if it can attach to the block on its left.
                // Being droppable below alone still gives NoDrop.
                if (!IsContactDropOK(BlockTypes.Decision, targetAddress, out cursorType, out dropBelowOK, out dropRightOK))
                {
                    cursorType = CursorTypes.NoDrop;
                    return false;
                }
                else if (dropRightOK)
                {
                    cursorType = CursorTypes.NoOpLeft;
                    return true;
                }
                else
                {
                    cursorType = CursorTypes.NoDrop;
                    return false;
                }
            }

            cursorType = CursorTypes.NoDrop;
            return false;
        }

        /// <summary>
        /// 1. The row must be greater than the first row.
        /// 2. The colum must be less than the last column, empty, and contain no contact.
        /// 3. If there is a contact above the target contact is must be empty.
        /// 4. If given a left vertical for dropping right, such as in a replace operation,
        ///		then check for errors because a block to the left of a left vertical would
        ///		create leap-froging errors.
        /// 
        /// </summary>
        /// <param name="targetAddress"></param>
        /// <param name="cursorType"></param>
        /// <returns>bool canDrop</returns>
        private bool IsContactDropOK(BlockTypes dropBlockType, NanoProject.Blocks.BlockAddress targetAddress, out CursorTypes cursorType, out bool dropBelowOK, out bool dropToRightOK)
        {
            // Every out value is set first, so each early return reports NoDrop with both
            // directions false.
            cursorType = CursorTypes.NoDrop; ;
            dropBelowOK = dropToRightOK = false;

            if (targetAddress.Row == 0)
                return false;

            // The last column (MaxColIndex) is never open to contacts. IsCoilDropOK accepts coils
            // only in that column.
            if (targetAddress.Col == Utilities.App.Product.MaxColIndex)
                return false;

            Rung rung = null;

            if (targetAddress.Row > _Flowchart.LastRung.LastRow)
                rung = _Flowchart.LastRung;
            else
                rung = _Flowchart.GetRung(targetAddress.Row);

            // When the cell already holds a block, no connection direction is worked out. A NoOp
            // is filled in with the Contact cursor, and a block of a different type gets
            // ReplaceContact. Dropping the same type on itself is refused.
            if (_Cells.ContainsBlock(targetAddress))
            {
                if (_Cells[targetAddress].Block.Type == BlockTypes.NoOp)
                {
                    cursorType = CursorTypes.Contact;
                    return true;
                }
                else if (dropBlockType != _Cells[targetAddress].Block.Type)
                {
                    cursorType = CursorTypes.ReplaceContact;
                    return true;
                }
                else
                    return false;
            }

            // In column 0 there is nothing to the left, so only a drop below is possible. It is
            // allowed on any row of the rung after its first row, and dropToRightOK stays false.
            if (targetAddress.Col == 0)
                dropBelowOK = targetAddress.Row > rung.FirstRow;
            else
            {
                // In other columns, a drop below needs a block above in the rung that is not a
                // NoOp. The new contact copies that block's connections in LDE_DropContactBelow.
                BlockBase blockAbove = rung.FindBlockAbove(targetAddress);
                dropBelowOK = !(blockAbove.Type == BlockTypes.NoOp);

                // The block to the left, when present, is what a right-hand drop connects to.
                // Without it dropToRightOK stays false.
                Cell cellLeft = _Cells[targetAddress.Row, targetAddress.Col - 1];
                BlockBase blockLeft = null;

                if (cellLeft != null && _Cells.ContainsBlock(cellLeft.Address))
                    blockLeft = _Cells[targetAddress.Row, targetAddress.Col - 1].Block;

                if (blockLeft != null)
                {
                    // The left block's subrung is widened by one column so that it covers the
                    // target cell. Every SpanOK test below then compares the range the left block
                    // would have once the new contact joins it.
                    SubRung blockLeftUpSubRung = GetUpwardSubRung(blockLeft);

                    // allow targetCell to be checked for a potential left vertical
                    blockLeftUpSubRung.LastCol++;

                    // A target cell that already carries a LeftAscending vertical starts a bus of
                    // its own, so it cannot be attached to the block on its left.
                    dropToRightOK = !_Cells.ContainsVertical(targetAddress, RungVerticals.LeftAscending);

                    if (dropToRightOK)
                    {
                        // If a right bus descends from the left cell, the widened range must also
                        // be compatible, by SubRung.SpanOK, with the subrung of the block below
                        // the left block.
                        if (cellLeft.HasVertical(RungVerticals.RightDescending))
                        {
                            BlockBase blockBelow = rung.FindBlockBelow(blockLeft.Address);
                            SubRung blockBelowUpSubRing = GetUpwardSubRung(blockBelow);
                            dropToRightOK = SubRung.SpanOK(blockLeftUpSubRung, blockBelowUpSubRing);
                        }

                        if (dropToRightOK)
                        {

                            Cell c = _Cells[blockLeftUpSubRung.Row, blockLeftUpSubRung.FirstCol];
                            BlockBase block = c.Block;
                            // The root subrung is found by following LeftAscending verticals
                            // upward from the start of the left block's range. The span check is
                            // skipped when the root lies on the rung's first row.
                            SubRung rootSubRung = GetRootSubRung(blockLeftUpSubRung);

                            if (rootSubRung.Row != rung.FirstRow)
                                dropToRightOK = SubRung.SpanOK(blockLeftUpSubRung, rootSubRung);

                            if (dropToRightOK)
                            {
                                // The last check is against the subrung of the block above the
                                // target cell, again skipped when that subrung is on the rung's
                                // first row.
                                BlockBase targetBlockAbove = rung.FindBlockAbove(targetAddress);
                                SubRung targetBlockAboveUpSubRung = GetUpwardSubRung(targetBlockAbove);

                                // don't check if aboveTargetBlock is at the top of the rung
                                if (targetBlockAboveUpSubRung.Row != rung.FirstRow)
                                    dropToRightOK = SubRung.SpanOK(blockLeftUpSubRung, targetBlockAboveUpSubRung);
                            }
                        }
                    }
                }
            }

            // When both directions are possible, the mouse position settles it. Below the diagonal
            // the drop joins the left block (ContactLeft). Otherwise it goes under the block above
            // (ContactUp).
            if (dropBelowOK)
            {
                if (dropToRightOK)
                {
                    if (_Mouse.BelowDiagonal)
                    {
                        cursorType = CursorTypes.ContactLeft;
                        return true;
                    }
                    else
                    {
                        cursorType = CursorTypes.ContactUp;
                        return true;
                    }
                }
            }

            // Only one direction is possible from here on, so that direction picks the cursor.
            // When neither is possible the method falls through to false with NoDrop.
            if (dropBelowOK)
            {
                cursorType = CursorTypes.ContactUp;
                return true;
            }

            if (dropToRightOK)
            {
                cursorType = CursorTypes.ContactLeft;
                return true;
            }

            return false;
        }

        /// <summary>
        /// 1. The row must be greater than the first row.
        /// 2. The target cell must be in the last column
        /// 
        /// Note: CursorType is use to change the shape of the cursor.
        /// </summary>
        /// <param name="targetAddress"></param>
        /// <param name="cursorType"></param>
        /// <returns>bool canDrop</returns>
        private bool IsCoilDropOK(BlockTypes dropBlockType, NanoProject.Blocks.BlockAddress targetAddress, out CursorTypes cursorType)
        {
            // NoDrop is set first so every early return leaves the cursor unchanged.
            cursorType = CursorTypes.NoDrop;

            if (targetAddress.Row == 0)
                return false;

            Rung rung;

            if (targetAddress.Row > _Flowchart.LastRung.LastRow)
                rung = _Flowchart.LastRung;
            else
                rung = _Flowchart.GetRung(targetAddress.Row);

            // Coils go only in the last column, the one IsContactDropOK excludes.
            if (targetAddress.Col != Utilities.App.Product.MaxColIndex)
                return false;

            // An occupied coil-column cell is replaced when the dropped type differs from its
            // current type. The same type is refused, and the coil limit is not checked because
            // the block count does not change.
            if (_Cells[targetAddress] != null && _Cells[targetAddress].Block != null)
            {
                if (dropBlockType != _Cells[targetAddress].Block.Type)
                {
                    cursorType = CursorTypes.ReplaceCoil;
                    return true;
                }
                else
                    return false;
            }

            // A new coil is refused once the rung's coil count has reached Rung.MaxCoilCount.
            if (rung.CoilCount >= Rung.MaxCoilCount)
                return false;

            // A new coil must go directly under an existing coil, so coils form an unbroken
            // column. LDE_DropCoil then links it into the coil chain after the coil above. An
            // empty cell above or a non-coil block above is refused.
            Cell cellAbove = _Cells[targetAddress.Row - 1, targetAddress.Col];

            if(cellAbove == null || cellAbove.Block == null || !(cellAbove.Block is CoilBlock))
                return false;

            cursorType = CursorTypes.Coil;
            return true;
        }

        /// <remarks>
        /// 
        /// Outputs: bool - true if the element is ok to delete.
        /// 
        /// </remarks>
        private bool IsElementDeleteOK(NanoProject.Blocks.BlockAddress targetAddress)
        {
            // Empty cells, and cells whose row belongs to no rung, have nothing to delete.
            if (_Cells[targetAddress] == null || _Cells[targetAddress].Block == null)
                return false;

            Rung rung = _Flowchart.GetRung(targetAddress.Row);

            if (rung == null)
                return false;

            BlockBase block = Cells[targetAddress].Block;

            // Any coil except the rung's first coil may be deleted. Blocks that are neither coils
            // nor contacts are never deletable here.
            if (block is CoilBlock)
                return block != rung.FirstCoil;

            else if (block is ContactBlock)
            {
                // determining vertical bus connections

                ContactBlock contact = (ContactBlock)block;

                // The four ranges used below are: the contact's own upward range; the descending
                // branch under it; the same column range moved to the row of the first block that
                // feeds the range's first block; and the upward range of the block that the
                // contact's No connection leads to. The last two are null when no such block
                // exists.
                SubRung srcSubRung = GetUpwardSubRung(contact);
                SubRung destSubRung = GetDownwardSubRung(contact, srcSubRung);

                SubRung upBusSubRung = GetSourceSubRung(contact, srcSubRung);

                SubRung downBusSubRung = GetDestSubRung(contact, destSubRung);

                // A NoOp may be removed only if it is not on the rung's first row, sits at either
                // end of its range, and has no branch hanging below it.
                if (block is NoOpBlock)
                {
                    if (targetAddress.Row == rung.FirstRow)
                        return false;

                    if (contact.Col != (srcSubRung.FirstCol)
                        && contact.Col != (srcSubRung.LastCol))
                        return false;

                    if (destSubRung != null)
                        return false;


                    return true;
                }

                // target block is at the begining of the rung
                if (targetAddress.Row == rung.FirstRow)
                {
                    // On the first row, a contact whose branch below holds exactly one real
                    // contact is kept, since removing it would leave that branch unsupported. The
                    // rung's first contact is also kept. UI_DeleteRungElement turns any other
                    // first-row contact into a NoOp instead of removing it.
                    if (GetContactCount(destSubRung) == 1)
                        return false;

                    if (block == rung.FirstContact)
                        return false;
                }
                else
                {
                    if (GetContactCount(destSubRung) == 1)
                        return false;

                    // If this contact is the only real contact in its range, the whole range goes
                    // with it and no further span check is needed.
                    if (GetContactCount(srcSubRung) == 1)
                        return true;

                    // targetSubRung refers to the same SubRung object as srcSubRung, so narrowing
                    // one narrows the other.
                    SubRung targetSubRung = srcSubRung;

                    // Only a contact at either end of its range can be removed. The range and the
                    // source bus range are both narrowed by one column from that end. For example,
                    // a range of columns 2..4 with the contact at column 2 becomes 3..4.
                    if (contact.Col == srcSubRung.FirstCol)
                    {
                        upBusSubRung.FirstCol++;

                        if (srcSubRung != null)
                            targetSubRung.FirstCol++;
                    }
                    else if (contact.Col == srcSubRung.LastCol)
                    {
                        upBusSubRung.LastCol--;

                        if (srcSubRung != null)
                            targetSubRung.LastCol--;
                    }
                    else
                        return false;


                    // The narrowed range must still pass SubRung.SpanOK against the range fed by
                    // the contact's No connection, when there is one.
                    if (downBusSubRung != null && !SubRung.SpanOK(targetSubRung, downBusSubRung))
                        return false;

                    // The source row must still hold at least one non-NoOp block across the
                    // narrowed columns.
                    if (GetContactCount(upBusSubRung) <= 0)
                        return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Get the upward subrung of the given block.
        /// </summary>
        /// <param name="block">The current block whose upward-rung we are finding.</param>
        private SubRung GetUpwardSubRung(BlockBase block)
        {
            // On the rung's first row there are no bus verticals, so the range covers every column
            // except the coil column: 0 to MaxColIndex - 1. On other rows, each bound is the
            // nearest column, counting the block's own column, with a LeftAscending flag to the
            // left or a RightAscending flag to the right. A missing bound comes back as -1.
            SubRung subRung;

            // top row no vertical buses
            if (block.Row == block.Rung.FirstRow)
                subRung = new SubRung(block.Row, 0, Utilities.App.Product.MaxColIndex - 1);
            else
                subRung = new SubRung(block.Row,
                    FindColWithVertical(block.Address, RungVerticals.LeftAscending, Directions.Left),
                    FindColWithVertical(block.Address, RungVerticals.RightAscending, Directions.Right));

            return subRung;
        }

        private SubRung GetDownwardSubRung(BlockBase block, SubRung upSubRung)
        {
            SubRung subRung = null;

            // The search first looks rightward, within the upward range, for a RightDescending
            // flag that closes the branch. It then looks leftward for the LeftDescending flag that
            // opens it. -1 marks the left end as not yet found.
            for (int i = block.Col; i <= upSubRung.LastCol; i++)
            {
                if (_Cells[block.Row, i].HasVertical(RungVerticals.RightDescending))
                {
                    subRung = new SubRung(block.Row, -1, i);
                    break;
                }
            }

            if (subRung != null)
            {
                for (int i = block.Col; i >= upSubRung.FirstCol; i--)
                {
                    if (_Cells[block.Row, i].HasVertical(RungVerticals.LeftDescending))
                    {
                        subRung.FirstCol = i;
                        break;
                    }
                }

                // A right end without a matching left end means there is no branch below, so null
                // is returned.
                if (subRung.FirstCol == -1)
                    subRung = null;
            }

            return subRung;
        }

        private SubRung GetSourceSubRung(BlockBase block, SubRung upSubRung)
        {
            SubRung subRung = null;

            // The range is moved to the row of the first block that feeds the block at the range's
            // first column. If nothing feeds that block, null is returned.
            BlockBase sourceBlock = _Cells[upSubRung.Row, upSubRung.FirstCol].Block;
            List<BlockConnPair> sourcePairs = block.Rung.FindAllSources(sourceBlock);

            if (sourcePairs.Count > 0)
            {
                subRung = new SubRung(upSubRung);
                subRung.Row = sourcePairs[0].Block.Row;
            }

            return subRung;
        }

        private SubRung GetDestSubRung(BlockBase block, SubRung downwardSubRung)
        {
            SubRung subRung = null;

            // The block reached through the No connection gives the downstream range. The rung end
            // has no range, so null is returned for it.
            BlockBase destBlock = block.FindConnection(ConnectionTypes.No).DestBlock;

            if (destBlock.Type != BlockTypes.RungEnd)
            {
                subRung = GetUpwardSubRung(destBlock);
            }

            return subRung;
        }

        /// <summary>
        /// Checks for an empty subRung - row == -1, firstCol == -1;
        /// Returns the number of contacts for a valid subRung.
        /// Returns 0 if the subRun is null or empty.
        /// </summary>
        private int GetContactCount(SubRung subRung)
        {
            // Counts the non-NoOp blocks across FirstCol..LastCol inclusive. Every cell in that
            // span is expected to exist and hold a block. For example, columns 1..3 holding a
            // contact, a NoOp and a contact give 2.
            if (subRung == null || subRung.IsEmpty())
                return 0;

            int result = 0;

            for (int i = subRung.FirstCol; i <= subRung.LastCol; i++)
            {
                if (_Cells[subRung.Row, i].Block.Type != BlockTypes.NoOp )
                    result++;
            }

            return result;
        }

        private SubRung GetRootSubRung(SubRung subRung)
        {
            // Climbs from the range's first cell while that cell has a LeftAscending flag, since
            // such a flag means the branch joins the row above. The upward range of the block
            // where the climb stops is returned.
            BlockAddress rootAddress = subRung.FirstCellAddress;

            while (_Cells[rootAddress].HasVertical(RungVerticals.LeftAscending))
                rootAddress.Row--;

            return GetUpwardSubRung(_Cells[rootAddress].Block);
        }

        private bool IsRowDeleteOK(int deleteRow)
        {
            // Rows past the last rung hold no rung content, so they can always be deleted. A row
            // inside a rung is deletable only when no column holds a block.
            if (deleteRow > _Flowchart.LastRung.LastRow)
                return true;

            for (int i = 0; i < Utilities.App.Product.MaxNumberCols; i ++)
                if (_Cells[deleteRow, i] != null && _Cells[deleteRow, i].Block != null)
                    return false;

            return true;
        }

        private bool IsRowEmpty(int row)
        {
            // Unlike IsRowDeleteOK, this relies on _Cells.IsEmpty, so its idea of empty is
            // whatever that grid check defines rather than just the absence of a block.
            for (int colIndex = 0; colIndex < Utilities.App.Product.MaxNumberCols; colIndex++)
                if (!_Cells.IsEmpty(row, colIndex))
                    return false;

            return true;
        }

        /// <param name="vertDirection">Use Up and Down only.</param>
        /// <param name="horzDirection">Use Left and Right only.</param>
        private int FindColWithVertical(Rung rung, BlockBase block, Directions vertDirection, Directions horzDirection)
        {
            // The two directions choose which bus flag is searched for. Up pairs with the
            // Ascending flags and Down with the Descending flags, and Left or Right picks the
            // side.
            RungVerticals searchVertical = RungVerticals.None;

            int direction = horzDirection == Directions.Left ? -1 : 1;

            switch (vertDirection)
            {
                case Directions.Up:
                    // There is nothing above a rung's first row, so no ascending bus can exist
                    // there.
                    if (block.Row == rung.FirstRow)
                        return -1;			// the top row has no vertical segments

                    searchVertical = horzDirection == Directions.Left ? RungVerticals.LeftAscending : RungVerticals.RightAscending;
                    break;

                case Directions.Down:
                    // A two-destination block whose No connection goes straight to the rung end
                    // has no branch below it.
                    if (block is TwoDestinationBlock &&
                        block.FindConnection(ConnectionTypes.No).DestBlock == block.Rung.RungEnd)
                        return -1;

                    searchVertical = horzDirection == Directions.Left ? RungVerticals.LeftDescending : RungVerticals.RightDescending;
                    break;
            }

            int startCol = block.Col;

            // The scan starts at the block's own column and steps one column at a time. It returns
            // the first column with the flag, or -1 as soon as the next step would leave
            // 0..MaxColIndex. For example, searching left from column 3 with the flag at column 1
            // checks columns 3, 2 and 1 and returns 1.
            while (startCol >= 0 || startCol <= Utilities.App.Product.MaxColIndex)
            {
                if (_Cells[block.Row, startCol].HasVertical(searchVertical))
                    return startCol;

                startCol += direction;

                if (startCol < 0 || startCol > Utilities.App.Product.MaxColIndex)
                    return -1;
            }

            return -1;
        }

        private int FindColWithVertical(NanoProject.Blocks.BlockAddress blockAddress, RungVerticals searchVertical, Directions horzDirection)
        {
            // This overload does the same column scan, but the caller supplies the flag directly.
            // GetUpwardSubRung uses it to find both ends of a range.
            int direction = horzDirection == Directions.Left ? -1 : 1;

            int startCol = blockAddress.Col;

            while (startCol >= 0 || startCol <= Utilities.App.Product.MaxColIndex)
            {
                if (_Cells[blockAddress.Row, startCol].HasVertical(searchVertical))
                    return startCol;

                startCol += direction;

                if (startCol < 0 || startCol > Utilities.App.Product.MaxColIndex)
                    return -1;
            }

            return -1;
        }

        /// <summary>
        /// Starting at the target location move down until nr.FirstContact is 
        /// found. From there the source is that block, not the EOR.
        /// 
        /// This is how we don't miss the vertical bus that links to the coil
        /// in branched wiring. Without this we get the EOR here, which doesn't
        /// have a LeftAscending vertical for NR.FirstContact.LeftDescending.
        /// </summary>
        private BlockBase FindExitBlock(Rung rung, NanoProject.Blocks.BlockAddress targetAddress)
        {
            // The search starts one row below the target and moves down, within the rung, to the
            // first row whose cell in the target column holds a block. If no such row exists, the
            // rung end is the exit.
            BlockBase result = null;

            targetAddress.Row++;
            while (targetAddress.Row <= rung.LastRow)
            {
                if (_Cells[targetAddress] != null && _Cells[targetAddress].Block != null)
                {
                    result = _Cells[targetAddress].Block;
                    break;
                }

                targetAddress.Row++;
            }

            if (result == null)
                return rung.RungEnd;

            // From the block found, the scan moves left to the first cell carrying a LeftAscending
            // flag, the column where that branch's bus rises. The block in that cell is returned.
            while (targetAddress.Col >= 0 && !_Cells[targetAddress].HasVertical(RungVerticals.LeftAscending))
                targetAddress.Col--;

            return _Cells[targetAddress].Block;
        }

        private void ResetAllVerticals()
        {
            // Every flag in the grid is cleared first. Each rung is then rebuilt with
            // resetVerticals false, because its cells are already clear.
            for (int i = 0; i < LadderChartContainer.NumberOfRows; i++)
            {
                for (int j = 0; j < LadderChartContainer.NumberOfCols; j++)
                    if (_Cells[i, j] != null)
                        _Cells[i, j].Verticals = RungVerticals.None;
            }

            foreach (Rung rung in _Flowchart.Rungs)
                ResetRungVerticals(rung, false);
        }

        /// <summary>
        /// Reset the vertical positions of all blocks in a rung.
        /// </summary>
        private void ResetRungVerticals(Rung rung, bool resetVerticals)
        {
            // When resetVerticals is true, only the cells of this rung's blocks are cleared before
            // the flags are painted again. The rung end is skipped.
            if (resetVerticals)
            {
                foreach (BlockBase baseBlock in rung.Blocks)
                {
                    if (baseBlock.Type == BlockTypes.RungEnd)
                        continue;

                    _Cells[baseBlock.Address].Verticals = RungVerticals.None;
                }
            }
            // The flags painted here come only from block connections. The pass after the loop
            // extends them through empty cells.
            foreach (BlockBase block in rung.Blocks)
            {
                if (block.Type == BlockTypes.RungEnd)
                    continue;

                Cell cell = _Cells[block.Address];

                switch (block.Type)
                {
                    case BlockTypes.RungEnd:
                        break;

                    case BlockTypes.Decision:
                    case BlockTypes.NoOp:
                    case BlockTypes.Compare:
                        // paint vertical (right) bus
                        BlockBase destBlock = block.Connections.FindConnection(ConnectionTypes.Yes).DestBlock;

                        // A Yes connection that leads to a block on another row is a branch
                        // rejoining higher up. This cell gets RightAscending, and the cell to the
                        // left of the destination gets RightDescending. When the destination is
                        // above, every row strictly between them gets RightVerticals in this
                        // block's column, and missing cells are created.
                        if (destBlock.Row != block.Row)
                        {
                            cell.Verticals |= RungVerticals.RightAscending;
                            _Cells[destBlock.Row, destBlock.Col - 1].Verticals |= RungVerticals.RightDescending;

                            for (int i = destBlock.Row + 1; i < block.Row; i++)
                            {
                                if (_Cells[i, block.Col] == null)
                                    _Cells[i, block.Col] = new Cell(i, block.Col);

                                _Cells[i, block.Col].Verticals |= RungVerticals.RightVerticals;
                            }
                        }

                        // paint vertical (left) bus
                        BlockBase sourceBlock = block.Connections.FindConnection(ConnectionTypes.No).DestBlock;
                        // When the No connection leads to a block in the same column, a left bus
                        // links the two. This cell gets LeftDescending and that block's cell gets
                        // LeftAscending.
                        if (sourceBlock.Type != BlockTypes.RungEnd && block.Col == sourceBlock.Col)
                        {
                            cell.Verticals |= RungVerticals.LeftDescending;
                            _Cells[sourceBlock.Address].Verticals |= RungVerticals.LeftAscending;
                            _Cells[block.Row, sourceBlock.Col].Verticals |= RungVerticals.LeftDescending;
                        }
                        break;

                    case BlockTypes.Control:
                    case BlockTypes.Message:
                    case BlockTypes.Move:
                    case BlockTypes.Math:
                        BlockBase leftBlock;
                        // For these block types, an Out connection to a coil is drawn as a left
                        // bus from this cell down to the coil.
                        leftBlock = block.Connections.FindConnection(ConnectionTypes.Out).DestBlock;	// get coil

                        if (leftBlock is CoilBlock)
                        {
                            cell.Verticals |= RungVerticals.LeftDescending;
                            _Cells[leftBlock.Address].Verticals |= RungVerticals.LeftAscending;
                        }

                        break;

                    default:
                        // Any block type not listed above is not allowed in a rung and stops the
                        // rebuild with an exception.
                        throw new Exception("FrmLadderDiagramEditor.ResetRungVerticals: Invalid rung element type.");
                }
            }

            // make sure empty cells are painted
            for (int i = rung.FirstRow + 1; i <= rung.LastRow - 1; i++)
            {
                // Interior rows only, FirstRow + 1 through LastRow - 1, are filled in so that no
                // cell is missing. Rows are handled top to bottom, so a flag copied into one empty
                // cell carries on into the next row down.
                for (int j = 0; j <= Utilities.App.Product.MaxColIndex; j++)
                {
                    Cell cell = _Cells[i, j];

                    // A missing cell is created here so that the bus can be painted through it.
                    if (cell == null)
                        _Cells[i, j] = new Cell(i, j);
                    cell = _Cells[i, j];

                    if (cell.Block == null)
                    {
                        cell.Verticals = RungVerticals.None;

                        // An empty cell under a descending bus gets both the Ascending and
                        // Descending flag for that side, which lets the bus pass straight through
                        // it.
                        if (_Cells[i - 1, j].HasVertical(RungVerticals.LeftDescending))
                        {
                            cell.Verticals |= RungVerticals.LeftAscending;
                            cell.Verticals |= RungVerticals.LeftDescending;
                        }

                        if (_Cells[i - 1, j].HasVertical(RungVerticals.RightDescending))
                        {
                            cell.Verticals |= RungVerticals.RightAscending;
                            cell.Verticals |= RungVerticals.RightDescending;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If a rung has no elements on its last row, then move up one row.
        /// Repeat the process, but don't go above the rung's first row.
        /// </summary>
        private void CollapseLastRung()
        {
            Rung rung = _Flowchart.LastRung;

            // Stops at the rung's first row, so a rung never shrinks below one row.
            while (rung.LastRow > rung.FirstRow && IsRowEmpty(rung.LastRow))
            {
                _Flowchart.LastRung.LastRow--;
            }
        }
        #region Ladder Editor Interface

        /// <summary>
        /// Creates a block and adds it to the instance list and flowchart
        /// through a drop command.
        /// </summary>
        private void UI_DropRungElement(BlockTypes blockType, NanoProject.Blocks.BlockAddress cellLocation, Directions connectionDirection)
        {
            // The project-wide block limit is checked first. When one more block would exceed it,
            // the user is warned and the editor returns to plain drawing mode with the default
            // cursor, without running any command.
            if (_Project.BlockCount + 1 > Utilities.App.Product.MaxBlocksPerProject)
            {
                MessageBox.Show(string.Format(Resources.Resources.Error_BlockCountExceeded_Project, Utilities.App.Product.MaxBlocksPerProject), Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                OnDrawingModeReset();

                _GridMode = GridModes.Drawing;

                _CursorType = CursorTypes.Default;
                Cursor = Cursors.Default;

                return;
            }

            // The per-chart limit is skipped while the drawing mode is NoOp, so NoOp drops are not
            // counted against it.
            if (_BlockDrawingMode != BlockTypes.NoOp)
            {
                if (_Flowchart.BlockCount + 1 > Utilities.App.Product.MaxBlocksPerChart)
                {
                    MessageBox.Show(string.Format(Resources.Resources.Error_BlockCountExceeded_Ladderchart, Utilities.App.Product.MaxBlocksPerChart), Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    OnDrawingModeReset();

                    _GridMode = GridModes.Drawing;

                    _CursorType = CursorTypes.Default;
                    Cursor = Cursors.Default;

                    return;
                }
            }

            // The flag is set only when a NoOp is dropped onto a cell that already holds a
            // non-NoOp block, which is the replace case that IsNoOpDropOK allows.
            bool targetCellHasMatchingContact = false;

            if (blockType == BlockTypes.NoOp)
                if (_Cells.ContainsBlock(cellLocation))
                    if (_Cells[cellLocation].Block.Type != BlockTypes.NoOp)
                        targetCellHasMatchingContact = true;

            DropRungElementParameter dropParameter;

            dropParameter = new DropRungElementParameter(this, blockType, cellLocation, connectionDirection, targetCellHasMatchingContact);

            DropRungElementCommand command = new DropRungElementCommand(dropParameter);
            // The drop is carried out by DropRungElementCommand through _CommandService, not
            // directly by this method.
            _CommandService.Execute(command);
        }

        /// <summary>
        /// Deletes a block from the instance list and/or the flowchart.
        /// </summary>
        private void UI_DeleteRungElement(NanoProject.Blocks.BlockAddress blockAddress)
        {
            BlockBase block = _Cells[blockAddress].Block;
            Rung rung = block.Rung;

            // A contact on the rung's first row is not removed. A NoOp is dropped over it, with
            // the replace flag set, so that cell keeps a block. Every other element goes through
            // DeleteRungElementCommand.
            if (block is ContactBlock && block.Row == rung.FirstRow)
            {
                DropRungElementParameter dropParameter;

                dropParameter = new DropRungElementParameter(this, BlockTypes.NoOp, blockAddress, Directions.None, true);

                DropRungElementCommand command = new DropRungElementCommand(dropParameter);
                _CommandService.Execute(command);
            }
            else
            {
                DeleteRungElementParameter deleteRungElemParameter = new DeleteRungElementParameter(this, blockAddress);
                DeleteRungElementCommand c = new DeleteRungElementCommand(deleteRungElemParameter);
                _CommandService.Execute(c);
            }
        }

        /// <summary>
        /// Builds a ReplaceRungElementCommand for the cell and runs it through _CommandService. The
        /// method itself does not check whether the replacement is allowed.
        /// </summary>
        private void UI_ReplaceRungElement(BlockTypes newBlockType, NanoProject.Blocks.BlockAddress cellLocation)
        {
            NanoProject.UI.LogicEditor.Cell checkCell = _Cells[cellLocation];
            NanoProject.Blocks.BlockBase checkblock = checkCell.Block;

            ReplaceRungElementParameter replaceRungParameter;

            replaceRungParameter = new ReplaceRungElementParameter(this, newBlockType, cellLocation);
            ReplaceRungElementCommand c = new ReplaceRungElementCommand(replaceRungParameter);
            _CommandService.Execute(c);
        }

        private void LDE_DropCoil(NanoProject.Blocks.BlockAddress dropAddress, BlockTypes coilType, Rung rung)
        {
            // A missing target cell is created so the new coil has somewhere to live.
            Cell targetCell = _Cells[dropAddress];

            if (targetCell == null)
            {
                _Cells[dropAddress] = new Cell(dropAddress);
                targetCell = _Cells[dropAddress];
            }

            // The walk follows the coil chain through Out connections, starting from the rung's
            // first coil. It stops at the last coil on or above the target row, or at the rung
            // end, and leaves blockBelow as the link that followed it. For example, with coils on
            // rows 1 and 3 and a drop on row 2, the walk stops at the row-1 coil and the new coil
            // goes between the two.
            CoilBlock blockAbove = rung.FirstCoil;
            BlockBase blockBelow = blockAbove.FindConnection(ConnectionTypes.Out).DestBlock;

            while (blockBelow.Type != BlockTypes.RungEnd && blockBelow.Row <= targetCell.Row)
            {
                blockAbove = (CoilBlock)blockBelow;
                blockBelow = blockAbove.FindConnection(ConnectionTypes.Out).DestBlock;
            }

            // When the rung end sits on the target row, the rung gains a row so the coil fits
            // above its end.
            if (rung.RungEnd.Row == targetCell.Row)
                rung.LastRow++;

            // make coil
            CoilBlock newCoil = (CoilBlock)Product_CreateBlock(coilType);
            newCoil.Address = targetCell.Address;
            newCoil.DAL_ID = _Flowchart.NextTempBlockID();

            // The creation is recorded before the block is added to the rung and the flowchart.
            // Each connection change below is likewise recorded just before its assignment.
            _Recorder.RecordBlockStep(RecorderStepActions.Create, newCoil);

            rung.AddBlock(newCoil);
            _Flowchart.AddBlock(newCoil, false);

            _Cells[newCoil.Address].Block = newCoil;

            // The link is spliced in two steps: the coil above now leads to the new coil, and the
            // new coil leads to whatever followed the coil above.
            Connection conn = blockAbove.FindConnection(ConnectionTypes.Out);
            _Recorder.RecordConnectionStep(RecorderStepActions.Change, blockAbove, conn);
            {
                conn.DestBlock = newCoil;
            }

            // connect coils
            conn = newCoil.FindConnection(ConnectionTypes.Out);
            _Recorder.RecordConnectionStep(RecorderStepActions.Change, newCoil, conn);
            {
                conn.DestBlock = blockBelow;
            }
        }

        /// <summary>
        /// Adds a contact at the dropAddress. Uses the block above the dropAddress
        /// to set the connections of the new contact and connects that block
        /// to the new contact.
        /// </summary>
        /// <param name="dropAddress"></param>
        /// <param name="rung"></param>
        private void LDE_DropContactBelow(NanoProject.Blocks.BlockAddress dropAddress, BlockTypes contactType, Rung rung)
        {
            // A missing target cell is created so the new contact can be placed in it.
            Cell targetCell = _Cells[dropAddress];

            if (targetCell == null)
            {
                _Cells[dropAddress] = new Cell(dropAddress);
                targetCell = _Cells[dropAddress];
            }

            // The No connection of the block above is captured now, but it is only redirected
            // after the new contact has copied its connections.
            BlockBase blockAbove = rung.FindBlockAbove(targetCell.Address);
            Connection conn = blockAbove.FindConnection(ConnectionTypes.No);

            // The new contact has SwapYesNo applied before its address and temporary ID are
            // assigned.
            ContactBlock newContact = (ContactBlock)Product_CreateBlock(contactType);
            newContact.SwapYesNo();
            newContact.Address = targetCell.Address;
            newContact.DAL_ID = _Flowchart.NextTempBlockID();

            _Recorder.RecordBlockStep(RecorderStepActions.Create, newContact);

            rung.AddBlock(newContact);
            _Flowchart.AddBlock(newContact, false);

            targetCell.Block = newContact;

            // Each connection of the new contact takes the destination of the same-typed
            // connection of the block above. Doing this before the redirect below means the No
            // connection copies the old destination rather than pointing back at the new contact.
            foreach (Connection c in newContact.Connections)
            {
                _Recorder.RecordConnectionStep(RecorderStepActions.Change, newContact, c);
                {
                    c.DestBlock = blockAbove.FindConnection(c.Type).DestBlock;
                }
            }

            // Last, the block above's No connection is pointed at the new contact. This is the
            // same-column No link that ResetRungVerticals draws as a left bus.
            _Recorder.RecordConnectionStep(RecorderStepActions.Change, blockAbove, conn);
            {
                conn.DestBlock = newContact;
            }
        }

        #endregion
    }
}
