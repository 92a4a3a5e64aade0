/*
 * Holds copied flowchart objects as typed items so they can be pasted back later. PasteItem
 * records which kind of object an item is and keeps a typed reference to itself, so its ToString
 * can hand off to the subclass by that tag. NotePasteItem captures a note's placement, text and
 * formatting. BlockPasteItem captures a block's type, size, text and storage, plus where it came
 * from, where it will land, and the same pair of addresses for a companion block. A block is put
 * back by setting BlockPasteAddress first and then calling RestoreBlock on a block object.
 */
using System;
using System.Drawing;

using NanoProject.Blocks;

namespace NanoProject.UI.PasteBuffer
{
    public class PasteItem
    {
        #region Fields
        public FlowChartObjectTypes ItemType;
        private BlockPasteItem Block;
        private ConnectionPasteItem Connection;
        private NotePasteItem Note;
        private RungPasteItem Rung;
        #endregion

        /// <summary>
        /// The type tag must match the subclass being built, because each case casts this to that
        /// subclass. A plain PasteItem built with one of these four tags throws
        /// InvalidCastException, and any other tag leaves all four references null.
        /// </summary>
        public PasteItem(FlowChartObjectTypes type)
        {
            ItemType = type;
            switch (ItemType)
            {
                case FlowChartObjectTypes.Block:
                    Block = (BlockPasteItem)this;
                    break;
                case FlowChartObjectTypes.Connection:
                    Connection = (ConnectionPasteItem)this;
                    break;
                case FlowChartObjectTypes.Note:
                    Note = (NotePasteItem)this;
                    break;
                case FlowChartObjectTypes.Rung:
                    Rung = (RungPasteItem)this;
                    break;
            }
        }

        /// <summary>
        /// Dispatches on ItemType to the matching subclass's ToString. Rung and any other tag fall
        /// through to the default text.
        /// </summary>
        public override string ToString()
        {
            switch (ItemType)
            {
                case FlowChartObjectTypes.Block:
                    return Block.ToString();
                case FlowChartObjectTypes.Connection:
                    return Connection.ToString();
                case FlowChartObjectTypes.Note:
                    return Note.ToString();
                default:
                    return "Unknown PasteItem Type!";
            }
        }
    }

    public sealed class NotePasteItem : PasteItem
    {
        #region Fields

        public BlockAddress Address;
        public RectangleF LayoutRect;
        public bool Border;
        public NoteAlignments NoteAlignment;
        public Font Font;
        public string Text;
        public int NoteID;
        #endregion

        /// <summary>
        /// Row and Col read through to Address, so they follow any later reassignment of Address.
        /// </summary>
        public int Row
        {
            get { return Address.Row; }
        }

        public int Col
        {
            get { return Address.Col; }
        }

        public NotePasteItem(BlockAddress address,
                                      RectangleF layoutrect,
                                      bool border,
                                      NoteAlignments notealignment,
                                      Font font,
                                      string text,
                                      int notenumber)
            : base(FlowChartObjectTypes.Note)
        {
            Address = address;
            LayoutRect = layoutrect;
            Border = border;
            NoteAlignment = notealignment;
            Font = font;
            Text = text;
            NoteID = notenumber;
        }

        public override String ToString()
        {
            return String.Format("NPI: Note From {0}:{1}", Address.ToString(), LayoutRect.ToString());
        }
    }

    /// <summary>
    /// Contains a block and the metadata needed to paste it back
    /// </summary>
    public sealed class BlockPasteItem : PasteItem
    {
        #region Fields
        public BlockTypes BlockType;
        public int Height;
        public string Comments;
        public string Expression;

        /// <summary>
        /// YesNoSwapped starts false in both constructors. RestoreBlock swaps the block's yes and
        /// no connections only when it is true.
        /// </summary>
        public bool YesNoSwapped;

        public string GUID;
        public string Misc_Storage;
                
        /// <summary>
        /// BlockAddress is where the block was copied from. BlockPasteAddress is where it will
        /// land, and it is the one RestoreBlock writes onto the block.
        /// </summary>
        public BlockAddress BlockAddress, BlockPasteAddress;
        public BlockAddress CompanionBlockAddress, CompanionBlockPasteAddress; // For When/Endw, For/Endf, etc.
        #endregion

        /// <summary>
        /// Builds an item from raw values with a known companion address. It leaves GUID and
        /// Misc_Storage unset and does not assign BlockPasteAddress, so that must be set before
        /// RestoreBlock.
        /// </summary>
        public BlockPasteItem(BlockTypes type, BlockAddress address, BlockAddress AssociatedBlockaddress, int height, string comments, string expression)
            : base(FlowChartObjectTypes.Block)
        {
            BlockType = type;
            BlockAddress = address;
            CompanionBlockAddress = AssociatedBlockaddress;
            CompanionBlockPasteAddress = BlockAddress.None;
            Height = height;
            Comments = comments;
            Expression = expression;
            YesNoSwapped = false;
        }

        /// <summary>
        /// Copies a live block's state. The companion address and both paste addresses start as
        /// BlockAddress.None until they are assigned.
        /// </summary>
        public BlockPasteItem(BlockBase block)
            : base(FlowChartObjectTypes.Block)
        {
            BlockType = block.Type;
            BlockAddress = block.Address;
            CompanionBlockAddress = BlockAddress.None;
            Height = block.Height;
            Comments = block.Comments;
            Expression = block.ExpressionStr;

            GUID = block.GUID;
            Misc_Storage = block.Misc_Storage;

            YesNoSwapped = false;
            BlockPasteAddress = BlockAddress.None;
            CompanionBlockPasteAddress = BlockAddress.None;
        }

        /// <summary>
        /// Writes the saved values back onto the given block and moves it to BlockPasteAddress
        /// rather than to the copied-from address. BlockType and the companion addresses are not
        /// applied here.
        /// </summary>
        public void RestoreBlock(BlockBase block)
        {
            block.Address = BlockPasteAddress;
            block.Height = Height;
            block.Comments = Comments;
            block.ExpressionStr = Expression;

            block.GUID = GUID;
            block.Misc_Storage = Misc_Storage;

            // Fix Yes/No Issues
            if (YesNoSwapped)
                block.Connections.SwapYesNo();
        }

        public override String ToString()
        {
            // Prints both the source and the paste address, which shows whether a paste target has
            // been set yet.
            return String.Format("BPI: {0} Block @ {1}, paste @ {2} ", 
                BlockType.ToString(), BlockAddress.ToString(), BlockPasteAddress.ToString());
        }
    }
}
