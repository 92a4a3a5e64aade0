/*
 * Paints the logic editor's grid with GDI+. It draws flowchart blocks (square, rounded, no-op box,
 * two-way and one-way diamonds), rung elements (contacts, round and square coils, verticals),
 * connector segments with hop-overs, corner arcs, arrows and end caps, and also selection handles
 * and block text. Coordinates come from DrawingMetrics with no row or column offset, so each call
 * draws in whatever cell-local space the Graphics is set to, and tall blocks stretch by their
 * Height. Block methods use ConnectorInx to find an out connector and GetBlockTailLinePen to
 * colour it by trace state. Segments passes each of a cell's segments to Segment, which caps line
 * ends through DrawPermanentLineEnd.
 */
using System;
using System.Text;
using NanoProject.Blocks;
using System.Drawing;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.LogicEditorBase;
using System.Drawing.Drawing2D;
using NanoProject.UI.Resources;
using System.Collections.Generic;

namespace NanoProject.UI
{
    #region Drawing Class

    /// <summary>
    /// Keeps no state of its own apart from the drawing cache. Every method receives the Graphics
    /// and the cell data it needs as arguments, so one instance can paint any number of cells in
    /// turn, and edit mode versus monitor mode is chosen per call by a flag.
    /// </summary>
    internal sealed class LDE_Draw
    {
        /// <summary>
        /// Shared pens, brushes and fonts used by every method. None of them are disposed here.
        /// Only the pens and paths that a method creates with new are disposed inside that method.
        /// </summary>
        private DrawingCache _DrawingCache;

        /// <summary>
        /// Every drawing method reads its pens, brushes and fonts through this one cache, so
        /// swapping the cache changes the look of all later paints.
        /// </summary>
        public LDE_Draw(DrawingCache Cache)
        {
            _DrawingCache = Cache;
        }

        /// <summary>
        /// Draws a rectangular block stretched over Block.Height cells, then its single out line
        /// below. The line case is chosen in order. If no segment leaves the out anchor, a short
        /// dangling stub is drawn. If the connector is selected in edit mode, the full-length line
        /// uses the selected pen. Otherwise the full-length line uses the pen from
        /// GetBlockTailLinePen. cells is used only to locate the connector index.
        /// </summary>
        public void SquareBlock(Graphics g, Cells cells, Cell targetCell, Selections Selection, SegmentPoint IPL, bool ColorBlocks, bool monitorMode)
        {
            // ourSpan is the count of extra cells below the first, so each extra cell stretches
            // the body and moves the out connector down by CellSize.Height. Note that the
            // rectangle's height is built from BlockRect.Width.
            int ourSpan = (targetCell.Block.Height - 1);

            //Draw the body of the block
            if (ColorBlocks)
            {
                // Fill and outline share one rectangle expression. For example, with Height 3,
                // ourSpan is 2 and the body is BlockRect.Width plus two cell heights tall, so its
                // bottom and the out line both move down two cells.
                g.FillRectangle(_DrawingCache.BlockFillBrush, Rectangle.Ceiling(new RectangleF(
                    DrawingMetrics.BlockRect.Left,
                    DrawingMetrics.BlockRect.Top,
                    DrawingMetrics.BlockRect.Width,
                    DrawingMetrics.BlockRect.Width + (ourSpan * DrawingMetrics.CellSize.Height)
                    )));
            }
            else
            {
                // Without colour the DesignerBrush fills the body instead. The outline drawn next
                // is the same in both cases.
                g.FillRectangle(_DrawingCache.DesignerBrush, Rectangle.Ceiling(new RectangleF(
                    DrawingMetrics.BlockRect.Left,
                    DrawingMetrics.BlockRect.Top,
                    DrawingMetrics.BlockRect.Width,
                    DrawingMetrics.BlockRect.Width + (ourSpan * DrawingMetrics.CellSize.Height)
                    )));
            }
            // The edge is drawn after the fill so the fill cannot cover it. DrawRectangle takes
            // the float values directly, without the Ceiling rounding used for the fill.
            g.DrawRectangle(_DrawingCache.BlockEdgePen, DrawingMetrics.BlockRect.Left,
                DrawingMetrics.BlockRect.Top,
                DrawingMetrics.BlockRect.Width,
                DrawingMetrics.BlockRect.Width + (ourSpan * DrawingMetrics.CellSize.Height)
                );
            // Blocks with no destination draw no out line. A CenterTop source anchor draws none
            // either.
            if (!(targetCell.Block is NoDestinationBlock))
            {
                //Draw the body->due-to connection
                Connection c = targetCell.Block.Connections.Find(Connections.OutConnection);
                if (c.SourceAnchor != Anchors.TopCenter)
                {
                    // ConnectorInx searches segments that start at the OutConnection's own source
                    // anchor. For a tall block using BottomCenter it looks in the block's bottom
                    // cell rather than this one.
                    int connectorInx = ConnectorInx(cells, targetCell, c.SourceAnchor);
                    // -1 means no segment leaves this anchor yet. A short stub is drawn, longer
                    // when the in-process line starts here, so the user can see where to drag
                    // from.
                    if (connectorInx == -1)
                    {
                        //No connection, dangle the line that goes to the connector
                        if (IPL.Address == targetCell.Address)
                        {
                            // The stub is longer by OutConnectorIPLExtension when the in-process
                            // line point IPL has this cell's address. Only the address is
                            // compared, so the anchor of IPL does not matter here.
                            g.DrawLine(_DrawingCache.InProcessLinePen,
                                DrawingMetrics.OutConnectorStart.X,
                                DrawingMetrics.OutConnectorStart.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                                DrawingMetrics.OutConnectorStart.X,
                                DrawingMetrics.OutConnectorStart.Y
                                    + DrawingMetrics.OutConnectorNullConnectionLength
                                    + (ourSpan * DrawingMetrics.CellSize.Height)
                                    + DrawingMetrics.OutConnectorIPLExtension);
                        }
                        else
                        {
                            // An unconnected stub still takes the trace pen, so in monitor mode a
                            // dangling out line shows the block's OutState colour. In edit mode it
                            // is the plain LinePen.
                            Pen p = GetBlockTailLinePen(targetCell.Block.EasyTracState.OutState, monitorMode);
                            g.DrawLine(p,
                                DrawingMetrics.OutConnectorStart.X,
                                DrawingMetrics.OutConnectorStart.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                                DrawingMetrics.OutConnectorStart.X,
                                DrawingMetrics.OutConnectorStart.Y
                                    + DrawingMetrics.OutConnectorNullConnectionLength
                                    + (ourSpan * DrawingMetrics.CellSize.Height)
                                );
                        }
                    }
                    else if (!monitorMode && Selection.ConnectorIDs.Contains(connectorInx))
                    {
                        // IF EDIT MODE AND SELECTED, RED - SELECTED
                        g.DrawLine(_DrawingCache.LinePenSelected,
                            DrawingMetrics.OutConnectorStart.X,
                            DrawingMetrics.OutConnectorStart.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                            DrawingMetrics.OutConnectorStart.X,
                            DrawingMetrics.OutConnectorStart.Y
                                + DrawingMetrics.OutConnectorConnectionLength
                                + (ourSpan * DrawingMetrics.CellSize.Height)
                            );
                    }
                    else
                    {
                        // Connected and not selected in edit mode: the line runs the full
                        // OutConnectorConnectionLength with the out-state pen, which in edit mode
                        // is always LinePen.
                        Pen p = GetBlockTailLinePen(targetCell.Block.EasyTracState.OutState, monitorMode);
                        g.DrawLine(p,
                            DrawingMetrics.OutConnectorStart.X,
                            DrawingMetrics.OutConnectorStart.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                            DrawingMetrics.OutConnectorStart.X,
                            DrawingMetrics.OutConnectorStart.Y
                                + DrawingMetrics.OutConnectorConnectionLength
                                + (ourSpan * DrawingMetrics.CellSize.Height)
                            );
                    }
                }
            }
        }
        /// <summary>
        /// Draws a rounded block with a connector line below it. Outside block-paint mode it also
        /// draws two joins: one from the bottom-centre anchor to the bottom-left anchor, and one
        /// from there to the power rail's bottom point. The out line takes no selection or stub
        /// logic. Its pen depends only on FlowchartState and is the same in edit and monitor mode.
        /// </summary>
        public void EnableBlock(Graphics g, Cells cells, Cell targetCell, Selections selection, bool colorBlocks, bool blockPaintMode)
        {
            // Extra cells below the first. Every bottom coordinate below is shifted by ourSpan
            // cell heights, while the top edge and upper corners stay fixed.
            int ourSpan = (targetCell.Block.Height - 1);

            // High-quality smoothing is used for the rounded outline and turned back to Default
            // before the straight connector lines are drawn.
            g.SmoothingMode = SmoothingMode.HighQuality;
            Pen blockPen = null;
            // In EnableBlock, the connector and the power-rail joins are green only when the
            // flowchart trace state is Always, in every mode.
            Pen connectionPen = (targetCell.Block.EasyTracState.FlowchartState == EasyTracStates.Always) ? _DrawingCache.LDE_PenEasyTracOn : _DrawingCache.LinePen;

            // blockPen is a new Pen built from the same brush used for the fill, so the outline
            // traced with it matches the fill colour exactly. It is disposed further down.
            if (colorBlocks)
            {
                blockPen = new Pen(_DrawingCache.BlockFillBrush);
            }
            else
            {
                blockPen = new Pen(_DrawingCache.DesignerBrush);
            }

            //Some things we'll reuse
            float spanModifier = (ourSpan * DrawingMetrics.CellSize.Height);
            // Only the two lower corner arcs move with the span. Their rectangles are shifted down
            // by spanModifier and reused for both the path and the edge strokes.
            RectangleF lowerRightCorner = new RectangleF(new PointF(
                DrawingMetrics.EnableLowerRightArc.X,
                (DrawingMetrics.EnableLowerRightArc.Y + spanModifier)),
                DrawingMetrics.EnableLowerRightArc.Size);
            RectangleF lowerLeftCorner = new RectangleF(new PointF(
                DrawingMetrics.EnableLowerLeftArc.X,
                (DrawingMetrics.EnableLowerLeftArc.Y + spanModifier)),
                DrawingMetrics.EnableLowerLeftArc.Size);

            // The outline is first drawn with a pen of the fill colour and then filled, so
            // anti-aliased edges are covered. The visible edge is then drawn piece by piece on top
            // with BlockEdgePen, so it is not overpainted by the fill.
            GraphicsPath path = new GraphicsPath();

            //Add the block
            path.AddArc(
                DrawingMetrics.EnableUpperLeftArc,
                DrawingMetrics.EnableUpperLeftStartAngle,
                DrawingMetrics.EnableCornerSweepAngle);
            // The path continues clockwise from the upper-left arc: top edge, upper-right arc,
            // right side down, lower-right arc, bottom edge, lower-left arc and left side up.
            // GraphicsPath joins each piece to the previous one with a straight line, so the
            // figure stays one connected outline for FillPath.
            path.AddLine(
                DrawingMetrics.EnableTopStart,
                new PointF(DrawingMetrics.EnableTopStart.X + DrawingMetrics.EnableInnerWidth, DrawingMetrics.EnableTopStart.Y)
                );

            path.AddArc(
                DrawingMetrics.EnableUpperRightArc,
                DrawingMetrics.EnableUpperRightStartAngle,
                DrawingMetrics.EnableCornerSweepAngle);

            // The right side's length is EnableInnerHeight plus ourSpan cell heights. For example,
            // with one extra cell it grows by exactly one CellSize.Height.
            path.AddLine(
                DrawingMetrics.EnableRightSideTop,
                new PointF(
                    DrawingMetrics.EnableRightSideTop.X,
                    DrawingMetrics.EnableRightSideTop.Y + DrawingMetrics.EnableInnerHeight + spanModifier)
                );

            path.AddArc(
                lowerRightCorner,
                DrawingMetrics.EnableLowerRightStartAngle,
                DrawingMetrics.EnableCornerSweepAngle);

            // The bottom edge is added from right to left so the path runs on from the lower-right
            // arc toward the lower-left one without crossing itself.
            path.AddLine(
                new PointF(DrawingMetrics.EnableBottomLeft.X + DrawingMetrics.EnableInnerWidth,
                    DrawingMetrics.EnableBottomLeft.Y + spanModifier),
                new PointF(DrawingMetrics.EnableBottomLeft.X, DrawingMetrics.EnableBottomLeft.Y + spanModifier)
                );

            path.AddArc(
                lowerLeftCorner,
                DrawingMetrics.EnableLowerLeftStartAngle,
                DrawingMetrics.EnableCornerSweepAngle);

            // The left side is added from bottom to top and ends at EnableLeftSideTop, near where
            // the upper-left arc began, closing the loop.
            path.AddLine(
                new PointF(
                    DrawingMetrics.EnableLeftSideTop.X,
                    DrawingMetrics.EnableLeftSideTop.Y + DrawingMetrics.EnableInnerHeight + spanModifier),
                DrawingMetrics.EnableLeftSideTop
                );

            g.DrawPath(blockPen, path);

            if (colorBlocks)
            {
                g.FillPath(_DrawingCache.BlockFillBrush, path);
            }
            else
            {
                g.FillPath(_DrawingCache.DesignerBrush, path);
            }

            // The temporary pen and path are created per call, so they are disposed here. Cached
            // pens must never be disposed.
            blockPen.Dispose();
            path.Dispose();

            //Reset back to the original pen
            g.DrawArc(_DrawingCache.BlockEdgePen,
                DrawingMetrics.EnableUpperLeftArc,
                DrawingMetrics.EnableUpperLeftStartAngle,
                DrawingMetrics.EnableCornerSweepAngle);

            // The edge strokes repeat the path's pieces one by one with the same coordinates. Any
            // change to the outline shape above must be copied here, or the edge and the fill will
            // no longer line up.
            g.DrawLine(_DrawingCache.BlockEdgePen,
                DrawingMetrics.EnableTopStart,
                new PointF(DrawingMetrics.EnableTopStart.X + DrawingMetrics.EnableInnerWidth, DrawingMetrics.EnableTopStart.Y)
                );

            g.DrawArc(_DrawingCache.BlockEdgePen,
                DrawingMetrics.EnableUpperRightArc,
                DrawingMetrics.EnableUpperRightStartAngle,
                DrawingMetrics.EnableCornerSweepAngle);

            g.DrawLine(_DrawingCache.BlockEdgePen,
                DrawingMetrics.EnableRightSideTop,
                new PointF(
                    DrawingMetrics.EnableRightSideTop.X,
                    DrawingMetrics.EnableRightSideTop.Y + DrawingMetrics.EnableInnerHeight + spanModifier)
                );

            g.DrawArc(_DrawingCache.BlockEdgePen,
                lowerRightCorner,
                DrawingMetrics.EnableLowerRightStartAngle,
                DrawingMetrics.EnableCornerSweepAngle);

            g.DrawLine(_DrawingCache.BlockEdgePen,
                new PointF(DrawingMetrics.EnableBottomLeft.X + DrawingMetrics.EnableInnerWidth,
                    DrawingMetrics.EnableBottomLeft.Y + spanModifier),
                new PointF(DrawingMetrics.EnableBottomLeft.X, DrawingMetrics.EnableBottomLeft.Y + spanModifier)
                );

            g.DrawArc(_DrawingCache.BlockEdgePen,
                lowerLeftCorner,
                DrawingMetrics.EnableLowerLeftStartAngle,
                DrawingMetrics.EnableCornerSweepAngle);

            g.DrawLine(_DrawingCache.BlockEdgePen,
                new PointF(
                    DrawingMetrics.EnableLeftSideTop.X,
                    DrawingMetrics.EnableLeftSideTop.Y + DrawingMetrics.EnableInnerHeight + spanModifier),
                DrawingMetrics.EnableLeftSideTop
                );

            // Straight connector lines are drawn without anti-aliasing so they stay crisp on whole
            // units.
            g.SmoothingMode = SmoothingMode.Default;

            //Draw the body->due-to connection
            g.DrawLine(connectionPen,
                DrawingMetrics.EnableConnectorStart.X,
                DrawingMetrics.EnableConnectorStart.Y + spanModifier,
                DrawingMetrics.EnableConnectorStart.X,
                DrawingMetrics.EnableConnectorStart.Y
                    + DrawingMetrics.EnableConnectorConnectionLength
                    + spanModifier
                );

            // In block-paint mode the joins to the neighbouring anchor and to the power rail are
            // left out, and only the block and its connector are drawn.
            if (!blockPaintMode)
            {
                //Join the 5 & 6 LabeledAnchors
                PointF p6 = DrawingMetrics.AnchorPoints[(int)Anchors.BottomCenter];
                // Each end is moved out by half the pen width so the horizontal join overlaps the
                // verticals it meets without a gap at the corners.
                p6.X += connectionPen.Width / 2.0f;

                PointF p5 = DrawingMetrics.AnchorPoints[(int)Anchors.BottomLeft];
                p5.X -= connectionPen.Width / 2.0f;

                // With the half-width shifts, this join is one pen width longer than the distance
                // between the anchors. For example, a pen 2 wide extends each end by 1.
                g.DrawLine(connectionPen, p6, p5);
                // The second join runs from the unshifted bottom-left anchor down to
                // PowerRail_Bottom with the same connection pen.
                g.DrawLine(connectionPen, DrawingMetrics.AnchorPoints[(int)Anchors.BottomLeft], DrawingMetrics.PowerRail_Bottom);
            }
        }
        /// <summary>
        /// Draws a fixed-size small box. A feed line comes down from the top-centre anchor, a line
        /// leaves the box's right side to the right anchor, and a stub runs 20 units down from its
        /// bottom. It always uses the designer brush and LinePen, whatever the colour, selection,
        /// trace or in-process line arguments.
        /// </summary>
        public void NoOpBlock(Graphics g, Cells cells, Cell targetCell, Selections Selection, SegmentPoint IPL, bool ColorBlocks)
        {
            // NoOpBlock does not use ourSpan or the out connection. The block is drawn at a fixed
            // single-cell size.
            int ourSpan = (targetCell.Block.Height);

            //Draw the body->due-to connection
            Connection c = targetCell.Block.Connections.Find(Connections.OutConnection);

            // The feed runs from the cell's top-centre anchor to the top of NoOpRect at the
            // block's centre X.
            g.DrawLine(_DrawingCache.LinePen,
                DrawingMetrics.AnchorPoints[(int)Anchors.TopCenter],
                new PointF(DrawingMetrics.BlockCenter.X, DrawingMetrics.NoOpRect.Top)
                );

            //Draw the body of the block
            g.FillRectangle(_DrawingCache.DesignerBrush, Rectangle.Ceiling(DrawingMetrics.NoOpRect));

            // Rectangle.Ceiling rounds each of x, y, width and height up to whole units, and the
            // same rounding is applied to both the fill and the edge so they line up.
            g.DrawRectangle(_DrawingCache.BlockEdgePen, Rectangle.Ceiling(DrawingMetrics.NoOpRect));

            // The side exit runs from the box's right edge at the block's centre height out to the
            // cell's right anchor.
            g.DrawLine(_DrawingCache.LinePen,
                new PointF(DrawingMetrics.NoOpRect.Right, DrawingMetrics.BlockCenter.Y),
                DrawingMetrics.AnchorPoints[(int)Anchors.Right]
                );

            // The bottom stub is a fixed 20 units long rather than a DrawingMetrics value, so it
            // does not change when the cell size does.
            g.DrawLine(_DrawingCache.LinePen,
                new PointF(DrawingMetrics.BlockCenter.X, DrawingMetrics.NoOpRect.Bottom),
                new PointF(DrawingMetrics.BlockCenter.X, DrawingMetrics.NoOpRect.Bottom + 20)
                );
        }
        /// <summary>
        /// Draws a two-way decision block. It draws the rounded diamond body stretched by
        /// Block.Height, a bottom branch line with its label left of centre, and a right-side
        /// branch with its label above it. Which connection is drawn at the bottom and which on the
        /// right follows where the Yes connection starts. A loop-back segment in the cell replaces
        /// the right branch with a short fixed line.
        /// </summary>
        public void DiamondBlock(Graphics g, Cells cells, Cell targetCell, Selections selection, SegmentPoint IPL, bool colorBlocks, bool monitorMode)
        {
            g.SmoothingMode = SmoothingMode.HighQuality;
            // ourSpan is a float here so the span offsets stay in float arithmetic. It is cast
            // back to int only for the right branch's half-span shift.
            float ourSpan = (targetCell.Block.Height - 1);
            Pen blockPen = null;

            //Draw the 'body' of the block
            if (colorBlocks)
            {
                blockPen = new Pen(_DrawingCache.BlockFillBrush);
            }
            else
            {
                blockPen = new Pen(_DrawingCache.DesignerBrush);
            }

            // The path traces the outline in this order: right upper face, upper-right corner,
            // right side, lower-right corner, the two bottom faces, lower-left corner, left side,
            // upper-left corner and left upper face. Points at or below the sides' lower ends move
            // down by ourSpan cell heights, while the top faces and upper corners stay fixed.
            GraphicsPath path = new GraphicsPath();

            //Add the block
            path.AddLine(DrawingMetrics.DiamondRightTopSideStart, DrawingMetrics.DiamondRightTopSideEnd);
            path.AddArc(DrawingMetrics.DiamondUpperRightCornerArc,
                DrawingMetrics.DiamondUpperRightCornerStartAngle, DrawingMetrics.DiamondUpperRightCornerSweepAngle);
            path.AddLine(DrawingMetrics.DiamondRightSideStart.X, DrawingMetrics.DiamondRightSideStart.Y,
                DrawingMetrics.DiamondRightSideEnd.X, DrawingMetrics.DiamondRightSideEnd.Y + (ourSpan * DrawingMetrics.CellSize.Height));
            path.AddArc(DrawingMetrics.DiamondLowerRightCornerArc.X,
                DrawingMetrics.DiamondLowerRightCornerArc.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                DrawingMetrics.DiamondLowerRightCornerArc.Width, DrawingMetrics.DiamondLowerRightCornerArc.Height,
                DrawingMetrics.DiamondLowerRightCornerStartAngle, DrawingMetrics.DiamondLowerRightCornerSweepAngle);
            path.AddLine(DrawingMetrics.DiamondRightBottomStart.X, DrawingMetrics.DiamondRightBottomStart.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                DrawingMetrics.DiamondRightBottomEnd.X, DrawingMetrics.DiamondRightBottomEnd.Y + (ourSpan * DrawingMetrics.CellSize.Height));
            path.AddLine(DrawingMetrics.DiamondLeftBottomStart.X, DrawingMetrics.DiamondLeftBottomStart.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                DrawingMetrics.DiamondLeftBottomEnd.X, DrawingMetrics.DiamondLeftBottomEnd.Y + (ourSpan * DrawingMetrics.CellSize.Height));
            path.AddArc(DrawingMetrics.DiamondLowerLeftCornerArc.X,
                DrawingMetrics.DiamondLowerLeftCornerArc.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                DrawingMetrics.DiamondLowerLeftCornerArc.Width, DrawingMetrics.DiamondLowerLeftCornerArc.Height,
                DrawingMetrics.DiamondLowerLeftCornerStartAngle, DrawingMetrics.DiamondLowerLeftCornerSweepAngle);
            path.AddLine(DrawingMetrics.DiamondLeftSideStart.X, DrawingMetrics.DiamondLeftSideStart.Y,
                DrawingMetrics.DiamondLeftSideEnd.X, DrawingMetrics.DiamondLeftSideEnd.Y + (ourSpan * DrawingMetrics.CellSize.Height));
            path.AddArc(DrawingMetrics.DiamondUpperLeftCornerArc, DrawingMetrics.DiamondUpperLeftCornerStartAngle, DrawingMetrics.DiamondUpperLeftCornerSweepAngle);
            path.AddLine(DrawingMetrics.DiamondLeftTopStart, DrawingMetrics.DiamondLeftTopEnd);

            // Stroking with the fill-coloured pen before filling makes the anti-aliased rim of the
            // shape match the fill.
            g.DrawPath(blockPen, path);

            // The temporary pen is disposed right after its one use. The path is kept until the
            // fill below has used it.
            blockPen.Dispose();

            if (colorBlocks)
            {
                g.FillPath(_DrawingCache.BlockFillBrush, path);
            }
            else
            {
                g.FillPath(_DrawingCache.DesignerBrush, path);
            }


            path.Dispose();
            //Draw the 'body' of the block
            g.DrawLine(_DrawingCache.BlockEdgePen, DrawingMetrics.DiamondRightTopSideStart, DrawingMetrics.DiamondRightTopSideEnd);
            // The visible edge is stroked piece by piece with BlockEdgePen using the same
            // coordinates as the path, so it sits on top of the fill. Both lists must be changed
            // together.
            g.DrawArc(_DrawingCache.BlockEdgePen, DrawingMetrics.DiamondUpperRightCornerArc,
                DrawingMetrics.DiamondUpperRightCornerStartAngle, DrawingMetrics.DiamondUpperRightCornerSweepAngle);
            g.DrawLine(_DrawingCache.BlockEdgePen, DrawingMetrics.DiamondRightSideStart.X, DrawingMetrics.DiamondRightSideStart.Y,
                DrawingMetrics.DiamondRightSideEnd.X, DrawingMetrics.DiamondRightSideEnd.Y + (ourSpan * DrawingMetrics.CellSize.Height));
            g.DrawArc(_DrawingCache.BlockEdgePen, DrawingMetrics.DiamondLowerRightCornerArc.X,
                DrawingMetrics.DiamondLowerRightCornerArc.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                DrawingMetrics.DiamondLowerRightCornerArc.Width, DrawingMetrics.DiamondLowerRightCornerArc.Height,
                DrawingMetrics.DiamondLowerRightCornerStartAngle, DrawingMetrics.DiamondLowerRightCornerSweepAngle);
            g.DrawLine(_DrawingCache.BlockEdgePen, DrawingMetrics.DiamondRightBottomStart.X, DrawingMetrics.DiamondRightBottomStart.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                DrawingMetrics.DiamondRightBottomEnd.X, DrawingMetrics.DiamondRightBottomEnd.Y + (ourSpan * DrawingMetrics.CellSize.Height));
            g.DrawLine(_DrawingCache.BlockEdgePen, DrawingMetrics.DiamondLeftBottomStart.X, DrawingMetrics.DiamondLeftBottomStart.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                DrawingMetrics.DiamondLeftBottomEnd.X, DrawingMetrics.DiamondLeftBottomEnd.Y + (ourSpan * DrawingMetrics.CellSize.Height));
            g.DrawArc(_DrawingCache.BlockEdgePen, DrawingMetrics.DiamondLowerLeftCornerArc.X,
                DrawingMetrics.DiamondLowerLeftCornerArc.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                DrawingMetrics.DiamondLowerLeftCornerArc.Width, DrawingMetrics.DiamondLowerLeftCornerArc.Height,
                DrawingMetrics.DiamondLowerLeftCornerStartAngle, DrawingMetrics.DiamondLowerLeftCornerSweepAngle);
            g.DrawLine(_DrawingCache.BlockEdgePen, DrawingMetrics.DiamondLeftSideStart.X, DrawingMetrics.DiamondLeftSideStart.Y,
                DrawingMetrics.DiamondLeftSideEnd.X, DrawingMetrics.DiamondLeftSideEnd.Y + (ourSpan * DrawingMetrics.CellSize.Height));
            g.DrawArc(_DrawingCache.BlockEdgePen, DrawingMetrics.DiamondUpperLeftCornerArc, DrawingMetrics.DiamondUpperLeftCornerStartAngle, DrawingMetrics.DiamondUpperLeftCornerSweepAngle);
            g.DrawLine(_DrawingCache.BlockEdgePen, DrawingMetrics.DiamondLeftTopStart, DrawingMetrics.DiamondLeftTopEnd);

            // The branch lines below are straight and drawn without anti-aliasing.
            g.SmoothingMode = SmoothingMode.Default;

            // One loop-back segment anywhere in the cell is enough to change how the right branch
            // is drawn further down, so the search stops at the first match.
            bool hasLoopBack = false;

            //The 'body->due-to' lines
            foreach (Segment seg in targetCell.Segments)
            {
                if (seg.Type == LineTypes.LoopBack)
                {
                    hasLoopBack = true;
                    break;
                }
            }

            Connection yesConnection = targetCell.Block.Connections.Find(Connections.YesConnection);
            Connection noConnection = targetCell.Block.Connections.Find(Connections.NoConnection);
            // Despite their names, these hold connections. After the choice below, yesSegment is
            // the connection drawn at the bottom and noSegment the one drawn on the right.
            Connection yesSegment;
            Connection noSegment;

            string noLabel;
            string yesLabel;
            EasyTracStates noEStates;
            EasyTracStates yesEStates;

            // Yes and No follow the physical side rather than the logical outcome. If the Yes
            // connection does not leave from LeftTop, the two connections, labels and trace states
            // are swapped, so the bottom line is always labelled and coloured as its real branch.
            if (yesConnection.SourceAnchor == Anchors.TopLeft)
            {
                // With Yes at TopLeft no swap is needed: the bottom line carries Yes with
                // YesState, and the right line carries No with NoState.
                noLabel = Resources.Resources.Label_No;
                yesLabel = Resources.Resources.Label_Yes;
                yesSegment = yesConnection;
                noSegment = noConnection;
                yesEStates = targetCell.Block.EasyTracState.YesState;
                noEStates = targetCell.Block.EasyTracState.NoState;
            }
            else
            {
                // Otherwise the roles swap. The No connection and its trace state drive the bottom
                // line, which is labelled No, and Yes moves to the right side.
                noLabel = Resources.Resources.Label_Yes;
                yesLabel = Resources.Resources.Label_No;
                yesSegment = noConnection;
                noSegment = yesConnection;
                yesEStates = targetCell.Block.EasyTracState.NoState;
                noEStates = targetCell.Block.EasyTracState.YesState;
            }

            PointF connectorStart;
            // The right branch starts at BottomRightConnectorStart when its connection leaves from
            // the bottom-centre anchor, and at RightConnectorStart for any other anchor.
            if (noSegment.SourceAnchor == Anchors.BottomCenter)
            {
                connectorStart = DrawingMetrics.BottomRightConnectorStart;
            }
            else
            {
                connectorStart = DrawingMetrics.RightConnectorStart;
            }
            // The side branch moves down by half the extra span in whole cells, so it stays level
            // with the middle of a tall diamond. For example, span 3 gives one cell.
            connectorStart.Y += ((int)ourSpan / 2) * DrawingMetrics.CellSize.Height;

            // Index of the highest connector leaving the bottom branch's anchor, or -1 if none
            // leaves it. It picks the stub, selected or trace pen exactly as in SquareBlock.
            int connectorInx = ConnectorInx(cells, targetCell, yesSegment.SourceAnchor);
            // When the bottom branch's connection starts at TopCenter, no bottom line is drawn,
            // but the bottom label below is still drawn.
            if (yesSegment.SourceAnchor != Anchors.TopCenter)
            {
                if (connectorInx == -1)
                {
                    //No connection, dangle the line that goes to the connection
                    if (IPL.Address == targetCell.Address)
                    {
                        // The stub is lengthened by OutConnectorIPLExtension when the in-process
                        // line point lies in this cell.
                        g.DrawLine(_DrawingCache.InProcessLinePen,
                            DrawingMetrics.OutConnectorStart.X,
                            DrawingMetrics.OutConnectorStart.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                            DrawingMetrics.OutConnectorStart.X,
                            DrawingMetrics.OutConnectorStart.Y + DrawingMetrics.OutConnectorNullConnectionLength
                                + (ourSpan * DrawingMetrics.CellSize.Height) + DrawingMetrics.OutConnectorIPLExtension);
                    }
                    else
                    {
                        // An unconnected stub in the trace colour of whichever branch is now at
                        // the bottom. After a swap this is the No state.
                        g.DrawLine(GetBlockTailLinePen(yesEStates, monitorMode),
                            DrawingMetrics.OutConnectorStart.X,
                            DrawingMetrics.OutConnectorStart.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                            DrawingMetrics.OutConnectorStart.X,
                            DrawingMetrics.OutConnectorStart.Y + DrawingMetrics.OutConnectorNullConnectionLength
                                + (ourSpan * DrawingMetrics.CellSize.Height));
                    }
                }
                else if (!monitorMode && selection.ConnectorIDs.Contains(connectorInx))
                {
                    //IF EDIT MODE AND SELECTED, RED - SELECTED
                    g.DrawLine(_DrawingCache.LinePenSelected,
                        DrawingMetrics.OutConnectorStart.X,
                        DrawingMetrics.OutConnectorStart.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                        DrawingMetrics.OutConnectorStart.X,
                        DrawingMetrics.OutConnectorStart.Y + DrawingMetrics.OutConnectorConnectionLength
                            + (ourSpan * DrawingMetrics.CellSize.Height));
                }
                else
                {
                    g.DrawLine(GetBlockTailLinePen(yesEStates, monitorMode),
                        DrawingMetrics.OutConnectorStart.X,
                        DrawingMetrics.OutConnectorStart.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                        DrawingMetrics.OutConnectorStart.X,
                        DrawingMetrics.OutConnectorStart.Y + DrawingMetrics.OutConnectorConnectionLength
                            + (ourSpan * DrawingMetrics.CellSize.Height));
                }
            }
            // The bottom label ends 2 units left of the centre line. Its top is the block's bottom
            // minus the edge pen width, moved down by the span. For example, a label 12 wide with
            // centre X 50 starts at X 36.
            g.DrawString(yesLabel,
                _DrawingCache.BlockNumberFont,
                _DrawingCache.BlockTextBrush,
                new PointF(DrawingMetrics.BlockCenter.X - g.MeasureString(yesLabel, _DrawingCache.BlockNumberFont).Width - 2, DrawingMetrics.BlockBottomY - _DrawingCache.BlockEdgePen.Width + (ourSpan * DrawingMetrics.CellSize.Height))
                );
            // Index for the right branch, looked up the same way; -1 means nothing leaves that
            // anchor yet.
            int connectorInx_NO = ConnectorInx(cells, targetCell, noSegment.SourceAnchor);
            // Selection is looked up even when the index is -1, so a stray -1 in ConnectorIDs
            // would mark it selected.
            bool noConnectorSelected = selection.ConnectorIDs.Contains(connectorInx_NO);

            Pen linePenNo;
            //Checking for loopback
            if (hasLoopBack)
            {
                // With a loop-back present, the right line is a fixed RightConnectorLoopBackLength
                // line from RightConnectorStart. It ignores the bottom-anchor choice and the span
                // shift in connectorStart, and uses the selected pen only when selected in edit
                // mode.
                if (!monitorMode && noConnectorSelected)
                {
                    linePenNo = _DrawingCache.LinePenSelected;
                }
                else
                {
                    linePenNo = GetBlockTailLinePen(noEStates, monitorMode);
                }

                g.DrawLine(linePenNo,
                    DrawingMetrics.RightConnectorStart.X,
                    DrawingMetrics.RightConnectorStart.Y,
                    DrawingMetrics.RightConnectorStart.X + DrawingMetrics.RightConnectorLoopBackLength,
                    DrawingMetrics.RightConnectorStart.Y
                    );
            }
            else if (connectorInx_NO == -1)
            {
                // With nothing attached, a short RightConnectorNoConnectionLength stub is drawn
                // with the plain LinePen. It has no trace colour even in monitor mode.
                g.DrawLine(_DrawingCache.LinePen,
                    connectorStart.X,
                    connectorStart.Y,
                    connectorStart.X + DrawingMetrics.RightConnectorNoConnectionLength,
                    connectorStart.Y
                    );
            }
            else if (noConnectorSelected)
            {
                // Selected and connected: here the selected pen is used in both edit and monitor
                // mode, unlike the loop-back case above.
                g.DrawLine(_DrawingCache.LinePenSelected,
                   connectorStart.X,
                   connectorStart.Y,
                   connectorStart.X + DrawingMetrics.RightConnectorConnectionLength,
                   connectorStart.Y
                   );
            }
            else
            {
                // Connected and not selected: the line runs the full
                // RightConnectorConnectionLength in the trace pen of the branch shown on the
                // right.
                g.DrawLine(GetBlockTailLinePen(noEStates, monitorMode),
                    connectorStart.X,
                    connectorStart.Y,
                    connectorStart.X + DrawingMetrics.RightConnectorConnectionLength,
                    connectorStart.Y
                    );
            }
            // The right label starts 2 units right of the branch start. Its top is the line Y
            // minus the measured text height, so it rests just above the line. For example, with
            // the line at Y 60 and text 14 high, the label's top is at 46.
            PointF noLabelLocation = new PointF(connectorStart.X + 2, (connectorStart.Y - g.MeasureString(noLabel, _DrawingCache.BlockNumberFont).Height));
            g.DrawString(noLabel, _DrawingCache.BlockNumberFont, _DrawingCache.BlockTextBrush, noLabelLocation);
        }
        /// <summary>
        /// Draws a single-cell decision diamond whose only real outgoing connection is the out line
        /// at the bottom, labelled Yes. The right side carries a fixed PermanentLoopBackLine shape
        /// ending in a downward cap at the bottom-centre anchor, labelled No and marked with an
        /// upward arrowhead. The body and the bottom-line logic follow DiamondBlock with ourSpan
        /// fixed at zero, and the loop shape uses the block's BlockState trace pen.
        /// </summary>
        public void DiamondBlock_OneDestination(Graphics g, Cells cells, Cell targetCell, Selections selection, SegmentPoint iplStart, bool colorBlocks, bool monitorMode)
        {
            g.SmoothingMode = SmoothingMode.HighQuality;
            // The single-destination diamond is always one cell tall, so the span offsets below
            // are all zero.
            float ourSpan = 0;
            Pen blockPen = null;

            //Draw the 'body' of the block
            if (colorBlocks)
            {
                blockPen = new Pen(_DrawingCache.BlockFillBrush);
            }
            else
            {
                blockPen = new Pen(_DrawingCache.DesignerBrush);
            }

            // Same outline order as in DiamondBlock. With ourSpan at zero, every span term below
            // adds nothing.
            GraphicsPath path = new GraphicsPath();

            //Add the block
            path.AddLine(DrawingMetrics.DiamondRightTopSideStart, DrawingMetrics.DiamondRightTopSideEnd);
            path.AddArc(DrawingMetrics.DiamondUpperRightCornerArc,
                DrawingMetrics.DiamondUpperRightCornerStartAngle, DrawingMetrics.DiamondUpperRightCornerSweepAngle);
            path.AddLine(DrawingMetrics.DiamondRightSideStart.X, DrawingMetrics.DiamondRightSideStart.Y,
                DrawingMetrics.DiamondRightSideEnd.X, DrawingMetrics.DiamondRightSideEnd.Y + (ourSpan * DrawingMetrics.CellSize.Height));
            path.AddArc(DrawingMetrics.DiamondLowerRightCornerArc.X,
                DrawingMetrics.DiamondLowerRightCornerArc.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                DrawingMetrics.DiamondLowerRightCornerArc.Width, DrawingMetrics.DiamondLowerRightCornerArc.Height,
                DrawingMetrics.DiamondLowerRightCornerStartAngle, DrawingMetrics.DiamondLowerRightCornerSweepAngle);
            path.AddLine(DrawingMetrics.DiamondRightBottomStart.X, DrawingMetrics.DiamondRightBottomStart.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                DrawingMetrics.DiamondRightBottomEnd.X, DrawingMetrics.DiamondRightBottomEnd.Y + (ourSpan * DrawingMetrics.CellSize.Height));
            path.AddLine(DrawingMetrics.DiamondLeftBottomStart.X, DrawingMetrics.DiamondLeftBottomStart.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                DrawingMetrics.DiamondLeftBottomEnd.X, DrawingMetrics.DiamondLeftBottomEnd.Y + (ourSpan * DrawingMetrics.CellSize.Height));
            path.AddArc(DrawingMetrics.DiamondLowerLeftCornerArc.X,
                DrawingMetrics.DiamondLowerLeftCornerArc.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                DrawingMetrics.DiamondLowerLeftCornerArc.Width, DrawingMetrics.DiamondLowerLeftCornerArc.Height,
                DrawingMetrics.DiamondLowerLeftCornerStartAngle, DrawingMetrics.DiamondLowerLeftCornerSweepAngle);
            path.AddLine(DrawingMetrics.DiamondLeftSideStart.X, DrawingMetrics.DiamondLeftSideStart.Y,
                DrawingMetrics.DiamondLeftSideEnd.X, DrawingMetrics.DiamondLeftSideEnd.Y + (ourSpan * DrawingMetrics.CellSize.Height));
            path.AddArc(DrawingMetrics.DiamondUpperLeftCornerArc, DrawingMetrics.DiamondUpperLeftCornerStartAngle, DrawingMetrics.DiamondUpperLeftCornerSweepAngle);
            path.AddLine(DrawingMetrics.DiamondLeftTopStart, DrawingMetrics.DiamondLeftTopEnd);

            g.DrawPath(blockPen, path);

            if (colorBlocks)
            {
                g.FillPath(_DrawingCache.BlockFillBrush, path);
            }
            else
            {
                g.FillPath(_DrawingCache.DesignerBrush, path);
            }

            // Here the pen is disposed after the fill. Either order works, since FillPath uses the
            // brush and not the pen.
            blockPen.Dispose();
            path.Dispose();

            //Draw the 'body' of the block
            g.DrawLine(_DrawingCache.BlockEdgePen, DrawingMetrics.DiamondRightTopSideStart, DrawingMetrics.DiamondRightTopSideEnd);
            g.DrawArc(_DrawingCache.BlockEdgePen, DrawingMetrics.DiamondUpperRightCornerArc,
                DrawingMetrics.DiamondUpperRightCornerStartAngle, DrawingMetrics.DiamondUpperRightCornerSweepAngle);
            g.DrawLine(_DrawingCache.BlockEdgePen, DrawingMetrics.DiamondRightSideStart.X, DrawingMetrics.DiamondRightSideStart.Y,
                DrawingMetrics.DiamondRightSideEnd.X, DrawingMetrics.DiamondRightSideEnd.Y + (ourSpan * DrawingMetrics.CellSize.Height));
            g.DrawArc(_DrawingCache.BlockEdgePen, DrawingMetrics.DiamondLowerRightCornerArc.X,
                DrawingMetrics.DiamondLowerRightCornerArc.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                DrawingMetrics.DiamondLowerRightCornerArc.Width, DrawingMetrics.DiamondLowerRightCornerArc.Height,
                DrawingMetrics.DiamondLowerRightCornerStartAngle, DrawingMetrics.DiamondLowerRightCornerSweepAngle);
            g.DrawLine(_DrawingCache.BlockEdgePen, DrawingMetrics.DiamondRightBottomStart.X, DrawingMetrics.DiamondRightBottomStart.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                DrawingMetrics.DiamondRightBottomEnd.X, DrawingMetrics.DiamondRightBottomEnd.Y + (ourSpan * DrawingMetrics.CellSize.Height));
            g.DrawLine(_DrawingCache.BlockEdgePen, DrawingMetrics.DiamondLeftBottomStart.X, DrawingMetrics.DiamondLeftBottomStart.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                DrawingMetrics.DiamondLeftBottomEnd.X, DrawingMetrics.DiamondLeftBottomEnd.Y + (ourSpan * DrawingMetrics.CellSize.Height));
            g.DrawArc(_DrawingCache.BlockEdgePen, DrawingMetrics.DiamondLowerLeftCornerArc.X,
                DrawingMetrics.DiamondLowerLeftCornerArc.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                DrawingMetrics.DiamondLowerLeftCornerArc.Width, DrawingMetrics.DiamondLowerLeftCornerArc.Height,
                DrawingMetrics.DiamondLowerLeftCornerStartAngle, DrawingMetrics.DiamondLowerLeftCornerSweepAngle);
            g.DrawLine(_DrawingCache.BlockEdgePen, DrawingMetrics.DiamondLeftSideStart.X, DrawingMetrics.DiamondLeftSideStart.Y,
                DrawingMetrics.DiamondLeftSideEnd.X, DrawingMetrics.DiamondLeftSideEnd.Y + (ourSpan * DrawingMetrics.CellSize.Height));
            g.DrawArc(_DrawingCache.BlockEdgePen, DrawingMetrics.DiamondUpperLeftCornerArc, DrawingMetrics.DiamondUpperLeftCornerStartAngle, DrawingMetrics.DiamondUpperLeftCornerSweepAngle);
            g.DrawLine(_DrawingCache.BlockEdgePen, DrawingMetrics.DiamondLeftTopStart, DrawingMetrics.DiamondLeftTopEnd);

            g.SmoothingMode = SmoothingMode.Default;

            // The labels are fixed in this block. There is no swap by anchor as in DiamondBlock.
            string noLabel = Resources.Resources.Label_No;
            string yesLabel = Resources.Resources.Label_Yes;
            // The No label position uses RightConnectorStart directly, with no bottom-anchor
            // choice and no span shift.
            PointF noConnectorStart = DrawingMetrics.RightConnectorStart;
            Connection outConnection = targetCell.Block.Connections.Find(Connections.OutConnection);
            // The bottom out line follows the same three-way choice as SquareBlock, keyed on the
            // OutConnection and coloured by OutState.
            int outConnectionId = ConnectorInx(cells, targetCell, outConnection.SourceAnchor);
            if (outConnection.SourceAnchor != Anchors.TopCenter)
            {
                if (outConnectionId == -1)
                {
                    //No connection, dangle the line that goes to the connection
                    if (iplStart.Address == targetCell.Address)
                    {
                        g.DrawLine(_DrawingCache.InProcessLinePen,
                            DrawingMetrics.OutConnectorStart.X,
                            DrawingMetrics.OutConnectorStart.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                            DrawingMetrics.OutConnectorStart.X,
                            DrawingMetrics.OutConnectorStart.Y + DrawingMetrics.OutConnectorNullConnectionLength
                                + (ourSpan * DrawingMetrics.CellSize.Height) + DrawingMetrics.OutConnectorIPLExtension);
                    }
                    else
                    {
                        Pen p = GetBlockTailLinePen(targetCell.Block.EasyTracState.OutState, monitorMode);
                        g.DrawLine(p,
                            DrawingMetrics.OutConnectorStart.X,
                            DrawingMetrics.OutConnectorStart.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                            DrawingMetrics.OutConnectorStart.X,
                            DrawingMetrics.OutConnectorStart.Y + DrawingMetrics.OutConnectorNullConnectionLength
                                + (ourSpan * DrawingMetrics.CellSize.Height));
                    }
                }
                else if (!monitorMode && selection.ConnectorIDs.Contains(outConnectionId))
                {
                    //IF EDIT MODE AND SELECTED, RED - SELECTED
                    g.DrawLine(_DrawingCache.LinePenSelected,
                        DrawingMetrics.OutConnectorStart.X,
                        DrawingMetrics.OutConnectorStart.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                        DrawingMetrics.OutConnectorStart.X,
                        DrawingMetrics.OutConnectorStart.Y + DrawingMetrics.OutConnectorConnectionLength
                            + (ourSpan * DrawingMetrics.CellSize.Height));
                }
                else
                {
                    Pen p = GetBlockTailLinePen(targetCell.Block.EasyTracState.OutState, monitorMode);
                    g.DrawLine(p,
                        DrawingMetrics.OutConnectorStart.X,
                        DrawingMetrics.OutConnectorStart.Y + (ourSpan * DrawingMetrics.CellSize.Height),
                        DrawingMetrics.OutConnectorStart.X,
                        DrawingMetrics.OutConnectorStart.Y + DrawingMetrics.OutConnectorConnectionLength
                            + (ourSpan * DrawingMetrics.CellSize.Height));
                }
            }
            // The Yes label is placed at the bottom as in DiamondBlock. With ourSpan at zero it is
            // not shifted.
            g.DrawString(yesLabel,
                _DrawingCache.BlockNumberFont,
                _DrawingCache.BlockTextBrush,
                new PointF(DrawingMetrics.BlockCenter.X - g.MeasureString(yesLabel, _DrawingCache.BlockNumberFont).Width - 2, DrawingMetrics.BlockBottomY - _DrawingCache.BlockEdgePen.Width + (ourSpan * DrawingMetrics.CellSize.Height))
                );


            bool isSelected = selection.HasBlock(targetCell.Block.Address);
            Pen linePen = null;
            // The pen picked here by selection and colour is always replaced on the next statement
            // by the block's trace pen, so it has no effect.
            if (!monitorMode && isSelected)
            {
                linePen = _DrawingCache.LinePenSelected;
            }
            else if (colorBlocks)
            {
                linePen = _DrawingCache.DoLoopLinePen;
            }
            else
            {
                linePen = _DrawingCache.LinePen;
            }


            //Checking for loopback
            linePen = GetBlockTailLinePen(targetCell.Block.EasyTracState.BlockState, monitorMode);
            // Each LineF in the fixed loop-back shape is drawn as its own straight line with the
            // BlockState trace pen.
            foreach (DrawingMetrics.LineF line in DrawingMetrics.PermanentLoopBackLine)
            {
                g.DrawLine(linePen, line.Start, line.End);
            }

            // The cap is filled with LineBrush whatever the trace state, and only its outline
            // takes linePen. Selected is passed as false, so the outline never uses the selected
            // pen here.
            Brush lineBrush = _DrawingCache.LineBrush;
            DrawPermanentLineEnd(g, Directions.Down,
                DrawingMetrics.AnchorPoints[(int)Anchors.BottomCenter], linePen, lineBrush, false, monitorMode);

            // Same placement rule as DiamondBlock's right label, but fixed at RightConnectorStart.
            PointF noLabelLocation = new PointF(noConnectorStart.X + 2, (noConnectorStart.Y - g.MeasureString(noLabel, _DrawingCache.BlockNumberFont).Height));
            g.DrawString(noLabel, _DrawingCache.BlockNumberFont, _DrawingCache.BlockTextBrush, noLabelLocation);

            // The loop arrow is placed at hard-coded cell coordinates and is not derived from
            // DrawingMetrics.
            PointF trueLoopArrow = new PointF(0, 0);
            trueLoopArrow.X = 317;
            trueLoopArrow.Y = 85 - DrawingMetrics.ArrowOffsetY / 2;
            // Two strokes from the apex, down-left and down-right by ArrowOffsetX and
            // ArrowOffsetY, form an upward-pointing head. Raising the apex by half of ArrowOffsetY
            // centres the head vertically on Y 85.
            g.DrawLine(linePen,
                trueLoopArrow.X,
                trueLoopArrow.Y,
                trueLoopArrow.X - DrawingMetrics.ArrowOffsetX,
                trueLoopArrow.Y + DrawingMetrics.ArrowOffsetY);
            g.DrawLine(linePen,
                trueLoopArrow.X,
                trueLoopArrow.Y,
                trueLoopArrow.X + DrawingMetrics.ArrowOffsetX,
                trueLoopArrow.Y + DrawingMetrics.ArrowOffsetY);
        }
        /// <summary>
        /// Draws a rung cell with no element as a plain horizontal wire. The left and right end
        /// points use the same tests as Contact, so an empty cell meets neighbouring wires and
        /// verticals at the same points.
        /// </summary>
        public void NoOpRung(Graphics g, Cells cells, Cell targetCell, Selections Selection, SegmentPoint IPL, bool ColorBlocks)
        {
            BlockBase _BlockRef = targetCell.Block;
            Rung _Rung = _BlockRef.Rung;

            g.SmoothingMode = SmoothingMode.HighQuality;

            // A left stub from the element edge is used except in column 0 or where a left
            // ascending vertical joins; there the line runs to the cell's left anchor instead.
            bool LeftConnectorFlag = (_BlockRef.Col != 0 && !targetCell.HasVertical(RungVerticals.LeftAscending));
            PointF LeftConnectorLocation = LeftConnectorFlag ? DrawingMetrics.RungElement_Left : DrawingMetrics.AnchorPoints[(int)Anchors.Left];
            // The line stops at the element's right edge on the rung's first row or when the
            // destination is directly to the right. Otherwise it runs to the right anchor to meet
            // a vertical.
            bool RightConnectorFlag = (_BlockRef.Row == _Rung.FirstRow || _Rung.IsDestDirectlyRight(_BlockRef));
            PointF RightConnectorLocation = RightConnectorFlag ? DrawingMetrics.RungElement_Right : DrawingMetrics.AnchorPoints[(int)Anchors.Right];
            // The wire always uses LDE_LinePen, with no trace or selection pen, so this method
            // does not light it in monitor mode.
            g.DrawLine(_DrawingCache.LDE_LinePen,
                LeftConnectorLocation, RightConnectorLocation);
            return;
        }
        /// <summary>
        /// Draws a ladder contact: two wire stubs to the contact's edges, two vertical plates, then
        /// a symbol chosen by block type. A Decision block with a non-empty expression gets a
        /// symbol from its first item's condition: nothing extra, a normally-closed slash, or a
        /// rising or falling edge. A Compare block shows its operator text centred or stacked
        /// between the plates.
        /// </summary>
        public void Contact(Graphics g, Cells cells, Cell targetCell, Selections selection, SegmentPoint IPL, bool ColorBlocks, bool monitorMode)
        {
            BlockBase _BlockRef = targetCell.Block;
            Rung _Rung = _BlockRef.Rung;

            g.SmoothingMode = SmoothingMode.HighQuality;

            PointF _Location;
            // Same left end test as NoOpRung. The wire then stops at ContactRect's left edge at
            // the element's Y instead of running across the cell.
            bool _LeftFlag = (_BlockRef.Col != 0 && !targetCell.HasVertical(RungVerticals.LeftAscending));
            _Location = _LeftFlag ? DrawingMetrics.RungElement_Left : DrawingMetrics.AnchorPoints[(int)Anchors.Left];

            g.DrawLine(_DrawingCache.LDE_LinePen, _Location,
                new PointF(DrawingMetrics.ContactRect.Left, DrawingMetrics.RungElement_Left.Y));

            // Same right end test as NoOpRung. The wire runs back from the chosen point to
            // ContactRect's right edge.
            bool _RightFlag = (_BlockRef.Row == _Rung.FirstRow || _Rung.IsDestDirectlyRight(_BlockRef));
            _Location = _RightFlag ? DrawingMetrics.RungElement_Right : DrawingMetrics.AnchorPoints[(int)Anchors.Right];
            g.DrawLine(_DrawingCache.LDE_LinePen, _Location,
                new PointF(DrawingMetrics.ContactRect.Right, DrawingMetrics.RungElement_Left.Y));


            //Draw Body and Edges
            g.DrawLine(_DrawingCache.LDE_ElementPen,
                new PointF(DrawingMetrics.ContactRect.Left, DrawingMetrics.ContactRect.Top),
                new PointF(DrawingMetrics.ContactRect.Left, DrawingMetrics.ContactRect.Bottom));
            // The second plate. The space between the two plates holds the symbol or the operator
            // text.
            g.DrawLine(_DrawingCache.LDE_ElementPen,
                new PointF(DrawingMetrics.ContactRect.Right, DrawingMetrics.ContactRect.Top),
                new PointF(DrawingMetrics.ContactRect.Right, DrawingMetrics.ContactRect.Bottom));

            // Monitor mode forces the compact "selected" edge symbols. In edit mode they depend on
            // selection, and the null checks only guard that lookup.
            bool selected = monitorMode;
            if ((!selected) && ((selection != null) && (targetCell != null)))
            {
                selected = selection.HasBlock(targetCell.Address);
            }

            // A Decision block with an empty expression draws only the plates and wires. It skips
            // the return below and reaches the method's end.
            if (targetCell.Block.Type == BlockTypes.Decision)
            {
                DecisionExpression _Expression = (DecisionExpression)targetCell.Block.Expression;
                if (!_Expression.IsEmpty())
                {
                    // top and bottom lie 15 units inside the contact's top and bottom on its
                    // centre line. width and height size the edge arrowhead: 10 by 15 in the full
                    // form, and 1.5 by 2 in the compact form.
                    const float vert = 15;
                    PointF top = new PointF(DrawingMetrics.ContactRect.Left + DrawingMetrics.ContactRect.Width / 2, DrawingMetrics.ContactRect.Top + vert);
                    PointF bottom = new PointF(DrawingMetrics.ContactRect.Left + DrawingMetrics.ContactRect.Width / 2, DrawingMetrics.ContactRect.Bottom - vert);
                    float width = selected ? 1.5f : 10f;
                    float height = selected ? 2 : 15;

                    // Only the first decision item picks the symbol. True draws a plain contact
                    // and returns.
                    switch (_Expression.DecisionItems[0].Condition)
                    {
                        // ON is the plain normally-open contact, so the plates alone are the
                        // symbol.
                        case DecisionItem.TestCondition.ON:
                            {
                                return;
                            }
                        // OFF and EnableOFF both add the normally-closed slash from
                        // Contact_NC_Start to Contact_NC_End.
                        case DecisionItem.TestCondition.OFF:
                        case DecisionItem.TestCondition.EnableOFF:
                            {
                                g.DrawLine(_DrawingCache.LDE_ElementPen,
                                    DrawingMetrics.Contact_NC_Start,
                                    DrawingMetrics.Contact_NC_End);
                            }
                            break;
                        case DecisionItem.TestCondition.RISING:
                            {
                                // Compact rising form: a vertical from 7 units below top down to
                                // bottom, with a small closed triangle on top. For example, with
                                // top at Y 20 the peak is at Y 27 and the base corners at Y 29,
                                // 1.5 to either side.
                                if (selected)
                                {
                                    PointF peak = top;
                                    peak.Y += 7;
                                    PointF peakLeft = peak + new SizeF(-width, height);
                                    PointF peakRight = peak + new SizeF(width, height);

                                    g.DrawLine(_DrawingCache.LDE_ElementPen, peak, bottom);
                                    GraphicsPath edge = new GraphicsPath();
                                    edge.StartFigure();
                                    edge.AddLine(peak, peakLeft);
                                    edge.AddLine(peakLeft, peakRight);
                                    edge.AddLine(peakRight, peak);
                                    edge.CloseFigure();
                                    g.DrawPath(_DrawingCache.LDE_ElementPen, edge);
                                    edge.Dispose();
                                }
                                else
                                {
                                    // Full rising form: a vertical with an open arrowhead at top,
                                    // its two arms reaching 10 out and 15 down from top.
                                    g.DrawLine(_DrawingCache.LDE_ElementPen, top, bottom);
                                    g.DrawLine(_DrawingCache.LDE_ElementPen,
                                        top + new SizeF(-width, height),
                                        top);
                                    g.DrawLine(_DrawingCache.LDE_ElementPen,
                                        top + new SizeF(width, height),
                                        top);
                                }
                            }
                            break;
                        case DecisionItem.TestCondition.FALLING:
                            {
                                // The compact falling form mirrors the rising one: the triangle's
                                // point sits 7 units above bottom and its base is above it, so it
                                // points down.
                                if (selected)
                                {
                                    PointF valley = bottom;
                                    valley.Y -= 7;
                                    PointF valleyLeft = valley + new SizeF(-width, -height);
                                    PointF valleyRight = valley + new SizeF(width, -height);

                                    g.DrawLine(_DrawingCache.LDE_ElementPen, top, valley);
                                    GraphicsPath edge = new GraphicsPath();
                                    edge.StartFigure();
                                    edge.AddLine(valley, valleyLeft);
                                    edge.AddLine(valleyLeft, valleyRight);
                                    edge.AddLine(valleyRight, valley);
                                    edge.CloseFigure();
                                    g.DrawPath(_DrawingCache.LDE_ElementPen, edge);
                                    edge.Dispose();

                                }
                                else
                                {
                                    // Full falling form: a vertical with an open arrowhead at
                                    // bottom, arms 10 out and 15 up.
                                    g.DrawLine(_DrawingCache.LDE_ElementPen, top, bottom);
                                    g.DrawLine(_DrawingCache.LDE_ElementPen,
                                        bottom + new SizeF(-width, -height),
                                        bottom);
                                    g.DrawLine(_DrawingCache.LDE_ElementPen,
                                         bottom + new SizeF(width, -height),
                                         bottom);
                                }
                            }
                            break;
                    }

                    // Every non-empty IF contact returns here. An empty one falls through and
                    // draws nothing more.
                    return;
                }
            }
            else if (targetCell.Block.Type == BlockTypes.Compare)
            {
                // Compare: an empty expression shows a question mark in place of the operator.
                CompareExpression _Expression = (CompareExpression)targetCell.Block.Expression;
                //Draw Name
                string _Operator = _Expression.IsEmpty() ? "?" : _Expression.Operator.DisplayText;
                // One-character operators are centred. Two-character operators are stacked, first
                // above and second below the centre, 4 units apart. Longer text is not drawn.
                if (_Operator.Length == 1)
                {
                    // A single character is centred on Contact_Center. For example, text 8 by 12
                    // with centre (40, 30) is drawn from (36, 24).
                    SizeF _Size = g.MeasureString(_Operator, _DrawingCache.LDE_DataItemFont);
                    PointF _Point = DrawingMetrics.Contact_Center;
                    PointF _DrawHere = new PointF(
                        _Point.X - _Size.Width / 2,
                        DrawingMetrics.Contact_Center.Y - _Size.Height / 2);
                   

                    g.DrawString(_Operator,
                        _DrawingCache.LDE_DataItemFont,
                        _DrawingCache.BlockTextBrush,
                        _DrawHere);
                
                }
                else if (_Operator.Length == 2)
                {                    
                    // With two characters, the first is drawn with its bottom 4 units above the
                    // centre and the second with its top 4 units below. Each is centred on its own
                    // measured width.
                    SizeF _Size = g.MeasureString(_Operator.Substring(0,1), _DrawingCache.LDE_DataItemFont);
                    PointF _Point = DrawingMetrics.Contact_Center;
                    PointF _DrawHere = new PointF(
                        _Point.X - _Size.Width / 2,
                        DrawingMetrics.Contact_Center.Y - _Size.Height-4);
                    g.DrawString(_Operator.Substring(0, 1),
                    _DrawingCache.LDE_DataItemFont,
                    _DrawingCache.BlockTextBrush,
                    _DrawHere);

                    // The second character is measured again because its width can differ from the
                    // first's.
                    _Size = g.MeasureString(_Operator.Substring(1, 1), _DrawingCache.LDE_DataItemFont);
                    _Point = DrawingMetrics.Contact_Center;
                    _DrawHere = new PointF(
                        _Point.X - _Size.Width / 2,
                        DrawingMetrics.Contact_Center.Y + 4);
                    g.DrawString(_Operator.Substring(1, 1),
                    _DrawingCache.LDE_DataItemFont,
                    _DrawingCache.BlockTextBrush,
                    _DrawHere);


                }
            }
        }
        /// <summary>
        /// Draws a round output coil: wire stubs to the coil rectangle, two bracket arcs, an
        /// optional centred letter taken from the first control item, and a normally-closed slash
        /// when that item's action is Restart. An empty expression draws only the wires and
        /// brackets.
        /// </summary>
        public void Coil(Graphics g, Cells cells, Cell targetCell, Selections selection, SegmentPoint IPL, bool colorBlocks)
        {
            g.SmoothingMode = SmoothingMode.HighQuality;

            // The left wire starts at the cell's left anchor when a left ascending vertical meets
            // here, otherwise at the element's left point. Unlike Contact there is no column-0
            // test, and the right wire always ends at RungElement_Right.
            if (targetCell.HasVertical(RungVerticals.LeftAscending))
            {
                g.DrawLine(_DrawingCache.LDE_LinePen,
                    DrawingMetrics.AnchorPoints[(int)Anchors.Left],
                    new PointF(DrawingMetrics.CoilRect.Left, DrawingMetrics.RungElement_Left.Y));
            }
            else
            {
                g.DrawLine(_DrawingCache.LDE_LinePen,
                    DrawingMetrics.RungElement_Left,
                    new PointF(DrawingMetrics.CoilRect.Left, DrawingMetrics.RungElement_Left.Y));
            }
            g.DrawLine(_DrawingCache.LDE_LinePen, new PointF(DrawingMetrics.CoilRect.Right, DrawingMetrics.RungElement_Left.Y),
                DrawingMetrics.RungElement_Right);
            // Two symmetric arcs centred at 0° and 180° form the coil's brackets. A sweep below
            // 180 leaves gaps at top and bottom.
            g.DrawArc(_DrawingCache.LDE_ElementPen, DrawingMetrics.CoilRect, (-DrawingMetrics.Coil_SweepAngle / 2), DrawingMetrics.Coil_SweepAngle);
            // The second arc is the first turned by 180°. For example, a sweep of 120 gives one
            // arc from -60° to 60° and the other from -240° to -120°.
            g.DrawArc(_DrawingCache.LDE_ElementPen, DrawingMetrics.CoilRect, ((-180) - (DrawingMetrics.Coil_SweepAngle / 2)), DrawingMetrics.Coil_SweepAngle);
            // An empty name means no letter is drawn. Only DIFLAG, DIOUTPUT and DICOUNTER operands
            // can set one.
            string _Name = string.Empty;

            ControlExpression _Expression = (ControlExpression)targetCell.Block.Expression;
            if (!_Expression.IsEmpty())
            {
                // The letter follows the first control item: S or R for state or bool-table
                // operands, and C for a counter preset or T otherwise. Other types draw no letter.
                switch (_Expression.ControlItems[0].Operand.DiType)
                {
                    // Flags and outputs get S only for LDE_Set and R only for Reset. Any other
                    // action leaves the name empty.
                    case DITypes.DIFLAG:
                    case DITypes.DIOUTPUT:
                        {
                            //Set Name
                            if (_Expression.ControlItems[0].Action == ControlItem.ActionTypes.LDE_Set)
                            {
                                _Name = "S";
                            }
                            else if (_Expression.ControlItems[0].Action == ControlItem.ActionTypes.Reset)
                            {
                                _Name = "R";
                            }
                        }
                        break;
                    case DITypes.DICOUNTER:
                        {
                            // Counter-type operands split on sub-type: Counter gives C, and any
                            // other sub-type gives T.
                            if (_Expression.ControlItems[0].Operand.DiSubType == DISubTypes.Counter)
                            {
                                _Name = "C";
                            }
                            else
                            {
                                _Name = "T";
                            }
                        }
                        break;
                }

                //Draw Name
                if (_Name.Length > 0)
                {
                    // The letter is centred on Contact_Center by half its measured size, the same
                    // way a contact's one-character operator is.
                    SizeF _Size = g.MeasureString(_Name, _DrawingCache.LDE_DataItemFont);
                    PointF _Point = DrawingMetrics.Contact_Center;

                    PointF _DrawHere = new PointF(_Point.X - _Size.Width / 2, DrawingMetrics.Contact_Center.Y - _Size.Height / 2);

                    g.DrawString(_Name,
                        _DrawingCache.LDE_DataItemFont,
                        _DrawingCache.BlockTextBrush,
                        _DrawHere);
                }
                //Draw the virtical if its a NO
                if (!_Expression.IsEmpty())
                {
                    // ResetThenCount adds the normally-closed stroke across the coil.
                    if (_Expression.ControlItems[0].Action == ControlItem.ActionTypes.Restart)
                    {
                        // The slash uses the same end points as a contact's normally-closed
                        // stroke, so it crosses the coil in the same place.
                        g.DrawLine(_DrawingCache.LDE_ElementPen,
                            DrawingMetrics.Contact_NC_Start,
                            DrawingMetrics.Contact_NC_End);
                    }
                }
            }
        }
        /// <summary>
        /// Writes the math operator's name centred in the contact area in the tag-name font.
        /// Operator types other than the five listed fall back to the generic Math_Name. It draws
        /// text only, so the caller draws the box and wires first, as SquareCoil does.
        /// </summary>
        public void MathCoil(Graphics g, Cell targetCell)
        {
            // This assumes the block holds a MathExpression. A different expression makes the cast
            // null and the Operator access fails.
            MathExpression _MathExp = targetCell.Block.Expression as MathExpression;
            //Draw Name
            RectangleF _ContactRect = DrawingMetrics.ContactRect;
            PointF _Location = new PointF(_ContactRect.Left + DrawingMetrics.ContactRect.Width / 2, DrawingMetrics.ContactRect.Top + DrawingMetrics.ContactRect.Height / 2);
            Font _Font = _DrawingCache.LDE_TagNameFont;
            StringBuilder _MathOpName = new StringBuilder();
            switch (_MathExp.Operator.Type)
            {
                case MathOperator.OpTypes.Plus:
                    {
                        _MathOpName.Append(Resources.Resources.MathOp_Add);
                    }
                    break;
                case MathOperator.OpTypes.Minus:
                    {
                        _MathOpName.Append(Resources.Resources.MathOp_Subtract);
                    }
                    break;
                case MathOperator.OpTypes.Multiply:
                    {
                        _MathOpName.Append(Resources.Resources.MathOp_Multiply);
                    }
                    break;
                case MathOperator.OpTypes.Divide:
                    {
                        _MathOpName.Append(Resources.Resources.MathOp_Divide);
                    }
                    break;
                case MathOperator.OpTypes.Modulus:
                    {
                        _MathOpName.Append(Resources.Resources.MathOp_Module_Abbrev);
                    }
                    break;
                // Any other operator type shows the generic math name instead of an operator name.
                default:
                    {
                        _MathOpName.Append(Resources.Resources.Math_Name);
                    }
                    break;
            }
            string _DrawName = _MathOpName.ToString();
            SizeF _Size = g.MeasureString(_DrawName, _Font);
            PointF _Point = DrawingMetrics.Contact_Center;
            // The text is centred on Contact_Center by half its measured width and height.
            PointF _DrawHere = new PointF(_Point.X - _Size.Width / 2, DrawingMetrics.Contact_Center.Y - _Size.Height / 2);

            g.DrawString(_DrawName,
                _Font,
                _DrawingCache.BlockTextBrush,
                _DrawHere);
        }
        /// <summary>
        /// Draws a box-shaped coil with wire stubs, then fills in its content by block type. A
        /// Message block gets the message name, a Math block gets its operator through MathCoil,
        /// and a Compare block gets a downward arrow. Any other block type gets an empty box.
        /// </summary>
        public void SquareCoil(Graphics g, Cells cells, Cell targetCell)
        {
            g.SmoothingMode = SmoothingMode.HighQuality;

            // Same left wire rule as Coil: start at the left anchor only when a left ascending
            // vertical meets here.
            if (targetCell.HasVertical(RungVerticals.LeftAscending))
            {
                g.DrawLine(_DrawingCache.LDE_LinePen,
                    DrawingMetrics.AnchorPoints[(int)Anchors.Left],
                    new PointF(DrawingMetrics.SquareCoilRect.Left, DrawingMetrics.RungElement_Left.Y));
            }
            else
            {
                g.DrawLine(_DrawingCache.LDE_LinePen,
                    DrawingMetrics.RungElement_Left,
                    new PointF(DrawingMetrics.SquareCoilRect.Left, DrawingMetrics.RungElement_Left.Y));
            }
            g.DrawLine(_DrawingCache.LDE_LinePen, new PointF(DrawingMetrics.SquareCoilRect.Right, DrawingMetrics.RungElement_Left.Y),
                DrawingMetrics.RungElement_Right);
            // The box is only outlined, not filled, so the content drawn after it sits on the
            // background.
            g.DrawRectangle(_DrawingCache.LDE_ElementPen,
                DrawingMetrics.SquareCoilRect.Left,
                DrawingMetrics.SquareCoilRect.Top,
                DrawingMetrics.SquareCoilRect.Width,
                DrawingMetrics.SquareCoilRect.Height
                );

            switch (targetCell.Block.Type)
            {
                case BlockTypes.Message:
                    {
                        // The message name is a fixed resource string. It is not taken from the
                        // block's expression.
                        string _Name = Resources.Resources.BlockName_Message;

                        //Draw Name
                        SizeF _Size = g.MeasureString(_Name, _DrawingCache.LDE_TagNameFont);
                        PointF _Point = DrawingMetrics.Contact_Center;
                        PointF _DrawHere = new PointF(_Point.X - _Size.Width / 2, DrawingMetrics.Contact_Center.Y - _Size.Height / 2);

                        g.DrawString(_Name, _DrawingCache.LDE_TagNameFont,
                            _DrawingCache.BlockTextBrush,
                            _DrawHere);
                    }
                    break;
                case BlockTypes.Math:
                    {
                        MathCoil(g, targetCell);
                    }
                    break;
                case BlockTypes.Compare:
                    {
                        // Compare draws the full-size downward arrow from Contact's falling form:
                        // a vertical between points 15 inside ContactRect, with arms 10 wide and
                        // 15 high meeting at the bottom.
                        float vert = 15;
                        PointF top = new PointF(DrawingMetrics.ContactRect.Left + DrawingMetrics.ContactRect.Width / 2, DrawingMetrics.ContactRect.Top + vert);
                        PointF bottom = new PointF(DrawingMetrics.ContactRect.Left + DrawingMetrics.ContactRect.Width / 2, DrawingMetrics.ContactRect.Bottom - vert);
                        float width = 10;
                        float height = 15;
                        // A temporary pen of the element colour at the normal pen width is created
                        // here, so it is disposed after use.
                        Pen pen = new Pen(_DrawingCache.LDE_ElementPen.Color, _DrawingCache.LDE_PenNormal.Width);

                        g.DrawLine(pen, top, bottom);
                        g.DrawLine(pen,
                            bottom + new SizeF(-width, -height),
                            bottom);
                        g.DrawLine(pen,
                            bottom + new SizeF(width, -height),
                            bottom);

                        pen.Dispose();
                    }
                    break;
            }
        }
        /// <summary>
        /// Draws a rung cell's vertical wires on its left and right edges. Each runs from the side
        /// anchor to the cell's top or bottom point: descending verticals end at the VerticalBot
        /// points and ascending ones at the VerticalTop points. Each direction has its own trace
        /// flag that switches it to the trace-on pen, and GetVerticalEndPoint pushes the anchor end
        /// by half a pen width so thick lines overlap the joint.
        /// </summary>
        public void Verticals(Graphics g, Cells cells, Cell targetCell, Selections selection, bool colorBlocks)
        {
            // Left verticals are never drawn in column 0, since that edge is the power rail.
            if (targetCell.Col > 0)
            {
                // A cell can hold both a descending and an ascending vertical on the same side,
                // and both are drawn.
                if (targetCell.HasVertical(RungVerticals.LeftDescending))
                {
                    Pen verticalPen;
                    Directions extendDirection;
                    // A descending vertical in trace mode extends upward past the anchor. If the
                    // block is not trace-on and nothing ascends on the left, the stub to the
                    // element is also drawn green so the lit path stays joined.
                    if (targetCell.HasVertical(RungVerticals.EztLeftDescending))
                    {
                        verticalPen = _DrawingCache.LDE_PenEasyTracOn;
                        extendDirection = Directions.Up;

                        // The extra lit stub needs a block to read LDEState from. A cell without a
                        // block skips it.
                        if (targetCell.Block != null)
                        {
                            if (!targetCell.Block.EasyTracState.LDEState)
                            {
                                if (!targetCell.HasVertical(RungVerticals.LeftAscending))
                                {
                                    g.DrawLine(verticalPen,
                                        DrawingMetrics.RungElement_Left,
                                        DrawingMetrics.AnchorPoints[(int)Anchors.Left]);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A plain descending vertical pushes its anchor end down by half the pen
                        // width instead of up.
                        verticalPen = _DrawingCache.LDE_LinePen;
                        extendDirection = Directions.Down;
                    }
                    g.DrawLine(verticalPen,
                        GetVerticalEndPoint(
                            verticalPen, DrawingMetrics.AnchorPoints[(int)Anchors.Left], extendDirection),
                        DrawingMetrics.Rung_LeftVerticalBot);
                }
                if (targetCell.HasVertical(RungVerticals.LeftAscending))
                {
                    // An ascending vertical is lit only by its own trace flag. It always extends
                    // its anchor end downward past the joint by half the pen width.
                    Pen verticalPen = ((targetCell.HasVertical(RungVerticals.EztLeftAscending)) ?
                        _DrawingCache.LDE_PenEasyTracOn :
                        _DrawingCache.LDE_LinePen);

                    g.DrawLine(verticalPen,
                        GetVerticalEndPoint(
                            verticalPen, DrawingMetrics.AnchorPoints[(int)Anchors.Left], Directions.Down),
                        DrawingMetrics.Rung_LeftVerticalTop);

                }
            }
            // Right-side verticals are drawn in every column, including column 0.
            if (targetCell.HasVertical(RungVerticals.RightDescending))
            {
                Pen verticalPen;
                Directions extendDirection;
                if (targetCell.HasVertical(RungVerticals.EztRightDescending))
                {
                    verticalPen = _DrawingCache.LDE_PenEasyTracOn;
                    extendDirection = Directions.Up;
                    if (targetCell.Block != null)
                    {
                        if (!targetCell.Block.EasyTracState.LDEState)
                        {
                            if (!targetCell.HasVertical(RungVerticals.RightAscending))
                            {
                                // The lit stub on the right runs from the right anchor to the
                                // element's right point, mirroring the left side.
                                g.DrawLine(verticalPen,
                                    DrawingMetrics.AnchorPoints[(int)Anchors.Right],
                                    DrawingMetrics.RungElement_Right);
                            }
                        }
                    }
                }
                else
                {
                    verticalPen = _DrawingCache.LDE_LinePen;
                    extendDirection = Directions.Down;
                }
                g.DrawLine(verticalPen,
                    GetVerticalEndPoint(
                        verticalPen, DrawingMetrics.AnchorPoints[(int)Anchors.Right], extendDirection),
                    DrawingMetrics.Rung_RightVerticalBot);
            }
            if (targetCell.HasVertical(RungVerticals.RightAscending))
            {
                Pen verticalPen = ((targetCell.HasVertical(RungVerticals.EztRightAscending)) ?
                    _DrawingCache.LDE_PenEasyTracOn :
                    _DrawingCache.LDE_LinePen);

                g.DrawLine(verticalPen,
                    GetVerticalEndPoint(
                        verticalPen, DrawingMetrics.AnchorPoints[(int)Anchors.Right], Directions.Down),
                    DrawingMetrics.Rung_RightVerticalTop);
            }

        }
        /// <summary>
        /// Draws every segment stored in one cell as a permanent line, not selected and in colour.
        /// For each segment it first finds the next segment of the same connector, so Segment can
        /// bend a corner toward it. row and col both index cells and become the cell address passed
        /// to Segment.
        /// </summary>
        public void Segments(Graphics g, Cells cells, int row, int col, EasyTracStates[] easyTracCellSegments,
            CrossOverOptions crossOverOption, bool monitorMode)
        {
            // A null cell or a cell with no segments is left untouched, and so is the easyTrac
            // buffer. Otherwise the buffer is cleared for this cell.
            if ((cells[row, col] != null) && (cells[row, col].Segments.Count > 0))
            {
                List<Segment> segments = cells[row, col].Segments;

                for (int i = 0; i < easyTracCellSegments.Length; i++)
                {
                    easyTracCellSegments[i] = EasyTracStates.Unknown;
                }

                // An index loop, so the entry passed to Segment is taken from the cell's list at
                // the same position as item.
                for (int paintedSegments = 0; paintedSegments < segments.Count; paintedSegments++)
                {
                    Segment item = (Segment)segments[paintedSegments];

                    EasyTracStates segmentEasyTrac = EasyTracStates.Unknown;
                    Directions nextSegmentDirection = Directions.None;
                    // Finds the segment on the same connector that starts where this one ends, so
                    // that Segment can bend the corner toward its direction. If none matches, the
                    // direction is None and no corner arc is drawn.
                    foreach (Segment segment2 in segments)
                    {
                        // A match needs both the shared point and the same ConnectorID, so
                        // segments of other connectors that touch this point are ignored. When
                        // several match, the first in list order wins.
                        if ((segment2.Start == item.End) && (segment2.ConnectorID == item.ConnectorID))
                        {
                            nextSegmentDirection = segment2.Direction;
                            break;
                        }
                    }
                    // Start.Origin and End.End are passed as first and last flags, so only a
                    // connector's final segment gets the end cap. segmentEasyTrac is always None
                    // here, so in monitor mode segments take the None-state pen.
                    Segment(g, LineStyles.Permanent, cells[row, col].Segments[paintedSegments], nextSegmentDirection,
                        new BlockAddress(row, col), item.Start.Origin, item.End.End, false, true, monitorMode,
                        crossOverOption, segmentEasyTrac);
                }
            }

        }
        /// <summary>
        /// Pushes a line end half a pen width past the anchor, so thick verticals overlap the
        /// horizontal they join instead of leaving a notch. For example, width 3 moves the end 1.5
        /// units. A width of exactly 1 is returned unchanged.
        /// </summary>
        private PointF GetVerticalEndPoint(
            Pen linePen, PointF endPoint, Directions extendDirection)
        {
            if (linePen.Width != 1)
            {
                PointF point = endPoint;
                // Directions other than Up and Down leave the copied point unchanged. The width
                // test is exact, so a width of 1.5 still shifts the point by 0.75.
                switch (extendDirection)
                {
                    case Directions.Up:
                        point.Y -= (linePen.Width / 2);
                        break;
                    case Directions.Down:
                        point.Y += (linePen.Width / 2);
                        break;
                }

                return point;
            }
            return endPoint;
        }
        /// <summary>
        /// In edit mode this always returns LinePen. In monitor mode the trace state picks the pen.
        /// Any state not listed returns null.
        /// </summary>
        private Pen GetBlockTailLinePen(EasyTracStates connectorState, bool monitorMode)
        {
            Pen blockOutPen = null;

            if (!monitorMode)
            {
                blockOutPen = _DrawingCache.LinePen;
            }
            else
            {
                // Unknown in monitor mode gives the same LinePen as edit mode, so untraced
                // connectors look the same in both modes.
                switch (connectorState)
                {
                    case EasyTracStates.Unknown:
                        blockOutPen = _DrawingCache.LinePen;
                        break;
                    case EasyTracStates.Always:
                        blockOutPen = _DrawingCache.EasyTracAlwaysPen;
                        break;
                    case EasyTracStates.Sometimes:
                        blockOutPen = _DrawingCache.EasyTracSometimesPen;
                        break;
                    case EasyTracStates.Never:
                        blockOutPen = _DrawingCache.EasyTracNeverPen;
                        break;
                }
            }

            return blockOutPen;
        }
        /// <summary>
        /// Returns the highest ConnectorID among segments that originate at originAnchor in the
        /// source cell, or -1 if none do. For a tall block's BlockOut anchor the source is the
        /// block's bottom cell, for example Height 3 at row 4 gives row 6.
        /// </summary>
        private int ConnectorInx(Cells cells, Cell targetCell, Anchors originAnchor)
        {
            Cell _SourceCell = null;
            // Only BottomCenter on a block taller than one cell is searched in another cell. Every
            // other anchor is searched in the block's own cell.
            if (targetCell.Block.Height > 1 && originAnchor == Anchors.BottomCenter)
            {
                _SourceCell = cells[targetCell.Address.Row + (targetCell.Block.Height - 1), targetCell.Address.Col];
            }
            else
            {
                _SourceCell = targetCell;
            }
            int largestConn = -1;

            foreach (Segment item in _SourceCell.Segments)
            {
                // Only segments flagged Origin at their start, on this anchor, whose start address
                // is the source cell itself, are counted. Segments from other cells that reuse the
                // same anchor value are skipped.
                if (item.Start.Origin &&
                    item.Start.Anchor == originAnchor &&
                    item.Start.Address == _SourceCell.Address &&
                    item.ConnectorID > largestConn)
                {
                    largestConn = item.ConnectorID;
                }
            }

            return largestConn;
        }

        /// <summary>
        /// Draws four square handles at top, right, bottom and left. Each is outlined at full size
        /// and then filled 1 unit inside each edge, so the outline stays visible. For example, a 7
        /// by 7 handle at (10, 10) is filled as 5 by 5 from (11, 11).
        /// </summary>
        public void SelectionHandles(Graphics g)
        {
            g.DrawRectangle(_DrawingCache.BlockEdgePen, DrawingMetrics.SelectionHandleTop.X, DrawingMetrics.SelectionHandleTop.Y,
                DrawingMetrics.SelectionHandleSize.Width, DrawingMetrics.SelectionHandleSize.Height);
            g.DrawRectangle(_DrawingCache.BlockEdgePen, DrawingMetrics.SelectionHandleRight.X, DrawingMetrics.SelectionHandleRight.Y,
                DrawingMetrics.SelectionHandleSize.Width, DrawingMetrics.SelectionHandleSize.Height);
            g.DrawRectangle(_DrawingCache.BlockEdgePen, DrawingMetrics.SelectionHandleBottom.X, DrawingMetrics.SelectionHandleBottom.Y,
                DrawingMetrics.SelectionHandleSize.Width, DrawingMetrics.SelectionHandleSize.Height);
            g.DrawRectangle(_DrawingCache.BlockEdgePen, DrawingMetrics.SelectionHandleLeft.X, DrawingMetrics.SelectionHandleLeft.Y,
                DrawingMetrics.SelectionHandleSize.Width, DrawingMetrics.SelectionHandleSize.Height);

            g.FillRectangle(_DrawingCache.DesignerBrush, DrawingMetrics.SelectionHandleTop.X + 1, DrawingMetrics.SelectionHandleTop.Y + 1,
                DrawingMetrics.SelectionHandleSize.Width - 2, DrawingMetrics.SelectionHandleSize.Height - 2);
            g.FillRectangle(_DrawingCache.DesignerBrush, DrawingMetrics.SelectionHandleRight.X + 1, DrawingMetrics.SelectionHandleRight.Y + 1,
                DrawingMetrics.SelectionHandleSize.Width - 2, DrawingMetrics.SelectionHandleSize.Height - 2);
            g.FillRectangle(_DrawingCache.DesignerBrush, DrawingMetrics.SelectionHandleBottom.X + 1, DrawingMetrics.SelectionHandleBottom.Y + 1,
                DrawingMetrics.SelectionHandleSize.Width - 2, DrawingMetrics.SelectionHandleSize.Height - 2);
            g.FillRectangle(_DrawingCache.DesignerBrush, DrawingMetrics.SelectionHandleLeft.X + 1, DrawingMetrics.SelectionHandleLeft.Y + 1,
                DrawingMetrics.SelectionHandleSize.Width - 2, DrawingMetrics.SelectionHandleSize.Height - 2);
        }
        /// <summary>
        /// Draws each text item in list order with the shared text brush. An empty list draws
        /// nothing.
        /// </summary>
        public void BlockText(Graphics g, List<BlockText> blockTexts, Font textFont)
        {
            foreach (BlockText blockText in blockTexts)
            {
                RectangleF textRect = blockText.TextRect;
                // Text with an empty rectangle is drawn through the symbol-aware helper at the
                // block's address. Otherwise it is wrapped into its rectangle.
                if (textRect.Size == new Size())
                {
                    // Only a size of exactly zero by zero counts as empty. A rectangle of width 0
                    // but non-zero height still goes through DrawString.
                    NanoProject.UI.LogicEditorBase.DrawingUtilities.DrawTextWithSymbols(
                        g,
                        _DrawingCache.BlockTextBrush,
                        textFont,
                        blockText.Text,
                        blockText.Address);
                }
                else
                {
                    // DrawString with a layout rectangle wraps the text to its width and, with the
                    // default format, clips anything outside it.
                    g.DrawString(blockText.Text, textFont, _DrawingCache.BlockTextBrush, blockText.TextRect);
                }
            }

        }
        /// <summary>
        /// Draws one connector segment within one cell. It first finds the part to draw: anchor to
        /// anchor when both ends are in this cell, otherwise only this cell's half. It then moves
        /// the ends for cross-overs and hops, picks a pen from the line style in edit mode or the
        /// trace state in monitor mode, and draws the line with any hop arcs, corner arc, end cap
        /// and mid-point arrow. Loop-back segments skip all of this and draw a fixed shape.
        /// </summary>
        public void Segment(
            Graphics g, LineStyles lineType, Segment targetSegment, Directions nextSegmentDirection, BlockAddress cellAddress,
            bool firstSegment, bool lastSegment, bool selected, bool drawInColor, bool monitorMode,
            CrossOverOptions crossOverOption, EasyTracStates easyTracState)
        {
            // Local copies of the corner and cross-over flags, because a segment that spans two
            // cells is drawn as a half line in each cell, and the half that does not reach the far
            // end has to switch off that end's hop and cross-over handling.
            bool startHops = targetSegment.Start.Corner;
            bool endHops = targetSegment.End.Corner;
            bool startCrossOver = targetSegment.Start.CrossOver;
            bool endCrossOver = targetSegment.End.CrossOver;

            // start defaults to the start anchor. stop stays PointF.Empty when the ends are in
            // different cells and none of the four opposite-side cases below matches.
            PointF start = DrawingMetrics.AnchorPoints[(int)targetSegment.Start.Anchor];
            PointF stop = PointF.Empty;
            // A segment whose ends are in the same cell runs anchor to anchor. Otherwise only the
            // half lying in cellAddress is drawn, reaching InterCellLineLength past the shared
            // cell edge, so the two cells' halves meet.
            if (targetSegment.Start.Address == targetSegment.End.Address)
            {
                stop = (PointF)DrawingMetrics.AnchorPoints[(int)targetSegment.End.Anchor];
            }
            else if ((LogicEditor.FCEUtil.OnTheBottom(targetSegment.Start.Anchor)) 
                && (LogicEditor.FCEUtil.OnTheTop(targetSegment.End.Anchor)))
            {
                // This cell holds the start. Draw from the start anchor down by
                // InterCellLineLength and leave the end-side hop and cross-over to the other cell.
                if (targetSegment.Start.Address == cellAddress)
                {
                    stop = (PointF)DrawingMetrics.AnchorPoints[(int)targetSegment.Start.Anchor];
                    stop.Y += DrawingMetrics.InterCellLineLength;
                    endHops = false;
                    endCrossOver = false;
                }
                else
                {
                    // This cell holds the end. Start InterCellLineLength above the end anchor, so
                    // the start-side hop and cross-over belong to the other cell.
                    start = (PointF)DrawingMetrics.AnchorPoints[(int)targetSegment.End.Anchor];
                    start.Y -= DrawingMetrics.InterCellLineLength;
                    stop = (PointF)DrawingMetrics.AnchorPoints[(int)targetSegment.End.Anchor];
                    startHops = false;
                    startCrossOver = false;
                }
            }
            else if ((LogicEditor.FCEUtil.OnTheTop(targetSegment.Start.Anchor)) 
                && (LogicEditor.FCEUtil.OnTheBottom(targetSegment.End.Anchor)))
            {
                // Top-to-bottom pair. In the start cell the line runs up InterCellLineLength from
                // the start anchor. In the end cell it runs from InterCellLineLength below the end
                // anchor up to it.
                if (targetSegment.Start.Address == cellAddress)
                {
                    stop = (PointF)DrawingMetrics.AnchorPoints[(int)targetSegment.Start.Anchor];
                    stop.Y -= DrawingMetrics.InterCellLineLength;
                    endHops = false;
                    endCrossOver = false;
                }
                else
                {
                    stop = (PointF)DrawingMetrics.AnchorPoints[(int)targetSegment.End.Anchor];
                    start = (PointF)DrawingMetrics.AnchorPoints[(int)targetSegment.End.Anchor];
                    start.Y += DrawingMetrics.InterCellLineLength;
                    startHops = false;
                    startCrossOver = false;
                }
            }
            else if ((LogicEditor.FCEUtil.OnTheLeft(targetSegment.Start.Anchor)) 
                && (LogicEditor.FCEUtil.OnTheRight(targetSegment.End.Anchor)))
            {
                // Left-to-right pair. The start cell draws InterCellLineLength to the left of its
                // start anchor. The end cell draws from InterCellLineLength right of its end
                // anchor back to that anchor.
                if (targetSegment.Start.Address == cellAddress)
                {
                    stop = (PointF)DrawingMetrics.AnchorPoints[(int)targetSegment.Start.Anchor];
                    stop.X -= DrawingMetrics.InterCellLineLength;
                    endHops = false;
                    endCrossOver = false;
                }
                else
                {
                    start = (PointF)DrawingMetrics.AnchorPoints[(int)targetSegment.End.Anchor];
                    start.X += DrawingMetrics.InterCellLineLength;
                    stop = (PointF)DrawingMetrics.AnchorPoints[(int)targetSegment.End.Anchor];
                    startHops = false;
                    startCrossOver = false;
                }
            }
            else if ((LogicEditor.FCEUtil.OnTheRight(targetSegment.Start.Anchor))
                && (LogicEditor.FCEUtil.OnTheLeft(targetSegment.End.Anchor)))
            {
                // Right-to-left pair, mirrored. The start cell reaches right past its start
                // anchor, and the end cell starts InterCellLineLength left of its end anchor.
                if (targetSegment.Start.Address == cellAddress)
                {
                    stop = (PointF)DrawingMetrics.AnchorPoints[(int)targetSegment.Start.Anchor];
                    stop.X += DrawingMetrics.InterCellLineLength;
                    endHops = false;
                    endCrossOver = false;
                }
                else
                {
                    start = (PointF)DrawingMetrics.AnchorPoints[(int)targetSegment.End.Anchor];
                    start.X -= DrawingMetrics.InterCellLineLength;
                    stop = (PointF)DrawingMetrics.AnchorPoints[(int)targetSegment.End.Anchor];
                    startHops = false;
                    startCrossOver = false;
                }
            }

            // Hop arcs lift the line over a crossing one. climbArcLoc and descendArcLoc are the
            // points where the arcs meet the shortened straight run.
            bool startHopArc = false;
            bool endHopArc = false;
            PointF climbArcLoc = (PointF)Point.Empty;
            PointF descendArcLoc = (PointF)Point.Empty;

            //If this segment crosses up over too
            if (startCrossOver && !startHops)
            {
                // HopOver both shortens the line and draws an arc. Break only shortens it, leaving
                // a gap where the other line passes. Any other option ignores the cross-over
                // flags.
                if ((crossOverOption == CrossOverOptions.HopOver) || (crossOverOption == CrossOverOptions.Break))
                {
                    switch (targetSegment.Direction)
                    {
                        case Directions.Up:
                            // For example, an Up segment starting at Y 40 with HopOverOffset 4 now
                            // starts at Y 36, and the descending arc is anchored at that new
                            // start.
                            start.Y -= DrawingMetrics.HopOverOffset;
                            descendArcLoc = start;
                            if (crossOverOption == CrossOverOptions.HopOver)
                            {
                                endHopArc = true;
                            }
                            break;
                        case Directions.Down:
                            start.Y += DrawingMetrics.HopOverOffset;
                            climbArcLoc = start;
                            if (crossOverOption == CrossOverOptions.HopOver)
                            {
                                startHopArc = true;
                            }
                            break;
                        case Directions.Right:
                            descendArcLoc = new PointF(start.X - DrawingMetrics.HopOverOffset, start.Y);
                            start.X += DrawingMetrics.HopOverOffset;
                            if (crossOverOption == CrossOverOptions.HopOver)
                            {
                                endHopArc = true;
                            }
                            break;
                        case Directions.Left:
                            climbArcLoc = new PointF(start.X + DrawingMetrics.HopOverOffset, start.Y);
                            start.X -= DrawingMetrics.HopOverOffset;
                            if (crossOverOption == CrossOverOptions.HopOver)
                            {
                                startHopArc = true;
                            }
                            break;
                    }
                }
            }
            //If the segment we crossed over
            if (endCrossOver && !endHops)
            {
                // At the far end, stop is pulled back against the direction of travel by
                // HopOverOffset, and the arc for that side is flagged. For example, a Right
                // segment ending at X 60 with offset 4 stops at X 56.
                if ((crossOverOption == CrossOverOptions.HopOver) || (crossOverOption == CrossOverOptions.Break))
                {
                    switch (targetSegment.Direction)
                    {
                        case Directions.Up:
                            stop.Y += DrawingMetrics.HopOverOffset;
                            climbArcLoc = stop;
                            if (crossOverOption == CrossOverOptions.HopOver)
                            {
                                startHopArc = true;
                            }
                            break;
                        case Directions.Down:
                            stop.Y -= DrawingMetrics.HopOverOffset;
                            descendArcLoc = stop;
                            if (crossOverOption == CrossOverOptions.HopOver)
                            {
                                endHopArc = true;
                            }
                            break;
                        case Directions.Right:
                            climbArcLoc = new PointF(stop.X + DrawingMetrics.HopOverOffset, stop.Y);
                            stop.X -= DrawingMetrics.HopOverOffset;
                            if (crossOverOption == CrossOverOptions.HopOver)
                            {
                                startHopArc = true;
                            }
                            break;
                        case Directions.Left:
                            descendArcLoc = new PointF(stop.X - DrawingMetrics.HopOverOffset, stop.Y);
                            stop.X += DrawingMetrics.HopOverOffset;
                            if (crossOverOption == CrossOverOptions.HopOver)
                            {
                                endHopArc = true;
                            }
                            break;
                    }
                }
            }
            //Process the normal hop if necessary
            if (startHops)
            {
                // A plain hop at the start moves start HopOverOffset along the direction of travel
                // and draws no arc of its own.
                switch (targetSegment.Direction)
                {
                    case Directions.Up:
                        start.Y -= DrawingMetrics.HopOverOffset;
                        break;
                    case Directions.Down:
                        start.Y += DrawingMetrics.HopOverOffset;
                        break;
                    case Directions.Right:
                        start.X += DrawingMetrics.HopOverOffset;
                        break;
                    case Directions.Left:
                        start.X -= DrawingMetrics.HopOverOffset;
                        break;
                }
            }
            //Process the corner & normal Hopping
            PointF cornerPoint = (PointF)Point.Empty;
            int cornerSegStartAngle = 0; int cornerSegSweepAngle = 0;
            // A stop on a corner is pulled in by HopOverOffset, and a 90° arc of CornerArcSize
            // carries the line into nextSegmentDirection. If the next direction is not
            // perpendicular (or None), cornerPoint stays at the origin with a zero sweep, so the
            // arc drawn later is empty.
            if (endHops)
            {
                switch (targetSegment.Direction)
                {
                    // For example, an Up segment with stop at (30, 10), HopOverOffset 4, turning
                    // Right: stop becomes (30, 14), the arc box starts at (30, 10), and the arc
                    // sweeps from 180° to 270°.
                    case Directions.Up:
                        stop.Y += DrawingMetrics.HopOverOffset;
                        switch (nextSegmentDirection)
                        {
                            case Directions.Left:
                                cornerPoint = new PointF(stop.X - (DrawingMetrics.HopOverOffset * 2), stop.Y - (DrawingMetrics.HopOverOffset));
                                cornerSegStartAngle = 270;
                                cornerSegSweepAngle = 90;
                                break;
                            case Directions.Right:
                                cornerPoint = new PointF(stop.X, stop.Y - (DrawingMetrics.HopOverOffset));
                                cornerSegStartAngle = 180;
                                cornerSegSweepAngle = 90;
                                break;

                        }
                        break;
                    case Directions.Down:
                        stop.Y -= DrawingMetrics.HopOverOffset;
                        switch (nextSegmentDirection)
                        {
                            case Directions.Left:
                                cornerPoint = new PointF(stop.X - (DrawingMetrics.HopOverOffset * 2), stop.Y - (DrawingMetrics.HopOverOffset));
                                cornerSegStartAngle = 0;
                                cornerSegSweepAngle = 90;
                                break;
                            case Directions.Right:
                                cornerPoint = new PointF(stop.X, stop.Y - (DrawingMetrics.HopOverOffset));
                                cornerSegStartAngle = 90;
                                cornerSegSweepAngle = 90;
                                break;
                        }
                        break;
                    case Directions.Right:
                        stop.X -= DrawingMetrics.HopOverOffset;
                        switch (nextSegmentDirection)
                        {
                            case Directions.Up:
                                cornerPoint = new PointF(stop.X - (DrawingMetrics.HopOverOffset), stop.Y - (DrawingMetrics.HopOverOffset * 2));
                                cornerSegStartAngle = 0;
                                cornerSegSweepAngle = 90;
                                break;
                            case Directions.Down:
                                cornerPoint = new PointF(stop.X - (DrawingMetrics.HopOverOffset), stop.Y);
                                cornerSegStartAngle = 0;
                                cornerSegSweepAngle = -90;
                                break;
                        }
                        break;
                    case Directions.Left:
                        stop.X += DrawingMetrics.HopOverOffset;
                        switch (nextSegmentDirection)
                        {
                            case Directions.Up:
                                cornerPoint = new PointF(stop.X - (DrawingMetrics.HopOverOffset), stop.Y - (DrawingMetrics.HopOverOffset * 2));
                                cornerSegStartAngle = 90;
                                cornerSegSweepAngle = 90;
                                break;
                            case Directions.Down:
                                cornerPoint = new PointF(stop.X - (DrawingMetrics.HopOverOffset), stop.Y);
                                cornerSegStartAngle = 270;
                                cornerSegSweepAngle = -90;
                                break;
                        }
                        break;
                }
            }

            // Pen choice: in edit mode selection comes first, then line style. In monitor mode
            // only easyTracState counts, so selection does not change the line pen there.
            Pen drawPen = null;
            Brush lineBrush = null;
            //Draw Line
            if (!monitorMode)
            {
                if (selected)
                {
                    drawPen = _DrawingCache.LinePenSelected;
                    lineBrush = _DrawingCache.LineBrush;
                }
                else
                {
                    switch (lineType)
                    {
                        case LineStyles.InProcess:
                            {
                                drawPen = _DrawingCache.InProcessLinePen;
                                lineBrush = _DrawingCache.LineBrush;
                            }
                            break;
                        case LineStyles.InProcessMouse:
                            {
                                drawPen = _DrawingCache.InProcessMouseLinePen;
                                lineBrush = _DrawingCache.LineBrush;
                            }
                            break;
                        case LineStyles.Permanent:
                            {
                                switch (targetSegment.Type)
                                {
                                    case LineTypes.Normal:
                                        drawPen = _DrawingCache.LinePen;
                                        lineBrush = _DrawingCache.LineBrush;
                                        break;
                                    case LineTypes.LoopBack:
                                        drawPen = _DrawingCache.LinePen;
                                        lineBrush = _DrawingCache.LineBrush;
                                        break;
                                    // DoLoop lines use the DoLoop brush for their end cap in edit
                                    // mode, and use the DoLoop pen only when drawing in colour.
                                    case LineTypes.DoLoop:
                                        drawPen = (drawInColor ? _DrawingCache.DoLoopLinePen : _DrawingCache.LinePen);
                                        lineBrush = _DrawingCache.DoLoopLineBrush;
                                        break;
                                }

                            }
                            break;
                    }
                }
            }
            else
            {
                // In monitor mode the cap brush is always LineBrush, so DoLoop caps look like
                // other caps there.
                lineBrush = _DrawingCache.LineBrush;
                switch (easyTracState)
                {
                    // An Unknown trace state keeps the edit-mode look, including the DoLoop pen
                    // when drawing in colour.
                    case EasyTracStates.Unknown:
                        {
                            if (targetSegment.Type == LineTypes.DoLoop)
                            {
                                drawPen = (drawInColor ? _DrawingCache.DoLoopLinePen : _DrawingCache.LinePen);
                            }
                            else
                            {
                                drawPen = _DrawingCache.LinePen;
                            }
                        }
                        break;
                    case EasyTracStates.Always:
                        drawPen = _DrawingCache.EasyTracAlwaysPen;
                        break;
                    case EasyTracStates.Sometimes:
                        drawPen = _DrawingCache.EasyTracSometimesPen;
                        break;
                    case EasyTracStates.Never:
                        drawPen = _DrawingCache.EasyTracNeverPen;
                        break;
                }
            }

            // Loop segments ignore start, stop and hops entirely and always draw the fixed
            // LoopBack polyline. Points 2 and 3 are deliberately not joined. The loop ends with a
            // downward cap at the end anchor.
            if (targetSegment.Type == LineTypes.LoopBack)
            {
                //draw the loop back, the loop line type shapes are copied from the rest of the code
                g.DrawLine(drawPen,
                    DrawingMetrics.LoopBack[0],
                    DrawingMetrics.LoopBack[1]);
                g.DrawLine(drawPen,
                    DrawingMetrics.LoopBack[1],
                    DrawingMetrics.LoopBack[2]);
                g.DrawLine(drawPen,
                    DrawingMetrics.LoopBack[3],
                    DrawingMetrics.LoopBack[4]);

                // The cap is drawn at the end anchor pointing down, whatever the segment's own
                // direction or the lastSegment flag.
                DrawPermanentLineEnd(g, Directions.Down, DrawingMetrics.AnchorPoints[(int)targetSegment.End.Anchor], drawPen, lineBrush, selected, monitorMode);
                // A verbose paint trace records the loop-back with the start cell's row and
                // column.
                Utilities.Tracer.PaintTrace.TraceEvent(System.Diagnostics.TraceEventType.Verbose, (int)Utilities.EventType.Paint,
                    string.Format("Drawing a loopback line in cell @ {0},{1}", targetSegment.Start.Address.Row, targetSegment.Start.Address.Col));
            }
            else
            {
                g.SmoothingMode = SmoothingMode.HighQuality;
                if (startHopArc)
                {
                    // Climb arc before the line. For vertical travel the arc box's corner sits
                    // HopOverOffset left of climbArcLoc and twice that above it, swept from 90°
                    // back to 0°. For horizontal travel the offsets swap and the sweep runs from
                    // 270° back to 180°.
                    if ((targetSegment.Direction == Directions.Up) || (targetSegment.Direction == Directions.Down))
                    {
                        //Need to climb for other line over
                        g.DrawArc(drawPen,
                            climbArcLoc.X - DrawingMetrics.HopOverOffset, climbArcLoc.Y - (DrawingMetrics.HopOverOffset * 2),
                            DrawingMetrics.HopOverArcSize.Width, DrawingMetrics.HopOverArcSize.Height, 90, -90);
                    }
                    else
                    {
                        g.DrawArc(drawPen,
                            climbArcLoc.X - (DrawingMetrics.HopOverOffset * 2), climbArcLoc.Y - (DrawingMetrics.HopOverOffset),
                            DrawingMetrics.HopOverArcSize.Width, DrawingMetrics.HopOverArcSize.Height, 270, -90);

                    }
                }
                // The straight run is drawn without anti-aliasing so axis-aligned lines stay
                // crisp. Only the arcs are smoothed.
                g.SmoothingMode = SmoothingMode.Default;
                g.DrawLine(drawPen, start, stop);
                g.SmoothingMode = SmoothingMode.HighQuality;
                if (endHopArc)
                {
                    // Descend arc after the line. For vertical travel the box sits HopOverOffset
                    // left of descendArcLoc and sweeps from -90° to 0°. For horizontal travel it
                    // sits HopOverOffset above it and sweeps from 270° to 360°.
                    if ((targetSegment.Direction == Directions.Up) || (targetSegment.Direction == Directions.Down))
                    {
                        g.DrawArc(drawPen,
                            descendArcLoc.X - DrawingMetrics.HopOverOffset, descendArcLoc.Y,
                            DrawingMetrics.HopOverArcSize.Width, DrawingMetrics.HopOverArcSize.Height, -90, 90);
                    }
                    else
                    {
                        g.DrawArc(drawPen,
                            descendArcLoc.X, descendArcLoc.Y - DrawingMetrics.HopOverOffset,
                            DrawingMetrics.HopOverArcSize.Width, DrawingMetrics.HopOverArcSize.Height, 270, 90);
                    }
                }

                // The corner arc is drawn only when the end is a corner. Its box and angles come
                // from the switch above, and a zero sweep draws nothing visible.
                if (endHops)
                {
                    g.DrawArc(drawPen, cornerPoint.X, cornerPoint.Y,
                        DrawingMetrics.CornerArcSize.Width, DrawingMetrics.CornerArcSize.Height,
                        cornerSegStartAngle, cornerSegSweepAngle);
                }
                g.SmoothingMode = SmoothingMode.Default;
                // Only the last segment of a permanent line gets the arrow cap, pointing in the
                // segment's direction at the adjusted stop point.
                if (lastSegment && lineType == LineStyles.Permanent)
                {
                    DrawPermanentLineEnd(g, targetSegment.Direction, stop, drawPen, lineBrush, selected, monitorMode);
                }

                //Draw line label
                PointF lablel = (PointF)Point.Empty;
                // The arrow goes at the midpoint of the drawn part. For example, Down from y=10 to
                // y=50 gives label y=30 and size 40.
                float segmentSize = 0;
                switch (targetSegment.Direction)
                {
                    case Directions.Up:
                        lablel.X = start.X;
                        lablel.Y = start.Y - ((start.Y - stop.Y) / 2);
                        segmentSize = start.Y - stop.Y;
                        break;
                    case Directions.Down:
                        lablel.X = stop.X;
                        lablel.Y = stop.Y - ((stop.Y - start.Y) / 2);
                        segmentSize = stop.Y - start.Y;
                        break;
                    case Directions.Left:
                        lablel.Y = start.Y;
                        lablel.X = start.X - ((start.X - stop.X) / 2);
                        segmentSize = start.X - stop.X;
                        break;
                    case Directions.Right:
                        lablel.Y = stop.Y;
                        lablel.X = stop.X - ((stop.X - start.X) / 2);
                        segmentSize = stop.X - start.X;
                        break;
                }
                // Arrows are skipped on short segments (not more than ArrowDistance), on overlays
                // and on grab handles. Drawing an arrow returns early, so the trace below is
                // written only when no arrow was drawn.
                if (segmentSize > DrawingMetrics.ArrowDistance && !targetSegment.Overlay && !targetSegment.GrabHandle)
                {
                    // Arrowheads point in the direction of travel. For Down the two arms go up by
                    // ArrowOffsetY and out by ArrowOffsetX on each side. For Left and Right the
                    // two offsets trade axes.
                    switch (targetSegment.Direction)
                    {
                        case Directions.Up:
                            g.DrawLine(drawPen, lablel.X, lablel.Y, lablel.X - DrawingMetrics.ArrowOffsetX, lablel.Y + DrawingMetrics.ArrowOffsetY);
                            g.DrawLine(drawPen, lablel.X, lablel.Y, lablel.X + DrawingMetrics.ArrowOffsetX, lablel.Y + DrawingMetrics.ArrowOffsetY);
                            return;
                        case Directions.Down:
                            g.DrawLine(drawPen, lablel.X, lablel.Y, lablel.X - DrawingMetrics.ArrowOffsetX, lablel.Y - DrawingMetrics.ArrowOffsetY);
                            g.DrawLine(drawPen, lablel.X, lablel.Y, lablel.X + DrawingMetrics.ArrowOffsetX, lablel.Y - DrawingMetrics.ArrowOffsetY);
                            return;
                        case Directions.Left:
                            g.DrawLine(drawPen, lablel.X, lablel.Y, lablel.X + DrawingMetrics.ArrowOffsetY, lablel.Y - DrawingMetrics.ArrowOffsetX);
                            g.DrawLine(drawPen, lablel.X, lablel.Y, lablel.X + DrawingMetrics.ArrowOffsetY, lablel.Y + DrawingMetrics.ArrowOffsetX);
                            return;
                        case Directions.Right:
                            g.DrawLine(drawPen, lablel.X, lablel.Y, lablel.X - DrawingMetrics.ArrowOffsetY, lablel.Y - DrawingMetrics.ArrowOffsetX);
                            g.DrawLine(drawPen, lablel.X, lablel.Y, lablel.X - DrawingMetrics.ArrowOffsetY, lablel.Y + DrawingMetrics.ArrowOffsetX);
                            return;
                    }
                }

                // A verbose paint trace of the drawn end points in cell-local coordinates, with
                // the anchors and the start and end cell addresses.
                Utilities.Tracer.PaintTrace.TraceEvent(System.Diagnostics.TraceEventType.Verbose, (int)Utilities.EventType.Paint,
                string.Format("Drawing segment from {0},{1} ({2}) ", new object[] { start.X, start.Y, targetSegment.Start.Anchor }) +
                string.Format("Cell ({0},{1}) ", new object[] {targetSegment.Start.Address.Row, targetSegment.Start.Address.Col}) +
                string.Format(" to {0},{1} ({2}) ", new object[] { stop.X, stop.Y, targetSegment.End.Anchor }) +
                string.Format("Cell ({0},{1}) ", new object[] {targetSegment.End.Address.Row, targetSegment.End.Address.Col}));
            }

        }
        /// <summary>
        /// Draws a filled triangular arrowhead with its tip at EndAddress, pointing in Direction.
        /// The triangle is LineEndOffset deep and twice that wide. For example, Right with tip (50,
        /// 20) and offset 4 has back corners at (46, 16) and (46, 24).
        /// </summary>
        private void DrawPermanentLineEnd(Graphics g, Directions Direction, PointF EndAddress, Pen linePen, Brush lineBrush, bool Selected, bool monitorMode)
        {
            g.SmoothingMode = SmoothingMode.HighQuality;
            GraphicsPath endCap = new GraphicsPath();

            // Up has no cap shape, so an upward end gets an empty path.
            switch (Direction)
            {
                // GraphicsPath joins each new line to the previous end, so these three lines close
                // into one triangle with its tip at EndAddress.
                case Directions.Right:
                    endCap.AddLine(EndAddress.X, EndAddress.Y,
                        EndAddress.X - DrawingMetrics.LineEndOffset,
                        EndAddress.Y - DrawingMetrics.LineEndOffset);
                    endCap.AddLine(EndAddress.X, EndAddress.Y,
                        EndAddress.X - DrawingMetrics.LineEndOffset,
                        EndAddress.Y + DrawingMetrics.LineEndOffset);
                    endCap.AddLine(EndAddress.X - DrawingMetrics.LineEndOffset,
                        EndAddress.Y - DrawingMetrics.LineEndOffset,
                        EndAddress.X - DrawingMetrics.LineEndOffset,
                        EndAddress.Y + DrawingMetrics.LineEndOffset);
                    break;
                // Left mirrors Right, with the base LineEndOffset to the right of the tip.
                case Directions.Left:
                    endCap.AddLine(EndAddress.X, EndAddress.Y,
                        EndAddress.X + DrawingMetrics.LineEndOffset,
                        EndAddress.Y - DrawingMetrics.LineEndOffset);
                    endCap.AddLine(EndAddress.X, EndAddress.Y,
                        EndAddress.X + DrawingMetrics.LineEndOffset,
                        EndAddress.Y + DrawingMetrics.LineEndOffset);
                    endCap.AddLine(EndAddress.X + DrawingMetrics.LineEndOffset,
                        EndAddress.Y - DrawingMetrics.LineEndOffset,
                        EndAddress.X + DrawingMetrics.LineEndOffset,
                        EndAddress.Y + DrawingMetrics.LineEndOffset);
                    break;
                // Down puts the base LineEndOffset above the tip, drawn left to right and then
                // back to the tip.
                case Directions.Down:
                    endCap.AddLine(EndAddress.X, EndAddress.Y,
                        EndAddress.X - DrawingMetrics.LineEndOffset,
                        EndAddress.Y - DrawingMetrics.LineEndOffset);
                    endCap.AddLine(EndAddress.X - DrawingMetrics.LineEndOffset,
                        EndAddress.Y - DrawingMetrics.LineEndOffset,
                        EndAddress.X + DrawingMetrics.LineEndOffset,
                        EndAddress.Y - DrawingMetrics.LineEndOffset);
                    endCap.AddLine(EndAddress.X + DrawingMetrics.LineEndOffset,
                        EndAddress.Y - DrawingMetrics.LineEndOffset,
                        EndAddress.X,
                        EndAddress.Y);
                    break;
            }

            // The fill goes first so the outline drawn next stays on top of it.
            g.FillPath(lineBrush, endCap);
            // The cap is always filled with lineBrush. Only the outline turns red when selected in
            // edit mode.
            if (Selected && !monitorMode)
            {
                g.DrawPath(_DrawingCache.LinePenSelected, endCap);
            }
            else
            {
                g.DrawPath(linePen, endCap);
            }
            // The path is created per call, so it is disposed here once the fill and outline are
            // done.
            endCap.Dispose();
            // Smoothing is left at None rather than Default. Callers that need anti-aliasing
            // afterwards set it again themselves.
            g.SmoothingMode = SmoothingMode.None;
        }
    }
    #endregion
}
