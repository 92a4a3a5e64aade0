/*
 * Represents a position on a grid of blocks as a BlockAddress (row and column) plus an Anchor,
 * which is one of nine spots inside a block: three across (Left, Center, Right) on each of three
 * rows (Top, middle, Bottom). It also packs four boolean flags into one integer.
 * CreatetAdjacentSegmentPoint and MoveToNextPoint step a point one anchor at a time in a
 * direction, and cross into the next block when the step leaves the current one. The first returns
 * a new point, or null when the step is not possible. The second changes the point in place.
 * Equality and hashing use only the anchor and address, so the flags never affect comparisons or
 * dictionary lookups.
 */
using System;
using NanoProject.Blocks;
using Utilities;
using NanoProject;


namespace NanoProject.UI.LogicEditor
{
    /// <summary>
    /// Mutable value holder. Anchor and Address are public fields, and Row and Col write through to
    /// Address, so a point used as a dictionary key or set member must not be changed while stored,
    /// because its hash depends on all three.
    /// </summary>
    public sealed class SegmentPoint
    {
        /// <summary>
        /// Bit field behind Origin (1), End (2), CrossOver (4) and Corner (8). For example, Origin
        /// and Corner set gives 9.
        /// </summary>
        int _SegmentFlags;
        /// <summary>
        /// Position inside the block. The movement switches handle the nine Top, middle and Bottom
        /// values; any other value, such as Anchors.None, falls to their default branches.
        /// </summary>
        public Anchors Anchor;
        /// <summary>
        /// Block the anchor sits in. Row and Col are changed directly by the movement methods and
        /// by the Row/Col properties.
        /// </summary>
        public BlockAddress Address;


        /// <summary>
        /// Copy constructor. Only the Origin and End flags are carried over; CrossOver and Corner
        /// start cleared, because _SegmentFlags starts at 0.
        /// </summary>
        public SegmentPoint(SegmentPoint source)
        {
            Origin = source.Origin;
            End = source.End;
            Anchor = source.Anchor;
            // The copy gets its own BlockAddress built from the source's.
            // CreatetAdjacentSegmentPoint depends on this when it decrements or increments Row/Col
            // on the copy and leaves the input point unchanged.
            Address = new BlockAddress(source.Address);
        }
        /// <summary>
        /// Sets the Origin and End flags and the anchor, and builds a fresh BlockAddress from
        /// newAddress, so later edits to this point do not go through the caller's address object.
        /// </summary>
        public SegmentPoint(bool newOrigin, bool newEnd, Anchors newAnchor, BlockAddress newAddress)
        {
            Origin = newOrigin;
            End = newEnd;
            Anchor = newAnchor;
            Address = new BlockAddress(newAddress);
        }
        /// <summary>
        /// Default point: Address is BlockAddress.None and all flags are false, so IsEmpty returns
        /// true until Address is replaced.
        /// </summary>
        public SegmentPoint()
        {
            Address = BlockAddress.None;
        }

        /// <summary>
        /// Returns a new point one anchor step away from segmentPoint, and leaves the input
        /// untouched. It returns null for Loop, for an anchor outside the nine handled ones, or
        /// when the step would leave the grid. A direction that none of the cases handle returns an
        /// unchanged copy.
        /// </summary>
        public static SegmentPoint CreatetAdjacentSegmentPoint(SegmentPoint segmentPoint, Directions direction)
        {
            // Checked before the copy is made, so a Loop request costs no allocation.
            if (direction == Directions.Loop) { return null; }
            var newSegmentPoint = new SegmentPoint(segmentPoint);
            switch (direction)
            {
                case Directions.Up:
                    // The block row changes only when FCEUtil.OnTheTop accepts the anchor. The
                    // switch below then turns a top anchor into the bottom anchor of the same
                    // column, which places it in the block above.
                    if (FCEUtil.OnTheTop(newSegmentPoint.Anchor))
                    {
                        // Row 0 is the top edge of the grid, so there is no block above and no
                        // adjacent point exists.
                        if (newSegmentPoint.Address.Row == 0)
                        {
                            return null;
                        }
                        newSegmentPoint.Address.Row--;
                    }

                    // Vertical steps move one anchor row upward: bottom to middle, middle to top,
                    // and top wraps to bottom. For example, Row 3 TopCenter becomes Row 2
                    // BottomCenter, while Row 3 Center becomes Row 3 TopCenter.
                    switch (newSegmentPoint.Anchor)
                    {
                        case Anchors.TopLeft:
                            newSegmentPoint.Anchor = Anchors.BottomLeft;
                            break;
                        case Anchors.TopCenter:
                            newSegmentPoint.Anchor = Anchors.BottomCenter;
                            break;
                        case Anchors.TopRight:
                            newSegmentPoint.Anchor = Anchors.BottomRight;
                            break;
                        case Anchors.Left:
                            newSegmentPoint.Anchor = Anchors.TopLeft;
                            break;
                        case Anchors.Center:
                            newSegmentPoint.Anchor = Anchors.TopCenter;
                            break;
                        case Anchors.Right:
                            newSegmentPoint.Anchor = Anchors.TopRight;
                            break;
                        case Anchors.BottomLeft:
                            newSegmentPoint.Anchor = Anchors.Left;
                            break;
                        case Anchors.BottomCenter:
                            newSegmentPoint.Anchor = Anchors.Center;
                            break;
                        case Anchors.BottomRight:
                            newSegmentPoint.Anchor = Anchors.Right;
                            break;
                        // Anchors outside the nine handled positions have no neighbour, so the
                        // whole call yields null rather than a copy with a stale anchor.
                        default:
                            return null;
                    }
                    break;

                case Directions.Down:
                    // Mirror of the Up case. FCEUtil.OnTheBottom decides whether the step enters
                    // the block below, where the bottom anchor becomes the top anchor of that
                    // block.
                    if (FCEUtil.OnTheBottom(newSegmentPoint.Anchor))
                    {
                        // MaxRowIndex is treated as the last valid row, inclusive. If it were 7, a
                        // bottom anchor on row 7 returns null, while row 6 moves to row 7.
                        if (newSegmentPoint.Address.Row >= Utilities.App.Product.MaxRowIndex)
                        {
                            return null;
                        }
                        newSegmentPoint.Address.Row++;
                    }

                    // Downward order is top to middle, middle to bottom, and bottom wraps to top.
                    // For example, BottomRight on row 2 becomes TopRight on row 3.
                    switch (newSegmentPoint.Anchor)
                    {
                        case Anchors.TopLeft:
                            newSegmentPoint.Anchor = Anchors.Left;
                            break;
                        case Anchors.TopCenter:
                            newSegmentPoint.Anchor = Anchors.Center;
                            break;
                        case Anchors.TopRight:
                            newSegmentPoint.Anchor = Anchors.Right;
                            break;
                        case Anchors.Left:
                            newSegmentPoint.Anchor = Anchors.BottomLeft;
                            break;
                        case Anchors.Center:
                            newSegmentPoint.Anchor = Anchors.BottomCenter;
                            break;
                        case Anchors.Right:
                            newSegmentPoint.Anchor = Anchors.BottomRight;
                            break;
                        case Anchors.BottomLeft:
                            newSegmentPoint.Anchor = Anchors.TopLeft;
                            break;
                        case Anchors.BottomCenter:
                            newSegmentPoint.Anchor = Anchors.TopCenter;
                            break;
                        case Anchors.BottomRight:
                            newSegmentPoint.Anchor = Anchors.TopRight;
                            break;
                        default:
                            return null;
                    }
                    break;

                case Directions.Left:
                    // The column changes only when FCEUtil.OnTheLeft accepts the anchor. A column
                    // 0 point there has no block to its left and gets null.
                    if (FCEUtil.OnTheLeft(newSegmentPoint.Anchor))
                    {
                        if (newSegmentPoint.Address.Col == 0)
                        {
                            return null;
                        }
                        newSegmentPoint.Address.Col--;
                    }

                    // Horizontal steps cycle Right to Center to Left, and Left wraps to Right of
                    // the previous block. For example, Col 4 Left becomes Col 3 Right, and Col 4
                    // TopCenter becomes Col 4 TopLeft.
                    switch (newSegmentPoint.Anchor)
                    {
                        case Anchors.TopLeft:
                            newSegmentPoint.Anchor = Anchors.TopRight;
                            break;
                        case Anchors.TopCenter:
                            newSegmentPoint.Anchor = Anchors.TopLeft;
                            break;
                        case Anchors.TopRight:
                            newSegmentPoint.Anchor = Anchors.TopCenter;
                            break;
                        case Anchors.Left:
                            newSegmentPoint.Anchor = Anchors.Right;
                            break;
                        case Anchors.Center:
                            newSegmentPoint.Anchor = Anchors.Left;
                            break;
                        case Anchors.Right:
                            newSegmentPoint.Anchor = Anchors.Center;
                            break;
                        case Anchors.BottomLeft:
                            newSegmentPoint.Anchor = Anchors.BottomRight;
                            break;
                        case Anchors.BottomCenter:
                            newSegmentPoint.Anchor = Anchors.BottomLeft;
                            break;
                        case Anchors.BottomRight:
                            newSegmentPoint.Anchor = Anchors.BottomCenter;
                            break;
                        default:
                            return null;
                    }
                    break;

                case Directions.Right:
                    // MaxColIndex is the last valid column, inclusive. A right-side anchor already
                    // in that column cannot move right and gets null.
                    if (FCEUtil.OnTheRight(newSegmentPoint.Anchor))
                    {
                        if (newSegmentPoint.Address.Col >= Utilities.App.Product.MaxColIndex)
                        {
                            return null;
                        }
                        newSegmentPoint.Address.Col++;
                    }

                    // Rightward order is Left to Center to Right, and Right wraps to Left of the
                    // next block. For example, Col 1 BottomRight becomes Col 2 BottomLeft.
                    switch (newSegmentPoint.Anchor)
                    {
                        case Anchors.TopLeft:
                            newSegmentPoint.Anchor = Anchors.TopCenter;
                            break;
                        case Anchors.TopCenter:
                            newSegmentPoint.Anchor = Anchors.TopRight;
                            break;
                        case Anchors.TopRight:
                            newSegmentPoint.Anchor = Anchors.TopLeft;
                            break;
                        case Anchors.Left:
                            newSegmentPoint.Anchor = Anchors.Center;
                            break;
                        case Anchors.Center:
                            newSegmentPoint.Anchor = Anchors.Right;
                            break;
                        case Anchors.Right:
                            newSegmentPoint.Anchor = Anchors.Left;
                            break;
                        case Anchors.BottomLeft:
                            newSegmentPoint.Anchor = Anchors.BottomCenter;
                            break;
                        case Anchors.BottomCenter:
                            newSegmentPoint.Anchor = Anchors.BottomRight;
                            break;
                        case Anchors.BottomRight:
                            newSegmentPoint.Anchor = Anchors.BottomLeft;
                            break;
                        default:
                            return null;
                    }
                    break;

            }

            // All flags copied by the constructor are kept on the result, so Origin and End from
            // the input survive the step.
            return newSegmentPoint;

        }


        /// <summary>
        /// In-place version of CreatetAdjacentSegmentPoint with the same anchor tables. It returns
        /// nothing and never reports failure. At a grid edge the row or column is left as it is,
        /// but the anchor switch still runs, and unknown anchors are left unchanged.
        /// </summary>
        public void MoveToNextPoint(Directions direction)
        {
            // Loop leaves the point exactly as it was.
            if (direction == Directions.Loop) { return; }

            switch (direction)
            {
                case Directions.Up:
                    {
                        // The row is decremented only when FCEUtil.OnTheTop accepts the anchor,
                        // mirroring the factory's Up case.
                        if (FCEUtil.OnTheTop(Anchor))
                        {
                            // Guards against a negative row. On row 0 the address stays put, so a
                            // TopLeft anchor becomes BottomLeft of the same block instead of
                            // producing no result.
                            if (Address.Row > 0)
                            {
                                Address.Row--;
                            }
                        }

                        // Same upward table as the factory: top wraps to bottom, middle goes to
                        // top, bottom goes to middle.
                        switch (Anchor)
                        {
                            case Anchors.TopLeft:
                                Anchor = Anchors.BottomLeft;
                                break;
                            case Anchors.TopCenter:
                                Anchor = Anchors.BottomCenter;
                                break;
                            case Anchors.TopRight:
                                Anchor = Anchors.BottomRight;
                                break;
                            case Anchors.Left:
                                Anchor = Anchors.TopLeft;
                                break;
                            case Anchors.Center:
                                Anchor = Anchors.TopCenter;
                                break;
                            case Anchors.Right:
                                Anchor = Anchors.TopRight;
                                break;
                            case Anchors.BottomLeft:
                                Anchor = Anchors.Left;
                                break;
                            case Anchors.BottomCenter:
                                Anchor = Anchors.Center;
                                break;
                            case Anchors.BottomRight:
                                Anchor = Anchors.Right;
                                break;
                            default:
                                break;
                        }

                    }
                    break;

                // Downward step. The row increases only for anchors FCEUtil.OnTheBottom accepts
                // and only while below MaxRowIndex; the anchor table matches the factory's Down
                // case.
                case Directions.Down:
                    if (FCEUtil.OnTheBottom(Anchor))
                    {
                        // On the last row the address is not advanced, yet the bottom anchor still
                        // becomes the top anchor of the same block below.
                        if (Address.Row < Utilities.App.Product.MaxRowIndex)
                        {
                            Address.Row++;
                        }
                    }

                    switch (Anchor)
                    {
                        case Anchors.TopLeft:
                            Anchor = Anchors.Left;
                            break;
                        case Anchors.TopCenter:
                            Anchor = Anchors.Center;
                            break;
                        case Anchors.TopRight:
                            Anchor = Anchors.Right;
                            break;
                        case Anchors.Left:
                            Anchor = Anchors.BottomLeft;
                            break;
                        case Anchors.Center:
                            Anchor = Anchors.BottomCenter;
                            break;
                        case Anchors.Right:
                            Anchor = Anchors.BottomRight;
                            break;
                        case Anchors.BottomLeft:
                            Anchor = Anchors.TopLeft;
                            break;
                        case Anchors.BottomCenter:
                            Anchor = Anchors.TopCenter;
                            break;
                        case Anchors.BottomRight:
                            Anchor = Anchors.TopRight;
                            break;
                        default:
                            break;
                    }
                    break;

                // Leftward step. Col decreases only for anchors FCEUtil.OnTheLeft accepts and only
                // while above 0; the anchors cycle Right to Center to Left, and Left wraps to
                // Right.
                case Directions.Left:
                    if (FCEUtil.OnTheLeft(Anchor))
                    {
                        if (Address.Col > 0)
                        {
                            Address.Col--;
                        }
                    }

                    switch (Anchor)
                    {
                        case Anchors.TopLeft:
                            Anchor = Anchors.TopRight;
                            break;
                        case Anchors.TopCenter:
                            Anchor = Anchors.TopLeft;
                            break;
                        case Anchors.TopRight:
                            Anchor = Anchors.TopCenter;
                            break;
                        case Anchors.Left:
                            Anchor = Anchors.Right;
                            break;
                        case Anchors.Center:
                            Anchor = Anchors.Left;
                            break;
                        case Anchors.Right:
                            Anchor = Anchors.Center;
                            break;
                        case Anchors.BottomLeft:
                            Anchor = Anchors.BottomRight;
                            break;
                        case Anchors.BottomCenter:
                            Anchor = Anchors.BottomLeft;
                            break;
                        case Anchors.BottomRight:
                            Anchor = Anchors.BottomCenter;
                            break;
                        default:
                            break;
                    }
                    break;

                // Rightward step. Col increases only for anchors FCEUtil.OnTheRight accepts and
                // only while below MaxColIndex; the anchors cycle Left to Center to Right, and
                // Right wraps to Left.
                case Directions.Right:
                    if (FCEUtil.OnTheRight(Anchor))
                    {
                        if (Address.Col < Utilities.App.Product.MaxColIndex)
                        {
                            Address.Col++;
                        }
                    }

                    switch (Anchor)
                    {
                        case Anchors.TopLeft:
                            Anchor = Anchors.TopCenter;
                            break;
                        case Anchors.TopCenter:
                            Anchor = Anchors.TopRight;
                            break;
                        case Anchors.TopRight:
                            Anchor = Anchors.TopLeft;
                            break;
                        case Anchors.Left:
                            Anchor = Anchors.Center;
                            break;
                        case Anchors.Center:
                            Anchor = Anchors.Right;
                            break;
                        case Anchors.Right:
                            Anchor = Anchors.Left;
                            break;
                        case Anchors.BottomLeft:
                            Anchor = Anchors.BottomCenter;
                            break;
                        case Anchors.BottomCenter:
                            Anchor = Anchors.BottomRight;
                            break;
                        case Anchors.BottomRight:
                            Anchor = Anchors.BottomLeft;
                            break;
                        default:
                            break;
                    }
                    break;

                default:
                    break;
            }
        }


        /// <summary>
        /// Bit 1 of _SegmentFlags. Setting it ORs the bit in and clearing it masks the bit out, so
        /// the other three flags are never disturbed.
        /// </summary>
        public bool Origin
        {
            get
            {
                return (_SegmentFlags & 1) == 1;
            }
            set
            {
                if (value)
                {
                    _SegmentFlags |= 1;
                }
                else
                {
                    _SegmentFlags &= ~1;
                }
            }
        }

        /// <summary>
        /// Bit 2 of _SegmentFlags; it is independent of Origin, so a point can be both.
        /// </summary>
        public bool End
        {
            get
            {
                return (_SegmentFlags & 2) == 2;
            }
            set
            {
                if (value)
                {
                    _SegmentFlags |= 2;
                }
                else
                {
                    _SegmentFlags &= ~2;
                }
            }
        }

        /// <summary>
        /// Bit 4 of _SegmentFlags. The copy constructor does not carry it over.
        /// </summary>
        public bool CrossOver
        {
            get
            {
                return (_SegmentFlags & 4) == 4;
            }
            set
            {
                if (value)
                {
                    _SegmentFlags |= 4;
                }
                else
                {
                    _SegmentFlags &= ~4;
                }
            }
        }

        /// <summary>
        /// Bit 8 of _SegmentFlags. Like CrossOver, it is not copied by the copy constructor.
        /// </summary>
        public bool Corner
        {
            get
            {
                return (_SegmentFlags & 8) == 8;
            }
            set
            {
                if (value)
                {
                    _SegmentFlags |= 8;
                }
                else
                {
                    _SegmentFlags &= ~8;
                }
            }
        }

        /// <summary>
        /// Reads and writes Address.Row with no range check, unlike the movement methods, which
        /// keep it within 0 to MaxRowIndex.
        /// </summary>
        public int Row
        {
            get
            {
                return Address.Row;
            }
            set
            {
                Address.Row = value;
                return;
            }

        }

        /// <summary>
        /// Reads and writes Address.Col directly, without the 0 to MaxColIndex limits that the
        /// movement methods apply.
        /// </summary>
        public int Col
        {
            get
            {
                return Address.Col;
            }
            set
            {
                Address.Col = value;
                return;
            }
        }

        /// <summary>
        /// A point counts as empty if either part is unset. A valid address with Anchors.None, or
        /// any anchor on BlockAddress.None, are both empty.
        /// </summary>
        public bool IsEmpty()
        {
            return ((Address == BlockAddress.None) || (Anchor == Anchors.None));
        }

        /// <summary>
        /// Two points are equal when their Anchor and Address match; the four flags are ignored, so
        /// an Origin point equals an End point at the same spot.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }
            else
            {
                // Address equality uses BlockAddress's own == operator, not reference identity of
                // the two points.
                return ((Anchor == ((SegmentPoint)obj).Anchor) && (Address == ((SegmentPoint)obj).Address));
            }

        }

        /// <summary>
        /// Combines Anchor with Row and Col as ((anchorHash * 31) + Row) * 31 + Col. For anchor
        /// hash h, Row 2 and Col 3, this gives h * 961 + 65, consistent with Equals ignoring flags.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = Anchor.GetHashCode();
            // The cast to object forces a reference null check, so a null Address leaves the hash
            // as the anchor's hash alone instead of throwing.
            if ((System.Object)Address != null)
            {
                hash = (hash * 31) + Address.Row;
                hash = (hash * 31) + Address.Col;
            }
            return hash;
        }

        /// <summary>
        /// Casting to object avoids calling this operator recursively. Two nulls are equal and a
        /// null left side is unequal. A non-null left side defers to Equals, which returns false
        /// for a null right side.
        /// </summary>
        public static Boolean operator ==(SegmentPoint C1, SegmentPoint C2)
        {
            if ((System.Object)C1 == null && (System.Object)C2 == null)
            {
                return true;
            }
            else if ((System.Object)C1 == null)
            {
                return false;
            }

            return C1.Equals(C2);
        }

        /// <summary>
        /// Exact negation of operator ==, with the same null rules: two nulls are not unequal, and
        /// one null side is unequal.
        /// </summary>
        public static Boolean operator !=(SegmentPoint C1, SegmentPoint C2)
        {
            if ((System.Object)C1 == null && (System.Object)C2 == null)
            {
                return false;
            }
            else if ((System.Object)C1 == null)
            {
                return true;
            }

            return !(C1.Equals(C2));
        }


        /// <summary>
        /// Debug text: the address, the anchor's name looked up in BlockBase.AnchorDebugNames, then
        /// four flag characters in bit order, with s, e, x, c or a dot. For example, a point with
        /// Origin and Corner set ends with [s..c].
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}({1})[{2}{3}{4}{5}]", Address.ToString(), BlockBase.AnchorDebugNames[Anchor],
                Origin == true ? 's' : '.',
                End == true ? 'e' : '.',
                CrossOver == true ? 'x' : '.',
                Corner == true ? 'c' : '.');
        }
    }
}
