/*
 * Holds the operator of a math block as an OpTypes value kept next to its one-character expression
 * token ("~", "+", "-", "*", "/", "%") and a localized display string taken from a static table.
 * Text from an expression comes in through ParseToken, which maps it with ParseOperator and throws
 * on anything it does not know. Setting Type, or building with a type, derives the token from the
 * enum instead. ParseToToken and ParseOperator are inverse mappings, so a token written out from a
 * type parses back to the same type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using NanoProject.Resources;
using Utilities;

namespace NanoProject.Blocks
{
	/// <summary>
	/// Class for the mathematical operator in a MathBlock.
	/// </summary>
	public class MathOperator
	{
		#region public types
		/// <summary>
		/// Mathematical operators allowed in Math Blocks.		
		/// </summary>
		/// <remarks The MODULUS operator calculates the remainder of a/b.  For example, 7%3 is 1,
		///		and 32.5%3 is 2.5.</remarks>
		public enum OpTypes : int
		{
			None = 0,
			/// <summary>
			/// Negate is the only unary member: IsBinary is false for it alone. Its token "~"
			/// differs from Minus's "-" even though both show the same minus display text.
			/// </summary>
			Negate,
			Plus,
			Minus,
			Multiply,
			Divide,
			Modulus
		}
		#endregion public types
		#region static members
		/// <summary>
		/// Static dictionary containing the display text for each type of Math Operator.
		/// </summary>
		private static SortedList<MathOperator.OpTypes, string> _Display;
		#endregion static members
		#region private members
		private ErrorList _Errors;
		private OpTypes _Type;
		private string _Token;
		#endregion private members

        static MathOperator()
        {
            // Each OpTypes member gets one entry here, so DisplayText's lookup succeeds for every
            // value the Type setter accepts. None maps to an empty string.
            _Display = new SortedList<MathOperator.OpTypes, string>();
            _Display.Add(OpTypes.None, string.Empty);
            _Display.Add(OpTypes.Negate, FlowChart_Resources.BlockDisplay_MathMinus);
            _Display.Add(OpTypes.Plus, FlowChart_Resources.BlockDisplay_MathPlus);
            _Display.Add(OpTypes.Minus, FlowChart_Resources.BlockDisplay_MathMinus);
            _Display.Add(OpTypes.Multiply, FlowChart_Resources.BlockDisplay_MathMultiply);
            _Display.Add(OpTypes.Divide, FlowChart_Resources.BlockDisplay_MathDivide);
            _Display.Add(OpTypes.Modulus, FlowChart_Resources.BlockDisplay_MathModulus);
        }

        public MathOperator( ErrorList errors )
        {
            _Errors = errors;
            _Type = OpTypes.None;
            _Token = string.Empty;
        }

        public MathOperator.OpTypes Type
        {
            [DebuggerStepThrough]
            get { return _Type; }
            set
            {
                // An unknown value throws before _Type is assigned, so the operator keeps its
                // previous type and token.
                switch (value)
                {
                    case OpTypes.None: _Token = string.Empty; break;
                    case OpTypes.Negate: _Token = "~"; break;
                    case OpTypes.Plus: _Token = "+"; break;
                    case OpTypes.Minus: _Token = "-"; break;
                    case OpTypes.Multiply: _Token = "*"; break;
                    case OpTypes.Divide: _Token = "/"; break;
                    case OpTypes.Modulus: _Token = "%"; break;
                    default: throw new Exception("Internal Error - Math Operator set to invalid OpTypes.");
                }//switch(value)

                _Type = value;
            }
        }

        public string Token
        {
            [DebuggerStepThrough]
            get { return _Token; }
        }

        public MathOperator( ErrorList errors, OpTypes type )
        {
            _Errors = errors;
            _Type = type;
            // The token comes from ParseToToken, which returns an empty string for None and for
            // any value outside its cases, rather than throwing as the Type setter does.
            _Token = ParseToToken( type );
        }

        public void Clear()
        {
            _Type = OpTypes.None;
            _Token = string.Empty;
        }

        public static string ParseToToken(OpTypes opType)
        {
            string op = string.Empty;

            switch (opType)
            {
                case OpTypes.Negate: op = "~"; break;
                case OpTypes.Plus: op = "+"; break;
                case OpTypes.Minus: op = "-"; break;
                case OpTypes.Multiply: op = "*"; break;
                case OpTypes.Divide: op = "/"; break;
                case OpTypes.Modulus: op = "%"; break;
            }

            return op;
        }


        public static OpTypes ParseOperator(string operatorString)
        {
            OpTypes type = OpTypes.None;

            // Matching is exact. " +", "plus" or a null string fall through every case and give
            // None.
            switch (operatorString)
            {
                case "~": type = OpTypes.Negate; break;
                case "+": type = OpTypes.Plus; break;
                case "-": type = OpTypes.Minus; break;
                case "*": type = OpTypes.Multiply; break;
                case "/": type = OpTypes.Divide; break;
                case "%": type = OpTypes.Modulus; break;
            }

            return type;
        }


        /// <summary>
        /// Negate and None have no entry here and both return an empty string.
        /// </summary>
        public static string GetLocalizedName(OpTypes opType)
        {
            switch (opType)
            {
                case OpTypes.Plus: return FlowChart_Resources.BlockText_Plus;
                case OpTypes.Minus: return FlowChart_Resources.BlockText_Minus;
                case OpTypes.Multiply: return FlowChart_Resources.BlockText_Multiply;
                case OpTypes.Divide: return FlowChart_Resources.BlockText_Divide;
                case OpTypes.Modulus: return FlowChart_Resources.BlockText_Modulus;
                default: return string.Empty;
            }
        }

        public void ParseToken(string operatorString)
        {
            // _Type is overwritten before the check. After a bad token it is None while _Token
            // still holds the previous token, until the next successful parse or Clear.
            _Type = ParseOperator(operatorString);

            if (_Type == OpTypes.None)
            {
                throw new Exception("MathOperator.ParseToken: Invalid token in expression!");
            }
            _Token = operatorString;

            return;
        }

        public bool IsValid()
        {
            return !(_Type == OpTypes.None);
        }

        public bool IsBinary
        {
            // This is also true when the type is None, so an unset operator counts as binary.
            // CompareExpression-style callers that test IsBinary together with IsValid still catch
            // it through IsValid.
            [DebuggerStepThrough]
            get { return (_Type != OpTypes.Negate); }
        }

        public string DisplayText
        {
            [DebuggerStepThrough]
            get { return _Display[_Type]; }
        }

        public override string ToString()
        {
            return DisplayText;
        }
	}//class MathOperator
}
