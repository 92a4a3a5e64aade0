/*
 * Wraps a replace-rung-element request as a navigator command: Execute passes the parameter's type
 * and address to the logic editor and returns its result, and ToString renders the call as text.
 */
using System;
using Utilities;

namespace NanoProject.UI.Commands
{
    public class ReplaceRungElementCommand : NavigatorCommand<ReplaceRungElementParameter>
    {
        public ReplaceRungElementCommand(ReplaceRungElementParameter parameter)
            : base(parameter)
        { }

        public override bool Execute()
        {
            return Parameter.LogicEditor.Command_RungElementReplace(Parameter.Type, Parameter.Address);
        }

        public override string ToString()
        {
            return String.Format("ACmd.LogicEditor.{0}({1})", 
                                  LogicEditorCommands.RungElementReplace, Parameter);
        }
    }
}
