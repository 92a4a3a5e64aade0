using System;
using System.Drawing;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using NanoProject;
using NanoProject.Blocks;
using NanoProject.UI.AutoRouteNS;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.PasteBuffer;
using NanoProject.UI.UndoRedo;
using NanoProject.UI.Resources;

using Utilities;

namespace NanoProject.UI
{
	#region FrmFlowChartEditor

	public sealed partial class FrmFlowChartEditor : FrmLogicEditorBase
	{
		#region Public Definitions
		#region Methods

		/// <summary>
		/// Standard move - invoked by mouse dragging two or more selected blocks and/or notes.
		/// </summary>
		private bool CCP_Move()
		{
			if (!Selection_RemovePermanentBlocks(Resources.Resources.Error_Cut_SelectionHasPermanentBlock))
				return false;

			if (!_Selection.HasAnyBlocks(_Cells) && !_Selection.HasAnyNotes(_Cells))
				return false;

			try
			{
				Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.MoveEvent,
					string.Format("CCP_Move in flowchart '{0}'!", _Flowchart.Name));
				Tracer.IndentEditEventsTrace();
				StringBuilder errors = new StringBuilder();
				// Get IDs and routes of inner selected connectors.

				SortedList<int, InCellRouteAround> innerConnectorsRouteArounds = new SortedList<int, InCellRouteAround>();
				List<int> connectorIDs = _Selection.ConnectorIDs;

				// Copy the selection to the paste buffer.
				CCP_SerializeSelection();

				// Determine paste cell.
				Rectangle pasteBufferExtent = CCP_GetExtentOfPasteBuffer();
				BlockAddress topLeftPasteCorner = CCP_GetTopLeftPasteCorner();

				// Make adjustment to ensure we remain on grid.
				if (_Mouse.DragStart.Row != pasteBufferExtent.Top ||
					_Mouse.DragStart.Col != pasteBufferExtent.Left)
				{
					// The two branches give the same result, since each just subtracts the signed
					// difference. The pointer is shifted by however far the drag start was from
					// the selection's top-left, so the selection's own top-left lands on the
					// cursor cell. Example: drag start row 5, extent top 3, mouse row 10 gives
					// mouse row 8.
					if (_Mouse.DragStart.Row > pasteBufferExtent.Top)
						_Mouse.Row = _Mouse.Row - (_Mouse.DragStart.Row - pasteBufferExtent.Top);
					else
						_Mouse.Row = _Mouse.Row - (_Mouse.DragStart.Row - pasteBufferExtent.Top);

					if (_Mouse.DragStart.Col > pasteBufferExtent.Left)
						_Mouse.Col = _Mouse.Col - (_Mouse.DragStart.Col - pasteBufferExtent.Left);
					else
						_Mouse.Col = _Mouse.Col - (_Mouse.DragStart.Col - pasteBufferExtent.Left);

					// After this adjustment, the drag start equals the extent corner. The paste
					// offset below is then just the mouse cell minus that corner.
					_Mouse.DragStart = new BlockAddress(pasteBufferExtent.Top, pasteBufferExtent.Left);
				}
			
				// Determine pasteOffset.
				BlockAddress pasteOffset = new BlockAddress(_Mouse.Row - pasteBufferExtent.Top, _Mouse.Col - pasteBufferExtent.Left);
				// A drop at zero offset would do nothing, so it ends here before anything is
				// deleted or recorded.
				if (_Mouse.DragStart != BlockAddress.None && pasteOffset.Row == 0 && pasteOffset.Col == 0)
					return false;
								
				// Update paste addresses for any blocks to reflect the change in anchoring due to the mouse position.
				foreach (PasteItem pasteItem in _PasteBuffer)
				{
					BlockPasteItem blockPasteItem = pasteItem as BlockPasteItem;
					if (blockPasteItem != null)
					{
						// Block paste addresses are shifted by the offset. A companion block is
						// shifted only if it is also being moved; otherwise it keeps its current
						// address.
						blockPasteItem.BlockPasteAddress = new BlockAddress(blockPasteItem.BlockAddress.Row + pasteOffset.Row, blockPasteItem.BlockAddress.Col + pasteOffset.Col);
						if (_PasteBuffer.HasBlock(blockPasteItem.CompanionBlockAddress, false))
							blockPasteItem.CompanionBlockPasteAddress = new BlockAddress(blockPasteItem.CompanionBlockAddress.Row + pasteOffset.Row, blockPasteItem.CompanionBlockAddress.Col + pasteOffset.Col);
						else
							blockPasteItem.CompanionBlockPasteAddress = new BlockAddress(blockPasteItem.CompanionBlockAddress);
					}
				}

				// Check that we are not moving too close to the flowchart's boarder.
				if (pasteOffset.Row + pasteBufferExtent.Top < 0 ||
					pasteOffset.Row + pasteBufferExtent.Bottom > (App.Product.MaxNumberRows - 1) ||
					pasteOffset.Col + pasteBufferExtent.Left < 0 ||
					pasteOffset.Col + pasteBufferExtent.Right > FlowChartContainer.NumberOfCols - 1)
				{
					// If the shifted extent falls outside the grid, the per-item drop and route
					// tests are skipped. This stops those tests from probing cells that do not
					// exist.
					errors.AppendFormat(Resources.Resources.CCP_CantMoveReason5);
					errors.Append(Environment.NewLine);
				}

				// Test that we can drop all blocks in the new location.
				if (errors.Length <= 0)
				{
					foreach (PasteItem pasteItem in _PasteBuffer)
					{
						switch (pasteItem.ItemType)
						{
							case FlowChartObjectTypes.Block:
								CCP_TestBlockDropability(EditOpTypes.Move, (BlockPasteItem)pasteItem, connectorIDs, errors);
								break;

							case FlowChartObjectTypes.Connection:
								CCP_TestForConnectorRoutability(EditOpTypes.Move, (ConnectionPasteItem)pasteItem, errors);
								break;
						}
					}

					// Final test on ability to drop using the dry run of the paste operation.  This will not cover all of the possible
					// errors that showed up in the above testing.
					if (errors.Length <= 0)
					{
						#region Start logger.
						int numberBlocks;
						int numberNotes;
						int numberConnections;
						_PasteBuffer.PasteItemsCount(out numberBlocks, out numberNotes, out numberConnections);

						string description;
						if (numberBlocks == 1 && numberConnections == 0)
							description = Resources.Resources.UnDo_Item_Block;
						else if (numberBlocks > 1 && numberConnections == 0)
							description = Resources.Resources.UnDo_Item_Blocks;
						else if (numberBlocks == 0 && numberConnections == 1)
							description = Resources.Resources.UnDo_Item_Note;
						else if (numberBlocks == 0 && numberConnections > 1)
							description = Resources.Resources.UnDo_Item_Notes;
						else
							description = Resources.Resources.UnDo_Item_Selection;

						_Recorder.Start(RecorderOperationTypes.Move, description);
						#endregion Start logger.

						// Search for connections from/to selected blocks (going out of the cut part of the flowchart).

						// Check all the connections on all root blocks for intersections with the selection and preserve 
						// the ones that belong to blocks that are being moved.
						List<ConnectionPasteItem> crossBoarderConnectionPasteItems = new List<ConnectionPasteItem>();
						// Connections that cross the selection boundary must be captured now.
						// Selection_Delete below removes the moved blocks and their connectors,
						// after which these routes can no longer be read.
						for (int row = 0; row < FlowChartContainer.NumberOfRows; row++)
						{
							for (int col = 0; col < FlowChartContainer.NumberOfCols; col++)
							{
								if (_Cells.ContainsRootBlock(row, col))
								{
									BlockBase block = _Cells[row, col].Block;
									foreach (Connection connection in block.Connections)
									{
										if (connection.DestBlock != null)
										{
											// Find Source Anchor Address.
											BlockAddress sourceAnchorAddress = block.Address;
											// The connector starts at the block's last row for
											// side anchors and at its middle row otherwise.
											// Example: for height 3, the side anchor is row +2 and
											// the middle is row +1.
											if (connection.SourceAnchor == Anchors.BottomCenter || connection.SourceAnchor == Anchors.BlockBottom)
												sourceAnchorAddress.Row = sourceAnchorAddress.Row + block.Height - 1;
											else
												sourceAnchorAddress.Row = sourceAnchorAddress.Row + (block.Height - 1) / 2;	// Bottom middle cell of block.
											// Use the source anchor to find the connector.
											FCEConnector connector = _FCEConnectors.GetConnector(new SegmentPoint(true, false, connection.SourceAnchor, sourceAnchorAddress));
											// Look to see if the source is in the selection AND the destination block is not OR the source is not in the selection AND the destination block is.
											PasteBuffer.BlockPasteItem sourcePasteItem = _PasteBuffer.FindBlockItem(block.Address, true);
											PasteBuffer.BlockPasteItem destPasteItem = null;
											if (connection.DestBlock != null)
												destPasteItem = _PasteBuffer.FindBlockItem(connection.DestBlock.Address, true);
											// For incoming connections, only the destination
											// moves. The item keeps the outside source's address
											// and points at the destination's new paste address.
											if (sourcePasteItem == null && destPasteItem != null)
											{
												// In coming.
												RouteList routeList = null;
												if (connector != null)
													routeList = connector.GetRouteList();
												ConnectionPasteItem connectionPasteItem = new PasteBuffer.ConnectionPasteItem(
													block.Address, destPasteItem.BlockPasteAddress,
													connection.Type, LineTypes.None,
													connection.SourceAnchor, connection.DestAnchor,
													connection.OneScanWait, routeList);
												crossBoarderConnectionPasteItems.Add(connectionPasteItem);
											}
											else if (sourcePasteItem != null && destPasteItem == null)
											{
												// Going out.
												BlockAddress sourcePasteAddress = new BlockAddress(sourceAnchorAddress.Row + pasteOffset.Row, sourceAnchorAddress.Col + pasteOffset.Col);
												RouteList routeList = null;
												if (connector != null)
													routeList = connector.GetRouteList();
												ConnectionPasteItem connectionPasteItem = new PasteBuffer.ConnectionPasteItem(
													sourcePasteAddress, connection.DestBlock.Address,
													connection.Type, LineTypes.None,
													connection.SourceAnchor, connection.DestAnchor,
													connection.OneScanWait, routeList);
												crossBoarderConnectionPasteItems.Add(connectionPasteItem);
											}
										}
									}
								}
							}
						}
						
						#region Cut/delete the selection from the old location.
						// Deleting must come before dropping, because the new area may overlap the
						// old one.
						_Recorder.RecordNoOpStep(RecorderStepActions.NoOp, "*** Delete Selection ***");
						Selection_Delete(EditOpTypes.Move, true, false, true);
						#endregion Cut/delete the selection from the old location.
						
						#region Paste pasteBuffer to new location.
						_Recorder.RecordNoOpStep(RecorderStepActions.NoOp, "*** Paste Selection ***");

						_Recorder.RecordNoOpStep(RecorderStepActions.NoOp, "*** Drop Blocks ***");
						foreach (PasteItem pasteItem in _PasteBuffer)
						{
							BlockPasteItem blockPasteItem = pasteItem as BlockPasteItem;
							if (blockPasteItem != null)
							{
								// Expand cells array and flowchart height if needed	
								Cell cell = _Cells.GetCell(blockPasteItem.BlockPasteAddress);
								if (cell == null)
									throw new Exception("FrmFlowChartEditor.CCP_Move:  Internal Error - Tried to expand flowchart beyond product limits.");
								// When a block lands within two rows of the current bottom, the
								// grid grows by two rows, capped at the product maximum.
								if (blockPasteItem.BlockPasteAddress.Row >= (FlowChartContainer.NumberOfRows - 2))
								{
									if (!_Cells.ExpandArray(Math.Min(FlowChartContainer.NumberOfRows + 2, App.Product.MaxNumberRows), FlowChartContainer.NumberOfCols))
										throw new Exception("FrmFlowChartEditor.CCP_Move: Internal Error - Tried to expand flowchart beyond product limits.");
									_Flowchart.OriginalRowCount = FlowChartContainer.NumberOfRows;
								}

								// Create block.
								BlockBase block = Product_CreateBlock(blockPasteItem.BlockType);
								// A temporary ID is assigned because the recreated block is a new
								// object. The old block was deleted above.
								block.DAL_ID = _Flowchart.NextTempBlockID();

								// Attributes.
								blockPasteItem.RestoreBlock(block);
								BlockAddress address = blockPasteItem.BlockPasteAddress;

								// Update asterisk text.
								block.UpdateBlockText();

								// Add block to flowchart.
								_Flowchart.AddBlock(block, true);
								_Cells[address].Block = block;
								_Cells[address].IsRootCell = true;
								// Every cell under a tall block refers back to the root cell.
								// Lookups from any of its rows rely on this.
								if (block.Height > 1)
								{
									for (int heightIndex = 1; heightIndex < block.Height; heightIndex++)
									{
										if (_Cells[address.Row + heightIndex, address.Col] == null)
											_Cells[address.Row + heightIndex, address.Col] = new Cell(address.Row + heightIndex, address.Col);
										_Cells[address.Row + heightIndex, address.Col].Block = block;
										_Cells[address.Row + heightIndex, address.Col].RootCell = _Cells[address];
										_Cells[address.Row + heightIndex, address.Col].IsRootCell = false;
									}
								}

								// Double check tags and display text.
								Layout_CellText(_Cells[blockPasteItem.BlockPasteAddress]);

								_Recorder.RecordBlockStep(RecorderStepActions.Create, block);
								
								// Route-around undo records may have been skipped due to the block not already existing if them bring done not as a block undo event.  Make sure to produce them now.
								List<InCellRouteAround> routeArounds = new List<InCellRouteAround>();
								foreach (KeyValuePair<int, InCellRouteAround> entry in innerConnectorsRouteArounds)
									routeArounds.Add(entry.Value);
								if (routeArounds.Count > 0)
									IPL_ApplyInCellRouteAround(_Cells[address], routeArounds, false);								
							}
						}

						// Restore inner connections.
						_Recorder.RecordNoOpStep(RecorderStepActions.NoOp, "*** Restore Inner Connections ***");
						foreach (PasteItem pasteItem in _PasteBuffer)
						{
							ConnectionPasteItem connectionPasteItem = pasteItem as ConnectionPasteItem;
							if (connectionPasteItem != null)
							{
								// Restore inner connection.
								BlockPasteItem sourceBlockPasteItem = _PasteBuffer.FindBlockItem(connectionPasteItem.SourceAddress, false);
								// Each inner connection item came from a selected block, so this
								// source item is expected to exist in the buffer.
								BlockBase sourceBlock = _Cells[sourceBlockPasteItem.BlockPasteAddress].Block;
								Connection connection = null;
								if (connectionPasteItem.ConnectionType == ConnectionTypes.Out)
									connection = sourceBlock.Connections.Find(Connections.OutConnection);
								else if (connectionPasteItem.ConnectionType == ConnectionTypes.Yes)
									connection = sourceBlock.Connections.Find(Connections.YesConnection);
								else if (connectionPasteItem.ConnectionType == ConnectionTypes.No)
									connection = sourceBlock.Connections.Find(Connections.NoConnection);
								else
									throw new Exception("FrmFlowChartEditor.CCP_Move: Invalid connection type in paste buffer!");

								// The change is recorded before the destination is altered, so an
								// undo restores the earlier state.
								_Recorder.RecordConnectionStep(RecorderStepActions.Change, sourceBlock, connection);
								
								BlockPasteItem destBlockPasteItem = _PasteBuffer.FindBlockItem(connectionPasteItem.DestAddress, true);
								if (destBlockPasteItem != null)
								{
									connection.DestBlock = _Cells[destBlockPasteItem.BlockPasteAddress].Block;
									connection.DestAnchor = connectionPasteItem.DestAnchor;
									if (connectionPasteItem.RouteList != null)
									{
										// For inner connections, recreate route.

										_InProcessLine = new List<Segment>();
										_InProcessSegmentStart.Address = new BlockAddress(sourceBlockPasteItem.BlockPasteAddress);
										if (connection.SourceAnchor == Anchors.BottomCenter || connection.SourceAnchor == Anchors.BlockBottom)
											_InProcessSegmentStart.Row += sourceBlock.Height - 1;
										else
											_InProcessSegmentStart.Row += (sourceBlock.Height - 1) / 2;	// Bottom middle cell of block.
										_InProcessSegmentStart.Anchor = connectionPasteItem.SourceAnchor;
										_InProcessSegmentStart.Origin = true;
										foreach (Directions direction in connectionPasteItem.RouteList)
										{
											_Direction = direction;
											// The stored route is replayed one direction at a time
											// from the new source anchor. The first failure stops
											// it.
											IPL_ExtendbyOne(false, false, false, false, false);
											if (_IPLError) break;
										}
										if (!_IPLError)
										{
											if (connectionPasteItem.LineType == LineTypes.DoLoop)
											{
												foreach (Segment segment in _FCEConnectors[_FCEConnectors.LastConnectorID])
													segment.Type = LineTypes.DoLoop;
											}
											_Recorder.RecordConnectorStep(RecorderStepActions.Create, _FCEConnectors.LastConnectorID, false);
										}
										else
										{
											// If the route cannot be replayed, the partial line is
											// discarded and the connection keeps no destination
											// anchor, leaving it without a drawn connector.
											IPL_Reset();
											connection.DestAnchor = Anchors.None;
										}
									}
								}
								else
								{
									sourceBlock.UpdateConnection(connectionPasteItem.ConnectionType, connection.DestBlock, connectionPasteItem.SourceAnchor, connectionPasteItem.DestAnchor);
								}
							}
						}

						// Update out-to/in-from connections/connectors.
						_Recorder.RecordNoOpStep(RecorderStepActions.NoOp, "*** Update cross-boarder connections/connectors ***");
						foreach (ConnectionPasteItem crossBoarderConnectionPasteItem in crossBoarderConnectionPasteItems)
						{
							BlockBase sourceBlock = _Cells[crossBoarderConnectionPasteItem.SourceAddress].Block;
							BlockBase destBlock = _Cells[crossBoarderConnectionPasteItem.DestAddress].Block;
							
							Connection connection = sourceBlock.Connections.FindConnection(crossBoarderConnectionPasteItem.ConnectionType);
							connection.SourceAnchor = crossBoarderConnectionPasteItem.SourceAnchor;
							connection.DestAnchor = crossBoarderConnectionPasteItem.DestAnchor;
							connection.DestBlock = destBlock;
							connection.OneScanWait = crossBoarderConnectionPasteItem.OneScanWait;

							// Reset the dest anchor.
							connection.DestAnchor = Anchors.None;
							_Recorder.RecordConnectionStep(RecorderStepActions.Create, sourceBlock, connection);

							// Re-connect connector if possible.
							if (crossBoarderConnectionPasteItem.RouteList != null)
							{
								int connectorCount = _FCEConnectors.Count;
								BlockAddress sourceAddress = sourceBlock.Address;
								if (connection.SourceAnchor == Anchors.BottomCenter || connection.SourceAnchor == Anchors.BlockBottom)
									sourceAddress.Row = sourceAddress.Row + (sourceBlock.Height - 1);	// Last cell of multi cell block.
								else if (connection.SourceAnchor == Anchors.BlockRightSide || connection.SourceAnchor == Anchors.BlockRightBottomSide)
								{
									sourceAddress.Row = sourceAddress.Row + (sourceBlock.Height - 1) / 2;	// Top middle cell of multi cell block.
									// The middle anchor kind depends on whether the block height
									// is even or odd.
									connection.SourceAnchor = (sourceBlock.Height % 2 == 0 ? Anchors.BlockRightBottomSide : Anchors.BlockRightSide);
								}

								IPL_AutoRoute(new FlowChartPoint(sourceAddress, connection.SourceAnchor), new FlowChartPoint(crossBoarderConnectionPasteItem.DestAddress, crossBoarderConnectionPasteItem.DestAnchor), false, false, true, false);

								// An undo step is recorded only when auto-routing actually added a
								// connector.
								if (_FCEConnectors.Count == connectorCount + 1)
									_Recorder.RecordConnectorStep(RecorderStepActions.Create, _FCEConnectors.LastConnectorID, false);
							}
						}
						#endregion Paste pasteBuffer to new location.

						#region Paste Notes.
						_Recorder.RecordNoOpStep(RecorderStepActions.NoOp, "*** Drop Notes ***");
						foreach (PasteItem pasteItem in _PasteBuffer)
						{
							NotePasteItem notePasteItem = pasteItem as NotePasteItem;
							if (notePasteItem != null)
							{
								Note note = new Note();

								// Note Rectangle
								float deviceCellWidth = DrawingMetrics.CellSize.Width * FlowChartContainer.Zoom.sx;
								float deviceCellHeight = DrawingMetrics.CellSize.Height * FlowChartContainer.Zoom.sy;
								RectangleF noteRect = new RectangleF(
									new PointF((notePasteItem.Address.Col - FlowChartContainer.HorizontalScrollBar.ColumnValue) * deviceCellWidth,
											   (notePasteItem.Address.Row - FlowChartContainer.VerticalScrollBar.RowValue) * deviceCellHeight),
									new SizeF(deviceCellWidth, deviceCellHeight));

								note.Address = new BlockAddress(notePasteItem.Address.Row + pasteOffset.Row, notePasteItem.Address.Col + pasteOffset.Col);
								note.ChangesMade = true;
								note.DAL_ID = -1;
								note.Border = notePasteItem.Border;
								note.NoteAlignment = notePasteItem.NoteAlignment;
								note.Font = notePasteItem.Font;
								note.Text = notePasteItem.Text;
								note.LayoutRect.Height = notePasteItem.LayoutRect.Height;
								note.LayoutRect.Width = notePasteItem.LayoutRect.Width;
								// The note's position within the cell is taken from the mouse, not
								// from the saved layout.
								note.LayoutRect.X = _Mouse.CellRelative.X;
								note.LayoutRect.Y = _Mouse.CellRelative.Y;

								note.ID = _Flowchart.NextNoteID();
								_Flowchart.Notes.Add(note.ID, note);

								Cell cell = _Cells.GetCell(note.Address);
								if (cell == null)
									throw new Exception("FrmFlowChartEditor.CCP_Move:  Internal Error - Tried to expand flowchart beyond product limits.");
								cell.Notes.Add(note.ID, Layout_Note(note));

								_Recorder.RecordNoteStep(RecorderStepActions.Create, note.ID, note);
							}
						}
						#endregion Paste Notes.

						// Stop comes after notes and connectors are placed, so the whole move
						// undoes as a single recorded operation.
						_Recorder.Stop();
						
						#region Update Image
						ValidateFlowchartEditorState(_Errors);
						Tracer.UnIndentEditEventsTrace();
			
						ResetCornersAndHopOvers();
			
						Invalidate(RedrawModes.All);
			
						// Disable cut and copy.
						EditMenuItemEnable(false, EditMenuItems.Cut | EditMenuItems.Copy);
						OnStatusChanged(Resources.Resources.Status_PasteComplete);
						#endregion Update Image

						_Flowchart.UpdateXRef();
						return true;
					}
				}

				// Can't move there.
				errors.Length = errors.Length - Environment.NewLine.Length;
				MessageBox.Show(Resources.Resources.CCP_CantMoveHeader + Environment.NewLine + errors.ToString(), Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			
				// Clean up any left over paste buffer artifacts.
				_InProcessSegmentStart = new SegmentPoint();
				_InProcessSegmentStart.Anchor = Anchors.None;
				_InProcessLine = new List<Segment>();
				_GridMode = GridModes.Drawing;
				_CursorType = CursorTypes.Default;
				Cursor = Cursors.Default;

				ValidateFlowchartEditorState(_Errors);
				Tracer.UnIndentEditEventsTrace();

				_Flowchart.UpdateXRef();
				return false;
			}
			finally
			{
				// Every exit path, including exceptions, empties the buffer, so a move never
				// leaves anything behind to paste later.
				_PasteBuffer.Clear();
				EditMenuItemEnable(false, EditMenuItems.Paste);
			}
		}

		/// <summary>
		/// For cut, copy, drag and drop, standard paste, and simulator in-place editing, use this method to save selected cells,
		/// blocks, connections, and notes to the paste buffer.
		/// </summary>
		private void CCP_SerializeSelection()
		{
            _PasteBuffer.Clear();
            _PasteBuffer.SourceFlowchart = FlowChart;

			// Add the selected blocks.
			foreach (BlockAddress blockAddress in _Selection.BlockAddresses)
			{
				if (_Cells[blockAddress] != null && _Cells[blockAddress].Block != null)
				{
					BlockBase block = _Cells[blockAddress].Block;
						
					BlockPasteItem blockPasteItem = new BlockPasteItem(block);
					_PasteBuffer.Add(blockPasteItem);
						
					// Add any yes-no block connections as well. 
					foreach (Connection connection in block.Connections)
					{
						// A Yes connection leaving from the bottom centre, as on a new block, marks
						// the block as not swapped; any other side marks it as swapped.
						if (connection.Type == ConnectionTypes.Yes)
						{
							#region Determine Yes-No Swapped.
							// Support moving yes-no blocks.  Note, swapped yes-no blocks are tough.
							if (connection.SourceAnchor == Anchors.BottomCenter)
								blockPasteItem.YesNoSwapped = false;
							else
								blockPasteItem.YesNoSwapped = true;
							#endregion Determine Yes-No Swapped.
						}

						if (connection.DestBlock != null)
						{
							BlockAddress sourceAddress = blockAddress;
							RouteList routeList = null;
							// Only connections drawn with a destination anchor have a connector to
							// copy. Otherwise the route stays null.
							if (connection.DestAnchor != Anchors.None)
							{
								// Connections on multiple block part of the flowchart have Anchors for the bottom of the block, not top in the connector's SegmentPoint so they don't match the connection's anchor.
								int connectorID = CCP_FindConnectorID(blockAddress, connection.SourceAnchor);
								// The start is taken from the connector, not the block root,
								// because on tall blocks the connector sits on a middle or last
								// row.
								if (connectorID != -1)
									sourceAddress = _FCEConnectors[connectorID].StartCellAddress;
								routeList = CCP_GetRoute(connectorID);
							}

							// Get the paste item's line type - Use dotted for a two-destination block connecting back to itself.
							LineTypes lineType = LineTypes.Normal;
							TwoDestinationBlock twoDestinationBlock = block as TwoDestinationBlock;
							// A two-destination block whose connection loops back to itself from
							// the bottom middle is stored as dotted.
							if (twoDestinationBlock != null && connection.DestBlock.Address == blockAddress && connection.SourceAnchor == Anchors.BlockRightSide)
								lineType = LineTypes.DoLoop;

							ConnectionPasteItem connectionPasteItem = new PasteBuffer.ConnectionPasteItem(
								sourceAddress, connection.DestBlock.Address,
								connection.Type, lineType,
								connection.SourceAnchor, connection.DestAnchor,
								connection.OneScanWait, routeList);
							_PasteBuffer.Add(connectionPasteItem);
						}
					}
				}
			}
				
			// Add any selected notes.
			foreach (int noteID in _Selection.NoteIDs)
			{
				Note note = _Flowchart.Notes[noteID];
				NotePasteItem notePasteItem = new PasteBuffer.NotePasteItem(
					note.Address, note.LayoutRect, note.Border, note.NoteAlignment, note.Font, note.Text, noteID);
				_PasteBuffer.Add(notePasteItem);
			}
		}
		
		#region Find Connector Index.
		public int CCP_FindConnectorIndex(BlockAddress cellAddress, Anchors anchor)
		{
			// Find cell with corresponding connector.
			Cell cell = _Cells[cellAddress];
			Cell usefulCell = null;

			// Bottom anchors on tall blocks sit on the last row, and other anchors on the middle
			// row. Example: height 4 gives row +3 or row +1.
			if (cell.Block.Height > 1)
			{
				if (anchor == Anchors.BottomCenter || anchor == Anchors.BlockBottom)	// Yes-No blocks are weird
					usefulCell = _Cells[cell.Address.Row + (cell.Block.Height - 1), cell.Address.Col];	// Last cell in multi cell block.
				else
					usefulCell = _Cells[cell.Address.Row + (cell.Block.Height - 1) / 2, cell.Address.Col];	// Top middle cell of multi cell block.
			}
			else
			{
				usefulCell = cell;
			}

			// Find any segment with a connector whose start is from origin with matching cell and anchor.
			foreach(Segment segment in usefulCell.Segments)
			{
				if (segment.Start.Origin == true && segment.Start.Address == usefulCell.Address && segment.Start.Anchor == anchor)
				{
					// Find connector.
					int connectorIndex = _FCEConnectors.IndexOfKey(segment.ConnectorID);
					return connectorIndex;
				}
			}
			// -1 means no connector starts at this anchor.
			return -1;	// Unconnected.
		}

		public int CCP_FindConnectorID(BlockAddress cellAddress, Anchors anchor)
		{
			// Find cell with corresponding connector.
			Cell cell = _Cells[cellAddress];
			Cell usefulCell = null;

			if (cell.Block.Height > 1)
			{
				if (anchor == Anchors.BottomCenter || anchor == Anchors.BlockBottom)	// Yes-No blocks are weird.
					usefulCell = _Cells[cell.Address.Row + (cell.Block.Height - 1), cell.Address.Col];	// Last cell in multi cell block.
				else
					usefulCell = _Cells[cell.Address.Row + (cell.Block.Height - 1) / 2, cell.Address.Col];	// Top middle cell of multi cell block.
			}
			else
			{
				usefulCell = cell;
			}

			// Find any segment with a connector whose start is from origin with matching cell and anchor.
			foreach(Segment segment in usefulCell.Segments)
			{
				if (segment.Start.Origin == true && segment.Start.Address == usefulCell.Address && segment.Start.Anchor == anchor)
				{
					return segment.ConnectorID;
				}
			}
			return -1;	// Unconnected.
		}
		#region private RouteList CCP_GetRoute(int connectorNumber)
		/// <summary>
		/// Extracts the route from a connector.  Note, connectors are on the Anchor, even if it is part of a multiblock part.  They are not on the block's bottom.
		/// </summary>
		/// <param name="connectorNumber">The connector's ID in the connector's collection.</param>
		private RouteList CCP_GetRoute(int connectorNumber)
		{
			// -1 is the "unconnected" value returned by CCP_FindConnectorID.
			if (connectorNumber == -1) return null;	// No connector so null route.
			if (!_FCEConnectors.ContainsKey(connectorNumber)) return null;

			RouteList routeList = new RouteList();
			foreach (Segment segment in _FCEConnectors[connectorNumber])
			{
				routeList.Add(segment.Direction);
			}
			return routeList;
		}

		#endregion private RouteList CCP_GetRoute(int connectorNumber).
		#endregion Find Connector Index.

		#region BlockAddress CCP_GetTopLeftPasteCorner()
		/// <summary>
		/// Calcs the top left corner of the items in the paste buffer.
		/// </summary>
		private BlockAddress CCP_GetTopLeftPasteCorner()
		{
			// Get original position of top left corner of cut and position for the cut to initially be pasted.
			BlockAddress topLeftPasteCorner = new BlockAddress(FlowChartContainer.NumberOfRows, FlowChartContainer.NumberOfCols);
			foreach (PasteItem pasteItem in _PasteBuffer)
			{
                switch (pasteItem.ItemType)
				{
					case FlowChartObjectTypes.Block:
						topLeftPasteCorner.Row = Math.Min(topLeftPasteCorner.Row, ((NanoProject.UI.PasteBuffer.BlockPasteItem)pasteItem).BlockAddress.Row);
						topLeftPasteCorner.Col = Math.Min(topLeftPasteCorner.Col, ((NanoProject.UI.PasteBuffer.BlockPasteItem)pasteItem).BlockAddress.Col);
						break;
					case FlowChartObjectTypes.Connection:
						topLeftPasteCorner.Row = Math.Min(topLeftPasteCorner.Row, ((NanoProject.UI.PasteBuffer.ConnectionPasteItem)pasteItem).SourceAddress.Row);
						topLeftPasteCorner.Col = Math.Min(topLeftPasteCorner.Col, ((NanoProject.UI.PasteBuffer.ConnectionPasteItem)pasteItem).SourceAddress.Col);
						break;
					case FlowChartObjectTypes.Note:
						topLeftPasteCorner.Row = Math.Min(topLeftPasteCorner.Row, ((NanoProject.UI.PasteBuffer.NotePasteItem)pasteItem).Address.Row);
						topLeftPasteCorner.Col = Math.Min(topLeftPasteCorner.Col, ((NanoProject.UI.PasteBuffer.NotePasteItem)pasteItem).Address.Col);
						break;
				}
			}
			return topLeftPasteCorner;
		}
		#endregion BlockAddress CCP_GetTopLeftPasteCorner().
		#region Private Rectangle CCP_GetExtentOfPasteBuffer()
		/// <summary>
		/// Calcs the extent (in row/columns, not in pixels) of the paste buffer
		/// </summary>
		private Rectangle CCP_GetExtentOfPasteBuffer()
		{
			// If the buffer is empty, these starting values are returned unchanged and the
			// rectangle has a negative width. CCP_Move returns early when the selection has
			// neither blocks nor notes.
			int minRow = int.MaxValue;
			int maxRow = 0;
			int minCol = int.MaxValue;
			int maxCol = 0;
			foreach (PasteItem pasteItem in _PasteBuffer)
			{
				switch (pasteItem.ItemType)
				{
					case FlowChartObjectTypes.Block:
						PasteBuffer.BlockPasteItem blockPasteItem = pasteItem as PasteBuffer.BlockPasteItem;
						minRow = Math.Min(blockPasteItem.BlockAddress.Row, minRow);
						maxRow = Math.Max(blockPasteItem.BlockAddress.Row + blockPasteItem.Height - 1, maxRow);
						minCol = Math.Min(blockPasteItem.BlockAddress.Col, minCol);
						maxCol = Math.Max(blockPasteItem.BlockAddress.Col, maxCol);
						break;
					case FlowChartObjectTypes.Connection:
						PasteBuffer.ConnectionPasteItem connectionPasteItem = pasteItem as ConnectionPasteItem;
						// Only routes whose source and destination blocks are both in the buffer
						// are walked. Routes leaving the selection are redrawn after the move, so
						// they do not widen the extent.
						if (connectionPasteItem.RouteList != null && connectionPasteItem.RouteList.Count > 0 && _PasteBuffer.HasBlock(connectionPasteItem.SourceAddress, true) && _PasteBuffer.HasBlock(connectionPasteItem.DestAddress, true))
						{
							// Go through the whole route to get the true extent of the connection since part of it might go outside the bounds of both the source and the destination blocks' addresses.
							SegmentPoint tempPoint = new SegmentPoint(false, false, connectionPasteItem.SourceAnchor, connectionPasteItem.SourceAddress);
							int counter = 0;
							{
								// The do-while is safe only because the guard above requires a
								// non-empty route list. Each step records the current point and
								// then advances, so the cell the last direction leads to is never
								// added.
								do
								{
									minRow = Math.Min(tempPoint.Address.Row, minRow);
									maxRow = Math.Max(tempPoint.Address.Row, maxRow);
									minCol = Math.Min(tempPoint.Address.Col, minCol);
									maxCol = Math.Max(tempPoint.Address.Col, maxCol);
									tempPoint.MoveToNextPoint(((NanoProject.UI.PasteBuffer.ConnectionPasteItem)pasteItem).RouteList[counter]);
									counter++;
								}
								while (counter < ((NanoProject.UI.PasteBuffer.ConnectionPasteItem)pasteItem).RouteList.Count);
							}
						}
						break;
					case FlowChartObjectTypes.Note:
						NotePasteItem notePasteItem = pasteItem as NotePasteItem;
						minRow = Math.Min(notePasteItem.Row, minRow);
						// A note's far row is its start row plus how many whole cells its layout
						// rectangle reaches down. For example, with a Bottom of 95 and a cell
						// height of 40, the note spans 2 more rows.
						int maxRowNotePasteItem = notePasteItem.Row + (int)(notePasteItem.LayoutRect.Bottom / LogicEditor.DrawingMetrics.CellSize.Height);
						maxRow = Math.Max(maxRowNotePasteItem, maxRow);
						minCol = Math.Min(notePasteItem.Col, minCol);
						int maxColNotePasteItem = notePasteItem.Col + (int)(notePasteItem.LayoutRect.Right / LogicEditor.DrawingMetrics.CellSize.Width);
						maxCol = Math.Max(maxColNotePasteItem, maxCol);
						break;
				}
			}
			// Rectangle width and height are max minus min, so Right and Bottom equal the largest
			// column and row actually occupied. For example, rows 3..7 give Top 3, Height 4,
			// Bottom 7. The border check in CCP_Move compares Bottom and Right against the last
			// valid index on that basis.
			return new Rectangle(minCol, minRow, maxCol - minCol, maxRow - minRow);
		}
		#endregion Rectangle CCP_GetExtentOfPasteBuffer().
		#endregion Methods
		#endregion Public Definitions
	}

	#endregion FrmFlowChartEditor
}
