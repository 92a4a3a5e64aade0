/*
 * Builds a single shared, ordered table that pairs each wire-route descriptor with a list of unit
 * Up, Down, Left and Right steps. The descriptor holds a route code, start anchor, end anchor,
 * destination cell direction and priority. The static constructor fills AdjacentRoutes before any
 * member is used. It first tries to load rows from an XML file at a fixed path, and appends the
 * hard-coded tables only when that load does not complete. DumpRoutes writes the current table
 * back to the same path in the letter format the loader parses, and ValidateRoutes traces every
 * step list on a grid of sub-squares and counts routes that break its rules.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace NanoProject.UI.AutoRouteNS
{
    /// <summary>
    /// This is the class that implements the auto routing of wires.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Each constructed route leaves the source block and terminates
    /// at the destination block.
    /// </para>
    /// <para>
    /// There is a collection of routes for all possible start and end
    /// situations. Each route has an associated priority.
    /// </para>
    /// </remarks>
    static class AutoRoute
    {
        /// <summary>
        /// An ordered list of auto route descriptors.
        /// </summary>
        /// <remarks>
        /// The global data is initialized once by the static constructor.
        /// </remarks>
        public static List<KeyValuePair<RouteDescriptor, RouteList>> AdjacentRoutes;

        // Static constructor --- initialize the static list of routes.

        static AutoRoute()
        {
            // The data set instance created here only carries the XML rows while GenerateRoutes
            // runs; the constructor keeps no reference to it, and DumpRoutes builds its own
            // instance.
            AdjacentCellAutoroutes t = new AdjacentCellAutoroutes();
            // The list must exist before any route is added, because the XML loader and every
            // built-in AutoRoute_* method append straight to it; as part of a static constructor
            // this runs once, before the first use of any AutoRoute member.
            AdjacentRoutes = new List<KeyValuePair<RouteDescriptor, RouteList>>();
            // Only this call fills the list; nothing else in the class calls GenerateRoutes or the
            // AutoRoute_* methods, so the table is built one time per application domain.
            GenerateRoutes(t);
        }

        /// <summary>
        /// Fills AdjacentRoutes from the XML file when it exists and reads without an exception,
        /// and otherwise from the hard-coded route methods. Both sources produce the same key/value
        /// pairs, and DumpRoutes writes the file with the same fields and step letters parsed here,
        /// so a dumped file reproduces the table that was in memory when it was written.
        /// </summary>
        static void GenerateRoutes(AdjacentCellAutoroutes autoRouteDS)
        {
            // Same fixed path that DumpRoutes writes to, so a file produced by DumpRoutes is what
            // takes precedence over the built-in tables on the next start.
            string xmlStreamName = "c:\\autoroutes.xml";
            // Stays false unless the whole read-and-convert loop completes; it alone decides
            // whether the built-in tables are appended.
            bool haveRoutes = false;

            // When no file exists no read is attempted, haveRoutes stays false, and control falls
            // through to the built-in tables below.
            if (System.IO.File.Exists(xmlStreamName))
            {
                // Any exception from ReadXml or from converting a row ends up in the empty handler
                // below, which leaves haveRoutes false so the built-in route methods run.
                try
                {
                    // Loads the file into the data set's tables; only the RouteDescriptor table's
                    // rows are read afterwards.
                    autoRouteDS.ReadXml(xmlStreamName);

                    // One builder with capacity 256 is reused for every row's direction string
                    // rather than allocating a new one per row.
                    StringBuilder builder = new StringBuilder(256);
                    // Rows are appended in the order the table holds them, so the list order
                    // follows the row order in the file.
                    foreach (AdjacentCellAutoroutes.RouteDescriptorRow row in autoRouteDS.RouteDescriptor.Rows)
                    {
                        // The stored integers are cast straight to the enum types, matching
                        // DumpRoutes, which writes the anchors and direction as short values taken
                        // from the same enums.
                        RouteDescriptor l_replacementDescriptor = new RouteDescriptor(row.RouteCode, (Anchors)row.StartAnchor, (Anchors)row.EndAnchor, (AdjacentCellDirections)row.DestCellDirection, row.RoutePriority);
                        // A fresh list per row, so no two descriptors share the same step list.
                        RouteList l_replacementList = new RouteList();

                        // Clears the previous row's letters; without this each list would also
                        // contain the steps of every earlier row.
                        builder.Length = 0;
                        // DirectionList holds one letter per unit step, first step first; for
                        // example "RUUD" becomes Right, Up, Up, Down.
                        builder.Append(row.DirectionList);

                        // The loop bound is the builder's current length, which after the reset is
                        // exactly this row's string.
                        for (int i = 0; i < builder.Length; i++)
                        {
                            char t = builder[i];
                            // Matching is case-sensitive and only the four upper-case letters add
                            // a step; any other character is skipped, so "Rx d" yields just Right.
                            switch (t)
                            {
                                case 'U':
                                    l_replacementList.Add(Directions.Up);
                                    break;
                                case 'D':
                                    l_replacementList.Add(Directions.Down);
                                    break;
                                case 'L':
                                    l_replacementList.Add(Directions.Left);
                                    break;
                                case 'R':
                                    l_replacementList.Add(Directions.Right);
                                    break;
                            }
                        }

                        // Pairs the descriptor with its steps in the same shape the built-in
                        // methods use, so readers of AdjacentRoutes cannot tell which source an
                        // entry came from.
                        KeyValuePair<RouteDescriptor, RouteList> bar = new KeyValuePair<RouteDescriptor, RouteList>(l_replacementDescriptor, l_replacementList);
                        // Appended after the rows already read; route codes are not checked for
                        // duplicates here.
                        AdjacentRoutes.Add(bar);
                    }

                    // Reached only when every row converted without an exception; an existing file
                    // whose RouteDescriptor table has no rows also gets here, which leaves the
                    // list empty and skips the built-in tables.
                    haveRoutes = true;
                }
                catch (Exception)
                {
                }
            }

            // Built-in fallback; the call order below fixes the list order: in-cell routes first,
            // then the eight neighbour directions clockwise starting from north-west.
            if (!haveRoutes)
            {
                // Routes whose start and end lie in the same cell, tagged with
                // AdjacentCellDirections.None.
                AutoRoute_InCellRoutes();

                // Each method sets its own destination direction, so reordering these calls
                // changes only where that method's entries sit in the list, not what they contain.
                AutoRoute_NorthWestRoutes();
                AutoRoute_NorthRoutes();
                AutoRoute_NorthEastRoutes();

                // East and south-east continue the clockwise order.
                AutoRoute_EastRoutes();
                AutoRoute_SouthEastRoutes();
                AutoRoute_SouthRoutes();

                // South-west and west close the ring; the west routes are the last entries
                // appended.
                AutoRoute_SouthWestRoutes();
                AutoRoute_WestRoutes();
            }
        }

        /// <summary>
        /// Appends the ten routes tagged AdjacentCellDirections.None, codes 1 to 80. Each ends with
        /// Down, which ValidateRoutes requires for a BlockTop end anchor. The net move depends only
        /// on the start anchor: TopLeft nets one sub-row down and one sub-column right, TopCenter
        /// one down, Right one left, and BottomCenter one up. The direction methods below repeat
        /// these offsets, because in each of them every anchor's net move differs from the Center
        /// anchor's net move by exactly the amounts seen here.
        /// </summary>
        static void AutoRoute_InCellRoutes()
        {
            // ToTop entry routes

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(1, Anchors.TopLeft, Anchors.BlockTop, AdjacentCellDirections.None, 0),
                new RouteList
                    {
                        Directions.Right, Directions.Down
                    }));

            // TopCenter needs only a single Down, the shortest list anywhere in the table.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(10, Anchors.TopCenter, Anchors.BlockTop, AdjacentCellDirections.None, 0),
                new RouteList
                    {
                        Directions.Down
                    }));

            // TopRight mirrors TopLeft, with one Left instead of one Right, for a net move of one
            // down and one left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(20, Anchors.TopRight, Anchors.BlockTop, AdjacentCellDirections.None, 0),
                new RouteList
                    {
                        Directions.Left, Directions.Down
                    }));

            // From Right the route first climbs one sub-row so that its last step can still be
            // Down; the net move is one sub-column left with no row change.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(30, Anchors.Right, Anchors.BlockTop, AdjacentCellDirections.None, 0),
                new RouteList
                    {
                        Directions.Up, Directions.Left, Directions.Down
                    }));

            // BottomRight climbs two sub-rows before crossing left and then drops one, for a net
            // move of one up and one left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(40, Anchors.BottomRight, Anchors.BlockTop, AdjacentCellDirections.None, 0),
                new RouteList
                    {
                        Directions.Up, Directions.Up, Directions.Left, Directions.Down,
                    }));

            // Routes 50 and 51 share the BottomCenter anchor and the same net move of one sub-row
            // up; route 50, priority 0, goes round on the right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(50, Anchors.BottomCenter, Anchors.BlockTop, AdjacentCellDirections.None, 0),
                new RouteList
                    {
                        Directions.Right, Directions.Up, Directions.Up, Directions.Left, Directions.Down
                    }));

            // Left-hand mirror of route 50 with priority 1; it has the same number of steps and
            // the same net move.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(51, Anchors.BottomCenter, Anchors.BlockTop, AdjacentCellDirections.None, 1),
                new RouteList
                    {
                        Directions.Left, Directions.Up, Directions.Up, Directions.Right, Directions.Down
                    }));

            // BottomLeft mirrors BottomRight, for a net move of one up and one right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(60, Anchors.BottomLeft, Anchors.BlockTop, AdjacentCellDirections.None, 0),
                new RouteList
                    {
                        Directions.Up, Directions.Up, Directions.Right, Directions.Down
                    }));

            // Left mirrors Right: up one, across one to the right, then Down, with no net row
            // change.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(70, Anchors.Left, Anchors.BlockTop, AdjacentCellDirections.None, 0),
                new RouteList
                    {
                        Directions.Up, Directions.Right, Directions.Down
                    }));

            // BlockBottom appears only in this method, and its steps are exactly those of route
            // 50.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(80, Anchors.BlockBottom, Anchors.BlockTop, AdjacentCellDirections.None, 0),
                new RouteList
                    {
                        Directions.Right, Directions.Up, Directions.Up, Directions.Left, Directions.Down
                    }));
        }

        /// <summary>
        /// Appends routes to the north-west neighbour. Within one start anchor every list has the
        /// same net move, and the lists differ only in where the turns fall. Center routes net
        /// three sub-rows up and three sub-columns left, a whole cell in each direction on the
        /// 3-sub-square cells ValidateRoutes traces. Every other anchor differs from Center by its
        /// in-cell offset.
        /// </summary>
        static void AutoRoute_NorthWestRoutes()
        {
            // Shared by every entry in this method; changing it retargets the whole group at once.
            AdjacentCellDirections dest = AdjacentCellDirections.NorthWest;

            // BottomCenter routes 100 to 105 each net four sub-rows up and three sub-columns left.
            // Route 100, priority 0, leaves to the right, climbs five and crosses four to the
            // left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(100, Anchors.BottomCenter, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Left, Directions.Left, Directions.Left, Directions.Left,
                        Directions.Down 
                    }));

            // Priority 2: leaves to the left instead, so only two Left steps remain after the
            // five-step climb.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(101, Anchors.BottomCenter, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Left, 
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            // Priority 3: takes two Left steps before the climb and one after it.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(102, Anchors.BottomCenter, Anchors.BlockTop, dest, 3),
                new RouteList
                    {
                        Directions.Left, Directions.Left, 
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Left, 
                        Directions.Down 
                    }));

            // Priority 5, the largest value in this method: a staircase with one Left between the
            // first two and the last three Up steps.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(103, Anchors.BottomCenter, Anchors.BlockTop, dest, 5),
                new RouteList
                    {
                        Directions.Left, 
                        Directions.Up, Directions.Up, 
                        Directions.Left, 
                        Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left, 
                        Directions.Down 
                    }));

            // Priority 4: crosses one sub-column past the end column and comes back with Right
            // just before the final Down; the net move is still four up and three left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(104, Anchors.BottomCenter, Anchors.BlockTop, dest, 4),
                new RouteList
                    {
                        Directions.Left, Directions.Up, Directions.Up, Directions.Left, Directions.Left, Directions.Left, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Right, 
                        Directions.Down 
                    }));

            // Priority 1: the same overshoot-and-return ending as route 104, with the climb split
            // two and three around a double Left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(105, Anchors.BottomCenter, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Left, Directions.Left, 
                        Directions.Up, Directions.Up, 
                        Directions.Left, Directions.Left,
                        Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Right, 
                        Directions.Down 
                    }));

            // Right-anchor routes 110 to 112 each net three up and four left, one sub-column
            // further left than the Center routes, the same offset as the in-cell Right route.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(110, Anchors.Right, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left, Directions.Left, Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            // Priority 1: a single Up first, then the long climb runs between two double Left
            // crossings.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(111, Anchors.Right, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Up,
                        Directions.Left, Directions.Left, 
                        Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            // Priority 2: three Left steps before the climb and one after it, instead of two and
            // two.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(112, Anchors.Right, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Up, 
                        Directions.Left, Directions.Left, Directions.Left, 
                        Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left, 
                        Directions.Down 
                    }));

            // BlockRightSide routes 115 to 117 each begin with Right, the first step
            // ValidateRoutes demands for this anchor. Each is its Right-anchor counterpart (110,
            // 111, 112) with one Right prepended, so the net move becomes three up and three left,
            // the same as Center.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(115, Anchors.BlockRightSide, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left, Directions.Left, Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            // Priority 1: the opening Right followed by exactly the steps of route 111.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(116, Anchors.BlockRightSide, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, 
                        Directions.Left, Directions.Left, 
                        Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            // Priority 2: the opening Right followed by exactly the steps of route 112.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(117, Anchors.BlockRightSide, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, 
                        Directions.Left, Directions.Left, Directions.Left, 
                        Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left, 
                        Directions.Down 
                    }));

            // TopLeft routes 120 and 121 net two up and two left; starting at the top leaves only
            // three Up steps.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(120, Anchors.TopLeft, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(121, Anchors.TopLeft, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Left, 
                        Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left, 
                        Directions.Down 
                    }));

            // TopCenter routes 130 and 131 net two up and three left, splitting the three Left
            // steps one-and-two or two-and-one around the climb.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(130, Anchors.TopCenter, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Left, 
                        Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(131, Anchors.TopCenter, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Left, Directions.Left, 
                        Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left, 
                        Directions.Down 
                    }));

            // TopRight routes 140 and 141 net two up and four left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(140, Anchors.TopRight, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Left, Directions.Left, Directions.Left, 
                        Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(141, Anchors.TopRight, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Up, 
                        Directions.Left, Directions.Left, 
                        Directions.Up, Directions.Up, 
                        Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            // BottomRight routes 150 to 152 net four up and four left, the largest net move in
            // this method.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(150, Anchors.BottomRight, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left, Directions.Left, Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(151, Anchors.BottomRight, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Left, Directions.Left, 
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(152, Anchors.BottomRight, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Left, Directions.Left, Directions.Left,
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Left, 
                        Directions.Down 
                    }));

            // BottomLeft routes 160 and 161 net four up and two left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(160, Anchors.BottomLeft, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left, Directions.Left,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(161, Anchors.BottomLeft, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Left,
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Left,
                        Directions.Down 
                    }));

            // Left routes 170 and 171 net three up and two left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(170, Anchors.Left, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(171, Anchors.Left, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Left,
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Left,
                        Directions.Down
                    }));

            // Center routes 180 and 181 net three up and three left, the reference move the other
            // anchors are offset from; TopLeft's two-and-two, for example, is one less in each
            // direction.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(180, Anchors.Center, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Left, Directions.Up, Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(181, Anchors.Center, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Left, Directions.Left, 
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left, 
                        Directions.Down 
                    }));
        }

        /// <summary>
        /// Appends routes to the neighbour directly north. Center routes net three sub-rows up with
        /// no column change, and every other anchor differs from that by the same offsets as in the
        /// other direction methods. Every list still ends with Down, so the final sub-square is
        /// always entered from the sub-row above it, which means each route climbs one sub-row more
        /// than its net move.
        /// </summary>
        static void AutoRoute_NorthRoutes()
        {
            // Shared by every entry in this method.
            AdjacentCellDirections dest = AdjacentCellDirections.North;

            // BottomCenter routes 200 to 203 each net four up with no column change. They go round
            // the block on the right (200, 203) or on the left (201, 202), one or two sub-columns
            // out, and then come back.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(200, Anchors.BottomCenter, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Left,
                        Directions.Down
                    }));

            // Priority 1: mirror of route 200, passing one sub-column out on the left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(201, Anchors.BottomCenter, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Left,
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Right,
                        Directions.Down 
                    }));

            // Priority 2: passes two sub-columns out on the left and returns two.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(202, Anchors.BottomCenter, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Left, Directions.Left, 
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Right, Directions.Right, 
                        Directions.Down 
                    }));

            // Priority 3: passes two sub-columns out on the right and returns two.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(203, Anchors.BottomCenter, Anchors.BlockTop, dest, 3),
                new RouteList
                    {
                        Directions.Right, Directions.Right, 
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left, Directions.Left,
                        Directions.Down 
                    }));

            // Right-anchor routes 210 to 213 each net three up and one left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(210, Anchors.Right, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(211, Anchors.Right, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            // Priority 2: crosses two to the left early and comes back one Right after the climb;
            // the net move is still one left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(212, Anchors.Right, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Up, Directions.Left, Directions.Left, 
                        Directions.Up, Directions.Up, Directions.Up,
                        Directions.Right, 
                        Directions.Down 
                    }));

            // Priority 3: like route 212, but the climb splits two and two around the crossing.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(213, Anchors.Right, Anchors.BlockTop, dest, 3),
                new RouteList
                    {
                        Directions.Up, Directions.Up,
                        Directions.Left, Directions.Left, 
                        Directions.Up, Directions.Up,
                        Directions.Right, 
                        Directions.Down 
                    }));

            // BlockRightSide routes 215 to 218 open with Right and net three up with no column
            // change, matching Center; each is the Right-anchor route 210 to 213 with one Right
            // prepended.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(215, Anchors.BlockRightSide, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left, 
                        Directions.Down
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(216, Anchors.BlockRightSide, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, Directions.Right, 
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left, Directions.Left, 
                        Directions.Down
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(217, Anchors.BlockRightSide, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, Directions.Left, Directions.Left,
                        Directions.Up, Directions.Up, Directions.Up,
                        Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(218, Anchors.BlockRightSide, Anchors.BlockTop, dest, 3),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, Directions.Up,
                        Directions.Left, Directions.Left, 
                        Directions.Up, Directions.Up, 
                        Directions.Right,
                        Directions.Down 
                    }));

            // TopLeft routes 220 and 221 net two up and one right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(220, Anchors.TopLeft, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Up, Directions.Up, Directions.Up,
                        Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(221, Anchors.TopLeft, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Left, 
                        Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            // TopCenter routes 230 and 231 net two up, stepping out to the right and coming back
            // to the same sub-column.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(230, Anchors.TopCenter, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(231, Anchors.TopCenter, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, Directions.Right, 
                        Directions.Up, Directions.Up, Directions.Up,
                        Directions.Left, Directions.Left,
                        Directions.Down 
                    }));

            // TopRight routes 240 and 241 net two up and one left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(240, Anchors.TopRight, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left, Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(241, Anchors.TopRight, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left, Directions.Left,
                        Directions.Down 
                    }));

            // BottomRight routes 250 and 251 net four up and one left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(250, Anchors.BottomRight, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Left,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(251, Anchors.BottomRight, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Left, Directions.Left,
                        Directions.Down 
                    }));

            // BottomLeft routes 260 to 262 each net four up and one right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(260, Anchors.BottomLeft, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(261, Anchors.BottomLeft, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Left, 
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Right, Directions.Right,
                        Directions.Down
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(262, Anchors.BottomLeft, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Right,
                        Directions.Down 
                    }));

            // Left routes 270 and 271 net three up and one right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(270, Anchors.Left, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Right, 
                        Directions.Down
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(271, Anchors.Left, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Left,
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Right, Directions.Right, 
                        Directions.Down
                    }));

            // Center routes 280 to 282 net three up with no column change; 280 and 281 pass on the
            // left and 282 passes on the right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(280, Anchors.Center, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Left, Directions.Up, Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Right, 
                        Directions.Down
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(281, Anchors.Center, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Left, Directions.Left,
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Right, Directions.Right,
                        Directions.Down
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(282, Anchors.Center, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right,
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Left,
                        Directions.Down
                    }));
        }

        /// <summary>
        /// Appends routes to the north-east neighbour. Center routes net three sub-rows up and
        /// three sub-columns right, the left-right mirror of the north-west Center routes. Every
        /// other anchor differs from Center by its in-cell offset. Several lists step back one Left
        /// just before the final Down after crossing one sub-column too far.
        /// </summary>
        static void AutoRoute_NorthEastRoutes()
        {
            // Shared by every entry in this method.
            AdjacentCellDirections dest = AdjacentCellDirections.NorthEast;

            // BottomCenter routes 300 to 302 each net four up and three right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(300, Anchors.BottomCenter, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right,Directions.Right, 
                        Directions.Up, Directions.Up, Directions.Up,
                        Directions.Up, Directions.Up,
                        Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(301, Anchors.BottomCenter, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Right,Directions.Right,
                        Directions.Down 
                    }));

            // Priority 2: climbs three, crosses three to the right, climbs two more, then steps
            // back one Left; the overshoot leaves the net move at three right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(302, Anchors.BottomCenter, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, Directions.Up, Directions.Up,
                        Directions.Right, Directions.Right, Directions.Right, 
                        Directions.Up, Directions.Up,
                        Directions.Left,
                        Directions.Down 
                    }));

            // Right-anchor routes 310 to 313 each net three up and two right, one sub-column less
            // to the right than Center, matching the in-cell Right offset.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(310, Anchors.Right, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(311, Anchors.Right, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            // Priority 2: crosses three to the right after a single Up and comes back one Left at
            // the top.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(312, Anchors.Right, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Up, 
                        Directions.Right, Directions.Right, Directions.Right,
                        Directions.Up, Directions.Up, Directions.Up,
                        Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(313, Anchors.Right, Anchors.BlockTop, dest, 3),
                new RouteList
                    {
                        Directions.Up, Directions.Up,
                        Directions.Right, Directions.Right, Directions.Right, 
                        Directions.Up, Directions.Up,
                        Directions.Left, 
                        Directions.Down 
                    }));

            // BlockRightSide routes 315 to 318 begin with Right and net three up and three right,
            // the same as Center; each is the Right-anchor route 310 to 313 with one Right
            // prepended.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(315, Anchors.BlockRightSide, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right,Directions.Right,
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Right, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(316, Anchors.BlockRightSide, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(317, Anchors.BlockRightSide, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, 
                        Directions.Right, Directions.Right, Directions.Right,
                        Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Left,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(318, Anchors.BlockRightSide, Anchors.BlockTop, dest, 3),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, Directions.Up, Directions.Right, Directions.Right, Directions.Right,
                        Directions.Up, Directions.Up, 
                        Directions.Left, 
                        Directions.Down 
                    }));

            // TopLeft routes 320 and 321 net two up and four right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(320, Anchors.TopLeft, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, Directions.Right,
                        Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(321, Anchors.TopLeft, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, Directions.Right, Directions.Right,
                        Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Right,
                        Directions.Down 
                    }));

            // TopCenter routes 330 and 331 net two up and three right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(330, Anchors.TopCenter, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(331, Anchors.TopCenter, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, Directions.Right, 
                        Directions.Up, Directions.Up, Directions.Up,
                        Directions.Right,
                        Directions.Down 
                    }));

            // TopRight routes 340 and 341 net two up and two right; with six steps each they are
            // the shortest lists in this method.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(340, Anchors.TopRight, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Up, Directions.Up, Directions.Up, Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(341, Anchors.TopRight, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, Directions.Up, Directions.Up,
                        Directions.Right,
                        Directions.Down 
                    }));

            // BottomRight routes 350 and 351 net four up and two right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(350, Anchors.BottomRight, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Right, Directions.Right, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(351, Anchors.BottomRight, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right,
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Right,
                        Directions.Down 
                    }));

            // BottomLeft routes 360 and 361 net four up and four right, the largest net move in
            // this method.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(360, Anchors.BottomLeft, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, Directions.Right, 
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Right, Directions.Right, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(361, Anchors.BottomLeft, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Up, Directions.Up,
                        Directions.Right, Directions.Right, Directions.Right,
                        Directions.Up, Directions.Up, Directions.Up,
                        Directions.Right, 
                        Directions.Down 
                    }));

            // Left routes 370 to 374 each net three up and four right; with five alternatives and
            // priorities 0 to 4, this anchor has the most routes in this method.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(370, Anchors.Left, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, Directions.Right, Directions.Right,
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(371, Anchors.Left, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, Directions.Right,
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(372, Anchors.Left, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Right, Directions.Right, Directions.Right, Directions.Right, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(373, Anchors.Left, Anchors.BlockTop, dest, 3),
                new RouteList
                    {
                        Directions.Up, 
                        Directions.Right, Directions.Right, Directions.Right, 
                        Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Right,
                        Directions.Down 
                    }));

            // Priority 4: an even staircase of two Up, two Right, two Up, two Right, then Down.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(374, Anchors.Left, Anchors.BlockTop, dest, 4),
                new RouteList
                    {
                        Directions.Up, Directions.Up, 
                        Directions.Right, Directions.Right, 
                        Directions.Up, Directions.Up, 
                        Directions.Right, Directions.Right, 
                        Directions.Down 
                    }));

            // Center routes 380 and 381 net three up and three right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(380, Anchors.Center, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(381, Anchors.Center, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right,Directions.Right,
                        Directions.Up, Directions.Up, Directions.Up, Directions.Up,
                        Directions.Right,
                        Directions.Down 
                    }));
        }

        /// <summary>
        /// Appends routes to the neighbour directly east. Center routes net three sub-columns right
        /// with no row change. Because the destination lies level with the source, many lists arch
        /// one or two sub-rows up and come back down. Others pass below and climb back, and every
        /// list ends with Down.
        /// </summary>
        static void AutoRoute_EastRoutes()
        {
            // Shared by every entry in this method.
            AdjacentCellDirections dest = AdjacentCellDirections.East;

            // BottomCenter routes 400 to 403 each net one up and three right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(400, Anchors.BottomCenter, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, Directions.Right, 
                        Directions.Up, Directions.Up,
                        Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(401, Anchors.BottomCenter, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right,
                        Directions.Up, Directions.Up,
                        Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            // Priority 2: steps one Left first, so four Right steps are needed after the climb.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(402, Anchors.BottomCenter, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Left, 
                        Directions.Up, Directions.Up,
                        Directions.Right, Directions.Right, Directions.Right,
                        Directions.Right,
                        Directions.Down 
                    }));

            // Priority 3: climbs three sub-rows and finishes with two Down steps.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(403, Anchors.BottomCenter, Anchors.BlockTop, dest, 3),
                new RouteList
                    {
                        Directions.Right,
                        Directions.Up, Directions.Up, Directions.Up, 
                        Directions.Right, Directions.Right,
                        Directions.Down, Directions.Down 
                    }));

            // Right-anchor routes 410 to 413 each net two right with no row change; 410 arches one
            // sub-row up and 411 arches two.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(410, Anchors.Right, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Up, 
                        Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(411, Anchors.Right, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Up, Directions.Up, 
                        Directions.Right, Directions.Right, 
                        Directions.Down, Directions.Down 
                    }));

            // Priority 2: passes below instead, with one Down, three Right, two Up, one Left back,
            // then the final Down.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(412, Anchors.Right, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Down,
                        Directions.Right, Directions.Right, Directions.Right,
                        Directions.Up, Directions.Up,
                        Directions.Left,
                        Directions.Down 
                    }));

            // Priority 3: a deeper version of route 412 that drops two sub-rows, climbs three and
            // comes back one Left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(413, Anchors.Right, Anchors.BlockTop, dest, 3),
                new RouteList
                    {
                        Directions.Down, Directions.Down,
                        Directions.Right, Directions.Right, Directions.Right,
                        Directions.Up, Directions.Up, Directions.Up,
                        Directions.Left, 
                        Directions.Down 
                    }));

            // BlockRightSide routes 416 to 419 open with Right and net three right with no row
            // change; each is the Right-anchor route 410 to 413 with one Right prepended.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(416, Anchors.BlockRightSide, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(417, Anchors.BlockRightSide, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right,
                        Directions.Up, Directions.Up, Directions.Right, Directions.Right,
                        Directions.Down, Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(418, Anchors.BlockRightSide, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Right,
                        Directions.Down,
                        Directions.Right, Directions.Right, Directions.Right,
                        Directions.Up, Directions.Up,
                        Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(419, Anchors.BlockRightSide, Anchors.BlockTop, dest, 3),
                new RouteList
                    {
                        Directions.Right,
                        Directions.Down, Directions.Down,
                        Directions.Right, Directions.Right, Directions.Right,
                        Directions.Up, Directions.Up, Directions.Up,
                        Directions.Left, 
                        Directions.Down 
                    }));

            // TopLeft routes 420 and 421 net one down and four right; 421 arches one sub-row up
            // and so needs two final Down steps.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(420, Anchors.TopLeft, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, Directions.Right, Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(421, Anchors.TopLeft, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Up, 
                        Directions.Right, Directions.Right, Directions.Right, Directions.Right,
                        Directions.Down, Directions.Down 
                    }));

            // TopCenter routes 430 and 431 net one down and three right, with the same one-sub-row
            // arch in 431.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(430, Anchors.TopCenter, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(431, Anchors.TopCenter, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Up, 
                        Directions.Right, Directions.Right, Directions.Right,
                        Directions.Down, Directions.Down 
                    }));

            // TopRight routes 440 and 441 net one down and two right; route 440, with three steps,
            // is the shortest list in this method.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(440, Anchors.TopRight, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, Directions.Right, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(441, Anchors.TopRight, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Up, 
                        Directions.Right, Directions.Right,
                        Directions.Down, Directions.Down 
                    }));

            // BottomRight routes 450 and 451 net one up and two right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(450, Anchors.BottomRight, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Up, Directions.Up, 
                        Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(451, Anchors.BottomRight, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, Directions.Up,
                        Directions.Right,
                        Directions.Down 
                    }));

            // BottomLeft routes 460 to 462 each net one up and four right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(460, Anchors.BottomLeft, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, Directions.Right, 
                        Directions.Up, Directions.Up,
                        Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(461, Anchors.BottomLeft, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right,Directions.Right,Directions.Right, 
                        Directions.Up, Directions.Up,
                        Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(462, Anchors.BottomLeft, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Up, Directions.Up,
                        Directions.Right, Directions.Right, Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            // Left routes 470 to 472 each net four right with no row change; 472 dips one sub-row
            // below before climbing.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(470, Anchors.Left, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, Directions.Right, Directions.Right,
                        Directions.Up,
                        Directions.Right, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(471, Anchors.Left, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Up,
                        Directions.Right, Directions.Right, Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(472, Anchors.Left, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Down,
                        Directions.Right, Directions.Right, Directions.Right, 
                        Directions.Up, Directions.Up, 
                        Directions.Right, 
                        Directions.Down 
                    }));

            // Center routes 480 and 481 net three right with no row change, each lifting one
            // sub-row and dropping back.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(480, Anchors.Center, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, Directions.Right,
                        Directions.Up, 
                        Directions.Right, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(481, Anchors.Center, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, 
                        Directions.Right, Directions.Right,
                        Directions.Down 
                    }));
        }

        /// <summary>
        /// Appends routes to the south-east neighbour. Center routes net three sub-rows down and
        /// three sub-columns right. Because both moves point away from the start, most lists use
        /// only Right and Down. Routes 532 and 533 are the only ones here with a Left step, and
        /// they undo it with an extra Right.
        /// </summary>
        static void AutoRoute_SouthEastRoutes()
        {
            // Shared by every entry in this method.
            AdjacentCellDirections dest = AdjacentCellDirections.SouthEast;

            // BottomCenter routes 500 and 501 net two down and three right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(500, Anchors.BottomCenter, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, Directions.Right, 
                        Directions.Right,
                        Directions.Down, Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(501, Anchors.BottomCenter, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Down, 
                        Directions.Right, Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            // Right-anchor routes 510 to 512 each net three down and two right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(510, Anchors.Right, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, Directions.Right, 
                        Directions.Down, Directions.Down, Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(511, Anchors.Right, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Down, Directions.Down,
                        Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(512, Anchors.Right, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Down, Directions.Down, 
                        Directions.Right,
                        Directions.Down 
                    }));

            // BlockRightSide routes 515 to 517 open with Right and net three down and three right;
            // each is the Right-anchor route 510 to 512 with one Right prepended.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(515, Anchors.BlockRightSide, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, Directions.Right, Directions.Right,
                        Directions.Down, Directions.Down, Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(516, Anchors.BlockRightSide, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Down, Directions.Down,
                        Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(517, Anchors.BlockRightSide, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Right, Directions.Right, 
                        Directions.Down, Directions.Down, 
                        Directions.Right,
                        Directions.Down 
                    }));

            // TopLeft routes 520 and 521 net four down and four right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(520, Anchors.TopLeft, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, Directions.Right, 
                        Directions.Down, Directions.Down, Directions.Down,
                        Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(521, Anchors.TopLeft, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, Directions.Right, Directions.Right,
                        Directions.Down, Directions.Down, Directions.Down,
                        Directions.Right, 
                        Directions.Down 
                    }));

            // TopCenter routes 530 to 533 each net four down and three right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(530, Anchors.TopCenter, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right,
                        Directions.Down, Directions.Down, Directions.Down,
                        Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(531, Anchors.TopCenter, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, Directions.Right, 
                        Directions.Down, Directions.Down, Directions.Down,
                        Directions.Right, 
                        Directions.Down 
                    }));

            // Priority 2: starts with a Left, so four Right steps follow, and it finishes with two
            // Down steps.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(532, Anchors.TopCenter, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Left, Directions.Down,
                        Directions.Down, Directions.Right,
                        Directions.Right, Directions.Right,
                        Directions.Right,
                        Directions.Down, Directions.Down 
                    }));

            // Priority 3: the same Left start, but it descends three before the crossing and ends
            // with a single Down.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(533, Anchors.TopCenter, Anchors.BlockTop, dest, 3),
                new RouteList
                    {
                        Directions.Left, Directions.Down, Directions.Down, Directions.Down, 
                        Directions.Right, Directions.Right, Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            // TopRight routes 540 and 541 net four down and two right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(540, Anchors.TopRight, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Down, Directions.Down, Directions.Down,
                        Directions.Right, Directions.Right, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(541, Anchors.TopRight, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Down, Directions.Down, Directions.Down,
                        Directions.Right, 
                        Directions.Down 
                    }));

            // BottomRight routes 550 and 551 net two down and two right, the smallest net move in
            // this method.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(550, Anchors.BottomRight, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Down,
                        Directions.Right, Directions.Right, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(551, Anchors.BottomRight, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Down, 
                        Directions.Right,
                        Directions.Down 
                    }));

            // BottomLeft routes 560 and 561 net two down and four right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(560, Anchors.BottomLeft, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, Directions.Right,
                        Directions.Right, Directions.Right,
                        Directions.Down, Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(561, Anchors.BottomLeft, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Down, 
                        Directions.Right, Directions.Right, Directions.Right, Directions.Right,
                        Directions.Down 
                    }));

            // Left routes 570 and 571 net three down and four right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(570, Anchors.Left, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, Directions.Right, Directions.Right, Directions.Right,
                        Directions.Down, Directions.Down, Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(571, Anchors.Left, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Down, 
                        Directions.Right, Directions.Right, Directions.Right, Directions.Right,
                        Directions.Down,Directions.Down 
                    }));

            // Center routes 580 and 581 net three down and three right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(580, Anchors.Center, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, Directions.Right, Directions.Right,
                        Directions.Down, Directions.Down, Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(581, Anchors.Center, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Down, 
                        Directions.Right, Directions.Right, Directions.Right,
                        Directions.Down, Directions.Down 
                    }));
        }

        /// <summary>
        /// Appends routes to the neighbour directly south. Center routes net three sub-rows down
        /// with no column change. Since the destination lies below, many lists need only a sideways
        /// jog; route 600 is just two Down steps.
        /// </summary>
        static void AutoRoute_SouthRoutes()
        {
            // Shared by every entry in this method.
            AdjacentCellDirections dest = AdjacentCellDirections.South;

            // BottomCenter routes 600 to 602 each net two down with no column change; 601 and 602
            // jog one sub-column right or left and come back.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(600, Anchors.BottomCenter, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Down, Directions.Down
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(601, Anchors.BottomCenter, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Down, 
                        Directions.Left,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(602, Anchors.BottomCenter, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Left, 
                        Directions.Down, 
                        Directions.Right,
                        Directions.Down 
                    }));

            // Right-anchor routes 610 to 613 each net three down and one left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(610, Anchors.Right, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Down, Directions.Down, 
                        Directions.Left,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(611, Anchors.Right, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Down, 
                        Directions.Left,
                        Directions.Down, Directions.Down
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(612, Anchors.Right, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Down, Directions.Down, 
                        Directions.Left, Directions.Left,
                        Directions.Down 
                    }));

            // Priority 3: goes Up first, crosses two to the left, descends three and steps one
            // Right back before the final Down.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(613, Anchors.Right, Anchors.BlockTop, dest, 3),
                new RouteList
                    {
                        Directions.Up,  
                        Directions.Left, Directions.Left,
                        Directions.Down, Directions.Down, Directions.Down,
                        Directions.Right, 
                        Directions.Down 
                    }));

            // BlockRightSide routes 615 to 618 open with Right and net three down with no column
            // change; each is the Right-anchor route 610 to 613 with one Right prepended.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(615, Anchors.BlockRightSide, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Down, Directions.Down,
                        Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(616, Anchors.BlockRightSide, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Down, 
                        Directions.Left, 
                        Directions.Down, Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(617, Anchors.BlockRightSide, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Right, Directions.Right,
                        Directions.Down, Directions.Down, 
                        Directions.Left, 
                        Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(618, Anchors.BlockRightSide, Anchors.BlockTop, dest, 3),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, Directions.Left, Directions.Left,
                        Directions.Down, Directions.Down, Directions.Down,
                        Directions.Right, 
                        Directions.Down 
                    }));

            // TopLeft routes 620 and 621 net four down and one right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(620, Anchors.TopLeft, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Down, Directions.Down, Directions.Right,
                        Directions.Down, Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(621, Anchors.TopLeft, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Down, Directions.Down, Directions.Down, 
                        Directions.Down 
                    }));

            // TopCenter routes 630 to 632 each net four down with no column change; route 630 is
            // four Down steps and nothing else.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(630, Anchors.TopCenter, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Down, 
                        Directions.Down, Directions.Down, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(631, Anchors.TopCenter, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Down, Directions.Down, Directions.Down, 
                        Directions.Left,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(632, Anchors.TopCenter, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Left, 
                        Directions.Down, Directions.Down, Directions.Down,
                        Directions.Right, 
                        Directions.Down 
                    }));

            // TopRight routes 640 to 642 each net four down and one left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(640, Anchors.TopRight, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Down, Directions.Down, Directions.Down,
                        Directions.Left,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(641, Anchors.TopRight, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Left, 
                        Directions.Down, Directions.Down, Directions.Down, Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(642, Anchors.TopRight, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Left, Directions.Left, 
                        Directions.Down, Directions.Down, Directions.Down, 
                        Directions.Right, 
                        Directions.Down 
                    }));

            // BottomRight routes 650 and 651 net two down and one left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(650, Anchors.BottomRight, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Left, 
                        Directions.Down, Directions.Down
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(651, Anchors.BottomRight, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Down, 
                        Directions.Left, 
                        Directions.Down
                    }));

            // BottomLeft routes 660 and 661 net two down and one right.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(660, Anchors.BottomLeft, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Down, Directions.Down
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(661, Anchors.BottomLeft, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Down, 
                        Directions.Right, 
                        Directions.Down
                    }));

            // Left routes 670 to 672 each net three down and one right, and differ only in where
            // the single Right falls among the Down steps.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(670, Anchors.Left, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, Directions.Down, Directions.Down, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(671, Anchors.Left, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Down, 
                        Directions.Right,
                        Directions.Down, Directions.Down
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(672, Anchors.Left, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Down, Directions.Down, 
                        Directions.Right,
                        Directions.Down 
                    }));

            // Center has the single route 680, netting three down and jogging one sub-column right
            // and back on the way.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(680, Anchors.Center, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, Directions.Down,
                        Directions.Down,
                        Directions.Left,
                        Directions.Down 
                    }));
        }

        /// <summary>
        /// Appends routes to the south-west neighbour. Center routes net three sub-rows down and
        /// three sub-columns left. Most lists use only Left and Down. Routes 712 and 717 first rise
        /// one sub-row and overshoot one sub-column, then end with a Right and a Down.
        /// </summary>
        static void AutoRoute_SouthWestRoutes()
        {
            // Shared by every entry in this method.
            AdjacentCellDirections dest = AdjacentCellDirections.SouthWest;

            // BottomCenter routes 700 to 703 each net two down and three left, and differ in how
            // many Left steps come before the first Down.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(700, Anchors.BottomCenter, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Left, Directions.Left, 
                        Directions.Left, 
                        Directions.Down, Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(701, Anchors.BottomCenter, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Down, 
                        Directions.Left, Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(702, Anchors.BottomCenter, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Left, 
                        Directions.Down, 
                        Directions.Left, Directions.Left,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(703, Anchors.BottomCenter, Anchors.BlockTop, dest, 3),
                new RouteList
                    {
                        Directions.Left, Directions.Left, 
                        Directions.Down, 
                        Directions.Left,
                        Directions.Down 
                    }));

            // Right-anchor routes 710 to 712 each net three down and four left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(710, Anchors.Right, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Down, Directions.Down, 
                        Directions.Left, Directions.Left, Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(711, Anchors.Right, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Down, 
                        Directions.Left, Directions.Left, Directions.Left, Directions.Left,
                        Directions.Down, Directions.Down 
                    }));

            // Priority 2: one Up and five Left steps, one sub-column past the end column, then
            // three Down and one Right back before the final Down.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(712, Anchors.Right, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Up, 
                        Directions.Left, Directions.Left, Directions.Left, Directions.Left, Directions.Left,
                        Directions.Down, Directions.Down, Directions.Down,
                        Directions.Right, 
                        Directions.Down 
                    }));

            // BlockRightSide routes 715 to 717 open with Right and net three down and three left;
            // each is the Right-anchor route 710 to 712 with one Right prepended.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(715, Anchors.BlockRightSide, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Down, Directions.Down,
                        Directions.Left, Directions.Left, Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(716, Anchors.BlockRightSide, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Down, 
                        Directions.Left, Directions.Left, Directions.Left, Directions.Left,
                        Directions.Down, Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(717, Anchors.BlockRightSide, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, 
                        Directions.Left, Directions.Left, Directions.Left, Directions.Left, Directions.Left,
                        Directions.Down, Directions.Down, Directions.Down,
                        Directions.Right, 
                        Directions.Down 
                    }));

            // TopLeft routes 720 and 721 net four down and two left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(720, Anchors.TopLeft, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Down, Directions.Down, Directions.Down,
                        Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(721, Anchors.TopLeft, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Left, 
                        Directions.Down, Directions.Down, Directions.Down, 
                        Directions.Left, 
                        Directions.Down 
                    }));

            // TopCenter routes 730 and 731 net four down and three left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(730, Anchors.TopCenter, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Left, 
                        Directions.Down, Directions.Down, Directions.Down, 
                        Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(731, Anchors.TopCenter, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Left, Directions.Left, 
                        Directions.Down, Directions.Down, Directions.Down, 
                        Directions.Left, 
                        Directions.Down 
                    }));

            // TopRight routes 740 to 742 each net four down and four left, the largest net move in
            // this method.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(740, Anchors.TopRight, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Down, Directions.Down, Directions.Down,
                        Directions.Left, Directions.Left, Directions.Left, Directions.Left,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(741, Anchors.TopRight, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Left, 
                        Directions.Down, Directions.Down, 
                        Directions.Left, Directions.Left, Directions.Left, 
                        Directions.Down, Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(742, Anchors.TopRight, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Left, Directions.Left, Directions.Left, Directions.Left,
                        Directions.Down, Directions.Down, Directions.Down, 
                        Directions.Down 
                    }));

            // BottomRight routes 750 and 751 net two down and four left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(750, Anchors.BottomRight, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Left, Directions.Left, 
                        Directions.Left, Directions.Left,
                        Directions.Down, Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(751, Anchors.BottomRight, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Down, 
                        Directions.Left, Directions.Left, Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            // BottomLeft routes 760 and 761 net two down and two left, the smallest move here,
            // with four steps each.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(760, Anchors.BottomLeft, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Left, Directions.Left, 
                        Directions.Down, Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(761, Anchors.BottomLeft, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Down, 
                        Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            // Left routes 770 and 771 net three down and two left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(770, Anchors.Left, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Left, Directions.Left, 
                        Directions.Down, Directions.Down, Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(771, Anchors.Left, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Down, Directions.Down,
                        Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            // Center routes 780 and 781 net three down and three left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(780, Anchors.Center, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Left, Directions.Left, Directions.Left,
                        Directions.Down, Directions.Down, Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(781, Anchors.Center, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Down,
                        Directions.Left, Directions.Left, Directions.Left,
                        Directions.Down,Directions.Down 
                    }));
        }

        /// <summary>
        /// Appends routes to the neighbour directly west. Center routes net three sub-columns left
        /// with no row change. Routes from the three top anchors (820 to 841) finish one sub-row
        /// lower than they start. The other anchors either finish level or rise one sub-row, and
        /// every list ends with Down.
        /// </summary>
        static void AutoRoute_WestRoutes()
        {
            // Shared by every entry in this method.
            AdjacentCellDirections dest = AdjacentCellDirections.West;

            // BottomCenter routes 800 to 802 each net one up and three left; route 800 leaves to
            // the right and so needs four Left steps.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(800, Anchors.BottomCenter, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right,
                        Directions.Up, Directions.Up,
                        Directions.Left, Directions.Left, Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(801, Anchors.BottomCenter, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Left, 
                        Directions.Up, Directions.Up, 
                        Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(802, Anchors.BottomCenter, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Left, Directions.Left,
                        Directions.Up, Directions.Up, 
                        Directions.Left, 
                        Directions.Down 
                    }));

            // Right-anchor routes 810 and 811 net four left with no row change, arching one or two
            // sub-rows up.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(810, Anchors.Right, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Up, 
                        Directions.Left, Directions.Left, Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(811, Anchors.Right, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Up, Directions.Up,
                        Directions.Left, Directions.Left, Directions.Left, Directions.Left,
                        Directions.Down, Directions.Down 
                    }));

            // BlockRightSide routes 815 and 816 open with Right and net three left with no row
            // change; each is route 810 or 811 with one Right prepended.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(815, Anchors.BlockRightSide, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Right,  
                        Directions.Up,
                        Directions.Left, Directions.Left, Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(816, Anchors.BlockRightSide, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Right, 
                        Directions.Up, Directions.Up,
                        Directions.Left, Directions.Left, Directions.Left, Directions.Left,
                        Directions.Down, Directions.Down 
                    }));

            // TopLeft routes 820 and 821 net one down and two left; route 820, with three steps,
            // is the shortest list in this method.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(820, Anchors.TopLeft, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Left, Directions.Left,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(821, Anchors.TopLeft, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Up, 
                        Directions.Left, Directions.Left,
                        Directions.Down, Directions.Down 
                    }));

            // TopCenter routes 830 and 831 net one down and three left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(830, Anchors.TopCenter, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Left, Directions.Left, Directions.Left,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(831, Anchors.TopCenter, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Up, 
                        Directions.Left, Directions.Left, Directions.Left,
                        Directions.Down, Directions.Down 
                    }));

            // TopRight routes 840 and 841 net one down and four left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(840, Anchors.TopRight, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Left, Directions.Left, Directions.Left, Directions.Left,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(841, Anchors.TopRight, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Up, 
                        Directions.Left, Directions.Left, Directions.Left, Directions.Left,
                        Directions.Down, Directions.Down 
                    }));

            // BottomRight routes 850 to 853 each net one up and four left, and differ only in
            // whether none, one, two or three of the Left steps come before the climb.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(850, Anchors.BottomRight, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Up, Directions.Up,
                        Directions.Left, Directions.Left, Directions.Left, Directions.Left,
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(851, Anchors.BottomRight, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Left, 
                        Directions.Up, Directions.Up, 
                        Directions.Left, Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(852, Anchors.BottomRight, Anchors.BlockTop, dest, 2),
                new RouteList
                    {
                        Directions.Left, Directions.Left,
                        Directions.Up, Directions.Up, 
                        Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(853, Anchors.BottomRight, Anchors.BlockTop, dest, 3),
                new RouteList
                    {
                        Directions.Left, Directions.Left, Directions.Left,
                        Directions.Up, Directions.Up, 
                        Directions.Left, 
                        Directions.Down 
                    }));

            // BottomLeft routes 860 and 861 net one up and two left.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(860, Anchors.BottomLeft, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Up, Directions.Up, 
                        Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(861, Anchors.BottomLeft, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Left, 
                        Directions.Up, Directions.Up,
                        Directions.Left, 
                        Directions.Down 
                    }));

            // Left routes 870 and 871 net two left with no row change.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(870, Anchors.Left, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Up, 
                        Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(871, Anchors.Left, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Left,
                        Directions.Up, 
                        Directions.Left, 
                        Directions.Down 
                    }));

            // Center routes 880 and 881 net three left with no row change, each rising one sub-row
            // and dropping back.
            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(880, Anchors.Center, Anchors.BlockTop, dest, 0),
                new RouteList
                    {
                        Directions.Left, Directions.Left, 
                        Directions.Up, 
                        Directions.Left, 
                        Directions.Down 
                    }));

            AdjacentRoutes.Add(new KeyValuePair<RouteDescriptor, RouteList>(
                new RouteDescriptor(881, Anchors.Center, Anchors.BlockTop, dest, 1),
                new RouteList
                    {
                        Directions.Left,
                        Directions.Up, 
                        Directions.Left, Directions.Left, 
                        Directions.Down 
                    }));
        }

        // This routine is used to save off the current routes to an XML file.
        public static void DumpRoutes()
        {
            // One builder, cleared per route, collects each route's step letters.
            StringBuilder builder = new StringBuilder(256);

            // A fresh data set, so the written file holds only the routes currently in
            // AdjacentRoutes.
            AdjacentCellAutoroutes t = new AdjacentCellAutoroutes();
            AdjacentCellAutoroutes.RouteDescriptorRow row;
            // Routes are written in list order, which is the order GenerateRoutes appends them
            // when it reads the file back.
            foreach (KeyValuePair<RouteDescriptor, RouteList> foo in AdjacentRoutes)
            {
                // Clears the previous route's letters before this route's steps are appended.
                builder.Length = 0;
                // NewRouteDescriptorRow only creates a row shaped for the table; the row joins the
                // table once its fields are set.
                row = t.RouteDescriptor.NewRouteDescriptorRow();
                // The enum values are stored as short integers, and GenerateRoutes casts them
                // straight back to the same enums.
                row.DestCellDirection = (short)foo.Key.DestinationDirection;
                // Route codes and priorities are stored as ushort; the built-in codes (1 to 881)
                // and priorities (0 to 5) fit.
                row.RouteCode = (ushort)foo.Key.RouteCode;
                row.RoutePriority = (ushort)foo.Key.RoutePriority;
                row.StartAnchor = (short)foo.Key.StartAnchor;
                row.EndAnchor = (short)foo.Key.EndAnchor;
                // Each step contributes one letter, in list order.
                foreach (Directions l_replacementList in foo.Value)
                {
                    // Takes the first character of the enum name: Up, Down, Left and Right give U,
                    // D, L and R, the letters the loader maps back. For example, Right, Up, Down
                    // is written as "RUD".
                    builder.Append(l_replacementList.ToString().Substring(0, 1));
                }

                // The finished string becomes the row's DirectionList, the field GenerateRoutes
                // parses one letter at a time.
                row.DirectionList = builder.ToString();
                // The row joins the table only after all its fields are set.
                t.RouteDescriptor.Rows.Add(row);
            }

            // Writes to the same fixed path GenerateRoutes checks, so the next time the static
            // constructor runs it loads these rows instead of the built-in tables.
            t.WriteXml("c:\\autoroutes.xml");
        }

        /// <summary>
        /// Walks every entry of AdjacentRoutes and returns how many checks failed. Each step list
        /// is traced on a 9-by-9 grid of sub-squares, read as three cells of three per side, and
        /// must stay inside it and finish on the middle sub-square of the cell its destination
        /// direction selects. With reportErrors true each failure is shown in a message box; Retry
        /// repeats that route's checks, and Cancel stops reporting for the rest of the run.
        /// </summary>
        public static int ValidateRoutes(bool reportErrors)
        {
            // Start sub-row offset for each start anchor, indexed by the anchor's integer value; 3
            // is added below, so offsets from -1 to 2 put the start on sub-rows 2 to 5.
            int[] firstRow = new int[] 
            { 
                -1, -1, 0, 0, 1, 2, 2, 2, 1, 0, 1, -1, 2, 1, 2, -1 
            };

            // Start sub-column offset, indexed the same way; both tables have sixteen entries, for
            // anchor values 0 to 15.
            int[] firstCol = new int[] 
            { 
                -1, -1, 1, 0, 0, 0, 1, 2, 2, 2, 1, -1, 1, 1, 1, -1 
            };

            // Destination cell row from 0 to 2, indexed by the integer value of
            // DestinationDirection; nine entries, for direction values 0 to 8.
            int[] destRow = new int[]
            {
                1, 0, 0,
                1, 2, 2,
                2, 1, 0
            };

            // Destination cell column, indexed the same way; together the two tables name one of
            // the nine cells in the 3-by-3 block.
            int[] destCol = new int[]
            {
                1, 1, 2, 
                2, 2, 1,
                0, 0, 0
            };

            // Incremented once per failing pass, so a route that fails again after Retry is
            // counted again.
            int errors = 0;
            // Current sub-square while a route's steps are traced; reset from the start anchor for
            // every pass.
            int row, col;
            string errorDescription;
            DialogResult result;
            // Set when the user presses Retry, which makes the outer loop run the same route's
            // checks again.
            bool retry;
            // Routes are checked in list order, the order in which GenerateRoutes filled them.
            foreach (KeyValuePair<RouteDescriptor, RouteList> foo in AdjacentRoutes)
            {
                // Repeats the checks for one route as long as the user keeps pressing Retry,
                // giving a point at which to step through them again.
                do
                {
                    // Both flags are reset on every pass, so a Retry starts from a clean result.
                    retry = false;
                    errorDescription = string.Empty;

                    // A loop that runs once: each break jumps past the remaining checks to the
                    // reporting code, keeping the first message recorded.
                    do
                    {
                        // Ten start anchors are accepted; for any other value the message is
                        // recorded and the trace and end checks are skipped.
                        if ((foo.Key.StartAnchor != Anchors.TopCenter) &&
                            (foo.Key.StartAnchor != Anchors.TopLeft) &&
                            (foo.Key.StartAnchor != Anchors.Left) &&
                            (foo.Key.StartAnchor != Anchors.BottomLeft) &&
                            (foo.Key.StartAnchor != Anchors.BottomCenter) &&
                            (foo.Key.StartAnchor != Anchors.BottomRight) &&
                            (foo.Key.StartAnchor != Anchors.Right) &&
                            (foo.Key.StartAnchor != Anchors.TopRight) &&
                            (foo.Key.StartAnchor != Anchors.Center) &&
                            (foo.Key.StartAnchor != Anchors.BlockRightSide))
                        {
                            // {0,4} right-aligns the route code in four characters, so route 51
                            // appears as "  51".
                            errorDescription = string.Format("Route # {0,4}: Bad start anchor ({1}).", foo.Key.RouteCode, foo.Key.StartAnchor.ToString());
                        }
                        else
                        {
                            // Only two end anchors are accepted; every built-in route uses
                            // BlockTop.
                            if ((foo.Key.EndAnchor != Anchors.BlockTop) &&
                                (foo.Key.EndAnchor != Anchors.BlockLeftSide))
                            {
                                errorDescription = string.Format("Route # {0,4}: Bad end anchor ({1}).", foo.Key.RouteCode, foo.Key.EndAnchor.ToString());
                            }
                            else
                            {
                                // Start position is sub-row 3 plus the anchor's offset; an offset
                                // of 2, for example, gives sub-row 5, the last sub-row of the
                                // middle cell.
                                row = 3 + firstRow[(int)foo.Key.StartAnchor];
                                // The start column is found the same way, from firstCol.
                                col = 3 + firstCol[(int)foo.Key.StartAnchor];

                                // A BlockRightSide start must take Right as its first step; every
                                // built-in BlockRightSide route does.
                                if ((foo.Key.StartAnchor == Anchors.BlockRightSide) || 
                                    (foo.Key.StartAnchor == Anchors.BlockRightSide))
                                {
                                    if (foo.Value[0] != Directions.Right)
                                    {
                                        errorDescription = string.Format("Route # {0,4}: BlockRightSide origin route starts '{1}' rather than 'Right'.", foo.Key.RouteCode, foo.Value[0].ToString());
                                        break;
                                    }
                                }

                                // A BlockTop end requires Down as the last step, and every
                                // built-in route ends that way.
                                if ((foo.Key.EndAnchor == Anchors.BlockTop) &&
                                    (foo.Value[foo.Value.Count - 1] != Directions.Down))
                                {
                                    errorDescription = string.Format("Route # {0,4}: Destination is BlockTop but last direction is '{1}' rather than 'Bottom'.", foo.Key.RouteCode, foo.Value[foo.Value.Count - 1].ToString());
                                    break;
                                }

                                // A BlockLeftSide end requires Right as the last step.
                                if ((foo.Key.EndAnchor == Anchors.BlockLeftSide) &&
                                    (foo.Value[foo.Value.Count - 1] != Directions.Right))
                                {
                                    errorDescription = string.Format("Route # {0,4}: Destination is BlockLeftSide but last direction is '{1}' rather than 'Right'.", foo.Key.RouteCode, foo.Value[foo.Value.Count - 1].ToString());
                                    break;
                                }

                                // Applies the steps in order, one sub-square per step; Up lowers
                                // the sub-row number and Down raises it.
                                for (int i = 0; i < foo.Value.Count; i++)
                                {
                                    switch (foo.Value[i])
                                    {
                                        case Directions.Up:
                                            row--;
                                            break;
                                        case Directions.Down:
                                            row++;
                                            break;
                                        case Directions.Left:
                                            col--;
                                            break;
                                        case Directions.Right:
                                            col++;
                                            break;
                                    }

                                    // Sub-rows and sub-columns must stay within 0 to 8, the nine
                                    // sub-squares of three cells; the break leaves only this for
                                    // loop, so the trace stops at the first step out of range.
                                    if (row < 0)
                                    {
                                        errorDescription = string.Format("Route # {0,4}: Small subRow ({1}).", foo.Key.RouteCode, row);
                                        break;
                                    }
                                    else if (row > 8)
                                    {
                                        errorDescription = string.Format("Route # {0,4}: Large subRow ({1}).", foo.Key.RouteCode, row);
                                        break;
                                    }
                                    else if (col < 0)
                                    {
                                        errorDescription = string.Format("Route # {0,4}: Small subCol ({1}).", foo.Key.RouteCode, col);
                                        break;
                                    }
                                    else if (col > 8)
                                    {
                                        errorDescription = string.Format("Route # {0,4}: Large subCol ({1}).", foo.Key.RouteCode, col);
                                        break;
                                    }
                                }

                                // End checks, row first: the cell is the sub-row divided by 3 and
                                // the position inside it is the remainder, which must be 1.
                                // Sub-row 7, for example, is cell 2 with remainder 1 and passes
                                // when destRow gives 2, while sub-row 8 is also cell 2 but has
                                // remainder 2 and fails.
                                if ((row / 3) != destRow[(int)foo.Key.DestinationDirection])
                                {
                                    errorDescription = string.Format("Route # {0,4}: Ending ending row is ({1}) rather than {2}.", foo.Key.RouteCode, row / 3, destRow[(int)foo.Key.DestinationDirection]);
                                }
                                else if ((row % 3) != 1)
                                {
                                    errorDescription = string.Format("Route # {0,4}: Ending subRow is {1} rather than 1.", foo.Key.RouteCode, (row % 3));
                                }
                                else if ((col / 3) != (destCol[(int)foo.Key.DestinationDirection]))
                                {
                                    // The column tests run only after both row tests pass, because
                                    // the four tests form one else-if chain; sub-column 4, for
                                    // example, is cell 1 with remainder 1.
                                    errorDescription = string.Format("Route # {0,4}: Ending ending col is ({1}) rather than {2}.", foo.Key.RouteCode, col / 3, destCol[(int)foo.Key.DestinationDirection]);
                                }
                                else if ((col % 3) != 1)
                                {
                                    errorDescription = string.Format("Route # {0,4}: Ending subCol is {1} rather than 1.", foo.Key.RouteCode, (col % 3));
                                }
                            }
                        }

                    } while (false);

                    // Any recorded message counts as one error, whether or not it is shown.
                    if (errorDescription.Length > 0)
                    {
                        errors++;

                        if (reportErrors)
                        {
                            // Blocks until the user chooses Retry or Cancel; the route code
                            // appears both in the text and in the formatted description.
                            result = MessageBox.Show(
                                string.Format("Problem with route {0}.\n\n'{1}'\n\nPress Retry to break for debugging or cancel to continue.",
                                foo.Key.RouteCode.ToString(),
                                errorDescription),
                                "Autoroute Validate",
                                MessageBoxButtons.RetryCancel);

                            // Nothing in this method changes the route, so unless the data is
                            // changed elsewhere in the meantime, Retry brings back the same
                            // message.
                            if (result == DialogResult.Retry)
                            {
                                retry = true;
                            }
                            else
                            {
                                // Cancel turns reporting off for the rest of this call only, since
                                // reportErrors is the method's own parameter; later failures are
                                // still counted.
                                reportErrors = false;
                            }
                        }
                    }
                } while (retry);
            }

            // Zero means no route failed any check on any pass.
            return errors;
        }
    }
}
