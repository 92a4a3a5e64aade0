using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;
using NanoProject.Resources;
using NanoProject.Rules;
using Utilities;

namespace NanoProject.Blocks
{
    /// <summary>
    /// Summary description for CompareExpression.
    /// </summary>
    public class CompareExpression : ExpressionBase
    {
        #region static members
        private const string COMPARE_EXPRESSION_TOKEN = "=";
        #endregion static members
        #region private members
        private ExpressionOperand _FirstOperand;
        private CompareOperator _Operator;
        private ExpressionOperand _SecondOperand;
        #endregion private members

        public ExpressionOperand FirstOperand
        {
            [DebuggerStepThrough]
            get { return _FirstOperand; }
        }

        public CompareOperator Operator
        {
            [DebuggerStepThrough]
            get { return _Operator; }
        }

        public ExpressionOperand SecondOperand
        {
            get { return _SecondOperand; }
        }

        /// <summary>
        /// All three parts share the block's error list, so errors from operand and operator checks
        /// are collected in one place.
        /// </summary>
        public CompareExpression( BlockBase block )
          : base( block )
        {
            _FirstOperand = new ExpressionOperand( block.FlowChart.Project, _Errors );
            _Operator = new CompareOperator( _Errors );
            _SecondOperand = new ExpressionOperand( block.FlowChart.Project, _Errors );
        }

        /// <summary>
        /// Clears all internal members of this Expression
        /// </summary>
        public override void Clear()
        {
            _FirstOperand.Clear();
            _SecondOperand.Clear();
            _Operator.Clear();
        }


        /// <summary>
        /// Parse a string into this Compare Expression
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public override bool ParseStringIntoExpression(string str)
        {
            // Clearing first means that an early return leaves the expression empty rather than
            // holding values from an earlier parse.
            Clear();
            str = str.Trim();

            // A blank string counts as a successful parse and leaves the expression empty.
            if (str.Length == 0) { return true; }

            int index = 0;
            string token;

            //Find the = sign
            token = GetToken(str, ref index);
            // Text has to start with "=", as ExpressionToString writes it, for example "= A > B";
            // anything else is rejected and leaves the expression cleared.
            if (token != COMPARE_EXPRESSION_TOKEN) { return false; }

            //Get the first operand
            token = GetToken(str, ref index);
            _FirstOperand.ParseToken(token);

            //get the comparison operator
            token = GetToken(str, ref index);
            this._Operator.ParseToken(token);

            //Get the second operand                        
            if (this._Operator.Type != CompareOperator.OpTypes.IsEven)
            {
                token = GetToken(str, ref index);
                this._SecondOperand.ParseToken(token);
            }

            return true;
        }


        /// <summary>
        /// Get the expression represented by this CompareExpression.
        /// </summary>
        /// <returns></returns>
        public override string ExpressionToString()
        {
            if (IsEmpty()) { return string.Empty; }

            string operand1 = _FirstOperand.GetToken(),
                   operand2 = (this._Operator.Type == CompareOperator.OpTypes.IsEven) ? "0" : _SecondOperand.GetToken();

            return string.Format("{0} {1} {2} {3}", COMPARE_EXPRESSION_TOKEN, operand1, _Operator.Token, operand2);
        }

        /// <summary>
        /// Just like IsValid(), but now includes check for Operand Type's matching
        /// </summary>
        /// <returns></returns>
        public bool IsValidEx(ComparisonRules rules)
        {
            bool value = true;

            // IsValid runs first and records its own errors; the type-matching rules are checked
            // only once every part is set.
            if (!IsValid()) { value = false; }
            else if (!rules.IsExpressionValid(this))
            {
                value = false;
                _Errors.Add(FlowChart_Resources.BlockErrorCompare_OperandMismatch);
            }

            return value;
        }

        /// <summary>
        /// Check if this expression is valid
        /// </summary>
        /// <remarks Valid means that all elements are set in this Expression.</remarks>
        /// <returns></returns>
        public override bool IsValid()
        {
            // Validity is measured by how many errors this call adds, because the list is shared
            // and may already hold entries from other checks.
            int numErrors = _Errors.Count;

            if (IsEmpty())
            {
                _Errors.Add(FlowChart_Resources.BlockErrorCompare_EmptyExpression);
            }
            else
            {
                //Check that first operand is set
                if (!FirstOperand.IsValid())
                {
                    _Errors.Add(string.Format(FlowChart_Resources.BlockErrorCompare_NoOperandType, FlowChart_Resources.BlockTextCompare_FirstOperand));
                }

                //check that there's an operator
                if (!Operator.IsValid())
                {
                    _Errors.Add(FlowChart_Resources.BlockErrorCompare_MissingCompareOperator);
                }

                //if the operator is binary, check that second operand is set
                if (Operator.IsBinary && !SecondOperand.IsValid())
                {
                    _Errors.Add(string.Format(FlowChart_Resources.BlockErrorCompare_NoOperandType, FlowChart_Resources.BlockTextCompare_SecondOperand));
                }

            }//else: is not empty


            return (_Errors.Count == numErrors);
        }

        /// <summary>
        /// Check if this Expression has NO TYPES set
        /// </summary>
        /// <returns></returns>
        public override bool IsEmpty()
        {
            bool compareOperatorIsUnset = Operator.Type == CompareOperator.OpTypes.None;
            bool firstOperandIsUnset   = (FirstOperand.DiType == DITypes.DINULL);
            bool secondOperandIsUnset  = (SecondOperand.DiType == DITypes.DINULL);

            // Empty means that all three parts are unset; a partly filled expression is not empty,
            // and IsValid reports each missing part of it.
            return firstOperandIsUnset && compareOperatorIsUnset && secondOperandIsUnset;
        }

        #region DateTime Support functions
        public string GetLocalizedDateTimeDisplayTextWithIgnores(ExpressionOperand operand)
        {
            System.Text.StringBuilder str = new System.Text.StringBuilder(20);

            string separator = System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat.DateSeparator;
            // Lowering the pattern lets 'm' find the month, which is upper case in .NET short date
            // patterns such as "M/d/yyyy".
            string dateFormat = System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern.ToLower();
            DateTime dt = operand.GetDateTimeValue();

            //If this is a date or datetime, then stick the day, month, year in the proper order
            if (operand.DiSubType == DISubTypes.Date)
            {
                // Day and month are not zero-padded, but ignored ones show as "??" and an ignored
                // year as "????"; for example 5 March 2024 with the year ignored in a "d/M/yyyy"
                // culture reads "5/3/????".
                string M, D, Y;

                //show '?'s for ignored values
                M = (operand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Month)) ? "??" : dt.Month.ToString();
                D = (operand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Day)) ? "??" : dt.Day.ToString();
                Y = (operand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Year)) ? "????" : dt.Year.ToString();

                //Create a dictionary of D,M,Y keys, and position keys (dfd,dmm,dyy)
                SortedList<int, char> pos = new SortedList<int, char>();

                // Only the first index of each letter is used, and the sorted list puts the three
                // letters in date-pattern order; a pattern lacking one of them gives a duplicate
                // -1 key, which Add rejects.
                pos.Add(dateFormat.IndexOf('d'), 'd');
                pos.Add(dateFormat.IndexOf('m'), 'm');
                pos.Add(dateFormat.IndexOf('y'), 'y');

                for (int i = 0; i < 3; i++)
                {
                    switch (pos.Values[i])
                    {
                        case 'd': str.Append(D); break;
                        case 'y': str.Append(Y); break;
                        case 'm': str.Append(M); break;
                    }

                    if (i < 2) { str.Append(separator); }
                }


            }//if (operand.DiSubType == DISubTypes.Date)

            // Time parts are always written as two digits, hour:minute:second, regardless of
            // culture; an operand with any other subtype produces an empty string.
            if (operand.DiSubType == DISubTypes.Time)
            {
                if (operand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Hour)) { str.Append("??"); }
                else { str.Append(dt.Hour.ToString("d2")); }
                str.Append(':');

                if (operand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Minute)) { str.Append("??"); }
                else { str.Append(dt.Minute.ToString("d2")); }

                str.Append(':');

                if (operand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Second)) { str.Append("??"); }
                else { str.Append(dt.Second.ToString("d2")); }
            }

            return str.ToString();

        }//string GetLocalizedDateTimeDisplayTextWithIgnores(operand)
        #endregion

        #region IOffsetDataItem Members
        /// <summary>
        /// Only the operands refer to data items, so the operator needs no offset.
        /// </summary>
        public override void OffsetDataItems(DataItemOffsetObject dioo)
        {
            _FirstOperand.OffsetDataItem(dioo);
            _SecondOperand.OffsetDataItem(dioo);
        }
        #endregion


        #region IDisposable Members
        public override void Dispose()
        {            
            base.Dispose();
        }
        #endregion

    }//class CompareExpression
}
