/*
 * Drives the flowchart block dialogs and the data item picker through their private controls and
 * handlers, with UiTestHost raising handlers by name and reading fields by reflection. Click turns
 * a point inside a cell into surface coordinates and replays the mouse sequence the chart surface
 * would raise, so placing blocks and drawing connections go through the editor's own code. A modal
 * driver set on the host answers the dialog that a double click opens. The test then checks the
 * block's expression, saves, and compiles the project. The picker tests show the picker without an
 * owner and check whether its callback fired and whether it disposed itself.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CysaTor;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.UI;
using NanoProject.UI.BlockEditDialogs;
using NanoProject.UI.CustomControls;
using NanoProject.UI.LogicEditor;
using Utilities;
using Xunit;

namespace nanoNavigator.Tests.NanoProjectUI
{
    /// <summary>
    /// The block edit dialogs as the flowchart editor opens them, driven through their own
    /// controls and handlers.
    /// </summary>
    public class BlockDialogJobTests
    {
        /// <summary>
        /// Press, release and click at a point of a cell (unzoomed cell units), then the given
        /// mouse handler, as the chart surface raises them.
        /// </summary>
        private static void Click(FrmFlowChartEditor editor, int row, int col, PointF inCell, string then = null)
        {
            // The cell rectangle is already zoomed, but the offset inside it is in unzoomed units,
            // so the offset is scaled by the zoom factors: with sx at 1.5, an offset of 10 becomes
            // 15 pixels from the cell's left edge.
            Rectangle cell = editor.FlowChartContainer.CellRectangleZoom(row, col);
            int x = cell.X + (int)(inCell.X * editor.FlowChartContainer.Zoom.sx);
            int y = cell.Y + (int)(inCell.Y * editor.FlowChartContainer.Zoom.sy);
            MouseEventArgs left = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            // The pointer moves to a neighbouring pixel and then onto the point, so the move
            // handler sees a real change of position before the press, as a live mouse would
            // produce.
            UiTestHost.Raise(editor, "Mouse_Move", new MouseEventArgs(MouseButtons.None, 0, x + 1, y, 0));
            UiTestHost.Raise(editor, "Mouse_Move", new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
            // The null filter drops the optional extra handler. Without then, only press, release
            // and click are raised, all with the same left-button arguments.
            foreach (string handler in new[] { "Mouse_Down", "Mouse_Up", "Mouse_Click", then }.Where(h => h != null))
                UiTestHost.Raise(editor, handler, left);
            // Pumps queued messages so repaints or deferred work posted by the handlers run before
            // the caller inspects the chart.
            Application.DoEvents();
        }

        [Fact]
        public void ControlBlockEditedThroughItsDialogMakesAProgramThatCompiles()
        {
            using (UiTestHost host = new UiTestHost())
            {
                IProject project = UiTestHost.NewProject();
                FlowChart chart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
                FrmFlowChartEditor editor = EditorTests.OpenEditor<FrmFlowChartEditor>(host, project, chart);

                // Enable -> Control, and the Control block's exit back into its own top.
                editor.BlockToolBar_Click(BlockTypes.Control);
                // Places the Control block chosen on the toolbar at row 1, column 0, below the
                // block at 0,0.
                Click(editor, 1, 0, DrawingMetrics.CellCenter);
                // Clicking a bottom-centre anchor starts a connection and clicking a block top
                // ends it. The first pair links 0,0 to the Control block; the second pair links
                // the Control block's own bottom to its top, forming a loop.
                Click(editor, 0, 0, DrawingMetrics.AnchorPoints[(int)Anchors.BottomCenter]);
                Click(editor, 1, 0, DrawingMetrics.AnchorPoints[(int)Anchors.BlockTop]);
                Click(editor, 1, 0, DrawingMetrics.AnchorPoints[(int)Anchors.BottomCenter]);
                Click(editor, 1, 0, DrawingMetrics.AnchorPoints[(int)Anchors.BlockTop]);
                BlockBase control = chart.BlockReferenceForAddress(new BlockAddress(1, 0));
                // The loop is proven by the Out connection's destination being the very same block
                // object.
                Assert.Same(control, control.FindConnection(ConnectionTypes.Out).DestBlock);

                // A double click opens the Control dialog: a flowchart block has all four items;
                // the first turns Output 01 on.
                host.ModalDriver = form =>
                {
                    // The driver receives whichever modal form the double click opens, and the
                    // test fails here if that form is not the Control dialog.
                    DlgEditControl dialog = Assert.IsType<DlgEditControl>(form);
                    // grpItem3 being enabled shows that the fourth item slot is offered for a
                    // flowchart block.
                    Assert.True(UiTestHost.Field<GroupBox>(dialog, "grpItem3").Enabled);
                    object item = UiTestHost.Field<ControlItemManager[]>(dialog, "_ItemManagers")[0];
                    ComboBox type = UiTestHost.Field<ComboBox>(dialog, "cboType0");
                    // The drop-down handler runs before the index is set, as it would when a user
                    // opens the list. The commit handler raised after the index change applies the
                    // output type to the first item.
                    UiTestHost.Raise(item, "cboType_DropDown", EventArgs.Empty);
                    type.SelectedIndex = type.Items.Cast<DataRowView>().ToList()
                        .FindIndex(r => (DITypes)r["FormattedValue"] == DITypes.DIOUTPUT);
                    UiTestHost.Raise(item, "cboType_SelectionChangeCommitted", EventArgs.Empty);
                    // Calls the entry box's callback directly with the logical ID of output 1, as
                    // a pick in the data item finder would.
                    UiTestHost.Field<DIEntryTextBox>(dialog, "diEntry0").FoundDI_Callback(DataItem.MakeLogicalID(DITypes.DIOUTPUT, 1));
                    // The action list is opened but not changed, so the item keeps the action the
                    // manager gives it; the assertions below expect TurnOn.
                    UiTestHost.Raise(item, "cboAction_DropDown", EventArgs.Empty);
                    UiTestHost.Field<Button>(dialog, "btnOK").PerformClick();
                    return DialogResult.OK;
                };
                // The double click is raised after press, release and click. The modal driver
                // above runs inside it, so the expression is already written when this call
                // returns.
                Click(editor, 1, 0, DrawingMetrics.CellCenter, "Mouse_DoubleClick");
                ControlItem written = ((ControlBlock)control).Expression.ControlItems[0];
                Assert.Equal(ControlItem.ActionTypes.TurnOn, written.Action);
                Assert.Equal(DataItem.MakeLogicalID(DITypes.DIOUTPUT, 1), written.Operand.LogicalID);

                // The chart is saved and its editor closed before compiling, so the compiler sees
                // the chart as the dialog left it.
                editor.Save();
                editor.Close();
                CompilerService compiler = new CompilerService { ProjectService = new ProjectService() };
                // The test needs both a true result and zero errors.
                Assert.True(compiler.CompileProject(project));
                Assert.Equal(0, compiler.Messages.Errors);
            }
        }

        [Fact]
        public void DataItemPickerClosesAfterTheGridFinishesTheClickThatPicksAnItem()
        {
            // The operand is an input, so the picker lists inputs. picked receives the ID passed
            // to the callback and stays null if the callback never fires.
            IProject project = UiTestHost.NewProject();
            ExpressionOperand operand = new ExpressionOperand(project, new ErrorList()) { DiType = DITypes.DIINPUT };
            string picked = null;
            DlgFindDataItem picker = new DlgFindDataItem();
            picker.Setup(project, operand, id => picked = id, true, true, true, true, true, null);
            picker.Show();
            Application.DoEvents();

            // The grid raises its click for the second row, then reads that cell itself.
            DataGridView grid = UiTestHost.Field<DataGridView>(picker, "dgvDataItems");
            // Column 0 of row 1 gives a point two pixels inside the second row. The row is
            // selected before the click is raised.
            Rectangle cell = grid.GetCellDisplayRectangle(0, 1, false);
            grid.Rows[1].Selected = true;
            // OnMouseClick is protected, so it is invoked through reflection. This runs the grid's
            // own click processing, which raises the click the picker handles.
            typeof(Control).GetMethod("OnMouseClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell.X + 2, cell.Y + 2, 0) });
            Application.DoEvents();

            // Picking the second row yields input 1, and the picker has disposed itself by the
            // time the pumped messages are done.
            Assert.Equal(DataItem.MakeLogicalID(DITypes.DIINPUT, 1), picked);
            Assert.True(picker.IsDisposed);
        }

        [Fact]
        public void DataItemPickerIgnoresEnterWhileItsListIsEmpty()
        {
            IProject project = UiTestHost.NewProject();
            ExpressionOperand operand = new ExpressionOperand(project, new ErrorList()) { DiType = DITypes.DIINPUT };
            string picked = null;
            DlgFindDataItem picker = new DlgFindDataItem();
            // No input has the counter subtype, so the list has no rows to select.
            picker.Setup(project, operand, id => picked = id, false, false, true, true, true,
                new System.Collections.Generic.List<DISubTypes> { DISubTypes.Counter });
            // Shown modeless and pumped once, so the list is filled before its row count is read.
            picker.Show();
            Application.DoEvents();
            // Precondition for the rest of the test: the counter filter left the grid with no
            // rows.
            Assert.Equal(0, UiTestHost.Field<DataGridView>(picker, "dgvDataItems").Rows.Count);

            // Return is raised straight into the form's key handler. With no row to take, the
            // callback must not fire and the form must stay open, so the test closes it itself.
            UiTestHost.Raise(picker, "DlgFindDataItem_KeyDown", new KeyEventArgs(Keys.Return));

            Assert.Null(picked);
            Assert.False(picker.IsDisposed);
            picker.Close();
        }
    }
}
