/*
 * Turns project preferences into cached drawing resources, opens block edit dialogs under undo
 * recording, deletes connectors through the selection methods, and re-lays out block text when
 * data items or messages change. SetPreferences fills _DrawingCache, and the layout methods use
 * its fonts and pen widths to measure and place inside and outside text. Edits go through
 * _Recorder, and connector deletion goes through the selection methods. Changed blocks are re-laid
 * out with Layout_CellText and their cells redrawn.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using NanoProject.Blocks;
using NanoProject.UI.BlockEditDialogs;
using NanoProject.UI.CustomControls;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.Resources;
using NanoProject.UI.UndoRedo;
using Utilities;
using static NanoProject.UI.LogicEditor.FCEUtil;
namespace NanoProject.UI
{
    public sealed partial class FrmFlowChartEditor : FrmLogicEditorBase
    {

        #region "  Control Methods"

        public override void SetPreferences()
        {
            // Prefix is shared state on the project preference manager. Every GetColor, Font and
            // Item call reads its key relative to the current prefix, so the sections below switch
            // it before reading block, EzTrac and ruler keys, and set it back to "Nano.FlowChart"
            // afterwards.
            App.PrefMgr[PrefType.Project].Prefix = "Nano.FlowChart";
            App.PrefMgr[PrefType.Project].Errors.Clear();

            // Each cached pen and brush is disposed before it is replaced, so calling
            // SetPreferences again does not leave the old GDI objects waiting for finalization.
            if (_DrawingCache.DesignerBrush != null)
                _DrawingCache.DesignerBrush.Dispose();
            _DrawingCache.DesignerBrush =
                new SolidBrush(App.PrefMgr[PrefType.Project].GetColor("BackColor"));
            FlowChartContainer.FlowChart.BackColor =
                App.PrefMgr[PrefType.Project].GetColor("BackColor");

            if (_DrawingCache.DesignerSelectedBrush != null)
            {
                _DrawingCache.DesignerSelectedBrush.Dispose();
            }
            // Alpha 50 of 255 makes the selected background about 20 percent opaque, so what lies
            // beneath still shows through.
            Color c = Color.FromArgb(50, App.PrefMgr[PrefType.Project].GetColor("BackColorSelected"));
            _DrawingCache.DesignerSelectedBrush =
                new SolidBrush(c);

            // One color feeds both the HotSpotIn brush and a 2-wide pen, so the fill and outline
            // match. The HotSpotOut pair below follows the same pattern.
            c = App.PrefMgr[PrefType.Project].GetColor("HotSpotInColor");
            if (_DrawingCache.HotSpotInBrush != null)
            {
                _DrawingCache.HotSpotInBrush.Dispose();
            }
            _DrawingCache.HotSpotInBrush = new SolidBrush(c);

            if (_DrawingCache.HotSpotInPen != null)
            {
                _DrawingCache.HotSpotInPen.Dispose();
            }
            _DrawingCache.HotSpotInPen = new Pen(c, 2);

            c = App.PrefMgr[PrefType.Project].GetColor("HotSpotOutColor");
            if (_DrawingCache.HotSpotOutBrush != null)
            {
                _DrawingCache.HotSpotOutBrush.Dispose();
            }
            _DrawingCache.HotSpotOutBrush =
                new SolidBrush(c);

            if (_DrawingCache.HotSpotOutPen != null)
            {
                _DrawingCache.HotSpotOutPen.Dispose();
            }
            _DrawingCache.HotSpotOutPen =
                new Pen(c, 2);

            if (_DrawingCache.BlockEdgePen != null)
            {
                _DrawingCache.BlockEdgePen.Dispose();
            }
            // The 3-wide edge pen is also used later to inset text from the border, in TargetWidth
            // and in the message thumbnail placement, so changing its width moves text.
            _DrawingCache.BlockEdgePen =
                new Pen(App.PrefMgr[PrefType.Project].GetColor("BlockBorder"), 3);
            _DrawingCache.BlockEdgePen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;

            if (_DrawingCache.GridPen != null)
                _DrawingCache.GridPen.Dispose();
            _DrawingCache.GridPen =
                new Pen(App.PrefMgr[PrefType.Project].GetColor("GridLinesColor"), 1f);

            if (_DrawingCache.SegmentAnchorPen != null)
            {
                _DrawingCache.SegmentAnchorPen.Dispose();
            }
            // Alpha 127 draws segment anchors at about half opacity.
            c = Color.FromArgb(127, App.PrefMgr[PrefType.Project].GetColor("SegmentAnchorColor"));
            _DrawingCache.SegmentAnchorPen =
                new Pen(c, 1);

            if (_DrawingCache.LinePen != null)
                _DrawingCache.LinePen.Dispose();
            _DrawingCache.LinePen =
                new Pen(App.PrefMgr[PrefType.Project].GetColor("ConnectingLinesColor"), 3);
            _DrawingCache.LinePen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;

            // The arrow pen uses the connecting-lines color at alpha 150, about 59 percent
            // opacity, with the default width of 1.
            c = Color.FromArgb(150, App.PrefMgr[PrefType.Project].GetColor("ConnectingLinesColor"));
            _DrawingCache.ArrowPen = new Pen(c);

            if (_DrawingCache.LineBrush != null)
                _DrawingCache.LineBrush.Dispose();
            _DrawingCache.LineBrush =
                new SolidBrush(App.PrefMgr[PrefType.Project].GetColor("ConnectingLinesColor"));

            if (_DrawingCache.LinePenSelected != null)
                _DrawingCache.LinePenSelected.Dispose();
            _DrawingCache.LinePenSelected =
                new Pen(App.PrefMgr[PrefType.Project].GetColor("ConnectingLinesSelectedColor"), 3);
            _DrawingCache.LinePenSelected.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;

            if (_DrawingCache.InProcessLinePen != null)
                _DrawingCache.InProcessLinePen.Dispose();
            _DrawingCache.InProcessLinePen =
                new Pen(App.PrefMgr[PrefType.Project].GetColor("InProcessLineColor"), 3);

            if (_DrawingCache.InProcessMouseLinePen != null)
                _DrawingCache.InProcessMouseLinePen.Dispose();
            _DrawingCache.InProcessMouseLinePen =
                new Pen(App.PrefMgr[PrefType.Project].GetColor("InProcessMouseLineColor"), 3);

            if (_DrawingCache.DoLoopLinePen != null)
                _DrawingCache.DoLoopLinePen.Dispose();
            _DrawingCache.DoLoopLinePen =
                new Pen(App.PrefMgr[PrefType.Project].GetColor("BlockBorder"), 3);
            // Do-loop lines use the block border color at the same width as connecting lines, but
            // dash-dot-dot, so the two kinds of line can be told apart.
            _DrawingCache.DoLoopLinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;

            if (_DrawingCache.BlockHandlesBrush != null)
            {
                _DrawingCache.BlockHandlesBrush.Dispose();
            }
            // The handle brush takes BlockEdgePen's color, so it must stay after BlockEdgePen is
            // rebuilt; otherwise it would read the previous pen.
            _DrawingCache.BlockHandlesBrush =
                new SolidBrush(_DrawingCache.BlockEdgePen.Color);

            if (_DrawingCache.BlockTextBrush != null)
            {
                _DrawingCache.BlockTextBrush.Dispose();
            }
            _DrawingCache.BlockTextBrush =
                new SolidBrush(App.PrefMgr[PrefType.Project].GetColor("BlockTextColor"));
            _DrawingCache.BlockText = _DrawingCache.BlockTextBrush.Color;
            _DrawingCache.BlockSelectedText = App.PrefMgr[PrefType.Project].GetColor("BlockSelectedTextColor");

            if (_DrawingCache.BlockFillBrush != null)
            {
                _DrawingCache.BlockFillBrush.Dispose();
            }
            _DrawingCache.BlockFillBrush =
                new SolidBrush(Color.White);

            _DrawingCache.BlockTitleDescFont =
                App.PrefMgr[PrefType.Project].Font("BlockTitleFont");
            // The italic font is built from the title font's family and point size, so it must
            // follow the title font lookup. Layout_OneDestinationBlockDescriptionMode uses it for
            // the no-comment placeholder.
            _DrawingCache.BlockDescItalicFont =
                new Font(_DrawingCache.BlockTitleDescFont.FontFamily, _DrawingCache.BlockTitleDescFont.SizeInPoints, FontStyle.Italic);
            _DrawingCache.BlockInsideTextFont =
                App.PrefMgr[PrefType.Project].Font("BlockInsideTextFont");
            _DrawingCache.BlockOutsideTextFont =
                App.PrefMgr[PrefType.Project].Font("BlockOutsideTextFont");
            _DrawingCache.BlockNumberFont =
                App.PrefMgr[PrefType.Project].Font("BlockNumberFont");
            _DrawingCache.SelectedBlockFill =
                App.PrefMgr[PrefType.Project].GetColor("BlockSelectedColor");
            _DrawingCache.LDE_DataItemFont =
                new Font("Courier New", 20f, FontStyle.Bold);
            _DrawingCache.LDE_TagNameFont =
                new Font("Courier New", 20f, FontStyle.Bold);
            _DrawingCache.BlockMessageTextFont =
                App.PrefMgr[PrefType.Project].Font("BlockMessageFont");
            FontFamily FF = _DrawingCache.BlockMessageTextFont.FontFamily;
            FontStyle FS = _DrawingCache.BlockMessageTextFont.Style;

            // Usable width inside the border is the block width minus the edge pen on both sides.
            // With the 3-wide pen that is 6 less than BlockRect.Width.
            float TargetWidth =
                DrawingMetrics.BlockRect.Width - _DrawingCache.BlockEdgePen.Width *
                2;
            // Measured against the flow chart window at the current zoom factors, so the fitted
            // size reflects the zoom in effect when this runs.
            SizeF CharSize =
                FCEUtil.AverageCharacterSize(_DrawingCache.BlockMessageTextFont, FlowChartContainer.FlowChart.Handle, FlowChartContainer.Zoom.sx, FlowChartContainer.Zoom.sy);
            float N = _DrawingCache.BlockMessageTextFont.Size;
            // Shrinks the message font by 0.1 point per pass until 20 average characters fit
            // across TargetWidth. Example: with TargetWidth 294 the limit is 14.7; a rounded-up
            // character width of 15 shrinks again, and 14 ends the loop.
            while (System.Drawing.Size.Ceiling(CharSize).Width > (TargetWidth / 20f))
            {
                _DrawingCache.BlockMessageTextFont.Dispose();
                N -= 0.1f;
                _DrawingCache.BlockMessageTextFont = new Font(FF,
                    N, FS);
                CharSize = FCEUtil.AverageCharacterSize(_DrawingCache.BlockMessageTextFont, FlowChartContainer.FlowChart.Handle, FlowChartContainer.Zoom.sx, FlowChartContainer.Zoom.sy);
            }
            // The large font is twice the fitted point size. Its cached character size is taken as
            // exactly double the measured normal size rather than measured again.
            _DrawingCache.BlockMessageLargeTextFont =
                new Font(FF,N * 2, FS);
            _DrawingCache.MessageThumbnailNormalCharSize =
                CharSize;
            _DrawingCache.MessageThumbnailLargeCharSize =
                new SizeF(2 * CharSize.Width, 2 * CharSize.Height);

            // Per-type fill colors are read under the Blocks prefix. The Message block fill comes
            // from the "Display" key.
            App.PrefMgr[PrefType.Project].Prefix = "Nano.FlowChart.Blocks";
            _DrawingCache.ControlBlockFill =
                App.PrefMgr[PrefType.Project].GetColor("Control.FillColor");
            _DrawingCache.CompareBlockFill =
                App.PrefMgr[PrefType.Project].GetColor("Compare.FillColor");
            _DrawingCache.DecisionBlockFill =
                App.PrefMgr[PrefType.Project].GetColor("Decision.FillColor");
            _DrawingCache.MessageBlockFill =
                App.PrefMgr[PrefType.Project].GetColor("Display.FillColor");
            _DrawingCache.EnableBlockFill =
                App.PrefMgr[PrefType.Project].GetColor("Enable.FillColor");
            _DrawingCache.MoveBlockFill =
                App.PrefMgr[PrefType.Project].GetColor("Move.FillColor");
            _DrawingCache.WaitBlockFill =
                App.PrefMgr[PrefType.Project].GetColor("Wait.FillColor");
            _DrawingCache.MathBlockFill =
                App.PrefMgr[PrefType.Project].GetColor("Math.FillColor");
            // The prefix is restored before the EzTrac background is read, because that key lives
            // under the base prefix.
            App.PrefMgr[PrefType.Project].Prefix = "Nano.FlowChart";

            if (_DrawingCache.DesignerEzTracBrush != null)
            {
                _DrawingCache.DesignerEzTracBrush.Dispose();
            }
            // Uses the same alpha 50 as the selected background, so both overlays have the same
            // translucency.
            c = Color.FromArgb(50, App.PrefMgr[PrefType.Project].GetColor("BackColorEzTrac"));
            _DrawingCache.DesignerEzTracBrush =
                new SolidBrush(c);

            // Each EzTrac fill color is also wrapped in a 3-wide pen, so outlines drawn with the
            // pen match the fill.
            App.PrefMgr[PrefType.Project].Prefix = "Nano.FlowChart.Blocks.EzTrac";

            _DrawingCache.EasyTracAlwaysBlockFill = App.PrefMgr[PrefType.Project].GetColor("AlwaysFillColor");
            if (_DrawingCache.EasyTracAlwaysPen != null)
            {
                _DrawingCache.EasyTracAlwaysPen.Dispose();
            }
            _DrawingCache.EasyTracAlwaysPen = new Pen(new SolidBrush(_DrawingCache.EasyTracAlwaysBlockFill), 3);

            _DrawingCache.EasyTracSometimesBlockFill = App.PrefMgr[PrefType.Project].GetColor("SomeTimesFillColor");
            if (_DrawingCache.EasyTracSometimesPen != null)
            {
                _DrawingCache.EasyTracSometimesPen.Dispose();
            }
            _DrawingCache.EasyTracSometimesPen = new Pen(new SolidBrush(_DrawingCache.EasyTracSometimesBlockFill), 3);

            _DrawingCache.EasyTracNeverBlockFill = App.PrefMgr[PrefType.Project].GetColor("NeverFillColor");
            if (_DrawingCache.EasyTracNeverPen != null)
            {
                _DrawingCache.EasyTracNeverPen.Dispose();
            }
            _DrawingCache.EasyTracNeverPen = new Pen(new SolidBrush(_DrawingCache.EasyTracNeverBlockFill), 3);

            // Ruler keys use generic names (BackColor, FontColor, BorderColor, Font) that differ
            // from the designer's keys only by this prefix.
            App.PrefMgr[PrefType.Project].Prefix = "Nano.FlowChart.Ruler";
            if (_DrawingCache.RulerFillBrush != null)
            {
                _DrawingCache.RulerFillBrush.Dispose();
            }
            _DrawingCache.RulerFillBrush =
                new SolidBrush(App.PrefMgr[PrefType.Project].GetColor("BackColor"));
            if (_DrawingCache.RulerTextBrush != null)
            {
                _DrawingCache.RulerTextBrush.Dispose();
            }
            _DrawingCache.RulerTextBrush =
                new SolidBrush(App.PrefMgr[PrefType.Project].GetColor("FontColor"));
            if (_DrawingCache.RulerEdgePen != null)
            {
                _DrawingCache.RulerEdgePen.Dispose();
            }
            _DrawingCache.RulerEdgePen =
                new Pen(App.PrefMgr[PrefType.Project].GetColor("BorderColor"), 2);
            _DrawingCache.RulerFont =
                App.PrefMgr[PrefType.Project].Font("Font");

            // Restored to the base prefix so the flag lookups below read designer settings.
            App.PrefMgr[PrefType.Project].Prefix = "Nano.FlowChart";
            // Each flag is true only when the stored item is exactly "1". A missing item or any
            // other value gives false.
            _AutoZoom = (App.PrefMgr[PrefType.Project].Item("AutoZoom") == "1");
            _RowColSelectorVisible = (App.PrefMgr[PrefType.Project].Item("RowColSelectors") == "1");
            RowSelectorPnl.Visible = _RowColSelectorVisible;
            ColSelectorPnl.Visible = _RowColSelectorVisible;
            _GridLinesVisible = (App.PrefMgr[PrefType.Project].Item("GridLines") == "1");
            _AnchorsVisible = (App.PrefMgr[PrefType.Project].Item("ConnectorAnchors") == "1");
            _ColorBlocks = (App.PrefMgr[PrefType.Project].Item("ColorBlocks") == "1");
            _AutoRenumber = (App.PrefMgr[PrefType.Project].Item("AutoNbr") == "1");
            _DescriptionMode = App.PrefMgr[PrefType.Project].Item("TextMode") == "1";
            // The menu check is only ever set here, never cleared, so with the mode off it keeps
            // whatever state it had before.
            if (_DescriptionMode)
                mnuViewComments.Checked = true;
            // Values other than "0", "1" or "2" match no case and leave _CrossOverOption as it
            // was.
            switch ((App.PrefMgr[PrefType.Project].Item("CrossOver")))
            {
                case "0":
                    _CrossOverOption = CrossOverOptions.None;
                    break;

                case "1":
                    _CrossOverOption = CrossOverOptions.Break;
                    break;

                case "2":
                    _CrossOverOption = CrossOverOptions.HopOver;
                    break;
            }
        }

        private void SaveAs()
        {
            ResetDrawMode();
            bool blnCanceled = false;
            // The save-as handler reports cancellation through the out parameter. On cancel, the
            // editor stays open and unchanged.
            OnFlowChartSavedAs(out blnCanceled);
            if (!blnCanceled)
            {
                FlowChartRenamed();
                // The close option is set before Close, so closing takes the no-save branch.
                _CloseOption = CloseOptions.CloseNoSave;
                Close();
            }
        }

        private void Block_EditExpression(object sender, System.EventArgs e)
        {
            Block_Edit(EditDialogTab.Expression);
        }

        private void Block_EditProperties(object sender, System.EventArgs e)
        {
            Block_Edit(EditDialogTab.Properties);
        }

        /// <summary>
        /// Edits the block under the last mouse cell in a modal dialog chosen by block type. The
        /// edit is wrapped in an undo recording that is kept only when the dialog reports changes.
        /// </summary>
        private void Block_Edit(EditDialogTab initialTab)
        {
            ResetDrawMode();
            _PopUpMenu = false;
            Rectangle bounds = Screen.GetBounds(this);
            Point centerScreen = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);

            BlockBase block = _Cells[_Mouse.Row, _Mouse.Col].Block;
            // Recording starts, and the block is recorded as a Change step before the dialog runs,
            // so the step is taken from the block before the edit.
            _Recorder.Start(RecorderOperationTypes.Edit, string.Format(Resources.Resources.UnDo_Item_BlockType, BlockName(block.Type)));
            _Recorder.RecordBlockStep(RecorderStepActions.Change, block);

            IBlockEditDialog dlgEdit = null;
            // Decision and Enable blocks share one dialog class.
            switch (_Cells[_Mouse.Row, _Mouse.Col].Block.Type)
            {
                case BlockTypes.Control:
                    dlgEdit = new DlgEditControl();
                    break;

                case BlockTypes.Compare:
                    dlgEdit = new DlgEditCompare();
                    break;

                case BlockTypes.Decision:
                case BlockTypes.Enable:
                    dlgEdit = new DlgEditDecision();
                    break;

                case BlockTypes.Math:
                    dlgEdit = new DlgEditMath();
                    break;

                case BlockTypes.Message:
                    dlgEdit = new DlgEditMessage();
                    break;

                case BlockTypes.Move:
                    dlgEdit = new DlgEditMove();
                    break;

                case BlockTypes.Wait:
                    dlgEdit = new DlgEditWait();
                    break;
            }
            bool HasChanges = false;
            dlgEdit.Setup(_IHost, _Project, this, _Cells[_Mouse.Row, _Mouse.Col].Block, initialTab);

            _IHost.ShowModalDialog(dlgEdit as System.ComponentModel.Component);
            // Text, cross-reference, layout and redraw are refreshed only on OK. On any other
            // result HasChanges stays false, so the recording is rewound.
            if (dlgEdit.Result == DialogResult.OK)
            {
                HasChanges = dlgEdit.HasChanges;

                block.UpdateBlockText();
                block.UpdateXRef();

                Layout_CellText(_Cells[block.Row, block.Col]);
                RedrawCell(block.Address);
            }

            // Stop keeps the recorded step; Rewind is used otherwise, so an OK without changes and
            // a cancel are handled the same way.
            if (HasChanges)
                _Recorder.Stop();
            else
                _Recorder.Rewind();
            (dlgEdit as Form).Close();
        }

        /// <summary>
        /// Swaps the block's yes and no connections directly, with no dialog, so the recording is
        /// always stopped and kept.
        /// </summary>
        private void Block_EditYesNo(object sender, System.EventArgs e)
        {
            _PopUpMenu = false;
            Cell cell = _Cells[_Mouse.Row, _Mouse.Col];
            _Recorder.Start(RecorderOperationTypes.Edit, string.Format(Resources.Resources.UnDo_Item_BlockType, BlockName(cell.Block.Type)));
            // The step is recorded before the swap, so it captures the connections as they were.
            _Recorder.RecordBlockStep(RecorderStepActions.SwapYesNo, cell.Block);
            cell.Block.Connections.SwapYesNo();
            // The block is flagged as modified here because this path does not go through the edit
            // dialogs.
            cell.Block.ChangesMade = true;
            _Recorder.Stop();
            RedrawCell(new BlockAddress(_Mouse.Row, _Mouse.Col));
        }
        #endregion
        #region "  Support Methods"

        #region "  Connection Methods"

        /// <summary>
        /// Removes the connector leaving sourceAddress at sourceAnchor. It replaces the selection
        /// with that connector and runs the normal selection delete, so the deletion follows the
        /// same path as a user delete.
        /// </summary>
        public override void DeleteConnector(BlockAddress sourceAddress, Anchors sourceAnchor)
        {
            // An empty source cell throws, because there is no outgoing segment to look up.
            if (_Cells.IsEmpty(sourceAddress))
                throw new Exception("FrmFlowChartEditor:DeleteConnector Cell passed is null");

            int connectorId = -1;
            // A segment identifies the connector only if it starts at this cell and anchor. The
            // first match wins.
            foreach (Segment s in _Cells[sourceAddress].Segments)
            {
                if (s.Start.Anchor == sourceAnchor && s.Start.Address == sourceAddress)
                {
                    connectorId = s.ConnectorID;
                    break;
                }
            }
            // Whatever was selected before is dropped in favor of the single connector.
            Selection_Clear();
            Selection_AddConnector(connectorId);
            Selection_Delete(EditOpTypes.Delete, true, true, false);
        }
        #endregion

        #region "  Callbacks"

        /// <summary>
        /// For every cross-reference row naming the changed data item, scans the whole grid for the
        /// block with that DAL_ID. Cost grows as rows times rows-by-columns.
        /// </summary>
        public void CallBack_DataItemDescriptorChanged(DataItemDescriptor DataItem)
        {
            // Unlike CallBack_MessageChanged, this query is not filtered by flowchart. Blocks are
            // matched to cells of this grid only by DAL_ID.
            DataRow[] Taggs = _Flowchart.Project.XRef.Select("DataItem_ID=" + Convert.ToString(DataItem.ID));
            // GetUpperBound(0) is -1 for an empty array, so with no references the method returns
            // before building a redraw list.
            int UB = Taggs.GetUpperBound(0);
            if (UB == -1)
            {
                return;
            }
            RedrawCellList L = new RedrawCellList(this);
            for (int i = 0; i <= UB; i++)
            {
                long ID = Convert.ToInt64(Taggs[i]["Block_ID"]);
                for (int Row = 0; Row < FlowChartContainer.NumberOfRows; Row++)
                {
                    for (int Col = 0; Col < FlowChartContainer.NumberOfCols; Col++)
                    {
                        // Both checks are needed because a grid slot can be null or hold a cell
                        // without a block.
                        if (this._Cells[Row, Col] != null && _Cells[Row, Col].Block != null)
                        {
                            if (_Cells[Row, Col].Block.DAL_ID ==
                                ID)
                            {
                                BlockBase tmpBlock = this._Cells[Row, Col].Block;
                                // Block strings are rebuilt before Layout_CellText positions them,
                                // because layout reads the block's inside and outside lists.
                                tmpBlock.UpdateBlockText();
                                Layout_CellText(this._Cells[Row, Col]);
                                L.Add(new BlockAddress(Row, Col));
                            }
                        }
                    }
                }
            }
            // Redraws are collected and issued once, after all matching cells are laid out.
            if (L.Count > 0)
            {
                L.Redraw();
            }
        }

        public override void CallBack_MessageChanged(long MessageID)
        {
            // Rows are limited to this flowchart, and the message ID is matched against the
            // DataItem_ID column.
            DataRow[] Rows = _Project.XRef.Select(string.Format("FlowChart_ID={0} AND DataItem_ID={1}",
                _Flowchart.DAL_ID, MessageID));
            RedrawCellList L = new RedrawCellList(this);
            foreach (DataRow Row in Rows)
            {
                // Unlike the data item callback, UpdateBlockText is not called;
                // Layout_MessageBlockText reads the message text from the project itself.
                BlockBase block = _Flowchart.BlockReferenceForDalID(Convert.ToInt64(Row["Block_ID"]));
                Layout_CellText(_Cells[block.Row, block.Col]);
                L.Add(block.Address);
            }
            if (L.Count > 0)
            {
                L.Redraw();
            }
        }
        #endregion

        #region "  Layout Methods"

        /// <summary>
        /// A cell without a block gets no layout. Blocks that are none of the three destination
        /// kinds are also left untouched.
        /// </summary>
        public override void Layout_CellText(Cell targetCell)
        {
            if ((targetCell.Block == null))
                return;
            // Wait blocks are one- or no-destination types, but they use the two-destination
            // layout.
            if ((targetCell.Block is NoDestinationBlock) || (targetCell.Block is OneDestinationBlock))
            {
                switch (targetCell.Block.Type)
                {
                    case BlockTypes.Wait:
                        Layout_TwoDestinationBlockText(targetCell);
                        break;

                    default:
                        Layout_OneDestinationBlockText(targetCell);
                        if (targetCell.Block.Type == BlockTypes.Enable)
                            DrawingMetrics.CalculateEnableBlockMetrics(targetCell.InsideText.TextHeight);
                        break;
                }
            }
            else if (targetCell.Block is TwoDestinationBlock)
            {
                Layout_TwoDestinationBlockText(targetCell);
            }
        }

        /// <summary>
        /// Fills InsideText with the block's comments, or with the italic no-comment placeholder,
        /// centered in a box at (35, 35). The box is BlockDescTextWidth wide and 232 tall per unit
        /// of block Height, e.g. 464 for Height 2. Both paths dispose g, so callers must not use
        /// that Graphics afterwards.
        /// </summary>
        private void Layout_OneDestinationBlockDescriptionMode(System.Drawing.Graphics g, Cell targetCell)
        {
            if ((targetCell.Block.Comments.Length == 0))
            {
                RectangleF textRect = new RectangleF(35f, 35f, DrawingMetrics.BlockDescTextWidth, 232 * targetCell.Block.Height);
                targetCell.InsideText.AddRange(Layout_InsideBlockTextEx(g, Resources.Resources.BlockNoComment, _DrawingCache.BlockDescItalicFont, ref textRect, TextAlignments.Center));
                g.Dispose();
            }
            else
            {
                RectangleF textRect = new RectangleF(35f, 35f, DrawingMetrics.BlockDescTextWidth, 232 * targetCell.Block.Height);
                targetCell.InsideText.AddRange(Layout_InsideBlockTextEx(g, targetCell.Block.Comments, _DrawingCache.BlockTitleDescFont, ref textRect, TextAlignments.Center));
                g.Dispose();
            }
        }

        private void Layout_EnableBlockText(System.Drawing.Graphics g, Cell targetCell)
        {
            float top = 0f;
            int i;
            List<int> lineStarts = new List<int>();
            int UB = targetCell.Block.InsideBlockOperatorList.Count;
            for (i = 0; i < UB; i++)
            {
                // Shows the operator when there is one, else the operand at the same index. This
                // expects the operand list to be at least as long as the operator list.
                string txt = targetCell.Block.InsideBlockOperatorList[i].Length == 0 ? targetCell.Block.InsideBlockOperandList[i] : targetCell.Block.InsideBlockOperatorList[i];
                // Measure pass: a zero-height rect lets Layout_InsideBlockTextEx return the
                // wrapped height through ref. The lines it returns here are discarded.
                RectangleF measureRect = new RectangleF(0, 0, DrawingMetrics.EnableExprTextWidth, 0);
                Layout_InsideBlockTextEx(g, txt, _DrawingCache.BlockInsideTextFont, ref measureRect, TextAlignments.Left);
                // The real rect starts at the running top and uses the measured height, so
                // expressions stack with no gap.
                RectangleF textRect = new RectangleF(35f, top, DrawingMetrics.EnableExprTextWidth, measureRect.Height);
                top += measureRect.Height;

                // The check follows the add, so an expression whose bottom would pass 267 is
                // skipped, along with all later ones. Example: heights of 100 each give tops of
                // 100, 200 and 300, so only the first two expressions are laid out.
                if (top > 267f)
                {
                    //Don't write any more texts, we are running out of space
                    break;
                }
                else
                {
                    // Records where this expression's first line lands in InsideText, so the
                    // outside labels can find it.
                    lineStarts.Add(targetCell.InsideText.Count);
                    targetCell.InsideText.AddRange(Layout_InsideBlockTextEx(g, txt, _DrawingCache.BlockInsideTextFont, ref textRect, TextAlignments.Center));
                }
            }
            // Centering runs before the outside labels read Y values, so the labels follow the
            // shifted positions.
            targetCell.InsideText.AlignTextVertically(TextAlignments.Center);

            //Outside Text
            UB = targetCell.Block.OutsideBlockDiList.Count;
            for (i = 0; i < UB && i < lineStarts.Count; i++)
            {
                // Each outside data-item label is aligned with the Y of the first inside text line
                // of the expression at the same index. Items whose expression was not laid out
                // get no label.
                if (lineStarts[i] < targetCell.InsideText.Count)
                    targetCell.OutsideText.Add(new BlockText(targetCell.Block.OutsideBlockDiList[i], new PointF(270f, targetCell.InsideText[lineStarts[i]].Address.Y)));
            }
        }

        /// <summary>
        /// Lays out the title, then an 80-cell character thumbnail of the message, then the message
        /// line, and finally one outside label.
        /// </summary>
        private void Layout_MessageBlockText(System.Drawing.Graphics g, Cell targetCell)
        {
            //Title
            Layout_Title(g, targetCell);

            //Condition
            float top = DrawingMetrics.BlockRect.Top + _DrawingCache.BlockEdgePen.Width + g.MeasureString(BlockName(BlockTypes.Message), _DrawingCache.BlockTitleDescFont).Height * 1.1f;
            // Measure pass for the message line. Its height is reused when the line is placed
            // below.
            RectangleF measureRect = new RectangleF(0, 0, DrawingMetrics.BlockExprTextWidth, 0);
            Layout_InsideBlockTextEx(g, targetCell.Block.InsideBlockOperandList[1], _DrawingCache.BlockTitleDescFont, ref measureRect, TextAlignments.Left);


            //Get the array of strings to draw on the block
            int TID = ((MessageBlock)targetCell.Block).Expression.Operand.LogicalIndex;
            // The message is looked up by the operand's LogicalIndex, and its ScaleFactor selects
            // the thumbnail font.
            Message M = _Project.Messages[TID];
            // The thumbnail loop reads 80 entries, so GetMessageText must return at least 80
            // strings.
            string[] Strings = _Project.GetMessageText(TID);

            //Special for thumbnails -- large and small
            Font F = (M.ScaleFactor == 2 ? _DrawingCache.BlockMessageLargeTextFont : _DrawingCache.BlockMessageTextFont);


            // Measured at the current zoom for the chosen font, so large-font characters come out
            // about twice as wide.
            SizeF SZ = FCEUtil.AverageCharacterSize(F, FlowChartContainer.FlowChart.Handle, FlowChartContainer.Zoom.sx, FlowChartContainer.Zoom.sy);


            // ScaleFactor 1 gives 20 characters and ScaleFactor 2 gives 10, so the large font's
            // wider characters keep the thumbnail about the same total width.
            int NumChars = (int)(20f / M.ScaleFactor);

            float width = SZ.Width * NumChars;
            // Centers the thumbnail on the block's midline, shifted left by the edge pen width.
            float left =
                DrawingMetrics.BlockRect.Left +
               DrawingMetrics.BlockRect.Width / 2 -
                _DrawingCache.BlockEdgePen.Width - width / 2;
            // The thumbnail starts 60 percent of the block height below the top, inside the
            // border.
            float thumbnailTop =
                DrawingMetrics.BlockRect.Top +
               _DrawingCache.BlockEdgePen.Width +
                0.6f * DrawingMetrics.BlockRect.Height;

            PointF P = new PointF(left, thumbnailTop);

            float TempLeft = P.X;
            // Places one string per character cell, 20 per row over 4 rows. At i = 20, 40 and 60,
            // X returns to the left edge and Y drops by 1.1 line heights. The wrap stays at 20
            // whatever the ScaleFactor.
            for (int i = 0; i < 80; i++)
            {
                if (((i % 20) == 0 && (i != 0)))
                {
                    P.X = TempLeft;
                    P.Y = P.Y + SZ.Height * 1.1f;
                }
                targetCell.InsideText.Add(new BlockText(Strings[i], P));
                P.X += SZ.Width;
            }

            //Text(1) is the message
            measureRect = new RectangleF(35f, top, DrawingMetrics.BlockExprTextWidth, measureRect.Height);

            // The message line is appended after the 80 thumbnail entries, at the top computed
            // from the title height.
            targetCell.InsideText.AddRange(Layout_InsideBlockTextEx(g, targetCell.Block.InsideBlockOperandList[1], _DrawingCache.BlockTitleDescFont, ref measureRect, TextAlignments.Center));
            // Only the first outside data item gets a label, and only when some inside text exists
            // to align it with.
            if ((targetCell.InsideText.Count > 0) && (targetCell.Block.OutsideBlockDiList.Count > 0))
            {
                targetCell.OutsideText.Add(new BlockText(targetCell.Block.OutsideBlockDiList[0], new PointF(270f, targetCell.InsideText[0].Address.Y)));
            }
        }
        #endregion
        #endregion
    }
}
