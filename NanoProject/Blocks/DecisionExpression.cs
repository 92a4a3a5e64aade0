/*
 * Holds a flowchart block's decision expression as a fixed array of decision items, each with a
 * test condition, an operand and an AND/OR operator. ParseStringIntoExpression turns the stored
 * text, which begins with the "=" token, into those items, and ExpressionToString writes them back
 * in the same token order. IsEmpty, IsValid and OffsetDataItems all walk the same array. The
 * Get...DataTable methods lazily create tables of index, value and display text for choosing
 * operand types, conditions and operators, and Dispose releases those tables. Each item is built
 * with this expression's block and error list, so item validation reports into the same list.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;

using Utilities;

namespace NanoProject.Blocks
{
    public class DecisionExpression : ExpressionBase
    {
        private const string DECISION_EXPRESSION_TOKEN = "=";    //string token for the start of the decision expression

        /// <summary>
        /// Each instance reads this value once. The item array and the per-item condition tables
        /// are sized from it, and parsing throws when this many items have been filled and tokens
        /// still remain.
        /// </summary>
        public static int MaxNumberOfItems = 2;

        DecisionItem[] _DecisionItems;                              //array containing the decision items (test conditions, operators, and operands)
        DataTable _OperandTypeDataTable;                            //ComboBox for choosing the data type for the operand
        DataTable[] _TestConditionDataTables;                       //ComboBox for the test condition, such as ON or OFF, or Enable etc.
        DataTable _OperatorDataTable;                               //ComboBox for the operators AND or OR



        #region --- Public Properties ---
        public DecisionItem[] DecisionItems { get { return _DecisionItems; } }
        public DataTable OperandTypeDataTable { get { return _OperandTypeDataTable; } }
        public DataTable[] OperandConditionDataTable { get { return _TestConditionDataTables; } }
        public DataTable OperatorDataTable { get { return _OperatorDataTable; } }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="block">The block this Decision Expression belongs to</param>
        public DecisionExpression(BlockBase block) : base(block) 
        {
            // Every slot gets an item up front, so an unused slot is one whose operand type is
            // DINULL rather than a null entry.
            _DecisionItems = new DecisionItem[MaxNumberOfItems];
            for (int i = 0; i < MaxNumberOfItems; ++i)
                _DecisionItems[i] = new DecisionItem(_Block, _Errors);
        }

        /// <summary>
        /// Clears the expression, removing all values.
        /// </summary>
        public override void Clear()
        {
            // Resets the operand and operator of each item but keeps the item objects, so the next
            // parse reuses the same slots.
            foreach (DecisionItem di in _DecisionItems)
            {
                di.Operand.Clear();
                di.Operator = DecisionItem.OpTypes.None;
            }
        }

        //==============================================================================================
        public override bool ParseStringIntoExpression(string str)
        {
            // Parsing starts from a cleared state, so items the parse never reaches stay empty and
            // a shorter string leaves nothing behind from a longer one.
            Clear();
            str = str.Trim();
            // Blank or whitespace-only text counts as a valid, empty expression.
            if (str.Length == 0)
                return true;

            //The 0th token must be equal to '='
            int strIndex = 0;
            if (GetToken(str, ref strIndex) != DECISION_EXPRESSION_TOKEN)
                return false;

            // After the "=" token, the tokens come in groups: an optional condition, then an
            // operand, then an optional operator. For the tokens "=", c, "$a", op, "$b", item 0
            // gets condition c, operand "$a" and operator op. Item 1 keeps the default ON with
            // operand "$b". The empty token returned past the end stops the loop.
            string token = GetToken(str, ref strIndex);
            int itemIndex = 0;

            while (token.Length != 0)
            {
                if (itemIndex >= MaxNumberOfItems)
                {
                    throw new System.Exception("DecisionExpression.StringToExpression: Too many decision items in the expression string!");
                }

                // The default is set before the token is examined, so an item written without a
                // condition still tests for ON.
                _DecisionItems[itemIndex].Condition = DecisionItem.TestCondition.ON;        //the default condition

                // A token starting with "$" is taken as the operand itself. Any other token must
                // be a condition, and the token after it is the operand.
                if (!token.StartsWith("$"))
                {
                    if (!_DecisionItems[itemIndex].TryConditionParse(token))
                        throw new System.Exception("Internal Error - Invalid TestCondition token in Decision Expression!");

                    token = GetToken(str, ref strIndex);
                }
                // Parsing the operand also sets its timer field. When that field is Enable, the
                // switch below maps ON, OFF, RISING and FALLING to their Enable counterparts,
                // which matches the Enable rows offered for timers. Any other condition is left as
                // it is.
                _DecisionItems[itemIndex].Operand.ParseToken(token);

                //special case for internal timers...
                if (_DecisionItems[itemIndex].Operand.TimerField == TCFields.Enable)
                {
                    //now change to the corresponding Enable...
                    switch (_DecisionItems[itemIndex].Condition)
                    {
                        case DecisionItem.TestCondition.ON:
                            _DecisionItems[itemIndex].Condition = DecisionItem.TestCondition.EnableON;
                            break;
                        case DecisionItem.TestCondition.OFF:
                            _DecisionItems[itemIndex].Condition = DecisionItem.TestCondition.EnableOFF;
                            break;
                        case DecisionItem.TestCondition.RISING:
                            _DecisionItems[itemIndex].Condition = DecisionItem.TestCondition.EnableRISING;
                            break;
                        case DecisionItem.TestCondition.FALLING:
                            _DecisionItems[itemIndex].Condition = DecisionItem.TestCondition.EnableFALLING;
                            break;
                    }
                }
                //end special case

                token = GetToken(str, ref strIndex);
                //if the first item in an expression ends with the AND/OR operator
                if (token.Length != 0)
                {
                    // The token after an operand is read as this item's operator only if one
                    // exists, and the token after that starts the next item. Without an operator
                    // token, the operator stays None from Clear.
                    _DecisionItems[itemIndex].ParseOperatorToken(token);
                    token = GetToken(str, ref strIndex);
                }
                //loop again if we have another item in the expression
                ++itemIndex;
            }
            // The method returns false only when the first token is not "=". An unknown condition
            // token or too many items throws instead.
            return true;
        }

        //==============================================================================================
        public override string ExpressionToString()
        {
            // An expression with no used items is stored as an empty string, which parses back to
            // an empty expression.
            if (IsEmpty())
                return string.Empty;

            StringBuilder expression = new StringBuilder(255);

            expression.Append(DECISION_EXPRESSION_TOKEN);
            foreach (DecisionItem di in _DecisionItems)
            {
                // Items whose operand is DINULL are skipped, so only used items are written. Each
                // used item adds a space-separated condition, operand and operator token, the same
                // order the parser reads them in.
                if (di.Operand.DiType != DITypes.DINULL)
                {
                    expression.AppendFormat(" {0} {1} {2}", di.ConditionToken, di.Operand.GetToken(), di.OperatorToken);
                }
            }

            return expression.ToString();
        }

        //==============================================================================================
        public override bool IsValid()
        {
            // Validity depends on whether this call adds errors to the shared list, so errors
            // already in the list from earlier checks do not make this expression invalid.
            int errCount = _Errors.Count;

            if (IsEmpty())
            {
                // An empty expression is accepted only for an Enable block. Any other block gets
                // the empty-expression error.
                if (_Block is EnableBlock)  //Enable Block's are ok, since only Enable operands can be used.
                    return true;

                _Errors.Add(Resources.FlowChart_Resources.BlockErrorDecision_EmptyExpression);
                return false;
            }

            // Each item is checked with its 1-based position. isLastItem is true for the final
            // slot or when the next slot's operand is unused, and the short-circuit on the final
            // slot keeps index i + 1 inside the array. With two slots and the second unused, item
            // 1 is checked as the last item.
            for (int i = 0; i < MaxNumberOfItems; ++i)
            {
                //Check that an unused data item is not followed by an enabled test condition.
                bool isLastItem = (i == MaxNumberOfItems - 1) || (_DecisionItems[i + 1].Operand.DiType == DITypes.DINULL);
                // The item writes its own errors into the shared list, and the count comparison
                // below picks them up.
                _DecisionItems[i].IsValid(isLastItem, i + 1);
            }
            return (errCount == _Errors.Count);     //true if no errors
        }


        //==============================================================================================
        public override bool IsEmpty()
        {
            // The result is true only when every item's operand is DINULL, so one used operand in
            // any slot makes the expression non-empty.
            bool isEmpty = true;
            for (int i = 0; i < _DecisionItems.Length; ++i)
                isEmpty = isEmpty && _DecisionItems[i].Operand.DiType == DITypes.DINULL;

            return isEmpty;
        }

        //==============================================================================================
        public override void OffsetDataItems(DataItemOffsetObject dioo)
        {
            // Every slot is passed to its item, unused ones included.
            foreach (DecisionItem di in _DecisionItems)
                di.OffsetDataItem(dioo);
        }

        #region --- Methods to populate the ComboBox DataTables ---
        /// <summary>
        /// The table is created on the first call and refilled on every later call, so callers read
        /// OperandTypeDataTable only after calling this method. Flag, input and output are always
        /// offered. A Decision block also gets function key and timer/counter, plus high-speed
        /// counter only when the project has at least one such data item. For a Decision block with
        /// no HSC items, Index runs from 0 to 4.
        /// </summary>
        public void GetOperandTypeDataTable()
        {
            if (_OperandTypeDataTable == null)
            {
                _OperandTypeDataTable = new DataTable();
                _OperandTypeDataTable.Columns.Add("Index", typeof(int));
                _OperandTypeDataTable.Columns.Add("FormattedValue", typeof(DITypes));
                _OperandTypeDataTable.Columns.Add("Display", typeof(string));
            }

            int index = 0;
            DataRowCollection rows = _OperandTypeDataTable.Rows;
            rows.Clear();           //in case we are refreshing this table
            rows.Add(index++, DITypes.DIFLAG, DataItem.DITypeLocalized[DITypes.DIFLAG]);
            rows.Add(index++, DITypes.DIINPUT, DataItem.DITypeLocalized[DITypes.DIINPUT]);
            rows.Add(index++, DITypes.DIOUTPUT, DataItem.DITypeLocalized[DITypes.DIOUTPUT]);
            if (_Block.Type == BlockTypes.Decision)     //other blocks will not accept these types
            {
                rows.Add(index++, DITypes.DIFKEY, DataItem.DITypeLocalized[DITypes.DIFKEY]);
                rows.Add(index++, DITypes.DITMRCNTR, DataItem.DITypeLocalized[DITypes.DITMRCNTR]);
                if (_Block.FlowChart.Project.GetDataItemView(DITypes.DIHSC).Count > 0)
                    rows.Add(index++, DITypes.DIHSC, DataItem.DITypeLocalized[DITypes.DIHSC]);
            }
            // Marks the refilled rows as unchanged, so the table carries no pending added rows.
            _OperandTypeDataTable.AcceptChanges();
        }

        //==============================================================================================
        public void GetTestConditionDataTable(int index, ExpressionOperand operand, bool includeTransitions)
        {
            // index selects the item slot and must be in 0 to MaxNumberOfItems - 1. Each item
            // keeps its own table because its choices depend on that item's operand.
            if (_TestConditionDataTables == null)
                _TestConditionDataTables = new DataTable[MaxNumberOfItems];

            if (_TestConditionDataTables[index] == null)
            {
                _TestConditionDataTables[index] = new DataTable();
                _TestConditionDataTables[index].Columns.Add("Index", typeof(int));
                _TestConditionDataTables[index].Columns.Add("FormattedValue", typeof(DecisionItem.TestCondition));
                _TestConditionDataTables[index].Columns.Add("Display", typeof(string));
                _TestConditionDataTables[index].Columns.Add("TCFields", typeof(TCFields));
            }

            int rowIndex = 0;
            DataRowCollection rows = _TestConditionDataTables[index].Rows;
            rows.Clear();           //in case we are refreshing this table

            // The rows depend on the operand's type, and a type not listed here, such as DINULL,
            // leaves the table empty. The fourth column records which timer field a timer or
            // counter condition tests, Done or Enable.
            switch (operand.DiType)
            {
                case DITypes.DIFLAG:
                case DITypes.DIOUTPUT:
                    rows.Add(rowIndex++, DecisionItem.TestCondition.ON, Resources.FlowChart_Resources.BlockText_ON);
                    rows.Add(rowIndex++, DecisionItem.TestCondition.OFF, Resources.FlowChart_Resources.BlockText_OFF);
                    break;
                case DITypes.DIINPUT:
                case DITypes.DIFKEY:
                    rows.Add(rowIndex++, DecisionItem.TestCondition.ON, Resources.FlowChart_Resources.BlockText_ON);
                    rows.Add(rowIndex++, DecisionItem.TestCondition.OFF, Resources.FlowChart_Resources.BlockText_OFF);
                    // Only decision blocks accept transitions on DIFKEYs and DIINPUTs
                    if (includeTransitions && (_Block.Type == BlockTypes.Decision))
                    {
                        rows.Add(rowIndex++, DecisionItem.TestCondition.RISING, Resources.FlowChart_Resources.BlockText_OnRising);
                        rows.Add(rowIndex++, DecisionItem.TestCondition.FALLING, Resources.FlowChart_Resources.BlockText_OnFalling);
                    }
                    break;
                // For example, an MSec timer with transitions yields ON, RISING, OFF, EnableON and
                // EnableOFF at indices 0 to 4. A subtype other than HrsMinSec and MSec yields only
                // ON and OFF.
                case DITypes.DITMRCNTR:
                    rows.Add(rowIndex++, DecisionItem.TestCondition.ON, Resources.FlowChart_Resources.BlockText_Done, TCFields.Done);
                    switch (operand.DiSubType)
                    {
                        //Count timers must not have a RISING condition
                        case DISubTypes.HrsMinSec:
                        case DISubTypes.MSec:
                            if (includeTransitions)
                                rows.Add(rowIndex++, DecisionItem.TestCondition.RISING, Resources.FlowChart_Resources.BlockText_DoneRising, TCFields.Done);
                            break;
                    }
                    rows.Add(rowIndex++, DecisionItem.TestCondition.OFF, Resources.FlowChart_Resources.BlockText_DoneNot, TCFields.Done);

                    switch (operand.DiSubType)
                    {
                        //Count-type timers must not have the Enable test conditions
                        case DISubTypes.HrsMinSec:
                        case DISubTypes.MSec:
                            rows.Add(rowIndex++, DecisionItem.TestCondition.EnableON, Resources.FlowChart_Resources.BlockText_Running, TCFields.Enable);
                            rows.Add(rowIndex++, DecisionItem.TestCondition.EnableOFF, Resources.FlowChart_Resources.BlockText_RunningNot, TCFields.Enable);
                            break;
                    }
                    break;
                // High-speed counter rows test only the Done field, and RISING is added only when
                // transitions are requested.
                case DITypes.DIHSC:
                    rows.Add(rowIndex++, DecisionItem.TestCondition.ON, Resources.FlowChart_Resources.BlockText_Done, TCFields.Done);
                    if (includeTransitions)
                    {
                        rows.Add(rowIndex++, DecisionItem.TestCondition.RISING, Resources.FlowChart_Resources.BlockText_DoneRising, TCFields.Done);
                    }
                    rows.Add(rowIndex++, DecisionItem.TestCondition.OFF, Resources.FlowChart_Resources.BlockText_DoneNot, TCFields.Done);
                    break;
            }
            _TestConditionDataTables[index].AcceptChanges();
        }

        //==============================================================================================
        public void GetOperatorDataTable()
        {
            // The operator table always holds the same three rows, None, And and Or at indices 0
            // to 2, rebuilt on each call.
            if (_OperatorDataTable == null)
            {
                _OperatorDataTable = new DataTable();
                _OperatorDataTable.Columns.Add("Index", typeof(int));
                _OperatorDataTable.Columns.Add("FormattedValue", typeof(DecisionItem.OpTypes));
                _OperatorDataTable.Columns.Add("Display", typeof(string));
            }

            int index = 0;
            DataRowCollection rows = _OperatorDataTable.Rows;
            rows.Clear();           //in case we are refreshing this table
            rows.Add(index++, DecisionItem.OpTypes.None, Resources.FlowChart_Resources.BlockText_None);
            rows.Add(index++, DecisionItem.OpTypes.And, Resources.FlowChart_Resources.BlockText_AND);
            rows.Add(index++, DecisionItem.OpTypes.Or, Resources.FlowChart_Resources.BlockText_OR);
            _OperatorDataTable.AcceptChanges();
        }
        #endregion


        
        /// <summary>
        /// Releases the ComboBox DataTables.
        /// </summary>
        public override void Dispose()
        {
            // Each table is disposed only if it was created, since the lazily built tables may
            // still be null.
            if (_OperandTypeDataTable != null) _OperandTypeDataTable.Dispose();
            if (_TestConditionDataTables != null) for (int i=0; i<MaxNumberOfItems; ++i) { if (_TestConditionDataTables[i] != null) _TestConditionDataTables[i].Dispose(); }
            if (_OperatorDataTable != null) _OperatorDataTable.Dispose();

            base.Dispose();
        }


    }   //end class DecisionExpression
}
