using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.UI;
using NanoProject.UI.LogicEditor;
using Utilities;
using Xunit;

namespace nanoNavigator.Tests.NanoProjectUI
{
    /// <summary>
    /// A new rung in the ladder editor, as its own drop check, insert and paste paths use it.
    /// </summary>
    public class LadderRungTests
    {
        [Fact]
        public void ContactDroppedInAMiddleColumnOfANewRungStandsInItsChainToTheCoil()
        {
            using (UiTestHost host = new UiTestHost())
            {
                IProject project = UiTestHost.NewProject();
                FlowChart ladder = project.AddFlowChart("Rungs", ChartTypes.LadderChart, true);
                FrmLadderDiagramEditor editor = EditorTests.OpenEditor<FrmLadderDiagramEditor>(host, project, ladder);
                typeof(FrmLogicEditorBase).GetField("_CommandService", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(editor, new EditorTests.ImmediateCommands());
                Rung rung = ladder.FirstRung;
                int col = App.Product.MaxColIndex / 2;

                editor.LadderToolBar_Click(LadderElementTypes.DecisionContact);
                EditorTests.Click(editor, editor.LadderChartContainer, rung.FirstRow, col, DrawingMetrics.CellCenter);
                editor.Save();
                editor.Close();

                // Yes leads from column 0 through each column to the coil, the dropped contact among them.
                List<BlockBase> chain = new List<BlockBase>();
                for (BlockBase block = rung.FirstContact; block is ContactBlock; block = block.FindConnection(ConnectionTypes.Yes).DestBlock)
                    chain.Add(block);
                Assert.Equal(Enumerable.Range(0, App.Product.MaxColIndex), chain.Select(b => b.Col));
                Assert.Equal(BlockTypes.Decision, chain[col].Type);
                Assert.Same(rung.FirstCoil, chain.Last().FindConnection(ConnectionTypes.Yes).DestBlock);
            }
        }

        [Fact]
        public void AContactCutFromARungLeavesAPlaceholderInItsChainToTheCoil()
        {
            using (UiTestHost host = new UiTestHost())
            {
                IProject project = UiTestHost.NewProject();
                FlowChart ladder = project.AddFlowChart("Rungs", ChartTypes.LadderChart, true);
                FrmLadderDiagramEditor editor = EditorTests.OpenEditor<FrmLadderDiagramEditor>(host, project, ladder);
                typeof(FrmLogicEditorBase).GetField("_CommandService", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(editor, new EditorTests.ImmediateCommands());
                Rung rung = ladder.FirstRung;
                int col = App.Product.MaxColIndex / 2;

                // A contact is dropped in a middle column, selected and cut, as the element's menu does.
                editor.LadderToolBar_Click(LadderElementTypes.DecisionContact);
                EditorTests.Click(editor, editor.LadderChartContainer, rung.FirstRow, col, DrawingMetrics.CellCenter);
                EditorTests.Click(editor, editor.LadderChartContainer, rung.FirstRow, col, DrawingMetrics.CellCenter);
                editor.ToolBar_Cut();
                editor.Save();
                editor.Close();

                List<BlockBase> chain = new List<BlockBase>();
                for (BlockBase block = rung.FirstContact; block is ContactBlock; block = block.FindConnection(ConnectionTypes.Yes).DestBlock)
                    chain.Add(block);
                Assert.Equal(Enumerable.Range(0, App.Product.MaxColIndex), chain.Select(b => b.Col));
                Assert.Equal(BlockTypes.NoOp, chain[col].Type);
                Assert.Same(rung.FirstCoil, chain.Last().FindConnection(ConnectionTypes.Yes).DestBlock);
            }
        }

        [Fact]
        public void AContactPastedOnTheEmptyRowBelowTheLastRungIsRefused()
        {
            IProject project = UiTestHost.NewProject();
            FlowChart ladder = project.AddFlowChart("Rungs", ChartTypes.LadderChart, true);
            using (UiTestHost host = new UiTestHost())
            {
                FrmLadderDiagramEditor editor = EditorTests.OpenEditor<FrmLadderDiagramEditor>(host, project, ladder);
                Rung rung = ladder.FirstRung;
                int blockCount = ladder.Blocks.Count;

                // The rung's first contact is copied and pasted on the row below the rung.
                EditorTests.Click(editor, editor.LadderChartContainer, rung.FirstRow, 0, DrawingMetrics.CellCenter);
                editor.ToolBar_Copy();
                editor.ToolBar_Paste();
                List<string> messages = EditorWalkTests.Messages(() => EditorTests.Click(editor, editor.LadderChartContainer, rung.LastRow + 1, 1, DrawingMetrics.CellCenter));

                Assert.Equal(blockCount, ladder.Blocks.Count);
                Assert.Contains(NanoProject.UI.Resources.Resources.CCP_CantPasteHeader, Assert.Single(messages));
                editor.Save();
                editor.Close();
            }
        }
    }
}
