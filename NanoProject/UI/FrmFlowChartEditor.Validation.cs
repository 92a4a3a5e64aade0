/*
 * Checks that the flowchart editor's grid of cells, its connectors and the flowchart's blocks and
 * connections all agree with each other. ValidateFlowchartEditorState runs each cross-check in
 * turn, and most checks decide their result from the tracer's edit-event count: they note the
 * count, trace every mismatch they find, and pass only if nothing was traced in between. The
 * checks run both ways between blocks and cells, between connectors and block connections, and
 * between connector segments and cell segments. They also test object identity and whether two
 * connectors start at the same point. A failed run shows an error box and clears the recorded key
 * state. ValidateFlowchartConnector works on its own: it checks a proposed list of connector
 * points and writes its messages into _Errors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Drawing = System.Drawing;
using NanoProject.Blocks;
using NanoProject.UI.CustomControls;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.Resources;
using Utilities;

namespace NanoProject.UI
{
    public sealed partial class FrmFlowChartEditor : FrmLogicEditorBase
    {
        /// <summary>
        /// Window parts of the editor: the menu strip with its File, Edit and View items, the row
        /// and column selector panels and the image lists. The chart itself lives in
        /// FlowChartContainer, and its row and column counts bound every grid scan below.
        /// </summary>
        private IContainer components;
        private ToolStripMenuItem mnuFile;
        private ToolStripMenuItem mnuView;
        private Panel ColSelectorPnl;
        private Panel RowSelectorPnl;
        private ImageList RowColSelectorImages;
        private ImageList BlockContextMenuImages;
        public ChartContainer FlowChartContainer;
        private ToolStripMenuItem mnuEdit;
        private ToolStripMenuItem mnuEditGoto;
        private ToolStripMenuItem mnuViewZoom;
        private ToolStripMenuItem mnuViewZoom200;
        private ToolStripMenuItem mnuViewZoom175;
        private ToolStripMenuItem mnuViewZoom150;
        private ToolStripMenuItem mnuViewZoom125;
        private ToolStripMenuItem mnuViewZoom100;
        private ToolStripMenuItem mnuViewZoom75;
        private ToolStripMenuItem mnuViewZoom50;
        private ToolStripMenuItem mnuViewZoom25;
        private ToolStripMenuItem mnuEditUnDo;
        private ToolStripMenuItem mnuViewComments;
        private ToolStripMenuItem mnuEditReDo;
        private ImageList CellContextMenuImages;
        private ToolStripMenuItem mnuFileSave;
        private ToolStripSeparator mnuEditSep1;
        private ToolStripMenuItem mnuEditCut;
        private ToolStripMenuItem mnuEditCopy;
        private ToolStripMenuItem mnuEditPaste;
        private ToolStripMenuItem mnuEditDelete;
        private ToolStripSeparator mnuEditSep2;
        private ToolStripSeparator mnuViewSep1;
        private ToolStripMenuItem mnuFileClose;
        private ToolStripMenuItem mnuViewNotes;
        private ToolStripMenuItem mnuFilePrint;
        private ToolStripMenuItem mnuFilePrintPreview;
        private ToolStripMenuItem mnuFileSaveAs;
        private ToolStripMenuItem mnuViewBlockMagnifier;
        private ToolStripMenuItem mnuViewRefresh;
        private ToolStripMenuItem mnuViewZoom20;
        private ToolStripMenuItem mnuViewZoom15;
        private ToolStripMenuItem mnuViewZoom10;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripSeparator toolStripMenuItem3;
        private ClickThroughMenuStrip MenuMain;

        private FCE_Draw _Draw;
        private Selections _Selection;

        private List<List<Segment>> linesList = new List<List<Segment>>();
        private List<Segment> lineSegmentsList = new List<Segment>();


        /// <summary>
        /// Returns true only when the cell array has the size the container expects and every
        /// cross-check passes. The checks are joined with &amp;=, which on bool does not
        /// short-circuit, so each check runs and traces its findings even after an earlier one has
        /// failed. The trace then lists every mismatch, not just the first.
        /// </summary>
        private bool ValidateFlowchartEditorState(ErrorList errorList)
        {
            bool retVal = true;

            // Earlier validation errors are dropped so the list reflects only this run. The null
            // test allows the tracer to have no error list at all.
            if (Tracer.ValidationErrors != null)
            {
                Tracer.ValidationErrors.Clear();
            }

            // Heading line naming the flowchart. The events traced by the checks are indented
            // beneath it.
            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCE_Validate,
                string.Format("Validating FCE State for flowchart '{0}'", _Flowchart.Name));
            // Paired with the unindent after the last check, so any new check must be placed
            // between the two calls to keep the trace nesting balanced.
            Tracer.IndentEditEventsTrace();

            // A size mismatch is traced and recorded, but the run goes on. The later checks still
            // index _Cells by the container's row and column counts.
            if (!_Cells.ValidateSize(FlowChartContainer.NumberOfRows, FlowChartContainer.NumberOfCols))
            {
                Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.CellsBoundsError,
                    string.Format("FCE _Cells array does not match the expected size"));
                retVal = false;
            }

            //validate that all blocks in the flowchart have a valid cell
            retVal &= ValidateFlowchartBlocksAgainstCells();

            //Validate that all cells containing a block also have that block in their corresponding flowchart location
            retVal &= ValidateCellBlocksAgainstFlowchartBlocks();

            //Validate that all of the FCEConnectors correspond to actual block connections
            retVal &= ValidateFCEConnectorsAgainstBlockConnections();

            //validate that all block connections have a corresponding FCEConnector
            retVal &= ValidateBlockConnectionsAgainstFCEConnectors();

            //Validate that all segments start and end in cells that reference them
            retVal &= ValidateFCEConnectorsAgainstCellsSegments();

            //Validate that all of the cells segments belong to an FCEConnector's collection of segments
            retVal &= ValidateCellSegmentsAgainstFCEConnectors();

            // Identity checks: no SegmentPoint or BlockAddress object may be shared between
            // segment ends, and each cell segment must be the very object a connector holds.
            retVal &= ValidateUniqueFCEObjects();

            // Two connectors may not start at the same address and anchor. This check decides from
            // its own flag rather than from the trace count.
            retVal &= ValidateDuplicateConnectors();

            Tracer.UnIndentEditEventsTrace();
            // The verdict is traced at the outer level with the same event ID either way; only the
            // text tells a valid state from an invalid one.
            if (retVal)
            {
                Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCE_Validated,
                    string.Format("FCE State Validated for flowchart '{0}'", _Flowchart.Name));            
            }
            else
            {
                Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCE_Validated,
                    string.Format("Invalid FCE State for flowchart '{0}'", _Flowchart.Name));            
            }

            // On failure the user sees the error box, and then every bit of _KeyDown is reset to
            // zero, so no key counts as held once the box is closed.
            if (!retVal)
            {
                MessageBox.Show(RichText.Format(Resources.Resources.ValidationError),
                    Resources.Resources.Msgbox_ValidationError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (!retVal)
            {
                _KeyDown = new BitVector32(0);
            }
            return retVal;
        }


        /// <summary>
        /// Walks every flowchart block and checks that the cell at the block's row and column holds
        /// that exact block object. Through the else-if chain, only one of the three cases is
        /// traced per block: null cell, null block, or a different block. Returns true when the
        /// edit-event count is the same before and after the loop.
        /// </summary>
        private bool ValidateFlowchartBlocksAgainstCells()
        {
            // Snapshot of the trace count. Any event traced from here on makes the method return
            // false; most checks below use the same pattern.
            int eventCount = Tracer.EditEventsTraceCount;
            foreach (BlockBase block in _Flowchart.Blocks)
            {
                // A deleted block is traced, but the cell test below still runs, so one block can
                // produce two events.
                if (block.Deleted)
                {
                    Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.CellBlockIsDeleted,
                        string.Format("The block at {0} is marked as deleted.", block.Address.ToString()));
                }
                // The lookup uses the block's own row and column, which is its top row. Cells
                // covered by lower rows of a taller block are not checked here.
                if(_Cells[block.Row, block.Col] == null)
                {

                    Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.CellHasMissingBlock,
                        string.Format("The corresponding cell for the Flowchart block at {0} is null.",
                        block.Address.ToString()));
                }
                else if(_Cells[block.Row, block.Col].Block == null)
                {
                    Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.CellHasNullBlock2,
                        string.Format("The corresponding cell for the Flowchart block at {0} contains " +
                        "a null block reference.",
                        block.Address.ToString()));
                }
                else if(_Cells[block.Row, block.Col].Block != block)
                {
                    // The cell holds a different block object. The message names the DAL_ID and
                    // address of the block actually found there, to help locate the mix-up.
                    Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.CellHasWrongBlock,
                        string.Format("The corresponding cell for the Flowchart block at {0} contains " +
                        "a reference to block ID-{1} at {2}.",
                        block.Address.ToString(), _Cells[block.Row, block.Col].Block.DAL_ID, 
                        _Cells[block.Row, block.Col].Block.Address.ToString()));
                }
            }
            return (eventCount == Tracer.EditEventsTraceCount);
        }

        /// <summary>
        /// Scans the whole grid and, for each cell that holds a block, looks that block up by
        /// address in the flowchart. It traces when no block is found at that address or when the
        /// found one is marked deleted. It then checks that the same cell has no segment anchored
        /// at its center, since a block and a center connector segment in one cell are reported as
        /// an error.
        /// </summary>
        private bool ValidateCellBlocksAgainstFlowchartBlocks()
        {
            int eventCount = Tracer.EditEventsTraceCount;

            for (int row = 0; row < FlowChartContainer.NumberOfRows; row++)
            {
                for (int col = 0; col < FlowChartContainer.NumberOfCols; col++)
                {
                    if(_Cells[row, col] != null)
                    {
                        BlockBase block = _Cells[row, col].Block;
                        if (block != null)
                        {
                            // The lookup is by address and only tests for null or deleted, so the
                            // object found is not compared with the cell's own block object here.
                            BlockBase flwchartBlock =
                                _Flowchart.BlockReferenceForAddress(block.Address);
                            if(flwchartBlock == null)
                            {
                                Tracer.EditEventsTrace.TraceEvent(
                                    TraceEventType.Verbose,
                                    (int)EditEventID.CellHasWrongBlock,

                                    string.Format("Block referenced in Cell {0} was not found in Flowchart.Blocks!",
                                    block.Address.ToString()));
                            }
                            else if (flwchartBlock.Deleted)
                            {
                                Tracer.EditEventsTrace.TraceEvent(
                                    TraceEventType.Verbose,
                                    (int)EditEventID.BlockIsDeleted,
                                    string.Format("Block referenced in Cell {0} is marked as deleted in Flowchart.Blocks!",
                                    block.Address.ToString()));
                            }

                            foreach (Segment seg in _Cells[row, col].Segments)
                            {
                                // At most one event per cell: the loop breaks at the first segment
                                // with a Center anchor at either end.
                                if(seg.Start.Anchor == Anchors.Center || 
                                    seg.End.Anchor == Anchors.Center)
                                {
                                    Tracer.TraceEditEvent(TraceEventType.Verbose, 
                                        EditEventID.CellIsNull,
                                        string.Format("The cell at {0}contains both a block and " +
                                        "a center connector segment.",
                                        block.Address.ToString()));
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            
            return (eventCount == Tracer.EditEventsTraceCount);
        }

        /// <summary>
        /// For each connector, finds the blocks under its first and last points. It then checks
        /// that the source block has a Connection of the kind the start anchor implies, and that
        /// this connection leads to the connector's end address and anchor. If either block is
        /// missing, each gap is traced and the anchor checks are skipped. conn.Validate() is called
        /// for every connector, whether or not its blocks were found.
        /// </summary>
        private bool ValidateFCEConnectorsAgainstBlockConnections()
        {
            int eventCount = Tracer.EditEventsTraceCount;
            BlockBase sourceBlock = null;
            BlockBase destBlock = null;
            SegmentPoint start;
            SegmentPoint end;
            Cell cell;
            FCEConnector conn;
            Connection blockConn;

            // Each connector needs at least one segment, since conn[0] and conn[conn.Count - 1]
            // are read without a count check. With one segment, both ends come from that segment.
            foreach (KeyValuePair<int, FCEConnector> pair in _FCEConnectors)
            {
                conn = (FCEConnector)pair.Value;

                start = conn[0].Start;
                end = conn[conn.Count - 1].End;

                sourceBlock = null;
                // A cell without a block leaves sourceBlock null. A non-root cell is redirected to
                // its RootCell's address, because the flowchart lookup is done at the address
                // where the block is stored.
                cell = _Cells[start.Address];
                if (cell != null && cell.Block != null)
                {
                    if (cell.IsRootCell)
                    {
                        sourceBlock = _Flowchart.BlockReferenceForAddress(
                            cell.Address);
                    }
                    else
                    {
                        sourceBlock = _Flowchart.BlockReferenceForAddress(
                            cell.RootCell.Address);
                    }
                }

                destBlock = null;
                // The same root-cell resolution is applied to the end point. The two lookups are
                // independent, so both missing blocks can be reported for one connector.
                cell = _Cells[end.Address];
                if (cell != null && cell.Block != null)
                {
                    if (cell.IsRootCell)
                    {
                        destBlock = _Flowchart.BlockReferenceForAddress(
                            cell.Address);
                    }
                    else
                    {
                        destBlock = _Flowchart.BlockReferenceForAddress(
                            cell.RootCell.Address);
                    }
                }

                if (sourceBlock == null || destBlock == null)
                {
                    if (sourceBlock == null)
                    {
                        Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_NullSourceBlock,
                            string.Format("FCEConnector[{0}]: There is no source block in the first anchor's cell.",
                            pair.Key));
                    }
                    if (destBlock == null)
                    {
                        Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_NullDestBlock,
                            string.Format("FCEConnector[{0}]: There is no destination block in the last anchor's cell.",
                            pair.Key));
                    }
                    // Validate still runs on a connector whose blocks are missing. Continue then
                    // skips the anchor checks, which read sourceBlock.Connections and would fail
                    // on a null block.
                    conn.Validate();
                    continue;
                }

                blockConn = null;
                // Maps the start anchor to the connection kind to search for. Right side and
                // right-bottom side share the right-side connection, block bottom and bottom
                // center share the bottom connection, and the left side has its own. Any other
                // start anchor is traced as invalid and leaves blockConn null, which skips the
                // destination checks below.
                switch (start.Anchor)
                {
                    case Anchors.BlockRightSide:
                    case Anchors.BlockRightBottomSide:
                        blockConn = sourceBlock.Connections.Find(
                            new Predicate<Connection>(Connections.RightSideAnchor_Source));
                        if (blockConn == null)
                        {
                            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_NoBlkRightSource,
                                string.Format("FCEConnector[{0}]: Source block does not have a RightSide connection.",
                            pair.Key));
                        }
                        break;
                    case Anchors.BlockBottom:
                    case Anchors.BottomCenter:
                        blockConn = sourceBlock.Connections.Find(
                            new Predicate<Connection>(Connections.BottomAnchor_Source));
                        if (blockConn == null)
                        {
                            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_NoBlkBottomSource,
                                string.Format("FCEConnector[{0}]: Source block does not have a Bottom connection.",
                            pair.Key));
                        }
                        break;
                    case Anchors.BlockLeftSide:
                        blockConn = sourceBlock.Connections.Find(
                            new Predicate<Connection>(Connections.LeftSideAnchor_Source));
                        if (blockConn == null)
                        {
                            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_NoBlkLeftSource,
                                string.Format("FCEConnector[{0}]: Source block does not have a LeftSide connection.",
                            pair.Key));
                        }
                        break;
                    default:
                        Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_InvalidSourceAnchor,
                            string.Format("FCEConnector[{0}]: {1} is not a valid start anchor.",
                            pair.Key, start.Anchor));
                        break;
                }
                // The destination checks run in order and stop at the first failure: null target,
                // deleted target, address different from the last point's, then anchor different
                // from the last point's.
                if (blockConn != null)
                {
                    if (blockConn.DestBlock == null)
                    {
                        Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_DestBlockNull,
                            string.Format("FCEConnector[{0}]: Connection's destination block is null.",
                        pair.Key));
                    }
                    else if (blockConn.DestBlock.Deleted)
                    {
                        Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_DestBlockDeleted,
                            string.Format("FCEConnector[{0}]: Connection's destination block is marked as deleted.",
                        pair.Key));
                    }

                    else if (blockConn.DestBlock.Address != end.Address)
                    {
                        Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_DestAddressMismatch,
                            string.Format("FCEConnector[{0}]: Connection's destination address does not match connector's.",
                        pair.Key));
                    }
                    else if (blockConn.DestAnchor != end.Anchor)
                    {
                        Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_DestAnchorMismatch,
                            string.Format("FCEConnector[{0}]: Connection's destination anchor does not match connector's.",
                        pair.Key));
                    }
                }

                // The end anchor is checked through the source block's own connections. A Top or
                // LeftSide end needs a connection matched by the matching Destination predicate.
                // blockConn is overwritten here, so the start-anchor search result is not used
                // after this point.
                switch (end.Anchor)
                {
                    case Anchors.BlockTop:
                        blockConn = sourceBlock.Connections.Find(
                            new Predicate<Connection>(Connections.TopAnchor_Destination));
                        if (blockConn == null)
                        {
                            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_NoBlkTopDest,
                                string.Format("FCEConnector[{0}]: Source block does not connect to the destination block's Top anchor.",
                            pair.Key));
                        }
                        break;
                    case Anchors.BlockLeftSide:
                        blockConn = sourceBlock.Connections.Find(
                            new Predicate<Connection>(Connections.LeftSideAnchor_Destination));
                        if (blockConn == null)
                        {
                            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_NoBlkLeftDest,
                                string.Format("FCEConnector[{0}]: Source block does not connect to the destination block's LeftSide anchor.",
                            pair.Key));
                        }
                        break;
                    default:
                        Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_InvalidSourceAnchor,
                            string.Format("FCEConnector[{0}]: {1} is not a valid end anchor.",
                            pair.Key, end.Anchor));
                        break;
                }

                // Runs for every connector that reached the anchor checks, after all of its traces
                // have been written.
                conn.Validate();
            }
            return (eventCount == Tracer.EditEventsTraceCount);
        }


        /// <summary>
        /// Reverse of the connector check: for each block connection, looks for a connector whose
        /// first point is in the block's column, on the row where that kind of anchor lies, with
        /// the same source anchor. A connection with a real destination anchor must have such a
        /// connector; one whose DestAnchor is None must not.
        /// </summary>
        private bool ValidateBlockConnectionsAgainstFCEConnectors()
        {
            int eventCount = Tracer.EditEventsTraceCount;
            int pOffset;
            bool found;

            foreach (BlockBase block in _Flowchart.Blocks)
            {
                // Same deleted-block trace as in the block-to-cell check, so a deleted block is
                // reported by both checks. Its connections are still examined.
                if (block.Deleted)
                {
                    Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.CellBlockIsDeleted,
                        string.Format("The block at {0} is marked as deleted.", block.Address.ToString()));
                }
                foreach (Connection blockConn in block.Connections)
                {
                    pOffset = 0;
                    // Row offset of the source anchor inside the block: bottom anchors sit on the
                    // block's last row, side anchors on its middle row. For a block at row 5 with
                    // Height 3, a bottom anchor is expected at row 7 and a side anchor at row 6.
                    // With Height 4, integer division gives (4 - 1) / 2 = 1, so the side anchor is
                    // again at row 6.
                    if(blockConn.SourceAnchor == Anchors.BottomCenter || blockConn.SourceAnchor == Anchors.BlockBottom)
                    {
                        pOffset = block.Height - 1;
                    }
                    else
                    {
                        pOffset = (block.Height - 1) / 2;
                    }
                    found = false;
                    // Linear search over all connectors. found holds only the latest comparison,
                    // so the break is what keeps a true result once a match is seen.
                    foreach (FCEConnector fceConn in _FCEConnectors.Values)
                    {
                        found = ((fceConn[0].Start.Row == (block.Row + pOffset)) &&
                            (fceConn[0].Start.Col == block.Col) &&
                            (fceConn[0].Start.Anchor == blockConn.SourceAnchor));
                        if (found)
                        {
                            break;
                        }
                    }
                    // Three outcomes: a connected anchor with no connector is traced as missing,
                    // an unconnected anchor (DestAnchor None) that has a connector is traced as
                    // extra, and every other case passes.
                    if(blockConn.DestAnchor != Anchors.None && !found)
                    {
                        Tracer.TraceEditEvent(TraceEventType.Verbose, 
                            EditEventID.MissingFCEConnector,
                            string.Format("No FCE connector was found that matches the {0} " +
                            "connection of the block at {1}!",
                            blockConn.Type.ToString(), block.Address.ToString()));
                    }
                    else if (blockConn.DestAnchor == Anchors.None)
                    {
                        if (found)
                        {
                            Tracer.TraceEditEvent(TraceEventType.Verbose,
                                EditEventID.ExtraFCEConnector,
                                string.Format("No FCE connector was found that matches the {0} " +
                                "connection of the block at {1}!",
                                blockConn.Type.ToString(), block.Address.ToString()));
                        }
                    }
                }
            }
            return (eventCount == Tracer.EditEventsTraceCount);
        }

        /// <summary>
        /// Checks the link from connectors to cells. Every segment of every connector must appear
        /// in the Segments list of the cell at its start address, and again in the cell at its end
        /// address. A missing cell is traced separately from a cell that exists but lacks the
        /// segment. The messages carry no address or connector key, so only the event ID tells the
        /// four cases apart.
        /// </summary>
        private bool ValidateFCEConnectorsAgainstCellsSegments()
        {
            int eventCount = Tracer.EditEventsTraceCount;
            Cell cell;
            bool found;
            int i;

            foreach (KeyValuePair<int, FCEConnector> pair in _FCEConnectors)
            {
	            foreach(Segment seg in pair.Value)
	            {
                    cell = _Cells[seg.Start.Address];
                    if (cell == null)
                    {
                        Tracer.TraceEditEvent(TraceEventType.Verbose, 
                            EditEventID.FCECon2Cell_EmptyStartCell,
                            string.Format("The cell where this segment should start is empty."));
                    }
                    else
                    {
                        found = false;
                        // Stops at the first entry equal to seg. A segment whose start and end lie
                        // in the same cell is looked up twice in one list, and it passes both
                        // lookups if that list holds it once.
                        for (i = 0; i < cell.Segments.Count; i++)
                        {
                            if (cell.Segments[i] == seg)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            Tracer.TraceEditEvent(TraceEventType.Verbose,
                                EditEventID.FCECon2Cell_NoSegInStartCell,
                                string.Format("The cell where this segment should start does not contain a reference to this segment."));
                        }
                    }

                    cell = _Cells[seg.End.Address];
                    if (cell == null)
                    {
                        Tracer.TraceEditEvent(TraceEventType.Verbose,
                            EditEventID.FCECon2Cell_EmptyEndCell,
                            string.Format("The cell where this segment should end is empty."));
                    }
                    else
                    {
                        found = false;
                        for (i = 0; i < cell.Segments.Count; i++)
                        {
                            if (cell.Segments[i] == seg)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            Tracer.TraceEditEvent(TraceEventType.Verbose, 
                                EditEventID.FCECon2Cell_NoSegInEndCell,
                                string.Format("The cell where this segment should end does not contain a reference to this segment."));
                        }
                    }
	            }
	        }
            return (eventCount == Tracer.EditEventsTraceCount);
        }

        /// <summary>
        /// Checks the link the other way: every segment in every cell must belong to the connector
        /// named by its ConnectorID. Together with the previous check, this makes cells and
        /// connectors hold the same set of segments.
        /// </summary>
        private bool ValidateCellSegmentsAgainstFCEConnectors()
        {
            int eventCount = Tracer.EditEventsTraceCount;
            List<Segment> connectorSegments;
            bool found;
            int i;
            

            for (int row = 0; row < FlowChartContainer.NumberOfRows; row++)
            {
                for (int col = 0; col < FlowChartContainer.NumberOfCols; col++)
                {
                    if (_Cells[row, col] != null)
                    {
                        foreach (Segment seg in _Cells[row, col].Segments)
                        {

                            // The connector is fetched by the segment's ConnectorID. A null result
                            // is traced; otherwise the segment must be in that one connector, and
                            // being held by some other connector does not count.
                            connectorSegments = _FCEConnectors[seg.ConnectorID];
                            if (connectorSegments == null)
                            {
                                Tracer.TraceEditEvent(TraceEventType.Verbose, 
                                    EditEventID.CellSegmentNotInFCEConnectors,
                                    string.Format("The cell where this segment should end does not contain a reference to this segment."));
                            }
                            else
                            {
                                found = false;
                                for (i = 0; i < connectorSegments.Count; i++)
                                {
                                    if (connectorSegments[i] == seg)
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                {
                                    Tracer.TraceEditEvent(TraceEventType.Verbose, 
                                        EditEventID.Seg2FCECon_NoSegInStartCell,
                                        string.Format("The cell where this segment should end does not contain a reference to this segment."));
                                }
                            }
                        }
                    }
                }
            }
            return (eventCount == Tracer.EditEventsTraceCount);
        }


        /// <summary>
        /// Builds a key for each connector from its first point's address text, a comma and the
        /// anchor name, and traces every key already seen. The SortedList serves only as a set of
        /// seen keys, storing the key as its own value. Each repeat after the first is traced, so
        /// three connectors starting at one point give two events and a false result.
        /// </summary>
        private bool ValidateDuplicateConnectors()
        {
            bool noDuplicates = true;
            SortedList<string, string> sList = new SortedList<string, string>();
            string addrAndAnchor;
            string str;
            

            foreach(FCEConnector conn in _FCEConnectors.Values)
            {
                addrAndAnchor = conn.FirstSegmentPoint.Address.ToString() + "," +
                    conn.FirstSegmentPoint.Anchor.ToString();
                // The looked-up value is thrown away; only whether the key already exists matters.
                str = null;
                if(!sList.TryGetValue(addrAndAnchor, out str))
                {
                    sList.Add(addrAndAnchor, addrAndAnchor);
                }
                else
                {
                    Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.DuplicateConnector,
                        "Duplicate connector found:  " + addrAndAnchor);
                    noDuplicates = false;
                }
            }

            return noDuplicates;
        }



        /// <summary>
        /// Two identity checks. First it gathers the start and end SegmentPoint of every segment of
        /// every connector and traces any two ends that are the same object, or that hold the same
        /// Address object. Then it checks that each segment in each cell is, by reference, one of
        /// the connectors' segments. The result comes from the trace count as in the other checks.
        /// </summary>
        private bool ValidateUniqueFCEObjects()
        {
            int eventCount = Tracer.EditEventsTraceCount;

            List<SegmentPoint> allSegmentPoints = new List<SegmentPoint>();
            foreach (FCEConnector conn in _FCEConnectors.Values)
            {
                foreach (Segment seg in conn)
                {
                    allSegmentPoints.Add(seg.Start);
                    allSegmentPoints.Add(seg.End);
                }
            }

            // Each pair is compared once because j starts at i + 1. For n points that is n(n - 1)
            // / 2 pairs: three connectors of two segments each give 12 points and 66 pairs. One
            // object reused three times yields three pairs, and so three events.
            for (int i = 0; i < allSegmentPoints.Count; i++)
            {
                for (int j = i + 1; j < allSegmentPoints.Count; j++)
                {
                    if (Object.ReferenceEquals(allSegmentPoints[i], allSegmentPoints[j]))
                    {
                        Tracer.TraceEditEvent(TraceEventType.Verbose, 
                            EditEventID.SharedSegPointsInFCEConnectors,
                            "Shared SegmentPoint objects found in FCEConnectors collection.");
                        
                    }
                    if (Object.ReferenceEquals(allSegmentPoints[i].Address, allSegmentPoints[j].Address))
                    {
                        Tracer.TraceEditEvent(TraceEventType.Verbose, 
                            EditEventID.SharedBlkAddrsInFCEConnectors,
                            "Shared BlockAddress objects found in FCEConnectors collection.");
                    }
                }
            }

            bool isShared;
            for (int row = 0; row < FlowChartContainer.NumberOfRows; row++)
            {
                for (int col = 0; col < FlowChartContainer.NumberOfCols; col++)
                {
                    if (_Cells[row, col] != null)
                    {
                        foreach (Segment cellSegment in _Cells[row, col].Segments)
                        {
                            // isShared is reset for each cell segment, so a match found for an
                            // earlier segment does not carry over. Both loops stop at the first
                            // connector segment that is the same object.
                            isShared = false;
                            foreach (FCEConnector connector in _FCEConnectors.Values)
                            {
                                foreach (Segment segment in connector)
                                {
                                    isShared = Object.ReferenceEquals(cellSegment, segment);
                                    if (isShared)
                                    {
                                        break;
                                    }
                                }
                                if (isShared)
                                {
                                    break;
                                }
                            }
                            if (!isShared)
                            {
                                Tracer.TraceEditEvent(TraceEventType.Verbose, 
                                    EditEventID.SharedSegPointsInFCEConnectors,
                                    "No matching FCEConnectors segment found for segment in Cell.");
                            }
                        }
                    }
                }
            }
            return (eventCount == Tracer.EditEventsTraceCount);
        }




        /// <summary>
        /// Checks a proposed connector given as a point list, adding one message to _Errors for
        /// each problem found rather than stopping at the first. Returns true only when _Errors is
        /// empty at the end, so entries already in _Errors before the call also make it return
        /// false.
        /// </summary>
        private bool ValidateFlowchartConnector(List<ConnectorPoint> pointList)
        {
            // Execution continues after this message, so the list must still hold at least one
            // point for the reads of pointList[0] below. With one point, the first and last point
            // are the same.
            if (pointList.Count < 2)
            {
                _Errors.Add("Connector must have at least two points");
            }

            // When no block is at the first point's address, the point may lie in a lower row of a
            // taller block. The loop walks up the same column to the first block found and keeps
            // it only if the point falls within that block's height. Example: point on row 7,
            // block found at row 5 with Height 3; 7 - 5 = 2 <= 2, so that block is the source.
            // With Height 2 it would be rejected, and the search does not look any higher.
            BlockAddress blockAddr = (BlockAddress)pointList[0].Address;
            BlockBase sourceBlock = _Flowchart.BlockReferenceForAddress(blockAddr);
            if (sourceBlock == null)
            {
                // A new BlockAddress is made one row up, so the decrements below move only this
                // search address and leave the point's own address unchanged.
                blockAddr = new BlockAddress(blockAddr.Row - 1, blockAddr.Col);
                while (blockAddr.Row >= 0)
                {
                    sourceBlock = _Flowchart.BlockReferenceForAddress(blockAddr);
                    if (sourceBlock != null)
                    {
                        if(pointList[0].Address.Row - blockAddr.Row <=
                            sourceBlock.Height - 1)
                        {
                        }
                        else
                        {
                            sourceBlock = null;
                        }
                        break;
                    }
                    blockAddr.Row--;
                }
            }

            // Same upward search for the last point, but the row distance must be strictly below
            // Height - 1. A point on row 6 under a block at row 5 with Height 3 gives 1 < 2 and is
            // accepted.
            blockAddr = (BlockAddress)pointList[pointList.Count - 1].Address;
            BlockBase destBlock = _Flowchart.BlockReferenceForAddress(blockAddr);
            if (destBlock == null)
            {
                blockAddr = new BlockAddress(blockAddr.Row - 1, blockAddr.Col);
                while (blockAddr.Row >= 0)
                {
                    destBlock = _Flowchart.BlockReferenceForAddress(blockAddr);
                    if (destBlock != null)
                    {
                        if (pointList[pointList.Count - 1].Address.Row - blockAddr.Row <
                            destBlock.Height - 1)
                        {
                        }
                        else
                        {
                            destBlock = null;
                        }
                        break;
                    }
                    blockAddr.Row--;
                }
            }
            Connection sourceConn;
            // If either block is missing, the anchor checks are skipped because they need the
            // source block's connections. The line-shape checks further down still run.
            if (sourceBlock == null || destBlock == null)
            {
                if (sourceBlock == null)
                {
                    _Errors.Add("There is no source block in the first anchor's cell.");
                }
                if (destBlock == null)
                {
                    _Errors.Add("There is no destination block in the last anchor's cell.");
                }
            }
            else
            { 
                // The start anchor picks which source connection to inspect, grouped the same way
                // as in the trace-based check. The else-if chain reports only the first problem
                // with that connection: missing, null destination, wrong address, or wrong anchor.
                switch(pointList[0].Anchor)
                {
                    case Anchors.BlockRightSide:
                    case Anchors.BlockRightBottomSide:
                        sourceConn = sourceBlock.Connections.Find(new Predicate<Connection>(
                            Connections.RightSideAnchor_Source));
                        if (sourceConn == null)
                        {
                            _Errors.Add("Source block does not have a RightSide connection.");
                        }
                        else if (sourceConn.DestBlock == null)
                        {
                            _Errors.Add("Connection's destination is null.");
                        }
                        else if (sourceConn.DestBlock.Address != pointList[pointList.Count - 1].Address)
                        {
                            _Errors.Add("Connection's destination address does not match connector's.");
                        }
                        else if (sourceConn.DestAnchor != pointList[pointList.Count - 1].Anchor)
                        {
                            _Errors.Add("Connection's destination anchor does not match connector's.");
                        }
                        break;
                    case Anchors.BlockBottom:
                    case Anchors.BottomCenter:
                        sourceConn = sourceBlock.Connections.Find(new Predicate<Connection>(
                            Connections.BottomAnchor_Source));
                        if (sourceConn == null)
                        {
                            _Errors.Add("Source block does not have a Bottom connection.");
                        }
                        else if (sourceConn.DestBlock == null)
                        {
                            _Errors.Add("Connection's destination is null.");
                        }
                        else if (sourceConn.DestBlock.Address != pointList[pointList.Count - 1].Address)
                        {
                            _Errors.Add("Connection's destination address does not match connector's.");
                        }
                        else if (sourceConn.DestAnchor != pointList[pointList.Count - 1].Anchor)
                        {
                            _Errors.Add("Connection's destination anchor does not match connector's.");
                        }
                        break;
                    case Anchors.BlockLeftSide:
                        sourceConn = sourceBlock.Connections.Find(new Predicate<Connection>(
                            Connections.LeftSideAnchor_Source));
                        if (sourceConn == null)
                        {
                            _Errors.Add("Source block does not have a LeftSide connection.");
                        }
                        else if (sourceConn.DestBlock == null)
                        {
                            _Errors.Add("Connection's destination is null.");
                        }
                        else if (sourceConn.DestBlock.Address != pointList[pointList.Count - 1].Address)
                        {
                            _Errors.Add("Connection's destination address does not match connector's.");
                        }
                        else if (sourceConn.DestAnchor != pointList[pointList.Count - 1].Anchor)
                        {
                            _Errors.Add("Connection's destination anchor does not match connector's.");
                        }
                        break;
                    default:
                        _Errors.Add("Invalid source block anchor.");
                        break;
                }

                // Only Top and LeftSide are accepted as end anchors. Each needs a matching
                // destination connection on the source block, and any other anchor adds an error.
                switch (pointList[pointList.Count - 1].Anchor)
                {
                    case Anchors.BlockTop:
                        sourceConn = sourceBlock.Connections.Find(new Predicate<Connection>(
                            Connections.TopAnchor_Destination));
                        if (sourceConn == null)
                        {
                            _Errors.Add("Source block does not connect to the destination block's Top anchor.");
                        }
                        break;
                    case Anchors.BlockLeftSide:
                        sourceConn = sourceBlock.Connections.Find(new Predicate<Connection>(
                            Connections.LeftSideAnchor_Destination));
                        if (sourceConn == null)
                        {
                            _Errors.Add("Source block does not connect to the destination block's LeftSide anchor.");
                        }
                        break;
                    default:
                        _Errors.Add("Invalid destination block anchor.");
                        break;
                }
            }

            // A two-point list where either point is LoopBack is checked as a loopback. Both
            // points must be LoopBack, the first on BlockRightSide and the second on BlockTop, and
            // both must share one address. Only the first failed condition is reported, and such a
            // pair skips the straight-line test below.
            if(pointList.Count == 2 && 
                (pointList[0].Type == LineTypes.LoopBack || 
                 pointList[1].Type == LineTypes.LoopBack))
            {
                if(pointList[0].Type != LineTypes.LoopBack)
                {
                    _Errors.Add("First point in loopback connector it not of LineType.LoopBack.");
                }
                else if(pointList[0].Anchor != Anchors.BlockRightSide)
                {
                    _Errors.Add("First point in loopback connector not anchored at BlockRightSide.");
                }
                else if(pointList[1].Type != LineTypes.LoopBack)
                {
                    _Errors.Add("Second point in loopback connector it not of LineType.LoopBack.");
                }
                else if(pointList[1].Anchor != Anchors.BlockTop)
                {
                    _Errors.Add("Second point in loopback connector anchored at BlockTop.");
                }
                else if(pointList[0].Address != pointList[1].Address)
                {
                    _Errors.Add("Loopback connector does not start and end in the same cell.");
                }
            }
            else
            {
                // Every other list must run straight between consecutive points. For each pair,
                // FCEUtil.MeasureDistance returns Direction None when the two points are not in a
                // line, and Segments 0 when they are the same point. Each failing pair adds one
                // message, so a five-point list can add up to four.
                for (int i = 0; i < pointList.Count - 1; i++)
                {
                    Measurement measurement = FCEUtil.MeasureDistance(pointList[i].Address, pointList[i].Anchor, 
                        pointList[i + 1].Address, pointList[i + 1].Anchor);
                    if (measurement.Direction == Directions.None)
                    {
                        _Errors.Add("Consecutive anchors are not in a line.");
                    }
                    else if (measurement.Segments == 0)
                    {
                        _Errors.Add("Consecutive anchor are the same point.");
                    }
                }
            }
 
            return _Errors.Count == 0;
        }
    }
}
