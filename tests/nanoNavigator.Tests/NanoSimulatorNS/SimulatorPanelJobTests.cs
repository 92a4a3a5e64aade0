/*
 * Runs a small flowchart on the simulator from the main window and checks that inputs set on the
 * simulator panel reach the program, the monitor grid and the chart's tracking states. Simulate
 * saves a new project to a temp file, builds the chart, starts the simulator through FrmMain's
 * private OnToggleSimulator and presses Start. It then hands the monitor, panel and chart to the
 * test, and afterwards presses Stop and closes both windows. Tests wait on conditions by polling
 * with SimulatorTests.Pump. The last test needs no window: it saves a chart to a file and reads it
 * back.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using nanoNavigator.Tests.Navigator;
using NanoProject;
using NanoProject.Blocks;
using NanoSimulatorNS.UI;
using RenbeTo.NanoNavigator;
using Utilities;
using Xunit;

namespace nanoNavigator.Tests.NanoSimulatorNS
{
    /// <summary>
    /// The simulator as the user reaches it: Controller › Simulator in the main window, with the
    /// chart open and the monitor window showing the simulator panel (with an operator display)
    /// above the monitor grid. The chart: enable, "K0 ON?" yes: "O1 on", no: "O1 off", then
    /// "R3 = AI1", back to the decision.
    /// </summary>
    public class SimulatorPanelJobTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test first makes sure
        /// App.Config_GSMSettings is not null.
        /// </summary>
        public SimulatorPanelJobTests()
        {
            if (App.Config_GSMSettings == null)
                App.Config_GSMSettings = string.Empty;
        }

        private static void Simulate(Action<FrmMonitor, SimulatorUIControl, FlowChart> job)
        {
            // A random 8-hex-character suffix keeps each run's project file distinct in the temp
            // folder.
            string file = Path.Combine(Path.GetTempPath(), "SimulatorPanel" + Guid.NewGuid().ToString("N").Substring(0, 8) + "." + App.ProjectFileExtention);
            // The driver is given the path for the Save As prompt; its Messages must still be
            // empty after the simulator starts.
            using (NavigatorTests.DialogDriver driver = new NavigatorTests.DialogDriver { SaveAs = file })
            using (FrmMain main = NavigatorTests.NewMainWindow("/simulator"))
            {
                // The save dialog opens in the last folder.
                App.PrefMgr[PrefType.User].Prefix = "User";
                // Sets the user's last directory to the temp folder, so the save dialog opens
                // there.
                App.PrefMgr[PrefType.User].UpdateDataElement("LastDirectory", Path.GetTempPath());
                main.Show();
                IProject project = main.Project;
                // A display module gets hardware ID 1 in the configuration.
                project.Configuration.ModuleConfigList[ModuleTypes.Display].HardwareID = 1;
                // Register index 2 is given the Integer sub-type directly in the project's
                // DataItem table, through the row found by type ID and logical ID.
                project.ProjectDS.DataItem.Select(string.Format("DataType_ID={0} AND Logical_ID='{1}'", (int)DITypes.DIREGISTER,
                    DataItem.MakeLogicalID(DITypes.DIREGISTER, 2)))[0]["SubType_ID"] = (long)DISubTypes.Integer;
                FlowChart chart = project.FlowCharts[0];
                // Blocks are placed by (row, column): the decision at (1,0), on at (2,0), off at
                // (2,1) and move at (3,0).
                DecisionBlock decision = SimulatorTests.Add(chart, new DecisionBlock(chart), 1, 0);
                SimulatorTests.SetOperand(decision.Expression.DecisionItems[0].Operand, project, DITypes.DIFKEY, 0);
                decision.Expression.DecisionItems[0].Condition = DecisionItem.TestCondition.ON;
                ControlBlock on = SimulatorTests.Add(chart, new ControlBlock(chart), 2, 0);
                SimulatorTests.SetOperand(on.Expression.ControlItems[0].Operand, project, DITypes.DIOUTPUT, 0);
                on.Expression.ControlItems[0].Action = ControlItem.ActionTypes.TurnOn;
                ControlBlock off = SimulatorTests.Add(chart, new ControlBlock(chart), 2, 1);
                SimulatorTests.SetOperand(off.Expression.ControlItems[0].Operand, project, DITypes.DIOUTPUT, 0);
                off.Expression.ControlItems[0].Action = ControlItem.ActionTypes.TurnOff;
                MoveBlock move = SimulatorTests.Add(chart, new MoveBlock(chart), 3, 0);
                SimulatorTests.SetOperand(move.Expression.OperandFrom, project, DITypes.DIAIN, 0);
                SimulatorTests.SetOperand(move.Expression.OperandTo, project, DITypes.DIREGISTER, 2);
                // Wires the loop: start to decision, Yes to on, No to off, both to move, and move
                // back to decision, so every scan goes through the decision again.
                chart.Blocks[0].UpdateConnection(ConnectionTypes.Out, decision);
                decision.UpdateConnection(ConnectionTypes.Yes, on);
                decision.UpdateConnection(ConnectionTypes.No, off);
                on.UpdateConnection(ConnectionTypes.Out, move);
                off.UpdateConnection(ConnectionTypes.Out, move);
                move.UpdateConnection(ConnectionTypes.Out, decision);

                // The private toggle is invoked by reflection as the Controller menu would invoke
                // it.
                typeof(FrmMain).GetMethod("OnToggleSimulator", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, null);
                Assert.Empty(driver.Messages);
                FrmMonitor monitor = Application.OpenForms.OfType<FrmMonitor>().Single();
                // Single fails if the monitor holds no simulator panel or more than one.
                SimulatorUIControl panel = SimulatorTests.All(monitor).OfType<SimulatorUIControl>().Single();
                // Start is pressed through the MouseDown helper below, not with a click.
                MouseDown(panel.Controls["btnStart"], MouseButtons.Left);
                job(monitor, panel, chart);
                MouseDown(panel.Controls["btnStop"], MouseButtons.Left);
                monitor.Close();
                main.Close();
            }
            // The file is deleted only after the using blocks have disposed the window and the
            // driver.
            File.Delete(file);
        }

        /// <summary>
        /// Calls Control's protected OnMouseDown by reflection with a one-click event at (1,1),
        /// raising MouseDown as a real press would.
        /// </summary>
        private static void MouseDown(Control control, MouseButtons button)
        {
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(button, 1, 1, 1, 0) });
        }

        /// <summary>
        /// Searches the whole monitor control tree for dgvFlowchart and returns the bound Value of
        /// the row whose first cell holds the item's logical ID; it returns null while that row has
        /// not appeared, so Pump keeps waiting.
        /// </summary>
        private static object GridValue(FrmMonitor monitor, DITypes type, int index)
        {
            DataGridView grid = (DataGridView)monitor.Controls.Find("dgvFlowchart", true)[0];
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (string)r.Cells[0].Value == DataItem.MakeLogicalID(type, index));
            return row == null ? null : ((DataRowView)row.DataBoundItem)["Value"];
        }

        [Fact]
        public void TheDisplaysKeyAndTheAnalogInputReachTheProgramAndTheMonitorGridShowsThem()
        {
            Simulate((monitor, panel, chart) =>
            {
                // Waits until output 0 and key 0 both show OFF, so the No branch has run with the
                // key released.
                SimulatorTests.Pump(() => Equals(GridValue(monitor, DITypes.DIOUTPUT, 0), "OFF") && Equals(GridValue(monitor, DITypes.DIFKEY, 0), "OFF"));

                // A right click latches key 0 (K0) on; the up/down box sets AI1.
                MouseDown(SimulatorTests.All(panel).First(c => c.Name == "lblKey0"), MouseButtons.Right);
                ((NumericUpDown)SimulatorTests.All(panel).OfType<AnalogIOPoint>().First().Controls["upDnValue"]).Value = 5;
                // Waits for the Yes branch to turn output 0 ON and for the move to copy 5 into
                // register 2.
                SimulatorTests.Pump(() => Equals(GridValue(monitor, DITypes.DIOUTPUT, 0), "ON") && Equals(GridValue(monitor, DITypes.DIREGISTER, 2), "5"));
            });
        }

        [Fact]
        public void TheOpenChartTracksTheBlocksTheSimulatorRuns()
        {
            Simulate((monitor, panel, chart) =>
            {
                // The on and off blocks are found by the addresses they were placed at.
                BlockBase on = chart.Blocks.First(b => b.Address.Row == 2 && b.Address.Col == 0);
                BlockBase off = chart.Blocks.First(b => b.Address.Row == 2 && b.Address.Col == 1);
                // Before the key is pressed, the off block runs on every scan and the on block
                // never runs.
                SimulatorTests.Pump(() => off.EasyTracState.BlockState == EasyTracStates.Always && on.EasyTracState.BlockState == EasyTracStates.Never);
                MouseDown(SimulatorTests.All(panel).First(c => c.Name == "lblKey0"), MouseButtons.Right);
                SimulatorTests.Pump(() => on.EasyTracState.BlockState == EasyTracStates.Always && off.EasyTracState.BlockState == EasyTracStates.Never);

                // Paused, the chart keeps showing the last single scan over the following updates.
                MouseDown(panel.Controls["btnPause"], MouseButtons.Left);
                MouseDown(panel.Controls["btnSingleScan"], MouseButtons.Left);
                // After a single scan, a second of pumping lets later updates arrive; the tracking
                // states must still match that scan.
                DateTime later = DateTime.Now.AddSeconds(1);
                SimulatorTests.Pump(() => DateTime.Now > later);
                Assert.Equal(EasyTracStates.Always, on.EasyTracState.BlockState);
                Assert.Equal(EasyTracStates.Never, off.EasyTracState.BlockState);
            });
        }

        /// <summary>
        /// Saves a chart with one decision block to a file, loads it into a new project and
        /// compares the decision's inside and outside item lists.
        /// </summary>
        [Fact]
        public void AChartReadFromItsFileHasTheBlockTextsTheEditorTracks()
        {
            // The ladder editor lays out a contact from its block texts, so a chart opened from
            // its file for tracking needs them.
            IProject project = nanoNavigator.Tests.CysaTor.CysaTorTests.NewProject("Texts");
            FlowChart chart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
            DecisionBlock decision = SimulatorTests.Add(chart, new DecisionBlock(chart), 1, 0);
            SimulatorTests.SetOperand(decision.Expression.DecisionItems[0].Operand, project, DITypes.DIINPUT, 0);
            decision.Expression.DecisionItems[0].Condition = DecisionItem.TestCondition.ON;
            // The expression string and block text are rebuilt before saving, which fills the
            // lists compared below; NotEmpty checks the outside list.
            decision.ExpressionToString();
            decision.UpdateBlockText();
            chart.Save(true);
            string file = Path.Combine(Path.GetTempPath(), "Texts" + Guid.NewGuid().ToString("N").Substring(0, 8) + "." + App.ProjectFileExtention);
            project.SaveAs(file);
            try
            {
                // A separate project object is read back from the file, so the comparison is
                // against what was loaded, not the object that was written.
                IProject read = new ProjectService().CreateProject(CreationMode.Existing);
                read.Load(file);
                BlockBase readDecision = read.FlowCharts[0].Blocks.Single(b => b.Type == BlockTypes.Decision);
                Assert.NotEmpty(decision.OutsideBlockDiList);
                Assert.Equal(decision.OutsideBlockDiList, readDecision.OutsideBlockDiList);
                Assert.Equal(decision.InsideBlockOperandList, readDecision.InsideBlockOperandList);
            }
            finally
            {
                // Removes the file whether or not the comparisons passed.
                File.Delete(file);
            }
        }
    }
}
