using System;
using System.Collections.Generic;

using NanoProject.Blocks;

namespace NanoProject.UI.PasteBuffer
{
    /// <summary>
    /// Contains a whole ladder rung: its blocks and the connections between them, with the rows
    /// taken relative to FirstRow when the rung is pasted.
    /// </summary>
    public sealed class RungPasteItem : PasteItem
    {
        #region Fields
        public int FirstRow;
        public int Height;
        public List<BlockPasteItem> BlockPasteItems = new List<BlockPasteItem>();
        public List<ConnectionPasteItem> ConnectionPasteItems = new List<ConnectionPasteItem>();
        /// <summary>
        /// The items of the rung's first contact and first coil; null when the rung has none.
        /// </summary>
        public BlockPasteItem FirstContact;
        public BlockPasteItem FirstCoil;
        #endregion

        public RungPasteItem(Rung rung)
            : base(FlowChartObjectTypes.Rung)
        {
            FirstRow = rung.FirstRow;
            Height = rung.LastRow - rung.FirstRow + 1;

            foreach (BlockBase block in rung.Blocks)
            {
                BlockPasteItem item = new BlockPasteItem(block);
                BlockPasteItems.Add(item);
                if (block == rung.FirstContact)
                    FirstContact = item;
                if (block == rung.FirstCoil)
                    FirstCoil = item;

                foreach (Connection conn in block.Connections)
                {
                    if (conn.DestBlock == null)
                        continue;
                    ConnectionPasteItems.Add(new ConnectionPasteItem(block.Address, conn.DestBlock.Address,
                        conn.Type, LineTypes.None, conn.SourceAnchor, conn.DestAnchor, conn.OneScanWait, null));
                }
            }
        }

        public override String ToString()
        {
            return String.Format("RPI: Rung of {0} rows From row {1}", Height, FirstRow);
        }
    }
}
