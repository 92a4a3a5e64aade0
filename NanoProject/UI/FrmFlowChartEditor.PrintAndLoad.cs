/*
 * Prints a five-column flowchart grid one page at a time and sets up the editor's state when the
 * form loads. The print handler keeps its progress in _PrintInfo across calls: the first call
 * (FirstTime set) lays out the border and chart rectangles, picks a zoom so five cells span the
 * page width, works out rows per page and finds the last used row. Every call then prints the next
 * band of rows with header and footer text, rulers, blocks, segments and notes, advances
 * CurrentRow and sets HasMorePages. When the page settings are not color, the shared _DrawingCache
 * colors are forced to black and white for the page and reloaded from project preferences at the
 * end. FCE_Load resets modes, cursors, mouse and key state, then wires the container's mouse, key,
 * scroll and paint events.
 */
using NanoProject.Blocks;
using NanoProject.UI.CustomControls;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Drawing.Printing;
using NanoProject.UI.PasteBuffer;
using System.Drawing;
using NanoProject.UI.LogicEditor;
using Utilities;
using NanoProject.UI.Resources;

namespace NanoProject.UI
{
	public sealed partial class FrmFlowChartEditor : LogicEditor.FrmLogicEditorBase
	{
        #region Events
        /// <summary>
        /// Handlers report back through the out flag; a true value tells the caller to cancel the
        /// save-as.
        /// </summary>
        public delegate void FlowChartSavedAsDelegate(out bool cancel);
        /// <summary>
        /// Static backing field, so every editor instance shares one handler list.
        /// </summary>
        private static FlowChartSavedAsDelegate af;
        public static event FlowChartSavedAsDelegate FlowChartSavedAs
        {
            add { af += value; }
            remove { af -= value; }
        }
        #endregion

        #region On Events
        /// <summary>
        /// cancel starts false so it is assigned even with no handlers; with several handlers each
        /// one writes the same out variable, so the last handler's value is the result.
        /// </summary>
        private void OnFlowChartSavedAs(out bool cancel)
        {
            cancel = false;
            if (af != null)
            {
                af(out cancel);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// PrintPage handler called once per page; _PrintInfo.FirstTime must be true before
        /// printing starts so the layout and page counters are rebuilt, and it is cleared here so
        /// later pages reuse them.
        /// </summary>
        private void FlowChart_Print(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            Graphics g = e.Graphics;

            if (_PrintInfo.FirstTime)
            {
                #region Plot area layout for page
                // The height of one "W" plus 20% is the line height used for the header and footer
                // bands.
                SizeF size = g.MeasureString("W", this.Font);
                size.Height = Convert.ToSingle(size.Height * 1.2);

                // The border starts one text line below the page top, leaves one line at the
                // bottom for the footer and is 75 units narrower than the page.
                _PrintInfo.BorderRect = Rectangle.Ceiling(new RectangleF(e.PageBounds.X, e.PageBounds.Y + size.Height, e.PageBounds.Width - 75,
                                        e.PageBounds.Height - (size.Height * 2)));

                // The 20-unit left and top inset leaves room for the row-number and column-name
                // ruler strips drawn later.
                _PrintInfo.FlowChartRect = new Rectangle(_PrintInfo.BorderRect.X + 20, _PrintInfo.BorderRect.Y + 20, _PrintInfo.BorderRect.Width - 20, _PrintInfo.BorderRect.Height - 20);

                // Zoom makes five scaled cells fill the chart width; for example a 700-unit width
                // and a 350-unit cell give (700 / 5) / 350 = 0.4.
                _PrintInfo.Zoom = (_PrintInfo.FlowChartRect.Width / 5f) / LogicEditor.DrawingMetrics.CellSize.Width;

                // Determine how muny rows will fit at the current scalling factor
                _PrintInfo.RowsPerPage = Convert.ToInt32(_PrintInfo.FlowChartRect.Height / (LogicEditor.DrawingMetrics.CellSize.Height * _PrintInfo.Zoom)) - 1;

                // Rows per page rounds chart height over scaled cell height and drops one row, and
                // the chart height is then cut to a whole number of rows; for example 900 / 100
                // rounds to 9, giving 8 rows and a height of 800.
                _PrintInfo.FlowChartRect.Height = Convert.ToInt32(_PrintInfo.RowsPerPage * (LogicEditor.DrawingMetrics.CellSize.Height * _PrintInfo.Zoom));

                // Printing always starts from chart row 0.
                _PrintInfo.CurrentRow = 0;
                _PrintInfo.FirstTime = false;
                #endregion

                #region Page text
                // Header and footer positions and texts are worked out once and reused on every
                // page, so the date is the time the first page was laid out.
                _PrintInfo.PageText = new List<LogicEditor.BlockText>();

                // Top Left:  "Project Name"
                _PrintInfo.PageText.Add(new LogicEditor.BlockText(_Project.Name, new PointF(e.PageBounds.X, e.PageBounds.Y)));

                // Top Right: "FlowChart Name"
                _PrintInfo.PageText.Add(new LogicEditor.BlockText(_Flowchart.Name, new PointF(_PrintInfo.BorderRect.X + _PrintInfo.BorderRect.Width - e.Graphics.MeasureString(_Flowchart.Name, this.Font).Width, e.PageBounds.Y)));

                // Bottom Left: "Date"
                _PrintInfo.PageText.Add(new LogicEditor.BlockText(System.DateTime.Now.ToString("f"), new PointF(e.PageBounds.X, e.PageBounds.Y + e.PageBounds.Height - size.Height)));

                // Bottom Right: "Page ##"
                string pg = "Page 99";
                e.Graphics.MeasureString(pg, this.Font);

                // The "Page 99" width reserves room for a two-digit number right-aligned at the
                // page edge.
                _PrintInfo.PageNumberPt = new PointF(e.PageBounds.X + e.PageBounds.Width - e.Graphics.MeasureString(pg, this.Font).Width, e.PageBounds.Y + e.PageBounds.Height - size.Height);
                // PageNumber is incremented before each page is drawn, so the first page prints as
                // 01.
                _PrintInfo.PageNumber = 0;
                #endregion

                #region Find the "last" row to print--> the first empty row
            // lastRow ends up one past the highest row with any non-empty cell, because every row
            // is scanned; cells only in rows 0 and 3 give 4, and an empty chart gives 0, so the
            // single page shows only the frame.
            _PrintInfo.lastRow = 0;
                for (int row = 0; row < FlowChartContainer.NumberOfRows; row++)
                {
                    for (int col = 0; col < 5; col++)
                    {
                        if (!_Cells.IsEmpty(row, col))
                        {
                            _PrintInfo.lastRow = row + 1;
                        }
                    }
                }
                #endregion
            }

            int row0, row1;
            row0 = _PrintInfo.CurrentRow;
            row1 = row0 + _PrintInfo.RowsPerPage;

            // Bands run from CurrentRow for RowsPerPage rows and are clipped at lastRow, which
            // ends the job; with 8 rows per page and lastRow 20 the pages cover rows 0-8, 8-16 and
            // 16-20.
            if (row1 > _PrintInfo.lastRow)
            {
                row1 = _PrintInfo.lastRow;
                e.HasMorePages = false;
            }
            else
            {
                e.HasMorePages = true;
            }

            _PrintInfo.PageNumber++;
            // CurrentRow moves on before drawing so the next PrintPage call continues from here.
            _PrintInfo.CurrentRow = row1;

            #region If Black and White --> change to black and White
            // These colors live in the drawing cache shared with on-screen painting, so they
            // remain black and white until the restore step at the end of this method.
            if (!_FlowChartDocument.DefaultPageSettings.Color)
            {
                _DrawingCache.GridPen.Color = Color.Black;
                _DrawingCache.DesignerBrush.Color = Color.White;
                _DrawingCache.BlockFillBrush.Color = Color.White;
                _DrawingCache.BlockTextBrush.Color = Color.Black;
                _DrawingCache.BlockSelectedText = Color.Black;
                _DrawingCache.BlockEdgePen.Color = Color.Black;
                _DrawingCache.LinePen.Color = Color.Black;
                _DrawingCache.LinePenSelected.Color = Color.Black;
                _DrawingCache.LineBrush.Color = Color.Black;
            }
            #endregion

            #region Print Header / Footer Text
            // Header and footer text is always black, whatever the preferences are.
            foreach (LogicEditor.BlockText bt in _PrintInfo.PageText)
            {
                g.DrawString(bt.Text, this.Font, Brushes.Black, bt.Address);
            }

            // The {0:00} format pads to two digits, so page 3 prints as "Page 03".
            g.DrawString(string.Format("Page {0:00}", _PrintInfo.PageNumber), this.Font, Brushes.Black, _PrintInfo.PageNumberPt);
            #endregion

            StringFormat centeredFormat = new StringFormat();
            centeredFormat.LineAlignment = StringAlignment.Center;
            centeredFormat.Alignment = StringAlignment.Center;

            #region Print Columns
            // Each column heading is a 20-unit-high box, one scaled cell wide, shifted 20 units
            // right past the row ruler; translating and then translating back lets each box be
            // drawn at the origin.
            float x = 0;
            float sizeX = LogicEditor.DrawingMetrics.CellSize.Width * _PrintInfo.Zoom;
            for (int col = 0; col < 5; col++)
            {
                x = _PrintInfo.BorderRect.X + (col * sizeX) + 20;
                g.TranslateTransform(x, _PrintInfo.BorderRect.Y);
                Rectangle r = Rectangle.Ceiling(new RectangleF(0, 0, sizeX, 20));
                g.DrawRectangle(_DrawingCache.GridPen, r);
                g.DrawString(ColumnNames.Items[col], _DrawingCache.RulerFont, Brushes.Black, r, centeredFormat);
                g.TranslateTransform(-x, -_PrintInfo.BorderRect.Y);
            }
            #endregion

            #region Print Rows
            // j counts rows within the page and sets the vertical position, while Row is the chart
            // row; the printed label adds Limits.FirstRow to it.
            int j = 0;
            float y = 0;
            float sizeY = LogicEditor.DrawingMetrics.CellSize.Height * _PrintInfo.Zoom;
            for (int Row = row0; Row < row1; Row++)
            {
                y = _PrintInfo.BorderRect.Y + (j * sizeY) + 20;
                g.TranslateTransform(_PrintInfo.BorderRect.X, y);
                Rectangle r = Rectangle.Ceiling(new RectangleF(0, 0, 20, sizeY));
                g.DrawRectangle(_DrawingCache.GridPen, r);
                g.DrawString(Convert.ToString(Row + Limits.FirstRow), _DrawingCache.RulerFont, Brushes.Black, r, centeredFormat);
                g.TranslateTransform(-_PrintInfo.BorderRect.X, -y);
                j += 1;
            }
            #endregion

            #region Print the Flowchart
            // The clip covers only the rows printed below the heading strip, so blocks, lines and
            // notes that reach past the band are cut off at its edge.
            g.SetClip(new Rectangle(_PrintInfo.BorderRect.X, _PrintInfo.BorderRect.Y + 20, _PrintInfo.BorderRect.Width, Convert.ToInt32((row1 - row0) * (LogicEditor.DrawingMetrics.CellSize.Height * _PrintInfo.Zoom))));

            // From here on, coordinates are unscaled chart units placed at the chart origin; the
            // zoom is applied by the transform.
            g.TranslateTransform(_PrintInfo.FlowChartRect.X, _PrintInfo.FlowChartRect.Y);
            g.ScaleTransform(_PrintInfo.Zoom, _PrintInfo.Zoom);

            j = 0;
            for (int row = row0; row < row1; row++)
            {
                for (int col = 0; col < 5; col++)
                {
                    // The cell offset uses j, not row, so the first row of every page is drawn at
                    // the top of the chart area.
                    PointF p = new PointF((col * LogicEditor.DrawingMetrics.CellSize.Width), (j * LogicEditor.DrawingMetrics.CellSize.Height));
                    g.TranslateTransform(p.X, p.Y);

                    // Draw Blocks
                    if (_Cells.ContainsBlock(row, col))
                    {
                        LogicEditor.Cell c = _Cells[row, col];

                        Product_BlockFillColor(c);

                        // holdPoint reflects any connection in progress: a default point when no
                        // start anchor is set, otherwise the start of the first in-process
                        // segment, or the segment start itself if no segment exists yet.
                        LogicEditor.SegmentPoint holdPoint;

                        if (_InProcessSegmentStart.Anchor == Anchors.None)
                        {
                            holdPoint = new LogicEditor.SegmentPoint();
                        }
                        else
                        {
                            if (_InProcessLine.Count > 0)
                            {
                                holdPoint = _InProcessLine[0].Start;
                            }
                            else
                            {
                                holdPoint = _InProcessSegmentStart;
                            }
                        }

                        // A block with no destination has no print drawing and stops the print job
                        // with an exception.
                        if (c.Block is NoDestinationBlock)
                        {
                            throw new Exception("FrmFlowChartEditor.FlowChart_Print No Print Handler for a NoDestination Block");
                        }
                        else if (c.Block is OneDestinationBlock)
                        {
                            // One-destination blocks choose their shape by type; any type other
                            // than Enable and Decision is drawn as a square.
                            switch (c.Block.Type)
                            {
                                case BlockTypes.Enable:
                                    _Draw.EnableBlock(g, _Cells, c, _Selection, _ColorBlocks, _IHost.IsMonitoring);
                                    break;

                                case BlockTypes.Decision:
                                    _Draw.DiamondBlock_OneDestination(g, _Cells, c, _Selection, holdPoint, _ColorBlocks, _IHost.IsMonitoring);
                                    break;

                                default:
                                    _Draw.SquareBlock(g, _Cells, c, _Selection, holdPoint, _ColorBlocks, _IHost.IsMonitoring);
                                    break;
                            }
                        }
                        else if (c.Block is TwoDestinationBlock)
                        {
                            _Draw.DiamondBlock(g, _Cells, c, _Selection, holdPoint, _ColorBlocks, _IHost.IsMonitoring);
                        }

                        // Description mode only changes the font used for the text inside the
                        // block.
                        if (_DescriptionMode)
                        {
                            _Draw.BlockText(g, c.InsideText, _DrawingCache.BlockTitleDescFont);
                        }
                        else
                        {
                            _Draw.BlockText(g, c.InsideText, _DrawingCache.BlockInsideTextFont);
                        }

                        _Draw.BlockText(g, c.OutsideText, _DrawingCache.BlockOutsideTextFont);

                        // Paint setText color back to the saved color.
                        _DrawingCache.BlockTextBrush.Color = _DrawingCache.BlockText;

                        // Every block type except EnableBlock gets a number, placed so its right
                        // and bottom edges meet the offsets from DrawingMetrics; two-destination
                        // blocks use their own vertical offset.
                        if (App.Config_DisplayBlockNumbers)
                        {
                            string blockType = c.Block.GetType().Name;
                            string bt;

                            switch (blockType)
                            {
                                case "EnableBlock":
                                    break;
                                default:

                                    #region Show Block Numbers
                                    bt = c.Block.FormattedBlockNumber;

                                    SizeF msize = g.MeasureString(bt, _DrawingCache.BlockNumberFont);
                                    PointF bpoint = new PointF();
                                    bpoint.X = DrawingMetrics.BlockNumberOffsetX - msize.Width;

                                    if (c.Block is TwoDestinationBlock)
                                    {
                                        bpoint.Y = DrawingMetrics.BlockNumberOffsetY2D - msize.Height;
                                    }
                                    else
                                    {
                                        bpoint.Y = DrawingMetrics.BlockNumberOffsetY - msize.Height;
                                    }

                                    g.DrawString(bt, _DrawingCache.BlockNumberFont, _DrawingCache.BlockTextBrush, bpoint);
                                    #endregion

                                    break;
                            }
                        }


                        // Decision and Compare blocks label their outgoing targets as a column
                        // name followed by the row plus Limits.FirstRow; the right-anchor target
                        // (ba_Bottom) is drawn at (280,150) and the bottom-anchor target (ba_Top)
                        // at (154,266), in unscaled cell units.
                        if (c.Block.Type == BlockTypes.Decision || c.Block.Type == BlockTypes.Compare)
                        {
                            #region *****Decision and SubDecision Designations*****
                            string ba_Top = string.Empty;
                            string ba_Bottom = string.Empty;

                            // Both results are dereferenced directly, so Find must return a
                            // connection for these anchors on Decision and Compare blocks.
                            Connection aa = c.Block.Connections.Find(Connections.RightSideAnchor_Source);
                            Connection ab = c.Block.Connections.Find(Connections.BottomAnchor_Source);

                            if (aa.DestBlock != null)
                            {
                                ba_Bottom = String.Format("{0}{1}", ColumnNames.Items[aa.DestBlock.Address.Col], aa.DestBlock.Address.Row + Limits.FirstRow);
                            }

                            if (ab.DestBlock != null)
                            {
                                ba_Top = String.Format("{0}{1}", ColumnNames.Items[ab.DestBlock.Address.Col], ab.DestBlock.Address.Row + Limits.FirstRow);
                            }

                            if (ba_Bottom != string.Empty)
                            {
                                g.DrawString(ba_Bottom, _DrawingCache.BlockNumberFont, _DrawingCache.BlockTextBrush, new PointF(280, 150));
                            }

                            if (ba_Top != string.Empty)
                            {
                                g.DrawString(ba_Top, _DrawingCache.BlockNumberFont, _DrawingCache.BlockTextBrush, new PointF(154, 266));
                            }
                            #endregion
                        }
                        else
                        {
                            #region *****Setting the Address lable at the out glow*****
                            // Other blocks label only their out connection, drawn at the same spot
                            // as the decision bottom label, and only when it has a destination.
                            Connection d = c.Block.Connections.Find(Connections.OutConnection);
                            if (d.DestBlock != null)
                            {
                                string destAddress = String.Format("{0}{1}", ColumnNames.Items[d.DestBlock.Address.Col], d.DestBlock.Address.Row + Limits.FirstRow);
                                g.DrawString(destAddress, _DrawingCache.BlockNumberFont, _DrawingCache.BlockTextBrush, new PointF(154, 266));
                            }
                            #endregion
                        }
                    }

                    // draw segments
                    if (_Cells[row, col] != null && _Cells[row, col].Segments.Count > 0)
                    {
                        // Each segment is drawn with the next segment's direction so the join can
                        // be shaped; the last segment uses Up, and every segment is drawn in the
                        // permanent style with an unknown EasyTrac state.
                        List<LogicEditor.Segment> list = _Cells[row, col].Segments;

                        for (int i = 0; i < list.Count; i++)
                        {
                            var upDown = (i != list.Count - 1) ? list[i + 1].Direction : Directions.Up;
                            _Draw.Segment(g, LineStyles.Permanent, _Cells[row, col].Segments[i], upDown, (new BlockAddress(row, col)), list[i].Start.Origin, list[i].End.End, false, true, _IHost.IsMonitoring, _CrossOverOption, EasyTracStates.Unknown);
                        }
                    }

                    // Undoing the cell offset keeps each next cell's offset relative to the chart
                    // origin instead of piling up.
                    g.TranslateTransform(-p.X, -p.Y);
                }

                j += 1;
            }
            #endregion

            #region Print Notes
            // range is the page band in unscaled chart units, from row0 for RowsPerPage rows
            // across all five columns, and any note whose rectangle meets it is drawn.
            RectangleF range = new RectangleF(0 * LogicEditor.DrawingMetrics.CellSize.Width, row0 * LogicEditor.DrawingMetrics.CellSize.Height, 5 * LogicEditor.DrawingMetrics.CellSize.Width, _PrintInfo.RowsPerPage * LogicEditor.DrawingMetrics.CellSize.Height);

            StringFormat noteFormat = StringFormat.GenericDefault;
            noteFormat = (StringFormat)noteFormat.Clone();

            // LineLimit stops a partly visible last line from being drawn, and EllipsisCharacter
            // ends any text that is cut short with an ellipsis.
            noteFormat.FormatFlags |= StringFormatFlags.LineLimit;
            noteFormat.Trimming = StringTrimming.EllipsisCharacter;

            foreach (Note n in _Flowchart.Notes.Values)
            {
                RectangleF rect = new RectangleF(n.Address.Col * LogicEditor.DrawingMetrics.CellSize.Width + n.LayoutRect.Left,
                    n.Address.Row * DrawingMetrics.CellSize.Height + n.LayoutRect.Top,
                    n.LayoutRect.Width,
                    n.LayoutRect.Height);

                if (range.IntersectsWith(rect))
                {
                    // Notes are placed at their cell origin with the row made relative to row0, so
                    // LayoutRect stays relative to that cell.
                    PointF p = new PointF(n.Address.Col * DrawingMetrics.CellSize.Width, (n.Address.Row - row0) * LogicEditor.DrawingMetrics.CellSize.Height);
                    g.TranslateTransform(p.X, p.Y);

                    if (n.Border)
                    {
                        g.DrawRectangle(_DrawingCache.BlockEdgePen, n.LayoutRect.Left, n.LayoutRect.Top, n.LayoutRect.Width, n.LayoutRect.Height);
                    }

                    // Center is applied both across and down; every other alignment draws from the
                    // top-left.
                    StringAlignment noteAlignment = n.NoteAlignment == NoteAlignments.Center ? StringAlignment.Center : StringAlignment.Near;
                    noteFormat.Alignment = noteAlignment;
                    noteFormat.LineAlignment = noteAlignment;

                    g.DrawString(string.Format("{0}", n.Text), n.Font, _DrawingCache.BlockTextBrush, n.LayoutRect, noteFormat);

                    g.TranslateTransform(-p.X, -p.Y);
                }
            }
            #endregion

            // Transform and clip are cleared so the outer frame is drawn in plain page units.
            g.ResetTransform();
            g.ResetClip();

            #region Work Capsule
            Pen pen = new Pen(Brushes.Black, 2);
            // The frame covers the printed rows plus the 20-unit column-heading strip, matching
            // the clip height plus the heading.
            g.DrawRectangle(pen, new Rectangle(_PrintInfo.BorderRect.X, _PrintInfo.BorderRect.Y, _PrintInfo.BorderRect.Width, Convert.ToInt32((row1 - row0) * (LogicEditor.DrawingMetrics.CellSize.Height * _PrintInfo.Zoom)) + 20));
            pen.Dispose();
            #endregion

            #region Restore to prefs color if this is a black and white print
            if (!_FlowChartDocument.DefaultPageSettings.Color) // This is a black and white print
            {
                // The prefix is set first so the color names below are read under it; these calls
                // reload the grid, background, text, edge and line colors changed at the start of
                // the page.
                App.PrefMgr[PrefType.Project].Prefix = "Nano.FlowChart";
                _DrawingCache.GridPen.Color = App.PrefMgr[PrefType.Project].GetColor("GridLinesColor");
                _DrawingCache.DesignerBrush.Color = App.PrefMgr[PrefType.Project].GetColor("BackColor");
                _DrawingCache.BlockTextBrush.Color = App.PrefMgr[PrefType.Project].GetColor("BlockTextColor");
                _DrawingCache.BlockSelectedText = App.PrefMgr[PrefType.Project].GetColor("BlockSelectedTextColor");
                _DrawingCache.BlockEdgePen.Color = App.PrefMgr[PrefType.Project].GetColor("BlockBorder");
                _DrawingCache.LinePen.Color = App.PrefMgr[PrefType.Project].GetColor("ConnectingLinesColor");
                _DrawingCache.LinePenSelected.Color = App.PrefMgr[PrefType.Project].GetColor("ConnectingLinesSelectedColor");
                _DrawingCache.LineBrush.Color = App.PrefMgr[PrefType.Project].GetColor("ConnectingLinesColor");
            }
            #endregion
        }
        #endregion

        #region Private Methods
        private void mnuWindowLocals_Click(System.Object sender, System.EventArgs e)
        {

        }
        private void mnuEdit_DropDownOpening(System.Object sender, System.EventArgs e)
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// No loaded flowchart counts as no changes.
        /// </summary>
        public override bool ChangesMade
        {
            get { return (_Flowchart != null) && _Flowchart.ChangesMade; }
        }
        public override CloseOptions CloseOption
        {
            get { return _CloseOption; }
            set { _CloseOption = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// The 20-unit ruler strips match the 20-unit ruler sizes used when printing;
        /// ChartContainer is pointed at FlowChartContainer so the base editor works with this
        /// form's chart.
        /// </summary>
        internal FrmFlowChartEditor(IHost host, ProjectPasteBuffer pasteBuffer)
            : base(host, pasteBuffer)
        {
            InitializeComponent();

            this.ChartContainer = FlowChartContainer;
            this.ColSelectorPnl.Height = 20;
            this.RowSelectorPnl.Width = 20;

            _EasyTracCellSegments = new EasyTracStates[30];
        }
        #endregion

        #region FCE Functions
        /// <summary>
        /// Load handler that puts every editor field in its starting state before any event handler
        /// is wired, so mouse, key and paint handlers never see uninitialized state.
        /// </summary>
        private void FCE_Load(System.Object sender, System.EventArgs e)
        {
            _Mode = CreationMode.Uploaded;
            _RedrawMode = RedrawModes.None;
            // The grid starts in Debug mode when the host is monitoring, otherwise in Drawing
            // mode; the cached mode is always Drawing.
            _GridMode = this._IHost.IsMonitoring ? GridModes.Debug : GridModes.Drawing;
            OnDrawingModeReset();
            _CachedMode = GridModes.Drawing;

            _ConnectMode = ConnectModes.None;

            _BlockDrawingMode = BlockTypes.None;
            _CloseOption = CloseOptions.Normal;
            _DescriptionMode = false;

            _PopUpMenu = false;

            _InProcessLine = new List<LogicEditor.Segment>();
            _InProcessSegmentStart = new LogicEditor.SegmentPoint();
            // Anchor None means no connection is in progress; the print code checks it when
            // picking the hold point.
            _InProcessSegmentStart.Anchor = Anchors.None;

            _InProcessMouseLine = new List<LogicEditor.Segment>();

            _EditBlockAddress = BlockAddress.None;

            _FCEConnectors = new LogicEditor.FCEConnectorList();

            _Notes = new List<Note>();

            _Selection = new LogicEditor.Selections();

            EditMenuItemEnable(false, EditMenuItems.CCP);
            _DrawingCache = new LogicEditor.DrawingCache();
            // The drawing cache is created before FCE_Draw, which is given it, so changes to cache
            // colors (as in printing) reach every drawing call.
            _Draw = new FCE_Draw(_DrawingCache);

            _BlockCursor = CursorUtilities.Load(Resources_Cursors.Block);
            _ConnectCursor = CursorUtilities.Load(Resources_Cursors.Connect);
            _DiamondCursor = CursorUtilities.Load(Resources_Cursors.Diamond);
            _NoteResizeCursor = CursorUtilities.Load(Resources_Cursors.Hand);
            _MoveCursor = CursorUtilities.Load(Resources_Cursors.Move);
            _PasteCursor = CursorUtilities.Load(Resources_Cursors.Paste);
            _CursorType = CursorTypes.Default;

            _Mouse = new LogicEditor.MouseState();
            _Mouse.Captured = false;
            _Mouse.Position = Point.Empty;
            _Mouse.DragMode = ObjectDragModes.None;
            _Mouse.DragStart = BlockAddress.None;
            _Mouse.CellRelative = Point.Empty;
            _Mouse.Row = 2;
            _Mouse.Col = 2;
            _Mouse.Anchor = Anchors.None;
            _Mouse.Segment = MouseSegments.None;
            _Mouse.NoteResizeSide = Sides.None;
            _Mouse.AutoScroll = false;
            // While auto-scrolling, this timer calls Mouse_ScrollTimerTick every 250 ms.
            _Mouse.ScrollTimer = new System.Windows.Forms.Timer();
            _Mouse.ScrollTimer.Tick += new EventHandler(Mouse_ScrollTimerTick);
            _Mouse.ScrollTimer.Interval = 250;

            // Each CreateMask(previous) takes the next bit, so the order sets the values: Alt is
            // 1, BackSpace 2, Control 4, and so on up to PageDown at 16384, the fifteenth bit;
            // putting a key in the middle moves every mask after it.
            _Key = new LogicEditor.KeyBits();
            _Key.Alt = BitVector32.CreateMask();
            _Key.BackSpace = BitVector32.CreateMask(_Key.Alt);
            _Key.Control = BitVector32.CreateMask(_Key.BackSpace);
            _Key.Delete = BitVector32.CreateMask(_Key.Control);
            _Key.DownArrow = BitVector32.CreateMask(_Key.Delete);
            _Key.Escape = BitVector32.CreateMask(_Key.DownArrow);
            _Key.LeftArrow = BitVector32.CreateMask(_Key.Escape);
            _Key.RightArrow = BitVector32.CreateMask(_Key.LeftArrow);
            _Key.Shift = BitVector32.CreateMask(_Key.RightArrow);
            _Key.UpArrow = BitVector32.CreateMask(_Key.Shift);
            _Key.ShiftToggle = BitVector32.CreateMask(_Key.UpArrow);
            _Key.Home = BitVector32.CreateMask(_Key.ShiftToggle);
            _Key.End = BitVector32.CreateMask(_Key.Home);
            _Key.PageUp = BitVector32.CreateMask(_Key.End);
            _Key.PageDown = BitVector32.CreateMask(_Key.PageUp);
            // No keys are marked down at start.
            _KeyDown = new BitVector32(0);

            _BlockPopUpMenu = new ContextMenuStrip();
            _ConnectorPopUpMenu = new ContextMenuStrip();

            // Reports the first column name followed by "0" as the initial cell.
            OnCellChanged(ColumnNames.Items[0] + Convert.ToString(0));
            #region Event Handlers
            // Container, chart and form events are wired only here, so the editor responds to
            // input only after this setup.
            FlowChartContainer.HorizontalScroll += new EventHandler(HorizontalScrollEvent);
            FlowChartContainer.VerticalScroll += new EventHandler(VerticalScrollEvent);

            FlowChartContainer.FlowChart.MouseLeave += new EventHandler(Mouse_Leave);
            FlowChartContainer.FlowChart.MouseDown += new MouseEventHandler(Mouse_Down);
            FlowChartContainer.FlowChart.MouseMove += new MouseEventHandler(Mouse_Move);
            FlowChartContainer.FlowChart.MouseClick += new MouseEventHandler(Mouse_Click);
            FlowChartContainer.FlowChart.MouseDoubleClick += new MouseEventHandler(Mouse_DoubleClick);
            FlowChartContainer.FlowChart.MouseEnter += new EventHandler(Mouse_Enter);
            FlowChartContainer.FlowChart.MouseUp += new MouseEventHandler(Mouse_Up);
            FlowChartContainer.FlowChart.Paint += new PaintEventHandler(FCE_Paint);

            this.FlowChartContainer.KeyDown += new KeyEventHandler(FCE_KeyDown);
            this.FlowChartContainer.KeyUp += new KeyEventHandler(FCE_KeyUp);
            this.FlowChartContainer.LostFocus += new EventHandler(FCE_LostFocus);
            this.ClientSizeChanged += new EventHandler(FCE_ClientSizeChanged);
            #endregion

            // Settting up the Pop Up Menu for the Row selector
            this._RowSelectorPopUpMenu = new ContextMenuStrip();
            // Image indexes 0 to 3 go with the four row actions in the order they are added.
            this._RowSelectorPopUpMenu.Items.Add(Resources.Resources.RowSelectorContextMenu_InsertBefore, this.RowColSelectorImages.Images[0], mnuRowInsertBefore);
            this._RowSelectorPopUpMenu.Items.Add(Resources.Resources.RowSelectorContextMenu_InsertAfter,this.RowColSelectorImages.Images[1], mnuRowInsertAfter);
            this._RowSelectorPopUpMenu.Items.Add(Resources.Resources.RowSelectorContextMenu_DeleteRow,this.RowColSelectorImages.Images[2], mnuRowDelete);
            this._RowSelectorPopUpMenu.Items.Add(Resources.Resources.RowSelectorContextMenu_DeleteRowContents,this.RowColSelectorImages.Images[3], mnuRowDeleteContents);

            Product_Load();

            // _SpinningUp is cleared only after all setup, including Product_Load, has finished.
            this._SpinningUp = false;
            this._DebugCellFocusAddress = new BlockAddress(0, 0);
        }
        #endregion
    }
}
