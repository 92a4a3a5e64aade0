/*
 * Draws the shapes, connector stubs, Yes/No labels, selection handles, block text and connecting
 * line segments of a grid of cells onto a System.Drawing Graphics. Geometry comes from the static
 * DrawingMetrics values, and pens, brushes and fonts come from the DrawingCache passed to the
 * constructor. No method adds a cell position to those coordinates, so each one draws in whatever
 * coordinate space the caller has set on g. Blocks taller than one cell are stretched downward by
 * (Height - 1) * CellSize.Height. Connector pens depend on ConnectorInx, on the current Selections
 * and, in monitor mode, on an EasyTrac state via GetBlockTailLinePen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using NanoProject.Blocks;
using NanoProject.UI.LogicEditor;

namespace NanoProject.UI
{
    /// <summary>
    /// Apart from the drawing cache, the class holds no state, so one instance can paint any number
    /// of cells in any order. Pens, brushes and fonts taken from the cache are shared and are not
    /// disposed here. Only the temporary pens and GraphicsPath objects that a method creates itself
    /// are disposed before that method returns.
    /// </summary>
    sealed class FCE_Draw
    {
        /// <summary>
        /// Supplies every shared pen, brush and font used below. It is assigned once in the
        /// constructor and never replaced, so changing the look of the drawing means changing the
        /// cache rather than this class.
        /// </summary>
        NanoProject.UI.LogicEditor.DrawingCache _DrawingCache;
        
        /// <summary>
        /// Stores the cache without a null test. A null cache is not caught here; it surfaces as a
        /// NullReferenceException when the first drawing method reads a member of _DrawingCache.
        /// </summary>
        public FCE_Draw(NanoProject.UI.LogicEditor.DrawingCache Cache)
        {
            _DrawingCache = Cache;
        }

        /// <summary>
        /// Paints a rectangular block as a filled and outlined rectangle, then adds its downward
        /// output connector stub. The stub's pen and length depend on whether a segment leaves the
        /// anchor, whether that connector is selected, and whether the IPL starts in this cell.
        /// ColorBlocks chooses between the two fill brushes, and monitorMode turns off the
        /// selection highlight and colours the stub by the block's OutState.
        /// </summary>
        public void SquareBlock(System.Drawing.Graphics g,
                                NanoProject.UI.LogicEditor.Cells cells,
                                NanoProject.UI.LogicEditor.Cell targetCell,
                                NanoProject.UI.LogicEditor.Selections Selection,
                                NanoProject.UI.LogicEditor.SegmentPoint IPL,
                                bool ColorBlocks,
                                bool monitorMode)
        {
            // The number of extra cell rows the block covers beyond its first. For example, Height
            // 1 gives 0 and leaves every coordinate as it is in DrawingMetrics, while Height 3
            // gives 2, pushing the bottom edge and the connector stub down by two CellSize.Height.
            int Extent = targetCell.Block.Height - 1;

            // Draw the bloc rectangle
            if (ColorBlocks)
            {
                // Rectangle.Ceiling rounds each float up to a whole pixel before filling. The
                // fourth argument, which sets the height, is BlockRect.Width plus Extent cell
                // heights, so the top edge stays fixed and the shape grows downward one cell
                // height per extra row.
                g.FillRectangle(_DrawingCache.BlockFillBrush,
                                Rectangle.Ceiling(new RectangleF(NanoProject.UI.LogicEditor.DrawingMetrics.BlockRect.Left,
                                                                 NanoProject.UI.LogicEditor.DrawingMetrics.BlockRect.Top,
                                                                 NanoProject.UI.LogicEditor.DrawingMetrics.BlockRect.Width,
                                                                 NanoProject.UI.LogicEditor.DrawingMetrics.BlockRect.Width +
                                                                 (Extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height))));
            }
            else
            {
                g.FillRectangle(_DrawingCache.DesignerBrush,
                                Rectangle.Ceiling(new RectangleF(NanoProject.UI.LogicEditor.DrawingMetrics.BlockRect.Left,
                                                                 NanoProject.UI.LogicEditor.DrawingMetrics.BlockRect.Top,
                                                                 NanoProject.UI.LogicEditor.DrawingMetrics.BlockRect.Width,
                                                                 NanoProject.UI.LogicEditor.DrawingMetrics.BlockRect.Width +
                                                                 (Extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height))));
            }
            // The outline is drawn after the fill so the edge pen sits on top of the fill colour.
            // It uses the same four values as the fill, but as unrounded floats.
            g.DrawRectangle(_DrawingCache.BlockEdgePen,
                            NanoProject.UI.LogicEditor.DrawingMetrics.BlockRect.Left,
                            NanoProject.UI.LogicEditor.DrawingMetrics.BlockRect.Top,
                            NanoProject.UI.LogicEditor.DrawingMetrics.BlockRect.Width,
                            NanoProject.UI.LogicEditor.DrawingMetrics.BlockRect.Width +
                            (Extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));

            NanoProject.Connection connAnchor;
            bool Corner;
            int ConnIndex;
            // A NoDestinationBlock gets no output connector at all, so the Find call and the
            // connector drawing below are skipped for it.
            if (targetCell.Block is NanoProject.Blocks.NoDestinationBlock)
            {
                // we dont need to draw an output connector
            }
            else
            {
                // Output connector
                connAnchor = targetCell.Block.Connections.Find(NanoProject.Connections.OutConnection);
                // Corner is true for any source anchor other than Right, and only that case draws
                // anything here. With a Right anchor, this method draws no output stub.
                Corner = (connAnchor.SourceAnchor != NanoProject.Anchors.Right);
                // ConnectorInx returns the highest ConnectorID among segments that leave this
                // anchor, or -1 when none do. That value decides between the short unconnected
                // stub and the longer connected one, and it is the key looked up in the selection.
                ConnIndex = ConnectorInx(cells, targetCell, connAnchor.SourceAnchor);

                if (Corner)
                {
                    // No segment leaves the connector, so only a short stub of
                    // OutConnectorNullConnectionLength below OutConnectorStart is drawn, shifted
                    // down by the extent.
                    if (ConnIndex == -1)
                    {
                        // When the IPL's address is this cell, the stub is drawn with
                        // InProcessLinePen and made OutConnectorIPLExtension longer. Its end Y is
                        // OutConnectorStart.Y + OutConnectorNullConnectionLength + Extent *
                        // CellSize.Height + OutConnectorIPLExtension.
                        if (IPL.Address == targetCell.Address)
                            g.DrawLine(_DrawingCache.InProcessLinePen,
                                       NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X,
                                       NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y + (Extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                                       NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X,
                                       NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y + NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorNullConnectionLength +
                                            (Extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height) + NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorIPLExtension);
                        else
                        {
                            // With no IPL here, the plain stub uses the tail pen. In edit mode
                            // that is LinePen; in monitor mode its colour follows the block's
                            // OutState.
                            System.Drawing.Pen BlockTailLinePen = GetBlockTailLinePen(targetCell.Block.EasyTracState.OutState, monitorMode);
                            g.DrawLine(BlockTailLinePen,
                                   NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X,
                                   NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y + (Extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                                   NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X,
                                   NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y + NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorNullConnectionLength +
                                        (Extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
                        }
                    }
                    else
                    {
                        // A connected, selected connector gets LinePenSelected and the longer
                        // OutConnectorConnectionLength. The !monitorMode test means that in
                        // monitor mode a selected connector falls through to the state-coloured
                        // pen instead.
                        if (!monitorMode && Selection.ConnectorIDs.Contains(ConnIndex))
                            g.DrawLine(_DrawingCache.LinePenSelected,
                                       NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X,
                                       NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y + (Extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                                       NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X,
                                       NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y + NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorConnectionLength + 
                                            (Extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
                        else
                        {
                            // Connected but not highlighted, so the stub has the full connection
                            // length and uses the tail pen chosen from OutState.
                            System.Drawing.Pen BlockTailLinePen = GetBlockTailLinePen(targetCell.Block.EasyTracState.OutState, monitorMode);
                            g.DrawLine(BlockTailLinePen,
                                    NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X,
                                    NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y + (Extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                                    NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X,
                                    NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y + NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorConnectionLength +
                                        (Extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paints a rounded-corner block built from four corner arcs and four straight edges,
        /// stretched downward by extra rows, then draws its output connector. The shape is first
        /// filled through a GraphicsPath and then outlined piece by piece with BlockEdgePen. The
        /// connector rules differ from SquareBlock: there is no IPL case, and a Right anchor still
        /// gets a plain stub.
        /// </summary>
        public void EnableBlock(Graphics g, 
                                NanoProject.UI.LogicEditor.Cells cells, 
                                NanoProject.UI.LogicEditor.Cell targetCell, 
                                NanoProject.UI.LogicEditor.Selections selection, 
                                bool colorBlocks,
                                bool monitorMode)
        {
            // This is the same extra-row count as in SquareBlock. For Height 2 it is 1, so the
            // lower arcs, the side lines and the bottom line all move down by one CellSize.Height.
            int Extent = targetCell.Block.Height - 1;
            
            // High-quality smoothing applies while the curved outline is drawn. It is set back to
            // Default before the connector stub, so the stub is drawn with default smoothing.
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            // This temporary one-pixel pen is made from the same brush that fills the shape, so
            // stroking the path paints its boundary in the fill colour before the edge pen is
            // drawn over it. It is disposed once the fill is done.
            Pen blockEdgePen = null;
            if (colorBlocks)
                blockEdgePen = new Pen(_DrawingCache.BlockFillBrush, 1);
            else
                blockEdgePen = new Pen(_DrawingCache.DesignerBrush, 1);
            // The extent in pixels, added to every point below the upper corners. For example,
            // Extent 2 with a CellSize.Height of 20 gives 40, so the lower arcs and the bottom
            // edge sit 40 pixels lower than in DrawingMetrics.
            float extentPixels = Extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height;
            // Only the lower corner rectangles are moved, by shifting their Y by extentPixels
            // while keeping their size. The upper arcs keep their DrawingMetrics rectangles, so
            // the top of the shape never moves.
            RectangleF arcLR = new RectangleF(new PointF(NanoProject.UI.LogicEditor.DrawingMetrics.EnableLowerRightArc.X, NanoProject.UI.LogicEditor.DrawingMetrics.EnableLowerRightArc.Y + extentPixels), NanoProject.UI.LogicEditor.DrawingMetrics.EnableLowerRightArc.Size);
            RectangleF arcLL = new RectangleF(new PointF(NanoProject.UI.LogicEditor.DrawingMetrics.EnableLowerLeftArc.X, NanoProject.UI.LogicEditor.DrawingMetrics.EnableLowerLeftArc.Y + extentPixels), NanoProject.UI.LogicEditor.DrawingMetrics.EnableLowerLeftArc.Size);
            // The path runs clockwise on screen: upper-left arc, top edge, upper-right arc, right
            // side down, lower-right arc, bottom edge from right to left, lower-left arc, then
            // left side up. Within one GraphicsPath figure, each added piece is joined to the
            // previous one by a straight line, and filling closes the figure, so small gaps
            // between the metric points are bridged.
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddArc(NanoProject.UI.LogicEditor.DrawingMetrics.EnableUpperLeftArc,
                            NanoProject.UI.LogicEditor.DrawingMetrics.EnableUpperLeftStartAngle,
                            NanoProject.UI.LogicEditor.DrawingMetrics.EnableCornerSweepAngle);
            // The top edge runs EnableInnerWidth to the right of EnableTopStart and keeps the same
            // Y, because the top of the shape never moves.
            path.AddLine(NanoProject.UI.LogicEditor.DrawingMetrics.EnableTopStart,
                             new PointF(NanoProject.UI.LogicEditor.DrawingMetrics.EnableTopStart.X + NanoProject.UI.LogicEditor.DrawingMetrics.EnableInnerWidth,
                                        NanoProject.UI.LogicEditor.DrawingMetrics.EnableTopStart.Y));
            path.AddArc(NanoProject.UI.LogicEditor.DrawingMetrics.EnableUpperRightArc,
                            NanoProject.UI.LogicEditor.DrawingMetrics.EnableUpperRightStartAngle,
                            NanoProject.UI.LogicEditor.DrawingMetrics.EnableCornerSweepAngle);
            // The right side starts at EnableRightSideTop and its end Y adds EnableInnerHeight
            // plus extentPixels. This is what stretches the shape for taller blocks.
            path.AddLine(NanoProject.UI.LogicEditor.DrawingMetrics.EnableRightSideTop,
                             new PointF(NanoProject.UI.LogicEditor.DrawingMetrics.EnableRightSideTop.X,
                                        NanoProject.UI.LogicEditor.DrawingMetrics.EnableRightSideTop.Y +
                                        NanoProject.UI.LogicEditor.DrawingMetrics.EnableInnerHeight + extentPixels));
            path.AddArc(arcLR,
                            NanoProject.UI.LogicEditor.DrawingMetrics.EnableLowerRightStartAngle,
                            NanoProject.UI.LogicEditor.DrawingMetrics.EnableCornerSweepAngle);
            // The bottom edge is drawn from right to left, so it continues from the lower-right
            // arc toward the lower-left arc. Both of its ends are shifted down by extentPixels.
            path.AddLine(new PointF(NanoProject.UI.LogicEditor.DrawingMetrics.EnableBottomLeft.X + NanoProject.UI.LogicEditor.DrawingMetrics.EnableInnerWidth,
                                        NanoProject.UI.LogicEditor.DrawingMetrics.EnableBottomLeft.Y + extentPixels),
                             new PointF(NanoProject.UI.LogicEditor.DrawingMetrics.EnableBottomLeft.X,
                                        NanoProject.UI.LogicEditor.DrawingMetrics.EnableBottomLeft.Y + extentPixels));
            path.AddArc(arcLL,
                            NanoProject.UI.LogicEditor.DrawingMetrics.EnableLowerLeftStartAngle,
                            NanoProject.UI.LogicEditor.DrawingMetrics.EnableCornerSweepAngle);
            // The left side goes from the stretched bottom point back up to EnableLeftSideTop,
            // which ends the figure near the point where the upper-left arc began.
            path.AddLine(new PointF(NanoProject.UI.LogicEditor.DrawingMetrics.EnableLeftSideTop.X,
                                        NanoProject.UI.LogicEditor.DrawingMetrics.EnableLeftSideTop.Y +
                                        NanoProject.UI.LogicEditor.DrawingMetrics.EnableInnerHeight + extentPixels),
                             NanoProject.UI.LogicEditor.DrawingMetrics.EnableLeftSideTop);
            // The path is stroked with the fill-coloured pen and then filled. Both steps use the
            // same brush choice as colorBlocks, after which the temporary pen and the path are
            // disposed.
            g.DrawPath(blockEdgePen, path);
            if (colorBlocks)
                g.FillPath(_DrawingCache.BlockFillBrush, path);
            else
                g.FillPath(_DrawingCache.DesignerBrush, path);
            blockEdgePen.Dispose();
            path.Dispose();

            // The visible outline is drawn again here, segment by segment, with BlockEdgePen on
            // the same geometry as the path. Because this happens after the fill, the edge stays
            // on top of the fill colour.
            g.DrawArc(_DrawingCache.BlockEdgePen,
                          NanoProject.UI.LogicEditor.DrawingMetrics.EnableUpperLeftArc,
                          NanoProject.UI.LogicEditor.DrawingMetrics.EnableUpperLeftStartAngle,
                          NanoProject.UI.LogicEditor.DrawingMetrics.EnableCornerSweepAngle);
            g.DrawLine(_DrawingCache.BlockEdgePen,
                           NanoProject.UI.LogicEditor.DrawingMetrics.EnableTopStart,
                           new PointF(NanoProject.UI.LogicEditor.DrawingMetrics.EnableTopStart.X + NanoProject.UI.LogicEditor.DrawingMetrics.EnableInnerWidth,
                                      NanoProject.UI.LogicEditor.DrawingMetrics.EnableTopStart.Y));
            g.DrawArc(_DrawingCache.BlockEdgePen,
                          NanoProject.UI.LogicEditor.DrawingMetrics.EnableUpperRightArc,
                          NanoProject.UI.LogicEditor.DrawingMetrics.EnableUpperRightStartAngle,
                          NanoProject.UI.LogicEditor.DrawingMetrics.EnableCornerSweepAngle);
            g.DrawLine(_DrawingCache.BlockEdgePen,
                           NanoProject.UI.LogicEditor.DrawingMetrics.EnableRightSideTop,
                           new PointF(NanoProject.UI.LogicEditor.DrawingMetrics.EnableRightSideTop.X,
                                      NanoProject.UI.LogicEditor.DrawingMetrics.EnableRightSideTop.Y +
                                      NanoProject.UI.LogicEditor.DrawingMetrics.EnableInnerHeight + extentPixels));
            g.DrawArc(_DrawingCache.BlockEdgePen,
                          arcLR,
                          NanoProject.UI.LogicEditor.DrawingMetrics.EnableLowerRightStartAngle,
                          NanoProject.UI.LogicEditor.DrawingMetrics.EnableCornerSweepAngle);
            g.DrawLine(_DrawingCache.BlockEdgePen,
                           new PointF(NanoProject.UI.LogicEditor.DrawingMetrics.EnableBottomLeft.X + NanoProject.UI.LogicEditor.DrawingMetrics.EnableInnerWidth,
                                      NanoProject.UI.LogicEditor.DrawingMetrics.EnableBottomLeft.Y + extentPixels),
                           new PointF(NanoProject.UI.LogicEditor.DrawingMetrics.EnableBottomLeft.X,
                                      NanoProject.UI.LogicEditor.DrawingMetrics.EnableBottomLeft.Y + extentPixels));
            g.DrawArc(_DrawingCache.BlockEdgePen, arcLL,
                          NanoProject.UI.LogicEditor.DrawingMetrics.EnableLowerLeftStartAngle,
                          NanoProject.UI.LogicEditor.DrawingMetrics.EnableCornerSweepAngle);
            g.DrawLine(_DrawingCache.BlockEdgePen,
                           new PointF(NanoProject.UI.LogicEditor.DrawingMetrics.EnableLeftSideTop.X,
                                      NanoProject.UI.LogicEditor.DrawingMetrics.EnableLeftSideTop.Y +
                                      NanoProject.UI.LogicEditor.DrawingMetrics.EnableInnerHeight + extentPixels),
                           NanoProject.UI.LogicEditor.DrawingMetrics.EnableLeftSideTop);
            // Default smoothing is restored before the connector stub is drawn.
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;

            NanoProject.Connection connAnchor;
            bool Corner;
            int ConnIndex;
            // Output connection
            connAnchor = targetCell.Block.Connections.Find(NanoProject.Connections.OutConnection);
            Corner = (connAnchor.SourceAnchor != NanoProject.Anchors.Right);
            ConnIndex = ConnectorInx(cells, targetCell, connAnchor.SourceAnchor);
            // Any anchor other than Right is drawn as a downward stub from EnableConnectorStart,
            // shifted by extentPixels. Its length and pen depend on whether a segment leaves the
            // anchor and whether that segment is selected.
            if (Corner)
            {
                if (ConnIndex == -1)
                {
                    // No segment leaves the anchor, so a short stub of
                    // EnableConnectorNullConnectionLength is drawn with the tail pen chosen from
                    // OutState.
                    System.Drawing.Pen BlockTailLinePen = GetBlockTailLinePen(targetCell.Block.EasyTracState.OutState, monitorMode);
                    g.DrawLine(BlockTailLinePen,
                           NanoProject.UI.LogicEditor.DrawingMetrics.EnableConnectorStart.X,
                           NanoProject.UI.LogicEditor.DrawingMetrics.EnableConnectorStart.Y + extentPixels,
                           NanoProject.UI.LogicEditor.DrawingMetrics.EnableConnectorStart.X,
                           NanoProject.UI.LogicEditor.DrawingMetrics.EnableConnectorStart.Y + NanoProject.UI.LogicEditor.DrawingMetrics.EnableConnectorNullConnectionLength + extentPixels);
                }
                else
                {
                    // Here the selected pen is used whenever the connector's ID is in the
                    // selection; there is no monitorMode test. A connected but unselected
                    // connector gets EnableConnectorConnectionLength with the tail pen.
                    if (selection.ConnectorIDs.Contains(ConnIndex))
                        g.DrawLine(_DrawingCache.LinePenSelected,
                               NanoProject.UI.LogicEditor.DrawingMetrics.EnableConnectorStart.X,
                               NanoProject.UI.LogicEditor.DrawingMetrics.EnableConnectorStart.Y + extentPixels,
                               NanoProject.UI.LogicEditor.DrawingMetrics.EnableConnectorStart.X,
                               NanoProject.UI.LogicEditor.DrawingMetrics.EnableConnectorStart.Y + NanoProject.UI.LogicEditor.DrawingMetrics.EnableConnectorConnectionLength + extentPixels);
                    else
                    {
                        System.Drawing.Pen BlockTailLinePen = GetBlockTailLinePen(targetCell.Block.EasyTracState.OutState, monitorMode);
                        g.DrawLine(BlockTailLinePen,
                               NanoProject.UI.LogicEditor.DrawingMetrics.EnableConnectorStart.X,
                               NanoProject.UI.LogicEditor.DrawingMetrics.EnableConnectorStart.Y + extentPixels,
                               NanoProject.UI.LogicEditor.DrawingMetrics.EnableConnectorStart.X,
                               NanoProject.UI.LogicEditor.DrawingMetrics.EnableConnectorStart.Y + NanoProject.UI.LogicEditor.DrawingMetrics.EnableConnectorConnectionLength + extentPixels);
                    }
                }
            }
            else
            {
                // With a Right anchor, a short LinePen stub of EnableConnectorNullConnectionLength
                // is still drawn at the bottom. This happens whatever the connection or selection
                // state, whereas SquareBlock draws nothing for Right.
                g.DrawLine(_DrawingCache.LinePen,
                               NanoProject.UI.LogicEditor.DrawingMetrics.EnableConnectorStart.X,
                               NanoProject.UI.LogicEditor.DrawingMetrics.EnableConnectorStart.Y + extentPixels,
                               NanoProject.UI.LogicEditor.DrawingMetrics.EnableConnectorStart.X,
                               NanoProject.UI.LogicEditor.DrawingMetrics.EnableConnectorStart.Y + NanoProject.UI.LogicEditor.DrawingMetrics.EnableConnectorNullConnectionLength + extentPixels);

            }
        }

        /// <summary>
        /// Paints a diamond-like decision shape stretched for extra rows. It then draws two
        /// outgoing connectors, one downward from OutConnectorStart and one sideways from a
        /// right-hand start point, and labels each with Yes or No. Which of the Yes and No
        /// connections goes down depends on where Yes is anchored. A LoopBack segment in the cell
        /// replaces the normal sideways stub with a fixed loop-back stub.
        /// </summary>
        public void DiamondBlock(System.Drawing.Graphics g, 
                                 NanoProject.UI.LogicEditor.Cells cells,
                                 NanoProject.UI.LogicEditor.Cell targetCell, 
                                 NanoProject.UI.LogicEditor.Selections selection, 
                                 NanoProject.UI.LogicEditor.SegmentPoint IPL, 
                                 bool colorBlocks,
                                 bool monitorMode)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            // The extent is held as a float for the many float offsets below. It is cast back to
            // int only for the half-extent shift of the sideways connector.
            float extent = targetCell.Block.Height - 1;
            Pen blockEdgePen = null;
            if (colorBlocks)
                blockEdgePen = new Pen(_DrawingCache.BlockFillBrush, 1);
            else
                blockEdgePen = new Pen(_DrawingCache.DesignerBrush, 1);

            // The path is built from the top, going clockwise: right-top slope, upper-right arc,
            // right side, lower-right arc, lower right and left slopes, lower-left arc, left side,
            // upper-left arc, left-top slope. Points below the upper corners are shifted by extent
            // * CellSize.Height.
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();

            path.AddLine(NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightTopSideStart,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightTopSideEnd);
            path.AddArc(NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperRightCornerArc,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperRightCornerStartAngle,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperRightCornerSweepAngle);
            // Each vertical side keeps its start Y and adds the extent only to its end Y. The
            // sides therefore lengthen while every point below them moves down, which is what
            // stretches the diamond for taller blocks.
            path.AddLine(NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightSideStart.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightSideStart.Y,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightSideEnd.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightSideEnd.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
            // The lower arcs keep their width and height and move only in Y, so the rounding of
            // the bottom corners is the same size at every block height.
            path.AddArc(NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerArc.X,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerArc.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerArc.Width,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerArc.Height,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerStartAngle,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerSweepAngle);
            path.AddLine(NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightBottomStart.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightBottomStart.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightBottomEnd.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightBottomEnd.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
            path.AddLine(NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftBottomStart.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftBottomStart.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftBottomEnd.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftBottomEnd.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
            path.AddArc(NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerArc.X,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerArc.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerArc.Width,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerArc.Height,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerStartAngle,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerSweepAngle);
            path.AddLine(NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftSideStart.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftSideStart.Y,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftSideEnd.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftSideEnd.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
            path.AddArc(NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperLeftCornerArc,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperLeftCornerStartAngle,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperLeftCornerSweepAngle);
            path.AddLine(NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftTopStart,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftTopEnd);

            // As in EnableBlock, the path is stroked with a fill-coloured temporary pen, filled,
            // and then the pen and path are disposed before the visible outline is drawn.
            g.DrawPath(blockEdgePen, path);
            if (colorBlocks)
                g.FillPath(_DrawingCache.BlockFillBrush, path);
            else
                g.FillPath(_DrawingCache.DesignerBrush, path);
            blockEdgePen.Dispose();
            path.Dispose();

            // The outline is redrawn piece by piece with BlockEdgePen, using exactly the offsets
            // used in the path, so that the edge sits over the fill.
            g.DrawLine(_DrawingCache.BlockEdgePen,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightTopSideStart,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightTopSideEnd);
            g.DrawArc(_DrawingCache.BlockEdgePen,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperRightCornerArc,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperRightCornerStartAngle,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperRightCornerSweepAngle);
            g.DrawLine(_DrawingCache.BlockEdgePen,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightSideStart.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightSideStart.Y,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightSideEnd.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightSideEnd.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
            g.DrawArc(_DrawingCache.BlockEdgePen,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerArc.X,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerArc.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerArc.Width,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerArc.Height,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerStartAngle,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerSweepAngle);
            g.DrawLine(_DrawingCache.BlockEdgePen,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightBottomStart.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightBottomStart.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightBottomEnd.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightBottomEnd.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
            g.DrawLine(_DrawingCache.BlockEdgePen,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftBottomStart.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftBottomStart.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftBottomEnd.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftBottomEnd.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
            g.DrawArc(_DrawingCache.BlockEdgePen,
                      NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerArc.X,
                      NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerArc.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                      NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerArc.Width,
                      NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerArc.Height,
                      NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerStartAngle,
                      NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerSweepAngle);
            g.DrawLine(_DrawingCache.BlockEdgePen,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftSideStart.X,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftSideStart.Y,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftSideEnd.X,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftSideEnd.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
            
            g.DrawArc(_DrawingCache.BlockEdgePen,
                          NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperLeftCornerArc,
                          NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperLeftCornerStartAngle,
                          NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperLeftCornerSweepAngle);
            g.DrawLine(_DrawingCache.BlockEdgePen,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftTopStart,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftTopEnd);
            // Smoothing goes back to Default before the connector stubs and labels are drawn.
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;


            // The loop stops at the first LoopBack segment found in this cell. The flag only
            // decides how the sideways connector is drawn further down.
            bool OverlapFound = false;
            foreach (NanoProject.UI.LogicEditor.Segment TargetSegment in targetCell.Segments)
                if (TargetSegment.Type == NanoProject.LineTypes.LoopBack)
                {
                    OverlapFound = true;
                    break;
                }

            // Yes and no connections exist in all cases
            NanoProject.Connection Yes = targetCell.Block.Connections.Find(NanoProject.Connections.YesConnection);
            NanoProject.Connection No = targetCell.Block.Connections.Find(NanoProject.Connections.NoConnection);
            NanoProject.Connection Top = null;
            NanoProject.Connection Bottom = null;
            EasyTracStates BottomEasyTracState;
            EasyTracStates TopEasyTracState;
            string TopText = String.Empty;
            string BottomText = String.Empty;
            System.Drawing.PointF BottomConnectorStart;

            // When Yes sits at BottomCenter it becomes Top, and otherwise No does. Top is drawn as
            // the downward connector and Bottom as the sideways one, and each connection's
            // EasyTrac state travels with it. BottomText holds Top's label and is drawn beside the
            // downward connector, while TopText holds the other label and is drawn above the
            // sideways one, so each label ends up next to its own line.
            if (Yes.SourceAnchor == NanoProject.Anchors.BottomCenter)
            {
                TopText = NanoProject.UI.Resources.Resources.Label_No;
                BottomText = NanoProject.UI.Resources.Resources.Label_Yes;
                Top = Yes;
                Bottom = No;
                TopEasyTracState = targetCell.Block.EasyTracState.YesState;
                BottomEasyTracState = targetCell.Block.EasyTracState.NoState;
            }
            else
            {
                TopText = NanoProject.UI.Resources.Resources.Label_Yes;
                BottomText = NanoProject.UI.Resources.Resources.Label_No;
                Top = No;
                Bottom = Yes;
                TopEasyTracState = targetCell.Block.EasyTracState.NoState;
                BottomEasyTracState = targetCell.Block.EasyTracState.YesState;
            }

            // A Bottom connection anchored at BottomRight starts its sideways stub from
            // BottomRightConnectorStart. Any other anchor uses RightConnectorStart.
            if (Bottom.SourceAnchor == NanoProject.Anchors.BottomRight)
                BottomConnectorStart = NanoProject.UI.LogicEditor.DrawingMetrics.BottomRightConnectorStart;
            else
                BottomConnectorStart = NanoProject.UI.LogicEditor.DrawingMetrics.RightConnectorStart;
            // The cast to int happens before the division, so this is integer division in whole
            // cells. For example, Height 4 gives extent 3 and then 1, moving the start down one
            // CellSize.Height; Height 2 gives extent 1 and then 0, so there is no shift.
            BottomConnectorStart.Y += ((int)extent / 2) * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height;

            // The index is computed before the anchor test, but it is only used when the Top
            // connection is not anchored at Right. For a Right anchor, no downward stub is drawn.
            int TopConnIndex = ConnectorInx(cells, targetCell, Top.SourceAnchor);
            if (Top.SourceAnchor != NanoProject.Anchors.Right)
            {
                if (TopConnIndex == -1)
                {
                    // This mirrors SquareBlock: an unconnected downward stub is drawn with
                    // InProcessLinePen and lengthened by OutConnectorIPLExtension when the IPL's
                    // address is this cell. Otherwise the short stub uses the tail pen chosen from
                    // Top's state.
                    if (IPL.Address == targetCell.Address)
                        g.DrawLine(_DrawingCache.InProcessLinePen,
                                   NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X,
                                   NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                                   NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X,
                                   NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y + NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorNullConnectionLength +
                                        (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height) + NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorIPLExtension);
                    else
                    {
                        // The pen colour here follows the state of the connection that is drawn
                        // downward, which may be Yes or No depending on the mapping above.
                        System.Drawing.Pen BlockTailLinePen = GetBlockTailLinePen(TopEasyTracState, monitorMode);
                        g.DrawLine(BlockTailLinePen,
                            NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X,
                            NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                            NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X,
                            NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y + NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorNullConnectionLength +
                                 (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
                    }
                }
                else if ((!monitorMode) && (selection.ConnectorIDs.Contains(TopConnIndex)))
                    g.DrawLine(_DrawingCache.LinePenSelected,
                        NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X,
                        NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                        NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X,
                        NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y + NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorConnectionLength + 
                            (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
                else
                {
                    // Connected and not highlighted, so the stub takes the full
                    // OutConnectorConnectionLength with the tail pen for Top's state.
                    System.Drawing.Pen BlockTailLinePen = GetBlockTailLinePen(TopEasyTracState, monitorMode);
                    g.DrawLine(BlockTailLinePen,
                           NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X,
                           NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                           NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X,
                           NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y + NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorConnectionLength +
                                (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
                }
            }

            // The label's right edge sits 2 pixels left of BlockCenter.X: X is BlockCenter.X minus
            // the measured text width minus 2. Y starts at BlockBottomY minus the edge pen width,
            // plus the extent, so the label follows the stretched bottom. For example, a
            // 20-pixel-wide label with BlockCenter.X 50 starts at X 28.
            g.DrawString(BottomText,
                         _DrawingCache.BlockNumberFont,
                         _DrawingCache.BlockTextBrush,
                         new PointF(NanoProject.UI.LogicEditor.DrawingMetrics.BlockCenter.X -
                                        g.MeasureString(BottomText, _DrawingCache.BlockNumberFont).Width - 2,
                                    NanoProject.UI.LogicEditor.DrawingMetrics.BlockBottomY - _DrawingCache.BlockEdgePen.Width + 
                                        (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height)));

            // The sideways connector's index and its selection state are computed once and shared
            // by the branches below. With no segment the index is -1, and -1 is looked up in the
            // selection as it is.
            int _BottomConnIndex = ConnectorInx(cells, targetCell, Bottom.SourceAnchor);
            bool BottomConnSelected = selection.ConnectorIDs.Contains(_BottomConnIndex);

            // If the cell holds a LoopBack segment, the sideways stub always starts at the
            // unshifted RightConnectorStart and has length RightConnectorLoopBackLength. This
            // ignores both BottomConnectorStart and whether a segment leaves the anchor.
            if (OverlapFound)
            {
                if ((!monitorMode) && (BottomConnSelected))
                    g.DrawLine(_DrawingCache.LinePenSelected,
                            NanoProject.UI.LogicEditor.DrawingMetrics.RightConnectorStart.X,
                            NanoProject.UI.LogicEditor.DrawingMetrics.RightConnectorStart.Y,
                            NanoProject.UI.LogicEditor.DrawingMetrics.RightConnectorStart.X + NanoProject.UI.LogicEditor.DrawingMetrics.RightConnectorLoopBackLength,
                            NanoProject.UI.LogicEditor.DrawingMetrics.RightConnectorStart.Y);
                else
                {
                    // In the loop-back case, an unselected stub, or any stub in monitor mode, uses
                    // the tail pen for Bottom's state.
                    System.Drawing.Pen BlockTailLinePen = GetBlockTailLinePen(BottomEasyTracState, monitorMode);
                    g.DrawLine(BlockTailLinePen, 
                           NanoProject.UI.LogicEditor.DrawingMetrics.RightConnectorStart.X,
                           NanoProject.UI.LogicEditor.DrawingMetrics.RightConnectorStart.Y,
                           NanoProject.UI.LogicEditor.DrawingMetrics.RightConnectorStart.X + NanoProject.UI.LogicEditor.DrawingMetrics.RightConnectorLoopBackLength,
                           NanoProject.UI.LogicEditor.DrawingMetrics.RightConnectorStart.Y);
                }
            }
            else if (_BottomConnIndex == -1)
                g.DrawLine(_DrawingCache.LinePen,
                       BottomConnectorStart.X,
                       BottomConnectorStart.Y,
                       BottomConnectorStart.X + NanoProject.UI.LogicEditor.DrawingMetrics.RightConnectorNoConnectionLength,
                       BottomConnectorStart.Y);
            else if (BottomConnSelected)
                g.DrawLine(_DrawingCache.LinePenSelected,
                       BottomConnectorStart.X,
                       BottomConnectorStart.Y,
                       BottomConnectorStart.X + NanoProject.UI.LogicEditor.DrawingMetrics.RightConnectorConnectionLength,
                       BottomConnectorStart.Y);
            else
            {
                // The selected branch just above has no monitorMode test, so a selected sideways
                // connector keeps LinePenSelected even in monitor mode. Only unselected connected
                // stubs reach this state-coloured pen, and they are drawn
                // RightConnectorConnectionLength long.
                System.Drawing.Pen BlockTailLinePen = GetBlockTailLinePen(BottomEasyTracState, monitorMode);
                g.DrawLine(BlockTailLinePen, 
                        BottomConnectorStart.X,
                        BottomConnectorStart.Y,
                        BottomConnectorStart.X + NanoProject.UI.LogicEditor.DrawingMetrics.RightConnectorConnectionLength,
                        BottomConnectorStart.Y);
            }

            // TopText is placed 2 pixels right of BottomConnectorStart and one text height above
            // it, so it sits just over the sideways stub. For example, with a start point of (100,
            // 60) and a text height of 12, it is drawn at (102, 48). In the loop-back case this
            // still uses BottomConnectorStart, not RightConnectorStart.
            SizeF LabelSize = g.MeasureString(TopText, _DrawingCache.BlockNumberFont);
            PointF TopLabelPosition = new PointF(BottomConnectorStart.X + 2,
                                                 BottomConnectorStart.Y - LabelSize.Height);
            g.DrawString(TopText, _DrawingCache.BlockNumberFont, _DrawingCache.BlockTextBrush, TopLabelPosition);
        }

        /// <summary>
        /// Paints the same decision shape as DiamondBlock, but fixed to one cell high and with a
        /// single Out connection drawn downward. It adds a permanent loop-back path from the
        /// metrics, a downward arrowhead at the TopLeft anchor, and an upward chevron at a fixed
        /// point. Yes is always drawn beside the downward stub and No above RightConnectorStart.
        /// </summary>
        public void DiamondBlock_OneDestination(Graphics g, 
                                                NanoProject.UI.LogicEditor.Cells cells, 
                                                NanoProject.UI.LogicEditor.Cell targetCell,
                                                NanoProject.UI.LogicEditor.Selections selection,
                                                NanoProject.UI.LogicEditor.SegmentPoint iplStart,
                                                bool colorBlocks,
                                                bool monitorMode)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            
            // With extent fixed at 0, every extent * CellSize.Height term below is zero. The shape
            // and the connector are therefore drawn at single-cell size whatever Block.Height is.
            float extent = 0;
            Pen blockEdgePen = null;
            if (colorBlocks)
                blockEdgePen = new Pen(_DrawingCache.BlockFillBrush, 1);
            else
                blockEdgePen = new Pen(_DrawingCache.DesignerBrush, 1);

            // The path is identical to DiamondBlock's, but with every vertical offset at zero.
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();

            path.AddLine(NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightTopSideStart,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightTopSideEnd);
            path.AddArc(NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperRightCornerArc,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperRightCornerStartAngle,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperRightCornerSweepAngle);
            path.AddLine(NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightSideStart.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightSideStart.Y,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightSideEnd.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightSideEnd.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
            path.AddArc(NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerArc.X,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerArc.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerArc.Width,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerArc.Height,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerStartAngle,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerSweepAngle);
            path.AddLine(NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightBottomStart.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightBottomStart.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightBottomEnd.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightBottomEnd.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
            path.AddLine(NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftBottomStart.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftBottomStart.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftBottomEnd.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftBottomEnd.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
            path.AddArc(NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerArc.X,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerArc.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerArc.Width,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerArc.Height,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerStartAngle,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerSweepAngle);
            path.AddLine(NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftSideStart.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftSideStart.Y,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftSideEnd.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftSideEnd.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
            path.AddArc(NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperLeftCornerArc,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperLeftCornerStartAngle,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperLeftCornerSweepAngle);
            path.AddLine(NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftTopStart,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftTopEnd);
            // Stroke with the fill-coloured pen, fill, then dispose the temporary pen and path, as
            // in the other shapes.
            g.DrawPath(blockEdgePen, path);
            if (colorBlocks)
                g.FillPath(_DrawingCache.BlockFillBrush, path);
            else
                g.FillPath(_DrawingCache.DesignerBrush, path);
            blockEdgePen.Dispose();
            path.Dispose();

            // The outline is redrawn with BlockEdgePen over the fill, using the same unstretched
            // geometry.
            g.DrawLine(_DrawingCache.BlockEdgePen,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightTopSideStart,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightTopSideEnd);
            g.DrawArc(_DrawingCache.BlockEdgePen,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperRightCornerArc,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperRightCornerStartAngle,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperRightCornerSweepAngle);
            g.DrawLine(_DrawingCache.BlockEdgePen,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightSideStart.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightSideStart.Y,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightSideEnd.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightSideEnd.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
            g.DrawArc(_DrawingCache.BlockEdgePen,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerArc.X,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerArc.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerArc.Width,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerArc.Height,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerStartAngle,
                        NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerRightCornerSweepAngle);
            g.DrawLine(_DrawingCache.BlockEdgePen,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightBottomStart.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightBottomStart.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightBottomEnd.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondRightBottomEnd.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
            g.DrawLine(_DrawingCache.BlockEdgePen,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftBottomStart.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftBottomStart.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftBottomEnd.X,
                         NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftBottomEnd.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
            g.DrawArc(_DrawingCache.BlockEdgePen,
                      NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerArc.X,
                      NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerArc.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                      NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerArc.Width,
                      NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerArc.Height,
                      NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerStartAngle,
                      NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLowerLeftCornerSweepAngle);
            g.DrawLine(_DrawingCache.BlockEdgePen,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftSideStart.X,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftSideStart.Y,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftSideEnd.X,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftSideEnd.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
            g.DrawArc(_DrawingCache.BlockEdgePen,
                          NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperLeftCornerArc,
                          NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperLeftCornerStartAngle,
                          NanoProject.UI.LogicEditor.DrawingMetrics.DiamondUpperLeftCornerSweepAngle);
            g.DrawLine(_DrawingCache.BlockEdgePen,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftTopStart,
                            NanoProject.UI.LogicEditor.DrawingMetrics.DiamondLeftTopEnd);
            // Default smoothing is restored before the stubs, labels and loop-back lines.
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;


            // The labels are fixed here rather than mapped from anchors: Label_Yes goes beside the
            // downward stub and Label_No above the sideways start point.
            string BottomText = NanoProject.UI.Resources.Resources.Label_No;
            string TopText = NanoProject.UI.Resources.Resources.Label_Yes;
            
            // There is no half-extent shift here, so the No label is positioned from the unshifted
            // RightConnectorStart.
            PointF BottomConnectorStart = NanoProject.UI.LogicEditor.DrawingMetrics.RightConnectorStart;


            // The Out connection is used without a null test. A Right anchor skips the downward
            // stub entirely, and any other anchor follows the same unconnected, IPL, selected and
            // tail-pen cases as SquareBlock.
            NanoProject.Connection Control = targetCell.Block.Connections.Find(NanoProject.Connections.OutConnection);
            int ConnIndex = ConnectorInx(cells, targetCell, Control.SourceAnchor);
            if (Control.SourceAnchor != NanoProject.Anchors.Right)
            {
                if (ConnIndex == -1)
                {
                    // When nothing leaves the anchor and the IPL starts in this cell, the stub
                    // uses InProcessLinePen and is extended by OutConnectorIPLExtension.
                    if (iplStart.Address == targetCell.Address)
                        g.DrawLine(_DrawingCache.InProcessLinePen,
                                     NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X,
                                     NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height),
                                     NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X,
                                     NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y + NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorNullConnectionLength +
                                        (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height) + NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorIPLExtension);
                    else
                    {
                        // Unconnected stub with no IPL here: short null-length stub with the tail
                        // pen for OutState.
                        System.Drawing.Pen BlockTailLinePen = GetBlockTailLinePen(targetCell.Block.EasyTracState.OutState, monitorMode);
                        g.DrawLine(BlockTailLinePen
                            , NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X
                            , NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height)
                            , NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X, NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y + 
                                NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorNullConnectionLength + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
                    }
                }
                else if ((!monitorMode) && (selection.ConnectorIDs.Contains(ConnIndex)))
                        g.DrawLine(_DrawingCache.LinePenSelected
                            , NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X
                            , NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height)
                            , NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X, NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y +
                                NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorConnectionLength + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
                    else
                    {
                        // Connected and not highlighted, so the stub is full connection length
                        // with the tail pen for OutState.
                        System.Drawing.Pen BlockTailLinePen = GetBlockTailLinePen(targetCell.Block.EasyTracState.OutState, monitorMode);
                        g.DrawLine(BlockTailLinePen
                            , NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X
                            , NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height)
                            , NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.X, NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorStart.Y +
                                NanoProject.UI.LogicEditor.DrawingMetrics.OutConnectorConnectionLength + (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height));
                    }
            }

            // The Yes label is right-aligned 2 pixels left of BlockCenter.X at the block's bottom.
            // This uses the same formula as DiamondBlock, with a zero extent.
            g.DrawString(TopText
                , _DrawingCache.BlockNumberFont
                , _DrawingCache.BlockTextBrush
                , new PointF(NanoProject.UI.LogicEditor.DrawingMetrics.BlockCenter.X -
                    g.MeasureString(TopText, _DrawingCache.BlockNumberFont).Width - 2, NanoProject.UI.LogicEditor.DrawingMetrics.BlockBottomY - _DrawingCache.BlockEdgePen.Width +
                        (extent * NanoProject.UI.LogicEditor.DrawingMetrics.CellSize.Height)));

            bool blockSelected = selection.HasBlock(targetCell.Block.Address);
            Pen pen1 = null;
            if ((!monitorMode) && (blockSelected))
                pen1 = _DrawingCache.LinePenSelected;
            else
              if (colorBlocks)
                pen1 = _DrawingCache.DoLoopLinePen;
            else
                pen1 = _DrawingCache.LinePen;
            // This assignment replaces whatever pen1 held, so the loop-back lines, the arrowhead
            // and the chevron below all take their pen from the block's BlockState through
            // GetBlockTailLinePen. That is LinePen in edit mode.
            pen1 = GetBlockTailLinePen(targetCell.Block.EasyTracState.BlockState, monitorMode);
            // Every line in PermanentLoopBackLine is drawn as fixed geometry from the metrics,
            // independent of any Segment in the cell.
            foreach (NanoProject.UI.LogicEditor.DrawingMetrics.LineF l in NanoProject.UI.LogicEditor.DrawingMetrics.PermanentLoopBackLine)
                g.DrawLine(pen1, l.Start, l.End);
     
            // A downward arrowhead goes at the TopLeft anchor. Selected is passed as false, so its
            // outline uses pen1. DrawPermanentLineEnd leaves the smoothing mode at None afterward.
            System.Drawing.Brush lineBrush = _DrawingCache.LineBrush;
            DrawPermanentLineEnd(g
                , NanoProject.UI.Directions.Down
                , NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.TopLeft]
                , pen1, lineBrush, false, monitorMode);



            // The No label sits 2 pixels right of RightConnectorStart and one text height above
            // it.
            g.DrawString(BottomText
                , _DrawingCache.BlockNumberFont, _DrawingCache.BlockTextBrush
                , new PointF(BottomConnectorStart.X + 2
                , BottomConnectorStart.Y - g.MeasureString(BottomText, _DrawingCache.BlockNumberFont).Height));

            // This chevron is drawn at fixed coordinates. Its tip is lifted by half of
            // ArrowOffsetY, and its two arms spread ArrowOffsetX to each side and ArrowOffsetY
            // downward, so it points up and is centred vertically on the given Y. For example,
            // with ArrowOffsetY 6 the tip is 3 pixels above that Y and the arm ends are 3 pixels
            // below it.
            PointF Destination = new PointF();
            Destination.X = 317;
            Destination.Y = 85 - NanoProject.UI.LogicEditor.DrawingMetrics.ArrowOffsetY / 2;
            g.DrawLine(pen1, Destination.X, Destination.Y, Destination.X - NanoProject.UI.LogicEditor.DrawingMetrics.ArrowOffsetX, Destination.Y + NanoProject.UI.LogicEditor.DrawingMetrics.ArrowOffsetY);
            g.DrawLine(pen1, Destination.X, Destination.Y, Destination.X + NanoProject.UI.LogicEditor.DrawingMetrics.ArrowOffsetX, Destination.Y + NanoProject.UI.LogicEditor.DrawingMetrics.ArrowOffsetY);
        }

        /// <summary>
        /// Returns the pen for a connector stub or block tail. In edit mode the state is ignored.
        /// In monitor mode the Unknown, Never, Sometimes and Always states select LinePen or one of
        /// the three EasyTrac pens from the cache.
        /// </summary>
        private System.Drawing.Pen GetBlockTailLinePen(NanoProject.EasyTracStates connectorState,
                                         bool monitorMode)
        {
            Pen pen1 = null;
            // Outside monitor mode every caller gets plain LinePen, whatever state it passes.
            if (!monitorMode)
            {
                pen1 = _DrawingCache.LinePen;
            }
            else
            {
                // A state outside the four listed cases leaves pen1 null, and null is returned.
                switch (connectorState)
                {
                    case NanoProject.EasyTracStates.Unknown:
                        pen1 = _DrawingCache.LinePen;
                        break;
                    case NanoProject.EasyTracStates.Never:
                        pen1 = _DrawingCache.EasyTracNeverPen;
                        break;
                    case NanoProject.EasyTracStates.Sometimes:
                        pen1 = _DrawingCache.EasyTracSometimesPen;
                        break;
                    case NanoProject.EasyTracStates.Always:
                        pen1 = _DrawingCache.EasyTracAlwaysPen;
                        break;
                }
            }
            return pen1;
        }

        /// <summary>
        /// Searches all Segments in the cell for any that originate from the target connector.
        /// Returns the ID of the segment, or -1 to indicate no Segment found
        /// </summary>
        private int ConnectorInx(NanoProject.UI.LogicEditor.Cells cells, NanoProject.UI.LogicEditor.Cell targetCell, NanoProject.Anchors originAnchor)
        {
            // For a block taller than one row, a BottomLeft connector is looked up in the cell of
            // the block's last row, in the same column. For example, a block at row 5 with Height
            // 3 is measured at row 7. Every other anchor, and every one-row block, uses targetCell
            // itself.
            NanoProject.UI.LogicEditor.Cell Measured;
            if (targetCell.Block.Height > 1)
                if (originAnchor == NanoProject.Anchors.BottomLeft)
                    // This connector is connected to the first cell on the next row because there are 
                    // more cells on this block.
                    Measured = cells[targetCell.Address.Row + (targetCell.Block.Height - 1), targetCell.Address.Col];
                else
                    Measured = targetCell;
            else
                Measured = targetCell;


            // Only segments that start at this cell, are marked as the origin, and leave from the
            // requested anchor count. Among those, the highest ConnectorID wins. With none, or
            // with only IDs of -1 or lower, the result stays -1, which every caller treats as "not
            // connected".
            int Result = -1;
            foreach (NanoProject.UI.LogicEditor.Segment Segment in Measured.Segments)
                if ((Segment.Start.Origin) && (Segment.Start.Anchor == originAnchor) && (Segment.Start.Address == Measured.Address))
                    if (Segment.ConnectorID > Result)
                        Result = Segment.ConnectorID;

            return Result;
        }

        /// <summary>
        /// Draws four square handles at the fixed SelectionHandleTop, Right, Bottom and Left
        /// positions. Each handle is first outlined with BlockEdgePen and then filled with
        /// DesignerBrush inside the outline.
        /// </summary>
        public void SelectionHandles(System.Drawing.Graphics g)
        {
            g.DrawRectangle(_DrawingCache.BlockEdgePen,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleTop.X,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleTop.Y,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleSize.Width,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleSize.Height);
            g.DrawRectangle(_DrawingCache.BlockEdgePen,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleRight.X,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleRight.Y,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleSize.Width,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleSize.Height);
            g.DrawRectangle(_DrawingCache.BlockEdgePen,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleBottom.X,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleBottom.Y, 
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleSize.Width,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleSize.Height);
            g.DrawRectangle(_DrawingCache.BlockEdgePen,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleLeft.X,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleLeft.Y,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleSize.Width,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleSize.Height);

            // Each fill is inset one unit on every side and is two units smaller overall, so the
            // outline stays visible around it. For example, a 7 by 7 handle at (10, 10) is filled
            // as a 5 by 5 square at (11, 11).
            g.FillRectangle(_DrawingCache.DesignerBrush,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleTop.X + 1,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleTop.Y + 1,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleSize.Width - 2,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleSize.Height - 2);
            g.FillRectangle(_DrawingCache.DesignerBrush,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleRight.X + 1,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleRight.Y + 1,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleSize.Width - 2,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleSize.Height - 2);
            g.FillRectangle(_DrawingCache.DesignerBrush,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleBottom.X + 1,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleBottom.Y + 1,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleSize.Width - 2,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleSize.Height - 2);
            g.FillRectangle(_DrawingCache.DesignerBrush,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleLeft.X + 1,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleLeft.Y + 1,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleSize.Width - 2,
                            NanoProject.UI.LogicEditor.DrawingMetrics.SelectionHandleSize.Height - 2);
        }

        /// <summary>
        /// Draws each entry with a non-empty Text through DrawTextWithSymbols at its own Address,
        /// using BlockTextBrush and the supplied font. Empty entries are skipped, and the list is
        /// read in order.
        /// </summary>
        public void BlockText(System.Drawing.Graphics g, System.Collections.Generic.List<NanoProject.UI.LogicEditor.BlockText> blockTexts, System.Drawing.Font textFont)
        {
            foreach (NanoProject.UI.LogicEditor.BlockText bt in blockTexts)
                if (bt.Text.Length > 0)
                    NanoProject.UI.LogicEditorBase.DrawingUtilities.DrawTextWithSymbols(g, _DrawingCache.BlockTextBrush, textFont, bt.Text, bt.Address);
        }

        /// <summary>
        /// Draws one Segment of a line as seen from the cell at cellAddress, in five steps. It
        /// finds the two end points within this cell, shortening a cross-cell segment to a stub,
        /// and trims those ends for crossovers and corners. It then picks the pen and brush from
        /// the edit or monitor state, draws any hop arcs, the line and a corner arc, and adds an
        /// arrowhead on the last permanent segment. Finally it draws a chevron at the middle of a
        /// half-cell the segment spans. LoopBack segments take a short path with fixed geometry and
        /// return early.
        /// </summary>
        public void Segment(Graphics g, 
                            NanoProject.UI.LineStyles lineType, 
                            NanoProject.UI.LogicEditor.Segment targetSegment, 
                            NanoProject.UI.Directions nextSegmentDirection, 
                            NanoProject.Blocks.BlockAddress cellAddress, 
                            bool firstSegment, bool lastSegment, 
                            bool selected, 
                            bool drawInColor, 
                            bool monitorMode, 
                            NanoProject.UI.CrossOverOptions crossOverOption,
                            EasyTracStates easyTracState)
        {
            // The four flags are copied into locals so that the cross-cell logic below can switch
            // off the corner and crossover handling for the end that lies outside this cell,
            // without changing the Segment itself.
            bool startCorner = targetSegment.Start.Corner;
            bool endCorner = targetSegment.End.Corner;
            bool startCrossOver = targetSegment.Start.CrossOver;
            bool endCrossOver = targetSegment.End.CrossOver;

            // AnchorPoints is indexed by the anchor's enum value. The start point begins at the
            // start anchor and may be replaced below when this cell holds only the end.
            PointF startPos = NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)targetSegment.Start.Anchor];
            // endPos stays PointF.Empty, which is (0,0), when the two ends lie in different cells
            // but their anchors match none of the four opposite-side pairs tested below.
            PointF endPos = PointF.Empty;

            // X,Y positions are now established as the ends of the segment. All that remains is to determine if one or both points is
            // on a different cell, and if so then the sex of that point needs to be changed.
            if (targetSegment.Start.Address == targetSegment.End.Address)
            {
                // both ends of the segment are in this cell, so the position calculated is OK.
                endPos = NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)targetSegment.End.Anchor];
            }
            else if ((NanoProject.UI.LogicEditor.FCEUtil.OnTheBottom(targetSegment.Start.Anchor)) && (NanoProject.UI.LogicEditor.FCEUtil.OnTheTop(targetSegment.End.Anchor)))
            {
                // Segment starts at the bottom of one cell, proceeds to the top of another
                if (targetSegment.Start.Address == cellAddress)
                {
                    // this cell is the start point
                    endPos = NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)targetSegment.Start.Anchor];
                    // Seen from the start cell, the line runs InterCellLineLength downward from
                    // the start anchor. The far end is not drawn here, so its corner and crossover
                    // flags are cleared.
                    endPos.Y += NanoProject.UI.LogicEditor.DrawingMetrics.InterCellLineLength;
                    
                    endCorner = false;
                    endCrossOver = false;
                }
                else
                {
                    // this cell is the end point (or there isn't one)
                    startPos = NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)targetSegment.End.Anchor];
                    // Seen from the end cell, the line is a stub from InterCellLineLength above
                    // the end anchor down to it. The start lies in the other cell, so its flags
                    // are cleared.
                    startPos.Y -= NanoProject.UI.LogicEditor.DrawingMetrics.InterCellLineLength;
                    
                    endPos = NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)targetSegment.End.Anchor];
                    
                    startCorner = false;
                    startCrossOver = false;
                }
            }
            else if ((NanoProject.UI.LogicEditor.FCEUtil.OnTheTop(targetSegment.Start.Anchor)) && (NanoProject.UI.LogicEditor.FCEUtil.OnTheBottom(targetSegment.End.Anchor)))
            {
                // The mirror case: the segment leaves the top of one cell for the bottom of
                // another. The start cell draws its stub upward from the start anchor.
                if (targetSegment.Start.Address == cellAddress)
                {
                    endPos = NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)targetSegment.Start.Anchor];
                    endPos.Y -= NanoProject.UI.LogicEditor.DrawingMetrics.InterCellLineLength;
                    
                    endCorner = false;
                    endCrossOver = false;
                }
                else
                {
                    // In the end cell the stub rises from InterCellLineLength below the end anchor
                    // up to it, and the start flags are cleared.
                    endPos = NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)targetSegment.End.Anchor];
                    startPos = NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)targetSegment.End.Anchor];
                    startPos.Y += NanoProject.UI.LogicEditor.DrawingMetrics.InterCellLineLength;
                    
                    startCorner = false;
                    startCrossOver = false;
                }
            }
            else if ((NanoProject.UI.LogicEditor.FCEUtil.OnTheLeft(targetSegment.Start.Anchor)) && (NanoProject.UI.LogicEditor.FCEUtil.OnTheRight(targetSegment.End.Anchor)))
            {
                // The segment leaves a left-side anchor for a right-side anchor in another cell.
                // The start cell draws its stub leftward by InterCellLineLength.
                if (targetSegment.Start.Address == cellAddress)
                {
                    endPos = NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)targetSegment.Start.Anchor];
                    endPos.X -= NanoProject.UI.LogicEditor.DrawingMetrics.InterCellLineLength;
                    
                    endCorner = false;
                    endCrossOver = false;
                }
                else
                {
                    // The end cell draws from InterCellLineLength right of its end anchor back to
                    // the anchor.
                    startPos = NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)targetSegment.End.Anchor];
                    startPos.X += NanoProject.UI.LogicEditor.DrawingMetrics.InterCellLineLength;
                    
                    endPos = NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)targetSegment.End.Anchor];
                    
                    startCorner = false;
                    startCrossOver = false;
                }
            }
            else if ((NanoProject.UI.LogicEditor.FCEUtil.OnTheRight(targetSegment.Start.Anchor)) && (NanoProject.UI.LogicEditor.FCEUtil.OnTheLeft(targetSegment.End.Anchor)))
            {
                // The segment leaves a right-side anchor for a left-side anchor in another cell.
                // The start cell extends its stub rightward by InterCellLineLength.
                if (targetSegment.Start.Address == cellAddress)
                {
                    endPos = NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)targetSegment.Start.Anchor];
                    endPos.X += NanoProject.UI.LogicEditor.DrawingMetrics.InterCellLineLength;
                    
                    endCorner = false;
                    endCrossOver = false;
                }
                else
                {
                    // The end cell draws from InterCellLineLength left of its end anchor to the
                    // anchor.
                    startPos = NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)targetSegment.End.Anchor];
                    startPos.X -= NanoProject.UI.LogicEditor.DrawingMetrics.InterCellLineLength;
                    
                    endPos = NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)targetSegment.End.Anchor];
                    
                    startCorner = false;
                    startCrossOver = false;
                }
            }

            // The two flags say which hop arcs to draw; the arc points say where. Break leaves the
            // gaps made below but sets neither flag, so no arc is drawn.
            bool hopPointBackward = false;
            bool hopPointForward = false;
            PointF hopPointBwdArc = PointF.Empty;
            PointF hopPointFwdArc = PointF.Empty;
            // A crossover at the start is handled only when that end is not also a corner, and
            // only for the HopOver and Break options. Any other option leaves the point where it
            // is.
            if ((startCrossOver) && (!startCorner))
                if ((crossOverOption == CrossOverOptions.HopOver) || (crossOverOption == CrossOverOptions.Break))
                    switch (targetSegment.Direction)
                    {
                        // Going up, the start is pulled up by HopOverOffset and the arc point is
                        // the new start. For example, with HopOverOffset 4 a start Y of 80 becomes
                        // 76.
                        case NanoProject.UI.Directions.Up:
                            startPos.Y -= NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset;
                            hopPointBwdArc = startPos;
                            if (crossOverOption == CrossOverOptions.HopOver)
                                hopPointBackward = true;
                            break;
                        case NanoProject.UI.Directions.Down:
                            startPos.Y += NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset;
                            hopPointFwdArc = startPos;
                            if (crossOverOption == CrossOverOptions.HopOver)
                                hopPointForward = true;
                            break;
                        case NanoProject.UI.Directions.Right:
                            // Going right, the arc point is HopOverOffset left of the original
                            // start, and the start itself moves HopOverOffset right. For example,
                            // with offset 4 a start X of 10 gives an arc point at X 6 and a line
                            // start at X 14.
                            hopPointBwdArc = new PointF(startPos.X - NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset, startPos.Y);
                            startPos.X += NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset;
                            if (crossOverOption == CrossOverOptions.HopOver)
                                hopPointBackward = true;
                            break;
                        case NanoProject.UI.Directions.Left:
                            // Going left, the arc point is HopOverOffset right of the start, and
                            // the line start moves left by the same amount.
                            hopPointFwdArc = new PointF(startPos.X + NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset, startPos.Y);
                            startPos.X -= NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset;
                            if (crossOverOption == CrossOverOptions.HopOver)
                                hopPointForward = true;
                            break;
                    }
            // A crossover at the end is handled the same way but mirrored: the end is pulled back
            // toward the start so the line stops short of the crossing.
            if ((endCrossOver) && (!endCorner))
                if ((crossOverOption == CrossOverOptions.HopOver) || (crossOverOption == CrossOverOptions.Break))
                    switch (targetSegment.Direction)
                    {
                        case NanoProject.UI.Directions.Up:
                            // Going up, the end moves down by HopOverOffset and the forward arc
                            // point is that new end.
                            endPos.Y += NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset;
                            hopPointFwdArc = endPos;
                            if (crossOverOption == CrossOverOptions.HopOver)
                                hopPointForward = true;
                            break;
                        case NanoProject.UI.Directions.Down:
                            endPos.Y -= NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset;
                            hopPointBwdArc = endPos;
                            if (crossOverOption == CrossOverOptions.HopOver)
                                hopPointBackward = true;
                            break;
                        case NanoProject.UI.Directions.Right:
                            // Going right, the forward arc point is HopOverOffset past the
                            // original end, and the end moves HopOverOffset back to the left.
                            hopPointFwdArc = new PointF(endPos.X + NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset, endPos.Y);
                            endPos.X -= NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset;
                            if (crossOverOption == CrossOverOptions.HopOver)
                                hopPointForward = true;
                            break;
                        case NanoProject.UI.Directions.Left:
                            // Going left, the backward arc point is HopOverOffset past the
                            // original end on the left, and the end moves HopOverOffset back to
                            // the right.
                            hopPointBwdArc = new PointF(endPos.X - NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset, endPos.Y);
                            endPos.X += NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset;
                            if (crossOverOption == CrossOverOptions.HopOver)
                                hopPointBackward = true;
                            break;
                    }

            // A start corner moves the start HopOverOffset along the direction of travel, so the
            // straight line begins clear of the corner point.
            if (startCorner)
                switch (targetSegment.Direction)
                {
                    case NanoProject.UI.Directions.Up:
                        startPos.Y -= NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset;
                        break;
                    case NanoProject.UI.Directions.Down:
                        startPos.Y += NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset;
                        break;
                    case NanoProject.UI.Directions.Left:
                        startPos.X -= NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset;
                        break;
                    case NanoProject.UI.Directions.Right:
                        startPos.X += NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset;
                        break;
                }

            // The corner arc's position and angles are set only when the end is a corner and the
            // next direction is perpendicular. Otherwise they stay at their defaults of (0,0) and
            // 0 degrees.
            PointF arcPos = PointF.Empty;
            int arcStartAngle = 0;
            int arcSweepAngle = 0;
            if (endCorner)
                switch (targetSegment.Direction)
                {
                    // Going up into a corner, the end is pulled back down by HopOverOffset. The
                    // arc box is then placed to the left, two offsets over, for a left turn, or at
                    // the end X for a right turn, and in both cases one offset above.
                    case NanoProject.UI.Directions.Up:
                        endPos.Y += NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset;
                        switch (nextSegmentDirection)
                        {
                            case NanoProject.UI.Directions.Left:
                                // For a left turn after going up, the box corner sits two offsets
                                // left of and one offset above the pulled-back end. For example,
                                // an end of (50, 24) with offset 4 gives (42, 20), starting at 270
                                // degrees and sweeping 90.
                                arcPos = new PointF(endPos.X - (NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset * 2), endPos.Y - NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset);
                                arcStartAngle = 270;
                                arcSweepAngle = 90;
                                break;
                            case NanoProject.UI.Directions.Right:
                                arcPos = new PointF(endPos.X, endPos.Y - NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset);
                                arcStartAngle = 180;
                                arcSweepAngle = 90;
                                break;
                        }
                        break;
                    case NanoProject.UI.Directions.Down:
                        // Going down into a corner, the end is pulled back up by HopOverOffset.
                        // The box is placed left for a left turn or at the end X for a right turn,
                        // with start angles of 0 and 90 degrees.
                        endPos.Y -= NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset;
                        switch (nextSegmentDirection)
                        {
                            case NanoProject.UI.Directions.Left:
                                arcPos = new PointF(endPos.X - (NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset * 2), endPos.Y - NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset);
                                arcStartAngle = 0;
                                arcSweepAngle = 90;
                                break;
                            case NanoProject.UI.Directions.Right:
                                arcPos = new PointF(endPos.X, endPos.Y - NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset);
                                arcStartAngle = 90;
                                arcSweepAngle = 90;
                                break;
                        }
                        break;
                    case NanoProject.UI.Directions.Right:
                        // Going right into a corner, the end is pulled back left by HopOverOffset.
                        // The box sits one offset left of it, and two offsets up for an upward
                        // turn, with a positive sweep for up and a negative sweep for down.
                        endPos.X -= NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset;
                        switch (nextSegmentDirection)
                        {
                            case NanoProject.UI.Directions.Up:
                                arcPos = new PointF(endPos.X - NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset, endPos.Y - (NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset * 2));
                                arcStartAngle = 0;
                                arcSweepAngle = 90;
                                break;
                            case NanoProject.UI.Directions.Down:
                                arcPos = new PointF(endPos.X - NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset, endPos.Y);
                                arcStartAngle = 0;
                                arcSweepAngle = -90;
                                break;
                        }
                        break;
                    case NanoProject.UI.Directions.Left:
                        // Going left into a corner, the end is pulled back right by HopOverOffset.
                        // It uses the same box placement as the right-going case, but with start
                        // angles of 90 and 270 degrees.
                        endPos.X += NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset;
                        switch (nextSegmentDirection)
                        {
                            case NanoProject.UI.Directions.Up:
                                arcPos = new PointF(endPos.X - NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset, endPos.Y - (NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset * 2));
                                arcStartAngle = 90;
                                arcSweepAngle = 90;
                                break;
                            case NanoProject.UI.Directions.Down:
                                arcPos = new PointF(endPos.X - NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset, endPos.Y);
                                arcStartAngle = 270;
                                arcSweepAngle = -90;
                                break;
                        }
                        break;
                }

            // which style of pen should be used for drawing
            Pen linePen = null;
            // The brush is used only to fill arrowheads. It is LineBrush in every case except an
            // edit-mode DoLoop segment, which gets DoLoopLineBrush.
            Brush lineBrush = null;
            // Edit mode chooses the pen by selection, then by line style, then by segment type.
            // Monitor mode ignores selection and style and chooses by easyTracState.
            if (!monitorMode)
            {
                // Selection overrides the style, so a selected in-process or permanent line is
                // drawn with LinePenSelected.
                if (selected)
                {
                    linePen = _DrawingCache.LinePenSelected;
                    lineBrush = _DrawingCache.LineBrush;
                }
                else
                    switch (lineType)
                    {
                        case LineStyles.InProcess:
                            linePen = _DrawingCache.InProcessLinePen;
                            lineBrush = _DrawingCache.LineBrush;
                            break;
                        case LineStyles.InProcessMouse:
                            linePen = _DrawingCache.InProcessMouseLinePen;
                            lineBrush = _DrawingCache.LineBrush;
                            break;
                        case LineStyles.Permanent:
                            switch (targetSegment.Type)
                            {
                                case LineTypes.Normal:
                                    linePen = _DrawingCache.LinePen;
                                    lineBrush = _DrawingCache.LineBrush;
                                    break;
                                case LineTypes.LoopBack:
                                    linePen = _DrawingCache.LinePen;
                                    lineBrush = _DrawingCache.LineBrush;
                                    break;
                                // DoLoop lines get the coloured DoLoopLinePen only when
                                // drawInColor is set. Their arrowhead brush is DoLoopLineBrush
                                // either way.
                                case LineTypes.DoLoop:
                                    if (drawInColor)
                                        linePen = _DrawingCache.DoLoopLinePen;
                                    else
                                        linePen = _DrawingCache.LinePen;
                                    lineBrush = _DrawingCache.DoLoopLineBrush;
                                    break;
                            }
                            break;
                    }
            }
            else
            {
                // In monitor mode an Unknown state falls back to the edit-mode pens, including the
                // DoLoop colour rule. The other three states map to their EasyTrac pens.
                lineBrush = _DrawingCache.LineBrush;
                switch(easyTracState)
                {
                    case EasyTracStates.Unknown:
                        if (targetSegment.Type == LineTypes.DoLoop)
                        {
                            if (drawInColor)
                                linePen = _DrawingCache.DoLoopLinePen;
                            else
                                linePen = _DrawingCache.LinePen;
                        }
                        else
                            linePen = _DrawingCache.LinePen;
                        break;
                    case EasyTracStates.Always:
                        linePen = _DrawingCache.EasyTracAlwaysPen;
                        break;
                    case EasyTracStates.Sometimes:
                        linePen = _DrawingCache.EasyTracSometimesPen;
                        break;
                    case EasyTracStates.Never:
                        linePen = _DrawingCache.EasyTracNeverPen;
                        break;
                }
            }

            // A LoopBack segment ignores the end points, hops and corners computed above. It draws
            // three fixed lines from the LoopBack metric points, namely 0 to 1, 1 to 2 and 3 to 4,
            // and then returns before the mid-line chevron.
            if (targetSegment.Type == LineTypes.LoopBack)
            {
                g.DrawLine(linePen, NanoProject.UI.LogicEditor.DrawingMetrics.LoopBack[0], NanoProject.UI.LogicEditor.DrawingMetrics.LoopBack[1]);
                g.DrawLine(linePen, NanoProject.UI.LogicEditor.DrawingMetrics.LoopBack[1], NanoProject.UI.LogicEditor.DrawingMetrics.LoopBack[2]);
                g.DrawLine(linePen, NanoProject.UI.LogicEditor.DrawingMetrics.LoopBack[3], NanoProject.UI.LogicEditor.DrawingMetrics.LoopBack[4]);
                // The arrowhead points down at the segment's end anchor itself, not at the
                // adjusted endPos.
                DrawPermanentLineEnd(g, NanoProject.UI.Directions.Down, NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)targetSegment.End.Anchor], linePen, lineBrush, selected, monitorMode);
                Utilities.Tracer.PaintTrace.TraceEvent(System.Diagnostics.TraceEventType.Verbose, 10, "Drawing a loopback line in cell @ " + targetSegment.Start.Address.Row.ToString() + "," + targetSegment.Start.Address.Col.ToString());
                return;
            }

            // The forward hop arc is drawn before the straight line, with high-quality smoothing
            // for the curve.
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            if (hopPointForward)
            {
                // For vertical travel the arc box is one offset left of the hop point and two
                // offsets above it, sweeping from 90 to 0 degrees. For horizontal travel it is two
                // offsets left and one offset above, sweeping from 270 to 180 degrees.
                if ((targetSegment.Direction == NanoProject.UI.Directions.Up) || (targetSegment.Direction == NanoProject.UI.Directions.Down))
                    g.DrawArc(linePen, 
                              hopPointFwdArc.X - NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset,
                              hopPointFwdArc.Y - (NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset * 2),
                              NanoProject.UI.LogicEditor.DrawingMetrics.HopOverArcSize.Width,
                              NanoProject.UI.LogicEditor.DrawingMetrics.HopOverArcSize.Height, 90, -90);
                else
                    g.DrawArc(linePen, 
                              hopPointFwdArc.X - (NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset * 2), 
                              hopPointFwdArc.Y - NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset,
                              NanoProject.UI.LogicEditor.DrawingMetrics.HopOverArcSize.Width, 
                              NanoProject.UI.LogicEditor.DrawingMetrics.HopOverArcSize.Height, 270, -90);
            }
            // The straight part of the segment is drawn with Default smoothing. High quality is
            // switched back on straight afterward for the arcs that follow.
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            g.DrawLine(linePen, startPos, endPos);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            // The backward hop arc box sits at the hop point. It is shifted one offset left for
            // vertical travel and one offset up for horizontal travel, and sweeps 90 degrees in
            // each case.
            if (hopPointBackward)
            {
                if ((targetSegment.Direction == NanoProject.UI.Directions.Up) || (targetSegment.Direction == NanoProject.UI.Directions.Down))
                    g.DrawArc(linePen, hopPointBwdArc.X - NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset, hopPointBwdArc.Y,
                              NanoProject.UI.LogicEditor.DrawingMetrics.HopOverArcSize.Width, NanoProject.UI.LogicEditor.DrawingMetrics.HopOverArcSize.Height, -90, 90);
                else
                    g.DrawArc(linePen, hopPointBwdArc.X, hopPointBwdArc.Y - NanoProject.UI.LogicEditor.DrawingMetrics.HopOverOffset,
                              NanoProject.UI.LogicEditor.DrawingMetrics.HopOverArcSize.Width, NanoProject.UI.LogicEditor.DrawingMetrics.HopOverArcSize.Height, 270, 90);
            }
            // The corner arc uses the box and angles chosen above, at CornerArcSize.
            if (endCorner)
                g.DrawArc(linePen, arcPos.X, arcPos.Y, NanoProject.UI.LogicEditor.DrawingMetrics.CornerArcSize.Width, NanoProject.UI.LogicEditor.DrawingMetrics.CornerArcSize.Height, arcStartAngle, arcSweepAngle);

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            // Arrowheads appear only on the last segment of a permanent line, placed at the final
            // endPos and pointing in the segment's direction. In-process lines get none.
            if (lastSegment)
                if (lineType == NanoProject.UI.LineStyles.Permanent)
                {
                    DrawPermanentLineEnd(g, targetSegment.Direction, endPos, linePen, lineBrush, selected, monitorMode);
                }

            // These are the midpoints of the four half-cell spans. For example, with TopCenter.Y
            // 0, Center.Y 40 and BottomCenter.Y 80, DownArrowYPos is 20 and UpArrowYPos is 60. The
            // X positions are found the same way from Left, Center and Right.
            float UpArrowYPos = NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.Center].Y +
                (NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.BottomCenter].Y -
                    NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.Center].Y) / 2;
            float DownArrowYPos = NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.TopCenter].Y +
                (NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.Center].Y -
                    NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.TopCenter].Y) / 2;
            float LeftArrowXPos = NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.Left].X +
                (NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.Center].X -
                    NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.Left].X) / 2;
            float RightArrowXPos = NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.Center].X +
                (NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.Right].X -
                    NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.Center].X) / 2;
            // ArrowLength stays 0 when the segment spans neither half-cell, which keeps the
            // chevron from being drawn.
            PointF ArrowDest = new PointF();
            float ArrowLength = 0;
            switch (targetSegment.Direction)
            {
                // Going up, the lower half is tested first and then the upper half. The chevron's
                // X is the start X, and its length is the vertical distance travelled.
                case NanoProject.UI.Directions.Up:
                    ArrowDest.X = startPos.X;
                    // Going up, the segment covers the lower half when it starts at or above
                    // BottomCenter and ends at or below Center. The chevron then sits at
                    // UpArrowYPos.
                    if ((startPos.Y <= NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.BottomCenter].Y) && (endPos.Y >= NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.Center].Y))
                    {
                        ArrowDest.Y = UpArrowYPos;
                        ArrowLength = startPos.Y - endPos.Y;
                    }
                    else if ((startPos.Y <= NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.Center].Y) && (endPos.Y >= NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.TopCenter].Y))
                    {
                        ArrowDest.Y = DownArrowYPos;
                        ArrowLength = startPos.Y - endPos.Y;
                    }
                    break;
                case NanoProject.UI.Directions.Down:
                    ArrowDest.X = startPos.X;
                    // Going down, the upper half is tested first: a start at or below TopCenter
                    // and an end at or above Center put the chevron at DownArrowYPos.
                    if ((startPos.Y >= NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.TopCenter].Y) && (endPos.Y <= NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.Center].Y))
                    {
                        ArrowDest.Y = DownArrowYPos;
                        ArrowLength = endPos.Y - startPos.Y;
                    }
                    else if ((startPos.Y >= NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.Center].Y) && (endPos.Y <= NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.BottomCenter].Y))
                    {
                        ArrowDest.Y = UpArrowYPos;
                        ArrowLength = endPos.Y - startPos.Y;
                    }
                    break;
                case NanoProject.UI.Directions.Left:
                    ArrowDest.Y = startPos.Y;
                    // Going left, the left half is tested first, then the right half. The chevron
                    // sits at the matching X midpoint on the start's Y.
                    if ((startPos.X <= NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.Center].X) && (endPos.X >= NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.Left].X))
                    {
                        ArrowDest.X = LeftArrowXPos;
                        ArrowLength = startPos.X - endPos.X;
                    }
                    else if ((startPos.X <= NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.Right].X) && (endPos.X >= NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.Center].X))
                    {
                        ArrowDest.X = RightArrowXPos;
                        ArrowLength = startPos.X - endPos.X;
                    }
                    break;
                case NanoProject.UI.Directions.Right:
                    ArrowDest.Y = startPos.Y;
                    // Going right, the left half is used when the segment starts at or right of
                    // Left and ends at or left of Center. Otherwise the right half is tested.
                    if ((startPos.X >= NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.Left].X) && (endPos.X <= NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.Center].X))
                    {
                        ArrowDest.X = LeftArrowXPos;
                        ArrowLength = endPos.X - startPos.X;
                    }
                    else if ((startPos.X >= NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.Center].X) && (endPos.X <= NanoProject.UI.LogicEditor.DrawingMetrics.AnchorPoints[(int)NanoProject.Anchors.Right].X))
                    {
                        ArrowDest.X = RightArrowXPos;
                        ArrowLength = endPos.X - startPos.X;
                    }
                    break;
            }

            // The chevron is drawn only when the covered length reaches ArrowDistance and the
            // segment is neither an Overlay nor a GrabHandle. Each case returns right after
            // drawing it.
            if ((ArrowLength >= NanoProject.UI.LogicEditor.DrawingMetrics.ArrowDistance) && ((!targetSegment.Overlay) && (!targetSegment.GrabHandle)))
            {
                switch (targetSegment.Direction)
                {
                    case NanoProject.UI.Directions.Up:
                        // An up chevron has its tip at ArrowDest with arms ArrowOffsetX to each
                        // side and ArrowOffsetY below. For example, with offsets 3 and 5 a tip at
                        // (50, 60) gets arms ending at (47, 65) and (53, 65).
                        g.DrawLine(linePen, ArrowDest.X, ArrowDest.Y
                            , ArrowDest.X - NanoProject.UI.LogicEditor.DrawingMetrics.ArrowOffsetX
                            , ArrowDest.Y + NanoProject.UI.LogicEditor.DrawingMetrics.ArrowOffsetY);
                        g.DrawLine(linePen, ArrowDest.X, ArrowDest.Y
                            , ArrowDest.X + NanoProject.UI.LogicEditor.DrawingMetrics.ArrowOffsetX
                            , ArrowDest.Y + NanoProject.UI.LogicEditor.DrawingMetrics.ArrowOffsetY);
                        return;
                    case NanoProject.UI.Directions.Down:
                        // A down chevron mirrors this, with its arms ArrowOffsetY above the tip.
                        g.DrawLine(linePen, ArrowDest.X, ArrowDest.Y
                            , ArrowDest.X - NanoProject.UI.LogicEditor.DrawingMetrics.ArrowOffsetX
                            , ArrowDest.Y - NanoProject.UI.LogicEditor.DrawingMetrics.ArrowOffsetY);
                        g.DrawLine(linePen, ArrowDest.X, ArrowDest.Y
                            , ArrowDest.X + NanoProject.UI.LogicEditor.DrawingMetrics.ArrowOffsetX
                            , ArrowDest.Y - NanoProject.UI.LogicEditor.DrawingMetrics.ArrowOffsetY);
                        return;
                    case NanoProject.UI.Directions.Left:
                        // Horizontal chevrons swap the axes: the arms go ArrowOffsetY along X and
                        // ArrowOffsetX along Y. Here they extend to the right, so the tip points
                        // left.
                        g.DrawLine(linePen, ArrowDest.X, ArrowDest.Y
                            , ArrowDest.X + NanoProject.UI.LogicEditor.DrawingMetrics.ArrowOffsetY
                            , ArrowDest.Y - NanoProject.UI.LogicEditor.DrawingMetrics.ArrowOffsetX);
                        g.DrawLine(linePen, ArrowDest.X, ArrowDest.Y
                            , ArrowDest.X + NanoProject.UI.LogicEditor.DrawingMetrics.ArrowOffsetY
                            , ArrowDest.Y + NanoProject.UI.LogicEditor.DrawingMetrics.ArrowOffsetX);
                        return;
                    case NanoProject.UI.Directions.Right:
                        // The arms extend ArrowOffsetY to the left, so the tip points right.
                        g.DrawLine(linePen, ArrowDest.X, ArrowDest.Y
                            , ArrowDest.X - NanoProject.UI.LogicEditor.DrawingMetrics.ArrowOffsetY
                            , ArrowDest.Y - NanoProject.UI.LogicEditor.DrawingMetrics.ArrowOffsetX);
                        g.DrawLine(linePen, ArrowDest.X, ArrowDest.Y
                            , ArrowDest.X - NanoProject.UI.LogicEditor.DrawingMetrics.ArrowOffsetY
                            , ArrowDest.Y + NanoProject.UI.LogicEditor.DrawingMetrics.ArrowOffsetX);
                        return;
                }
            }
            // Because every chevron case returns early, this trace is written only for
            // non-LoopBack segments that got no mid-line chevron.
            Utilities.Tracer.PaintTrace.TraceEvent(System.Diagnostics.TraceEventType.Verbose, 10,
                "Drawing segment from " + startPos.X.ToString() + "," + startPos.Y.ToString() + " (" + targetSegment.Start.Anchor.ToString() + ") " +
                "Cell (" + targetSegment.Start.Address.Row.ToString() + "," + targetSegment.Start.Address.Col.ToString() + ") " +
                " to " + endPos.X.ToString() + "," + endPos.Y.ToString() + " (" + targetSegment.End.Anchor.ToString() + ") " +
                "Cell (" + targetSegment.End.Address.Row.ToString() + "," + targetSegment.End.Address.Col.ToString() + ") ");
        }

        /// <summary>
        /// Draws a line end point. The head is a solid triangle.
        /// </summary>
        private void DrawPermanentLineEnd(System.Drawing.Graphics g, NanoProject.UI.Directions Direction, PointF EndAddress, System.Drawing.Pen linePen, System.Drawing.Brush lineBrush, bool Selected, bool monitorMode)
        {
            // High quality is used for the arrowhead. The method ends by setting smoothing to
            // None, not to Default as the other methods do.
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            // The head is built as one figure, so GraphicsPath joins each added line to the
            // previous one. Filling then closes it into a solid triangle.
            System.Drawing.Drawing2D.GraphicsPath Head = new System.Drawing.Drawing2D.GraphicsPath();
            // Only Right, Left and Down add lines. Up, or any other direction, leaves the path
            // empty, so neither the fill nor the outline below has anything to draw.
            switch (Direction)
            {
                // A right-pointing head has its tip at EndAddress and its back corners
                // LineEndOffset behind and to either side. For example, a tip at (100, 50) with
                // offset 5 gives corners at (95, 45) and (95, 55).
                case NanoProject.UI.Directions.Right:
                    // arrow head pointing right
                    Head.AddLine(EndAddress.X, EndAddress.Y,
                                 EndAddress.X - NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset,
                                 EndAddress.Y - NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset);
                    Head.AddLine(EndAddress.X, EndAddress.Y,
                                 EndAddress.X - NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset,
                                 EndAddress.Y + NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset);
                    // The back edge joins the two rear corners, which closes the triangle.
                    Head.AddLine(EndAddress.X - NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset,
                                 EndAddress.Y - NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset,
                                 EndAddress.X - NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset,
                                 EndAddress.Y + NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset);
                    break;
                // A left-pointing head mirrors the right one, with its rear corners LineEndOffset
                // to the right of the tip.
                case NanoProject.UI.Directions.Left:
                    // arrow head pointing left
                    Head.AddLine(
                        EndAddress.X, EndAddress.Y,
                        EndAddress.X + NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset,
                        EndAddress.Y - NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset);
                    Head.AddLine(
                        EndAddress.X, EndAddress.Y,
                        EndAddress.X + NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset,
                        EndAddress.Y + NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset);
                    Head.AddLine(
                        EndAddress.X + NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset,
                        EndAddress.Y - NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset,
                        EndAddress.X + NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset,
                        EndAddress.Y + NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset);

                    break;
                // A down-pointing head runs from the tip to the upper-left corner, across to the
                // upper-right corner, and back to the tip. For example, a tip at (40, 80) with
                // offset 5 gives corners at (35, 75) and (45, 75).
                case NanoProject.UI.Directions.Down:
                    // arrow head pointing down
                    Head.AddLine(
                        EndAddress.X,
                        EndAddress.Y,
                        EndAddress.X - NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset,
                        EndAddress.Y - NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset);
                    Head.AddLine(
                        EndAddress.X - NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset,
                        EndAddress.Y - NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset,
                        EndAddress.X + NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset,
                        EndAddress.Y - NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset);
                    Head.AddLine(
                        EndAddress.X + NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset,
                        EndAddress.Y - NanoProject.UI.LogicEditor.DrawingMetrics.LineEndOffset,
                        EndAddress.X,
                        EndAddress.Y);
                    break;
            }
            // Draw the line head
            g.FillPath(lineBrush, Head);
            // The head is filled first and then outlined. The outline uses LinePenSelected only
            // for a selected line outside monitor mode; otherwise it uses the line's own pen.
            if ((Selected) && (!monitorMode))
                g.DrawPath(_DrawingCache.LinePenSelected, Head);
            else
                g.DrawPath(linePen, Head);
            // The path was created in this method, so it is disposed here once it has been drawn.
            Head.Dispose();
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
         }
    }
}
