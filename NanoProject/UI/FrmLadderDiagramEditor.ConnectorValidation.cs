/*
 * Cross-checks three views of the same ladder chart against each other: the connectors in
 * _FCEConnectors (each a list of segments), the segment references held by the cells of the _Cells
 * grid, and the Connection objects on each block of _Flowchart. Most checks report each mismatch
 * as a Verbose edit event through Tracer. They return true only when Tracer.EditEventsTraceCount
 * did not change while they ran. ValidateDuplicateConnectors keeps its own flag instead, and the
 * older point-list check writes to _Errors. The file also holds a repair pass for connections that
 * lack a destination anchor, and the product hooks for load, close and block creation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using NanoProject.UI;
using Utilities;
using NanoProject.Blocks;
using NanoProject.UI.CustomControls;
using NanoProject.UI.LogicEditor;
using System.Linq;

namespace NanoProject.UI
{
    public sealed partial class FrmLadderDiagramEditor : LogicEditor.FrmLogicEditorBase, ILadderDiagramLogicEditor
    {
		#region Validation Methods

        /// <summary>
        /// This method validates the FCEConnectors against the Block connections.
        /// Each FCEConnector should have a corresponding block connections.
        /// </summary>
        private bool ValidateFCEConnectorsAgainstBlockConnections()
        {
            // Snapshot of the trace counter. Any event traced before the final comparison, by this
            // method or by a call it makes, turns the result false.
            int initialCount = Tracer.EditEventsTraceCount;
            FCEConnector connector;
            SegmentPoint firstSegmentPoint, lastSegmentPoint;
            BlockBase sourceBlock, destBlock;
            Cell sourceCell, destCell;
            Connection connection;
            
            // Each connector must hold at least one segment, because its first and last segments
            // are read without a count check.
            foreach (KeyValuePair<int, FCEConnector> KeyValueOfFCEConnector in _FCEConnectors)
            {
                connector = KeyValueOfFCEConnector.Value;
                // Only the outer ends matter here: the start point of the first segment and the
                // end point of the last one.
                firstSegmentPoint = connector[0].Start;
                lastSegmentPoint = connector[connector.Count - 1].End;

                sourceBlock = null;
                // A missing cell, or a cell without a block, leaves sourceBlock null, and that is
                // reported below.
                sourceCell = _Cells[firstSegmentPoint.Address];

                if ((object)sourceCell != null && (object)sourceCell.Block != null)
                {
                    // A block that spans several rows is registered at its root cell, so a
                    // connector leaving from a lower row of the block is resolved through
                    // RootCell. For example, a block rooted at row 3 with a connector starting in
                    // its row 4 cell is looked up at row 3.
                    if (sourceCell.IsRootCell)
                        sourceBlock = _Flowchart.BlockReferenceForAddress(sourceCell.Address);
                    else
                        sourceBlock = _Flowchart.BlockReferenceForAddress(sourceCell.RootCell.Address);
                }

                destBlock = null;
                destCell = _Cells[lastSegmentPoint.Address];

                if ((object)destCell != null && (object)destCell.Block != null)
                {
                    if (destCell.IsRootCell)
                        destBlock = _Flowchart.BlockReferenceForAddress(destCell.Address);
                    else
                        destBlock = _Flowchart.BlockReferenceForAddress(destCell.RootCell.Address);
                }

                // When either end has no block, both ends are reported independently and the
                // anchor checks are skipped, since they need sourceBlock.
                if ((object)sourceBlock == null || (object)destBlock == null)
                {
                    if ((object)sourceBlock == null)
                        Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_NullSourceBlock, string.Format("FCEConnector[{0}]: There is no source block in the first anchor's cell.", KeyValueOfFCEConnector.Key));

                    if ((object)destBlock == null)
                        Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_NullDestBlock, string.Format("FCEConnector[{0}]: There is no destination block in the last anchor's cell.", KeyValueOfFCEConnector.Key));
                }
                else
                {
                    connection = null;

                    // The start anchor selects which source connection to look up.
                    // BlockRightBottomSide shares the right-side connection, and BottomCenter
                    // shares the bottom one. Any other start anchor is reported as invalid and
                    // leaves connection null.
                    switch (firstSegmentPoint.Anchor)
                    {
                        case Anchors.BlockRightSide:
                        case Anchors.BlockRightBottomSide:
                            connection = sourceBlock.Connections.Find(Connections.RightSideAnchor_Source);
                            if ((object)connection == null)
                                Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_NoBlkRightSource, string.Format("FCEConnector[{0}]: Source block does not have a RightSide connection.", KeyValueOfFCEConnector.Key));
                            break;
                        case Anchors.BlockBottom:
                        case Anchors.BottomCenter:
                            connection = sourceBlock.Connections.Find(Connections.BottomAnchor_Source);
                            if ((object)connection == null)
                                Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_NoBlkBottomSource, string.Format("FCEConnector[{0}]: Source block does not have a Bottom connection.", KeyValueOfFCEConnector.Key));
                            break;
                        case Anchors.BlockLeftSide:
                            connection = sourceBlock.Connections.Find(Connections.LeftSideAnchor_Source);
                            if ((object)connection == null)
                                Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_NoBlkLeftSource, string.Format("FCEConnector[{0}]: Source block does not have a LeftSide connection.", KeyValueOfFCEConnector.Key));
                            break;
                        default:
                            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_InvalidSourceAnchor, string.Format("FCEConnector[{0}]: {1} is not a valid start anchor.", KeyValueOfFCEConnector.Key, firstSegmentPoint.Anchor));
                            break;
                    }

                    // The destination checks run as a chain, so only the first mismatch found is
                    // traced: null block, then deleted block, then address, then anchor.
                    if ((object)connection != null)
                    {
                        if ((object)connection.DestBlock == null)
                            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_DestBlockNull, string.Format("FCEConnector[{0}]: Connection's destination block is null.", KeyValueOfFCEConnector.Key));
                        else if (connection.DestBlock.Deleted)
                            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_DestBlockDeleted, string.Format("FCEConnector[{0}]: Connection's destination block is marked as deleted.", KeyValueOfFCEConnector.Key));
                        else if (connection.DestBlock.Address != lastSegmentPoint.Address)
                            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_DestAddressMismatch, string.Format("FCEConnector[{0}]: Connection's destination address does not match connector's.", KeyValueOfFCEConnector.Key));
                        else if (connection.DestAnchor != lastSegmentPoint.Anchor)
                            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_DestAnchorMismatch, string.Format("FCEConnector[{0}]: Connection's destination anchor does not match connector's.", KeyValueOfFCEConnector.Key));
                    }

                    // This switch runs even when the start anchor was invalid. Both destination
                    // cases search sourceBlock.Connections, overwriting connection, and only test
                    // that the lookup returns something.
                    switch (lastSegmentPoint.Anchor)
                    {
                        case Anchors.BlockTop:
                            connection = sourceBlock.Connections.Find(Connections.TopAnchor_Destination);
                            if ((object)connection == null)
                                Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_NoBlkTopDest, string.Format("FCEConnector[{0}]: Source block does not connect to the destination block's Top anchor.", KeyValueOfFCEConnector.Key));
                            break;
                        case Anchors.BlockLeftSide:
                            connection = sourceBlock.Connections.Find(Connections.LeftSideAnchor_Destination);
                            if ((object)connection == null)
                                Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_NoBlkLeftDest, string.Format("FCEConnector[{0}]: Source block does not connect to the destination block's LeftSide anchor.", KeyValueOfFCEConnector.Key));
                            break;
                        default:
                            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_InvalidDestAnchor, string.Format("FCEConnector[{0}]: {1} is not a valid end anchor.", KeyValueOfFCEConnector.Key, lastSegmentPoint.Anchor));
                            break;
                    }
                }

                // Validate is called on every connector, including those whose end blocks could
                // not be resolved.
                connector.Validate();
            }

			// True only when no trace event was added since initialCount was taken.
			return (initialCount == Tracer.EditEventsTraceCount);
        }

        /// <summary>
        /// This method validates the the block connections against the FCEConnector.
        /// Each block connection should have a corresponding FCEConnector.
        /// </summary>
        private bool ValidateBlockConnectionsAgainstFCEConnectors()
        {
			// Same counter technique as ValidateFCEConnectorsAgainstBlockConnections: the result
			// is true when nothing was traced.
			int initialCount = Tracer.EditEventsTraceCount;
            int connectorOffset;
            bool matchFound;

            foreach (BlockBase block in _Flowchart.Blocks)
            {
                foreach (Connection connection in block.Connections)
                {
                    connectorOffset = 0;
                    
                    // A bottom connection is expected to start on the block's last row, and every
                    // other anchor on its middle row. For Height 3 the offsets are 2 and 1. For
                    // Height 4 they are 3 and (4-1)/2 = 1, because integer division rounds down.
                    if (connection.SourceAnchor == Anchors.BlockBottom)
                        connectorOffset = block.Height - 1;
                    else
                        connectorOffset = (block.Height - 1) / 2;

                    matchFound = false;

                    // A connector matches on its start row, column and anchor only; its
                    // destination is not compared. The search stops at the first match. With no
                    // connectors, matchFound stays false.
                    foreach (FCEConnector FCEConnector in _FCEConnectors.Values)
                    {
                        matchFound = (FCEConnector[0].Start.Row == block.Row + connectorOffset
                                        && FCEConnector[0].Start.Col == block.Col
                                        && FCEConnector[0].Start.Anchor == connection.SourceAnchor);

                        if (matchFound)
                            break;
                    }

                    // A connection with a destination anchor must have a matching connector. A
                    // connection whose DestAnchor is None must not have one, and that case is
                    // traced as ExtraFCEConnector.
                    if (connection.DestAnchor != Anchors.None && !matchFound)
                        Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.MissingFCEConnector, string.Format("No FCE connector was found that matches the {0} connection of the block at {1}!", connection.Type.ToString(), block.Address.ToString()));
                    else if (connection.DestAnchor == Anchors.None)
                    {
                        if (matchFound)
                            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.ExtraFCEConnector, string.Format("No FCE connector was found that matches the {0} connection of the block at {1}!", connection.Type.ToString(), block.Address.ToString()));
                    }
                }
            }

            return (initialCount == Tracer.EditEventsTraceCount);
        }

		/// <summary>
		/// Make sure the cells at both ends of each FCEConnector segment reference that segment.
		/// </summary>
		private bool ValidateFCEConnectorsAgainstCellsSegments()
		{
			int initialCount = Tracer.EditEventsTraceCount;
			Cell firstSegmentPointCell;
			Cell lastSegmentPointCell;
			bool validSegment;
			int segmentIndex;

			// Every segment of every connector is checked at both ends, so one segment can add up
			// to two events.
			foreach (KeyValuePair<int, FCEConnector> KeyValueOfFCEConnector in _FCEConnectors)
			{
				foreach (Segment segment in KeyValueOfFCEConnector.Value)
				{
					firstSegmentPointCell = _Cells[segment.Start.Address];

					// A null cell at the segment's start address is traced, and the membership
					// search is skipped for that end.
					if (firstSegmentPointCell == null)
						Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon2Cell_EmptyStartCell, "The cell where this segment should start is empty.");

					else
					{
						validSegment = false;

						// Linear search of the cell's segment list using the == operator on
						// Segment.
						for (segmentIndex = 0; segmentIndex < firstSegmentPointCell.Segments.Count; segmentIndex++)
						{
							if (firstSegmentPointCell.Segments[segmentIndex] == segment)
							{
								validSegment = true;
								break;
							}
						}

						if (!validSegment)
							Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon2Cell_NoSegInStartCell, "The cell where this segment should start does not contain a reference to this segment.");
					}

					// The end cell is checked on its own, whatever the start-cell result was.
					lastSegmentPointCell = _Cells[segment.End.Address];

					if (lastSegmentPointCell == null)
						Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon2Cell_EmptyEndCell, "The cell where this segment should end is empty.");

					else
					{
						validSegment = false;

						for (segmentIndex = 0; segmentIndex < lastSegmentPointCell.Segments.Count; segmentIndex++)
						{
							if (lastSegmentPointCell.Segments[segmentIndex] == segment)
							{
								validSegment = true;
								break;
							}
						}

						if (!validSegment)
							Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon2Cell_NoSegInEndCell, "The cell where this segment should end does not contain a reference to this segment.");
					}
				}
			}

			return (initialCount == Tracer.EditEventsTraceCount);
		}

		/// <summary>
		/// Checks the reverse direction of ValidateFCEConnectorsAgainstCellsSegments: every segment
		/// held by any cell of the grid must belong to the connector its ConnectorID points to.
		/// Empty cells are skipped. The result is true when nothing was traced.
		/// </summary>
		private bool ValidateCellSegmentsAgainstFCEConnectors()
		{
			int initialCount = Tracer.EditEventsTraceCount;

			for (int row = 0; row < LadderChartContainer.NumberOfRows; row++)
			{
				for (int col = 0; col < LadderChartContainer.NumberOfCols; col++)
				{
					if (_Cells[row, col] != null)
					{
						foreach (Segment segment in _Cells[row, col].Segments)
						{
							// The segment's ConnectorID selects the connector to search, and a
							// null result is traced instead of searched.
							List<Segment> FCEConnector = _FCEConnectors[segment.ConnectorID];

							if (FCEConnector == null)
								Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.Seg2FCECon_NoSegInStartCell, "The cell where this segment should end does not contain a reference to this segment.");

							else
							{
								bool validSegment = false;

								// Membership again uses ==, scanning the owning connector's
								// segments until the first hit.
								for (int segmentIndex = 0; segmentIndex < FCEConnector.Count; segmentIndex++)
								{
									if (FCEConnector[segmentIndex] == segment)
									{
										validSegment = true;
										break;
									}
								}

								if (!validSegment)
									Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.Seg2FCECon_NoSegInEndCell, "The cell where this segment should end does not contain a reference to this segment.");
							}
						}
					}
				}
			}

			return (initialCount == Tracer.EditEventsTraceCount);
		}

        /// <summary>
        /// This method validates duplicate connectors.
        /// Two or more connectors can not have the same source and destination anchor.
        /// </summary>
        private bool ValidateDuplicateConnectors()
        {
            // Unlike the counter-based checks, the result here is a local flag, so it reflects
            // only duplicates found in this call.
            bool testResults = true;
            SortedList<string, string> connectorKey = new SortedList<string, string>();
            string key;
            string value;

            foreach (FCEConnector FCEConnector in _FCEConnectors.Values)
            {
                // The key combines the start address and start anchor of the connector's first
                // point. Two connectors leaving the same anchor of the same cell collide, whatever
                // their destinations are.
                key = FCEConnector.FirstSegmentPoint.Address.ToString() + "," + FCEConnector.FirstSegmentPoint.Anchor.ToString();
                value = null;

                // The SortedList serves only as a set of seen keys; the stored value is the key
                // itself and the out value is ignored. Every repeat after the first occurrence of
                // a key is traced once.
                if (!connectorKey.TryGetValue(key, out value))
                    connectorKey.Add(key, key);
                else
                {
                    Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.DuplicateConnector, "Duplicate connector found:  " + key);
                    testResults = false;
                }
            }

            return testResults;
        }

		/// <summary>
		/// Make sure none of the FCEConnectors or SegmentPoints are shared anywhere
		/// else in the structure. The object instances should be unique.
		/// </summary>
        private bool ValidateUniqueFCEObjects()
        {
			// Checks that no two connector points share a SegmentPoint instance or an Address
			// instance. It also checks that every segment stored in a cell is the same instance as
			// a segment in some connector.
			int initialCount = Tracer.EditEventsTraceCount;
            // Gathers both end points of every segment in every connector, in connector order, for
            // the pairwise comparison below.
            List<SegmentPoint> segmentPoints = new List<SegmentPoint>();

            foreach (FCEConnector FCEConnector in _FCEConnectors.Values)
            {
                foreach (Segment segment in FCEConnector)
                {
                    segmentPoints.Add(segment.Start);
                    segmentPoints.Add(segment.End);
                }
            }

            // Compares each pair once. n points give n(n-1)/2 comparisons: three connectors of two
            // segments yield 12 points and 66 pairs. Each shared pair is traced separately.
            for (int index = 0; index < segmentPoints.Count; index++)
            {
                for (int index2 = index + 1; index2 < segmentPoints.Count; index2++)
                {
                    if (object.ReferenceEquals(segmentPoints[index], segmentPoints[index2]))
                        Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.SharedSegPointsInFCEConnectors, "Shared SegmentPoint objects found in FCEConnectors collection.");

                    // This compares identity, not value: two points with equal but separate
                    // Address objects pass.
                    if (object.ReferenceEquals(segmentPoints[index].Address, segmentPoints[index2].Address))
                        Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.SharedBlkAddrsInFCEConnectors, "Shared BlockAddress objects found in FCEConnectors collection.");
                }
            }

			// Walks every cell of the grid. For each cell segment, it searches all connectors for
			// the identical instance and stops at the first hit.
			for (int row = 0; row < LadderChartContainer.NumberOfRows; row++)
			{
				for (int col = 0; col < LadderChartContainer.NumberOfCols; col++)
				{
					if (_Cells[row, col] != null)
					{
						bool found = false;

						foreach (Segment segment in _Cells[row, col].Segments)
						{
							foreach (FCEConnector connector in _FCEConnectors.Values)
							{
								foreach (Segment cs in connector)
								{
									found = object.ReferenceEquals(segment, cs);

									if (found)
										break;
								}

								if (found)
									break;
							}

							if (!found)
								Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.CellSegmentNotInFCEConnectors, "No matching FCEConnectors segment found for segment in Cell.");
						}
					}
				}
			}

			return (initialCount == Tracer.EditEventsTraceCount);
        }
        #endregion

        #region Deprecated Validation Methods

        /// <summary>
        /// Checks a connector given as a list of points against the blocks at its ends
        /// and the connections of its source block. Problems are added to the error list.
        /// </summary>
        private bool ValidateFlowchartConnector(List<ConnectorPoint> pointList)
        {
            // Fewer than two points is recorded, but the method does not return, and the later
            // checks still run.
            if (pointList.Count < 2)
                _Errors.Add("Connector must have at least two points");

            BlockAddress address = pointList[0].Address;
            BlockBase sourceBlock = _Flowchart.BlockReferenceForAddress(address);
            BlockAddress tempAddress;

            // If no block sits exactly at the first point, the scan moves up the same column to
            // the nearest block above. That block is accepted only if its height reaches the
            // point. A block at row 2 with Height 3 covers a source point at row 4 (distance 2,
            // not above 2), but not one at row 5.
            if ((object)sourceBlock == null)
            {
                tempAddress = new BlockAddress(address.Row - 1, address.Col);

                while (tempAddress.Row >= 0)
                {
                    sourceBlock = _Flowchart.BlockReferenceForAddress(tempAddress);

                    if ((object)sourceBlock != null)
                    {
                        if (address.Row - tempAddress.Row > sourceBlock.Height - 1)
                            sourceBlock = null;

                        break;
                    }

                    // The scan stops at row 0, and also at the first block found, even if that
                    // block is then rejected for being too short.
                    tempAddress.Row--;
                }
            }

            address = pointList[pointList.Count - 1].Address;
            BlockBase destBlock = _Flowchart.BlockReferenceForAddress(address);

            // The same upward scan is used for the destination, but with >= in the height test.
            // With a block at row 2 of Height 3, a destination point at row 4 (distance 2) is
            // rejected and only row 3 is accepted.
            if ((object)destBlock == null)
            {
                tempAddress = new BlockAddress(address.Row - 1, address.Col);

                while (tempAddress.Row >= 0)
                {
                    destBlock = _Flowchart.BlockReferenceForAddress(tempAddress);

                    if ((object)destBlock != null)
                    {
                        if (address.Row - tempAddress.Row >= destBlock.Height - 1)
                            destBlock = null;

                        break;
                    }

                    tempAddress.Row--;
                }
            }

            Connection connection;
            ConnectorPoint lastPoint = pointList[pointList.Count - 1];

            // As with the start anchor, missing end blocks are recorded and the anchor checks are
            // skipped.
            if ((object)sourceBlock == null || (object)destBlock == null)
            {
                if ((object)sourceBlock == null)
                    _Errors.Add("There is no source block in the first anchor's cell.");

                if ((object)destBlock == null)
                    _Errors.Add("There is no destination block in the last anchor's cell.");
            }
            else
            {
                // Unlike the validation above, each anchor case checks the destination as well,
                // including a test for a null destination block.
                switch (pointList[0].Anchor)
                {
                    case Anchors.BlockRightSide:
                    case Anchors.BlockRightBottomSide:
                        connection = sourceBlock.Connections.Find(Connections.RightSideAnchor_Source);
                        if ((object)connection == null)
                            _Errors.Add("Source block does not have a RightSide connection.");
                        else if ((object)connection.DestBlock == null)
                            _Errors.Add("Connection's destination is null.");
                        else if (connection.DestBlock.Address != lastPoint.Address)
                            _Errors.Add("Connection's destination address does not match connector's.");
                        else if (connection.DestAnchor != lastPoint.Anchor)
                            _Errors.Add("Connection's destination anchor does not match connector's.");
                        break;
                    case Anchors.BlockBottom:
                    case Anchors.BottomCenter:
                        connection = sourceBlock.Connections.Find(Connections.BottomAnchor_Source);
                        if ((object)connection == null)
                            _Errors.Add("Source block does not have a Bottom connection.");
                        else if ((object)connection.DestBlock == null)
                            _Errors.Add("Connection's destination is null.");
                        else if (connection.DestBlock.Address != lastPoint.Address)
                            _Errors.Add("Connection's destination address does not match connector's.");
                        else if (connection.DestAnchor != lastPoint.Anchor)
                            _Errors.Add("Connection's destination anchor does not match connector's.");
                        break;
                    case Anchors.BlockLeftSide:
                        connection = sourceBlock.Connections.Find(Connections.LeftSideAnchor_Source);
                        if ((object)connection == null)
                            _Errors.Add("Source block does not have a LeftSide connection.");
                        else if ((object)connection.DestBlock == null)
                            _Errors.Add("Connection's destination is null.");
                        else if (connection.DestBlock.Address != lastPoint.Address)
                            _Errors.Add("Connection's destination address does not match connector's.");
                        else if (connection.DestAnchor != lastPoint.Anchor)
                            _Errors.Add("Connection's destination anchor does not match connector's.");
                        break;
                    default:
                        _Errors.Add("Invalid source block anchor.");
                        break;
                }

                // The destination anchor check searches sourceBlock's connections and only
                // confirms that a connection of the needed kind exists.
                switch (lastPoint.Anchor)
                {
                    case Anchors.BlockTop:
                        connection = sourceBlock.Connections.Find(Connections.TopAnchor_Destination);
                        if ((object)connection == null)
                            _Errors.Add("Source block does not connect to the destination block's Top anchor.");
                        break;
                    case Anchors.BlockLeftSide:
                        connection = sourceBlock.Connections.Find(Connections.LeftSideAnchor_Destination);
                        if ((object)connection == null)
                            _Errors.Add("Source block does not connect to the destination block's LeftSide anchor.");
                        break;
                    default:
                        _Errors.Add("Invalid destination block anchor.");
                        break;
                }
            }

            // A two-point connector with either point typed LoopBack is validated as a loopback.
            // It must start at BlockRightSide and end at BlockTop of the same cell, with both
            // points typed LoopBack. Only the first rule broken is recorded.
            if (pointList.Count == 2 && (pointList[0].Type == LineTypes.LoopBack || pointList[1].Type == LineTypes.LoopBack))
            {
                if (pointList[0].Type != LineTypes.LoopBack)
                    _Errors.Add("First point in loopback connector it not of LineType.LoopBack.");
                else if (pointList[0].Anchor != Anchors.BlockRightSide)
                    _Errors.Add("First point in loopback connector not anchored at BlockRightSide.");
                else if (pointList[1].Type != LineTypes.LoopBack)
                    _Errors.Add("Second point in loopback connector it not of LineType.LoopBack.");
                else if (pointList[1].Anchor != Anchors.BlockTop)
                    _Errors.Add("Second point in loopback connector anchored at BlockTop.");
                else if (pointList[0].Address != pointList[1].Address)
                    _Errors.Add("Loopback connector does not start and end in the same cell.");
            }
            else
            {
                Measurement measurement;

                // Every other connector is checked pair by pair with FCEUtil.MeasureDistance. A
                // zero Direction is recorded as not in line, otherwise zero Segments is recorded
                // as a repeated point.
                for (int index = 0; index < pointList.Count - 1; index++)
                {
                    measurement = FCEUtil.MeasureDistance(pointList[index].Address, pointList[index].Anchor, pointList[index + 1].Address, pointList[index + 1].Anchor);

                    if (measurement.Direction == 0)
                        _Errors.Add("Consecutive anchors are not in a line.");
                    else if (measurement.Segments == 0)
                        _Errors.Add("Consecutive anchor are the same point.");
                }
            }

            // _Errors is not cleared here, so entries added before this call also make the result
            // false.
            return _Errors.Count == 0;
        }
        #endregion

        #region Workaround Methods for problems

        /// <summary>
        /// Looks for connections that have a destination block but DestAnchor None. For each, it
        /// finds a connector that starts at the block with the same source anchor and ends at the
        /// destination block's address. The connection is rewritten through UpdateConnection with
        /// that connector's end anchor, and the user is told.
        /// </summary>
        private void TemporaryPatchToCleanUpConnectionConnectorLinkagesOnOpen()
        {
            StringBuilder builder = new StringBuilder();
            List<Segment> segments;

            foreach (BlockBase block in _Flowchart.Blocks)
            {
                foreach (Connection connection in block.Connections)
                {
                    if ((object)connection.DestBlock != null && connection.DestAnchor == Anchors.None)
                    {
                        foreach (KeyValuePair<int, FCEConnector> pairConnector in _FCEConnectors)
                        {
                            segments = pairConnector.Value;

                            // The connector must match at its start address, its start anchor and
                            // its end address. Its end anchor is what gets copied onto the
                            // connection.
                            if (segments[0].Start.Address == block.Address
                                && segments[0].Start.Anchor == connection.SourceAnchor
                                && segments[segments.Count - 1].End.Address == connection.DestBlock.Address)
                            {
                                // The type, destination block and source anchor are passed back
                                // unchanged; only the destination anchor is new.
                                block.UpdateConnection(connection.Type, connection.DestBlock, connection.SourceAnchor, segments[segments.Count - 1].End.Anchor);

                                // Cells are shown in column-name plus row form, with the row
                                // shifted by Limits.FirstRow. Any source anchor other than
                                // BlockRightSide is reported as a bottom connection.
                                if (connection.SourceAnchor == Anchors.BlockRightSide)
                                    builder.Append(string.Format("The block @ {0}{1} was found to have a broken right side connection/connector linkage and was repaired", ColumnNames.Items[block.Address.Col], block.Address.Row + Limits.FirstRow));
                                else
                                    builder.Append(string.Format("The block @ {0}{1} was found to have a broken bottom connection/connector linkage and was repaired", ColumnNames.Items[block.Address.Col], block.Address.Row + Limits.FirstRow));

                                builder.Append(Environment.NewLine);

                                // The builder is never cleared, so each message box repeats every
                                // repair reported before it in this pass.
                                MessageBox.Show(builder.ToString(), "Beta Advisory", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Product Specific methods

        /// <summary>
        /// Implement the product specific code in this routine
        /// </summary>
        private void Product_Load()
        {
            // register the DataItemDescription call back for ForceXXX items created 
            // through the PDIB
            _Project.RegisterDICallBackSubscriber(new DataItemDescriptorCallBack(CallBack_DataItemDescriptorChanged));

            // Preference keys for this editor use this prefix.
            _PreferencesPrefix = "Nano.FlowChart";

            // The File menu items take their ladder-editor captions from the resource strings.
            mnuFileSave.Text = NanoProject.UI.Resources.Resources.MenuFileText_LDE_FileSave;
            mnuFileSaveAs.Text = NanoProject.UI.Resources.Resources.MenuFileText_LDE_FileSaveAs;
            mnuFileClose.Text = NanoProject.UI.Resources.Resources.MenuFileText_LDE_FileClose;
            mnuFilePrint.Text = NanoProject.UI.Resources.Resources.MenuFileText_LDE_FilePrint;
        }

        private void Product_Closed()
        {
            // A new delegate for the same method on the same instance compares equal to the one
            // registered in Product_Load, so a lookup by delegate equality finds the original
            // subscription.
            _Project.RemoveDICallBackSubscriber(new DataItemDescriptorCallBack(CallBack_DataItemDescriptorChanged));
        }

        /// <summary>
        /// Implement the product specific code in this routine
        /// </summary>
        private BlockBase Product_CreateBlock(BlockTypes BlockType)
        {
            // Each block is created with the editor's _Flowchart. Only the seven listed block
            // types are supported; any other value throws.
            switch (BlockType)
            {
                case BlockTypes.Decision: return new DecisionBlock(_Flowchart);
                case BlockTypes.Compare: return new CompareBlock(_Flowchart);
                case BlockTypes.Control: return new ControlBlock(_Flowchart);
                case BlockTypes.Math: return new MathBlock(_Flowchart);
                case BlockTypes.Message: return new MessageBlock(_Flowchart);
                case BlockTypes.Move: return new MoveBlock(_Flowchart);
                case BlockTypes.NoOp: return new NoOpBlock(_Flowchart);
                default: throw new Exception("FlowChartNano:Product_CreateBlock Unknown block type passed");
            }
        }
        #endregion
    }
}
