/*
 * Parses and formats navigator command arguments and runs the open-chart command. Static helpers
 * extract a quoted path, an XmlConfig element body, or an enum name after '='. OpenChartParameter
 * reads its chart name with the quoted-path helper and writes it back in the same Path='...' form.
 * OpenChartCommand passes that name to the host form and renders itself as command text.
 */
using System;
using Utilities;
using RenbeTo.NanoNavigator;
using System.IO;

namespace RenbeTo.NanoNavigator
{
    internal class NanoParameter
    {
        public virtual void Parse(string paramStr)
        {
        }
        
        public static string ParseProjectPath(string str)
        {
            str.Trim();
            // Takes the text between the first and last single quote, so Path='C:\a.nc' yields
            // C:\a.nc; with no quote the length is -1 and Substring throws.
            return str.Substring(str.IndexOf('\'') + 1, str.LastIndexOf('\'') - str.IndexOf('\'') - 1);
        }

        public static string ParseXmlConfig(string str)
        {
            str.Trim();
            int start = str.IndexOf("<XmlConfig>") + "<XmlConfig>".Length;
            return str.Substring(start, str.LastIndexOf("</XmlConfig>") - start);
        }

        public static NanoProject.ChartTypes ParseChartType(string str)
        {
            str.Trim();
            // Everything after the first '=' must exactly match a ChartTypes member name, or
            // Enum.Parse throws.
            return (NanoProject.ChartTypes)Enum.Parse(typeof(NanoProject.ChartTypes), str.Substring(str.IndexOf('=') + 1));
        }
    }
    internal class OpenChartParameter : NanoParameter
    {
        public string ChartName;

        public OpenChartParameter() { }
        public OpenChartParameter(string name)
        {
            ChartName = name;
        }

        public override void Parse(string paramStr)
        {
            ChartName = ParseProjectPath(paramStr);
        }
        /// <summary>
        /// Produces the form that Parse reads back.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Path='{0}'", ChartName);
        }
    }
    internal class OpenChartCommand : NavigatorCommand<OpenChartParameter>
    {
        private FrmMain Host;

        public OpenChartCommand(FrmMain host, OpenChartParameter parameter)
            : base(parameter)
        {
            this.Host = host;
        }
        public override bool Execute()
        {
            Host.OpenChart(Parameter.ChartName);
            return true;
        }
        public override string ToString()
        {
            return string.Format("ACmd.Nano.{0}({1})", NanoCommands.ChartOpen, Parameter.ToString());
        }
    }
}
