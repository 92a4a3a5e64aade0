/*
 * Lays out a block's title text, runs the EasyTrac live-monitoring pass over the ladder diagram,
 * and prints or previews the diagram. EasyTracStart clears every block's state. EasyTracUpdate
 * queries the controller under the host's EasyTrac lock, updates the window title and resets block
 * states, then calls EasyTracBlocks. EasyTracBlocks walks the blocks in number order, gives each
 * non-NoOp block its reported status and a computed bit state, and passes contacts and coils to
 * ProcessContactEasyTrac or ProcessCoilEasyTrac. Those two methods pass power-flow state to the
 * connected block and OR EasyTrac vertical flags into the cells. EasyTracCleanUp drops the cached
 * block list, so the next update rebuilds it, and restores the plain title; FilePrint and
 * FilePrintPreview each build a fresh PrintInfo and PrintDocument and attach LDE_Print only while
 * it is in use.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Collections.Generic;

using NanoProject.Blocks;
using NanoBaseComm;
using NanoProject.UI;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.Resources;

namespace NanoProject.UI
{
    /// <summary>
    /// THis form allows the user to create flowcharts in Ladder Diagram form.
    /// </summary>
    public sealed partial class FrmLadderDiagramEditor : FrmLogicEditorBase
    {
        /// <summary>
        /// Builds a title band one line high, 1.1 times the measured height of the block's type
        /// name, and appends the laid-out text runs to the cell's InsideText rather than replacing
        /// what is already there.
        /// </summary>
        private void Layout_Title(Graphics g, Cell targetCell)
        {
            // If the block is none of the three destination kinds, this stays a rectangle with
            // zero origin and size and is passed to the layout call as it is.
            RectangleF bounds = new RectangleF();

            if ((targetCell.Block is NoDestinationBlock) || (targetCell.Block is OneDestinationBlock))
            {
                // Insets the band by one pen width on the left and top and by two pen widths
                // across the width, so the text sits inside the drawn border; a name measuring 12
                // units high gives a band 13.2 units high.
                bounds = new RectangleF(DrawingMetrics.BlockRect.Left + _DrawingCache.BlockEdgePen.Width,
                                        DrawingMetrics.BlockRect.Top + (_DrawingCache.BlockEdgePen.Width),
                                        DrawingMetrics.BlockRect.Width - (_DrawingCache.BlockEdgePen.Width * 2.0F),
                                        g.MeasureString(FCEUtil.BlockName(targetCell.Block.Type),
                                                        _DrawingCache.BlockTitleDescFont).Height * 1.1F);
            }
            else if (targetCell.Block is TwoDestinationBlock)
            {
                // For decision-style blocks the X comes from DiamondTitleRectStart, while the Y
                // comes from DiamondTextRectStart.
                PointF position = DrawingMetrics.DiamondTitleRectStart;

                bounds = new RectangleF(position.X, (DrawingMetrics.DiamondTextRectStart.Y),
                                        (DrawingMetrics.BlockRect.Width - (_DrawingCache.BlockEdgePen.Width * 2.0F)),
                                        g.MeasureString(FCEUtil.BlockName(targetCell.Block.Type),
                                        _DrawingCache.BlockTitleDescFont).Height * 1.1F);
            }

            // bounds goes by ref, so the layout routine can change it; the returned runs are added
            // after any text the cell already holds.
            targetCell.InsideText.AddRange(Layout_InsideBlockTextEx(g, FCEUtil.BlockName(targetCell.Block.Type),
                                                                    _DrawingCache.BlockTitleDescFont, ref bounds,
                                                                    TextAlignments.Center));
        }

        /// <summary>
        /// Resets the focus cell and clears each block's EasyTrac state, with _NoPaint held true
        /// only while the states are cleared.
        /// </summary>
        public override void EasyTracStart()
        {
            _NoPaint = true;
            // None makes the next EasyTracUpdate take the row and column reported by the
            // controller as the focus cell.
            _DebugCellFocusAddress = BlockAddress.None;

            // Clear out any prior easy-trac status info
            foreach (BlockBase block in _Flowchart.Blocks)
            {
                block.EasyTracState.Clear();
            }

            _NoPaint = false;


        }

        /// <summary>
        /// Does nothing; the cached list, the vertical flags and the block states are cleared in
        /// EasyTracCleanUp.
        /// </summary>
        public override void EasyTracStop()
        {
        }

        /// <summary>
        /// Returns false only when one of the two controller queries fails; otherwise it returns
        /// true, including the early exit when the controller reports a different flowchart, where
        /// nothing is changed or redrawn.
        /// </summary>
        public override Boolean EasyTracUpdate()
        {
            // Handed to EasyTracBlocks for value and bit lookups; the queries below read
            // _IHost.NanoLC directly.
            INanoComm nanoComm = _IHost.NanoLC;

            // Built once per session from the flowchart's blocks and sorted by number, because
            // EasyTracBlocks maps the controller's BlockStatus entries to blocks by their position
            // in this list; EasyTracCleanUp sets it back to null so it is rebuilt next time.
            if (_DebugBlockList == null)
            {
                _DebugBlockList = new List<BlockBase>();
                foreach (BlockBase block in _Flowchart.Blocks)
                {
                    _DebugBlockList.Add(block);
                }

                // sort by id...
                _DebugBlockList.Sort(BlockBase.CompareByNumber);
            }

            // The queries, the title change and all block-state writes happen inside this lock, so
            // the simulator sees either the old states or the new ones together.
            lock (_IHost.EasyTracLock) // to sync with simulator
            {
                // If either query fails, the method leaves with false before any title or block
                // state is touched.
                Boolean success = _IHost.NanoLC.QueryEasyTracStatus(true);
                if (success == false)
                {
                    return false;
                }
                // The compare evaluation below reads _IHost.NanoLC.NanoDateTime for current
                // date/time operands, so this query has to run first.
                success = _IHost.NanoLC.QueryDateTime();
                if (success == false)
                {
                    return false;
                }

                // Only the first EasyTrac instance is read.
                int instanceIndex = 0;
                NanoEasyTracStatus edgeTracStatus = _IHost.NanoLC.ActiveEasyTrac[instanceIndex];

                // While the controller runs a different flowchart from the one on screen, the
                // method returns without clearing states or redrawing, so the last shown states
                // stay as they were.
                if (edgeTracStatus.FlowchartExecutionOrder != _Flowchart.ExecutionOrder)
                {
                    return true;
                }

                // Set only once per session, since EasyTracStart resets it, from the first
                // matching status received.
                if (_DebugCellFocusAddress == BlockAddress.None)
                {
                    _DebugCellFocusAddress = new BlockAddress(edgeTracStatus.Row, edgeTracStatus.Col);
                }

                // update title...
                if (_IHost.NanoLC.Status.Mode == NanoModes.Stopped)
                {
                    // A stopped controller overrides the flowchart's own mode in the title.
                    this.Text = String.Format(Resources.Resources.Title_EasyTrac, _Flowchart.Name,
                                              NanoBaseComm.Resources.Resources.NanoStatus_Stopped);
                }
                else
                {
                    // A mode other than these three leaves the title as the previous update set
                    // it.
                    switch (edgeTracStatus.Mode)
                    {
                        case NanoFlowchartModes.Disabled:
                            this.Text = String.Format(Resources.Resources.Title_EasyTrac, _Flowchart.Name,
                                                      Resources.Resources.EasyTrac_Disabled);
                            break;
                        case NanoFlowchartModes.Enabled:
                            this.Text = String.Format(Resources.Resources.Title_EasyTrac, _Flowchart.Name,
                                                      Resources.Resources.EasyTrac_Enabled);
                            break;
                        case NanoFlowchartModes.Waiting:
                            this.Text = String.Format(Resources.Resources.Title_EasyTrac, _Flowchart.Name,
                                                      Resources.Resources.EasyTrac_Waiting);
                            break;
                    }
                }

                // clear out easytrac settings...
                _Cells.ClearAllEztVerticals();

                // reset block easytrac status
                foreach (BlockBase block in _DebugBlockList)
                {
                    // When stopped, every state is cleared and EasyTracBlocks is skipped, so
                    // nothing shows as energized. While running, only NoOp blocks are reset: those
                    // in column 0 start energized and the others are cleared before the pass sends
                    // state into them. The other block types keep last pass's state, which
                    // EasyTracBlocks reads as prevBlockState.
                    if (_IHost.NanoLC.Status.Mode == NanoModes.Stopped)
                    {
                        block.EasyTracState.Clear();
                    }
                    else
                    {
                        if (block.Type == BlockTypes.NoOp)
                        {
                            if (block.Col == 0)
                            {
                                block.EasyTracState.LDEState = true;
                            }
                            else
                            {
                                block.EasyTracState.Clear();
                            }
                        }
                    }
                }

                // do update...
                if (_IHost.NanoLC.Status.Mode != NanoModes.Stopped)
                {
                    // Runs only while the controller is not stopped; the vertical flags cleared
                    // above are refilled here, because the contact and coil handlers only OR flags
                    // in.
                    EasyTracBlocks(nanoComm, edgeTracStatus);
                }
            }

            // The view is redrawn after the lock is released.
            Invalidate(RedrawModes.ViewPort);

            return true;
        }

        /// <summary>
        /// Ends the session: the list is set to null so the next session rebuilds it from the
        /// blocks as they are then, and all flags and states are cleared.
        /// </summary>
        public override void EasyTracCleanUp()
        {
            _DebugBlockList = null;
            _Cells.ClearAllEztVerticals();

            // clear block states...
            foreach (BlockBase block in _Flowchart.Blocks)
            {
                block.EasyTracState.Clear();
            }

            // Replaces the EasyTrac status title with the bare flowchart name.
            this.Text = _Flowchart.Name;
        }

        /// <summary>
        /// Walks the blocks in number order and computes each block's bit state by type, then hands
        /// contacts to ProcessContactEasyTrac and coils to ProcessCoilEasyTrac.
        /// </summary>
        private void EasyTracBlocks(INanoComm nanoComm, NanoEasyTracStatus easyTracStatus)
        {
            int blockIndex = 0;

            foreach (BlockBase block in _DebugBlockList)
            {
                // save previous block state...
                EasyTracStates prevBlockState = block.EasyTracState.BlockState;

                if (block.Type != BlockTypes.NoOp)
                {
                    // blockIndex advances only for non-NoOp blocks. For the sorted list NoOp,
                    // Decision, NoOp, Move, the Decision gets BlockStatus[0] and the Move gets
                    // BlockStatus[1].
                    block.EasyTracState.FCEState = easyTracStatus.BlockStatus[blockIndex++];
                }

                switch (block.Type)
                {
                    // The Enable block is always shown energized; its flowchart state follows the
                    // instance mode, and any other mode leaves it unchanged.
                    case BlockTypes.Enable:
                        block.EasyTracState.LDEState = true;
                        switch (easyTracStatus.Mode)
                        {
                            case NanoFlowchartModes.Disabled:
                                block.EasyTracState.SetFlowchartState(EasyTracStates.Disabled);
                                break;
                            case NanoFlowchartModes.Waiting:
                                block.EasyTracState.SetFlowchartState(EasyTracStates.Waiting);
                                break;
                            case NanoFlowchartModes.Enabled:
                                block.EasyTracState.SetFlowchartState(EasyTracStates.Enabled);
                                break;
                        }

                        break;
                    case BlockTypes.Decision:
                        // Only the first decision item is evaluated.
                        DecisionItem decisionItem = ((DecisionBlock) block).Expression.DecisionItems[0];

                        // explicit BIT TYPE?
                        if (decisionItem.Operand.IsBooleanDI())
                        {
                            // Bit operands read their last polled state directly.
                            block.EasyTracState.BitState = nanoComm.GetLastBitState(decisionItem.Operand);

                            // Inverting for OFF makes BitState mean the test is met, not the raw
                            // bit value.
                            if (decisionItem.Condition == DecisionItem.TestCondition.OFF)
                            {
                                block.EasyTracState.BitState = !block.EasyTracState.BitState;
                            }
                        }
                        else
                        {
                            // evaluate other types...
                            int accumulatedValue = nanoComm.GetLastValue(decisionItem.Operand.DiType,
                                                                         decisionItem.Operand.LogicalIndex,
                                                                         TCFields.Accumulator);
                            // For non-bit operands the accumulator is tested against the preset.
                            // With accumulator 5 and preset 10, ON gives false and OFF gives true.
                            int presetValue = nanoComm.GetLastValue(decisionItem.Operand.DiType,
                                                                    decisionItem.Operand.LogicalIndex, TCFields.Preset);

                            switch (decisionItem.Condition)
                            {
                                case DecisionItem.TestCondition.ON:
                                    block.EasyTracState.BitState = (accumulatedValue >= presetValue);
                                    break;
                                case DecisionItem.TestCondition.OFF:
                                    block.EasyTracState.BitState = (accumulatedValue < presetValue);
                                    break;
                                // These conditions look for movement: the current accumulator is
                                // compared with the value stored at the last check. Checks are at
                                // least 1 s apart for HrsMinSec and at least 1 ms apart otherwise,
                                // and between checks BitState keeps its earlier value.
                                case DecisionItem.TestCondition.EnableON:
                                case DecisionItem.TestCondition.EnableOFF:
                                    // examine last 2 values to see if it's moving...
                                    DateTime now = DateTime.Now;
                                    TimeSpan delta = now.Subtract(block.EasyTracState.LastTimerChecked);
                                    // 60 Hz: one second is 60 sweeps
                                    // NOTE: our timers can only resolve down to THIS fidelity...
                                    Boolean OkayToCheck = false;
                                    if (decisionItem.Operand.DiSubType == DISubTypes.HrsMinSec)
                                    {
                                        OkayToCheck = (delta.TotalSeconds >= 1);
                                    }
                                    else
                                    {
                                        OkayToCheck = (delta.TotalMilliseconds >= 1);
                                    }
                                    if (OkayToCheck)
                                    {
                                        // If the stored value is 40 and the accumulator reads 42
                                        // after 1.2 s, EnableON gives true and EnableOFF gives
                                        // false; the stored value and time then become 42 and now.
                                        if (decisionItem.Condition == DecisionItem.TestCondition.EnableON)
                                        {
                                            block.EasyTracState.BitState =
                                                !(accumulatedValue == block.EasyTracState.LastTimerValue);
                                        }
                                        else
                                        {
                                            block.EasyTracState.BitState =
                                                (accumulatedValue == block.EasyTracState.LastTimerValue);
                                        }
                                        // update delta values...
                                        block.EasyTracState.LastTimerChecked = now;
                                        block.EasyTracState.LastTimerValue = accumulatedValue;
                                    }
                                    break;
                            }
                        }


                        // update EasyTracState...
                        if (block.EasyTracState.BitState == false)
                        {
                            // A test that is not met de-energizes the contact before
                            // ProcessContactEasyTrac, which recomputes LDEState only when the
                            // previous state was Never or Always. A test that is met leaves
                            // LDEState as it was.
                            block.EasyTracState.LDEState = false;
                        }

                        ProcessContactEasyTrac(block, prevBlockState);
                        break;
                    case BlockTypes.Compare:
                        // evaluate expression...
                        CompareExpression compareExpression = ((CompareExpression) block.Expression);

                        // Reset on every pass and set again only for timer first operands.
                        block.EasyTracState.BitUnknown = false;

                        int firstOperandValue = nanoComm.GetLastValue(compareExpression.FirstOperand);

                        int secondOperandValue = 0;
                        // Timer first operands are not compared here; the contact shows unknown
                        // with BitState false.
                        if (compareExpression.FirstOperand.DiType == DITypes.DITIMER)
                        {
                            block.EasyTracState.BitState = false;
                            block.EasyTracState.BitUnknown = true;
                        }
                        else
                        {
                            // Current date/time operands are replaced by the controller's
                            // date/time, converted to the same Int32 form used for stored values
                            // of that type.
                            if (compareExpression.FirstOperand.IsCurrentDateTimeDI())
                            {
                                // come convert it to cmompatlble format (ACL DATETIME)....
                                firstOperandValue =
                                    DataItem.ConvertDateTimeToInt32(compareExpression.FirstOperand.DiType,
                                                                    _IHost.NanoLC.NanoDateTime);
                            }

                            // IsEven is unary, so SecondOperand is never read and 0 is passed.
                            if (compareExpression.Operator.Type == CompareOperator.OpTypes.IsEven)
                            {
                                // unary comparison
                                secondOperandValue = 0;
                            }
                            else if (compareExpression.SecondOperand.DiType == DITypes.DICONSTANT)
                            {
                                // convert to 32-bit
                                secondOperandValue =
                                    DataItem.ConvertDataItemValueStringToInt32(compareExpression.SecondOperand.DiType,
                                                                               compareExpression.SecondOperand.DiSubType,
                                                                               compareExpression.SecondOperand.Value);
                            }
                            else
                            {
                                // get second operand value
                                secondOperandValue = nanoComm.GetLastValue(compareExpression.SecondOperand);
                            }

                            // The result comes from the simulator's evaluator, so the displayed
                            // state follows the same comparison rules the simulator uses.
                            block.EasyTracState.BitState = NanoSimulatorNS.BlockEvaluator.EvaluateCompareExpression(block as CompareBlock, firstOperandValue, secondOperandValue);
                        }

                        ProcessContactEasyTrac(block, prevBlockState);
                        break;
                    case BlockTypes.NoOp:
                        // No bit is computed for NoOp; its BitState may already have been set by
                        // the passthrough in ProcessContactEasyTrac from a contact connected to
                        // it.
                        ProcessContactEasyTrac(block, prevBlockState);
                        break;
                    case BlockTypes.Move:
                    case BlockTypes.Message:
                    case BlockTypes.Math:
                        // A coil's bit is known to be true only while its BlockState is Always;
                        // otherwise it is marked unknown and BitState keeps its old value.
                        if (block.EasyTracState.BlockState == EasyTracStates.Always)
                        {
                            block.EasyTracState.BitState = true;
                            block.EasyTracState.BitUnknown = false;
                        }
                        else
                        {
                            block.EasyTracState.BitUnknown = true;
                        }
                        ProcessCoilEasyTrac(block, prevBlockState);

                        break;

                    case BlockTypes.Control:
                        // Only the first control item is evaluated, and unlike Decision, no OFF
                        // inversion is applied.
                        ControlItem controlItem = ((ControlBlock) block).Expression.ControlItems[0];

                        // explicit BIT TYPE?
                        if (controlItem.Operand.IsBooleanDI())
                        {
                            block.EasyTracState.BitState = nanoComm.GetLastBitState(controlItem.Operand);
                        }
                        else
                        {
                            // evaluate other types...
                            int accumulatedValue = nanoComm.GetLastValue(controlItem.Operand.DiType,
                                                                         controlItem.Operand.LogicalIndex,
                                                                         TCFields.Accumulator);
                            int presetValue = nanoComm.GetLastValue(controlItem.Operand.DiType,
                                                                    controlItem.Operand.LogicalIndex, TCFields.Preset);

                            // The bit is on when the accumulator has reached the preset: 10
                            // against 10 gives true, 9 against 10 gives false.
                            block.EasyTracState.BitState = (accumulatedValue >= presetValue);
                        }

                        ProcessCoilEasyTrac(block, prevBlockState);
                        break;
                }
            }
        }



        /// <summary>
        /// Recomputes the contact's energized state, pushes it into the block on its Yes
        /// connection, and, if the contact is energized, marks EasyTrac vertical flags up through
        /// its branch.
        /// </summary>
        private void ProcessContactEasyTrac(BlockBase block, EasyTracStates prevBlockState)
        {
            // get row...
            Rung rung = _Flowchart.GetRung(block.Row);

            // update LDE state...
            switch (prevBlockState)
            {
                // From Never, the contact is energized once the block has run and its bit is on.
                // From Always, it stays energized only while it is still Always and the bit is on.
                // Any other previous state keeps the LDEState set earlier in the pass.
                case EasyTracStates.Never:
                    block.EasyTracState.LDEState = ((block.EasyTracState.BlockState != EasyTracStates.Never) &&
                                                    (block.EasyTracState.BitState != false));
                    break;
                case EasyTracStates.Always:
                    block.EasyTracState.LDEState = ((block.EasyTracState.BlockState == EasyTracStates.Always) &&
                                                    (block.EasyTracState.BitState != false));

                    break;
            }

            BlockBase targetBlock =
                block.FindConnection(ConnectionTypes.Yes).DestBlock;

            // Only Move, Message, Math and NoOp destinations take state; other destination types
            // are left as they are.
            switch (targetBlock.Type)
            {
                case BlockTypes.Move:
                case BlockTypes.Message:
                case BlockTypes.Math:
                {
                    // A destination that is already energized keeps its state, so with two
                    // parallel contacts feeding one coil, a true result from the first is not
                    // overwritten by a false result from the second.
                    if (targetBlock.EasyTracState.LDEState == false)
                    {
                        targetBlock.EasyTracState.FCEState = block.EasyTracState.FCEState;
                        targetBlock.EasyTracState.LDEState = block.EasyTracState.LDEState;
                    }
                }
                break;
                case BlockTypes.NoOp:
                {
                    if (targetBlock.EasyTracState.LDEState == false)
                    {
                        targetBlock.EasyTracState.FCEState = block.EasyTracState.FCEState;
                        targetBlock.EasyTracState.LDEState = block.EasyTracState.LDEState;
                        // passthrough bit state... (due to hack in tolstates)
                        targetBlock.EasyTracState.BitState = block.EasyTracState.LDEState;
                    }
                }
                break;
            } // end of switch()


            // update vertical connections...
            if (block.EasyTracState.LDEState)
            {
                // Walks upward from the contact's row toward the rung's first row. With the block
                // at row 5, first row 3, LeftAscending at rows 5 and 4 but not at 3: row 5 gets
                // EztLeftAscending, row 4 gets EztLeftDescending and EztLeftAscending, and row 3
                // gets EztLeftDescending, then the walk stops.
                Cell targetCell = _Cells[block.Address];

                // AHL...
                if (targetCell.HasVertical(RungVerticals.LeftAscending))
                {
                    _Cells[block.Address].Verticals |= RungVerticals.EztLeftAscending;

                    for (int row = (block.Row - 1); row >= rung.FirstRow; row--)
                    {
                        if (_Cells[block.Address] == null)
                        {
                            break; // beyond?
                        }

                        _Cells[row, block.Col].Verticals |= RungVerticals.EztLeftDescending;

                        // The first cell above that lacks its own ascending vertical is the top of
                        // the branch, so the walk ends there after marking it descending.
                        if (_Cells[row, block.Col].HasVertical(RungVerticals.LeftAscending) == false)
                        {
                            break;
                        }
                        else
                        {
                            _Cells[row, block.Col].Verticals |= RungVerticals.EztLeftAscending;
                        }
                    } // end of for()
                } // end of if()

                // ACL...
                if (targetCell.HasVertical(RungVerticals.RightAscending))
                {
                    // The right-hand verticals are walked upward the same way as the left.
                    _Cells[block.Address].Verticals |= RungVerticals.EztRightAscending;

                    for (int row = (block.Row - 1); row >= rung.FirstRow; row--)
                    {
                        if (_Cells[block.Address] == null)
                        {
                            return; // beyond?
                        }

                        _Cells[row, block.Col].Verticals |= RungVerticals.EztRightDescending;

                        if (_Cells[row, block.Col].HasVertical(RungVerticals.RightAscending) == false)
                        {
                            break;
                        }
                        else
                        {
                            _Cells[row, block.Col].Verticals |= RungVerticals.EztRightAscending;
                        }
                    } // end of for()
                } // end of if()
            } // end of if()
        } // end of ProcessContactEasyTrac()

        /// <summary>
        /// Like ProcessContactEasyTrac but with no bit test: the coil's energized state follows
        /// BlockState alone, and it is passed on to a CoilBlock on its Out connection.
        /// </summary>
        private void ProcessCoilEasyTrac(BlockBase block, EasyTracStates prevBlockState)
        {
            // get row...
            Rung rung = _Flowchart.GetRung(block.Row);

            // update LDE state...
            switch (prevBlockState)
            {
                // From Never, the coil becomes energized once BlockState leaves Never; from
                // Always, it stays energized only while BlockState is still Always; any other
                // previous state leaves LDEState unchanged.
                case EasyTracStates.Never:
                    block.EasyTracState.LDEState = (block.EasyTracState.BlockState != EasyTracStates.Never);
                    break;
                case EasyTracStates.Always:
                    block.EasyTracState.LDEState = (block.EasyTracState.BlockState == EasyTracStates.Always);
                    break;
            }

            BlockBase targetBlock =
                block.FindConnection(ConnectionTypes.Out).DestBlock;

            if (targetBlock is CoilBlock)
            {
                // Unlike the contact case, the copy here has no guard, so the CoilBlock always
                // takes this block's FCEState and LDEState.
                targetBlock.EasyTracState.FCEState = block.EasyTracState.FCEState;
                targetBlock.EasyTracState.LDEState = block.EasyTracState.LDEState;
            }

            // update vertical connections...
            if (block.EasyTracState.LDEState)
            {
                // Every energized coil except the rung's first one gets a left ascending flag,
                // which joins it to the coil above it.
                if (block != rung.FirstCoil)
                {
                    _Cells[block.Address].Verticals |= RungVerticals.EztLeftAscending;
                }

                // this approach allows us to properly render parallel coil EZT for COILS!
                if (block.FindConnection(ConnectionTypes.Out).DestBlock.Type !=
                    BlockTypes.RungEnd)
                {
                    // Energized coils whose Out connection does not lead to RungEnd also get a
                    // descending flag, which carries the vertical down to the next parallel coil.
                    _Cells[block.Address].Verticals |= RungVerticals.EztLeftDescending;
                }
            } // end of if()
        }

        /// <summary>
        /// Shows a print dialog with page ranges, selection and print-to-file turned off,
        /// preselects the last printer used, saves the choice, and prints through LDE_Print;
        /// spooler exceptions are shown in a message box.
        /// </summary>
        private void FilePrint(object sender, EventArgs e)
        {
            using (PrintDialog printDialog = new PrintDialog())
            {
                printDialog.AllowCurrentPage = false;
                printDialog.AllowPrintToFile = false;
                printDialog.AllowSelection = false;
                printDialog.AllowSomePages = false;

                // Set default printer, per-user settings
                if (ProjectUIService.LastPrinterName.Length > 0)
                {
                    // An empty stored name leaves the dialog's default printer selected.
                    printDialog.PrinterSettings.PrinterName = ProjectUIService.LastPrinterName;
                }

                if (printDialog.ShowDialog() == DialogResult.OK)
                {
                    // save last printer name
                    ProjectUIService.LastPrinterName = printDialog.PrinterSettings.PrinterName;

                    try
                    {
                        // Each job starts with a new PrintInfo marked FirstTime.
                        _PrintInfo = new PrintInfo();
                        _PrintInfo.FirstTime = true;

                        _FlowChartDocument = new PrintDocument();
                        _FlowChartDocument.PrinterSettings.PrinterName = printDialog.PrinterSettings.PrinterName;

                        _FlowChartDocument.PrintPage += new PrintPageEventHandler(LDE_Print);
                        // Print raises PrintPage for each page before it returns, so the handler
                        // can be detached and the document disposed right after it.
                        _FlowChartDocument.Print();
                        _FlowChartDocument.PrintPage -= new PrintPageEventHandler(LDE_Print);
                        _FlowChartDocument.Dispose();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(
                            String.Format(NanoProject.UI.Resources.Resources.Error_SpoolerError, ex.Message),
                            NanoProject.UI.Resources.Resources.MsgBox_ActionIncomplete,
                            MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                }
            }
        }

        /// <summary>
        /// Previews the diagram in a modal dialog sized to 90% of the host owner's client area;
        /// 1000×800 gives 900×720.
        /// </summary>
        private void FilePrintPreview(object sender, EventArgs e)
        {
            _PrintInfo = new PrintInfo();
            _PrintInfo.FirstTime = true;

            // A new PrintDocument targets the default printer, so an empty printer name means no
            // default is set.
            _FlowChartDocument = new PrintDocument();

            if ((PrinterSettings.InstalledPrinters.Count == 0) || (_FlowChartDocument.PrinterSettings.PrinterName.Length == 0))
            {
                // Returns before LDE_Print is attached and before any dialog is created.
                MessageBox.Show(Resources.Resources.Error_NoDefaultPrinter, Resources.Resources.Error_NoDefaultPrinter_T,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            _FlowChartDocument.PrintPage += new PrintPageEventHandler(LDE_Print);
            using (DlgChartPrintPreview prnDlgChartPreview = new DlgChartPrintPreview())
            {
                prnDlgChartPreview.Text = _Flowchart.Name;
                prnDlgChartPreview.ClientSize =
                    new Size(
                        Convert.ToInt32((_IHost.DialogOwner.ClientRectangle.Width)*0.9),
                        Convert.ToInt32((_IHost.DialogOwner.ClientRectangle.Height)*0.9));
                prnDlgChartPreview.StartPosition = FormStartPosition.CenterParent;
                // The handler is attached first, so the preview renders its pages through
                // LDE_Print.
                prnDlgChartPreview.Setup(_FlowChartDocument, this);
                _IHost.ShowModalDialog(prnDlgChartPreview);
            }
            // Detached and disposed only after the modal preview has closed.
            _FlowChartDocument.PrintPage -= new PrintPageEventHandler(LDE_Print);
            _FlowChartDocument.Dispose();
        }
    }
    // end of class
} // end of namespace
