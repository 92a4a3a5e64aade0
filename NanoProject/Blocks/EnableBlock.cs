using System;
using System.Text;
using NanoProject.Resources;

namespace NanoProject.Blocks
{
   /// <summary>
   /// Enable block: its decision expression gates a flowchart. It accepts no incoming connections.
   /// </summary>
   public class EnableBlock : OneDestinationBlock
   {
      #region Properties

      /// <summary>
      /// This is just here to avoid casting when we need to get to the expression
      /// </summary>
      public DecisionExpression Expression
      {
         get { return (DecisionExpression)base.Expression; }
         set { base.Expression = value; }
      }

      #endregion

      #region Constructors

      /// <summary>
      /// This is used to construct new enable blocks.  
      /// </summary>
      private void CommonCtor()
      {
         // Incoming connections are turned off here so that both constructors apply the rule.
         this.Type = BlockTypes.Enable;
         this.Expression = new DecisionExpression(this);

         // We don't want incoming Connections to this block 
         this.IncomingConnectionsAllowed = false;
      }

      public EnableBlock(FlowChart flowchart)
         : base(flowchart)
      {
         CommonCtor();
      }

      // This constructor is used to start editing a block
      public EnableBlock(BlockBase originalBlock)
         : base(originalBlock)
      {
         CommonCtor();
         // CommonCtor must come first so StringToExpression has an expression to fill.
         StringToExpression();
         _ChangesMade = true;
      }

      #endregion

      public override BlockBase DeepCopy()
      {
         return new EnableBlock(this);
      }


      /// <summary>
      /// Set up the list of data items that are *not* the first item in the 
      /// decision expression.
      /// The first item is displayed using the render "icon" for the block.
      /// </summary>
      public override void UpdateBlockText()
      {
         // This does no work if the expression is empty, so we don't
         // need to check for that separately.
         _InsideBlockOperandList.Clear();
         _InsideBlockOperatorList.Clear();
         _OutsideBlockDiList.Clear();

         // We put an empty string here because we don't include the first operand
         // in the display of the block.
         _InsideBlockOperandList.Add(string.Empty);

         // An unused first item means the block shows only PowerOn; otherwise it shows PowerOnAnd
         // followed by the conditions.
         if (Expression.DecisionItems[0].Operand.DiType == DITypes.DINULL)
         {
            _InsideBlockOperatorList.Add(FlowChart_Resources.BlockDisplay_PowerOn);
         }
         else
         {
            _InsideBlockOperatorList.Add(FlowChart_Resources.BlockDisplay_PowerOnAnd);
         }

         // Items are handled in order until the first DINOTUSED, so anything after a gap is never
         // shown.
         for (int index = 0; index < Expression.DecisionItems.Length; index++)
         {
            // Each used item adds two operands and two operators, keeping both inside lists the
            // same length. Example: two used items give 5 operands and 5 operators.
            DecisionItem item = Expression.DecisionItems[index];

            if (item.Operand.DiType == DITypes.DINULL)
            {
               break;
            }

            // In NanoLC all data items are on the left hand side of the contact
            _InsideBlockOperandList.Add(item.Operand.TagName);

            // Rather than put the whole condition in one spot, we split it up between
            // the inside and outside operands/operators.  We start by putting an 
            // empty string where the < or > is.  The user doesn't see this empty string
            // but the XRef does.  For that we need it to be here.
            _InsideBlockOperatorList.Add(string.Empty);

            // Compose the whole condition and a string builder.  This is for the 
            // cross reference list
            StringBuilder sb = new StringBuilder(item.ConditionDisplayText);

            // Put if into the two outside display lists
            _OutsideBlockDiList.Add(item.Operand.Logical_ID + " " + sb.ToString());

            // The joining operator is added only when a next item exists and is used. This keeps
            // any trailing AND/OR off the last condition.
            if (index < Expression.DecisionItems.Length - 1
                && Expression.DecisionItems[index + 1].Operand.DiType != DITypes.DINULL)
            {
               _OutsideBlockDiList.Add(item.OperatorDisplayText);
               sb.Append(" ");
               sb.Append(item.OperatorDisplayText);
            }

            // Fill in the empty space for the < or > 
            _InsideBlockOperandList.Add(string.Empty);
            // The condition goes after the item's blank operand, together with its joining
            // operator.
            _InsideBlockOperatorList.Add(sb.ToString());
         }
      }

      public override void UpdateXRef()
      {
         // Remove all of the items with this Block ID
         this.FlowChart.Project.XRef.RemoveBlockXRefItems(this.FlowChart, this);

         // Don't do anything if the expression is empty.
         if (this.Expression.IsEmpty())
         {
            return;
         }

         // Only add di's that are actually in the DB
         DataItem di;

         // Every slot is checked, not only those before the first gap, so the cross reference can
         // list items the display skips.
         foreach (DecisionItem item in this.Expression.DecisionItems)
         {
            // Check to see if there is actually a DI in this expression item
            if (!item.Operand.IsDeleted
                && item.Operand.DiType != DITypes.DINULL)
            {
               di = this.GetDataItem(item.Operand);

               this.FlowChart.Project.XRef.AddBlockXRefItem(di,
                                                            this,
                                                            this.FlowChart.DAL_ID,
                                                            String.Format(FlowChart_Resources.XRef_DecisionAction,
                                                                           item.ConditionDisplayText));
            }
         }
      }

      public override void OffsetDataItems(DataItemOffsetObject dioo)
      {
         this.Expression.OffsetDataItems(dioo);

         // Reconstruct the expression.
         this.ExpressionStr = this.Expression.ExpressionToString();
      }

      public override void ImportDataItems(IProject sourceProject, bool importTagNames, Utilities.ErrorList importMessage)
      {
         // Unused slots are passed to ImportDataItem as well.
         foreach (DecisionItem item in this.Expression.DecisionItems)
         {
            this.ImportDataItem(sourceProject, importTagNames, item.Operand, importMessage);
         }

         // Reconstruct the expression.
         this.ExpressionStr = this.Expression.ExpressionToString();
      }
   }
}
