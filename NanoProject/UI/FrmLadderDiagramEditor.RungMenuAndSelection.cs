/*
 * Handles the ladder editor's row and rung context-menu actions and keeps the editor's selection
 * up to date. Row insert and delete shift the Cell objects in _Cells up or down by one row. They
 * then bring the row fields of blocks, notes, segment endpoints and rung bounds into line with the
 * new positions. The Selection_Add methods gather block addresses, connector IDs and note IDs into
 * _Selection. Holding Control removes an item that is already selected, and each touched cell or
 * connector is queued in AffectedCells for redraw. Selection_Delete runs its steps in order: it
 * prompts about permanent blocks, refuses partial DoLoop deletes, records undo steps, detaches
 * connections, and removes connectors, blocks and notes before it resets the selection and
 * repaints.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Utilities;
using NanoProject.Blocks;
using NanoProject.UI.Commands;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.UndoRedo;


namespace NanoProject.UI
{
	public sealed partial class FrmLadderDiagramEditor : FrmLogicEditorBase
	{
		#region Menu Events

        /// <summary>
        /// Inserts an empty row just below the right-clicked row, so right-clicking row 4 opens a
        /// new row 5. It does this through an InsertRowCommand run by the command service, so the
        /// insert can be undone. The insert is refused once the grid already holds the product's
        /// maximum row count.
        /// </summary>
        private void mnuRowInsertAfter(object sender, EventArgs e)
        {
            // The test is for equality, so the row count is expected never to rise above the
            // product maximum.
            if (LadderChartContainer.NumberOfRows == App.Product.MaxNumberRows)
            {
                MessageBox.Show(string.Format(Resources.Resources.Error_Insert_TooManyRows, Utilities.App.Product.MaxNumberRows), Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Create the command object
            InsertRowParameter parameters = new InsertRowParameter(this, _Mouse.Row + 1);
            InsertRowCommand command = new InsertRowCommand(parameters);
            // Execute the command through the CommandService. This will add it to the Undo stack.
            this._CommandService.Execute(command);
        }

        /// <summary>
        /// Closes up the grid at deleteRow by moving every later row's Cell up by one and clearing
        /// the bottom row. It then shrinks the rung that held the row and moves every rung below it
        /// up. A deleteRow past the last rung's last row returns before anything is changed.
        /// </summary>
        private void LDE_RowDelete(int deleteRow)
        {
            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.RowDeleteEvent, string.Format("RowDelete(row={1})in flowchart '{0}'!", _Flowchart.Name, _Mouse.Row));
            Tracer.IndentEditEventsTrace();

            if (deleteRow > _Flowchart.LastRung.LastRow)
            {
                return;
            }
            // The rung is looked up before any cells move, so it is the rung that held deleteRow
            // that shrinks.
            Rung deleteRung = _Flowchart.GetRung(deleteRow);
            for (int row = deleteRow; row < LadderChartContainer.NumberOfRows; row++)
            {
                for (int col = 0; col < LadderChartContainer.NumberOfCols; col++)
                {
                    // The bottom row has no row below it to copy from, so it is cleared and the
                    // grid keeps its size.
                    if (row == LadderChartContainer.NumberOfRows - 1)
                    {
                        _Cells[row, col] = null;
                    }
                    else
                    {
                        // The same Cell object moves up a row, so its own row, its notes'
                        // addresses, its root block's row and its segment endpoints are all
                        // lowered here to match.
                        _Cells[row, col] = _Cells[row + 1, col];
                        if (_Cells[row, col] != null)
                        {
                            _Cells[row, col].Row = row;
                            foreach (int noteNumber in _Cells[row, col].Notes.Keys)
                            {
                                // Note positions are kept in the flowchart's Notes collection,
                                // apart from the cell, so they must be moved as well.
                                _Flowchart.Notes[noteNumber].Address.Row -= 1;
                            }
                            if (!_Cells.IsEmpty(row, col))
                            {
                                // Only the root cell of a block sets the block's row, so a block
                                // several rows tall takes the row of its top cell.
                                if (_Cells.ContainsBlock(row, col) && _Cells[row, col].IsRootCell)
                                {
                                    BlockBase block = _Cells[row, col].Block;
                                    block.Row = row;
                                }
                                foreach (Segment segment in (List<Segment>)_Cells[row, col].Segments)
                                {
                                    // An endpoint is lowered only when it sat on the row just
                                    // moved (row + 1). If a segment is listed in several cells,
                                    // each endpoint is therefore adjusted once, when its own row
                                    // is processed.
                                    if (segment.Start.Address.Row == row + 1)
                                    {
                                        segment.Start.Address.Row--;
                                    }
                                    if (segment.End.Address.Row == row + 1)
                                    {
                                        segment.End.Address.Row--;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Example: with rungs at rows 0–3 and 4–7, deleting row 2 leaves the first rung at 0–2
            // and moves the second to 3–6.
            foreach (Rung rung in _Flowchart.Rungs)
            {
                // deleteRung is null when GetRung finds no rung for the row; then only the rungs
                // that start below deleteRow are moved.
                if (deleteRung != null && rung == deleteRung)
                {
                    rung.LastRow --;
                }
                else if (rung.FirstRow > deleteRow)
                {
                    rung.FirstRow --;
                    rung.LastRow --;
                }
            }

        }
		/// <summary>
		/// Opens an empty row at insertRow by moving every row from insertRow down by one, growing
		/// the grid when spare rows run low. It then lengthens the rung that gains the row and
		/// pushes later rungs down.
		/// </summary>
		private void LDE_RowInsert(int insertRow)
		{
			Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.RowInsertEvent, string.Format("RowInsertAfter(row={1})in flowchart '{0}'!", _Flowchart.Name, insertRow));
			Tracer.IndentEditEventsTrace();

            // get relevant rung if not inserting at the first row of a rung.  If inserting at the first row of a rung,
            // keep rung to adjust to be null
			Rung insertRung = null;
			// Inserting at or above the first rung's first row leaves insertRung null, so every
			// rung from insertRow down simply moves. Inserting at the first row of a later rung
			// lengthens the rung before it instead. For example, with rungs at 0–3 and 4–7,
			// inserting at 4 makes them 0–4 and 5–8.
			if (insertRow > _Flowchart.Rungs[0].FirstRow)
			{
				insertRung = _Flowchart.GetRung(insertRow);
                // error condition - not in a rung
                if (insertRung == null)
                {
                    // A row that falls in no rung leaves the grid and the rungs unchanged.
                    return;
                }
                else if (insertRung.FirstRow == insertRow)
                {
                    insertRung = _Flowchart.GetPriorRung(insertRow);
                }
			}

			// ExpandArray is called only when two or fewer rows remain below the last rung, for
			// example 20 rows with the last rung ending at row 18. If the grid cannot grow, an
			// exception is thrown before any cell has moved.
			if (LadderChartContainer.NumberOfRows - _Flowchart.LastRung.LastRow <= 2 && ! _Cells.ExpandArray(LadderChartContainer.NumberOfRows + 1, LadderChartContainer.NumberOfCols))
			{
				throw new Exception("FrmLadderLogicEditor.RowInsertAfter: Internal Error - Tried to expand flowchart beyond product limits.");
			}

			// The loop walks from the bottom up, so each row is copied down before its own
			// contents are overwritten. It stops at insertRow + 1, which receives insertRow's cell
			// and leaves insertRow empty.
			for (int row = LadderChartContainer.NumberOfRows-1; row > insertRow; row--)
			{
				for (int col = 0; col < LadderChartContainer.NumberOfCols; col++)
				{
					if (_Cells[row-1,col] != null)
					{
						_Cells[row,col] = _Cells[row-1,col];
						_Cells[row-1,col] = null;
                        // The moved cell's address, its root block's row and its notes' addresses
                        // all go up by one so they match the cell's new position.
                        _Cells[row, col].Address.Row++;
						if (_Cells[row,col].Block != null && _Cells[row,col].IsRootCell)
						{
							BlockBase blk = _Cells[row,col].Block;
							blk.Row+=1;
						}
						foreach  (int noteNumber in _Cells[row,col].Notes.Keys)
						{
							_Flowchart.Notes[noteNumber].Address.Row+=1;
						}
						_Cells[row -1,col] = null;
					}

				}
			}
			// The rung chosen above grows by one row at its bottom. Every other rung that starts
			// at or after insertRow moves down a row, including a rung that started exactly at
			// insertRow.
			foreach (Rung rung in _Flowchart.Rungs)
			{
				if (rung == insertRung)
				{
					insertRung.LastRow++;
				}
				else if (rung.FirstRow >= insertRow)
				{
					rung.FirstRow ++;
					rung.LastRow ++;
				}
			}
		}

		/// <summary>
		/// Row 0 is ignored, so a rung is never dropped from a click on the top row.
		/// </summary>
		private void mnuRungInsert_Click(object sender, EventArgs e)
		{
			if (_Mouse.Row > 0)
			{
				UI_DropRung(_Mouse.Row);
			}
		}

		/// <summary>
		/// At least one rung must always remain, so deleting the only rung is refused with a
		/// message.
		/// </summary>
		private void mnuRungDelete_Click(object sender, EventArgs e)
		{
			if (_Flowchart.Rungs.Count == 1)
			{
				MessageBox.Show("Deleting the last rung is not allowed!", Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			UI_DeleteRung(_Mouse.Row);
		}

		/// <summary>
		/// Cutting follows the same rule as deleting: the only remaining rung cannot be cut.
		/// </summary>
		private void mnuCutRung_Click(object sender, EventArgs e)
		{
			Rung rung = _Flowchart.LastRung;
			if (_Flowchart.Rungs.Count == 1)
			{
				MessageBox.Show("Cutting the last rung is not allowed!", Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			UI_CutRung(_Mouse.Row);
		}

		/// <summary>
		/// Copying is offered only for rows below row 0, matching the rung insert handler.
		/// </summary>
		private void mnuCopyRung_Click(object sender, EventArgs e)
		{
			Rung rung = _Flowchart.LastRung;
			if (_Mouse.Row > 0)
			{
				UI_CopyRung(_Mouse.Row);
			}
		}

		/// <summary>
		/// Pasting is likewise ignored when the right-clicked row is row 0.
		/// </summary>
		private void mnuPasteRung_Click(object sender, EventArgs e)
		{
			Rung rung = _Flowchart.LastRung;
			if (_Mouse.Row > 0)
			{
			    UI_PasteRung(_Mouse.Row);
			}
		}
		#endregion

		#region Selection Methods
		
		/// <summary>
		/// Replaces _Selection with a fresh Selections and gives it a new RedrawCellList. It does
		/// not repaint or reset drag mode; Selection_Clear adds those steps.
		/// </summary>
		public void Selection_ClearNoRepaint()
		{
			Selection_ClearGrabHandles();
			_Selection.SelRectP.Defined = false;
            _Selection = new Selections();
            _Selection.AffectedCells = new RedrawCellList(this);
		}

		/// <summary>
		/// Fully clears the selection: it cancels any drag, turns off Cut and Copy, and repaints
		/// the viewport.
		/// </summary>
		public override void Selection_Clear()
		{
			Selection_ClearNoRepaint();
			_Mouse.DragMode = ObjectDragModes.None;
			EditMenuItemEnable(false, (EditMenuItems.Cut | EditMenuItems.Copy));
			Invalidate(RedrawModes.ViewPort);
		}

		// Empty because grab handles are no longer used
		public void Selection_ClearGrabHandles()
		{
		}

		/// <summary>
		/// Resolves any cell of a multi-cell block to the block's root, so the selection always
		/// stores root addresses.
		/// </summary>
		private void Selection_AddBlock(BlockAddress cellAddress)
		{
			BlockBase blockToAdd = _Cells[cellAddress].RootBlock;
			Selection_AddRootBlock(blockToAdd);
		}

		/// <summary>
		/// Toggles the block when Control is held and it is already selected; otherwise it adds the
		/// block's address if missing, so no address is listed twice. It then selects the
		/// connectors that begin or end on any cell the block covers and queues both the block and
		/// those connectors for redraw.
		/// </summary>
		private void Selection_AddRootBlock(BlockBase rootBlock)
		{
			BlockAddress rootBlockAddress = rootBlock.Address;
			_Selection.AffectedCells.Add(rootBlockAddress);
			if (_KeyDown[_Key.Control] && _Selection.HasBlock(rootBlockAddress))
			{
				_Selection.BlockAddresses.Remove(rootBlockAddress);
			}
			else if (!_Selection.HasBlock(rootBlockAddress))
			{
				_Selection.BlockAddresses.Add(rootBlockAddress);
			}
			// The block covers Height rows in its root column. For example, a block rooted at (3,
			// col) with Height 2 is checked at (3, col) and (4, col).
			for (int row = 0; row < rootBlock.Height; row++)
			{
				Cell cell = _Cells[rootBlockAddress.Row + row,rootBlockAddress.Col];
                int segId;
				foreach(Segment segment in cell.Segments)
				{
					// Only segment points flagged Origin or End at this cell count, so connectors
					// that merely pass through the cell are not picked up.
					if ((segment.Start.Origin || segment.Start.End) && segment.Start.Address == cell.Address || (segment.End.Origin || segment.End.End) && segment.End.Address == cell.Address)
					{
                        segId = segment.ConnectorID;
                        _Selection.AffectedCells.Add(_FCEConnectors[segId]);
                        if (_KeyDown[_Key.Control] && _Selection.ConnectorIDs.Contains(segId))
						{
							// By this point the block itself has already been removed above, so
							// under Control a connector is dropped only when neither its first
							// start point nor its last end point is on a block that is still
							// selected.
							if (!_Selection.HasBlock(_FCEConnectors[segId][0].Start.Address) && !_Selection.HasBlock( _FCEConnectors[segId][_FCEConnectors[segId].Count-1].End.Address))
							{
								_Selection.ConnectorIDs.Remove(segId);
							}
						}
						else if  (!_Selection.ConnectorIDs.Contains(segId))
						{
							_Selection.ConnectorIDs.Add(segId);
						}
					}
				}
			}
			EditMenuItemEnable(false, EditMenuItems.CCP);
			// This resets the wait cursor that Selection_AddCell sets before it delegates here.
			this.Cursor = Cursors.Default;
            _CursorType = CursorTypes.Default;
		}

		/// <summary>
		/// Shows the wait cursor and then sorts the cell into one of two cases. A cell with no
		/// contents, no block and no note is stored by its own address in BlockAddresses. Otherwise
		/// its block goes through Selection_AddBlock and each of its notes is toggled or added.
		/// </summary>
		private void Selection_AddCell(BlockAddress cellAddress)
		{
			this.Cursor = Cursors.WaitCursor;
            // AffectedCells can be null, for example after Selection_Delete replaces the
            // selection, so it is created here when needed.
            if (_Selection.AffectedCells == null)
            {
                _Selection.AffectedCells = new RedrawCellList(this);
            }

			// An empty cell's address is kept in BlockAddresses even though no block is there, and
			// Selection_BlocksSelected later tells such entries apart from real blocks.
			if (_Cells.IsEmpty(cellAddress) && !_Cells.ContainsBlock(cellAddress) && !_Cells.ContainsNote(cellAddress))
			{
				_Selection.AffectedCells.Add(cellAddress);
				if (_KeyDown[_Key.Control] && _Selection.HasBlock(cellAddress))
				{
					_Selection.BlockAddresses.Remove(cellAddress);
				}
				else if (! _Selection.HasBlock(cellAddress))
				{
					_Selection.BlockAddresses.Add(cellAddress);
				}
				EditMenuItemEnable(false, EditMenuItems.CCP);
				this.Cursor = Cursors.Default;
                _CursorType = CursorTypes.Default;
			}
			else
			{
				if (_Cells.ContainsBlock(cellAddress))
				{
					Selection_AddBlock(cellAddress);
				}
				// Every note attached to the cell follows the same Control-toggle rule as blocks.
				foreach(int noteNumber in _Cells[cellAddress].Notes.Keys)
				{
					if (_KeyDown[_Key.Control] && _Selection.NoteIDs.Contains(noteNumber))
					{
						_Selection.NoteIDs.Remove(noteNumber);
					}
					else if (!_Selection.NoteIDs.Contains(noteNumber))
					{
						_Selection.NoteIDs.Add(noteNumber);
					}
				}				
				EditMenuItemEnable(false, EditMenuItems.CCP);
			}
		}

        /// <summary>
        /// Queues every cell the connector runs through for redraw, then toggles the connector when
        /// Control is held or adds it once.
        /// </summary>
        private void Selection_AddConnector(int ConnectorID)
        {
            if (_Selection.AffectedCells == null)
            {
                _Selection.AffectedCells = new RedrawCellList(this);
            }

            _Selection.AffectedCells.Add(_FCEConnectors[ConnectorID]);
            if (_KeyDown[_Key.Control] && _Selection.ConnectorIDs.Contains(ConnectorID))
			{
                _Selection.ConnectorIDs.Remove(ConnectorID);
			}
			else if (!_Selection.ConnectorIDs.Contains(ConnectorID))
			{
                _Selection.ConnectorIDs.Add(ConnectorID);
			}

            EditMenuItemEnable(false, EditMenuItems.CCP);
        }

		/// <summary>
		/// A note number that is not in the flowchart's Notes collection is ignored completely,
		/// with nothing redrawn or selected.
		/// </summary>
		private void Selection_AddNote(int NoteNumber)
		{
            if (_Selection.AffectedCells == null)
            {
                _Selection.AffectedCells = new RedrawCellList(this);
            }

			if (_Flowchart.Notes.ContainsKey(NoteNumber))
			{
				// this is a valid note not the 'dereferenced empty auto note'
				_Selection.AffectedCells.Add(_Flowchart.Notes[NoteNumber].Address);
                if (_KeyDown[_Key.Control] && _Selection.NoteIDs.Contains(NoteNumber))
				{
					_Selection.NoteIDs.Remove(NoteNumber);
				}
				else if (!_Selection.NoteIDs.Contains(NoteNumber))
				{
					_Selection.NoteIDs.Add(NoteNumber);
				}
				EditMenuItemEnable(false, EditMenuItems.CCP);
			}
		}

		/// <summary>
		/// Records the column once and then selects each of its cells from top to bottom through
		/// Selection_AddCell. With Control held, each cell is therefore toggled on its own.
		/// </summary>
		private void Selection_AddColumn(int Column)
		{
			if (_Selection.AffectedCells == null)
			{
				_Selection.AffectedCells = new RedrawCellList(this);
			}
			if (!_Selection.Columns.Contains(Column))
			{
				_Selection.Columns.Add(Column);
			}
			for (int count = 0; count < LadderChartContainer.NumberOfRows; count++)
			{
				Selection_AddCell(new BlockAddress(count, Column));
			}
		}

		/// <summary>
		/// Records the row once and selects each of its cells from left to right through
		/// Selection_AddCell, with the same per-cell toggle rule.
		/// </summary>
		private void Selection_AddRow(int Row)
		{
			if (_Selection.AffectedCells == null)
			{
				_Selection.AffectedCells = new RedrawCellList(this);
			}
			if (!_Selection.Rows.Contains(Row))
			{
				_Selection.Rows.Add(Row);
			}
			for (int count = 0; count < LadderChartContainer.NumberOfCols ; count++)
			{
				Selection_AddCell(new BlockAddress(Row, count));
			}
		}

		/// <summary>
		/// Asks before removing each Jump block in the selection. Cancel clears the paste buffer
		/// and returns false. OK takes that block out of the selection, along with connectors
		/// ending on it whose start block is not selected, and then re-serializes the selection.
		/// The loop then goes on to examine any later Jump blocks in the selection.
		/// </summary>
		private bool Selection_RemovePermanentBlocks(string message)
		{
			bool Success = true;
			// Count is read again on every pass because entries are removed inside the loop; the
			// c-- below makes up for that. For example, with [A, E, B] where E is removed at c =
			// 1, c drops to 0 and the next pass looks at B.
			for (int c = 0; c < _Selection.BlockAddresses.Count; c++)
			{
				BlockAddress blockAddress = _Selection.BlockAddresses[c];
				if (_Cells[blockAddress] != null)
				{
					// The blocks treated as permanent here are the ones whose Type is
					// BlockTypes.Enable.
					if (_Cells[blockAddress].Block != null && _Cells[blockAddress].Block.Type == BlockTypes.Enable )
					{
						// The message is a format string, and the block type's display name is put
						// in at {0}.
						DialogResult result = MessageBox.Show(RichText.Format(
							String.Format(message, BlockNames.Items[_Cells[blockAddress].Block.Type])), 
							Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);

						if (result == DialogResult.Cancel)
						{
							// Blocks already removed in earlier passes stay out of the selection
							// after a cancel.
							_PasteBuffer.Clear();
							Success = false;
							break;
						}
						_Selection.BlockAddresses.RemoveAt(c);

						// remove start connectors for permanent blocks
						int i;
						// Matching connectors are marked with -1 rather than removed on the spot,
						// so the indices of this for loop stay valid. RemoveAll then removes every
						// marked entry in one step.
						for (i=0; i < _Selection.ConnectorIDs.Count; i++)
						{
							int id = _Selection.ConnectorIDs[i];
							if ((_FCEConnectors.ContainsKey(id))  && (_FCEConnectors[id].LastSegmentPoint.Address  == blockAddress) && (!_Selection.BlockAddresses.Contains(_FCEConnectors[id].FirstSegmentPoint.Address)))
							{
								_Selection.ConnectorIDs[i] = -1;
							}
						}
						Predicate<Int32> pRemoveMarked = delegate (Int32 id) { return id == -1; };
						_Selection.ConnectorIDs.RemoveAll(pRemoveMarked);

						// The selection is serialized again so the copy data matches the smaller
						// selection.
						CCP_SerializeSelection();
						RedrawCell(blockAddress);
						c--;
					} // endif permanent block
				} // endif blockAddress != null
			} // endfor selected block 
			return(Success);
		}

		/// <summary>
		/// Deletes the current selection. A Move skips the permanent-block prompt, recordDeletion
		/// opens an undo recording when none is running, and validateAfterDelete checks the editor
		/// afterward. Undo steps are recorded before each change they describe.
		/// </summary>
		private void Selection_Delete(EditOpTypes opType, Boolean recordDeletion, Boolean validateAfterDelete)
		{
            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.DeleteEvent, string.Format("Selection_Delete in flowchart '{0}'!", _Flowchart.Name));
            Tracer.IndentEditEventsTrace();
			// whenever selection includes a permanent block (only Jump blocks exist currently)...
			if (opType != EditOpTypes.Move && !Selection_RemovePermanentBlocks(Resources.Resources.Error_Delete_SelectionHasPermanentBlock))
			{
				return;
			}

			// A DoLoop connector can be deleted only together with both its start block and its
			// end block. Otherwise the whole delete stops here, before any connector, block or
			// note is changed.
			foreach (int connId in _Selection.ConnectorIDs)
			{
                if (_FCEConnectors.ContainsKey(connId))
                {
                    FCEConnector connector = _FCEConnectors[connId];
                    if (connector[0].Type == LineTypes.DoLoop)
                    {
                        if (!_Selection.BlockAddresses.Contains(connector.StartCellAddress) || !_Selection.BlockAddresses.Contains(connector.EndCellAddress))
                        {
                            MessageBox.Show(Resources.Resources.Error_DoLoopConnectorCannotBeDeleted, Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                }
			}

			// define a set of all of the affected cells in selection
            RedrawCellList rList = new RedrawCellList(this);
			// The affected cells are collected before deleting, because once the blocks and
			// connectors are gone they can no longer be looked up.
			foreach (BlockAddress address in _Selection.BlockAddresses)
			{
				rList.Add(address);
			}
            foreach (int id in _Selection.ConnectorIDs)
            {
                if (_FCEConnectors.ContainsKey(id))
                {
                    rList.Add(_FCEConnectors[id]);
                }
            }
			foreach (int num in _Selection.NoteIDs)
			{
				rList.Add(_Flowchart.Notes[num]);
			}

			// record undo state
			bool simpleDelete = false;
			// A recording is started only if the recorder is stopped, so a delete inside an outer
			// recorded operation adds its steps there. The undo label depends on the selection:
			// one or more blocks only, connectors only, notes only, or a generic label for a mix.
			if (recordDeletion && _Recorder.State == UndoRedo.RecorderStates.Stopped)
			{
				if (_Selection.BlockAddresses.Count == 1 && _Selection.ConnectorIDs.Count == 0 && _Selection.NoteIDs.Count == 0)
				{
					_Recorder.Start(RecorderOperationTypes.Delete, Resources.Resources.UnDo_Item_Block);
				}
				else if (_Selection.BlockAddresses.Count > 1 && _Selection.ConnectorIDs.Count == 0 && _Selection.NoteIDs.Count == 0)
				{
					_Recorder.Start(RecorderOperationTypes.Delete, Resources.Resources.UnDo_Item_Blocks);
				}
				else if (_Selection.BlockAddresses.Count == 0 && _Selection.ConnectorIDs.Count == 1 && _Selection.NoteIDs.Count == 0)
				{
					_Recorder.Start(RecorderOperationTypes.Delete, Resources.Resources.UnDo_Item_Connector);
				}
				else if (_Selection.BlockAddresses.Count == 0 && _Selection.ConnectorIDs.Count > 1 && _Selection.NoteIDs.Count == 0)
				{
					_Recorder.Start(RecorderOperationTypes.Delete, Resources.Resources.UnDo_Item_Connectors);
				}
				else if (_Selection.BlockAddresses.Count == 0 && _Selection.ConnectorIDs.Count == 0 && _Selection.NoteIDs.Count == 1)
				{
					_Recorder.Start(RecorderOperationTypes.Delete, Resources.Resources.UnDo_Item_Note);
				}
				else if (_Selection.BlockAddresses.Count == 0 && _Selection.ConnectorIDs.Count == 0 && _Selection.NoteIDs.Count > 1)
				{
					_Recorder.Start(RecorderOperationTypes.Delete, Resources.Resources.UnDo_Item_Notes);
				}
				else
				{
					_Recorder.Start(RecorderOperationTypes.Delete, Resources.Resources.UnDo_Item_Selection);
				}
				// simpleDelete marks that this call owns the recording, so it stops it once the
				// deletions are done.
				simpleDelete = true;
			}

			foreach (int cNum in _Selection.ConnectorIDs)
			{
				// Each connector's own deletion is recorded, along with the source block's
				// connection behind it: as a Delete when the config removes connections with
				// connectors, otherwise as a Change.
				_Recorder.RecordConnectorStep(RecorderStepActions.Delete, cNum, false);
				FCEConnector conn = _FCEConnectors[cNum];
				BlockAddress rootAddress = _Cells[conn.StartCellAddress].RootCellAddress;
				BlockBase blockReference = _Flowchart.BlockReferenceForAddress(rootAddress);
				Connection connection = blockReference.Connections.FindConnection(conn.FirstSegmentPoint.Anchor);
                if (Utilities.App.Config_DeleteConnectionWithConnector)
                {
                    _Recorder.RecordConnectionStep(RecorderStepActions.Delete, blockReference, connection);
                }
                else
                {
                    _Recorder.RecordConnectionStep(RecorderStepActions.Change, blockReference, connection);
                }
			}

			// Remove any references to selected blocks in non-deleted blocks
			for (int row = 0; row < LadderChartContainer.NumberOfRows; row++)
			{
				for (int col = 0; col < LadderChartContainer.NumberOfCols; col++)
				{
					if (_Cells.ContainsRootBlock(row, col))
					{
						BlockBase existingBlock = _Cells[row, col].Block;
						if (_Selection.HasBlock(existingBlock.Address))
						{
							foreach (Connection connection in existingBlock.Connections)
							{
								if (connection.DestAnchor == Anchors.BlockLeftSide)
								{
									_Recorder.RecordConnectionStep(RecorderStepActions.Delete, existingBlock, connection);
								}
							}
						}
						else
						{
							foreach (Connection connection in existingBlock.Connections)
							{
								if (connection.DestBlock != null && _Selection.HasBlock(connection.DestBlock.Address) && connection.DestAnchor == Anchors.BlockLeftSide)
								{
									_Recorder.RecordConnectionStep(RecorderStepActions.Delete, existingBlock, connection);
								}
							}
						}
					}
				}
			}

			foreach (int connID in	_Selection.ConnectorIDs)
			{
                // When the config says to remove connections, or the connector's end block is also
                // being deleted, the source output's destination is set to null. Otherwise the
                // output is set again with the same destination.
                bool alsoDeleteBlock = _Selection.HasBlock(_FCEConnectors[connID].EndCellAddress);
				if ( Utilities.App.Config_DeleteConnectionWithConnector || alsoDeleteBlock)
				{
					BlockBase blk = _Cells[_FCEConnectors[connID].StartCellAddress].Block;
					if (blk is OneDestinationBlock)
					{
						blk.UpdateConnection(ConnectionTypes.Out, null, Anchors.BottomCenter, Anchors.BlockLeftSide);
					}
					else if (blk is TwoDestinationBlock)
					{
						Connection c = null;
						Connection c1 = null;
						Connection c2 = null;
						// For a two-destination block, the connector's start anchor picks the
						// source connection: BottomCenter uses the bottom source, and the
						// right-side anchors use the right source. That connection's Yes or No
						// type then decides which output is cleared, and the output keeps its own
						// SourceAnchor.
						switch (_FCEConnectors[connID][0].Start.Anchor)
						{
							case Anchors.BottomCenter:
								c = blk.Connections.Find(Connections.BottomAnchor_Source);
								break;
							case Anchors.BlockRightSide:
							case Anchors.BlockRightBottomSide:
								c = blk.Connections.Find(Connections.RightSideAnchor_Source);
								break;
						}
						c1 = blk.Connections.Find(Connections.YesConnection);
						c2 = blk.Connections.Find(Connections.NoConnection);
						
						switch (c.Type)
						{
							case ConnectionTypes.Yes:
								blk.UpdateConnection(ConnectionTypes.Yes, null, c1.SourceAnchor, Anchors.BlockLeftSide);	
								break;
							case ConnectionTypes.No:
								blk.UpdateConnection(ConnectionTypes.No, null, c2.SourceAnchor, Anchors.BlockLeftSide);
								break;
						}
					}
				}
				else
				{
					// The destination is kept here and only the connection's anchors are set
					// again.
					BlockBase blk = _Cells[_FCEConnectors[connID][0].Start.Address].Block;
					if (blk is OneDestinationBlock)
					{
						Connection conn1 = blk.Connections.Find(Connections.OutConnection);

						blk.UpdateConnection(ConnectionTypes.Out, conn1.DestBlock, Anchors.BottomCenter, Anchors.BlockLeftSide);
					}
					else if (blk is TwoDestinationBlock)
					{
                        Connection cSrc = null;
						Connection yes = null;
						Connection no = null;
						// splitter cannot have a four source connection.
						switch (_FCEConnectors[connID][0].Start.Anchor)
						{
							case Anchors.BottomCenter:
								cSrc = blk.Connections.Find(Connections.BottomAnchor_Source);
								break;
							case Anchors.BlockRightSide:
							case Anchors.BlockRightBottomSide:
								cSrc = blk.Connections.Find(Connections.RightSideAnchor_Source);
								break;
						}

						switch (cSrc.Type)
						{
							case ConnectionTypes.Yes:
								yes = blk.Connections.Find(Connections.YesConnection);
								blk.UpdateConnection(ConnectionTypes.Yes, yes.DestBlock, yes.SourceAnchor, Anchors.BlockLeftSide);
								break;
							case ConnectionTypes.No:
								no = blk.Connections.Find(Connections.NoConnection);
								blk.UpdateConnection(ConnectionTypes.No, no.DestBlock, no.SourceAnchor, Anchors.BlockLeftSide);
								break;
						}
					}
				}
			}
			// Connectors are removed from the grid only after every source connection has been
			// updated.
			foreach (int connID in _Selection.ConnectorIDs)
			{
				_FCEConnectors.DeleteConnector(_Cells, connID);
			}
			foreach (BlockAddress blockAddress in _Selection.BlockAddresses)
			{
				// Addresses kept for empty cells hold no block and are skipped here.
				if (_Cells.ContainsBlock(blockAddress))
				{
					_Recorder.RecordBlockStep(RecorderStepActions.Delete, _Cells[blockAddress].Block);
					BlockBase blockReference = _Flowchart.BlockReferenceForAddress(blockAddress);                  
					_Flowchart.DeleteBlock(blockReference);
					// Clear real display string because the block is gone.
					_Cells[blockAddress].InsideText.Clear();
					_Cells[blockAddress].OutsideText.Clear();
					Tracer.PaintTrace.TraceEvent(TraceEventType.Verbose, 20, string.Format("Block in Cell [{0},{1}] Deleted", blockAddress.Row, blockAddress.Col));

				}
			}
			// Update remaining outside connections that reference deleted blocks (splitters). 
            for (int row = 0; row < LadderChartContainer.NumberOfRows; row++)
            {
                for (int col = 0; col < LadderChartContainer.NumberOfCols; col++)
                {
                    if (_Cells.ContainsBlock(row, col))
                    {
                        BlockBase refBlock = _Cells[row, col].Block;
                        if (refBlock is OneDestinationBlock)
                        {
                            Connection outConn = refBlock.Connections.Find(Connections.OutConnection);
                            if (outConn.DestBlock != null && outConn.DestBlock.Deleted)
                            {
                                refBlock.UpdateConnection(ConnectionTypes.Out, null, Anchors.BottomCenter, Anchors.BlockLeftSide);
                            }
                        }
                        else if (refBlock is TwoDestinationBlock)
                        {
                            Connection outConN = refBlock.Connections.Find(Connections.NoConnection);
                            Connection outConY = refBlock.Connections.Find(Connections.YesConnection);
                            if (outConN.DestBlock != null && outConN.DestBlock.Deleted)
                            {
                                refBlock.UpdateConnection(ConnectionTypes.No, null);
                            }
                            if (outConY.DestBlock != null && outConY.DestBlock.Deleted)
                            {
                                refBlock.UpdateConnection(ConnectionTypes.Yes, null);
                            }
                        }
                    }
                }
            }
			// Each note is recorded, removed from the flowchart, and removed from its cell's Notes
			// map, so no reference to it remains in the grid.
			foreach (int num in  _Selection.NoteIDs)
			{
				Note note = _Flowchart.Notes[num];
				_Recorder.RecordNoteStep(RecorderStepActions.Delete, num, note);
				_Flowchart.DeleteNote(num);
				_Cells[note.Address].Notes.Remove(num);
			}
			if (simpleDelete)
			{
				_Recorder.Stop();
			}

            // delete cell blocks
			foreach (BlockAddress cellAddr in rList)
			{
                if (_Selection.HasBlock(cellAddr) && ! _Cells.IsEmpty(cellAddr) && _Cells[cellAddr].Block != null)
                {
                    DeleteCellBlock(cellAddr);
                }
			}

            ResetAllVerticals();

			// Unlike Selection_ClearNoRepaint, no RedrawCellList is assigned here; the
			// Selection_Add methods create one when AffectedCells is null.
			_Selection = new Selections();
			EditMenuItemEnable(false, EditMenuItems.Cut | EditMenuItems.Copy);
			Invalidate(RedrawModes.ViewPort);
            if (validateAfterDelete)
            {
			    ValidateEditorState(_Errors);
            }
            Tracer.UnIndentEditEventsTrace();
            if (_Mouse.InsideBlock && ! _Selection.HasBlock(new BlockAddress(_Mouse.Row, _Mouse.Col)))
                _Mouse.InsideBlock = false;
		}

		/// <summary>
		/// True when anything is selected; addresses stored for empty cells count as well.
		/// </summary>
		private bool Selection_ItemsSelected
		{
			get {return _Selection.BlockAddresses.Count > 0 || _Selection.ConnectorIDs.Count > 0 || _Selection.NoteIDs.Count > 0;}
		}

		/// <summary>
		/// True only when at least one selected address holds an actual block, so a selection of
		/// nothing but empty cells returns false.
		/// </summary>
		private bool Selection_BlocksSelected
		{
			get
			{
                if (_Selection.BlockAddresses.Count == 0)
                {
                    return false;
                }

                foreach (BlockAddress addr in _Selection.BlockAddresses)
                {
                    if (!_Cells.IsEmpty(addr)  && _Cells[addr].Block != null)
                    {
                        return true;
                    }
                }
                return false;
			}
		}

		/// <summary>
		/// Each segment in the cell is passed on, so a connector with several segments here is
		/// handled once per segment. Without Control, the contains check keeps it listed only once.
		/// </summary>
		private void Selection_AddCellConnectors(BlockAddress address)
		{
			if (_Cells[address] != null && _Cells[address].Segments != null)
			{
				for (int count = 0; count < _Cells[address].Segments.Count; count++)
				{
					Selection_AddConnector(_Cells[address].Segments[count].ConnectorID);
				}
			}
		}

		#endregion
	}
}
