using System;
using System.Collections.Generic;

namespace NanoProject.UI.AutoRouteNS
{
    /// <summary>
    /// The steps of a connector route, one direction per segment, in the order they are walked
    /// from the start anchor.
    /// </summary>
    public sealed class RouteList : List<Directions>
    {
        public RouteList()
        {
        }

        public RouteList(params Directions[] directions)
            : base(directions)
        {
        }

        /// <summary>
        /// Copies the steps, so the new route can be changed without touching the original.
        /// </summary>
        public RouteList(IEnumerable<Directions> route)
            : base(route)
        {
        }
    }
}
