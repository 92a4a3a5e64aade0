/*
 * Computes wire routes on the ladder diagram grid and checks them before they are drawn.
 * IPL_AutoRoute_BestPath tries up to three straight runs from a start point, stepping cell by cell
 * through IPL_NextSegment and IPL_AutoRoute_IsPathClear, and returns the run that reaches or best
 * approaches the target. IPL_AutoRoute_DetailedRoute expands a list of directions into segments,
 * and IPL_AutoRoute_CheckRoute then trims any segment that enters a block, reverses the in-process
 * line or overlaps drawn wiring. IPL_AutoRoute_Failed clears the in-process connection state, may
 * repoint a block connection, redraws and can warn the user. All of them share _Cells,
 * _InProcessLine and _InProcessSegmentStart.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using NanoProject.UI.AutoRouteNS;
using Utilities;
using NanoProject.Blocks;
using NanoProject.UI.CustomControls;
using NanoProject.UI.Resources;
using NanoProject.UI.LogicEditor;
using System.CodeDom;
using System.IO;
using NanoProject.UI;

#endregion

namespace NanoProject.UI {
    public sealed partial class FrmLadderDiagramEditor : FrmLogicEditorBase {

	/// <summary>
	/// Finds one leg of a route. Each candidate walks in a single direction until it lines up with
	/// the target's row or column, gets blocked, or uses up its hop budget. A candidate that lands
	/// exactly on the target wins. Otherwise a lone unblocked candidate is cut to one hop, a
	/// candidate sharing a row or column with the target is taken, or the one nearest along the
	/// requested axis. Direction must be one of the four compass values, because the candidate
	/// table is built only for those.
	/// </summary>
	BestPath IPL_AutoRoute_BestPath(Directions direction, FlowChartPoint startPoint, //
	                                FlowChartPoint finalPoint, Directions lastDirection) {
	    Directions invertDirection=Directions.None;

	    // Rows are logged with the Limits.FirstRow offset and columns through ColumnNames.Items,
	    // matching how the grid is labelled for the user.
	    Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose,300,
	                              string.Format("BestPath: Requested {0} from {1}{2} @ {3} --> ",direction,//
	                                            ColumnNames.Items[startPoint.Address.Col],//
	                                            startPoint.Address.Row+Limits.FirstRow,//
	                                            startPoint.Anchor)
	                              +string.Format("{0}{1} @ {2}",ColumnNames.Items[finalPoint.Address.Col],
	                                             finalPoint.Address.Row+Limits.FirstRow,
	                                             finalPoint.Anchor));

	    // A start on a block's right-side anchor is not explored: it always leaves with a single
	    // Right hop to the same cell's Right anchor.
	    if (startPoint.Anchor==Anchors.BlockRightSide) {
			return new BestPath() {
				End	= new FlowChartPoint(startPoint.Address,Anchors.Right),
				Route= new RouteList(new[] {Directions.Right})
			};
	    }

	    if (startPoint.Anchor==Anchors.BlockRightBottomSide) {
			return new BestPath() {
				End	= new FlowChartPoint(startPoint.Address,Anchors.BottomRight),
				Route= new RouteList(new[] {Directions.Right})
			};
	    }

	    // The inverse of the requested direction is used only to choose the candidate table below.
	    switch (direction) {
	    case Directions.Down:
		    invertDirection = Directions.Up;
		break;
	    case Directions.Up:
		    invertDirection = Directions.Down;
		break;
	    case Directions.Left:
		    invertDirection = Directions.Right;
		break;
	    case Directions.Right:
		    invertDirection = Directions.Left;
		break;
	    }

	    Directions[] checkOrder=null;

	    // The first candidate is always the requested direction, followed by the two perpendicular
	    // ones. The inverse is never tried. Example: Down inverts to Up, which gives {Down, Left,
	    // Right}.
	    switch (invertDirection) {
	    case Directions.Up:
		    checkOrder = new[] {Directions.Down,Directions.Left,Directions.Right};
		break;
	    case Directions.Down:
		    checkOrder = new[] {Directions.Up,Directions.Left,Directions.Right};
		break;
	    case Directions.Right:
		    checkOrder = new[] {Directions.Left,Directions.Up,Directions.Down};
		break;
	    case Directions.Left:
		    checkOrder = new[] {Directions.Right,Directions.Up,Directions.Down};
		break;
	    }

	    Directions lastAutoRouteDirection=Directions.None;

	    // The reverse of the previous hop is treated as blocked for every candidate, so a leg
	    // never turns straight back over the hop just taken. For example, lastDirection Right
	    // excludes Left.
	    switch (lastDirection) {
	    case Directions.Down:
		    lastAutoRouteDirection =	Directions.Up;
		break;
	    case Directions.Up:
		    lastAutoRouteDirection =	Directions.Down;
		break;
	    case Directions.Left:
		    lastAutoRouteDirection =	Directions.Right;
		break;
	    case Directions.Right:
		    lastAutoRouteDirection =	Directions.Left;
		break;
	    }

	    // Caps the number of hops per candidate. Example: start row 2 col 1 and final row 5 col 4
	    // give Max(5 - 2*3, 4 - 1) * 3 = Max(-1, 3) * 3 = 9.
	    int maximumHops=Math.Max(
			Math.Max(startPoint.Address.Row,finalPoint.Address.Row)-
				Math.Min(startPoint.Address.Row,finalPoint.Address.Row)*3,
				Math.Max(startPoint.Address.Col,finalPoint.Address.Col)-
				Math.Min(startPoint.Address.Col,finalPoint.Address.Col)
				)*3;

	    // A start at BottomCenter gets one extra hop, covering the first hop that leaves the
	    // block's bottom.
	    if (startPoint.Anchor==Anchors.BottomCenter) {
		++maximumHops;
	    }

	    // The elements start as default values, so each one is given its own RouteList before any
	    // hop is added.
	    var bestPath = new BestPath[3];

	    for (int i=0;i<3;i++) {
		bestPath[i].Route=new RouteList();

		// The walk starts at the start point and moves only the working address and anchor.
		var	workingAddress=new BlockAddress(startPoint.Address);
		var	workingAnchor=startPoint.Anchor;
			bool	cr=false;

		// The loop stops when cr is set: the candidate is blocked, it has no next endpoint, it
		// lines up with the target, or the hop cap is reached.
		while (!cr) {
		    if (checkOrder[i]!=lastAutoRouteDirection
			&& IPL_AutoRoute_IsPathClear(workingAddress,workingAnchor,checkOrder[i])) {
			// A cell lookup that returns null means the walk has left the grid, and that is
			// reported as an internal error.
			var	workingCell = _Cells.GetCell(workingAddress);

			    if (workingCell==null) {
				throw new Exception("FrmLadderLogicEditor.IPL_AutoRoute_BestPath:  "
							+"Internal Error - Tried to expand flowchart beyond product limits.");
			    }

			// Asks for the segment one hop away from the current anchor in this candidate's
			// direction.
			Segment	workingSegment=IPL_NextSegment(new SegmentPoint(false,false,
										workingAnchor,
										workingCell.Address),checkOrder[i],false,false);

			// When the hop has no valid end, the candidate ends where it stands and this hop is
			// not recorded.
			if (workingSegment.End.Address==BlockAddress.None || workingSegment.End.Anchor==Anchors.None) {
			    bestPath[i].End.Address=new BlockAddress(workingAddress);
			    bestPath[i].End.Anchor=workingAnchor;
			    cr=true;
			    continue;
			}

			workingAnchor=workingSegment.End.Anchor;
			workingAddress=workingSegment.End.Address;
			bestPath[i].Route.Add(checkOrder[i]);

			// Once the walk lines up with the target's row or column, the candidate stops, so a
			// later leg can run straight toward the target.
			if (workingSegment.End.Address.Row==finalPoint.Address.Row
			    || workingSegment.End.Address.Col==finalPoint.Address.Col) {
			    bestPath[i].End.Address=workingSegment.End.Address;

			    // The correction below is considered only when the walk lined up on the column,
			    // and the cell under the end is occupied but holds no block.
			    if (workingSegment.End.Address.Row!=finalPoint.Address.Row
				&& !_Cells.IsEmpty(workingSegment.End.Address.Row+1,
						   workingSegment.End.Address.Col)
				&& _Cells[workingSegment.End.Address.Row+1,
					  workingSegment.End.Address.Col].Block == null) {
				Directions	correctionDirection=Directions.None;
				Anchors		correctionAnchor=Anchors.None;

				if (workingAnchor==Anchors.TopLeft
				    || workingAnchor==Anchors.Left
				    || workingAnchor==Anchors.BottomLeft) {
				    if (direction==Directions.Right
					&& workingSegment.End.Address.Col==finalPoint.Address.Col
					&& !_Cells.ContainsBlock(workingSegment.End.Address)
					&& workingSegment.End.Address.Col > finalPoint.Address.Col) {
					correctionDirection=Directions.Right;

					// Maps a left-side anchor to the matching centre anchor: TopLeft to TopCenter,
					// Left to Center, BottomLeft to BottomCenter.
					switch (workingAnchor) {
					case Anchors.TopLeft:
					    correctionAnchor=Anchors.TopCenter;
					    break;
					case Anchors.Left:
					    correctionAnchor=Anchors.Center;
					    break;
					case Anchors.BottomLeft:
					    correctionAnchor=Anchors.BottomCenter;
					    break;
					}
				    }
				}

				if (workingAnchor==Anchors.TopRight
				    || workingAnchor==Anchors.Right
				    || workingAnchor==Anchors.BottomRight) {
				    // For right-side anchors, when the request was Left and the column matches the
				    // target, a Left hop moves to the matching centre anchor.
				    if (direction==Directions.Left
					&& workingSegment.End.Address.Col==finalPoint.Address.Col) {
					correctionDirection=Directions.Left;

					switch (workingAnchor) {
					case Anchors.TopRight:
					    correctionAnchor=Anchors.TopCenter;
					    break;
					case Anchors.Right:
					    correctionAnchor=Anchors.Center;
					    break;
					case Anchors.BottomRight:
					    correctionAnchor=Anchors.BottomCenter;
					    break;
					}
				    }
				}

				// The correction adds one hop and changes only the anchor, because a move from a
				// side anchor to a centre anchor stays in the same cell. It is applied only if
				// that hop is clear.
				if (correctionDirection!=Directions.None
				    && IPL_AutoRoute_IsPathClear(workingSegment.End.Address,
								 workingAnchor,correctionDirection)) {
				    bestPath[i].Route.Add(correctionDirection);
				    workingAnchor=correctionAnchor;
				}
			    }

			    bestPath[i].End.Anchor=workingAnchor;
			    cr=true;
			}
		    } else {
			// The candidate is blocked, or its direction is the excluded reverse, so it ends at
			// the current position. It may have zero hops.
			bestPath[i].End.Address=new BlockAddress(workingAddress);
			bestPath[i].End.Anchor=workingAnchor;
			cr=true;
		    }

		    // The hop cap is checked after every pass, so a candidate still walking stops with
		    // exactly maximumHops hops.
		    if (bestPath[i].Route.Count==maximumHops) {
			Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose,315,
						  string.Format("          Maximum Hop Count of {0} segments reached for {1} Choice",maximumHops,checkOrder[i]));
			bestPath[i].End.Address=new BlockAddress(workingAddress);
			bestPath[i].End.Anchor=workingAnchor;
			cr=true;
		    }
		}
	    }

	    // Traces each candidate as a comma-separated list of directions. Only column indexes 0
	    // through 25 are looked up in ColumnNames, and any other index prints "Out of Range".
	    for (int i=0;i<3;i++) {
		StringBuilder	msgPath=new StringBuilder();

		foreach (var d in bestPath[i].Route) {
		    msgPath.Append(string.Format("{0}",d));
		    msgPath.Append(",");
		}

		if (msgPath.Length>0) {
		    // Drops the trailing comma left by the append loop.
		    msgPath.Length--;
		}

		Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose,320,
					  string.Format("          Constructed Choice {0} is {1}",checkOrder[i],
											 msgPath.Length==0
                                                                         ? "Nothing"
                                                                         : msgPath.ToString())
					  +string.Format(" which takes us to {0}{1} @ {2}",bestPath[i].End.Address.Col!=-1
															   && bestPath[i].End.Address.Col<26
                                                                        ? ColumnNames.Items[bestPath[i].End.Address.Col]
                                                                        : "Out of Range",
												   bestPath[i].End.Address.Row+Limits.FirstRow,
												   bestPath[i].End.Anchor));
	    }

	    // Candidates are checked in check order, so when more than one reaches the target, the
	    // requested direction is preferred.
	    for (int i=0;i<3;i++) {
		if (bestPath[i].End.Address==finalPoint.Address) {
		    Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose,330,
					      string.Format("BestPath1: Returning {0} from {1}{2}, {3} --> ",direction,//
													    ColumnNames.Items[startPoint.Address.Col],//
													    startPoint.Address.Row+Limits.FirstRow,//
													    startPoint.Anchor)
					      +string.Format("{0}{1} @ {2} -- {3} Hops",ColumnNames.Items[bestPath[i].End.Address.Col],
												 bestPath[i].End.Address.Row+Limits.FirstRow,
												 bestPath[i].End.Anchor,
												 bestPath[i].Route.Count));

		    return bestPath[i];
		}
	    }

	    // A candidate counts as blocked when it made no hop or its end address is
	    // BlockAddress.None.
	    int totalBlockedPaths=0;

	    for (int i=0;i<3;i++) {
		if (bestPath[i].Route.Count==0 || bestPath[i].End.Address==BlockAddress.None) {
		    ++totalBlockedPaths;
		}
	    }

	    BestPath[]	reducedBestPath;

	    if (totalBlockedPaths > 0) {
		// With all three candidates blocked, an empty route is returned and End is left at its
		// default value.
		if (totalBlockedPaths==3) {
		    BestPath	emptyPath=new BestPath();

		    emptyPath.Route=new RouteList();

		    Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose,332,
					      "All Possibilities blocked returning empty path");

		    return emptyPath;
		} else {
		    // Copies the surviving candidates in check order, so index 0 is the earliest direction
		    // that survived.
		    reducedBestPath = new BestPath[3-totalBlockedPaths];

		    var actual=0;

		    for (int i=0;i<3;i++) {
			if (bestPath[i].Route.Count!=0 && bestPath[i].End.Address!=BlockAddress.None) {
			    reducedBestPath[actual].End=bestPath[i].End;
			    reducedBestPath[actual].Route=bestPath[i].Route;
			    ++actual;
			}
		    }
		}
	    } else {
		reducedBestPath = new BestPath[3];

		for (int i=0;i<3;i++) {
		    reducedBestPath[i].End=bestPath[i].End;
		    reducedBestPath[i].Route=bestPath[i].Route;
		}
	    }

	    var arrayMax=reducedBestPath.Length;

	    // When only one candidate survives, only its first hop is kept, so the caller advances one
	    // hop and then asks again.
	    if (arrayMax==1) {
		Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose,330,
					  string.Format("BestPath: 1 Path not blocked, Returning {0} from {1}{2}, {3} --> ",direction,//
															    ColumnNames.Items[startPoint.Address.Col],//
															    startPoint.Address.Row+Limits.FirstRow,//
															    startPoint.Anchor)
					  +string.Format("{0}{1} @ {2} -- {3} Hops",ColumnNames.Items[reducedBestPath[0].End.Address.Col],
												     reducedBestPath[0].End.Address.Row+Limits.FirstRow,
												     reducedBestPath[0].End.Anchor,
												     reducedBestPath[0].Route.Count));

		if (reducedBestPath[0].Route.Count > 1) {
		    // fix nasty autoroute bug in some cases of skipping first hop
		    var	direction2=reducedBestPath[0].Route[0];

		    reducedBestPath[0].Route=new RouteList();
		    reducedBestPath[0].Route.Add(direction2);

		    // Recomputes the end from the start point after that single hop, so End matches the
		    // shortened route.
		    Segment newEnd=IPL_NextSegment(new SegmentPoint(false,false,
										startPoint.Anchor,//
										startPoint.Address),direction2,false,false);

		    reducedBestPath[0].End = new FlowChartPoint(newEnd.End.Address,
								newEnd.End.Anchor);
		}

		return reducedBestPath[0];
	    }

	    // Holds each candidate's absolute row and column distance to the target. Example: end row
	    // 3 col 7 and target row 5 col 4 give distances 2 and 3.
	    var farthestPath=new BlockAddress[arrayMax];

	    for (int i=0;i<arrayMax;i++) {
		farthestPath[i]=new BlockAddress(Math.Max(reducedBestPath[i].End.Address.Row,
							  finalPoint.Address.Row)
						 - Math.Min(reducedBestPath[i].End.Address.Row,
							    finalPoint.Address.Row),
						 Math.Max(reducedBestPath[i].End.Address.Col,
							  finalPoint.Address.Col)
						 -Math.Min(reducedBestPath[i].End.Address.Col,
							   finalPoint.Address.Col));
	    }

	    // The first candidate that shares a row or column with the target is returned with all of
	    // its hops.
	    for (int i=0;i<arrayMax;i++) {
		if (farthestPath[i].Row==0 || farthestPath[i].Col==0) {
		    return reducedBestPath[i];
		}
	    }

	    // Otherwise the candidate closest along the requested axis wins: rows for Up and Down,
	    // columns for Left and Right. Ties go to the earliest in check order. Example: a Down
	    // request with row distances {3, 1, 2} picks the second candidate.
	    var	ret=new BestPath();
	    var	closestBlockAddress=farthestPath[0];

	    if (direction==Directions.Down || direction==Directions.Up) {
		for (int i=0;i<arrayMax;i++) {
		    if (farthestPath[i].Row < closestBlockAddress.Row) {
			closestBlockAddress.Row=farthestPath[i].Row;
		    }
		}

		for (int i=0;i<arrayMax;i++) {
		    if (farthestPath[i].Row==closestBlockAddress.Row) {
			ret=reducedBestPath[i];
			break;
		    }
		}
	    } else {
		for (int i=0;i<arrayMax;i++) {
		    if (farthestPath[i].Col < closestBlockAddress.Col) {
			closestBlockAddress.Col=farthestPath[i].Col;
		    }
		}

		for (int i=0;i<arrayMax;i++) {
		    if (farthestPath[i].Col==closestBlockAddress.Col) {
			ret=reducedBestPath[i];
			break;
		    }
		}
	    }

	    Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose,330,
				      string.Format("BestPath: Proposing {0} Hops, taking us to {1}{2} @ {3}...",ret.Route.Count,
														ColumnNames.Items[ret.End.Address.Col],
														ret.End.Address.Row+Limits.FirstRow,//
														ret.End.Anchor));

	    return ret;
	}


	/// <summary>
	/// Reports whether one hop from this anchor in this direction is allowed. It refuses when there
	/// is no anchor, when the hop would step off the grid edge, or when a block's right side is
	/// left in any direction but Right. It also refuses when the hop has no segment, ends on a
	/// point flagged End, or repeats or reverses a segment already in the in-process line or drawn
	/// in the start cell.
	/// </summary>
	bool IPL_AutoRoute_IsPathClear(BlockAddress startAddress,Anchors startAnchor,Directions direction) {
	    if (startAnchor == Anchors.None) {
		return false;
	    }

	    if (FCEUtil.OnTheLeft(startAnchor) && direction == Directions.Left && startAddress.Col == 0) {
		return false;
	    }

	    if (FCEUtil.OnTheRight(startAnchor) && direction == Directions.Right && startAddress.Col == LadderChartContainer.NumberOfCols - 1) {
		return false;
	    }

	    if (FCEUtil.OnTheTop(startAnchor) && direction == Directions.Up && startAddress.Row == 0) {
		return false;
	    }

	    if (FCEUtil.OnTheBottom(startAnchor) && direction == Directions.Down && startAddress.Row == LadderChartContainer.NumberOfRows - 1) {
		return false;
	    }

	    if (startAnchor==Anchors.BlockRightSide && direction!=Directions.Right) {
		return false;
	    }

	    var	currentCell=_Cells.GetCell(startAddress);

	    if (currentCell==null) {
		throw new Exception("FrmLadderLogicEditor.IPL_AutoRoute_IsPathClear:  "
				    +"Internal Error - Tried to expand flowchart beyond product limits.");
	    }

	    Segment	nextSegment=IPL_NextSegment(new SegmentPoint(false,false,
									    startAnchor,
									    currentCell.Address),direction,false,false);

	    // Segment.Empty means IPL_NextSegment found no hop in that direction.
	    if (nextSegment==Segment.Empty) {
		return false;
	    }

	    if (nextSegment.End.End) {
		return false;
	    }

	    // A segment with the same endpoints but a different direction, or with its endpoints
	    // swapped, would run back over the line now being built.
	    if (_InProcessLine.Count > 0) {
		foreach (Segment inProcess in _InProcessLine) {
		    if ((inProcess.Start==nextSegment.Start
			 && inProcess.End==nextSegment.End
			 && inProcess.Direction!=nextSegment.Direction)
			|| (inProcess.Start==nextSegment.End
			    && inProcess.End==nextSegment.Start)) {
			return false;
		    }
		}
	    }

	    // Only segments drawn in the start cell are checked here. IPL_AutoRoute_CheckRoute covers
	    // every cell on a full route.
	    if (!_Cells.IsEmpty(startAddress)) {
		foreach (Segment drawn in _Cells[startAddress].Segments) {
		    if ((drawn.Start==nextSegment.Start
			 && drawn.End==nextSegment.End
			 && drawn.Direction!=nextSegment.Direction)
			|| (drawn.Start==nextSegment.End && drawn.End==nextSegment.Start)) {
			return false;
		    }
		}
	    }

	    return true;
	}


	/// <summary>
	/// Looks up the first entry in AutoRoute.AdjacentRoutes whose start anchor, end anchor,
	/// destination direction and priority all match the descriptor. It expands that route with the
	/// selection respected and stamps the result with the descriptor's route code. An unknown
	/// descriptor throws.
	/// </summary>
	DetailedRoute IPL_AutoRoute_DetailedRoute(RouteDescriptor descriptor,BlockAddress startingAddress) {
	    RouteList	foundRoute=null;

	    foreach (KeyValuePair<RouteDescriptor, RouteList> adjacent in AutoRoute.AdjacentRoutes) {
		if (adjacent.Key.StartAnchor==descriptor.StartAnchor
		    && adjacent.Key.EndAnchor==descriptor.EndAnchor
		    && adjacent.Key.DestinationDirection==descriptor.DestinationDirection
		    && adjacent.Key.RoutePriority==descriptor.RoutePriority) {
		    foundRoute=adjacent.Value;
		    break;
		}
	    }

	    if (foundRoute==null) {
		throw new Exception("FrmLadderLogicEditor.IPL_AutoRoute_DetailedRoute passed descriptor does not exist in autorouting IMDB");
	    }

	    var	dr=IPL_AutoRoute_DetailedRoute(foundRoute,startingAddress,descriptor.StartAnchor,false);
	    dr.RouteNumber=descriptor.RouteCode;

	    return dr;
	}


	/// <summary>
	/// Turns a list of directions into chained segments, each starting where the previous one
	/// ended. It stops as Blocked when a hop is impossible, or when any hop but the last ends on a
	/// point flagged End. IPL_AutoRoute_CheckRoute then sets the status and can shorten dr.Segments
	/// in place.
	/// </summary>
	DetailedRoute IPL_AutoRoute_DetailedRoute(RouteList workingRouteList,
                                              BlockAddress startingAddress,Anchors startingAnchor,
                                              bool ignoreSelectionFlag) {
	    var dr=new DetailedRoute();
	    var	workingCell=_Cells.GetCell(startingAddress);

	    if (workingCell==null) {
		throw new Exception("FrmLadderLogicEditor.IPL_AutoRoute_DetailedRoute:  "
				    +"Internal Error - Tried to expand flowchart beyond product limits.");
	    }

	    SegmentPoint	sa=new SegmentPoint(false,false,startingAnchor,
						     workingCell.Address);

        // The in-process start point is set to the route start while the route is expanded. On an
        // early Blocked return, the start point and the in-process line are left as they are.
        _InProcessSegmentStart = sa;

	    for (int i=0;i<workingRouteList.Count;++i) {
		Directions	d=workingRouteList[i];
		Segment		s=IPL_NextSegment(sa,d,false,ignoreSelectionFlag);

		if (s==Segment.Empty || (s.End.End && i!=workingRouteList.Count-1)) {
		    dr.Status=PathStatuses.Blocked;
		    return dr;
		}

		dr.Segments.Add(s);
		sa=dr.Segments[dr.Segments.Count-1].End;
	    }

	    // CheckRoute runs before the in-process line is cleared, so its bridging test still sees
	    // the line as it was when this method was called.
	    dr.Status=IPL_AutoRoute_CheckRoute(dr.Segments,ignoreSelectionFlag);
        _InProcessLine = new List<Segment>();
        _InProcessSegmentStart = new SegmentPoint();
        _InProcessSegmentStart.Anchor = Anchors.None;

	    return dr;
	}


	//--------------------------------------------------------------------
	//                                                            --
	// Function    : IPL_AutoRoute_CheckRoute()                    --
	//                                                            --
	// Description : Makes sure the route path doesn't go across  --
	//             : a schematic object (like the block), or into --
	//             : the middle of another one of our paths (like --
	//             : for bridging/figure-8 wires)                 --
	//                                                            --
	//--------------------------------------------------------------------
	PathStatuses IPL_AutoRoute_CheckRoute(List<Segment> segmentList, bool ignoreSelectionFlag)
	    {
	    // The status begins as Complete. Each of the three passes below can cut the list from its
	    // first offending segment to the end and mark the route Blocked.
	    PathStatuses ret = PathStatuses.Complete;

		//
		//  First look for a segment that runs into the middle of a block
		//  instead of using one of its clean entries or exits
		//
		int index1 = 0;
		// Index of the first segment that enters a block, or -1 when no segment does.
		int index = -1;

		int pathCount = segmentList.Count;

		for (index1 = 0; index1 < pathCount; index1++)
		    {
		    var nextSegment = segmentList[index1];

		    //  
		    //  Only a segment that stays within one cell can run through a block
		    //
		    if (nextSegment.Start.Address != nextSegment.End.Address)
			{
			continue;
			}

		    BlockAddress blockLocation = nextSegment.Start.Address;

		    //
		    //  Short circuit logic - no block here just continue
		    //
		    if (!_Cells.ContainsBlock(blockLocation))
			{
			continue;
			} 

		    //
		    //  When selections are ignored, or the block is selected, the block
		    //  doesn't stop the route
		    //
		    if (ignoreSelectionFlag || _Selection.HasBlock(blockLocation))
			{
			continue;
			}

		    //
		    //  Straight wires into the middle of the block
		    //
		    if (nextSegment.Start.Anchor == Anchors.BottomCenter && 
			nextSegment.End.Anchor == Anchors.Center) 
			{
			index = index1;
			break;
			}

		    if (nextSegment.Start.Anchor == Anchors.TopCenter && 
			nextSegment.End.Anchor == Anchors.BlockTop) 
			{
			index = index1;
			break;
			}

		    if (nextSegment.Start.Anchor == Anchors.Right && 
			nextSegment.End.Anchor == Anchors.BlockRightSide) 
			{
			index = index1;
			break;
			}

		    if (nextSegment.Start.Anchor == Anchors.Left && 
			nextSegment.End.Anchor == Anchors.Center) 
			{
			index = index1;
			break;
			}

		    //
		    //  On the root cell of a block taller than one cell the bottom
		    //  corners lead into the block
		    //
		    if (nextSegment.Start.Anchor == Anchors.BottomLeft && 
			nextSegment.End.Anchor == Anchors.BottomCenter &&
			_Cells[blockLocation].Block.Height > 1 &&
			_Cells[blockLocation].IsRootCell) 
			{
			index = index1;
			break;
			}

		    if (nextSegment.Start.Anchor == Anchors.BottomRight && 
			nextSegment.End.Anchor == Anchors.BottomCenter &&
			_Cells[blockLocation].Block.Height > 1 &&
			_Cells[blockLocation].IsRootCell) 
			{
			index = index1;
			break;
			}

		    //
		    //  the block is > 1 block and it is NOT the root block
		    //  
		    if (_Cells[blockLocation].IsRootCell == false) 
			{
			    // The block's bottom row is its root row plus its height minus 1. Example: a root
			    // at row 4 with height 3 has bottom row 6, so row 5 is a middle cell and row 6 is
			    // the bottom cell.
			    var BlockLocationCellAddress = _Cells[blockLocation].RootCell.Address;

			    //
			    //  if the cell IS NOT at the bottom of the block then the top
			    //  and bottom corners lead into the block
			    //
			    if (BlockLocationCellAddress.Row + _Cells[BlockLocationCellAddress].Block.Height - 1 != _Cells[blockLocation].Address.Row) 
				{
				if (nextSegment.Start.Anchor == Anchors.TopLeft && 
				    nextSegment.End.Anchor == Anchors.TopCenter) 
				    {
				    index = index1;
				    break;
				    }

				if (nextSegment.Start.Anchor == Anchors.TopRight && 
				    nextSegment.End.Anchor == Anchors.TopCenter)
				    {
				    index = index1;
				    break;
				    }

				if (nextSegment.Start.Anchor == Anchors.BottomLeft && 
				    nextSegment.End.Anchor == Anchors.BottomCenter)
				    {
				    index = index1;
				    break;
				    }

				if (nextSegment.Start.Anchor == Anchors.BottomRight && 
				    nextSegment.End.Anchor == Anchors.BottomCenter)
				    {
				    index = index1;
				    break;
				    }
				}

			    //
			    //  Is it at the bottom of the multiple block block?  Yes - then
			    //  only the top corners lead into the block
			    //
			    if (BlockLocationCellAddress.Row + _Cells[BlockLocationCellAddress].Block.Height - 1 == _Cells[blockLocation].Address.Row) 
				{
				if (nextSegment.Start.Anchor == Anchors.TopLeft && 
				    nextSegment.End.Anchor == Anchors.TopCenter) 
				    {
				    index = index1;
				    break;
				    }

				if (nextSegment.Start.Anchor == Anchors.TopRight && 
				    nextSegment.End.Anchor == Anchors.TopCenter)
				    {
				    index = index1;
				    break;
				    }
				}
			    }
		    }

	    if (index != -1) 
		{
		// When the first segment enters a block, the route has more than one segment and that
		// segment does not end on a point flagged End, the route is Blocked at once.
		if (index == 0 && segmentList.Count > 1 && !segmentList[0].End.End) 
		    {
		    segmentList = new List<Segment>();
		    ret = PathStatuses.Blocked;
		    return ret;
		    }

		// The list is trimmed only when the offending segment is not the last. A route that enters
		// a block only in its final segment keeps that segment, and this pass leaves the status
		// unchanged.
		if (index1 != segmentList.Count - 1) 
		    {
		    index1 = pathCount - 1;

		    for (; index1 >= index; index1--) 
			{
			segmentList.RemoveAt(index1);
			}

		    ret = PathStatuses.Blocked;
		    }
		}

	    //
	    //  Now eliminate any paths that correspond to 'bridging' paths - the ones
	    //  that cross the current path
	    //
	    if (_InProcessLine.Count > 0) 
		{
		index = -1;
		int i = _InProcessLine.Count - 1;

		pathCount = segmentList.Count;

		for (var j = i; j > 0; j--)
		    {
		    var checkSegment = _InProcessLine[j];

		    for (int k = 0; k < pathCount; k++) 
			{
			var otherSegment = segmentList[k];

			if (otherSegment.End == checkSegment.Start 
			    && otherSegment.Start == checkSegment.End)
			    {
			    index = k;
			    break;
			    }
			}

		    if (index != -1)
			{
			break;
			}
		    }

		if (index != -1) 
		    {
		    // When the very first segment reverses the in-process line, the whole route is
		    // Blocked.
		    if (index == 0) 
			{
			segmentList = new List<Segment>();
			ret = PathStatuses.Blocked;
			return ret;
			}

		    index1 = pathCount - 1;

		    for (; index1 >= index; index1--) 
			{
			segmentList.RemoveAt(index1);
			}

		    ret = PathStatuses.Blocked;
		    }
		}

	    index = -1;

	    pathCount = segmentList.Count;

	    //
	    //	Keep the route from running over a branch that is already drawn,
	    //  either the same way but inverted or in the other direction
	    //
	    var checkedCells=new List<Cell>();

	    foreach (var cell in segmentList) {
		if (!checkedCells.Contains(_Cells[cell.Start.Address])
		    && _Cells[cell.Start.Address].Segments.Count>0) {
		    checkedCells.Add(_Cells[cell.Start.Address]);
		}

		if (!checkedCells.Contains(_Cells[cell.End.Address])
		    && _Cells[cell.End.Address].Segments.Count>0) {
		    checkedCells.Add(_Cells[cell.End.Address]);
		}
	    }

	    foreach (var cell in checkedCells) {
		foreach (var drawn in cell.Segments) {
		    for (int j = 0; j < pathCount; j++) {
			var testSegment = segmentList[j];

			    if ((testSegment.Start==drawn.Start
				 && testSegment.End==drawn.End
				 && testSegment.Direction!=drawn.Direction) // inverted
				|| (testSegment.Start==drawn.End
				    && testSegment.End==drawn.Start)) {		// other direction
				// Allow dragging selection over itself
				if (_Mouse.DragMode==ObjectDragModes.SelectionMove) {
				    // While a selection is being moved, overlaps with connectors in the selection
				    // are ignored, and only other connectors block the route.
				    if (!_Selection.ConnectorIDs.Contains(drawn.ConnectorID)) {
					index = j;
					break;
				    }
				} else {
				    index = j;
				    break;
				}
			    }
		    }

		    if (index != -1) {
			break;
		    }
		}

		if (index != -1) {
		    break;
		}
	    }

	    if (index != -1) 
		{
		// An overlap on the first segment blocks the whole route. Otherwise the list is cut from
		// the overlapping segment to the end.
		if (index == 0) 
		    {
		    segmentList = new List<Segment>();
			ret = PathStatuses.Blocked;
		    return ret;
		    }

		index1 = pathCount - 1;

		for (; index1 >= index; index1--) 
		    {
		    segmentList.RemoveAt(index1);
		    }

		ret = PathStatuses.Blocked;
		}

	    return ret;
	    }

		/// <summary>
		/// Indicate a failure to AutoRoute a particular point to some point
		/// </summary>
		void IPL_AutoRoute_Failed(FlowChartPoint startFCP, FlowChartPoint endFCP, bool reportErrors) {
	    // lastDirection holds an anchor and is used only in the warning. lastTry decides whether
	    // the start is replaced by _InProcessPrependStart, or whether the start block's connection
	    // is updated.
	    bool	lastTry=false;
	    var lastDirection=startFCP.Anchor;

	    // A start on a block at BottomCenter reports BlockBottom. A two-destination block reports
	    // the first in-process segment's start anchor, or the start anchor if the line is empty.
	    // Any other block keeps the start anchor, and lastTry stays false.
	    if (_Cells.ContainsBlock(startFCP.Address)) {
		if (startFCP.Anchor==Anchors.BottomCenter) {
		    lastTry=true;
		    lastDirection=Anchors.BlockBottom;
		} else {
		    if (_Cells[startFCP.Address].Block is TwoDestinationBlock) {
			if (_InProcessLine.Count>0) {
			    lastTry=true;
			    lastDirection=_InProcessLine[0].Start.Anchor;
			} else {
			    lastTry=true;
			    lastDirection=startFCP.Anchor;
			}
		    }
		}
	    } else {
		// With no block at the start, the report uses the in-process line. With no block and no
		// line, there is nothing to undo, so the method returns without resetting any state.
		if (_InProcessLine.Count>0) {
		    lastTry=false;
		    lastDirection=_InProcessLine[0].Start.Anchor;
		} else {
		    return;
		}
	    }

	    // When lastTry is false, the warning names the prepend start point instead of the given
	    // one.
	    if (!lastTry) {
		startFCP=new FlowChartPoint(_InProcessPrependStart.Address,
					    _InProcessPrependStart.Anchor);
	    } else if (_Cells[startFCP.Address].Block is OneDestinationBlock) {
		// A one-destination block's Out connection is pointed at the block in the end cell, using
		// BottomCenter as its anchor.
		_Cells[startFCP.Address].Block.UpdateConnection(ConnectionTypes.Out,
								_Cells[endFCP.Address].Block,
								Anchors.BottomCenter,Anchors.None);
            } else if (_Cells[startFCP.Address].Block is TwoDestinationBlock) {
                    Connection conn = null;
                    // For a two-destination block, the right-side or bottom source connection is
                    // pointed at the end cell's block. Any other start anchor leaves its
                    // connections as they are.
                    switch (startFCP.Anchor) {
                        case Anchors.BlockRightSide:
                        case Anchors.BlockRightBottomSide:
                            conn = _Cells[startFCP.Address].Block.Connections.Find(Connections.RightSideAnchor_Source);
                            _Cells[startFCP.Address].Block.UpdateConnection(conn.Type, _Cells[endFCP.Address].Block, startFCP.Anchor, Anchors.None);
                            break;
                        case Anchors.BottomCenter:
                            conn = _Cells[startFCP.Address].Block.Connections.Find(Connections.BottomAnchor_Source);
                            _Cells[startFCP.Address].Block.UpdateConnection(conn.Type, _Cells[endFCP.Address].Block, Anchors.BottomCenter, Anchors.None); break;
                    }
            }

        // Ends connect mode, clears every in-process line and start point, and then redraws the
        // whole chart.
        _ConnectMode = ConnectModes.None;
        _InProcessLine = new List<Segment>();
        _InProcessMouseLine = new List<Segment>();
        _InProcessSegmentStart = new SegmentPoint();
        _InProcessSegmentStart.Anchor = Anchors.None;

        Invalidate(RedrawModes.All);

		if (reportErrors) {
		    // The configuration flag chooses between two warning texts. Both receive the start
		    // column and display row, the reported anchor, and the end column, display row and
		    // anchor.
		    if (App.Config_DeleteConnectionWithConnector)
			MessageBox.Show(RichText.Format(    string.Format(Resources.Resources.AutoRoute_UnableToRoute1a,
									    ColumnNames.Items[startFCP.Address.Col],
									    startFCP.Address.Row+Limits.FirstRow,lastDirection,
									    ColumnNames.Items[endFCP.Address.Col],
									    endFCP.Address.Row+Limits.FirstRow,endFCP.Anchor)),
						    Resources.Resources.MsgBox_ActionIncomplete,
						    MessageBoxButtons.OK,MessageBoxIcon.Warning);
		    else
			MessageBox.Show(RichText.Format(    string.Format(Resources.Resources.AutoRoute_UnableToRoute1b,
									    ColumnNames.Items[startFCP.Address.Col],
									    startFCP.Address.Row+Limits.FirstRow,lastDirection,
									    ColumnNames.Items[endFCP.Address.Col],
									    endFCP.Address.Row+Limits.FirstRow,endFCP.Anchor)),
						    Resources.Resources.MsgBox_ActionIncomplete,
						    MessageBoxButtons.OK,MessageBoxIcon.Warning);
		}
	    }
	}
}
