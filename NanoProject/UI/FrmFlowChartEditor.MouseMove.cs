/*
 * Handles every mouse move over the flow chart grid and updates editor state, the cursor and the
 * screen to match. Repeated and re-entrant events are dropped first. The rest runs in order: pick
 * the cursor, find the cell under the pointer, update the block magnifier, then serve the active
 * drag (note resize, selection move or rubber band selection). After that it updates anchor hot
 * zones and, while a connector is being drawn, rebuilds the preview line in _InProcessMouseLine
 * from the end of _InProcessLine. The _Mouse.InMove flag guards the method, and every return after
 * it is set clears it again.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;

using System.Drawing.Drawing2D;

using System.Collections.Generic;

using NanoProject.Blocks;
using NanoProject.UI.LogicEditor;

using Utilities;

namespace NanoProject.UI
{
	public sealed partial class FrmFlowChartEditor : LogicEditor.FrmLogicEditorBase
	{
		/// <summary>
		/// The work is done through side effects on _Mouse, _Selection, _GridMode, the cursor,
		/// reversible frames and cell redraws, not through a return value. Each early return
		/// belongs to one mode, so a change to one mode's path must keep its own InMove reset.
		/// </summary>
		private void Mouse_Move(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Since the mouse is polled at a very high refresh rate, if
			// consecutive moves are ever for the same postion, for efficiency,
			// ignore the _Mouse move events

			if ((_Mouse.LastMoveArg != null)&&(_Mouse.LastMoveArg.X == e.X)&&(_Mouse.LastMoveArg.Y == e.Y))
				return;

			// Since mouse events are queued, you may have other mouse move
			// events queued behind this one

			// If the current mouse move event hasn't finished yet, then ignore
			// any events that come in until it has finished

			if (_Mouse.InMove)
				return;

			// The flag is set before any work, so an event that arrives while this one is still
			// running returns at the check above. Each later exit resets it.
			_Mouse.InMove = true;
			// The position is recorded before processing, so a repeat at the same point is dropped
			// even when this move bails out early.
			_Mouse.LastMoveArg = e;

			// The old anchor is kept so the hot zone step can tell that the pointer moved between
			// anchors inside the same cell.
			Anchors _OldAnchor = _Mouse.Anchor;

			float _DrawingAreaX;
			float _DrawingAreaY;

			// These are the on-screen pixel sizes of one grid cell at the current zoom. For
			// example, a cell width of 100 at zoom sx 1.5 gives 150 pixels.
			_DrawingAreaX = DrawingMetrics.CellSize.Width * this.FlowChartContainer.Zoom.sx;
			_DrawingAreaY = DrawingMetrics.CellSize.Height * this.FlowChartContainer.Zoom.sy;

			// These per-position fields are cleared on each move so no value from the last
			// position carries over. CellHasBlock and Anchor are read again after
			// MouseMove_GetMouseInfo below.
			_Mouse.CellHasBlock = false;
			_Mouse.NoteNumber = -1;

			_Mouse.Segment = MouseSegments.None;

			_Mouse.Position = new Point(e.X,e.Y);
			// Anchor starts at None, so the comparison with _OldAnchor below sees it when the
			// pointer leaves an anchor.
			_Mouse.Anchor = Anchors.None;

			// Live grid setup

			if (this._IHost.IsOnline)
			{
				// Going online always forces Debug mode. Going offline only turns Debug back into
				// Drawing, and any other mode (BlockDrop, Paste and so on) is left as it is.
				_GridMode = GridModes.Debug;
			}
			else
			{
				if (_GridMode == GridModes.Debug)
					_GridMode = GridModes.Drawing;
			}

			// cursor display only done when not in a drag operation

			if (_Mouse.DragMode == ObjectDragModes.None)
			{
				// Later checks overwrite earlier ones, so precedence runs from lowest to highest:
				// the drop, drag or paste cursor, then the note move or resize cursor, then
				// Connect while a connector has a start, and finally Default while monitoring.
				CursorTypes _theFutureCursor = CursorTypes.Default;

				if ((_GridMode == GridModes.BlockDrop)||(_GridMode == GridModes.BlockDrag)||(_GridMode == GridModes.Paste))
				{
					// Nothing above changes OutsideGrid, so it holds the value it had when this
					// move began.
					if (_Mouse.OutsideGrid)
					{
						_theFutureCursor = CursorTypes.NoDrop;
					}
					else
					{

						if ((_GridMode == GridModes.BlockDrop)||(_GridMode == GridModes.BlockDrag))
						{
							// Decision and Compare blocks get the diamond cursor; every other
							// block type gets the plain block cursor.
							switch (this._BlockDrawingMode)
							{
								case BlockTypes.Decision:
								case BlockTypes.Compare:
									_theFutureCursor = CursorTypes.Diamond;
									break;
								default:
									_theFutureCursor = CursorTypes.Block;
									break;
							}
						}
						else
							_theFutureCursor = CursorTypes.Paste;
					}
				}

				// The note hit test runs only when the selection is not a single connector and is
				// exactly one note, which is read from NoteIDs[0].
				if (!_Selection.IsSingleConnectorSelected())
				{
					if (_Selection.IsSingleNoteSelected())
					{
						Note _theNote = _Flowchart.Notes[_Selection.NoteIDs[0]] as Note;
						// This is the screen position of the note's cell: the column offset from
						// the first visible column times the zoomed cell width. For example, a
						// note in column 5 with the view scrolled to column 3 at 150 pixels per
						// cell gives x = 300.
						PointF theNewNotePos = new PointF((_theNote.Address.Col-this.FlowChartContainer.HorizontalScrollBar.ColumnValue)*_DrawingAreaX ,
							(_theNote.Address.Row - this.FlowChartContainer.VerticalScrollBar.RowValue) *_DrawingAreaY);
						// The pointer is made relative to the note's cell and divided by zoom,
						// which puts it in the same unzoomed units as LayoutRect. Continuing the
						// example, a pointer at x 360 gives (360 - 300) / 1.5 = 40.
						PointF thePos = new PointF((e.X - theNewNotePos.X)/this.FlowChartContainer.Zoom.sx,
							(e.Y - theNewNotePos.Y)/this.FlowChartContainer.Zoom.sy);

						// Inside the note's layout rectangle the cursor becomes Move; the resize
						// checks below can override that.
						if (Rectangle.Ceiling(_theNote.LayoutRect).Contains(Point.Ceiling(thePos)))
							_theFutureCursor = CursorTypes.Move;

						// The side is reset on each move so a stale side cannot start a resize
						// drag on the next press.
						_Mouse.NoteResizeSide = Sides.None;

						// Each resize handle is a 10 by 10 square centred on the middle of an
						// edge, half inside and half outside. For a LayoutRect of (0,0,80,40), the
						// bottom handle covers x 35 to 45 and y 35 to 45, and the right handle
						// covers x 75 to 85 and y 15 to 25. Bottom is tested first.
						if (Rectangle.Ceiling(new RectangleF(_theNote.LayoutRect.X + (_theNote.LayoutRect.Width-10)/2, _theNote.LayoutRect.Y + _theNote.LayoutRect.Height-5, 10, 10)).Contains(Point.Ceiling(thePos)))
							_Mouse.NoteResizeSide = Sides.Bottom;
						else if (Rectangle.Ceiling(new RectangleF(_theNote.LayoutRect.X + _theNote.LayoutRect.Width-5, _theNote.LayoutRect.Y + (_theNote.LayoutRect.Height-10)/2, 10, 10)).Contains(Point.Ceiling(thePos)))
							_Mouse.NoteResizeSide = Sides.Right;

						if (_Mouse.NoteResizeSide != Sides.None)
							_theFutureCursor = CursorTypes.NoteResize;

					}
				}

				// A start anchor on _InProcessSegmentStart means a connector is being drawn, and
				// that outranks any note cursor.
				if (_InProcessSegmentStart.Anchor != Anchors.None)
					_theFutureCursor = CursorTypes.Connect;

				if (this._IHost.IsMonitoring)
				{
					// You shouldn't be allowed to drag or drop or paste while
					// You're monitoring

					_theFutureCursor = CursorTypes.Default;
				}

				// _CursorType caches the last cursor assigned, so Cursor is only set when the
				// chosen cursor actually differs.
				if (_CursorType != _theFutureCursor)
				{
					switch (_theFutureCursor)
					{
						case CursorTypes.Default:
							this.Cursor = Cursors.Default;
							break;
						case CursorTypes.Paste:
							this.Cursor = _PasteCursor;
							break;
						case CursorTypes.Move:
							this.Cursor = _MoveCursor;
							break;
						case CursorTypes.NoteResize:
							this.Cursor = _NoteResizeCursor;
							break;
						case CursorTypes.Block:
							this.Cursor = _BlockCursor;
							break;
						case CursorTypes.Diamond:
							this.Cursor = _DiamondCursor;
							break;
						case CursorTypes.Connect:
							this.Cursor = _ConnectCursor;
							break;
						case CursorTypes.NoDrop:
							this.Cursor = Cursors.No;
							break;
					}

					_CursorType = _theFutureCursor;
				}
			}

			// The pointer is mapped to a grid address, with the zoomed cell sizes passed in. The
			// check below treats BlockAddress.None as no usable cell.
			BlockAddress _NewAddress = MouseMove_GetMouseInfo(e.Location, _DrawingAreaX, _DrawingAreaY);

			// Bail early if RC (WAY outside grid!!)

			if (_NewAddress == BlockAddress.None)
			{
				// On this path _Mouse.Row and Col keep their previous values, and the magnifier is
				// hidden before the flag is cleared.
				this._IHost.BlockMagnifierForm.Visible = false;
				_Mouse.InMove = false;
				return;
			}

			// The previous cell is captured before Row and Col are overwritten. The cell change
			// event, the hot zone clearing and the magnifier all compare against it.
			BlockAddress curAddress = new BlockAddress(_Mouse.Row, _Mouse.Col);

			_Mouse.Row = _NewAddress.Row;
			_Mouse.Col = _NewAddress.Col;

			// The magnifier is only updated while it exists and is enabled. When the cell changes,
			// it is shown only over a cell holding a block and only when the pointer is not over
			// the magnifier window itself. FCE_PaintBlockToBitmap then refreshes its image.
			if (this._IHost.BlockMagnifierForm != null && _IHost.BlockMagnifierForm.MagnifierEnabled == true)
			{
				if (curAddress != _NewAddress)
				{
					// this should never happen .. but will crash if it does!
					if (this._Cells[_NewAddress] == null || this._Cells[_NewAddress].Block == null)
					{
						// A missing cell or an empty cell hides the magnifier rather than painting
						// it.
						this._IHost.BlockMagnifierForm.Visible = false;
					}
					else
					{
						this._IHost.BlockMagnifierForm.Visible =
							this._IHost.BlockMagnifierForm.MagnifierEnabled &&
							this._IHost.BlockMagnifierForm.HitTest(Control.MousePosition) == false;

						this.FCE_PaintBlockToBitmap();
					}
				}

				// Sad workaround, because I can't figure out WHY the _MagnifierForm isn't
				// visible when the mouse _Mouse.Position is on top of a CellDrawingArea
				// at startup.

				else if (!this._IHost.BlockMagnifierForm.Visible && !this._IHost.BlockMagnifierForm.HitTest(Control.MousePosition) &&
					this._Cells.ContainsBlock(_Mouse.Row,_Mouse.Col))
				{
					// This branch covers staying in the same cell: a hidden magnifier is shown and
					// repainted once the pointer rests on a block outside the magnifier's own
					// area.
					this._IHost.BlockMagnifierForm.Visible =
						this._IHost.BlockMagnifierForm.MagnifierEnabled &&
						this._IHost.BlockMagnifierForm.HitTest(Control.MousePosition) == false;

					this.FCE_PaintBlockToBitmap();

				}
			}

			// OnCellChanged fires only on a real change of cell. The name is the ColumnNames.Items
			// entry at the column index followed by the row number as text, for example entry 2
			// plus "7".
			if ((_Mouse.Row != curAddress.Row)||(_Mouse.Col != curAddress.Col))
			{
				this.OnCellChanged(ColumnNames.Items[(int)_Mouse.Col]+Convert.ToString(_Mouse.Row));
			}

			// While a block is being dropped or dragged, none of the drag rendering, hot zone or
			// connector preview code below runs.
			if ((_GridMode == GridModes.BlockDrop)|| (_GridMode == GridModes.BlockDrag))
			{
				_Mouse.InMove = false;
				return;
			}

			// Do some overall set up here

			if (e.Button == MouseButtons.Left)
			{
				// The event point is shifted by the row selector width and the column selector
				// height when those panels are visible. It is then converted to screen
				// coordinates, which is the space ControlPaint.DrawReversibleFrame draws in.
				Point _ScreenPoint = Point.Empty;

				_ScreenPoint = this.PointToScreen(new Point(e.X + (this.RowSelectorPnl.Visible ? this.RowSelectorPnl.Width : 0),e.Y + (this.ColSelectorPnl.Visible ? this.ColSelectorPnl.Height : 0)));

				switch (_Mouse.DragMode)
				{
					// ConnectorEdit does nothing here and falls through to the hot zone and
					// connector preview steps below.
					case ObjectDragModes.ConnectorEdit:
						break;

					case ObjectDragModes.NoteResize:
					{
						// This case relies on the selection holding a note at NoteIDs[0], as it
						// did when the resize began.
						Note _theNote = _Flowchart.Notes[_Selection.NoteIDs[0]] as Note;

						// remove old frame

						if (_ResizeNoteRect != Rectangle.Empty)
							ControlPaint.DrawReversibleFrame(_ResizeNoteRect,this._DrawingCache.DesignerBrush.Color,FrameStyle.Thick);

						// The change is measured from _ResizeNoteStartPt and applied to
						// _ResizeNoteStartRect, so each move recomputes from the start instead of
						// accumulating. For example, with the bottom side, a start height of 120
						// and the pointer 30 pixels lower, the height becomes 150.
						int _theNoteChange = 0;

						switch (_Mouse.NoteResizeSide)
						{
							// For the top edge the change is scaled by Zoom.sy, then the edge
							// moves and the height changes by the same amount. Both height
							// branches equal the start height minus the change: moving up 20
							// pixels at sy 1.5 gives a change of -30, Y shifts by -30 and the
							// height grows by 30.
							case Sides.Top:
								_theNoteChange = _ScreenPoint.Y - this._ResizeNoteStartPt.Y;
								_theNoteChange = (int)((float)_theNoteChange*this.FlowChartContainer.Zoom.sy);
								_ResizeNoteRect.Y = _ResizeNoteStartRect.Y + _theNoteChange;

								if (_theNoteChange < 0)
									_ResizeNoteRect.Height = _ResizeNoteStartRect.Height+Math.Abs(_theNoteChange);
								else
									_ResizeNoteRect.Height = _ResizeNoteStartRect.Height-Math.Abs(_theNoteChange);
								break;
							case Sides.Bottom:
								_theNoteChange = _ScreenPoint.Y - this._ResizeNoteStartPt.Y;
								_ResizeNoteRect.Height = _ResizeNoteStartRect.Height + _theNoteChange;
								break;
							// The left edge works like the top edge on the X axis, scaled by
							// Zoom.sx. Both width branches equal the start width minus the change.
							case Sides.Left:
								_theNoteChange = _ScreenPoint.X - this._ResizeNoteStartPt.X;
								_theNoteChange = (int)((float)_theNoteChange*this.FlowChartContainer.Zoom.sx);
								_ResizeNoteRect.X = _ResizeNoteStartRect.X + _theNoteChange;

								if (_theNoteChange < 0)
									_ResizeNoteRect.Width = _ResizeNoteStartRect.Width+Math.Abs(_theNoteChange);
								else
									_ResizeNoteRect.Width = _ResizeNoteStartRect.Width-Math.Abs(_theNoteChange);
								break;
							case Sides.Right:
								_theNoteChange = _ScreenPoint.X - this._ResizeNoteStartPt.X;
								_ResizeNoteRect.Width = _ResizeNoteStartRect.Width + _theNoteChange;
								break;
						}

						// The new frame is drawn in reversible mode, so the next move erases it by
						// drawing the same rectangle again before changing it.
						ControlPaint.DrawReversibleFrame(_ResizeNoteRect,this._DrawingCache.DesignerBrush.Color,FrameStyle.Thick);
						_Mouse.InMove = false;
						return;
					}

					// The outline is drawn once to erase it at the old positions, the positions
					// are moved, and the outline is drawn again. Drawing in any other order would
					// leave ghost outlines on the screen.
					case ObjectDragModes.SelectionMove:
					{
						this.Drag_DragOutLine();
						Point _currentCursor = this.PointToScreen(this._Mouse.Position);

						foreach (DragObject _dragObject in this._Drag)
						{
							// Both branches on each axis equal Start plus (cursor minus
							// _DragStart). For example, a start of 200 with the cursor dragged
							// from 500 to 470 gives 170.
							if (_currentCursor.X > this._DragStart.X)
								_dragObject.Current.X = _dragObject.Start.X + (_currentCursor.X - this._DragStart.X);
							else
								_dragObject.Current.X = _dragObject.Start.X - (this._DragStart.X - _currentCursor.X);

							if (_currentCursor.Y > this._DragStart.Y)
								_dragObject.Current.Y = _dragObject.Start.Y + (_currentCursor.Y - this._DragStart.Y);
							else
								_dragObject.Current.Y = _dragObject.Start.Y - (this._DragStart.Y - _currentCursor.Y);
						}

						this.Drag_DragOutLine();

						// Auto scrolling runs only after the outline is redrawn, so the erase and
						// draw pair stays matched.
						this.AutoScrollInZone();

						// this must go here .. because if we return early,
						// it never gets set properly
						// so any subsequent _Mouse moves that DO return early
						// do so in error

						this._Mouse.InMove = false;
						return;
					}

					// The rubber band is kept twice: SelRectV holds it in unzoomed canvas units,
					// and SelRectP holds it in screen pixels for the dashed reversible frame. The
					// old frame is drawn again first to erase it.
					case ObjectDragModes.Selection:
					{
						if (_Selection.SelRectP.Defined)
							ControlPaint.DrawReversibleFrame(_Selection.SelRectP.SelRect,this._DrawingCache.DesignerBrush.Color,FrameStyle.Dashed);

						// calculate _Mouse.Position converted to original canvas size

						PointF theNewCellPos = new PointF((_Mouse.Col-this.FlowChartContainer.HorizontalScrollBar.ColumnValue)*_DrawingAreaX ,
							(_Mouse.Row - this.FlowChartContainer.VerticalScrollBar.RowValue) *_DrawingAreaY);

						// The pointer's offset inside the current cell is unzoomed, then the
						// cell's unzoomed origin is added. For example, column 4 with a cell width
						// of 100 and an offset of 30 pixels at zoom 1.5 gives 20 + 400 = 420.
						PointF thePos = new PointF((e.X - theNewCellPos.X)/this.FlowChartContainer.Zoom.sx,
							(e.Y - theNewCellPos.Y)/this.FlowChartContainer.Zoom.sy);

						thePos.X +=  (_Mouse.Col*DrawingMetrics.CellSize.Width);
						thePos.Y +=  (_Mouse.Row*DrawingMetrics.CellSize.Height);

						Point originalEndPoint = Point.Ceiling(thePos);

						// Min and Abs normalise the rectangle so dragging up or left still gives a
						// positive size. For example, a start x of 500 and an end x of 420 give x
						// 420 and width 80.
						_Selection.SelRectV.Selection = new Rectangle(Math.Min(_Selection.SelRectV.Start.X,originalEndPoint.X),Math.Min(_Selection.SelRectV.Start.Y,originalEndPoint.Y),
							Math.Abs(originalEndPoint.X - _Selection.SelRectV.Start.X),
							Math.Abs(originalEndPoint.Y - _Selection.SelRectV.Start.Y));


						_Selection.SelRectP.Defined = true;
						_Selection.SelRectP.SelRect = new Rectangle(Math.Min(_Selection.SelRectP.Start.X,_ScreenPoint.X),Math.Min(_Selection.SelRectP.Start.Y,_ScreenPoint.Y),
							Math.Abs(_ScreenPoint.X - _Selection.SelRectP.Start.X),
							Math.Abs(_ScreenPoint.Y - _Selection.SelRectP.Start.Y));

						ControlPaint.DrawReversibleFrame(_Selection.SelRectP.SelRect,this._DrawingCache.DesignerBrush.Color,FrameStyle.Dashed);

						// Auto scroll in zone

						this.AutoScrollInZone();

						this._Mouse.InMove = false;

						return;
					}
				}
			}

			// Hot zones are only recomputed when the cell or the anchor under the pointer changed,
			// which limits redraw work on small moves.
			if ((_Mouse.Row != curAddress.Row) ||
				(_Mouse.Col != curAddress.Col) ||
				(_Mouse.Anchor != _OldAnchor))
			{
				RedrawCellList _CellsToRedraw = new RedrawCellList(this);

				if ((_Mouse.Row != curAddress.Row)||(_Mouse.Col != curAddress.Col))
				{
					// ClearHots only runs when the cell changed, and it adds the cells it touches
					// to the same batch redraw list.
					this.ClearHots(_CellsToRedraw);
				}

				// Hot zones are never lit while monitoring.
				if ((this._Mouse.CellHasBlock)&& (!this._IHost.IsMonitoring))
				{
					Cell _theSourceCell = this._Cells[this._Mouse.Row,this._Mouse.Col];

					// The hot zone is read from and written to the block's root cell, so every
					// cell of a multi-cell block shares a single hot zone.
					if (!_theSourceCell.IsRootCell)
						_theSourceCell = _theSourceCell.RootCell;

					Anchors _theNewHotZone = Anchors.None;

					// When no connection is in progress, only an outgoing anchor whose connection
					// is still unassigned, with its DestAnchor equal to None, lights up as a place
					// to start. While drawing, incoming anchors light up as places to end.
					if (_theSourceCell.Block is OneDestinationBlock)
					{
						if (this._InProcessSegmentStart.Anchor == Anchors.None)
						{
							// Determine if we are dragging from the OutConnectionAnchor

							if (this._Mouse.Anchor == Anchors.BottomCenter)
							{
								// Determine if the connector from Out connection Anchor is free.

								if (_theSourceCell.Block.Connections.Find(new Predicate<Connection>(Connections.OutConnection)).DestAnchor == Anchors.None)
									_theNewHotZone = this._Mouse.Anchor;
							}
						}
						else if (_theSourceCell.Block.IncomingConnectionsAllowed)
						{
							// While a connection is being drawn, BlockTop and BlockLeftSide light
							// up only if the block allows incoming connections.
							if (this._Mouse.Anchor == Anchors.BlockTop)
								_theNewHotZone = this._Mouse.Anchor;

							if (_Mouse.Anchor == Anchors.BlockLeftSide)
								_theNewHotZone = this._Mouse.Anchor;
						}
					}
					else if (_theSourceCell.Block is TwoDestinationBlock)
					{
						// With no connection in progress, BlockRightBottomSide and BlockRightSide
						// both test the RightSideAnchor_Source connection, so they share one free
						// slot. BottomCenter tests BottomAnchor_Source instead. The else branch
						// lights BlockTop, BlockLeftSide and BlockRightSide.
						if (this._InProcessSegmentStart.Anchor == Anchors.None)
						{
							// Determine if we are dragging from the RightBottomSideConnectionAnchor

							if (this._Mouse.Anchor == Anchors.BlockRightBottomSide)
							{
								if (_theSourceCell.Block.Connections.Find(new Predicate<Connection>(Connections.RightSideAnchor_Source)).DestAnchor == Anchors.None)
									_theNewHotZone = this._Mouse.Anchor;
							}

							// Determine if we are dragging from the RightSideConnectionAnchor

							if (this._Mouse.Anchor == Anchors.BlockRightSide)
							{
								// Determine if the connector from Right Side connection Anchor is free.

								if (_theSourceCell.Block.Connections.Find(new Predicate<Connection>(Connections.RightSideAnchor_Source)).DestAnchor == Anchors.None)
									_theNewHotZone = this._Mouse.Anchor;
							}

							// Determine if we are dragging from the OutConnectionAnchor

							if (this._Mouse.Anchor == Anchors.BottomCenter)
							{
								// Determine if the connector from the bottom anchor is free.

								if (_theSourceCell.Block.Connections.Find(new Predicate<Connection>(Connections.BottomAnchor_Source)).DestAnchor == Anchors.None)
									_theNewHotZone = this._Mouse.Anchor;
							}
						}
						else
						{
							if (this._Mouse.Anchor == Anchors.BlockTop)
								_theNewHotZone = this._Mouse.Anchor;

							if (_Mouse.Anchor == Anchors.BlockLeftSide)
								_theNewHotZone = this._Mouse.Anchor;

							if (_Mouse.Anchor == Anchors.BlockRightSide)
								_theNewHotZone = this._Mouse.Anchor;
						}
					}

					// Just add here .. and DON't redraw if we don't need to

					if (_theSourceCell.HotZone != _theNewHotZone)
					{
						// The root cell is redrawn only when its hot zone actually changes.
						_theSourceCell.HotZone = _theNewHotZone;
						_CellsToRedraw.Add(_theSourceCell.Address);
					}
				}

				// All affected cells are redrawn in one batch at the end.
				if (_CellsToRedraw.Count > 0)
					_CellsToRedraw.Redraw();

			}

			// The preview is only built while the pointer is on an anchor and a connector has a
			// valid start address and anchor.
			if (_Mouse.Anchor == Anchors.None || _InProcessSegmentStart.Anchor == Anchors.None || this._InProcessSegmentStart.Address == BlockAddress.None)
			{
				this._Mouse.InMove = false;
				return;
			}

			BlockAddress _theOriginalCell = BlockAddress.None;
			Anchors _theOriginalAnchor = Anchors.None;
			Directions _theOriginalDirection = Directions.None;
			// With no committed segments, the preview starts at the connector's start. Otherwise
			// it continues from the end of the last committed segment, whose direction is kept to
			// stop the preview doubling back on it.
			if (this._InProcessLine.Count == 0)
			{
				_theOriginalCell = this._InProcessSegmentStart.Address;
				_theOriginalAnchor = this._InProcessSegmentStart.Anchor;
			}
			else
			{
				_theOriginalCell = this._InProcessLine[this._InProcessLine.Count-1].End.Address;
				_theOriginalAnchor = this._InProcessLine[this._InProcessLine.Count-1].End.Anchor;
				_theOriginalDirection = this._InProcessLine[this._InProcessLine.Count-1].Direction;
			}

			Tracer.MouseTrace.TraceEvent(TraceEventType.Verbose,230,"Move: In Process Line ends at [{0},{1}] @ {2}",
				_theOriginalCell.Row,_theOriginalCell.Col,_theOriginalAnchor);


			// Both points are in unzoomed canvas units: the cell origin plus the anchor's offset
			// from DrawingMetrics.AnchorPoints, indexed by the anchor's enum value.
			Point _OriginalMouseStart = Point.Ceiling(new PointF(_theOriginalCell.Col * DrawingMetrics.CellSize.Width + DrawingMetrics.AnchorPoints[(int)_theOriginalAnchor].X,
				_theOriginalCell.Row * DrawingMetrics.CellSize.Height + DrawingMetrics.AnchorPoints[(int)_theOriginalAnchor].Y));

			Point _NewMouse = Point.Ceiling(new PointF(this._Mouse.Col * DrawingMetrics.CellSize.Width + DrawingMetrics.AnchorPoints[(int)this._Mouse.Anchor].X,
				this._Mouse.Row * DrawingMetrics.CellSize.Height + DrawingMetrics.AnchorPoints[(int)this._Mouse.Anchor].Y));

			Directions _Bearing = Directions.None;

			// The axis with the larger distance wins, but a bearing that reverses the last segment
			// is refused and the other axis is used. For example, after a Left segment, a point
			// 200 to the right and 50 down gives Down rather than Right.
			if (Math.Abs(_OriginalMouseStart.X - _NewMouse.X) > Math.Abs(_OriginalMouseStart.Y - _NewMouse.Y))
			{
				if (_NewMouse.X > _OriginalMouseStart.X && _theOriginalDirection != Directions.Left)
					_Bearing = Directions.Right;
				else if (_NewMouse.X < _OriginalMouseStart.X && _theOriginalDirection != Directions.Right)
					_Bearing = Directions.Left;
				else if (_NewMouse.Y > _OriginalMouseStart.Y)
					_Bearing = Directions.Down;
				else if (_NewMouse.Y < _OriginalMouseStart.Y)
					_Bearing = Directions.Up;
			}
			else
			{
				if (_NewMouse.Y > _OriginalMouseStart.Y && _theOriginalDirection != Directions.Up)
					_Bearing = Directions.Down;
				else if (_NewMouse.Y < _OriginalMouseStart.Y && _theOriginalDirection != Directions.Down)
					_Bearing = Directions.Up;
				else if (_NewMouse.X > _OriginalMouseStart.X)
					_Bearing = Directions.Right;
				else if (_NewMouse.X < _OriginalMouseStart.X)
					_Bearing = Directions.Left;
			}

			Tracer.MouseTrace.TraceEvent(TraceEventType.Verbose,235,"Move: Delta Direction {0}",_Bearing);

			BlockAddress _theModifiedAddress = BlockAddress.None;
			Anchors _theModifiedAnchor = Anchors.None;

			// A vertical bearing keeps the start column and takes the mouse row; a horizontal one
			// keeps the start row and takes the mouse column. This keeps each preview leg axis
			// aligned.
			if (_Bearing == Directions.Up || _Bearing == Directions.Down)
			{
				_theModifiedAddress.Col = _theOriginalCell.Col;
				_theModifiedAddress.Row = _Mouse.Row;
			}
			else
			{
				_theModifiedAddress.Row = _theOriginalCell.Row;
				_theModifiedAddress.Col = _Mouse.Col;
			}

			// Figure out where exactly we should make the connection to

			// Things are screwy going up .. if you line up one side correctly when going up .. than it makes this mod anywhere on the column
			// Same goes for going sideways

			if (_Bearing == Directions.Up || _Bearing == Directions.Down)
			{
				// For a vertical leg, the end anchor keeps the start anchor's left, centre or
				// right position and takes the mouse anchor's top, middle or bottom position. For
				// example, a start at Right and the mouse on BottomLeft give BottomRight. Anchors
				// outside these nine leave it at None.
				if (_theOriginalAnchor == Anchors.TopRight ||
					_theOriginalAnchor == Anchors.Right ||
					_theOriginalAnchor == Anchors.BottomRight)
				{
					if (_Mouse.Anchor == Anchors.TopRight ||
						_Mouse.Anchor == Anchors.TopCenter ||
						_Mouse.Anchor == Anchors.TopLeft)
						_theModifiedAnchor = Anchors.TopRight;

					if (_Mouse.Anchor == Anchors.Right ||
						_Mouse.Anchor == Anchors.Center ||
						_Mouse.Anchor == Anchors.Left)
						_theModifiedAnchor = Anchors.Right;

					if (_Mouse.Anchor == Anchors.BottomRight ||
						_Mouse.Anchor == Anchors.BottomCenter ||
						_Mouse.Anchor == Anchors.BottomLeft)
						_theModifiedAnchor = Anchors.BottomRight;
				}

				if (_theOriginalAnchor == Anchors.TopCenter ||
					_theOriginalAnchor == Anchors.Center ||
					_theOriginalAnchor == Anchors.BottomCenter)
				{
					if (_Mouse.Anchor == Anchors.TopRight ||
						_Mouse.Anchor == Anchors.TopCenter ||
						_Mouse.Anchor == Anchors.TopLeft)
						_theModifiedAnchor = Anchors.TopCenter;

					if (_Mouse.Anchor == Anchors.Right ||
						_Mouse.Anchor == Anchors.Center ||
						_Mouse.Anchor == Anchors.Left)
						_theModifiedAnchor = Anchors.Center;

					if (_Mouse.Anchor == Anchors.BottomRight ||
						_Mouse.Anchor == Anchors.BottomCenter ||
						_Mouse.Anchor == Anchors.BottomLeft)
						_theModifiedAnchor = Anchors.BottomCenter;
				}

				if (_theOriginalAnchor == Anchors.TopLeft ||
					_theOriginalAnchor == Anchors.Left ||
					_theOriginalAnchor == Anchors.BottomLeft)
				{
					if (_Mouse.Anchor == Anchors.TopRight ||
						_Mouse.Anchor == Anchors.TopCenter ||
						_Mouse.Anchor == Anchors.TopLeft)
						_theModifiedAnchor = Anchors.TopLeft;

					if (_Mouse.Anchor == Anchors.Right ||
						_Mouse.Anchor == Anchors.Center ||
						_Mouse.Anchor == Anchors.Left)
						_theModifiedAnchor = Anchors.Left;

					if (_Mouse.Anchor == Anchors.BottomRight ||
						_Mouse.Anchor == Anchors.BottomCenter ||
						_Mouse.Anchor == Anchors.BottomLeft)
						_theModifiedAnchor = Anchors.BottomLeft;
				}
			}

			// For a horizontal leg, the end anchor keeps the start anchor's top, middle or bottom
			// band and takes the mouse anchor's left, centre or right position. For example, a
			// start at BottomCenter and the mouse on TopLeft give BottomLeft.
			if (_Bearing == Directions.Left || _Bearing == Directions.Right)
			{
				if (_theOriginalAnchor == Anchors.BottomRight ||
					_theOriginalAnchor == Anchors.BottomCenter ||
					_theOriginalAnchor == Anchors.BottomLeft)
				{
					if (_Mouse.Anchor == Anchors.TopRight ||
						_Mouse.Anchor == Anchors.Right ||
						_Mouse.Anchor == Anchors.BottomRight)
						_theModifiedAnchor = Anchors.BottomRight;

					if (_Mouse.Anchor == Anchors.TopCenter ||
						_Mouse.Anchor == Anchors.Center ||
						_Mouse.Anchor == Anchors.BottomCenter)
						_theModifiedAnchor = Anchors.BottomCenter;

					if (_Mouse.Anchor == Anchors.TopLeft ||
						_Mouse.Anchor == Anchors.Left ||
						_Mouse.Anchor == Anchors.BottomLeft)
						_theModifiedAnchor = Anchors.BottomLeft;
				}

				if (_theOriginalAnchor == Anchors.Right ||
					_theOriginalAnchor == Anchors.Center ||
					_theOriginalAnchor == Anchors.Left)
				{
					if (_Mouse.Anchor == Anchors.TopRight ||
						_Mouse.Anchor == Anchors.Right ||
						_Mouse.Anchor == Anchors.BottomRight)
						_theModifiedAnchor = Anchors.Right;

					if (_Mouse.Anchor == Anchors.TopCenter ||
						_Mouse.Anchor == Anchors.Center ||
						_Mouse.Anchor == Anchors.BottomCenter)
						_theModifiedAnchor = Anchors.Center;

					if (_Mouse.Anchor == Anchors.TopLeft ||
						_Mouse.Anchor == Anchors.Left ||
						_Mouse.Anchor == Anchors.BottomLeft)
						_theModifiedAnchor = Anchors.Left;
				}

				if (_theOriginalAnchor == Anchors.TopRight ||
					_theOriginalAnchor == Anchors.TopCenter ||
					_theOriginalAnchor == Anchors.TopLeft)
				{
					if (_Mouse.Anchor == Anchors.TopRight ||
						_Mouse.Anchor == Anchors.Right ||
						_Mouse.Anchor == Anchors.BottomRight)
						_theModifiedAnchor = Anchors.TopRight;

					if (_Mouse.Anchor == Anchors.TopCenter ||
						_Mouse.Anchor == Anchors.Center ||
						_Mouse.Anchor == Anchors.BottomCenter)
						_theModifiedAnchor = Anchors.TopCenter;

					if (_Mouse.Anchor == Anchors.TopLeft ||
						_Mouse.Anchor == Anchors.Left ||
						_Mouse.Anchor == Anchors.BottomLeft)
						_theModifiedAnchor = Anchors.TopLeft;
				}
			}

			Tracer.MouseTrace.TraceEvent(TraceEventType.Verbose,240,"Move: End Anchor {0}",_theModifiedAnchor);

			// A result of -1 or 0 segments returns here, before _InProcessMouseLine is touched, so
			// the previous preview stays on screen.
			Measurement _Distance = FCEUtil.MeasureDistance(_theOriginalCell,_theOriginalAnchor,_theModifiedAddress,_theModifiedAnchor);

			if (_Distance.Segments == -1 || _Distance.Segments == 0)
			{
				this._Mouse.InMove = false;
				return;
			}

			Tracer.MouseTrace.TraceEvent(TraceEventType.Verbose,245,"Move: Measured Distance as {0} Segments, bearing {1}",_Distance.Segments,_Distance.Direction);

			// The measured direction replaces the bearing computed above and is the one passed to
			// StraightLine.
			_Bearing = _Distance.Direction;

			// A copy of the old preview is kept so the redraw step can compare old and new lines.
			// The new line is then built into a fresh list.
			List<Segment> _Backup = this._FCEConnectors.CopyConnector(this._InProcessMouseLine);
			this._InProcessMouseLine = new List<Segment>();

			Tracer.MouseTrace.TraceEvent(TraceEventType.Verbose,250,String.Format("Move: Resulting in a Straight Line from [{0},{1}] {2} ",
				_theOriginalCell.Row,_theOriginalCell.Col,_theOriginalAnchor) +
				String.Format(" to [{0},{1}] {2} bearing {3}",_theModifiedAddress.Row,_theModifiedAddress.Col,_theModifiedAnchor,_Bearing));

			// Pass in -1 because this is a _Mouse (simulated) connector

			FCEUtil.StraightLine(-1,this._Cells,this._InProcessMouseLine,_Bearing,LineTypes.Normal,_theOriginalCell,_theOriginalAnchor,
				_theModifiedAddress,_theModifiedAnchor);

			// Check if we ran into a block .. and cut off the _Mouse at that point!!!

			int _idx = 0;
			// This holds the index of the first segment that runs into a block, or -1 if none
			// does. Only segments that start and end in the same cell, where that cell holds a
			// block, are tested against the listed anchor pairs.
			int _CutOffAt = -1;

			int _totalSegments = this._InProcessMouseLine.Count;

			if (_totalSegments > 0)
			{

				for (_idx = 0; _idx < _totalSegments; _idx++)
				{
					if ((this._Cells[this._InProcessMouseLine[_idx].Start.Address] != null)&&
						(this._Cells[this._InProcessMouseLine[_idx].End.Address] != null)&&
						(this._InProcessMouseLine[_idx].Start.Address == this._InProcessMouseLine[_idx].End.Address)&&
						(this._Cells[this._InProcessMouseLine[_idx].Start.Address].Block != null))
					{
						if (this._InProcessMouseLine[_idx].Start.Anchor == Anchors.BottomCenter &&
							this._InProcessMouseLine[_idx].End.Anchor == Anchors.Center)
						{
							_CutOffAt = _idx;
							break;
						}
						else if (this._InProcessMouseLine[_idx].Start.Anchor == Anchors.TopCenter &&
							this._InProcessMouseLine[_idx].End.Anchor == Anchors.BlockTop)
						{
							_CutOffAt = _idx;
							break;
						}
						else if (this._InProcessMouseLine[_idx].Start.Anchor == Anchors.Left &&
							this._InProcessMouseLine[_idx].End.Anchor == Anchors.BlockRightBottomSide)
						{
							_CutOffAt = _idx;
							break;
						}
						else if (this._InProcessMouseLine[_idx].Start.Anchor == Anchors.Right &&
							this._InProcessMouseLine[_idx].End.Anchor == Anchors.Center)
						{
							_CutOffAt = _idx;
							break;
						}
						else if (this._InProcessMouseLine[_idx].Start.Anchor == Anchors.BottomRight &&
							this._InProcessMouseLine[_idx].End.Anchor == Anchors.BottomCenter &&
							this._Cells[this._InProcessMouseLine[_idx].Start.Address].Block.Height > 1 &&
							this._Cells[this._InProcessMouseLine[_idx].Start.Address].IsRootCell == true)
						{
							_CutOffAt = _idx;
							break;
						}
						else if (this._InProcessMouseLine[_idx].Start.Anchor == Anchors.BottomLeft &&
							this._InProcessMouseLine[_idx].End.Anchor == Anchors.BottomCenter &&
							this._Cells[this._InProcessMouseLine[_idx].Start.Address].Block.Height > 1 &&
							this._Cells[this._InProcessMouseLine[_idx].Start.Address].IsRootCell == true)
						{
							_CutOffAt = _idx;
							break;
						}
						else if (!this._Cells[this._InProcessMouseLine[_idx].Start.Address].IsRootCell)
						{
							// only show error for segments that we can assign

							BlockAddress _theRootCell = this._Cells[this._InProcessMouseLine[_idx].Start.Address].RootCell.Address;

							// For a non-root cell of a tall block, the block's last row is the
							// root row plus Height minus 1. For example, a root at row 3 with
							// Height 3 ends at row 5. On rows other than the last, all four
							// corner-to-centre pairs cut the line.
							if (_theRootCell.Row + this._Cells[_theRootCell].Block.Height-1 != this._Cells[this._InProcessMouseLine[_idx].Start.Address].Address.Row)
							{
								if (this._InProcessMouseLine[_idx].Start.Anchor == Anchors.TopRight &&
									this._InProcessMouseLine[_idx].End.Anchor == Anchors.TopCenter)
								{
									_CutOffAt = _idx;
									break;
								}
								else if (this._InProcessMouseLine[_idx].Start.Anchor == Anchors.TopLeft &&
									this._InProcessMouseLine[_idx].End.Anchor == Anchors.TopCenter)
								{
									_CutOffAt = _idx;
									break;
								}
								else if (this._InProcessMouseLine[_idx].Start.Anchor == Anchors.BottomRight &&
									this._InProcessMouseLine[_idx].End.Anchor == Anchors.BottomCenter)
								{
									_CutOffAt = _idx;
									break;
								}
								else if (this._InProcessMouseLine[_idx].Start.Anchor == Anchors.BottomLeft &&
									this._InProcessMouseLine[_idx].End.Anchor == Anchors.BottomCenter)
								{
									_CutOffAt = _idx;
									break;
								}
							}
						}
						// On the block's last row only the two top corner pairs cut the line.
						if (!this._Cells[this._InProcessMouseLine[_idx].Start.Address].IsRootCell)
						{
							BlockAddress _theRootCell = this._Cells[this._InProcessMouseLine[_idx].Start.Address].RootCell.Address;

							if (_theRootCell.Row + this._Cells[_theRootCell].Block.Height-1 == this._Cells[this._InProcessMouseLine[_idx].Start.Address].Address.Row)
							{
								if (this._InProcessMouseLine[_idx].Start.Anchor == Anchors.TopRight &&
									this._InProcessMouseLine[_idx].End.Anchor == Anchors.TopCenter)
								{
									_CutOffAt = _idx;
									break;
								}
								else if (this._InProcessMouseLine[_idx].Start.Anchor == Anchors.TopLeft &&
									this._InProcessMouseLine[_idx].End.Anchor == Anchors.TopCenter)
								{
									_CutOffAt = _idx;
									break;
								}
							}
						}
					}
				}
			}

			if (_CutOffAt != -1)
			{
				Tracer.MouseTrace.TraceEvent(TraceEventType.Verbose,255,"Move: Cutting off @ Segment {0}, block in the way",_CutOffAt);

				// A cut at index 0 empties the preview and clears the flag, and the following
				// checks then run against an empty list.
				if (_CutOffAt == 0)
				{
					this._InProcessMouseLine = new List<Segment>();
					this._Mouse.InMove = false;
				}
				else
				{
					// Segments are removed from the end down to the cut index, so the indexes
					// still to be visited stay valid and the segments before the cut remain.
					for (_idx = _totalSegments-1; _idx >= _CutOffAt; _idx--)
						this._InProcessMouseLine.RemoveAt(_idx);
				}
			}

			// Check  to see if ran into the In Process Line

			_CutOffAt = -1;

			// This is the last index of the committed line, not its count. The loop walks from
			// there down to index 1.
			int _IPLTotalSegments = this._InProcessLine.Count-1;
			int _MPLTotalSegments = this._InProcessMouseLine.Count;

			if (_MPLTotalSegments > 0)
			{
				for (int _IPL = _IPLTotalSegments; _IPL > 0 && _CutOffAt == -1; _IPL--)
				{
					Segment _InProcessSegment = (Segment)this._InProcessLine[_IPL];

					for (int _MPL = 0; _MPL < _MPLTotalSegments; _MPL++)
					{
						Segment _MouseSegment = (Segment)this._InProcessMouseLine[_MPL];

						// A mouse segment that retraces a committed segment in reverse marks where
						// the preview turns back on itself. The inner break, together with the
						// outer loop condition, stops at the first match.
						if (_MouseSegment.End == _InProcessSegment.Start &&
							_MouseSegment.Start == _InProcessSegment.End)
						{
							_CutOffAt = _MPL;

							// Break Out of entire loop once we found it!

							break;

						}
					}
				}
			}

			if (_CutOffAt != -1)
			{
				Tracer.MouseTrace.TraceEvent(TraceEventType.Verbose,260,"Move: Cutting off @ Segment {0}, ran into the In Process Line",_CutOffAt);

				if (_CutOffAt == 0)
				{
					this._InProcessMouseLine = new List<Segment>();
					this._Mouse.InMove = false;
				}
				else
				{
					// The count used here was taken after the block cut, so it matches the current
					// list.
					for (_idx = _MPLTotalSegments-1; _idx >= _CutOffAt; _idx--)
						this._InProcessMouseLine.RemoveAt(_idx);
				}
			}

			// Check to see if we ran into a permanent line

			_CutOffAt = -1;
			_totalSegments = this._InProcessMouseLine.Count;

			if (_totalSegments > 0)
			{
				// Only cells touched by the preview that already carry segments are collected,
				// with each cell added once, so no cell's segments are scanned twice.
				List<Cell> _visitedCells = new List<Cell>();

				// do a foreach through visited cells in our line
				// add them to our thing of visited cells
				// it's important that wecheck for duplicates
				// by allowing them, we go through them multiple times!
				foreach (Segment _segment in this._InProcessMouseLine)
				{
					if (!_visitedCells.Contains(this._Cells[_segment.Start.Address])
						&& (this._Cells[_segment.Start.Address].Segments.Count > 0))
						_visitedCells.Add(this._Cells[_segment.Start.Address]);

					if (!_visitedCells.Contains(this._Cells[_segment.End.Address])
						&& (this._Cells[_segment.End.Address].Segments.Count > 0))
						_visitedCells.Add(this._Cells[_segment.End.Address]);
				}

				// iterate through the cells
				foreach(Cell _cell in _visitedCells)
				{
					// iterate thorugh their segments
					foreach (Segment _permanentSegment in _cell.Segments)
					{
						// compare our current mouse line stuff
						//	with those segments
						for (int _MPL = 0; _MPL < _totalSegments; _MPL++)
						{
							Segment _MouseSegment = (Segment)this._InProcessMouseLine[_MPL];

							// A permanent segment with the same addresses and end points but a
							// different direction counts as a collision. The three breaks then
							// exit all three loops.
							if (_MouseSegment.Start.Address == _permanentSegment.Start.Address &&
								_MouseSegment.End.Address == _permanentSegment.End.Address &&
								_MouseSegment.Start == _permanentSegment.Start &&
								_MouseSegment.End == _permanentSegment.End &&
								_MouseSegment.Direction != _permanentSegment.Direction)
							{
								// we've found it!  Break out
								_CutOffAt = _MPL;
								break;
							}
						}

						if (_CutOffAt != -1)
							break;
					}

					if (_CutOffAt != -1)
						break;
				}
			}

			if (_CutOffAt != -1)
			{
				Tracer.MouseTrace.TraceEvent(TraceEventType.Verbose,265,"Move: Cutting off @ Segment {0}, ran into a Permanent Line",_CutOffAt);

				if (_CutOffAt == 0)
				{
					this._InProcessMouseLine = new List<Segment>();
					this._Mouse.InMove = false;
				}
				else
				{
					for (_idx = _totalSegments-1; _idx >= _CutOffAt; _idx--)
						this._InProcessMouseLine.RemoveAt(_idx);
				}
			}

			// An empty preview clears the flag here, which covers the cut-to-zero cases above.
			if (this._InProcessMouseLine.Count == 0)
				_Mouse.InMove = false;

			this.AutoScrollInZone();

			RedrawCellList _CellsNeedingRedraw = new RedrawCellList(this);

			// Both the old and new lines are redrawn in full when either one is empty or their
			// first segment's direction changed. Otherwise, lines of equal length are treated as
			// unchanged and nothing is redrawn.
			if (((_Backup.Count > 0) && (this._InProcessMouseLine.Count > 0) &&
				(_Backup[0].Direction != this._InProcessMouseLine[0].Direction)) ||
				(_Backup.Count == 0) || (this._InProcessMouseLine.Count == 0))
			{
				_CellsNeedingRedraw.Add(_Backup);
				_CellsNeedingRedraw.Add(this._InProcessMouseLine);
			}
			else
			{
				if (_Backup.Count == this._InProcessMouseLine.Count)
				{
					this._Mouse.InMove = false;
					return;
				}
			}

			List<Segment> _Shorter = null;
			List<Segment> _Longer = null;

			{
				// When the old preview had more segments, the new segments are removed from the
				// old list, which leaves those that vanished. Otherwise the old segments are
				// removed from a copy of the new list, which leaves those that were added. For
				// example, an old line of 5 and a new line of 3 sharing the first 3 redraw the 2
				// trailing old segments.
				if(_Backup.Count > this._InProcessMouseLine.Count)
				{
					_Shorter = _Backup;
					_Longer = this._FCEConnectors.CopyConnector(this._InProcessMouseLine);
				}
				else
				{
					_Shorter = this._FCEConnectors.CopyConnector(this._InProcessMouseLine);
					_Longer = _Backup;
				}
			}

			foreach (Segment _theSegment in _Longer)
			{
				// List.Remove drops the first equal element and ignores segments that are not
				// present.
				_Shorter.Remove(_theSegment);
			}

			foreach (Segment _theOne in _Shorter)
			{
				_CellsNeedingRedraw.Add(_theOne);
			}

			Tracer.MouseTrace.TraceEvent(TraceEventType.Verbose,270,"Move: Requesting Redraw of {0} Cells (Exiting)",_CellsNeedingRedraw.Count);

			// This redraw also includes any cells queued by the full-redraw branch above.
			_CellsNeedingRedraw.Redraw();

			// This is the normal exit, which clears the flag so the next move event is processed.
			this._Mouse.InMove = false;
		}
	}
}
