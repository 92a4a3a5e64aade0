/*
 * Keeps a math coil block whose MathExpression holds a first operand, an operator, an optional
 * second operand and a result data item. UpdateBlockText turns that expression into three parallel
 * display lists. UpdateXRef records each live, real data item in the project cross references.
 * OffsetDataItems and ImportDataItems change the operands and then write ExpressionStr again from
 * the expression, so the stored string keeps up with the objects.
 */
using System;
using NanoProject;
using Utilities;
using NanoProject.Resources;

namespace NanoProject.Blocks
{
	/// <summary>
	/// A Coil Block that represents a mathematical function.
	/// </summary>
	public class MathBlock:CoilBlock
	{
		#region Properties

		/// <summary>
		/// Get and set the mathematical function of the Coil Block.
		/// </summary>
		public new MathExpression Expression
		{
			// The debugger steps over this getter; the cast throws if the base expression is not a
			// MathExpression.
			[System.Diagnostics.DebuggerStepThrough]
			get { return (MathExpression)base.Expression; }
			set { base.Expression = value; }
		}

		#endregion

		#region Functions

		/// <summary>
		/// Shared by both constructors; it replaces whatever expression the base constructor left
		/// with a new, empty MathExpression and marks the block as the math type.
		/// </summary>
		private void CommonCtor()
		{
			Type = BlockTypes.Math;
			Expression = new MathExpression(this);
		}
		/// <summary>
		/// Create a Math Block.
		/// </summary>
		/// <param name="flowchart">The Flow Chart to which the block belongs.</param>
		public MathBlock(FlowChart flowchart):base(flowchart)
		{
			CommonCtor();
		}

		/// <summary>
		/// Manual copy constructor
		/// </summary>
		/// <param name="originalBlock">Block to be copied</param>
		/// <remarks>Used by DeepCopy and DuplicateBlock</remarks>
		public MathBlock(BlockBase originalBlock) : base(originalBlock)
		{
			// CommonCtor runs first, so Type and a new MathExpression are in place before
			// StringToExpression is called; the copy is then flagged as changed.
			CommonCtor();
			StringToExpression();
			_ChangesMade = true;
		}

		/// <summary>
		/// Used to handle index offsetting in block.
		/// </summary>
		/// <param name="dioo">Data item offset object.</param>
		public override void OffsetDataItems(DataItemOffsetObject dioo)
		{
			// After the operands are shifted, the expression is serialized again so ExpressionStr
			// matches the shifted items.
			Expression.OffsetDataItems(dioo);
			ExpressionStr = Expression.ExpressionToString();
		}

		/// <summary>
		/// Complete duplication of a block
		/// </summary>
		/// <returns>The new block</returns>
		public override BlockBase DeepCopy()
		{
			return new MathBlock(this);
		}

		/// <summary>
		/// Update the block's text based on the information in the block.
		/// </summary>
		public override void UpdateBlockText()
		{
			// The three lists are parallel: each slot below adds one entry to every list, so a
			// non-empty expression always yields five entries per list. For example, R1 + 5 = R2
			// gives operands [R1 tag, "+", "5", "=", R2 tag], operators all " ", and outside [R1
			// Logical_ID, "+", "5", "=", R2 Logical_ID].
			_InsideBlockOperandList.Clear();
			_InsideBlockOperatorList.Clear();
			_OutsideBlockDiList.Clear();

			// An empty expression leaves all three lists cleared, so the block shows no text.
			if (Expression.IsEmpty() == true)
				return;

			// Timer/counter and high-speed counter fields are matched through DiTypeWithTCField.
			// Any type not listed throws rather than leaving the lists uneven.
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
					_InsideBlockOperatorList.Add(" ");
					_InsideBlockOperandList.Add(Expression.FirstOperand.TagName);
					_OutsideBlockDiList.Add(Expression.FirstOperand.Logical_ID);
					break;
				case DITypes.DICONSTANT:
					// Date and time constants show localized text; other constants show their
					// formatted value, the same text inside and outside the block.
					if (Expression.FirstOperand.DiSubType == DISubTypes.Date
						|| Expression.FirstOperand.DiSubType == DISubTypes.Time)
					{
						string localizedDateTime = Expression.GetLocalizedDateTimeDisplayTextWithIgnores
							(Expression.FirstOperand);
						_InsideBlockOperandList.Add(localizedDateTime);
						_OutsideBlockDiList.Add(localizedDateTime);
					}
					else
					{
						_InsideBlockOperandList.Add(Expression.FirstOperand.FormattedValue);
						_OutsideBlockDiList.Add(Expression.FirstOperand.FormattedValue);
					}
					_InsideBlockOperatorList.Add(" ");
					break;
				case DITypes.DICURRENTDATE:
					_InsideBlockOperatorList.Add(" ");
					_InsideBlockOperandList.Add(FlowChart_Resources.BlockText_CurrentDate);
					// System date and time values have no Logical_ID, so the outside list gets the
					// localized prefix for their type instead.
					_OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[Expression.FirstOperand.DiType]);
					break;
				case DITypes.DICURRENTTIME:
					_InsideBlockOperatorList.Add(" ");
					_InsideBlockOperandList.Add(FlowChart_Resources.BlockText_CurrentTime);
					_OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[Expression.FirstOperand.DiType]);
					break;
				case DITypes.DICURRENTDOW:
					_InsideBlockOperatorList.Add(" ");
					_InsideBlockOperandList.Add(FlowChart_Resources.BlockText_CurrentDOW);
					_OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[Expression.FirstOperand.DiType]);
					break;
				case DITypes.DICURRENTDOM:
					_InsideBlockOperatorList.Add(" ");
					_InsideBlockOperandList.Add(FlowChart_Resources.BlockText_CurrentDOM);
					_OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[Expression.FirstOperand.DiType]);
					break;
				case DITypes.DICURRENTDOY:
					_InsideBlockOperatorList.Add(" ");
					_InsideBlockOperandList.Add(FlowChart_Resources.BlockText_CurrentDOY);
					_OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[Expression.FirstOperand.DiType]);
					break;
				default:
					throw new Exception("MathBlock.UpdateBlockText: Invalid First Operand DiType");
			}

			// Add operator
			_InsideBlockOperatorList.Add(" ");
			// The operator's display text goes into the operand list, not the operator list, so it
			// prints in line with the operands.
			_InsideBlockOperandList.Add(Expression.Operator.DisplayText);
			_OutsideBlockDiList.Add(Expression.Operator.DisplayText);

			// do second operand
			if (Expression.Operator.IsBinary)
			{
				// Accepts the same data item types as the first operand.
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
						_InsideBlockOperatorList.Add(" ");
						_InsideBlockOperandList.Add(Expression.SecondOperand.TagName);
						_OutsideBlockDiList.Add(Expression.SecondOperand.Logical_ID);
						break;
					case DITypes.DICONSTANT:
						if (Expression.SecondOperand.DiSubType == DISubTypes.Date
							|| Expression.SecondOperand.DiSubType == DISubTypes.Time)
						{
							string localizedDateTime = Expression.GetLocalizedDateTimeDisplayTextWithIgnores
								(Expression.SecondOperand);
							_InsideBlockOperandList.Add(localizedDateTime);
							_OutsideBlockDiList.Add(localizedDateTime);
						}
						else
						{
							_InsideBlockOperandList.Add(Expression.SecondOperand.FormattedValue);
							_OutsideBlockDiList.Add(Expression.SecondOperand.FormattedValue);
						}
						_InsideBlockOperatorList.Add(" ");
						break;
					case DITypes.DICURRENTDATE:
						_InsideBlockOperatorList.Add(" ");
						_InsideBlockOperandList.Add(FlowChart_Resources.BlockText_CurrentDate);
						_OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[Expression.SecondOperand.DiType]);
						break;
					case DITypes.DICURRENTTIME:
						_InsideBlockOperatorList.Add(" ");
						_InsideBlockOperandList.Add(FlowChart_Resources.BlockText_CurrentTime);
						_OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[Expression.SecondOperand.DiType]);
						break;
					case DITypes.DICURRENTDOW:
						_InsideBlockOperatorList.Add(" ");
						_InsideBlockOperandList.Add(FlowChart_Resources.BlockText_CurrentDOW);
						_OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[Expression.SecondOperand.DiType]);
						break;
					case DITypes.DICURRENTDOM:
						_InsideBlockOperatorList.Add(" ");
						_InsideBlockOperandList.Add(FlowChart_Resources.BlockText_CurrentDOM);
						_OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[Expression.SecondOperand.DiType]);
						break;
					case DITypes.DICURRENTDOY:
						_InsideBlockOperatorList.Add(" ");
						_InsideBlockOperandList.Add(FlowChart_Resources.BlockText_CurrentDOY);
						_OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[Expression.SecondOperand.DiType]);
						break;
					default:
						throw new Exception("MathBlock.UpdateBlockText: Invalid Result Operand DiType");
				}
			}
			else
			{
				// A unary operator still fills the second-operand slot with blanks, so later
				// entries keep the same index in all three lists.
				_InsideBlockOperandList.Add(" ");
				_InsideBlockOperatorList.Add(" ");
				_OutsideBlockDiList.Add(" ");
			}

			// do result for output block
			_InsideBlockOperandList.Add("=");
			// The "=" separator takes its own slot before the result.
			_InsideBlockOperatorList.Add(" ");
			_OutsideBlockDiList.Add("=");


			// The result must be a writable storage type; constants and current date or time
			// values fall to the default case and throw.
			switch (Expression.ResultDataItem.DiTypeWithTCField)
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
					_InsideBlockOperatorList.Add(" ");
					_InsideBlockOperandList.Add(Expression.ResultDataItem.TagName);
					_OutsideBlockDiList.Add(Expression.ResultDataItem.Logical_ID);
					break;
				default:
					throw new Exception("MathBlock.UpdateBlockText: Invalid Result Operand DiType");
			}
		}

		/// <summary>
		/// Update the block's records in the XReferences.
		/// </summary>
		public override void UpdateXRef()
		{
			// Removes this block's old entries first, so calling this again does not leave
			// duplicate references.
			FlowChart.Project.XRef.RemoveBlockXRefItems(this);

			if (Expression.IsEmpty() == true)
				return;

			DataItem di;

			// Only items that are not deleted and are real data items are recorded. The second
			// operand is checked whatever the operator's arity.
			if (!Expression.ResultDataItem.IsDeleted && Expression.ResultDataItem.IsRealDI())
			{
				di = GetDataItem(Expression.ResultDataItem);
				FlowChart.Project.XRef.AddBlockXRefItem(di, this, FlowChart.DAL_ID, FlowChart_Resources.XRef_MathResult);
			}

			if (!Expression.FirstOperand.IsDeleted && Expression.FirstOperand.IsRealDI())
			{
				di = GetDataItem(Expression.FirstOperand);
				FlowChart.Project.XRef.AddBlockXRefItem(di, this, FlowChart.DAL_ID, FlowChart_Resources.XRef_MathOperand);
			}

			if (!Expression.SecondOperand.IsDeleted && Expression.SecondOperand.IsRealDI())
			{
				di = GetDataItem(Expression.SecondOperand);
				FlowChart.Project.XRef.AddBlockXRefItem(di, this, FlowChart.DAL_ID, FlowChart_Resources.XRef_MathOperand);
			}
		}

		//========================================================================================================
		/// <summary>
		/// Used when loading or pasting blocks to add/link necessary data items to/from the project.
		/// </summary>
		/// <param name="sourceProject">Project to import from</param>
		/// <param name="importTagNames">True if names will be tag names</param>
		/// <param name="importMessages">Messages for errors and such</param>
		public override void ImportDataItems(IProject sourceProject, bool importTagNames, ErrorList importMessages)
		{
			// The result and first operand are always imported; the second only when the operator
			// is binary, since a unary expression does not use it.
			ImportDataItem(sourceProject, importTagNames, Expression.ResultDataItem, importMessages);
			ImportDataItem(sourceProject, importTagNames, Expression.FirstOperand, importMessages);

			if (Expression.Operator.IsBinary)
			{
				ImportDataItem(sourceProject, importTagNames, Expression.SecondOperand, importMessages);
			}

			// Importing may relink operands to project items, so the string is written again from
			// the updated expression.
			ExpressionStr = Expression.ExpressionToString();
		}
		#endregion
	}
}
