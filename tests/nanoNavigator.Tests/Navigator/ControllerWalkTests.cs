/*
 * Runs controller and monitor jobs from main windows opened with "/simulator", with
 * NavigatorTests.DialogDriver answering the dialogs. The class's temp project file is deleted in
 * Dispose. The constructor sets App.Config_GSMSettings to empty whenever it is null, before any
 * window is built. ToggleSimulator calls FrmMain's private OnToggleSimulator, which opens the
 * monitor as an owned form, and each test toggles it again before closing. One test follows the
 * monitor grid's cross-reference link; the other sends a project to a memory-module NanoDevice and
 * back, then scans the result in the simulator, restoring the "Memory" preference in finally.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.UI;
using NanoSimulatorNS.UI;
using nanoNavigator.Tests.NanoBaseCommTests;
using nanoNavigator.Tests.NanoProjectUI;
using nanoNavigator.Tests.NanoSimulatorNS;
using RenbeTo.NanoNavigator;
using Utilities;
using Xunit;

namespace nanoNavigator.Tests.Navigator
{
    /// <summary>
    /// Controller menu jobs as a user runs them from the main window, with the simulator or the
    /// device stand-in: what each one shows or keeps afterwards.
    /// </summary>
    public class ControllerWalkTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own random file name.
        /// </summary>
        readonly string _File = Path.Combine(Path.GetTempPath(), "ControllerWalk" + Guid.NewGuid().ToString("N").Substring(0, 8) + "." + App.ProjectFileExtention);

        public ControllerWalkTests()
        {
            if (App.Config_GSMSettings == null)
                App.Config_GSMSettings = string.Empty;
        }

        public void Dispose()
        {
            File.Delete(_File);
        }

        static void ToggleSimulator(FrmMain main)
        {
            // The handler is private and takes no arguments. The same call opens the monitor and,
            // made again, closes it.
            typeof(FrmMain).GetMethod("OnToggleSimulator", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, null);
        }

        [Fact]
        public void MonitorCrossReferenceLinkOpensTheCrossReference()
        {
            using (NavigatorTests.DialogDriver driver = new NavigatorTests.DialogDriver { SaveAs = _File })
            using (FrmMain main = NavigatorTests.NewMainWindow("/simulator"))
            {
                main.Show();
                SimulatorTests.AddSwitch(main.Project, main.Project.FlowCharts[0]);
                ToggleSimulator(main);
                FrmMonitor monitor = main.OwnedForms.OfType<FrmMonitor>().Single();
                DataGridView grid = (DataGridView)monitor.Controls.Find("dgvFlowchart", true)[0];
                // Column 5 of the first row must show the cross-reference button text from the
                // resources.
                DataGridViewCell link = grid.Rows[0].Cells[5];
                Assert.Equal(NanoProject.UI.Resources.Resources.DataItemEditor_CrossReference_Button, link.FormattedValue);
                // Calling the protected OnCellContentClick raises CellContentClick for cell (5, 0)
                // as a click on the link would.
                typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(grid, new object[] { new DataGridViewCellEventArgs(5, 0) });
                // Last() takes the most recently opened project info dialog.
                DlgProjectInfo info = Application.OpenForms.OfType<DlgProjectInfo>().Last();
                Assert.NotEmpty(UiTestHost.Field<DataGridView>(info, "dgvXRef").Rows);
                info.Close();
                ToggleSimulator(main);
                main.Close();
            }
        }

        [Fact]
        public void SimulatorRunsTheProjectReadFromTheMemoryModule()
        {
            IProject project = UiTestHost.NewProject();
            SimulatorTests.AddSwitch(project, project.AddFlowChart("Main", ChartTypes.Flowchart, true));
            project.SaveAs(_File);
            // The uploaded project is new, so the simulator's start saves it under another name.
            string uploaded = _File.Replace("ControllerWalk", "Uploaded");
            App.PrefMgr[PrefType.User].Prefix = "User.Communications";
            string memory = App.PrefMgr[PrefType.User].Item("Memory");
            try
            {
                // The device is started with "--memory-module", and its Port is stored as the
                // Memory preference before the window is shown.
                using (NanoDevice module = new NanoDevice("--memory-module"))
                using (NavigatorTests.DialogDriver driver = new NavigatorTests.DialogDriver { SaveAs = uploaded })
                using (FrmMain main = NavigatorTests.NewMainWindow(_File, "/simulator"))
                {
                    App.PrefMgr[PrefType.User].Prefix = "User.Communications";
                    App.PrefMgr[PrefType.User].UpdateDataElement("Memory", module.Port);
                    main.Show();
                    // Download must run before upload so the module has a project to return.
                    // "Memory Module" must be among the dialog texts the driver recorded.
                    NavigatorTests.ClickMenu(main, "mnuMemoryModuleDownload");
                    NavigatorTests.ClickMenu(main, "mnuMemoryModuleUpload");
                    Assert.Contains("Memory Module", driver.Messages);
                    ToggleSimulator(main);
                    FrmMonitor monitor = main.OwnedForms.OfType<FrmMonitor>().Single();
                    SimulatorUIControl panel = SimulatorTests.All(monitor).OfType<SimulatorUIControl>().Single();
                    panel.Simulator.Start();
                    // Waits for at least one completed scan, then stops the simulator before the
                    // monitor is toggled off.
                    SimulatorTests.Pump(() => panel.Simulator.ScanCount > 0);
                    panel.Simulator.Stop();
                    ToggleSimulator(main);
                    main.Close();
                }
            }
            finally
            {
                App.PrefMgr[PrefType.User].Prefix = "User.Communications";
                App.PrefMgr[PrefType.User].UpdateDataElement("Memory", memory);
                File.Delete(uploaded);
            }
        }
    }
}
