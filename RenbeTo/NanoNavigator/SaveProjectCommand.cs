/*
 * Saves the open project through FrmMain.OnSaveProject. That call's outcome is not read, so
 * Execute returns true whenever the call returns. The parameter writes as an empty string, so the
 * log line is "ACmd.Nano.ProjectSave()".
 */
using Utilities;

namespace RenbeTo.NanoNavigator
{
    internal class SaveProjectCommand : NavigatorCommand<SaveProjectParameter>
    {
        private FrmMain Host;

        public SaveProjectCommand(FrmMain host, SaveProjectParameter parameter)
            : base(parameter)
        {
            this.Host = host;
        }
        public override bool Execute()
        {
            Host.OnSaveProject();
            return true;
        }
        public override string ToString()
        {
            return string.Format("ACmd.Nano.{0}({1})", NanoCommands.ProjectSave, Parameter.ToString());
        }
    }
}
