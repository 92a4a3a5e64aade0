/*
 * Represents one control entry of a block: an operand plus the action to apply to it, such as
 * turning an output on or restarting a timer. The action is kept both as an enum value and as a
 * text token, and the Action setter keeps the two in step; TryActionParse turns a token back into
 * an action through that same setter. IsValid adds numbered messages to an error list that the
 * owning code passes in. Two lazily built DataTables list the operand types and actions that fit
 * the current operand and chart type, and Dispose releases them.
 */
namespace NanoProject.Blocks
{
    using System;
    using System.Data;
    using NanoProject.Resources;
    using Utilities;

    public class ControlItem : IDisposable
    {
        /// <summary>
        /// The numbers are given explicitly, so an action keeps the same integer value even if
        /// members are reordered or added.
        /// </summary>
        public enum ActionTypes
        {
            None =      0,
            TurnOn =    1,
            TurnOff =   2,
            Pulse =     3,
            Flash =     4,
            Reset =     5,
            Restart =   6,
            Start =     7,
            Stop =      8,
            Increment = 9,
            Decrement = 10,
            Enable =    11,
            Disable =   12,
            Reenable =  13,
            LDE_Set =   14,
            LDE_Reset = 15,
        }

        /// <summary>
        /// Text tokens for each action. They are matched exactly and case-sensitively in
        /// TryActionParse, and ActionToken produces them, so the setter and the parser must list
        /// the same pairs.
        /// </summary>
        private const string TOKEN_None =       "";
        private const string TOKEN_TurnOn =     "TurnOn";
        private const string TOKEN_TurnOff =    "TurnOff";
        private const string TOKEN_Pulse =      "Pulse";
        private const string TOKEN_Flash =      "Flash";
        private const string TOKEN_Restart =    "Restart";
        private const string TOKEN_Reset =      "Reset";
        private const string TOKEN_Start =      "Start";
        private const string TOKEN_Stop =       "Stop";
        private const string TOKEN_Increment =  "Incr";
        private const string TOKEN_Decrement =  "Decr";
        private const string TOKEN_Enable =     "Enable";
        private const string TOKEN_Disable =    "Disable";
        private const string TOKEN_LDE_Set =    "LDE_Set";
        private const string TOKEN_LDE_Reset =  "LDE_Reset";

        private BlockBase _Block;
        /// <summary>
        /// Error list owned by the caller; IsValid only appends to it, and messages from earlier
        /// checks stay in it.
        /// </summary>
        private ErrorList _Errors;

        private ExpressionOperand _Operand;
        private ActionTypes _Action;
        /// <summary>
        /// Mirror of _Action as a token, written only by the Action setter, so it stays null until
        /// Action is assigned or a token is parsed.
        /// </summary>
        private string _ActionToken;

        /// <summary>
        /// Both tables stay null until GetOperandTypeDataTable or GetActionDataTable is first
        /// called, and the matching properties return null before then.
        /// </summary>
        private DataTable _OperandTypeDataTable;
        private DataTable _ActionDataTable;

        public BlockBase Block => _Block;

        /// <summary>
        /// Leaves block, error list and operand null, so members that use them need the other
        /// constructor first.
        /// </summary>
        public ControlItem()
        {
        }

        /// <summary>
        /// The operand is built against the block's project and shares this item's error list.
        /// _Action is set directly rather than through the setter, so no token is assigned here.
        /// </summary>
        public ControlItem(BlockBase block, ErrorList errors)
        {
            _Block = block;
            _Errors = errors;
            _Operand = new ExpressionOperand(block.FlowChart.Project, _Errors);
            _Action = ActionTypes.None;
        }

        /// <summary>
        /// Resets the action field directly, so ActionToken keeps whatever token was last set.
        /// </summary>
        public void Clear()
        {
            _Operand.Clear();
            _Action = ActionTypes.None;
        }

        /// <summary>
        /// Gives the token, a space, and the operand's logical ID. For example, an item whose
        /// action was set to TurnOn renders as "TurnOn" followed by the operand's ID.
        /// </summary>
        public override string ToString()
        {
            return $"{ActionToken} {_Operand.LogicalID}";
        }

        /// <summary>
        /// Success means no message was added during this call, measured by comparing counts. For
        /// example, with 3 earlier errors and one added here, 4 differs from 3 and the result is
        /// false. An operand of type DINULL counts as an unused entry and passes without any check.
        /// At most one message is added, and an invalid operand takes precedence over a missing
        /// action. itemNumber is only inserted into the message.
        /// </summary>
        public bool IsValid(int itemNumber)
        {
            int errCount = _Errors.Count;

            if(Operand.DiType == DITypes.DINULL)
                return true;

            if(!_Operand.IsValid())
                _Errors.Add(String.Format(FlowChart_Resources.BlockErrorControl_InvalidOperand, itemNumber));
            else if(_Action == ActionTypes.None)
                _Errors.Add(String.Format(FlowChart_Resources.BlockErrorControl_MissingAction, itemNumber));

            return _Errors.Count == errCount;
        }

        /// <summary>
        /// Assigns the operand reference, so both items then share one ExpressionOperand, and
        /// clearing or offsetting either one affects both. The block and the error list of this
        /// item are not changed.
        /// </summary>
        public void Copy(ControlItem sourceCI)
        {
            _Operand = sourceCI._Operand;
            _Action = sourceCI._Action;
            _ActionToken = sourceCI._ActionToken;
        }

        /// <summary>
        /// Passes the offset on to the operand; the action is not affected.
        /// </summary>
        public void OffsetDataItem(DataItemOffsetObject dioo)
        {
            _Operand.OffsetDataItem(dioo);
        }

        public DataTable OperandTypeDataTable => _OperandTypeDataTable;
        public DataTable ActionDataTable => _ActionDataTable;
        public ExpressionOperand Operand => _Operand;

        public ActionTypes Action
        {
            get { return _Action; }

            // Picks the token before storing the value. A value with no case throws before _Action
            // changes, so a failed assignment leaves both the action and the token as they were.
            set
            {
                switch(value)
                {
                case ActionTypes.None:      _ActionToken = TOKEN_None;      break;
                case ActionTypes.TurnOn:    _ActionToken = TOKEN_TurnOn;    break;
                case ActionTypes.TurnOff:   _ActionToken = TOKEN_TurnOff;   break;
                case ActionTypes.Pulse:     _ActionToken = TOKEN_Pulse;     break;
                case ActionTypes.Flash:     _ActionToken = TOKEN_Flash;     break;
                case ActionTypes.Reset:     _ActionToken = TOKEN_Reset;     break;
                case ActionTypes.Restart:   _ActionToken = TOKEN_Restart;   break;
                case ActionTypes.Start:     _ActionToken = TOKEN_Start;     break;
                case ActionTypes.Stop:      _ActionToken = TOKEN_Stop;      break;
                case ActionTypes.Increment: _ActionToken = TOKEN_Increment; break;
                case ActionTypes.Decrement: _ActionToken = TOKEN_Decrement; break;
                case ActionTypes.Enable:    _ActionToken = TOKEN_Enable;    break;
                case ActionTypes.Disable:   _ActionToken = TOKEN_Disable;   break;
                case ActionTypes.LDE_Set:   _ActionToken = TOKEN_LDE_Set;   break;
                case ActionTypes.LDE_Reset: _ActionToken = TOKEN_LDE_Reset; break;

                default:
                    throw new Exception("Internal Error - Decision Test Condition set to invalid OpTypes.");
                }
                _Action = value;
            }
        }

        public string ActionToken => _ActionToken;

        /// <summary>
        /// Returns false and leaves the current action alone when the token matches none of the
        /// constants. A match is routed through the Action setter, so the token field is updated
        /// too.
        /// </summary>
        public bool TryActionParse(string token)
        {
            switch(token)
            {
            case TOKEN_None:        Action = ActionTypes.None;         return true;
            case TOKEN_TurnOn:      Action = ActionTypes.TurnOn;       return true;
            case TOKEN_TurnOff:     Action = ActionTypes.TurnOff;      return true;
            case TOKEN_Pulse:       Action = ActionTypes.Pulse;        return true;
            case TOKEN_Flash:       Action = ActionTypes.Flash;        return true;
            case TOKEN_Reset:       Action = ActionTypes.Reset;        return true;
            case TOKEN_Restart:     Action = ActionTypes.Restart;      return true;
            case TOKEN_Start:       Action = ActionTypes.Start;        return true;
            case TOKEN_Stop:        Action = ActionTypes.Stop;         return true;
            case TOKEN_Increment:   Action = ActionTypes.Increment;    return true;
            case TOKEN_Decrement:   Action = ActionTypes.Decrement;    return true;
            case TOKEN_Enable:      Action = ActionTypes.Enable;       return true;
            case TOKEN_Disable:     Action = ActionTypes.Disable;      return true;
            case TOKEN_LDE_Set:     Action = ActionTypes.LDE_Set;      return true;
            case TOKEN_LDE_Reset:   Action = ActionTypes.LDE_Reset;    return true;
            }

            return false;
        }

        /// <summary>
        /// Text shown for the current action. TurnOn and TurnOff use flowchart wording only when
        /// the chart type is Flowchart, and the other wording on any other chart. Enable and
        /// Disable show the Start and Stop texts when the operand is an HSC item. Any value without
        /// a case gives an empty string.
        /// </summary>
        public string ActionDisplayText 
        {
            get
            {
                switch(_Action)
                {
                case ActionTypes.None:      return String.Empty;
                case ActionTypes.TurnOn:    return (_Block.FlowChart.Type == ChartTypes.Flowchart)? FlowChart_Resources.BlockDisplay_TurnOn :    FlowChart_Resources.BlockText_LDE_On;
                case ActionTypes.TurnOff:   return (_Block.FlowChart.Type == ChartTypes.Flowchart)? FlowChart_Resources.BlockDisplay_TurnOff :   FlowChart_Resources.BlockText_LDE_Off;
                case ActionTypes.Pulse:     return FlowChart_Resources.BlockDisplay_Pulse;
                case ActionTypes.Flash:     return FlowChart_Resources.BlockDisplay_Flash;
                case ActionTypes.Reset:     return FlowChart_Resources.BlockDisplay_Reset;
                case ActionTypes.Restart:   return FlowChart_Resources.BlockDisplay_Restart;
                case ActionTypes.Start:     return FlowChart_Resources.BlockDisplay_Start;
                case ActionTypes.Stop:      return FlowChart_Resources.BlockDisplay_Stop;
                case ActionTypes.Increment: return FlowChart_Resources.BlockDisplay_Increment;
                case ActionTypes.Decrement: return FlowChart_Resources.BlockDisplay_Decrement;
                case ActionTypes.Enable:    return (_Operand.DiType == DITypes.DIHSC)? FlowChart_Resources.BlockDisplay_Start : FlowChart_Resources.BlockDisplay_Enable;
                case ActionTypes.Disable:   return (_Operand.DiType == DITypes.DIHSC)? FlowChart_Resources.BlockDisplay_Stop : FlowChart_Resources.BlockDisplay_Disable;
                case ActionTypes.LDE_Set:   return FlowChart_Resources.BlockDisplay_LDE_Set;
                case ActionTypes.LDE_Reset: return FlowChart_Resources.BlockDisplay_LDE_Reset;
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// Creates the table once and then refills its rows on every call, so the operand-type
        /// choices reflect the project's current state. Index numbers the rows 0, 1, 2 and so on,
        /// in the order they are added.
        /// </summary>
        public void GetOperandTypeDataTable()
        {
            if(_OperandTypeDataTable == null)
            {
                _OperandTypeDataTable = new DataTable();
                _OperandTypeDataTable.Columns.Add("Index",              typeof(int));
                _OperandTypeDataTable.Columns.Add("FormattedValue",     typeof(DITypes));
                _OperandTypeDataTable.Columns.Add("Display",            typeof(string));
            }
            int index = 0;
            DataRowCollection rows = _OperandTypeDataTable.Rows;
            rows.Clear();         

            rows.Add(new object[] {index++, DITypes.DIFLAG,     DataItem.DITypeLocalized[DITypes.DIFLAG]});
            rows.Add(new object[] {index++, DITypes.DIOUTPUT,   DataItem.DITypeLocalized[DITypes.DIOUTPUT]});
            rows.Add(new object[] {index++, DITypes.DITMRCNTR,  DataItem.DITypeLocalized[DITypes.DITMRCNTR]});

            // The HSC choice appears only if the project has at least one HSC data item, so the
            // table has 4 rows in that case and otherwise 3.
            if(_Block.FlowChart.Project.GetDataItemView(DITypes.DIHSC).Count > 0)
            {
                rows.Add(new object[] {index++, DITypes.DIHSC,  DataItem.DITypeLocalized[DITypes.DIHSC]});
            }
            // Marks the rebuilt rows as unchanged, so the table reports no pending edits.
            _OperandTypeDataTable.AcceptChanges();
        }

        /// <summary>
        /// Rebuilds the action choices for the operand's current type, so it has to be called again
        /// after the operand type changes. Index restarts at 0 on each call.
        /// </summary>
        public void GetActionDataTable()
        {
            if(_ActionDataTable == null)
            {
                _ActionDataTable = new DataTable();
                _ActionDataTable.Columns.Add("Index",              typeof(int));
                _ActionDataTable.Columns.Add("FormattedValue",     typeof(ActionTypes));
                _ActionDataTable.Columns.Add("Display",            typeof(string));
            }
            int index = 0;
            DataRowCollection rows = _ActionDataTable.Rows;
            rows.Clear();         
            switch(_Operand.DiType)
            {
            case DITypes.DIINPUT:
            case DITypes.DIFLAG:
                // A Flowchart offers only on and off. Any other chart type also offers LDE_Set and
                // LDE_Reset, using the LDE wording.
                if(_Block.FlowChart.Type == ChartTypes.Flowchart)
                {
                    rows.Add(new object[] {index++, ActionTypes.TurnOn,        FlowChart_Resources.BlockText_TurnOn});
                    rows.Add(new object[] {index++, ActionTypes.TurnOff,       FlowChart_Resources.BlockText_TurnOff});
                }
                else
                {
                    rows.Add(new object[] {index++, ActionTypes.TurnOn,        FlowChart_Resources.BlockText_LDE_On});
                    rows.Add(new object[] {index++, ActionTypes.TurnOff,       FlowChart_Resources.BlockText_LDE_Off});
                    rows.Add(new object[] {index++, ActionTypes.LDE_Set,       FlowChart_Resources.BlockText_LDE_Set});
                    rows.Add(new object[] {index++, ActionTypes.LDE_Reset,     FlowChart_Resources.BlockText_LDE_Reset});
                }
                break;

            // Outputs get the same on and off choices as flags, followed by Pulse and Flash. For
            // example, on a Flowchart the rows are TurnOn 0, TurnOff 1, Pulse 2 and Flash 3, and
            // on any other chart type there are 6 rows.
            case DITypes.DIOUTPUT:
                if(_Block.FlowChart.Type == ChartTypes.Flowchart)
                {
                    rows.Add(new object[] {index++, ActionTypes.TurnOn,        FlowChart_Resources.BlockText_TurnOn});
                    rows.Add(new object[] {index++, ActionTypes.TurnOff,       FlowChart_Resources.BlockText_TurnOff});
                }
                else
                {
                    rows.Add(new object[] {index++, ActionTypes.TurnOn,        FlowChart_Resources.BlockText_LDE_On});
                    rows.Add(new object[] {index++, ActionTypes.TurnOff,       FlowChart_Resources.BlockText_LDE_Off});
                    rows.Add(new object[] {index++, ActionTypes.LDE_Set,       FlowChart_Resources.BlockText_LDE_Set});
                    rows.Add(new object[] {index++, ActionTypes.LDE_Reset,     FlowChart_Resources.BlockText_LDE_Reset});
                }
                rows.Add(new object[] {index++, ActionTypes.Pulse,         FlowChart_Resources.BlockText_Pulse});
                rows.Add(new object[] {index++, ActionTypes.Flash,         FlowChart_Resources.BlockText_Flash});
                break;

            case DITypes.DITMRCNTR:
                // Timer subtypes get Restart, Start, Stop and Reset, and the Counter subtype gets
                // Increment, Decrement and Reset. Any other subtype leaves the table empty.
                switch(_Operand.DiSubType)
                {
                case DISubTypes.HrsMinSec:
                case DISubTypes.MSec:
                    rows.Add(new object[] {index++, ActionTypes.Restart,    FlowChart_Resources.BlockText_Restart});
                    rows.Add(new object[] {index++, ActionTypes.Start,      FlowChart_Resources.BlockText_Start});
                    rows.Add(new object[] {index++, ActionTypes.Stop,       FlowChart_Resources.BlockText_Stop});
                    rows.Add(new object[] {index++, ActionTypes.Reset,      FlowChart_Resources.BlockText_Reset});
                    break;
                case DISubTypes.Counter:
                    rows.Add(new object[] {index++, ActionTypes.Increment,  FlowChart_Resources.BlockText_Increment});
                    rows.Add(new object[] {index++, ActionTypes.Decrement,  FlowChart_Resources.BlockText_Decrement});
                    rows.Add(new object[] {index++, ActionTypes.Reset,      FlowChart_Resources.BlockText_Reset});
                    break;
                }
                break;

            // HSC items are offered as Enable and Disable, shown with the Start and Stop texts,
            // which matches what ActionDisplayText shows for them.
            case DITypes.DIHSC:
                rows.Add(new object[] {index++, ActionTypes.Enable,        FlowChart_Resources.BlockText_Start});
                rows.Add(new object[] {index++, ActionTypes.Disable,       FlowChart_Resources.BlockText_Stop});
                rows.Add(new object[] {index++, ActionTypes.Reset,         FlowChart_Resources.BlockText_Reset});
                break;

            case DITypes.DIREGISTER:
                rows.Add(new object[] {index++, ActionTypes.Increment,  FlowChart_Resources.BlockText_Increment});
                rows.Add(new object[] {index++, ActionTypes.Decrement,  FlowChart_Resources.BlockText_Decrement});
                rows.Add(new object[] {index++, ActionTypes.Reset,      FlowChart_Resources.BlockText_Reset});
                break;

            // DITIMER, and any type not listed here, produces an empty action table.
            case DITypes.DITIMER:
                break;
            }
            _ActionDataTable.AcceptChanges();
        }

        /// <summary>
        /// Disposes only the tables that were actually built, because either one may still be null.
        /// </summary>
        public void Dispose()
        {
            if(_OperandTypeDataTable != null)
                _OperandTypeDataTable.Dispose();
            if(_ActionDataTable != null)
                _ActionDataTable.Dispose();
        }
    }
}
