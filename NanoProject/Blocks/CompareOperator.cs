/*
 * Holds one comparison operator for an expression and keeps its enum type and its text token in
 * step. The token can come from the Type setter, the typed constructor or ParseToken. The static
 * methods ParseToToken and ParseOperator convert between enum and token in each direction, so a
 * token written out reads back as the same type. Display and localized texts come from
 * FlowChart_Resources, and the display texts are cached once in a static table keyed by type.
 */
using System;
using System.Collections.Generic;
using Utilities;
using NanoProject.Resources;

namespace NanoProject.Blocks
{
    public class CompareOperator
    {
        /// <summary>
        /// None is the unset state: IsValid treats it as the only invalid type, and the parse
        /// helpers fall back to it for unrecognised input.
        /// </summary>
        public enum OpTypes
        {
            None = 0,
            Equal,
            Greater,
            Less,
            InStr,
            GreaterOrEqual,
            LessOrEqual,
            NotEqual,
            IsEven,
        }

        private ErrorList _Errors;

        /// <summary>
        /// The static constructor builds this once with an entry for every OpTypes value, so
        /// DisplayText can index it directly; None maps to an empty string.
        /// </summary>
        private static SortedList<OpTypes, string> _Display;
        static CompareOperator()
        {
            _Display = new SortedList<OpTypes, string>();
            _Display.Add(OpTypes.None, string.Empty);
            _Display.Add(OpTypes.Equal, FlowChart_Resources.BlockDisplay_CompareEqual);
            _Display.Add(OpTypes.Greater, FlowChart_Resources.BlockDisplay_CompareGreater);
            _Display.Add(OpTypes.Less, FlowChart_Resources.BlockDisplay_CompareLess);
            _Display.Add(OpTypes.InStr, FlowChart_Resources.BlockDisplay_CompareInStr);
            _Display.Add(OpTypes.GreaterOrEqual, FlowChart_Resources.BlockDisplay_CompareGreaterOrEqual);
            _Display.Add(OpTypes.LessOrEqual, FlowChart_Resources.BlockDisplay_CompareLessOrEqual);
            _Display.Add(OpTypes.NotEqual, FlowChart_Resources.BlockDisplay_CompareNotEqual);
            _Display.Add(OpTypes.IsEven, FlowChart_Resources.BlockDisplay_CompareIsEven);
        }

        public OpTypes Type
        {
            get { return _Type; }
            // Sets the token from the same mapping as ParseToToken before storing the type, so
            // Token and Type agree after every set. A value outside the enum throws before either
            // field changes.
            set 
            {
                switch (value)
                {
                    case OpTypes.None:
                        _Token = string.Empty;
                        break;
                    case OpTypes.Equal:
                        _Token = "=";
                        break;
                    case OpTypes.Greater:
                        _Token = ">";
                        break;
                    case OpTypes.Less:
                        _Token = "<";
                        break;
                    case OpTypes.InStr:
                        _Token = "InStr";
                        break;
                    case OpTypes.GreaterOrEqual:
                        _Token = ">=";
                        break;
                    case OpTypes.LessOrEqual:
                        _Token = "<=";
                        break;
                    case OpTypes.NotEqual:
                        _Token = "<>";
                        break;
                    case OpTypes.IsEven:
                        _Token = "IsEven";
                        break;
                    default:
                        throw new System.Exception("Internal Error - Compare Operator set to invalid OpTypes.");
                }
                _Type = value; 
            }
        }
        private OpTypes _Type;

        public string Token
        {
            get {return _Token; }
        }
        private string _Token;

        /// <summary>
        /// Starts unset, so IsValid is false and Token is empty until Type or ParseToken is used.
        /// </summary>
        public CompareOperator(ErrorList errors)
        {
            _Errors = errors;
            _Type = OpTypes.None;
            _Token = "";
        }

        public CompareOperator(ErrorList errors, OpTypes type)
        {
            _Errors = errors;
            _Type = type;
            // Derives the token from the static mapping so Token matches the given type; for
            // example, NotEqual gives "<>".
            _Token = ParseToToken(type);
        }

        /// <summary>
        /// Maps a type to its token text. None, and any value without a case, gives an empty string
        /// instead of throwing.
        /// </summary>
        public static string ParseToToken(OpTypes opType)
        {
            string opToken = string.Empty;
            switch (opType)
            {
                case OpTypes.Equal:
                    opToken = "=";
                    break;
                case OpTypes.Greater:
                    opToken = ">";
                    break;
                case OpTypes.Less:
                    opToken = "<";
                    break;
                case OpTypes.InStr:
                    opToken = "InStr";
                    break;
                case OpTypes.GreaterOrEqual:
                    opToken = ">=";
                    break;
                case OpTypes.LessOrEqual:
                    opToken = "<=";
                    break;
                case OpTypes.NotEqual:
                    opToken = "<>";
                    break;
                case OpTypes.IsEven:
                    opToken = "IsEven";
                    break;
                default:
                    break;
            }
            return opToken;
        }

        /// <summary>
        /// This is the inverse of ParseToToken. It needs an exact, case-sensitive match on the
        /// whole token, so "instr" or " =" give None, and a null string also falls to default and
        /// gives None. The two-character tokens are separate cases, so "&gt;=" gives
        /// GreaterOrEqual, not Greater.
        /// </summary>
        public static OpTypes ParseOperator(string operatorString)
        {
            OpTypes opType = OpTypes.None;
            switch (operatorString)
            {
                case "=":
                    opType = OpTypes.Equal;
                    break;
                case ">":
                    opType = OpTypes.Greater;
                    break;
                case "<":
                    opType = OpTypes.Less;
                    break;
                case "InStr":
                    opType = OpTypes.InStr;
                    break;
                case ">=":
                    opType = OpTypes.GreaterOrEqual;
                    break;
                case "<=":
                    opType = OpTypes.LessOrEqual;
                    break;
                case "<>":
                    opType = OpTypes.NotEqual;
                    break;
                case "IsEven":
                    opType = OpTypes.IsEven;
                    break;
                default:
                    break;
            }
            return opType;
        }

        public void Clear()
        {
            _Type = OpTypes.None;
            _Token = string.Empty;
        }

        /// <summary>
        /// Sets both fields from a token read from an expression, and unrecognised text raises an
        /// exception. The stored token is the input string itself, which for every accepted case
        /// equals what ParseToToken would produce.
        /// </summary>
        public void ParseToken(string operatorString)
        {
            _Type = CompareOperator.ParseOperator(operatorString);
            if (_Type == OpTypes.None)
            {
                throw new System.Exception("CompareOperator.ParseToken: Invalid token in expression!");
            }
            _Token = operatorString;
        }

        /// <summary>
        /// Returns the resource text for a type. Types without a case here, None among them, give
        /// an empty string.
        /// </summary>
        public static string GetLocalizedName(OpTypes opType)
        {
            switch (opType)
            {
                case OpTypes.Equal:
                    return FlowChart_Resources.BlockText_EqualTo;
                case OpTypes.Greater:
                    return FlowChart_Resources.BlockText_GreaterThan;
                case OpTypes.Less:
                    return FlowChart_Resources.BlockText_LessThan;
                case OpTypes.GreaterOrEqual:
                    return FlowChart_Resources.BlockText_GreaterOrEqual;
                case OpTypes.LessOrEqual:
                    return FlowChart_Resources.BlockText_LessOrEqual;
                case OpTypes.NotEqual:
                    return FlowChart_Resources.BlockText_NotEqual;
                case OpTypes.IsEven:
                    return FlowChart_Resources.BlockText_IsEven;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Only None counts as invalid, so any type set through Type, ParseToken or the typed
        /// constructor passes.
        /// </summary>
        public bool IsValid()
        {
            return (_Type != CompareOperator.OpTypes.None);
        }

        /// <summary>
        /// False only for IsEven; every other type, None included, reports true.
        /// </summary>
        public bool IsBinary
        {
            get { return (_Type != CompareOperator.OpTypes.IsEven); }
        }


        /// <summary>
        /// Looks up the cached display text. The static table holds every defined type, so this
        /// lookup finds any value set through Type or ParseToken.
        /// </summary>
        public string DisplayText
        {
            get { return _Display[_Type]; }
        }
    }

}
