using System;
using System.Collections.Generic;
using System.Diagnostics;
using Utilities;
using NanoProject.Resources;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.UI.AutoRouteNS;

namespace NanoProject.UI.LogicEditor
{
    /// <summary>
    /// Container for a 'network connector' that is, the connector between two logic network blocks.
    /// Network connectors have end points on block anchors. We keep these in a list instead
    /// of a dictionary - else we would have to remove and re-insert the dictionary entry everytime
    /// we need to update the key.
    /// </summary>
    public sealed class FCEConnector : List<Segment>
    {
        /// <summary>
        /// Default constructor. Construct a new, empty FCEConnector object;
        /// </summary>
        public FCEConnector()
        {
        }


        /// <summary>
        /// Constructor - obtain seeding data from an existing segment list.
        /// </summary>
        /// <param name="segmentList"></param>
        public FCEConnector(List<Segment> segmentList)
        {
            // A null list gives an empty connector. The Segment objects are shared with the source
            // list, not cloned; use DeepCopy for independent segments.
            if (segmentList != null) this.AddRange(segmentList);
        }


        /// <summary>
        /// Create a deep copy of this object and return it to the caller.
        /// </summary>
        /// <returns></returns>
        public FCEConnector DeepCopy()
        {
            // Each segment is copied with its own DeepCopy, so edits to the copy leave this
            // connector untouched.
            FCEConnector theCopy = new FCEConnector();
            // clone the embedded segments
            foreach (Segment sourceSegment in this)
            {
                Segment newCopy = sourceSegment.DeepCopy();
                theCopy.Add(newCopy);
            }           // for all segments in the source
            return theCopy;
        }


        #region Public interface


        /// <summary>
        /// Last know line type of this connector
        /// </summary>
        public LineTypes LineType
        {
            // An empty connector reports Normal rather than failing on this[0].
            get { return (Count == 0) ? LineTypes.Normal : this[0].Type; }
        }


        /// <summary>
        /// Block address of start segment point
        /// </summary>
        public BlockAddress StartCellAddress
        {
            // Empty connectors report BlockAddress.None for both ends, and null for the first and
            // last points below.
            get { return (Count == 0) ? BlockAddress.None : this[0].Start.Address; }
        }


        /// <summary>
        /// Block address of end segment point
        /// </summary>
        public BlockAddress EndCellAddress
        {
            get { return (Count == 0) ? BlockAddress.None : this[Count-1].End.Address; }
        }


        /// <summary>
        /// First point in connector
        /// </summary>
        public SegmentPoint FirstSegmentPoint
        {
            get { return (Count == 0) ? null : this[0].Start; }
        }


        /// <summary>
        /// Last point in connector
        /// </summary>
        public SegmentPoint LastSegmentPoint
        {
            get { return (Count == 0) ? null : this[Count - 1].End; }
        }


        /// <summary>
        /// Determine if this connector contains a certain point
        /// </summary>
        /// <param name="segmentPoint"></param>
        /// <returns></returns>
        public bool Contains(SegmentPoint segmentPoint)
        {
            // Search start points
            if (this[0].Start == segmentPoint) return true;

            // Search end points
            foreach (Segment segment in this)
            {
                // Each start point after the first should equal the end of the segment before it,
                // so checking the first start and every end covers every point. Contains throws on
                // an empty connector because this[0] is read before the loop.
                if (segment.End == segmentPoint) return true;
            } // for all

            // Segment point not in this connector
            return false;
        }


        /// <summary>
        /// Return a list of the directions in the segments.
        /// </summary>
        /// <returns></returns>
        public RouteList GetRouteList()
        {
            // One direction per segment, in order from start to end.
            Directions[] rl = new Directions[Count];
            for (int i = 0; i < Count; i++)
            {
                rl[i] = this[i].Direction;
            }
            return new RouteList(rl);
        }


        /// <summary>
        /// Return basic information about this connector
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The anchor names come from indexing BlockBase.AnchorDebugNames by anchor, so every
            // anchor value must have an entry there.
            return (Count == 0) ? "Empty FCEConnector" : 
                                  String.Format("{0,2} segments, {1}<{2}> to {3}<{4}>",
                                  Count,
                                  this[0].Start.Address.ToString(), BlockBase.AnchorDebugNames[this[0].Start.Anchor],
                                  this[Count-1].End.Address.ToString(), BlockBase.AnchorDebugNames[this[Count-1].End.Anchor]);
        }


        /// <summary>
        /// Run integrity checks on this connector. Use trace switch EditEventSwitch to
        /// enable or disable debugging traces. May produce a few false negatives, e.g.,
        /// doesn't catch block overlaps. Returns true if no errors are detected.
        /// </summary>
        public bool Validate()
        {
            // Validate only traces problems. It counts traces before and after, so any trace
            // raised during the checks, even one from another source, makes the result false.
            int errsBefore = Tracer.EditEventsTraceCount;           // remember state of integrity errors before we start

            // One segment connectors are the exception to many rules
            if (Count == 1) {
                // Connection block:
                if (this[0].Type != LineTypes.LoopBack) {
                    // Single segment should be flagged as a loop back
                    Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_1SegNotLoopback, "Connector with only one segment is not flagged as a loopback segment.");
                } else if (this[0].Start.Address != this[0].End.Address) {
                    // Single segment, loop back - both points are on the same block
                    Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_LoopbackToDiffBlock, "Start and end points of a loopback segment have different addresses.");
                } else if (this[0].Start.Anchor != Anchors.BlockRightSide) {
                    // Single segment, loop back, first anchor is right side
                    Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_LoopbackStartNotRight, "First point in loopback connector not anchored at BlockRightSide.");
                } else if (this[0].End.Anchor != Anchors.BlockTop) {
                    // Single segment, loop back, second anchor is top
                    Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_LoopbackEndNotTop, "Second point in loopback connector anchored at BlockTop.");
                }
            } else {
                // Validate all segments
                for (int i = 0; i < Count; i++) {
                    // Only a one-segment connector may be a loopback
                    if (this[i].Type == LineTypes.LoopBack) Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_LoopbackNot1Seg, "Normal or DoLoop segment marked as a LoopBack.");
                    // A valid segment measures as a straight line in its own direction, exactly
                    // one segment long.
                    Measurement measured = FCEUtil.MeasureDistance(this[i].Start.Address, this[i].Start.Anchor,
                                                this[i].End.Address, this[i].End.Anchor);
                    // Check for each segment if start and end point are in line
                    if (measured.Direction == Directions.None) {
                        // Within one segment, only the first failing check in this chain is
                        // traced.
                        Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_SegPointsNotInLine, "Start and end point in a segment are not in a line.");
                    } else if (measured.Direction != this[i].Direction) {
                        // Check for each segment if the measured direction is correct
                        Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_SegDirectionWrong, "Segment direction does not match actual direction.");
                    } else if (measured.Segments == 0) {
                        // Measure if start address is same as end address
                        Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_SegPointsSame, "Start and end point in a segment are the same point.");
                    } else if (measured.Segments != 1) {
                        // Measure if start and end point are more then one segment apart
                        Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_SegTooLong, "Start and end points are further apart then one segment.");
                    }

                    // Validate that all segments are contiguous
                    if (i < Count - 1 && this[i].End != this[i + 1].Start) {
                        // The contiguity check runs on its own, so a segment can trace both a
                        // shape error and a gap to the next segment.
                        Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.FCECon_SegLinkBroken, "End point of a segment is not the same as the start point of the next segment.");
                    }
                } // for all segments
            }     // not one-segment

            // True only when no trace was added during the checks. An empty connector passes,
            // since it skips both branches.
            return (errsBefore == Tracer.EditEventsTraceCount);
        }
        #endregion
    }
}
