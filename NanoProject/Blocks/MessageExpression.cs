using System;
using NanoProject.Resources;

namespace NanoProject.Blocks
{
    public class MessageExpression : ExpressionBase
    {
        private const string MESSAGE_EXPRESSION_TOKEN = "Message";

        #region Public Members/Properties

        private ExpressionOperand _Operand;
        public ExpressionOperand Operand
        {
            get { return _Operand; }
        }

        #endregion

        #region Constructors
        public MessageExpression(BlockBase block)
            : base(block)
        {
            _Operand = new ExpressionOperand(block.FlowChart.Project, _Errors);
        }
        #endregion

        #region Public Methods
        public override void Clear()
        {
            _Operand.DiType = DITypes.DIMESSAGE;
            _Operand.DiSubType = DISubTypes.None;
            _Operand.LogicalIndex = -1;
        }
        /// <summary>
        /// The format expected is "Message(MSG=11", with no closing parenthesis. Splitting on '('
        /// and '=' gives exactly three tokens: "Message", "MSG" and "11".
        /// </summary>
        public override bool ParseStringIntoExpression(string str)
        {
            this.Clear();

            // char array for splitting
            // string format will be:
            // Message(MSG=11
            char[] chArray = { '(', '=' };

            // trim the string
            str = str.Trim();

            // can't parse an empty string
            if (str.Length==0)
            {
                // now empty is OK
                return (true);
            }

            // verify that we have the correct number of tokens
            string[] Tokens = str.Split(chArray);
            if (Tokens.Length != 3)
            {
                return (false);
            }

            // verify that the first token is right
            if (Tokens[0] != MESSAGE_EXPRESSION_TOKEN)
            {
                return (false);
            }

            // verify that the at we have MSG?
            if (Tokens[1] != "MSG")
            {
                return (false);
            }

            // get the MSG number to use and verify it.
            int iMessage;
            // The number is parsed with invariant culture, so the result does not depend on the
            // machine locale. It can be negative; IsValid rejects that later.
            if (!Int32.TryParse(Tokens[2], System.Globalization.NumberStyles.Integer,
                                           System.Globalization.NumberFormatInfo.InvariantInfo, out iMessage))
            {
                return (false);
            }
            _Operand.LogicalIndex = iMessage;

            return (true);
        }

        public override string ExpressionToString()
        {
            return (string.Format("{0}(MSG={1}", MESSAGE_EXPRESSION_TOKEN, _Operand.LogicalIndex));
        }

        public override bool IsValid()
        {
            // Errors already in the list from earlier checks are not counted.
            int originalErrorCount = _Errors.Count;

            if (_Operand.LogicalIndex < 0)
            {
                _Errors.Add(FlowChart_Resources.BlockErrorDisplay_InvalidMessageNumber);
            }

            return (_Errors.Count == originalErrorCount);
        }
        public override bool IsEmpty()
        {
            // -1 is the value Clear sets, so it means no message has been chosen.
            return (_Operand.LogicalIndex == -1);
        }

        public override void OffsetDataItems(DataItemOffsetObject dioo)
        {
            _Operand.OffsetDataItem(dioo);
        }

        #endregion
    }
}
