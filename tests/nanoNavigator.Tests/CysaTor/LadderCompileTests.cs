/*
 * Builds a two-rung ladder chart the way the editor does: it inserts a rung, links the rung ends
 * in a loop, and replaces a middle NoOp with a contact. Each rung then gets its own input and
 * output, and the project is compiled and then uncompiled from the image's bytes into a fresh
 * project. The test asserts that compiling succeeds with no errors, and that the rebuilt project
 * holds exactly one flow chart with exactly two rungs. The constructor gives
 * App.Config_GSMSettings a non-null value before any project is made.
 */
using System.Linq;
using CysaTor;
using NanoProject;
using NanoProject.Blocks;
using Xunit;

namespace nanoNavigator.Tests.CysaTor
{
    /// <summary>
    /// A ladder chart made as the program makes it, with its rungs from FlowChart.CreateNewRung.
    /// </summary>
    public class LadderCompileTests
    {
        public LadderCompileTests()
        {
            // The program's start sets this from its settings before any project is made.
            if (global::Utilities.App.Config_GSMSettings == null)
                global::Utilities.App.Config_GSMSettings = string.Empty;
        }

        [Fact]
        public void ANewLadderChartWithAMiddleContactAndAnInsertedRungCompilesAndUncompilesToItsRungs()
        {
            IProject project = CysaTorTests.NewProject("Rungs");
            FlowChart ladder = project.AddFlowChart("Ladder", ChartTypes.LadderChart, true);
            Rung first = ladder.FirstRung;
            // A second rung after the last one, linked as the ladder editor inserts it.
            Rung second = ladder.CreateNewRung(first.LastRow + 1);
            // The first rung's end leads to the second rung's first contact, and the second rung's
            // end leads back to the first rung's first contact, closing the scan loop.
            first.RungEnd.UpdateConnection(ConnectionTypes.Out, second.FirstContact);
            second.RungEnd.UpdateConnection(ConnectionTypes.Out, first.FirstContact);

            // A contact replaces the NoOp in a middle column of the first rung, as the editor replaces it.
            BlockBase noOp = first.FindBlock(new BlockAddress(first.FirstRow, global::Utilities.App.Product.MaxColIndex / 2));
            DecisionBlock contact = new DecisionBlock(ladder);
            contact.SwapYesNo();
            contact.Address = new BlockAddress(noOp.Address);
            // The contact takes over the NoOp's Yes and No destinations. The next line redirects
            // every connection that pointed at the NoOp, so the chain stays whole once the NoOp is
            // gone.
            contact.UpdateConnection(ConnectionTypes.Yes, noOp.FindConnection(ConnectionTypes.Yes).DestBlock);
            contact.UpdateConnection(ConnectionTypes.No, noOp.FindConnection(ConnectionTypes.No).DestBlock);
            ladder.FindAllSourceConnections(noOp).ForEach(c => c.DestBlock = contact);
            // A block is listed in its rung and in the chart, so the NoOp leaves both lists and
            // the contact joins both.
            first.DeleteBlock(noOp);
            ladder.DeleteBlock(noOp);
            first.AddBlock(contact);
            ladder.AddBlock(contact, true);
            // The middle contact tests input 0. The loop below gives the rungs inputs and outputs
            // 1 and 2, so no rung shares the middle contact's operand.
            CysaTorTests.SetOperand(contact.Expression.DecisionItems[0].Operand, project, DITypes.DIINPUT, 0);
            contact.Expression.DecisionItems[0].Condition = DecisionItem.TestCondition.ON;

            int index = 1;
            foreach (Rung rung in ladder.Rungs)
            {
                DecisionItem item = ((DecisionBlock)rung.FirstContact).Expression.DecisionItems[0];
                CysaTorTests.SetOperand(item.Operand, project, DITypes.DIINPUT, index);
                item.Condition = DecisionItem.TestCondition.ON;
                ControlItem action = ((ControlBlock)rung.FirstCoil).Expression.ControlItems[0];
                // Index is used for the output and then incremented: the first rung gets input 1
                // and output 1, the second input 2 and output 2.
                CysaTorTests.SetOperand(action.Operand, project, DITypes.DIOUTPUT, index++);
                action.Action = ControlItem.ActionTypes.TurnOn;
                rung.UpdateRungEndExpression();
            }
            foreach (BlockBase block in ladder.Blocks)
                block.ExpressionToString();

            ProjectService projectService = new ProjectService();
            CompilerService compiler = new CompilerService { ProjectService = projectService };
            CompileBuffer image;
            // On failure, the assertion message carries the compiler's log.
            Assert.True(compiler.CompileProject(project, ProjectSchema.MaxBinarySchema, out image), CysaTorTests.Log(compiler));
            Assert.Equal(0, compiler.Messages.Errors);

            IProject uploaded = projectService.CreateProject(CreationMode.New);
            Assert.True(uploaded.New());
            // Only the image's bytes go into a new buffer, as a buffer received from the
            // controller would arrive, so uncompiling cannot lean on the original project.
            CompileBuffer received = new CompileBuffer();
            received.AddRange(image.ByteBuffer);
            Assert.True(compiler.UncompileProject(uploaded, received, true), uploaded.ErrorList.ToFormattedList());
            // Single also fails the test unless the rebuilt project has exactly one flow chart.
            Assert.Equal(2, uploaded.FlowCharts.Single().Rungs.Count);
        }
    }
}
