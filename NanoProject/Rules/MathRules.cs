/*
 * Decides which math expressions are allowed by matching them against an operations table read
 * from embedded resources, where each row is one allowed combination of first operand math type,
 * operator, second operand math type and result math type. Validity checks and choice lists all
 * turn the expression's current operands and operator into DataTable.Select filters over that
 * table, mapping data item types to math types through helpers of the base class.
 * GetExpressionValidityLevel reports how many stages of an expression match, IsExpressionValid
 * needs the whole combination, and the Get methods list the types, subtypes and operators that can
 * fill the next stage. Static fields hold numeric and date limits.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO;
using NanoProject.Blocks;
using NanoProject.Resources;

namespace NanoProject.Rules
{
    public class MathRules : ExpressionRules, IDisposable
    {
        #region IDisposableMembers
        /// <summary>
        /// Disposes the base first, then the operations table; setting the field to null makes a
        /// second call skip the table.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (_operations != null)
            {
                _operations.Dispose();
                _operations = null;
            }
        }
        #endregion

        #region Constructors
        public MathRules()
        {
            // Every query method reads _operations, so the tables are filled here before the
            // instance can be used.
            LoadTables();
        }
        #endregion

        #region DataTables
        /// <summary>
        /// Each row is one allowed combination, with math type names in Op1, Op2 and Result, an
        /// operator token in Operator, and an ID column that orders the operator list.
        /// </summary>
        private DataTable _operations;
        #endregion

        #region DataTable Initialization
        protected override void LoadTables()
        {
            base.LoadTables();

            // -------------------------------------------------------------
            // Operations Table
            // -------------------------------------------------------------

            _operations = new DataTable("MathOperations");

            // The schema defines the columns that the data read next is loaded into, so it has to
            // be read first.
            using (StringReader schemaSource = new StringReader(Resources.Resources.MathOperationsSchema))
            {
                _operations.ReadXmlSchema(schemaSource);
            }

            using (StringReader source = new StringReader(Resources.Resources.MathOperations))
            {
                _operations.ReadXml(source);
            }
            
        }
        #endregion

        #region Extremes
		/// <summary>
		/// The lower bound is -Int32.MaxValue, that is -2147483647, one above Int32.MinValue, so
		/// the range is symmetric around zero.
		/// </summary>
		public static readonly Int64 MAX_INT		= Int32.MaxValue;
		public static readonly Int64 MIN_INT		= -Int32.MaxValue;

		public static readonly Int64 MAX_MSECS		= MAX_INT;
		public static readonly Int64 MIN_MSECS		= 0;
		/// <summary>
		/// 2147483647 ms divided by 1000.0 gives 2147483.647 seconds.
		/// </summary>
		public static readonly double MAX_F_SECS		= MAX_MSECS / 1000.0;
		public static readonly double MIN_F_SECS		= 0;
		/// <summary>
		/// 99 hours, 59 minutes and 59 seconds: 356400 + 3540 + 59 = 359999 seconds.
		/// </summary>
		public static readonly Int64 MAX_HMS		= (99 * 3600) + (59 * 60) + 59;
		public static readonly Int64 MIN_HMS		= 0;
		public static readonly Int64 MAX_COUNTER	= MAX_INT;
		public static readonly Int64 MIN_COUNTER	= 0;
		public static readonly Int64 MAX_AIN		= 10000;
		public static readonly Int64 MIN_AIN		= -10000;

		public static readonly DateTime MIN_DATE;
		public static readonly DateTime MAX_DATE;

		/// <summary>
		/// 60 * 60 * 24 = 86400 seconds.
		/// </summary>
		public static readonly Int64 SECS_PER_DAY = 60 * 60 * 24;

		public static readonly DateTime DAY_ONE;
		public static readonly int MAX_NUMBER_OF_DAYS;

        /// <summary>
        /// Runs once before the class is first used, so MIN_DATE and MAX_DATE follow the clock at
        /// that moment and stay fixed afterwards.
        /// </summary>
        static MathRules()
        {
            // Determine minimum date using beginning of millennium concept
            var timeNow = DateTime.Now;
            int beginningInt;
            // Integer division drops the last three digits: a current year of 2345 gives 2, so
            // MIN_DATE is January 1 of year 2000.
            beginningInt = timeNow.Year / 1000;
            MIN_DATE = new DateTime(beginningInt * 1000, 1, 1);
            // Find maximum date the same way, but.99 years later
            var timeLater = MIN_DATE.AddYears(100);
            // Adding 100 years and stepping back one day makes MAX_DATE the last day before the
            // next century begins; in the example, the day before January 1 of year 2100.
            MAX_DATE = timeLater.Subtract(new TimeSpan(1, 0, 0, 0));

            // Get the day that represents 0
            DAY_ONE = new DateTime(0);

            // Find the maximum number of days that can be subtracted from day 0;
            // that's as far back into the past as we can go with a DateTime.
            DateTime max = DateTime.MaxValue;
            // DAY_ONE is tick zero, the smallest DateTime, and TimeSpan.Days truncates, so this is
            // the count of whole days up to DateTime.MaxValue: 3652058.
            MAX_NUMBER_OF_DAYS = max.Subtract(DAY_ONE).Days;
        }
        #endregion

        #region Public Enumerations
        /// <summary>
        /// Stages in the order GetExpressionValidityLevel checks them; the value it returns is the
        /// last stage the expression fully passes.
        /// </summary>
        public enum ValidityLevel
        {
            None,
            FirstOperand,
            Operator,
            SecondOperand,
            Result
        };
        #endregion

        #region Protected Methods
        /// <summary>
        /// Current day-of-month and day-of-year types count in days whatever their subtype; for
        /// other types the subtype decides, and any subtype not listed gives None.
        /// </summary>
        protected IntegerUnits GetIntegerUnits(ExpressionOperand operand)
        {
            IntegerUnits units = IntegerUnits.None;
            switch (operand.DiTypeWithTCField)
            {
                case DITypes.DICURRENTDOM:
                case DITypes.DICURRENTDOY:
                    {
                        units = IntegerUnits.Day;
                        break;
                    }
                default:
                    {
                        switch (operand.DiSubType)
                        {
                            case DISubTypes.MSec:
                                {
                                    units = IntegerUnits.MSec;
                                    break;
                                }
                            case DISubTypes.HrsMinSec:
                            case DISubTypes.Time:
                                {
                                    units = IntegerUnits.Second;
                                    break;
                                }
                            case DISubTypes.Date:
                            case DISubTypes.DayOfWeek:
                                {
                                    units = IntegerUnits.Day;
                                    break;
                                }
                        }
                        break;
                    }
            }
            return (units);
        }

        /// <summary>
        /// Units are worked out only when the target operand's math type is INT; any other type
        /// gives None. The two operands' units are combined with Math.Max, so the enum's declared
        /// order decides which one wins, and multiply, divide or modulus applied to operands that
        /// have units turns the result into Scalar.
        /// </summary>
        public IntegerUnits GetIntegerUnits(MathExpression expression, ExpressionOperand targetOperand)
        {
            ExpressionOperand op1 = expression.FirstOperand;
            ExpressionOperand op2 = expression.SecondOperand;
            IntegerUnits units = IntegerUnits.None;
            string dataType = string.Empty;

                dataType = GetOperandMathType(targetOperand.DiTypeWithTCField, targetOperand.DiSubType);

            if (dataType == "INT")
            {
                IntegerUnits op1Units = GetIntegerUnits(op1);
                IntegerUnits op2Units = GetIntegerUnits(op2);
                units = (IntegerUnits)Math.Max((int)op1Units, (int)op2Units);

                if (units != IntegerUnits.None)
                {
                    switch (expression.Operator.Type)
                    {
                        case MathOperator.OpTypes.Multiply:
                        case MathOperator.OpTypes.Divide:
                        case MathOperator.OpTypes.Modulus:
                            {
                                units = IntegerUnits.Scalar;
                                break;
                            }
                    }
                }
            }

            return (units);
        }


        #endregion

		#region Public Methods
    	/// <summary>
    	/// Builds one Select filter stage by stage, each stage adding a condition to all earlier
    	/// ones, so a stage is reached only when some operations row matches everything chosen so
    	/// far. After the second operand passes, the filter has the form Op1='X' AND Operator='Y'
    	/// AND Op2='Z' for the chosen math types and operator token.
    	/// </summary>
    	public ValidityLevel GetExpressionValidityLevel(MathExpression expression)
        {
            StringBuilder queryString = new StringBuilder();
            // there had better be at least a first operand data item type
            // and subtype for anything to work
            if ((expression.FirstOperand.DiType == DITypes.DINULL) ||
                (expression.FirstOperand.DiSubType == DISubTypes.None))
            {
                // With no first operand chosen, even the first stage fails.
                return (ValidityLevel.None);
            }

            // there must be a valid logical index for a real data item
            if (expression.FirstOperand.IsRealDI() &&
                expression.FirstOperand.LogicalIndex < 0)
            {
                return (ValidityLevel.None);
            }

            // you must be able to find a math type before you can do anything else
            string op1MathType = GetOperandMathType(expression.FirstOperand.DiTypeWithTCField,
                                                                  expression.FirstOperand.DiSubType);
            if (string.IsNullOrEmpty(op1MathType))
            {
                return (ValidityLevel.None);
            }

            queryString.Append(string.Format("Op1='{0}'", op1MathType));
            DataRow[] Rows = _operations.Select(queryString.ToString());
            if (Rows == null || Rows.Length < 1) return (ValidityLevel.None);

            // now see how far you can go with a math expression
            string opToken = MathOperator.ParseToToken(expression.Operator.Type);
            // An operator with no token counts as not yet chosen, so only the first operand stage
            // is confirmed.
            if (string.IsNullOrEmpty(opToken))
            {
                return (ValidityLevel.FirstOperand);
            }

            queryString.Append(string.Format(" AND Operator='{0}'", opToken));
            Rows = _operations.Select(queryString.ToString());
            if (Rows == null || Rows.Length < 1) return (ValidityLevel.FirstOperand);

            // now try to find a match for the second operand
            if ((expression.SecondOperand.DiType == DITypes.DINULL) ||
                (expression.SecondOperand.DiSubType == DISubTypes.None))
            {
                return (ValidityLevel.Operator);
            }

            // there must be a valid logical index for a real data item
            if (expression.SecondOperand.IsRealDI() &&
                expression.SecondOperand.LogicalIndex < 0)
            {
                return (ValidityLevel.Operator);
            }

            // get the math type
            string op2MathType = GetOperandMathType(expression.SecondOperand.DiTypeWithTCField,
                                                    expression.SecondOperand.DiSubType);
            if (string.IsNullOrEmpty(op2MathType))
            {
                return (ValidityLevel.Operator);
            }


            // are the data items of the same type?
            // if they are, are they allowed?
            if (expression.FirstOperand.DiType == expression.SecondOperand.DiType)
            {
                if (GetPairException(expression.FirstOperand.DiType) != null)
                {
                    return (ValidityLevel.Operator);
                }
            }

            queryString.Append(string.Format(" AND Op2='{0}'", op2MathType));
            Rows = _operations.Select(queryString.ToString());
            
            if (Rows == null || Rows.Length < 1) return (ValidityLevel.Operator);

            // now try to find a match for the result
            if ((expression.ResultDataItem.DiType == DITypes.DINULL) ||
                (expression.ResultDataItem.DiSubType == DISubTypes.None))
            {
                return (ValidityLevel.SecondOperand);
            }

            // there must be a valid logical index for a real data item
            if (expression.ResultDataItem.IsRealDI() &&
                expression.ResultDataItem.LogicalIndex < 0)
            {
                return (ValidityLevel.SecondOperand);
            }

            // get the math type
            string resultMathType = GetResultMathType(expression.ResultDataItem.DiTypeWithTCField,
                                                      expression.ResultDataItem.DiSubType);
            if (string.IsNullOrEmpty(resultMathType))
            {
                return (ValidityLevel.SecondOperand);
            }

            // The result's math type comes from GetResultMathType rather than the operand mapping;
            // a match on this last condition means the full combination exists.
            queryString.Append(string.Format(" AND Result='{0}'", resultMathType));
            Rows = _operations.Select(queryString.ToString());

            if (Rows == null || Rows.Length < 1) return (ValidityLevel.SecondOperand);

            return (ValidityLevel.Result);
        }

        public DataTable GetOp1Types(IProject project)
        {
            // RValue=TRUE keeps only data item types that may be read as an operand; the result
            // lists use LValue instead.
            return (ConstructDITypeDataTable("RValue=TRUE", project));
        }

	    public DataTable GetOp1SubTypes(MathExpression expression)
        {
            // Subtypes are listed for the first operand's current type, keyed by DiTypeWithTCField
            // rather than DiType.
            string filter = (string.Format("DIType='{0}' AND RValue=TRUE",
                                            expression.FirstOperand.DiTypeWithTCField.ToString()));

            return (ConstructDISubTypeDataTable(filter));
        }

        public List<DISubTypes> GetOp1SubTypesAsList(MathExpression expression)
        {
            DataTable table = GetOp1SubTypes(expression);

            // The table is needed only for the conversion, so it is disposed before the list is
            // returned.
            List<DISubTypes> output = ConvertSubTypeDataTableToList(table);
            table.Dispose();
            return (output);
        }

        public DataTable GetOperators(MathExpression expression)
        {
            string op1MathType = GetOperandMathType(expression.FirstOperand.DiTypeWithTCField, expression.FirstOperand.DiSubType);

            // An operator appears once for every row that accepts this first operand math type;
            // ConstructOperatorDataTable removes the repeats.
            string filter = string.Format("Op1='{0}'", op1MathType);

            return (ConstructOperatorDataTable(filter));
        }

        /// <summary>
        /// validOp2MathTypes is a quoted, comma-separated list. If nothing matches, it is empty and
        /// the filter selects no types.
        /// </summary>
        public DataTable GetOp2Types(MathExpression expression, IProject project)
        {
            string validOp2MathTypes = GetValidOp2MathTypes(expression);

            // This is the same rule as the same-type check in the validity methods: when the first
            // operand's type has a pair exception, that type is filtered out of the second operand
            // choices.
            string pairException = GetPairException(expression.FirstOperand.DiType);

            string filter = string.IsNullOrEmpty(validOp2MathTypes) ? "1=0" :
                            string.Format("DIMathType In ({0}) AND RValue=TRUE",
                                        validOp2MathTypes);
            if (pairException != null)
            {
                filter += string.Format(" AND NOT (DIType='{0}')",
                                        pairException);
            }

            return (ConstructDITypeDataTable(filter, project));
        }

        public DataTable GetOp2SubTypes(MathExpression expression)
        {
            string validOp2MathTypes = GetValidOp2MathTypes(expression);

            string pairException = GetPairException(expression.FirstOperand.DiType);

            // Narrows the list to subtypes of the currently chosen second operand type whose math
            // type can follow the first operand and operator.
            string filter = string.IsNullOrEmpty(validOp2MathTypes) ? "1=0" :
                            string.Format("DIType='{0}' AND DIMathType In ({1}) AND RValue=TRUE",
                                            expression.SecondOperand.DiTypeWithTCField.ToString(),
                                            validOp2MathTypes);
            if (pairException != null)
            {
                filter += string.Format(" AND NOT (DIType='{0}')",
                                        pairException);
            }

            return (ConstructDISubTypeDataTable(filter));
        }

        public List<DISubTypes> GetOp2SubTypesAsList(MathExpression expression)
        {
            DataTable table = GetOp2SubTypes(expression);

            List<DISubTypes> output = ConvertSubTypeDataTableToList(table);
            table.Dispose();
            return (output);
        }

        public DataTable GetResultTypes(MathExpression expression,IProject project)
        {
            string validResultMathTypes = GetValidResultMathTypes(expression);

            // LValue=TRUE keeps types that may be written; no pair exception is applied to the
            // result.
            string filter = string.IsNullOrEmpty(validResultMathTypes) ? "1=0" :
                            string.Format("DIMathType In ({0}) AND LValue=TRUE",
                                        validResultMathTypes);

            return (ConstructDITypeDataTable(filter, project));
        }

        public DataTable GetResultSubTypes(MathExpression expression)
        {
            string validResultMathTypes = GetValidResultMathTypes(expression);

            string filter = string.IsNullOrEmpty(validResultMathTypes) ? "1=0" :
                            string.Format("DIType='{0}' AND DIMathType In ({1}) AND LValue=TRUE",
                                            expression.ResultDataItem.DiTypeWithTCField.ToString(),
                                            validResultMathTypes);
            
            return (ConstructDISubTypeDataTable(filter));
        }

        public List<DISubTypes> GetResultSubTypesAsList(MathExpression expression)
        {
            DataTable table = GetResultSubTypes(expression);

            List<DISubTypes> output = ConvertSubTypeDataTableToList(table);
            table.Dispose();
            return (output);
        }

        public bool IsExpressionValid(MathExpression expression)
        {
            // All six type and subtype fields must be set. Unlike GetExpressionValidityLevel,
            // logical indexes are not checked here.
            if ((expression.FirstOperand.DiType == DITypes.DINULL) ||
                (expression.FirstOperand.DiSubType == DISubTypes.None) ||

                (expression.SecondOperand.DiType == DITypes.DINULL) ||
                (expression.SecondOperand.DiSubType == DISubTypes.None) ||

                (expression.ResultDataItem.DiType == DITypes.DINULL) ||
                (expression.ResultDataItem.DiSubType == DISubTypes.None))
            {
                return (false);
            }

            // The same-type pair rule as in GetExpressionValidityLevel.
            if (expression.FirstOperand.DiType == expression.SecondOperand.DiType)
            {
                if (GetPairException(expression.FirstOperand.DiType) != null)
                {
                    return (false);
                }
            }

            string op1MathType = GetOperandMathType(expression.FirstOperand.DiTypeWithTCField, expression.FirstOperand.DiSubType);
            string op2MathType = GetOperandMathType(expression.SecondOperand.DiTypeWithTCField, expression.SecondOperand.DiSubType);
            string resultMathType = GetResultMathType(expression.ResultDataItem.DiTypeWithTCField, expression.ResultDataItem.DiSubType);

            // An operand or result without a math type rejects the expression.
            if ((op1MathType == null) || (op2MathType == null) || (resultMathType == null))
            {
                return (false);
            }

            string opToken = MathOperator.ParseToToken(expression.Operator.Type);

            // A single filter over all four columns; one matching row is enough for the expression
            // to be valid.
            string filter = string.Format("Op1='{0}' AND Operator='{1}' AND Op2='{2}' AND Result='{3}'",
                                          op1MathType,
                                          opToken,
                                          op2MathType,
                                          resultMathType);
            DataRow[] matchingRows = _operations.Select(filter);

            return ((matchingRows == null) || (matchingRows.Length < 1)) ? false : true;
        }
		#endregion

		#region Private Methods
		/// <summary>
		/// Lists the second operand math types that may follow the current first operand and
		/// operator, as a quoted list for an In filter.
		/// </summary>
		private string GetValidOp2MathTypes(MathExpression expression)
        {
            string firstOpMathType = GetOperandMathType(expression.FirstOperand.DiTypeWithTCField,
                                                        expression.FirstOperand.DiSubType);
            string operatorToken = MathOperator.ParseToToken(expression.Operator.Type);

            string filter = string.Format("Op1='{0}' AND Operator='{1}'",
                                            firstOpMathType, operatorToken);

            return (ConstructOpSetString(filter, "Op2 ASC", "Op2"));
        }

        /// <summary>
        /// Lists the result math types allowed for the current first operand, operator and second
        /// operand.
        /// </summary>
        private string GetValidResultMathTypes(MathExpression expression)
        {
            string firstOpMathType = GetOperandMathType(expression.FirstOperand.DiTypeWithTCField,
                                                        expression.FirstOperand.DiSubType);
            string secondOpMathType = GetOperandMathType(expression.SecondOperand.DiTypeWithTCField,
                                                         expression.SecondOperand.DiSubType);
            string operatorToken = MathOperator.ParseToToken(expression.Operator.Type);

            string filter = string.Format("Op1='{0}' AND Operator='{1}' AND Op2='{2}'",
                                            firstOpMathType, operatorToken, secondOpMathType);

            return (ConstructOpSetString(filter, "Result ASC", "Result"));
        }

        /// <summary>
        /// Collects the distinct values of fieldName from the matching rows, in sort order, as a
        /// quoted comma-separated list for an In clause: rows with values B, A, B sorted ascending
        /// give 'A', 'B'. With no matching rows it returns an empty string.
        /// </summary>
        private string ConstructOpSetString(string filter, string sort, string fieldName)
        {
            DataRow[] rows = _operations.Select(filter, sort);

            HashSet<string> matches = new HashSet<string>();
            StringBuilder sb = new StringBuilder();

            foreach (DataRow r in rows)
            {
                string operand = r[fieldName].ToString();
                // A value repeats across rows that differ in other columns; the HashSet keeps only
                // its first occurrence.
                if (!matches.Contains(operand))
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append("'");
                    sb.Append(operand);
                    sb.Append("'");
                    matches.Add(operand);
                }
            }

            return (sb.ToString());
        }

        private DataTable ConstructOperatorDataTable(string filter)
        {
            // Rows are taken in ID order and each operator token is kept once, at its first
            // occurrence: tokens x, y, x give two rows with Index 0 and 1, because i advances only
            // for rows that are kept.
            DataRow[] rows = _operations.Select(filter, "ID ASC");

            DataTable results = new DataTable();
            results.Columns.Add("Index", typeof(int));
            results.Columns.Add("FormattedValue", typeof(MathOperator.OpTypes));
            results.Columns.Add("Display", typeof(string));

            HashSet<string> table = new HashSet<string>();
            int i = 0;
            foreach (DataRow r in rows)
            {
                string str = r["Operator"].ToString();
                if (!table.Contains(str))
                {
                    MathOperator.OpTypes op = MathOperator.ParseOperator(str);
                    // FormattedValue holds the parsed OpTypes value, and Display holds its
                    // localized name.
                    results.Rows.Add(new object[] { i++, op, MathOperator.GetLocalizedName(op) });
                    table.Add(str);
                }
            }

            return (results);
        }
        #endregion
    }
}
