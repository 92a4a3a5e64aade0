/*
 * Builds a connector line on the flow chart grid one segment at a time, checks each step against
 * the grid edges, blocks and existing lines, and turns a finished line into a stored connector.
 * IPL_ExtendbyMany measures from the line's current end to the mouse and calls IPL_ExtendbyOne
 * repeatedly in one direction, or falls back to auto-routing when the mouse is off that row and
 * column. IPL_ExtendbyOne asks IPL_NextSegment for the next anchor-to-anchor segment, checks it
 * for overlaps, marks corners and appends it; when the segment ends on a block it calls
 * IPL_CompleteConnection. The methods share _InProcessLine, _InProcessSegmentStart, _Direction and
 * _IPLError, and _IPLError is how a failed step reaches the calling loop. Both cancelling and
 * completing return that state to an empty line whose start anchor is None.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using NanoProject.Blocks;
using NanoProject.UI.CustomControls;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.Resources;
using NanoProject.UI.UndoRedo;
using Utilities;

namespace NanoProject.UI
{
    /// <summary>
    ///Flow Chart Editor
    /// </summary>
    public sealed partial class FrmFlowChartEditor
    {
        #region Create and Connect

        /// <summary>
        /// Cancels the line being drawn. It collects every cell touched by the committed segments
        /// and by the mouse preview, clears the corner and hop-over marks, removes cells left
        /// empty, redraws the collected cells, scrolls back to where the line began and reports the
        /// cancel in the status bar.
        /// </summary>
        private void IPL_Reset()
        {
            // Leaving connect mode first means later mouse handling no longer treats moves as line
            // drawing.
            _ConnectMode = ConnectModes.None;

            // An anchor of None marks "no line in progress". IPL_ExtendbyMany relies on the same
            // marker to stop looping after a completion.
            _InProcessSegmentStart = new SegmentPoint();
            _InProcessSegmentStart.Anchor = Anchors.None;

            // The addresses have to be gathered now, because both segment lists are replaced with
            // new empty lists further down, and the old addresses would be lost.
            RedrawCellList toBeRedrawn = new RedrawCellList(this);
            toBeRedrawn.Add(_InProcessLine);
            toBeRedrawn.Add(_InProcessMouseLine);

            ResetCornersAndHopOvers();

            // The first segment's start cell is kept so its hot zone can be switched off and the
            // view scrolled back to it. When no segment was committed, there is nothing to scroll
            // to.
            Cell _startRedrawCell = null;
            if (_InProcessLine.Count > 0)
            {
                _startRedrawCell = _Cells[_InProcessLine[0].Start.Address];
                _startRedrawCell.HotZone = Anchors.None;

            }

            // New lists are assigned rather than cleared, so any other holder of the old lists
            // keeps its contents.
            _InProcessLine = new List<Segment>();
            _InProcessMouseLine = new List<Segment>();

            // Any touched cell that now holds neither a block nor a segment is set to null in the
            // grid, so a cancelled line leaves no empty cell entries behind. Cells with a block or
            // with segments of other connectors stay.
            foreach (BlockAddress address in toBeRedrawn)
            {
                if (_Cells[address] != null)
                {
                    if (_Cells[address].Block == null && _Cells[address].Segments.Count == 0)
                        _Cells[address] = null;
                }
            }
            // The redraw runs after the pruning, so removed cells are painted as empty grid space.
            toBeRedrawn.Redraw();

            // Puts the start cell at the top of the visible area.
            if (_startRedrawCell != null)
                FlowChartContainer.SetTopCell(_startRedrawCell.Address);

            OnStatusChanged(Resources.Resources.Status_InProcessLineCancel);
        }

        /// <summary>
        /// Returns the single segment that leads from segmentStartPoint one anchor step in the
        /// given direction, or Segment.Empty when the step is not allowed. A cell has nine anchors:
        /// the four corners, the four edge midpoints and Center. A step between anchors of the same
        /// cell keeps the address, while a step across a cell edge moves to the neighbouring cell's
        /// matching anchor. For example, TopLeft Up from (3,2) ends at BottomLeft of (2,2).
        /// ignoreSelectionFlag, or a selected block, lifts the block restrictions. The restrictions
        /// raise messages only when displayErrors is true.
        /// </summary>
        private Segment IPL_NextSegment(SegmentPoint segmentStartPoint, Directions direction, bool displayErrors, bool ignoreSelectionFlag)
        {
            // An empty message means a silent failure, such as stepping past the grid edge. Such a
            // failure returns Segment.Empty without setting _IPLError here.
            string errorMessage = string.Empty;
            bool failed = false;
            SegmentPoint segmentEndPoint = new SegmentPoint();
            BlockAddress sourceAddress;
            switch (segmentStartPoint.Anchor)
            {
                // From TopLeft, Down and Right stay in the same cell (to Left and to TopCenter).
                // Up and Left cross into the cell above or into the cell to the left.
                case Anchors.TopLeft:
                    switch (direction)
                    {
                        case Directions.Up:
                            segmentEndPoint.Anchor = Anchors.BottomLeft;
                            // Row 0 has no cell above, so the step fails without a message.
                            if (segmentStartPoint.Address.Row > 0)
                            {
                                segmentEndPoint.Address = _Cells.GetCell(segmentStartPoint.Address.Row - 1, segmentStartPoint.Address.Col).Address;
                            }
                            else
                                failed = true;
                            break;
                        case Directions.Down:
                            segmentEndPoint.Anchor = Anchors.Left;

                            segmentEndPoint.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Left:
                            segmentEndPoint.Anchor = Anchors.TopRight;
                            // Column 0 has no cell to the left, so the step fails silently.
                            if (segmentStartPoint.Address.Col > 0)
                            {
                                segmentEndPoint.Address = _Cells.GetCell(segmentStartPoint.Address.Row, segmentStartPoint.Address.Col - 1).Address;
                            }
                            else
                                failed = true;
                            break;
                        case Directions.Right:
                            segmentEndPoint.Anchor = Anchors.TopCenter;

                            segmentEndPoint.Address = segmentStartPoint.Address;
                            // sourceAddress comes from FCEUtil.GetRootCellAddress. The step is
                            // refused with the multi-cell message when all of these hold: the
                            // start cell holds a block, the selection does not hold the block at
                            // sourceAddress, the flag is not set, and sourceAddress differs from
                            // this cell.
                            sourceAddress = FCEUtil.GetRootCellAddress(_Cells, segmentStartPoint.Address);
                            if (_Cells.ContainsBlock(segmentStartPoint.Address))
                            {
                                // is when you are trying to connect a block to a block
                                if (!ignoreSelectionFlag && !_Selection.HasBlock(sourceAddress)) //  not moving & no move required
                                {
                                    if (sourceAddress != segmentEndPoint.Address)
                                    {
                                        errorMessage = string.Format(Resources.Resources.Error_InProcessLine_MultiCellBlockConnect, FCEUtil.BlockTitle(_Cells[sourceAddress].Block.Type));
                                        failed = true;
                                    }
                                }
                            }
                            break;
                    }
                    break;
                // TopCenter is the only anchor whose Down step can end a line on a block. Moving
                // Down into Center of a cell that holds a block turns the end point into the
                // block's top.
                case Anchors.TopCenter:
                    switch (direction)
                    {
                        case Directions.Up:
                            segmentEndPoint.Anchor = Anchors.BottomCenter;
                            // Same top-row guard as the TopLeft case: row 0 fails silently.
                            if (segmentStartPoint.Address.Row > 0)
                            {
                                segmentEndPoint.Address = _Cells.GetCell(segmentStartPoint.Address.Row - 1, segmentStartPoint.Address.Col).Address;
                            }
                            else
                                failed = true;
                            break;
                        case Directions.Down:
                            segmentEndPoint.Anchor = Anchors.Center;

                            segmentEndPoint.Address = segmentStartPoint.Address;
                            if (_Cells.ContainsBlock(segmentStartPoint.Address))
                            {
                                // This test uses "or", so the incoming-connection check is skipped
                                // only when ignoreSelectionFlag is set and the selection also
                                // holds this block.
                                if (!ignoreSelectionFlag || !_Selection.HasBlock(segmentEndPoint.Address))
                                {
                                    // if we are connecting from here then check if a connection is allowed
                                    if (!_Cells[segmentEndPoint.Address].Block.IncomingConnectionsAllowed)
                                    {
                                        errorMessage = string.Format(Resources.Resources.Error_InProcessLine_NoConnection, FCEUtil.BlockTitle(_Cells[segmentEndPoint.Address].Block.Type));
                                        failed = true;
                                        // This break leaves only the inner switch, before the
                                        // anchor is changed to BlockTop. The method then takes the
                                        // failure path, because failed is already true.
                                        break;
                                    }
                                    // BlockTop together with End = true marks the segment as
                                    // finishing on the block. IPL_ExtendbyOne checks End and hands
                                    // the line to IPL_CompleteConnection.
                                    segmentEndPoint.Anchor = Anchors.BlockTop;
                                    segmentEndPoint.End = true;
                                }
                            }
                            break;
                        case Directions.Left:
                            segmentEndPoint.Anchor = Anchors.TopLeft;

                            segmentEndPoint.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Right:
                            segmentEndPoint.Anchor = Anchors.TopRight;

                            segmentEndPoint.Address = segmentStartPoint.Address;
                            break;
                    }
                    break;
                // Mirror of TopLeft. Right crosses into the next column's TopLeft and fails
                // silently on the last column, NumberOfCols - 1.
                case Anchors.TopRight:
                    switch (direction)
                    {
                        case Directions.Up:
                            segmentEndPoint.Anchor = Anchors.BottomRight;
                            if (segmentStartPoint.Address.Row > 0)
                            {
                                segmentEndPoint.Address = _Cells.GetCell(segmentStartPoint.Address.Row - 1, segmentStartPoint.Address.Col).Address;
                            }
                            else
                                failed = true;
                            break;
                        case Directions.Down:
                            segmentEndPoint.Anchor = Anchors.Right;

                            segmentEndPoint.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Left:
                            segmentEndPoint.Anchor = Anchors.TopCenter;

                            segmentEndPoint.Address = segmentStartPoint.Address;
                            // The same multi-cell block check as TopLeft Right, approached from
                            // the other side of TopCenter.
                            sourceAddress = FCEUtil.GetRootCellAddress(_Cells, segmentStartPoint.Address);
                            if (_Cells.ContainsBlock(segmentStartPoint.Address))
                            {
                                // is when you are trying to connect a block to a block
                                if (!ignoreSelectionFlag && !_Selection.HasBlock(sourceAddress)) //  not moving & no move required
                                {
                                    if (sourceAddress != segmentEndPoint.Address)
                                    {
                                        errorMessage = string.Format(Resources.Resources.Error_InProcessLine_MultiCellBlockConnect, FCEUtil.BlockTitle(_Cells[sourceAddress].Block.Type));
                                        failed = true;
                                    }
                                }
                            }
                            break;
                        case Directions.Right:
                            segmentEndPoint.Anchor = Anchors.TopLeft;
                            if (segmentStartPoint.Address.Col == FlowChartContainer.NumberOfCols - 1)
                            {
                                failed = true;
                                break;
                            }
                            segmentEndPoint.Address = _Cells.GetCell(segmentStartPoint.Address.Row, segmentStartPoint.Address.Col + 1).Address;
                            break;
                    }
                    break;
                // From the Right midpoint, Up and Down slide along the edge to the corners, Right
                // crosses to the next cell's Left, and Left enters Center.
                case Anchors.Right:
                    switch (direction)
                    {
                        case Directions.Up:
                            segmentEndPoint.Anchor = Anchors.TopRight;

                            segmentEndPoint.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Down:
                            segmentEndPoint.Anchor = Anchors.BottomRight;

                            segmentEndPoint.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Left:
                            segmentEndPoint.Anchor = Anchors.Center;
                            segmentEndPoint.Address = segmentStartPoint.Address;
                            // Entering a block's Center from its right side is refused with the
                            // generic message. The exception is when ignoreSelectionFlag is set or
                            // the block at this address is selected.
                            if (_Cells.ContainsBlock(segmentStartPoint.Address))
                            {
                                if (!ignoreSelectionFlag && !_Selection.HasBlock(segmentStartPoint.Address))
                                {
                                    errorMessage = Resources.Resources.Error_InProcessLine_ToBlockGeneric;
                                    failed = true;
                                }
                            }
                            break;
                        case Directions.Right:
                            segmentEndPoint.Anchor = Anchors.Left;
                            if (segmentStartPoint.Address.Col == FlowChartContainer.NumberOfCols - 1)
                            {
                                failed = true;
                                break;
                            }
                            segmentEndPoint.Address = _Cells.GetCell(segmentStartPoint.Address.Row, segmentStartPoint.Address.Col + 1).Address;
                            break;
                    }
                    break;

                // The two block-side anchors are starting points on a block. Only a Right step
                // gives them an end point: Right for BlockRightSide, and BottomRight for
                // BlockRightBottomSide.
                case Anchors.BlockRightSide:
                    if (direction == Directions.Right)
                    {
                        segmentEndPoint.Anchor = Anchors.Right;
                        segmentEndPoint.Address = segmentStartPoint.Address;
                    }
                    break;
                case Anchors.BlockRightBottomSide:
                    if (direction == Directions.Right)
                    {
                        segmentEndPoint.Anchor = Anchors.BottomRight;
                        segmentEndPoint.Address = segmentStartPoint.Address;
                    }
                    break;
                // From BottomRight, Down crosses into the next row's TopRight, failing silently on
                // row MaxNumberRows - 1. Right crosses into the next column's BottomLeft.
                case Anchors.BottomRight:
                    switch (direction)
                    {
                        case Directions.Up:
                            segmentEndPoint.Anchor = Anchors.Right;

                            segmentEndPoint.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Down:
                            segmentEndPoint.Anchor = Anchors.TopRight;
                            if (segmentStartPoint.Address.Row == global::Utilities.App.Product.MaxNumberRows - 1)
                            {
                                failed = true;
                                break;
                            }
                            segmentEndPoint.Address = _Cells.GetCell(segmentStartPoint.Address.Row + 1, segmentStartPoint.Address.Col).Address;
                            break;
                        case Directions.Left:
                            segmentEndPoint.Anchor = Anchors.BottomCenter;

                            segmentEndPoint.Address = segmentStartPoint.Address;
                            // Here sourceAddress comes from FCEUtil.GetLastCellAddress instead of
                            // the root cell. The step to BottomCenter of another cell of the same
                            // block is refused unless that block is selected or the flag is set.
                            sourceAddress = FCEUtil.GetLastCellAddress(_Cells, segmentStartPoint.Address);
                            if (_Cells.ContainsBlock(segmentStartPoint.Address))
                            {
                                // is when you are trying to connect a block to a block
                                if (!ignoreSelectionFlag && !_Selection.HasBlock(sourceAddress)) //  not moving & no move required
                                {
                                    if (sourceAddress != segmentEndPoint.Address)
                                    {
                                        errorMessage = string.Format(Resources.Resources.Error_InProcessLine_MultiCellBlockConnect, FCEUtil.BlockTitle(_Cells[sourceAddress].Block.Type));
                                        failed = true;
                                    }
                                }
                            }
                            break;
                        case Directions.Right:
                            segmentEndPoint.Anchor = Anchors.BottomLeft;
                            if (segmentStartPoint.Address.Col == FlowChartContainer.NumberOfCols - 1)
                            {
                                failed = true;
                                break;
                            }
                            segmentEndPoint.Address = _Cells.GetCell(segmentStartPoint.Address.Row, segmentStartPoint.Address.Col + 1).Address;
                            break;
                    }
                    break;
                // BottomCenter is the start of a block's outgoing line. Stepping back Up into
                // Center of a block cell is refused with the outgoing-connection message unless
                // the flag is set or the block is selected.
                case Anchors.BottomCenter:
                    switch (direction)
                    {
                        case Directions.Up:
                            segmentEndPoint.Anchor = Anchors.Center;

                            segmentEndPoint.Address = segmentStartPoint.Address;
                            if (_Cells.ContainsBlock(segmentEndPoint.Address))
                            {
                                // is when you are trying to connect a block to a block
                                if (!ignoreSelectionFlag && !_Selection.HasBlock(segmentStartPoint.Address)) //  not moving & no move required
                                {
                                    errorMessage = Resources.Resources.Error_InProcessLineToOutgoingConnection;
                                    failed = true;
                                }
                            }
                            break;
                        case Directions.Down:
                            // Down crosses into the next row's TopCenter. That is the anchor from
                            // which a later Down step can end on the next block.
                            segmentEndPoint.Anchor = Anchors.TopCenter;
                            if (segmentStartPoint.Address.Row == global::Utilities.App.Product.MaxNumberRows - 1)
                            {
                                failed = true;
                                break;
                            }
                            segmentEndPoint.Address = _Cells.GetCell(segmentStartPoint.Address.Row + 1, segmentStartPoint.Address.Col).Address;
                            break;
                        case Directions.Left:
                            segmentEndPoint.Anchor = Anchors.BottomLeft;

                            segmentEndPoint.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Right:
                            segmentEndPoint.Anchor = Anchors.BottomRight;

                            segmentEndPoint.Address = segmentStartPoint.Address;
                            break;
                    }
                    break;
                // Mirror of BottomRight. Left crosses into the previous column's BottomRight,
                // failing on column 0. Right gets the GetLastCellAddress multi-cell check.
                case Anchors.BottomLeft:
                    switch (direction)
                    {
                        case Directions.Up:
                            segmentEndPoint.Anchor = Anchors.Left;

                            segmentEndPoint.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Down:
                            segmentEndPoint.Anchor = Anchors.TopLeft;
                            if (segmentStartPoint.Address.Row == global::Utilities.App.Product.MaxNumberRows - 1)
                            {
                                failed = true;
                                break;
                            }
                            segmentEndPoint.Address = _Cells.GetCell(segmentStartPoint.Address.Row + 1, segmentStartPoint.Address.Col).Address;
                            break;
                        case Directions.Left:
                            segmentEndPoint.Anchor = Anchors.BottomRight;
                            if (segmentStartPoint.Address.Col > 0)
                            {
                                segmentEndPoint.Address = _Cells.GetCell(segmentStartPoint.Address.Row, segmentStartPoint.Address.Col - 1).Address;
                            }
                            else
                                failed = true;
                            break;
                        case Directions.Right:
                            segmentEndPoint.Anchor = Anchors.BottomCenter;

                            segmentEndPoint.Address = segmentStartPoint.Address;
                            sourceAddress = FCEUtil.GetLastCellAddress(_Cells, segmentStartPoint.Address);
                            if (_Cells.ContainsBlock(segmentStartPoint.Address))
                            {
                                // is when you are trying to connect a block to a block
                                if (!ignoreSelectionFlag && !_Selection.HasBlock(sourceAddress)) //  not moving & no move required
                                {
                                    if (sourceAddress != segmentEndPoint.Address)
                                    {
                                        errorMessage = string.Format(Resources.Resources.Error_InProcessLine_MultiCellBlockConnect, FCEUtil.BlockTitle(_Cells[sourceAddress].Block.Type));
                                        failed = true;
                                    }
                                }
                            }
                            break;
                    }
                    break;
                // From the Left midpoint, Left crosses into the previous column's Right anchor.
                // Right enters Center.
                case Anchors.Left:
                    switch (direction)
                    {
                        case Directions.Up:
                            segmentEndPoint.Anchor = Anchors.TopLeft;

                            segmentEndPoint.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Down:
                            segmentEndPoint.Anchor = Anchors.BottomLeft;

                            segmentEndPoint.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Left:
                            segmentEndPoint.Anchor = Anchors.Right;
                            if (segmentStartPoint.Address.Col > 0)
                            {
                                segmentEndPoint.Address = _Cells.GetCell(segmentStartPoint.Address.Row, segmentStartPoint.Address.Col - 1).Address;
                            }
                            else
                                failed = true;
                            break;
                        case Directions.Right:
                            segmentEndPoint.Anchor = Anchors.Center;
                            segmentEndPoint.Address = segmentStartPoint.Address;
                            if (_Cells.ContainsBlock(segmentStartPoint.Address))
                            {
                                // As with TopCenter Down, this uses "or": entering a block from
                                // its left side fails unless ignoreSelectionFlag is set and the
                                // selection holds the block.
                                if (!ignoreSelectionFlag || !_Selection.HasBlock(segmentEndPoint.Address))
                                {
                                    errorMessage = Resources.Resources.Error_NoConnectionLeftSide;
                                    failed = true;
                                }
                            }
                            break;
                    }
                    break;
                // Center moves to any of the four edge midpoints of the same cell. No address
                // change or block check is needed.
                case Anchors.Center:
                    switch (direction)
                    {
                        case Directions.Up:
                            segmentEndPoint.Anchor = Anchors.TopCenter;

                            segmentEndPoint.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Down:
                            segmentEndPoint.Anchor = Anchors.BottomCenter;

                            segmentEndPoint.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Left:
                            segmentEndPoint.Anchor = Anchors.Left;

                            segmentEndPoint.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Right:
                            segmentEndPoint.Anchor = Anchors.Right;

                            segmentEndPoint.Address = segmentStartPoint.Address;
                            break;
                    }
                    break;
            }
            // A connector ID of -1 marks a segment that belongs to no connector yet.
            // IPL_CompleteConnection replaces it with the new connector's ID.
            if (!failed)
                return new Segment(new SegmentPoint(segmentStartPoint), new SegmentPoint(segmentEndPoint), LineTypes.Normal, direction, -1 /*new connection*/);

            // Only failures that carry a message set _IPLError and may show a box. Silent edge
            // failures rely on the caller treating Segment.Empty as an error.
            if (errorMessage != string.Empty)
            {
                _IPLError = true;
                if (displayErrors)
                {
                    MessageBox.Show(errorMessage, Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            return Segment.Empty;
        }

        /// <summary>
        /// Adds one segment in _Direction to the end of the line. paintFlag controls scrolling and
        /// redrawing. connectFlag and recordFlag are passed on to IPL_CompleteConnection. The
        /// selection flag goes to IPL_NextSegment. displayErrorFlag allows message boxes. Failure
        /// is reported only through _IPLError, and the early grid-edge return leaves _IPLError
        /// unchanged.
        /// </summary>
        private void IPL_ExtendbyOne(bool paintFlag, bool connectFlag, bool recordFlag, bool ingnoreSelectionFlag, bool displayErrorFlag)
        {
            Segment newSegment;
            // A Loop builds one LoopBack segment from the current cell's right block side to its
            // own block top, skipping the edge, overlap and corner checks below.
            if (_Direction == Directions.Loop)
            {
                _IPLError = false;
                newSegment = new Segment(new SegmentPoint(true, false, Anchors.BlockRightSide, _InProcessSegmentStart.Address),
                    new SegmentPoint(false, true, Anchors.BlockTop, _InProcessSegmentStart.Address), LineTypes.LoopBack, Directions.Loop, -1);
            }
            else
            {
                newSegment = null;
                // Refuses a step that would leave the grid, such as Up from a top anchor in row 0
                // or Right from a right-side anchor in column MaxColIndex. It returns before
                // _IPLError is reset.
                if ((_Direction == Directions.Up && FCEUtil.OnTheTop(_InProcessSegmentStart.Anchor) && _InProcessSegmentStart.Address.Row == 0)
                    || (_Direction == Directions.Down && FCEUtil.OnTheBottom(_InProcessSegmentStart.Anchor) && _InProcessSegmentStart.Address.Row == global::Utilities.App.Product.MaxRowIndex)
                    || (_Direction == Directions.Left && FCEUtil.OnTheLeft(_InProcessSegmentStart.Anchor) && _InProcessSegmentStart.Address.Col == 0)
                    || (_Direction == Directions.Right && FCEUtil.OnTheRight(_InProcessSegmentStart.Anchor) && _InProcessSegmentStart.Address.Col == global::Utilities.App.Product.MaxColIndex))
                {
                    return;
                }
                _IPLError = false;

                // A failure with a message already set _IPLError inside IPL_NextSegment. Setting
                // it again below also covers the silent edge failures.
                newSegment = IPL_NextSegment(_InProcessSegmentStart, _Direction, displayErrorFlag, ingnoreSelectionFlag);
                if (newSegment == Segment.Empty)
                {
                    _IPLError = true;
                    return;
                }
                IPL_ToggleCrossOver(newSegment, true);
                IPL_ToggleCrossOver(newSegment, _InProcessLine, true);
                // Check for any segment overlap
                foreach (Segment segment in _InProcessLine)
                {
                    // Against the line being drawn: an identical segment (same start, end and
                    // direction) is only marked Overlay. A segment that exactly reverses an
                    // earlier one would double the line back on itself and is refused.
                    if (segment.Start == newSegment.Start && segment.End == newSegment.End && segment.Direction == newSegment.Direction)
                    {
                        newSegment.Overlay = true;
                    }
                    if (segment.End == newSegment.Start & segment.Start == newSegment.End)
                    {
                        if (displayErrorFlag)
                        {
                            MessageBox.Show(Resources.Resources.Error_InProcessLineOverlay, Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        _IPLError = true;
                        return;
                    }
                }
                // The same two checks against segments already stored in the cells at both ends of
                // the new segment, which belong to existing connectors. A reversal there reports
                // the general line-overlay message instead of the in-process one.
                foreach (Segment segment in _Cells[newSegment.Start.Address].Segments)
                {
                    if (segment.Start == newSegment.Start && segment.End == newSegment.End && segment.Direction == newSegment.Direction)
                    {
                        newSegment.Overlay = true;
                    }
                    if (segment.End == newSegment.Start & segment.Start == newSegment.End)
                    {
                        if (displayErrorFlag)
                        {
                            MessageBox.Show(Resources.Resources.Error_LineOverlay, Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        _IPLError = true;
                        return;
                    }
                }
                foreach (Segment segment in _Cells[newSegment.End.Address].Segments)
                {
                    if (segment.Start == newSegment.Start && segment.End == newSegment.End && segment.Direction == newSegment.Direction)
                    {
                        newSegment.Overlay = true;
                    }
                    if (segment.End == newSegment.Start & segment.Start == newSegment.End)
                    {
                        if (displayErrorFlag)
                        {
                            MessageBox.Show(Resources.Resources.Error_LineOverlay, Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        _IPLError = true;
                        return;
                    }
                }
                // A change of direction from the previous segment is a turn. Both sides of the
                // joint are marked as a corner, and the joint's cross-over mark is cleared.
                if (_InProcessLine.Count > 0)
                {
                    if (newSegment.Direction != _InProcessLine[_InProcessLine.Count - 1].Direction)
                    {
                        newSegment.Start.Corner = true;
                        _InProcessLine[_InProcessLine.Count - 1].End.Corner = true;
                        _InProcessLine[_InProcessLine.Count - 1].End.CrossOver = false;
                    }
                }
                if (paintFlag)
                {
                    // Vertical steps scroll vertically and horizontal steps scroll horizontally,
                    // each toward the new segment's end cell, so the growing end stays in view.
                    if (newSegment.Direction == Directions.Down || newSegment.Direction == Directions.Up)
                    {
                        FlowChartContainer.ScrollVertical(false, newSegment.End.Address);
                    }
                    if (newSegment.Direction == Directions.Left || newSegment.Direction == Directions.Right)
                    {
                        FlowChartContainer.ScrollHorizontal(false, newSegment.End.Address);
                    }
                }
            }
            // The segment is appended before completion runs, so IPL_CompleteConnection sees the
            // full line including its final BlockTop segment.
            _InProcessLine.Add(newSegment);

            // The next call continues from this end point.
            _InProcessSegmentStart = newSegment.End;
            // Completion replaces _InProcessLine and sets the start anchor to None. That is how
            // IPL_ExtendbyMany knows to stop.
            if (newSegment.End.End)
            {
                IPL_CompleteConnection(paintFlag, connectFlag, recordFlag);
            }

            if (paintFlag)
            {
                // A segment within one cell needs one redraw. A segment that crosses an edge
                // touches two cells, and both are redrawn.
                if (newSegment.Start.Address == newSegment.End.Address)
                {
                    RedrawCell(newSegment.Start.Address);
                }
                else
                {
                    RedrawCell(newSegment.Start.Address); //start line draw complete
                    RedrawCell(newSegment.End.Address); //end line draw complete
                }
            }
        }

        /// <summary>
        /// Turns the finished line into a stored connector and, when connectFlag is set, links the
        /// source block to the block at the line's end. A line is accepted only if its first
        /// segment starts at BottomCenter, BlockRightSide or BlockRightBottomSide. A line starting
        /// at any other anchor is cancelled through IPL_Reset.
        /// </summary>
        private void IPL_CompleteConnection(bool paintFlag, bool connectFlag, bool recordFlag)
        {
            Segment connectStart;
            Segment connectEnd;
            switch (_InProcessLine[0].Start.Anchor)
            {
                case Anchors.BottomCenter:
                case Anchors.BlockRightSide:
                case Anchors.BlockRightBottomSide:
                    connectStart = _InProcessLine[0];
                    connectEnd = _InProcessLine[_InProcessLine.Count - 1];
                    // A line that leaves a TwoDestinationBlock by its right side and ends on that
                    // same block's top is collapsed into the single LoopBack segment. That is the
                    // same shape IPL_ExtendbyOne builds for Directions.Loop.
                    if (connectStart.Type != LineTypes.LoopBack)
                        if (connectStart.Start.Address == connectEnd.End.Address
                            && connectStart.Start.Anchor == Anchors.BlockRightSide && connectEnd.End.Anchor == Anchors.BlockTop
                            && _Cells[connectStart.Start.Address].Block is TwoDestinationBlock)
                        {
                            Segment loopSegment = new Segment(new SegmentPoint(true, false, Anchors.BlockRightSide, connectStart.Start.Address),
                                new SegmentPoint(false, true, Anchors.BlockTop, connectStart.Start.Address), LineTypes.LoopBack, Directions.Loop, -1);
                            _InProcessLine.Clear();
                            _InProcessLine.Add(loopSegment);

                        }


                    // After the connector is added, its segments are stamped with LastConnectorID
                    // in place of the -1 placeholder.
                    _FCEConnectors.AddConnector(_Cells, new FCEConnector(_InProcessLine));
                    foreach (Segment loop in _FCEConnectors[_FCEConnectors.LastConnectorID])
                    {
                        loop.ConnectorID = _FCEConnectors.LastConnectorID;
                    }

                    // must do connect after the connectors has been added to the _FCEConnectors collection
                    bool operationFlag = false;
                    // A new Create operation starts only if the recorder is stopped. operationFlag
                    // records that this call started it, so the call stops only an operation it
                    // owns. Inside an operation that is already running, the steps join that
                    // operation.
                    if (recordFlag)
                    {
                        if (_Recorder.State == RecorderStates.Stopped)
                        {
                            _Recorder.Start(RecorderOperationTypes.Create, String.Format(Resources.Resources.Connector, _FCEConnectors.LastConnectorID));
                            operationFlag = true;
                        }
                    }


                    if (connectFlag)
                    {
                        // For a OneDestinationBlock, the old Out connection is recorded first so
                        // it can be restored. It is then pointed at the end block, always from
                        // BottomCenter, with the line's last anchor as the target side.
                        if (_Cells[_InProcessLine[0].Start.Address].Block is OneDestinationBlock)
                        {
                            if (recordFlag)
                            {
                                Connection tempConnection = _Cells[_InProcessLine[0].Start.Address].Block.Connections.Find(Connections.OutConnection);
                                _Recorder.RecordConnectionStep(RecorderStepActions.Change, _Cells[_InProcessLine[0].Start.Address].Block, tempConnection);
                            }
                            _Cells[_InProcessLine[0].Start.Address].Block.UpdateConnection(ConnectionTypes.Out,
                               _Cells[_InProcessLine[_InProcessLine.Count - 1].End.Address].Block, Anchors.BottomCenter, _InProcessLine[_InProcessLine.Count - 1].End.Anchor);
                        }
                        else if (_Cells[_InProcessLine[0].Start.Address].Block is TwoDestinationBlock)
                        {
                            // A TwoDestinationBlock has separate right-side and bottom
                            // connections. The starting anchor picks which one is found, and that
                            // connection's Type tells UpdateConnection which one to change.
                            Connection tempConnection = null;
                            switch (_InProcessLine[0].Start.Anchor)
                            {
                                case Anchors.BlockRightSide:
                                case Anchors.BlockRightBottomSide:
                                    tempConnection = _Cells[_InProcessLine[0].Start.Address].Block.Connections.Find(Connections.RightSideAnchor_Source);
                                    break;
                                case Anchors.BottomCenter:
                                    tempConnection = _Cells[_InProcessLine[0].Start.Address].Block.Connections.Find(Connections.BottomAnchor_Source);
                                    break;
                            }
                            if (recordFlag)
                            {
                                _Recorder.RecordConnectionStep(RecorderStepActions.Change, _Cells[_InProcessLine[0].Start.Address].Block, tempConnection);
                            }

                            _Cells[_InProcessLine[0].Start.Address].Block.UpdateConnection(tempConnection.Type,
                               _Cells[_InProcessLine[_InProcessLine.Count - 1].End.Address].Block, _InProcessLine[0].Start.Anchor, _InProcessLine[_InProcessLine.Count - 1].End.Anchor);

                        }
                    }

                    // The connector-creation step is recorded after the connection change. The
                    // operation is then closed only if this call opened it.
                    if (recordFlag)
                    {
                        _Recorder.RecordConnectorStep(RecorderStepActions.Create, _FCEConnectors.LastConnectorID, false);
                        if (operationFlag)
                        {
                            _Recorder.Stop();
                        }
                    }
                    global::Utilities.Tracer.MouseTrace.TraceEvent(TraceEventType.Verbose, 600, "Connector Complete");
                    // Clears the in-process state to the same empty, anchor-None form IPL_Reset
                    // uses. It does not remove empty cells or post the cancel status.
                    _ConnectMode = ConnectModes.None;
                    _InProcessLine = new List<Segment>();
                    _InProcessMouseLine = new List<Segment>();
                    _InProcessSegmentStart = new SegmentPoint();
                    _InProcessSegmentStart.Anchor = Anchors.None;

                    ResetCornersAndHopOvers();

                    if (paintFlag)
                    {
                        Invalidate(RedrawModes.ViewPort);
                    }

                    // The completed line also ends any connector edit that was in progress.
                    if (_InProcessEditConnector != null)
                    {
                        _InProcessEditConnector = null;
                    }

                    if (paintFlag)
                    {
                        OnStatusChanged(Resources.Resources.Status_Ready);
                    }
                    return;
                // Reached for lines whose first anchor cannot be a connection source.
                default:
                    // Invalid connection cancel the process
                    IPL_Reset();
                    return;
            }
        }

        /// <summary>
        /// Extends the line from its current end toward the mouse cell and anchor. The current end
        /// is the start point when no segment exists yet, otherwise the last segment's end. For
        /// example, from Center of (2,3) to Center of (2,5), IPL_NextSegment needs six Right steps:
        /// Right, then Left of (2,4), Center, Right, Left of (2,5), Center.
        /// </summary>
        private void IPL_ExtendbyMany(bool paintFlag, bool connectFlag, bool recordFlag)
        {
            Anchors currentAnchor = Anchors.None;
            Cell currentCell = null;
            if (_InProcessLine.Count == 0)
            {
                currentAnchor = _InProcessSegmentStart.Anchor;
                currentCell = _Cells[_InProcessSegmentStart.Address];
            }
            else
            {
                currentAnchor = _InProcessLine[_InProcessLine.Count - 1].End.Anchor;
                currentCell = _Cells[_InProcessLine[_InProcessLine.Count - 1].End.Address];
            }
            if (_Mouse.Col != currentCell.Address.Col && _Mouse.Row != currentCell.Address.Row)// if mouse not on the same column or row ie on an corner
            {
                IPL_AutoRoute();
                return;
            }
            // The mouse is already at the line's end, so nothing is added.
            if (_Mouse.Row == currentCell.Address.Row && _Mouse.Col == currentCell.Address.Col && _Mouse.Anchor == currentAnchor)
                return;
            Measurement measurement = FCEUtil.MeasureDistance(currentCell.Address, currentAnchor, new BlockAddress(_Mouse.Row, _Mouse.Col), _Mouse.Anchor);
            // When no single direction reaches the mouse point, the route is handed to
            // auto-routing as well.
            if (measurement.Direction == Directions.None)
            {
                IPL_AutoRoute();
                return;
            }
            // IPL_ExtendbyOne reads the direction from _Direction, so it must be set before the
            // loop. _IPLError is cleared so that only failures from this loop stop it.
            _Direction = measurement.Direction;
            _IPLError = false;
            for (int i = 0; i < measurement.Segments; i++)
            {
                IPL_ExtendbyOne(paintFlag, connectFlag, recordFlag, false, true);
                // The loop stops on the first failed step. It also stops once completion or a
                // cancel has set the start anchor to None, so no segments are added past a
                // finished connection.
                if (_IPLError || _InProcessSegmentStart.Anchor == Anchors.None)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Routes from the line's current end to the mouse point through the overload with the six
        /// arguments, then repaints the visible area. When the line is empty, the route starts from
        /// _InProcessSegmentStart and the prepend fields are left as they are.
        /// </summary>
        private void IPL_AutoRoute()
        {
            SegmentPoint lastSegmentEnd = null;
            if (_InProcessLine.Count > 0)
            {
                lastSegmentEnd = _InProcessLine[_InProcessLine.Count - 1].End;
            }
            else
            {
                lastSegmentEnd = _InProcessSegmentStart;
            }


            // record the origin to be able to return back in case of an error
            if (_InProcessLine.Count > 0)
            {
                // The first start point plus the direction of each segment in order are enough to
                // rebuild the existing line step by step.
                _InProcessPrependStart = _InProcessLine[0].Start;
                _InProcessPrepend = new List<Directions>();
                foreach (Segment segment in _InProcessLine)
                {
                    _InProcessPrepend.Add(segment.Direction);
                }
            }

            // The route runs from the current end anchor to the anchor under the mouse.
            FlowChartPoint startPoint = new FlowChartPoint(lastSegmentEnd.Address, lastSegmentEnd.Anchor);
            FlowChartPoint endPoint = new FlowChartPoint(new BlockAddress(_Mouse.Row, _Mouse.Col), _Mouse.Anchor);

            IPL_AutoRoute(startPoint, endPoint, true, false, true, true);
            Invalidate(RedrawModes.ViewPort);
        }
        #endregion

    }
}
