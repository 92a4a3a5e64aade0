/*
 * A command whose Execute asks the host main form to close its project and always returns true;
 * ToString names the close-project command with the parameter's text.
 */
using Utilities;

namespace RenbeTo.NanoNavigator
{
    internal class CloseProjectCommand : NavigatorCommand<CloseProjectParameter>
    {
        private FrmMain Host;

        public CloseProjectCommand(FrmMain host, CloseProjectParameter parameter)
            : base(parameter)
        {
            this.Host = host;
        }
        public override bool Execute()
        {
            Host.CloseProject();
            return true;
        }
        public override string ToString()
        {
            // CloseProjectParameter formats as an empty string, so the parentheses stay empty.
            return string.Format("ACmd.Nano.{0}({1})", NanoCommands.ProjectClose, Parameter.ToString());
        }
    }
}
