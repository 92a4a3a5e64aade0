/*
 * Represents one term of a decision's condition list: a data item operand, a test condition on it,
 * and an optional And/Or joining it to the next term. The Condition and Operator setters keep a
 * text token in step with each enum, TryConditionParse and ParseOperatorToken turn tokens back
 * into enums, and ConditionDisplayText and OperatorDisplayText pick localized texts instead.
 * IsValid reports problems into the shared ErrorList and clears a trailing operator, so callers
 * must tell it whether the item is last. ToString builds the compact one-line form from the
 * operand's LogicalID and the two tokens.
 */
using System;
using NanoProject.Resources;

namespace NanoProject.Blocks
{
    public class DecisionItem
    {
        /// <summary>
        /// ON has an empty token, so a plain test is written as the operand alone, and an empty
        /// token parses back to ON.
        /// </summary>
        private const string TOKEN_ON = "";
        private const string TOKEN_OFF = "not";
        private const string TOKEN_RISING = "rising";
        private const string TOKEN_FALING = "falling";

        private const string TOKEN_AND = "and";
        private const string TOKEN_OR = "or";

        private BlockBase _Block;
        private Utilities.ErrorList _Errors;

        /// <summary>
        /// Created in the constructor from the block's project; the Operand setter can replace it.
        /// </summary>
        private ExpressionOperand _Operand;

        public ExpressionOperand Operand
        {
            get { return _Operand; }
            set { _Operand = value; }
        }

        public TestCondition Condition
        {
            get { return _Condition; }
            // Each Enable variant shares its token with the matching plain condition; for example,
            // EnableRISING and RISING both give "rising", so the token alone cannot tell them
            // apart. An undefined value throws before either field changes.
            set
            {
                switch (value)
                {
                    case TestCondition.None:
                        _ConditionToken = string.Empty;
                        break;
                    case TestCondition.ON:
                    case TestCondition.EnableON:
                        _ConditionToken = string.Empty;
                        break;
                    case TestCondition.OFF:
                    case TestCondition.EnableOFF:
                        _ConditionToken = TOKEN_OFF;
                        break;
                    case TestCondition.RISING:
                    case TestCondition.EnableRISING:
                        _ConditionToken = TOKEN_RISING;
                        break;
                    case TestCondition.FALLING:
                    case TestCondition.EnableFALLING:
                        _ConditionToken = TOKEN_FALING;
                        break;
                    default:
                    throw new Exception("Internal Error - Decision Test Condition set to invalid OpTypes.");
                }
                _Condition = value;
            }
        }
        private TestCondition _Condition;

        public string ConditionToken
        {
            get { return _ConditionToken; }
        }
        private string _ConditionToken;

        /// <summary>
        /// IsEnableCondition picks out the four Enable variants, and IsTransitionCondition picks
        /// out the rising and falling ones of both kinds. ConditionDisplayText gives the Enable
        /// variants text only for DITMRCNTR and DIHSC operands.
        /// </summary>
        public enum TestCondition
        {
            None = 0,
            ON,
            OFF,
            RISING,
            FALLING,
            EnableON,
            EnableOFF,
            EnableRISING,
            EnableFALLING,
        }

        public OpTypes Operator
        {
            get 
            {
                return _Operator;
            }
            // Follows the same pattern as Condition: the token follows the enum, None gives an
            // empty token, and an undefined value throws.
            set
            {
                switch (value)
                {
                    case OpTypes.None:
                        _OperatorToken = string.Empty;
                        break;
                    case OpTypes.And:
                        _OperatorToken = TOKEN_AND;
                        break;
                    case OpTypes.Or:
                        _OperatorToken = TOKEN_OR;
                        break;
                    default:
                    throw new Exception("Internal Error - Decision Operator set to invalid OpTypes.");
                }
                _Operator = value; 
            }
        }
        private OpTypes _Operator;
        
        public string OperatorToken
        {
            get { return _OperatorToken; }
        }
        private string _OperatorToken;

        public enum OpTypes
        {
            None = 0,
            And,
            Or,
        }

        /// <summary>
        /// Starts with a new operand built from the block's project, with both Condition and
        /// Operator at None.
        /// </summary>
        public DecisionItem(BlockBase block, Utilities.ErrorList errors)
        {
            _Block = block;
            _Errors = errors;
            _Operand = new ExpressionOperand(block.FlowChart.Project, _Errors);
            _Condition = TestCondition.None;
            _Operator = OpTypes.None;
        }

        public override string ToString()
        {
            // An operand whose DiType is DINULL marks an unused term and prints as a placeholder.
            if (_Operand.DiType == DITypes.DINULL)
            {
                return "-empty-";
            }
            else
            {
                if (_Operator == OpTypes.None)
                {
                    // Indexes of 32768 or more are shown as deleted with that offset removed; for
                    // example, a LogicalIndex of 32773 prints as item 5 after the
                    // DIPrefixLocalized prefix for its type.
                    if (_Operand.LogicalIndex >= 32768)
                        return string.Format("**Deleted** {0}-{1} {2}", DataItem.DIPrefixLocalized[_Operand.DiType], _Operand.LogicalIndex - 32768, _Condition);
                    return string.Format("{0} {1}", _Operand.LogicalID, _ConditionToken);
                }
                else
                {
                    // Same as the branch above, with the operator token appended after a comma; a
                    // normal item reads like "<id> rising, and".
                    if (_Operand.LogicalIndex >= 32768)
                        return string.Format("**Deleted** {0}-{1} {2}, {3}", DataItem.DIPrefixLocalized[_Operand.DiType], _Operand.LogicalIndex - 32768, _Condition, _OperatorToken);
                    return string.Format("{0} {1}, {2}", _Operand.LogicalID, _ConditionToken, _OperatorToken);
                }
            }
        }

        /// <summary>
        /// Adds one message per problem, each formatted with itemNumber, and returns true only if
        /// this call added none. Terms whose operand is DINULL are skipped entirely. On the last
        /// term, a leftover And/Or is cleared through the Operator setter so its token resets too;
        /// with three terms, only the first two must carry an operator.
        /// </summary>
        public bool IsValid(bool lastItem, int itemNumber)
        {
            //Check its valid
            int initialErrorCount = _Errors.Count;
            if (Operand.DiType != DITypes.DINULL)
            {
                if (!_Operand.IsValid())
                    _Errors.Add(string.Format(FlowChart_Resources.BlockErrorDecision_InvalidOperand, itemNumber));
                if (_Condition == TestCondition.None)
                    _Errors.Add(string.Format(FlowChart_Resources.BlockErrorDecision_MissingCondition, itemNumber));
                if (!lastItem)
                {
                    if (_Operator == OpTypes.None)
                        _Errors.Add(string.Format(FlowChart_Resources.BlockErrorDecision_MissingOperator, itemNumber));
                }
                else
                {
                    // Remove a stray operator
                    if (_Operator != OpTypes.None)
                        Operator = OpTypes.None;
                }
            }
            // Compares error counts rather than checking the list, so errors left in the shared
            // list by earlier items do not make this item invalid.
            return (_Errors.Count == initialErrorCount);
        }
 
        /// <summary>
        /// True for the rising and falling conditions, plain or Enable; ON, OFF, their Enable forms
        /// and None return false.
        /// </summary>
        public bool IsTransitionCondition()
        {
            switch (_Condition)
            {
                case TestCondition.EnableFALLING:
                case TestCondition.EnableRISING:
                case TestCondition.RISING:
                case TestCondition.FALLING:
                    return true;
                default:
                    return false;
            }
        }
      
        /// <summary>
        /// True only for the four Enable variants, whatever their edge or level.
        /// </summary>
        public bool IsEnableCondition()
        {
            switch (_Condition)
            {
                case TestCondition.EnableON:
                case TestCondition.EnableOFF:
                case TestCondition.EnableRISING:
                case TestCondition.EnableFALLING:
                    return true;
                default:
                    return false;
            }
        }
       
        /// <summary>
        /// Reads a condition token of the kind written by the Condition setter, and empty text
        /// gives ON. Only the four plain conditions can come back, because the Enable variants
        /// share tokens with them. Unknown text returns false and leaves Condition as it was.
        /// </summary>
        public bool TryConditionParse(string token)
        {
            if (token.Length == 0)
            {
                Condition = TestCondition.ON;
                return true;
            }
            switch (token)
            {
                case TOKEN_OFF:
                    Condition = TestCondition.OFF;
                    return true;
                case TOKEN_RISING:
                    Condition = TestCondition.RISING;
                    return true;
                case TOKEN_FALING:
                    Condition = TestCondition.FALLING;
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike TryConditionParse, this throws on unknown text and does not accept an empty
        /// token, so call it only when an operator token is present.
        /// </summary>
        public void ParseOperatorToken(string token)
        {
            switch (token)
            {
                case TOKEN_AND:
                    Operator = OpTypes.And;
                    break;
                case TOKEN_OR:
                    Operator = OpTypes.Or;
                    break;
                default:
                    throw new System.Exception("DecisionItem.ParseOperatorToken: Invalid Decision Item Operator!");
            }
        }

        public string ConditionDisplayText
        {
            get
            {
                // Chooses text by operand type first, then by condition within that type.
                switch (_Operand.DiType)
                {
                    // For these operand types only the four plain conditions have text; the Enable
                    // variants and None give an empty string.
                    case DITypes.DIINPUT:
                    case DITypes.DIOUTPUT:
                    case DITypes.DIFLAG:
                    case DITypes.DIFKEY:
       
                        switch (_Condition)
                        {
                            case TestCondition.ON:
                                return FlowChart_Resources.BlockText_ON;
                            case TestCondition.OFF:
                                return FlowChart_Resources.BlockText_OFF;
                            case TestCondition.RISING:
                                return FlowChart_Resources.BlockText_OnRising;
                            case TestCondition.FALLING:
                                return FlowChart_Resources.BlockText_OnFalling;
                            default:
                                return string.Empty;
                        }
                    // Plain conditions use the Done texts and Enable variants use the Running
                    // texts. The rising and falling Done texts get a "\aR" or "\aF" suffix that
                    // the other texts do not.
                    case DITypes.DITMRCNTR:
                        switch (_Condition)
                        {
                            case TestCondition.ON:
                                return FlowChart_Resources.BlockText_Done;
                            case TestCondition.OFF:
                                return FlowChart_Resources.BlockText_DoneNot;
                            case TestCondition.RISING:
                                return FlowChart_Resources.BlockText_DoneRising + "\aR";
                            case TestCondition.FALLING:
                                return FlowChart_Resources.BlockText_DoneFalling + "\aF";
                            case TestCondition.EnableON:
                                return FlowChart_Resources.BlockText_Running;
                            case TestCondition.EnableOFF:
                                return FlowChart_Resources.BlockText_RunningNot;
                            case TestCondition.EnableRISING:
                                return FlowChart_Resources.BlockText_RunningRising;
                            case TestCondition.EnableFALLING:
                                return FlowChart_Resources.BlockText_RunningFalling;
                            default:
                                return string.Empty;
                        }
                    // Uses the same Done texts and suffixes as DITMRCNTR, but the Enable variants
                    // use the Enabled texts.
                    case DITypes.DIHSC:
                        switch (_Condition)
                        {
                            case TestCondition.ON:
                                return FlowChart_Resources.BlockText_Done;
                            case TestCondition.OFF:
                                return FlowChart_Resources.BlockText_DoneNot;
                            case TestCondition.RISING:
                                return FlowChart_Resources.BlockText_DoneRising + "\aR";
                            case TestCondition.FALLING:
                                return FlowChart_Resources.BlockText_DoneFalling + "\aF";
                            case TestCondition.EnableON:
                                return FlowChart_Resources.BlockText_Enabled;
                            case TestCondition.EnableOFF:
                                return FlowChart_Resources.BlockText_EnabledNot;
                            case TestCondition.EnableRISING:
                                return FlowChart_Resources.BlockText_EnabledRising;
                            case TestCondition.EnableFALLING:
                                return FlowChart_Resources.BlockText_EnabledFalling;
                            default:
                                return string.Empty;
                        }
                    // Any other operand type, DINULL included, has no condition text.
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// None gives an empty string, so a term with no operator shows no joining word.
        /// </summary>
        public string OperatorDisplayText
        {
            get
            {
                if (_Operator == OpTypes.And)
                    return FlowChart_Resources.BlockText_AND;
                if (_Operator == OpTypes.Or)
                    return FlowChart_Resources.BlockText_OR;
                return string.Empty;
            }
        }

        /// <summary>
        /// Passes the offset to the operand, which holds this item's only data item reference.
        /// </summary>
        public void OffsetDataItem(DataItemOffsetObject dioo)
        {
            _Operand.OffsetDataItem(dioo);
        }
    }
}
