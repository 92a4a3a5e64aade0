using System;
using NanoProject;
using NanoProject.Resources;
using Utilities;

namespace NanoProject.Blocks
{
	/// <summary>
	/// A Control Block.
	/// </summary>
	public class ControlBlock:CoilBlock
	{
		#region Properties
		/// <summary>
		/// Get and set the control function.
		/// </summary>
		public new ControlExpression Expression
		{
			// The cast holds because CommonCtor always sets a ControlExpression.
			get { return (ControlExpression)base.Expression; }
			set { base.Expression = value; }
		}

		#endregion

		#region Functions

		private void CommonCtor()
		{
			Type = BlockTypes.Control;
			Expression = new ControlExpression(this);
		}

		/// <summary>
		/// Coil Block Constructor.
		/// </summary>
		/// <param name="flowchart">The flow chart to which the block belongs.</param>
		public ControlBlock(FlowChart flowchart):base(flowchart)
		{
			CommonCtor();
		}

		/// <summary>
		/// Manual copy constructor
		/// </summary>
		/// <param name="originalBlock">Block to be copied</param>
		/// <remarks>Used by DeepCopy and DuplicateBlock</remarks>
		public ControlBlock(BlockBase originalBlock) : base(originalBlock)
		{
			// Same order as MathBlock: StringToExpression must follow CommonCtor, which replaces
			// Expression.
			CommonCtor();
			StringToExpression();
			_ChangesMade = true;
		}

		/// <summary>
		/// Complete duplication of a block
		/// </summary>
		/// <returns>The new block</returns>
		public override BlockBase DeepCopy()
		{
			return new ControlBlock(this);
		}

		/// <summary>Update the block's text based on the information in the block.</summary>
		public override void UpdateBlockText()
		{
			// Cleared first so repeated calls don't accumulate entries.
			_InsideBlockOperandList.Clear();
			_InsideBlockOperatorList.Clear();
			_OutsideBlockDiList.Clear();

			if (Expression.IsEmpty() == true)
				return;

			foreach (ControlItem item in Expression.ControlItems)
			{
				// This returns rather than skips. Items after the first one with no type are not
				// displayed, while earlier ones stay.
				if (item.Operand.DiType == DITypes.DINULL)
					return;

				// DOW flowcharts show every action text. Elsewhere TurnOn and TurnOff get an empty
				// operator entry, keeping the lists the same length.
				if (_Flowchart.Type == ChartTypes.Flowchart)
					_InsideBlockOperatorList.Add(item.ActionDisplayText);
				else if (item.Action == ControlItem.ActionTypes.TurnOn || item.Action == ControlItem.ActionTypes.TurnOff)
					_InsideBlockOperatorList.Add(string.Empty);
				else
					_InsideBlockOperatorList.Add(item.ActionDisplayText);
				_InsideBlockOperandList.Add(item.Operand.TagName);
				_OutsideBlockDiList.Add(item.Operand.Logical_ID);
			}
		}

		/// <summary>
		/// Update the block's records in the XReferences.
		/// </summary>
		public override void UpdateXRef()
		{
			FlowChart.Project.XRef.RemoveBlockXRefItems(this.FlowChart, this);

			if (Expression.IsEmpty() == true)
				return;

			foreach (ControlItem item in Expression.ControlItems)
			{
				// Unlike UpdateBlockText, an item with no type is skipped here and later items
				// still get entries.
				if (!item.Operand.IsDeleted && item.Operand.DiType != DITypes.DINULL)
				{
					DataItem di = GetDataItem(item.Operand);
					FlowChart.Project.XRef.AddBlockXRefItem(di, this, FlowChart.DAL_ID,
						string.Format(FlowChart_Resources.XRef_ControlAction, item.ActionDisplayText));
				}
			}
		}

		/// <summary>
		/// Used to handle index offsetting in block.
		/// </summary>
		/// <param name="dioo">Data item offset object.</param>
		public override void OffsetDataItems(DataItemOffsetObject dioo)
		{
			Expression.OffsetDataItems(dioo);
			ExpressionStr = Expression.ExpressionToString();
		}

		/// <summary>
		/// Used when loading or pasting blocks to add/link necessary data items to/from the project.
		/// </summary>
		/// <param name="sourceProject">Project to import from</param>
		/// <param name="importTagNames">True if names will be tag names</param>
		/// <param name="importMessage">Messages for errors and such</param>
		public override void ImportDataItems(IProject sourceProject, bool importTagNames, ErrorList importMessage)
		{
			// Every control item is imported, including ones with no type.
			foreach (ControlItem item in Expression.ControlItems)
			{
				ImportDataItem(sourceProject, importTagNames, item.Operand, importMessage);
			}
			// Rebuilt so ExpressionStr matches the operands after import.
			ExpressionStr = Expression.ExpressionToString();
		}
		#endregion
	}
}
