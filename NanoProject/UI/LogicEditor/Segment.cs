/*
 * Defines one wire segment in the logic editor's cell grid, running from a start point to an end
 * point with a direction, a line type and display flags. Value equality compares every field, and
 * the equality operators route through it. DeepCopy and Empty build fresh instances through the
 * single constructor. CellSegmentID classifies the segment by the anchors of its two ends into a
 * fixed set of cell-relative IDs, and ToString packs the fields into a compact text form.
 */
using System;
using NanoProject.Blocks;

namespace NanoProject.UI.LogicEditor
{
    public sealed class Segment
    {
        #region Public Fields

        public SegmentPoint Start;
        public SegmentPoint End;
        public Directions Direction;
        public LineTypes Type;
        /// <summary>
        /// Not set by the constructor's arguments; it always starts false, and DeepCopy does not
        /// carry it over.
        /// </summary>
        public Boolean Overlay;
        /// <summary>
        /// Like Overlay, it is reset to false by the constructor, so a DeepCopy result has it false
        /// even when the source had it true.
        /// </summary>
        public Boolean GrabHandle;
        public int ConnectorID;  // ConnectorID is used for copy/paste of a multi-selection and Undo/Redo; it has the same # as its parent/wire.
        #endregion

        #region Constructors

        /// <summary>
        /// Overlay and GrabHandle are not arguments here, so every construction path leaves both
        /// false.
        /// </summary>
        public Segment(SegmentPoint newStart, SegmentPoint newEnd, LineTypes newType, Directions newDirection, int newConnectorID)
        {
            Start = newStart;
            End = newEnd;
            Direction = newDirection;
            Type = newType;
            ConnectorID = newConnectorID;
            Overlay = false;
            GrabHandle = false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The endpoints are rebuilt with the SegmentPoint copy constructor so the copy does not
        /// share point objects with the source. Type, Direction and ConnectorID carry over. Overlay
        /// and GrabHandle come back false because the constructor resets them.
        /// </summary>
        public Segment DeepCopy()
        {
            return new Segment(new SegmentPoint(this.Start), new SegmentPoint(this.End), Type, Direction, ConnectorID);
        }

        #region Per .NET Guidelines
        /// <summary>
        /// Compares all seven fields, so two distinct instances with equal points, flags and
        /// ConnectorID count as equal. Endpoint comparison uses whatever == SegmentPoint defines.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            Segment p = obj as Segment;
            if ((p == null) || (this.GetType() != p.GetType()))
            {
                return false;
            }
            return ((p.Start == this.Start) && (p.End == this.End) && (p.Direction == this.Direction) &&
                (p.Type == this.Type) && (p.Overlay == this.Overlay) && (p.ConnectorID == this.ConnectorID) && (p.GrabHandle == this.GrabHandle));
        }

        /// <summary>
        /// Returns the base object hash, so the hash depends on the instance and not on the fields
        /// Equals compares.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The casts to Object force reference null checks; without them these comparisons would
        /// call this operator again and recurse.
        /// </summary>
        public static Boolean operator ==(Segment S1, Segment S2)
        {
            if (((Object)S1 == null) && ((Object)S2 == null))
            {
                return true;
            }
            if ((Object)S1 == null)
            {
                return false;
            }
            // S1 is known non-null here, so Equals handles a null S2 by returning false.
            return S1.Equals(S2);
        }

        public static Boolean operator !=(Segment S1, Segment S2)
        {
            if (((Object)S1 == null) && ((Object)S2 == null))
            {
                return false;
            }
            if ((Object)S1 == null)
            {
                return false;
            }
            return !S1.Equals(S2);
        }

        #endregion

        #endregion

        #region Segment Empty

        /// <summary>
        /// Each read builds a new instance: both points have false flags, Anchors.None and
        /// BlockAddress.None, the type is Normal, the direction is None and ConnectorID is 0. Test
        /// for it with == or Equals, which compare fields, rather than by reference.
        /// </summary>
        public static Segment Empty
        {
            get { return new Segment(new SegmentPoint(false, false, Anchors.None, BlockAddress.None), new SegmentPoint(false, false, Anchors.None, BlockAddress.None), LineTypes.Normal, Directions.None, 0); }
        }

        #endregion

        /// <summary>
        /// Maps the pair of end anchors to one cell segment ID. Most pairs map the same way in
        /// either order. For example, Start TopLeft with End Left gives TL_CL, and Start Left with
        /// End TopLeft also gives TL_CL. Pairs not listed give BadCellSegmentID.
        /// </summary>
        public SegmentID CellSegmentID
        {
            get
            {
                switch (Start.Anchor)
                {
                    case (Anchors.TopCenter):
                        switch (End.Anchor)
                        {
                            case (Anchors.TopLeft): return (SegmentID.TL_TC);
                            case (Anchors.TopRight): return (SegmentID.TC_TR);
                            case (Anchors.Center): return (SegmentID.TC_CC);
                            case (Anchors.BlockTop): return (SegmentID.TC_BkT);
                            case (Anchors.BottomCenter): return (SegmentID.TC_pBC);
                            default: return SegmentID.BadCellSegmentID;
                        }
                    case (Anchors.TopLeft):
                        switch (End.Anchor)
                        {
                            case (Anchors.TopCenter): return (SegmentID.TL_TC);
                            case (Anchors.Left): return (SegmentID.TL_CL);
                            case (Anchors.BottomLeft): return (SegmentID.TL_pBL);
                            case (Anchors.TopRight): return (SegmentID.TL_pTR);
                            default: return SegmentID.BadCellSegmentID;
                        }
                    case (Anchors.Left):
                        switch (End.Anchor)
                        {
                            case (Anchors.TopLeft): return (SegmentID.TL_CL);
                            case (Anchors.Center): return (SegmentID.CL_CC);
                            case (Anchors.BottomLeft): return (SegmentID.CL_BL);
                            case (Anchors.BlockLeftSide): return (SegmentID.CL_BkL);
                            case (Anchors.Right): return (SegmentID.CL_pCR);
                            default: return SegmentID.BadCellSegmentID;
                        }
                    case (Anchors.BottomLeft):
                        switch (End.Anchor)
                        {
                            case (Anchors.Left): return (SegmentID.CL_BL);
                            // BlockBottom is treated as BottomCenter here and in the other bottom
                            // cases, so either anchor yields the same ID.
                            case (Anchors.BottomCenter):
                            case (Anchors.BlockBottom): return (SegmentID.BL_BC);
                            case (Anchors.TopLeft): return (SegmentID.BL_nTL);
                            case (Anchors.BottomRight): return (SegmentID.BL_pBR);
                            default: return SegmentID.BadCellSegmentID;
                        }
                    case (Anchors.BottomCenter):
                    case (Anchors.BlockBottom):
                        switch (End.Anchor)
                        {
                            case (Anchors.BottomLeft): return (SegmentID.BL_BC);
                            case (Anchors.BottomRight): return (SegmentID.BC_BR);
                            case (Anchors.TopCenter): return (SegmentID.BC_nTC);
                            // Both ends at the bottom center (or BlockBottom) fall through the
                            // break to the BadCellSegmentID return below.
                            case (Anchors.BottomCenter):
                            case (Anchors.BlockBottom): break;
                            case (Anchors.Center): return (SegmentID.CC_BC);
                            default: return SegmentID.BadCellSegmentID;
                        }
                        return SegmentID.BadCellSegmentID;
                    case (Anchors.BottomRight):
                        switch (End.Anchor)
                        {
                            case (Anchors.Right): return (SegmentID.CR_BR);
                            case (Anchors.BottomCenter):
                            case (Anchors.BlockBottom): return (SegmentID.BC_BR);
                            case (Anchors.BottomLeft): return (SegmentID.BR_nBL);
                            case (Anchors.TopRight): return (SegmentID.BR_nTR);
                            case (Anchors.BlockRightBottomSide): return (SegmentID.BkBR_BR);
                            default: return SegmentID.BadCellSegmentID;
                        }
                    case (Anchors.Right):
                        switch (End.Anchor)
                        {
                            case (Anchors.TopRight): return (SegmentID.TR_CR);
                            case (Anchors.Center): return (SegmentID.CC_CR);
                            case (Anchors.Left): return (SegmentID.CR_nCL);
                            case (Anchors.BottomRight): return (SegmentID.CR_BR);
                            case (Anchors.BlockRightSide): return (SegmentID.BkR_CR);
                            default: return SegmentID.BadCellSegmentID;
                        }
                    case (Anchors.TopRight):
                        switch (End.Anchor)
                        {
                            case (Anchors.TopCenter): return (SegmentID.TC_TR);
                            case (Anchors.TopLeft): return (SegmentID.TR_nTL);
                            case (Anchors.Right): return (SegmentID.TR_CR);
                            case (Anchors.BottomRight): return (SegmentID.TR_pBR);
                            default: return SegmentID.BadCellSegmentID;
                        }
                    case (Anchors.Center):
                        switch (End.Anchor)
                        {
                            case (Anchors.TopCenter): return (SegmentID.TC_CC);
                            case (Anchors.Left): return (SegmentID.CL_CC);
                            case (Anchors.Right): return (SegmentID.CC_CR);
                            case (Anchors.BottomCenter):
                            case (Anchors.BlockBottom): return (SegmentID.CC_BC);
                            default: return SegmentID.BadCellSegmentID;
                        }
                    // The block anchors accept only a few partners each. For example, BlockTop
                    // pairs with TopCenter for TC_BkT or with BlockRightSide for BkR_BkT.
                    case (Anchors.BlockTop):
                        return (End.Anchor == Anchors.TopCenter) ? SegmentID.TC_BkT : (End.Anchor == Anchors.BlockRightSide) ? SegmentID.BkR_BkT : SegmentID.BadCellSegmentID;
                    case (Anchors.BlockLeftSide):
                        return (End.Anchor == Anchors.Left) ? SegmentID.CL_BkL : SegmentID.BadCellSegmentID;
                    case (Anchors.BlockRightSide):
                        return (End.Anchor == Anchors.Right) ? SegmentID.BkR_CR : (End.Anchor == Anchors.BlockTop) ? SegmentID.BkR_BkT : SegmentID.BadCellSegmentID;
                    case (Anchors.BlockRightBottomSide):
                        return (End.Anchor == Anchors.BottomRight) ? SegmentID.BkBR_BR : SegmentID.BadCellSegmentID;
                    default: return SegmentID.BadCellSegmentID;
                }
            }
        }

        public override string ToString()
        {
            // The direction text is a two-character slice of the literal starting at twice the
            // enum's integer value. A value of 0 gives "--" and a value of 1 gives "Up". A value
            // above 5 would run past the 12-character string and make Substring throw. Overlay and
            // GrabHandle print as T or F.
            return string.Format("{0}->{1},{2},{3},{4},C#={5}", Start.ToString(), End.ToString(), ("--UpDnLfRtLp".Substring(((int)Direction) * 2, 2)), (Overlay ? "T" : "F"), (GrabHandle ? "T" : "F"), ConnectorID);
        }

        #region Enums

        /// <summary>
        /// The values run from 0 to 28 in declaration order, grouped by row and kind as the
        /// trailing comments show.
        /// </summary>
        public enum SegmentID
        {
            // TC=Top Center, TL=Top Left, CL=Center Left, CC=Center, etc.
            TL_TC, TC_TR, TR_nTL,                      // top three.
            TL_CL, TC_CC, TR_CR,                           // top verticals.
            CL_CC, CC_CR, CR_nCL,                      // center three.
            CL_BL, CC_BC, CR_BR,                           // bottom verticals.
            BL_BC, BC_BR, BR_nBL,                      // bottom three.
            BL_nTL, BC_nTC, BR_nTR,                      // jog left, center and right, straight up.
            TC_BkT, CL_BkL, BkR_CR, BkBR_BR,                 // Four Background touchers (TC, CL, BkR, BkBR)
            TL_pBL, TC_pBC, TR_pBR,                      // three inverted jogs on top.
            TL_pTR, CL_pCR, BL_pBR,                      // three inverted jogs on left-right
            BkR_BkT,                                    // background left jog
            /// <summary>
            /// MaxCellSegmentID shares BadCellSegmentID's value of 29, which equals the number of
            /// valid IDs before it.
            /// </summary>
            BadCellSegmentID, MaxCellSegmentID = BadCellSegmentID
        };

        #endregion
    }
}
