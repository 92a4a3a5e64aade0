/*
 * Extends the connector line the user is drawing in the ladder editor, one anchor-to-anchor
 * segment at a time, and turns a finished line into a stored connector. IPL_ExtendbyMany turns the
 * mouse position into a direction and a step count, or hands off to auto-routing when the target
 * is not in a straight line. Each step goes through IPL_ExtendbyOne, which asks IPL_NextSegment
 * for the neighbouring anchor and then checks the candidate against the line so far and against
 * the segments already stored in the cells. The steps share _InProcessLine,
 * _InProcessSegmentStart, _Direction and the _IPLError flag, which callers read to stop a run.
 * When a segment lands on an end point, IPL_CompleteConnection registers the connector, rewires
 * the source block, records undo steps and clears all in-process state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Utilities;
using NanoProject.Blocks;
using NanoProject.UI.CustomControls;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.Resources;
using NanoProject.UI.UndoRedo;

namespace NanoProject.UI
{
    public sealed partial class FrmLadderDiagramEditor : FrmLogicEditorBase
    {
        #region Methods

        /// <summary>
        /// Maps a start point and a direction to the adjacent anchor. Moves between the nine points
        /// inside a cell keep the same address. Moves off a cell edge land on the matching point of
        /// the neighbouring cell, so Up from TopLeft reaches BottomLeft of the row above. Returns
        /// Segment.Empty at the grid border. Returns it through IPL_SegmentError when the move
        /// would cross a block where it may not. The block checks combine ignoreSelectionFlag and
        /// the current selection differently from case to case, so read each one before changing
        /// it.
        /// </summary>
        private Segment IPL_NextSegment(SegmentPoint segmentStartPoint, Directions direction, bool displayErrors, bool ignoreSelectionFlag)
        {
            // Filled in by the case for the start anchor and direction; whatever it holds becomes
            // the end of the returned segment.
            SegmentPoint nextAnchorLocation = new SegmentPoint();

            switch (segmentStartPoint.Anchor)
            {
                case Anchors.TopLeft:
                    switch (direction)
                    {
                        case Directions.Up:
                            nextAnchorLocation.Anchor = Anchors.BottomLeft;
                            // Row 0 has no row above, so an upward move off the top edge yields
                            // Segment.Empty without a message.
                            if (segmentStartPoint.Address.Row == 0)
                                return Segment.Empty;

                            nextAnchorLocation.Address = _Cells.GetCell(segmentStartPoint.Address.Row - 1, segmentStartPoint.Address.Col).Address;
                            break;
                        case Directions.Down:
                            // Down from TopLeft stays in the same cell and reaches the Left mid
                            // point; inner points are only reached through mid-edge points or
                            // Center.
                            nextAnchorLocation.Anchor = Anchors.Left;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Left:
                            nextAnchorLocation.Anchor = Anchors.TopRight;
                            if (segmentStartPoint.Address.Col == 0)
                                return Segment.Empty;

                            nextAnchorLocation.Address = _Cells.GetCell(segmentStartPoint.Address.Row, segmentStartPoint.Address.Col - 1).Address;
                            break;
                        case Directions.Right:
                            nextAnchorLocation.Anchor = Anchors.TopCenter;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            // The root address is looked up before the ContainsBlock test. Walking
                            // along the top of a cell that holds part of a block is allowed only
                            // on the block's root cell. In a cell whose root address differs from
                            // its own, the move is rejected unless the flag is set or the root
                            // block is selected.
                            BlockAddress rootAddress = FCEUtil.GetRootCellAddress(_Cells, segmentStartPoint.Address);
                            if (_Cells.ContainsBlock(segmentStartPoint.Address) &&
                                !ignoreSelectionFlag &&
                                !_Selection.HasBlock(rootAddress) &&
                                rootAddress != nextAnchorLocation.Address)
                            {
                                return IPL_SegmentError(String.Format(Resources.Resources.Error_InProcessLine_MultiCellBlockConnect, FCEUtil.BlockTitle(_Cells[rootAddress].Block.Type)), displayErrors);
                            }
                            break;
                    }
                    break;
                case Anchors.TopCenter:
                    switch (direction)
                    {
                        case Directions.Up:
                            nextAnchorLocation.Anchor = Anchors.BottomCenter;
                            if (segmentStartPoint.Address.Row == 0)
                                return Segment.Empty;

                            nextAnchorLocation.Address = _Cells.GetCell(segmentStartPoint.Address.Row - 1, segmentStartPoint.Address.Col).Address;
                            break;
                        case Directions.Down:
                            nextAnchorLocation.Anchor = Anchors.Center;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            // Dropping into the centre of a block cell ends the line at the
                            // block's top input instead of passing through, provided the block
                            // accepts incoming connections. The End flag set here is what makes
                            // IPL_ExtendbyOne complete the connection. When the flag is set and
                            // the block is selected, the move passes through to Center like an
                            // empty cell.
                            if (_Cells.ContainsBlock(segmentStartPoint.Address))
                            {
                                if (!ignoreSelectionFlag || !_Selection.HasBlock(nextAnchorLocation.Address))
                                {
                                    if (!_Cells[nextAnchorLocation.Address].Block.IncomingConnectionsAllowed)
                                    {
                                        return IPL_SegmentError(String.Format(Resources.Resources.Error_InProcessLine_NoConnection, FCEUtil.BlockTitle(_Cells[nextAnchorLocation.Address].Block.Type)), displayErrors);
                                    }

                                    nextAnchorLocation.Anchor = Anchors.BlockTop;
                                    nextAnchorLocation.End = true;
                                }
                            }
                            break;
                        case Directions.Left:
                            nextAnchorLocation.Anchor = Anchors.TopLeft;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Right:
                            nextAnchorLocation.Anchor = Anchors.TopRight;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            break;
                    }
                    break;
                case Anchors.TopRight:
                    switch (direction)
                    {
                        case Directions.Up:
                            nextAnchorLocation.Anchor = Anchors.BottomRight;
                            if (segmentStartPoint.Address.Row == 0)
                                return Segment.Empty;

                            nextAnchorLocation.Address = _Cells.GetCell(segmentStartPoint.Address.Row - 1, segmentStartPoint.Address.Col).Address;
                            break;
                        case Directions.Down:
                            nextAnchorLocation.Anchor = Anchors.Right;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Left:
                            nextAnchorLocation.Anchor = Anchors.TopCenter;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            // Mirror of the TopLeft→Right check: moving left along the top of a
                            // non-root cell of a block is rejected unless the flag is set or the
                            // root block is selected.
                            BlockAddress leftRootAddress = FCEUtil.GetRootCellAddress(_Cells, segmentStartPoint.Address);
                            if (_Cells.ContainsBlock(segmentStartPoint.Address) &&
                                !ignoreSelectionFlag &&
                                !_Selection.HasBlock(leftRootAddress) &&
                                leftRootAddress != nextAnchorLocation.Address)
                            {
                                return IPL_SegmentError(String.Format(Resources.Resources.Error_InProcessLine_MultiCellBlockConnect, FCEUtil.BlockTitle(_Cells[leftRootAddress].Block.Type)), displayErrors);
                            }
                            break;
                        case Directions.Right:
                            nextAnchorLocation.Anchor = Anchors.TopLeft;
                            // The right border is taken from LadderChartContainer.NumberOfCols,
                            // while the downward moves test App.Product.MaxNumberRows.
                            if (segmentStartPoint.Address.Col == LadderChartContainer.NumberOfCols - 1)
                                return Segment.Empty;

                            nextAnchorLocation.Address = _Cells.GetCell(segmentStartPoint.Address.Row, segmentStartPoint.Address.Col + 1).Address;
                            break;
                    }
                    break;
                case Anchors.Right:
                    switch (direction)
                    {
                        case Directions.Up:
                            nextAnchorLocation.Anchor = Anchors.TopRight;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Down:
                            nextAnchorLocation.Anchor = Anchors.BottomRight;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Left:
                            nextAnchorLocation.Anchor = Anchors.Center;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            // Entering a block's centre from its right side is rejected unless the
                            // flag is set or the block at this cell is selected.
                            if (_Cells.ContainsBlock(segmentStartPoint.Address) &&
                                !ignoreSelectionFlag && !_Selection.HasBlock(segmentStartPoint.Address))
                            {
                                return IPL_SegmentError(Resources.Resources.Error_InProcessLine_ToBlockGeneric, displayErrors);
                            }

                            break;
                        case Directions.Right:
                            nextAnchorLocation.Anchor = Anchors.Left;
                            if (segmentStartPoint.Address.Col == LadderChartContainer.NumberOfCols - 1)
                                return Segment.Empty;

                            nextAnchorLocation.Address = _Cells.GetCell(segmentStartPoint.Address.Row, segmentStartPoint.Address.Col + 1).Address;
                            break;
                    }
                    break;
                // Block output anchors only lead rightwards: BlockRightSide goes to the cell's
                // Right point and BlockRightBottomSide to its BottomRight corner.
                case Anchors.BlockRightSide:
                    if (direction == Directions.Right)
                    {
                        nextAnchorLocation.Anchor = Anchors.Right;
                        nextAnchorLocation.Address = segmentStartPoint.Address;
                    }
                    break;
                case Anchors.BlockRightBottomSide:
                    if (direction == Directions.Right)
                    {
                        nextAnchorLocation.Anchor = Anchors.BottomRight;
                        nextAnchorLocation.Address = segmentStartPoint.Address;
                    }
                    break;
                case Anchors.BottomRight:
                    switch (direction)
                    {
                        case Directions.Up:
                            nextAnchorLocation.Anchor = Anchors.Right;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Down:
                            nextAnchorLocation.Anchor = Anchors.TopRight;
                            // MaxNumberRows - 1 is the last row index, so a downward move from the
                            // bottom row yields no segment.
                            if (segmentStartPoint.Address.Row == App.Product.MaxNumberRows - 1)
                                return Segment.Empty;

                            nextAnchorLocation.Address = _Cells.GetCell(segmentStartPoint.Address.Row + 1, segmentStartPoint.Address.Col).Address;
                            break;
                        case Directions.Left:
                            nextAnchorLocation.Anchor = Anchors.BottomCenter;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            // Along the bottom edge the check uses the block's last cell instead
                            // of its root, so only the last cell's bottom may be crossed.
                            BlockAddress lastCellAddress = FCEUtil.GetLastCellAddress(_Cells, segmentStartPoint.Address);
                            if (_Cells.ContainsBlock(segmentStartPoint.Address) &&
                                !ignoreSelectionFlag &&
                                !_Selection.HasBlock(lastCellAddress) &&
                                lastCellAddress != nextAnchorLocation.Address)
                            {
                                return IPL_SegmentError(String.Format(Resources.Resources.Error_InProcessLine_MultiCellBlockConnect, FCEUtil.BlockTitle(_Cells[lastCellAddress].Block.Type)), displayErrors);
                            }
                            break;
                        case Directions.Right:
                            nextAnchorLocation.Anchor = Anchors.BottomLeft;
                            if (segmentStartPoint.Address.Col == LadderChartContainer.NumberOfCols - 1)
                                return Segment.Empty;

                            nextAnchorLocation.Address = _Cells.GetCell(segmentStartPoint.Address.Row, segmentStartPoint.Address.Col + 1).Address;
                            break;
                    }
                    break;
                case Anchors.BottomCenter:
                    switch (direction)
                    {
                        case Directions.Up:
                            nextAnchorLocation.Anchor = Anchors.Center;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            // Moving up from BottomCenter into a block's centre would enter the
                            // block through its outgoing side. The move is rejected unless the
                            // flag is set or the block is selected.
                            if (_Cells.ContainsBlock(nextAnchorLocation.Address) &&
                            !ignoreSelectionFlag && !_Selection.HasBlock(segmentStartPoint.Address))
                            {
                                return IPL_SegmentError(Resources.Resources.Error_InProcessLineToOutgoingConnection, displayErrors);
                            }
                            break;
                        case Directions.Down:
                            nextAnchorLocation.Anchor = Anchors.TopCenter;
                            if (segmentStartPoint.Address.Row == App.Product.MaxNumberRows - 1)
                                return Segment.Empty;

                            nextAnchorLocation.Address = _Cells.GetCell(segmentStartPoint.Address.Row + 1, segmentStartPoint.Address.Col).Address;
                            break;
                        case Directions.Left:
                            nextAnchorLocation.Anchor = Anchors.BottomLeft;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Right:
                            nextAnchorLocation.Anchor = Anchors.BottomRight;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            break;
                    }
                    break;
                case Anchors.BottomLeft:
                    switch (direction)
                    {
                        case Directions.Up:
                            nextAnchorLocation.Anchor = Anchors.Left;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Down:
                            nextAnchorLocation.Anchor = Anchors.TopLeft;
                            if (segmentStartPoint.Address.Row == App.Product.MaxNumberRows - 1)
                                return Segment.Empty;

                            nextAnchorLocation.Address = _Cells.GetCell(segmentStartPoint.Address.Row + 1, segmentStartPoint.Address.Col).Address;
                            break;
                        case Directions.Left:
                            nextAnchorLocation.Anchor = Anchors.BottomRight;
                            if (segmentStartPoint.Address.Col == 0)
                                return Segment.Empty;

                            nextAnchorLocation.Address = _Cells.GetCell(segmentStartPoint.Address.Row, segmentStartPoint.Address.Col - 1).Address;
                            break;
                        case Directions.Right:
                            nextAnchorLocation.Anchor = Anchors.BottomCenter;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            BlockAddress lastRootAddress = FCEUtil.GetLastCellAddress(_Cells, segmentStartPoint.Address);
                            if (_Cells.ContainsBlock(segmentStartPoint.Address) &&
                                !ignoreSelectionFlag &&
                                !_Selection.HasBlock(lastRootAddress) &&
                                lastRootAddress != nextAnchorLocation.Address)
                            {
                                return IPL_SegmentError(String.Format(Resources.Resources.Error_InProcessLine_MultiCellBlockConnect, FCEUtil.BlockTitle(_Cells[lastRootAddress].Block.Type)), displayErrors);
                            }
                            break;
                    }
                    break;
                case Anchors.Left:
                    switch (direction)
                    {
                        case Directions.Up:
                            nextAnchorLocation.Anchor = Anchors.TopLeft;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Down:
                            nextAnchorLocation.Anchor = Anchors.BottomLeft;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Left:
                            nextAnchorLocation.Anchor = Anchors.Right;
                            if (segmentStartPoint.Address.Col == 0)
                                return Segment.Empty;

                            nextAnchorLocation.Address = _Cells.GetCell(segmentStartPoint.Address.Row, segmentStartPoint.Address.Col - 1).Address;
                            break;
                        case Directions.Right:
                            nextAnchorLocation.Anchor = Anchors.Center;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            // Unlike the right-side case, entering a block from the left is
                            // rejected unless the flag is set and the block is selected as well.
                            if (_Cells.ContainsBlock(segmentStartPoint.Address) &&
                                (!ignoreSelectionFlag || !_Selection.HasBlock(nextAnchorLocation.Address)))
                            {
                                return IPL_SegmentError(Resources.Resources.Error_NoConnectionLeftSide, displayErrors);
                            }
                            break;
                    }
                    break;
                // Centre moves only reach the four mid-edge points of the same cell. A rightward
                // run from Left of cell (4,2) goes Left→Center, then Center→Right, then Right→Left
                // of (4,3), so crossing one cell takes three steps.
                case Anchors.Center:
                    switch (direction)
                    {
                        case Directions.Up:
                            nextAnchorLocation.Anchor = Anchors.TopCenter;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Down:
                            nextAnchorLocation.Anchor = Anchors.BottomCenter;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Left:
                            nextAnchorLocation.Anchor = Anchors.Left;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            break;
                        case Directions.Right:
                            nextAnchorLocation.Anchor = Anchors.Right;
                            nextAnchorLocation.Address = segmentStartPoint.Address;
                            break;
                    }
                    break;
            }

            // Each returned segment is Normal and carries the direction it was made with;
            // IPL_ExtendbyOne compares that direction to detect corners and overlays.
            return new Segment(new SegmentPoint(segmentStartPoint), new SegmentPoint(nextAnchorLocation), LineTypes.Normal, direction, -1);
        }

        /// <summary>
        /// Records a block-related failure for the current step and returns Segment.Empty, so
        /// callers can return the result directly. An empty message leaves _IPLError untouched and
        /// shows nothing.
        /// </summary>
        private Segment IPL_SegmentError(string errorMessage, bool displayErrors)
        {
            if (errorMessage != String.Empty)
            {
                _IPLError = true;
                if (displayErrors)
                {
                    MessageBox.Show(errorMessage, Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            return Segment.Empty;
        }

        /// <summary>
        /// Adds one segment to the in-process line, moving in _Direction from
        /// _InProcessSegmentStart. If a check fails, the line is left unchanged and _IPLError is
        /// set for the caller. Silent returns at the grid border leave _IPLError as it was.
        /// paintFlag drives scrolling and redraw. connectFlag and recordFlag are passed on to
        /// IPL_CompleteConnection. The last two flags go to IPL_NextSegment, and displayErrorFlag
        /// also gates the overlay messages.
        /// </summary>
        private void IPL_ExtendbyOne(bool paintFlag, bool connectFlag, bool recordFlag, bool ingnoreSelectionFlag, bool displayErrorFlag)
        {
            Segment tmpSegment;

            // A Loop direction skips the neighbour walk and the overlay and corner checks. It
            // builds a single LoopBack segment from the block's right side to the top of the same
            // cell.
            if (_Direction == Directions.Loop)
            {
                tmpSegment = new Segment(new SegmentPoint(true, false, Anchors.BlockRightSide, _InProcessSegmentStart.Address),
                    new SegmentPoint(false, true, Anchors.BlockTop, _InProcessSegmentStart.Address), LineTypes.LoopBack, Directions.Loop, -1);
                _IPLError = false;
            }
            else
            {
                // Border test before asking for a neighbour, using App.Product.MaxRowIndex and
                // MaxColIndex. For example, a top-side anchor in row 0 moving Up has nowhere to
                // go.
                if ((_Direction == Directions.Up &&
                    FCEUtil.OnTheTop(_InProcessSegmentStart.Anchor) &&
                    _InProcessSegmentStart.Address.Row == 0) ||
                    (_Direction == Directions.Down &&
                    FCEUtil.OnTheBottom(_InProcessSegmentStart.Anchor) &&
                    _InProcessSegmentStart.Address.Row == App.Product.MaxRowIndex) ||
                    (_Direction == Directions.Left &&
                    FCEUtil.OnTheLeft(_InProcessSegmentStart.Anchor) &&
                    _InProcessSegmentStart.Address.Col == 0) ||
                    (_Direction == Directions.Right &&
                    FCEUtil.OnTheRight(_InProcessSegmentStart.Anchor) &&
                    _InProcessSegmentStart.Address.Col == App.Product.MaxColIndex))
                {
                    return;
                }
                else
                {
                    _IPLError = false;
                    // An empty result means the grid border or a block rejection, and both are
                    // treated as a failed step.
                    tmpSegment = IPL_NextSegment(_InProcessSegmentStart, _Direction, displayErrorFlag, ingnoreSelectionFlag);
                    if (tmpSegment == Segment.Empty)
                    {
                        _IPLError = true;
                        return;
                    }

                    // Crossing state is updated against the segments already stored in the
                    // destination cell and against the line drawn so far.
                    IPL_ToggleCrossOver(tmpSegment, _Cells[tmpSegment.End.Address].Segments, true);
                    IPL_ToggleCrossOver(tmpSegment, _InProcessLine, true);

                    // Running along an existing segment in the same direction is allowed and only
                    // flagged as Overlay; running along it backwards is refused. Against the line
                    // itself this catches doubling back. After Center→Right in cell (4,2), a Left
                    // move would produce Right→Center, the reverse of that segment.
                    foreach (Segment segment in _InProcessLine)
                    {
                        if (segment.Start == tmpSegment.Start &&
                            segment.End == tmpSegment.End &&
                            segment.Direction == tmpSegment.Direction)
                            tmpSegment.Overlay = true;

                        if (segment.End == tmpSegment.Start &&
                            segment.Start == tmpSegment.End)
                        {
                            if (displayErrorFlag)
                            {
                                MessageBox.Show(Resources.Resources.Error_InProcessLineOverlay, Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            _IPLError = true;
                            return;
                        }
                    }

                    // The same checks run against stored connectors in the start cell, reported
                    // with the general line-overlay message.
                    foreach (Segment segment in _Cells[tmpSegment.Start.Address].Segments)
                    {
                        if (segment.Start == tmpSegment.Start &&
                            segment.End == tmpSegment.End &&
                            segment.Direction == tmpSegment.Direction)
                            tmpSegment.Overlay = true;

                        if (segment.End == tmpSegment.Start &&
                            segment.Start == tmpSegment.End)
                        {
                            if (displayErrorFlag)
                            {
                                MessageBox.Show(Resources.Resources.Error_LineOverlay, Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            _IPLError = true;
                            return;
                        }
                    }

                    // The checks repeat for the end cell, because a segment that crosses an edge
                    // touches both cells.
                    foreach (Segment segment in _Cells[tmpSegment.End.Address].Segments)
                    {
                        if (segment.Start == tmpSegment.Start &&
                            segment.End == tmpSegment.End &&
                            segment.Direction == tmpSegment.Direction)
                            tmpSegment.Overlay = true;

                        if (segment.End == tmpSegment.Start &&
                            segment.Start == tmpSegment.End)
                        {
                            if (displayErrorFlag)
                            {
                                MessageBox.Show(Resources.Resources.Error_LineOverlay, Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            _IPLError = true;
                            return;
                        }
                    }

                    // A change of direction marks the joint as a corner on both segments, and the
                    // corner point does not keep a crossover mark.
                    if (_InProcessLine.Count > 0 &&
                        tmpSegment.Direction != _InProcessLine[_InProcessLine.Count - 1].Direction)
                    {
                        tmpSegment.Start.Corner = true;
                        _InProcessLine[_InProcessLine.Count - 1].End.Corner = true;

                        _InProcessLine[_InProcessLine.Count - 1].End.CrossOver = false;
                    }

                    // Keeps the new end visible by scrolling only along the axis of movement.
                    if (paintFlag)
                    {
                        if (tmpSegment.Direction == Directions.Down || tmpSegment.Direction == Directions.Up)
                        {
                            LadderChartContainer.ScrollVertical(false, tmpSegment.End.Address);
                        }
                        if (tmpSegment.Direction == Directions.Left || tmpSegment.Direction == Directions.Right)
                        {
                            LadderChartContainer.ScrollHorizontal(false, tmpSegment.End.Address);
                        }
                    }
                }
            }
            // Reached from both the loop and normal paths; the new end becomes the start of the
            // next step.
            _InProcessLine.Add(tmpSegment);
            _InProcessSegmentStart = tmpSegment.End;

            // End points come from IPL_NextSegment reaching a block top. Completing here resets
            // _InProcessLine, but tmpSegment is still held locally for the redraw below.
            if (tmpSegment.End.End)
            {
                IPL_CompleteConnection(paintFlag, connectFlag, recordFlag);
            }
            if (paintFlag)
            {
                // A move inside one cell needs one redraw; a move across an edge repaints both
                // cells.
                if (tmpSegment.Start.Address == tmpSegment.End.Address)
                {
                    RedrawCell(tmpSegment.Start.Address);
                }
                else
                {
                    RedrawCell(tmpSegment.Start.Address);
                    RedrawCell(tmpSegment.End.Address);
                }
            }
        }

        /// <summary>
        /// Turns the finished in-process line into a stored connector and clears the drawing state.
        /// Only lines whose first segment starts at one of the three source anchors in the switch
        /// are saved.
        /// </summary>
        private void IPL_CompleteConnection(bool paintFlag, bool connectFlag, bool recordFlag)
        {
            switch (_InProcessLine[0].Start.Anchor)
            {
                case Anchors.BottomCenter:
                case Anchors.BlockRightSide:
                case Anchors.BlockRightBottomSide:
                    Segment firstSegment = _InProcessLine[0];
                    Segment lastSegment = _InProcessLine[_InProcessLine.Count - 1];
                    // A hand-drawn line can leave a two-destination block on its right side and
                    // come back into the top of the same block. Such a line is collapsed into a
                    // single LoopBack segment, the same form a Loop direction produces in
                    // IPL_ExtendbyOne.
                    if (firstSegment.Type != LineTypes.LoopBack&&
                         firstSegment.Start.Address == lastSegment.End.Address &&
                         firstSegment.Start.Anchor == Anchors.BlockRightSide &&
                         lastSegment.End.Anchor == Anchors.BlockTop &&
                         _Cells[firstSegment.Start.Address].Block as TwoDestinationBlock != null)
                    {
                        Segment loopSegment = new Segment(new SegmentPoint(true, false, Anchors.BlockRightSide, firstSegment.Start.Address),
                            new SegmentPoint(false, true, Anchors.BlockTop, firstSegment.Start.Address), LineTypes.LoopBack, Directions.Loop, -1);
                        _InProcessLine.Clear();
                        _InProcessLine.Add(loopSegment);
                    }

                    // The new connector takes LastConnectorID, and each of its segments is stamped
                    // with that ID.
                    _FCEConnectors.AddConnector(_Cells, new FCEConnector(_InProcessLine));
                    foreach (Segment mySegment in _FCEConnectors[_FCEConnectors.LastConnectorID])
                    {
                        mySegment.ConnectorID = _FCEConnectors.LastConnectorID;
                    }

                    // A recording is started here only when none is running. A connection made
                    // inside a larger recorded operation adds its steps to that operation instead.
                    // serialRecordingStart ensures that only a recording started here is stopped
                    // here.
                    bool serialRecordingStart = false;
                    if (recordFlag && _Recorder.State == RecorderStates.Stopped)
                    {
                        _Recorder.Start(RecorderOperationTypes.Create, String.Format(Resources.Resources.Connector, _FCEConnectors.LastConnectorID));
                        serialRecordingStart = true;
                    }

                    // Block connections are changed only when connectFlag is set; otherwise only
                    // the connector is added.
                    if (connectFlag)
                    {
                        if (_Cells[_InProcessLine[0].Start.Address].Block as OneDestinationBlock != null)
                        {
                            // Recorded before UpdateConnection, so the step is taken while the Out
                            // connection still holds its previous state.
                            if (recordFlag)
                            {
                                Connection myConnection = _Cells[_InProcessLine[0].Start.Address].Block.Connections.Find(Connections.OutConnection);

                                _Recorder.RecordConnectionStep(RecorderStepActions.Change, _Cells[_InProcessLine[0].Start.Address].Block, myConnection);
                            }

                            // The target is the block in the cell where the line ended.
                            // One-destination blocks are always connected from BottomCenter,
                            // whichever source anchor the line started at.
                            _Cells[_InProcessLine[0].Start.Address].Block.UpdateConnection(ConnectionTypes.Out,
                                _Cells[_InProcessLine[_InProcessLine.Count - 1].End.Address].Block, Anchors.BottomCenter,
                                _InProcessLine[_InProcessLine.Count - 1].End.Anchor);
                        }
                        else if (_Cells[_InProcessLine[0].Start.Address].Block as TwoDestinationBlock != null)
                        {
                            Connection connection = null;
                            // The output to rewire follows from where the line started. Either
                            // right-side anchor selects the right-side source, and BottomCenter
                            // selects the bottom source.
                            switch (_InProcessLine[0].Start.Anchor)
                            {
                                case Anchors.BlockRightSide:
                                case Anchors.BlockRightBottomSide:
                                    {
                                        connection = _Cells[_InProcessLine[0].Start.Address].Block.Connections.Find(Connections.RightSideAnchor_Source);
                                        break;
                                    }
                                case Anchors.BottomCenter:
                                    {

                                        connection = _Cells[_InProcessLine[0].Start.Address].Block.Connections.Find(Connections.BottomAnchor_Source);
                                        break;
                                    }
                            }

                            // As above, the connection's old state is recorded before it is
                            // changed.
                            if (recordFlag)
                            {
                                _Recorder.RecordConnectionStep(RecorderStepActions.Change, _Cells[_InProcessLine[0].Start.Address].Block, connection);
                            }

#pragma warning disable 168
                            // The connection type and the start anchor are passed through, so the
                            // rewired output matches the anchor the line left from.
                            _Cells[_InProcessLine[0].Start.Address].Block.UpdateConnection(connection.Type,
                                _Cells[_InProcessLine[_InProcessLine.Count - 1].End.Address].Block, _InProcessLine[0].Start.Anchor,
                                _InProcessLine[_InProcessLine.Count - 1].End.Anchor);
#pragma warning restore 168
                        }
                    }

                    if (recordFlag)
                    {
                        // Connector creation is recorded after the block change, within the same
                        // recording.
                        _Recorder.RecordConnectorStep(RecorderStepActions.Create, _FCEConnectors.LastConnectorID, false);
                        if (serialRecordingStart)
                            _Recorder.Stop();
                    }

                    Tracer.MouseTrace.TraceEvent(TraceEventType.Verbose, 600, "Connector Complete");

                    _ConnectMode = ConnectModes.None;
                    _InProcessLine = new List<Segment>();
                    _InProcessMouseLine = new List<Segment>();
                    _InProcessSegmentStart = new SegmentPoint();
                    _InProcessSegmentStart.Anchor = Anchors.None;

                    // Runs after the in-process state is cleared, before the viewport repaint.
                    ResetCornersAndHopOvers();

                    if (paintFlag)
                    {
                        Invalidate(RedrawModes.ViewPort);
                    }

                    if (_InProcessEditConnector != null)
                    {
                        _InProcessEditConnector = null;
                    }

                    if (paintFlag)
                        OnStatusChanged(Resources.Resources.Status_Ready);
                    return;
            }

            // Lines starting at any other anchor are not saved as connectors.
            IPL_Reset();
            return;
        }

        /// <summary>
        /// Extends the line from its current end toward the anchor under the mouse. Only straight
        /// runs in the same row or column are stepped here. Diagonal targets and loop measurements
        /// go to IPL_AutoRoute.
        /// </summary>
        private void IPL_ExtendbyMany(bool paintFlag, bool connectFlag, bool recordFlag)
        {
            Anchors lastAnchor = Anchors.None;
            Cell lastCell = null;

            // With no segments yet, the run starts from the point where drawing began; otherwise
            // it starts from the end of the last segment.
            if (_InProcessLine.Count == 0)
            {
                lastAnchor = _InProcessSegmentStart.Anchor;
                lastCell = _Cells[_InProcessSegmentStart.Address];
            }
            else
            {
                lastAnchor = _InProcessLine[_InProcessLine.Count - 1].End.Anchor;
                lastCell = _Cells[_InProcessLine[_InProcessLine.Count - 1].End.Address];
            }

            // The target differs in both row and column, so no single direction reaches it.
            if (_Mouse.Col != lastCell.Address.Col && _Mouse.Row != lastCell.Address.Row)
            {
                IPL_AutoRoute();
                return;
            }
            else if (_Mouse.Row == lastCell.Address.Row && _Mouse.Col == lastCell.Address.Col &&
                _Mouse.Anchor == lastAnchor)
            {
                //Same place.
                return;
            }

            // MeasureDistance yields the direction and the number of single-anchor steps between
            // the two points.
            Measurement measurement = FCEUtil.MeasureDistance(lastCell.Address, lastAnchor,
                new BlockAddress(_Mouse.Row, _Mouse.Col), _Mouse.Anchor);
            if (measurement.Direction == Directions.Loop)
            {
                IPL_AutoRoute();
                return;
            }

            _Direction = measurement.Direction;
            _IPLError = false;

            for (int i = 0; i < measurement.Segments; i++)
            {
                // Each step displays errors and does not ignore the selection. The loop stops when
                // a step fails. It also stops when the line has been finished and reset, which
                // empties _InProcessLine, so leftover steps are not applied to a fresh line.
                IPL_ExtendbyOne(paintFlag, connectFlag, recordFlag, false, true);
                if (_IPLError || _InProcessLine.Count == 0)
                    return;
            }
        }
        /// <summary>
        /// Hands the remaining path to the six-argument IPL_AutoRoute overload, routing from the
        /// current end of the line to the anchor under the mouse.
        /// </summary>
        private void IPL_AutoRoute()
        {
            SegmentPoint currentSegmentPoint = null;

            if (_InProcessLine.Count > 0)
            {
                currentSegmentPoint = _InProcessLine[_InProcessLine.Count - 1].End;
            }
            else
            {
                currentSegmentPoint = _InProcessSegmentStart;
            }

            // The directions of the segments drawn so far, with the line's first start point, are
            // saved in _InProcessPrepend and _InProcessPrependStart before routing.
            if (_InProcessLine.Count > 0)
            {
                _InProcessPrependStart = _InProcessLine[0].Start;
                _InProcessPrepend = new List<Directions>();
                foreach (Segment segment in _InProcessLine)
                {
                    _InProcessPrepend.Add(segment.Direction);
                }
            }

            FlowChartPoint source = new FlowChartPoint(currentSegmentPoint.Address, currentSegmentPoint.Anchor);
            FlowChartPoint destination = new FlowChartPoint(new BlockAddress(_Mouse.Row, _Mouse.Col), _Mouse.Anchor);

            IPL_AutoRoute(source, destination, true, false, true, true);
            // The whole viewport is repainted because a routed path can span many cells.
            Invalidate(RedrawModes.ViewPort);
        }
        #endregion Methods
    }
}
