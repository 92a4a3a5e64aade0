using System;
using NanoProject.Resources;

namespace NanoProject.Blocks
{
   /// <summary>
   /// Move block: copies the value of one data item, constant, or current date/time field into a
   /// destination data item.
   /// </summary>
   public class MoveBlock : CoilBlock
   {
      #region Properties

      // This is just here to avoid casting when we need to get to the expression
      public MoveExpression Expression
      {
         get { return (MoveExpression)base.Expression; }
         set { base.Expression = value; }
      }

      #endregion

      #region Constructors

      /// <summary>
      /// Shared by both constructors so the block type and a fresh MoveExpression are set before
      /// any expression text is parsed.
      /// </summary>
      private void CommonCtor()
      {
         this.Type = BlockTypes.Move;
         this.Expression = new MoveExpression(this);
      }

      public MoveBlock(FlowChart flowchart)
         : base(flowchart)
      {
         CommonCtor();
      }

      // This is used when we start editing a block
      public MoveBlock(BlockBase originalBlock)
         : base(originalBlock)
      {
         // CommonCtor must run before StringToExpression, since parsing fills the MoveExpression
         // it creates.
         CommonCtor();
         StringToExpression();
         // A block opened for editing starts out marked as changed.
         _ChangesMade = true;
      }
      #endregion

      public override BlockBase DeepCopy()
      {
         return new MoveBlock(this);
      }


      /// <summary>
      /// Rebuilds the three display lists; each is cleared first, so an empty expression leaves the
      /// block showing nothing.
      /// </summary>
      public override void UpdateBlockText()
      {
         // We only make changes to this list when the expression changes.
         _InsideBlockOperandList.Clear();
         _InsideBlockOperatorList.Clear();
         _OutsideBlockDiList.Clear();

         // Don't do anything if the expression is empty.
         if (this.Expression.IsEmpty())
         {
            return;
         }

         // Right hand side of Move
         _InsideBlockOperatorList.Add(FlowChart_Resources.BlockDisplay_Move);

         // The source operand picks both its inside text and its outside entry. Date and time
         // sources have no tag, so a fixed caption and the localized type prefix stand in. Any
         // source type not listed adds nothing, leaving one fewer operand than operators.
         switch (this.Expression.OperandFrom.DiType)
         {
            case DITypes.DIAIN:
            case DITypes.DIAOUT:
            case DITypes.DIHSC:
            case DITypes.DIREGISTER:
            case DITypes.DITMRCNTR:
            case DITypes.DIMESSAGE:
               _InsideBlockOperandList.Add(this.Expression.OperandFrom.TagName);
               _OutsideBlockDiList.Add(this.Expression.OperandFrom.Logical_ID);
               break;

            case DITypes.DICURRENTDATE:
               _InsideBlockOperandList.Add(FlowChart_Resources.BlockText_CurrentDate);
               _OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[this.Expression.OperandFrom.DiType]);
               break;

            case DITypes.DICURRENTTIME:
               _InsideBlockOperandList.Add(FlowChart_Resources.BlockText_CurrentTime);
               _OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[this.Expression.OperandFrom.DiType]);
               break;

            case DITypes.DICURRENTDOW:
               _InsideBlockOperandList.Add(FlowChart_Resources.BlockText_CurrentDOW);
               _OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[this.Expression.OperandFrom.DiType]);
               break;

            case DITypes.DICURRENTDOM:
               _InsideBlockOperandList.Add(FlowChart_Resources.BlockText_CurrentDOM);
               _OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[this.Expression.OperandFrom.DiType]);
               break;

            case DITypes.DICURRENTDOY:
               _InsideBlockOperandList.Add(FlowChart_Resources.BlockText_CurrentDOY);
               _OutsideBlockDiList.Add(DataItem.DIPrefixLocalized[this.Expression.OperandFrom.DiType]);
               break;

            // A constant shows its formatted value on both lists because it has no tag or logical
            // ID.
            case DITypes.DICONSTANT:
               _InsideBlockOperandList.Add(this.Expression.OperandFrom.FormattedValue);
               _OutsideBlockDiList.Add(this.Expression.OperandFrom.FormattedValue);
               break;
         }

         // Left hand side of Move

         _InsideBlockOperatorList.Add(FlowChart_Resources.BlockDisplay_MoveTo);
         // The destination is always added last, so the destination operand follows the MoveTo
         // operator.
         _InsideBlockOperandList.Add(this.Expression.OperandTo.TagName);
         _OutsideBlockDiList.Add(this.Expression.OperandTo.Logical_ID);
      }


      /// <summary>
      /// Old rows for this block are always removed, even when the expression is empty, so stale
      /// references never survive an edit.
      /// </summary>
      public override void UpdateXRef()
      {
         // Remove all of the items with this Block ID
         this.FlowChart.Project.XRef.RemoveBlockXRefItems(this.FlowChart, this);

         // Don't do anything if the expression is empty.
         if (this.Expression.IsEmpty())
         {
            return;
         }

         // Only add di's that are actually in the DAL
         DataItem di;

         // The left and right sides can't be deleted, but the may not be in the DAL 
         // depending on where we are in the command chain.
         if (!this.Expression.OperandFrom.IsDeleted
             && this.Expression.OperandFrom.IsRealDI())
         {
            // A constant or date/time source fails IsRealDI and is kept out of the cross
            // reference.
            di = this.GetDataItem(Expression.OperandFrom);

            this.FlowChart.Project.XRef.AddBlockXRefItem(di,
                                                        this,
                                                        this.FlowChart.DAL_ID,
                                                        FlowChart_Resources.XRef_MoveFrom);
         }

         // The destination is not checked with IsRealDI; only deletion skips it.
         if (!this.Expression.OperandTo.IsDeleted)
         {
            di = this.GetDataItem(Expression.OperandTo);

            this.FlowChart.Project.XRef.AddBlockXRefItem(di,
                                                        this,
                                                        this.FlowChart.DAL_ID,
                                                        FlowChart_Resources.XRef_MoveTo);
         }
      }

      public override void OffsetDataItems(DataItemOffsetObject dioo)
      {
         // The expression text is rebuilt after offsetting so ExpressionStr matches the shifted
         // operands.
         this.Expression.OffsetDataItems(dioo);

         // Reconstruct the expression.
         this.ExpressionStr = this.Expression.ExpressionToString();
      }

      public override void ImportDataItems(IProject sourceProject, bool importTagNames, Utilities.ErrorList importMessages)
      {
         this.ImportDataItem(sourceProject, importTagNames, this.Expression.OperandFrom, importMessages);
         // Both operands are imported before the text is rebuilt.
         this.ImportDataItem(sourceProject, importTagNames, this.Expression.OperandTo, importMessages);

         // Reconstruct the expression.
         this.ExpressionStr = this.Expression.ExpressionToString();
      }
   }
}
