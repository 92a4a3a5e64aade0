/*
 * Wraps a NewChartParameter: Execute asks the main window to add a chart of the parameter's type
 * and returns that call's result. ToString writes the automation log line
 * "ACmd.Nano.ChartNew(Type=…)".
 */
using Utilities;

namespace RenbeTo.NanoNavigator
{
    internal class NewChartCommand : NavigatorCommand<NewChartParameter>
    {
        private FrmMain Host;

        public NewChartCommand(FrmMain host, NewChartParameter parameter)
            : base(parameter)
        {
            this.Host = host;
        }
        public override bool Execute()
        {
            return Host.NewChart(Parameter.ChartType);
        }
        public override string ToString()
        {
            return string.Format("ACmd.Nano.{0}({1})", NanoCommands.ChartNew, Parameter.ToString());
        }
    }
}
