using System;
using System.Linq;

namespace NanoProject.Blocks
{
    public class WaitBlock : OneDestinationBlock
    {
        public WaitExpression Expression
        {
            get { return (WaitExpression)base.Expression; }
            set { base.Expression = value; }
        }

        private void CommonCtor()
        {
            Type = BlockTypes.Wait;
            Expression = new WaitExpression(this);
        }

        /// <summary>
        /// Constructor used while creating a new block. 
        /// </summary>
        /// <param name="flowchart">The flowchart this block belongs to.</param>
        public WaitBlock(FlowChart flowchart)
            : base(flowchart)
        {
            CommonCtor();
            // A new block starts as a zero-second wait, which the display shows as a one-scan
            // wait.
            ExpressionStr = "Wait(Sec:0.000)";
            UpdateBlockText();
        }

        /// <summary>
        /// Constructor when running a BlockConverter.  The original block remains in its original state.  This block is a copy.
        /// </summary>
        /// <param name="originalBlock">The block we are converting from.</param>
        public WaitBlock(BlockBase originalBlock) : base(originalBlock) 
        {
            CommonCtor();
            // The copied expression string is parsed into this block's own expression object, so
            // the two blocks do not share it.
            StringToExpression();
            // Marked as changed so the converted block is treated as needing to be saved.
            _ChangesMade = true;
        }

        public override BlockBase DeepCopy()
        {
            return new WaitBlock(this);
        }

        /// <summary>
        /// Refreshes the block's display texts (the strings that appear over the block on the display).
        /// </summary>
        public override void UpdateBlockText()
        {
            _InsideBlockOperandList.Clear();
            _InsideBlockOperatorList.Clear();
            _OutsideBlockDiList.Clear();

            if (Expression.IsEmpty())
                return;

            // The operator text is added only for a non-empty expression, so an empty block shows
            // no text at all.
            _InsideBlockOperatorList.Add(Resources.FlowChart_Resources.BlockDisplay_Wait);

            if (Expression.IsWaitTimeZero())
            {
                // The wait block has a wait time of zero.  The wait block should execuite for one scan and 
                // move onto the next block
                _InsideBlockOperandList.Add(Resources.FlowChart_Resources.BlockDisplay_WaitOneScan);
            }
            else
            {
                // Constant wait times are labelled by subtype; a subtype not listed in the switch
                // adds no operand text.
                if (Expression.WaitTimeOperand.DiType != DITypes.DIREGISTER)
                {
                    switch (Expression.WaitTimeOperand.DiSubType)
                    {
                        case DISubTypes.Integer:
                            _InsideBlockOperandList.Add(string.Format("{0} {1}", Expression.WaitTimeOperand.FormattedValue, Resources.FlowChart_Resources.BlockDisplay_WaitMilliseconds));
                            break;

                        case DISubTypes.MSec:
                            // Only an exact "1.000" takes the singular unit text; "1.0" or "1"
                            // would still get the plural.
                            if (Expression.WaitTimeOperand.Value == "1.000")
                                _InsideBlockOperandList.Add(string.Format("{0} {1}", Expression.WaitTimeOperand.FormattedValue, Resources.FlowChart_Resources.BlockDisplay_WaitSecond));
                            else
                                _InsideBlockOperandList.Add(string.Format("{0} {1}", Expression.WaitTimeOperand.FormattedValue, Resources.FlowChart_Resources.BlockDisplay_WaitSeconds));
                            break;

                        case DISubTypes.HrsMinSec: 
                            _InsideBlockOperandList.Add(string.Format("{0} {1}", Expression.WaitTimeOperand.FormattedValue, Resources.FlowChart_Resources.BlockDisplay_WaitHMS));
                            break;
                        
                    }
                }
                else
                {
                    // A register wait time shows its tag name inside the block and lists the
                    // register outside it, since the time is only known at run time.
                    _InsideBlockOperandList.Add(Expression.WaitTimeOperand.TagName);
                    _OutsideBlockDiList.Add(Expression.WaitTimeOperand.Logical_ID);
                }
            }
        }

        /// <summary>
        /// Refreshes the block's cross reference records for all data items in the wait expression.
        /// </summary>
        public override void UpdateXRef()
        {
            //Go ahead and delete all references that this block has.
            FlowChart.Project.XRef.RemoveBlockXRefItems(this.FlowChart, this);

            // References are removed before this check, so an emptied expression ends with no
            // cross references.
            if (Expression.IsEmpty())
                return;

            // Only a register wait time is cross referenced
            if ((!Expression.WaitTimeOperand.IsDeleted) && (Expression.WaitTimeOperand.DiType == DITypes.DIREGISTER))
            {
                // Deleted registers are skipped so no reference is made to an item that is gone.
                DataItem stringDataItem = GetDataItem(Expression.WaitTimeOperand);
                this.FlowChart.Project.XRef.AddBlockXRefItem(stringDataItem, this, FlowChart.DAL_ID, Resources.FlowChart_Resources.XRef_Wait);
            }
        }

        public override void OffsetDataItems(DataItemOffsetObject dioo)
        {
            Expression.OffsetDataItems(dioo);
            // The string form is rebuilt after offsetting so ExpressionStr stays in step with the
            // moved data items.
            ExpressionStr = Expression.ExpressionToString();
        }

        /// <summary>
        /// When importing a CCD project into a Solis project, data items cannot be directly shared.  They must be copied to this project.  This
        /// method helps facilitate the transfer and automatic updating of the block's expressions.
        /// It will copy all data items in the expression that belong to another project to this Solis project
        /// </summary>
        /// <param name="sourceProject">The project this expression 'belongs' to.</param>
        /// <param name="importTagNames">When true, the original tag names will be used if they don't exist in the current project.  When false
        /// a new tag name will be generated based on the block index.</param>
        /// <param name="importMessages">Any errors encountered will be added to the list</param>
        public override void ImportDataItems(IProject sourceProject, bool importTagNames, Utilities.ErrorList importMessages)
        {
            // Only a register operand refers to a data item, so constant wait times have nothing
            // to import.
            if (Expression.WaitTimeOperand.DiType == DITypes.DIREGISTER)
                ImportDataItem(sourceProject, importTagNames, Expression.WaitTimeOperand, importMessages);

            // Rebuilt so the stored string names the imported data item.
            ExpressionStr = Expression.ExpressionToString();
        }

    }       //end class WaitBlock
}
