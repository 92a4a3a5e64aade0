/*
 * Checks main-window behaviour through menu handlers called by their private names, with
 * NavigatorTests.DialogDriver answering dialogs. After each job the tests inspect the active MDI
 * child, toolbar visibility, zoom state, App configuration flags or files. The switch test resets
 * settings by invoking Startup's private static InitAppSettings before and after. The trace test
 * runs Tracer in a separate AppDomain built on the program's own configuration file, passes the
 * log folder to it through domain data, and reads the log after unloading the domain.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using nanoNavigator.Tests.NanoProjectUI;
using RenbeTo.NanoNavigator;
using Utilities;
using Xunit;

namespace nanoNavigator.Tests.Navigator
{
    /// <summary>
    /// Main-window jobs found broken by walking the menus as a user: opening a chart that is
    /// already open, closing all windows, the hidden start switches and tracing.
    /// </summary>
    public class MenuWalkTests
    {
        [Fact]
        public void OpenChartOfAnOpenFlowchartActivatesItsEditor()
        {
            using (new NavigatorTests.DialogDriver())
            using (FrmMain main = NavigatorTests.NewMainWindow())
            {
                main.Show();
                // Opening a relay ladder chart makes the ladder toolbar visible. The assert
                // records that starting state before the flowchart is reopened.
                NavigatorTests.ClickMenu(main, "relayLadderChartToolStripMenuItem");
                Assert.True(UiTestHost.Field<ToolStrip>(main, "tsLadder").Visible);

                // File > Open Chart lists the charts as it opens; the first flowchart is still open.
                ToolStripMenuItem openChart = UiTestHost.Field<ToolStripMenuItem>(main, "mnuFileOpenFlowChart");
                // The list of charts is filled by the DropDownOpening handler, so that handler is
                // invoked directly before the items are searched.
                typeof(FrmMain).GetMethod("mnuFileOpenFlowChart_DropDownOpening", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, new object[] { openChart, EventArgs.Empty });
                openChart.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == main.Project.FlowCharts[0].Name).PerformClick();

                // The active editor must hold the very same chart object, not a second editor on a
                // copy. Its toolbar must switch from tsLadder to tsBlocksNano.
                Assert.Same(main.Project.FlowCharts[0], ((NanoProject.UI.LogicEditor.FrmLogicEditorBase)main.ActiveMdiChild).FlowChart);
                Assert.False(UiTestHost.Field<ToolStrip>(main, "tsLadder").Visible);
                Assert.True(UiTestHost.Field<ToolStrip>(main, "tsBlocksNano").Visible);
                main.Close();
            }
        }

        [Fact]
        public void CloseAllLeavesNoZoomToChoose()
        {
            using (new NavigatorTests.DialogDriver())
            using (FrmMain main = NavigatorTests.NewMainWindow())
            {
                main.Show();
                NavigatorTests.ClickMenu(main, "standardFlowChartToolStripMenuItem");
                ToolStripComboBox zoom = main.tscboZoom;
                // A newly opened standard flowchart gives zoom an editor, so it starts enabled.
                Assert.True(zoom.Enabled);
                NavigatorTests.ClickMenu(main, "mnuWindowCloseAll");
                Assert.Null(main.ActiveMdiChild);
                // A zoom with no chart open has no editor to zoom.
                Assert.False(zoom.Enabled);
                main.Close();
            }
        }

        [Fact]
        public void CommandLineProjectThatFailsToLoadLeadsToTheStartupDialog()
        {
            string file = Path.Combine(Path.GetTempPath(), "Broken" + Guid.NewGuid().ToString("N").Substring(0, 8) + "." + App.ProjectFileExtention);
            // Plain text in a file with the project extension makes the command-line load fail.
            File.WriteAllText(file, "not a project");
            try
            {
                using (NavigatorTests.DialogDriver driver = new NavigatorTests.DialogDriver())
                using (FrmMain main = NavigatorTests.NewMainWindow(file))
                {
                    main.Show();
                    // At least one message, the load failure, must have been recorded.
                    Assert.NotEmpty(driver.Messages);
                    // The startup dialog created a project, so the File menu has one to list.
                    Assert.NotNull(main.Project);
                    main.Close();
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void HiddenSwitchesTurnOnWhatTheShippedSettingsLeaveOff()
        {
            // InitAppSettings resets the App.Config flags from settings; the three asserts check
            // that each flag is off before the switches are given.
            MethodInfo init = typeof(Startup).GetMethod("InitAppSettings", BindingFlags.Static | BindingFlags.NonPublic);
            init.Invoke(null, null);
            Assert.False(App.Config_AutomationLoggingEnabled);
            Assert.False(App.Config_SimulatorEnabled);
            Assert.False(App.Config_DisplayBlockNumbers);
            try
            {
                // The switches are passed as command-line arguments to NewMainWindow.
                using (NavigatorTests.NewMainWindow("/al", "/simulator", "/showblocknumbers"))
                {
                    Assert.True(App.Config_AutomationLoggingEnabled);
                    Assert.True(App.Config_SimulatorEnabled);
                    Assert.True(App.Config_DisplayBlockNumbers);
                }
            }
            finally
            {
                // Running it again in finally puts the flags back for other tests.
                init.Invoke(null, null);
            }
        }

        [Fact]
        public void ApplicationTraceOfTheProgramConfigurationIsWrittenToTheLogFolder()
        {
            // A domain that reads the program's own configuration, as nanoNavigator.exe does.
            string bin = Path.GetDirectoryName(typeof(FrmMain).Assembly.Location);
            string folder = Path.Combine(Path.GetTempPath(), "TraceTest" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(folder);
            // ApplicationBase and ConfigurationFile point at the program's folder and its
            // .exe.config, so trace settings inside the domain come from the program's own
            // configuration.
            AppDomain domain = AppDomain.CreateDomain("trace", null, new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = Path.Combine(bin, "nanoNavigator.exe.config") });
            try
            {
                // The callback is static and runs in the other domain, so the folder travels
                // through SetData and GetData.
                domain.SetData("folder", folder);
                domain.DoCallBack(TraceStartup);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
            // The log is read only after the domain has been unloaded in finally.
            Assert.Contains("Startup", File.ReadAllText(Path.Combine(folder, "Application_Diagnostics.log")));
            Directory.Delete(folder, true);
        }

        private static void TraceStartup()
        {
            Tracer.SetSourceListLogFolder((string)AppDomain.CurrentDomain.GetData("folder"));
            Tracer.TraceEventToAll(System.Diagnostics.TraceEventType.Information, 1, "Startup");
            // Closing AppTrace flushes the entry to the log file before the domain is unloaded.
            Tracer.AppTrace.Close();
        }
    }
}
