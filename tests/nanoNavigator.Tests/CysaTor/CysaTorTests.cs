/*
 * Tests the compiler service end to end. Each test builds a nanoLC7 project with NewProject and
 * adds charts, data items or messages. It compiles with CompileProject at the maximum binary
 * schema and checks the result. Three tests then uncompile the image into a blank project through
 * Upload and compare the two projects. The other two inspect the image's CRC or the compiler's
 * error rows. Describe turns a chart into sorted text lines, so a chart and its uploaded copy
 * compare as plain lists. The one _ProjectService field serves each compiler from
 * NewCompilerService and makes the blank projects that uploads fill.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CysaTor;
using NanoProject;
using NanoProject.Blocks;
using Xunit;

namespace nanoNavigator.Tests.CysaTor
{
    /// <summary>
    /// The compiler through its service, as the program runs Verify, Download and Upload: a project
    /// goes to the controller image and comes back from it.
    /// </summary>
    public class CysaTorTests
    {
        /// <summary>
        /// Shared by the compilers and the upload targets in one test; NewProject is static and
        /// makes its own service instead.
        /// </summary>
        private readonly ProjectService _ProjectService = new ProjectService();

        /// <summary>
        /// xUnit builds a new instance for every test, so this guard runs before each one; it only
        /// fills the setting when it is null and leaves any value already set alone.
        /// </summary>
        public CysaTorTests()
        {
            // The program's start sets this from its settings before any project is made.
            if (global::Utilities.App.Config_GSMSettings == null)
                global::Utilities.App.Config_GSMSettings = string.Empty;
        }

        /// <summary>
        /// A project for a nanoLC7 (hardware ID 7 in the catalogue), set up the way the program
        /// sets one up for the connected controller.
        /// </summary>
        internal static IProject NewProject(string name)
        {
            // New must succeed before the name and configuration are set on the project.
            IProject project = new ProjectService().CreateProject(CreationMode.New);
            Assert.True(project.New());
            project.Name = name;
            // The base ID is set before LoadBaseUnitConfiguration, which loads the configuration
            // for it.
            project.Configuration.BaseID = 7;
            project.LoadBaseUnitConfiguration(true);
            // Takes the first catalogue row for the base module; indexing [0] throws
            // IndexOutOfRangeException if the catalogue has no row with TypeID 0 and HardwareID 7.
            DataRow row = project.ConfigurationDS.Tables["NanoModule"].Select("TypeID=0 AND HardwareID=7")[0];
            // A copy of the current base module config is filled with the catalogue's counts and
            // then applied, rather than the counts being changed in place.
            NanoConfig.ModuleConfig baseConfig = new NanoConfig.ModuleConfig(project.Configuration.ModuleConfigList[ModuleTypes.NanoBase]);
            baseConfig.Count[DITypes.DIINPUT] = Convert.ToInt32(row["DINCount"]);
            baseConfig.Count[DITypes.DIOUTPUT] = Convert.ToInt32(row["DOUTCount"]);
            baseConfig.Count[DITypes.DIAIN] = Convert.ToInt32(row["AINCount"]);
            baseConfig.Count[DITypes.DIHSC] = Convert.ToInt32(row["HSCCount"]);
            baseConfig.Count[DITypes.DISYSFLAG] = Convert.ToInt32(row["SystemFlagCount"]);
            project.ChangeModuleConfig(baseConfig, true);
            // The I/O statistics are rebuilt only after the module config has changed.
            project.Configuration.InitializeIOStats(project.ConfigurationDS);
            return project;
        }

        /// <summary>
        /// The operand's subtype is read from the project's data item, so a subtype must be set on
        /// the data item before this call. The first test sets registers 0 and 1 to Integer before
        /// their operands are set.
        /// </summary>
        internal static void SetOperand(ExpressionOperand operand, IProject project, DITypes type, int index)
        {
            operand.DiType = type;
            operand.LogicalIndex = index;
            operand.DiSubType = project.GetDataItem(type, index).SubType;
        }

        /// <summary>
        /// The address is set before AddBlock places the block. The block comes back typed as T, so
        /// callers keep the concrete block type.
        /// </summary>
        private static T Add<T>(FlowChart chart, T block, int row, int col) where T : BlockBase
        {
            block.Address = new BlockAddress(row, col);
            chart.AddBlock(block, true);
            return block;
        }

        /// <summary>
        /// The filter reads "DataType_ID=&lt;number of the type&gt; AND Logical_ID='&lt;id&gt;'",
        /// with the id built by DataItem.MakeLogicalID. [0] throws if the project has no such row.
        /// </summary>
        internal static DataRow DataItemRow(IProject project, DITypes type, int index)
        {
            return project.ProjectDS.DataItem.Select(string.Format("DataType_ID={0} AND Logical_ID='{1}'",
                (int)type, DataItem.MakeLogicalID(type, index)))[0];
        }

        /// <summary>
        /// Each block of a chart as "row,col type expression -> destinations".
        /// </summary>
        private static List<string> Describe(FlowChart chart)
        {
            // Blocks are sorted by row and then column, and connections by type, so the lines do
            // not depend on the order of the block list. A connection with no destination block
            // shows as "Type:-".
            return chart.Blocks.OrderBy(b => b.Row).ThenBy(b => b.Col).Select(b =>
                string.Format("{0},{1} {2} {3} -> {4}", b.Row, b.Col, b.Type, b.Expression.ExpressionToString(),
                    string.Join(" ", b.Connections.OrderBy(c => c.Type).Select(c => c.Type + ":" + (c.DestBlock == null ? "-" : c.DestBlock.Address.ToString())))))
                .ToList();
        }

        private CompilerService NewCompilerService()
        {
            // The compiler gets its ProjectService through the property; the upload targets use
            // the same service.
            return new CompilerService { ProjectService = _ProjectService };
        }

        internal static string Log(CompilerService compiler)
        {
            // Joins the Text column of every message row, one per line, so a failed assertion
            // shows what the compiler reported.
            return string.Join(Environment.NewLine, compiler.Messages.Rows.Cast<DataRow>().Select(r => r["Text"]));
        }

        /// <summary>
        /// An upload goes into a blank project, which takes its hardware from the image.
        /// </summary>
        private IProject Upload(CompilerService compiler, CompileBuffer image)
        {
            // The upload starts from a new project that has only been through New, so all its
            // hardware and charts come from the image.
            IProject uploaded = _ProjectService.CreateProject(CreationMode.New);
            Assert.True(uploaded.New());
            CompileBuffer received = new CompileBuffer();
            // The uncompile reads a buffer built only from the compiled image's bytes, as a buffer
            // received from a controller would be.
            received.AddRange(image.ByteBuffer);
            Assert.True(compiler.UncompileProject(uploaded, received, true), uploaded.ErrorList.ToFormattedList());
            return uploaded;
        }

        [Fact]
        public void AFlowchartDataItemsAndMessagesCompileToAnImageThatUncompilesToTheSameProject()
        {
            // Covers enable, decision, control, wait, message, math, compare and move blocks, plus
            // presets, retentive flags and message fields, in one round trip.
            IProject project = NewProject("Plant");

            // Registers used in arithmetic hold integers.
            foreach (int register in new[] { 0, 1 })
                DataItemRow(project, DITypes.DIREGISTER, register)["SubType_ID"] = (long)DISubTypes.Integer;

            // A flowchart: enable, decision, control, wait, message, math, compare and move.
            FlowChart chart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
            // AddFlowChart puts an EnableBlock first in the new chart; the cast throws if it does
            // not.
            EnableBlock enable = (EnableBlock)chart.Blocks[0];
            SetOperand(enable.Expression.DecisionItems[0].Operand, project, DITypes.DIINPUT, 0);
            enable.Expression.DecisionItems[0].Condition = DecisionItem.TestCondition.ON;

            // The other blocks go in column 0, rows 1 to 4, and in column 1, rows 1 to 3.
            DecisionBlock decision = Add(chart, new DecisionBlock(chart), 1, 0);
            SetOperand(decision.Expression.DecisionItems[0].Operand, project, DITypes.DIFLAG, 3);
            decision.Expression.DecisionItems[0].Condition = DecisionItem.TestCondition.OFF;

            ControlBlock control = Add(chart, new ControlBlock(chart), 2, 0);
            SetOperand(control.Expression.ControlItems[0].Operand, project, DITypes.DIOUTPUT, 1);
            control.Expression.ControlItems[0].Action = ControlItem.ActionTypes.Pulse;
            SetOperand(control.Expression.ControlItems[1].Operand, project, DITypes.DITMRCNTR, 2);
            control.Expression.ControlItems[1].Action = ControlItem.ActionTypes.Start;

            WaitBlock wait = Add(chart, new WaitBlock(chart), 3, 0);
            wait.Expression.WaitTimeOperand.DiType = DITypes.DICONSTANT;
            // The constant is 1500 in milliseconds, passed as the four bytes of an Int32.
            wait.Expression.WaitTimeOperand.SetConstantValue(DISubTypes.MSec, BitConverter.GetBytes(1500));

            MessageBlock show = Add(chart, new MessageBlock(chart), 4, 0);
            // The message block shows message 0, which gets its fields further down.
            show.Expression.Operand.LogicalIndex = 0;

            MathBlock math = Add(chart, new MathBlock(chart), 1, 1);
            SetOperand(math.Expression.FirstOperand, project, DITypes.DIREGISTER, 1);
            math.Expression.Operator.Type = MathOperator.OpTypes.Plus;
            math.Expression.SecondOperand.DiType = DITypes.DICONSTANT;
            math.Expression.SecondOperand.SetConstantValue(DISubTypes.Integer, BitConverter.GetBytes(5));
            SetOperand(math.Expression.ResultDataItem, project, DITypes.DIREGISTER, 0);

            CompareBlock compare = Add(chart, new CompareBlock(chart), 2, 1);
            SetOperand(compare.Expression.FirstOperand, project, DITypes.DIREGISTER, 0);
            compare.Expression.Operator.Type = CompareOperator.OpTypes.Greater;
            compare.Expression.SecondOperand.DiType = DITypes.DICONSTANT;
            compare.Expression.SecondOperand.SetConstantValue(DISubTypes.Integer, BitConverter.GetBytes(10));

            MoveBlock move = Add(chart, new MoveBlock(chart), 3, 1);
            SetOperand(move.Expression.OperandFrom, project, DITypes.DIREGISTER, 1);
            SetOperand(move.Expression.OperandTo, project, DITypes.DIAIN, 0);

            // Every block gets a destination: decision Yes runs control, wait and message and back
            // to the decision; No runs math and compare, whose Yes goes through move back and
            // whose No goes straight back. The last test shows that a missing destination fails
            // the compile.
            enable.UpdateConnection(ConnectionTypes.Out, decision);
            decision.UpdateConnection(ConnectionTypes.Yes, control);
            decision.UpdateConnection(ConnectionTypes.No, math);
            control.UpdateConnection(ConnectionTypes.Out, wait);
            wait.UpdateConnection(ConnectionTypes.Out, show);
            show.UpdateConnection(ConnectionTypes.Out, decision);
            math.UpdateConnection(ConnectionTypes.Out, compare);
            compare.UpdateConnection(ConnectionTypes.Yes, move);
            compare.UpdateConnection(ConnectionTypes.No, decision);
            move.UpdateConnection(ConnectionTypes.Out, decision);

            // As the block editors do, each block keeps its expression as text too.
            foreach (BlockBase block in chart.Blocks)
                block.ExpressionToString();

            // Data items: presets (initial values) and retentive flags.
            DataRow timer = DataItemRow(project, DITypes.DITMRCNTR, 2);
            // The timer's subtype becomes MSec before its preset is converted with MSec.
            timer["SubType_ID"] = (long)DISubTypes.MSec;
            timer["Initial_Value"] = DataItem.ConvertInt32ToDataItemValueString(DITypes.DITMRCNTR, DISubTypes.MSec, 2500, true, false);
            timer["Retentive"] = true;
            DataItemRow(project, DITypes.DIOUTPUT, 1)["Initial_Value"] =
                DataItem.ConvertInt32ToDataItemValueString(DITypes.DIOUTPUT, DISubTypes.MSec, 300, true, false);
            DataItemRow(project, DITypes.DIOUTPUT, 1)["Retentive"] = true;
            DataItemRow(project, DITypes.DIFLAG, 3)["Retentive"] = true;
            // Register 5 is not used by the chart, so its flag and subtype must survive the image
            // without any block pointing at it.
            DataItemRow(project, DITypes.DIREGISTER, 5)["Retentive"] = true;
            DataItemRow(project, DITypes.DIREGISTER, 5)["SubType_ID"] = (long)DISubTypes.Integer;

            // A message with text, a data item shown in it and an integer to enter.
            project.Messages[0].AddMessageField(0, "Level");
            project.Messages[0].AddMessageField(8, MessageField.FormatDataDisplayText(DataItem.MakeLogicalID(DITypes.DIREGISTER, 0)));
            project.Messages[0].AddMessageField(20, "&deint;");

            CompilerService compiler = NewCompilerService();
            CompileBuffer image;
            // Log is the failure message, so a failed compile shows its messages.
            Assert.True(compiler.CompileProject(project, ProjectSchema.MaxBinarySchema, out image), Log(compiler));
            // A true result and a zero error count are checked separately.
            Assert.Equal(0, compiler.Messages.Errors);

            IProject uploaded = Upload(compiler, image);

            Assert.Equal("Plant", uploaded.Name);
            // The GUID must come back too, not only the name.
            Assert.Equal(project.GUID, uploaded.GUID);
            // Single also checks that the upload has exactly one chart.
            FlowChart main = uploaded.FlowCharts.Single();
            Assert.Equal("Main", main.Name);
            Assert.Equal(ChartTypes.Flowchart, main.Type);
            // Compares every block's place, type, expression text and connection targets.
            Assert.Equal(Describe(chart), Describe(main));

            // Register 4 is never changed, so it checks that a data item left at its defaults also
            // comes back unchanged.
            foreach (var item in new[] { Tuple.Create(DITypes.DITMRCNTR, 2), Tuple.Create(DITypes.DIOUTPUT, 1),
                Tuple.Create(DITypes.DIFLAG, 3), Tuple.Create(DITypes.DIREGISTER, 5), Tuple.Create(DITypes.DIREGISTER, 4) })
            {
                DataRow before = DataItemRow(project, item.Item1, item.Item2);
                DataRow after = DataItemRow(uploaded, item.Item1, item.Item2);
                Assert.Equal(before["Retentive"], after["Retentive"]);
                Assert.Equal(before["Initial_Value"], after["Initial_Value"]);
                Assert.Equal(before["SubType_ID"], after["SubType_ID"]);
            }

            // Each field is compared as its start cell followed by its text, in order, so both
            // position and content must match.
            Assert.Equal(project.Messages[0].MessageFields.Select(f => f.StartCell + f.Text),
                uploaded.Messages[0].MessageFields.Select(f => f.StartCell + f.Text));
            // Message 1 was never filled and must stay blank after the upload.
            Assert.True(uploaded.Messages[1].IsBlank());
        }

        [Fact]
        public void ALadderChartCompilesToAnImageThatUncompilesToTheSameRung()
        {
            IProject project = NewProject("Rungs");

            // A ladder chart: its first rung's contact drives an output coil in the last column,
            // linked through the columns between them.
            FlowChart ladder = project.AddFlowChart("Ladder", ChartTypes.LadderChart, true);
            Rung rung = ladder.Rungs[0];
            // ToList copies the blocks first, so the loop does not walk the rung's list while
            // DeleteBlock may change it.
            foreach (BlockBase block in rung.Blocks.Where(b => b != rung.RungEnd).ToList())
                ladder.DeleteBlock(block);
            DecisionBlock contact = Add(ladder, new DecisionBlock(ladder), rung.FirstRow, 0);
            rung.AddBlock(contact);
            SetOperand(contact.Expression.DecisionItems[0].Operand, project, DITypes.DIINPUT, 2);
            contact.Expression.DecisionItems[0].Condition = DecisionItem.TestCondition.ON;
            // The coil sits in the last column the product allows.
            ControlBlock coil = Add(ladder, new ControlBlock(ladder), rung.FirstRow, global::Utilities.App.Product.MaxColIndex);
            rung.AddBlock(coil);
            SetOperand(coil.Expression.ControlItems[0].Operand, project, DITypes.DIOUTPUT, 3);
            coil.Expression.ControlItems[0].Action = ControlItem.ActionTypes.TurnOn;
            ladder.Blocks[0].UpdateConnection(ConnectionTypes.Out, contact);
            BlockBase link = coil;
            // Fills the columns between contact and coil from right to left. Each no-op's Yes goes
            // to the block on its right and its No to the rung end. With a last column of 3,
            // no-ops go in columns 2 and 1, and the contact's Yes path runs col 1, col 2, coil.
            for (int col = coil.Col - 1; col > 0; col--)
            {
                NoOpBlock noOp = Add(ladder, new NoOpBlock(ladder), rung.FirstRow, col);
                rung.AddBlock(noOp);
                noOp.UpdateConnection(ConnectionTypes.Yes, link);
                noOp.UpdateConnection(ConnectionTypes.No, rung.RungEnd);
                link = noOp;
            }
            contact.UpdateConnection(ConnectionTypes.Yes, link);
            contact.UpdateConnection(ConnectionTypes.No, rung.RungEnd);
            coil.UpdateConnection(ConnectionTypes.Out, rung.RungEnd);
            // The rung end links back to the contact, closing the rung, before its expression is
            // rebuilt.
            rung.RungEnd.UpdateConnection(ConnectionTypes.Out, contact);
            rung.UpdateRungEndExpression();
            foreach (BlockBase block in ladder.Blocks)
                block.ExpressionToString();

            // The compile moves the rung end one column past the coils for a while.
            CompilerService compiler = NewCompilerService();
            CompileBuffer image;
            Assert.True(compiler.CompileProject(project, ProjectSchema.MaxBinarySchema, out image), Log(compiler));

            // Upload also checks that the uncompile succeeds.
            FlowChart ladderBack = Upload(compiler, image).FlowCharts.Single();
            Assert.Equal("Ladder", ladderBack.Name);
            Assert.Equal(ChartTypes.LadderChart, ladderBack.Type);
            // Describe(ladder) runs after the compile, so this also checks that the original
            // chart's rung end is back in its column.
            Assert.Equal(Describe(ladder), Describe(ladderBack));
        }

        [Fact]
        public void ADoubleSizeMessageThatClearsItsFirstLineUploadsClearingOnlyThatLine()
        {
            IProject project = NewProject("Large");
            global::nanoNavigator.Tests.NanoSimulatorNS.SimulatorTests.AddSwitch(project, project.AddFlowChart("Main", ChartTypes.Flowchart, true));
            // A scale factor of 2.0 makes message 0 double size before its first line is set to
            // clear.
            project.Messages[0].ScaleFactor = 2.0f;
            project.Messages[0].AddMessageField(0, "Hi");
            project.Messages[0].SetLineClearFlag(0, true);

            CompilerService compiler = NewCompilerService();
            CompileBuffer image;
            Assert.True(compiler.CompileProject(project, ProjectSchema.MaxBinarySchema, out image), Log(compiler));

            // Of the four line-clear flags, only the first must come back set.
            Assert.Equal("TFFF", Upload(compiler, image).Messages[0].LineClears.ToString());
        }

        [Fact]
        public void ACellularModulesConfigRecordEndsWithTheCRCOfItsOwnBytes()
        {
            IProject project = NewProject("Cellular");
            global::nanoNavigator.Tests.NanoSimulatorNS.SimulatorTests.AddSwitch(project, project.AddFlowChart("Main", ChartTypes.Flowchart, true));
            // Only the com slot's hardware ID is changed from the project NewProject built.
            project.Configuration.ModuleConfigList[ModuleTypes.ComSlot].HardwareID = 2;

            CompilerService compiler = NewCompilerService();
            CompileBuffer image;
            Assert.True(compiler.CompileProject(project, ProjectSchema.MaxBinarySchema, out image), Log(compiler));

            // The record follows its count and target bytes; with its CRC it checks to 0.
            Assert.Equal(0, image.ComputeCRC(image.GetSectionStart(CompileBuffer.Sections.ModuleConfigData) + 2));
        }

        [Fact]
        public void ABlockWithoutADestinationIsACompileError()
        {
            // Built like the first test's start, but the control block gets no Out connection.
            IProject project = NewProject("Broken");
            FlowChart chart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
            EnableBlock enable = (EnableBlock)chart.Blocks[0];
            SetOperand(enable.Expression.DecisionItems[0].Operand, project, DITypes.DIINPUT, 0);
            enable.Expression.DecisionItems[0].Condition = DecisionItem.TestCondition.ON;
            ControlBlock control = Add(chart, new ControlBlock(chart), 1, 0);
            SetOperand(control.Expression.ControlItems[0].Operand, project, DITypes.DIOUTPUT, 0);
            control.Expression.ControlItems[0].Action = ControlItem.ActionTypes.TurnOn;
            enable.UpdateConnection(ConnectionTypes.Out, control);

            CompilerService compiler = NewCompilerService();
            CompileBuffer image;
            // CompileProject must return false for this project.
            Assert.False(compiler.CompileProject(project, ProjectSchema.MaxBinarySchema, out image));

            Assert.Equal(1, compiler.Messages.Errors);
            // Single also fails if there is not exactly one error row.
            DataRow error = compiler.Messages.Rows.Cast<DataRow>()
                .Single(r => (CompileMessageTable.MsgLevels)r["Level"] == CompileMessageTable.MsgLevels.Error);
            Assert.Equal(CompileMessageTable.MsgTypes.FlowblockMsg, (CompileMessageTable.MsgTypes)error["Type"]);
            // The row's Object is the block instance itself, so the error can point at it.
            Assert.Same(control, error["Object"]);
            Assert.Contains("The block has no destination", (string)error["Text"]);
        }
    }
}
