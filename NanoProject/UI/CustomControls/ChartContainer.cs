using System;
using System.Drawing;
using System.Windows.Forms;

using NanoProject.Blocks;
using NanoProject.UI.LogicEditor;

namespace NanoProject.UI.CustomControls
{
    /// <summary>
    /// The scrolling cell grid of a chart editor: a paint surface (FlowChart) that shows the cells
    /// from TopRow/LeftCol on, with a vertical and a horizontal scroll bar that step one row or
    /// one column per tick. The editors paint the cells themselves; this control only keeps the
    /// grid size, the zoom and the scroll position.
    /// </summary>
    public class ChartContainer : UserControl
    {
        #region Nested Types

        /// <summary>
        /// Zoom factors applied to the cell size in both directions.
        /// </summary>
        public struct ZoomFactors
        {
            public float sx;
            public float sy;
        }

        /// <summary>
        /// The paint surface; it repaints in full when resized.
        /// </summary>
        public sealed class ChartPanel : Panel
        {
            public ChartPanel()
            {
                SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint |
                         ControlStyles.UserPaint, true);
            }
        }

        public sealed class RowScrollBar : VScrollBar
        {
            /// <summary>
            /// The first row shown.
            /// </summary>
            public int RowValue { get { return Value; } }
            public int HostBar { get { return Value; } }
        }

        public sealed class ColumnScrollBar : HScrollBar
        {
            /// <summary>
            /// The first column shown.
            /// </summary>
            public int ColumnValue { get { return Value; } }
            public int HostBar { get { return Value; } }
        }

        #endregion Nested Types

        #region Public Instance Fields

        public ZoomFactors Zoom;
        public ChartPanel FlowChart;
        public RowScrollBar VerticalScrollBar;
        public ColumnScrollBar HorizontalScrollBar;

        #endregion Public Instance Fields

        #region Private Instance Fields

        private int _NumberOfRows = 1;
        private int _NumberOfCols = 1;

        #endregion Private Instance Fields

        #region Events

        public event EventHandler VerticalScroll;
        public event EventHandler HorizontalScroll;

        #endregion Events

        #region Constructor

        public ChartContainer()
        {
            Zoom.sx = 1.0f;
            Zoom.sy = 1.0f;

            FlowChart = new ChartPanel();
            FlowChart.Dock = DockStyle.Fill;
            FlowChart.Name = "FlowChart";
            VerticalScrollBar = new RowScrollBar();
            VerticalScrollBar.Dock = DockStyle.Right;
            VerticalScrollBar.TabStop = false;
            HorizontalScrollBar = new ColumnScrollBar();
            HorizontalScrollBar.Dock = DockStyle.Bottom;
            HorizontalScrollBar.TabStop = false;

            Controls.Add(FlowChart);
            Controls.Add(VerticalScrollBar);
            Controls.Add(HorizontalScrollBar);

            VerticalScrollBar.ValueChanged += delegate(object sender, EventArgs e)
            {
                FlowChart.Invalidate();
                if (VerticalScroll != null)
                    VerticalScroll(this, e);
            };
            HorizontalScrollBar.ValueChanged += delegate(object sender, EventArgs e)
            {
                FlowChart.Invalidate();
                if (HorizontalScroll != null)
                    HorizontalScroll(this, e);
            };
            FlowChart.Resize += delegate { UpdateScrollBars(); };
            SetPanelSize(1, 1);
        }

        #endregion Constructor

        #region Grid Size and Visible Range

        public int NumberOfRows { get { return _NumberOfRows; } }
        public int NumberOfCols { get { return _NumberOfCols; } }

        public int TopRow { get { return VerticalScrollBar.Value; } }
        public int LeftCol { get { return HorizontalScrollBar.Value; } }

        /// <summary>
        /// The last row shown in full (at least TopRow).
        /// </summary>
        public int BottomRow
        {
            get { return Math.Min(_NumberOfRows - 1, TopRow + Math.Max(VisibleRows, 1) - 1); }
        }

        /// <summary>
        /// The last column shown in full (at least LeftCol).
        /// </summary>
        public int RightCol
        {
            get { return Math.Min(_NumberOfCols - 1, LeftCol + Math.Max(VisibleCols, 1) - 1); }
        }

        public int TopTick { get { return TopRow; } }
        public int BottomTick { get { return BottomRow; } }
        public int LeftTick { get { return LeftCol; } }
        public int RightTick { get { return RightCol; } }

        private int VisibleRows
        {
            get { return (int)(FlowChart.ClientSize.Height / (DrawingMetrics.CellSize.Height * Zoom.sy)); }
        }

        private int VisibleCols
        {
            get { return (int)(FlowChart.ClientSize.Width / (DrawingMetrics.CellSize.Width * Zoom.sx)); }
        }

        /// <summary>
        /// Sets the size of the grid in cells and fits the scroll bars to it.
        /// </summary>
        public void SetPanelSize(int rows, int cols)
        {
            _NumberOfRows = Math.Max(rows, 1);
            _NumberOfCols = Math.Max(cols, 1);
            UpdateScrollBars();
        }

        /// <summary>
        /// The rectangle of a cell on the paint surface, in zoomed device units.
        /// </summary>
        public Rectangle CellRectangleZoom(int row, int col)
        {
            float width = DrawingMetrics.CellSize.Width * Zoom.sx;
            float height = DrawingMetrics.CellSize.Height * Zoom.sy;
            return Rectangle.Ceiling(new RectangleF((col - LeftCol) * width, (row - TopRow) * height, width, height));
        }

        #endregion Grid Size and Visible Range

        #region Scrolling

        public void SetTopCell(BlockAddress address)
        {
            SetVertical(address.Row);
            SetHorizontal(address.Col);
        }

        public void SetBottomRow(int row)
        {
            SetVertical(row - Math.Max(VisibleRows, 1) + 1);
        }

        public void ScrollUp(int rows) { SetVertical(TopRow - rows); }
        public void ScrollDown(int rows) { SetVertical(TopRow + rows); }
        public void ScrollUpOneRow() { ScrollUp(1); }
        public void ScrollDownOneRow() { ScrollDown(1); }
        public void ScrollUpOnePage() { ScrollUp(Math.Max(VisibleRows, 1)); }
        public void ScrollDownOnePage() { ScrollDown(Math.Max(VisibleRows, 1)); }
        public void ScrollToTop() { SetVertical(0); }

        /// <summary>
        /// Scrolls up or down until the row of the address is shown; with center the row is
        /// brought to the middle of the view.
        /// </summary>
        public void ScrollVertical(bool center, BlockAddress address)
        {
            if (address.Row >= TopRow && address.Row <= BottomRow)
                return;
            if (center)
                SetVertical(address.Row - Math.Max(VisibleRows, 1) / 2);
            else if (address.Row < TopRow)
                SetVertical(address.Row);
            else
                SetBottomRow(address.Row);
        }

        /// <summary>
        /// Scrolls left or right until the column of the address is shown; with center the column
        /// is brought to the middle of the view.
        /// </summary>
        public void ScrollHorizontal(bool center, BlockAddress address)
        {
            if (address.Col >= LeftCol && address.Col <= RightCol)
                return;
            if (center)
                SetHorizontal(address.Col - Math.Max(VisibleCols, 1) / 2);
            else if (address.Col < LeftCol)
                SetHorizontal(address.Col);
            else
                SetHorizontal(address.Col - Math.Max(VisibleCols, 1) + 1);
        }

        private void SetVertical(int row)
        {
            VerticalScrollBar.Value = Math.Max(0, Math.Min(row, VerticalScrollBar.Maximum));
        }

        private void SetHorizontal(int col)
        {
            HorizontalScrollBar.Value = Math.Max(0, Math.Min(col, HorizontalScrollBar.Maximum));
        }

        /// <summary>
        /// One tick is one row or column; the bars reach just far enough for the last row and
        /// column to be shown.
        /// </summary>
        private void UpdateScrollBars()
        {
            VerticalScrollBar.Minimum = 0;
            VerticalScrollBar.Maximum = _NumberOfRows - 1;
            VerticalScrollBar.SmallChange = 1;
            VerticalScrollBar.LargeChange = Math.Max(VisibleRows, 1);
            HorizontalScrollBar.Minimum = 0;
            HorizontalScrollBar.Maximum = _NumberOfCols - 1;
            HorizontalScrollBar.SmallChange = 1;
            HorizontalScrollBar.LargeChange = Math.Max(VisibleCols, 1);
        }

        #endregion Scrolling
    }
}
