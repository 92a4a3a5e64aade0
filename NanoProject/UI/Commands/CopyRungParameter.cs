using System;
using NanoProject.UI.LogicEditor;
using Utilities;

namespace NanoProject.UI.Commands
{
    public class CopyRungParameter : LadderParameter
    {
        /// <summary>
        /// Row index of the rung to copy, stored with the chart name so a replayed journal entry
        /// targets the same rung.
        /// </summary>
        public int Row;

        //---------------------------------------------------------------------------------------------------
        /// <summary>
        /// Default contructor for CopyRungParameter
        /// </summary>
        //---------------------------------------------------------------------------------------------------
        public CopyRungParameter()
        {
        }

        //---------------------------------------------------------------------------------------------------
        /// <summary>
        /// Constructor for CopyRungParameter
        /// </summary>
        //---------------------------------------------------------------------------------------------------
        public CopyRungParameter(NanoProject.UI.LogicEditor.FrmLogicEditorBase le, int row) :
            base(le)
        {
            Row = row;
        }

        //---------------------------------------------------------------------------------------------------
        /// <summary>
        /// Alternate Constructor that will parse the parameters into the correct properties
        /// </summary>
        /// <param name="paramStr">String containing the parameters</param>
        //---------------------------------------------------------------------------------------------------
        public CopyRungParameter(string paramStr)
        {
            // The string form skips the editor, so this parameter carries only the chart name and
            // row.
            Parse(paramStr);
        }

        //---------------------------------------------------------------------------------------------------
        /// <summary>
        /// Method used to Parse the parameter string
        /// </summary>
        /// <param name="paramStr">String containing the parameters</param>
        //---------------------------------------------------------------------------------------------------
        public override void Parse(string paramStr)
        {
            // The string is split on '|', so a chart name containing '|' would shift the fields;
            // at least two fields are required or indexing throws IndexOutOfRangeException.
            string[] strParams = paramStr.Split('|');
            this.ChartName = ParseChartName(strParams[0]);
            this.Row = ParseRow(strParams[1]);
        }

        //---------------------------------------------------------------------------------------------------
        /// <summary>
        /// Format the Parameter items into a string that can be used to recreate the Parameters with the 
        /// Parse method. This is also the file format for Navigator files and should not be changed.
        /// </summary>
        /// <returns></returns>
        //---------------------------------------------------------------------------------------------------
        public override string ToString()
        {
            // This text is the saved journal format, e.g. chart "Main" and row 3 give
            // "Chart='Main'|Row=3"; Parse must accept exactly what is written here.
            return string.Format("Chart='{0}'|Row={1}", this.ChartName, this.Row);
        }
    }
}
