using System;
using System.Xml.Serialization;
using NanoProject.Resources;
using Utilities;

namespace NanoProject.Blocks
{
    /// <summary>
    /// Message Blocks are a type of Coil Block that displays a message on the target
    /// </summary>
    public class MessageBlock : CoilBlock
    {
        #region Properties

        /// <summary>
        /// Hides the base Expression with a typed view. The cast assumes the base holds a
        /// MessageExpression, which CommonCtor sets, and throws InvalidCastException if another
        /// expression type is assigned.
        /// </summary>
        public new MessageExpression Expression
        {
            get
            {
                return (MessageExpression)base.Expression;
            }
            set
            {
                base.Expression = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Common constructor logic
        /// </summary>
        private void CommonCtor()
        {
            Type = BlockTypes.Message;
            Expression = new MessageExpression(this);
        }

        /// <summary>
        /// Creates a new message block
        /// </summary>
        /// <param name="flowchart">flowchart this message block is on</param>
        public MessageBlock(FlowChart flowchart)
            : base(flowchart)
        {
            CommonCtor();
        }

        /// <summary>
        /// Creates a new message Block from an imported DAL
        /// </summary>
        /// <param name="originalBlock"></param>
        public MessageBlock(BlockBase originalBlock)
            : base(originalBlock)
        {
            // Order matters here. CommonCtor replaces the expression with a new one, so
            // StringToExpression must run after it. A block built from another block starts out
            // marked as changed.
            CommonCtor();
            StringToExpression();
            _ChangesMade = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Makes a copy of this Message Block
        /// </summary>
        /// <returns>a copy of original Message Expression</returns>
        public override BlockBase DeepCopy()
        {
            // The copy goes through the copy constructor, so it gets its own MessageExpression and
            // does not share this block's.
            return new MessageBlock(this);
        }

        /// <summary>
        /// Updates the text that displays on the screen when the project is analyzed
        /// </summary>
        public override void UpdateBlockText()
        {
            // The lists are cleared first so that an empty expression leaves no stale text on the
            // block.
            _InsideBlockOperandList.Clear();
            _InsideBlockOperatorList.Clear();
            _OutsideBlockDiList.Clear();

            if (Expression.IsEmpty())
            {
                return;
            }

            // Operators and operands are added in pairs so the two lists stay the same length. The
            // first pair is the label and the logical index, the second a space and the tag name.
            _InsideBlockOperatorList.Add(FlowChart_Resources.BlockDisplay_DisplayMessage);
            _InsideBlockOperandList.Add(Expression.Operand.LogicalIndex.ToString());
            _InsideBlockOperatorList.Add(" ");
            _InsideBlockOperandList.Add(Expression.Operand.TagName);

            _OutsideBlockDiList.Add(Expression.Operand.LogicalID);

            return;
        }

        /// <summary>
        /// Updates the Cross Reference object for all Data Items being used in this block
        /// </summary>
        public override void UpdateXRef()
        {
            // Old entries are removed before the empty check, so emptying the expression also
            // drops its cross-reference entries.
            FlowChart.Project.XRef.RemoveBlockXRefItems(FlowChart, this);

            if (Expression.IsEmpty())
            {
                return;
            }

            if (!Expression.Operand.IsDeleted)
            {
                DataItem di;
                di = GetDataItem(Expression.Operand);
                FlowChart.Project.XRef.AddBlockXRefItem(di, this, FlowChart.DAL_ID, FlowChart_Resources.BlockDisplay_DisplayMessage);
            }
        }

        /// <summary>
        /// Used to move the Data Items in a Block in order to accommodate system expansion.
        /// </summary>
        public override void OffsetDataItems(DataItemOffsetObject dioo)
        {
            Expression.OffsetDataItems(dioo);
            // Rewrites the stored string so it matches the moved data items.
            ExpressionStr = Expression.ExpressionToString();
        }

        /// <summary>
        /// Message blocks import no Data Items
        /// </summary>
        public override void ImportDataItems(IProject sourceProject, bool importTagNames, ErrorList importMessage)
        {
        }

        #endregion
    }
}
