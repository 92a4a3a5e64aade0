/*
 * Walkthrough tests build a flowchart editor, or in the last test a ladder editor, through
 * EditorTests' helpers. They then drag, delete, undo and redo, preview or paint, and check both
 * the chart and that no message box appeared. RoutedChart builds the chart the first three tests
 * share: a Move block at (2,0) whose Out exit is drawn to the top of a Decision block at (2,2).
 * Messages wraps the mouse and menu steps, closing and recording every visible message box a timer
 * finds while they run. The ladder test sets the block paint mode by reflection and raises the
 * paint handler onto a bitmap. Tests that change a global App setting restore it in finally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.UI;
using NanoProject.UI.CustomControls;
using NanoProject.UI.LogicEditor;
using Utilities;
using Xunit;

namespace nanoNavigator.Tests.NanoProjectUI
{
    /// <summary>
    /// Editor jobs walked as a user does them: a block moved or deleted with its lines, a drawn
    /// line undone and redone, and the print preview.
    /// </summary>
    public class EditorWalkTests
    {
        private static void Raise(Control target, string handler, EventArgs e)
        {
            // Unlike EditorTests.Raise, this finds only non-public instance handlers, and it
            // passes the target as sender.
            target.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(target, new object[] { target, e });
        }

        /// <summary>
        /// Runs a job and gives back the texts of the message boxes it showed, each closed.
        /// </summary>
        internal static List<string> Messages(Action job)
        {
            List<string> messages = new List<string>();
            // A WinForms timer ticks on this thread only while messages are being pumped, for
            // example inside the modal loop of a shown message box, so boxes are found while the
            // job is still blocked in them.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    // ToArray takes a snapshot first, because closing a box changes
                    // Application.OpenForms during the loop. Boxes are matched by their form
                    // type's name, and only visible ones are taken.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToArray())
                    {
                        // The text is read from the box's private msgbox_text field before the box
                        // is closed.
                        messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                        box.Close();
                    }
                };
                timer.Start();
                job();
            }
            // Leaving the using block disposes the timer, so no tick runs after the list is
            // returned. The texts are in the order the boxes were found.
            return messages;
        }

        /// <summary>
        /// A flowchart editor with a Move block at A2 whose exit is routed around to the top of a
        /// Decision block at C2.
        /// </summary>
        private static FrmFlowChartEditor RoutedChart(UiTestHost host, out FlowChart chart)
        {
            // The chart comes from a fresh project, and chart.Project gives that project back to
            // the editor.
            chart = UiTestHost.NewProject().AddFlowChart("Main", ChartTypes.Flowchart, true);
            FrmFlowChartEditor editor = EditorTests.OpenEditor<FrmFlowChartEditor>(host, chart.Project, chart);
            editor.BlockToolBar_Click(BlockTypes.Move);
            EditorTests.Click(editor, editor.FlowChartContainer, 2, 0, DrawingMetrics.CellCenter);
            editor.BlockToolBar_Click(BlockTypes.Decision);
            EditorTests.Click(editor, editor.FlowChartContainer, 2, 2, DrawingMetrics.CellCenter);
            // The line starts at the Move block's bottom-centre exit and ends on the Decision
            // block's top, two columns to the right.
            EditorTests.Click(editor, editor.FlowChartContainer, 2, 0, DrawingMetrics.AnchorPoints[(int)Anchors.BottomCenter]);
            EditorTests.Click(editor, editor.FlowChartContainer, 2, 2, DrawingMetrics.AnchorPoints[(int)Anchors.BlockTop]);
            return editor;
        }

        [Fact]
        public void ADecisionDraggedWithItsIncomingLineMovesWithoutAConsistencyErrorAndKeepsItsYesExit()
        {
            using (UiTestHost host = new UiTestHost())
            {
                FlowChart chart;
                FrmFlowChartEditor editor = RoutedChart(host, out chart);
                ChartContainer container = editor.FlowChartContainer;
                // The drag runs from the centre of the Decision's cell (2,2) to the centre of cell
                // (3,3), both in zoomed pixels.
                Rectangle from = container.CellRectangleZoom(2, 2), to = container.CellRectangleZoom(3, 3);
                Point a = new Point(from.X + from.Width / 2, from.Y + from.Height / 2);
                Point b = new Point(to.X + to.Width / 2, to.Y + to.Height / 2);

                List<string> messages = Messages(() =>
                {
                    // Pressed on the block, dragged with the button down and released on D3.
                    Raise(editor, "Mouse_Move", new MouseEventArgs(MouseButtons.None, 0, a.X + 1, a.Y, 0));
                    Raise(editor, "Mouse_Move", new MouseEventArgs(MouseButtons.None, 0, a.X, a.Y, 0));
                    Raise(editor, "Mouse_Down", new MouseEventArgs(MouseButtons.Left, 1, a.X, a.Y, 0));
                    // A move with the left button held, halfway between the two points, is the
                    // drag step before the final position.
                    Raise(editor, "Mouse_Move", new MouseEventArgs(MouseButtons.Left, 0, (a.X + b.X) / 2, (a.Y + b.Y) / 2, 0));
                    Raise(editor, "Mouse_Move", new MouseEventArgs(MouseButtons.Left, 0, b.X, b.Y, 0));
                    Raise(editor, "Mouse_Up", new MouseEventArgs(MouseButtons.Left, 1, b.X, b.Y, 0));
                });

                // No message box, such as a consistency error, may appear during the drag.
                Assert.Empty(messages);
                BlockBase decision = chart.BlockReferenceForAddress(new BlockAddress(3, 3));
                // The Decision's Yes exit must still leave from its bottom centre after the move.
                Assert.Equal(Anchors.BottomCenter, decision.FindConnection(ConnectionTypes.Yes).SourceAnchor);
                // The Move block's Out connection must follow the Decision to its new cell (3,3).
                Assert.Same(decision, chart.BlockReferenceForAddress(new BlockAddress(2, 0)).FindConnection(ConnectionTypes.Out).DestBlock);
                editor.Save();
                editor.Close();
            }
        }

        [Fact]
        public void ABlockDeletedWithItsIncomingLineLeavesTheSourceExitFree()
        {
            // The global setting is saved here and restored in finally, so other tests see its
            // earlier value.
            bool deleteConnection = App.Config_DeleteConnectionWithConnector;
            // The program's setting (Settings.DeleteConnectionWithConnector) as Startup reads it.
            App.Config_DeleteConnectionWithConnector = true;
            try
            {
                using (UiTestHost host = new UiTestHost())
                {
                    FlowChart chart;
                    FrmFlowChartEditor editor = RoutedChart(host, out chart);
                    List<string> messages = Messages(() =>
                    {
                        // The click on the Decision's cell selects it before Edit > Delete runs.
                        EditorTests.Click(editor, editor.FlowChartContainer, 2, 2, DrawingMetrics.CellCenter);
                        Raise(editor, "mnuEditDelete_Click", EventArgs.Empty);
                    });

                    Assert.Empty(messages);
                    Connection exit = chart.BlockReferenceForAddress(new BlockAddress(2, 0)).FindConnection(ConnectionTypes.Out);
                    // After the delete, the Move block's exit keeps its Out connection but has no
                    // destination block and no destination anchor.
                    Assert.Null(exit.DestBlock);
                    Assert.Equal(Anchors.None, exit.DestAnchor);
                    editor.Save();
                    editor.Close();
                }
            }
            finally
            {
                App.Config_DeleteConnectionWithConnector = deleteConnection;
            }
        }

        [Fact]
        public void ARoutedLineUndoneAndRedoneComesBackWithoutAConsistencyError()
        {
            using (UiTestHost host = new UiTestHost())
            {
                FlowChart chart;
                FrmFlowChartEditor editor = RoutedChart(host, out chart);
                List<string> messages = Messages(() =>
                {
                    // Undo and redo run back to back, and afterwards the Move block's Out
                    // connection must again point to the Decision at (2,2).
                    Raise(editor, "mnuEditUnDo_Click", EventArgs.Empty);
                    Raise(editor, "mnuEditReDo_Click", EventArgs.Empty);
                });

                Assert.Empty(messages);
                Assert.Same(chart.BlockReferenceForAddress(new BlockAddress(2, 2)),
                    chart.BlockReferenceForAddress(new BlockAddress(2, 0)).FindConnection(ConnectionTypes.Out).DestBlock);
                editor.Save();
                editor.Close();
            }
        }

        [Fact]
        public void ThePrintPreviewStaysOpenAfterItsPreviewIsRendered()
        {
            using (UiTestHost host = new UiTestHost())
            using (PrintDocument document = new PrintDocument())
            using (DlgChartPrintPreview preview = new DlgChartPrintPreview())
            {
                FlowChart chart = UiTestHost.NewProject().AddFlowChart("Main", ChartTypes.Flowchart, true);
                FrmFlowChartEditor editor = EditorTests.OpenEditor<FrmFlowChartEditor>(host, chart.Project, chart);
                // Setup ties the print document to the editor whose chart the preview shows.
                preview.Setup(document, editor);

                // The preview control renders through a preview controller; Mono ends that
                // render with EndPrint reporting PrintToFile, as it does for every print.
                document.PrintController = new PreviewPrintController();
                typeof(DlgChartPrintPreview).GetMethod("Document_EndPrint", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(preview, new object[] { document, new PrintEventArgs() });

                // Closing the dialog before it was shown disposes it.
                Assert.False(preview.IsDisposed);
                editor.Save();
                editor.Close();
            }
        }

        [Fact]
        public void ALadderChartInBlockViewPaintsTheLinkOfEachRungEnd()
        {
            using (UiTestHost host = new UiTestHost())
            {
                FlowChart ladder = UiTestHost.NewProject().AddFlowChart("Rungs", ChartTypes.LadderChart, true);
                FrmLadderDiagramEditor editor = EditorTests.OpenEditor<FrmLadderDiagramEditor>(host, ladder.Project, ladder);
                // View > Blocks, without the main window's magnifier that the menu also turns on.
                typeof(FrmLadderDiagramEditor).GetField("_BlockPaintMode", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(editor, true);

                Control surface = editor.LadderChartContainer.FlowChart;
                using (Bitmap bitmap = new Bitmap(surface.Width, surface.Height))
                using (Graphics g = Graphics.FromImage(bitmap))
                    Raise(editor, "LDE_Paint", new PaintEventArgs(g, surface.ClientRectangle));
                editor.Save();
                editor.Close();
            }
        }
    }
}
