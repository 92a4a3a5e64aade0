/*
 * Runs save-as by calling FrmMain.OnSaveProjectAs and returns its result. The parameter carries no
 * values and writes as an empty string, so the logged line is "ACmd.Nano.ProjectSaveAs()".
 */
using Utilities;

namespace RenbeTo.NanoNavigator
{
    internal class SaveProjectAsCommand : NavigatorCommand<SaveProjectAsParameter>
    {
        private FrmMain Host;

        public SaveProjectAsCommand(FrmMain host, SaveProjectAsParameter parameter)
            : base(parameter)
        {
            this.Host = host;
        }
        public override bool Execute()
        {
            return Host.OnSaveProjectAs();
        }
        public override string ToString()
        {
            return string.Format("ACmd.Nano.{0}({1})", NanoCommands.ProjectSaveAs, Parameter.ToString());
        }
    }
}
