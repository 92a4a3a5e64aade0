/*
 * Holds a replace-rung-element request, made of a logic editor, block type, block address and
 * chart name, built either directly or from a string in ToString's format.
 */
using System;
using NanoProject.Blocks;
using NanoProject.UI.LogicEditor;

namespace NanoProject.UI.Commands
{
    public class ReplaceRungElementParameter : LadderParameter
    {
        public BlockTypes Type;
        public BlockAddress Address;

        public ReplaceRungElementParameter()
        { }

        public ReplaceRungElementParameter(FrmLogicEditorBase le, BlockTypes type, BlockAddress address)
            : base(le)
        {
            Type = type;
            Address = address;
        }

        public ReplaceRungElementParameter(string paramStr)
        {
            this.Parse(paramStr);
        }

        public override void Parse(string paramStr)
        {
            // Expects at least three '|'-separated fields in ToString's order: chart, type, then
            // address. With fewer fields the indexing throws IndexOutOfRangeException.
            string[] rungLine = paramStr.Split('|');

            ChartName = ParseChartName(rungLine[0]);
            Type = ParseBlockType(rungLine[1]);
            Address = ParseBlockAddress(rungLine[2]);
        }

        public override string ToString()
        {
            return String.Format("Chart='{0}'|Type={1}|Address={2}",
                                 ChartName, Type, Address);
        }
    }
}
