/*
 * Routes the in-process connector line of the ladder diagram editor. IPL_AutoRoute chooses between
 * a fixed loop for a block wired back to itself, table-driven routes for neighbouring cells, and
 * the step-by-step search in IPL_AutoRoute_FindRoute. The two IPL_RouteConnector overloads instead
 * build a direction list from a given list, or from the current line, the mouse line and the tail
 * of an existing connector. Every path then starts a new _InProcessLine, marks its start point as
 * origin, and replays the directions through IPL_ExtendbyOne. IPL_ExtendbyOne reads the shared
 * _Direction field, so _Direction is set before each call. On the main paths, any pending prepend
 * directions and start point are folded in first and then cleared.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;
using Utilities;
using NanoProject.Blocks;
using NanoProject.UI;
using NanoProject.UI.AutoRouteNS;
using NanoProject.UI.CustomControls;
using NanoProject.UI.LogicEditor;

namespace NanoProject.UI
    {
    /// <summary>This class encapsulates the Ladder Diagram Editor.</summary>
    public sealed partial class FrmLadderDiagramEditor : FrmLogicEditorBase
        {
        #region Routing Sections

        /// <summary>This method is the primary entry method for all autorouting requests, it instantiates the start
		/// and end segment points from the parameters, and passes control to the other IPL_AutoRoute Methods based on
		/// the results from the test of the end points</summary>
		/// <param name="startFCP">FlowChartPoint where the route is to begin from</param>
		/// <param name="endFCP">FlowChartPoint where the route is to end at</param>
		/// <param name="reportErrors">Shall the IPL_AutoRoute try to notify the user if no route was possible?</param>
		/// <param name="paintFlag">Shall _InProcessLine be redrawn upon successful complettion of the route?</param>
		/// <param name="connectFlag">Shall the _InProcessLine endpoint be connected or not</param>
		/// <param name="recordFlag">Shall the _InProcessLine be recorded in the undo/redo lists or not</param>
		private void IPL_AutoRoute(FlowChartPoint startFCP, FlowChartPoint endFCP, bool reportErrors,
				bool paintFlag, bool connectFlag, bool recordFlag) {
            Tracer.AutoRouteTrace.TraceEvent(
				System.Diagnostics.TraceEventType.Verbose, 10,
				string.Format("AutoRoute Requested from {0}:{1}", startFCP.Address.ToString(), startFCP.Anchor) +
				string.Format(" to {0}:{1}", endFCP.Address.ToString(), endFCP.Anchor));
            // A block's right side wired to its own left side is drawn as a fixed four-step loop
            // (right, up, left, down) starting at the block's right side. No search runs for this
            // case, and the method returns straight after it.
            if ((startFCP.Address == endFCP.Address) &&
				(startFCP.Anchor == Anchors.BlockRightSide) && (endFCP.Anchor == Anchors.BlockLeftSide)) {
                _InProcessSegmentStart = new SegmentPoint(true, false, Anchors.BlockRightSide, startFCP.Address);
				_Direction = Directions.Right;
				IPL_ExtendbyOne(paintFlag, connectFlag, recordFlag, false, true);
				_Direction = Directions.Up;
				IPL_ExtendbyOne(paintFlag, connectFlag, recordFlag, false, true);
				_Direction = Directions.Left;
				IPL_ExtendbyOne(paintFlag, connectFlag, recordFlag, false, true);
				_Direction = Directions.Down;
				IPL_ExtendbyOne(paintFlag, connectFlag, recordFlag, false, true);
                return;
            }
            // Saves the visible top-left cell so LadderChartContainer.SetTopCell can restore the
            // viewport once the route has been replayed.
            _IPLTopCell = new BlockAddress(LadderChartContainer.TopRow, LadderChartContainer.LeftCol);
            DetailedRoute RouteChosen = null;
            // Cells more than one step apart use the deterministic search. For example, rows 3 to
            // 5 in the same column give None and go to FindRoute, while (3,2) to (4,3) gives
            // SouthEast and uses the adjacent-route table. A start and end in the same cell also
            // reach the adjacent branch, with None as the cell direction.
            AdjacentCellDirections AdjCellDir = IPL_AutoRoute_AdjacentCell(startFCP.Address, endFCP.Address);
            if ((AdjCellDir == AdjacentCellDirections.None) &&
					((endFCP.Address.Row != startFCP.Address.Row) ||
					(endFCP.Address.Col != startFCP.Address.Col)))
				{Tracer.AutoRouteTrace.TraceEvent(
					System.Diagnostics.TraceEventType.Verbose, 15,
					"Choosing Deterministic Routing");
				RouteChosen = IPL_AutoRoute_FindRoute(startFCP, endFCP);
				// Only Blocked is handled here; any other status falls through to replaying the
				// route. When AutoRouteOnOpen is set, a blocked route returns silently. Otherwise
				// the failure is reported from the prepend start, if there is one, so the reported
				// start matches the whole line.
				switch (RouteChosen.Status) {
					case PathStatuses.Blocked:
						if (!_Flowchart.AutoRouteOnOpen) {
							FlowChartPoint newStartFCP = (_InProcessPrepend == null) ? startFCP
									: new FlowChartPoint(_InProcessPrependStart.Address, _InProcessPrependStart.Anchor);
							IPL_AutoRoute_Failed(newStartFCP, endFCP, reportErrors);
						}
						return;
				}}
            else {
				Tracer.AutoRouteTrace.TraceEvent(
					System.Diagnostics.TraceEventType.Verbose, 15,
					"Choosing Adjacent Cell Routing");
				List<AdjacentCellRoute> AdjacentRoutes = null;
				// When both ends sit in column 0, the candidate routes are sorted with a Left
				// start bias; in every other case they are sorted with a Right bias.
				if ((startFCP.Address.Col == 0) && (endFCP.Address.Col == 0)) {
					AdjacentRoutes = IPL_AutoRoute_AdjacentCellRoutes(startFCP.Anchor, endFCP.Anchor, AdjCellDir, Directions.Left);
					}
				else {
					AdjacentRoutes = IPL_AutoRoute_AdjacentCellRoutes(startFCP.Anchor, endFCP.Anchor, AdjCellDir, Directions.Right);
					}
				// With no table entries for this anchor pair, the search is tried. Its failure
				// here is treated as an internal error and shown in a message box whatever
				// reportErrors and AutoRouteOnOpen say. The row is shown offset by Limits.FirstRow
				// and the column by its name from ColumnNames.
				if (AdjacentRoutes.Count == 0) {
					RouteChosen = IPL_AutoRoute_FindRoute(startFCP, endFCP);
					if (RouteChosen.Status == PathStatuses.Blocked) {

                        string errMsg = "Error: Internal Autorouting database has no path for " +
									string.Format("{0}{1} {2}", startFCP.Address.Row + Limits.FirstRow,
													ColumnNames.Items[startFCP.Address.Col], startFCP.Anchor) +
									string.Format(" to {0}{1} {2}", endFCP.Address.Row + Limits.FirstRow,
													ColumnNames.Items[endFCP.Address.Col],endFCP.Anchor) +
									" - Please report this error to technical Support.";

                        MessageBox.Show(errMsg, Resources.Resources.MsgBox_ActionIncomplete,
								MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;}}
                else {
					// Candidates are tried in sorted order and the first Complete one wins. If
					// none is complete, RouteChosen holds the last one tested, and the search
					// below replaces it.
					foreach (AdjacentCellRoute route in AdjacentRoutes) {
						RouteChosen = IPL_AutoRoute_DetailedRoute(route.Descriptor, startFCP.Address);
						Tracer.AutoRouteTrace.TraceEvent(
							System.Diagnostics.TraceEventType.Verbose, 20,
							string.Format("Testing Adjacent Route#{0}...", RouteChosen.RouteNumber));
						if (RouteChosen.Status == PathStatuses.Complete) break;}
					if (RouteChosen.Status != PathStatuses.Complete) {
						RouteChosen = IPL_AutoRoute_FindRoute(startFCP, endFCP);
						if (RouteChosen.Status == PathStatuses.Blocked) {
							if (!_Flowchart.AutoRouteOnOpen) {
								FlowChartPoint newStartFCP = (_InProcessPrepend == null) ? startFCP
										: new FlowChartPoint(_InProcessPrependStart.Address, _InProcessPrependStart.Anchor);
								IPL_AutoRoute_Failed(newStartFCP, endFCP, reportErrors);
								}
							return;
							}
						}
					Tracer.AutoRouteTrace.TraceEvent(
						System.Diagnostics.TraceEventType.Verbose, 20,
						string.Format("Adjacent Route#{0} was used.", RouteChosen.RouteNumber));
					}}

			#region PaintConnect
			// Repaints the cells under the mouse preview line, but only when paintFlag is set,
			// before the chosen route is replayed.
			RedrawCellList RedrawCellList = new RedrawCellList(this);
			RedrawCellList.Add(_InProcessMouseLine);
			if (paintFlag) RedrawCellList.Redraw();
			#endregion
			// When the route begins at the Right anchor of a TwoDestinationBlock and nothing is
			// prepended, a one-cell segment from the block's right side to its Right anchor is put
			// first. This makes the replay start at the block edge.
			if (_Cells.ContainsBlock(RouteChosen.Segments[0].Start.Address)) {
				if ((_Cells[RouteChosen.Segments[0].Start.Address].Block is TwoDestinationBlock) &&
						(RouteChosen.Segments[0].Start.Anchor == Anchors.Right) && (_InProcessPrepend == null)) {
					BlockAddress blockAddress = RouteChosen.Segments[0].Start.Address;
					RouteChosen.Segments.Insert(0, new Segment(
						new SegmentPoint(true, false, Anchors.BlockRightSide, blockAddress),
						new SegmentPoint(false, false, Anchors.Right, blockAddress),
						LineTypes.Normal, Directions.Right, -1));
					}}
			List<Directions> listDirection = new List<Directions>();

			// listDirection becomes the prepend list itself, and the route's directions are
			// appended to it. The prepended steps are therefore replayed first, starting from
			// _InProcessPrependStart rather than from the route's own start.
			if (_InProcessPrepend != null) {
				listDirection = _InProcessPrepend;
				foreach (Segment segment in RouteChosen.Segments)
					{listDirection.Add(segment.Direction);}
				_InProcessSegmentStart = _InProcessPrependStart;
				}
			else {
				foreach (Segment segment in RouteChosen.Segments)
					{listDirection.Add(segment.Direction);}
				_InProcessSegmentStart = RouteChosen.Segments[0].Start;
				}
			_InProcessSegmentStart.Origin = true;
            // The line is rebuilt from scratch. Each replayed direction goes through
            // IPL_ExtendbyOne with AutoPlotFlag false, so painting, connecting and undo recording
            // follow the caller's flags.
            _InProcessLine = new List<Segment>();
            foreach (Directions direction in listDirection) {
                _Direction = direction;
                IPL_ExtendbyOne(paintFlag, connectFlag, recordFlag, false/*AutoPlotFlag*/, reportErrors);}

            // The prepend data has been used up by the replay above; clearing it stops a later
            // route from repeating those steps.
            _InProcessPrepend = null; _InProcessPrependStart = null;

			// Restores the viewport saved at the start, then invalidates it so the new line is
			// drawn.
			LadderChartContainer.SetTopCell(_IPLTopCell);
			this.Invalidate(RedrawModes.ViewPort);
			}
		
		/// <summary> This method is the non Fce.Start or Fce.End particular method that is used by mouse events that
		/// can happen almost anywhere.</summary> 
		/// <param name="startFCP">FlowChartPoint to start route from</param>
		/// <param name="routeList">List<Directions> of directions for route</param> 
		/// <param name="reportErrors">bool</param>
		/// <param name="paintFlag">bool</param>
		/// <param name="connectFlag">bool</param>
		/// <param name="recordFlag">bool</param>
		private void IPL_RouteConnector(FlowChartPoint startFCP, List<Directions> routeList, bool reportErrors,
				bool paintFlag, bool connectFlag, bool recordFlag) {
            Tracer.AutoRouteTrace.TraceEvent(
				System.Diagnostics.TraceEventType.Verbose, 10,
				string.Format("AutoRoute Requested from {0}:{1}", _InProcessSegmentStart.Address.ToString(), _InProcessSegmentStart.Anchor) +
				string.Format(" from a list of directions"));

			#region Paint And Connect
			RedrawCellList RedrawCellList = new RedrawCellList(this);
			RedrawCellList.Add(_InProcessMouseLine);
			if (paintFlag) RedrawCellList.Redraw();
			#endregion
			// The start point comes from startFCP, replacing whatever _InProcessSegmentStart held.
			// The given directions are replayed as they are, with no search and no blocked-route
			// check in this method.
			_InProcessSegmentStart = new SegmentPoint(false, false, startFCP.Anchor, startFCP.Address);
			_InProcessSegmentStart.Origin = true;
			_InProcessLine = new List<Segment>();
			foreach (Directions direction in routeList) {
                _Direction = direction;
				IPL_ExtendbyOne(paintFlag, connectFlag, recordFlag, false/*AutoPlotFlag*/, reportErrors);}

            // Pending prepend data is dropped even though this overload does not use it.
            _InProcessPrepend = null; _InProcessPrependStart = null;

			this.Invalidate(RedrawModes.ViewPort);
			}
		
        /// <summary>This method takes the _InProcessMouseLine and adds the routed lines to it complete with 
		/// switching on the direction of travel</summary>
		/// <param name="fceConnectorID">int id of the chosen fceConnector to finish at</param>
		/// <param name="reportErrors">bool</param>
		/// <param name="paintFlag">bool</param>
		/// <param name="connectFlag">bool</param>
		/// <param name="recordFlag">bool</param> 
		private void IPL_RouteConnector(int fceConnectorID, bool reportErrors,
				bool paintFlag, bool connectFlag, bool recordFlag) {
            Tracer.AutoRouteTrace.TraceEvent(
				System.Diagnostics.TraceEventType.Verbose, 10,
				string.Format("AutoRoute Requested from {0}:{1}", _InProcessSegmentStart.Address.ToString(), _InProcessSegmentStart.Anchor) +
				string.Format(" to end of fceConnector #{0} @ {1}:{2}"
								, fceConnectorID, _FCEConnectors[fceConnectorID].LastSegmentPoint.Address.ToString()
								, _FCEConnectors[fceConnectorID].LastSegmentPoint.Anchor));
			// The replay list starts with the directions of the line already in progress.
			List<Directions> directions = new List<Directions>();
			Segment lastSegment = null;
			foreach (Segment segment in _InProcessLine) {
				directions.Add(segment.Direction);
				}
			// If there is no line yet, or its last end is not on the target connector, the mouse
			// preview line's directions are appended too. Its last segment then becomes the join
			// point, so _InProcessMouseLine must not be empty in that case.
			if (_InProcessLine.Count > 0) { lastSegment = _InProcessLine[_InProcessLine.Count - 1];}
			if ((lastSegment == null) || (!_FCEConnectors[fceConnectorID].Contains(lastSegment.End))) {
				foreach (Segment segment in _InProcessMouseLine) {
					directions.Add(segment.Direction);
					}
				lastSegment = _InProcessMouseLine[_InProcessMouseLine.Count - 1];
				}

			// Because foundFCEStart is or-ed and never reset, every connector segment from the
			// first one whose Start equals the join point onward is appended. For example, a
			// 4-segment connector matched at index 1 adds segments 1, 2 and 3. With no match,
			// nothing is added.
			bool foundFCEStart = false;
			for (int SegmentIndex = 0; SegmentIndex < _FCEConnectors[fceConnectorID].Count; SegmentIndex++) {
				foundFCEStart |= (lastSegment.End == _FCEConnectors[fceConnectorID][SegmentIndex].Start);
				if (foundFCEStart) { directions.Add(_FCEConnectors[fceConnectorID][SegmentIndex].Direction); }
				}

			#region PaintConnect
			RedrawCellList RedrawCellList = new RedrawCellList(this);
			RedrawCellList.Add(_InProcessMouseLine);
			if (paintFlag) RedrawCellList.Redraw();
			#endregion
			// The start point is read before _InProcessLine is replaced below, and is taken from
			// whichever line supplied the first directions.
			if (_InProcessLine.Count != 0) { _InProcessSegmentStart = _InProcessLine[0].Start; }
			else { _InProcessSegmentStart = _InProcessMouseLine[0].Start; }
			_InProcessSegmentStart.Origin = true;
			_InProcessLine = new List<Segment>();
			foreach (Directions direction in directions) {
				_Direction = direction;
				IPL_ExtendbyOne(paintFlag, connectFlag, recordFlag, false/*AutoPlotFlag*/, reportErrors);
				}
            _InProcessPrepend = null; _InProcessPrependStart = null;

			this.Invalidate(RedrawModes.ViewPort);
			}
        #endregion

  #region Auto Routing Section Methods
		/// <summary>
		/// Collects the table routes whose key equals a descriptor built from the two anchors and
		/// the cell direction, with 0 in its other two fields. Whether those fields count toward a
		/// match depends on RouteDescriptor's equality. Returns an empty list when nothing matches.
		/// </summary>
		private List<AdjacentCellRoute>	IPL_AutoRoute_AdjacentCellRoutes(Anchors startAnchor, Anchors endAnchor, AdjacentCellDirections cellDirection, Directions startDirectionBias) {
			List<AdjacentCellRoute> adjacentRoutes = new List<AdjacentCellRoute>();
			RouteDescriptor routeKey = new RouteDescriptor(0, startAnchor, endAnchor, cellDirection, 0);
			foreach (KeyValuePair<RouteDescriptor, NanoProject.UI.AutoRouteNS.RouteList> route in AutoRoute.AdjacentRoutes) {
				if	(route.Key == routeKey) {
					adjacentRoutes.Add(new AdjacentCellRoute(route.Key, route.Value));
					}
				}
			if (adjacentRoutes.Count > 0) {
                // StartBias is static and shared by every AdjacentCellRoute, so it must be set
                // before Sort to affect the ordering.
                AdjacentCellRoute.StartBias = startDirectionBias;
				adjacentRoutes.Sort();
				}
			return adjacentRoutes;
			}

		/// <summary>
		/// Same lookup as IPL_AutoRoute_AdjacentCellRoutes, but only the matching descriptors are
		/// returned, sorted by RouteDescriptor's own ordering. FindRoute later fetches their route
		/// lists by field comparison.
		/// </summary>
		private List<RouteDescriptor>	IPL_AutoRoute_AdjacentRoutes(Anchors startAnchor, Anchors endAnchor, AdjacentCellDirections cellDirection, Directions startDirectionBias) {
			List<RouteDescriptor> adjacentRoutes = new List<RouteDescriptor>();
			RouteDescriptor routeKey = new RouteDescriptor(0, startAnchor, endAnchor, cellDirection, 0);
			foreach (KeyValuePair<RouteDescriptor, NanoProject.UI.AutoRouteNS.RouteList> route in AutoRoute.AdjacentRoutes) {
				if	(route.Key == routeKey) {
					adjacentRoutes.Add(route.Key);
					}
				}
			if (adjacentRoutes.Count > 0) {
				adjacentRoutes.Sort();
				}
			return adjacentRoutes;
			}

		/// <summary>
		/// Classifies the destination as one of the eight neighbouring cells of origin, with North
		/// meaning one row lower in number. For example, origin (3,2) and destination (2,3) give
		/// NorthEast. The same cell, or any cell two or more rows or columns away, gives None.
		/// </summary>
		private AdjacentCellDirections IPL_AutoRoute_AdjacentCell(BlockAddress origin, BlockAddress destination) {
			AdjacentCellDirections returnValue = AdjacentCellDirections.None;

			if (destination.Row == origin.Row) {
				if (destination.Col == origin.Col + 1) {returnValue = AdjacentCellDirections.East;}
				if (destination.Col == origin.Col - 1) {returnValue = AdjacentCellDirections.West;}
				}
			if (destination.Col == origin.Col) {
				if (destination.Row == origin.Row - 1) {returnValue = AdjacentCellDirections.North;}
				if (destination.Row == origin.Row + 1) {returnValue = AdjacentCellDirections.South;}
				}
			if (destination.Row == origin.Row - 1) {
				if (destination.Col == origin.Col + 1) {returnValue = AdjacentCellDirections.NorthEast;}
				if (destination.Col == origin.Col - 1) {returnValue = AdjacentCellDirections.NorthWest;}
				}
			if (destination.Row == origin.Row + 1) {
				if (destination.Col == origin.Col + 1) {returnValue = AdjacentCellDirections.SouthEast;}
				if (destination.Col == origin.Col - 1) {returnValue = AdjacentCellDirections.SouthWest;}
				}
			return returnValue;
			}

		/// <summary>For paths where there are no occupied cells or connectors in the way, this method 
		/// determines the direction needed to get to the destination most efficiently: vertical when the
		/// row distance is larger than the column distance, otherwise horizontal.</summary>
		/// <param name="startAddress">BlockAddress of the _CellPortRoot where the route begins</param>
		/// <param name="endAddress">BlockAddress of the _CellPortRoot where the route ends</param>
		private Directions IPL_AutoRoute_Direction(BlockAddress startAddress, BlockAddress endAddress) {
            // For example, (1,1) to (4,3) has a row gap of 3 against a column gap of 2, giving
            // Down. (1,1) to (3,3) ties at 2, and a tie goes horizontal, giving Right. An
            // identical start and end gives Left.
            Directions returnValue = Directions.None;
            if (Math.Max(startAddress.Row, endAddress.Row) - Math.Min(startAddress.Row, endAddress.Row) >
			        Math.Max(startAddress.Col, endAddress.Col) - Math.Min(startAddress.Col, endAddress.Col)) {//vertical
				if (endAddress.Row > startAddress.Row) {returnValue = Directions.Down;}
				  else {returnValue = Directions.Up;}}
			  else if (endAddress.Col > startAddress.Col) {returnValue = Directions.Right;}
			  else {returnValue = Directions.Left;}
			return returnValue;}

        /// <summary>This is the main autorouting method, it takes startPoint and endPoint and determines a
        /// route between them.  It extends the route step by step toward the destination, backs up one segment
        /// when all paths are blocked, and once next to the destination cell tests the adjacent cell routes
        /// to complete the path.
        /// It returns the DetailedRoute for the found route, or one with a Blocked status if failed.</summary>
        /// <param name="startPoint">FlowChartPoint for Route beginning</param>
        /// <param name="endPoint">FlowChartPoint for Route ending</param>
        private DetailedRoute IPL_AutoRoute_FindRoute(FlowChartPoint startPoint, FlowChartPoint endPoint) {
            Directions DirectionToDestination = IPL_AutoRoute_Direction(startPoint.Address, endPoint.Address);
            FlowChartPoint lastPosition = new FlowChartPoint(startPoint.Address, startPoint.Anchor);
            RouteList routeList = new RouteList();
            int lastResortAttempt = 0;
            // The walk is capped at 100 iterations; each one extends, backs up, or tries to finish
            // next to the destination.
            for (int routeAttempt = 0; routeAttempt < 100; routeAttempt++) {
				System.Text.StringBuilder RouteString = new System.Text.StringBuilder();
				foreach (Directions direction in routeList) {RouteString.Append(direction); RouteString.Append(";");}
				Tracer.AutoRouteTrace.TraceEvent(System.Diagnostics.TraceEventType.Verbose, 200,
					string.Format("FindRoute: Top of the Loop, now on RouteAttempt {0} - Current Route: {1}", routeAttempt, RouteString.ToString()));
				// The accumulated direction list is passed through FCEUtil.RemoveDoubleBacks
				// before each step, so lastDirection is read from the list after that call.
				FCEUtil.RemoveDoubleBacks(routeList, false);
				Directions lastDirection = routeList.Count > 0 ? routeList[routeList.Count - 1] : Directions.None;
                // BestPath steps from lastPosition toward DirectionToDestination, given the last
                // direction taken. Its Route holds the new directions and its End is where it
                // stopped; both drive the rest of this iteration.
                BestPath bestPath = IPL_AutoRoute_BestPath(DirectionToDestination, lastPosition, endPoint, lastDirection);
                routeList.AddRange(bestPath.Route);
				if (bestPath.Route.Count == 0) { //Blocked at the very beginning.
					if (routeList.Count == 0) { //Blocked back all the way to the start.
						return new DetailedRoute() { Status = PathStatuses.Blocked }; }
					Tracer.AutoRouteTrace.TraceEvent(System.Diagnostics.TraceEventType.Verbose, 207,
						"FindRoute: All paths are blocked, backing up one segment and trying again");
					// The direction list shrinks here, and lastPosition and
					// DirectionToDestination are moved back to the end of the shortened route.
					routeList.RemoveAt(routeList.Count - 1); //backup one segment and try again.
					// The new end point is found by rebuilding the shortened list from the
					// original start rather than undoing one step. If the rebuild yields no
					// segments, the walk restarts from startPoint.
					lastPosition = new FlowChartPoint(startPoint.Address, startPoint.Anchor);
					if (routeList.Count > 0) {
						DetailedRoute backedUpRoute = IPL_AutoRoute_DetailedRoute(routeList, startPoint.Address, startPoint.Anchor, false);
						if (backedUpRoute.Segments != null && backedUpRoute.Segments.Count > 0) {
							Segment backedUpEnd = backedUpRoute.Segments[backedUpRoute.Segments.Count - 1];
							lastPosition = new FlowChartPoint(backedUpEnd.End.Address, backedUpEnd.End.Anchor);
						}
					}
					DirectionToDestination = IPL_AutoRoute_Direction(lastPosition.Address, endPoint.Address);
					continue;
				}
				else {
					// Success requires both the destination cell and its anchor; reaching the cell
					// at another anchor falls through to the adjacent-route attempt.
					if ((bestPath.End.Address == endPoint.Address) && (bestPath.End.Anchor == endPoint.Anchor)) {
						return IPL_AutoRoute_DetailedRoute(routeList, startPoint.Address, startPoint.Anchor, false); //Successful path to endPoint
					}
					AdjacentCellDirections AdjCellDir = IPL_AutoRoute_AdjacentCell(bestPath.End.Address, endPoint.Address);
					if (AdjCellDir != AdjacentCellDirections.None) {
						bool continueRoute = false;
						// If the walk ended on a non-root cell of a multi-row block that is not
						// the block's bottom row, the walk may go on instead of finishing. For
						// example, a root at row 4 with height 3 has bottom row 6, so row 5
						// qualifies. It goes on when the anchor is on the left and the destination
						// lies further right, or on the right and the destination lies further
						// left.
						if (_Cells.ContainsBlock(bestPath.End.Address) && !(_Cells[bestPath.End.Address].IsRootCell)) {//It's a multi-high block
							BlockAddress rootOfBlock = _Cells[bestPath.End.Address].RootCell.Address;
							if (rootOfBlock.Row + _Cells[rootOfBlock].Block.Height - 1 != bestPath.End.Address.Row) {
								if (FCEUtil.OnTheLeft(bestPath.End.Anchor) && (bestPath.End.Address.Col < endPoint.Address.Col) ||
									 FCEUtil.OnTheRight(bestPath.End.Anchor) && (bestPath.End.Address.Col > endPoint.Address.Col)) {
									Tracer.AutoRouteTrace.TraceEvent(System.Diagnostics.TraceEventType.Verbose, 209,
										string.Format("Find Route: Adjacent Cell Multi High block {0}{1}, continuing...", ColumnNames.Items[bestPath.End.Address.Col], bestPath.End.Address.Row - 1, bestPath.End.Anchor));
									continueRoute = true; //Fine - Adjacent Block is one of 'our multi high blocks' and there isn't anything wrong with this route path.
								}
							}
						}
						if (!continueRoute) {
							// Candidate completions are looked up for the walk's end anchor, the
							// destination anchor and the neighbour direction, with no start bias.
							List<RouteDescriptor> AdjacentRoutes = IPL_AutoRoute_AdjacentRoutes(bestPath.End.Anchor, endPoint.Anchor, AdjCellDir, Directions.None);
							Tracer.AutoRouteTrace.TraceEvent(System.Diagnostics.TraceEventType.Verbose, 210,
								string.Format("FindRoute: Attempting to Complete the route from {0}{1} @ {2} to ",
								ColumnNames.Items[bestPath.End.Address.Col], bestPath.End.Address.Row + Limits.FirstRow, bestPath.End.Anchor) +
								string.Format("{0} from the {1} Cell, {2} Adjacent Routes to test...",
								endPoint.Anchor, AdjCellDir, AdjacentRoutes.Count));
							foreach (RouteDescriptor routeDescriptor in AdjacentRoutes) {
								uint routeKey = 0;
								RouteList testRouteList = new RouteList(); testRouteList.AddRange(routeList);
								RouteList route = null;
								// The route list is found by matching StartAnchor, EndAnchor,
								// DestinationDirection and RoutePriority, and the first match is
								// used. RouteCode is kept only for tracing.
								foreach (KeyValuePair<RouteDescriptor, RouteList> Routes in AutoRoute.AdjacentRoutes) {
									if ((Routes.Key.StartAnchor == routeDescriptor.StartAnchor) &&
										 (Routes.Key.EndAnchor == routeDescriptor.EndAnchor) &&
										 (Routes.Key.DestinationDirection == routeDescriptor.DestinationDirection) &&
										 (Routes.Key.RoutePriority == routeDescriptor.RoutePriority)) {
										route = Routes.Value; routeKey = Routes.Key.RouteCode;
										break;
									}
								}
								testRouteList.AddRange(route);
								// Each candidate is tested on a copy, so routeList keeps only the
								// walked part. The second argument to RemoveDoubleBacks is true
								// only when the walked part is a single step.
								FCEUtil.RemoveDoubleBacks(testRouteList, routeList.Count == 1);
								// The whole candidate is rebuilt from the original start, and the
								// first one whose status is Complete is returned as the final
								// route.
								DetailedRoute testRoute = IPL_AutoRoute_DetailedRoute(testRouteList, startPoint.Address, startPoint.Anchor, false);
								Tracer.AutoRouteTrace.TraceEvent(System.Diagnostics.TraceEventType.Verbose, 210,
									string.Format("Testing Adjacent Route#{0}...", routeKey));
								if (testRoute.Status == PathStatuses.Complete) {
									Tracer.AutoRouteTrace.TraceEvent(System.Diagnostics.TraceEventType.Verbose, 20,
										string.Format("Adjacent Route#{0} being used to complete the deterministic path.", routeKey));
									return testRoute;}
							}
							// Counts rounds in which no completion fitted. The sixth such round
							// ends the search as Blocked; before that, the walk continues from
							// where it stopped.
							lastResortAttempt++;
							if (lastResortAttempt > 5) {
								Tracer.AutoRouteTrace.TraceEvent(System.Diagnostics.TraceEventType.Verbose, 220,
									"FindRoute: Five tries later we still haven't found an adjacent path");
								return new DetailedRoute() { Status = PathStatuses.Blocked }; //Five tries later we still haven't found an adjacent path, we're blocked.
							}
							Tracer.AutoRouteTrace.TraceEvent(System.Diagnostics.TraceEventType.Verbose, 220,
								string.Format("FindRoute: Last Hope attempt#{0}", lastResortAttempt));
						}
					}
				}
                // The next step aims from the current end toward the destination, so the preferred
                // direction can change as the walk goes around obstacles.
                DirectionToDestination = IPL_AutoRoute_Direction(bestPath.End.Address, endPoint.Address);
                lastPosition = bestPath.End;
            }
			// All 100 iterations were used without reaching the destination.
			Tracer.AutoRouteTrace.TraceEvent(System.Diagnostics.TraceEventType.Verbose, 220,
				"FindRoute: Route Attempt Count exceeded giving up");
            return new DetailedRoute() { Status = PathStatuses.Blocked }; //Route loop attempted too many times.
        }

		#endregion AutoRouting Section Private Methods
		}
    }
