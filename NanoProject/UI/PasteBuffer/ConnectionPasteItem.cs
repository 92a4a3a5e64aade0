using System;

using NanoProject.Blocks;
using NanoProject.UI.AutoRouteNS;

namespace NanoProject.UI.PasteBuffer
{
    /// <summary>
    /// Contains a connection between two copied blocks and the route of its connector, so it can
    /// be rebuilt at the paste addresses.
    /// </summary>
    public sealed class ConnectionPasteItem : PasteItem
    {
        #region Fields
        public BlockAddress SourceAddress;
        public BlockAddress DestAddress;
        public ConnectionTypes ConnectionType;
        public LineTypes LineType;
        public Anchors SourceAnchor;
        public Anchors DestAnchor;
        public bool OneScanWait;
        /// <summary>
        /// Directions of the connector from its source; null when the connector is to be routed anew.
        /// </summary>
        public RouteList RouteList;
        #endregion

        public ConnectionPasteItem(BlockAddress sourceAddress, BlockAddress destAddress,
                                   ConnectionTypes connectionType, LineTypes lineType,
                                   Anchors sourceAnchor, Anchors destAnchor,
                                   bool oneScanWait, RouteList routeList)
            : base(FlowChartObjectTypes.Connection)
        {
            SourceAddress = sourceAddress;
            DestAddress = destAddress;
            ConnectionType = connectionType;
            LineType = lineType;
            SourceAnchor = sourceAnchor;
            DestAnchor = destAnchor;
            OneScanWait = oneScanWait;
            RouteList = routeList;
        }

        public override String ToString()
        {
            return String.Format("CPI: {0} Connection From {1}:{2} To {3}:{4}",
                ConnectionType.ToString(), SourceAddress.ToString(), SourceAnchor.ToString(), DestAddress.ToString(), DestAnchor.ToString());
        }
    }
}
