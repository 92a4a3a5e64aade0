using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

using NanoProject.Blocks;

namespace NanoProject.Rules
{
    /// <summary>
    /// Class used to store and extract validity rules for the compare expression.
    /// </summary>
    public class ComparisonRules : ExpressionRules, IDisposable
    {
        DataTable _comparisons;

        #region Construction

        /// <summary>
        /// Constructs a new <see cref="ComparisonRules"/> object.
        /// </summary>
        public ComparisonRules()
        {
            // The rules are loaded once, up front, and every query in this class reads from these
            // in-memory tables.
            LoadTables();
        }

        #endregion Construction

        #region Helpers

        /// <summary>
        /// Method that loads the comparison rules from the resources and stores them into a DataTable.
        /// </summary>
        protected override void LoadTables()
        {
            // The base tables load first because the helpers that come from ExpressionRules, such
            // as GetOperandMathType and ConstructDITypeDataTable, use them.
            base.LoadTables();

            _comparisons = new DataTable("Comparisons");
            // The schema must be read before the data so that ReadXml fills typed columns.
            // Otherwise the columns would be inferred as strings, and filters such as RValue=TRUE
            // depend on the typed columns.
            using (StringReader sr = new StringReader(NanoProject.Resources.Resources.ComparisonsSchema))
                _comparisons.ReadXmlSchema(sr);

            using (StringReader sr = new StringReader(NanoProject.Resources.Resources.Comparisons))
                _comparisons.ReadXml(sr);
        }

        /// <summary>
        /// Method that builds a comma separated, quoted set of the distinct values of a field
        /// in the rows matching the filter.
        /// </summary>
        /// <param name="filter">The filter used to select the rows.</param>
        /// <param name="sort">The sort order of the selected rows.</param>
        /// <param name="fieldName">The name of the field whose values are collected.</param>
        /// <returns>A string with the distinct quoted values separated by commas.</returns>
        string ConstructOpSetString(string filter, string sort, string fieldName)
        {
            DataRow[] rows = _comparisons.Select(filter, sort);
            HashSet<string> added = new HashSet<string>();
            StringBuilder set = new StringBuilder();

            foreach (DataRow row in rows)
            {
                string value = row[fieldName].ToString();
                // Only the first occurrence of each value is kept, so the output follows the order
                // given by sort. For example, rows A, B, A give 'A', 'B'.
                if (added.Contains(value))
                    continue;

                // A separator is added only between entries, so a single match gives 'A' with no
                // trailing comma, and no matches give an empty string.
                if (set.Length != 0)
                    set.Append(", ");

                set.Append("'");
                set.Append(value);
                set.Append("'");
                added.Add(value);
            }

            return set.ToString();
        }

        /// <summary>
        /// Method that constructs a <see cref="DataTable"/> with the distinct operators
        /// of the rows matching the filter.
        /// </summary>
        /// <param name="filter">The filter used to select the rows.</param>
        /// <returns>A <see cref="DataTable"/> with the valid operators.</returns>
        DataTable ConstructOperatorDataTable(string filter)
        {
            // Rows are ordered by ID so the operator list follows table order, and Index numbers
            // the distinct operators in sequence from 0.
            DataRow[] rows = _comparisons.Select(filter, "ID ASC");
            DataTable operators = new DataTable();
            operators.Columns.Add("Index", typeof(int));
            operators.Columns.Add("FormattedValue", typeof(CompareOperator.OpTypes));
            operators.Columns.Add("Display", typeof(string));

            HashSet<string> added = new HashSet<string>();
            int index = 0;

            foreach (DataRow row in rows)
            {
                string token = row["Operator"].ToString();
                // Several rule rows share an operator across different Op2 types, and each
                // operator should appear in the list only once.
                if (added.Contains(token))
                    continue;

                // The token is stored as its enum value along with a localized display name for
                // the editor's picker.
                CompareOperator.OpTypes opType = CompareOperator.ParseOperator(token);
                operators.Rows.Add(new object[] { index++, opType, CompareOperator.GetLocalizedName(opType) });
                added.Add(token);
            }

            return operators;
        }
        #endregion Helpers

        #region Operand Expression Validity


        /// <summary>
        /// Method that gets the level of validity for a <see cref="CompareExpression"/>.
        /// </summary>
        /// <param name="expression">The <see cref="CompareExpression"/> to analyze.</param>
        /// <returns>The level of validity of the <see cref="CompareExpression"/>.</returns>
        public ValidityLevel GetExpressionValidityLevel(CompareExpression expression)
        {
            // Levels are cumulative: None < FirstOperand < Operator < SecondOperand. Each early
            // return reports the last stage that passed.
            StringBuilder filter = new StringBuilder();
            if (expression.FirstOperand.DiType == DITypes.DINULL || expression.FirstOperand.DiSubType == DISubTypes.None)
                return ValidityLevel.None;

            // A real DI operand whose logical index is negative counts as unset, even when its
            // type and subtype are chosen.
            if (expression.FirstOperand.IsRealDI() && expression.FirstOperand.LogicalIndex < 0)
                return ValidityLevel.None;

            string op1Type = GetOperandMathType(expression.FirstOperand.DiTypeWithTCField, expression.FirstOperand.DiSubType);
            if (string.IsNullOrEmpty(op1Type))
                return ValidityLevel.None;

            // The filter grows step by step: first Op1, then Operator, then Op2. Each stage only
            // narrows the previous one, so the returned level is the furthest stage that still
            // matches at least one rule row.
            filter.Append(string.Format("Op1='{0}'", op1Type));
            DataRow[] validExpressions = _comparisons.Select(filter.ToString());
            if (validExpressions == null || validExpressions.Length <= 0)
                return ValidityLevel.None;

            // An operator that has no token stops the check here, so the first operand alone is
            // reported as valid.
            string op = CompareOperator.ParseToToken(expression.Operator.Type);
            if (string.IsNullOrEmpty(op))
                return ValidityLevel.FirstOperand;

            filter.Append(string.Format(" AND Operator='{0}'", op));
            validExpressions = _comparisons.Select(filter.ToString());

            if (validExpressions == null || validExpressions.Length <= 0)
                return ValidityLevel.FirstOperand;

            if (expression.SecondOperand.DiType == DITypes.DINULL || expression.SecondOperand.DiSubType == DISubTypes.None)
                return ValidityLevel.Operator;

            if (expression.SecondOperand.IsRealDI() && expression.SecondOperand.LogicalIndex < 0)
                return ValidityLevel.Operator;

            string op2Type = GetOperandMathType(expression.SecondOperand.DiTypeWithTCField, expression.SecondOperand.DiSubType);
            if (string.IsNullOrEmpty(op2Type))
                return ValidityLevel.Operator;

            // Two operands of the same DI type are rejected when that type has a pair exception,
            // so such a type can never be compared with itself even if the table would allow it.
            if(expression.FirstOperand.DiType == expression.SecondOperand.DiType && GetPairException(expression.FirstOperand.DiType) != null)
                return ValidityLevel.Operator;

            filter.Append(string.Format(" AND Op2='{0}'", op2Type));
            validExpressions = _comparisons.Select(filter.ToString());

            if (validExpressions == null || validExpressions.Length <= 0)
                return ValidityLevel.Operator;

            return ValidityLevel.SecondOperand;
        }

        /// <summary>
        /// Determines whether a <see cref="CompareExpression"/> is valid by searching the rules table
        /// using the operand types, subtypes and the corresponding operator.
        /// </summary>
        /// <param name="expression">The <see cref="CompareExpression"/> to analyze.</param>
        /// <returns><b>true</b> if the expression operands and operator are compatible, <b>false</b> otherwise.</returns>
        public bool IsExpressionValid(CompareExpression expression)
        {
            if (expression.FirstOperand.DiType == DITypes.DINULL || expression.FirstOperand.DiSubType == DISubTypes.None)
                return false;

            string op1Type = GetOperandMathType(expression.FirstOperand.DiTypeWithTCField, expression.FirstOperand.DiSubType);
            // This only tests for null, while GetExpressionValidityLevel also rejects an empty
            // math type. An empty string here is passed on into the filter.
            if (op1Type == null)
                return false;

            string op = CompareOperator.ParseToToken(expression.Operator.Type);

            DataRow[] rows = null;
            // Unary operators are matched on Op1 and Operator only. The second operand is then
            // ignored, so an empty or stale second operand does not affect the result.
            if (!expression.Operator.IsBinary)
            {
                string filter = string.Format("Op1='{0}' AND Operator='{1}'", op1Type, op);
                rows = _comparisons.Select(filter);
            }
            else
            {
                if (expression.SecondOperand.DiType == DITypes.DINULL || expression.SecondOperand.DiSubType == DISubTypes.None)
                    return false;

                // Same pair exception rule as in GetExpressionValidityLevel, applied before the
                // table lookup.
                if (expression.FirstOperand.DiType == expression.SecondOperand.DiType && GetPairException(expression.FirstOperand.DiType) != null)
                    return false;

                string op2Type = GetOperandMathType(expression.SecondOperand.DiTypeWithTCField, expression.SecondOperand.DiSubType);
                if (op2Type == null)
                    return false;

                string filter = string.Format("Op1='{0}' AND Operator='{1}' AND Op2='{2}'", op1Type, op, op2Type);
                rows = _comparisons.Select(filter);
            }

            return (rows != null && rows.Length > 0);
        }

        #endregion Operand Expression Validity

        #region Expression Editor Operand Helpers

        /// <summary>
        /// Method that constructs a <see cref="DataTable"/> with the first operand
        /// valid value types.
        /// </summary>
        /// <returns>A <see cref="DataTable"/> with the first operand valid value types.</returns>
        public DataTable GetOp1Types(IProject project)
        {
            return ConstructDITypeDataTable("RValue=TRUE", project);
        }

        /// <summary>
        /// Method that constructs a <see cref="DataTable"/> with the first operand expression
        /// valid value subtypes.
        /// </summary>
        /// <param name="expression">The <see cref="CompareExpression"/> used to extract validity rules.</param>
        /// <returns>A <see cref="DataTable"/> with the first operand valid value subtypes.</returns>
        public DataTable GetOp1SubTypes(CompareExpression expression)
        {
            // RValue=TRUE limits the choices to types that may be used as values. The type
            // includes its TC field, which matches how the rule rows key DIType.
            string filter = string.Format("DIType='{0}' AND RValue=TRUE", expression.FirstOperand.DiTypeWithTCField.ToString());
            return ConstructDISubTypeDataTable(filter);
        }

        /// <summary>
        /// Method that constructs a <see cref="List{T}"/> with the first operand expression
        /// valid value subtypes.
        /// </summary>
        /// <param name="expression">The <see cref="CompareExpression"/> used to extract validity rules.</param>
        /// <returns>A <see cref="List{T}"/> with the first operand valid value subtypes.</returns>
        public List<DISubTypes> GetOp1SubTypesAsList(CompareExpression expression)
        {
            // The intermediate table is disposed as soon as it has been converted to a list.
            using (DataTable opSubTypes = GetOp1SubTypes(expression))
                return ConvertSubTypeDataTableToList(opSubTypes);
        }

        /// <summary>
        /// Method that constructs a <see cref="DataTable"/> with the valid comparison operators.
        /// </summary>
        /// <param name="expression">The <see cref="CompareExpression"/> used to extract validity rules.</param>
        /// <returns>A <see cref="DataTable"/> with the valid comparison operators.</returns>
        public DataTable GetOperators(CompareExpression expression)
        {
            string op1 = GetOperandMathType(expression.FirstOperand.DiTypeWithTCField, expression.FirstOperand.DiSubType);
            // If op1 is null, the format yields Op1='' and the returned table is simply empty.
            string validOpsFilter = string.Format("Op1='{0}'", op1);

            return ConstructOperatorDataTable(validOpsFilter);
        }

        #endregion Expression Editor Operand Helpers

        #region Expression Editor Operator Helpers

        /// <summary>
        /// Method that determines the valid list of operand 2 types based on the operand 1 type
        /// and comparison operator.
        /// </summary>
        /// <param name="expression">The <see cref="CompareExpression"/> used to extract validity rules.</param>
        /// <returns>A string that represents the set of valid operand 2 types based on the operand 1 type
        ///          and comparison operator.</returns>
        string GetValidOp2CompareTypes(CompareExpression expression)
        {
            string op1 = GetOperandMathType(expression.FirstOperand.DiTypeWithTCField, expression.FirstOperand.DiSubType);
            string op = CompareOperator.ParseToToken(expression.Operator.Type);
            string filter = string.Format("Op1='{0}' AND Operator='{1}'", op1, op);

            // Op2 values are collected in ascending order and duplicates are dropped, since
            // several rule rows can share one Op2 for different cases.
            return ConstructOpSetString(filter, "Op2 ASC", "Op2");
        }

        /// <summary>
        /// Method that constructs a <see cref="DataTable"/> with the second operand
        /// valid value types.
        /// </summary>
        /// <param name="expression">The <see cref="CompareExpression"/> used to extract validity rules.</param>
        /// <param name="project">The project used to determine valid types based on object counts.</param>
        /// <returns>A <see cref="DataTable"/> with the second operand valid value types.</returns>
        public DataTable GetOp2Types(CompareExpression expression, IProject project)
        {
            string validOp2 = GetValidOp2CompareTypes(expression);
            string op2ExceptionType = GetPairException(expression.FirstOperand.DiType);

            // validOp2 is already a quoted, comma separated list, for example 'A', 'B', so it
            // drops straight into the IN clause. If no rows match, the list is empty and the
            // filter selects nothing.
            string filter = validOp2.Length != 0
                ? string.Format("DIMathType In ({0}) AND RValue=TRUE", validOp2)
                : "1=0";

            // When the first operand's type has a pair exception, that DI type is removed from the
            // second operand choices, in line with the validity checks above.
            if (op2ExceptionType != null)
                filter += string.Format(" AND NOT (DIType='{0}')", op2ExceptionType);

            return ConstructDITypeDataTable(filter, project);
        }

        /// <summary>
        /// Method that constructs a <see cref="DataTable"/> with the second operand expression
        /// valid value subtypes.
        /// </summary>
        /// <param name="expression">The <see cref="CompareExpression"/> used to extract validity rules.</param>
        /// <returns>A <see cref="DataTable"/> with the second operand valid value subtypes.</returns>
        public DataTable GetOp2SubTypes(CompareExpression expression)
        {
            string validOp2 = GetValidOp2CompareTypes(expression);
            string op2ExceptionType = GetPairException(expression.FirstOperand.DiType);

            string filter = validOp2.Length != 0
                ? string.Format("DIType='{0}' AND DIMathType In ({1}) AND RValue=TRUE",
                                            expression.SecondOperand.DiTypeWithTCField.ToString(), validOp2)
                : "1=0";

            if (op2ExceptionType != null)
                filter += string.Format(" AND NOT (DIType='{0}')", op2ExceptionType);

            return ConstructDISubTypeDataTable(filter);
        }

        /// <summary>
        /// Method that constructs a <see cref="List{T}"/> with the second operand expression
        /// valid value subtypes.
        /// </summary>
        /// <param name="expression">The <see cref="CompareExpression"/> used to extract validity rules.</param>
        /// <returns>A <see cref="List{T}"/> with the second operand valid value subtypes.</returns>
        public List<DISubTypes> GetOp2SubTypesAsList(CompareExpression expression)
        {
            using (DataTable op2SubTypes = GetOp2SubTypes(expression))
                return ConvertSubTypeDataTableToList(op2SubTypes);
        }

        #endregion Expression Editor Operator Helpers

        #region Dispose

        /// <summary>
        /// Performs cleanup on behalf of the instance.
        /// </summary>
        public override void Dispose()
        {
            // Base resources are released first. The field is then set to null so that a second
            // Dispose call does nothing.
            base.Dispose();

            if (_comparisons != null)
            {
                _comparisons.Dispose();
                _comparisons = null;
            }
        }

        #endregion Dispose

        #region Inner Classes

        /// <summary>
        /// Enumeration representing the validity of a <see cref="CompareExpression"/> object.
        /// </summary>
        public enum ValidityLevel
        {
            /// <summary>
            /// The <see cref="CompareExpression"/> is completely invalid.
            /// </summary>			
            None,

            /// <summary>
            /// The operand 1 is the only valid component of the <see cref="CompareExpression"/>.
            /// </summary>			
            FirstOperand,

            /// <summary>
            /// The operand 1 and the operator are valid but the operand 2 is invalid in the <see cref="CompareExpression"/>.
            /// </summary>			
            Operator,

            /// <summary>
            /// The <see cref="CompareExpression"/> is completely valid.
            /// </summary>			
            SecondOperand,
        }
        #endregion Inner Classes
    }
}
