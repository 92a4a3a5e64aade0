/*
 * Geometry and lookup helpers for a grid-based flow chart editor. Every cell carries a
 * three-by-three lattice of anchors, plus extra block anchors used where a block occupies the
 * cell. The band predicates and SubRow/SubCol classify anchors by lattice row and column;
 * MeasureDistance and AdjacentAnchor build on that to measure and walk orthogonal routes, and
 * StraightLine chains AdjacentAnchor steps into unit Segments between two points. AnchorAt,
 * GetMouseSegments and its two helpers turn a pointer position or hovered piece into Segments
 * stored in one cell, while RemoveDoubleBacks tidies a list of Directions in place. The remaining
 * methods measure text and map block types to resource strings; the class keeps no fields of its
 * own.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using NanoProject.Blocks;

namespace NanoProject.UI.LogicEditor
{
    public static class FCEUtil
    {
        /// <summary>
        /// True only when the point's anchor is one of the three bottom-band anchors and its row
        /// equals the cell's row; the column is not compared, so a point in another column of the
        /// same row also passes. OnTheTop works the same way, while OnTheLeft and OnTheRight
        /// compare the column instead of the row.
        /// </summary>
        public static bool OnTheBottom(SegmentPoint segmentPoint, Cell cell)
        {
            return (OnTheBottom(segmentPoint.Anchor) && segmentPoint.Address.Row == cell.Address.Row);
        }
        public static bool OnTheTop(SegmentPoint segmentPoint, Cell cell)
        {
            return (OnTheTop(segmentPoint.Anchor) && segmentPoint.Address.Row == cell.Address.Row);
        }
        public static bool OnTheLeft(SegmentPoint segmentPoint, Cell cell)
        {
            return (OnTheLeft(segmentPoint.Anchor) && segmentPoint.Address.Col == cell.Address.Col);
        }
        public static bool OnTheRight(SegmentPoint segmentPoint, Cell cell)
        {
            return (OnTheRight(segmentPoint.Anchor) && segmentPoint.Address.Col == cell.Address.Col);
        }

        /// <summary>
        /// Bottom band of the lattice: the three Bottom* anchors only. Block anchors are not
        /// counted, so BlockBottom gives false here even though SubRow places it in row 2.
        /// </summary>
        public static bool OnTheBottom(Anchors TargetAnchor)
        {
            return (TargetAnchor == Anchors.BottomLeft ||
                    TargetAnchor == Anchors.BottomCenter ||
                    TargetAnchor == Anchors.BottomRight);
        }
        public static bool OnTheTop(Anchors TargetAnchor)
        {
            return (TargetAnchor == Anchors.TopLeft ||
                    TargetAnchor == Anchors.TopCenter ||
                    TargetAnchor == Anchors.TopRight);
        }
        public static bool OnTheLeft(Anchors TargetAnchor)
        {
            return (TargetAnchor == Anchors.TopLeft ||
                    TargetAnchor == Anchors.Left ||
                    TargetAnchor == Anchors.BottomLeft);
        }
        public static bool OnTheRight(Anchors TargetAnchor)
        {
            return (TargetAnchor == Anchors.TopRight ||
                    TargetAnchor == Anchors.Right ||
                    TargetAnchor == Anchors.BottomRight);
        }
        /// <summary>
        /// Middle row of the lattice (sub-row 1). BlockRightSide counts as middle row, but
        /// BlockLeftSide and BlockTop do not, although SubRow gives all three the value 1.
        /// </summary>
        public static bool OnTheHorizontalCenter(Anchors TargetAnchor)
        {
            return (TargetAnchor == Anchors.Left ||
                    TargetAnchor == Anchors.Center ||
                    TargetAnchor == Anchors.Right ||
                    TargetAnchor == Anchors.BlockRightSide);
        }
        /// <summary>
        /// Middle column of the lattice (sub-column 1), extended with the vertical block anchors
        /// BlockTop and BlockBottom. The side block anchors are not included, even though SubCol
        /// maps them to 1.
        /// </summary>
        public static bool OnTheVerticalCenter(Anchors TargetAnchor)
        {
            return (TargetAnchor == Anchors.TopCenter ||
                    TargetAnchor == Anchors.Center ||
                    TargetAnchor == Anchors.BottomCenter ||
                    TargetAnchor == Anchors.BlockTop ||
                    TargetAnchor == Anchors.BlockBottom);
        }

        /// <summary>
        /// Compares bands only, not cell addresses: TopLeft and TopRight are in the same row
        /// whichever cells they belong to. An anchor that falls in none of the three bands, such as
        /// None, makes the result false.
        /// </summary>
        public static bool InSameRow(Anchors startAnchor, Anchors endAnchor)
        {
            return ((OnTheTop(startAnchor) && OnTheTop(endAnchor)) ||
                    (OnTheHorizontalCenter(startAnchor) && OnTheHorizontalCenter(endAnchor)) ||
                    (OnTheBottom(startAnchor) && OnTheBottom(endAnchor)));
        }
        /// <summary>
        /// Column counterpart of InSameRow, using the left, middle-column and right bands defined
        /// above.
        /// </summary>
        public static bool InSameCol(Anchors startAnchor, Anchors endAnchor)
        {
            return ((OnTheLeft(startAnchor) && OnTheLeft(endAnchor)) ||
                    (OnTheVerticalCenter(startAnchor) && OnTheVerticalCenter(endAnchor)) ||
                    (OnTheRight(startAnchor) && OnTheRight(endAnchor)));
        }
        /// <summary>
        /// True when either endpoint of the segment sits on the cell Center anchor.
        /// </summary>
        public static bool GoesThroughCenter(Segment segment)
        {
            return (segment.Start.Anchor == Anchors.Center ||
                    segment.End.Anchor == Anchors.Center);
        }
        /// <summary>
        /// Requires both endpoints in one cell (addresses compare equal) and both on the top band.
        /// A segment from TopLeft to TopCenter of the same cell qualifies; one that ends in another
        /// cell does not. InBottomRow mirrors this for the bottom band.
        /// </summary>
        public static bool InTopRow(Segment segment)
        {
            return (segment.Start.Address == segment.End.Address &&
                      OnTheTop(segment.Start.Anchor) && OnTheTop(segment.End.Anchor));
        }
        public static bool InBottomRow(Segment segment)
        {
            return (segment.Start.Address == segment.End.Address &&
                      OnTheBottom(segment.Start.Anchor) && OnTheBottom(segment.End.Anchor));
        }

        /// <summary>
        /// Maps an anchor to its lattice row inside the cell: 0 is top, 1 is middle and 2 is
        /// bottom, with each block anchor placed in one of these rows. Unlisted anchors, None
        /// included, give -1 rather than throwing, unlike SubCol.
        /// </summary>
        public static int SubRow(Anchors anchor)
        {
            switch (anchor)
            {
                case Anchors.TopLeft:
                case Anchors.TopCenter:
                case Anchors.TopRight:
                    return 0;
                case Anchors.Left:
                case Anchors.Center:
                case Anchors.Right:
                case Anchors.BlockTop:
                case Anchors.BlockRightSide:
                case Anchors.BlockLeftSide:
                    return 1;
                case Anchors.BottomLeft:
                case Anchors.BottomCenter:
                case Anchors.BottomRight:
                case Anchors.BlockRightBottomSide:
                case Anchors.BlockBottom:
                    return 2;

                default:
                    return -1;
            }
        }
        /// <summary>
        /// Lattice column inside the cell: 0 is left, 1 is center and 2 is right, with every block
        /// anchor counted as center. Any unlisted anchor, None included, throws, so callers must
        /// filter out None first, as MeasureDistance does.
        /// </summary>
        public static int SubCol(Anchors anchor)
        {
            switch (anchor)
            {
                case Anchors.TopLeft:
                case Anchors.Left:
                case Anchors.BottomLeft:
                    return 0;
                case Anchors.TopCenter:
                case Anchors.Center:
                case Anchors.BottomCenter:
                case Anchors.BlockTop:
                case Anchors.BlockBottom:
                case Anchors.BlockRightBottomSide:
                case Anchors.BlockRightSide:
                case Anchors.BlockLeftSide:
                    return 1;
                case Anchors.TopRight:
                case Anchors.Right:
                case Anchors.BottomRight:
                    return 2;
                default:
                    throw new System.Exception("FC.SubCol: Invalid anchor!");
            }
        }
        /// <summary>
        /// Follows the root cell link, if any, from a given root cell.
        /// </summary>
        /// <param name="cells">The collection of flow chart cells to search.</param>
        /// <param name="cellAddress">Address of the starting cell.</param>
        /// <returns>A cell address.</returns>
        public static BlockAddress GetRootCellAddress(Cells cells, BlockAddress cellAddress)
        {
            // The given address is returned when there is nothing to follow: the cell is empty, it
            // has no block, or it is itself the block's root. Otherwise the block's RootCell
            // supplies the address. Both branches construct a new BlockAddress rather than
            // returning the stored one.
            if (cells[cellAddress] == null || cells[cellAddress].Block == null || cells[cellAddress].IsRootCell)
            {
                return new BlockAddress(cellAddress);
            }
            return new BlockAddress(cells[cellAddress].RootCell.Address);
        }
        /// <summary>
        /// Returns the last cell occupied by the block at the specified cell.
        /// </summary>
        /// <param name="cells">The cells referenced in this flow chart.</param>
        /// <param name="cellAddress">The cell in the block to search.</param>
        /// <returns>A cell address.</returns>
        public static BlockAddress GetLastCellAddress(Cells cells, BlockAddress cellAddress)
        {
            if (cells[cellAddress] == null || cells[cellAddress].Block == null)
            {
                return new BlockAddress(cellAddress);
            }
            // Blocks are measured downward from their root: the last cell is the root row plus
            // Height - 1, in the same column. For a block rooted at row 4, column 2 with Height 3,
            // any of its cells yields row 6, column 2. A cell without a block returns its own
            // address.
            BlockAddress firstAddress = GetRootCellAddress(cells, cellAddress);
            BlockAddress lastAddress = new BlockAddress(firstAddress);
            lastAddress.Row += cells[firstAddress].Block.Height - 1;
            return lastAddress;
        }

        public static Measurement MeasureDistance(BlockAddress startAddress, Anchors startAnchor, BlockAddress endAddress, Anchors endAnchor)
        {
            // Starts as NullRoute and is returned as such when the two points share neither a step
            // row nor a step column.
            Measurement measurement = Measurement.NullRoute;

            // None has no lattice position (SubCol would throw on it), so either end being None
            // means there is no route.
            if (startAnchor == Anchors.None || endAnchor == Anchors.None)
            {
                return Measurement.NullRoute;
            }

            if(startAddress==endAddress)
            {
                // Within one cell, BottomCenter (sub-row 2, sub-column 1) and BlockTop or
                // BlockLeftSide (both sub-row 1, sub-column 1) would otherwise measure as a
                // one-segment Up route; these two pairs are reported as no route instead.
                if (startAnchor == Anchors.BottomCenter && endAnchor == Anchors.BlockTop) 
                {
                    return Measurement.NullRoute;
                }
                if (startAnchor == Anchors.BottomCenter && endAnchor == Anchors.BlockLeftSide) 
                {
                    return Measurement.NullRoute;
                }
            }

            // Each cell spans three lattice steps per axis, so positions become global step
            // coordinates. Example: row 2 BottomCenter gives 3*2+2 = 8 and row 3 TopCenter gives
            // 3*3+0 = 9. Both lie at column 1, giving 3*1+1 = 4, so the result is 1 segment Down.
            int startRow = 3 * startAddress.Row + SubRow(startAnchor);
            int startCol = 3 * startAddress.Col + SubCol(startAnchor);
            int endRow = 3 * endAddress.Row + SubRow(endAnchor);
            int endCol = 3 * endAddress.Col + SubCol(endAnchor);

            // Are they in the same column?
            if (startCol == endCol)
            {
                // When the rows are equal too, the points coincide: Segments is 0 and no Direction
                // is assigned, so the Direction stays whatever NullRoute holds.
                measurement.Segments = Math.Abs(endRow - startRow);
                if (startRow < endRow)
                {
                    measurement.Direction = Directions.Down;
                }
                else if (startRow > endRow)
                {
                    measurement.Direction = Directions.Up;
                }
            }
            // Are they in the same row?
            else if (startRow == endRow)
            {
                measurement.Segments = Math.Abs(endCol - startCol);
                if (startCol < endCol)
                {
                    measurement.Direction = Directions.Right;
                }
                else if (startCol > endCol)
                {
                    measurement.Direction = Directions.Left;
                }
            }
            // no orthogonal route, return null route

            return measurement;
        }

        /// <summary>
        /// None and any other value map to None.
        /// </summary>
        /// <summary>
        /// The anchor within reach of a point of a cell, in unzoomed cell units: a block's
        /// connection anchors when the cell holds a block, else the nine lattice anchors; None
        /// anywhere else.
        /// </summary>
        public static Anchors AnchorAt(PointF point, bool occupied)
        {
            // The hit test is a square of half-width reach around each anchor point, not a circle.
            // A point 15 to the right of and 18 below an anchor matches; one more than 20 away on
            // either axis does not.
            const float reach = 20;
            // A cell with a block offers only the block's connection anchors. Where two anchors'
            // squares overlap, the first candidate in array order is returned, so the order of
            // these lists matters.
            Anchors[] candidates = occupied
                ? new Anchors[] { Anchors.BottomCenter, Anchors.BlockRightSide, Anchors.BlockRightBottomSide, Anchors.BlockTop, Anchors.BlockLeftSide }
                : new Anchors[] { Anchors.TopCenter, Anchors.TopLeft, Anchors.Left, Anchors.BottomLeft, Anchors.BottomCenter,
                                  Anchors.BottomRight, Anchors.Right, Anchors.TopRight, Anchors.Center };
            foreach (Anchors anchor in candidates)
            {
                // AnchorPoints is indexed by the anchor's integer value to get its reference
                // point.
                PointF p = DrawingMetrics.AnchorPoints[(int)anchor];
                if (Math.Abs(p.X - point.X) <= reach && Math.Abs(p.Y - point.Y) <= reach)
                    return anchor;
            }
            return Anchors.None;
        }

        /// <summary>
        /// Swaps Up with Down and Left with Right; RemoveDoubleBacks inlines the same mapping.
        /// </summary>
        public static Directions ReverseDirection(Directions Direction)
        {
            switch (Direction)
            {
                case Directions.Up:
                    return Directions.Down;
                case Directions.Down:
                    return Directions.Up;
                case Directions.Left:
                    return Directions.Right;
                case Directions.Right:
                    return Directions.Left;
                default:
                    return Directions.None;
            }
        }
        /// <summary>
        /// Removes, in place, every pair of consecutive steps that go out and straight back,
        /// repeating until no such pair remains. With SkipFirst, the first step is protected.
        /// </summary>
        public static void RemoveDoubleBacks(List<Directions> Route, bool SkipFirst)
        {
            bool Finished;
            do
            {
                // Fewer than two steps cannot hold a double-back. This check also ends the loop
                // once removals have emptied or nearly emptied the list.
                if (Route.Count < 2)
                {
                    return;
                }
                Finished = true;
                Directions cur = Route[0];
                Directions reversed = Directions.None;
                for (int i = 1; i < Route.Count; i++)
                {
                    // With SkipFirst, the pair Route[0]/Route[1] is never tested. Because removal
                    // starts at index i-1 with i at least 2, Route[0] is never removed: [Right,
                    // Up, Down, Left] stops at [Right, Left].
                    if (i == 1 && SkipFirst == true)
                    {
                        cur = Route[i];
                    }
                    else
                    {
                        switch (Route[i])
                        {
                            case Directions.Up:
                                reversed = Directions.Down;
                                break;
                            case Directions.Down:
                                reversed = Directions.Up;
                                break;
                            case Directions.Left:
                                reversed = Directions.Right;
                                break;
                            case Directions.Right:
                                reversed = Directions.Left;
                                break;
                        }
                        if (cur == reversed)
                        {
                            // Drops the previous step and this step, then restarts the scan from
                            // the beginning, because the removal can bring two more opposite steps
                            // side by side. Without SkipFirst, [Right, Up, Down, Left] becomes
                            // [Right, Left] and then [].
                            Route.RemoveRange(i - 1, 2);
                            Finished = false;
                        }
                        // cur advances only while nothing was removed; after a removal Route[i]
                        // may lie past the end of the shortened list.
                        if (Finished)
                        {
                            cur = Route[i];
                        }
                        if (!Finished)
                        {
                            break;
                        }
                    }
                }
            } while (!Finished);

        }
        /// <summary>
        /// A hovered segment takes priority: the anchor lookup runs only when the segment lookup
        /// finds nothing in the cell.
        /// </summary>
        public static List<Segment> GetMouseSegments(Cells cells, MouseSegments mouseSegment, Anchors mouseAnchor, BlockAddress address)
        {
            List<Segment> mouseSegments = MouseSegment_Segments(cells, mouseSegment, address);
            if (mouseSegments.Count <= 0)
            {
                mouseSegments = MouseAnchor_Segments(cells, mouseAnchor, address);
            }
            return mouseSegments;
        }
        /// <summary>
        /// Collects the cell's segments that start at the hovered anchor in this same cell; a
        /// segment that only ends there is not returned. BottomRight, the block anchors and None
        /// fall outside the case list and give an empty list.
        /// </summary>
        public static List<Segment> MouseAnchor_Segments(Cells cells, Anchors mouseAnchor, BlockAddress address)
        {
            List<Segment> Segments = new List<Segment>();
            switch (mouseAnchor)
            {
                case Anchors.TopLeft:
                case Anchors.Left:
                case Anchors.BottomLeft:
                case Anchors.Center:
                case Anchors.BottomCenter:
                case Anchors.Right:
                case Anchors.TopRight:
                case Anchors.TopCenter:
                    // cells[address] is dereferenced here, so for the listed anchors the cell must
                    // exist.
                    foreach (Segment mySegment in cells[address].Segments)
                    {
                        if (mySegment.Start.Anchor == mouseAnchor &&
                            mySegment.Start.Address == address)
                        {
                            Segments.Add(mySegment);
                        }
                    }
                    break;
            }

            return Segments;
        }
        /// <summary>
        /// Returns the segments of the cell at address whose endpoints match the hovered piece.
        /// Most modes accept the two anchors in either order and do not check addresses; the
        /// exceptions are noted at their cases. cells[address] must not be null.
        /// </summary>
        public static List<Segment> MouseSegment_Segments(Cells cells, MouseSegments mouseSegment, BlockAddress address)
        {
            List<Segment> Segments = new List<Segment>();
            foreach (Segment mySegment in cells[address].Segments)
            {
                switch (mouseSegment)
                {
                    case MouseSegments.TopLeft_TopCenter:
                        if ((mySegment.Start.Anchor == Anchors.TopLeft &&
                            mySegment.End.Anchor == Anchors.TopCenter) ||
                            (mySegment.End.Anchor == Anchors.TopLeft &&
                            mySegment.Start.Anchor == Anchors.TopCenter))
                        {
                            Segments.Add(mySegment);
                        }
                        break;
                    case MouseSegments.TopCenter_TopRight:
                        if ((mySegment.Start.Anchor == Anchors.TopCenter &&
                            mySegment.End.Anchor == Anchors.TopRight) ||
                            (mySegment.End.Anchor == Anchors.TopCenter &&
                            mySegment.Start.Anchor == Anchors.TopRight))
                        {
                            Segments.Add(mySegment);
                        }
                        break;
                    case MouseSegments.Left_Center:
                        if ((mySegment.Start.Anchor == Anchors.Left &&
                            mySegment.End.Anchor == Anchors.Center) ||
                            (mySegment.End.Anchor == Anchors.Left &&
                            mySegment.Start.Anchor == Anchors.Center))
                        {
                            Segments.Add(mySegment);
                        }
                        break;
                    case MouseSegments.Center_Right:
                        if ((mySegment.Start.Anchor == Anchors.Center &&
                            mySegment.End.Anchor == Anchors.Right) ||
                            (mySegment.End.Anchor == Anchors.Center &&
                            mySegment.Start.Anchor == Anchors.Right))
                        {
                            Segments.Add(mySegment);
                        }
                        break;
                    case MouseSegments.BottomLeft_BottomCenter:
                        if ((mySegment.Start.Anchor == Anchors.BottomLeft &&
                            mySegment.End.Anchor == Anchors.BottomCenter) ||
                            (mySegment.End.Anchor == Anchors.BottomLeft &&
                            mySegment.Start.Anchor == Anchors.BottomCenter))
                        {
                            Segments.Add(mySegment);
                        }
                        break;
                    case MouseSegments.BottomCenter_BottomRight:
                        if ((mySegment.Start.Anchor == Anchors.BottomCenter &&
                            mySegment.End.Anchor == Anchors.BottomRight) ||
                            (mySegment.End.Anchor == Anchors.BottomCenter &&
                            mySegment.Start.Anchor == Anchors.BottomRight))
                        {
                            Segments.Add(mySegment);
                        }
                        break;

                    case MouseSegments.TopLeft_Left:
                        // startpoint.anchor = TopLeft and endpoint.anchor = Left or are they reversed?
                        if ((mySegment.Start.Anchor == Anchors.TopLeft &&
                            mySegment.End.Anchor == Anchors.Left) ||
                            (mySegment.End.Anchor == Anchors.TopLeft &&
                            mySegment.Start.Anchor == Anchors.Left))
                        {
                            Segments.Add(mySegment);
                        }
                        break;
                    case MouseSegments.Left_BottomLeft:
                        if ((mySegment.Start.Anchor == Anchors.Left &&
                            mySegment.End.Anchor == Anchors.BottomLeft) ||
                            (mySegment.End.Anchor == Anchors.Left &&
                            mySegment.Start.Anchor == Anchors.BottomLeft))
                        {
                            Segments.Add(mySegment);
                        }
                        break;
                    case MouseSegments.TopCenter_Center:
                        if ((mySegment.Start.Anchor == Anchors.TopCenter &&
                            mySegment.End.Anchor == Anchors.Center) ||
                            (mySegment.End.Anchor == Anchors.TopCenter &&
                            mySegment.Start.Anchor == Anchors.Center))
                        {
                            Segments.Add(mySegment);
                        }
                        break;
                    case MouseSegments.Center_BottomCenter:
                        if ((mySegment.Start.Anchor == Anchors.Center &&
                            mySegment.End.Anchor == Anchors.BottomCenter) ||
                            (mySegment.End.Anchor == Anchors.Center &&
                            mySegment.Start.Anchor == Anchors.BottomCenter))
                        {
                            Segments.Add(mySegment);
                        }
                        break;
                    case MouseSegments.TopRight_Right:
                        if ((mySegment.Start.Anchor == Anchors.TopRight &&
                            mySegment.End.Anchor == Anchors.Right) ||
                            (mySegment.End.Anchor == Anchors.TopRight &&
                            mySegment.Start.Anchor == Anchors.Right))
                        {
                            Segments.Add(mySegment);
                        }
                        break;
                    case MouseSegments.Right_BottomRight:
                        if ((mySegment.Start.Anchor == Anchors.Right &&
                            mySegment.End.Anchor == Anchors.BottomRight) ||
                            (mySegment.End.Anchor == Anchors.Right &&
                            mySegment.Start.Anchor == Anchors.BottomRight))
                        {
                            Segments.Add(mySegment);
                        }
                        break;
                    case MouseSegments.BlockBottom_Bottom:
                        // A BottomCenter–TopCenter pair is the step between vertically adjacent
                        // cells (see AdjacentAnchor). The address test keeps only segments whose
                        // Start lies in this cell.
                        if ((mySegment.Start.Anchor == Anchors.BottomCenter && mySegment.End.Anchor == Anchors.TopCenter) ||
                            (mySegment.End.Anchor == Anchors.BottomCenter &&
                            mySegment.Start.Anchor == Anchors.TopCenter))
                        {
                            if (mySegment.Start.Address.Row == address.Row && mySegment.Start.Address.Col == address.Col)
                            {
                                Segments.Add(mySegment);
                            }
                        }
                        break;
                    case MouseSegments.BlockTop_Top:
                         if ((mySegment.Start.Anchor == Anchors.TopCenter && 
                             mySegment.End.Anchor == Anchors.BlockTop)  ||
                            (mySegment.End.Anchor == Anchors.TopCenter &&
                            mySegment.Start.Anchor == Anchors.BlockTop))
                        {
                            Segments.Add(mySegment);
                        }
                        break;
                    // Only the order BlockRightSide to Right is accepted, not the reverse.
                    case MouseSegments.BlockRightSide_Right:
                        if ((mySegment.Start.Anchor == Anchors.BlockRightSide &&
                            mySegment.End.Anchor == Anchors.Right) )
                        {
                            Segments.Add(mySegment);
                        }
                        break;
                    // At most one loop-back segment is returned, because the first one found ends
                    // the search.
                    case MouseSegments.LoopBack:
                        if(mySegment.Type == LineTypes.LoopBack)
                        {
                            Segments.Add(mySegment);
                            return Segments;
                        }
                        break;
                }
            }
            return Segments;
        }
        /// <summary>
        /// Appends one unit Segment per lattice step, walking from the start point in Direction
        /// until the walk reaches EndAddress at EndAnchor. Every segment carries the given Type,
        /// Direction and ConnectorNumber.
        /// </summary>
        public static void StraightLine(int ConnectorNumber, Cells cells, List<Segment> SegmentList, Directions Direction, LineTypes Type, BlockAddress StartAddress, Anchors StartAnchor, BlockAddress EndAddress, Anchors EndAnchor)
        {
            Anchors startAnchor = StartAnchor;
            Anchors localEndAnchor = Anchors.None;
            // Working address, advanced in place as the walk crosses cells; it is built from the
            // row and column, so the caller's StartAddress is left untouched.
            BlockAddress startAddress = new BlockAddress(StartAddress.Row, StartAddress.Col);

            // Do-while: at least one segment is appended before the end test. The walk stops only
            // at the exact end address and anchor; an end point off the line keeps it going until
            // GetCell returns null or AdjacentAnchor throws. Example, moving Down in empty cells
            // from (2,0) TopCenter to (3,0) TopCenter: TopCenter→Center, Center→BottomCenter, then
            // BottomCenter→(3,0) TopCenter, giving three segments.
            do
            {
                // A null cell stops the walk with an exception before this step's segment is
                // added. Points take their address from the returned cell object, not from the
                // working copy.
                Cell tempCell = cells.GetCell(startAddress.Row, startAddress.Col);
                if (tempCell == null)
                    throw new Exception("FCEUtil.StraightLine: Internal Error - Tried to expand flowchart beyond product limits.");
                SegmentPoint startSegmentPoint = new SegmentPoint(false, false, startAnchor,tempCell.Address);
                // This stepping uses Occupied false only to learn which edge the step lands on.
                // Landing on the opposite edge means the step left the cell, so the address moves
                // one cell in Direction.
                localEndAnchor = AdjacentAnchor(startAnchor, Direction, false);

                // Up from a top-band anchor lands on a bottom-band anchor of the cell above, so
                // the row decreases. The other three directions test their own opposite edge the
                // same way.
                if (Direction == Directions.Up)
                {
                    if (localEndAnchor == Anchors.BottomLeft ||
                        localEndAnchor == Anchors.BottomCenter ||
                        localEndAnchor == Anchors.BottomRight)
                    {
                        startAddress.Row--;
                    }
                }
                if (Direction == Directions.Down)
                {
                    if (localEndAnchor == Anchors.TopLeft ||
                        localEndAnchor == Anchors.TopCenter ||
                        localEndAnchor == Anchors.TopRight)
                    {
                        startAddress.Row++;
                    }
                }
                if (Direction == Directions.Left)
                {
                    if (localEndAnchor == Anchors.TopRight ||
                        localEndAnchor == Anchors.Right ||
                        localEndAnchor == Anchors.BottomRight)
                    {
                        startAddress.Col--;
                    }
                }
                if (Direction == Directions.Right)
                {
                    if (localEndAnchor == Anchors.TopLeft ||
                        localEndAnchor == Anchors.Left ||
                        localEndAnchor == Anchors.BottomLeft)
                    {
                        startAddress.Col++;
                    }
                }
                // The real next anchor is computed again from the original anchor, now knowing
                // whether the possibly new cell holds a block. Entering a block therefore yields
                // BlockTop (Down from TopCenter) or BlockRightSide (Left from Right) instead of
                // Center.
                startAnchor = AdjacentAnchor(startAnchor, Direction, (cells[startAddress.Row, startAddress.Col] != null && cells[startAddress.Row, startAddress.Col].Block != null));
                tempCell = cells.GetCell(startAddress.Row, startAddress.Col);
                if (tempCell == null)
                    throw new Exception("FCEUtil.StraightLine: Internal Error - Tried to expand flowchart beyond product limits.");
                SegmentPoint endSegmentPoint = new SegmentPoint(false, false, startAnchor, tempCell.Address);
                SegmentList.Add(new Segment(startSegmentPoint, endSegmentPoint, Type, Direction, ConnectorNumber));

            } while (!(startAddress.Row == EndAddress.Row && startAddress.Col == EndAddress.Col) || startAnchor != EndAnchor);
        }

        /// <summary>
        /// Next anchor one lattice step in Direction. Inside a cell, the step moves to the
        /// neighbouring lattice anchor; past an edge, it returns the anchor on the opposite edge,
        /// which belongs to the neighbouring cell (Right from TopRight gives TopLeft), and the
        /// caller changes the address. Occupied substitutes a block anchor on the two approaches
        /// into a block; every unlisted anchor or direction, None included, throws.
        /// </summary>
        public static Anchors AdjacentAnchor(Anchors Anchor, Directions Direction, bool Occupied)
        {
            switch (Direction)
            {
                case Directions.Left:
                    switch (Anchor)
                    {
                        case Anchors.TopLeft:
                            return Anchors.TopRight;
                        case Anchors.Left:
                            return Anchors.Right;
                        case Anchors.BottomLeft:
                            return Anchors.BottomRight;
                        case Anchors.TopCenter:
                            return Anchors.TopLeft;
                        case Anchors.Center:
                            return Anchors.Left;
                        case Anchors.BottomCenter:
                            return Anchors.BottomLeft;
                        case Anchors.TopRight:
                            return Anchors.TopCenter;
                        case Anchors.Right:
                            return (Occupied ? Anchors.BlockRightSide : Anchors.Center);
                        case Anchors.BottomRight:
                            return Anchors.BottomCenter;
                        // Leaving BlockRightSide to the left continues to the cell's Center.
                        case Anchors.BlockRightSide:
                            return Anchors.Center;
                        default:
                            throw new System.Exception("FrmFlowChartEditor.AdjacentAnchor: Invalid Anchor passed");
                    }
                case Directions.Right:
                    switch (Anchor)
                    {
                        case Anchors.TopLeft:
                            return Anchors.TopCenter;
                        case Anchors.Left:
                            return Anchors.Center;
                        case Anchors.BottomLeft:
                            return Anchors.BottomCenter;
                        case Anchors.TopCenter:
                            return Anchors.TopRight;
                        case Anchors.Center:
                            return Anchors.Right;
                        case Anchors.BottomCenter:
                            return Anchors.BottomRight;
                        case Anchors.TopRight:
                            return Anchors.TopLeft;
                        case Anchors.Right:
                            return Anchors.Left;
                        case Anchors.BottomRight:
                            return Anchors.BottomLeft;
                        default:
                            throw new System.Exception("FrmFlowChartEditor.AdjacentAnchor: Invalid Anchor passed");

                    }
                case Directions.Up:
                    switch (Anchor)
                    {
                        case Anchors.TopLeft:
                            return Anchors.BottomLeft;
                        case Anchors.Left:
                            return Anchors.TopLeft;
                        case Anchors.BottomLeft:
                            return Anchors.Left;
                        case Anchors.TopCenter:
                            return Anchors.BottomCenter;
                        case Anchors.Center:
                            return Anchors.TopCenter;
                        case Anchors.BottomCenter:
                            return Anchors.Center;
                        case Anchors.TopRight:
                            return Anchors.BottomRight;
                        case Anchors.Right:
                            return Anchors.TopRight;
                        case Anchors.BottomRight:
                            return Anchors.Right;
                        default:
                            throw new System.Exception("FrmFlowChartEditor.AdjacentAnchor: Invalid Anchor passed");

                    }
                case Directions.Down:
                    switch (Anchor)
                    {
                        case Anchors.TopLeft:
                            return Anchors.Left;
                        case Anchors.Left:
                            return Anchors.BottomLeft;
                        case Anchors.BottomLeft:
                            return Anchors.TopLeft;
                        case Anchors.TopCenter:
                            return (Occupied ? Anchors.BlockTop : Anchors.Center);
                        case Anchors.Center:
                            return Anchors.BottomCenter;
                        case Anchors.BottomCenter:
                            return Anchors.TopCenter;
                        case Anchors.TopRight:
                            return Anchors.Right;
                        case Anchors.Right:
                            return Anchors.BottomRight;
                        case Anchors.BottomRight:
                            return Anchors.TopRight;
                        // BlockTop continues Down to Center; Down is the only direction that
                        // accepts it.
                        case Anchors.BlockTop:
							return Anchors.Center;
                        default:
                            throw new System.Exception("FrmFlowChartEditor.AdjacentAnchor: Invalid Anchor passed");
                    }
                default:
                    throw new System.Exception("FrmFlowChartEditor.AdjacentAnchor: Invalid Anchor passed");
            }
        }

        /// <summary>
        /// Returns the mean size of one letter in this font under the given zoom, measured on a
        /// Graphics created for the flow chart window.
        /// </summary>
        public static SizeF AverageCharacterSize(Font font, System.IntPtr FlowChartHwnd, float ZoomX, float ZoomY)
        {
            string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
            SizeF size = new SizeF();

            // The Graphics is disposed after measuring, and the zoom is applied as a scale
            // transform before any text is measured.
            using (Graphics g = Graphics.FromHwnd(FlowChartHwnd))
            {
                g.ScaleTransform(ZoomX, ZoomY);
                // 52 is the length of Alphabet. Each letter is measured on its own, and width and
                // height are summed separately before both are divided by 52.
                for (int i = 0; i < 52; i++)
                {
                    SizeF charSize = g.MeasureString(Alphabet.Substring(i, 1), font);
                    size.Width += charSize.Width;
                    size.Height += charSize.Height;
                }
            }
            return new SizeF(size.Width / 52.0f, size.Height / 52.0f);
        }

        /// <summary>
        /// Types without a case, Math among them, give string.Empty.
        /// </summary>
        public static string BlockTitle(BlockTypes BlockType)
        {
            switch (BlockType)
            {
                case BlockTypes.Compare:
                    return Resources.Resources.BlockTitle_Compare;
                case BlockTypes.Control:
                    return Resources.Resources.BlockTitle_Control;
                case BlockTypes.Decision:
                    return Resources.Resources.BlockTitle_Decision;
                case BlockTypes.Enable:
                    return Resources.Resources.BlockTitle_Enable;
                case BlockTypes.Message:
                    return Resources.Resources.BlockTitle_Message;
                case BlockTypes.Move:
                    return Resources.Resources.BlockTitle_Move;
                case BlockTypes.Wait:
                    return Resources.Resources.BlockTitle_Wait;
                case BlockTypes.NoOp:
                    return Resources.Resources.BlockTitle_NoOp;
                case BlockTypes.RungEnd:
                    return Resources.Resources.BlockTitle_RungEnd;

                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Unlike BlockTitle, this also covers Math; any other unlisted type gives string.Empty.
        /// </summary>
        public static string BlockName(BlockTypes BlockType)
        {
            switch (BlockType)
            {
                case BlockTypes.Compare:
                    return Resources.Resources.BlockName_Compare ;
                case BlockTypes.Control:
                    return Resources.Resources.BlockName_Control;
                case BlockTypes.Decision:
                    return Resources.Resources.BlockName_Decision;
                case BlockTypes.Enable:
                    return Resources.Resources.BlockName_Enable;
                case BlockTypes.Math:
                    return Resources.Resources.BlockName_Math;
                case BlockTypes.Message:
                    return Resources.Resources.BlockName_Message;
                case BlockTypes.Move:
                    return Resources.Resources.BlockName_Move;
                case BlockTypes.Wait:
                    return Resources.Resources.BlockName_Wait;
                case BlockTypes.NoOp:
                    return Resources.Resources.BlockName_NoOp;
                case BlockTypes.RungEnd:
                    return Resources.Resources.BlockName_RungEnd;
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Ladder element names: Control takes the Coil name, Decision the Contact name and NoOp
        /// the Horiz name. Enable, Wait and Math have no case and give string.Empty.
        /// </summary>
        public static string LadderElementName(BlockTypes BlockType)
        {
            switch (BlockType)
            {
                case BlockTypes.Compare:
                    return Resources.Resources.BlockName_Compare;
                case BlockTypes.Control:
                    return Resources.Resources.BlockName_Coil;
                case BlockTypes.Decision:
                    return Resources.Resources.BlockName_Contact;
                case BlockTypes.Message:
                    return Resources.Resources.BlockName_Message;
                case BlockTypes.Move:
                    return Resources.Resources.BlockName_Move;
                case BlockTypes.NoOp:
                    return Resources.Resources.BlockName_Horiz;
                case BlockTypes.RungEnd:
                    return Resources.Resources.BlockName_RungEnd;
                default:
                    return string.Empty;
            }
        }
    }
}
