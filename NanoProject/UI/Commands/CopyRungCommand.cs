using Utilities;

namespace NanoProject.UI.Commands
{
    /// <summary>
    /// Replayable command that copies one ladder rung, identified by the row in its parameter.
    /// </summary>
    public class CopyRungCommand : NavigatorCommand<CopyRungParameter>
    {

        //---------------------------------------------------------------------------------------------------
        /// <summary>
        /// Constructor for CopyRungCommand
        /// </summary>
        //---------------------------------------------------------------------------------------------------
        public CopyRungCommand(CopyRungParameter parameter) :
            base(parameter)
        {
        }

        //---------------------------------------------------------------------------------------------------
        /// <summary>
        /// Individual Commands should override this method to execute the command
        /// </summary>
        //---------------------------------------------------------------------------------------------------
        public override bool Execute()
        {
            // The result of the editor's rung copy is passed straight back as the command's
            // success value.
            return Parameter.LogicEditor.Command_RungCopy(Parameter.Row);
        }

        //---------------------------------------------------------------------------------------------------
        /// <summary>
        /// Format the command item into a string that can be used to recreate a command. This should also
        /// be the text that is entered in the journal when a command is executed. This should not be 
        /// changed because it is the file format for the navigator files.
        /// </summary>
        /// <returns></returns>
        //---------------------------------------------------------------------------------------------------
        public override string ToString()
        {
            // Journal line, e.g. "ACmd.LogicEditor.<RungCopy>(Chart='Main'|Row=3)"; the bracketed
            // part must remain what CopyRungParameter.Parse can read back.
            return string.Format("ACmd.LogicEditor.{0}({1})",
                                 LogicEditorCommands.RungCopy,
                                 Parameter.ToString());
        }
    }

}
