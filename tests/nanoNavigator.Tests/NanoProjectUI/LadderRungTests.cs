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
        /// <summary>
        /// A new ladder chart's editor, whose commands run at once, with a Decision Contact
        /// dropped in a middle column of its rung.
        /// </summary>
        private static FrmLadderDiagramEditor OpenWithAContactInAMiddleColumn(UiTestHost host, out Rung rung, out int col)
        {
            IProject project = UiTestHost.NewProject();
            FlowChart ladder = project.AddFlowChart("Rungs", ChartTypes.LadderChart, true);
            FrmLadderDiagramEditor editor = EditorTests.OpenEditor<FrmLadderDiagramEditor>(host, project, ladder);
            typeof(FrmLogicEditorBase).GetField("_CommandService", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(editor, new EditorTests.ImmediateCommands());
            rung = ladder.FirstRung;
            col = App.Product.MaxColIndex / 2;
            editor.LadderToolBar_Click(LadderElementTypes.DecisionContact);
            EditorTests.Click(editor, editor.LadderChartContainer, rung.FirstRow, col, DrawingMetrics.CellCenter);
            return editor;
        }

        /// <summary>
        /// Asserts that Yes leads from column 0 through each column to the coil, and gives the type
        /// of the element in the column asked for.
        /// </summary>
        private static BlockTypes TypeInTheChainToTheCoil(Rung rung, int col)
        {
            List<BlockBase> chain = new List<BlockBase>();
            for (BlockBase block = rung.FirstContact; block is ContactBlock; block = block.FindConnection(ConnectionTypes.Yes).DestBlock)
                chain.Add(block);
            Assert.Equal(Enumerable.Range(0, App.Product.MaxColIndex), chain.Select(b => b.Col));
            Assert.Same(rung.FirstCoil, chain.Last().FindConnection(ConnectionTypes.Yes).DestBlock);
            return chain[col].Type;
        }

        [Fact]
        public void ContactDroppedInAMiddleColumnOfANewRungStandsInItsChainToTheCoil()
        {
            using (UiTestHost host = new UiTestHost())
            {
                Rung rung;
                int col;
                FrmLadderDiagramEditor editor = OpenWithAContactInAMiddleColumn(host, out rung, out col);
                editor.Save();
                editor.Close();
                Assert.Equal(BlockTypes.Decision, TypeInTheChainToTheCoil(rung, col));
            }
        }

        [Fact]
        public void AContactCutFromARungLeavesAPlaceholderInItsChainToTheCoil()
        {
            using (UiTestHost host = new UiTestHost())
            {
                Rung rung;
                int col;
                FrmLadderDiagramEditor editor = OpenWithAContactInAMiddleColumn(host, out rung, out col);
                // The contact is selected and cut, as the element's menu does.
                EditorTests.Click(editor, editor.LadderChartContainer, rung.FirstRow, col, DrawingMetrics.CellCenter);
                editor.ToolBar_Cut();
                editor.Save();
                editor.Close();
                Assert.Equal(BlockTypes.NoOp, TypeInTheChainToTheCoil(rung, col));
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
