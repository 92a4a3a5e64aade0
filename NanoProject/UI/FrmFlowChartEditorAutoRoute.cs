/*
 * Computes automatic connector routes on the flowchart's grid of cells. IPL_AutoRoute_BestPath
 * walks up to three candidate directions hop by hop, using IPL_AutoRoute_IsPathClear to test each
 * single hop against the grid edges, the line being drawn and the segments already stored in the
 * start cell. IPL_AutoRoute_DetailedRoute turns a list of directions into concrete segments, and
 * IPL_AutoRoute_CheckRoute trims those segments where they run into a block or overlap an existing
 * line. The methods share the editor's _Cells, _Selection, _InProcessLine and
 * _InProcessSegmentStart. IPL_AutoRoute_Failed clears that in-process state, redraws the editor
 * and can report the failed route.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

using Utilities;

using NanoProject.Blocks;
using NanoProject.UI.AutoRouteNS;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.Resources;

namespace NanoProject.UI
{
	public sealed partial class FrmFlowChartEditor
	{
		#region IPL_AutoRoute_BestPath
		/// <summary>
		/// Chooses the next stretch of a route from startPoint toward finalPoint, preferring the
		/// requested direction and never stepping back along lastDirection. It returns the hops
		/// taken and the point they lead to. An empty route means every candidate was blocked.
		/// </summary>
		private BestPath IPL_AutoRoute_BestPath(Directions direction, FlowChartPoint startPoint,
												FlowChartPoint finalPoint, Directions lastDirection) {
			// Return Values
			//   BestPath RpValue.Route - The path found. Empty if NO PATH.
			//   FlowChartPoint RpValue.End - The end location of the passed route.



			Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose, 300,
									  "BestPath: Requested " + direction.ToString() + " from " +
									  ColumnNames.Items[startPoint.Address.Col] +
									  (startPoint.Address.Row + Limits.FirstRow) +
									  " @ " + startPoint.Anchor.ToString() + " --> " +
									  ColumnNames.Items[finalPoint.Address.Col] +
									  (finalPoint.Address.Row + Limits.FirstRow) +
									  " @ " + finalPoint.Anchor.ToString());

			// check for small routes:


			if (startPoint.Anchor == (Anchors)13) {
				// Start anchors 13 and 14 take a fixed single Right hop within the same cell,
				// ending at anchor 8 or 7. No clearance check is made for these.
				return new BestPath() {
					End = new FlowChartPoint(startPoint.Address, (Anchors)8),
					Route = new RouteList(new Directions[] { Directions.Right })
				};
			} else if (startPoint.Anchor == (Anchors)14) {
				return new BestPath() {
					End = new FlowChartPoint(startPoint.Address, (Anchors)7),
					Route = new RouteList(new Directions[] { Directions.Right })
				};
			}

			// Init variables



			Directions badDirection = Directions.None;
			// The reverse of the requested direction is never tried. The loop below indexes
			// choices, so direction must be Up, Down, Left or Right; any other value leaves
			// choices null.
			switch (direction) {
				case Directions.Down:
					badDirection = Directions.Up;
					break;
				case Directions.Up:
					badDirection = Directions.Down;
					break;
				case Directions.Left:
					badDirection = Directions.Right;
					break;
				case Directions.Right:
					badDirection = Directions.Left;
					break;
			}

			// The requested direction comes first, followed by the two perpendicular ones. The
			// order matters because later steps take the first qualifying choice, so ties go to
			// the requested direction. For example, Down gives {Down, Left, Right}.
			Directions[] choices = null;
			switch (badDirection) {
				case Directions.Up:
					choices = new Directions[] { Directions.Down, Directions.Left, Directions.Right };
					break;
				case Directions.Down:
					choices = new Directions[] { Directions.Up, Directions.Left, Directions.Right };
					break;
				case Directions.Right:
					choices = new Directions[] { Directions.Left, Directions.Up, Directions.Down };
					break;
				case Directions.Left:
					choices = new Directions[] { Directions.Right, Directions.Up, Directions.Down };
					break;
			}

			// Any choice equal to the reverse of the previous hop is skipped, so the route cannot
			// double straight back. When lastDirection is None, lastChoice stays None and no
			// choice is excluded.
			Directions lastChoice = Directions.None;
			{
				switch (lastDirection) {
					case Directions.Down:
						lastChoice = Directions.Up;
						break;
					case Directions.Up:
						lastChoice = Directions.Down;
						break;
					case Directions.Left:
						lastChoice = Directions.Right;
						break;
					case Directions.Right:
						lastChoice = Directions.Left;
						break;
				}
			}


			// Traced as written: start at row 2, col 1 and final at row 5, col 4 gives Max(5 -
			// 2*3, 4 - 1) * 3 = Max(-1, 3) * 3 = 9 hops. Start at row 0 and final at row 5 in the
			// same column gives Max(5, 0) * 3 = 15.
			int maximumHops = Math.Max(Math.Max(startPoint.Address.Row, finalPoint.Address.Row) -
									   Math.Min(startPoint.Address.Row, finalPoint.Address.Row) * 3,
									   Math.Max(startPoint.Address.Col, finalPoint.Address.Col) -
									   Math.Min(startPoint.Address.Col, finalPoint.Address.Col)) * 3;

			// A start at anchor 6 is allowed one extra hop.
			if (startPoint.Anchor == (Anchors)6) { maximumHops++; }



			// Entry i holds the route and end point reached by choices[i].
			var choicesEvaluator = new BestPath[3]; // The evaluation space for the 3 possible choices


			//-----------------------------------------------------------
			// For each of the 3 possible choices
			//-----------------------------------------------------------
			for (int Choice = 0; Choice < 3; Choice++) {
				// Each choice starts with an empty route and walks from a new BlockAddress built
				// from the start address, so every choice begins from the same cell and anchor.
				choicesEvaluator[Choice].Route = new RouteList();
				BlockAddress startingAddress = new BlockAddress(startPoint.Address);
				Anchors workingAnchor = startPoint.Anchor;

				// Set when the walk lines up with the target, is blocked, hits the grid edge or
				// reaches maximumHops.
				bool _ChoiceExit = false;

				//-------------------------------------------------------
				// Find the end point of the passed (least resistance) route
				//-------------------------------------------------------
				while (_ChoiceExit == false) {
					// Every 'hop' we check to see if at our destination
					// Use the IsPathClear function to Check if the route is blocked
					// If it's open, we go to the next column or row (depending on
					// direction of travel desired)
					if (choices[Choice] != lastChoice && IPL_AutoRoute_IsPathClear(startingAddress, workingAnchor, choices[Choice])) {
						// A null cell means the address lies outside the grid, which this code
						// treats as an internal error.
						Cell FCcell = _Cells.GetCell(startingAddress);
						if (FCcell == null) {
							throw new Exception("FrmFlowChartEditor.IPL_AutoRoute_BestPath:  Internal Error - Tried to expand flowchart beyond product limits.");
						}
						// IPL_NextSegment gives the one-hop segment from the current anchor in the
						// chosen direction. Its End becomes the next position.
						Segment currSegment = IPL_NextSegment(new SegmentPoint(false, false, workingAnchor, FCcell.Address),
																   choices[Choice], false, false);

						// A None address or anchor 0 at the end means there is no next segment.
						// The end is recorded at the position before this hop, and the break
						// leaves the while loop at once.
						if (currSegment.End.Address == BlockAddress.None || currSegment.End.Anchor == (Anchors)0) {
							// we have reached the edge of the worksheet
							// return route before this hop
							choicesEvaluator[Choice].End.Address = new BlockAddress(startingAddress);
							choicesEvaluator[Choice].End.Anchor = workingAnchor;
							_ChoiceExit = true;
							break;
						} else {
							// we have a new working anchor and address
							// to evaluate, and we record this hop
							workingAnchor = currSegment.End.Anchor;
							startingAddress = currSegment.End.Address;
							choicesEvaluator[Choice].Route.Add(choices[Choice]);
						}
						// Walking stops as soon as either the row or the column matches the
						// target; both do not need to match.
						if ((currSegment.End.Address.Row == finalPoint.Address.Row) ||
							(currSegment.End.Address.Col == finalPoint.Address.Col)) {


							//-------------------------------------------------------
							// Wazahoom!
							//-------------------------------------------------------
							// We are in the same row or column as our final destination
							// so we check to see if we can make the final hop and
							// return the route

							choicesEvaluator[Choice].End.Address = currSegment.End.Address;

							// A final sideways hop is only attempted when the rows still differ,
							// which means the column matched, and the cell below is non-empty but
							// holds no block.
							if (currSegment.End.Address.Row != finalPoint.Address.Row &&
								!_Cells.IsEmpty(currSegment.End.Address.Row + 1, currSegment.End.Address.Col) &&
								(_Cells[currSegment.End.Address.Row + 1, currSegment.End.Address.Col].Block == null)) {
								Directions newDirection = Directions.None;
								// Anchor 1 is only a default. It is used only if a new direction
								// is chosen below.
								Anchors newWorkingAnchor = (Anchors)1;
								if (workingAnchor == (Anchors)3 || workingAnchor == (Anchors)4 || workingAnchor == (Anchors)5) {
									if (direction == Directions.Right &&
										currSegment.End.Address.Col == finalPoint.Address.Col &&
										!_Cells.ContainsBlock(currSegment.End.Address) &&
										currSegment.End.Address.Col > finalPoint.Address.Col) {


										newDirection = Directions.Right;
										switch (workingAnchor) {
											case (Anchors)3:
												newWorkingAnchor = (Anchors)2;
												break;
											case (Anchors)4:
												newWorkingAnchor = (Anchors)10;
												break;
											case (Anchors)5:
												newWorkingAnchor = (Anchors)6;
												break;
										}
									}
								}
								// When the walk ends at anchor 9, 8 or 7, the request is Left and
								// the column matched, a Left hop maps the anchor 9 to 2, 8 to 10
								// and 7 to 6 while staying in the same cell.
								if (workingAnchor == (Anchors)9 || workingAnchor == (Anchors)8 || workingAnchor == (Anchors)7) {
									if (direction == Directions.Left && currSegment.End.Address.Col == finalPoint.Address.Col) {
										newDirection = Directions.Left;
										switch (workingAnchor) {
											case (Anchors)9:
												newWorkingAnchor = (Anchors)2;
												break;
											case (Anchors)8:
												newWorkingAnchor = (Anchors)10;
												break;
											case (Anchors)7:
												newWorkingAnchor = (Anchors)6;
												break;
										}
									}
								}
								// The extra hop is only added if IsPathClear allows it from the
								// current end. It changes the anchor but not End.Address.
								if (newDirection != Directions.None && IPL_AutoRoute_IsPathClear(currSegment.End.Address, workingAnchor, newDirection)) {
									choicesEvaluator[Choice].Route.Add(newDirection);
									workingAnchor = newWorkingAnchor;
								}
							}
							// The recorded anchor includes the optional extra hop.
							choicesEvaluator[Choice].End.Anchor = workingAnchor;
							_ChoiceExit = true;
						}
					} else {
						// Reached when this choice is the reversed last direction or the hop is
						// blocked. If that happens on the first pass, the route stays empty and
						// the end equals the start.
						choicesEvaluator[Choice].End.Address = new BlockAddress(startingAddress);
						choicesEvaluator[Choice].End.Anchor = workingAnchor;
						_ChoiceExit = true;
					}
					// Checked after every pass, including one that has already finished. The end
					// is set to the current position, which matches what a normal exit records.
					if (choicesEvaluator[Choice].Route.Count == maximumHops) {
						Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose, 315,
												  "          Maximum Hop Count of " + maximumHops +
													 " segments reached for " + choices[Choice].ToString() + " Choice");

						choicesEvaluator[Choice].End.Address = new BlockAddress(startingAddress);
						choicesEvaluator[Choice].End.Anchor = workingAnchor;
						_ChoiceExit = true;
					}
				}
			}
			//-----------------------------------------------------------
			// End For each of the 3 possible choices
			//-----------------------------------------------------------


			for (int Choice = 0; Choice < 3; Choice++) {
				// Builds a comma-separated list of hops for the trace only; it has no effect on
				// the result.
				StringBuilder routeStr = new StringBuilder();
				foreach (Directions direc in choicesEvaluator[Choice].Route) {
					routeStr.Append(direc.ToString());
					routeStr.Append(",");
				}
				if (routeStr.Length > 0) {
					routeStr.Length--; // remove last comma
				}

				// Column names are only looked up for columns 0 to 25; any other column is traced
				// as "Out of Range".
				Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose, 320,
										  "          Constructed Choice " + choices[Choice].ToString() + " is " +
										  (routeStr.Length == 0 ? "Nothing" : routeStr.ToString()) +
										  " which takes us to " +
										  (choicesEvaluator[Choice].End.Address.Col != -1 &&
										   choicesEvaluator[Choice].End.Address.Col < 26 ?
										   ColumnNames.Items[choicesEvaluator[Choice].End.Address.Col] :
										   "Out of Range") +
										  (choicesEvaluator[Choice].End.Address.Row + Limits.FirstRow) +
										  " @ " + choicesEvaluator[Choice].End.Anchor.ToString());
			}

			// A choice that ends exactly at the target cell wins at once, checked in choices
			// order. Its anchor is not compared with finalPoint.Anchor.
			for (int choice = 0; choice < 3; choice++) {
				if (choicesEvaluator[choice].End.Address == finalPoint.Address) {
					Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose, 330,
											  "BestPath1: Returning " + direction + " from " +
											  ColumnNames.Items[startPoint.Address.Col] +
											  (startPoint.Address.Row + Limits.FirstRow) + ", " +
											  startPoint.Anchor + " --> " +
											  (choicesEvaluator[choice].End.Address.Row + Limits.FirstRow) +
											  ColumnNames.Items[choicesEvaluator[choice].End.Address.Col] + " @ " +
											  choicesEvaluator[choice].End.Anchor.ToString() + " -- " +
											  choicesEvaluator[choice].Route.Count + " Hops");

					return choicesEvaluator[choice];
				}
			}

			//-------------------------------------------------------
			// X) No one direction reaches the destination, so we compare
			//    the end points returned.
			//    The 'best' one has the shortest distance to the destination
			//
			//   Paths that return empty (usually by reaching the limit of scrolling)
			//   are left out
			//
			//-------------------------------------------------------

			int emptyPaths = 0; // count the number of paths that are zero hops
			for (int choice = 0; choice < 3; choice++) {
				// A choice counts as unusable when it made no hops or its end address is None.
				if (choicesEvaluator[choice].Route.Count == 0 || choicesEvaluator[choice].End.Address == BlockAddress.None) { emptyPaths++; }
			}




			BestPath[] outChoices;
			if (emptyPaths > 0) {
				// When all three choices are unusable, the result is a new BestPath with an empty
				// route and a default End, which callers read as "no path".
				if (emptyPaths == 3) {
					BestPath nullBestPath = new BestPath();
					nullBestPath.Route = new RouteList();
					Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose, 332, "All Possibilities blocked returning empty path");
					return nullBestPath;
				}

				// Copies the usable choices in their original order into an array of one or two
				// entries.
				var choicesToBeEvaluated = new BestPath[3 - emptyPaths];
				int outCount = 0; // Create a better-looking array
				for (int choice = 0; choice < 3; choice++) {
					if (choicesEvaluator[choice].Route.Count != 0 && choicesEvaluator[choice].End.Address != BlockAddress.None) {
						choicesToBeEvaluated[outCount] = new BestPath();
						choicesToBeEvaluated[outCount].End = choicesEvaluator[choice].End;
						choicesToBeEvaluated[outCount].Route = choicesEvaluator[choice].Route;
						outCount++;
					}
				}
				outChoices = choicesToBeEvaluated;
			} else {
				// All three choices are usable, so all are copied as they are.
				outChoices = new BestPath[3];
				for (int choice = 0; choice < 3; choice++) {
					outChoices[choice] = new BestPath();
					outChoices[choice].End = choicesEvaluator[choice].End;
					outChoices[choice].Route = choicesEvaluator[choice].Route;
				}
			}

			int outChoicesCount = outChoices.Length;

			// With exactly one usable choice, only its first hop is kept, and the end is
			// recomputed from startPoint with IPL_NextSegment. For example, a route Down,Down,Down
			// becomes Down, ending one hop from the start.
			if (outChoicesCount == 1) {
				Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose, 330,
										  "BestPath: 1 Path not blocked, Returning " + direction + " from " +
										  ColumnNames.Items[startPoint.Address.Col] +
										  (startPoint.Address.Row + Limits.FirstRow) + ", " +
										  startPoint.Anchor + " --> " +
										  (outChoices[0].End.Address.Row + Limits.FirstRow) +
										  ColumnNames.Items[outChoices[0].End.Address.Col] + " @ " +
										  outChoices[0].End.Anchor.ToString() + " -- " +
										  outChoices[0].Route.Count + " Hops");
				// if we have more than one hop recalculate end position
				if (outChoices[0].Route.Count > 1) {
					Directions RouteCode = outChoices[0].Route[0];
					outChoices[0].Route = new RouteList();
					outChoices[0].Route.Add(RouteCode);
					Segment newSegment = IPL_NextSegment(new SegmentPoint(false, false, startPoint.Anchor, startPoint.Address),
																 RouteCode, false, false);
					outChoices[0].End = new FlowChartPoint(newSegment.End.Address, newSegment.End.Anchor);
				}
				return outChoices[0];
			}

			//----------------------------------------------------------------
			// We ae now only dealing with 2 or more paths
			// we use the bestpath's end points to calculate the distance to the target
			//----------------------------------------------------------------
			var outDistances = new BlockAddress[outChoicesCount];


			for (int choice = 0; choice < outChoicesCount; choice++) {
				// Per-choice absolute distance to the target, stored as (row gap, column gap). For
				// example, an end at (3,7) with the target at (5,2) gives (2,5).
				outDistances[choice] = new BlockAddress(Math.Max(outChoices[choice].End.Address.Row, finalPoint.Address.Row) -
														Math.Min(outChoices[choice].End.Address.Row, finalPoint.Address.Row),
														Math.Max(outChoices[choice].End.Address.Col, finalPoint.Address.Col) -
														Math.Min(outChoices[choice].End.Address.Col, finalPoint.Address.Col));
			}

			//----------------------------------------------------------------
			// Are any paths already lined up?
			//----------------------------------------------------------------
			for (int choice = 0; choice < outChoicesCount; choice++) {
				// The first choice already in the target's row or column is returned whole,
				// without trimming to one hop.
				if (outDistances[choice].Row == 0 || outDistances[choice].Col == 0) {
					return outChoices[choice];
				}
			}

			//----------------------------------------------------------------
			// Now we find the path with the shortest distance
			//----------------------------------------------------------------
			var returnPath = new BestPath();
			// rpCoords starts at the first choice's distance. It is compared by row gap for
			// vertical requests and by column gap otherwise, and the first choice with the
			// smallest gap wins. For example, row gaps 4 and 2 select the second choice.
			var rpCoords = outDistances[0];


			if (direction == Directions.Down || direction == Directions.Up) {
				for (int choice = 0; choice < outChoicesCount; choice++) {
					if (outDistances[choice].Row < rpCoords.Row) { rpCoords.Row = outDistances[choice].Row; }
				}
				for (int choice = 0; choice < outChoicesCount; choice++) {
					if (outDistances[choice].Row == rpCoords.Row) {
						returnPath = outChoices[choice];
						break;
					}
				}
			} else {
				for (int choice = 0; choice < outChoicesCount; choice++) {
					if (outDistances[choice].Col < rpCoords.Col) { rpCoords.Col = outDistances[choice].Col; }
				}
				for (int choice = 0; choice < outChoicesCount; choice++) {
					if (outDistances[choice].Col == rpCoords.Col) {
						returnPath = outChoices[choice];
						break;
					}
				}
			}

			Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose, 330,
									  "BestPath: Proposing " + returnPath.Route.Count + " Hops, taking us to " +
									  ColumnNames.Items[returnPath.End.Address.Col] +
									  (returnPath.End.Address.Row + Limits.FirstRow) + " @ " +
									  returnPath.End.Anchor.ToString() + "...");

			// If no choice matched the minimum, returnPath would stay a default BestPath.
			return returnPath;
		}
		#endregion IPL_AutoRoute_BestPath

		#region IPL_AutoRoute_IsPathClear
		/// <summary>
		/// Tests one hop from startAddress at startAnchor in the given direction. It returns false
		/// for BlockTop, for a step off a grid edge, for a dead end, for an end touching another
		/// path, and for an overlap with the line being drawn or with segments stored in the start
		/// cell.
		/// </summary>
		private bool IPL_AutoRoute_IsPathClear( BlockAddress startAddress, Anchors startAnchor, Directions direction)
		{
			// Return Value - Returns true if the path is unblocked

			// if called with FC_ANCH_BALL, we fell through in one of the 
			// Route Descriptor --------------------'s
			// we return false
			if( startAnchor == Anchors.BlockTop) { return false; }			
		
			//check needed for not using auto-routing from top-left
			if(FCEUtil.OnTheLeft(startAnchor) && startAddress.Col == 0 && direction == Directions.Left ) { return false; }
			// An anchor on a boundary side of a cell at the matching grid edge cannot step
			// outward. Each of these four checks covers one edge.
			if(FCEUtil.OnTheRight(startAnchor) && startAddress.Col == FlowChartContainer.NumberOfCols-1 && direction == Directions.Right) { return false; }
			if(FCEUtil.OnTheTop(startAnchor) && startAddress.Row == 0 && direction == Directions.Up) { return false; }
			if(FCEUtil.OnTheBottom(startAnchor) && startAddress.Row == FlowChartContainer.NumberOfRows -1 && direction == Directions.Down ) { return false; }
			// BlockRightSide only allows a Right hop.
			if(startAnchor ==  Anchors.BlockRightSide && direction != Directions.Right) { return false; }

			
			// A null cell means the address is outside the grid, which is thrown as an internal
			// error.
			Cell cell = _Cells.GetCell(startAddress);

			//safe guard 
			if( cell == null ) {
				throw new Exception("FrmFlowChartEditor.IPL_AutoRoute_IsPathClear:  Internal Error - Tried to expand flowchart beyond product limits.");
			}
			// Find the next segment
			Segment testSegment = IPL_NextSegment( new SegmentPoint(false, false, startAnchor, cell.Address),
															  direction, false, false);
			
			// No segment exists in that direction.
			if( testSegment == Segment.Empty)
			{
				return false;
			
			}
			// End being set on the segment's end point means another path touches there, so the
			// hop is treated as blocked.
			if(testSegment.End.End)
			{
				// Another path is touching us at the ends - don't count it
				// but
				// return false because this is a special case and we already
				// evaluated all possible alternatives at this point
				// 
				return false;
			}
			
			// Check line already being created...
			if(_InProcessLine.Count > 0)
			{
                
				// Two segments overlap if they share both endpoints with a different direction, or
				// if one is the other reversed. Either case blocks the hop.
				foreach(Segment line in _InProcessLine)
				{

					if(	(line.Start == testSegment.Start && line.End == testSegment.End && line.Direction != testSegment.Direction) // fwdroute
						||
						(line.Start == testSegment.End && line.End == testSegment.Start)) // reverse route
					{
						return false;
					}
				}
			}

            // The same overlap test is run against stored segments, but only those held by the
            // start cell; an empty cell skips it.
            if (!_Cells.IsEmpty(startAddress))
            {
                //Check existing line..
                foreach (Segment segment in _Cells[startAddress].Segments)
                {
                    if ((segment.Start == testSegment.Start && segment.End == testSegment.End && segment.Direction != testSegment.Direction)
                        ||
                        (segment.Start == testSegment.End && segment.End == testSegment.Start))
                    {
                        return false;
                    }
                }
            
            }
			return true;
		}
		#endregion IPL_AutoRoute_IsPathClear

		#region IPL_AutoRoute_DetailedRoute
		/// <summary>
		/// Looks up the route template in AutoRoute.AdjacentRoutes by start anchor, end anchor,
		/// destination direction and priority, taking the first match. RouteCode is not part of the
		/// match; it is copied onto the result afterwards.
		/// </summary>
		private DetailedRoute IPL_AutoRoute_DetailedRoute(RouteDescriptor descriptor,
														  BlockAddress startingAddress) {
			// Return Value - DetailedRoute - Updated route structure with Detailed Route and
			// updated point information



			RouteList routeList = null;
			foreach (KeyValuePair<RouteDescriptor, RouteList> item in AutoRoute.AdjacentRoutes) {
				if (item.Key.StartAnchor == descriptor.StartAnchor &&
					item.Key.EndAnchor == descriptor.EndAnchor &&
					item.Key.DestinationDirection == descriptor.DestinationDirection &&
					item.Key.RoutePriority == descriptor.RoutePriority) {
					routeList = item.Value;
					break;
				}
			}
			// A descriptor with no matching template is treated as an error rather than an empty
			// route.
			if (routeList == null) { throw new Exception("FrmFlowChartEditor.IPL_AutoRoute_DetailedRoute passed descriptor does not exist in autorouting IMDB"); }
			// The selection is not ignored here, so selected blocks are exempt from the block test
			// in IPL_AutoRoute_CheckRoute.
			DetailedRoute returnRouteList = IPL_AutoRoute_DetailedRoute(routeList, startingAddress, descriptor.StartAnchor, false);
			returnRouteList.RouteNumber = descriptor.RouteCode;
			return returnRouteList;
		}

		/// <summary>
		/// Expands a list of directions into chained segments from startingAddress and
		/// startingAnchor, then runs IPL_AutoRoute_CheckRoute on the result. ignoreSelectionFlag is
		/// passed to both IPL_NextSegment and IPL_AutoRoute_CheckRoute.
		/// </summary>
		private DetailedRoute IPL_AutoRoute_DetailedRoute(RouteList workingRouteList,
														  BlockAddress startingAddress,
														  Anchors startingAnchor,
														  bool ignoreSelectionFlag) {
			// Return Value - DetailedRoute - Updated route structure with Detailed Route and updated point information

			var returnRouteList = new DetailedRoute();

			Cell cell = _Cells.GetCell(startingAddress);

			//We shouldn't be able to call this function with an empty cell, but we never know...
			if (cell == null) { throw new Exception("FrmFlowChartEditor.IPL_AutoRoute_DetailedRoute:  Internal Error - Tried to expand flowchart beyond product limits."); }

			var startPoint = new SegmentPoint(false, false, startingAnchor, cell.Address);
			// _InProcessSegmentStart is set before any segment is computed. It is only reset at
			// the end of a run that is not cut short below.
			_InProcessSegmentStart = startPoint;
			

			for (int pathCounter = 0; pathCounter < workingRouteList.Count; pathCounter++) {
				Directions directionCode = workingRouteList[pathCounter];
				// Each hop starts from the end point of the previous segment.
				Segment segment = IPL_NextSegment(startPoint, directionCode, false, ignoreSelectionFlag);

				// A missing segment, or one touching another path before the last hop, returns
				// Blocked at once with the segments collected so far. On this path the in-process
				// state is left as it is.
				if ((segment == Segment.Empty) ||
					segment.End.End && pathCounter != workingRouteList.Count - 1) {
					returnRouteList.Status = PathStatuses.Blocked;
					return returnRouteList;
				}
				returnRouteList.Segments.Add(segment);
				startPoint = returnRouteList.Segments[returnRouteList.Segments.Count - 1].End; // i.e. last (most recently added) element
			}
			

			// Check for blocked paths
			//---------------------------------------------------------------------
			returnRouteList.Status = IPL_AutoRoute_CheckRoute(returnRouteList.Segments, ignoreSelectionFlag);
			//---------------------------------------------------------------------

			_InProcessLine = new List<Segment>();
			_InProcessSegmentStart = new SegmentPoint(); _InProcessSegmentStart.Anchor = (Anchors)1;
			
			return returnRouteList;
		}
		#endregion IPL_AutoRoute_DetailedRoute

		#region IPL_AutoRoute_CheckRoute
		//---------------------------------------------------------------------
		private PathStatuses IPL_AutoRoute_CheckRoute(List<Segment> segmentList, bool ignoreSelectionFlag) {
			// Return Value - returns if selected line segment is complete or blocked

			PathStatuses returnValue = PathStatuses.Complete;

			// Three passes each look for the first offending segment: one that crosses a block,
			// one that reverses a segment of the line in progress, and one that overlaps a segment
			// stored in a touched cell. From that index onward the list is cut and the status
			// becomes Blocked.
			int segmentCounter = 0;
			int segmentLength = segmentList.Count;

			int blockIndex = -1;

			// Check for a segment terminating at a block...
			//--------------------------------------------------
			for (segmentCounter = 0; segmentCounter < segmentLength; segmentCounter++) {
				// A segment whose start and end share an address stays inside one cell, which is
				// how a route meets or passes a block.
				if (segmentList[segmentCounter].Start.Address == segmentList[segmentCounter].End.Address) {
					// we are dealing with a segment terminating at a block
					Segment testingSegment = segmentList[segmentCounter];

					// Only blocks that are not selected are tested; with ignoreSelectionFlag set,
					// the whole block test is skipped.
					if (_Cells.ContainsBlock(testingSegment.Start.Address) && !ignoreSelectionFlag && !_Selection.HasBlock(testingSegment.Start.Address)) {
						// The listed anchor pairs mark a segment that passes through a block.
						// Exact pairs are compared and their meaning is not decoded.
						if (testingSegment.Start.Anchor == (Anchors)6 && testingSegment.End.Anchor == (Anchors)10) {
							blockIndex = segmentCounter;
							break;
						} else if (segmentList[segmentCounter].Start.Anchor == (Anchors)2 && segmentList[segmentCounter].End.Anchor == (Anchors)11) {
							blockIndex = segmentCounter;
							break;
						} else if (segmentList[segmentCounter].Start.Anchor == (Anchors)8 && segmentList[segmentCounter].End.Anchor == (Anchors)13) {
							blockIndex = segmentCounter;
							break;
						} else if (segmentList[segmentCounter].Start.Anchor == (Anchors)4 && segmentList[segmentCounter].End.Anchor == (Anchors)10) {
							blockIndex = segmentCounter;
							break;



						} else if (segmentList[segmentCounter].Start.Anchor == (Anchors)5 && segmentList[segmentCounter].End.Anchor == (Anchors)6 && _Cells[segmentList[segmentCounter].Start.Address].Block.Height > 1 && _Cells[segmentList[segmentCounter].Start.Address].IsRootCell) {
							// case of a path going through the top anchor of a multi-cell block
							blockIndex = segmentCounter;
							break;
						} else if (segmentList[segmentCounter].Start.Anchor == (Anchors)7 && segmentList[segmentCounter].End.Anchor == (Anchors)6 && _Cells[segmentList[segmentCounter].Start.Address].Block.Height > 1 && _Cells[segmentList[segmentCounter].Start.Address].IsRootCell) {
							// case of a path going through the top anchor of a multi-cell block
							blockIndex = segmentCounter;
							break;
						}



						// Non-root cells that are not in the block's bottom row. For example, a
						// root at row 4 with height 3 has its bottom at row 6, so a cell at row 5
						// is tested here.
						if (!_Cells[segmentList[segmentCounter].Start.Address].IsRootCell) {
							BlockAddress rootBlockAddr =
								_Cells[segmentList[segmentCounter].Start.Address].RootCell.Address;
							if (rootBlockAddr.Row + _Cells[rootBlockAddr].Block.Height - 1 !=
								_Cells[segmentList[segmentCounter].Start.Address].Address.Row) {
								if (segmentList[segmentCounter].Start.Anchor == (Anchors)3 &&
									segmentList[segmentCounter].End.Anchor == (Anchors)2) {
									blockIndex = segmentCounter;
									break;
								} else if (segmentList[segmentCounter].Start.Anchor == (Anchors)9 &&
										  segmentList[segmentCounter].End.Anchor == (Anchors)2) {
									blockIndex = segmentCounter;
									break;
								} else if (segmentList[segmentCounter].Start.Anchor == (Anchors)5 &&
										  segmentList[segmentCounter].End.Anchor == (Anchors)6) {
									blockIndex = segmentCounter;
									break;
								} else if (segmentList[segmentCounter].Start.Anchor == (Anchors)7 &&
										  segmentList[segmentCounter].End.Anchor == (Anchors)6) {
									blockIndex = segmentCounter;
									break;
								}
							}
						}



						// The bottom-row cell of a multi-cell block only blocks the pairs 3 to 2
						// and 9 to 2.
						if (!_Cells[segmentList[segmentCounter].Start.Address].IsRootCell) {
							BlockAddress rootBlockAddr =
								_Cells[segmentList[segmentCounter].Start.Address].RootCell.Address;
							if (rootBlockAddr.Row + _Cells[rootBlockAddr].Block.Height - 1 ==
								_Cells[segmentList[segmentCounter].Start.Address].Address.Row) {
								// Special Case for Multi Cell Blocks [ looping back on itself]
								if (segmentList[segmentCounter].Start.Anchor == (Anchors)3 &&
									segmentList[segmentCounter].End.Anchor == (Anchors)2) {
									blockIndex = segmentCounter;
									break;
								} else if (segmentList[segmentCounter].Start.Anchor == (Anchors)9 &&
										  segmentList[segmentCounter].End.Anchor == (Anchors)2) {
									blockIndex = segmentCounter;
									break;
								}
							}
						}



					}
				}
			}
			if (blockIndex != -1) {
				// A hit on the first segment of a multi-segment route whose first end does not
				// touch another path returns Blocked without trimming the caller's list.
				if (blockIndex == 0 && segmentList.Count > 1 && !segmentList[0].End.End) {
					// Yikes... the path is blocked by the starting block...
					// but we still need to move a bit from the block...

					segmentList = new System.Collections.Generic.List<Segment>();
					return PathStatuses.Blocked;
				}
				// After the break, segmentCounter equals blockIndex. A hit on the last segment
				// removes nothing and leaves the status Complete. For example, 5 segments with a
				// hit at index 2 remove indexes 4, 3 and 2, leaving 2 segments.
				if (segmentCounter != segmentList.Count - 1) {
					//check and remove what's left of the segment
					segmentCounter = segmentLength - 1;
					for (; segmentCounter >= blockIndex; segmentCounter--) { segmentList.RemoveAt(segmentCounter); }
					returnValue = PathStatuses.Blocked;
				}
			}

			// Check ongoing route hitting itself
			//---------------------------------------------------------------------
			if (_InProcessLine.Count > 0) {
				blockIndex = -1;
				int segmentListCounter = _InProcessLine.Count - 1;
				segmentLength = segmentList.Count;
				for (int processCounter = segmentListCounter; processCounter > 0; processCounter--) {
					Segment processedSegment = _InProcessLine[processCounter];
					for (segmentCounter = 0; segmentCounter < segmentLength; segmentCounter++) {
						Segment sgmnt = segmentList[segmentCounter];
						if ((sgmnt.End == processedSegment.Start) && (sgmnt.Start == processedSegment.End)) {
							blockIndex = segmentCounter;
							break;
						}
					}
					if (blockIndex != -1) { break; }
				}
				if (blockIndex != -1) {
					// A reversal at the first segment returns Blocked without trimming.
					if (blockIndex == 0) {
						// Yikes... the path is blocked by the starting block...
						// but we still need to move a bit from the block...
						segmentList = new List<Segment>();
						return PathStatuses.Blocked;
					}
					// Removes the reversing segment and everything after it.
					segmentCounter = segmentLength - 1;
					for (; segmentCounter >= blockIndex; segmentCounter--) {
						segmentList.RemoveAt(segmentCounter);
					}
					returnValue = PathStatuses.Blocked;
				}
			}

			// Check everything else overwriting segments
			//---------------------------------------------------------------------
			blockIndex = -1;
			// Collects each distinct cell at the start or end of the remaining segments that
			// already holds segments. Each cell is then checked only once.
			segmentLength = segmentList.Count;
			var processedCellList = new List<Cell>();
			foreach (Segment segment in segmentList) {
				if (!processedCellList.Contains(_Cells[segment.Start.Address]) && _Cells[segment.Start.Address].Segments.Count > 0) {
					processedCellList.Add(_Cells[segment.Start.Address]);
				}
    			if (!processedCellList.Contains(_Cells[segment.End.Address]) && _Cells[segment.End.Address].Segments.Count > 0) {
					processedCellList.Add(_Cells[segment.End.Address]);
				}
			}
			// Uses the same overlap rule as IsPathClear: the same endpoints with a different
			// direction, or reversed endpoints.
			foreach (Cell cell in processedCellList) {
				foreach (Segment processedSegment in cell.Segments) {
					for (segmentCounter = 0; segmentCounter < segmentLength; segmentCounter++) {
						Segment testingSegment = segmentList[segmentCounter];
						if ((testingSegment.Start == processedSegment.Start &&
							 testingSegment.End == processedSegment.End &&
							 testingSegment.Direction != processedSegment.Direction) // fwdroute
							||
							(testingSegment.Start == processedSegment.End &&
							 testingSegment.End == processedSegment.Start)) // reverse route
						{
							//in the case of dragging a selection, we want to ignore where the 
							//selection is a pedestalhead for a connection we are tracing.  Essentially
							//if we disconnect the pedestalhead, we break the connection.
							if (_Mouse.DragMode == ObjectDragModes.SelectionMove &&
								_Selection.ConnectorIDs.Contains(processedSegment.ConnectorID)) {
								continue;
							}
							blockIndex = segmentCounter;
							break;
						}
					}
					if (blockIndex != -1) { break; }
				}
				if (blockIndex != -1) { break; }
			}

			if (blockIndex != -1) {
				// A hit on the first segment returns Blocked untrimmed; later hits cut the list
				// from that index.
				if (blockIndex == 0) {
					// Yikes... the path is blocked by the starting block...
					// but we still need to move a bit from the block...

					segmentList = new System.Collections.Generic.List<Segment>();
					return PathStatuses.Blocked;
				}
				segmentCounter = segmentLength - 1;
				for (; segmentCounter >= blockIndex; segmentCounter--) {
					segmentList.RemoveAt(segmentCounter);
				}
				returnValue = PathStatuses.Blocked;
			}

			// Return the value!
			//---------------------------------------------------------------------

			return returnValue;
		}
		#endregion IPL_AutoRoute_CheckRoute

		#region IPL_AutoRoute_Failed
		/// <summary>
		/// Handles an automatic route that could not be completed. It picks the start anchor to
		/// report, refreshes the start block's connection where it can, clears the in-process line
		/// state, redraws, and shows a message when reportErrors is set.
		/// </summary>
		private void IPL_AutoRoute_Failed(FlowChartPoint startFCP,
										  FlowChartPoint endFCP,
										  bool reportErrors) {
			#region Calculate start anchor
			//---------------------------------------------------------------------
			bool updateConnection = false;
			Anchors startAnchor = startFCP.Anchor;

			// With a block at the start, anchor 6 is reported as anchor 12. For a
			// TwoDestinationBlock the reported anchor is the first in-process segment's start
			// anchor, or the given anchor when no line is in progress.
			if (_Cells.ContainsBlock(startFCP.Address)) {
				if (startFCP.Anchor == (Anchors)6) {
					// bottom anchor of oned
					updateConnection = true;
					startAnchor = (Anchors)12;
				} else if (_Cells[startFCP.Address].Block is TwoDestinationBlock) {
					// left or right anchors of twodestinationblocks
					if (_InProcessLine.Count > 0) {
						updateConnection = true;
						startAnchor = _InProcessLine[0].Start.Anchor;
					} else {
						updateConnection = true;
						startAnchor = startFCP.Anchor;
					}
				}
			} else {
				// With no block at the start and no line in progress, the method returns without
				// resetting state, redrawing or reporting.
				if (_InProcessLine.Count > 0) {
					updateConnection = false;
					startAnchor = _InProcessLine[0].Start.Anchor;
				} else {
					return;
				}
			}

			// Without a connection to update, which includes a block that matched neither branch
			// above, the reported start becomes _InProcessPrependStart.
			if (!updateConnection) // if we already have a line going
			{
				startFCP = new FlowChartPoint(_InProcessPrependStart.Address, _InProcessPrependStart.Anchor);
			} else if (_Cells[startFCP.Address].Block is OneDestinationBlock) {
				// force an update by feeding in the same parameters again
				_Cells[startFCP.Address].Block.UpdateConnection(ConnectionTypes.Out, _Cells[endFCP.Address].Block, (Anchors)6, (Anchors)1);
			} else if (_Cells[startFCP.Address].Block is TwoDestinationBlock) {
				Connection updateConnectionRef = null;
				// Left and Right anchors refresh the connection found through
				// RightSideAnchor_Source, ending at BlockTop. Anchor 6 uses BottomAnchor_Source.
				// Any other anchor updates nothing.
				switch (startFCP.Anchor) {
					case Anchors.Right:
					case Anchors.Left:
						updateConnectionRef =
							_Cells[startFCP.Address].Block.Connections.Find(Connections.RightSideAnchor_Source);
						_Cells[startFCP.Address].Block.UpdateConnection(updateConnectionRef.Type, _Cells[endFCP.Address].Block, startFCP.Anchor, Anchors.BlockTop);
						break;
					case (Anchors)6:
						updateConnectionRef =
							_Cells[startFCP.Address].Block.Connections.Find(Connections.BottomAnchor_Source);
						_Cells[startFCP.Address].Block.UpdateConnection(updateConnectionRef.Type,
																		_Cells[endFCP.Address].Block,
																		(Anchors)6,
																		(Anchors)1);
						break;
				}
			}
			// Connect mode and all in-process line state are cleared on every path that reaches
			// this point, so the next connection starts fresh.
			_ConnectMode = ConnectModes.None;
			_InProcessLine = new System.Collections.Generic.List<Segment>();
			_InProcessMouseLine = new System.Collections.Generic.List<Segment>();
			_InProcessSegmentStart = new SegmentPoint(); _InProcessSegmentStart.Anchor = (Anchors)1;
			//---------------------------------------------------------------------
			#endregion Calculate start anchor

			Invalidate(RedrawModes.All);

			if (reportErrors)
			//		Display error message
			//--------------------------------------------------------------------
			{
                // The configuration chooses between two message texts. Both are formatted with the
                // start column name, start row offset by Limits.FirstRow, start anchor, and the
                // same three values for the end point.
                if (App.Config_DeleteConnectionWithConnector)
                {
                    MessageBox.Show(RichText.Format(string.Format(Resources.Resources.AutoRoute_UnableToRoute1a,
                               ColumnNames.Items[startFCP.Address.Col],
                               startFCP.Address.Row + Limits.FirstRow,
                               startAnchor,
                               ColumnNames.Items[endFCP.Address.Col],
                               endFCP.Address.Row + Limits.FirstRow,
                               endFCP.Anchor)),
                    Resources.Resources.MsgBox_ActionIncomplete,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    MessageBox.Show(RichText.Format(string.Format(Resources.Resources.AutoRoute_UnableToRoute1b,
                                ColumnNames.Items[startFCP.Address.Col],
                                startFCP.Address.Row + Limits.FirstRow,
                                startAnchor,
                                ColumnNames.Items[endFCP.Address.Col],
                                endFCP.Address.Row + Limits.FirstRow,
                                endFCP.Anchor)),
                     Resources.Resources.MsgBox_ActionIncomplete,
                     MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
			}
		}
		#endregion IPL_AutoRoute_Failed
	}
}
