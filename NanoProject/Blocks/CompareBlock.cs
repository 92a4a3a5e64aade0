/*
 * A compare block holds a CompareExpression and turns it into the block's display lists, its
 * cross-reference entries and its stored expression text. UpdateBlockText fills three parallel
 * lists from the first operand, the operator and, for a binary operator, the second operand.
 * UpdateXRef registers each real, undeleted operand as a data item used by this block.
 * OffsetDataItems and ImportDataItems change the operands in place and then rebuild ExpressionStr
 * from the expression, so the stored text follows the operands.
 */
using System;

using Utilities;


namespace NanoProject.Blocks
{
	public class CompareBlock : ContactBlock
	{
		/// <summary>
		/// Hides the base property with a typed view over the same storage; the getter casts, so it
		/// relies on base.Expression holding a CompareExpression, which CommonCtor sets up.
		/// </summary>
		public new CompareExpression Expression {get{return((CompareExpression)(base.Expression));} set{base.Expression = value;}}

		/// <summary>
		/// Shared by both constructors: sets the block type and gives the block an empty expression
		/// of its own.
		/// </summary>
		private void CommonCtor()
		{
			Type       = BlockTypes.Compare;
			Expression = new CompareExpression(this);
		}

		public CompareBlock(FlowChart flowchart) : base(flowchart)
		{
			CommonCtor();
		}

		/// <summary>
		/// Copy constructor used by DeepCopy. CommonCtor runs before StringToExpression so that
		/// Expression is already a fresh CompareExpression when StringToExpression is called; the
		/// copy is then flagged as changed.
		/// </summary>
		public CompareBlock(BlockBase originalBlock) : base(originalBlock)
		{
			CommonCtor();
			StringToExpression();
			_ChangesMade = true;
		}

		public override BlockBase DeepCopy()
		{
			return(new CompareBlock(this));
		}

		/// <summary>
		/// Rebuilds the display lists from scratch, and an empty expression leaves all three empty.
		/// Otherwise each list ends with exactly three entries: slot 1 for the first operand, slot
		/// 2 for the operator and slot 3 for the second operand. For example, A &gt; B gives
		/// operands [A, "", B], operators ["", "&gt;", ""] and outside items [A's Logical_ID,
		/// "&gt;", B's Logical_ID].
		/// </summary>
		public override void UpdateBlockText()
		{
			_InsideBlockOperandList.Clear();
			_InsideBlockOperatorList.Clear();
			_OutsideBlockDiList.Clear();

			if (Expression.IsEmpty())
			{
				return;
			}

			#region First Operand

			String dtDateTimeStr=null;

			// Data item operands show the tag name inside the block and the logical ID outside.
			// Constants show the same text in both lists, and any other type throws.
			switch (Expression.FirstOperand.DiTypeWithTCField)
			{
				case DITypes.DIAIN:
				case DITypes.DIAOUT:
				case DITypes.DIHSC:
				case DITypes.DIREGISTER:
				case DITypes.DITMRCNTR:
				case DITypes.DIMESSAGE:
				case DITypes.DITCPRESET:
				case DITypes.DITCACCUMULATOR:
				case DITypes.DIHSCPRESET:
				case DITypes.DIHSCACCUMULATOR:
					_InsideBlockOperandList.Add(Expression.FirstOperand.TagName);
					_OutsideBlockDiList.Add(Expression.FirstOperand.Logical_ID);
					break;

				case DITypes.DICONSTANT:
					// Date and time constants use the localized display text with ignores instead
					// of FormattedValue.
					if ((Expression.FirstOperand.DiSubType == DISubTypes.Date) ||
							(Expression.FirstOperand.DiSubType == DISubTypes.Time))
					{
						dtDateTimeStr = Expression.GetLocalizedDateTimeDisplayTextWithIgnores(Expression.FirstOperand);
						_InsideBlockOperandList.Add(dtDateTimeStr);
						_OutsideBlockDiList.Add(dtDateTimeStr);
					}
					else
					{
						_InsideBlockOperandList.Add(Expression.FirstOperand.FormattedValue);
						_OutsideBlockDiList.Add(Expression.FirstOperand.FormattedValue);
					}
					break;

				case DITypes.DICURRENTDATE:
					// The current date, time, day of week, day of month and day of year show a
					// resource label inside the block and the localized prefix for their DiType
					// outside.
					_InsideBlockOperandList.Add(Resources.FlowChart_Resources.BlockText_CurrentDate);
					_OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[Expression.FirstOperand.DiType]);
					break;

				case DITypes.DICURRENTTIME:
					_InsideBlockOperandList.Add(Resources.FlowChart_Resources.BlockText_CurrentTime);
					_OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[Expression.FirstOperand.DiType]);
					break;

				case DITypes.DICURRENTDOW:
					_InsideBlockOperandList.Add(Resources.FlowChart_Resources.BlockText_CurrentDOW);
					_OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[Expression.FirstOperand.DiType]);
					break;

				case DITypes.DICURRENTDOM:
					_InsideBlockOperandList.Add(Resources.FlowChart_Resources.BlockText_CurrentDOM);
					_OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[Expression.FirstOperand.DiType]);
					break;

				case DITypes.DICURRENTDOY:
					_InsideBlockOperandList.Add(Resources.FlowChart_Resources.BlockText_CurrentDOY);
					_OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[Expression.FirstOperand.DiType]);
					break;

				// shouldn't get these here 
				default:
					throw(new Exception("MathBlock.UpdateBlockText: Invalid First Operand DiType"));
			}
			#endregion First Operand

			// Slot 1 of the operator list stays empty so the operator list lines up with the
			// operand list.
			_InsideBlockOperatorList.Add(string.Empty);

			_InsideBlockOperatorList.Add(Expression.Operator.DisplayText);
			_InsideBlockOperandList.Add(string.Empty);
			_OutsideBlockDiList.Add(Expression.Operator.DisplayText);

			// The second operand is read only for a binary operator.
			if (Expression.Operator.IsBinary)
			{
				#region Second Operand

				switch (Expression.SecondOperand.DiTypeWithTCField)
				{
					case DITypes.DIAIN:
					case DITypes.DIAOUT:
					case DITypes.DIHSC:
					case DITypes.DIREGISTER:
					case DITypes.DITMRCNTR:
					case DITypes.DIMESSAGE:
					case DITypes.DITCPRESET:
					case DITypes.DITCACCUMULATOR:
					case DITypes.DIHSCPRESET:
					case DITypes.DIHSCACCUMULATOR:
						_InsideBlockOperandList.Add(Expression.SecondOperand.TagName);
						_OutsideBlockDiList.Add(Expression.SecondOperand.Logical_ID);
						break;

					case DITypes.DICONSTANT:

						if ((Expression.SecondOperand.DiSubType == DISubTypes.Date) ||
								(Expression.SecondOperand.DiSubType == DISubTypes.Time))
						{
							dtDateTimeStr = Expression.GetLocalizedDateTimeDisplayTextWithIgnores(Expression.SecondOperand);
							_InsideBlockOperandList.Add(dtDateTimeStr);
							_OutsideBlockDiList.Add(dtDateTimeStr);
						}
						else
						{
							_InsideBlockOperandList.Add(Expression.SecondOperand.FormattedValue);
							_OutsideBlockDiList.Add(Expression.SecondOperand.FormattedValue);
						}
						break;

					case DITypes.DICURRENTDATE:
						_InsideBlockOperandList.Add(Resources.FlowChart_Resources.BlockText_CurrentDate);
						_OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[Expression.SecondOperand.DiType]);
						break;

					case DITypes.DICURRENTTIME:
						_InsideBlockOperandList.Add(Resources.FlowChart_Resources.BlockText_CurrentTime);
						_OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[Expression.SecondOperand.DiType]);
						break;

					case DITypes.DICURRENTDOW:
						_InsideBlockOperandList.Add(Resources.FlowChart_Resources.BlockText_CurrentDOW);
						_OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[Expression.SecondOperand.DiType]);
						break;

					case DITypes.DICURRENTDOM:
						_InsideBlockOperandList.Add(Resources.FlowChart_Resources.BlockText_CurrentDOM);
						_OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[Expression.SecondOperand.DiType]);
						break;

					case DITypes.DICURRENTDOY:
						_InsideBlockOperandList.Add(Resources.FlowChart_Resources.BlockText_CurrentDOY);
						_OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[Expression.SecondOperand.DiType]);
						break;


					// shouldn't get these here 
					default:
						throw(new Exception("MathBlock.UpdateBlockText: Invalid Second Operand DiType"));
				}
				#endregion Second Operand
				_InsideBlockOperatorList.Add(string.Empty);
			}
			else
			{
				// Unary case: empty strings fill slot 3 so all three lists still have three
				// entries.
				_InsideBlockOperatorList.Add(string.Empty);
				_InsideBlockOperandList.Add(string.Empty);
				_OutsideBlockDiList.Add(string.Empty);
			}
		}

		/// <summary>
		/// Old entries for this block are removed first, so repeated calls never duplicate entries
		/// and an empty expression leaves none. Both operands are checked whether or not the
		/// operator is binary.
		/// </summary>
		public override void UpdateXRef()
		{
			FlowChart.Project.XRef.RemoveBlockXRefItems(FlowChart,this);

			if (Expression.IsEmpty())
			{
				return;
			}

			DataItem crossrefdi;

			if ((!Expression.FirstOperand.IsDeleted) && (Expression.FirstOperand.IsRealDI()))
			{
				crossrefdi = GetDataItem(Expression.FirstOperand);
				FlowChart.Project.XRef.AddBlockXRefItem(crossrefdi,this,FlowChart.DAL_ID,Resources.FlowChart_Resources.XRef_Compare);
			}

			if (!Expression.SecondOperand.IsDeleted && Expression.SecondOperand.IsRealDI())
			{
				crossrefdi = GetDataItem(Expression.SecondOperand);
				FlowChart.Project.XRef.AddBlockXRefItem(crossrefdi,this,FlowChart.DAL_ID,Resources.FlowChart_Resources.XRef_Compare);
			}
		}

		/// <summary>
		/// Shifts the operand data items, then re-serializes so that ExpressionStr matches the
		/// shifted operands.
		/// </summary>
		public override void OffsetDataItems(DataItemOffsetObject dioo)
		{
			Expression.OffsetDataItems(dioo);
			ExpressionStr = Expression.ExpressionToString();
		}

		/// <summary>
		/// Imports the second operand only for a binary operator, then rewrites ExpressionStr from
		/// the imported operands.
		/// </summary>
		public override void ImportDataItems(IProject sourceProject, bool importTagNames, ErrorList importMessages)
		{
			ImportDataItem(sourceProject,importTagNames,Expression.FirstOperand,importMessages);
			if (Expression.Operator.IsBinary)
			{
				ImportDataItem(sourceProject,importTagNames,Expression.SecondOperand,importMessages);
			}
			ExpressionStr = Expression.ExpressionToString();
		}
	}
}
