/*
 * Holds the chart type for NewChartCommand. ToString writes it as "Type=<type>" for the automation
 * log, and Parse reads the logged text back through ParseChartType.
 */
using NanoProject;

namespace RenbeTo.NanoNavigator
{
    /// <summary>
    /// Parameter of NewChartCommand: the type of chart to add.
    /// </summary>
    internal class NewChartParameter : NanoParameter
    {
        public ChartTypes ChartType;

        public NewChartParameter() { }
        public NewChartParameter(ChartTypes chartType)
        {
            ChartType = chartType;
        }

        /// <summary>
        /// Replaces ChartType with whatever ParseChartType makes of the logged parameter text.
        /// </summary>
        public override void Parse(string paramStr)
        {
            ChartType = ParseChartType(paramStr);
        }
        public override string ToString()
        {
            return string.Format("Type={0}", ChartType);
        }
    }
}
