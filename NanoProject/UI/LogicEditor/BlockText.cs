/*
 * Holds one piece of text or a symbol drawn in a logic-editor block, placed either by a point or
 * by a rectangle; the point constructors give a zero-size rectangle at that point, which ToString
 * uses to choose the shorter point-only format.
 */
using System;
using System.Drawing;

namespace NanoProject.UI.LogicEditor
{
    public struct BlockText
    {
        public string Text;
        public PointF Address;
        public RectangleF TextRect;
        public BlockTextSymbol Symbol;

        public BlockText(string text, PointF address)
        {
            Text = text;
            Address = address;
            TextRect = new RectangleF(address, new SizeF(0, 0));
            Symbol = BlockTextSymbol.None;
        }

        public BlockText(string text, RectangleF textRect)
        {
            Text = text;
            TextRect = textRect;
            Address = TextRect.Location;
            Symbol = BlockTextSymbol.None;
        }

        public BlockText(BlockTextSymbol symbol, PointF address)
        {
            Text = String.Empty;
            Address = address;
            TextRect = new RectangleF(address, new SizeF(0, 0));
            Symbol = symbol;
        }

        /// <summary>
        /// Moves only TextRect, not Address; since BlockText is a struct, calling this on a copy,
        /// such as one read through a list indexer, leaves the stored entry unchanged.
        /// </summary>
        public void ApplyVerticalOffset(float offset)
        {
            TextRect.Y += offset;
        }

        public override string ToString()
        {
            if (TextRect.Size == new SizeF(0, 0))
            {
                return String.Format("[{0,6:F2},{1,6:F2}], {2}", Address.X, Address.Y, Text);
            }
            else
            {
                return String.Format("pt=[{0,6:F2},{1,6:F2}] sz=[{2,6:F2},{3,6:F2}], {4}", TextRect.Left, TextRect.Top, TextRect.Width, TextRect.Height, Text);
            }
        }
    }
}
