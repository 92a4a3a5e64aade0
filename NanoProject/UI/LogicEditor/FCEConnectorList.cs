using System;
using System.Collections.Generic;


namespace NanoProject.UI.LogicEditor
{
    /// <summary>
    /// Sorted list of Connector objects.
    /// </summary>
    public sealed class FCEConnectorList : SortedList<int, FCEConnector>
    {
        // next ID to use as connector array key
        private int _NextConnectorID;

        #region Methods

        /// <summary>
        /// Add a connector to the list.
        /// </summary>
        public void AddConnector(Cells cellArray, FCEConnector fceConnector)
        {
            // A null connector still uses up an ID, which keeps later IDs in step with the order
            // in which connectors were added.
            if (fceConnector == null)
                Add(_NextConnectorID, null);
            else
            {
                // A copy is stored, so later changes to the caller's connector do not reach the
                // list.
                Add(_NextConnectorID, new FCEConnector(fceConnector));

                // get segments from live array 
                LinkSegmentsToCells(cellArray, _NextConnectorID);
            }

            // increment for next connector
            ++_NextConnectorID;
        }

        /// <summary>
        /// Remove connectorID from TransformationArray.
        /// Clear all segments referenced in the connector
        /// from the cell array.
        /// </summary>
        public void DeleteConnector(Cells cellArray, int connectorID)
        {
            // unlink segments
            UnlinkSegmentsFromCells(cellArray, connectorID);
            // Segments are unlinked before the entry is removed, because UnlinkSegmentsFromCells
            // looks the connector up by its ID.
            Remove(connectorID);
        }

        /// <summary>
        /// Remove connectorID from TransformationArray.
        /// </summary>
        public void RemoveConnector(int connectorID)
        {
            Remove(connectorID);
        }

        /// <summary>
        /// Restore a deleted connector to the TransformationArray.
        /// </summary>
        public void RestoreConnector(FCEConnector fceConnector, int connectorID)
        {
            // The original ID is reused and _NextConnectorID is left unchanged. Add throws if the
            // ID is already present.
            Add(connectorID, fceConnector);
        }

        /// <summary>
        /// Place Connectors into the FlowChartEditor cell array
        /// </summary>
        public void LinkSegmentsToCells(Cells CellArray, int connectorID)
        {
            // Throws KeyNotFoundException if the ID is absent. If the stored value is null,
            // iterating it throws.
            foreach (Segment connector in this[connectorID])
            {
                // The Cells indexer clamps addresses to the array bounds, so a segment outside the
                // bounds is attached to an edge cell.
                if (CellArray[connector.Start.Address] == null)
                    CellArray[connector.Start.Address] = new Cell(connector.Start.Address);

                // connector is visible at start/end address of that connector
                CellArray[connector.Start.Address].Segments.Add(connector);

                // place connector in the last row/cell position 
                // only if that position is not the same as the start position
                if (connector.Start.Address != connector.End.Address)
                {
                    if (CellArray[connector.End.Address] == null)
                        CellArray[connector.End.Address] = new Cell(connector.End.Address);

                    // A segment is held by both its start and end cells, but only once when the
                    // two are the same cell.
                    CellArray[connector.End.Address].Segments.Add(connector);
                }
            }
        }

        /// <summary>
        /// Remove connectors from cells.
        /// </summary>
        public void UnlinkSegmentsFromCells(Cells cellArray, int connectorID)
        {
            foreach (Segment segment in this[connectorID])
            {
                // A same-cell segment was added only once, so it is removed only once. This
                // mirrors LinkSegmentsToCells.
                if (segment.Start.Address.Row == segment.End.Address.Row &&
                    segment.Start.Address.Col == segment.End.Address.Col)
                    cellArray[segment.Start.Address].Segments.Remove(segment);
                else
                {
                    cellArray[segment.Start.Address].Segments.Remove(segment);
                    cellArray[segment.End.Address].Segments.Remove(segment);
                }
            }
        }

        
        #endregion

        #region Properties

        /// <summary>
        /// The previously used connector ID in this list.
        /// </summary>
        public int LastConnectorID
        {
            // Returns -1 when nothing has been added yet.
            get { return _NextConnectorID - 1; }
        }

        /// <summary>
        /// The next connector ID to use when adding 
        /// a connector to this list.
        /// </summary>
        public int NextConnectorID
        {
            get { return _NextConnectorID; }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Make a copy of the specified list object.
        /// </summary>
        public FCEConnector CopyConnector(List<Segment> source)
        {
            FCEConnector destination = new FCEConnector();
            SegmentPoint start;
            SegmentPoint end;

            foreach (Segment connector in source)
            {
                start = connector.Start;
                end = connector.End;
                // Each segment and point is rebuilt, so the copy shares no Segment or SegmentPoint
                // objects with the source. Every new segment is given -1 as its last argument.
                destination.Add(new Segment(new SegmentPoint(start.Origin, start.End, start.Anchor, start.Address),
                                                    new SegmentPoint(end.Origin, end.End, end.Anchor, end.Address),
                                                    connector.Type,
                                                    connector.Direction, -1));
            }
            return destination;
        }

        /// <summary>
        /// Return an Connector object connected to the specified connection point.
        /// Return null if not connected.
        /// </summary>
        public FCEConnector GetConnector(SegmentPoint segmentPoint)
        {
            foreach (FCEConnector connector in Values)
            {
                if (connector == null)
                    continue;

                // A point that is neither an origin nor an end never matches, so the result is
                // null.
                if (segmentPoint.Origin)
                {
                    if (connector.FirstSegmentPoint == segmentPoint)
                        return connector;
                }
                else if (segmentPoint.End)
                {
                    if (connector.LastSegmentPoint == segmentPoint)
                        return connector;
                }

            }
            return null;
        }

        /// <summary>
        /// Return the ID of the Connector object connected to the specified connection point.
        /// Return -1 if not connected.
        /// </summary>
        public int GetConnectorID(SegmentPoint segmentPoint)
        {
            // Keys are enumerated in ascending order, so when several connectors match, the lowest
            // ID wins.
            foreach (KeyValuePair<int, FCEConnector> keyvalue in this)                
            {
                if (keyvalue.Value == null)
                    continue;

                if (segmentPoint.Origin)
                {
                    if (keyvalue.Value.FirstSegmentPoint == segmentPoint)
                        return keyvalue.Key;
                }
                else if (segmentPoint.End)
                {
                    if (keyvalue.Value.LastSegmentPoint == segmentPoint)
                        return keyvalue.Key;
                }
            }
            return -1;
        }

        #endregion

    }
}
