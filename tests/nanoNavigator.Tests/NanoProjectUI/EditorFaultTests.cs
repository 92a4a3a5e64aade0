using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CysaTor;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.UI;
using NanoProject.UI.LogicEditor;
using nanoNavigator.Tests.Navigator;
using Utilities;
using Xunit;

namespace nanoNavigator.Tests.NanoProjectUI
{
    /// <summary>
    /// Faults found in the chart editors: an uploaded ladder chart's routes on open, the Yes/No
    /// labels of a decision block, and cutting a tall flowchart block with its lines.
    /// </summary>
    public class EditorFaultTests
    {
        [Fact]
        public void AnUploadedLadderChartOpensWithoutAutoRoutingErrors()
        {
            byte[] bytes;
            UploadJobTests.LadderProject(out bytes);
            CompileBuffer image = new CompileBuffer();
            image.AddRange(bytes);
            IProject uploaded = new ProjectService().CreateProject(CreationMode.New);
            Assert.True(uploaded.New());
            Assert.True(new CompilerService { ProjectService = new ProjectService() }.UncompileProject(uploaded, image, true));
            FlowChart ladder = uploaded.FlowCharts.Single();
            Assert.True(ladder.AutoRouteOnOpen);

            // Every message box that opens is noted and closed.
            List<string> messages = EditorWalkTests.Messages(() =>
            {
                using (UiTestHost host = new UiTestHost())
                    EditorTests.OpenEditor<FrmLogicEditorBase>(host, uploaded, ladder).Close();
            });
            Assert.Empty(messages);
            Assert.False(ladder.AutoRouteOnOpen);
        }

        /// <summary>
        /// The share of the ink of a label, drawn where the decision block puts the label of its
        /// bottom exit, that the painted block holds.
        /// </summary>
        private static double BottomLabelMatch(Bitmap painted, DrawingCache cache, string label)
        {
            using (Bitmap alone = new Bitmap(painted.Width, painted.Height))
            using (Graphics g = Graphics.FromImage(alone))
            {
                g.Clear(Color.White);
                g.DrawString(label, cache.BlockNumberFont, Brushes.Black, new PointF(
                    DrawingMetrics.BlockCenter.X - g.MeasureString(label, cache.BlockNumberFont).Width - 2,
                    DrawingMetrics.BlockBottomY - cache.BlockEdgePen.Width));
                int ink = 0, matched = 0;
                for (int x = 0; x < alone.Width; x++)
                    for (int y = 0; y < alone.Height; y++)
                        if (alone.GetPixel(x, y).GetBrightness() < 0.5f)
                        {
                            ink++;
                            if (painted.GetPixel(x, y).GetBrightness() < 0.5f)
                                matched++;
                        }
                return (double)matched / ink;
            }
        }

        [Fact]
        public void ADecisionBlockLabelsYesTheExitItsYesConnectionLeaves()
        {
            IProject project = UiTestHost.NewProject();
            FlowChart chart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
            DecisionBlock decision = new DecisionBlock(chart) { Address = new BlockAddress(1, 0) };
            // A new decision's Yes leaves its bottom centre.
            Assert.Equal(Anchors.BottomCenter, decision.FindConnection(ConnectionTypes.Yes).SourceAnchor);
            Cell cell = new Cell(decision.Address) { Block = decision };
            // The flowchart editor's own drawing cache, filled from the project preferences as it opens.
            using (UiTestHost host = new UiTestHost())
            using (FrmFlowChartEditor editor = EditorTests.OpenEditor<FrmFlowChartEditor>(host, project, chart))
            using (Bitmap painted = new Bitmap((int)DrawingMetrics.CellSize.Width, (int)DrawingMetrics.CellSize.Height))
            using (Graphics g = Graphics.FromImage(painted))
            {
                DrawingCache cache = (DrawingCache)typeof(FrmFlowChartEditor).GetField("_DrawingCache", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
                g.Clear(Color.White);
                new FCE_Draw(cache).DiamondBlock(g, new Cells(3, 3, null), cell, new Selections(), new SegmentPoint(), false, false);
                Assert.True(BottomLabelMatch(painted, cache, NanoProject.UI.Resources.Resources.Label_Yes) >
                    BottomLabelMatch(painted, cache, NanoProject.UI.Resources.Resources.Label_No), "the bottom exit is not labelled Yes");
                editor.Save();
                Assert.False(chart.ChangesMade);
                editor.Close();
                Assert.True(editor.IsDisposed);
            }
        }

        [Fact]
        public void ATallBlockCutAndPastedWithItsTargetKeepsTheLineFromItsBottom()
        {
            IProject project = UiTestHost.NewProject();
            FlowChart chart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
            // Every message box that opens is noted and closed.
            List<string> messages = EditorWalkTests.Messages(() =>
            {
                using (UiTestHost host = new UiTestHost())
                {
                    FrmFlowChartEditor editor = EditorTests.OpenEditor<FrmFlowChartEditor>(host, project, chart);
                    editor.BlockToolBar_Click(BlockTypes.Move);
                    EditorTests.Click(editor, editor.FlowChartContainer, 1, 1, DrawingMetrics.CellCenter);
                    editor.BlockToolBar_Click(BlockTypes.Wait);
                    EditorTests.Click(editor, editor.FlowChartContainer, 5, 1, DrawingMetrics.CellCenter);
                    editor.Save();
                    editor.Close();
                    // A chart file may hold a block three rows tall.
                    BlockBase move = chart.BlockReferenceForAddress(new BlockAddress(1, 1));
                    move.Height = 3;
                    editor = EditorTests.OpenEditor<FrmFlowChartEditor>(host, project, chart);
                    // A line from the tall block's exit, on its last row, to the Wait block's top.
                    EditorTests.Click(editor, editor.FlowChartContainer, 3, 1, DrawingMetrics.AnchorPoints[(int)Anchors.BottomCenter]);
                    EditorTests.Click(editor, editor.FlowChartContainer, 5, 1, DrawingMetrics.AnchorPoints[(int)Anchors.BlockTop]);
                    Assert.Equal(Anchors.BlockTop, move.FindConnection(ConnectionTypes.Out).DestAnchor);

                    // Column B is selected, cut and pasted in column A.
                    int x = 21 + (int)(DrawingMetrics.CellSize.Width * editor.FlowChartContainer.Zoom.sx * 2) - 5;
                    UiTestHost.Raise(editor, "ColSelectorPnl_MouseClick", new MouseEventArgs(MouseButtons.Left, 1, x, 5, 0));
                    editor.ToolBar_Cut();
                    editor.ToolBar_Paste();
                    editor.FlowChartContainer.SetTopCell(new BlockAddress(0, 0));
                    EditorTests.Click(editor, editor.FlowChartContainer, 1, 0, DrawingMetrics.CellCenter);

                    editor.Save();
                    BlockBase pasted = chart.BlockReferenceForAddress(new BlockAddress(1, 0));
                    Assert.Equal(3, pasted.Height);
                    Assert.Equal(Anchors.BlockTop, pasted.FindConnection(ConnectionTypes.Out).DestAnchor);
                    List<ConnectorPoint> route = chart.Connectors.Values.Single();
                    Assert.Equal(new BlockAddress(3, 0), route.First().Address);
                    Assert.Equal(new BlockAddress(5, 0), route.Last().Address);
                    editor.Close();
                }
            });
            Assert.Empty(messages);
        }

        /// <summary>
        /// A flowchart editor with a Decision block at B2 and a Wait block at D4.
        /// </summary>
        private static FrmFlowChartEditor OpenWithADecisionAndAWait(UiTestHost host, IProject project, FlowChart chart)
        {
            FrmFlowChartEditor editor = EditorTests.OpenEditor<FrmFlowChartEditor>(host, project, chart);
            editor.BlockToolBar_Click(BlockTypes.Decision);
            EditorTests.Click(editor, editor.FlowChartContainer, 1, 1, DrawingMetrics.CellCenter);
            editor.BlockToolBar_Click(BlockTypes.Wait);
            EditorTests.Click(editor, editor.FlowChartContainer, 3, 3, DrawingMetrics.CellCenter);
            return editor;
        }

        [Fact]
        public void ATallDecisionWhoseNoLineLeavesItsTopRowIsCut()
        {
            IProject project = UiTestHost.NewProject();
            FlowChart chart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
            using (UiTestHost host = new UiTestHost())
            {
                FrmFlowChartEditor editor = OpenWithADecisionAndAWait(host, project, chart);
                editor.Save();
                editor.Close();
                // A chart file may hold a decision three rows tall.
                chart.BlockReferenceForAddress(new BlockAddress(1, 1)).Height = 3;
                editor = EditorTests.OpenEditor<FrmFlowChartEditor>(host, project, chart);
                // The No line is drawn from the right anchor of the decision's top row to the Wait block.
                EditorTests.Click(editor, editor.FlowChartContainer, 1, 1, DrawingMetrics.AnchorPoints[(int)Anchors.BlockRightSide]);
                EditorTests.Click(editor, editor.FlowChartContainer, 3, 3, DrawingMetrics.AnchorPoints[(int)Anchors.BlockTop]);

                // A click on the decision selects it, and it is cut.
                EditorTests.Click(editor, editor.FlowChartContainer, 2, 1, DrawingMetrics.CellCenter);
                editor.ToolBar_Cut();
                Assert.Null(chart.BlockReferenceForAddress(new BlockAddress(1, 1)));
                editor.Save();
                editor.Close();
            }
        }

        [Fact]
        public void ADecisionWhoseNoLineLeavesItsLowerRightAnchorIsHoveredAgain()
        {
            IProject project = UiTestHost.NewProject();
            FlowChart chart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
            using (UiTestHost host = new UiTestHost())
            {
                FrmFlowChartEditor editor = OpenWithADecisionAndAWait(host, project, chart);
                // The No line is drawn from the decision's lower right anchor to the Wait block.
                EditorTests.Click(editor, editor.FlowChartContainer, 1, 1, DrawingMetrics.AnchorPoints[(int)Anchors.BlockRightBottomSide]);
                EditorTests.Click(editor, editor.FlowChartContainer, 3, 3, DrawingMetrics.AnchorPoints[(int)Anchors.BlockTop]);
                Assert.Equal(Anchors.BlockRightBottomSide, chart.BlockReferenceForAddress(new BlockAddress(1, 1)).FindConnection(ConnectionTypes.No).SourceAnchor);

                // The mouse comes back over the decision's right anchor, which is in use and does not light.
                EditorTests.Click(editor, editor.FlowChartContainer, 1, 1, DrawingMetrics.AnchorPoints[(int)Anchors.BlockRightSide]);
                Assert.Equal(Anchors.None, UiTestHost.Field<Cells>(editor, "_Cells")[1, 1].HotZone);
                editor.Save();
                editor.Close();
            }
        }
    }
}
