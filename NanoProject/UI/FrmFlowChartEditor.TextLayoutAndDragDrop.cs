/*
 * Wraps a block's text to a width, drops lines that overflow a height and places each line by its
 * alignment. It also handles a block type dragged onto the form, and cut, copy and paste of
 * blocks, connections and notes. For text, Layout_SplitText breaks on line endings,
 * Layout_SplitLine wraps each piece by measuring it, TruncateSplitText trims trailing lines, and
 * Layout_InsideBlockTextEx positions the rest. CCP_Paste collects failure reasons in a
 * StringBuilder from block limits, grid bounds and per-item tests. Only when none are found does
 * it create blocks, then connections, then notes inside one _Recorder operation. Connections look
 * up blocks already placed in the shared _Cells grid, so that order matters.
 */
#region Using Directives

using System;

using System.IO;

using System.Data;
using System.Text;

using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;


using System.Collections.Generic;
using System.Diagnostics;

using Utilities;
using NanoProject.UI.CustomControls;
using NanoProject.UI.PasteBuffer;
using NanoProject.UI.Resources;
using NanoProject.UI.UndoRedo;

using NanoProject.Blocks;

#endregion

namespace NanoProject.UI
{
    public sealed partial class FrmFlowChartEditor : LogicEditor.FrmLogicEditorBase
    {
        #region Text Methods 

        /// <summary>
        /// Only root cells holding a block are laid out, so a block spanning several rows is laid
        /// out once, through its top cell. Null and empty cells are skipped, and one viewport
        /// invalidate follows the whole sweep.
        /// </summary>
        public override void Layout_AllText()
        {
            for (int rowIdx = 0; rowIdx < FlowChartContainer.NumberOfRows; rowIdx++)
            {
                for (int colIdx = 0; colIdx < FlowChartContainer.NumberOfCols; colIdx++)
                {
                    if (_Cells[rowIdx, colIdx] != null)
                    {
                        if (_Cells[rowIdx, colIdx].Block != null)
                        {
                            if (_Cells[rowIdx, colIdx].IsRootCell)
                            {
                                Layout_CellText(_Cells[rowIdx, colIdx]);
                            }
                        }
                    }
                }
            }

            Invalidate(RedrawModes.ViewPort);


        }

        /// <summary>
        /// Precondition: block.Address must index a cell in _Cells, which is assumed to be the
        /// block's root cell.
        /// </summary>
        public void Layout_BlockText(BlockBase block)
        {
            Layout_CellText(_Cells[block.Address]);
            Invalidate(RedrawModes.ViewPort);
        }

        /// <summary>
        /// Returns one BlockText per wrapped line with its drawing rectangle. For Left alignment
        /// nothing is truncated, and layoutRect.Height is overwritten through the ref with the
        /// stacked height of all lines, so the caller learns the height the text needs. For the
        /// centered alignments, lines that fall past layoutRect.Height are dropped first and the
        /// rectangle is left unchanged.
        /// </summary>
        private LogicEditor.BlockTextList Layout_InsideBlockTextEx(Graphics g, string s, Font textFont, ref RectangleF layoutRect, TextAlignments textAlignment)
        {
            LogicEditor.BlockTextList blockTextList = new LogicEditor.BlockTextList();
            List<string> splitText;
            float vert;
            float splitTextHgt;
            float truncatedTextHgt = 0f;

            splitText = Layout_SplitText(g, s, textFont, layoutRect.Width);

            // truncatedTextHgt stays 0 for Left; it is only read by the Center and BottomCenter
            // cases.
            if (textAlignment != TextAlignments.Left)
            {
                truncatedTextHgt = TruncateSplitText(g, splitText, textFont, layoutRect.Height);
            }
            // Do the vertical alignment

            vert = 0;

            // Example: Y=10, Height=60 and 30 units of kept text give a start of 10 for TopCenter,
            // 10+(60-30)/2=25 for Center and 10+30=40 for BottomCenter.
            switch (textAlignment)
            {

                case TextAlignments.TopCenter:

                    vert = layoutRect.Y;
                    break;

                case TextAlignments.Center:

                    vert = layoutRect.Y + (layoutRect.Height - truncatedTextHgt) / 2;
                    break;

                case TextAlignments.BottomCenter:

                    vert = layoutRect.Y + (layoutRect.Height - truncatedTextHgt);
                    break;

                case TextAlignments.Left:

                    vert = layoutRect.Y;
                    break;

                // An unlisted alignment yields an empty list and leaves layoutRect untouched.
                default:
                    return blockTextList;

            }

            // Lay out each line of text
            splitTextHgt = 0;
            foreach (string line in splitText)
            {
                SizeF size = g.MeasureString(line, textFont);
                // The 1.1 factor adds line spacing; it matches the factor TruncateSplitText uses,
                // so the kept lines fill the height it reported.
                size.Height *= 1.1f;
                float horiz = layoutRect.X;
                if (textAlignment != TextAlignments.Left)
                {
                    // Each line is centered on its own measured width. A line wider than the
                    // rectangle, such as a single glyph wider than Width, starts left of
                    // layoutRect.X.
                    horiz = layoutRect.X + (layoutRect.Width - size.Width) / 2;
                }
                RectangleF textRect = new RectangleF(horiz, vert, size.Width, size.Height);
                blockTextList.Add(new LogicEditor.BlockText(line, textRect));

                vert += size.Height;

                splitTextHgt += size.Height;

            }
            // Only the Left case reports its height back; the value is the sum of every line's own
            // measured height.
            if (textAlignment == TextAlignments.Left)
            {
                layoutRect.Height = splitTextHgt;
            }
            return blockTextList;
        }

        /// <summary>
        /// Always returns at least one entry, because even an empty string splits into one empty
        /// piece. TruncateSplitText depends on this when it reads Lines[0].
        /// </summary>
        private List<string> Layout_SplitText(Graphics g, string s, Font TextFont, float Width)
        {
            // CRLF must be replaced before lone CR; reversing the order would turn each CRLF into
            // two breaks and add a blank line.
            s = s.Replace("\r\n", "\n");
            s = s.Replace("\r", "\n");

            string[] crLines = s.Split(new char[] { '\n' });

            List<string> lines = new List<string>();

            foreach (String crLine in crLines)
            {
                // A blank line is kept as Environment.NewLine so that it still measures and draws
                // as one line's height. For example, "A\r\n\r\nB" becomes "A", NewLine, "B".
                if ((crLine) == string.Empty)
                {
                    lines.Add(Environment.NewLine);
                }
                else
                {
                    List<string> subLines = Layout_SplitLine(g, crLine, TextFont, Width);

                    foreach (string subLine in subLines)
                    {
                        lines.Add(subLine);
                    }
                }

            }


            return lines;
        }

        /// <summary>
        /// Wraps one line by measuring ever longer prefixes, one character at a time, until one is
        /// wider than Width. It breaks at the last space in that prefix, or cuts mid-word if the
        /// prefix holds no space, and repeats on the remainder until the remainder fits.
        /// </summary>
        private List<string> Layout_SplitLine(Graphics g, string s, Font TextFont, float Width)
        {
            List<string> Lines = new List<string>();

            if (s.Length == 0)
            {
                return Lines; // Just return empty list.
            }

            string TestString = String.Empty;
            int LastSpacePos = 0;
            while (s.Length > 0)
            {
                TestString = String.Empty;
                // TestString always equals s.Substring(0, i + 1), so a space index found in it is
                // also an index into s.
                for (int i = 0; i < s.Length; i++)
                {
                    TestString += s.Substring(i, 1);
                    SizeF size = g.MeasureString(TestString, TextFont);
                    if (size.Width > Width)
                    {
                        // Example: if "hello wor" fits but "hello worl" does not, the space at
                        // index 5 gives the line "hello" and "worl…" is carried into the next
                        // pass. The space itself is dropped.
                        LastSpacePos = TestString.LastIndexOf(" ");
                        if (LastSpacePos != -1)
                        {
                            // A space at index 0 adds an empty line and just drops the leading
                            // space.
                            Lines.Add(s.Substring(0, LastSpacePos)); // Break the line at the last space.
                            s = s.Substring(LastSpacePos + 1, s.Length - (LastSpacePos + 1)); // Carry the rest to the next line.
                            break; // and just reset and do the next line
                        }
                        else // no spaces in this run.
                        {
                            // The first i characters fit at the previous step, so they form the
                            // line. The Max forces at least one character when even s[0] is wider
                            // than Width, so every pass consumes input.
                            i = Math.Max(i, 1); // If lineLen-1 = 0 then force 1
                            Lines.Add(s.Substring(0, i));  // Add the line as is and remove the length from the parent.
                            s = s.Substring(i, s.Length - i);
                            break;
                        }

                    }

                }
                // After a break, an empty remainder means the whole input is consumed.
                if (s == string.Empty) // we are done, no need to measure empty strings.
                {
                    return Lines;
                }
                else
                {
                    // If the for loop ran to the end without overflowing, s fits and is added
                    // here. A remainder that is still too wide goes around the while loop again. A
                    // width equal to Width counts as fitting.
                    if (g.MeasureString(s, TextFont).Width <= Width)
                    {
                        Lines.Add(s);
                        return Lines;
                    }
                }

            }

            // If we got here, there was a problem splitting the text. (Shouldn't happen, but just a safety check.)
            throw new Exception("FrmFlowChartEditor.SplitInsideText Can't split " + s);

        }

        /// <summary>
        /// Uses the first line's height times 1.1 as a uniform line height and counts the lines
        /// whose bottom passes Height. It removes that many from the end of the list, in place, and
        /// returns the stacked height of the lines kept. Example: a line height of 12 and a Height
        /// of 30 with 4 lines give bottoms of 12, 24, 36 and 48, so 2 lines are removed and 24 is
        /// returned. If even the first line is taller than Height, the list ends up empty and 0 is
        /// returned.
        /// </summary>
        private float TruncateSplitText(Graphics g, List<string> Lines, Font TextFont, float Height)
        {

            // if all the lines don't fit in the allotted hgt, then we need to little by little
            // remove them.
            int removeCnt = 0;
            float lineHgt = g.MeasureString(Lines[0], TextFont).Height * 1.1F;
            float lnHgt = 0;
            foreach (string line in Lines)
            {
                lnHgt += lineHgt;
                if (lnHgt > Height)
                {
                    removeCnt += 1;
                }
            }

            // Remove the lines.
            if (removeCnt > 0)
            {
                for (int i = 0; i < removeCnt; i++)
                {
                    Lines.RemoveAt(Lines.Count - 1);
                }
            }

            // Return the Hgt
            return (lineHgt * Lines.Count);
        }


        private void DumpSegments(List<LogicEditor.Segment> SegmentList)
        {
            string Temp = String.Empty;
            int Index = 0;
            foreach (LogicEditor.Segment segment in SegmentList)
            {
                Temp = Temp + "[" + Convert.ToString(segment.Start.Address.Row) + "," + Convert.ToString(segment.Start.Address.Col) + "]" +
                "[" + Convert.ToString(segment.End.Address.Row) + "," + Convert.ToString(segment.End.Address.Col) + "]";
                Index += 1;
            }
        }
        private void DumpSegment(LogicEditor.Segment segment)
        {
            List<LogicEditor.Segment> SegmentList = new List<LogicEditor.Segment>();
            SegmentList.Add(segment);
            DumpSegments(SegmentList);

        }
        private void DumpRoute(LogicEditor.DetailedRoute Route)
        {
            DumpSegments(Route.Segments);
        }

        private void DumpCells()
        {
            for (int row = 0; row < FlowChartContainer.NumberOfRows; row++)
            {
                for (int col = 0; col < FlowChartContainer.NumberOfCols; col++)
                {
                    LogicEditor.Cell cell = _Cells[row, col];
                }
            }
        }
        #endregion

        #region FlowChart Drag And Drop Module

        #region Drag Enabling/Disabling

        /// <summary>
        /// The payload is read as an int and cast to BlockTypes. DragEnter only accepts drags that
        /// carry an int, so this cast matches what it let through.
        /// </summary>
        private void FrmFlowChartEditor_DragDrop(object sender, DragEventArgs e)
        {
            int value = (int)e.Data.GetData(typeof(int));
            _BlockDrawingMode = (BlockTypes)value;
            // The _BlockDrawingMode is reset as soon as we have drawn the block once.
            // We need to change it every time, so that the creation of successive blocks
            // is with the right block.
            Point inGrid = PointToClient(Control.MousePosition);
            // This synthetic move, with no buttons, at the cursor position in client coordinates
            // lets Mouse_Move update _Mouse, including its grid cell and OutsideGrid, as if the
            // pointer had moved there. CreateBlock reads that state afterwards.
            MouseEventArgs eMa = new MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, inGrid.X, inGrid.Y, 0);
            Mouse_Move(sender, eMa);
            // If the mouse is not over the grid then we will not call create block to draw the block .
            if (!_Mouse.OutsideGrid)
            {
                CreateBlock();

            } // The OutGrid test
            // The grid returns to Drawing mode whether or not a block was created.
            _GridMode = GridModes.Drawing;    
        }

        /// <summary>
        /// Only an int payload gets the Move effect. Any other payload gets None, which shows a
        /// no-drop cursor, and DragDrop is not raised for it.
        /// </summary>
        private void FrmFlowChartEditor_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(int)))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void FrmFlowChartEditor_DragLeave(object sender, EventArgs e)
        {
        }
        private void FrmFlowChartEditor_DragOver(object sender, DragEventArgs e)
        {
        }

        #endregion
        #endregion


        #region Cut/Copy/Paste

        /// <summary>
        /// The selection is serialized before the permanent-block check, so serialization happens
        /// even when the cut stops there. Only when the check passes are the selected items deleted
        /// and the cross-references refreshed.
        /// </summary>
        private void CCP_Cut()
        {
            CCP_SerializeSelection();

            // Stop if there is a Permanent Block in the Selection.
            if (!Selection_RemovePermanentBlocks(Resources.Resources.Error_Cut_SelectionHasPermanentBlock))
                return;

            Selection_Delete(EditOpTypes.Cut, true, true, true);

           _Flowchart.UpdateXRef();
        }

        /// <summary>
        /// Uses the same order as cut but removes nothing. On the early return, UpdateXRef is not
        /// called.
        /// </summary>
        private void CCP_Copy()
        {
            CCP_SerializeSelection();

            if (!Selection_RemovePermanentBlocks(Resources.Resources.Error_Copy_SelectionHasPermanentBlock))
                return;

           _Flowchart.UpdateXRef();
        }



        /// <summary>
        /// Returns true after a paste at the mouse cell and false after showing a warning that
        /// lists every reason found. Each validation stage runs only while text is still empty, so
        /// the first failing stage stops the later ones.
        /// </summary>
        private bool CCP_Paste()
        {
            Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.PasteEvent, String.Format("CCP_Paste in flowchart '{0}'!", _Flowchart.Name));
            Tracer.IndentEditEventsTrace();

            StringBuilder text = new StringBuilder();

            // First lets see if there is anything to paste in the paste buffer.
            Rectangle Extent = CCP_GetExtentOfPasteBuffer();
            BlockAddress pasteTopLeft = CCP_GetTopLeftPasteCorner();

            // Only block items count toward the product limits; connections and notes do not.
            int BlocksInClipboardCount = 0;
            foreach (PasteItem item in _PasteBuffer)
            {
                if (item.ItemType == FlowChartObjectTypes.Block)
                    BlocksInClipboardCount++;
            }

            #region Validate Blocks Within Limits

            // The project limit is checked first. The chain is else-if, so at most one limit
            // message is reported.
            if ((_Project.BlockCount + BlocksInClipboardCount) > App.Product.MaxBlocksPerProject)
            {
                text.AppendFormat(Resources.Resources.Error_BlockCountExceeded_Project, App.Product.MaxBlocksPerProject);
            }
            else if ((_Flowchart.BlockCount + BlocksInClipboardCount) > App.Product.MaxBlocksPerChart)
            {
                text.AppendFormat(Resources.Resources.Error_BlockCountExceeded_Flowchart, App.Product.MaxBlocksPerChart);
            }

            #endregion


            #region Check for collisions.

            if (text.Length <= 0)
            {
                // Despite its name, mouse holds the shift from the buffer's top-left corner to the
                // mouse cell. Example: with a top-left of (3,2) and the mouse at (10,5) the shift
                // is (7,3), so a block copied at (4,2) lands at (11,5).
                BlockAddress mouse = new BlockAddress(_Mouse.Row - pasteTopLeft.Row, _Mouse.Col - pasteTopLeft.Col);

                // Pop all the item along from the top left corner
                foreach (PasteItem item in _PasteBuffer)
                {
                    // Every block gets a paste address. Its companion address is shifted too when
                    // the companion is also in the buffer; otherwise the companion's original
                    // address is kept.
                    if (item is BlockPasteItem)
                    {
                        ((BlockPasteItem)item).BlockPasteAddress = new BlockAddress(((BlockPasteItem)item).BlockAddress.Row + mouse.Row, ((BlockPasteItem)item).BlockAddress.Col + mouse.Col);
                        // Handle any Mux companion blocks.
                        if (_PasteBuffer.HasBlock(((BlockPasteItem)item).CompanionBlockAddress, false))
                        {
                            ((BlockPasteItem)item).CompanionBlockPasteAddress = new BlockAddress(((BlockPasteItem)item).CompanionBlockAddress.Row + mouse.Row, ((BlockPasteItem)item).CompanionBlockAddress.Col + mouse.Col);
                        }
                        else // else it is just a block we are pasting on top of our self.
                        {
                            ((BlockPasteItem)item).CompanionBlockPasteAddress = new BlockAddress(((BlockPasteItem)item).CompanionBlockAddress);
                        }
                    }
                }

                // Rows are checked against the product's maximum row count, because the grid can
                // still be expanded during the paste. Columns are checked against the current
                // column count.
                if (mouse.Row + Extent.Top < 0 ||
                    mouse.Row + Extent.Bottom > App.Product.MaxNumberRows - 1 ||
                    mouse.Col + Extent.Left < 0 ||
                    mouse.Col + Extent.Right > FlowChartContainer.NumberOfCols - 1)
                {
                    text.AppendFormat(Resources.Resources.CCP_CantMoveReason5);
                    text.Append(Environment.NewLine);
                }

                if (text.Length <= 0)
                {
                    // Do some testing to see if we are good to insert.
                    foreach (PasteItem item in _PasteBuffer)
                    {
                        // Every item is tested and each failure is appended, so the message can
                        // list several reasons.
                        switch (item.ItemType)
                        {
                            case FlowChartObjectTypes.Block:
                                CCP_TestBlockDropability(EditOpTypes.Paste, (BlockPasteItem)item, null, text);
                                break;
                            case FlowChartObjectTypes.Connection:
                                CCP_TestForConnectorRoutability(EditOpTypes.Paste, (ConnectionPasteItem)item, text);
                                break;
                            default:
                                break;
                        }
                    }

                    if (text.Length <= 0)
                    {

                        int blockCount;
                        int routeCount;
                        int noteCount;
                        _PasteBuffer.PasteItemsCount(out blockCount, out routeCount, out noteCount);
                        string itemsDesc;
                        // Picks the undo label from the block and note counts; routes do not
                        // affect the choice. Mixed blocks and notes, or neither, fall to the
                        // generic selection label.
                        if (blockCount == 1 && noteCount == 0)
                        {
                            itemsDesc = Resources.Resources.UnDo_Item_Block;
                        }
                        else if (blockCount > 1 && noteCount == 0)
                        {
                            itemsDesc = Resources.Resources.UnDo_Item_Blocks;
                        }
                        else if (blockCount == 0 && noteCount == 1)
                        {
                            itemsDesc = Resources.Resources.UnDo_Item_Note;
                        }
                        else if (blockCount == 0 && noteCount > 1)
                        {
                            itemsDesc = Resources.Resources.UnDo_Item_Notes;
                        }
                        else
                        {
                            itemsDesc = Resources.Resources.UnDo_Item_Selection;
                        }
                        _Recorder.Start(RecorderOperationTypes.Paste, itemsDesc);

                        // OK, add blocks first.
                        foreach (PasteItem item in _PasteBuffer)
                        {
                            // Blocks are all placed before any connection, because the connection
                            // pass reads blocks back from _Cells at their paste addresses.
                            BlockPasteItem blockPasteItem = item as BlockPasteItem;
                            if (blockPasteItem != null)
                            {

                                // Make sure that there is room. Something might have changed since the last 'test' because of a the paste of a block
                                // that expanded the flowchart.

                                // If there is not room, and we can expand the flowchart, then do it.
                                // Expanding fails if we cannot expand beyond the product indicated max.

                                LogicEditor.Cell cell = _Cells.GetCell(blockPasteItem.BlockPasteAddress);
                                // A null cell at the paste address aborts with an exception after
                                // _Recorder.Start has run.
                                if (cell == null)
                                {
                                    throw new Exception("FrmFlowChartEditor.CCP_Paste:  Internal Error - Tried to expand flowchart beyond product limits.");
                                }

                                // When a block lands in the last two rows, the grid grows by two
                                // rows, capped at the product maximum. Example: with 20 rows, a
                                // block at row 18 grows the grid to 22 rows if the maximum allows
                                // it. OriginalRowCount then records the new row count.
                                if (blockPasteItem.BlockPasteAddress.Row >= FlowChartContainer.NumberOfRows - 2)
                                {
                                    if (!_Cells.ExpandArray(Math.Min(FlowChartContainer.NumberOfRows + 2, App.Product.MaxNumberRows), FlowChartContainer.NumberOfCols))
                                    {
                                        throw new Exception("FrmFlowChartEditor.CCP_Paste: Internal Error - Tried to expand flowchart beyond product limits.");
                                    }
                                    _Flowchart.OriginalRowCount = FlowChartContainer.NumberOfRows;
                                }

                                BlockBase block = Product_CreateBlock(blockPasteItem.BlockType);

                                block.DAL_ID = _Flowchart.NextTempBlockID();    // this only works if the blocks are created before the connectors

                                // The block is created empty from its type, and its stored
                                // properties are then restored from the paste item.
                                blockPasteItem.RestoreBlock(block);
                                BlockAddress pasteAddress = blockPasteItem.BlockPasteAddress;

                                block.UpdateBlockText();

                                // The root cell holds the block. IsRootCell marks it as the cell
                                // that text layout and other root checks use.
                                _Flowchart.AddBlock(block, true); // Have delay set true so that we can update blocklist later.
                                _Cells[pasteAddress].Block = block;
                                _Cells[pasteAddress].IsRootCell = true;

                                // Each cell below the root, up to the block's height, is created
                                // if missing and points back to the root cell as a non-root cell,
                                // so the block occupies one column across several rows.
                                if (block.Height > 1)
                                {
                                    for (int rowOffset = 1; rowOffset < block.Height; rowOffset++)
                                    {
                                        if (_Cells[pasteAddress.Row + rowOffset, pasteAddress.Col] == null)
                                        {
                                            _Cells[pasteAddress.Row + rowOffset, pasteAddress.Col] = new LogicEditor.Cell(pasteAddress.Row + rowOffset, pasteAddress.Col);
                                        }
                                        _Cells[pasteAddress.Row + rowOffset, pasteAddress.Col].Block = block;
                                        _Cells[pasteAddress.Row + rowOffset, pasteAddress.Col].RootCell = _Cells[pasteAddress];
                                        _Cells[pasteAddress.Row + rowOffset, pasteAddress.Col].IsRootCell = false;
                                    }
                                }

                                Layout_CellText(_Cells[blockPasteItem.BlockPasteAddress]);

                                _Recorder.RecordBlockStep(RecorderStepActions.Create, block);

                            }
                        }

                        // Now connections.
                        foreach (PasteItem item in _PasteBuffer)
                        {
                            ConnectionPasteItem connectionPasteItem = item as ConnectionPasteItem;
                            if (connectionPasteItem != null)
                            {

                                // Fix the connection to avoid any mux companions to connect on a none existing connector.
                                BlockPasteItem SourceItem = _PasteBuffer.FindBlockItem(connectionPasteItem.SourceAddress, false);
                                // Precondition: the source block was pasted, because SourceItem is
                                // used without a null check. Its paste address now holds the newly
                                // created block.
                                BlockBase sourceBlock = _Cells[SourceItem.BlockPasteAddress].Block;
                                BlockPasteItem DestItem = _PasteBuffer.FindBlockItem(connectionPasteItem.DestAddress, true);

                                Anchors destAnchor = connectionPasteItem.DestAnchor;
                                BlockBase destBlock;

                                // A destination that was also pasted is linked to its new copy,
                                // keeping the stored anchor.
                                if (DestItem != null)
                                {
                                    // Flowchart connections and copy/paste is links which
                                    // overrides the configuration paste links option
                                    destBlock = _Cells[DestItem.BlockPasteAddress].Block;
                                    destAnchor = connectionPasteItem.DestAnchor;
                                }
                                else
                                {

                                    // A destination outside the buffer leaves the connection
                                    // unlinked. When DeleteConnectionWithConnector is off and the
                                    // buffer came from this chart, it is instead relinked to
                                    // whatever block sits at the original destination address. The
                                    // anchor stays None in both cases.
                                    destBlock = null;
                                    destAnchor = Anchors.None;
                                    if (App.Config_DeleteConnectionWithConnector == false)
                                    {
                                        if (_PasteBuffer.SourceFlowchart == this.FlowChart) // if it came from this chart, then everything must be linked.
                                        {
                                            destBlock = _Cells[connectionPasteItem.DestAddress].Block;
                                        }
                                    }
                                }

                                sourceBlock.UpdateConnection(connectionPasteItem.ConnectionType, destBlock, connectionPasteItem.SourceAnchor, destAnchor);

                                Connection connection = sourceBlock.FindConnection(connectionPasteItem.ConnectionType);
                                _Recorder.RecordConnectionStep(RecorderStepActions.Create, sourceBlock, connection);

                                // If the destination block was pasted and there is a route, restore the connector.
                                if ((DestItem != null) && (connectionPasteItem.RouteList != null))
                                {
                                    // A drawn route is rebuilt only when both ends were pasted, by
                                    // replaying it from the source block as a fresh in-process
                                    // line.
                                    _InProcessLine = new List<LogicEditor.Segment>();

                                    // calculate the y offset from the center of the source block (need for paste within this chart)
                                    int yOffset = (connectionPasteItem.SourceAnchor == Anchors.BottomCenter
                                                   ? (sourceBlock.Height - 1)
                                                   : (sourceBlock.Height - 1)/2);
                                    // The route starts on the row of the source anchor, found from
                                    // yOffset. For a height-3 block, BottomCenter gives an offset
                                    // of 2 and any other anchor gives 1; for a height-2 block, the
                                    // integer division gives 0.
                                    _InProcessSegmentStart.Address = new BlockAddress(SourceItem.BlockPasteAddress.Row + yOffset,
                                                                                      SourceItem.BlockPasteAddress.Col);
                                    _InProcessSegmentStart.Anchor = connectionPasteItem.SourceAnchor;
                                    _InProcessSegmentStart.Origin = true;

                                    // Each stored direction is written to the shared _Direction,
                                    // and IPL_ExtendbyOne then extends the in-process line one
                                    // step that way.
                                    foreach (Directions Direction in connectionPasteItem.RouteList)
                                    {
                                        _Direction = Direction;
                                        IPL_ExtendbyOne(false, false, false, false, false);
                                    }
                                    // A DoLoop route has every segment of the connector with the
                                    // last connector ID retyped after replay.
                                    if (connectionPasteItem.LineType == LineTypes.DoLoop)
                                    {
                                        foreach (LogicEditor.Segment segment in _FCEConnectors[_FCEConnectors.LastConnectorID])
                                        {
                                            segment.Type = LineTypes.DoLoop;
                                        }
                                    }
                                    // The undo step refers to the connector by
                                    // _FCEConnectors.LastConnectorID.
                                    _Recorder.RecordConnectorStep(RecorderStepActions.Create, _FCEConnectors.LastConnectorID, false);

                                }
                            }
                        }

                        // Now Notes.
                        foreach (PasteItem item in _PasteBuffer)
                        {
                            NotePasteItem notePasteItem = item as NotePasteItem;
                            if (notePasteItem != null)
                            {
                                // Notes are rebuilt field by field at the shifted address. They
                                // get DAL_ID -1 and a new ID from the flowchart, and ChangesMade
                                // is set, so the copy is treated as new and unsaved.
                                Note flowchartNote = new Note();
                                flowchartNote.Address = new BlockAddress(notePasteItem.Address.Row + mouse.Row, notePasteItem.Address.Col + mouse.Col);
                                flowchartNote.ChangesMade = true;
                                flowchartNote.DAL_ID = -1;
                                flowchartNote.Border = notePasteItem.Border;
                                flowchartNote.NoteAlignment = notePasteItem.NoteAlignment;
                                flowchartNote.Font = notePasteItem.Font;
                                flowchartNote.Text = notePasteItem.Text;
                                flowchartNote.LayoutRect = notePasteItem.LayoutRect;
                                flowchartNote.ID = _Flowchart.NextNoteID();

                                _Flowchart.Notes.Add(flowchartNote.ID, flowchartNote);
                                LogicEditor.Cell cell = _Cells.GetCell(flowchartNote.Address);
                                if (cell == null)
                                {
                                    throw new Exception("FrmFlowChartEditor.CCP_Paste:  Internal Error - Tried to expand flowchart beyond product limits.");
                                }

                                // The note is stored twice: once in the flowchart's Notes keyed by
                                // ID, and once as a laid-out entry in the cell at its address.
                                cell.Notes.Add(flowchartNote.ID, Layout_Note(flowchartNote));

                                _Recorder.RecordNoteStep(RecorderStepActions.Create, flowchartNote.ID, flowchartNote);
                            }
                        }



                        // Clears the per-paste addresses computed above. The failure path does the
                        // same, so the next paste starts from the buffer's stored addresses.
                        _PasteBuffer.ResetPasteAddresses();

                        _Recorder.Stop();
                        ResetCornersAndHopOvers();

                        Invalidate(RedrawModes.All);

                        // After a paste, Cut and Copy are disabled; the pasted items are not left
                        // selected by this method.
                        EditMenuItemEnable(false, EditMenuItems.Cut | EditMenuItems.Copy);

                        OnStatusChanged(Resources.Resources.Status_PasteComplete);

                        ValidateFlowchartEditorState(_Errors);

                        Tracer.UnIndentEditEventsTrace();

                        _Flowchart.UpdateXRef();

                        return true;
                    }
                }
            }

            #endregion

            // The failure path is reached when any check appended a reason.
            _PasteBuffer.ResetPasteAddresses();

            // Strip the trailing line break before the message is displayed.
            string message = text.ToString();
            // The bounds check ends its reason with a line break, and it is removed so that the
            // message box has no blank last line.
            if (message.EndsWith(Environment.NewLine))
            {
                message = message.Remove(message.Length - Environment.NewLine.Length);
            }
            MessageBox.Show(Resources.Resources.CCP_CantPasteHeader + Environment.NewLine + message, Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            // Clears any half-built connector line. An Anchor of None marks that the line has no
            // source, and the mode and cursor return to plain drawing.
            _InProcessSegmentStart = new LogicEditor.SegmentPoint();
            _InProcessSegmentStart.Anchor = Anchors.None; // To indicate no source.
            _InProcessLine = new List<LogicEditor.Segment>();
            _GridMode = GridModes.Drawing;
            _CursorType = CursorTypes.Default;
            Cursor = Cursors.Default;
            ValidateFlowchartEditorState(_Errors);

            Tracer.UnIndentEditEventsTrace();


            _Flowchart.UpdateXRef();

            return false;
        }
        #endregion


    }
}
