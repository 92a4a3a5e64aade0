using System;
using System.Collections.Generic;
using Utilities;
using NanoProject.Blocks;
using NanoProject.UI.AutoRouteNS;

namespace NanoProject.UI.LogicEditor
{
  /// <summary>
  /// Class to manage the route around operations. Created when starting a
  /// route around, passed between the HitTest object and the Automatic routing class
  /// and disposed of when operation is complete
  /// </summary>
  internal sealed class InCellRouteAround {
    /// <summary>
    /// All fields are public and set by whoever drives the route-around; this class holds state
    /// only and checks nothing.
    /// </summary>
    public RouteList RouteAround;
    public int ConnectorNumber;
    public MoveableRouteTypes Type;
    public InCellRoutes OpenRoute;
    public Segment Segment1;
    public Segment Segment2;
    public List<Segment> Segments = new List<Segment>();
  }
}
