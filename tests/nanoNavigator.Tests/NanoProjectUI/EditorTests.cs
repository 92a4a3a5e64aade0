/*
 * Tests open a flowchart or ladder editor on a fresh project inside a UiTestHost and drive it only
 * through its own handlers: toolbox clicks, mouse sequences raised by reflection, menu handlers,
 * Save and Close. OpenEditor builds the editor the way the project UI service does and has to run
 * before Click, because Click maps cell positions through that editor's container and zoom.
 * Several tests save the project to a temporary XML file and load it into a new project to check
 * that blocks, connections, rungs and notes are read back. The ladder test swaps the editor's
 * private command service for ImmediateCommands so each command runs as soon as it is issued.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;
using System.IO;
using System.Linq;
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
    /// The chart editors as the main window opens them (ProjectUIService, Show, Open), driven
    /// through their own mouse and menu handlers.
    /// </summary>
    public class EditorTests
    {
        /// <summary>
        /// Only ChartTypes.LadderChart gets the ladder editor, and every other chart type gets the
        /// flowchart editor. Project, FlowChart and Text are set before Show and Open, so the
        /// editor has its chart when it is shown and opened. The cast to T throws
        /// InvalidCastException if T does not match the editor chosen for the chart type. DoEvents
        /// lets queued window messages run before the test starts driving the editor.
        /// </summary>
        internal static T OpenEditor<T>(UiTestHost host, IProject project, FlowChart chart) where T : FrmLogicEditorBase
        {
            ProjectUIService service = new ProjectUIService();
            FrmLogicEditorBase editor = (chart.Type == ChartTypes.LadderChart)
                ? (FrmLogicEditorBase)service.CreateLadderDiagramEditor(host)
                : service.CreateFlowChartEditor(host);
            editor.Project = project;
            editor.FlowChart = chart;
            editor.Text = chart.Name;
            editor.Show();
            editor.Open(new ErrorList(), false);
            Application.DoEvents();
            return (T)editor;
        }

        /// <summary>
        /// Runs an event handler of the editor (public or not), as the control's event would.
        /// </summary>
        private static void Raise(FrmLogicEditorBase editor, string handler, EventArgs e)
        {
            // GetMethod looks for instance methods of any visibility by name. The editor is passed
            // as sender to match an (object, EventArgs) handler. An unknown name gives null and
            // Invoke then throws NullReferenceException, and an overloaded name throws
            // AmbiguousMatchException.
            editor.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Invoke(editor, new object[] { editor, e });
        }

        /// <summary>
        /// A press, release and click of the left button at a point of a cell (unzoomed cell
        /// units), as the chart surface raises them.
        /// </summary>
        internal static void Click(FrmLogicEditorBase editor, ChartContainer container, int row, int col, PointF inCell)
        {
            // CellRectangleZoom already gives the cell in zoomed pixels, so only the offset inside
            // the cell is scaled, then truncated to int. Example: at a zoom of 1.5 an in-cell
            // point (10, 20) lands at cell.X + 15, cell.Y + 30.
            Rectangle cell = container.CellRectangleZoom(row, col);
            int x = cell.X + (int)(inCell.X * container.Zoom.sx);
            int y = cell.Y + (int)(inCell.Y * container.Zoom.sy);
            MouseEventArgs move = new MouseEventArgs(MouseButtons.None, 0, x, y, 0);
            MouseEventArgs left = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            // The pointer comes from beside the point; the surface drops a move to where it already is.
            Raise(editor, "Mouse_Move", new MouseEventArgs(MouseButtons.None, 0, x + 1, y, 0));
            Raise(editor, "Mouse_Move", move);
            // Down, up and click are raised in that order, as WinForms raises them for a single
            // left click, and one MouseEventArgs instance is reused for all three.
            Raise(editor, "Mouse_Down", left);
            Raise(editor, "Mouse_Up", left);
            Raise(editor, "Mouse_Click", left);
            // Lets any messages the handlers posted run before the next step of the test.
            Application.DoEvents();
        }

        /// <summary>
        /// The main window's command service runs each editor command at once; this one does the
        /// same for an editor opened without the main window.
        /// </summary>
        internal sealed class ImmediateCommands : ICommandService
        {
            /// <summary>
            /// Runs the command directly and returns its result. The other members are no-ops or
            /// return empty values or false.
            /// </summary>
            public bool Execute(ICommand command) { return command.Execute(); }
            public string LogInfo { get { return string.Empty; } }
            public void BinaryDeserialize(Stream stream) { }
            public void BinarySerialize(Stream stream) { }
            public void Clear() { }
            public int CurrentPlaybackStep { get { return 0; } }
            public void DeSerialize(string file) { }
            public void Dump() { }
            public bool PlayBackAcitve { get { return false; } }
            /// <summary>
            /// A new empty queue is returned on each read, so anything added to it is not kept.
            /// </summary>
            public Queue<ICommand> PlayBackQueue { get { return new Queue<ICommand>(); } }
            public void PlayBackStep() { }
            public List<string> PlayBackStrings { get { return new List<string>(); } }
            public void Serialize(string file) { }
        }

        private static IProject SaveAndReload(IProject project)
        {
            // The GUID in "N" format is 32 hex digits with no hyphens, so each call gets its own
            // file name in the temp folder.
            string path = Path.Combine(Path.GetTempPath(), "nanoEditor" + Guid.NewGuid().ToString("N") + ".xml");
            project.SaveAs(path);
            // A new project in CreationMode.Existing is loaded from the saved file, so the check
            // sees only what was written to disk.
            IProject reloaded = new ProjectService().CreateProject(CreationMode.Existing);
            reloaded.Load(path);
            File.Delete(path);
            // On failure the assertion message lists the reloaded project's errors joined with ";
            // ".
            Assert.False(reloaded.HasErrors, string.Join("; ", reloaded.ErrorList.Cast<string>()));
            return reloaded;
        }

        [Fact]
        public void FlowChartEditorPlacesAndConnectsABlockThatIsSavedWithTheProject()
        {
            using (UiTestHost host = new UiTestHost())
            {
                IProject project = UiTestHost.NewProject();
                // Per the comment below, the new chart has an Enable block at cell (0,0), which is
                // where the line is drawn from.
                FlowChart chart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
                FrmFlowChartEditor editor = OpenEditor<FrmFlowChartEditor>(host, project, chart);

                // The toolbox's Control block is dropped on cell (2,0).
                editor.BlockToolBar_Click(BlockTypes.Control);
                Click(editor, editor.FlowChartContainer, 2, 0, DrawingMetrics.CellCenter);
                // The block placed by the click is found again by its address, (2,0).
                Assert.Equal(BlockTypes.Control, chart.BlockReferenceForAddress(new BlockAddress(2, 0)).Type);

                // A line from the Enable block's exit down to the new block's top.
                Click(editor, editor.FlowChartContainer, 0, 0, DrawingMetrics.AnchorPoints[(int)Anchors.BottomCenter]);
                Click(editor, editor.FlowChartContainer, 2, 0, DrawingMetrics.AnchorPoints[(int)Anchors.BlockTop]);

                // The editor saves into the project before the project file is written. The editor
                // is closed only after the reload.
                editor.Save();
                FlowChart main = SaveAndReload(project).FlowCharts.Single();
                editor.Close();
                BlockBase control = main.BlockReferenceForAddress(new BlockAddress(2, 0));
                Assert.Equal(BlockTypes.Control, control.Type);
                // The reloaded first block's Out connection must point to the same object that is
                // found at (2,0), not just a block of the same type.
                Assert.Same(control, main.Blocks[0].FindConnection(ConnectionTypes.Out).DestBlock);
                // One drawn line gives exactly one connector.
                Assert.Single(main.Connectors);
            }
        }
    

        [Fact]
        public void LadderEditorAddsARungAContactAndACoilThatAreSavedWithTheProject()
        {
            using (UiTestHost host = new UiTestHost())
            {
                IProject project = UiTestHost.NewProject();
                FlowChart ladder = project.AddFlowChart("Rungs", ChartTypes.LadderChart, true);
                FrmLadderDiagramEditor editor = OpenEditor<FrmLadderDiagramEditor>(host, project, ladder);
                // The private _CommandService is replaced by reflection, because this editor was
                // opened without the main window's command service.
                typeof(FrmLogicEditorBase).GetField("_CommandService", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(editor, new ImmediateCommands());
                // The first rung is taken before any edit, so its FirstRow still names the
                // placeholder row.
                Rung first = ladder.FirstRung;

                // A contact on the rung's placeholder, a Math coil in place of its coil, and a rung
                // below the last one.
                editor.LadderToolBar_Click(LadderElementTypes.DecisionContact);
                Click(editor, editor.LadderChartContainer, first.FirstRow, 0, DrawingMetrics.CellCenter);
                editor.LadderToolBar_Click(LadderElementTypes.MathCoil);
                // App.Product.MaxColIndex is the rightmost column, where the rung's coil sits.
                Click(editor, editor.LadderChartContainer, first.FirstRow, App.Product.MaxColIndex, DrawingMetrics.CellCenter);
                editor.LadderToolBar_Click(LadderElementTypes.Rung);
                // LastRung.LastRow + 1 is the first row below the last rung, so the new rung goes
                // after it.
                Click(editor, editor.LadderChartContainer, ladder.LastRung.LastRow + 1, 0, DrawingMetrics.CellCenter);

                editor.Save();
                // After Save the chart reports no unsaved changes.
                Assert.False(ladder.ChangesMade);
                FlowChart rungs = SaveAndReload(project).FlowCharts.Single();
                editor.Close();

                // Two rungs are expected: the first rung and the one added below it.
                Assert.Equal(2, rungs.Rungs.Count);
                // The ladder's DecisionContact and MathCoil are read back as blocks of type
                // Decision and Math.
                Assert.Equal(BlockTypes.Decision, rungs.Rungs[0].FirstContact.Type);
                Assert.Equal(BlockTypes.Math, rungs.Rungs[0].FirstCoil.Type);
            }
        }
    

        [Fact]
        public void LadderEditorAutoRouteGivesEachLinkOneConnector()
        {
            using (UiTestHost host = new UiTestHost())
            {
                IProject project = UiTestHost.NewProject();
                FlowChart ladder = project.AddFlowChart("Rungs", ChartTypes.LadderChart, true);
                FrmLadderDiagramEditor editor = OpenEditor<FrmLadderDiagramEditor>(host, project, ladder);

                // The rung's links between neighbours are routed in the first pass; the second
                // pass leaves them as they are.
                editor.AutoRouteGenerate();
                // Each connector is keyed by its first point's address and anchor, and one string
                // is built per connector.
                List<string> starts = editor.FCEConnectors.Values.Select(c => c[0].Start.Address + " " + c[0].Start.Anchor).ToList();
                Assert.NotEmpty(starts);
                // Distinct keeps the first occurrence of each start in order, so the two sequences
                // are equal only if no two connectors start at the same address and anchor.
                Assert.Equal(starts.Distinct(), starts);
                editor.Save();
                editor.Close();
            }
        }
    

        [Fact]
        public void FlowChartEditorAutoRoutesALineToABlockInAnotherRowAndColumn()
        {
            using (UiTestHost host = new UiTestHost())
            {
                IProject project = UiTestHost.NewProject();
                FlowChart chart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
                FrmFlowChartEditor editor = OpenEditor<FrmFlowChartEditor>(host, project, chart);
                editor.BlockToolBar_Click(BlockTypes.Wait);
                // The Wait block goes in row 2, column 1, which is one column off from the start
                // block at (0,0).
                Click(editor, editor.FlowChartContainer, 2, 1, DrawingMetrics.CellCenter);
                BlockBase wait = chart.BlockReferenceForAddress(new BlockAddress(2, 1));

                // The end is neither in the start's row nor in its column, so the route is searched.
                Click(editor, editor.FlowChartContainer, 0, 0, DrawingMetrics.AnchorPoints[(int)Anchors.BottomCenter]);
                Click(editor, editor.FlowChartContainer, 2, 1, DrawingMetrics.AnchorPoints[(int)Anchors.BlockTop]);

                Assert.Same(wait, chart.Blocks[0].FindConnection(ConnectionTypes.Out).DestBlock);
                editor.Save();
                // Single throws unless Save left exactly one route.
                List<ConnectorPoint> route = chart.Connectors.Values.Single();
                // The route runs from the start block's cell to the Wait block's cell and ends on
                // the block's top anchor.
                Assert.Equal(new BlockAddress(0, 0), route.First().Address);
                Assert.Equal(new BlockAddress(2, 1), route.Last().Address);
                Assert.Equal(Anchors.BlockTop, route.Last().Anchor);
                // The project is written to a new temp file, which checks only that SaveAs
                // completes without throwing.
                project.SaveAs(Path.Combine(Path.GetTempPath(), "nanoEditor" + Guid.NewGuid().ToString("N") + ".xml"));
                editor.Close();
            }
        }
    

        [Fact]
        public void FlowChartEditorEndsAStraightLineAtABlockThatLiesBeforeTheMouse()
        {
            using (UiTestHost host = new UiTestHost())
            {
                IProject project = UiTestHost.NewProject();
                FlowChart chart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
                FrmFlowChartEditor editor = OpenEditor<FrmFlowChartEditor>(host, project, chart);
                editor.BlockToolBar_Click(BlockTypes.Wait);
                Click(editor, editor.FlowChartContainer, 2, 0, DrawingMetrics.CellCenter);
                BlockBase wait = chart.BlockReferenceForAddress(new BlockAddress(2, 0));

                // The mouse is below the Wait block in the same column, so the straight run
                // reaches the block's top and connects there before its last step.
                Click(editor, editor.FlowChartContainer, 0, 0, DrawingMetrics.AnchorPoints[(int)Anchors.BottomCenter]);
                // The second click is two rows past the Wait block at (2,0), on the top-centre
                // anchor of an empty cell.
                Click(editor, editor.FlowChartContainer, 4, 0, DrawingMetrics.AnchorPoints[(int)Anchors.TopCenter]);

                Assert.Same(wait, chart.Blocks[0].FindConnection(ConnectionTypes.Out).DestBlock);
                // UiTestHost.Field reads the editor's private _InProcessLine. An empty list means
                // no line is still being drawn after the connection was made.
                Assert.Empty(UiTestHost.Field<List<Segment>>(editor, "_InProcessLine"));
                editor.Save();
                editor.Close();
            }
        }

        [Fact]
        public void FlowChartEditorPlacesAndPaintsEachToolboxBlockKindAndClosesAfterSaveWithoutAPrompt()
        {
            using (UiTestHost host = new UiTestHost())
            {
                IProject project = UiTestHost.NewProject();
                FlowChart chart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
                FrmFlowChartEditor editor = OpenEditor<FrmFlowChartEditor>(host, project, chart);
                BlockTypes[] kinds = { BlockTypes.Compare, BlockTypes.Control, BlockTypes.Decision, BlockTypes.Math,
                    BlockTypes.Message, BlockTypes.Move, BlockTypes.Wait };
                // Blocks go down rows 1 to 7 and alternate between columns 0 and 1. For example, i
                // = 2 puts Decision at (3,0) and i = 3 puts Math at (4,1).
                for (int i = 0; i < kinds.Length; i++)
                {
                    editor.BlockToolBar_Click(kinds[i]);
                    Click(editor, editor.FlowChartContainer, 1 + i, i % 2, DrawingMetrics.CellCenter);
                    Assert.Equal(kinds[i], chart.BlockReferenceForAddress(new BlockAddress(1 + i, i % 2)).Type);
                }
                // The toolbox's note is written in the note dialog.
                host.ModalDriver = form =>
                {
                    // The text is typed, and the click on OK takes the focus from it.
                    Control text = form.Controls.Find("txtNote", true)[0];
                    Button ok = (Button)form.Controls.Find("btnOK", true)[0];
                    form.ActiveControl = text;
                    text.Text = "Pump";
                    form.ActiveControl = ok;
                    ok.PerformClick();
                    return DialogResult.OK;
                };
                editor.BlockToolBar_Click(BlockTypes.Note);
                Click(editor, editor.FlowChartContainer, 0, 1, DrawingMetrics.CellCenter);

                // The whole view is painted, as the chart surface paints it.
                Control surface = editor.FlowChartContainer.FlowChart;
                // The bitmap matches the surface size, and the paint handler gets its Graphics
                // with the whole client rectangle. The check is that painting completes without
                // throwing.
                using (Bitmap bitmap = new Bitmap(surface.Width, surface.Height))
                using (Graphics g = Graphics.FromImage(bitmap))
                    Raise(editor, "FCE_Paint", new PaintEventArgs(g, surface.ClientRectangle));

                // After undo, redo and Save nothing is left to save, so Close asks nothing.
                editor.ToolBar_UnDo();
                editor.ToolBar_ReDo();
                editor.Save();
                Assert.False(chart.ChangesMade);
                editor.Close();
                // Close disposed the form, so it was not held open by a prompt.
                Assert.True(editor.IsDisposed);
                FlowChart main = SaveAndReload(project).FlowCharts.Single();
                for (int i = 0; i < kinds.Length; i++)
                    Assert.Equal(kinds[i], main.BlockReferenceForAddress(new BlockAddress(1 + i, i % 2)).Type);
                // The note dialog's text was saved with the project, and it is the only note.
                Assert.Equal("Pump", main.Notes.Values.Single().Text);
            }
        }

        [Fact]
        public void FlowChartEditorDeletesASelectedBlockAndUndoBringsItBack()
        {
            using (UiTestHost host = new UiTestHost())
            {
                IProject project = UiTestHost.NewProject();
                FlowChart chart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
                FrmFlowChartEditor editor = OpenEditor<FrmFlowChartEditor>(host, project, chart);
                editor.BlockToolBar_Click(BlockTypes.Move);
                Click(editor, editor.FlowChartContainer, 1, 0, DrawingMetrics.CellCenter);

                // A click on the block selects it; Edit > Delete removes it, Edit > Undo restores it.
                Click(editor, editor.FlowChartContainer, 1, 0, DrawingMetrics.CellCenter);
                Raise(editor, "mnuEditDelete_Click", EventArgs.Empty);
                // A deleted block can stay in Blocks with Deleted set, so the check is that no
                // Move block remains undeleted.
                Assert.DoesNotContain(chart.Blocks, b => b.Type == BlockTypes.Move && !b.Deleted);

                Raise(editor, "mnuEditUnDo_Click", EventArgs.Empty);
                Assert.Equal(BlockTypes.Move, chart.BlockReferenceForAddress(new BlockAddress(1, 0)).Type);
                // The project is written to a new temp file after the undo, which checks only that
                // SaveAs completes without throwing.
                project.SaveAs(Path.Combine(Path.GetTempPath(), "nanoEditor" + Guid.NewGuid().ToString("N") + ".xml"));
                editor.Close();
            }
        }

        [Fact]
        public void FlowChartEditorColumnHeaderClickSelectsTheColumnDrawnThere()
        {
            using (UiTestHost host = new UiTestHost())
            {
                IProject project = UiTestHost.NewProject();
                FlowChart chart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
                FrmFlowChartEditor editor = OpenEditor<FrmFlowChartEditor>(host, project, chart);

                // Column A's header is drawn right of the 20 pixel corner box; a click near its right edge.
                int x = 21 + (int)(DrawingMetrics.CellSize.Width * editor.FlowChartContainer.Zoom.sx) - 5;
                Raise(editor, "ColSelectorPnl_MouseClick", new MouseEventArgs(MouseButtons.Left, 1, x, 5, 0));
                // The editor's private _Selection is read by reflection. Its Columns must hold
                // only column 0.
                Selections selection = (Selections)typeof(FrmFlowChartEditor).GetField("_Selection", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
                Assert.Equal(new[] { 0 }, selection.Columns);
                editor.Save();
                editor.Close();
            }
        }
        [Fact]
        public void AligningABlocksTextKeepsItsRisingEdgeSymbol()
        {
            // The symbol is placed at x = 135, the right edge of the 100-wide text rectangle that
            // starts at 35, in the same row.
            BlockTextList text = new BlockTextList { new BlockText("I-00", new RectangleF(35, 35, 100, 20)), new BlockText(BlockTextSymbol.RisingEdge, new PointF(135, 35)) };
            text.AlignTextVertically(TextAlignments.Center);
            // Aligning moves the entries vertically but must leave the second entry's Symbol as
            // RisingEdge.
            Assert.Equal(BlockTextSymbol.RisingEdge, text[1].Symbol);
        }
    }
}
