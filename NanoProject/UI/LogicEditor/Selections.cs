using System.Collections.Generic;
using NanoProject.Blocks;

namespace NanoProject.UI.LogicEditor
{
    /// <summary>
    /// What the user has selected in a chart editor: block cells, connectors, notes, whole rows
    /// and columns, and the selection frames while a frame is being drawn.
    /// </summary>
    public sealed class Selections
    {
        #region Public Instance Fields

        public List<BlockAddress> BlockAddresses = new List<BlockAddress>();
        public List<int> ConnectorIDs = new List<int>();
        public List<int> NoteIDs = new List<int>();
        public List<int> Rows = new List<int>();
        public List<int> Columns = new List<int>();

        /// <summary>
        /// Cells to repaint after the selection changes; set by the editor that owns it.
        /// </summary>
        public RedrawCellList AffectedCells;

        public PhysicalSelectionFrame SelRectP = new PhysicalSelectionFrame();
        public VirtualSelectionFrame SelRectV = new VirtualSelectionFrame();

        #endregion Public Instance Fields

        #region Public Instance Methods

        public bool HasBlock(BlockAddress address)
        {
            return BlockAddresses.Contains(address);
        }

        /// <summary>
        /// True when a selected cell holds a block; selected empty cells do not count.
        /// </summary>
        public bool HasAnyBlocks(Cells cells)
        {
            foreach (BlockAddress address in BlockAddresses)
            {
                if (cells.ContainsBlock(address))
                    return true;
            }
            return false;
        }

        public bool HasAnyNotes(Cells cells)
        {
            return NoteIDs.Count > 0;
        }

        public bool IsEmpty(Cells cells)
        {
            return !HasAnyBlocks(cells) && !HasAnyNotes(cells) && ConnectorIDs.Count == 0 &&
                   Rows.Count == 0 && Columns.Count == 0;
        }

        public bool IsSingleRowSelected()
        {
            return Rows.Count == 1;
        }

        public bool IsSingleNoteSelected()
        {
            return NoteIDs.Count == 1 && BlockAddresses.Count == 0 && ConnectorIDs.Count == 0;
        }

        public bool IsSingleConnectorSelected()
        {
            return ConnectorIDs.Count == 1 && BlockAddresses.Count == 0 && NoteIDs.Count == 0;
        }

        #endregion Public Instance Methods
    }
}
