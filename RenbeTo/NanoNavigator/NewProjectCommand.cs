/*
 * Runs the new-project command: Execute passes the parameter's configuration XML to
 * FrmMain.CreateNewProject and returns its success. ToString logs it as
 * "ACmd.Nano.ProjectNew(<XmlConfig>…</XmlConfig>)".
 */
using Utilities;

namespace RenbeTo.NanoNavigator
{
    internal class NewProjectCommand : NavigatorCommand<NewProjectParameter>
    {
        private FrmMain Host;

        public NewProjectCommand(FrmMain host, NewProjectParameter parameter)
            : base(parameter)
        {
            this.Host = host;
        }
        public override bool Execute()
        {
            return Host.CreateNewProject(Parameter.XmlConfig);
        }
        public override string ToString()
        {
            return string.Format("ACmd.Nano.{0}({1})", NanoCommands.ProjectNew, Parameter.ToString());
        }
    }
}
