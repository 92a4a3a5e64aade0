/*
 * Describes deleting one ladder row and runs it. The parameter writes its chart name and row as
 * text, for example Chart='Main'|Row=3, and reads that text back, while the command passes the row
 * to the logic editor.
 */
using System;

namespace NanoProject.UI.Commands
{
    public class DeleteRowParameter: LadderParameter
    {
        public int Row;
        public DeleteRowParameter()
        {
        }

        public DeleteRowParameter(NanoProject.UI.LogicEditor.FrmLogicEditorBase le, int row):base(le)
        {
            Row = row;
        }

        public DeleteRowParameter(string paramStr)
        {
            Parse(paramStr);
        }

        public override void Parse(string paramStr)
        {
            // The chart field comes first and the row second, matching ToString; text with fewer
            // than two fields throws on arr[1].
            var arr = paramStr.Split(new char[] { '|' }, StringSplitOptions.None);
            ChartName = ParseChartName(arr[0]);
            Row = ParseRow(arr[1]);
        }

        public override string ToString()
        {
            return $"Chart='{ChartName}'|Row={Row}";
        }
    }

    public class DeleteRowCommand : Utilities.NavigatorCommand<DeleteRowParameter>
    {
        public DeleteRowCommand(DeleteRowParameter parameter) : base(parameter)
        {
        }

        public override bool Execute()
        {
            // Returns the editor's own result unchanged.
            return Parameter.LogicEditor.Command_RowDelete(Parameter.Row);
        }

        public override string ToString()
        {
            return $"ACmd.LogicEditor.{LogicEditorCommands.RowDelete}({Parameter.ToString()})";
        }
    }
}
