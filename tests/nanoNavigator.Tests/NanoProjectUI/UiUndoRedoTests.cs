/*
 * Drops a Control block on a new flowchart the way a user does, then checks that one undo removes
 * it and one redo restores it at the same cell. The toolbar first sets the block type, and mouse
 * events raised at the cell's center perform the drop.
 */
using System.Drawing;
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
    /// The undo/redo recorder behind a flowchart editor's Edit menu.
    /// </summary>
    public class UiUndoRedoTests
    {
        [Fact]
        public void UndoRemovesADroppedBlockAndRedoPutsItBack()
        {
            using (UiTestHost host = new UiTestHost())
            {
                IProject project = UiTestHost.NewProject();
                FlowChart chart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
                FrmFlowChartEditor editor = EditorTests.OpenEditor<FrmFlowChartEditor>(host, project, chart);

                // The toolbox's Control block is dropped on cell (3,1).
                editor.BlockToolBar_Click(BlockTypes.Control);
                // CellRectangleZoom gives the cell's rectangle at the current zoom; its center is
                // where the mouse events land.
                Rectangle cell = editor.FlowChartContainer.CellRectangleZoom(3, 1);
                Point at = new Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2);
                MouseEventArgs left = new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0);
                // A move with no button comes first, so the editor has the pointer over the cell
                // before Down, Up and Click.
                UiTestHost.Raise(editor, "Mouse_Move", new MouseEventArgs(MouseButtons.None, 0, at.X, at.Y, 0));
                UiTestHost.Raise(editor, "Mouse_Down", left);
                UiTestHost.Raise(editor, "Mouse_Up", left);
                UiTestHost.Raise(editor, "Mouse_Click", left);
                BlockAddress address = new BlockAddress(3, 1);
                Assert.Equal(BlockTypes.Control, chart.BlockReferenceForAddress(address).Type);
                // The count after the drop includes the chart's existing blocks and is the
                // baseline for undo and redo.
                int blocks = chart.BlockCount;

                editor.ToolBar_UnDo();
                Assert.Null(chart.BlockReferenceForAddress(address));
                Assert.Equal(blocks - 1, chart.BlockCount);

                editor.ToolBar_ReDo();
                Assert.Equal(BlockTypes.Control, chart.BlockReferenceForAddress(address).Type);
                Assert.Equal(blocks, chart.BlockCount);
                // The editor is disposed here, before the host is.
                editor.Dispose();
            }
        }
    }
}
