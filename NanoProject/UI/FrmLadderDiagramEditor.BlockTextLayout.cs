/*
 * Computes where each label is drawn for ladder-diagram cells: it fills each cell's InsideText and
 * OutsideText lists with BlockText entries positioned from DrawingMetrics and strings measured in
 * fonts taken from _DrawingCache. The public-facing entry points are Layout_ContactText,
 * Layout_CoilText, Layout_OneDestinationBlockText and Layout_TwoDestinationBlockText. Each of
 * these creates a Graphics from the flow chart's window handle, uses it only to measure text,
 * replaces the cell's two lists with new ones and disposes the Graphics at the end. The per-type
 * helpers receive that Graphics, append to the lists the caller just created and never dispose it.
 * Block data is read by fixed index from OutsideBlockDiList, InsideBlockOperandList and
 * InsideBlockOperatorList, so each block type must supply those entries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

using NanoProject.Blocks;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.Resources;
using Cell = NanoProject.UI.LogicEditor.Cell;


namespace NanoProject.UI
{
	public sealed partial class FrmLadderDiagramEditor : LogicEditor.FrmLogicEditorBase
	{
		#region Methods

		// Private Methods

		private void Layout_ContactText(Cell targetCell)
		{
            // An empty expression empties the existing lists in place and returns before any
            // Graphics is created, so nothing needs disposing on this path.
            if (targetCell.Block.Expression.IsEmpty())
            {
                targetCell.InsideText.Clear();
                targetCell.OutsideText.Clear();
                return;
            }

			// This Graphics is only used for MeasureString against the chart control, so sizes
			// match the surface the text is drawn on; it is disposed at the end of the method.
			Graphics g = Graphics.FromHwnd(LadderChartContainer.FlowChart.Handle);

			targetCell.InsideText = new BlockTextList();
            targetCell.OutsideText = new BlockTextList();

            // Decision and Compare are the only types that get text here; any other type leaves
            // both freshly created lists empty.
            if (targetCell.Block.Type == BlockTypes.Decision)
            {
                // Input 
                string text = targetCell.Block.OutsideBlockDiList[0].Substring(0, targetCell.Block.OutsideBlockDiList[0].IndexOf(' '));
                SizeF textSize = g.MeasureString(text, _DrawingCache.LDE_DataItemFont);
                float textYShift = textSize.Height * 1.1F;
                // Every label is centred horizontally on Contact_Center.X by subtracting half its
                // measured width.
                PointF address = new PointF(DrawingMetrics.Contact_Center.X - textSize.Width / 2F, DrawingMetrics.ContactRect.Top - 10 - (2.0F * textYShift));
                targetCell.OutsideText.Add(new BlockText(text, address));

                // Output - 1st output block is a product input.
                targetCell.InsideText.Add(Layout_LadderTagName(g, targetCell.Block.InsideBlockOperandList[0], DrawingMetrics.ContactRect.Top - 10 - (1.0F * textYShift)));

                // Product Reference No.
                text = targetCell.Block.InsideBlockOperatorList[1];
                textSize = g.MeasureString(text, _DrawingCache.LDE_DataItemFont);
                // The reference label goes 10 units below the contact rectangle.
                address = new PointF(DrawingMetrics.Contact_Center.X - textSize.Width / 2F, DrawingMetrics.ContactRect.Bottom + 10);
                targetCell.OutsideText.Add(new BlockText(text, address));
            }
            else if (targetCell.Block.Type == BlockTypes.Compare)
            {
                CompareExpression expr = (CompareExpression)targetCell.Block.Expression;

                // When the first operand is the current date/time item, no name line is drawn
                // above the contact; the tag line below still sits at the one-shift position.
                if (!expr.FirstOperand.IsCurrentDateTimeDI())
                {
                    // Outside text - topside
                    // Line #1 (since the Operand1 is either a Literal String or a DataItem).
                    string text = targetCell.Block.OutsideBlockDiList[0];


                    SizeF textSize = g.MeasureString(text, _DrawingCache.LDE_DataItemFont);
                    float textYShift = textSize.Height * 1.1F;
                    PointF address = new PointF(DrawingMetrics.Contact_Center.X - textSize.Width / 2F, DrawingMetrics.ContactRect.Top - 10 - (2.0F * textYShift));
                    targetCell.OutsideText.Add(new BlockText(text, address));
                }

                // Line #2
                string inputTag = targetCell.Block.InsideBlockOperandList[0];
                // The tag's own font height sets the spacing here, rather than the data item font
                // height.
                SizeF inputTagSize = g.MeasureString(inputTag, _DrawingCache.LDE_TagNameFont);
                float inputTagYShift = inputTagSize.Height * 1.1F;
                targetCell.InsideText.Add(Layout_LadderTagName(g, targetCell.Block.InsideBlockOperandList[0], DrawingMetrics.ContactRect.Top - 10 - (1.0F * inputTagYShift)));

                // For InStr the text below the contact comes from outside item 1. Other operators
                // show the second operand from index 2 of the lists.
                if (expr.Operator.Type == CompareOperator.OpTypes.InStr)
                {
                    // Line #3
                    string text = targetCell.Block.OutsideBlockDiList[1];
                    SizeF textSize = g.MeasureString(text, _DrawingCache.LDE_DataItemFont);
                    float dataItemYShift = textSize.Height * 1.1F;	// Account for ascenders and descenders
                    PointF address = new PointF(DrawingMetrics.Contact_Center.X - textSize.Width / 2F, DrawingMetrics.ContactRect.Bottom + 10);
                    targetCell.OutsideText.Add(new BlockText(text, address));
                }
                else
                {
                    // A string-constant second operand is shown in single quotes as one line below
                    // the contact, with no tag line under it.
                    if (expr.SecondOperand.DiType == DITypes.DISTRINGCONSTANT)
                    {
                        // Line #3
                        string text = "'" + targetCell.Block.InsideBlockOperandList[2] + "'";
                        SizeF textSize = g.MeasureString(text, _DrawingCache.LDE_DataItemFont);
                        float dataItemYShift = textSize.Height * 1.1F;	// Account for ascenders and descenders
                        PointF address = new PointF(DrawingMetrics.Contact_Center.X - textSize.Width / 2F, DrawingMetrics.ContactRect.Bottom + 10);
                        targetCell.OutsideText.Add(new BlockText(text, address));
                    }
                    else
                    {
                        // Outside text - underside
                        // Line #3
                        string text = targetCell.Block.OutsideBlockDiList[2];
                        // The shift from this measurement also positions the tag line that
                        // follows, placing it one shift below the data item name.
                        SizeF textSize = g.MeasureString(text, _DrawingCache.LDE_DataItemFont);
                        float dataItemYShift = textSize.Height * 1.1F;	// Account for ascenders and descenders
                        PointF address = new PointF(DrawingMetrics.Contact_Center.X - textSize.Width / 2F, DrawingMetrics.ContactRect.Bottom + 10);
                        targetCell.OutsideText.Add(new BlockText(text, address));

                        // Inside text - underside
                        // Line #2
                        targetCell.InsideText.Add(Layout_LadderTagName(g, targetCell.Block.InsideBlockOperandList[2], DrawingMetrics.ContactRect.Bottom + 10 + (1.0F * dataItemYShift)));
                    }
                }
            }

            // Disposal happens only on the non-empty path, because the Graphics is created after
            // the empty check.
            g.Dispose();
		}

        /// <summary>
        /// Lays out the first math operand in the left half of the cell. The box is centred on half
        /// of Contact_Center.X, clamped at 0 on the left and cut off at Contact_Center.X on the
        /// right. For example, with centre X 100 and text width 60: openX = max(0, 50 - 30) = 20
        /// and cappedX = min(80, 100) = 80, giving width 60. A 120-wide text gives openX 0 and
        /// cappedX 100, so it is clipped to width 100.
        /// </summary>
        private BlockText Layout_FormatMathOp1(Graphics g, Font font, string text, float offsetY)
        {
            SizeF textSize = g.MeasureString(text, font);

            float openX = System.Math.Max(0F, DrawingMetrics.Contact_Center.X * 0.5F - (textSize.Width / 2.0F));
            float cappedX = System.Math.Min(openX + textSize.Width, DrawingMetrics.Contact_Center.X);

            float width = cappedX - openX;
            // offsetY is measured in text heights above SquareCoilRect.Top - 10. Callers pass 1.7
            // for the data item line and 1.0 for the tag line beneath it.
            float y = DrawingMetrics.SquareCoilRect.Top - 10 - (offsetY * textSize.Height);

            RectangleF box = new RectangleF(openX, y, width, textSize.Height);
            BlockText result = new BlockText(text, box);

            return result;
        }

        /// <summary>
        /// Mirror of Layout_FormatMathOp1 for the right half. The box is centred on 1.5 times
        /// Contact_Center.X, never starts left of Contact_Center.X and is cut off at the cell
        /// width. For example, with centre X 100 and width 60: openX = max(100, 150 - 30) = 120,
        /// and the right edge is min(180, CellSize.Width).
        /// </summary>
        private BlockText Layout_FormatMathOp2(Graphics g, Font font, string text, float offsetY)
        {
            SizeF textSize = g.MeasureString(text, font);

            float openX = System.Math.Max(DrawingMetrics.Contact_Center.X, DrawingMetrics.Contact_Center.X * 1.5F - (textSize.Width / 2.0F));
            float cappedX = System.Math.Min(openX + textSize.Width, DrawingMetrics.CellSize.Width);

            float width = cappedX - openX;
            float y = DrawingMetrics.SquareCoilRect.Top - 10 - (offsetY * textSize.Height);

            RectangleF box = new RectangleF(openX, y, width, textSize.Height);
            BlockText result = new BlockText(text, box);

            return result;
        }

        /// <summary>
        /// Turns the operator type into a single symbol placed at the cell centre, at the same
        /// height scheme as the operands. Any type not listed becomes a single space, so something
        /// is still measured and placed.
        /// </summary>
        private BlockText Layout_FormatMathOperator(Graphics g, Font font, MathOperator.OpTypes opType, float offsetY)
        {
            string text = null;
            switch (opType)
            {
                case MathOperator.OpTypes.Plus: text = "+"; break;
                case MathOperator.OpTypes.Minus: text = "-"; break;
                case MathOperator.OpTypes.Multiply: text = "*"; break;
                case MathOperator.OpTypes.Divide: text = "/"; break;
                case MathOperator.OpTypes.Modulus: text = "%"; break;
                default: text = " "; break;
            }

            SizeF textSize = g.MeasureString(text, font);

            float x = DrawingMetrics.Contact_Center.X - (textSize.Width / 2.0F);
            float y = DrawingMetrics.SquareCoilRect.Top - 10 - (offsetY * textSize.Height);

            BlockText result = new BlockText(text, new PointF(x, y));

            return result;
        }

        /// <summary>
        /// Arranges a math coil. The first operand goes on the left and the second on the right,
        /// each as a data item line at 1.7 heights plus a tag line at 1.0 height above the coil,
        /// and the operator sits between them. The result item goes below the coil. Operands are
        /// read from list indexes 0 and 2 and the result from index 4.
        /// </summary>
        private void Layout_MathText(Graphics g, Cell targetCell)
        {
            MathExpression expr = (MathExpression)targetCell.Block.Expression;

            BlockText blkText = new BlockText();

            // A string-constant operand is shown quoted, as a single outside line with no tag
            // line.
            if (expr.FirstOperand.DiType == DITypes.DISTRINGCONSTANT)
            {
                blkText = Layout_FormatMathOp1(g, _DrawingCache.LDE_DataItemFont, "'" + targetCell.Block.InsideBlockOperandList[0] + "'", 1.7F);
                targetCell.OutsideText.Add(blkText);
            }
            else
            {
                blkText = Layout_FormatMathOp1(g, _DrawingCache.LDE_DataItemFont, targetCell.Block.OutsideBlockDiList[0], 1.7F);
                targetCell.OutsideText.Add(blkText);
                blkText = Layout_FormatMathOp1(g, _DrawingCache.LDE_TagNameFont, targetCell.Block.InsideBlockOperandList[0], 1.0F);
                targetCell.InsideText.Add(blkText);
            }

            if (expr.SecondOperand.DiType == DITypes.DISTRINGCONSTANT)
            {
                blkText = Layout_FormatMathOp2(g, _DrawingCache.LDE_DataItemFont, "'" + targetCell.Block.InsideBlockOperandList[2] + "'", 1.7F);
                targetCell.OutsideText.Add(blkText);
            }
            else
            {
                blkText = Layout_FormatMathOp2(g, _DrawingCache.LDE_DataItemFont, targetCell.Block.OutsideBlockDiList[2], 1.7F);
                targetCell.OutsideText.Add(blkText);
                blkText = Layout_FormatMathOp2(g, _DrawingCache.LDE_TagNameFont, targetCell.Block.InsideBlockOperandList[2], 1.0F);
                targetCell.InsideText.Add(blkText);
            }

            blkText = Layout_FormatMathOperator(g, _DrawingCache.LDE_DataItemFont, expr.Operator.Type, 1.7F);
            targetCell.OutsideText.Add(blkText);

            // Begin End box item
            SizeF textSize = g.MeasureString(targetCell.Block.OutsideBlockDiList[4], _DrawingCache.LDE_DataItemFont);
            PointF address = new PointF(DrawingMetrics.Contact_Center.X - textSize.Width / 2F, DrawingMetrics.SquareCoilRect.Bottom + 10);
            targetCell.OutsideText.Add(new BlockText(targetCell.Block.OutsideBlockDiList[4], address));

            // '=' Sign
            SizeF signStringSize = g.MeasureString("= ", _DrawingCache.LDE_TagNameFont);
            // The sign ends exactly where the result name starts, and it is vertically centred on
            // that name even though the two use different fonts.
            float yOrigin = address.Y + (textSize.Height / 2.0F) - (signStringSize.Height / 2.0F);
            PointF signAddress = new PointF(address.X - signStringSize.Width, yOrigin);
            targetCell.InsideText.Add(new BlockText("= ", signAddress));

            SizeF tagTextSize = g.MeasureString(targetCell.Block.InsideBlockOperandList[4], _DrawingCache.LDE_TagNameFont);
            // The result tag goes below the name, one tag-font height plus 7 units lower than
            // Bottom + 10.
            blkText = Layout_LadderTagName(g, targetCell.Block.InsideBlockOperandList[4], DrawingMetrics.SquareCoilRect.Bottom + 10 + tagTextSize.Height + 7.0F);
            targetCell.InsideText.Add(blkText);
        }

		/// <summary>
		/// Control coils use the same three-line scheme as contacts: the name two shifts above, the
		/// tag one shift above and the first operator string 20 units below the rectangle.
		/// Positions are taken from ContactRect, not SquareCoilRect.
		/// </summary>
		private void Layout_ControlText(Graphics g, Cell targetCell)
		{
			// Line #1
			string text = targetCell.Block.OutsideBlockDiList[0];
			SizeF textSize = g.MeasureString(text, _DrawingCache.LDE_DataItemFont);
			float dataItemYShift = textSize.Height * 1.1F;	// Account for ascenders and descenders
			PointF address = new PointF(DrawingMetrics.Contact_Center.X - textSize.Width / 2F, DrawingMetrics.ContactRect.Top - 10 - (2.0F * dataItemYShift));
			targetCell.OutsideText.Add(new BlockText(text, address));

			// Line #2
			targetCell.InsideText.Add(Layout_LadderTagName(g, targetCell.Block.InsideBlockOperandList[0], DrawingMetrics.ContactRect.Top - 10 - (1.0F * dataItemYShift)));

			// Line #3
			text = targetCell.Block.InsideBlockOperatorList[0];
			textSize = g.MeasureString(text, _DrawingCache.LDE_DataItemFont);
			address = new PointF(DrawingMetrics.Contact_Center.X - textSize.Width / 2F, DrawingMetrics.ContactRect.Bottom + 20);
			targetCell.OutsideText.Add(new BlockText(text, address));
		}

		/// <summary>
		/// The top line is a generated label of "Msg-" followed by the operand's logical index; for
		/// example, index 3 gives "Msg-3". The tag line uses operand index 1, not 0.
		/// </summary>
		private void Layout_MessageText(Graphics g, Cell targetCell)
		{
			MessageExpression expr = (MessageExpression)targetCell.Block.Expression;
			ExpressionOperand operand = expr.Operand;

			string messageCode = string.Format("Msg-{0}", operand.LogicalIndex);

			// Line #1
			
			string text = messageCode;
			SizeF textSize = g.MeasureString(text, _DrawingCache.LDE_DataItemFont);
			float dataItemYShift = textSize.Height * 1.1F;	// Account for ascenders and descenders
			PointF address = new PointF(DrawingMetrics.Contact_Center.X - textSize.Width / 2F, DrawingMetrics.ContactRect.Top - 10 - (2.0F * dataItemYShift));
			targetCell.OutsideText.Add(new BlockText(text, address));

			// Line #2
			targetCell.InsideText.Add(Layout_LadderTagName(g, targetCell.Block.InsideBlockOperandList[1], DrawingMetrics.ContactRect.Top - 10 - (1.0F * dataItemYShift)));

			// Line #3
			text = targetCell.Block.InsideBlockOperatorList[0];
			textSize = g.MeasureString(text, _DrawingCache.LDE_DataItemFont);
			address = new PointF(DrawingMetrics.Contact_Center.X - textSize.Width / 2F, DrawingMetrics.ContactRect.Bottom + 20);
			targetCell.OutsideText.Add(new BlockText(text, address));
		}

		private void Layout_MoveText(Graphics g, Cell targetCell)
		{
			// expr is used only to decide whether the source operand is a string constant.
			MoveExpression expr = (MoveExpression)targetCell.Block.Expression;

			// Inside text - topside.
			// Line #1
			string text = null;
			SizeF textSize = new SizeF();
			float dataItemYShift=0;
			PointF address= new PointF();
			// A constant source is one quoted line placed one shift above the coil. A data item
			// source uses two lines: the name two shifts up and its tag one shift up.
			if(expr.OperandFrom.DiType == DITypes.DISTRINGCONSTANT)
			{
				text = "'" + targetCell.Block.InsideBlockOperandList[0] + "'";
				textSize = g.MeasureString(text, _DrawingCache.LDE_DataItemFont);
				dataItemYShift = textSize.Height * 1.1F;	// Account for ascenders and descenders
				address = new PointF(DrawingMetrics.Contact_Center.X - textSize.Width / 2F, DrawingMetrics.SquareCoilRect.Top - 10 - dataItemYShift);
				targetCell.OutsideText.Add(new BlockText(text, address));
			}
			else
			{
				// Outside text - topside.
				// Line #1
				text = targetCell.Block.OutsideBlockDiList[0];
				textSize = g.MeasureString(text, _DrawingCache.LDE_DataItemFont);
				dataItemYShift = textSize.Height * 1.1F;	// Account for ascenders and descenders
				address = new PointF(DrawingMetrics.Contact_Center.X - textSize.Width / 2F, DrawingMetrics.SquareCoilRect.Top - 10 - (2.0F * dataItemYShift));
				targetCell.OutsideText.Add(new BlockText(text, address));

				targetCell.InsideText.Add(Layout_LadderTagName(g, targetCell.Block.InsideBlockOperandList[0], DrawingMetrics.SquareCoilRect.Top - 10 - (1.0F * dataItemYShift)));
			}

			// Outside text - underside
			// Line #2
			text = targetCell.Block.OutsideBlockDiList[1];
			textSize = g.MeasureString(text, _DrawingCache.LDE_DataItemFont);
			dataItemYShift = textSize.Height * 1.1F;	// Account for ascenders and descenders
			address = new PointF(DrawingMetrics.Contact_Center.X - textSize.Width / 2F, DrawingMetrics.SquareCoilRect.Bottom + 10);
			targetCell.OutsideText.Add(new BlockText(text, address));

			// Inside text - underside
			// Line #3
			text = targetCell.Block.InsideBlockOperandList[1];
			textSize = g.MeasureString(text, _DrawingCache.LDE_TagNameFont);
			dataItemYShift = textSize.Height * 1.1F;	// Account for ascenders and descenders
			targetCell.InsideText.Add(Layout_LadderTagName(g, targetCell.Block.InsideBlockOperandList[1], DrawingMetrics.SquareCoilRect.Bottom + 10 + (1.0F * dataItemYShift)));
		}

		/// <summary>
		/// Dispatches coil layouts by block type after resetting the lists. Types other than Move,
		/// Math, Message and Control end up with empty lists, and the shared Graphics is disposed
		/// here rather than in the helpers.
		/// </summary>
		private void Layout_CoilText(Cell targetCell)
		{
            if (targetCell.Block.Expression.IsEmpty())
            {
                targetCell.InsideText.Clear();
                targetCell.OutsideText.Clear();
                return;
            }

			Graphics g = Graphics.FromHwnd(LadderChartContainer.FlowChart.Handle);

			targetCell.InsideText = new BlockTextList();
            targetCell.OutsideText = new BlockTextList();

			switch (targetCell.Block.Type)
			{
				case BlockTypes.Move: Layout_MoveText(g, targetCell); break;
				case BlockTypes.Math: Layout_MathText(g, targetCell); break;
				case BlockTypes.Message: Layout_MessageText(g, targetCell); break;
				case BlockTypes.Control: Layout_ControlText(g, targetCell); break;
			}

			g.Dispose();
		}

		/// <summary>
		/// Centres a tag name horizontally on the contact centre at the given y, measured in the
		/// tag font. Every contact and coil layout uses it for its tag lines.
		/// </summary>
		private BlockText Layout_LadderTagName(Graphics g, string tagName, float yOrigin)
		{
			SizeF tagTextSize = g.MeasureString(tagName, _DrawingCache.LDE_TagNameFont);
			PointF address = new PointF(DrawingMetrics.Contact_Center.X - tagTextSize.Width / 2F, yOrigin);
			return(new BlockText(tagName, address));
		}

		/// <summary>
		/// Lays out blocks with a single exit. With no operator entries only the title is drawn.
		/// Enable blocks get centred rows, and all other types get a two-column operator/operand
		/// table, each with outside labels at x = 270 aligned to the rows.
		/// </summary>
		private void Layout_OneDestinationBlockText(Cell targetCell)
		{
			Graphics g = Graphics.FromHwnd(LadderChartContainer.FlowChart.Handle);

			targetCell.InsideText = new BlockTextList();
            targetCell.OutsideText = new BlockTextList();

			if (targetCell.Block.InsideBlockOperatorList.Count == 0)
			{
                Layout_Title(g, targetCell);
				g.Dispose();
				return;
			}

			switch (targetCell.Block.Type)
			{
				case BlockTypes.Enable:        // Join Trigger
					{
						// sumHeights accumulates row heights from y = 0. The row whose addition
						// pushes the total past 267 is not added, and no further rows are tried.
						float sumHeights = 0;
						List<int> rowStarts = new List<int>();
						for (int i = 0; i < targetCell.Block.InsideBlockOperatorList.Count; i++)
						{
							// An empty operator string means the operand text is shown for that
							// row instead.
							string text = (targetCell.Block.InsideBlockOperatorList[i].Length == 0) ? targetCell.Block.InsideBlockOperandList[i] : targetCell.Block.InsideBlockOperatorList[i];

							RectangleF textBox1 = new RectangleF(0, 0, DrawingMetrics.EnableExprTextWidth, 0);
							// This first call's returned lines are discarded; it runs only so that
							// the height it writes back into textBox1 through ref can size the
							// real row box below.
							Layout_InsideBlockTextEx(g, text, _DrawingCache.BlockInsideTextFont, ref textBox1, TextAlignments.Left);

							RectangleF textBox2 = new RectangleF(35, sumHeights, DrawingMetrics.EnableExprTextWidth, textBox1.Height);
							sumHeights += textBox1.Height;
							if (sumHeights > 267)
							{
								break;
							}
							// Records the index of the row's first inside line before adding it,
							// so each outside label can later find its row.
							rowStarts.Add(targetCell.InsideText.Count);
							targetCell.InsideText.AddRange(Layout_InsideBlockTextEx(g, text, _DrawingCache.BlockInsideTextFont, ref textBox2, TextAlignments.Center));
						}
                        // The whole block is centred vertically before outside labels are placed,
                        // so the labels read the shifted Y values. Swapping these two steps would
                        // misalign them.
                        targetCell.InsideText.AlignTextVertically(TextAlignments.Center); 
						// The loop stops at the shorter of the outside list and the rows actually
						// laid out, so rows dropped by the 267 limit get no label.
						for (int i = 0; i < targetCell.Block.OutsideBlockDiList.Count && i < rowStarts.Count; i++)
						{
							// Each outside item is aligned to the first inside line of its row.
							// Rows that were cut off or produced no lines get no outside label.
							if (rowStarts[i] >= targetCell.InsideText.Count)
							{
								continue;
							}
							targetCell.OutsideText.Add(new BlockText(targetCell.Block.OutsideBlockDiList[i], new PointF(270, targetCell.InsideText[rowStarts[i]].Address.Y)));
						}
					}
					break;
				default:
					{
						// The operator column width is the widest operator string plus the width
						// of "WW" as padding, and the row height is the tallest operator times
						// 1.1.
						SizeF exprSize = new SizeF(0,0);
						foreach (string expr in targetCell.Block.InsideBlockOperatorList)
						{
							SizeF exprTextSize = g.MeasureString(expr, _DrawingCache.BlockInsideTextFont);
							if (exprTextSize.Height > exprSize.Height)
							{
								exprSize.Height = exprTextSize.Height;
							}
							if (exprTextSize.Width > exprSize.Width)
							{
								exprSize.Width = exprTextSize.Width;
							}
						}
                        exprSize.Width = exprSize.Width + g.MeasureString("WW", _DrawingCache.BlockInsideTextFont).Width;
						exprSize.Height = exprSize.Height * 1.1F;

						// Operators start at x = 35 and operands start at the operator column
						// width. Both corners move down by each row's laid-out height.
						PointF textCorner = new PointF(35F, 35F);
						PointF exprCorner = new PointF(exprSize.Width, 35F);
						bool controllable = true;
						for (int i = 0; i < targetCell.Block.InsideBlockOperatorList.Count; i++)
						{
							// Operand boxes use the width left over from BlockExprTextWidth after
							// the operator column, and the operand is laid out first so its height
							// also sizes the operator box.
							SizeF textSize = new SizeF(DrawingMetrics.BlockExprTextWidth - exprSize.Width, 0);
							RectangleF textBox;
							textBox = new RectangleF(exprCorner, textSize);
							if (controllable)
							{
								targetCell.InsideText.AddRange(Layout_InsideBlockTextEx(g, targetCell.Block.InsideBlockOperandList[i], _DrawingCache.BlockInsideTextFont, ref textBox, TextAlignments.Left));
								RectangleF exprBox = new RectangleF(textCorner, new SizeF(exprSize.Width, textBox.Height));
								targetCell.InsideText.AddRange(Layout_InsideBlockTextEx(g, targetCell.Block.InsideBlockOperatorList[i], _DrawingCache.BlockInsideTextFont, ref exprBox, TextAlignments.Left));
							}
							// Checked after a row is drawn, so the row that crosses y = 267 is
							// still drawn. Later rows add no inside text, but their outside labels
							// are still added at the Y of the last inside line.
							controllable = (textCorner.Y + textBox.Height < 267);

							if (targetCell.Block.OutsideBlockDiList.Count > 0)
							{
								targetCell.OutsideText.Add(new BlockText(targetCell.Block.OutsideBlockDiList[i], new PointF(270F, targetCell.InsideText[targetCell.InsideText.Count - 1].Address.Y)));
							}
							textCorner.Y += textBox.Height;
							exprCorner.Y += textBox.Height;
						}
					}
					break;
			}

			g.Dispose();
		}

		/// <summary>
		/// Lays out blocks with two exits (Decision and Compare). It adds the fixed "IS" and
		/// question strings, then the expression text, then stacks outside labels at x = 250 so
		/// they end near y = 270. Any other type with operator entries throws.
		/// </summary>
		private void Layout_TwoDestinationBlockText(Cell targetCell)
		{
			Graphics g = Graphics.FromHwnd(LadderChartContainer.FlowChart.Handle);
			int blockHeight = targetCell.Block.Height;

			targetCell.InsideText = new BlockTextList();
            targetCell.OutsideText = new BlockTextList();

			if (targetCell.Block.InsideBlockOperatorList.Count == 0)
			{
                Layout_Title(g, targetCell);
                // When there is no operator entry only the title is drawn, and only Wait blocks
                // have it centred vertically.
                if (targetCell.Block.Type == BlockTypes.Wait)
                {
                    targetCell.InsideText.AlignTextVertically(TextAlignments.Center);
                }
				g.Dispose();
				return;
			}

			switch (targetCell.Block.Type)
			{
				case BlockTypes.Decision:
					{ /* Hack - Special spacing for Decision Bypass */
						// Decision and Compare share these two fixed strings, placed at y = 53 and
						// y = 237.
						targetCell.InsideText.Add(new BlockText(NanoProject.UI.Resources.Resources.Compare_Decision_IS, new PointF(140, 53)));
						targetCell.InsideText.Add(new BlockText(NanoProject.UI.Resources.Resources.Compare_Decision_Question, new PointF(140, 237)));
						// Rows start at y = 80 in a 135-wide column at x = 80. As in the Enable
						// case, each text is measured once and then laid out, and the first row
						// whose running total passes 267 stops the loop.
						float sumHeights = 80;
						for (int i = 0; i < targetCell.Block.InsideBlockOperatorList.Count; i++)
						{
							string text = (targetCell.Block.InsideBlockOperatorList[i].Length == 0) ? targetCell.Block.InsideBlockOperandList[i] : targetCell.Block.InsideBlockOperatorList[i];

							RectangleF textBox1 = new RectangleF(0, 0, 135, 0);
							Layout_InsideBlockTextEx(g, text, _DrawingCache.BlockInsideTextFont, ref textBox1, TextAlignments.Left);

							RectangleF textBox2 = new RectangleF(80, sumHeights, 135, textBox1.Height);
							sumHeights += textBox1.Height;
							if (sumHeights > 267)
							{
								break;
							}
							targetCell.InsideText.AddRange(Layout_InsideBlockTextEx(g, text, _DrawingCache.BlockInsideTextFont, ref textBox2, TextAlignments.Center));
						}
					}
					break;
				case BlockTypes.Compare:
					{
						targetCell.InsideText.Add(new BlockText(NanoProject.UI.Resources.Resources.Compare_Decision_IS, new PointF(140, 53)));
						targetCell.InsideText.Add(new BlockText(NanoProject.UI.Resources.Resources.Compare_Decision_Question, new PointF(140, 237)));

						// The expression line is centred on y = 150, and the operand boxes fill
						// the space above it from y = 80 and below it down to y = 219. For
						// example, a 20-high measurement gives exprHeight 22 and an expression box
						// from 139 to 161. The upper box is then 59 high (80 to 139) and the lower
						// box 58 high (161 to 219).
						SizeF textSize = g.MeasureString(targetCell.Block.InsideBlockOperatorList[1], _DrawingCache.BlockInsideTextFont);
						float exprHeight = textSize.Height * 1.1F;
						RectangleF exprBox = new RectangleF(40, 150 - (exprHeight / 2F), 220, exprHeight);		// block expressions -- line #2			// inside/above the block
						RectangleF textBox = new RectangleF(82, 80, 135, exprBox.Y - 80);	// leader on outside text					// inside/above the block
						RectangleF text2Box = new RectangleF(82, exprBox.Y + exprBox.Height, 135, 219 - (exprBox.Y + exprBox.Height));		// block inside text

						// Bottom alignment pushes the first operand against the expression and top
						// alignment does the same for the second, so all three lines read as one
						// grouped statement.
						targetCell.InsideText.AddRange(Layout_InsideBlockTextEx(g, targetCell.Block.InsideBlockOperandList[0], _DrawingCache.BlockInsideTextFont, ref textBox, TextAlignments.BottomCenter));
						targetCell.InsideText.AddRange(Layout_InsideBlockTextEx(g, targetCell.Block.InsideBlockOperatorList[1], _DrawingCache.BlockInsideTextFont, ref exprBox, TextAlignments.Center));
						targetCell.InsideText.AddRange(Layout_InsideBlockTextEx(g, targetCell.Block.InsideBlockOperandList[2], _DrawingCache.BlockInsideTextFont, ref text2Box, TextAlignments.TopCenter));
					}
					break;
				default:
					// Only Decision and Compare have layouts here, so any other block type that
					// carries operator entries throws.
					throw new System.Exception("FrmLadderLogicEditor.DrawTwoDestinationBlockText - no handler for block type " + targetCell.Block.Type);
			}

			int outsideBlockCount = targetCell.Block.OutsideBlockDiList.Count;
			if (outsideBlockCount > 0)
			{
				// The start Y is pulled up from 270 by the item count times the font height. For
				// example, 3 items with a 15-high font start at 225. Each label then moves down by
				// 1.1 times the measured height of the first item.
				PointF address = new PointF(250, 270 - (targetCell.Block.OutsideBlockDiList.Count * _DrawingCache.BlockOutsideTextFont.Height));
				float textYShift = g.MeasureString(targetCell.Block.OutsideBlockDiList[0], _DrawingCache.BlockOutsideTextFont).Height;
				textYShift *= 1.1F;
				for (int i = 0; i < outsideBlockCount; i++)
				{
					targetCell.OutsideText.Add(new BlockText(targetCell.Block.OutsideBlockDiList[i], address));
					address.Y += textYShift;
				}
			}

			g.Dispose();
		}

		#endregion Methods 
	}
}
