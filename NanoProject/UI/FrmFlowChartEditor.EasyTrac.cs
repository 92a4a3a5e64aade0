/*
 * Lays out the text drawn inside and beside each flowchart block, polls the controller's EasyTrac
 * status to colour blocks and connectors, and prints or previews the chart. The layout methods
 * rebuild a cell's InsideText and OutsideText from the block's operator, operand and outside
 * lists, measured with a Graphics taken from the flow chart's window handle and the fonts in
 * _DrawingCache. The debug methods follow a fixed order: EasyTracStart clears the focused cell,
 * EasyTracUpdate is then polled, and EasyTracCleanUp clears block states and restores the title.
 * EasyTracUpdate fills _EasyTracConnectorStates with one entry per item of _FCEConnectors, at the
 * same index. Printing and preview both create a fresh _PrintInfo and _FlowChartDocument before
 * FlowChart_Print is attached.
 */
using NanoBaseComm;
using NanoProject.Blocks;
using NanoProject.UI;
using NanoProject.UI.CustomControls;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Task = System.Threading.Tasks.Task;

namespace NanoProject.UI
{
    public sealed partial class FrmFlowChartEditor : FrmLogicEditorBase
    {
        /// <summary>
        /// Lays out two columns of rows: operators on the left starting at x=35, operands on the
        /// right. The operator column is as wide as the widest operator plus the width of "WW" as
        /// padding. Each row is as tall as its wrapped operand. This method is only reached when
        /// the operator list is not empty.
        /// </summary>
        private void Layout_DefaultBlockText(Graphics g, Cell targetCell)
        {
            var maxInstructionSize = new SizeF();
            // Measures every operator first so that all rows share one operator column width.
            foreach (var instruction in targetCell.Block.InsideBlockOperatorList)
            {
                var currentInstructionSize = g.MeasureString(instruction, _DrawingCache.BlockInsideTextFont);
                if (currentInstructionSize.Height > maxInstructionSize.Height)
                    maxInstructionSize.Height = currentInstructionSize.Height;
                if (currentInstructionSize.Width > maxInstructionSize.Width)
                    maxInstructionSize.Width = currentInstructionSize.Width;
            }
            maxInstructionSize.Width += g.MeasureString("WW", _DrawingCache.BlockInsideTextFont).Width;
            maxInstructionSize.Height *= 1.1f;

            var instructionRectListPos = new PointF(35, 35);
            // The operand column starts where the operator column ends, so both columns begin at
            // y=35.
            var rightOperandRectListPos = new PointF(instructionRectListPos.X + maxInstructionSize.Width, 35);
            bool isNextYAvailableForInstruction = true;
            for (int index = 0; index < targetCell.Block.InsideBlockOperatorList.Count; index++)
            {
                // The height starts at 0. The row advance below reads rightOperandRect.Height
                // after the ref call, so the wrapped height comes from Layout_InsideBlockTextEx.
                var rightOperandRectSize = new SizeF(DrawingMetrics.BlockExprTextWidth - (maxInstructionSize.Width), 0);
                var rightOperandRect = new RectangleF(rightOperandRectListPos, rightOperandRectSize);

                // After a row ends at or below TopBottomInOut, later rows get no inside text, but
                // their positions still advance. The row that crosses the limit is still drawn,
                // because the flag is computed after that row is laid out.
                if (isNextYAvailableForInstruction)
                {
                    // The operand is laid out before the operator so that its wrapped height can
                    // size the operator rectangle and keep both texts on the same row.
                    targetCell.InsideText.AddRange(Layout_InsideBlockTextEx(g, targetCell.Block.InsideBlockOperandList[index], _DrawingCache.BlockInsideTextFont, ref rightOperandRect, TextAlignments.Left));

                    var instructionRect = new RectangleF(instructionRectListPos, new System.Drawing.SizeF(maxInstructionSize.Width, rightOperandRect.Height));
                    targetCell.InsideText.AddRange(Layout_InsideBlockTextEx(g, targetCell.Block.InsideBlockOperatorList[index], _DrawingCache.BlockInsideTextFont, ref instructionRect, TextAlignments.Left));
                }
                // For example, a row at Y=35 with a height of 20 gives 55. Later rows are drawn
                // only while that sum stays below TopBottomInOut.
                isNextYAvailableForInstruction = instructionRectListPos.Y + rightOperandRect.Height < DrawingMetrics.TopBottomInOut;
                // Outside entries are indexed like the operators. When the outside list is not
                // empty, it needs at least as many entries as there are operators.
                if (targetCell.Block.OutsideBlockDiList.Count > 0)
                {
                    // The Y comes from the most recently added inside text. After rows have been
                    // skipped, that is the last row that was drawn.
                    targetCell.OutsideText.Add(new BlockText(targetCell.Block.OutsideBlockDiList[index],
                        new PointF(DrawingMetrics.OperatorLeftIndent + DrawingMetrics.TrueFalseOffset,
                          targetCell.InsideText[targetCell.InsideText.Count - 1].Address.Y)));
                }

                // Both columns move down by the same operand height, which keeps each operator
                // aligned with its operand.
                instructionRectListPos.Y += rightOperandRect.Height;
                rightOperandRectListPos.Y += rightOperandRect.Height;
            }
        }

        /// <summary>
        /// Picks the layout for a rectangular block. Description mode comes first. A block with no
        /// operators shows only its type name. Message and Enable blocks have their own layouts,
        /// and every other type uses the default two-column layout.
        /// </summary>
        private void Layout_OneDestinationBlockText(Cell targetCell)
        {
            Graphics g = Graphics.FromHwnd(FlowChartContainer.FlowChart.Handle);

            // Fresh lists replace the previous layout, so repeated layout calls don't pile up
            // text.
            targetCell.InsideText = new BlockTextList();
            targetCell.OutsideText = new BlockTextList();

            if (_DescriptionMode)
                Layout_OneDestinationBlockDescriptionMode(g, targetCell);
            else
            {
                if (targetCell.Block.InsideBlockOperatorList.Count == 0)
                    Layout_Title(g, targetCell);
                else
                {
                    switch (targetCell.Block.Type)
                    {
                        case (NanoProject.BlockTypes.Message):
                            {
                                Layout_MessageBlockText(g, targetCell);
                                break;
                            }
                        case (NanoProject.BlockTypes.Enable):
                            {
                                Layout_EnableBlockText(g, targetCell);
                                break;
                            }
                        default:
                            {
                                Layout_DefaultBlockText(g, targetCell);
                                break;
                            }
                    }
                }
            }
            // The Graphics was created here from the window handle, so it is released here on
            // every path.
            g.Dispose();
        }

        /// <summary>
        /// Lays out a diamond block. Most positions are fixed coordinates around a centre line at
        /// y=150. Height is the block's height and scales the description area.
        /// </summary>
        private void Layout_TwoDestinationBlockText(Cell targetCell)
        {
            Graphics g = Graphics.FromHwnd(FlowChartContainer.FlowChart.Handle);
            int height = targetCell.Block.Height;

            targetCell.InsideText = new BlockTextList();
            targetCell.OutsideText = new BlockTextList();

            // Description mode shows either the block's comment or an italic placeholder, centred
            // in a box 135 wide starting at (82,80). The box is 139 tall for each unit of height,
            // so a height of 2 gives 278. Outside text is not produced in this mode.
            if (_DescriptionMode)
            {
                RectangleF DescRect;

                if (targetCell.Block.Comments.Length == 0)
                {
                    DescRect = new RectangleF(82, 80, 135, 139 * height);
                    targetCell.InsideText.AddRange(Layout_InsideBlockTextEx(g, NanoProject.UI.Resources.Resources.BlockNoComment, _DrawingCache.BlockDescItalicFont, ref DescRect, TextAlignments.Center));
                }
                else
                {
                    DescRect = new RectangleF(82, 80, 135, 139 * height);
                    targetCell.InsideText.AddRange(Layout_InsideBlockTextEx(g, targetCell.Block.Comments, _DrawingCache.BlockTitleDescFont, ref DescRect, TextAlignments.Center));
                }
                g.Dispose();
                return;
            }

            // A diamond with no operators shows only its title, and it returns before the outside
            // text is laid out.
            if (targetCell.Block.InsideBlockOperatorList.Count == 0)
            {
                Layout_Title(g, targetCell);
                g.Dispose();
                return;
            }
            switch (targetCell.Block.Type)
            {
                // Three bands are stacked around y=150. The middle band holds operand 0 aligned to
                // its bottom, the band above holds operator 0, and the band below holds the "done"
                // text. For example, a measured line height of 20 gives iri=22, a middle band from
                // 139 to 161, and outer bands 59 tall starting at 80 and at 161.
                case (BlockTypes.Wait):
                    {
                        SizeF instructionRectSize = g.MeasureString(targetCell.Block.InsideBlockOperatorList[0], _DrawingCache.BlockInsideTextFont);
                        float iri = instructionRectSize.Height * 1.1f;
                        var instructionRect = new RectangleF(40, 150 - iri / 2, 220, iri);
                        var targetRect = new RectangleF(82, 80, 135, instructionRect.Y - 80);
                        var mathResultRect = new RectangleF(40, 150 + iri / 2, 220, instructionRect.Y - 80);

                        //If Then
                        targetCell.InsideText.Add(new BlockText(NanoProject.UI.Resources.Resources.Compare_Decision_IS, new PointF(140, DrawingMetrics.YesNoMoreInset)));
                        targetCell.InsideText.AddRange(Layout_InsideBlockTextEx(g, targetCell.Block.InsideBlockOperandList[0], _DrawingCache.BlockInsideTextFont, ref instructionRect, TextAlignments.BottomCenter));

                        targetCell.InsideText.AddRange(Layout_InsideBlockTextEx(g, targetCell.Block.InsideBlockOperatorList[0], _DrawingCache.BlockInsideTextFont, ref targetRect, TextAlignments.Center));
                        targetCell.InsideText.AddRange(Layout_InsideBlockTextEx(g, NanoProject.UI.Resources.Resources.Compare_Decision_Done, _DrawingCache.BlockInsideTextFont, ref mathResultRect, TextAlignments.Center));
                        targetCell.InsideText.Add(new BlockText(NanoProject.UI.Resources.Resources.Compare_Decision_Question, new PointF(140, DrawingMetrics.TopBottomInOut - DrawingMetrics.YesNoQuetionInset)));
                        break;
                    }
                // Uses operator 1 together with operands 0 and 2. The operator list therefore
                // needs at least two entries and the operand list at least three. Operand 0 sits
                // bottom-aligned above the centre band, and operand 2 sits top-aligned below it,
                // down to y=219.
                case (BlockTypes.Compare):
                    {
                        //If Then
                        targetCell.InsideText.Add(new BlockText(NanoProject.UI.Resources.Resources.Compare_Decision_IS, new PointF(140, DrawingMetrics.YesNoMoreInset)));
                        targetCell.InsideText.Add(new BlockText(NanoProject.UI.Resources.Resources.Compare_Decision_Question, new PointF(140, DrawingMetrics.TopBottomInOut - DrawingMetrics.YesNoQuetionInset)));

                        SizeF instructionRectSize = g.MeasureString(targetCell.Block.InsideBlockOperatorList[1], _DrawingCache.BlockInsideTextFont);
                        float iri = instructionRectSize.Height * 1.1f;
                        var instructionRect = new RectangleF(40, 150 - iri / 2, 220, iri);
                        var leftOperand = new RectangleF(82, 80, 135, instructionRect.Y - 80);
                        // With iri=22, the centre band spans 139 to 161, so the right operand box
                        // starts at 161 and is 58 tall.
                        var rightOperand = new RectangleF(82, instructionRect.Y + instructionRect.Height, 135, 219 - (instructionRect.Y + instructionRect.Height));

                        targetCell.InsideText.AddRange(Layout_InsideBlockTextEx(g, targetCell.Block.InsideBlockOperandList[0], _DrawingCache.BlockInsideTextFont, ref leftOperand, TextAlignments.BottomCenter));
                        targetCell.InsideText.AddRange(Layout_InsideBlockTextEx(g, targetCell.Block.InsideBlockOperatorList[1], _DrawingCache.BlockInsideTextFont, ref instructionRect, TextAlignments.Center));
                        targetCell.InsideText.AddRange(Layout_InsideBlockTextEx(g, targetCell.Block.InsideBlockOperandList[2], _DrawingCache.BlockInsideTextFont, ref rightOperand, TextAlignments.TopCenter));
                        break;
                    }
                // Stacks one centred line per entry, starting at y=80. Each line uses the operator
                // text, or the operand text when the operator is empty.
                case (BlockTypes.Decision):
                    {
                        //If Then
                        targetCell.InsideText.Add(new BlockText(NanoProject.UI.Resources.Resources.Compare_Decision_IS, new PointF(140, DrawingMetrics.YesNoMoreInset)));
                        targetCell.InsideText.Add(new BlockText(NanoProject.UI.Resources.Resources.Compare_Decision_Question, new PointF(140, DrawingMetrics.TopBottomInOut - DrawingMetrics.YesNoQuetionInset)));

                        float top = 80;
                        int InstructionCount = targetCell.Block.InsideBlockOperatorList.Count;

                        for (int i = 0; i < InstructionCount; i++)
                        {
                            string r = (targetCell.Block.InsideBlockOperatorList[i].Length == 0) ?
                                targetCell.Block.InsideBlockOperandList[i] : targetCell.Block.InsideBlockOperatorList[i];

                            // The first call only measures. Its result is discarded, and the ref
                            // rectangle gives the wrapped height for a width of 135.
                            var c = new RectangleF(0, 0, 135, 0);
                            Layout_InsideBlockTextEx(g, r, _DrawingCache.BlockInsideTextFont, ref c, TextAlignments.Left);
                            var e = new RectangleF(80, top, 135, c.Height);

                            top += c.Height;

                            if (top > 267)
                                break;

                            targetCell.InsideText.AddRange(Layout_InsideBlockTextEx(g, r, _DrawingCache.BlockInsideTextFont, ref e, TextAlignments.Center));
                        }
                        break;
                    }
                default:
                    {
                        // Only Wait, Compare and Decision are handled; any other two-destination
                        // type throws.
                        throw new Exception("FrmFlowChartEditor.DrawTwoDestinationBlockText - no handler for block type " + targetCell.Block.Type);
                    }
            }
            // Outside text sits at x=250, stacked upward from BlockHeight. The start is reserved
            // by font height per entry, but each step uses 1.1 times the measured height of the
            // first entry.
            int outCount = targetCell.Block.OutsideBlockDiList.Count;
            if (outCount > 0)
            {
                var c = new PointF(250, DrawingMetrics.BlockHeight - targetCell.Block.OutsideBlockDiList.Count * _DrawingCache.BlockOutsideTextFont.Height);
                float lineHeight = g.MeasureString(targetCell.Block.OutsideBlockDiList[0], _DrawingCache.BlockOutsideTextFont).Height;
                lineHeight *= 1.1f;
                for (int i = 0; i < outCount; i++)
                {
                    targetCell.OutsideText.Add(new BlockText(targetCell.Block.OutsideBlockDiList[i], c));
                    c.Y += lineHeight;
                }
            }
            g.Dispose();
        }

        /// <summary>
        /// Centres the block type's name in a band one line tall (1.1 times its measured height).
        /// For a rectangle the band is inset by the edge pen width from BlockRect. For a diamond it
        /// starts at the diamond title and text start points. The result is appended to InsideText,
        /// so callers must have created the lists first.
        /// </summary>
        private void Layout_Title(Graphics g, Cell targetCell)
        {
            string blockName = FCEUtil.BlockName(targetCell.Block.Type);
            var sz = g.MeasureString(blockName, _DrawingCache.BlockTitleDescFont);
            var blockRectangle = new RectangleF();

            if (targetCell.Block is OneDestinationBlock)
            {
                var s = DrawingMetrics.BlockRect;
                blockRectangle = new RectangleF(s.Left + _DrawingCache.BlockEdgePen.Width,
                    DrawingMetrics.BlockRect.Top + _DrawingCache.BlockEdgePen.Width,
                    DrawingMetrics.BlockRect.Width - (_DrawingCache.BlockEdgePen.Width) * 2,
                    sz.Height * 1.1f);

            }
            else if (targetCell.Block is TwoDestinationBlock)
            {
                var s = DrawingMetrics.DiamondTitleRectStart;
                blockRectangle = new RectangleF(s.X,
                    DrawingMetrics.DiamondTextRectStart.Y,
                    DrawingMetrics.BlockRect.Width - (_DrawingCache.BlockEdgePen.Width) * 2,
                    sz.Height * 1.1f);
            }
            BlockTextList blocks = Layout_InsideBlockTextEx(g, blockName, _DrawingCache.BlockTitleDescFont, ref blockRectangle, TextAlignments.Center);
            targetCell.InsideText.AddRange(blocks);
        }

        #region Editor overrides
        /// <summary>
        /// Clearing the focus address lets the first update move focus to the cell that is
        /// executing.
        /// </summary>
        public override void EasyTracStart()
        {
            _DebugCellFocusAddress = BlockAddress.None;
        }

        public override void EasyTracStop()
        {
        }

        /// <summary>
        /// Returns false only when the status query fails. It returns true without changing
        /// anything when the active trace belongs to another flowchart's execution order. Otherwise
        /// it updates the title, block states and connector states under EasyTracLock, then
        /// repaints the viewport.
        /// </summary>
        public override bool EasyTracUpdate()
        {
            NanoEasyTracStatus s;
            int i;
            BlockBase blocky;
            int foundIndex;
            Connection connectOut, connectYes, connectNo;

            lock (_IHost.EasyTracLock)
            {
                if (!_IHost.NanoLC.QueryEasyTracStatus(true))
                    return false;

                if (_IHost.NanoLC.ActiveEasyTrac[0].FlowchartExecutionOrder != _Flowchart.ExecutionOrder)
                    return true;

                // Only the first active trace entry is read; it was checked above to belong to
                // this flowchart.
                s = _IHost.NanoLC.ActiveEasyTrac[0];
                //If a cell hasn't ever been focused, now default to executing cell
                if (_DebugCellFocusAddress == BlockAddress.None)
                    _DebugCellFocusAddress = new BlockAddress(s.Row, s.Col);

                Application.DoEvents(); //without this, status text doesn't change because of focus issues

                //Show execution mode
                if (_IHost.NanoLC.Status.Mode == NanoModes.Stopped)
                    Text = string.Format(NanoProject.UI.Resources.Resources.Title_EasyTrac, _Flowchart.Name, NanoBaseComm.Resources.Resources.NanoStatus_Stopped);
                else
                {
                    switch (s.Mode)
                    {
                        case NanoFlowchartModes.Disabled:
                            Text = string.Format(NanoProject.UI.Resources.Resources.Title_EasyTrac, _Flowchart.Name, NanoProject.UI.Resources.Resources.EasyTrac_Disabled);
                            break;
                        case NanoFlowchartModes.Enabled:
                            Text = string.Format(NanoProject.UI.Resources.Resources.Title_EasyTrac, _Flowchart.Name, NanoProject.UI.Resources.Resources.EasyTrac_Enabled);
                            break;
                        case NanoFlowchartModes.Waiting:
                            Text = string.Format(NanoProject.UI.Resources.Resources.Title_EasyTrac, _Flowchart.Name, NanoProject.UI.Resources.Resources.EasyTrac_Waiting);
                            break;
                    }
                }

                //Set the flowchart block easy trac-related states
                if (_IHost.NanoLC.Status.Mode == NanoModes.Stopped)
                {
                    // When stopped, every block is cleared and none gets a new state, so every
                    // block draws in its default colours.
                    foreach (var b in _Flowchart.Blocks)
                        b.EasyTracState.Clear();
                }
                else
                {
                    foreach (var b in _Flowchart.Blocks)
                        b.EasyTracState.Clear();
                    // Controller block numbers run from 0 to BlockCount-1. Numbers that don't map
                    // to a block in this chart are skipped.
                    for (i = 0; i < s.BlockCount; ++i)
                    {
                        blocky = _Flowchart.BlockReferenceForNumber(i);
                        if (blocky != null)
                        {
                            blocky.EasyTracState.FCEState = s.BlockStatus[i];
                            // Enable blocks also carry the flowchart's mode, with Disabled shown
                            // as Unknown.
                            if (blocky.Type == BlockTypes.Enable)
                            {
                                switch (s.Mode)
                                {
                                    case NanoFlowchartModes.Disabled:
                                        blocky.EasyTracState.SetFlowchartState(EasyTracStates.Unknown);
                                        break;
                                    case NanoFlowchartModes.Enabled:
                                        blocky.EasyTracState.SetFlowchartState(EasyTracStates.Enabled);
                                        break;
                                    case NanoFlowchartModes.Waiting:
                                        blocky.EasyTracState.SetFlowchartState(EasyTracStates.Waiting);
                                        break;
                                }
                            }
                        }
                    }
                }

                //Set the easytrac state of all connectors to default (gray)
                _EasyTracConnectorStates = new List<EasyTracStates>();

                foundIndex = 0;

                // One entry per connector, so the indices match _FCEConnectors.
                for (foundIndex = 0; foundIndex < _FCEConnectors.Count; ++foundIndex)
                    _EasyTracConnectorStates.Add(EasyTracStates.Unknown);

                // When the flowchart is disabled, every connector stays Unknown. Otherwise, only
                // blocks whose state is known colour their outgoing connectors.
                if (s.Mode != NanoFlowchartModes.Disabled)
                {
                    foreach (var block in _Flowchart.Blocks)
                    {
                        if (block.EasyTracState.BlockState != EasyTracStates.Unknown)
                        {
                            if (block is OneDestinationBlock)
                            {
                                connectOut = ((OneDestinationBlock)block).Connections.Find(Connections.OutConnection);
                                if (connectOut.DestBlock != null)
                                {
                                    // The connector is found by source block address and anchor. A
                                    // result of -1 leaves the list unchanged.
                                    foundIndex = CCP_FindConnectorIndex(block.Address, connectOut.SourceAnchor);
                                    if (foundIndex != -1)
                                        _EasyTracConnectorStates[foundIndex] = block.EasyTracState.OutState;
                                }
                            }
                            else if (block is TwoDestinationBlock)
                            {
                                if (block is TwoDestinationBlock)
                                {
                                    connectYes = ((TwoDestinationBlock)block).Connections.Find(Connections.YesConnection);
                                    if (connectYes.DestBlock != null)
                                    {
                                        // Yes and No branches are coloured separately, and only
                                        // when that branch has a destination block.
                                        foundIndex = CCP_FindConnectorIndex(block.Address, connectYes.SourceAnchor);
                                        if (foundIndex != -1)
                                            _EasyTracConnectorStates[foundIndex] = block.EasyTracState.YesState;
                                    }

                                    connectNo = ((TwoDestinationBlock)block).Connections.Find(Connections.NoConnection);
                                    if (connectNo.DestBlock != null)
                                    {
                                        foundIndex = CCP_FindConnectorIndex(block.Address, connectNo.SourceAnchor);
                                        if (foundIndex != -1)
                                            _EasyTracConnectorStates[foundIndex] = block.EasyTracState.NoState;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The repaint is requested after the lock has been released.
            Invalidate(RedrawModes.ViewPort);
            return true;
        }

        /// <summary>
        /// Clears block states and restores the plain title. The connector state list is left as
        /// the last update set it.
        /// </summary>
        public override void EasyTracCleanUp()
        {
            foreach (var b in _Flowchart.Blocks)
                b.EasyTracState.Clear();
            Text = _Flowchart.Name;
        }
        #endregion Editor overrides

        #region FileMenu
        /// <summary>
        /// Asks for a printer, allowing only whole-document printing, and preselects the printer
        /// chosen last time. On OK it remembers the choice and prints through FlowChart_Print.
        /// Printing errors are shown in a message box instead of propagating.
        /// </summary>
        private void FilePrint(object sender, EventArgs e)
        {
            ResetDrawMode();

            using (PrintDialog pd = new PrintDialog())
            {
                pd.AllowCurrentPage = false;
                pd.AllowPrintToFile = false;
                pd.AllowSelection = false;
                pd.AllowSomePages = false;

                if (ProjectUIService.LastPrinterName.Length > 0)
                    pd.PrinterSettings.PrinterName = ProjectUIService.LastPrinterName;

                if (pd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    ProjectUIService.LastPrinterName = pd.PrinterSettings.PrinterName;
                    try
                    {
                        // FirstTime on a fresh PrintInfo starts FlowChart_Print from the first
                        // page.
                        _PrintInfo = new PrintInfo();
                        _PrintInfo.FirstTime = true;
                        _FlowChartDocument = new System.Drawing.Printing.PrintDocument();
                        _FlowChartDocument.PrinterSettings.PrinterName = pd.PrinterSettings.PrinterName;
                        _FlowChartDocument.PrintPage += FlowChart_Print;
                        _FlowChartDocument.Print();
                        // The handler is attached only for this print job and removed after Print
                        // returns.
                        _FlowChartDocument.PrintPage -= FlowChart_Print;
                        _FlowChartDocument.Dispose();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format(NanoProject.UI.Resources.Resources.Error_SpoolerError, ex.Message), NanoProject.UI.Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Previews on the default printer. It refuses when no printer is installed or the default
        /// printer name is empty.
        /// </summary>
        private void FilePrintPreview(object sender, EventArgs e)
        {
            ResetDrawMode();

            _PrintInfo = new PrintInfo();
            _PrintInfo.FirstTime = true;
            _FlowChartDocument = new PrintDocument();

            if ((PrinterSettings.InstalledPrinters.Count == 0) ||
                (_FlowChartDocument.PrinterSettings.PrinterName.Length == 0))
            {
                System.Windows.Forms.MessageBox.Show(NanoProject.UI.Resources.Resources.Error_NoDefaultPrinter, NanoProject.UI.Resources.Resources.Error_NoDefaultPrinter_T, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            _FlowChartDocument.PrintPage += FlowChart_Print;
            using (DlgChartPrintPreview pp = new DlgChartPrintPreview())
            {
                pp.Text = _Flowchart.Name;
                // The preview takes 90% of the owner's client area, so an owner of 1000 by 800
                // gives 900 by 720.
                pp.ClientSize = new Size(Convert.ToInt32(_IHost.DialogOwner.ClientRectangle.Width * 0.9),
                    Convert.ToInt32(_IHost.DialogOwner.ClientRectangle.Height * 0.9));
                pp.StartPosition = FormStartPosition.CenterParent;
                pp.Setup(_FlowChartDocument, this);
                _IHost.ShowModalDialog(pp);
            }

            // The handler is detached and the document disposed only after the modal preview has
            // closed, because the preview prints through them.
            _FlowChartDocument.PrintPage -= FlowChart_Print;
            _FlowChartDocument.Dispose();
        }
        #endregion
    }
}
