/*
 * Pairs a route descriptor with its list of directions so routes can be sorted. CompareTo puts
 * routes with exactly two directions first, then routes whose first direction matches the shared
 * static StartBias, and otherwise falls back to the descriptor's own comparison. StartBias must be
 * set before sorting.
 */
using System;
using System.Runtime.CompilerServices;
using Utilities;
namespace NanoProject.UI.AutoRouteNS
{
internal struct AdjacentCellRoute : System.IComparable
{
	public AdjacentCellRoute(RouteDescriptor routeDescriptor, RouteList routeList)
	{
		this.Descriptor = routeDescriptor;
		this.DirectionList = routeList;
	}//AdjacentCellRoute
	
	public int CompareTo(object obj)
	{
		if (obj is AdjacentCellRoute)
		{
			AdjacentCellRoute other = (AdjacentCellRoute) obj;
			// Equal descriptors with equal priority count as the same route. Otherwise a route
			// with exactly two directions sorts ahead of one with any other count.
			if (this.Descriptor == other.Descriptor && this.Descriptor.RoutePriority == other.Descriptor.RoutePriority)
			return 0;
			else if (this.DirectionList.Count == 2 && other.DirectionList.Count != 2)
			return -1;
			else if (other.DirectionList.Count == 2 && this.DirectionList.Count != 2)
			return 1;
			else if (this.DirectionList[0] == other.DirectionList[0] || AdjacentCellRoute.StartBias== Directions.None)
			return Descriptor.CompareTo(other.Descriptor);
			else if (this.DirectionList[0] == AdjacentCellRoute.StartBias)
			return -1;
			else if (other.DirectionList[0] == AdjacentCellRoute.StartBias)
			return 1;
			else
			return this.Descriptor.CompareTo(other.Descriptor);
		}//if
		// Null or any other type is rejected rather than ordered.
		throw new System.ArgumentException("obj must be an AdjacentCellRoute");
	}//CompareTo
	
	/// <summary>
	/// This method returns a string that shows the direction of a route. 
	/// </summary>
	public override string ToString()
	{
		return string.Format("Route#={0}, Direction={1}, Priority={2}]", this.Descriptor.RouteCode, ((Directions)this.DirectionList[0]).ToString(), this.Descriptor.RoutePriority);
	}//ToString

/// <summary>
/// Shared by every instance. When it is Directions.None, CompareTo ignores first directions and
/// uses the descriptor order.
/// </summary>
public static NanoProject.UI.Directions StartBias;
public RouteDescriptor Descriptor;
public RouteList DirectionList;
}//AdjacentCellRoute
}//namespace
