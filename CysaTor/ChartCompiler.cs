using System;
using System.Collections.Generic;
using System.Text;
using Utilities;

namespace CysaTor
{
    #region Class ChartCompiler
    internal sealed class ChartCompiler : IDisposable
    {
        private CompileMessageTable _CompileMsgTable;
        private BlockCompiler _BlockCompiler;

        #region Construction
        public ChartCompiler(CompileMessageTable compileMsgTable)
        {
            _CompileMsgTable = compileMsgTable;
            _BlockCompiler = new BlockCompiler(_CompileMsgTable);
        }
        #endregion

        #region Compile
        // -----------------------------------------------------------------------
        // Compile
        // -----------------------------------------------------------------------
        // compile the given flowchard or ladder diagram.
        // -----------------------------------------------------------------------
        public bool Compile(NanoProject.FlowChart flowchart, CompileBuffer compiledOutput, bool forceCompile)
        {
            bool result;

            if (flowchart.Type == NanoProject.ChartTypes.LadderChart)
                result = CompileLadderDiagram(flowchart, compiledOutput, forceCompile);
            else
                result = CompileFlowchart(flowchart, compiledOutput, forceCompile);
            return (result);
        }
        #endregion

        #region Flowchart Compilation
        // -----------------------------------------------------------------------
        // CompileFlowchart
        // -----------------------------------------------------------------------
        // compile the Flowchart
        // -----------------------------------------------------------------------
        public bool CompileFlowchart(NanoProject.FlowChart flowchart, CompileBuffer compileBuffer, bool forceCompile)
        {
            // -------------------------------------------------------
            // offsetList is a sorted list of block addresses and
            // their offsets into the byte buffer.
            // -------------------------------------------------------
            SortedList<NanoProject.Blocks.BlockAddress, int> offsetList = 
                new SortedList<NanoProject.Blocks.BlockAddress, int>();
            bool result = true;
            int blockSize;

            // -------------------------------------------------------
            // starting the flow chart...
            // -------------------------------------------------------
            compileBuffer.Clear();
            compileBuffer.BlockCount = 0;

            // output a chart name
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            byte[] nameBytes = encoding.GetBytes(flowchart.Name);
            // The name is truncated or zero-padded to exactly FlowchartNameLength bytes so the
            // header has a fixed layout.
            for (int i = 0; i < Cmplr.FlowchartNameLength; i++)
            {
                if (i < nameBytes.Length)
                    compileBuffer.Add(nameBytes[i]);
                else
                    compileBuffer.Add((byte)0);
            }

            // output header
            compileBuffer.Add(ByteHelper.lsb((ushort)flowchart.ExecutionID));
            // Placeholder byte read back by Uncompile as the chart version.
            compileBuffer.Add(0);
            // ----------
            int blocksCountIndex = compileBuffer.Count;
            // Placeholder for the block count, filled in once all blocks are compiled.
            compileBuffer.Add(0);
            // ----------

            // sort this list by number
            flowchart.Blocks.Sort(NanoProject.Blocks.BlockBase.CompareByNumber);
            foreach (NanoProject.Blocks.BlockBase block3 in flowchart.Blocks)
                block3.HasIncommingConnection = false;
            {
                // Block offsets recorded below are taken from the buffer start, not from fcStart;
                // fcStart only marks where the first block begins for the patch pass.
                int fcStart = compileBuffer.Count;
                // compile the blocks in number order, and mark the connected blocks
                foreach (NanoProject.Blocks.BlockBase block in flowchart.Blocks)
                {
                    // block has an incoming connection
                    foreach (NanoProject.Connection connection in block.Connections)
                    {
                        // A block's connection to itself does not count as incoming, so a block
                        // whose only input is its own loop is still reported as orphaned.
                        if (connection.DestBlock != null && connection.DestBlock != block)
                            flowchart.BlockReferenceForAddress(connection.DestBlock.Address).HasIncommingConnection = true;
                    }
                    // remember the offset...
                    offsetList.Add(block.Address, compileBuffer.Count);
                    // The offset is recorded even for a block that fails, so the error path still
                    // counts it in BlockCount; compilation stops before patching if any block
                    // failed.
                    if (block.Expression.IsEmpty() && !block.EmptyExpressionIsOK)
                    {
                        _CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowblockMsg,
                            CompileMessageTable.MsgLevels.Error, Resources.Resources.CompileError_NoExpression, block);
                        result = false;
                    }
                    else
                        result &= _BlockCompiler.CompileBlock(block, compileBuffer);
                    compileBuffer.BlockCount++;
                }

                // output the block count
                compileBuffer[blocksCountIndex] = (byte)compileBuffer.BlockCount;

                // check for disconnected blocks - has to be done after all blocks
                // are added as there is not restriction on sequence of compiled blocks
                foreach (NanoProject.Blocks.BlockBase block in flowchart.Blocks)
                {
                    if (block.Type != NanoProject.BlockTypes.RungEnd)
                    {
                        if (block.IncomingConnectionsAllowed)
                        {
                            if (!block.HasIncommingConnection)
                            {
                                _CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowblockMsg, 
                                    CompileMessageTable.MsgLevels.Warning, Resources.Resources.CompileWarning_OrphanBlock, block);
                            }
                        }
                    }
                }

                // Orphan warnings are reported even when errors stop compilation, so the user sees
                // both in one pass.
                if (!result)
                    return false;

                // patch in the connecting blocks' addresses
                {
                    // fcBlock skips over the header
                    int fcBlock = fcStart;
                    {
                        NanoProject.Blocks.BlockAddress blockAddress;
                        blockAddress = new NanoProject.Blocks.BlockAddress();
                        foreach (NanoProject.Blocks.BlockBase block in flowchart.Blocks)
                        {
                            // skip 
                            // type
                            // number
                            fcBlock += 2;
                            // blockSize
                            blockSize = compileBuffer[fcBlock++];
                            // skip past fields to connection information
                            if (block is NanoProject.Blocks.OneDestinationBlock)
                                fcBlock += blockSize - 2;
                            else
                                fcBlock += blockSize - 4;
                            // yes block address
                            blockAddress.Row = compileBuffer[fcBlock];
                            blockAddress.Col = compileBuffer[fcBlock + 1];
                            // The offsets patched here are relative to the buffer start, which
                            // includes the name and header bytes; a destination address missing
                            // from offsetList throws KeyNotFoundException, so every connection
                            // must point at a block compiled in this chart.
                            compileBuffer[fcBlock++] = ByteHelper.lsb((ushort)offsetList[blockAddress]);
                            compileBuffer[fcBlock++] = ByteHelper.msb((ushort)offsetList[blockAddress]);
                            // Two-destination blocks carry the Yes address first and the No
                            // address second, each replaced in place by its byte offset.
                            if (block as NanoProject.Blocks.TwoDestinationBlock != null)
                            { // no block address
                                blockAddress.Row = compileBuffer[fcBlock];
                                blockAddress.Col = compileBuffer[fcBlock + 1];
                                compileBuffer[fcBlock++] = ByteHelper.lsb((ushort)offsetList[blockAddress]);
                                compileBuffer[fcBlock++] = ByteHelper.msb((ushort)offsetList[blockAddress]);
                            }
                        }

                        // add a CRC
                        compileBuffer.AddCRC(0);

                        return true;
                    }
                }
            }
        }
        #endregion

        #region Ladder Diagram Compile
        // -----------------------------------------------------------------------
        // CompileLadderDiagram
        // -----------------------------------------------------------------------
        // compile the Ladder Diagram
        // -----------------------------------------------------------------------
        public bool CompileLadderDiagram(NanoProject.FlowChart flowchart, CompileBuffer compileBuffer, bool forceCompile)
        {
            // -------------------------------------------------------
            // offsetList is a sorted list of block addresses and
            // their offsets into the byte buffer.
            // -------------------------------------------------------
            bool result = true;
            SortedList<NanoProject.Blocks.BlockAddress, Cmplr.BlockOffsetStructure> offsetList = 
                new SortedList<NanoProject.Blocks.BlockAddress, Cmplr.BlockOffsetStructure>();

            // -------------------------------------------------------
            // starting the flow chart...
            // -------------------------------------------------------
            compileBuffer.Clear();
            compileBuffer.BlockCount = 0;

            // output a chart name
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            byte[] nameBytes = encoding.GetBytes(flowchart.Name);
            for (int i = 0; i < Cmplr.FlowchartNameLength; i++)
            {
                if (i < nameBytes.Length)
                    compileBuffer.Add(nameBytes[i]);
                else
                    compileBuffer.Add((byte)0);
            }

            // output header
            compileBuffer.Add((byte)(128 + ByteHelper.byte0((uint)flowchart.ExecutionID)));
            compileBuffer.Add(0);
            // ----------
            int blocksCountIndex = compileBuffer.Count;
            compileBuffer.Add(0);
            // ----------

            // sort this list by number
            flowchart.Blocks.Sort(NanoProject.Blocks.BlockBase.CompareByNumber);
            foreach (NanoProject.Blocks.BlockBase block in flowchart.Blocks)
            {
                if(block.Type == NanoProject.BlockTypes.RungEnd)
                {
                    // Ladder diagram routing requires a special processing of the rung end block
                    // Set its block position temporarially to one block earlier on the same row, 
                    // so that it passes all below conditions for allowed input connection
                    block.Row--;
                    block.Col = App.Product.MaxColIndex + 1;
                }
            }
            {
                // compile the blocks in number order, skipping the ladder links
                foreach (NanoProject.Blocks.BlockBase block2 in flowchart.Blocks)
                {
                    // Ladder links are not emitted; LadderDiagramBlockPreprocessing routes
                    // connections past them, so no destination may resolve to a link.
                    if (block2.Type != NanoProject.BlockTypes.NoOp)
                    {
                        // The returned block may be a copy with rewritten destinations; its
                        // Address keys the offset table, but the error check and the
                        // two-destination flag use the original block.
                        NanoProject.Blocks.BlockBase block = LadderDiagramBlockPreprocessing(block2);
                        // remember the offset...
                        offsetList.Add(block.Address, new Cmplr.BlockOffsetStructure(compileBuffer.Count,
                            block2.Connections.Count > 1));
                        if (block2.Expression.IsEmpty() && !block2.EmptyExpressionIsOK)
                        {
                            _CompileMsgTable.AddMessage(CompileMessageTable.MsgTypes.FlowblockMsg,
                                CompileMessageTable.MsgLevels.Error, Resources.Resources.CompileError_NoExpression, block2);
                            result = false;
                        }
                        else
                            result &= _BlockCompiler.CompileBlock(block, compileBuffer);
                        compileBuffer.BlockCount++;
                    }
                }
            }

            foreach (NanoProject.Blocks.BlockBase block in flowchart.Blocks)
            {
                if (block.Type == NanoProject.BlockTypes.RungEnd)
                {
                    // Restore rung end block position
                    block.Row++;
                    block.Col = 0;
                    // The temporary move is not a user edit, so the change flag is cleared.
                    block.ChangesMade = false;
                }
            }

            // output the block count
            compileBuffer[blocksCountIndex] = (byte)compileBuffer.BlockCount;
            if (!result)
                return false;

            // patch in the connecting blocks' addresses
            // fcBlock skips over the header
            {
                int fcBlock, tempInt;
                NanoProject.Blocks.BlockAddress blockAddress;
                blockAddress = new NanoProject.Blocks.BlockAddress();
                // The patch walks offsets in address order, which need not match the buffer order,
                // so each block is located by its stored offset.
                foreach (Cmplr.BlockOffsetStructure bos in offsetList.Values)
                {
                    // skip 
                    // type
                    // number
                    fcBlock = bos.Offset + 2;
                    // blockSize
                    tempInt = compileBuffer[fcBlock++];
                    // skip past fields to connection information
                    if (bos.TwoDestBlock)
                        fcBlock += tempInt - 4;
                    else
                        fcBlock += tempInt - 2;
                    // yes block address
                    blockAddress.Row = compileBuffer[fcBlock];
                    blockAddress.Col = compileBuffer[fcBlock + 1];
                    compileBuffer[fcBlock++] = ByteHelper.lsb((ushort)offsetList[blockAddress].Offset);
                    compileBuffer[fcBlock++] = ByteHelper.msb((ushort)offsetList[blockAddress].Offset);
                    if (bos.TwoDestBlock)
                    {
                        // no block address
                        blockAddress.Row = compileBuffer[fcBlock];
                        blockAddress.Col = compileBuffer[fcBlock + 1];
                        compileBuffer[fcBlock++] = ByteHelper.lsb((ushort)offsetList[blockAddress].Offset);
                        compileBuffer[fcBlock++] = ByteHelper.msb((ushort)offsetList[blockAddress].Offset);
                    }
                }
            }

            // add a CRC
            compileBuffer.AddCRC(0);

            // Callers get the blocks back in address order, undoing the number sort used for
            // compiling.
            flowchart.Blocks.Sort(NanoProject.Blocks.BlockBase.CompareByAddress);
            return true;
        }

        /// <summary>
        /// Returns the block to compile: either the original, or a copy whose destinations skip
        /// ladder links or rung ends. The original chart is never rewired.
        /// </summary>
        NanoProject.Blocks.BlockBase LadderDiagramBlockPreprocessing(NanoProject.Blocks.BlockBase block)
        {
            NanoProject.Blocks.BlockBase processingBlock = block;
            NanoProject.Blocks.BlockBase linkTarget;

            switch (block.Type)
            {
                case NanoProject.BlockTypes.Decision:
                    processingBlock = new NanoProject.Blocks.DecisionBlock(block);
                    foreach (NanoProject.Connection conn in processingBlock.Connections)
                    {
                        linkTarget = conn.DestBlock;
                        // Follows a chain of ladder links until a real block is reached; a link
                        // chain must end in a non-link block or this never stops.
                        while (linkTarget.Type == NanoProject.BlockTypes.NoOp)
                            linkTarget = linkTarget.Connections.FindConnection(NanoProject.ConnectionTypes.Yes).DestBlock;
                        conn.DestBlock = linkTarget;
                    }
                    break;
                case NanoProject.BlockTypes.Compare:
                    processingBlock = new NanoProject.Blocks.CompareBlock(block);
                    foreach (NanoProject.Connection conn in processingBlock.Connections)
                    {
                        linkTarget = conn.DestBlock;
                        while (linkTarget.Type == NanoProject.BlockTypes.NoOp)
                            linkTarget = linkTarget.Connections.FindConnection(NanoProject.ConnectionTypes.Yes).DestBlock;
                        conn.DestBlock = linkTarget;
                    }
                    break;
                case NanoProject.BlockTypes.Control:
                    // Special preprocessing in case the control block does not have a physical destination
                    linkTarget = block.Connections.FindConnection(NanoProject.ConnectionTypes.Out).DestBlock;
                    // A rung end is not compiled, so the copy jumps straight to the rung end's own
                    // destination.
                    if (linkTarget.Type == NanoProject.BlockTypes.RungEnd)
                    {
                        // Make a copy of the block
                        processingBlock = new NanoProject.Blocks.ControlBlock(block);
                        // Point the copied block to the target of the rung end
                        processingBlock.UpdateConnection(NanoProject.ConnectionTypes.Out,
                            linkTarget.Connections.FindConnection(NanoProject.ConnectionTypes.Out).DestBlock);
                    }
                    break;
                case NanoProject.BlockTypes.Message:
                    // Special preprocessing in case the message block does not have a physical destination
                    linkTarget = block.Connections.FindConnection(NanoProject.ConnectionTypes.Out).DestBlock;
                    if (linkTarget.Type == NanoProject.BlockTypes.RungEnd)
                    {
                        // Make a copy of the block
                        processingBlock = new NanoProject.Blocks.MessageBlock(block);
                        // Point the copied block to the target of the rung end
                        processingBlock.UpdateConnection(NanoProject.ConnectionTypes.Out,
                            linkTarget.Connections.FindConnection(NanoProject.ConnectionTypes.Out).DestBlock);
                    }
                    break;
                case NanoProject.BlockTypes.Math:
                    // Special preprocessing in case the math block does not have a physical destination
                    linkTarget = block.Connections.FindConnection(NanoProject.ConnectionTypes.Out).DestBlock;
                    if (linkTarget.Type == NanoProject.BlockTypes.RungEnd)
                    {
                        // Make a copy of the block
                        processingBlock = new NanoProject.Blocks.MathBlock(block);
                        // Point the copied block to the target of the rung end
                        processingBlock.UpdateConnection(NanoProject.ConnectionTypes.Out,
                            linkTarget.Connections.FindConnection(NanoProject.ConnectionTypes.Out).DestBlock);
                    }
                    break;
                case NanoProject.BlockTypes.NoOp:
                case NanoProject.BlockTypes.RungEnd:
                    // Nothing to do
                    break;
            }
            return (processingBlock);
        }
        #endregion

        #region Uncompile CodeMaker
        // -----------------------------------------------------------------------
        // Uncompile
        // -----------------------------------------------------------------------
        // Uncompile the NanoStep program from the byte buffer.
        // -----------------------------------------------------------------------
        public bool Uncompile(NanoProject.FlowChart flowchart, CompileBuffer uploadBuffer)
        {
            // ---------------------------------------
            // remember where we started...
            // ---------------------------------------
            int chartStart = uploadBuffer.ReadIndex;

            // ------------------------------------------
            // Get the chart name.  Watch for null chars.
            // ------------------------------------------
            byte[] charName = new byte[Cmplr.FlowchartNameLength];
            // Zero padding is turned into spaces so TrimEnd removes it along with any trailing
            // spaces.
            for (int j = 0; j < charName.Length; j++)
            {
                charName[j] = uploadBuffer.GetByte();
                if (charName[j] == 0)
                    charName[j] = (byte)' ';
            }
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            flowchart.Name = encoding.GetString(charName).TrimEnd();

            // -------------------------
            // get the execution ID byte
            // -------------------------
            flowchart.ExecutionID = uploadBuffer.GetByte();
            // Ladder diagram will have the MSB set
            if (flowchart.ExecutionID >= 128)
            {
                flowchart.ExecutionID -= 128;
                flowchart.Type = NanoProject.ChartTypes.LadderChart;
                // This flowchart was created in the CM. Remove the previously created rung.
                flowchart.Rungs = new List<NanoProject.Rung>();
            }

            // ---------------------
            // get the chart version
            // ---------------------
            flowchart.Version = uploadBuffer.GetByte();

            // ---------------------------------
            // get the number of blocks in chart
            // ---------------------------------
            int numBlocks = uploadBuffer.GetByte();
            // Each entry holds the raw destination bytes of one block: lsb and msb of the first
            // destination, then of the second for two-destination blocks.
            byte[][] uncompileBlockStack = new byte[numBlocks][];

            // ------------
            // reset sizes
            // ------------
            flowchart.OriginalChartSize = new NanoProject.Blocks.BlockAddress(0, 4);

            // decompile this chart
            for (int i = 0; i < numBlocks; i++)
            {
                NanoProject.Blocks.BlockBase block = null;

                // -------------------------------------------
                // get the block type and switch on that type
                // -------------------------------------------
                byte blockRow = uploadBuffer.GetByte();
                // Low four bits hold the column; bit 4 means the Yes and No connections are
                // swapped.
                byte TwoByte = uploadBuffer.GetByte();
                byte blockSize = uploadBuffer.GetByte();
                // The type is peeked, not read, so UncompileBlock still sees it as the first body
                // byte.
                byte blockType = uploadBuffer.PeekByte();

                // without a project the block is only skipped
                if (flowchart.Project == null)
                {
                    // Without a project the block body is skipped; the connection pass below is
                    // still run on the blocks already in the chart.
                    uploadBuffer.SetReadIndex(uploadBuffer.ReadIndex + blockSize);
                    continue;
                }
                const byte StepSpeedFirstBlock = 0;
                // Block 0 is always taken as an enable block, whatever its type byte says.
                if (i == StepSpeedFirstBlock)
                {
                    // first block is an enable block.
                    block = new NanoProject.Blocks.EnableBlock(flowchart);
                }
                else if ((blockType >= 64) && (blockType <= 95))
                {
                    // control block
                    block = new NanoProject.Blocks.ControlBlock(flowchart);
                }
                else if ((blockType >= 112) && (blockType <= 117))
                {
                    // compare block
                    block = new NanoProject.Blocks.CompareBlock(flowchart);
                }
                else if (blockType == 120)
                {
                    // move block
                    block = new NanoProject.Blocks.MoveBlock(flowchart);
                }
                else if (blockType == 121)
                {
                    // math block
                    block = new NanoProject.Blocks.MathBlock(flowchart);
                }
                else if (blockType == 122)
                {
                    // message block
                    block = new NanoProject.Blocks.MessageBlock(flowchart);
                }
                else if ((blockType >= 124) && (blockType <= 126))
                {
                    // wait block
                    block = new NanoProject.Blocks.WaitBlock(flowchart);
                }
                else if ((blockType >= 128) && (blockType <= 255))
                {
                    // decision block
                    block = new NanoProject.Blocks.DecisionBlock(flowchart);
                }
                else
                {
                    throw new Exception("FlowChart.UnCompile: Invalid Block Token.");
                }

                block.Height = 1;
                block.Row = blockRow;
                block.Col = TwoByte & 15;
                if ((TwoByte & 16) == 16)
                    block.Connections.SwapYesNo();
                // The number equals the index i, so after sorting by number, Blocks[i] matches
                // uncompileBlockStack[i].
                block.Number = i;

                // make some storage so we can avoid having to backup in the uploadBuffer
                uncompileBlockStack[i] = new byte[4];

                // ask the blockCompiler to uncompile the mini-program and set the values
                _BlockCompiler.UncompileBlock(block, uploadBuffer, blockSize, uncompileBlockStack[i]);

                // build the expression string
                block.ExpressionStr = block.Expression.ExpressionToString();

                // add the block to our block list
                flowchart.AddBlock(block, false);

                // save the largest offset of this chart
                flowchart.OriginalChartSize = new NanoProject.Blocks.BlockAddress(
                    Math.Max(flowchart.OriginalChartSize.Row, block.Row), Math.Max(flowchart.OriginalChartSize.Col, block.Col));
            }

            // restore chart size, don't save the allocated size
            flowchart.OriginalChartSize = new NanoProject.Blocks.BlockAddress(
                flowchart.OriginalChartSize.Row + 2, flowchart.OriginalChartSize.Col);

            // Sort this list by number so we can work on the compiled stack index
            flowchart.Blocks.Sort(NanoProject.Blocks.BlockBase.CompareByNumber);

            // do our second pass and then hook up the connections
            {
                NanoProject.Blocks.BlockBase destBlock;
                for (int i = 0; i < flowchart.Blocks.Count; i++)
                {
                    switch (flowchart.Blocks[i].Connections.Count)
                    {
                        case 1:
                            // One-connection blocks use only the first two stored bytes.
                            destBlock = UncompileGetDestBlock(flowchart, uncompileBlockStack[i][0], uncompileBlockStack[i][1], uploadBuffer, chartStart);
                            if (destBlock == null)
                                throw new Exception("FlowChart.UnCompile: Invalid destination.");
                            flowchart.Blocks[i].Connections[0].DestBlock = destBlock;
                            break;
                        case 2:
                            destBlock = UncompileGetDestBlock(flowchart, uncompileBlockStack[i][0], uncompileBlockStack[i][1], uploadBuffer, chartStart);
                            if (destBlock == null)
                                throw new Exception("FlowChart.UnCompile: Invalid Yes destination.");
                            NanoProject.Connection yesConnection =
                                flowchart.Blocks[i].Connections.Find(NanoProject.Connections.YesConnection);
                            yesConnection.DestBlock = destBlock;
                            destBlock = UncompileGetDestBlock(flowchart, uncompileBlockStack[i][2], uncompileBlockStack[i][3], uploadBuffer, chartStart);
                            if (destBlock == null)
                                throw new Exception("FlowChart.UnCompile: Invalid No destination.");
                            NanoProject.Connection noConnection =
                                flowchart.Blocks[i].Connections.Find(NanoProject.Connections.NoConnection);
                            noConnection.DestBlock = destBlock;
                            break;
                        default:
                            throw new Exception("FlowChart.UnCompile: Invalid number of connections in block.");
                    }
                }
            }

            if ((flowchart.Project != null) && (flowchart.Type == NanoProject.ChartTypes.LadderChart))
                // Create LadderDiagram rung other stuff that is done in the PlaceBlock portion of the standard block editor
                // Remove rows and columns without blocks
                LadderDiagramPostUnCompileProcess(flowchart);

            flowchart.Blocks.Sort(NanoProject.Blocks.BlockBase.CompareByAddress);
            return (true);
        }
        // -----------------------------------------------------------------------
        // UncompileGetDestBlock
        // -----------------------------------------------------------------------
        /// <summary>
        /// returns the destination block expressed by lsb/msb
        /// </summary>
        /// <param name="flowchart">parent flowchart</param>
        /// <param name="lsb">lsb of offset</param>
        /// <param name="msb">msb of offset</param>
        /// <param name="uploadBuffer">buffer of destinatino</param>
        /// <param name="startIndex">start index for offset</param>
        /// <returns></returns>
        NanoProject.Blocks.BlockBase UncompileGetDestBlock(NanoProject.FlowChart flowchart, byte lsb, byte msb, CompileBuffer uploadBuffer, int startIndex)
        {
            NanoProject.Blocks.BlockBase destBlock;
            int index;
            int row;
            int col;
            NanoProject.Blocks.BlockAddress address;

            // The offset is from the chart start in the buffer, as written by the compiler; e.g.
            // lsb 0x10 and msb 0x01 give 272 bytes past chartStart, where the target block's row
            // and column bytes are found.
            index = lsb + (msb << 8);
            row = uploadBuffer[startIndex + index];
            // Only the low four bits are the column; the upper bits carry flags such as the Yes/No
            // swap.
            col = uploadBuffer[startIndex + index + 1] & 15;
            address = new NanoProject.Blocks.BlockAddress((ushort)row, (ushort)col);
            // Returns null when no block has that address, which callers report as an invalid
            // destination.
            destBlock = flowchart.BlockReferenceForAddress(address);
            return (destBlock);
        }
        // -----------------------------------------------------------------------
        // LadderDiagramPostUnCompileProcess
        // -----------------------------------------------------------------------
        //  Create LadderDiagram rung other stuff that is done 
        //  in the PlaceBlock portion of the standard block editor
        // -----------------------------------------------------------------------
        void LadderDiagramPostUnCompileProcess(NanoProject.FlowChart flowchart)
        {
            // Create a Sorted block set
            List<NanoProject.Blocks.BlockBase> leftToRightBlockSet = new List<NanoProject.Blocks.BlockBase>(flowchart.Blocks);
            leftToRightBlockSet.Sort(NanoProject.Blocks.BlockBase.CompareByAddress);
            // Remove control blocks that are on column above max
            List<NanoProject.Blocks.BlockBase> removableControlBlocks = new List<NanoProject.Blocks.BlockBase>();
            // Rung ends will be created for these control blocks
            Queue<NanoProject.Blocks.RungEndBlock> rungEndBlocks = new Queue<NanoProject.Blocks.RungEndBlock>();
            foreach (NanoProject.Blocks.BlockBase block in leftToRightBlockSet)
            {
                // On upload a rung end appears as a control block beyond MaxColIndex, the same
                // placement the compiler gave rung ends.
                if ((block is NanoProject.Blocks.ControlBlock) && (block.Col > App.Product.MaxColIndex))
                {
                    // Control with dest on control above column max
                    // Create a rung end instead
                    NanoProject.Blocks.RungEndBlock temp = new NanoProject.Blocks.RungEndBlock(flowchart);
                    // Use the control blocks address for the rung end
                    temp.Address = block.Address;
                    temp.Expression = (NanoProject.Blocks.ControlExpression)block.Expression;
                    temp.FindConnection(NanoProject.ConnectionTypes.Out).DestBlock = 
                        block.FindConnection(NanoProject.ConnectionTypes.Out).DestBlock;
                    // Need to support multiple source blocks for 1 control item rung ends created from binary controls
                    List<NanoProject.Connection> connList = flowchart.FindAllSourceConnections(block);
                    // Every block that pointed at the control block now points at the new rung
                    // end, so several sources can share it.
                    foreach (NanoProject.Connection conn in connList)
                        conn.DestBlock = temp;
                    removableControlBlocks.Add(block);
                    rungEndBlocks.Enqueue(temp);
                    // Delete the unusable control block
                    flowchart.BlockDelete(block);
                    flowchart.AddBlock(temp, false);
                }
            }

            // Removed blocks are dropped from the working list so the next pass does not visit
            // deleted blocks.
            foreach (NanoProject.Blocks.BlockBase block in removableControlBlocks)
                leftToRightBlockSet.Remove(block);
            leftToRightBlockSet.Sort(NanoProject.Blocks.BlockBase.CompareByAddress);

            // for each block...
            foreach (NanoProject.Blocks.BlockBase block in leftToRightBlockSet)
            {
                switch (block.Type)
                {
                    case NanoProject.BlockTypes.Compare:
                    case NanoProject.BlockTypes.Decision:
                        // fill the gap to a destination that is not in the next column with nops
                        NanoProject.Blocks.BlockBase workingBlock = block;
                        NanoProject.Connection conn = block.FindConnection(NanoProject.ConnectionTypes.Yes);
                        // Each loop step adds one no-op one column further right until the
                        // destination sits in the next column; a destination at or left of the
                        // current column would never stop this loop.
                        while (conn.DestBlock.Col != workingBlock.Col + 1)
                        {
                            // Create a nop in the next column
                            NanoProject.Blocks.NoOpBlock nop = new NanoProject.Blocks.NoOpBlock(flowchart);
                            nop.SwapYesNo();
                            nop.Address = new NanoProject.Blocks.BlockAddress(workingBlock.Row, workingBlock.Col + 1);
                            nop.UpdateConnection(NanoProject.ConnectionTypes.Yes, conn.DestBlock);
                            // Like every contact of a rung, the nop's No leads where the contact's No does.
                            nop.UpdateConnection(NanoProject.ConnectionTypes.No, block.FindConnection(NanoProject.ConnectionTypes.No).DestBlock);
                            conn.DestBlock = nop;
                            flowchart.AddBlock(nop, false);
                            // Continue from the nop
                            workingBlock = conn.DestBlock;
                            conn = workingBlock.FindConnection(NanoProject.ConnectionTypes.Yes);
                        }
                        break;
                    case NanoProject.BlockTypes.Control:
                    case NanoProject.BlockTypes.Message:
                    case NanoProject.BlockTypes.Move:
                    case NanoProject.BlockTypes.Math:
                        // Check for controls or messages chained to the right
                        // along connections to the right must become rung ends
                        NanoProject.Connection tempConn = block.FindConnection(NanoProject.ConnectionTypes.Out);
                        // Output blocks not ending at MaxColIndex take the next rung end in
                        // creation order; the queue throws if more blocks need a rung end than
                        // were created.
                        if (tempConn.DestBlock.Col != App.Product.MaxColIndex)
                        {
                            // This control or message does not have a terminating rung end
                            // Add a rung end
                            NanoProject.Blocks.RungEndBlock rungEnd = rungEndBlocks.Dequeue();
                            tempConn.DestBlock = rungEnd;
                        }
                        break;
                    case NanoProject.BlockTypes.Wait:
                        break;
                    case NanoProject.BlockTypes.NoOp:
                        break;
                    default:
                        break;
                }
            }

            // Now determine the allocated rows and the allocated columns limit

            // Sort the blocks by RowCol order
            // Find the leftmost rung end block and set its column to the 
            // left
            // OK because block RowCol sort is first by row, and this stop 
            // after finding the first rung end
            int allocatedColLimit = 0;
            int allocatedRowLimit = 0;
            NanoProject.Blocks.RungEndBlock previousRowRungEnd = null;
            flowchart.Blocks.Sort(NanoProject.Blocks.BlockBase.CompareByAddress);
            foreach (NanoProject.Blocks.BlockBase block in flowchart.Blocks)
            {
                switch(block.Type)
                {
                    case NanoProject.BlockTypes.Compare:
                    case NanoProject.BlockTypes.Decision:
                        // Blocks sorted by address reach a rung end before the next row's compare
                        // or decision block, which then fixes the pending rung end's row and first
                        // row.
                        if (previousRowRungEnd != null)
                        {
                            // Set the previous block row number and allocated height
                            // OK this block is the right most block on a row
                            previousRowRungEnd.Row = block.Row;
                            previousRowRungEnd.FirstRow = allocatedRowLimit;
                            previousRowRungEnd = null;
                            allocatedRowLimit = block.Row;
                        }
                        else if(allocatedRowLimit == 0)
                            allocatedRowLimit = block.Row;
                        break;
                    case NanoProject.BlockTypes.RungEnd:
                        // Column 0 is not allocated, because the rung start block is there
                        // If the edit block is applied to column 0 block, we need to move 
                        // the entire rung right to make column room for a rung start 
                        // block, in ladderdiagrampanel
                        block.Col = 0;
                        previousRowRungEnd = (NanoProject.Blocks.RungEndBlock)block;
                        break;
                    case NanoProject.BlockTypes.Control:
                    case NanoProject.BlockTypes.Message:
                    case NanoProject.BlockTypes.Wait:
                    case NanoProject.BlockTypes.Move:
                    case NanoProject.BlockTypes.Math:
                    case NanoProject.BlockTypes.Note:
                    case NanoProject.BlockTypes.NoOp:
                    default:
                        break;
                }
            }
            // The last rung end has no following row; this throws if the chart held no rung end at
            // all.
            previousRowRungEnd.Row++;
            previousRowRungEnd.Height = previousRowRungEnd.Row - allocatedRowLimit;

            // Create new rungs before creating nops, so that the nops are in their respective rungs
            flowchart.LoadRungs();

            // Finally create nops in empty right-hand connections
            flowchart.SetNoOpNoDests();

            // Apply an extra fix to control
            foreach (NanoProject.Rung rung in flowchart.Rungs)
            {
                foreach (NanoProject.Blocks.BlockBase block in rung.Blocks)
                {
                    NanoProject.Blocks.ControlBlock controlBlock = block as NanoProject.Blocks.ControlBlock;
                    if (controlBlock != null)
                    {
                        // Get the operand
                        NanoProject.Blocks.ControlItem controlItem = controlBlock.Expression.ControlItems[0];
                        bool destIndependentOfControlCondition = false;
                        foreach (NanoProject.Blocks.ControlItem rungEndControlItem in rung.RungEnd.Expression.ControlItems)
                        {
                            // A control whose operand also appears in the rung end's items is left
                            // as is.
                            destIndependentOfControlCondition = rungEndControlItem.Operand.LogicalID == controlItem.Operand.LogicalID;
                            if (destIndependentOfControlCondition)
                                break;
                        }
                        // Otherwise a plain set or clear becomes its latched form so the action
                        // keeps its effect without a rung end.
                        if (!destIndependentOfControlCondition)
                        {
                            // No rung end connection, apply a latch or unlatch action
                            if (controlItem.Action == NanoProject.Blocks.ControlItem.ActionTypes.TurnOff)
                                controlItem.Action = NanoProject.Blocks.ControlItem.ActionTypes.LDE_Reset;
                            else if (controlItem.Action == NanoProject.Blocks.ControlItem.ActionTypes.TurnOn)
                                controlItem.Action = NanoProject.Blocks.ControlItem.ActionTypes.LDE_Set;
                        }
                    }
                }
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Only the block compiler is disposed; the message table belongs to the caller.
        /// </summary>
        public void Dispose()
        {
            if (_BlockCompiler != null)
            {
                _BlockCompiler.Dispose();
                _BlockCompiler = null;
            }
        }

        #endregion
    }
    #endregion
}
