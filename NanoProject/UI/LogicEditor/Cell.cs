/*
 * Models one grid position of the logic editor: its address, the block occupying it, wire
 * segments, vertical links, notes, inside and outside text, hot zone and debugger flags. A block
 * taller than one row covers several cells. The first of these is the root. For RootCell,
 * RootBlock and RootCellAddress to resolve to the root, each other covered cell needs the root set
 * through the RootCell setter and IsRootCell set to false. Those accessors return null or
 * BlockAddress.None whenever this cell's own Block is null. The connector checks test whether a
 * connector end falls in the rows this cell's block covers.
 */
using System;
using NanoProject.Blocks;
using System.Collections.Generic;
using System.Text;

namespace NanoProject.UI.LogicEditor
{
    public sealed class Cell
    {
        public BlockAddress         Address;
        public BlockBase            Block;
        public List<Segment>        Segments;
        public RungVerticals        Verticals;
        public SortedList<int, List<BlockText>>    Notes;
        public BlockTextList        InsideText;
        public List<BlockText>      OutsideText;
        public Anchors              HotZone;
        public DebugStateFlags      DebugState;
        public bool                 RungRoot;

        #region Debugger state flags

        /// <summary>
        /// Flags may combine: a cell with a breakpoint that is also stopped holds 0x03.
        /// </summary>
        [Flags]
        public enum DebugStateFlags : byte
        {
            None                = 0x00,
            Breakpoint          = 0x01,
            Stopped             = 0x02,
        };

        #endregion

        #region Accessors

        public int Row
        {
            get
            {
                return Address.Row;
            }
            set
            {
                Address.Row = value;
            }
        }

        public int Col
        {
            get
            {
                return Address.Col;
            }
            set
            {
                Address.Col = value;
            }
        }

        #endregion

        #region Constructors

        public Cell()
        {
            SharedCtor();
            Address = new BlockAddress(0, 0);
        }
        public Cell(int row, int col)
        {
            SharedCtor();
            Address = new BlockAddress(row, col);
        }

        public Cell(BlockAddress address)
        {
            SharedCtor();
            // Builds a new BlockAddress from the argument instead of storing the caller's object.
            Address = new BlockAddress(address);
        }
        private void SharedCtor()
        {
            // Every cell starts as its own root; cells inside a taller block have to be marked
            // otherwise after construction.
            IsRootCell = true;
            HotZone = Anchors.None;
            Segments = new List<Segment>();
            InsideText = new BlockTextList();
            OutsideText = new BlockTextList();
            // Notes is keyed by an int and kept sorted by that key; all collections start empty.
            Notes = new SortedList<int, List<BlockText>>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Text, hot zone and debug state are not checked, so a cell holding only those still
        /// counts as empty.
        /// </summary>
        public bool IsEmpty()
        {
            bool isEmpty = (Block == null) &&
                            (Notes.Count == 0) &&
                            (Segments.Count == 0) &&
                            (Verticals == RungVerticals.None);
            return isEmpty;
        }

        // If this is a part of a block, return the root cell address.
        // Otherwise, return BlockAddress.None
        public BlockAddress RootCellAddress
        {
            get
            {
                if (this.Block == null)
                {
                    return BlockAddress.None;
                }
                // A non-root cell whose root link was never set throws here.
                return (IsRootCell == true) ? Address : _RootCell.Address;
            }
        }

        public Cell RootCell
        {
            get
            {
                if (this.Block == null)
                {
                    return null;
                }
                return (IsRootCell == true) ? this : _RootCell;
            }
            set
            {
                // Setting the root does not change IsRootCell; the getters keep returning this
                // cell until that flag is false.
                _RootCell = value;
            }
        }

        // If this is a part of a block, return the block in the root cell.
        // Otherwise return this cell's block, which could be null if the block is empty
        public BlockBase RootBlock
        {
            get
            {
                if (this.Block == null)
                {
                    return null;
                }
                return (IsRootCell == true) ? Block : _RootCell.Block;
            }
        }

        public bool IsRootCell;

        private Cell _RootCell;

        // Determines if the source cell for the specified connector is within the bounds of this cell
        internal bool ContainsFCEConnectorSourceBlock(FCEConnector fceConnector)
        {
            // Deleted connector?
            BlockAddress fceSrcCellAddress = fceConnector.StartCellAddress;
            if (fceSrcCellAddress == BlockAddress.None)
            {
                return false;
            }

            // Different column?
            if (fceSrcCellAddress.Col != this.Col)
            {
                return false;
            }

            // Block doesn't encompass the row?
            if ((fceSrcCellAddress.Row < this.Row) || (fceSrcCellAddress.Row > this.Row + this.Block.Height - 1))
            {
                return false;
            }

            // Reached only when the end's column matches and its row lies in Row..Row+Height-1,
            // e.g. Row 3 with Height 2 accepts rows 3 and 4. Block must not be null, since its
            // Height is read.
            return true;
        }

        // Determines if the destination cell for the specified connector is within the bounds of this cell
        internal bool ContainsFCEConnectorDestBlock(FCEConnector fceConnector)
        {
            // Deleted connector?
            BlockAddress fceDstCellAddress = fceConnector.EndCellAddress;
            if (fceDstCellAddress == BlockAddress.None)
            {
                return false;
            }

            // Different column?
            if (fceDstCellAddress.Col != this.Col)
            {
                return false;
            }

            // Block doesn't encompass the row?
            if ((fceDstCellAddress.Row < this.Row) || (fceDstCellAddress.Row > this.Row + this.Block.Height - 1))
            {
                return false;
            }

            // Same test as the source check, applied to the connector's end cell.
            return true;
        }

        public bool HasVertical(RungVerticals testVertical)
        {
            // True only when every bit of testVertical is set, so a combined value needs all of
            // its bits, and RungVerticals.None always yields true.
            return (Verticals & testVertical) == testVertical;
        }

        public void ClearEztVerticals()
        {
            // Clears the upper four bits of Verticals and keeps the lower four.
            Verticals &= ~(RungVerticals)0xF0;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Resets contents and debug state but keeps Address, IsRootCell and the stored root link.
        /// </summary>
        public void Clear()
        {
            Block = null;
            Segments.Clear();
            Verticals = RungVerticals.None;
            Notes.Clear();
            InsideText.Clear();
            OutsideText.Clear();
            HotZone = Anchors.None;
            DebugState = DebugStateFlags.None;
            RungRoot = false;
        }

        #endregion

        #region String conversion

        public override string ToString()
        {
            StringBuilder strBuf = new StringBuilder();

            strBuf.AppendFormat("{0}:", Address.ToString());

            if (IsEmpty())
            {
                strBuf.Append(" Empty!");
            }
            else
            {
                if (Block == null)
                {
                    strBuf.Append(", No Block");
                }
                else
                {
                    // Block[n] is this cell's row offset within its block: a block starting at row
                    // 4, seen from row 6, prints Block[2].
                    strBuf.AppendFormat(", UBID={0,-2} {1} Block[{2}]", Block.UBID, Block.BlockName, Row - Block.Row);
                }

                strBuf.AppendFormat(", {0} Segments, {1} Notes, ", Segments.Count, Notes.Count);

                // The four vertical slots print in a fixed order, each as its abbreviation or
                // "--", e.g. Verts=[la|--|--|rd].
                if (HasVertical(RungVerticals.LeftAscending))
                {
                    strBuf.AppendFormat("Verts=[la|");
                }
                else
                {
                    strBuf.AppendFormat("Verts=[--|");
                }

                if (HasVertical(RungVerticals.LeftDescending))
                {
                    strBuf.AppendFormat("ld|");
                }
                else
                {
                    strBuf.AppendFormat("--|");
                }

                if (HasVertical(RungVerticals.RightAscending))
                {
                    strBuf.AppendFormat("ra|");
                }
                else
                {
                    strBuf.AppendFormat("--|");
                }

                if (HasVertical(RungVerticals.RightDescending))
                {
                    strBuf.AppendFormat("rd]");
                }
                else
                {
                    strBuf.AppendFormat("--]");
                }
            }

            return strBuf.ToString();
        }

        #endregion
    }
}
