using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.UI;
using NanoProject.UI.BlockEditDialogs;
using NanoProject.UI.CustomControls;
using NanoProject.UI.LogicEditor;
using Xunit;

namespace nanoNavigator.Tests.NanoProjectUI
{
    /// <summary>
    /// The register list and subtype prompt of the Compare, Math and Move dialogs on a new
    /// project's flowchart, driven through their own controls and handlers.
    /// </summary>
    public class RegisterPickerTests
    {
        private static readonly string R001 = DataItem.MakeLogicalID(DITypes.DIREGISTER, 1);

        /// <summary>
        /// Opens the block's dialog as the flowchart editor shows it, picks Register as the first
        /// operand's type and hands that operand's entry on; then closes the dialog and the saved
        /// editor.
        /// </summary>
        private static void WithRegister<T>(BlockTypes block, Action<DIEntryControl> use) where T : Form, IBlockEditDialog, new()
        {
            using (UiTestHost host = new UiTestHost())
            {
                IProject project = UiTestHost.NewProject();
                FlowChart chart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
                FrmFlowChartEditor editor = EditorTests.OpenEditor<FrmFlowChartEditor>(host, project, chart);
                editor.BlockToolBar_Click(block);
                EditorTests.Click(editor, editor.FlowChartContainer, 1, 0, DrawingMetrics.CellCenter);
                T dialog = new T();
                dialog.Setup(host, project, editor, chart.BlockReferenceForAddress(new BlockAddress(1, 0)), EditDialogTab.Expression);
                dialog.Show(host.DialogOwner);
                Application.DoEvents();
                ComboBox type = UiTestHost.Field<ComboBox>(dialog, "cboFirstOperandType");
                type.SelectedIndex = type.Items.Cast<DataRowView>().ToList().FindIndex(r => (DITypes)r["FormattedValue"] == DITypes.DIREGISTER);
                UiTestHost.Raise(dialog, "cboFirstOperandType_SelectionChangeCommitted", EventArgs.Empty);
                try
                {
                    use(UiTestHost.Field<DIEntryControl>(dialog, "diFirstOperandEntry"));
                }
                finally
                {
                    foreach (DlgFindDataItem list in Application.OpenForms.OfType<DlgFindDataItem>().ToList())
                        list.Close();
                    dialog.Close();
                    editor.Save();
                    editor.Close();
                }
            }
        }

        /// <summary>
        /// The entry's drop-down button opens its list, as a click does.
        /// </summary>
        private static DataGridView DropDown(DIEntryControl entry)
        {
            UiTestHost.Raise(entry, "btnFind_Click", EventArgs.Empty);
            Application.DoEvents();
            return UiTestHost.Field<DataGridView>(Application.OpenForms.OfType<DlgFindDataItem>().Single(), "dgvDataItems");
        }

        /// <summary>
        /// Picks R-001 and backs out of the subtype prompt: it is asked once and the operand is
        /// left without an item.
        /// </summary>
        private static void AssertPromptedAndBackedOut(DIEntryControl entry)
        {
            Assert.Single(CoilDialogTests.EscapeSubTypeDialogs(() => entry.FoundDI_Callback(R001)));
            Assert.Equal(-1, UiTestHost.Field<ExpressionOperand>(entry, "_Operand").LogicalIndex);
        }

        [Fact]
        public void NewProjectsRegistersAreOfferedUnconfigured()
        {
            WithRegister<DlgEditMath>(BlockTypes.Math, entry =>
                Assert.Contains(DropDown(entry).Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[0].Value == R001));
        }

        [Fact]
        public void ListShowsEachOfItsRows()
        {
            WithRegister<DlgEditCompare>(BlockTypes.Compare, entry =>
            {
                DataGridView list = DropDown(entry);

                // Up to 16 rows fit without scrolling; under Mono the list's caption took the last.
                Assert.NotEqual(0, list.Rows.Count);
                Assert.Equal(Math.Min(16, list.Rows.Count), list.DisplayedRowCount(false));
            });
        }

        [Fact]
        public void CompareAsksAnUnconfiguredRegistersSubTypeAndBacksOut()
        {
            WithRegister<DlgEditCompare>(BlockTypes.Compare, AssertPromptedAndBackedOut);
        }

        [Fact]
        public void MoveAsksAnUnconfiguredRegistersSubType()
        {
            WithRegister<DlgEditMove>(BlockTypes.Move, AssertPromptedAndBackedOut);
        }

        [Fact]
        public void MathBacksOutOfAnUnconfiguredRegistersSubType()
        {
            WithRegister<DlgEditMath>(BlockTypes.Math, AssertPromptedAndBackedOut);
        }
    }
}
