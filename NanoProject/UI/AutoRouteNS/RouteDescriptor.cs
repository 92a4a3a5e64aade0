/*
 * A value type describing one route: a code, a start and an end anchor, the direction to an
 * adjacent cell, and a priority. Equality and hashing look only at the two anchors and the
 * direction. Ordering looks only at the priority. So two descriptors can be equal while sorting
 * apart, or tie in a sort while being unequal.
 */
using System;

namespace NanoProject.UI.AutoRouteNS
{
  internal struct RouteDescriptor:
    IComparable
  {
      #region Constructor
      public RouteDescriptor( uint number, Anchors start, Anchors end, AdjacentCellDirections adjacentcell, uint priority )
      {
        RouteCode = number;
        StartAnchor = start;
        EndAnchor = end;
        DestinationDirection = adjacentcell;
        RoutePriority = priority;
      }
      #endregion Constructor

    #region Equals and Comparison
    /// <summary>
    /// RouteCode and RoutePriority are ignored here. A boxed value of any other type fails the
    /// GetType test and gives false rather than an invalid cast.
    /// </summary>
    public override bool Equals( Object obj )
    {
      if (ReferenceEquals(obj, null))
        return false;

      if (GetType() != obj.GetType())
        return false;

      RouteDescriptor cell = (RouteDescriptor)obj;

      return ((StartAnchor== cell.StartAnchor))
             && (EndAnchor == cell.EndAnchor)
             && (DestinationDirection == cell.DestinationDirection);
    }

    /// <summary>
    /// The operator compares the same three fields as Equals, so == and Equals always agree.
    /// </summary>
    public static bool operator ==( RouteDescriptor C1, RouteDescriptor C2 )
    {
      return ( (C1.StartAnchor == C2.StartAnchor))
             && (C1.EndAnchor == C2.EndAnchor)
             && (C1.DestinationDirection == C2.DestinationDirection);
    }
    public static bool operator !=( RouteDescriptor C1, RouteDescriptor C2 )
    {
      return !(C1 == C2);
    }
   #endregion Equals and Comparison

    public AdjacentCellDirections DestinationDirection;
    public uint RouteCode;
    public uint RoutePriority;
    public Anchors StartAnchor;
    public Anchors EndAnchor;

    #region Interface IComparable
    /// <summary>
    /// Any argument that is not a RouteDescriptor, including null, throws. Descriptors are ordered
    /// by ascending RoutePriority.
    /// </summary>
    public int CompareTo( object obj )
    {
      if (obj is RouteDescriptor)
      {
        RouteDescriptor r = (RouteDescriptor)obj;
        return RoutePriority.CompareTo( r.RoutePriority );
      }

      throw new System.ArgumentException( "obj must be an RouteDescriptor" );
    }
    #endregion Interface IComparable
    /// <summary>
    /// The hash uses the same three fields as Equals, so equal descriptors get equal hashes. The
    /// unchecked block lets the multiplications by 31 wrap instead of throwing on overflow.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        int hash = StartAnchor.GetHashCode();
        hash = hash * 31 + EndAnchor.GetHashCode();
        hash = hash * 31 + DestinationDirection.GetHashCode();
        return hash;
      }
    }

      public override string ToString()
    {
      // The format places the direction before the end anchor. Start and end are shown through the
      // debug-name lookup rather than the raw enum value.
      return string.Format( "#{0} From {1} to {2} {3}",
                            RouteCode,
                            Blocks.BlockBase.AnchorDebugNames[StartAnchor],
                            DestinationDirection.ToString(),
                            Blocks.BlockBase.AnchorDebugNames[EndAnchor] );
    }
  }
}
