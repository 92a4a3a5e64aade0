/*
 * Collects the grid addresses that need repainting, keeping each address once, and later asks the
 * owning editor to redraw them one by one. Segments contribute their two end cells, notes a padded
 * block of cells.
 */
using System;
using System.Collections.Generic;

using NanoProject.Blocks;


namespace NanoProject.UI.LogicEditor
{
    public sealed class RedrawCellList : List<BlockAddress>
    {
        private FrmLogicEditorBase _Owner;


        public RedrawCellList(FrmLogicEditorBase Owner)
        {
            _Owner = Owner;
        }


        /// <summary>
        /// Hides List.Add, so code holding this list as a List&lt;BlockAddress&gt; bypasses the
        /// duplicate check.
        /// </summary>
        public new void Add(BlockAddress Item)
        {
            if (!Contains(Item))
                base.Add(Item);
        }


        public void Add(Segment segment)
        {
            if (!Contains(segment.Start.Address))
                base.Add(segment.Start.Address);
            if (!Contains(segment.End.Address))
                base.Add(segment.End.Address);

        }


        public void Add(List<Segment> segments)
        {
            foreach (var segment in segments)
            {
                Add(segment);
            }
        }


        public void Add(Note note)
        {
            // Covers the note's area plus a one-cell margin: a note at row 5 with layout height
            // 90, zoom 1 and cell height 30 gives rows 4 to 4+3+1+1 = 9, clamped to the last row.
            int row1 = Math.Max((note.Address.Row - 1), 0);
            int row2 = row1 +
                (int)(note.LayoutRect.Height / _Owner.ChartContainer.Zoom.sy / Math.Round(DrawingMetrics.CellSize.Height / _Owner.ChartContainer.Zoom.sy, 0)) + 1;
            row2 = Math.Min(row2 + 1, _Owner.ChartContainer.NumberOfRows - 1);
            int col1 = Math.Max((note.Address.Col - 1), 0);
            int col2 = col1 +
                (int)(note.LayoutRect.Width / _Owner.ChartContainer.Zoom.sx / Math.Round(DrawingMetrics.CellSize.Width / _Owner.ChartContainer.Zoom.sx, 0)) + 1;
            col2 = Math.Min(col2 + 1, _Owner.ChartContainer.NumberOfCols - 1);
            for (int row = row1; row <= row2; row++)
            {
                for (int col = col1; col <= col2; col++)
                {
                    BlockAddress address = new BlockAddress(row, col);
                    if (!Contains(address))
                        base.Add(address);
                }
            }
        }


        public void Redraw()
        {
            // Entries stay in the list after redrawing.
            foreach (BlockAddress address in this)
                _Owner.RedrawCell(address);
        }
    }
}
