/*
 * Opens a project through FrmMain.OpenProject with the parameter's project path, backup path and
 * open-backup flag, and returns that call's success. ToString logs the command as
 * "ACmd.Nano.ProjectOpen(…)" with the parameter's own text inside.
 */
using Utilities;

namespace RenbeTo.NanoNavigator
{
    internal class OpenProjectCommand : NavigatorCommand<OpenProjectParameter>
    {
        private FrmMain Host;

        public OpenProjectCommand(FrmMain host, OpenProjectParameter parameter)
            : base(parameter)
        {
            this.Host = host;
        }
        public override bool Execute()
        {
            return Host.OpenProject(Parameter.ProjectPath, Parameter.BackupPath, Parameter.OpenBackup);
        }
        public override string ToString()
        {
            return string.Format("ACmd.Nano.{0}({1})", NanoCommands.ProjectOpen, Parameter.ToString());
        }
    }
}
