using System.Collections.Generic;
using NanoProject;
using NanoProject.UI;
using NanoProject.Blocks;

namespace NanoProject.UI.PasteBuffer
{
    /// <summary>
    /// Paste buffer used for copy and cut/paste operations
    /// </summary>
    public sealed class ProjectPasteBuffer : List<PasteItem>
    {
        #region Public Members

        /// <summary>
        /// Flowchart the current content was copied from
        /// </summary>
        public FlowChart SourceFlowchart
        {
            get { return _sourceFlowchart; }
            set { _sourceFlowchart = value; }
        }

        /// <summary>
        /// Count the number of blocks, connections and notes in paste buffer
        /// </summary>
        /// <param name="blockCount">Number of blocks in buffer</param>
        /// <param name="connectionCount">Number of connections in buffer</param>
        /// <param name="noteCount">Number of Notes in buffer</param>
        public void PasteItemsCount(out int blockCount,
                                    out int connectionCount,
                                    out int noteCount)
        {
            blockCount = 0; connectionCount = 0; noteCount = 0;
            foreach (PasteItem item in this)
            {
                switch (item.ItemType)
                {
                    case FlowChartObjectTypes.Block: blockCount++; break;
                    case FlowChartObjectTypes.Connection: connectionCount++; break;
                    case FlowChartObjectTypes.Note: noteCount++; break;
                }
            }
        }


        /// <summary>
        /// Find a block, given a block address
        /// </summary>
        public BlockPasteItem FindBlockItem(BlockAddress address, bool restrictToRootCell)
        {
            // The search address is kept in a field because the Find predicates take only the
            // item; calls from two threads at once would overwrite each other's address.
            _SearchBlockAddress = address;
            if (restrictToRootCell)
            {
                // Find returns null when nothing matches, and the cast of null to BlockPasteItem
                // also gives null.
                return (BlockPasteItem)this.Find(FindRootBlockTest);
            }
            else
            {
                return (BlockPasteItem)this.Find(FindBlockTest);
            }
        }


        private bool FindRootBlockTest(PasteItem testItem)
        {
            // Only the root cell matches here; a lower cell of a multi-cell block is not found.
            return (testItem.ItemType == FlowChartObjectTypes.Block &&
                    ((BlockPasteItem)testItem).BlockAddress == _SearchBlockAddress);
        }


        private bool FindBlockTest(PasteItem testItem)
        {
            if (testItem.ItemType != FlowChartObjectTypes.Block) return false;

            // (Multi-Cell) Block has to be in same column, following rows
            if (_SearchBlockAddress.Col != ((BlockPasteItem)testItem).BlockAddress.Col) return false;
            // A block covers rows Row to Row + Height - 1 in its column. For a block at row 4 with
            // height 3, searches for rows 4, 5 and 6 match, and a search for row 7 does not.
            if (_SearchBlockAddress.Row < ((BlockPasteItem)testItem).BlockAddress.Row) return false;
            if (_SearchBlockAddress.Row > ((BlockPasteItem)testItem).BlockAddress.Row +
                                         ((BlockPasteItem)testItem).Height - 1) return false;

            // All tests passed, we found one
            return true;
        }


        /// <summary>
        /// Test if block with given address is in buffer
        /// </summary>
        public bool HasBlock(BlockAddress blockAddress, bool restrictToRootCell)
        {
            return !(FindBlockItem(blockAddress, restrictToRootCell) == null);
        }


        /// <summary>
        /// Set paste address of all blocks (including its own BlockData
        /// and that of its companion) to BlockAddress.None.
        /// </summary>
        public void ResetPasteAddresses()
        {
            // Only block items carry paste addresses; connection and note items are skipped.
            foreach (PasteItem item in this)
            {
                BlockPasteItem blockItem = item as BlockPasteItem;
                if (blockItem != null)
                {
                    blockItem.BlockPasteAddress = BlockAddress.None;
                    blockItem.CompanionBlockPasteAddress = BlockAddress.None;
                }
            }

        }


        #endregion

        #region Private Members

        FlowChart _sourceFlowchart;
        private BlockAddress _SearchBlockAddress;

        #endregion

        /// <summary>
        /// Test if type of content matches the editor
        /// </summary>
        public bool CanPaste(ChartTypes chartType)
        {
            bool canPaste = false;
            // An empty buffer can never be pasted. Only the first item is checked, so the buffer
            // is expected to hold rung items only or no rung items at all.
            if (Count > 0)
            {
                PasteItem item = this[0];
                // Ladder charts accept only rung content, and every other chart type accepts
                // anything but rungs.
                if (chartType == ChartTypes.LadderChart)
                {
                    canPaste = (item is RungPasteItem);
                }
                else
                {
                    canPaste = !(item is RungPasteItem);
                }
            }

            return canPaste;
        }

    } // class ProjectPasteBuffer
}
