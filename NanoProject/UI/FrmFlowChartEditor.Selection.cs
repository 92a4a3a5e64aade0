#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using Message = System.Windows.Forms.Message;

#endregion

namespace NanoProject.UI
{
    public sealed partial class FrmFlowChartEditor
    {
        #region Cut Copy Paste
        /// <summary>
        /// Do all the various tests that determines if a block can be dropped
        /// at a particular cell, based on the locale and the contents of that cell.
        /// 
        /// Return true if no errors were found.
        /// 
        /// Else append the error messages to sbError and return false.
        /// </summary>
        private bool CCP_TestBlockDropability(EditOpTypes opType, PasteBuffer.BlockPasteItem pasteBlock, List<int> connectorExcludeList, StringBuilder sbError)
        {
            // Errors are detected by growth of sbError rather than a flag, so text already in the
            // builder from earlier checks does not make this call fail; the caller can pass one
            // builder through many calls.
            var startErrorLength = sbError.Length;

            // Each cell the block would cover is tested, from its top row down; a block of height
            // 3 pasted at row 5 checks rows 5, 6 and 7 in the same column.
            for (var h = 0; h < pasteBlock.Height; h++)
            {
                var cellAddress = new Blocks.BlockAddress(pasteBlock.BlockPasteAddress.Row + h, pasteBlock.BlockPasteAddress.Col);

                if (!_Cells.IsEmpty(cellAddress))
                {
                    if (_Cells.ContainsBlock(cellAddress))
                    {
                        //Check to see if the cell contains a block; if it does, it is OK if:
                        //the operation is a move AND the block is one the user has selected)
                        if ((opType != EditOpTypes.Move || _PasteBuffer.FindBlockItem(cellAddress, false) == null))
                        {
                            // Row numbers shown to the user are offset by Limits.FirstRow so they
                            // match the grid labels, not the zero-based internal index.
                            sbError.Append(string.Format(Resources.Resources.CCP_CantDropReason1, ColumnNames.Items[cellAddress.Col], cellAddress.Row + Limits.FirstRow));
                            sbError.Append(Environment.NewLine);
                            // Only one message is reported per cell row of the block; the break
                            // leaves the segment loop too, because an occupied cell is already
                            // enough to refuse the drop.
                            break;
                        }
                    }

                    foreach (var segment in _Cells[cellAddress].Segments)
                    {
                        // On a move, segments belonging to connectors being moved along with the
                        // blocks are skipped; a null exclude list means every segment is checked.
                        if ((opType != EditOpTypes.Move || connectorExcludeList == null || !connectorExcludeList.Contains(segment.ConnectorID)))
                        {
                            //Ignore connectors the user has selected, if the operation is a Move

                            //Check for the case where an existing connection passes through the center of where the block would be placed:
                            if (LogicEditor.FCEUtil.GoesThroughCenter(segment))
                            {
                                sbError.Append(string.Format(Resources.Resources.CCP_CantDropReason2, ColumnNames.Items[cellAddress.Col], cellAddress.Row + Limits.FirstRow));
                                sbError.Append(Environment.NewLine);
                                // The break ends the scan of this cell's segments only; the outer
                                // loop still goes on to the next row of the block.
                                break;
                            }

                            // Segments that sit in the top or bottom row of a cell are only a
                            // problem for tall blocks, where they would meet the block's inside
                            // edge.
                            if (pasteBlock.Height > 1)
                            {
                                //For Tall multi row blocks:
                                if (LogicEditor.FCEUtil.InTopRow(segment) && h > 0)
                                {
                                    sbError.Append(string.Format(Resources.Resources.CCP_CantDropReason3, ColumnNames.Items[cellAddress.Col], cellAddress.Row + Limits.FirstRow));
                                    sbError.Append(Environment.NewLine);
                                    break;
                                }
                                // A segment in the bottom row of a cell is allowed only at the
                                // block's last row, where the block's bottom edge is.
                                if (LogicEditor.FCEUtil.InBottomRow(segment) && h < pasteBlock.Height - 1)
                                {
                                    sbError.Append(string.Format(Resources.Resources.CCP_CantDropReason4, ColumnNames.Items[cellAddress.Col], cellAddress.Row + Limits.FirstRow));
                                    sbError.Append(Environment.NewLine);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return sbError.Length == startErrorLength;
        }

        /// <summary>
        ///     Do a automatic route detection for a particular connector.
        ///     Return true if OK; else append an error message to sbError and return false.
        /// </summary>
        /// <param name="pasteConnection">The paste connection.</param>
        /// <param name="sbError">The sb error.</param>
        private bool CCP_TestForConnectorRoutability(EditOpTypes opType, PasteBuffer.ConnectionPasteItem pasteConnection, StringBuilder sbError)
        {
            var startErrorLength = sbError.Length;
            var doingMove = opType == EditOpTypes.Move;
            var sourcePasteBlock = _PasteBuffer.FindBlockItem(pasteConnection.SourceAddress, false);
            var destPasteBlock = _PasteBuffer.FindBlockItem(pasteConnection.DestAddress, false);

            // Routing is checked only when both ends are blocks in the paste buffer and a stored
            // route exists; loop-back connectors are never checked here.
            if (sourcePasteBlock != null && destPasteBlock != null && pasteConnection.RouteList != null && pasteConnection.LineType != LineTypes.LoopBack)
            {
                //Find the route.
                var sourceAddress = new Blocks.BlockAddress(sourcePasteBlock.BlockPasteAddress);

                // Yes and Bottom anchors leave from the block's last row; other anchors leave from
                // its middle row. For a block of height 3 at row 4, Bottom starts at row 6 and a
                // side anchor at row 5 (4 + (3-1)/2).
                if (pasteConnection.SourceAnchor == Anchors.BlockBottom || pasteConnection.SourceAnchor == Anchors.BottomCenter)
                {
                    sourceAddress.Row += (sourcePasteBlock.Height - 1);
                }
                else
                {
                    sourceAddress.Row += (sourcePasteBlock.Height - 1) / 2;
                }

                var routeStatus = IPL_AutoRoute_DetailedRoute(pasteConnection.RouteList, sourceAddress, pasteConnection.SourceAnchor, doingMove);

                //If the route is blocked, we need to report the error.
                if (routeStatus.Status == PathStatuses.Blocked)
                {
                    switch (opType)
                    {
                        case EditOpTypes.Move:
                            // For a move the source block is still in its old cell, so its type is
                            // read from the grid at the original address, and the message names
                            // that old position.
                            sbError.AppendFormat(Resources.Resources.CCP_CantDropReason5_Move, LogicEditor.FCEUtil.BlockTitle(_Cells[sourcePasteBlock.BlockAddress].Block.Type), ColumnNames.Items[sourcePasteBlock.BlockAddress.Col], sourcePasteBlock.BlockAddress.Row + Limits.FirstRow);
                            sbError.Append(Environment.NewLine);
                            break;
                        case EditOpTypes.Paste:
                            // For a paste the block is not in the grid yet, so its type comes from
                            // the paste item and the message names the computed drop address.
                            sbError.AppendFormat(Resources.Resources.CCP_CantDropReason5_Paste, LogicEditor.FCEUtil.BlockTitle(sourcePasteBlock.BlockType), ColumnNames.Items[sourceAddress.Col], sourceAddress.Row + Limits.FirstRow);
                            sbError.Append(Environment.NewLine);
                            break;
                    }
                }
            }

            // Only a Blocked route adds text; any other status, or an opType other than Move or
            // Paste, passes.
            return sbError.Length == startErrorLength;
        }
        #endregion

        #region Selection
        /// <summary>
        /// Clear the selection.
        /// </summary>
        public void Selection_ClearNoRepaint()
        {
            Selection_ClearGrabHandles();
            // The old selection rectangle is marked undefined before the object is replaced, in
            // case anything else still holds a reference to it.
            _Selection.SelRectP.Defined = false;
            _Selection = new LogicEditor.Selections();
            // A fresh Selections has its AffectedCells list set up here; other Selection_Add
            // methods also check it for null before use.
            _Selection.AffectedCells = new LogicEditor.RedrawCellList(this);
        }

        /// <summary>
        /// Clear the selection and redraw.
        /// </summary>
        public override void Selection_Clear()
        {
            Selection_ClearNoRepaint();
            // Any drag in progress is cancelled, as there is nothing selected to drag any longer.
            _Mouse.DragMode = ObjectDragModes.None;
            EditMenuItemEnable(false, EditMenuItems.Cut | EditMenuItems.Copy);
            Invalidate(RedrawModes.ViewPort);
        }

        /// <summary>
        /// Hides the grab handles.
        /// </summary>
        public void Selection_ClearGrabHandles()
        {
        }

        /// <summary>
        /// Add a block to the selection.
        /// </summary>
        /// <param name="cellAddress"></param>
        private void Selection_AddBlock(Blocks.BlockAddress cellAddress)
        {
            //block add then put the attached connectors in the selection as well.
            var rootBlock = _Cells[cellAddress].RootBlock;

            // Clicking any cell of a tall block selects the block through its root cell.
            Selection_AddRootBlock(rootBlock);
        }

        /// <summary>
        /// Functional part of Selection_AddBlock
        /// </summary>
        /// <param name="rootBlock">Root Block to be added</param>
        private void Selection_AddRootBlock(Blocks.BlockBase rootBlock)
        {
            //Determine which cell our mouse was over when selected
            var blockAddress = rootBlock.Address;

            // The cell is queued for redraw whether the block is being added or toggled off.
            _Selection.AffectedCells.Add(blockAddress);

            // With Control held a second click removes the block; without Control a repeat click
            // leaves it selected.
            if (_KeyDown[_Key.Control] && _Selection.HasBlock(blockAddress))
            {
                //remove the root block from the selection if  control key is down and the block is already in list: a toggle.
                _Selection.BlockAddresses.Remove(blockAddress);
            }
            else if (!_Selection.HasBlock(blockAddress))
            {
                //It is not already in the list
                _Selection.BlockAddresses.Add(blockAddress);
            }

            //For each cell the root block occupies, select any joined connectors.
            for (var h = 0; h < rootBlock.Height; h++)
            {
                var thisCell = _Cells[blockAddress.Row + h, blockAddress.Col];

                foreach (var segment in thisCell.Segments)
                {
                    //Select the connections - note the connections might not be at the origin cell.
                    //Check to see if the cells involve the end or the start of a connection

                    if (((segment.Start.Origin || segment.Start.End) && segment.Start.Address == thisCell.Address) || ((segment.End.Origin || segment.End.End) && segment.End.Address == thisCell.Address))
                    {
                        var connectorID = segment.ConnectorID;

                        _Selection.AffectedCells.Add(_FCEConnectors[connectorID]);

                        // A connector toggles off with Control only when neither end block is
                        // still selected; while an end block is selected the connector stays
                        // locked in the selection.
                        if (_KeyDown[_Key.Control] && _Selection.ConnectorIDs.Contains(connectorID))
                        {
                            //control key is down and this connector is already in the list: a toggle:
                            if (!_Selection.HasBlock(_FCEConnectors[connectorID][0].Start.Address) && !_Selection.HasBlock(_FCEConnectors[connectorID][_FCEConnectors[connectorID].Count - 1].End.Address))
                            {
                                //if its start/end points are not in the block address list: then make it removable. Otherwise the selection is locked.
                                _Selection.ConnectorIDs.Remove(connectorID);
                            }
                        }
                        else if (!_Selection.ConnectorIDs.Contains(connectorID))
                        {
                            _Selection.ConnectorIDs.Add(connectorID);
                        }
                    }
                }
            }

            EditMenuItemEnable(true, EditMenuItems.Cut | EditMenuItems.Copy);
            Cursor = Cursors.Default;
            _CursorType = CursorTypes.Default;
        }

        /// <summary>
        /// Add a cell to the selection.
        /// This also adds any notes or blocks.
        /// </summary>
        /// <param name="cellAddress"></param>
        private void Selection_AddCell(Blocks.BlockAddress cellAddress)
        {
            // The wait cursor is put back to Default only on the empty-cell and block paths; a
            // cell holding only notes leaves it set here.
            Cursor = Cursors.WaitCursor;

            if (_Selection.AffectedCells == null)
            {
                _Selection.AffectedCells = new LogicEditor.RedrawCellList(this);
            }

            //Add the empty cell to the selection.
            if (_Cells.IsEmpty(cellAddress) && !_Cells.ContainsBlock(cellAddress) && !_Cells.ContainsNote(cellAddress))
            {
                _Selection.AffectedCells.Add(cellAddress);

                if (_KeyDown[_Key.Control] && _Selection.HasBlock(cellAddress))
                {
                    //remove the block from the list if  control key is down and the block is already in list: a toggle.
                    _Selection.BlockAddresses.Remove(cellAddress);
                }
                else if (!_Selection.HasBlock(cellAddress))
                {
                    //It's not already there
                    _Selection.BlockAddresses.Add(cellAddress);
                }
                EditMenuItemEnable(true, EditMenuItems.Cut | EditMenuItems.Copy);

                Cursor = Cursors.Default;
                _CursorType = CursorTypes.Default;

                // An empty cell can hold no block or notes, so nothing more is done.
                return;
            }

            //Block add then put the attached connectors in the selection as well.
            if (_Cells.ContainsBlock(cellAddress))
            {
                Selection_AddBlock(cellAddress);
            }

            //Add any notes at this address to the selection
            foreach (var noteID in _Cells[cellAddress].Notes.Keys)
            {
                if (_KeyDown[_Key.Control] && _Selection.NoteIDs.Contains(noteID))
                {
                    //remove the note from the list if  control key is down and the note is already in list: a toggle.
                    _Selection.NoteIDs.Remove(noteID);
                }
                else if (!_Selection.NoteIDs.Contains(noteID))
                {
                    //It's not already there
                    _Selection.NoteIDs.Add(noteID);
                }
            }

            EditMenuItemEnable(true, EditMenuItems.Cut | EditMenuItems.Copy);
        }

        /// <summary>
        /// Add a connector to the selection
        /// </summary>
        /// <param name="ConnectorID"></param>
        private void Selection_AddConnector(int ConnectorID)
        {
            if (_Selection.AffectedCells == null)
            {
                _Selection.AffectedCells = new LogicEditor.RedrawCellList(this);
            }

            _Selection.AffectedCells.Add(_FCEConnectors[ConnectorID]);

            if (_KeyDown[_Key.Control] && _Selection.ConnectorIDs.Contains(ConnectorID))
            {
                //remove the connector if control key is down and connector is already in the list: a toggle.
                _Selection.ConnectorIDs.Remove(ConnectorID);
            }
            else if (!_Selection.ConnectorIDs.Contains(ConnectorID))
            {
                //Else it's not already there - add it:
                _Selection.ConnectorIDs.Add(ConnectorID);
            }

            EditMenuItemEnable(true, EditMenuItems.Cut | EditMenuItems.Copy);
        }

        /// <summary>
        /// Add a note to the selection.
        /// </summary>
        /// <param name="NoteNumber"></param>
        private void Selection_AddNote(int NoteNumber)
        {
            if (_Selection.AffectedCells == null)
            {
                _Selection.AffectedCells = new LogicEditor.RedrawCellList(this);
            }

            //check if given NoteNumber is a valid key in flowchart or not
            if (!_Flowchart.Notes.ContainsKey(NoteNumber))
            {
                return;
            }
            
            _Selection.AffectedCells.Add(_Flowchart.Notes[NoteNumber].Address);

            if (_KeyDown[_Key.Control] && _Selection.NoteIDs.Contains(NoteNumber))
            {
                //remove the note if control key is down and note is already in the list: a toggle.
                _Selection.NoteIDs.Remove(NoteNumber);
            }
            else if (!_Selection.NoteIDs.Contains(NoteNumber))
            {
                //else it's not already there - add it:
                _Selection.NoteIDs.Add(NoteNumber);
            }

            EditMenuItemEnable(true, EditMenuItems.Cut | EditMenuItems.Copy);
        }

        /// <summary>
        /// Add all of the cells in a column to the selection.
        /// </summary>
        /// <param name="Column"></param>
        private void Selection_AddColumn(int Column)
        {
            if (_Selection.AffectedCells == null)
            {
                _Selection.AffectedCells = new LogicEditor.RedrawCellList(this);
            }

            // The column is recorded once; each cell in it is still passed to Selection_AddCell,
            // so a repeat call with Control held toggles every cell.
            if (!_Selection.Columns.Contains(Column))
            {
                _Selection.Columns.Add(Column);
            }

            for (var row = 0; row < FlowChartContainer.NumberOfRows; row++)
            {
                Selection_AddCell(new Blocks.BlockAddress(row, Column));
            }
        }

        /// <summary>
        /// Add all of the cells in a row to the selection.
        /// </summary>
        /// <param name="Row">ints</param>
        private void Selection_AddRow(int Row)
        {
            if (_Selection.AffectedCells == null)
            {
                _Selection.AffectedCells = new LogicEditor.RedrawCellList(this);
            }

            // The row is recorded once; each cell in it is still passed to Selection_AddCell, so a
            // repeat call with Control held toggles every cell.
            if (!_Selection.Rows.Contains(Row))
            {
                _Selection.Rows.Add(Row);
            }

            for (var col = 0; col < FlowChartContainer.NumberOfCols; col++)
            {
                Selection_AddCell(new Blocks.BlockAddress(Row, col));
            }
        }

        /// <summary>
        ///     Remove any item from the selection that contains a "PermanentBlock" block - as the flowchart must always have one of these.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <returns>True if we continue with deleting, False if the user cancelled the deletion.</returns>
        private bool Selection_RemovePermanentBlocks(string message)
        {
            var returnVal = true;

            for (var i = 0; i < _Selection.BlockAddresses.Count; i++)
            {
                var blockAddress = _Selection.BlockAddresses[i];

                if (_Cells[blockAddress] != null && _Cells[blockAddress].Block != null && _Cells[blockAddress].Block.Type == BlockTypes.Enable)
                {
                    // Each Permanent block found brings up an OK/Cancel prompt; Cancel clears the
                    // paste buffer and stops the whole deletion.
                    var dr = MessageBox.Show(Utilities.RichText.Format(String.Format(message, BlockNames.Items[_Cells[blockAddress].Block.Type])), Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);

                    if (dr == DialogResult.Cancel)
                    {
                        _PasteBuffer.Clear();
                        returnVal = false;
                        break;
                    }
                    
                    //else the user wants to continue with the deletion, so we remove it from the selection (but no further messages needed regarding this item)
                    //if permanentBlock is deleting Remove it from selection no need to add it in the global symbol
                    _Selection.BlockAddresses.RemoveAt(i);

                    for (int j = 0; j < _Selection.ConnectorIDs.Count; j++)
                    {
                        int connectorID = _Selection.ConnectorIDs[j];
                        // Connectors that end at the kept Permanent block are dropped from the
                        // selection unless their start block is still being deleted.
                        if ((_FCEConnectors.ContainsKey(connectorID)) && (_FCEConnectors[connectorID].LastSegmentPoint.Address == blockAddress && (!_Selection.BlockAddresses.Contains(_FCEConnectors[connectorID].FirstSegmentPoint.Address))))
                        {
                            // Entries are marked with -1 and removed afterwards, so the list is
                            // not changed while it is walked by index.
                            _Selection.ConnectorIDs[j] = -1;
                        }
                    }

                    //Remove all connector IDs that were marked -1.
                    Predicate<int> CheckPosition = delegate(int id)
                    {
                        return (id == -1);
                    };
                    _Selection.ConnectorIDs.RemoveAll(CheckPosition);

                    // The paste buffer is rebuilt from the reduced selection so it no longer holds
                    // the Permanent block.
                    CCP_SerializeSelection();

                    RedrawCell(blockAddress);
                    break; // since we iterate from the top block
                }
            }
            return returnVal;
        }

        /// <summary>
        /// Delete all blocks, connectors and notes that are placed in selection.
        /// Redraw the cell of the block that was deleted.
        /// </summary>
        /// <param name="opType">EditOpTypes</param>
        /// <param name="recordDeletion">bool</param>
        /// <param name="validateAfterDelete">bool</param>
        /// <param name="notifyTnD">bool</param>
        private void Selection_Delete(EditOpTypes opType, bool recordDeletion, bool validateAfterDelete, bool notifyTnD)
        {
            Utilities.Tracer.TraceEditEvent(TraceEventType.Verbose, Utilities.EditEventID.DeleteEvent, string.Format("Selection_Delete in flowchart '{0}'!", _Flowchart.Name));
            Utilities.Tracer.IndentEditEventsTrace();

            // A move deletes from the old place and re-creates the blocks, so Permanent blocks are
            // only kept out of plain deletes.
            if (opType != EditOpTypes.Move && !Selection_RemovePermanentBlocks(Resources.Resources.Error_Delete_SelectionHasPermanentBlock))
            {
                return;
            }

            //Check to ensure no selection has the start and end blocks for a DoLoop that only have one of the two ends in the selection:
            foreach (var connectorID in _Selection.ConnectorIDs)
            {
                if (_FCEConnectors.ContainsKey(connectorID))
                {
                    var connector = _FCEConnectors[connectorID];

                    // A Loop connector can be deleted only when both its start and end blocks are
                    // in the selection; otherwise the whole delete is refused before anything is
                    // changed or recorded.
                    if (connector[0].Type == LineTypes.LoopBack)
                    {
                        // At lease one of the endpoints is missing from the connector.
                        if (!_Selection.BlockAddresses.Contains(connector.StartCellAddress) || !_Selection.BlockAddresses.Contains(connector.EndCellAddress))
                        {
                            MessageBox.Show(Resources.Resources.Error_DoLoopConnectorCannotBeDeleted, Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                }
            }

            // The affected cells are collected before anything is deleted, because afterwards the
            // connectors and notes can no longer be looked up.
            var redrawList = new LogicEditor.RedrawCellList(this);

            //Collect the cells of arrows, blocks and notes being deleted.
            foreach (var blockAddress in _Selection.BlockAddresses)
            {
                redrawList.Add(blockAddress);
            }
            foreach (var connectorId in _Selection.ConnectorIDs)
            {
                if (_FCEConnectors.ContainsKey(connectorId))
                {
                    redrawList.Add(_FCEConnectors[connectorId]);
                }
            }
            foreach (var noteId in _Selection.NoteIDs)
            {
                redrawList.Add(_Flowchart.Notes[noteId]);
            }

            // Start recording this operation - unless we're doing an Undo
            var startedRecording = false;
            // When recordDeletion is false (as during an undo) or the recorder is busy, the steps
            // below still call the recorder but no new operation is started or stopped here.
            if (recordDeletion == true && _Recorder.State == UndoRedo.RecorderStates.Stopped)
            {
                //Start a new recording operation, of the correct type.

                if (_Selection.BlockAddresses.Count == 1 && _Selection.ConnectorIDs.Count == 0 && _Selection.NoteIDs.Count == 0)
                {
                    _Recorder.Start(UndoRedo.RecorderOperationTypes.Delete, Resources.Resources.UnDo_Item_Block);
                }
                else if (_Selection.BlockAddresses.Count > 1 && _Selection.ConnectorIDs.Count == 0 && _Selection.NoteIDs.Count == 0)
                {
                    _Recorder.Start(UndoRedo.RecorderOperationTypes.Delete, Resources.Resources.UnDo_Item_Blocks);
                }
                else if (_Selection.BlockAddresses.Count == 0 && _Selection.ConnectorIDs.Count == 1 && _Selection.NoteIDs.Count == 0)
                {
                    _Recorder.Start(UndoRedo.RecorderOperationTypes.Delete, Resources.Resources.UnDo_Item_Connector);
                }
                else if (_Selection.BlockAddresses.Count == 0 && _Selection.ConnectorIDs.Count > 1 && _Selection.NoteIDs.Count == 0)
                {
                    _Recorder.Start(UndoRedo.RecorderOperationTypes.Delete, Resources.Resources.UnDo_Item_Connectors);
                }
                else if (_Selection.BlockAddresses.Count == 0 && _Selection.ConnectorIDs.Count == 0 && _Selection.NoteIDs.Count == 1)
                {
                    _Recorder.Start(UndoRedo.RecorderOperationTypes.Delete, Resources.Resources.UnDo_Item_Note);
                }
                else if (_Selection.BlockAddresses.Count == 0 && _Selection.ConnectorIDs.Count == 0 && _Selection.NoteIDs.Count > 1)
                {
                    _Recorder.Start(UndoRedo.RecorderOperationTypes.Delete, Resources.Resources.UnDo_Item_Notes);
                }
                else //anything else
                {
                    _Recorder.Start(UndoRedo.RecorderOperationTypes.Delete, Resources.Resources.UnDo_Item_Selection);
                }
                startedRecording = true;
            }

            // Record the deletion of connectors & blocks - it must actually occur later, because
            // the undo functions will need to find things in it
            #region recorder connection

            foreach (var ConnectorID in _Selection.ConnectorIDs)
            {
                _Recorder.RecordConnectorStep(UndoRedo.RecorderStepActions.Delete, ConnectorID, false);

                var theConnector = _FCEConnectors[ConnectorID];

                var startBlockAddress = _Cells[theConnector.StartCellAddress].RootCellAddress;
                var theBlock = _Flowchart.BlockReferenceForAddress(startBlockAddress);
                var theConnection = theBlock.Connections.FindConnection(theConnector.FirstSegmentPoint.Anchor);

                //Record the deletion of the connection only if switch set; otherwise just record a change
                if (Utilities.App.Config_DeleteConnectionWithConnector)
                {
                    _Recorder.RecordConnectionStep(UndoRedo.RecorderStepActions.Delete, theBlock, theConnection);
                }
                else
                {
                    _Recorder.RecordConnectionStep(UndoRedo.RecorderStepActions.Change, theBlock, theConnection);
                }
            }
            #endregion

            // Record deletion of connections to deleted blocks
            #region recorder connectionDestBlock
            for (var row = 0; row < FlowChartContainer.NumberOfRows; row++)
            {
                for (var col = 0; col < FlowChartContainer.NumberOfCols; col++)
                {
                    if (_Cells.ContainsRootBlock(row, col))
                    {
                        var block = _Cells[row, col].Block;

                        //if FromFN is being deleted
                        if (_Selection.HasBlock(block.Address))
                        {
                            foreach (Connection connection in block.Connections)
                            {
                                if (connection.DestAnchor == Anchors.BlockTop)
                                {
                                    _Recorder.RecordConnectionStep(UndoRedo.RecorderStepActions.Delete, block, connection);
                                }
                            }
                        }
                        else //block was not deleted
                        {
                            foreach (Connection connection in block.Connections)
                            {
                                //if To block is being deleted
                                if (connection.DestBlock != null && _Selection.HasBlock(connection.DestBlock.Address) && connection.DestAnchor == Anchors.BlockTop)
                                {
                                    _Recorder.RecordConnectionStep(UndoRedo.RecorderStepActions.Delete, block, connection);
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            #region connectionDrop
            //Deletion of blocks and connectors is a two-part process.

            //First we must find blocks that remain - and whose connection endpoints are changing - and update them.

            //Second we delete the selected items.

            // Update the blocks from which selected/deleted connectors exit - do not alter the selected connections themselves yet
            foreach (var id in _Selection.ConnectorIDs)
            {
                // dest is true when the block this connector ends at is also being deleted.
                var dest = _Selection.HasBlock(_FCEConnectors[id].EndCellAddress);

                // The exit branch of the start block is cleared either when the setting says so or
                // when the connector's target is going away.
                if (Utilities.App.Config_DeleteConnectionWithConnector || dest)
                {
                    //First update the blocks from which the selected connections exit
                    #region

                    var exitingBlock = _Cells[_FCEConnectors[id].StartCellAddress].Block;

                    if (exitingBlock is Blocks.OneDestinationBlock)
                    {
                        //This gives block an out connection to null - so that the out connector can be safely deleted within a later recording step
                        exitingBlock.UpdateConnection(ConnectionTypes.Out, null, Anchors.BottomCenter, Anchors.None);
                    }
                    else if (exitingBlock is Blocks.TwoDestinationBlock)
                    {
                        Connection tempConnection = null, yesConnection = null, noConnection = null;

                        //First, find out which branch the exiting connector originates from - with the data available:
                        //If the anchor type of the connector has this value: I.E. it is from side of block or from it's end.
                        switch (_FCEConnectors[id][0].Start.Anchor)
                        {
                            case Anchors.BottomCenter:
                                tempConnection = exitingBlock.Connections.Find(Connections.BottomAnchor_Source);
                                break;

                            // ReSharper disable RedundantCaseLabel - these are semantically reserved for the future - on DoLoop for example
                            case Anchors.BlockRightSide:
                            case Anchors.BlockRightBottomSide:
                                // ReSharper restore RedundantCaseLabel
                                tempConnection = exitingBlock.Connections.Find(Connections.RightSideAnchor_Source);
                                break;
                        }


                        yesConnection = exitingBlock.Connections.Find(Connections.YesConnection);
                        noConnection = exitingBlock.Connections.Find(Connections.NoConnection);


                        //Clear the branch the connector exits from:
                        switch (tempConnection.Type)
                        {
                            case ConnectionTypes.Yes:

                                // Only the branch this connector leaves from is cleared; the
                                // source anchor of that branch is kept so it still leaves the same
                                // side.
                                exitingBlock.UpdateConnection(ConnectionTypes.Yes, null, yesConnection.SourceAnchor, Anchors.None);

                                break;

                            case ConnectionTypes.No:

                                exitingBlock.UpdateConnection(ConnectionTypes.No, null, noConnection.SourceAnchor, Anchors.None);

                                break;

                            default:
                                break;
                        }
                    }
                    #endregion
                }
                else
                {
                    //*we could be loopBack so lets check where this connection Ends

                    //If the selected connection has not been deleted, yet the block that it returns to has been:
                    //then exchange the reciprocal blocks!
                    var connection = _FCEConnectors[id];

                    // The connector is kept logically here, so the start block's connection is
                    // written back with its existing destination.
                    var deletedBlock = _Cells[connection[0].Start.Address].Block;

                    if (deletedBlock is Blocks.OneDestinationBlock)
                    {
                        #region

                        var selectedConnection = deletedBlock.Connections.Find(Connections.OutConnection);

                        deletedBlock.UpdateConnection(ConnectionTypes.Out, selectedConnection.DestBlock, Anchors.BottomCenter, Anchors.BlockTop);
                        #endregion
                    }
                    else if (deletedBlock is Blocks.TwoDestinationBlock)
                    {
                        #region
                        Connection end = null, temp_yesConnection, temp_noConnection;

                        switch (_FCEConnectors[id][0].Start.Anchor)
                        {
                            case Anchors.BottomCenter:
                                end = deletedBlock.Connections.Find(Connections.BottomAnchor_Source);
                                break;

                            case Anchors.BlockRightSide:
                            case Anchors.BlockRightBottomSide:
                                end = deletedBlock.Connections.Find(Connections.RightSideAnchor_Source);
                                break;
                        }

                        switch (end.Type)
                        {
                            case ConnectionTypes.Yes:
                            {
                                temp_yesConnection = deletedBlock.Connections.Find(Connections.YesConnection);

                                deletedBlock.UpdateConnection(ConnectionTypes.Yes, temp_yesConnection.DestBlock, temp_yesConnection.SourceAnchor, Anchors.BlockTop);
                            }
                                break;

                            case ConnectionTypes.No:
                            {
                                temp_noConnection = deletedBlock.Connections.Find(Connections.NoConnection);

                                deletedBlock.UpdateConnection(ConnectionTypes.No, temp_noConnection.DestBlock, temp_noConnection.SourceAnchor, Anchors.BlockTop);
                            }
                                break;
                        }

                        #endregion

                        // This break leaves the foreach over the selected connectors, so any
                        // connectors after a two-destination block on this path are not handled in
                        // this loop.
                        break;
                    }
                }
            }

            // Now delete the selected connectors
            foreach (var connectorID in _Selection.ConnectorIDs)
            {
                // Connectors are removed after the connections on their start blocks have been
                // updated, and before the blocks themselves are deleted.
                _FCEConnectors.DeleteConnector(_Cells,connectorID);
            }

            // Now delete the  blocks
            foreach (var blockAddress in _Selection.BlockAddresses)
            {
                if (_Cells.ContainsBlock(blockAddress))
                {
                    // The block is recorded before it is deleted, so undo can rebuild it.
                    _Recorder.RecordBlockStep(UndoRedo.RecorderStepActions.Delete, _Cells[blockAddress].Block);

                    var block = _Flowchart.BlockReferenceForAddress(blockAddress);

                    _Flowchart.DeleteBlock(block);

                    // The cell's text is cleared so nothing of the deleted block is drawn there.
                    _Cells[blockAddress].InsideText.Clear();
                    _Cells[blockAddress].OutsideText.Clear();

                    Utilities.Tracer.PaintTrace.TraceEvent(TraceEventType.Verbose, 20, string.Format("Block in Cell [{0},{1}] Deleted", blockAddress.Row, blockAddress.Col));
                }
            }

            // Now change to null any connections to deleted blocks
            for (var row = 0; row < FlowChartContainer.NumberOfRows; row++)
            {
                for (var col = 0; col < FlowChartContainer.NumberOfCols; col++)
                {
                    if (_Cells.ContainsBlock(row, col))
                    {
                        var destroyedBlock = _Cells[row, col].Block;

                        if (destroyedBlock is Blocks.OneDestinationBlock)
                        {
                            var connection = destroyedBlock.Connections.Find(Connections.OutConnection);

                            if (connection.DestBlock != null && connection.DestBlock.Deleted)
                            {
                                destroyedBlock.UpdateConnection(ConnectionTypes.Out, null, Anchors.BottomCenter, Anchors.None);
                            }
                        }
                        else if (destroyedBlock is Blocks.TwoDestinationBlock)
                        {
                            var noConnection = destroyedBlock.Connections.Find(Connections.NoConnection);
                            var yesConnection = destroyedBlock.Connections.Find(Connections.YesConnection);

                            if (noConnection.DestBlock != null && noConnection.DestBlock.Deleted)
                            {
                                destroyedBlock.UpdateConnection(ConnectionTypes.No, null);
                            }

                            if (yesConnection.DestBlock != null && yesConnection.DestBlock.Deleted)
                            {
                                destroyedBlock.UpdateConnection(ConnectionTypes.Yes, null);
                            }

                        }
                    }
                }
            }
            #endregion
            #region recorder
            //Now record all deletions
            foreach (var noteID in _Selection.NoteIDs)
            {
                // The note is read before it is deleted so the recorder holds a copy and its cell
                // can still be found.
                var note = _Flowchart.Notes[noteID];

                _Recorder.RecordNoteStep(UndoRedo.RecorderStepActions.Delete, noteID, note);
                _Flowchart.DeleteNote(noteID);


                _Cells[note.Address].Notes.Remove(noteID);
            }

            // Stop is only called for a recording this method began, so an operation started by a
            // caller is left open.
            if (startedRecording)
            {
                _Recorder.Stop();
            }
            #endregion

            // Remove any deleted blocks from their cells
            foreach (var blockAddress in redrawList)
            {
                if (_Selection.HasBlock(blockAddress) && !_Cells.IsEmpty(blockAddress) && _Cells[blockAddress].Block != null)
                {
                    DeleteCellBlock(blockAddress);
                }
            }
            // Corners and hop-overs depend on the connectors that remain, so they are worked out
            // again after the deletion.
            ResetCornersAndHopOvers();


            // The selection is replaced after everything has been deleted, so it no longer refers
            // to removed items.
            _Selection = new LogicEditor.Selections();



            EditMenuItemEnable(false, EditMenuItems.Cut | EditMenuItems.Copy);

            Invalidate(RedrawModes.ViewPort);

            if (validateAfterDelete)
            {
                ValidateFlowchartEditorState(_Errors);
            }
            Utilities.Tracer.UnIndentEditEventsTrace();

            // Can't dual-drag the the mouse back onto a deleted block. remove the "over block" flag.
            if (_Mouse.InsideBlock && !_Selection.HasBlock(new Blocks.BlockAddress(_Mouse.Row, _Mouse.Col)))
            {
                _Mouse.InsideBlock = false;
            }

        }

        #endregion Selection

        private bool Selection_ItemsSelected
        {
            get
            {
                return (_Selection.BlockAddresses.Count > 0 || _Selection.ConnectorIDs.Count > 0 || _Selection.NoteIDs.Count > 0);
            }
        }

        /// <summary>
        ///     Return True if there are blocks in the existing selection.
        /// </summary>
        private bool Selection_BlocksSelected
        {
            get
            {
                if (_Selection.BlockAddresses.Count == 0)
                {
                    return false;
                }

                foreach (var address in _Selection.BlockAddresses)
                {
                    // An address can be in the selection for an empty cell, so only cells that
                    // still hold a block count.
                    if (!_Cells.IsEmpty(address) && (_Cells[address].Block != null)) return true;
                }


                return false;
            }
        }

        private void Selection_AddCellConnectors(Blocks.BlockAddress address)
        {
            if ((_Cells[address] != null) && (_Cells[address].Segments != null))
            {
                // Every segment in the cell is passed on, including those of connectors that only
                // pass through; with Control held each one toggles.
                for (var i = 0; i < _Cells[address].Segments.Count; i++)
                {
                    Selection_AddConnector(_Cells[address].Segments[i].ConnectorID);
                }
            }
        }

        /// <summary>
        /// Select all cells, notes and connectors to the right of the given column.
        /// </summary>
        /// <param name="minColumn">minmum column number</param>
        private void Selection_RightmostCells(int minColumn)
        {
            for (var row = 0; row < FlowChartContainer.NumberOfRows; row++)
            {
                for (var col = minColumn; col < FlowChartContainer.NumberOfCols; col++)
                {
                    if (_Cells[row, col] != null)
                    {
                        // Cells and their connectors are both added; with Control held, anything
                        // already selected is toggled off instead.
                        Selection_AddCell(_Cells[row, col].Address);
                        Selection_AddCellConnectors(_Cells[row, col].Address);
                    }
                }
            }
        }
    }
}
