using System.Windows.Forms;

using NanoProject.UI.AutoRouteNS;

namespace NanoProject.UI.LogicEditor
{
    /// <summary>
    /// A small helper struct used in finding a path in the auto router.
    /// </summary>
    struct BestPath
    {
        //Simple Members
        public FlowChartPoint End;
        /// <summary>
        /// Route taken to reach End while the auto router compares candidate paths.
        /// </summary>
        public RouteList Route;

    }

}
