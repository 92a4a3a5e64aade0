using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;

using NanoProject.Blocks;
using NanoProject.DAL;
using Utilities;

namespace NanoProject
{
    /// <summary>
    /// One chart of a project: its blocks, the connectors drawn between them, its notes and, for
    /// a ladder chart, its rungs. The chart is stored in the project's ProjectDataSet as one
    /// FlowChart row with its Block, Connection, Connector, Point, Block_DataItem and
    /// FlowChart_Notes rows; Load reads them and Save writes them back.
    /// </summary>
    public class FlowChart : IDisposable
    {
        #region Members

        private IProject _Project;
        private string _Name;
        private ChartTypes _Type;
        private int _ExecutionOrder;
        private int _ExecutionID;
        private byte _Version;
        private DateTime _CreateDate;
        private DateTime _LastEditDate;
        private DateTime _LastCompileDate;
        private string _Zoom;
        private bool _AutoRouteOnOpen;
        private long _DAL_ID;

        private List<BlockBase> _Blocks;
        private SortedList<int, List<ConnectorPoint>> _Connectors;
        private SortedList<int, Note> _Notes;
        private List<Rung> _Rungs;

        private bool _ChangesMade;
        private bool _ChangedDuringOpen;
        private ErrorList _ErrorList;
        private int _OriginalRowCount;
        private int _OriginalColCount;
        private BlockAddress _OriginalChartSize;
        private long _LastTempBlockID;

        /// <summary>
        /// Zoom used until the editor sets another; the editors key their zoom table by this text.
        /// </summary>
        private const string DefaultZoom = "100%";

        #endregion

        #region Constructors

        /// <summary>
        /// A new, empty chart. It gets its FlowChart row from New.
        /// </summary>
        public FlowChart(string name, ChartTypes type, IProject project)
            : this(project, name, type, 0, 0, 1, DateTime.Now, DateTime.Now, DateTime.Now, DefaultZoom, false)
        {
        }

        /// <summary>
        /// A chart with the values of a stored FlowChart row. Its blocks, connectors and notes are
        /// read by Load.
        /// </summary>
        public FlowChart(IProject project, string name, ChartTypes type, int executionOrder, int executionID, byte version,
            DateTime createDate, DateTime lastEditDate, DateTime lastCompileDate, string zoom, bool autoRouteOnOpen)
        {
            _Project = project;
            _Name = name;
            _Type = type;
            _ExecutionOrder = executionOrder;
            _ExecutionID = executionID;
            _Version = version;
            _CreateDate = createDate;
            _LastEditDate = lastEditDate;
            _LastCompileDate = lastCompileDate;
            _Zoom = string.IsNullOrEmpty(zoom) ? DefaultZoom : zoom;
            _AutoRouteOnOpen = autoRouteOnOpen;

            _Blocks = new List<BlockBase>();
            _Connectors = new SortedList<int, List<ConnectorPoint>>();
            _Notes = new SortedList<int, Note>();
            _Rungs = new List<Rung>();
            _ErrorList = new ErrorList();
            _OriginalChartSize = new BlockAddress(0, 0);
        }

        #endregion

        #region Properties

        public IProject Project { get { return _Project; } }

        public string Name
        {
            get { return _Name; }
            set
            {
                if (value != _Name)
                    _ChangesMade = true;
                _Name = value;
            }
        }

        public ChartTypes Type
        {
            get { return _Type; }
            set
            {
                if (value != _Type)
                    _ChangesMade = true;
                _Type = value;
            }
        }

        public int ExecutionOrder
        {
            get { return _ExecutionOrder; }
            set
            {
                if (value != _ExecutionOrder)
                    _ChangesMade = true;
                _ExecutionOrder = value;
            }
        }

        public int ExecutionID
        {
            get { return _ExecutionID; }
            set
            {
                if (value != _ExecutionID)
                    _ChangesMade = true;
                _ExecutionID = value;
            }
        }

        public byte Version
        {
            get { return _Version; }
            set { _Version = value; }
        }

        public DateTime LastEditDate
        {
            get { return _LastEditDate; }
            set { _LastEditDate = value; }
        }

        /// <summary>
        /// Name of the zoom step the editor shows the chart at, e.g. "100%".
        /// </summary>
        public string Zoom
        {
            get { return _Zoom; }
            set
            {
                if (value != _Zoom)
                    _ChangesMade = true;
                _Zoom = value;
            }
        }

        public bool AutoRouteOnOpen
        {
            get { return _AutoRouteOnOpen; }
            set
            {
                if (value != _AutoRouteOnOpen)
                    _ChangesMade = true;
                _AutoRouteOnOpen = value;
            }
        }

        /// <summary>
        /// ID of the chart's FlowChart row; 0 until New or Load.
        /// </summary>
        public long DAL_ID
        {
            get { return _DAL_ID; }
            set { _DAL_ID = value; }
        }

        public List<BlockBase> Blocks { get { return _Blocks; } }

        public int BlockCount { get { return _Blocks.Count; } }

        /// <summary>
        /// Connector point lists keyed by connector number; the first point is at the source block
        /// and the last at the destination block.
        /// </summary>
        public SortedList<int, List<ConnectorPoint>> Connectors { get { return _Connectors; } }

        /// <summary>
        /// Notes keyed by their note ID.
        /// </summary>
        public SortedList<int, Note> Notes { get { return _Notes; } }

        /// <summary>
        /// Rungs of a ladder chart in order of their first row; empty for a flowchart.
        /// </summary>
        public List<Rung> Rungs
        {
            get { return _Rungs; }
            set { _Rungs = value; }
        }

        public Rung FirstRung { get { return _Rungs.Count == 0 ? null : _Rungs[0]; } }

        public Rung LastRung { get { return _Rungs.Count == 0 ? null : _Rungs[_Rungs.Count - 1]; } }

        /// <summary>
        /// True when the chart, one of its blocks or notes changed since it was loaded or saved.
        /// </summary>
        public bool ChangesMade
        {
            get
            {
                if (_ChangesMade || _ChangedDuringOpen)
                    return true;
                foreach (BlockBase block in _Blocks)
                {
                    if (block.ChangesMade)
                        return true;
                }
                foreach (Note note in _Notes.Values)
                {
                    if (note.ChangesMade)
                        return true;
                }
                return false;
            }
            set { _ChangesMade = value; }
        }

        /// <summary>
        /// Set by an editor that had to repair the chart while opening it.
        /// </summary>
        public bool ChangedDuringOpen
        {
            get { return _ChangedDuringOpen; }
            set { _ChangedDuringOpen = value; }
        }

        /// <summary>
        /// Problems found by the last Load.
        /// </summary>
        public ErrorList ErrorList { get { return _ErrorList; } }

        /// <summary>
        /// Highest row and column in use when the chart was loaded, or the editor grid's row and
        /// column counts as it grew and was saved; the editors size their grid from them.
        /// </summary>
        public int OriginalRowCount
        {
            get { return _OriginalRowCount; }
            set { _OriginalRowCount = value; }
        }

        public int OriginalColCount
        {
            get { return _OriginalColCount; }
            set { _OriginalColCount = value; }
        }

        public BlockAddress OriginalChartSize
        {
            get { return _OriginalChartSize; }
            set
            {
                _OriginalChartSize = value;
                _OriginalRowCount = value.Row;
                _OriginalColCount = value.Col;
            }
        }

        /// <summary>
        /// Column count of the editor grid when the chart was last saved by an editor: the
        /// OriginalColCount the editors size their grid from when they open the chart again.
        /// </summary>
        public int NumberOfCols
        {
            get { return _OriginalColCount; }
            set { _OriginalColCount = value; }
        }

        #endregion

        #region New, Load, Save

        /// <summary>
        /// Adds the chart's FlowChart row to its project (a chart without a project only lives in
        /// memory). With initial logic the chart starts with an Enable block at (0,0) and, for a
        /// ladder chart, a first rung on row 1.
        /// </summary>
        public void New(bool addInitialLogic)
        {
            if (_Project != null)
            {
                ProjectDataSet.FlowChartDataTable table = _Project.ProjectDS.FlowChart;
                DataRow row = table.NewRow();
                row["Project_ID"] = _Project.ID;
                row["Compiled_Output"] = string.Empty;
                WriteChartRow(row);
                table.Rows.Add(row);
                _DAL_ID = Convert.ToInt64(row["ID"]);
            }

            if (addInitialLogic)
            {
                EnableBlock enable = new EnableBlock(this);
                enable.Address = new BlockAddress(0, 0);
                AddBlock(enable, false);
                enable.Number = 0;

                if (_Type == ChartTypes.LadderChart)
                {
                    OriginalChartSize = new BlockAddress(0, App.Product.MaxNumberCols);
                    Rung rung = CreateNewRung(1);
                    enable.UpdateConnection(ConnectionTypes.Out, rung.FirstContact);
                    rung.RungEnd.UpdateConnection(ConnectionTypes.Out, rung.FirstContact);
                }
            }

            _ChangesMade = true;
        }

        /// <summary>
        /// Reads the chart's blocks with their connections, its connectors with their points and
        /// its notes from the DataSet rows of the given FlowChart row ID, and adds the blocks'
        /// cross-references. Blocks whose type or expression can't be read are reported in
        /// ErrorList. A ladder chart also gets its rungs.
        /// </summary>
        public void Load(long flowchartID, ProjectDataSet projectDS)
        {
            _DAL_ID = flowchartID;
            _ErrorList = new ErrorList();
            _Blocks.Clear();
            _Connectors.Clear();
            _Notes.Clear();
            _Rungs = new List<Rung>();
            int maxRow = 0;
            int maxCol = 0;

            DataRow[] blockRows = projectDS.Block.Select("FlowChart_ID=" + Convert.ToString(flowchartID), "ID");
            foreach (DataRow row in blockRows)
            {
                BlockBase block = CreateBlock((BlockTypes)Convert.ToInt32(row["BlockType_ID"]));
                if (block == null)
                {
                    _ErrorList.Add(string.Format("Flowchart '{0}': block ID={1} has the unknown type {2}.", _Name, row["ID"], row["BlockType_ID"]));
                    continue;
                }
                block.DAL_ID = Convert.ToInt64(row["ID"]);
                block.Number = Convert.ToInt32(row["Number"]);
                block.Address = new BlockAddress(Convert.ToInt32(row["Row"]), Convert.ToInt32(row["Col"]));
                block.Height = Convert.ToInt32(row["Height"]);
                block.Comments = Convert.ToString(row["Comments"]);
                block.SetExpressionStr(Convert.ToString(row["Expression"]));
                if (!block.StringToExpression())
                {
                    _ErrorList.Add(string.Format("Flowchart '{0}': the expression of block {1} can't be read.", _Name, block.FormatBlockAddress));
                }
                _Blocks.Add(block);
                maxRow = Math.Max(maxRow, block.Row + block.Height - 1);
                maxCol = Math.Max(maxCol, block.Col);
            }

            // Connections are read once every block exists, so each destination can be found.
            foreach (BlockBase block in _Blocks)
            {
                DataRow[] connectionRows = projectDS.Connection.Select("Block_ID=" + Convert.ToString(block.DAL_ID), "ID");
                if (connectionRows.Length == 0)
                    continue;
                block.Connections.Clear();
                foreach (DataRow row in connectionRows)
                {
                    BlockBase dest = row.IsNull("Connection_Block_ID") ? null : BlockReferenceForDalID(Convert.ToInt64(row["Connection_Block_ID"]));
                    block.Connections.Add(new Connection(dest,
                        (ConnectionTypes)Convert.ToInt32(row["ConnectionType_ID"]),
                        !row.IsNull("One_Scan_Wait") && Convert.ToBoolean(row["One_Scan_Wait"]),
                        row.IsNull("Src_AnchorType_ID") ? Anchors.None : (Anchors)Convert.ToInt32(row["Src_AnchorType_ID"]),
                        row.IsNull("Dst_AnchorType_ID") ? Anchors.None : (Anchors)Convert.ToInt32(row["Dst_AnchorType_ID"])));
                }
            }

            foreach (DataRow row in projectDS.Connector.Select("FlowChart_ID=" + Convert.ToString(flowchartID)))
            {
                List<ConnectorPoint> points = new List<ConnectorPoint>();
                foreach (DataRow pointRow in projectDS.Point.Select("Connector_ID=" + Convert.ToString(row["ID"]), "Sequence"))
                {
                    BlockAddress address = new BlockAddress(Convert.ToInt32(pointRow["Row"]), Convert.ToInt32(pointRow["Col"]));
                    points.Add(new ConnectorPoint(address, (Anchors)Convert.ToInt32(pointRow["AnchorType_ID"]), (LineTypes)Convert.ToInt32(pointRow["LineType_ID"])));
                    maxRow = Math.Max(maxRow, address.Row);
                    maxCol = Math.Max(maxCol, address.Col);
                }
                _Connectors.Add(Convert.ToInt32(row["Connector_Number"]), points);
            }

            foreach (DataRow row in projectDS.FlowChart_Notes.Select("FlowChart_ID=" + Convert.ToString(flowchartID)))
            {
                Note note = ReadNote(row);
                _Notes.Add(note.ID, note);
                maxRow = Math.Max(maxRow, note.Row);
                maxCol = Math.Max(maxCol, note.Col);
            }

            _Blocks.Sort(BlockBase.CompareByAddress);
            if (_Type == ChartTypes.LadderChart)
            {
                LoadRungs();
            }

            OriginalChartSize = new BlockAddress(maxRow, maxCol);
            if (_Project != null)
            {
                // Nothing else builds the references and the block texts of a loaded chart.
                foreach (BlockBase block in _Blocks)
                    block.UpdateBlockText();
                UpdateXRef();
            }
            ResetChangesMade();
        }

        /// <summary>
        /// Reads the chart again from its own rows.
        /// </summary>
        public void Reload()
        {
            Reload(_DAL_ID);
        }

        /// <summary>
        /// Reads the blocks, connectors and notes of the chart with the given row ID into this
        /// chart; DAL_ID becomes that ID.
        /// </summary>
        public void Reload(long flowchartID)
        {
            bool changesMade = _ChangesMade;
            Load(flowchartID, _Project.ProjectDS);
            _ChangesMade = changesMade;
        }

        /// <summary>
        /// Writes the chart to its rows. Blocks keep their rows (new blocks, with a DAL_ID of 0,
        /// a temporary ID or a row of another chart, get new rows and IDs); connections,
        /// connectors, points, notes and the blocks' data item references are written anew.
        /// ChangesMade stays set when changesRemain is true, as the project file itself is not
        /// written here.
        /// </summary>
        public void Save(bool changesRemain)
        {
            if (_Project != null)
            {
                ProjectDataSet ds = _Project.ProjectDS;
                string chartFilter = "FlowChart_ID=" + Convert.ToString(_DAL_ID);

                DataRow chartRow = ds.FlowChart.Rows.Find(_DAL_ID);
                _LastEditDate = DateTime.Now;
                WriteChartRow(chartRow);

                DeleteDetailRows(ds, false);

                // Block rows no block of the chart uses any longer go first.
                List<long> blockIDs = _Blocks.ConvertAll(delegate(BlockBase b) { return b.DAL_ID; });
                foreach (DataRow row in ds.Block.Select(chartFilter))
                {
                    if (!blockIDs.Contains(Convert.ToInt64(row["ID"])))
                        row.Delete();
                }

                foreach (BlockBase block in _Blocks)
                {
                    DataRow row = block.DAL_ID > 0 ? ds.Block.Rows.Find(block.DAL_ID) : null;
                    if (row == null || Convert.ToInt64(row["FlowChart_ID"]) != _DAL_ID)
                    {
                        row = ds.Block.NewRow();
                        row["FlowChart_ID"] = _DAL_ID;
                        WriteBlockRow(row, block);
                        ds.Block.Rows.Add(row);
                        // The block's cross-references move with it to its stored ID, when its
                        // old ID was its own.
                        long oldID = block.DAL_ID;
                        if (_Blocks.FindAll(delegate(BlockBase b) { return b.DAL_ID == oldID; }).Count == 1)
                        {
                            foreach (DataRow xref in _Project.XRef.Select(string.Format("Flowchart_ID={0} AND Block_ID={1}", _DAL_ID, oldID)))
                                xref["Block_ID"] = row["ID"];
                        }
                        block.DAL_ID = Convert.ToInt64(row["ID"]);
                    }
                    else
                    {
                        WriteBlockRow(row, block);
                    }
                }

                foreach (BlockBase block in _Blocks)
                {
                    foreach (Connection connection in block.Connections)
                    {
                        DataRow row = ds.Connection.NewRow();
                        row["Block_ID"] = block.DAL_ID;
                        row["ConnectionType_ID"] = (long)connection.Type;
                        BlockBase dest = connection.DestBlock;
                        row["Connection_Block_ID"] = (dest == null || dest.Deleted || !_Blocks.Contains(dest)) ? (object)DBNull.Value : dest.DAL_ID;
                        row["Src_AnchorType_ID"] = (long)connection.SourceAnchor;
                        row["Dst_AnchorType_ID"] = (long)connection.DestAnchor;
                        row["One_Scan_Wait"] = connection.OneScanWait;
                        ds.Connection.Rows.Add(row);
                    }

                    foreach (DataRow xref in _Project.XRef.Select(string.Format("Flowchart_ID={0} AND Block_ID={1}", _DAL_ID, block.DAL_ID)))
                    {
                        // System flags are out of the DataSet while the project is written, and
                        // their references are not stored.
                        if (ds.DataItem.Rows.Find(xref["DataItem_ID"]) == null)
                            continue;
                        DataRow row = ds.Block_DataItem.NewRow();
                        row["DataItem_ID"] = xref["DataItem_ID"];
                        row["Block_ID"] = block.DAL_ID;
                        row["Description"] = xref["Description"];
                        ds.Block_DataItem.Rows.Add(row);
                    }
                }

                foreach (KeyValuePair<int, List<ConnectorPoint>> connector in _Connectors)
                {
                    DataRow row = ds.Connector.NewRow();
                    row["FlowChart_ID"] = _DAL_ID;
                    row["Connector_Number"] = connector.Key;
                    ds.Connector.Rows.Add(row);
                    for (int i = 0; i < connector.Value.Count; i++)
                    {
                        ConnectorPoint point = connector.Value[i];
                        DataRow pointRow = ds.Point.NewRow();
                        pointRow["Connector_ID"] = row["ID"];
                        pointRow["Sequence"] = i;
                        pointRow["Row"] = point.Row;
                        pointRow["Col"] = point.Col;
                        pointRow["AnchorType_ID"] = (long)point.Anchor;
                        pointRow["LineType_ID"] = (long)point.Type;
                        ds.Point.Rows.Add(pointRow);
                    }
                }

                foreach (Note note in _Notes.Values)
                {
                    DataRow row = ds.FlowChart_Notes.NewRow();
                    row["FlowChart_ID"] = _DAL_ID;
                    WriteNote(row, note);
                    ds.FlowChart_Notes.Rows.Add(row);
                    note.DAL_ID = Convert.ToInt64(row["ID"]);
                }
            }

            ResetChangesMade();
            _ChangesMade = changesRemain;
        }

        private void WriteChartRow(DataRow row)
        {
            row["Name"] = _Name;
            row["Type"] = (int)_Type;
            row["Execution_Order"] = _ExecutionOrder;
            row["Execution_ID"] = _ExecutionID;
            row["Version"] = _Version;
            row["Zoom_Factor"] = _Zoom;
            row["Create_Date"] = _CreateDate;
            row["Last_Edit_Date"] = _LastEditDate;
            row["Last_Compile_Date"] = _LastCompileDate;
            row["AutoRouteOnOpen"] = _AutoRouteOnOpen;
        }

        private static void WriteBlockRow(DataRow row, BlockBase block)
        {
            row["BlockType_ID"] = (long)block.Type;
            row["Comments"] = block.Comments;
            row["Number"] = block.Number;
            row["Row"] = block.Row;
            row["Col"] = block.Col;
            row["Height"] = block.Height;
            row["Expression"] = block.ExpressionStr;
        }

        /// <summary>
        /// A note row holds the note's number, text, cell, border, alignment, font (as the font
        /// converter writes it) and layout rectangle (x, y, width, height).
        /// </summary>
        private static void WriteNote(DataRow row, Note note)
        {
            row["Note_ID"] = note.ID;
            row["Text"] = note.Text;
            row["Row"] = note.Row;
            row["Col"] = note.Col;
            row["Border"] = note.Border;
            row["Alignment"] = (int)note.NoteAlignment;
            row["Font"] = note.Font == null ? string.Empty : TypeDescriptor.GetConverter(typeof(Font)).ConvertToInvariantString(note.Font);
            row["LayoutRect"] = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}",
                note.LayoutRect.X, note.LayoutRect.Y, note.LayoutRect.Width, note.LayoutRect.Height);
        }

        private static Note ReadNote(DataRow row)
        {
            string fontText = Convert.ToString(row["Font"]);
            Font font = fontText.Length == 0 ? null : (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromInvariantString(fontText);
            string[] rect = Convert.ToString(row["LayoutRect"]).Split(',');
            RectangleF layoutRect = rect.Length != 4 ? RectangleF.Empty : new RectangleF(
                float.Parse(rect[0], CultureInfo.InvariantCulture), float.Parse(rect[1], CultureInfo.InvariantCulture),
                float.Parse(rect[2], CultureInfo.InvariantCulture), float.Parse(rect[3], CultureInfo.InvariantCulture));
            return new Note(Convert.ToBoolean(row["Border"]), Convert.ToInt64(row["ID"]), Convert.ToInt32(row["Note_ID"]),
                Convert.ToString(row["Text"]), (NoteAlignments)Convert.ToInt32(row["Alignment"]), font,
                new BlockAddress(Convert.ToInt32(row["Row"]), Convert.ToInt32(row["Col"])), layoutRect);
        }

        /// <summary>
        /// Deletes the chart's connection, Block_DataItem, point, connector and note rows, and
        /// with withBlocks also its block rows.
        /// </summary>
        private void DeleteDetailRows(ProjectDataSet ds, bool withBlocks)
        {
            string chartFilter = "FlowChart_ID=" + Convert.ToString(_DAL_ID);
            foreach (DataRow blockRow in ds.Block.Select(chartFilter))
            {
                string blockFilter = "Block_ID=" + Convert.ToString(blockRow["ID"]);
                foreach (DataRow row in ds.Connection.Select(blockFilter))
                    row.Delete();
                foreach (DataRow row in ds.Block_DataItem.Select(blockFilter))
                    row.Delete();
                if (withBlocks)
                    blockRow.Delete();
            }
            foreach (DataRow connectorRow in ds.Connector.Select(chartFilter))
            {
                foreach (DataRow row in ds.Point.Select("Connector_ID=" + Convert.ToString(connectorRow["ID"])))
                    row.Delete();
                connectorRow.Delete();
            }
            foreach (DataRow row in ds.FlowChart_Notes.Select(chartFilter))
                row.Delete();
        }

        /// <summary>
        /// The block object for a stored block type; null for a type that is not a block.
        /// </summary>
        private BlockBase CreateBlock(BlockTypes type)
        {
            switch (type)
            {
                case BlockTypes.Control: return new ControlBlock(this);
                case BlockTypes.Compare: return new CompareBlock(this);
                case BlockTypes.Decision: return new DecisionBlock(this);
                case BlockTypes.Message: return new MessageBlock(this);
                case BlockTypes.Enable: return new EnableBlock(this);
                case BlockTypes.Move: return new MoveBlock(this);
                case BlockTypes.Wait: return new WaitBlock(this);
                case BlockTypes.NoOp: return new NoOpBlock(this);
                case BlockTypes.RungEnd: return new RungEndBlock(this);
                case BlockTypes.Math: return new MathBlock(this);
                default: return null;
            }
        }

        #endregion

        #region Blocks

        /// <summary>
        /// Adds the block to the chart. With assignNumber it gets the next free block number.
        /// </summary>
        public void AddBlock(BlockBase block, bool assignNumber)
        {
            if (assignNumber)
            {
                int number = -1;
                foreach (BlockBase b in _Blocks)
                    number = Math.Max(number, b.Number);
                block.Number = number + 1;
            }
            block.FlowChart = this;
            block.Deleted = false;
            _Blocks.Add(block);
            _ChangesMade = true;
        }

        /// <summary>
        /// Takes the block out of the chart and its rung and drops its cross-references. The block
        /// is marked Deleted, so connections that still point at it can be recognised.
        /// </summary>
        public void DeleteBlock(BlockBase block)
        {
            if (block == null || !_Blocks.Remove(block))
                return;
            block.Deleted = true;
            if (block.Rung != null)
                block.Rung.DeleteBlock(block);
            if (_Project != null)
                _Project.XRef.RemoveBlockXRefItems(this, block);
            _ChangesMade = true;
        }

        public void BlockDelete(BlockBase block)
        {
            DeleteBlock(block);
        }

        /// <summary>
        /// Removes every block, connector and note, and their rows.
        /// </summary>
        public void DeleteAllBlocks()
        {
            if (_Project != null)
            {
                DeleteDetailRows(_Project.ProjectDS, true);
                foreach (BlockBase block in _Blocks)
                    _Project.XRef.RemoveBlockXRefItems(this, block);
            }
            foreach (BlockBase block in _Blocks)
                block.Deleted = true;
            _Blocks.Clear();
            _Connectors.Clear();
            _Notes.Clear();
            _Rungs.Clear();
            _ChangesMade = true;
        }

        /// <summary>
        /// A new negative ID for a block not yet saved; Save gives it its row ID.
        /// </summary>
        public long NextTempBlockID()
        {
            return --_LastTempBlockID;
        }

        /// <summary>
        /// The block at the address; a ladder rung end, which shares its address with the first
        /// contact of the next rung, is not returned (see FindRungEnd).
        /// </summary>
        public BlockBase BlockReferenceForAddress(BlockAddress address)
        {
            return _Blocks.Find(delegate(BlockBase b) { return b.Type != BlockTypes.RungEnd && b.Address == address; });
        }

        public BlockBase BlockReferenceForAddress(int row, int col)
        {
            return BlockReferenceForAddress(new BlockAddress(row, col));
        }

        public BlockBase BlockReferenceForDalID(long dalID)
        {
            return _Blocks.Find(delegate(BlockBase b) { return b.DAL_ID == dalID; });
        }

        public BlockBase BlockReferenceForNumber(int number)
        {
            return _Blocks.Find(delegate(BlockBase b) { return b.Number == number; });
        }

        /// <summary>
        /// Numbers the blocks from 0 in address order, the order the compiler writes them in.
        /// </summary>
        public void Renumber()
        {
            _Blocks.Sort(BlockBase.CompareByAddress);
            for (int i = 0; i < _Blocks.Count; i++)
                _Blocks[i].Number = i;
        }

        /// <summary>
        /// Every block and connection that leads to destBlock.
        /// </summary>
        public List<BlockConnPair> FindAllSources(BlockBase destBlock)
        {
            List<BlockConnPair> sources = new List<BlockConnPair>();
            foreach (BlockBase block in _Blocks)
            {
                foreach (Connection connection in block.Connections)
                {
                    if (connection.DestBlock == destBlock)
                        sources.Add(new BlockConnPair(block, connection));
                }
            }
            return sources;
        }

        public List<Connection> FindAllSourceConnections(BlockBase destBlock)
        {
            return FindAllSources(destBlock).ConvertAll(delegate(BlockConnPair pair) { return pair.Connection; });
        }

        public void RemoveConnector(int connectorNumber)
        {
            if (_Connectors.Remove(connectorNumber))
                _ChangesMade = true;
        }

        #endregion

        #region Notes

        public int NextNoteID()
        {
            return _Notes.Count == 0 ? 1 : _Notes.Keys[_Notes.Count - 1] + 1;
        }

        /// <summary>
        /// Adds the note under a new note ID.
        /// </summary>
        public void AddNote(Note note)
        {
            note.ID = NextNoteID();
            _Notes.Add(note.ID, note);
            _ChangesMade = true;
        }

        public void DeleteNote(int noteID)
        {
            if (_Notes.Remove(noteID))
                _ChangesMade = true;
        }

        #endregion

        #region Rungs

        /// <summary>
        /// Builds the rungs of a ladder chart from its rung end blocks: each rung takes the blocks
        /// on its rows.
        /// </summary>
        public void LoadRungs()
        {
            _Rungs = new List<Rung>();
            foreach (BlockBase block in _Blocks)
            {
                RungEndBlock rungEnd = block as RungEndBlock;
                if (rungEnd != null)
                {
                    Rung rung = new Rung(rungEnd);
                    rungEnd.Rung = rung;
                    _Rungs.Add(rung);
                }
            }
            _Rungs.Sort(Rung.CompareByFirstRow);

            foreach (BlockBase block in _Blocks)
            {
                if (block.Type == BlockTypes.RungEnd || block.Type == BlockTypes.Enable)
                    continue;
                Rung rung = GetRung(block.Row);
                if (rung != null)
                    rung.AddBlock(block);
            }
        }

        /// <summary>
        /// The rung whose rows hold the row, or null.
        /// </summary>
        public Rung GetRung(int row)
        {
            return _Rungs.Find(delegate(Rung r) { return r.FirstRow <= row && row <= r.LastRow; });
        }

        /// <summary>
        /// The last rung that ends above the row, or null.
        /// </summary>
        public Rung GetPriorRung(int row)
        {
            return _Rungs.FindLast(delegate(Rung r) { return r.LastRow < row; });
        }

        /// <summary>
        /// The first rung that starts below the row, or null.
        /// </summary>
        public Rung GetNextRung(int row)
        {
            return _Rungs.Find(delegate(Rung r) { return r.FirstRow > row; });
        }

        public RungEndBlock FindRungEnd(BlockAddress address)
        {
            return _Blocks.Find(delegate(BlockBase b) { return b.Type == BlockTypes.RungEnd && b.Address == address; }) as RungEndBlock;
        }

        /// <summary>
        /// Adds a one-row rung at the row: a Decision contact in column 0, as the rung's first
        /// contact is never a NoOp, and NoOp contacts in the other columns but the last, each
        /// Yes leading to the block on its right and each No to the rung end, and a Control coil
        /// in the last column whose Out leads to the rung end.
        /// </summary>
        public Rung CreateNewRung(int row)
        {
            Rung rung = new Rung(this);
            rung.FirstRow = row;
            rung.LastRow = row;
            AddRung(rung);

            BlockBase left = null;
            for (int col = 0; col < App.Product.MaxColIndex; col++)
            {
                ContactBlock contact = (col == 0) ? (ContactBlock)new DecisionBlock(this) : new NoOpBlock(this);
                contact.SwapYesNo();
                contact.Address = new BlockAddress(row, col);
                contact.UpdateConnection(ConnectionTypes.No, rung.RungEnd);
                if (left != null)
                    left.UpdateConnection(ConnectionTypes.Yes, contact);
                AddBlock(contact, true);
                rung.AddBlock(contact);
                left = contact;
            }
            ControlBlock coil = new ControlBlock(this);
            coil.Address = new BlockAddress(row, App.Product.MaxColIndex);
            left.UpdateConnection(ConnectionTypes.Yes, coil);
            coil.UpdateConnection(ConnectionTypes.Out, rung.RungEnd);
            AddBlock(coil, true);
            rung.AddBlock(coil);
            return rung;
        }

        /// <summary>
        /// Adds the rung and its rung end block to the chart.
        /// </summary>
        public void AddRung(Rung rung)
        {
            if (!_Blocks.Contains(rung.RungEnd))
                AddBlock(rung.RungEnd, false);
            rung.RungEnd.Rung = rung;
            _Rungs.Add(rung);
            _Rungs.Sort(Rung.CompareByFirstRow);
            _ChangesMade = true;
        }

        /// <summary>
        /// Removes the rung with all its blocks.
        /// </summary>
        public void RemoveRung(Rung rung)
        {
            foreach (BlockBase block in new List<BlockBase>(rung.Blocks))
                DeleteBlock(block);
            _Rungs.Remove(rung);
            _ChangesMade = true;
        }

        /// <summary>
        /// Gives every contact of a ladder chart whose right-hand connection leads nowhere a NoOp
        /// contact in the next column as its destination.
        /// </summary>
        public void SetNoOpNoDests()
        {
            foreach (BlockBase block in new List<BlockBase>(_Blocks))
            {
                if (!(block is ContactBlock))
                    continue;
                Connection right = block.Connections.Find(Connections.RightSideAnchor_Source);
                if (right == null || right.DestBlock != null || BlockReferenceForAddress(block.Row, block.Col + 1) != null)
                    continue;
                NoOpBlock nop = new NoOpBlock(this);
                nop.SwapYesNo();
                nop.Address = new BlockAddress(block.Row, block.Col + 1);
                right.DestBlock = nop;
                AddBlock(nop, false);
                if (block.Rung != null)
                    block.Rung.AddBlock(nop);
            }
        }

        #endregion

        #region Chart wide

        /// <summary>
        /// Checks every block's connections against the connectors; returns true when no error was
        /// added.
        /// </summary>
        public bool Validate(ErrorList errors)
        {
            int count = errors.Count;
            foreach (BlockBase block in _Blocks)
                block.Validate(errors);
            return errors.Count == count;
        }

        /// <summary>
        /// Replaces the chart's cross-references with those of its blocks.
        /// </summary>
        public void UpdateXRef()
        {
            foreach (DataRow row in _Project.XRef.Select("Flowchart_ID=" + Convert.ToString(_DAL_ID)))
                row.Delete();
            foreach (BlockBase block in _Blocks)
                block.UpdateXRef();
        }

        public void RegenerateXRef()
        {
            UpdateXRef();
        }

        /// <summary>
        /// Renumbers the data items the blocks use after items were moved or deleted.
        /// </summary>
        public void OffsetDataItems(DataItemOffsetObject dioo)
        {
            foreach (BlockBase block in _Blocks)
                block.OffsetDataItems(dioo);
        }

        /// <summary>
        /// Replaces this chart's content with a copy of the source's blocks (with their
        /// connections between the copies), connectors, notes and rungs.
        /// </summary>
        public void CopyFrom(FlowChart source)
        {
            _Blocks.Clear();
            _Connectors.Clear();
            _Notes.Clear();
            foreach (BlockBase block in source._Blocks)
            {
                BlockBase copy = block.DeepCopy();
                copy.FlowChart = this;
                copy.DAL_ID = NextTempBlockID();
                _Blocks.Add(copy);
            }
            for (int i = 0; i < _Blocks.Count; i++)
                _Blocks[i].CopyConnectionsFrom(source._Blocks[i]);
            foreach (KeyValuePair<int, List<ConnectorPoint>> connector in source._Connectors)
                _Connectors.Add(connector.Key, connector.Value.ConvertAll(delegate(ConnectorPoint p) { return new ConnectorPoint(p); }));
            foreach (KeyValuePair<int, Note> note in source._Notes)
                _Notes.Add(note.Key, new Note(note.Value));
            _Zoom = source._Zoom;
            _AutoRouteOnOpen = source._AutoRouteOnOpen;
            OriginalChartSize = source._OriginalChartSize;
            _OriginalColCount = source._OriginalColCount;
            if (_Type == ChartTypes.LadderChart)
                LoadRungs();
            _ChangesMade = true;
        }

        /// <summary>
        /// Clears the change flags of the chart, its blocks and notes.
        /// </summary>
        public void ResetChangesMade()
        {
            _ChangesMade = false;
            _ChangedDuringOpen = false;
            foreach (BlockBase block in _Blocks)
                block.ChangesMade = false;
            foreach (Note note in _Notes.Values)
                note.ChangesMade = false;
        }

        public void Dispose()
        {
            foreach (BlockBase block in _Blocks)
            {
                if (block.Expression != null)
                    block.Dispose();
            }
        }

        public override string ToString()
        {
            return string.Format("FlowChart '{0}' ({1}) {2} blocks", _Name, _Type, _Blocks.Count);
        }

        #endregion
    }
}
