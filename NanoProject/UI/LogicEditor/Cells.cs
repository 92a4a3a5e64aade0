using System;
using System.Linq;

using NanoProject.Blocks;
using NanoProject.UI;
using Utilities;

namespace NanoProject.UI.LogicEditor
{
    /// <summary>
    /// Container for all cells in a Flow Chart Editor chart.  This is an array of Cell objects that maps to
    /// the cells found on the flow chart.  An Editor chart will generally have an array that is 
    /// larger than the displayed flow chart, typically by one more roll and one more column.
    /// </summary>
    public sealed class Cells
    {
        private CustomControls.ChartContainer _FlowChartContainer;
        public Cell[,] _Cells;
        

        /// <summary>
        /// Constructor
        /// </summary>
        public Cells(int Rows, int Cols, CustomControls.ChartContainer FlowChartContainer)
        {
            _Cells = new Cell[Rows, Cols];
            _FlowChartContainer = FlowChartContainer;
        }

        /// <summary>
        /// Indexer for direct access to the cell from a block address.
        /// </summary>
        public Cell this[BlockAddress address]
        {
            get
            {
                // Indexes past the last row or column are clamped to the last one, so an
                // out-of-range read returns an edge cell instead of throwing. Negative indexes are
                // not clamped.
                int row = Math.Min(address.Row, _Cells.GetUpperBound(0));
                int col = Math.Min(address.Col, _Cells.GetUpperBound(1));
                return _Cells[row, col];
            }
            // Unlike the getter, the setter does not clamp, so an address beyond the array throws
            // IndexOutOfRangeException.
            set { _Cells[address.Row, address.Col] = value; }
        }

        /// <summary>
        /// Indexer for direct access to the cell from a block address.
        /// </summary>
        public Cell this[int row, int col]
        {
            get 
            {
                // Same clamping as the address indexer: row 50 on an array whose upper bound is 39
                // reads row 39.
                int r = Math.Min(row, _Cells.GetUpperBound(0));
                int c = Math.Min(col, _Cells.GetUpperBound(1));
                return _Cells[r, c]; 
            }
            set
            {
                // Writes are clamped too, so an out-of-range write lands in the last row or column
                // and overwrites whatever cell is there.
                int r = Math.Min(row, _Cells.GetUpperBound(0));
                int c = Math.Min(col, _Cells.GetUpperBound(1));
                _Cells[r, c] = value;
            }
        }

        /// <summary>
        /// Empty.
        /// A cell is considered empty if it contains nothing.  This includes Notes and Segments.
        /// </summary>
        public bool IsEmpty(BlockAddress address)
        {
            return IsEmpty(address.Row, address.Col);
        }

        /// <summary>
        /// Empty.
        /// A cell is considered empty if it contains nothing.  This includes Notes and Segments.
        /// </summary>
        public bool IsEmpty(int row, int col)
        {
            // if cell address is outside the array bounds, then treat as empty cell
            if (row > _Cells.GetUpperBound(0) || col > _Cells.GetUpperBound(1))
                return true;

            // empty if not instantiated in array
            if (_Cells[row, col] == null)
                return true;

            // A cell counts as empty only when it holds no block content, notes, segments or
            // verticals.
            return _Cells[row, col].IsEmpty() &&
                   _Cells[row, col].Notes.Count == 0 &&
                   _Cells[row, col].Segments.Count == 0 &&
                   _Cells[row, col].Verticals == RungVerticals.None;
        }

        /// <summary>
        /// Indicates if the block address contains a block.
        /// </summary>
        public bool ContainsBlock(BlockAddress address)
        {
            return ContainsBlock(address.Row, address.Col);
        }

        /// <summary>
        /// Indicates if the block address contains a block.
        /// </summary>
        public bool ContainsBlock(int row, int col)
        {
            // Unlike IsEmpty, negative indexes are also rejected here, so any address outside the
            // array reports no block.
            if (row > _Cells.GetUpperBound(0) || row < 0 ||
                col > _Cells.GetUpperBound(1) || col < 0)
                return false;

            return _Cells[row, col] != null &&
                _Cells[row, col].Block != null;
        }

        /// <summary>
        /// Indicates if the block address contains a root block.
        /// </summary>
        public bool ContainsRootBlock(BlockAddress address)
        {
            return ContainsRootBlock(address.Row, address.Col);
        }

        /// <summary>
        /// Indicates if the block address contains a root block.
        /// </summary>
        public bool ContainsRootBlock(int row, int col)
        {
            if (!ContainsBlock(row, col))
                return false;

            // Only reached when the cell exists and holds a block, so IsRootCell is read from a
            // non-null cell.
            return _Cells[row, col].IsRootCell;
        }
        
        /// <summary>
        /// Indicates if the block address contains segments.
        /// </summary>
        public bool ContainsSegments(BlockAddress address)
        {
            return ContainsSegments(address.Row, address.Col);
        }

        /// <summary>
        /// Indicates if the block address contains segments.
        /// </summary>
        public bool ContainsSegments(int row, int col)
        {
            // No bounds check here or in the other Contains helpers below, so an address outside
            // the array throws rather than returning false.
            return _Cells[row, col] != null && _Cells[row, col].Segments.Count > 0;
        }

        /// <summary>
        /// Indicates if the block address contains notes.
        /// </summary>
        public bool ContainsNote(BlockAddress address)
        {
            return ContainsNote(address.Row, address.Col);
        }

        /// <summary>
        /// Indicates if the block address contains notes.
        /// </summary>
        public bool ContainsNote(int row, int col)
        {
            return _Cells[row, col] != null &&
                _Cells[row, col].Notes.Count > 0;
        }

        /// <summary>
        /// Indicates if the block address contains verticals.
        /// </summary>
        public bool ContainsVerticals(BlockAddress address)
        {
            return ContainsVerticals(address.Row, address.Col);
        }

        /// <summary>
        /// Indicates if the block address contains verticals.
        /// </summary>
        public bool ContainsVerticals(int row, int col)
        {
            return _Cells[row, col] != null &&
                _Cells[row, col].Verticals != RungVerticals.None;
        }

        public bool ContainsVertical(BlockAddress address, RungVerticals vertical)
        {
            return ContainsVertical(address.Row, address.Col, vertical);
        }

        public bool ContainsVertical(int row, int col, RungVerticals vertical)
        {
            return _Cells[row, col] != null &&
                _Cells[row, col].HasVertical(vertical);
        }

        /// <summary>
        /// Return a reference to the cell.
        /// The array of cells is resized by the flow chart as the logic
        /// grows.  The flow chart is restricted to a maximum size.
        /// If a request to access the cell goes beyond the current
        /// bounds but within the maximum bounds of the flow chart, then 
        /// then the array will be expanded to match that size.  
        /// Any request that exceeds the product limits of the 
        /// flow chart returns null.
        /// Also, the cell array will be instantiated with a cell object
        /// if empty at the specified row/col position.  For this
        /// reason, this method should not be used to determine whether
        /// cell contains any logic.  The cell can be tested using
        /// other methods to determine whether a cell contains only
        /// instantiated objects.
        /// </summary>
        public Cell GetCell(BlockAddress address)
        {
            return GetCell(address.Row, address.Col);
        }
        public Cell GetCell(int rowIndex, int colIndex)
        {
            // The requested index plus one gives the size needed to contain it. For example, row
            // 12 on a 10-row chart needs 13 rows.
            int maxRowIndex = Math.Max(rowIndex + 1, _FlowChartContainer.NumberOfRows);
            int maxColIndex = Math.Max(colIndex + 1, _FlowChartContainer.NumberOfCols);

            // expand array.  if unable because of product
            // restrictions, then return null
            if (maxRowIndex > _FlowChartContainer.NumberOfRows ||
                maxColIndex > _FlowChartContainer.NumberOfCols)
            {
                // ExpandArray refuses sizes above the product limits, and that refusal is the only
                // way GetCell returns null.
                if (!ExpandArray(maxRowIndex, maxColIndex))
                {
                    return null;
                }
            }

            // now that array (and flow chart) are at least the 
            // requested rows/cols indexes, instantiate cell if
            // not already, and return...
            if (_Cells[rowIndex, colIndex] == null)
                _Cells[rowIndex, colIndex] = new Cell(rowIndex, colIndex);

            // Reaching this line creates a cell as a side effect, which is why GetCell is not used
            // to test for content.
            return _Cells[rowIndex, colIndex];
        }

        /// <summary>
        /// Resizes the array to specific new row and col boundaries.
        /// New width and height must not exceed product limits.
        /// </summary>
        public void ResizeArray(int newRowSize, int newColSize)
        {
            // ResizeArray throws when a size exceeds the product limits, whereas ExpandArray
            // returns false for the same case.
            if (newRowSize > App.Product.MaxNumberRows ||
                newColSize > App.Product.MaxNumberCols)
                throw new Exception("Cells.ResizeArray: Attempt to expand Cells array beyond product limits.");

            Cell[,] tempCells = new Cell[newRowSize, newColSize];
            // Copying is bounded by both the container's current size and the new size, so
            // shrinking drops the cells outside the new bounds.
            for (int r = 0; r < _FlowChartContainer.NumberOfRows && r < newRowSize; r++)
                for (int c = 0; (c < _FlowChartContainer.NumberOfCols) && (c < newColSize); c++)
                    tempCells[r, c] = _Cells[r, c];

            _Cells = new Cell[newRowSize, newColSize];
            for (int r = 0; r < newRowSize; r++)
                for (int c = 0; c < newColSize; c++)
                    _Cells[r, c] = tempCells[r, c];

            // The container's row and column counts drive the copy loops here and in ExpandArray,
            // so the panel size must be updated every time the array is replaced.
            _FlowChartContainer.SetPanelSize(newRowSize, newColSize);
        }

        /// <summary>
        /// Expand the array of cells, if not already expanded 
        /// past the specified boundaries.  If the specified 
        /// boundaries exceed the product limits, then return failure.
        /// </summary>
        public bool ExpandArray(int newRowSize, int newColSize) 
        {
            if (newRowSize > App.Product.MaxNumberRows ||
                newColSize > App.Product.MaxNumberCols)
                return false;

            // expand array?
            if (newRowSize <= _FlowChartContainer.NumberOfRows &&
                newColSize <= _FlowChartContainer.NumberOfCols)
                return true;

            newRowSize = Math.Max(newRowSize, _FlowChartContainer.NumberOfRows);
            newColSize = Math.Max(newColSize, _FlowChartContainer.NumberOfCols);

            // Old cells keep their positions, and new rows and columns start out null until
            // GetCell fills them.
            Cell[,] tempCells = new Cell[newRowSize, newColSize];
            for (int r = 0; r < _FlowChartContainer.NumberOfRows; r++)
                for (int c = 0; c < _FlowChartContainer.NumberOfCols; c++)
                    tempCells[r, c] = _Cells[r, c];
            _Cells = tempCells;
            _FlowChartContainer.SetPanelSize(newRowSize, newColSize);
            return true;
        }

        public bool ValidateSize(int rows, int cols)
        {
            // True only when the array matches the given size exactly. Both a larger and a smaller
            // array fail.
            return (_Cells.GetUpperBound(0) == rows - 1) && (_Cells.GetUpperBound(1) == cols - 1);
        }

        public void ClearAllEztVerticals()
        {
            // The loop runs to the container's size rather than the array bounds, so it relies on
            // the two staying equal.
            for (int r = 0; r < _FlowChartContainer.NumberOfRows; r++)
                for (int c = 0; c < _FlowChartContainer.NumberOfCols; c++)
                    if (_Cells[r, c] != null) 
                        _Cells[r, c].ClearEztVerticals();
        }

    }
}
