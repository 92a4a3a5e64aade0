using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

using NanoProject;
using NanoProject.Blocks;
using NanoProject.UI.CustomControls;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.Resources;


using static Utilities.Tracer;



namespace NanoProject.UI
{
	// Window Events
	// -------------

	/// <summary>
	/// Summary description for FrmFlowChartEditor.
	/// </summary>
	public sealed partial class FrmFlowChartEditor : LogicEditor.FrmLogicEditorBase
	{
		// -------------------------------------------------------------------
		/// <summary>
		/// Calculates how much to scale down the flowchart from its actual width and height
		/// that it was drawn at to fit in the container.  (A zoom factor of 100%).  The zoom
		/// of every other level is derived from this particular factor
		/// </summary>
		private void CalculateZoomFactors()
		{
			// The dictionary is rebuilt on every call, so repeated calls recompute every level
			// from the chart's current width. All levels scale one base factor. For example, a
			// chart 1000 wide with a cell width of 40 gives 1000 / 5 / 40 = 5 at 100%, 10 at 200%
			// and 1.25 at 25%.
			_ZoomFactors = new Dictionary<string, ZoomSetting>();

			// Base factor derived from the width of the flowchart.
			float zoomFactor = (FlowChartContainer.FlowChart.Width / 5f / DrawingMetrics.CellSize.Width);

			// Each key must be unique, because Add throws on a duplicate key.
			_ZoomFactors.Add(Resources_Invariant.Zoom_Percent_200, new ZoomSetting(zoomFactor * 2, 1));
			_ZoomFactors.Add(Resources_Invariant.Zoom_Percent_190, new ZoomSetting(zoomFactor * 1.9f, 1));
			_ZoomFactors.Add(Resources_Invariant.Zoom_Percent_180, new ZoomSetting(zoomFactor * 1.8f, 1));
			_ZoomFactors.Add(Resources_Invariant.Zoom_Percent_175, new ZoomSetting(zoomFactor * 1.75f, 1));
			_ZoomFactors.Add(Resources_Invariant.Zoom_Percent_170, new ZoomSetting(zoomFactor * 1.7f, 1));
			_ZoomFactors.Add(Resources_Invariant.Zoom_Percent_160, new ZoomSetting(zoomFactor * 1.6f, 1));
			_ZoomFactors.Add(Resources_Invariant.Zoom_Percent_150, new ZoomSetting(zoomFactor * 1.5f, 1));
			_ZoomFactors.Add(Resources_Invariant.Zoom_Percent_140, new ZoomSetting(zoomFactor * 1.4f, 1));
			_ZoomFactors.Add(Resources_Invariant.Zoom_Percent_130, new ZoomSetting(zoomFactor * 1.3f, 1));
			_ZoomFactors.Add(Resources_Invariant.Zoom_Percent_125, new ZoomSetting(zoomFactor * 1.25f, 1));
			_ZoomFactors.Add(Resources_Invariant.Zoom_Percent_120, new ZoomSetting(zoomFactor * 1.2f, 1));
			_ZoomFactors.Add(Resources_Invariant.Zoom_Percent_110, new ZoomSetting(zoomFactor * 1.1f, 1));
			_ZoomFactors.Add(Resources_Invariant.Zoom_Percent_100, new ZoomSetting(zoomFactor * 1.0f, 1));
			_ZoomFactors.Add(Resources_Invariant.Zoom_Percent_75, new ZoomSetting(zoomFactor * 0.75f, 2));
			_ZoomFactors.Add(Resources_Invariant.Zoom_Percent_50, new ZoomSetting(zoomFactor * 0.50f, 3));
			_ZoomFactors.Add(Resources_Invariant.Zoom_Percent_25, new ZoomSetting(zoomFactor * 0.25f, 5));
			_ZoomFactors.Add(Resources_Invariant.Zoom_Percent_20, new ZoomSetting(zoomFactor * 0.20f, 5));
			_ZoomFactors.Add(Resources_Invariant.Zoom_Percent_15, new ZoomSetting(zoomFactor * 0.15f, 5));
			_ZoomFactors.Add(Resources_Invariant.Zoom_Percent_10, new ZoomSetting(zoomFactor * 0.10f, 5));

			// Set it to the scale that was stored in the  file
			FlowChartContainer.Zoom.sx = _ZoomFactors[_Flowchart.Zoom].ZoomFactor;
			// The indexer throws KeyNotFoundException if the stored zoom name is not one of the
			// keys added above. sx and sy always get the same value, so the chart is scaled
			// evenly.
			FlowChartContainer.Zoom.sy = _ZoomFactors[_Flowchart.Zoom].ZoomFactor;
		}
		/// <summary>
		/// For control keys, ensure that they are reported on keyup
		/// because the keydown doesn't report everything.
		/// -- ---------------------------------------------------------------------
		/// Handles: FlowChartContainer.KeyDown; FrmFlowChartEditor.KeyDown
		/// -- ---------------------------------------------------------------------
		/// </summary>
		private void FCE_KeyDown(object sender, KeyEventArgs e)
		{
			// Encapsulate this so that only the editor can call it.
			_KeyDown[_Key.Alt]			= e.Alt;
			// These flags hold only the latest KeyDown. Each non-modifier flag is true only for
			// the key in this event, and FCE_KeyUp and FCE_LostFocus clear every bit.
			_KeyDown[_Key.Control]		= e.Control;
			_KeyDown[_Key.Shift]		= e.Shift;
			_KeyDown[_Key.BackSpace]	= e.KeyCode == Keys.Back;
			_KeyDown[_Key.Delete]		= e.KeyCode == Keys.Delete;
			_KeyDown[_Key.DownArrow]	= e.KeyCode == Keys.Down;
			_KeyDown[_Key.Escape]		= e.KeyCode == Keys.Escape;
			_KeyDown[_Key.LeftArrow]	= e.KeyCode == Keys.Left;
			_KeyDown[_Key.RightArrow]	= e.KeyCode == Keys.Right;
			_KeyDown[_Key.UpArrow]		= e.KeyCode == Keys.Up;
			_KeyDown[_Key.Home]			= e.KeyCode == Keys.Home;
			_KeyDown[_Key.End]			= e.KeyCode == Keys.End;
			_KeyDown[_Key.PageDown]		= e.KeyCode == Keys.Prior;
			_KeyDown[_Key.PageUp]		= e.KeyCode == Keys.Next;

			// Notify listeners about the caps lock and num lock status.
			OnKeyLocksChanged(Control.IsKeyLocked(Keys.Capital), Control.IsKeyLocked(Keys.NumLock));

			// +/- for zoomout, zoomin
			if (_Mouse.DragMode == ObjectDragModes.None)
			{
				// Handle LogicEditor - FrmFlowChartEditor zoom out/in
				if (e.KeyCode == Keys.OemMinus)
					ToolBar_ZoomOut();
				else if (e.KeyCode == Keys.Oemplus)
					ToolBar_ZoomIn();
			}

			// These keycodes don't work in WndProc? (keys like up, down, function keys, etc all seem to be 
			// handled just fine in the windows wndproc)
			switch (_GridMode)
			{
				case GridModes.Drawing:
					// Scroll keys control container, not mouse position
					if (!_KeyDown[_Key.Control] && _InProcessSegmentStart.Anchor == Anchors.None)
					{
						// Scroll keys move the view only when Control is up and no segment is
						// being drawn. While a segment is in progress, the arrow keys steer the
						// line further down instead.
						switch (e.KeyCode)
						{
							case Keys.Home:	FlowChartContainer.ScrollToTop();  break;
							case Keys.End:	FlowChartContainer.SetBottomRow(ChartExtent.Row + 1); break;
							case Keys.PageUp:	FlowChartContainer.ScrollUpOnePage();		break;
							case Keys.PageDown: FlowChartContainer.ScrollDownOnePage();		break;
							case Keys.Down: FlowChartContainer.ScrollDownOneRow();		break;
							case Keys.Up: FlowChartContainer.ScrollUpOneRow();		break;
						}
					}

					// Check Any Global Keystrokes
					if (_KeyDown[_Key.Control] && e.KeyCode == Keys.A)
					{
						// Ctrl+A replaces the selection with every cell on the page that holds a
						// block, a segment or a note. Empty cells are never selected.
						Selection_Clear();

						// Add All Blocks on this page
						for (int r = 0; r < FlowChartContainer.NumberOfRows; r++)
						{
							for (int c = 0; c < FlowChartContainer.NumberOfCols; c++)
							{
								if (_Cells.ContainsBlock(r,c) || _Cells.ContainsSegments(r,c) || _Cells.ContainsNote(r, c))
									Selection_AddCell(new BlockAddress(r, c));
							}
						}

						// Only the viewport is redrawn, which is enough to show the new selection
						// marks.
						Invalidate(NanoProject.UI.RedrawModes.ViewPort);
					}

					// Check for and handle any row deletion
					if (_KeyDown[_Key.Delete])
					{
						// Handle cases free and "in working segment" here
						if (_InProcessSegmentStart.Anchor == Anchors.None)
						{
							// Row is deleted
							if (_Selection.IsSingleRowSelected() && _Selection.Rows[0] <= ChartExtent.Row)
								RowDelete(_Selection.Rows[0]);
							else if (Selection_ItemsSelected)  // Delete Selection with deletion
								Selection_Delete(EditOpTypes.Delete, true, true, true);

							// Reset the delete key here as the above conditionals execute async
							// and the drop of the key may not get cought if it is faster than the
							// row delete.
							_Mouse.Segment = MouseSegments.None;
						}
						else  // If in process segment
							IPL_Reset();
					}

					// Escape cancels connector editing, any segment in progress and any drag under
					// way, then clears the selection.
					if (_KeyDown[_Key.Escape])
					{
						// Reset the connector here or listen for IsSingleRowSelcted()
						if (_InProcessEditConnector != null)
							ConnectorEdit_Reset();

						// Cancel any segment being made
						if (_InProcessSegmentStart.Anchor != Anchors.None)
							IPL_Reset();

						switch(_Mouse.DragMode)
						{
							case ObjectDragModes.NoteResize:   // Clear the rectangle just drawn if you are editing a note
								// A reversible frame is erased by drawing it again in the same
								// place, so the rectangle and colour must match the ones used to
								// draw it.
								ControlPaint.DrawReversibleFrame(_ResizeNoteRect, _DrawingCache.DesignerBrush.Color, FrameStyle.Thick);
								_ResizeNoteRect = Rectangle.Empty;
								break;

							case ObjectDragModes.SelectionMove:
								Drag_DragOutLine();

								// Drag_DragOutLine runs before _Drag.Clear, so it still has the
								// drag data to erase the outline.
								_Drag.Clear();
								break;
						}

						// Clear out the existing selection
						Selection_Clear();
						if (_AnchorsVisible)
							Invalidate(NanoProject.UI.RedrawModes.ViewPort);
					}


					// Check for and handle any special line deletion
					if (_InProcessSegmentStart.Anchor != Anchors.None)
					{
						// Backspace removes only the last segment of the line in progress. Delete,
						// handled above, drops the whole line.
						if (_KeyDown[_Key.BackSpace])
							IPL_ResetSegment(true);
						// Or alternatively check for and handle any line extension tool tweaks
						else if (_KeyDown[_Key.UpArrow] || _KeyDown[_Key.DownArrow] ||
							_KeyDown[_Key.LeftArrow] || _KeyDown[_Key.RightArrow])
						{
							#region Change Line Direction
							// When more than one arrow flag is set, Up wins, then Down, then Left,
							// then Right.
							if (_KeyDown[_Key.UpArrow])			_Direction = Directions.Up;
							else if (_KeyDown[_Key.DownArrow])	_Direction = Directions.Down;
							else if (_KeyDown[_Key.LeftArrow])	_Direction = Directions.Left;
							else if (_KeyDown[_Key.RightArrow])	_Direction = Directions.Right;

							// There is an in process mouse line. Clear it.
							if (_InProcessMouseLine.Count > 0)
							{
								// Erase where the mouse was previously
								_InProcessMouseLine = new List<Segment>();
								Invalidate(NanoProject.UI.RedrawModes.ViewPort);
							}

							// Trash the last segment if they reversed direction
							if (_InProcessLine.Count > 0 && FCEUtil.ReverseDirection(_Direction) == _InProcessLine[_InProcessLine.Count-1].Direction)
							    IPL_ResetSegment(true);
							else
							{
								// Line can't change direction at the root immediately
								if (_InProcessLine.Count == 0)
								{
									// Left stem (up + left)
									if ((_InProcessSegmentStart.Anchor == Anchors.BottomLeft && _Direction == Directions.Left))
									{
										// This return skips the rest of the handler, including the
										// connector-edit and Insert checks below.
										IPL_Reset();
										return;
									}

									// Vert stem (left + up)
									else if ((_InProcessSegmentStart.Anchor == Anchors.TopLeft && _Direction == Directions.Up))
									{
										// A line starting at a TopLeft anchor may not begin by
										// going Up. This is the same rule as the BottomLeft and
										// Left case above.
										IPL_Reset();
										return;
									}
								}

								// This adds one segment in the direction chosen above.
								IPL_ExtendbyOne(true, true, true, false, true);
							}
							#endregion
						}
					}


					// In some cases, the connector needs editting, backspace on that connector needs
					// to edit it, not delete it
					if (_KeyDown[_Key.BackSpace] && _Selection.BlockAddresses.Count == 0 && _Selection.ConnectorIDs.Count == 1 && _Selection.NoteIDs.Count == 0)
						ConnectorEdit();

					// Handle inserts as bigger keys (just FlowChartContainer normally, but don't filter by
					//  key at this level.  Now being intercepted from KeyDown...
					if (e.KeyCode == Keys.Insert && _Selection.IsSingleRowSelected())
					{
						// The row is inserted at the selected index, and the selection is then set
						// again on that same index.
						int row = _Selection.Rows[0];
						RowInsertAt(row);
						Selection_AddRow(row);
						Repaint();
					}
					break;

				// Moving blocks in multi block dragging
				case GridModes.BlockDrop:
				case GridModes.BlockDrag:
					// Escape only returns to Drawing mode here. _CachedMode is left as it is.
					if (_KeyDown[_Key.Escape])
					{
						_GridMode = GridModes.Drawing;
						_CursorType = CursorTypes.Default;
						this.Cursor = Cursors.Default;
						OnStatusChanged(Resources.Resources.Status_Ready);
					}
					break;

				case GridModes.Paste:
					if (_KeyDown[_Key.Escape])
					{
						_GridMode = GridModes.Drawing;
						_CursorType = CursorTypes.Default;
						this.Cursor = Cursors.Default;
						OnStatusChanged(Resources.Resources.Status_Ready);
					}
					break;

				case GridModes.Debug:
					// Every key pressed in Debug mode goes to the focus mover, which ignores
					// anything that is not an arrow key.
					MoveDebugCellFocus();
					break;
			}
		}

		// If we are in debug mode, and there is a debug current cell focus, allow them to move it around
		// with the arrow keys
		private void MoveDebugCellFocus()
		{
			// The current block to change focus on...
			BlockAddress newFocusAddress = new BlockAddress(_DebugCellFocusAddress);

			// If there is no current debug focus, we have no cell to move around.
			if (newFocusAddress == BlockAddress.None)
				return;

			// If they hit the up key, and the cell is not touching the top, move it.
			if (_KeyDown[_Key.UpArrow] && newFocusAddress.Row > 0)
				newFocusAddress.Row = newFocusAddress.Row - 1;
			// Logic is the same as above for the down one.
			else if (_KeyDown[_Key.DownArrow] && newFocusAddress.Row < FlowChartContainer.NumberOfRows - 1)
			{
				// Moving down skips the rest of a multi-row block. For example, a block rooted at
				// row 4 with a height of 3 covers rows 4 to 6. From row 4, the focus goes to row
				// 5, then 5 + 2 = 7, the first row below the block.
				newFocusAddress.Row = newFocusAddress.Row + 1;

				// On down, take the height of the block as a whole to get to the next block
				if (_Cells[newFocusAddress] != null && _Cells[newFocusAddress].RootCell != null)
					newFocusAddress.Row = newFocusAddress.Row + (_Cells[newFocusAddress].RootCell.Block.Height - 1);
			}
			// Logic is the same as above for both horiz keys also, new cell address is relative to the horiz displacement
			else if (_KeyDown[_Key.LeftArrow] && newFocusAddress.Col > 0)
				newFocusAddress.Col = newFocusAddress.Col - 1;
			else if (_KeyDown[_Key.RightArrow] && newFocusAddress.Col < FlowChartContainer.NumberOfCols - 1)
				newFocusAddress.Col = newFocusAddress.Col + 1;
			else
				return;

			// Direction of movement doesn't matter horiz, set the horiz # equal to the root
			if (_Cells[newFocusAddress] != null && _Cells[newFocusAddress].RootCell != null)
				newFocusAddress.Row = _Cells[newFocusAddress].RootCell.Address.Row;

			// Now that a new cell address has been computed, change the debug cell focus, select the cell
			// and refresh the container.
			if (_DebugCellFocusAddress != newFocusAddress)
			{
				// The fields are copied into the existing instance rather than replacing it. The
				// same instance is then added to both selection lists.
				_DebugCellFocusAddress.Row = newFocusAddress.Row;
				_DebugCellFocusAddress.Col = newFocusAddress.Col;
				Selection_Clear();
				_Selection.BlockAddresses.Add(_DebugCellFocusAddress);
				_Selection.AffectedCells.Add(_DebugCellFocusAddress);
				// _EditBlockAddress gets its own copy, so later moves of the focus do not change
				// it.
				_EditBlockAddress = new BlockAddress(_DebugCellFocusAddress);

				// Listeners get null when the new focus cell holds no block.
				if (_Cells.ContainsBlock(_DebugCellFocusAddress))
					OnDebugBlockChanged(_Cells[_DebugCellFocusAddress].Block);
				else
					OnDebugBlockChanged(null);
				
				// The view scrolls only along the axis the focus moved on.
				if (_KeyDown[_Key.UpArrow] || _KeyDown[_Key.DownArrow])
					FlowChartContainer.ScrollVertical(true, _DebugCellFocusAddress);
				else if (_KeyDown[_Key.LeftArrow] || _KeyDown[_Key.RightArrow])
					FlowChartContainer.ScrollHorizontal(true, _DebugCellFocusAddress);

				Invalidate(NanoProject.UI.RedrawModes.All);
			}
		}

		// For control keys, ensure that they are reported on keyup
		// because the keydown doesn't report everything.
		/// <summary>
		/// Handles: FlowChartContainer.KeyUp; FrmFlowChartEditor.KeyUp
		/// </summary>
		private void FCE_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Encapsulate this so that only the editor can call it.
			_KeyDown = new BitVector32(0);
		}

		// In case alt + control + mnu item clicked - they need their
		// control key locks cleared because the form lost focus.
		private void FCE_LostFocus(object sender, System.EventArgs e)
		{
			// Encapsulate this so that only the editor can call it.
			_KeyDown = new BitVector32(0);
		}

		/// <summary>
		/// The close steps run in a fixed order. The recorder is closed and any monitoring is
		/// stopped before the user is asked about unsaved changes. If the user cancels, the
		/// recorder and monitoring stay stopped.
		/// </summary>
		private void FCE_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Continue shutting down if windows is shutting down, or a serious error occured (true, if an error
			// was unhandled prior to getting to this point).
			if (e.CloseReason == CloseReason.WindowsShutDown ||
				e.CloseReason == CloseReason.TaskManagerClosing ||
				_IHost.HasUnhandledExceptionOccured)
				return;

			// The recorder isn't getting cleaned up and it is listening
			// to editing events generated by the simulator.  So shutting
			// down the recorder will cause a KeyNotFoundException on the 
			// simulator.
			if (_FrmRecorder != null) _FrmRecorder.Close();	// Prevent from choking which can lock the editor (due to DragForm being stuck intercepting movements)

			// If we are running a layer process, stop forcefully now and cleanup.
			if (_IHost.IsMonitoring)
			{
				// Don't paint while this function is active.
				//		- Can't call repaint but can prevent the callbacks from the simulator.
				_NoPaint = true;

				// _NoPaint is set before stopping so that simulator callbacks do not paint
				// mid-shutdown. It is cleared again afterwards.
				EasyTracStop();
				this._NoPaint = false;
			}

			// If the target has unsaved changes, ask if you want to save before exiting mdi window
			if (_Flowchart.ChangesMade && e.CloseReason == CloseReason.MdiFormClosing)
			{
				// Notify first subscriber of the messageBoxEvent that we haven't saved yet and a close
				// has occured.
				if (_IHost.EditorCloseOption == CloseOptions.SaveAll)
					OnEditorClosing();

				// Now the proper case has been set, close the box with respect to the choice made.
				switch(_IHost.EditorCloseOption)
				{
					// Setting e.Cancel keeps the window open, and FCE_FormClosed does not run.
					case CloseOptions.Canceled:
						e.Cancel = true;
						break;

					// A chart that was saved before is reloaded to its last saved state. A chart
					// that was never saved is removed from the project.
					case CloseOptions.NoSave:
						// Restore a created chart back to its clean state.
						if (_Mode == CreationMode.Existing)
							_Flowchart.Reload();
						else
							_Project.RemoveFlowChart(_Flowchart);
						break;

					case CloseOptions.SaveAll:
						// A chart that has never been saved is named first, in a dialog with no
						// cancel button, so Save always has a name to work with.
						if (_Mode == CreationMode.New)
						{
							using (DlgFlowChartRename dlg = new DlgFlowChartRename())
							{
								dlg.SetupHideCancel(_IHost.DialogOwner, _Project, _Flowchart);  // Has a stand alone set
								dlg.StartPosition = FormStartPosition.CenterParent;
								_IHost.ShowModalDialog(dlg);
							}
						}

						Save();
						break;
				}
			}
			else if (_Flowchart.ChangesMade)
			{
				// _CloseOption is set by mnuClose_Click after its own prompt. Normal means no
				// prompt has been shown yet, so one is shown below.
				switch (_CloseOption)
				{
					case CloseOptions.CloseNoSave:
						// Restore a created chart back to its clean state.
						if (_Mode == CreationMode.Existing)
							_Flowchart.Reload();
						else
							_Project.RemoveFlowChart(_Flowchart);
						break;

					case CloseOptions.CloseWithSave:
						mnuFileSave_Click(this,null);
						break;

					case CloseOptions.Normal:
						#region MsgBox
						// The window is brought to the front so the user can see which chart the
						// prompt is about. The chart's title is also included in the caption.
						Activate();
						switch(MessageBox.Show(Resources.Resources.ChangesMade, (Resources.Resources.MsgBox_ChangesMade + " (" + this.Text + ")"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning))
						{
							case DialogResult.Cancel:
								// Break out from quiting the rest of this routine.
								e.Cancel = true;
								break;

							case DialogResult.Yes:
								mnuFileSave_Click(this, null);
								break;

							case DialogResult.No:
								// Restore a created chart back to its clean state.
								if (_Mode == CreationMode.Existing)
									_Flowchart.Reload();
								else
									_Project.RemoveFlowChart(_Flowchart);
								break;
						}
						#endregion 
						break;
				}
			}
		}

		/// <summary>
		/// The host is told about the close before the cursors, menus and drawing cache are
		/// disposed.
		/// </summary>
		private void FCE_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Close out the simulator under its primary window or outside of it.
			// Regardless, close it out if its all the same file.
			Product_Closed();

			// Notify our host that we are done.
			OnLogicEditorClosed(this);

			// Painting is switched off before the drawing cache is disposed, so no late paint uses
			// it.
			this._NoPaint = true;
			((IDisposable)_DrawingCache).Dispose();

			if (_RowSelectorPopUpMenu != null) _RowSelectorPopUpMenu.Dispose();
			if (_BlockPopUpMenu != null) _BlockPopUpMenu.Dispose();

			if (_BlockCursor != null)	_BlockCursor.Dispose();
			if (_DiamondCursor != null)	_DiamondCursor.Dispose();
			if (_ConnectCursor != null)	_ConnectCursor.Dispose();
			if (_PasteCursor != null)	_PasteCursor.Dispose();
			if (_MoveCursor != null)	_MoveCursor.Dispose();

			base.Dispose();
		}

		private void FCE_ResizeEnd(object sender, EventArgs e)
		{
			// Refresh display to include new area.
			Repaint();
		}

		private void FCE_ClientSizeChanged(object sender, EventArgs e)
		{
			Repaint();
		}

		// -------------------------------------------------------------------
		// User Defined Block Methods
		// --------------------------
		/// <summary>
		/// Change the mouse pointer and set up the drawing mode so that a single
		/// click can drop the block.
		/// </summary>
		/// <param name="blockType"></param>
		public void BlockToolBar_Click(BlockTypes blockType)
		{
			// Set up drawing mode (_BlockDrawingMode)
			_BlockDrawingMode = blockType;

			// Cache - if not dropping a block (User has clicked on the block name more than once)
			if (_GridMode != GridModes.BlockDrop)
				_CachedMode = _GridMode;

			// The previous mode is cached only when this is not a repeated click, so a second
			// click on the toolbar does not overwrite it with BlockDrop.
			_GridMode = GridModes.BlockDrop;

			Selection_Clear();
			// Any segment still being drawn is cleared before the block drop starts.
			ResetDrawMode();  // Clear any segments being drawn and go back into drawing mode

			// Notify the status bar of what you are about to drop
			switch (blockType)
			{
				case BlockTypes.Control:
					OnStatusChanged(Resources.Resources.Status_ControlBlockDrop);
					break;

				case BlockTypes.Compare:
					OnStatusChanged(Resources.Resources.Status_CompareBlockDrop);
					break;

				case BlockTypes.Decision:
					OnStatusChanged(Resources.Resources.Status_DecisionBlockDrop);
					break;

				case BlockTypes.Message:
					OnStatusChanged(Resources.Resources.Status_MessageBlockDrop);
					break;

				case BlockTypes.Move:
					OnStatusChanged(Resources.Resources.Status_MoveBlockDrop);
					break;

				case BlockTypes.Note:
					OnStatusChanged(Resources.Resources.Status_NoteBlockDrop);
					break;

				case BlockTypes.Wait:
					OnStatusChanged(Resources.Resources.Status_WaitBlockDrop);
					break;
					
				// MotionBlockType
				case BlockTypes.Math:
					OnStatusChanged(Resources.Resources.Status_MathBlockDrop);
					break;
			}
		}
		/// <summary>
		/// Set up the cursor based on block type and the drawing mode so that dragging can
		/// drop the block.
		/// </summary>
		/// <param name="blockType"></param>
		public void BlockToolBar_Drag(BlockTypes blockType)
		{
			// Set up drawing mode (_BlockDrawingMode)
			_BlockDrawingMode = blockType;

			// Cache away the _GridMode cache so it doesn't wasn't overwritten on a second click.
			if (_GridMode != GridModes.BlockDrag)
				_CachedMode = _GridMode;

			// The same caching rule applies here as in BlockToolBar_Click, but for BlockDrag.
			_GridMode = GridModes.BlockDrag;

			Selection_Clear();

			// Don't want them to be able to drag the row selector around, (drag it over a block and 
			// cause a lot of errors)
			switch (_BlockDrawingMode)
			{
				case BlockTypes.Compare:
					this.Cursor = _DiamondCursor;
					_CursorType = CursorTypes.Diamond;
					break;
				case BlockTypes.Control:
					this.Cursor = _BlockCursor;
					_CursorType = CursorTypes.Block;
					break;
				case BlockTypes.Decision:
					this.Cursor = _DiamondCursor;
					_CursorType = CursorTypes.Diamond;
					break;
				case BlockTypes.Message:
					this.Cursor = _BlockCursor;
					_CursorType = CursorTypes.Block;
					break;
				case BlockTypes.Move:
					this.Cursor = _BlockCursor;
					_CursorType = CursorTypes.Block;
					break;
				case BlockTypes.Wait:
					this.Cursor = _BlockCursor;
					_CursorType = CursorTypes.Block;
					break;
				// A Conditional block keeps the current cursor and sets no status text.
				case BlockTypes.Enable:   // No cursor change for conditional blocks
					break;
				case BlockTypes.Note:
					this.Cursor = _BlockCursor;
					_CursorType = CursorTypes.Block;
					break;
			}

			// Notify the status bar of what you are about to drop.
			switch (blockType)
			{
				case BlockTypes.Compare:
					OnStatusChanged(Resources.Resources.Status_CompareBlockDrop);
					break;

				case BlockTypes.Control:
					OnStatusChanged(Resources.Resources.Status_ControlBlockDrop);
					break;

				case BlockTypes.Decision:
					OnStatusChanged(Resources.Resources.Status_DecisionBlockDrop);
					break;

				case BlockTypes.Message:
					OnStatusChanged(Resources.Resources.Status_MessageBlockDrop);
					break;

				case BlockTypes.Move:
					OnStatusChanged(Resources.Resources.Status_MoveBlockDrop);
					break;

				case BlockTypes.Wait:
					OnStatusChanged(Resources.Resources.Status_WaitBlockDrop);
					break;

				case BlockTypes.Note:
					OnStatusChanged(Resources.Resources.Status_NoteBlockDrop);
					break;
			}
		}

		/// <summary>
		/// ToolBar driven cut event for cut, paste, copy, etc.
		/// </summary>
		public override void ToolBar_Cut()
		{
			this.mnuEditCut_Click(null, null);
		}
		/// <summary>
		/// ToolBar driven copy event for cut, paste, copy, etc.
		/// </summary>
		public override void ToolBar_Copy()
		{
			this.mnuEditCopy_Click(null, null);
		}
		/// <summary>
		/// ToolBar driven paste event for cut, paste, copy, etc.
		/// </summary>
		public override void ToolBar_Paste()
		{
			this.mnuEditPaste_Click(null, null);
		}
		/// <summary>
		/// ToolBar driven undo event for cut, paste, copy, etc.
		/// </summary>
		public override void ToolBar_UnDo()
		{
			this.mnuEditUnDo_Click(null, null);
		}
		/// <summary>
		/// ToolBar driven redo event for cut, paste, copy, etc.
		/// </summary>
		public override void ToolBar_ReDo()
		{
			this.mnuEditReDo_Click(null, null);
		}
		/// <summary>
		/// ToolBar driven zoom in event for zoom control.
		/// </summary>
		public override void ToolBar_ZoomIn()
		{
			ToolBar_ZoomIn(mnuViewZoom);
		}
		/// <summary>
		/// ToolBar driven zoom out event for zoom control.
		/// </summary>
		public override void ToolBar_ZoomOut()
		{
			ToolBar_ZoomOut(mnuViewZoom);
		}

		/// <summary>
		/// Re-sizes the flowchart container based on the zoom selection
		/// </summary>
		/// <param name="zoomFactor">closest match to system zoom setting</param>
		public override void ZoomEditor(string zoomFactor)
		{
			SetZoomMenu(mnuViewZoom.DropDownItems, zoomFactor);

			// Ensure factors have been initialized.
			if (_ZoomFactors == null) CalculateZoomFactors();

			// This throws KeyNotFoundException for a zoom name that is not in the table. The menu
			// has already been updated by this point.
			float _newZoomFactor = _ZoomFactors[zoomFactor].ZoomFactor;

			// If they are the same skip the redundant drawing.
			if (FlowChartContainer.Zoom.sx == _newZoomFactor)
				return;

			// Finally do the zooming and repaint.
			_Flowchart.Zoom				= zoomFactor;
			// The chart stores the zoom name rather than the factor, so CalculateZoomFactors can
			// rebuild the factor from it later.
			FlowChartContainer.Zoom.sx	= _newZoomFactor;
			FlowChartContainer.Zoom.sy	= _newZoomFactor;

            PaintTrace.TraceEvent(TraceEventType.Verbose, 10, string.Format(@"New Zoom Factor: ({0},{1})", FlowChartContainer.Zoom.sx, FlowChartContainer.Zoom.sy));

			Invalidate(NanoProject.UI.RedrawModes.All);
			FlowChartContainer.Focus();
		}

		#region Current Command Set (File, Edit)

		// File
		// ----
		#region File Menu Event Handling

		private void mnuFileSave_Click(object sender, EventArgs e)
		{
			if (_Mode == CreationMode.New)
			{
				// The draw mode is reset before the dialog opens, so it stays reset even if the
				// name is not changed.
				ResetDrawMode();  // Warning: Can't happen until after save - User may cancel dialog!!

				using (DlgFlowChartRename dlg = new DlgFlowChartRename())
				{
					dlg.SetupHideCancel(_IHost.DialogOwner, _Project, _Flowchart); // Has a stand alone set
					dlg.StartPosition = FormStartPosition.CenterParent;
					_IHost.ShowModalDialog(dlg);
				}
			}

			// The chart is saved before the window takes the chart's possibly new name.
			OnChartSaved();

			// Set the text box to the new name and say you are in save mode now
			this.Text = _Flowchart.Name;
			// After the first save, Save no longer asks for a name, and Save As is no longer
			// routed back through Save.
			_Mode = CreationMode.Existing;
		}
		private void mnuFileSaveAs_Click(object sender, EventArgs e)
		{
			// A chart that has never been saved goes through Save, so it gets named.
			if (_Mode == CreationMode.New)
				mnuFileSave_Click(sender, e);
			else
				SaveAs();
		}
		private void mnuClose_Click(object sender, System.EventArgs e)
		{
			// This close-reason value is set here, so FCE_FormClosing does not ask a second time.
			// Cancel returns before Close is called.
			if (_CloseOption == CloseOptions.Normal && _Flowchart.ChangesMade)
			{
				switch(MessageBox.Show(Resources.Resources.ChangesMade, (Resources.Resources.MsgBox_ChangesMade + " (" + this.Text + ")"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation))
				{
					case DialogResult.Yes:	
						_CloseOption = CloseOptions.CloseWithSave;
						break;

					case DialogResult.No:
						_CloseOption = CloseOptions.CloseNoSave;
						break;

					case DialogResult.Cancel:
						return;
				}
			}
			// This close path leaves FCE_FormClosing to act on the _CloseOption chosen above.
			Close();
		}

		#region Print Event Handling

		// Hand off underlying control events.  Wizard can use either FlowChartContainer.FilePrint()
		// or FrmLogicEditor.FilePrint() interchangably.  Or automatically enable the doc options.
        private void mnuFilePrint_Click(object sender, System.EventArgs e) { FilePrint(sender, e); }
        private void mnuFilePrintPreview_Click(object sender, System.EventArgs e) { FilePrintPreview(sender, e); }
		
		#endregion

		#endregion
		// Edit
		// ----
		#region Edit Menu Methods

		public override void EditDropDownOpening()
		{
            // While online, every edit item is disabled, and none of the checks below run.
            if (_IHost.IsOnline)
			{
				EditMenuItemEnable(false, EditMenuItems.All);
				return;
			}

			// Delete is turned off when a single row is selected, even though the Delete key
			// removes the row itself.
			mnuEditDelete.Enabled = (!_Selection.IsEmpty(_Cells) && !(_Selection.IsSingleRowSelected()) );

			// Set the text on entry back to its stock state.
			if (_Recorder.UnDoStack.Count == 0 || _ConnectMode == ConnectModes.InProcess)
			{
				// Undo and redo are disabled while a connector is still being made, even if the
				// stacks are not empty.
				mnuEditUnDo.Text	= Resources.Resources.UnDo_Menu_NothingToUndo;
				EditMenuItemEnable(false, EditMenuItems.UnDo);
			}
			else
			{
				mnuEditUnDo.Text	= string.Format(Resources.Resources.UnDo_Menu, _Recorder.UnDoStack.Peek().Description);
				EditMenuItemEnable(true, EditMenuItems.UnDo);
			}

			if (_Recorder.ReDoStack.Count == 0 || _ConnectMode == ConnectModes.InProcess)
			{
				mnuEditReDo.Text	= Resources.Resources.ReDo_Menu_NothingToRedo;
				EditMenuItemEnable(false, EditMenuItems.ReDo);
			}
			else
			{
				mnuEditReDo.Text	= string.Format(Resources.Resources.ReDo_Menu, _Recorder.ReDoStack.Peek().Description);
				EditMenuItemEnable(true, EditMenuItems.ReDo);
			}

			// Update paste on or off
			bool _enableState = _PasteBuffer.CanPaste(_Flowchart.Type);
			// Paste depends on whether the buffer's contents fit this chart type, not just on
			// whether the buffer has anything in it.
			EditMenuItemEnable(_enableState, EditMenuItems.Paste);
		}

		public override void EditMenuItemEnable(bool enableState, EditMenuItems items)
		{
			if ((items & EditMenuItems.Cut) == EditMenuItems.Cut)
				mnuEditCut.Enabled = enableState;

			if ((items & EditMenuItems.Copy) == EditMenuItems.Copy)
				mnuEditCopy.Enabled = enableState;

			if ((items & EditMenuItems.Paste) == EditMenuItems.Paste)
				mnuEditPaste.Enabled = enableState;

			if ((items & EditMenuItems.UnDo) == EditMenuItems.UnDo)
				mnuEditUnDo.Enabled = enableState;

			if ((items & EditMenuItems.ReDo) == EditMenuItems.ReDo)
				mnuEditReDo.Enabled = enableState;

			// Listen to any global references - This includes local ToolBar controls also on
			// FrmLogicEditorHost. They will need to all be triggered together.
			OnEditStateChanged(enableState, items);
		}
		#region Current Command Set

		private void mnuEditCut_Click(object sender, System.EventArgs e)
		{
            if (_IHost.IsOnline)
                return;

			// This is cleared so the operation applies to the current selection, not to a popup
			// target.
			_PopUpMenu = false;	// Might of been cut from a popup

			// Must Cut before Paste is set b/c the clipboard menu cannot
			// paste anything on a copy or cut operation.
			CCP_Cut();
			// Paste is enabled only after the cut has filled the buffer. It stays disabled when
			// the selection was empty.
			EditMenuItemEnable((_PasteBuffer.Count > 0), EditMenuItems.Paste);
		}
		private void mnuEditCopy_Click(object sender, System.EventArgs e)
		{
            if (_IHost.IsOnline)
                return;

			_PopUpMenu = false;	// Might of been copied from a popup

			// Must Cut before Paste is set b/c the clipboard menu cannot
			// paste anything on a copy or cut operation.
			CCP_Copy();
			EditMenuItemEnable((_PasteBuffer.Count > 0), EditMenuItems.Paste);
		}
		private void mnuEditPaste_Click(object sender, System.EventArgs e)
		{
			if (_IHost.IsOnline)
				return;

			_PopUpMenu = false;	// Might of been pasted from a popup
			// An empty buffer leaves the mode unchanged. Otherwise, the actual paste happens on
			// the next click in Paste mode.
			if (_PasteBuffer.Count > 0)
			{
				ResetDrawMode();
				// Cut and copy are disabled while waiting for the paste click.
				EditMenuItemEnable(false, EditMenuItems.Cut | EditMenuItems.Copy);
				_GridMode = GridModes.Paste;
				// Calling the mouse-enter handler sets the paste cursor right away, without
				// waiting for the mouse to move.
				Mouse_Enter(this, new EventArgs());  // For the cursor
			}
		}
		// -- DELETE -- Separated from Cut (more explicit delete mannerism w/ divider line in popup)
		private void mnuEditDelete_Click(object sender, System.EventArgs e)
		{
			if (_IHost.IsOnline)
				return;

			// Row is deleted
			if (_Selection.Rows.Count > 0)
			{
				// Only the first selected row is deleted, and the method returns before the cells
				// are deleted and the menu is updated.
				RowDelete(_Selection.Rows[0]);
				return;
			}

			Selection_Delete(EditOpTypes.Delete, true, true, true);

			// Only thing to do after this operation
			EditMenuItemEnable(false, EditMenuItems.Cut | EditMenuItems.Copy);
			// Paste is disabled only when the buffer is empty, so a buffer filled earlier can
			// still be pasted after a delete.
			if (_PasteBuffer.Count == 0)
				EditMenuItemEnable(false, EditMenuItems.Paste);
		}
		#endregion
		#endregion
		#endregion
	}
}
