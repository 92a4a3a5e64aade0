#region using

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Text;
using System.Windows.Forms;

using NanoProject.Blocks;
using NanoProject.UI.AutoRouteNS;
using NanoProject.UI.CustomControls;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.Resources;

using Utilities;

#endregion

namespace NanoProject.UI
{
   #region FrmFlowChartEditor

   public sealed partial class FrmFlowChartEditor : LogicEditor.FrmLogicEditorBase
   {
      #region Methods (30) 

      // Private Methods (30) 

      #region IPL_ProcessLine routines

      #region IPL_AutoRoute

      /// <summary>
      /// Starts the IP Autorouting Process.  This function takes the startFCP and endFCP as descriptive points of origvin and destination and generates the logical segmentPointsList needed
      /// to simulate the user drawing the path.  This should provide a consistent path that can be altered later by the user if so desired.
      /// </summary>
      /// <param name="startFCP"></param>
      /// <param name="endFCP"></param>
      private void IPL_AutoRoute(FlowChartPoint startFCP, FlowChartPoint endFCP, bool reportErrors, bool paintFlag, bool connectFlag, bool recordFlag)
      {
         Utilities.Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose, 10,
                                                                        "AutoRoute Requested from "
                                                                      + startFCP.Address.ToString() + ":" + startFCP.Anchor
                                                                      + " to " + endFCP.Address.ToString() + ":" + endFCP.Anchor);

         bool routeCompleted = false;
         DetailedRoute recordRoute = null;
         DetailedRoute tDetailedRoute = null;
         // A route from a cell's RightEdge back to its own TopEdge goes once round the cell:
         // right, up, left, down. It returns early, so _IPLTopCell and the prepend fields are left
         // as they are.
         if ((startFCP.Address == endFCP.Address) && startFCP.Anchor == Anchors.BlockRightSide && endFCP.Anchor == Anchors.BlockTop)
         {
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
         else
         {
            // Save the current top visible cell so the view can be put back at the end, after
            // extending the line has scrolled it.
            _IPLTopCell = new BlockAddress(FlowChartContainer.TopRow, FlowChartContainer.LeftCol);
            AdjacentCellDirections cellDirection = IPL_AutoRoute_AdjacentCell(startFCP.Address, endFCP.Address);
            // Only a destination that is neither adjacent nor the same cell goes to the
            // deterministic search first. The same cell with other anchors falls through with
            // cellDirection None and is looked up in the adjacent route table.
            if (cellDirection == AdjacentCellDirections.None && (endFCP.Address.Row != startFCP.Address.Row || endFCP.Address.Col != startFCP.Address.Col))
            {
               // Destinations that are not immediately adjacent to the origin cell can always be SAFELY navigated deterministically, but not always of the desired result
               // Common Cases of adjacent cell testing speed shouldn't be penalized by checking a path that isn't going to work.
               Utilities.Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose, 15, "Choosing Deterministic Routing");
               tDetailedRoute = IPL_AutoRoute_FindRoute(startFCP, endFCP);

               // Any status other than Blocked counts as done here, not only Complete.
               if (tDetailedRoute.Status != PathStatuses.Blocked)
               {
                  routeCompleted = true;
               }
               else
               {
                  // While routes are being rebuilt on open, a failure is not reported but the
                  // routing still stops.
                  if (!_Flowchart.AutoRouteOnOpen)
                  {
                     FlowChartPoint fcp;
                     // When a prepended path exists, the failure is reported from where that path
                     // began, not from the point routing started at.
                     if (_InProcessPrepend == null)
                        fcp = startFCP;
                     else
                        fcp = new FlowChartPoint(_InProcessPrependStart.Address, _InProcessPrependStart.Anchor);

                     IPL_AutoRoute_Failed(fcp, endFCP, reportErrors);
                  }
                  return;
               }
            }

            if (!routeCompleted)
            {
               Utilities.Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose, 15, "Choosing Adjacent Cell Routing");
               // List of candidate routes that are adjacent to the origin only.  The first segment is going to be an X100RelativeY000 route, which is probably going to be the most expensive one to calculate.
               // First lets see if there is one that works.
               List<AutoRouteNS.AdjacentCellRoute> adjacentRoutes = null;
               // Both ends in column 0 sort the candidates with a Left start bias; every other
               // case uses Right.
               if (startFCP.Address.Col == 0 && endFCP.Address.Col == 0)
               {
                  adjacentRoutes = IPL_AutoRoute_AdjacentCellRoutes(startFCP.Anchor, endFCP.Anchor, cellDirection, Directions.Left);
               }
               else
               {
                  adjacentRoutes = IPL_AutoRoute_AdjacentCellRoutes(startFCP.Anchor, endFCP.Anchor, cellDirection, Directions.Right);
               }

               // With no table entries, the deterministic search is the only option left. A
               // blocked result there is shown to the user as a table gap rather than as a normal
               // routing failure.
               if (adjacentRoutes.Count == 0)
               {
                  // we didn't find a matching route, but we should ALWAYS have adjacent routes matching every combination of
                  // start and end anchors of the four main edge anchors TopEdge, BottomEdge, LeftEdge and RightEdge.
                  tDetailedRoute = IPL_AutoRoute_FindRoute(startFCP, endFCP);
                  if (tDetailedRoute.Status == PathStatuses.Blocked)
                  {
                     MessageBox.Show("Error: Internal Autorouting database has no path for "
                                    + (startFCP.Address.Row + Limits.FirstRow).ToString() + ColumnNames.Items[startFCP.Address.Col] + " " + startFCP.Anchor
                                    + " to " + (endFCP.Address.Row + Limits.FirstRow).ToString() + ColumnNames.Items[endFCP.Address.Col] + " " + endFCP.Anchor
                                    + @" - Please report this error to technical Support.",
                                    Resources.Resources.MsgBox_ActionIncomplete,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                     return;
                  }
               }
               else
               {
                  // Candidates are tried in sorted order and the first Complete one wins. If none
                  // completes, tDetailedRoute holds the last one tested.
                  foreach (AutoRouteNS.AdjacentCellRoute route in adjacentRoutes)
                  {
                     tDetailedRoute = IPL_AutoRoute_DetailedRoute(route.Descriptor, startFCP.Address);
                     Utilities.Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose, 20, "Testing Adjacent Route#" + tDetailedRoute.RouteNumber + "...");
                     if (tDetailedRoute.Status == PathStatuses.Complete)
                        break;
                  }

                  if (tDetailedRoute.Status != PathStatuses.Complete)
                  {
                     // Oops we didn't find an Adjacent Cell Path for these anchors that worked, Lets try the deterministic route now.
                     tDetailedRoute = IPL_AutoRoute_FindRoute(startFCP, endFCP);
                     if (tDetailedRoute.Status == PathStatuses.Blocked)
                     {
                        if (!_Flowchart.AutoRouteOnOpen)
                        {
                           FlowChartPoint fcp;
                           if (_InProcessPrepend == null)
                              fcp = startFCP;
                           else
                              fcp = new FlowChartPoint(_InProcessPrependStart.Address, _InProcessPrependStart.Anchor);

                           IPL_AutoRoute_Failed(fcp, endFCP, reportErrors);
                        }
                        return;
                     }
                  }

                  Utilities.Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose, 20, "Adjacent Route#" + tDetailedRoute.RouteNumber + " was used.");
               }
            }
         }

         // From here on, recordRoute is assumed to hold at least one segment.
         recordRoute = tDetailedRoute;

         #region Unconditionally found a route to the htargetFCP cell - now paint the results

         // The old mouse line is queued for repaint before the new route is drawn over it.
         RedrawCellList rcl = new RedrawCellList(this);
         // all bets are off we are redretching a line there may be stuff left visable - make sure they are all repainted
         rcl.Add(_InProcessMouseLine);
         if (paintFlag)
            rcl.Redraw();

         // if the originating cell is a two destination block and we are in the middle of laying a line - add a complete stub to show the user where the two destination path is headed

         if (_Cells.ContainsBlock(recordRoute.Segments[0].Start.Address))
           if (_Cells[recordRoute.Segments[0].Start.Address].Block is TwoDestinationBlock)
              if (recordRoute.Segments[0].Start.Anchor == Anchors.Right)
                 if (_InProcessPrepend == null) // we don't do the two-step on branch off path of a two destination block
                 {
                   // A line leaving a two-destination block at EastLeft2 gets an extra first
                   // segment inside the same cell, from RightEdge to EastLeft2 heading Right. This
                   // is done only when the line is not a branch continuing a prepended path.
                   BlockAddress twodaddress= recordRoute.Segments[0].Start.Address;
                   recordRoute.Segments.Insert(0, new Segment(new SegmentPoint(true, false, Anchors.BlockRightSide, twodaddress), new SegmentPoint(false, false, Anchors.Right, twodaddress), LineTypes.Normal, Directions.Right, -1));
                 }

         List<Directions> assemblyList = new List<Directions>();
         if (_InProcessPrepend != null)
         {
            // assemblyList is the same list object as _InProcessPrepend, so the directions below
            // are appended to the prepended path itself. The field is cleared once the line has
            // been rebuilt.
            assemblyList = _InProcessPrepend;
            // we already have a segment to merge with so add the new ones
            foreach (Segment s in recordRoute.Segments)
            {
               assemblyList.Add(s.Direction);
            }

            // The rebuilt line starts where the prepended path started, not where this route
            // started.
            _InProcessSegmentStart = _InProcessPrependStart;
         }
         else
         {
            // recreate a deterministic list of directions to replace the one just tested
            foreach (Segment s in recordRoute.Segments)
            {
               assemblyList.Add(s.Direction);
            }
            // force the origin of the line so we don't think we can connect to ourselves
            _InProcessSegmentStart = recordRoute.Segments[0].Start;
         }
       
         // Marking the start as the origin keeps the line from connecting back to its own start
         // point.
         _InProcessSegmentStart.Origin = true;
         // An empty line makes IPL_ExtendbyOne treat every direction below as part of a new line.
         _InProcessLine = new List<Segment>();   // force IPL_AutoRoute to think the highline is new (its really IPL_RouteConnection but don't need to differentiate)

         // The line is drawn again one step per direction, so painting, connecting and recording
         // go through the same path as a user drawing by hand.
         foreach (Directions direction in assemblyList)
         {
            _Direction = direction;
            // The first step that sets _IPLError stops the rebuild, so a line that fails stays cut
            // short at that point.
            IPL_ExtendbyOne(paintFlag, connectFlag, recordFlag, false, reportErrors);
            if (_IPLError)
               break;
         }

         _InProcessPrepend = null;
         _InProcessPrependStart = null;

         // Put back the viewport saved at the start.
         FlowChartContainer.SetTopCell(_IPLTopCell);
         Invalidate(RedrawModes.ViewPort);
         #endregion 
       }

       /// <summary>
       /// Replays a given list of directions from startFCP. Unlike IPL_AutoRoute, it does not stop
       /// when a step sets _IPLError.
       /// </summary>
       private void IPL_RouteConnector(FlowChartPoint startFCP, List<Directions> routeList, bool reportErrors, bool paintFlag, bool connectFlag, bool recordFlag) 
       { 
          Utilities.Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose, 10,  "AutoRoute Requested from " + _InProcessSegmentStart.Address.ToString() + ":" + _InProcessSegmentStart.Anchor +
                                                                                 " from a list of directions");
          // all bets are off we are redretching a line there may be stuff left visable - make sure they are all repainted
          RedrawCellList rcl = new RedrawCellList(this);
          // The old mouse line is queued for repaint before it is replaced.
          rcl.Add(_InProcessMouseLine);
          if (paintFlag)
             rcl.Redraw();

          // recreate a deterministic list of directions to replace the one just tested
          List<Directions> assemblyList = routeList;

          // force the origin of the line so we don't think we can connect to ourselves
          _InProcessSegmentStart = new SegmentPoint(false, false, startFCP.Anchor, startFCP.Address);
          // Marked as the origin so the rebuilt line cannot connect back to its own start.
          _InProcessSegmentStart.Origin = true;
          _InProcessLine = new List<Segment>();   // force IPL_AutoRoute to think the highline is new (its really IPL_RouteConnection but don't need to differentiate)

          foreach (Directions direction in assemblyList)
          {
             _Direction = direction;
             IPL_ExtendbyOne(paintFlag, connectFlag, recordFlag, false, reportErrors);
          }

          // clean up merge work fields.
          _InProcessPrepend = null;
          _InProcessPrependStart = null;

          Invalidate(RedrawModes.ViewPort);
       }

       #region IPL_RouteConnector

       /// <summary>
       /// Rebuilds the line being drawn so that it ends by running along the tail of the given
       /// connector. It uses the committed segments, then the mouse line if needed, then the
       /// connector segments from the join point onward.
       /// </summary>
       private void IPL_RouteConnector(int fceConnectorID, bool reportErrors, bool paintFlag, bool connectFlag, bool recordFlag)
       { 
          Utilities.Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose, 10,  "AutoRoute Requested from " + _InProcessSegmentStart.Address.ToString() + ":" + _InProcessSegmentStart.Anchor +
                                                                                 " to end of fceConnector #" + fceConnectorID + " @ " + _FCEConnectors[fceConnectorID].LastSegmentPoint.Address.ToString() + ":" + _FCEConnectors[fceConnectorID].LastSegmentPoint.Anchor);

         // recreate a deterministic list of directions to replace the one just tested
         List<Directions> assemblyList = new List<Directions>();
         Segment lastSegment = null;

         foreach (Segment s in _InProcessLine)
         {
            assemblyList.Add(s.Direction);
         }

         if (_InProcessLine.Count > 0)
         {
            // lastSegment stays null when nothing has been committed yet.
            lastSegment =_InProcessLine[_InProcessLine.Count - 1];
         }

         // The mouse line is added when nothing is committed or the committed end is not on the
         // connector. lastSegment then becomes the last mouse segment, which assumes the mouse
         // line is not empty.
         if (lastSegment == null || !_FCEConnectors[fceConnectorID].Contains(lastSegment.End))
         {
            // The connector is not linked into the end of thw segmentList - complete the assembly list by adding the MosueLine
            // to the connector list
            foreach(Segment ms in _InProcessMouseLine)
            {
               assemblyList.Add(ms.Direction);
            }
            lastSegment =_InProcessMouseLine[_InProcessMouseLine.Count -1];
         }
         
         bool joined = false;
         for (int segmentIndex = 0; segmentIndex < _FCEConnectors[fceConnectorID].Count; segmentIndex++)
         {
             // joined latches: once a connector segment starts at lastSegment.End, that segment
             // and every later one are appended. For example, with connector segments 0 to 3 and a
             // match at segment 2, the directions of segments 2 and 3 are added.
             joined |= lastSegment.End == _FCEConnectors[fceConnectorID][segmentIndex].Start ;
             if (joined)
             {
                assemblyList.Add(_FCEConnectors[fceConnectorID][segmentIndex].Direction);
             }
         }
          
          // all bets are off we are redretching a line there may be stuff left visable - make sure they are all repainted
          RedrawCellList rcl = new RedrawCellList(this);
          rcl.Add(_InProcessMouseLine);
          if (paintFlag)
             rcl.Redraw();

          // force the origin of the line so we don't think we can connect to ourselves
          if (_InProcessLine.Count != 0)
          {
             // The rebuilt line starts at the first committed segment when there is one, otherwise
             // at the first mouse segment.
             _InProcessSegmentStart = _InProcessLine[0].Start;
          }
          else
          {
             _InProcessSegmentStart = _InProcessMouseLine[0].Start;
          }
          _InProcessSegmentStart.Origin = true;
          // An empty line makes each replayed direction count as part of a new line.
          _InProcessLine = new List<Segment>();   // force IPL_AutoRoute to think the highline is new (its really IPL_RouteConnection but don't need to differentiate)

          foreach (Directions direction in assemblyList)
          {
             _Direction = direction;
             IPL_ExtendbyOne(paintFlag, connectFlag, recordFlag, false, reportErrors);
          }

          // clean up merge work fields.
          _InProcessPrepend = null;
          _InProcessPrependStart = null;

          Invalidate(RedrawModes.ViewPort);
       }

       #endregion IPL_RouteConnector

       #region IPL_AutoRoute Helpers

       /// <summary>
       /// Return a collection of AutoRouteAdjacent Routes from the Adjacent Routes Dictionary that match the provided parameterss
       /// </summary>
       /// <param name="startAnchor"></param>
       /// <param name="endAnchor"></param>
       /// <param name="cellDirection"></param>
       /// <returns></returns>
       private List<AdjacentCellRoute> IPL_AutoRoute_AdjacentCellRoutes(Anchors startAnchor,
                                                             Anchors endAnchor,
                                                             AdjacentCellDirections cellDirection, Directions startDirectionBias)
       {
          List<AdjacentCellRoute> acrl = new List<AdjacentCellRoute>();

          // The probe has zero route and connect codes. Equality against the table keys is relied
          // on to ignore them, so every code variant for these anchors and this direction matches.
          RouteDescriptor routeDescriptor = new RouteDescriptor(0, startAnchor, endAnchor, cellDirection, 0);   // route code isn't used in the comparisons, and the no connect will select either 0 or 1
          foreach (var pair in AutoRoute.AdjacentRoutes)
          {
             if (pair.Key == routeDescriptor)
               acrl.Add(new AdjacentCellRoute(pair.Key, pair.Value));
          }
          if (acrl.Count > 0)
          {
             // StartBias is set on the class before sorting because the comparison reads it, so it
             // applies to every AdjacentCellRoute sort that follows.
             AdjacentCellRoute.StartBias=startDirectionBias;
             acrl.Sort();
          }
          return acrl;
       }

       /// <summary>
       /// Same lookup as above but returns only the descriptors, sorted without a start bias. The
       /// bias argument is not read.
       /// </summary>
       private List<RouteDescriptor> IPL_AutoRoute_AdjacentRoutes(Anchors startAnchor, 
                                                                Anchors endAnchor,
                                                                AdjacentCellDirections cellDirection,
                                                                Directions startDirectionBias)
       {
          List<RouteDescriptor> rdl = new List<RouteDescriptor>();

          RouteDescriptor routeDescriptor = new RouteDescriptor(0, startAnchor, endAnchor, cellDirection, 0);   // route code isn't used in the comparisons, and the no connect will select either 0 or 1
          foreach (var pair in AutoRoute.AdjacentRoutes)
          {
             if (pair.Key == routeDescriptor)
                rdl.Add(pair.Key);
          }
          if (rdl.Count > 0)
          {
             rdl.Sort();
          }
          return rdl;
       }


       /// <summary>
       /// Classifies the destination as one of the eight neighbours of the origin, or None for the
       /// same cell and anything farther away. For example, origin row 5, column 3 and destination
       /// row 4, column 4 gives NorthEast. The tests cannot overlap, so their order does not
       /// matter.
       /// </summary>
       private AdjacentCellDirections IPL_AutoRoute_AdjacentCell(BlockAddress origin, BlockAddress destination)
       {
          AdjacentCellDirections cellDirection = AdjacentCellDirections.None;

          #region North, South, East, West can't go backwards
          if (destination.Row == origin.Row)
          {
             if (destination.Col == origin.Col + 1)
             {
                cellDirection = AdjacentCellDirections.East;
             }
             if (destination.Col == origin.Col - 1)
             {
                cellDirection = AdjacentCellDirections.West;
             }
          }

          if (destination.Col == origin.Col)
          {
             if (destination.Row == origin.Row - 1)
             {
                cellDirection = AdjacentCellDirections.North;
             }
             if (destination.Row == origin.Row + 1)
             {
                cellDirection = AdjacentCellDirections.South;
             }
          }

          #endregion

          #region The rest of the adjacent cells will contemplate backwards ties, since Backwards ties are disallowed under other conditions, we don't have to worry about limiting them here

          if (destination.Row == origin.Row - 1)
          {
             if (destination.Col == origin.Col + 1)
             {
                cellDirection = AdjacentCellDirections.NorthEast;
             }

             if (destination.Col == origin.Col - 1)
             {
                cellDirection = AdjacentCellDirections.NorthWest;
             }
          }
          if (destination.Row == origin.Row + 1)
          {
             if (destination.Col == origin.Col + 1)
             {
                cellDirection = AdjacentCellDirections.SouthEast;
             }

             if (destination.Col == origin.Col - 1)
             {
                cellDirection = AdjacentCellDirections.SouthWest;
             }
          }
          #endregion
          return cellDirection;
       }

       /// <summary>
       /// Calculate a Vector to head in to get to the destination address, this does not serve as the AutoRoute Destination Vector
       /// since a FlowChartPoint address is the address of the cell of the block - the route destination vector accounts for the
       /// additional anchor offset to figure out the enddestination.
       /// </summary>
       /// <param name="startAddress"></param>
       /// <param name="endAddress"></param>
       /// <returns></returns>
       private Directions IPL_AutoRoute_Direction(BlockAddress startAddress, BlockAddress endAddress)
       {
          Directions direction = Directions.None;

          // Heads along the larger of the row and column distances, and a tie goes horizontal.
          // Start (2,2) to end (5,4) gives a row distance of 3 against a column distance of 2, so
          // Down. A 3 to 3 tie gives Right or Left, and the same cell gives Left.
          if (Math.Max(startAddress.Row, endAddress.Row) - Math.Min(startAddress.Row, endAddress.Row)
            > Math.Max(startAddress.Col, endAddress.Col) - Math.Min(startAddress.Col, endAddress.Col))
          {
             //vertical distance (height) is greater than Width difference (so we will get
             if (endAddress.Row > startAddress.Row)
             {
                direction = Directions.Down;
             }
             else
             {
                direction = Directions.Up;
             }
          }
          else
          {
             //horizontal distance (width) is greater than height difference move horizontally
             if (endAddress.Col > startAddress.Col)
             {
                direction = Directions.Right;
             }
             else
             {
                direction = Directions.Left;
             }
          }
          return direction;
       }


       private DetailedRoute IPL_AutoRoute_FindRoute(FlowChartPoint startPoint, FlowChartPoint endPoint)
       {
          Directions startingDirection = IPL_AutoRoute_Direction(startPoint.Address, endPoint.Address);
          FlowChartPoint fcp = new FlowChartPoint(startPoint.Address, startPoint.Anchor);
          RouteList routes = new RouteList();
          int backTracking = 0;


          // At most 100 passes. Each pass either extends the route, backs off one step, or tries
          // table routes near the end.
          for (int i = 0; i < 100; i++)
          {
             StringBuilder sb = new StringBuilder();
             foreach (Directions d in routes)
             {
                sb.Append(d);
                sb.Append(";");
             }

             Utilities.Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose, 200, "FindRoute: Top of the Loop, now on RouteAttempt " + i +
                                                                                      " - Current Route: " + sb.ToString());

             // Removing opposing back-to-back steps first means the backup direction below is the
             // true last move.
             FCEUtil.RemoveDoubleBacks(routes, false);

             // The last direction taken is passed in so the path search knows which way the route
             // is already heading. None is passed on an empty route.
             Directions backup = (routes.Count > 0 ? routes[routes.Count - 1] : Directions.None);
             BestPath bestPath = IPL_AutoRoute_BestPath(startingDirection, fcp, endPoint, backup);
             routes.AddRange(bestPath.Route);
             // No way forward: with nothing routed this is a dead start, otherwise the last step
             // is dropped and the next pass tries again.
             if (bestPath.Route.Count == 0)
             {
                if (routes.Count == 0)
                {
                   //haven't calculated a route yet - return a blocked status
                   return new DetailedRoute { Status = PathStatuses.Blocked };
                }
                else
                {
                   //no route found with the backup - remove it and try the one lower in the stack
                   Utilities.Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose, 207, "FindRoute: All paths are blocked, backing up one segment and trying again");
                   routes.RemoveAt(routes.Count - 1);
                }
             }
             else
             {
                #region Found a path - is it the destination we want?
                // Success needs both the destination cell and its anchor to match.
                if (bestPath.End.Address == endPoint.Address && bestPath.End.Anchor == endPoint.Anchor)
                {
                   return IPL_AutoRoute_DetailedRoute(routes, startPoint.Address, startPoint.Anchor, false);
                }
                #endregion

                #region We may be close to the end point - see if we can use
                AdjacentCellDirections adjacentCell = IPL_AutoRoute_AdjacentCell(bestPath.End.Address, endPoint.Address);
                if (adjacentCell != AdjacentCellDirections.None)
                {
                   // the End of the path we found is in a cell directly adjacent to the one in the destination FCP
                   // This is actually a fairly common situation because it is often precursor to feeding the next instruction
                   if (_Cells.ContainsBlock(bestPath.End.Address) && !_Cells[bestPath.End.Address].IsRootCell)
                   {
                      // we may be next to a cell destination - check it - there
                      BlockAddress testForNotRoot = _Cells[bestPath.End.Address].RootCell.Address;
                      // True when the path end is not on the bottom row of that block.
                      if (testForNotRoot.Row + _Cells[testForNotRoot].Block.Height -1 != bestPath.End.Address.Row)
                      {
                         // we are more than one row from the root cell - and the end point is on the desitination
                         if ((FCEUtil.OnTheLeft(bestPath.End.Anchor) && bestPath.End.Address.Col < endPoint.Address.Col)
                          || (FCEUtil.OnTheRight(bestPath.End.Anchor) && bestPath.End.Address.Col > endPoint.Address.Col))
                         {
                            // and the block part of the route end is on the destination side of the block we are going to

                            Utilities.Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose, 209, "Find Route: Adjacent Cell Multi High block "
                                                                                                  + ColumnNames.Items[bestPath.End.Address.Col] + (bestPath.End.Address.Row -1)
                                                                                                  + ", continuing...");
                            startingDirection = IPL_AutoRoute_Direction(bestPath.End.Address, endPoint.Address);
                            fcp = bestPath.End;
                            continue;
                         }
                      }
                   }


                   // try to push on the normal/0 adjacent route first then re-enter the instruction processing loop to see how the remaining segments are doing

                   // get the Route data
                   List<RouteDescriptor> candidateRouteList = IPL_AutoRoute_AdjacentRoutes(bestPath.End.Anchor, endPoint.Anchor, adjacentCell, Directions.None);

                   Utilities.Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose, 210,  "FindRoute: Attempting to Complete the route from " + ColumnNames.Items[bestPath.End.Address.Col] + (bestPath.End.Address.Row + Limits.FirstRow) + " @ " +
                                                                        bestPath.End.Anchor + " to " +
                                                                        endPoint.Anchor + " from the " + adjacentCell + " Cell, " + candidateRouteList.Count + " Adjacent Routes to test...");
 
                   // Each candidate is tested on its own copy of the route so far, so a failed
                   // candidate leaves routes unchanged.
                   foreach (RouteDescriptor routeCandidate in candidateRouteList)
                   {
                      // start it over a new list, so we can test each path independently
                      uint routeCode = 0;
                      RouteList directionList = new RouteList();
                      directionList.AddRange(routes);

                      // retrieve the individual steps
                      RouteList gotIt = null;
                      foreach (var pair in AutoRoute.AdjacentRoutes)
                      {
                         // The first table entry with matching anchors, direction and priority
                         // supplies the steps and the route code.
                         if (pair.Key.StartAnchor == routeCandidate.StartAnchor  // remember the ReroodeDescriptor provoded is without route and connect codes, so they won't match anything
                             && pair.Key.EndAnchor == routeCandidate.EndAnchor
                             && pair.Key.DestinationDirection == routeCandidate.DestinationDirection
                             && pair.Key.RoutePriority == routeCandidate.RoutePriority)
                         {
                            gotIt = pair.Value;
                            routeCode = pair.Key.RouteCode;
                            break;
                         }
                      }
                      directionList.AddRange(gotIt);
                      // The second argument is true only when the route so far is a single step.
                      FCEUtil.RemoveDoubleBacks(directionList, routes.Count == 1);

                      // The whole path is checked from the original start, not just the added
                      // tail.
                      DetailedRoute testRoute = IPL_AutoRoute_DetailedRoute(directionList, startPoint.Address, startPoint.Anchor, false);

                      Utilities.Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose, 210, "Testing Adjacent Route#" + routeCode + "...");

                      if (testRoute.Status == PathStatuses.Complete)
                      {
                         Utilities.Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose, 20, "Adjacent Route#" + routeCode + " being used to complete the deterministic path.");
                         return testRoute;
                      }
                   }
                    		 
                   // The counter rises only when every adjacent candidate has failed. A sixth such
                   // failure ends the search as Blocked.
                   backTracking +=1;
                   if (backTracking > 5)
                   {
                      Utilities.Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose, 220, "FindRoute: Five tries later we still haven't found an adjacent path");
                      return new DetailedRoute { Status = PathStatuses.Blocked };
                   }
                   Utilities.Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose, 220, "FindRoute: Last Hope attempt#" + backTracking);
                }
                #endregion
             }
             // The next pass continues from where this path ended, heading towards the destination
             // again.
             startingDirection = IPL_AutoRoute_Direction(bestPath.End.Address, endPoint.Address);
             fcp = bestPath.End;
          }

          Utilities.Tracer.AutoRouteTrace.TraceEvent(TraceEventType.Verbose, 220, "FindRoute: Route Attempt Count exceeded giving up");
          return new DetailedRoute { Status = PathStatuses.Blocked };
       }
       #endregion IPL_AutoRoute Helpers

       #endregion IPL_AutoRoute
       #endregion IPL_ProcessLine routines


     
      #endregion Methods 
   }
   #endregion FrmFlowChartEditor
}
