/*
 * Exercises the simulator through the same objects the program uses. A Session loads a project
 * into SimulatorService, connects its comm object and builds its panel, and the tests read and set
 * data items, force outputs, query EasyTrac and press panel controls through that comm object and
 * panel. NewProject builds a flowchart in which a decision on the first input switches the first
 * output; its yes branch also adds one to the first register on each pass. WaitFor polls without
 * pumping messages while the simulator scans on its own, whereas Pump runs the message loop so the
 * panel can update; both give up after five seconds and then assert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using NanoBaseComm;
using NanoProject;
using NanoProject.Blocks;
using NanoSimulatorNS;
using NanoSimulatorNS.UI;
using Xunit;

namespace nanoNavigator.Tests.NanoSimulatorNS
{
    /// <summary>
    /// The simulator as the program drives it: SimulatorService loads the open project, its comm
    /// object is the controller connection of the monitor, and its panel holds the scan buttons
    /// and the I/O points. The project's chart turns O1 on while I1 is on and counts those scans
    /// in R1 (a math block).
    /// </summary>
    public class SimulatorTests
    {
        /// <summary>
        /// xUnit makes an instance for each test, so every test starts with a GSM setting of at
        /// least an empty string.
        /// </summary>
        public SimulatorTests()
        {
            if (global::Utilities.App.Config_GSMSettings == null)
                global::Utilities.App.Config_GSMSettings = string.Empty;
        }

        /// <summary>
        /// A nanoLC7 project with one chart: enable, "I1 ON?" yes: "O1 on", "R1 = R1 + 1";
        /// no: "O1 off".
        /// </summary>
        private IProject NewProject()
        {
            // After the project is created, register index 0 gets the Integer subtype in the
            // project's data set, so SetOperand below copies that subtype onto the math operands.
            IProject project = nanoNavigator.Tests.CysaTor.CysaTorTests.NewProject("Press");
            project.ProjectDS.DataItem.Select(string.Format("DataType_ID={0} AND Logical_ID='{1}'", (int)DITypes.DIREGISTER,
                DataItem.MakeLogicalID(DITypes.DIREGISTER, 0)))[0]["SubType_ID"] = (long)DISubTypes.Integer;

            FlowChart chart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
            // The chart's first block is the enable block, where the chain wired below begins.
            BlockBase enable = chart.Blocks[0];
            // Cells given as (row, col): decision at (1,0), on at (2,0), the math block at (3,0)
            // and off at (2,1).
            DecisionBlock decision = Add(chart, new DecisionBlock(chart), 1, 0);
            SetOperand(decision.Expression.DecisionItems[0].Operand, project, DITypes.DIINPUT, 0);
            decision.Expression.DecisionItems[0].Condition = DecisionItem.TestCondition.ON;
            ControlBlock on = Add(chart, new ControlBlock(chart), 2, 0);
            SetOperand(on.Expression.ControlItems[0].Operand, project, DITypes.DIOUTPUT, 0);
            on.Expression.ControlItems[0].Action = ControlItem.ActionTypes.TurnOn;
            MathBlock count = Add(chart, new MathBlock(chart), 3, 0);
            SetOperand(count.Expression.FirstOperand, project, DITypes.DIREGISTER, 0);
            count.Expression.Operator.Type = MathOperator.OpTypes.Plus;
            count.Expression.SecondOperand.DiType = DITypes.DICONSTANT;
            // The second operand is the integer constant 1, given as its bytes from BitConverter.
            count.Expression.SecondOperand.SetConstantValue(DISubTypes.Integer, BitConverter.GetBytes(1));
            SetOperand(count.Expression.ResultDataItem, project, DITypes.DIREGISTER, 0);
            ControlBlock off = Add(chart, new ControlBlock(chart), 2, 1);
            SetOperand(off.Expression.ControlItems[0].Operand, project, DITypes.DIOUTPUT, 0);
            off.Expression.ControlItems[0].Action = ControlItem.ActionTypes.TurnOff;

            // Wiring: enable to the decision; yes to on, then to the count, then back to the
            // decision; no to off, then back to the decision.
            enable.UpdateConnection(ConnectionTypes.Out, decision);
            decision.UpdateConnection(ConnectionTypes.Yes, on);
            decision.UpdateConnection(ConnectionTypes.No, off);
            on.UpdateConnection(ConnectionTypes.Out, count);
            count.UpdateConnection(ConnectionTypes.Out, decision);
            off.UpdateConnection(ConnectionTypes.Out, decision);
            // As OnToggleSimulator does before it starts the simulator.
            chart.Blocks.Sort(BlockBase.CompareByNumber);
            return project;
        }

        internal static void SetOperand(ExpressionOperand operand, IProject project, DITypes type, int index)
        {
            // The operand's subtype is read from the project's data item for that type and index,
            // so a subtype set in the data set beforehand is the one it gets.
            operand.DiType = type;
            operand.LogicalIndex = index;
            operand.DiSubType = project.GetDataItem(type, index).SubType;
        }

        internal static T Add<T>(FlowChart chart, T block, int row, int col) where T : BlockBase
        {
            // The address is set before AddBlock, so the block is already at its cell when the
            // chart takes it.
            block.Address = new BlockAddress(row, col);
            chart.AddBlock(block, true);
            return block;
        }

        /// <summary>
        /// The simulator of a loaded project, started as OnToggleSimulator starts it: initialized,
        /// its comm object connected, its panel made.
        /// </summary>
        private sealed class Session : IDisposable
        {
            public readonly IProject Project;
            public readonly SimulatorService Service = new SimulatorService();
            public readonly INanoComm Comm;
            public readonly SimulatorUIControl Panel;
            public readonly NanoSimulator Simulator;

            /// <summary>
            /// Steps in the order the program starts the simulator: load, create the comm object,
            /// initialize, connect, and only then build the panel, whose Simulator the tests drive
            /// directly.
            /// </summary>
            public Session(IProject project)
            {
                Project = project;
                Service.LoadProject(project);
                Comm = Service.CreateComm();
                Service.Initialize(10);
                Assert.True(Comm.Connect(string.Empty));
                Panel = Service.CreateUIControl();
                Simulator = Panel.Simulator;
            }

            public string Value(DITypes type, int index)
            {
                // The project's debug table serves as a one-row query. It is cleared, one row for
                // the item is added in the table's column order with the last two left null, and
                // the Value that QueryActiveDataItems leaves in that row is returned.
                DataTable table = Project.DebugDS.Tables[0];
                table.Rows.Clear();
                DataItem item = Project.GetDataItem(type, index);
                table.Rows.Add(item.Logical_ID, item.TagName, type.ToString(), type, item.SubType.ToString(), item.SubType, null, null);
                Assert.True(Comm.QueryActiveDataItems(table));
                return (string)table.Rows[0]["Value"];
            }

            public void Set(DITypes type, int index, string value)
            {
                // Sets one item through SetBitDataItems, the path the tests use for the input, and
                // asserts that the comm object accepted it.
                Assert.True(Comm.SetBitDataItems(new[] { new NanoDataItemStatus { Type = type, Index = index, Value = value } }));
            }

            public void Dispose()
            {
                // The simulator is terminated before its panel is disposed.
                Service.Terminate();
                Panel.Dispose();
            }
        }

        /// <summary>
        /// The value strings an output item has for 1 and 0, so that compares match what Value
        /// returns.
        /// </summary>
        private static string On { get { return DataItem.ConvertInt32ToDataItemValueString(DITypes.DIOUTPUT, DISubTypes.None, 1, false, false); } }
        private static string Off { get { return DataItem.ConvertInt32ToDataItemValueString(DITypes.DIOUTPUT, DISubTypes.None, 0, false, false); } }

        private static void WaitFor(Func<bool> condition)
        {
            // Sleeps without pumping messages, so the condition must be able to change while this
            // thread waits. After five seconds it stops and asserts the condition once more, so a
            // timeout fails the test.
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!condition() && DateTime.Now < end)
                System.Threading.Thread.Sleep(10);
            Assert.True(condition());
        }

        [Fact]
        public void WhileRunningTheOutputAndTheCountFollowTheInput()
        {
            using (var s = new Session(NewProject()))
            {
                Assert.True(s.Comm.SetRunMode(NanoModes.Running));
                Assert.Equal(NanoModes.Running, s.Comm.Status.Mode);
                // A few scans with the input off leave the output off and the register at 0,
                // because only the yes branch counts.
                WaitFor(() => s.Simulator.ScanCount > 3);
                Assert.Equal(Off, s.Value(DITypes.DIOUTPUT, 0));
                Assert.Equal("0", s.Value(DITypes.DIREGISTER, 0));

                s.Set(DITypes.DIINPUT, 0, On);
                WaitFor(() => s.Value(DITypes.DIOUTPUT, 0) == On);
                // A count above two shows that the register keeps rising while the input stays on.
                WaitFor(() => int.Parse(s.Value(DITypes.DIREGISTER, 0)) > 2);

                s.Set(DITypes.DIINPUT, 0, Off);
                WaitFor(() => s.Value(DITypes.DIOUTPUT, 0) == Off);
                // With the input off again, the count is noted, at least three more scans are
                // waited for, and the register must not have moved.
                int counted = int.Parse(s.Value(DITypes.DIREGISTER, 0));
                int scans = s.Simulator.ScanCount;
                WaitFor(() => s.Simulator.ScanCount > scans + 3);
                Assert.Equal(counted, int.Parse(s.Value(DITypes.DIREGISTER, 0)));

                Assert.True(s.Comm.SetRunMode(NanoModes.Stopped));
                Assert.Equal(NanoModes.Stopped, s.Comm.Status.Mode);
                // The monitor's Set Value keeps the field of its last timer edit; a register has none.
                Assert.True(s.Comm.SetValueDataItems(new[] { new NanoDataItemStatus { Type = DITypes.DIREGISTER, Index = 0, TCField = TCFields.Preset, Value = "1234" } }));
                // The register takes the value even though the status carries a timer's Preset
                // field.
                Assert.Equal("1234", s.Value(DITypes.DIREGISTER, 0));
            }
        }

        [Fact]
        public void SingleScanRunsOneScanAndLeavesItPausedStopAndStartBeginAgain()
        {
            using (var s = new Session(NewProject()))
            {
                var changes = new List<ScanModes>();
                // Records the scan mode at each state change: the single scans are asserted to
                // raise none, and the later Start and Stop one each.
                s.Service.StateChangeEvent += (o, e) => changes.Add(s.Simulator.ScanMode);
                s.Set(DITypes.DIINPUT, 0, On);

                // Two single scans with the input on run the yes branch twice: the register goes
                // from 0 to 1 to 2, the output is on and the mode is Paused.
                s.Simulator.SingleScan();
                s.Simulator.SingleScan();
                Assert.Equal(ScanModes.Paused, s.Service.ScanMode);
                Assert.Equal(2, s.Simulator.ScanCount);
                Assert.Equal("2", s.Value(DITypes.DIREGISTER, 0));
                Assert.Equal(On, s.Value(DITypes.DIOUTPUT, 0));
                Assert.Empty(changes);

                // Resuming from Paused keeps the values and the count.
                s.Simulator.Start();
                WaitFor(() => s.Simulator.ScanCount > 4);
                s.Simulator.Stop();
                int count = int.Parse(s.Value(DITypes.DIREGISTER, 0));
                Assert.True(count > 4);
                Assert.Equal("Running Stopped", string.Join(" ", changes));

                // While stopped nothing scans; starting from Stopped zeroes what is not retentive.
                System.Threading.Thread.Sleep(50);
                // After 50 ms stopped, the register must still equal the count read at Stop.
                Assert.Equal(count, int.Parse(s.Value(DITypes.DIREGISTER, 0)));
                s.Simulator.Start();
                // Starting from Stopped and pausing at once leaves both the register and the scan
                // count below the earlier count, which was above 4, so both have begun again.
                s.Simulator.Pause();
                Assert.True(int.Parse(s.Value(DITypes.DIREGISTER, 0)) < count);
                Assert.True(s.Simulator.ScanCount < count);
            }
        }

        [Fact]
        public void AForcedOutputKeepsItsForcedValueUntilUnforced()
        {
            using (var s = new Session(NewProject()))
            {
                s.Set(DITypes.DIINPUT, 0, On);
                // The output is forced off while the input is on; the force list then holds just
                // that output with its forced value.
                Assert.True(s.Comm.ForceDataItems(new[] { new NanoDataItemStatus { Type = DITypes.DIOUTPUT, Index = 0, Forced = true, Value = Off } }));
                Assert.Equal(DITypes.DIOUTPUT, s.Comm.ForceList.Single().Type);
                Assert.Equal(Off, s.Comm.ForceList.Single().Value);

                s.Simulator.SingleScan();
                s.Simulator.SingleScan();
                // Each scan turns the output on, but the forced Off is what it reads, while the
                // count still reaches 2.
                Assert.Equal(Off, s.Value(DITypes.DIOUTPUT, 0));
                Assert.Equal("2", s.Value(DITypes.DIREGISTER, 0));

                // Unforcing, with Forced false and an empty value, empties the list, and the next
                // scan leaves the output on.
                Assert.True(s.Comm.ForceDataItems(new[] { new NanoDataItemStatus { Type = DITypes.DIOUTPUT, Index = 0, Forced = false, Value = string.Empty } }));
                Assert.Empty(s.Comm.ForceList);
                s.Simulator.SingleScan();
                Assert.Equal(On, s.Value(DITypes.DIOUTPUT, 0));

                // A value item can't be forced.
                Assert.False(s.Comm.ForceDataItems(new[] { new NanoDataItemStatus { Type = DITypes.DIREGISTER, Index = 0, Forced = true, Value = "1" } }));
            }
        }

        [Fact]
        public void EasyTracShowsWhichBranchTheDecisionTook()
        {
            using (var s = new Session(NewProject()))
            {
                FlowChart chart = s.Project.FlowCharts[0];
                // The chart is registered by its execution order before the scan, so the later
                // query has its trace.
                Assert.True(s.Comm.AddEasyTracFlowchart(chart.ExecutionOrder));
                s.Set(DITypes.DIINPUT, 0, On);
                s.Simulator.SingleScan();
                Assert.True(s.Comm.QueryEasyTracStatus(true));
                NanoEasyTracStatus status = s.Comm.ActiveEasyTrac[0];
                Assert.Equal(chart.ExecutionOrder, status.FlowchartExecutionOrder);
                Assert.Equal(chart.Blocks.Count, status.BlockCount);
                // Status entry 1 is the decision, since the blocks were sorted by number: its yes
                // path was always taken and its no path never. The block in entry 4 must never
                // have run.
                var decision = new EasyTracBlockState { FCEState = status.BlockStatus[1] };
                Assert.Equal(EasyTracStates.Always, decision.BlockState);
                Assert.Equal(EasyTracStates.Always, decision.YesState);
                Assert.Equal(EasyTracStates.Never, decision.NoState);
                Assert.Equal(EasyTracStates.Never, new EasyTracBlockState { FCEState = status.BlockStatus[4] }.BlockState);
            }
        }

        [Fact]
        public void ThePanelsInputPointDrivesTheProgramAndItsLampShowsTheOutput()
        {
            using (var s = new Session(NewProject()))
            using (var form = new Form())
            {
                s.Panel.Setup(form);
                form.Controls.Add(s.Panel);
                form.Show();
                List<DigitalIOPoint> points = All(s.Panel).OfType<DigitalIOPoint>().ToList();
                // One DigitalIOPoint per input counted in the base module's config plus one per
                // output in the base configuration row.
                Assert.Equal(s.Project.Configuration.ModuleConfigList[ModuleTypes.NanoBase].Count[DITypes.DIINPUT]
                    + s.Project.Configuration.BaseConfigRow.DOUTCount, points.Count);

                // A right click latches the input on.
                Control input = points.First(p => p.Controls.Cast<Control>().Any(c => c.Text == DataItem.MakeLogicalID(DITypes.DIINPUT, 0)))
                    .Controls["pnlIOPoint"];
                // OnMouseDown is invoked on the point's inner panel with the right button, as the
                // control would receive a press.
                typeof(Control).GetMethod("OnMouseDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(input, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 1, 1, 0) });
                // A single scan lets the latched input run the yes branch, which turns the output
                // on.
                s.Simulator.SingleScan();

                DigitalIOPoint lamp = points.First(p => p.Controls.Cast<Control>().Any(c => c.Text == DataItem.MakeLogicalID(DITypes.DIOUTPUT, 0)));
                // Pump runs the message loop until the lamp's State is true, then asserts it.
                Pump(() => lamp.State);
                // After exactly one scan, the scan count box reads 1.
                Assert.Equal("1", s.Panel.Controls["txtScanCount"].Text);
            }
        }

        [Theory]
        [InlineData("42", "42")]
        // A digit past the eight the display shows is dropped, as the display drops it.
        [InlineData("123456789", "12345678")]
        public void TheOperatorDisplayShowsTheMessageAndTheEnteredValueReachesTheProgram(string typed, string value)
        {
            // A display, and a chart that shows message 1 ("Level" and an integer to enter) and,
            // once F16 tells that a value was entered, moves it to R2.
            IProject project = NewProject();
            // The display module is given hardware ID 1, and register index 1 the Integer subtype,
            // as the move's target.
            project.Configuration.ModuleConfigList[ModuleTypes.Display].HardwareID = 1;
            project.ProjectDS.DataItem.Select(string.Format("DataType_ID={0} AND Logical_ID='{1}'", (int)DITypes.DIREGISTER,
                DataItem.MakeLogicalID(DITypes.DIREGISTER, 1)))[0]["SubType_ID"] = (long)DISubTypes.Integer;
            // Message 0 gets the text field at position 0 and an entry field at position 20.
            project.Messages[0].AddMessageField(0, "Level");
            project.Messages[0].AddMessageField(20, "&deint;");
            FlowChart chart = project.AddFlowChart("Panel", ChartTypes.Flowchart, true);
            MessageBlock show = Add(chart, new MessageBlock(chart), 1, 0);
            show.Expression.Operand.LogicalIndex = 0;
            DecisionBlock entered = Add(chart, new DecisionBlock(chart), 2, 0);
            // The decision tests function key index 15 for ON.
            SetOperand(entered.Expression.DecisionItems[0].Operand, project, DITypes.DIFKEY, 15);
            entered.Expression.DecisionItems[0].Condition = DecisionItem.TestCondition.ON;
            MoveBlock move = Add(chart, new MoveBlock(chart), 3, 0);
            // The move reads message input index 0 as an integer into register index 1.
            move.Expression.OperandFrom.DiType = DITypes.DIMSGIN;
            move.Expression.OperandFrom.LogicalIndex = 0;
            move.Expression.OperandFrom.DiSubType = DISubTypes.Integer;
            SetOperand(move.Expression.OperandTo, project, DITypes.DIREGISTER, 1);
            chart.Blocks[0].UpdateConnection(ConnectionTypes.Out, show);
            show.UpdateConnection(ConnectionTypes.Out, entered);
            entered.UpdateConnection(ConnectionTypes.Yes, move);
            // The decision's no branch leads back to the decision itself, and its yes branch goes
            // to the move, which also returns to it.
            entered.UpdateConnection(ConnectionTypes.No, entered);
            move.UpdateConnection(ConnectionTypes.Out, entered);
            chart.Blocks.Sort(BlockBase.CompareByNumber);

            using (var s = new Session(project))
            using (var form = new Form())
            {
                s.Panel.Setup(form);
                form.Controls.Add(s.Panel);
                form.Show();
                s.Simulator.SingleScan();
                Control line0 = All(s.Panel).First(c => c.Name == "lblDisplayLine0");
                Pump(() => line0.Text.StartsWith("Level") && s.Panel.DataEntryActive);

                // Each character becomes a digit key, e.g. '4' gives Keys.D0 + 4, which is
                // Keys.D4; Return follows to end the entry.
                foreach (Keys key in typed.Select(c => Keys.D0 + (c - '0')).Concat(new[] { Keys.Return }))
                    s.Panel.KeyboardKeyDown(new KeyEventArgs(key));
                Pump(() => !s.Panel.DataEntryActive);
                // Once entry has ended, one more scan runs the move, and the register must read
                // the expected value, which has eight digits in the second case.
                s.Simulator.SingleScan();
                Assert.Equal(value, s.Value(DITypes.DIREGISTER, 1));
            }
        }

        /// <summary>"I1 ON?" yes: "O1 on", no: "O1 off", both back to the decision.</summary>
        internal static void AddSwitch(IProject project, FlowChart chart)
        {
            DecisionBlock decision = Add(chart, new DecisionBlock(chart), 1, 0);
            SetOperand(decision.Expression.DecisionItems[0].Operand, project, DITypes.DIINPUT, 0);
            decision.Expression.DecisionItems[0].Condition = DecisionItem.TestCondition.ON;
            ControlBlock on = Add(chart, new ControlBlock(chart), 2, 0);
            SetOperand(on.Expression.ControlItems[0].Operand, project, DITypes.DIOUTPUT, 0);
            on.Expression.ControlItems[0].Action = ControlItem.ActionTypes.TurnOn;
            ControlBlock off = Add(chart, new ControlBlock(chart), 2, 1);
            SetOperand(off.Expression.ControlItems[0].Operand, project, DITypes.DIOUTPUT, 0);
            off.Expression.ControlItems[0].Action = ControlItem.ActionTypes.TurnOff;
            chart.Blocks[0].UpdateConnection(ConnectionTypes.Out, decision);
            decision.UpdateConnection(ConnectionTypes.Yes, on);
            decision.UpdateConnection(ConnectionTypes.No, off);
            on.UpdateConnection(ConnectionTypes.Out, decision);
            off.UpdateConnection(ConnectionTypes.Out, decision);
            foreach (BlockBase block in new BlockBase[] { decision, on, off })
                block.ExpressionToString();
        }

        /// <summary>
        /// Unlike WaitFor, this calls DoEvents in a loop, so updates that need the UI thread can
        /// happen. It likewise gives up after five seconds and asserts.
        /// </summary>
        internal static void Pump(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!condition() && DateTime.Now < end)
                Application.DoEvents();
            Assert.True(condition());
        }

        /// <summary>
        /// Every descendant, depth first, each parent before its children; the control passed in
        /// isn't returned itself.
        /// </summary>
        internal static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in All(c))
                    yield return child;
            }
        }
    }
}
