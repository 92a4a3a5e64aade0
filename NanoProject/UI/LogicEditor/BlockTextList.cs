/*
 * Lays out a block's stacked text lines: TextHeight spans from the first entry's top to the last
 * entry's bottom, and AlignTextVertically shifts every entry by one shared delta, rebuilding each
 * struct in place.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace NanoProject.UI.LogicEditor
{
    public class BlockTextList : List<BlockText>
    {
        public float TextHeight
        {
            get
            {
                if (this.Count == 0)
                    return 0;

                float textHeight = this[this.Count - 1].TextRect.Bottom;
                return textHeight - this[0].TextRect.Top;
            }
        }

        public void AlignTextVertically(TextAlignments alignment)
        {
            float delta;

            if (alignment == TextAlignments.Center)
            {

                // Example: BlockCenter.Y of 50 and TextHeight of 30 give CenterY 35; with the
                // first entry's top at 10, every entry moves down by 25.
                float CenterY = DrawingMetrics.BlockCenter.Y - (TextHeight / 2);
                delta = this.Count == 0 ? 0 : CenterY - this[0].TextRect.Top;
            }
            else
            {
                // In this branch the delta is added to each entry's current Y, not assigned as a
                // position.
                delta = DrawingMetrics.BlockRect.Top + 5;
            }

            for (int Index = 0; Index < this.Count; ++Index)
            {
                RectangleF newRect = this[Index].TextRect;
                newRect.Y += delta;
                // Each entry is rebuilt from its text, symbol and shifted rectangle, so Address
                // follows the new rectangle's location.
                this[Index] = new BlockText(this[Index].Text, newRect) { Symbol = this[Index].Symbol };

            }
        }
    }
}
