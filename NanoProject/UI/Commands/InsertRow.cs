/*
 * Represents a command that inserts a row into a logic editor chart. InsertRowParameter holds the
 * chart name and the row index, and writes them as "Chart='name'|Row=n" text or reads them back
 * from it with Parse. InsertRowCommand's Execute passes the row to the logic editor's
 * Command_RowInsert and returns that call's result.
 */
using System;
using NanoProject.UI.LogicEditor;
using Utilities;

namespace NanoProject.UI.Commands
{
    /// <summary>
    /// Parameter of the command to insert a row into the logic editor.
    /// </summary>
    public class InsertRowParameter : LadderParameter
    {
        public int Row;

        public InsertRowParameter() { }

        public InsertRowParameter(FrmLogicEditorBase le, int row)
            : base(le)
        {
            Row = row;
        }

        public InsertRowParameter(string paramStr)
        {
            Parse(paramStr);
        }

        public override void Parse(string paramStr)
        {
            // Input must contain at least one '|'; otherwise tabItems has a single element and
            // reading tabItems[1] throws.
            string[] tabItems = paramStr.Split(new char[] { '|' });
            ChartName = ParseChartName(tabItems[0]);
            Row = ParseRow(tabItems[1]);
        }

        public override string ToString()
        {
            // For example, chart "Main" and row 3 give Chart='Main'|Row=3.
            return string.Format("Chart='{0}'|Row={1}", ChartName, Row);
        }
    }

    public class InsertRowCommand : NavigatorCommand<InsertRowParameter>
    {
        public InsertRowCommand(InsertRowParameter parameter)
            : base(parameter)
        {
        }

        /// <summary>
        /// Insert a row.
        /// </summary>
        public override bool Execute()
        {
            return Parameter.LogicEditor.Command_RowInsert(Parameter.Row);
        }

        public override string ToString()
        {
            return string.Format("ACmd.LogicEditor.{0}({1})", LogicEditorCommands.RowInsert, Parameter);
        }
    }
    
}
