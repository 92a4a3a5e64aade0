/*
 * A list of block connections with lookups by connection type, source anchor and destination
 * address, each returning the first match in list order or null. The static predicates each test
 * one connection's type or anchor and are passed to List.Find, as SwapYesNo and the clockwise and
 * counterclockwise pickers do. SwapYesNo changes the Yes and No connections in place, creating no
 * new objects.
 */
using System;
using System.Collections.Generic;
using NanoProject.Blocks;

namespace NanoProject
{
	/// <summary>
	/// This is the container-class of Connections.
	/// </summary>
	public class Connections : List<Connection>
	{
		// Will modify this connections object so that
		// Yes and No connections will be swapped
		// WILL NOT create new Connection objects
		public void SwapYesNo()
		{
			Connection conny;
			Connection conno;

			// Both lookups happen before any change, so a missing Yes or No connection throws with
			// nothing altered; only the first Yes and the first No are swapped.
			conny = base.Find(YesConnection);
			conno = base.Find(NoConnection);

			if (conny == null || conno == null)
			{
				throw(new Exception("Connections:Swap YesNo Block does not have Yes and/or No Connection"));
			}

			// Only the type flips, so each connection keeps its destination and anchors but now
			// stands for the opposite outcome.
			conny._Type = ConnectionTypes.No;
			conno._Type = ConnectionTypes.Yes;
		}

		public Connection FindConnection(ConnectionTypes type)
		{
			foreach (Connection conn in this)
			{
				if (conn.Type == type)
				{
					return(conn);
				}
			}

			return(null);
		}

		public Connection FindConnection(Anchors sourceAnchor)
		{
			foreach (Connection conn in this)
			{
				if (conn.SourceAnchor == sourceAnchor)
				{
					return(conn);
				}
			}

			return(null);
		}

		public Connection FindConnection(BlockAddress destinationAddress)
		{
			foreach (Connection conn in this)
			{
				if (conn.DestBlock != null)
				{
					// This is not perfect - sometimes true when it should be false. 
					if (conn.DestBlock.Address == destinationAddress)
					{
						return(conn);
					}
				}
			}

			return(null);
		}

		public static bool OutConnection(Connection Test)
		{
			return(Test.Type == ConnectionTypes.Out);
		}

		public static bool YesConnection(Connection Test)
		{
			return(Test.Type == ConnectionTypes.Yes);
		}

		public static bool NoConnection(Connection Test)
		{
			return(Test.Type == ConnectionTypes.No);
		}

		public static bool TopAnchor_Destination(Connection Test)
		{
			return(Test._DestAnchor == Anchors.BlockTop);
		}

		public static bool LeftSideAnchor_Destination(Connection Test)
		{
			return(Test._DestAnchor == Anchors.BlockLeftSide);
		}

		public static bool LeftSideAnchor_Source(Connection Test)
		{
			return(Test._SourceAnchor == Anchors.BlockLeftSide);
		}

		public static bool BottomAnchor_Source(Connection Test)
		{
			return(Test._SourceAnchor == Anchors.BottomCenter);
		}

		/// <summary>
		/// Matches both right-side source anchors.
		/// </summary>
		public static bool RightSideAnchor_Source(Connection Test)
		{
			return(Test._SourceAnchor == Anchors.BlockRightSide || Test._SourceAnchor == Anchors.BlockRightBottomSide);
		}

		/// <summary>
		/// With no connections this returns null, and a single connection is returned whatever its
		/// anchor. Otherwise a left-side source wins, then bottom-center, and null if neither
		/// exists.
		/// </summary>
		public Connection GetCWSourceAnchor(Connection Test)
		{
			if (this.Count == 0)
			{
				return(null);
			}

			if (this.Count == 1)
			{
				return(this[0]);
			}

			// Exists and Left Side Anchor
			if (this.Find(LeftSideAnchor_Source) != null)
			{
				return(this.Find(LeftSideAnchor_Source));
			}

			return(Find(BottomAnchor_Source));
		}

		/// <summary>
		/// Same order as GetCWSourceAnchor, with the right side preferred instead of the left.
		/// </summary>
		public Connection GetCCWSourceAnchor(Connection Test)
		{
			if (this.Count == 0)
			{
				return(null);
			}

			if (this.Count == 1)
			{
				return(this[0]);
			}

			// Exists and Right Side Anchor
			if (this.Find(RightSideAnchor_Source) != null)
			{
				return(this.Find(RightSideAnchor_Source));
			}

			return(Find(BottomAnchor_Source));
		}
	} 
}
