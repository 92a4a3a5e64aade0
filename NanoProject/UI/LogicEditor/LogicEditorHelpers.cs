using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using NanoProject.Blocks;



namespace NanoProject.UI.LogicEditor
{
    #region Structs
    /// <summary>
    /// Used by LogicUI to track mouse movements
    /// </summary>
    public struct MouseState
    {
        public bool InMove;
        public bool Captured;
        public bool InsideBlock;
        public bool OutsideGrid;
        public bool CellHasBlock;
        public int NoteNumber; // Used for note deleting.
        public Point Position;
        public Point CellRelative;
        public ObjectDragModes DragMode;
        public int Row;
        public int Col;

        public BlockAddress DragStart;

        public Anchors Anchor;
        public MouseSegments Segment;

        public Sides NoteResizeSide;
        
        public MouseEventArgs LastMoveArg;

        public Timer ScrollTimer;
        public bool AutoScroll;
        public Sides ScrollZone;
        public bool BelowDiagonal;

        // When pinning a note, this is the proportion into
        // a block where the click occured.
        public float VertLocation;
        public float HorzLocation;

        /// <summary>
        /// Built fresh from Row and Col on each read, so changing Row or Col moves the address too.
        /// </summary>
        public BlockAddress Address
        {
            get
            {
                return new BlockAddress(Row, Col);
            }
        }
    };

    /// <summary>
    /// Used for WHEN/ENDW Deletion tracking
    /// </summary>
    public struct DoLoopInfo
    {
        /// <summary>
        /// Both ends of a WHEN/ENDW pair are kept together, so deleting one block can find and
        /// remove its partner.
        /// </summary>
        public BlockAddress DoBlockAddress;
        public BlockAddress CompanionBlockAddress;

        public DoLoopInfo(BlockAddress newDoBlock, BlockAddress newLoopBlock)
        {
            DoBlockAddress = newDoBlock;
            CompanionBlockAddress = newLoopBlock;
        }
    };
    #endregion

    #region Internal Routing Classes
    /// <summary>
    /// An internal structure for keeping track of routes
    /// </summary>
    public sealed class DetailedRoute
    {
        public uint RouteNumber;
        public List<Segment> Segments = new List<Segment>();
        public PathStatuses Status;

        /// <summary>
        /// Lists the segment directions in order, separated by commas, e.g. three segments give
        /// "A,B,C". It is meant for diagnostics and says nothing about Status or RouteNumber.
        /// </summary>
        public override string ToString()
        {
            // Return empty route if no segments
            if (Segments.Count == 0)
                return "Empty Route";

            // Return route as a string
            StringBuilder output = new StringBuilder();

            for (int i = 0; i < Segments.Count; i++)
            {
                output.AppendFormat("{0}", Segments[i].Direction.ToString());
                if (i < Segments.Count - 1) output.Append(",");
            }

            return output.ToString();
        }
    }
    #endregion
}
