using System;
using System.Text;
using System.Xml.Serialization;
using NanoProject.Resources;
using Utilities;

namespace NanoProject.Blocks
{
    /// <summary>
    /// Decision Blocks are a type of Contact Blocks that use DII, TMR, CNTR, and Bit Mem in an expression to evaluate true or false
    /// </summary>
    public class DecisionBlock : ContactBlock
    {
        #region public properties

        /// <summary>
        /// Expression distinguisher for DecisionBlock backing for base class _Expression
        /// </summary>
        public new DecisionExpression Expression
        {
            get
            {
                // The cast assumes the base holds a DecisionExpression, which CommonCtor sets.
                return (DecisionExpression)base.Expression;
            }
            set
            {
                base.Expression = value;
            }
        }

        #endregion

        #region constructors

        /// <summary>
        /// Common constructor logic
        /// </summary>
        private void CommonCtor()
        {
            Type = BlockTypes.Decision;
            Expression = new DecisionExpression(this);
        }

        /// <summary>
        /// Creates a new Decision Block
        /// </summary>
        /// <param name="flowchart">Flowchart that this block is on</param>
        public DecisionBlock(FlowChart flowchart)
            : base(flowchart)
        {
            CommonCtor();
        }

        /// <summary>
        /// Loads a decision block from the project file
        /// </summary>
        /// <param name="originalBlock">Decision Block from the project</param>
        public DecisionBlock(BlockBase originalBlock)
            : base(originalBlock)
        {
            // CommonCtor replaces the expression, so StringToExpression must come after it.
            CommonCtor();

            StringToExpression();
            _ChangesMade = true;
        }

        #endregion

        #region methods

        /// <summary>
        /// Makes a copy of this decision block
        /// </summary>
        /// <returns>a copy of original decision Expression</returns>
        public override BlockBase DeepCopy()
        {
            return new DecisionBlock(this);
        }

        /// <summary>
        /// Updates the block text for the logic block after the project evaluates itself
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

            for (int i = 0; i < Expression.DecisionItems.Length; i++)
            {
                DecisionItem di = Expression.DecisionItems[i];

                // Stops at the first Unknown operand, so items after it are never shown. Entries
                // already added for earlier items remain.
                if (di.Operand.DiType == DITypes.DINULL)
                    return;

                // Each item adds two operand/operator pairs: the tag name with an empty operator,
                // then an empty operand with the condition text. This keeps both lists the same
                // length.
                _InsideBlockOperandList.Add(di.Operand.TagName);
                _InsideBlockOperatorList.Add(String.Empty);

                StringBuilder outsideBlockString = new StringBuilder(di.ConditionDisplayText);

                // Added before the operator is appended, so this entry holds only the logical ID
                // and the condition. The operator goes in as a separate entry.
                _OutsideBlockDiList.Add(di.Operand.Logical_ID + " " + outsideBlockString.ToString());

                // The operator is joined only when a known item follows, because the loop stops at
                // an Unknown one. This avoids a dangling operator at the end.
                if ((i < Expression.DecisionItems.Length - 1) && (Expression.DecisionItems[i + 1].Operand.DiType != DITypes.DINULL))
                {
                    // The last item in the Items array does NOT have an operator
                    _OutsideBlockDiList.Add(di.OperatorDisplayText);
                    outsideBlockString.Append(" ");
                    outsideBlockString.Append(di.OperatorDisplayText);
                }

                _InsideBlockOperandList.Add(String.Empty);
                // Flowchart-type charts always show the condition text inside the block. Other
                // chart types show it only for timer/counter items or for conditions other than ON
                // and OFF.
                if (_Flowchart.Type == ChartTypes.Flowchart)
                {
                    _InsideBlockOperatorList.Add(outsideBlockString.ToString());
                }
                else
                {
                    if (di.Operand.DiType == DITypes.DITMRCNTR || (di.Condition != DecisionItem.TestCondition.ON && di.Condition != DecisionItem.TestCondition.OFF))
                    {
                        _InsideBlockOperatorList.Add(outsideBlockString.ToString());
                    }
                    else
                    {
                        _InsideBlockOperatorList.Add(String.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the Cross Reference object for all Data Items being used in this block
        /// </summary>
        public override void UpdateXRef()
        {
            FlowChart.Project.XRef.RemoveBlockXRefItems(FlowChart, this);

            if (Expression.IsEmpty())
            {
                return;
            }

            foreach (DecisionItem di in Expression.DecisionItems)
            {
                // Unlike UpdateBlockText, this skips Unknown or deleted items and carries on with
                // the rest.
                if (!di.Operand.IsDeleted && (di.Operand.DiType != DITypes.DINULL))
                {
                    DataItem diTrue;
                    diTrue = GetDataItem(di.Operand);
                    FlowChart.Project.XRef.AddBlockXRefItem(diTrue, this, FlowChart.DAL_ID, String.Format(FlowChart_Resources.XRef_DecisionAction, di.ConditionDisplayText));
                }
            }

            return;
        }

        /// <summary>
        /// Used to move the Data Items in a Block in order to accommodate system expansion.
        /// </summary>
        public override void OffsetDataItems(DataItemOffsetObject dioo)
        {
            Expression.OffsetDataItems(dioo);
            ExpressionStr = Expression.ExpressionToString();
        }

        /// <summary>
        /// Used to Import Datatems to replace DataItems that are not found in the Project Database
        /// </summary>
        public override void ImportDataItems(IProject sourceProject, bool importTagNames, ErrorList importMessage)
        {
            // Runs for every item, including Unknown ones. The stored string is then rebuilt from
            // the updated items.
            foreach (DecisionItem di in Expression.DecisionItems)
            {
                ImportDataItem(sourceProject, importTagNames, di.Operand, importMessage);
            }

            ExpressionStr = Expression.ExpressionToString();
        }

        #endregion
    }
}
