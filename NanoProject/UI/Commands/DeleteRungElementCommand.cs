using System;
using Utilities;

namespace NanoProject.UI.Commands
{
    /// <summary>
    /// The delete rung element constructor for following format.
    /// 
    /// ACmd.LogicEditor.DEL_RELEMENT("LogicName|Address")
    /// 
    /// "LogicName": This will be the name of the logic editor.
    /// "Address": The block for deletion in (row, col).
    /// </summary>
    /// <example>
    /// Delete the [Row5, Col5] element in the ladder.
    /// 
    /// ACmd.LogicEditor.DEL_RELEMENT("Logic1|(5, 5)")
    /// </example>
    public class DeleteRungElementParameter : LadderParameter
    {
        public NanoProject.Blocks.BlockAddress Address;


        /// <summary>
        /// Default constructor.
        /// </summary>
        public DeleteRungElementParameter() : base() { }


        /// <summary>
        /// Constructor with necessary parameter.
        /// </summary>
        /// <param name="le"> The logic editor. </param>
        /// <param name="address"> The block for deletion in (row, col). </param>
        public DeleteRungElementParameter(UI.LogicEditor.FrmLogicEditorBase le, Blocks.BlockAddress address)
            : base(le)
        {
            Address = address;
        }


        /// <summary>
        /// Constructor with command parameters.
        /// </summary>
        /// <param name="paramStr"> The command parameters with following format.
        /// 
        ///                     LogicName|Address
        /// where "LogicName" will be the logic editor's name.
        /// "Address" is the block for deletion in (row, col).
        /// </param>
        public DeleteRungElementParameter(string paramStr)
        {
            Parse(paramStr);
        }


        /// <summary>
        /// Parsing command parameters.
        /// </summary>
        /// <param name="paramStr"> The command parameters with following format.
        /// 
        ///                     LogicName|Address
        /// where "LogicName" will be the logic editor's name.
        /// "Address" is the block for deletion in (row, col).
        /// </param>
        public override void Parse(string paramStr)
        {
            // Needs at least two '|'-separated parts, or the indexing below throws. Any parts
            // after the second are ignored.
            string[] splitStr = paramStr.Split('|');
            // The logic name is not checked here against any open editor.
            ChartName = ParseChartName(splitStr[0]);
            // The address text is expected in "(row, col)" form, as in "(5, 5)".
            Address = ParseBlockAddress(splitStr[1]);
        }


        /// <summary>
        /// Get the string representation of the command parameters. 
        /// </summary>
        /// <returns> The command parameters with following format.
        /// 
        ///                     LogicName|Address
        /// where "LogicName" will be the logic editor's name.
        /// "Address" is the block for deletion in (row, col).
        /// </returns>
        public override string ToString()
        {
            // This labelled form is for display. Parse reads the bare LogicName|Address form, so
            // this output cannot be passed back to it.
            return String.Format("Chart='{0}'|Address={1}", ChartName, Address);
        }
    }



    /// <summary>
    /// The command class that performs the ACmd.LogicEditor.DEL_RELEMENT.
    /// </summary>
    public class DeleteRungElementCommand : NavigatorCommand<DeleteRungElementParameter>
    {
        /// <summary>
        /// Constructor with DeleteRungElementParameter.
        /// </summary>
        /// <param name="parameter"> The DeleteRungElementParameter. </param>
        public DeleteRungElementCommand(DeleteRungElementParameter parameter) : base(parameter) { }


        /// <summary>
        /// Execute the delete rung element command.
        /// </summary>
        /// <returns> Return True if the execution is success. 
        /// Otherwise return False. </returns>
        public override bool Execute()
        {
            // The deletion and its result come entirely from the editor held by the parameter.
            // This command keeps no state of its own for undo.
            return Parameter.LogicEditor.Command_RungElementDelete(Parameter.Address);
        }


        /// <summary>
        /// Get the string representation of the command parameters. 
        /// </summary>
        /// <returns> The command parameters. 
        /// The expected expression for this command is 
        /// "ACmd.LogicEditor.DEL_RELEMENT("LogicName|Address")",
        /// where the command parameters are defined in DeleteRungElementParameter.ToString(). 
        /// </returns>
        public override string ToString()
        {
            // Puts the command name and the parameter display text together into one readable
            // script-style line.
            return string.Format("ACmd.LogicEditor.{0}({1})", LogicEditorCommands.RungElementDelete, Parameter.ToString());
        }
    }
}
