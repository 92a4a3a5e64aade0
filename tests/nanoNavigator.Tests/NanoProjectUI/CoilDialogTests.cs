/*
 * Tests the coil dialog of a ladder chart and the dialogs that entering a data item can bring up.
 * OpenCoil adds a ladder chart, opens its editor and shows a Control dialog for the first rung's
 * coil modelessly, so tests can set its private controls and raise its handlers.
 * EscapeSubTypeDialogs runs an entry while an idle handler closes each visible Select Sub Type
 * dialog and records how many choices it listed. Tests use that list to check which item types ask
 * for a subtype and what they offer. Further tests cover the contact and Wait dialogs, the value
 * dialog used for a high speed counter preset, and the tab a Move dialog opens on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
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
    /// The coil (Control block) dialog of a ladder chart and the value dialog it opens, driven
    /// through their own controls and handlers.
    /// </summary>
    public class CoilDialogTests
    {
        /// <summary>
        /// The Control dialog of the first rung's coil, shown as the ladder editor shows it.
        /// </summary>
        private static DlgEditControl OpenCoil(UiTestHost host, IProject project)
        {
            FlowChart ladder = project.AddFlowChart("Rungs", ChartTypes.LadderChart, true);
            FrmLadderDiagramEditor editor = EditorTests.OpenEditor<FrmLadderDiagramEditor>(host, project, ladder);
            // Setup runs before Show. The dialog is shown modeless with the host's owner, so the
            // test keeps control instead of blocking in a modal loop.
            DlgEditControl dialog = new DlgEditControl();
            dialog.Setup(host, project, editor, ladder.FirstRung.FirstCoil, EditDialogTab.Expression);
            dialog.Show(host.DialogOwner);
            // Pumps messages so the dialog's load work has run before tests read its fields.
            Application.DoEvents();
            return dialog;
        }

        private static void PickType(ComboBox type, DITypes diType)
        {
            // The type list holds DataRowView rows; the index of the row whose FormattedValue
            // equals the type is selected. If no row matches, FindIndex gives -1, which clears the
            // selection instead of throwing.
            type.SelectedIndex = type.Items.Cast<DataRowView>().ToList().FindIndex(r => (DITypes)r["FormattedValue"] == diType);
        }

        /// <summary>
        /// Runs an entry and escapes each Select Sub Type dialog it brings up; returns the length
        /// of the list each one offered.
        /// </summary>
        internal static List<int> EscapeSubTypeDialogs(Action entry)
        {
            List<int> offered = new List<int>();
            // A Select Sub Type dialog runs modally, so the entry blocks until that dialog closes.
            // Idle fires while the dialog's loop waits, which lets this handler close the dialog
            // from inside. ToList copies the forms first because closing one changes OpenForms.
            EventHandler idle = (s, e) =>
            {
                foreach (DlgSelectSubType shown in Application.OpenForms.OfType<DlgSelectSubType>().Where(f => f.Visible).ToList())
                {
                    // The number of choices is read before Close, while the combo still holds its
                    // items.
                    offered.Add(UiTestHost.Field<ComboBox>(shown, "cboRegisterSubMode").Items.Count);
                    shown.Close();
                }
            };
            Application.Idle += idle;
            try
            {
                entry();
            }
            finally
            {
                // Unsubscribed in finally, so an entry that throws does not leave the handler
                // closing dialogs in later tests.
                Application.Idle -= idle;
            }
            // Holds one count per dialog that appeared; an empty list means no subtype was asked
            // for.
            return offered;
        }

        [Fact]
        public void TypeChangedByKeyboardRetypesTheCoilsItem()
        {
            using (UiTestHost host = new UiTestHost())
            {
                IProject project = UiTestHost.NewProject();
                DlgEditControl dialog = OpenCoil(host, project);
                object manager = UiTestHost.Field<ControlItemManager[]>(dialog, "_ItemManagers")[0];
                // The drop-down handler runs before the keyboard-style index change below, as when
                // a user opens the list first.
                UiTestHost.Raise(manager, "cboType_DropDown", EventArgs.Empty);

                // An arrow key changes the selected index alone; Mono raises no SelectionChangeCommitted.
                PickType(UiTestHost.Field<ComboBox>(dialog, "cboType0"), DITypes.DIOUTPUT);

                // Only the index was changed and no commit handler was raised, yet the first
                // item's operand must now be an output.
                Assert.Equal(DITypes.DIOUTPUT, UiTestHost.Field<ControlExpression>(dialog, "_Expression").ControlItems[0].Operand.DiType);
                dialog.Close();
            }
        }

        [Fact]
        public void OnlyAnUnconfiguredTimerAsksForASubTypeAndIsOfferedItsSubTypes()
        {
            using (UiTestHost host = new UiTestHost())
            {
                IProject project = UiTestHost.NewProject();
                DlgEditControl dialog = OpenCoil(host, project);
                object manager = UiTestHost.Field<ControlItemManager[]>(dialog, "_ItemManagers")[0];
                ComboBox type = UiTestHost.Field<ComboBox>(dialog, "cboType0");
                DIEntryTextBox entry = UiTestHost.Field<DIEntryTextBox>(dialog, "diEntry0");
                UiTestHost.Raise(manager, "cboType_DropDown", EventArgs.Empty);

                PickType(type, DITypes.DIFLAG);
                // Entering flag 1 must bring up no subtype dialog.
                Assert.Empty(EscapeSubTypeDialogs(() => entry.FoundDI_Callback(DataItem.MakeLogicalID(DITypes.DIFLAG, 1))));

                // Counter, Hrs:Min:Sec and Seconds.
                PickType(type, DITypes.DITMRCNTR);
                // Entering an unconfigured timer/counter must bring up exactly one subtype dialog
                // offering three choices.
                Assert.Equal(new[] { 3 }, EscapeSubTypeDialogs(() => entry.FoundDI_Callback(DataItem.MakeLogicalID(DITypes.DITMRCNTR, 1))));
                dialog.Close();
            }
        }

        [Fact]
        public void ContactOnAnUnconfiguredTimerAsksForItsSubType()
        {
            using (UiTestHost host = new UiTestHost())
            {
                IProject project = UiTestHost.NewProject();
                FlowChart ladder = project.AddFlowChart("Rungs", ChartTypes.LadderChart, true);
                FrmLadderDiagramEditor editor = EditorTests.OpenEditor<FrmLadderDiagramEditor>(host, project, ladder);
                DlgEditDecision dialog = new DlgEditDecision();
                dialog.Setup(host, project, editor, ladder.FirstRung.FirstContact, EditDialogTab.Expression);
                dialog.Show(host.DialogOwner);
                Application.DoEvents();
                // The Decision dialog keeps its controls in arrays indexed by row, unlike the
                // numbered fields of the Control dialog.
                ComboBox type = UiTestHost.Field<ComboBox[]>(dialog, "cboType")[0];
                // This list is matched by each item's text against the localized name of the
                // timer/counter type, not by DataRowView columns.
                type.SelectedIndex = type.Items.Cast<object>().ToList().FindIndex(t => t.ToString() == DataItem.DITypeLocalized[DITypes.DITMRCNTR]);

                List<int> offered = EscapeSubTypeDialogs(() =>
                    UiTestHost.Field<DIEntryTextBox[]>(dialog, "diEntry")[0].FoundDI_Callback(DataItem.MakeLogicalID(DITypes.DITMRCNTR, 1)));

                // Backing out leaves the row without an item.
                Assert.Equal(new[] { 3 }, offered);
                // A logical index of -1 means the escaped entry left the first row with no data
                // item.
                Assert.Equal(-1, UiTestHost.Field<DecisionExpression>(dialog, "_Expression").DecisionItems[0].Operand.LogicalIndex);
                dialog.Close();
            }
        }

        [Fact]
        public void WaitOnAnUnconfiguredRegisterAsksForItsDuration()
        {
            using (UiTestHost host = new UiTestHost())
            {
                IProject project = UiTestHost.NewProject();
                FlowChart chart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
                FrmFlowChartEditor editor = EditorTests.OpenEditor<FrmFlowChartEditor>(host, project, chart);
                editor.BlockToolBar_Click(BlockTypes.Wait);
                // Places a Wait block at row 1, column 0. The dialog is then built for that block
                // directly instead of through a double click.
                EditorTests.Click(editor, editor.FlowChartContainer, 1, 0, DrawingMetrics.CellCenter);
                DlgEditWait dialog = new DlgEditWait();
                dialog.Setup(host, project, editor, chart.BlockReferenceForAddress(new BlockAddress(1, 0)), EditDialogTab.Expression);
                dialog.Show(host.DialogOwner);
                Application.DoEvents();
                // The register option is chosen before entering, so the register entry box is the
                // one in use.
                UiTestHost.Field<RadioButton>(dialog, "rbRegister").Checked = true;

                List<int> offered = EscapeSubTypeDialogs(() =>
                    UiTestHost.Field<DIEntryTextBox>(dialog, "diEntryRegister").FoundDI_Callback(DataItem.MakeLogicalID(DITypes.DIREGISTER, 1)));

                // Hrs:Min:Sec and Seconds.
                Assert.Equal(new[] { 2 }, offered);
                dialog.Close();
            }
        }

        [Fact]
        public void HighSpeedCounterPresetTakesACountersRange()
        {
            using (UiTestHost host = new UiTestHost())
            {
                IProject project = UiTestHost.NewProject();
                using (DlgEnterDebugValue dialog = new DlgEnterDebugValue())
                {
                    // As BlockDialogHelper.ConfigureHSC asks for the preset of a high speed counter.
                    dialog.Setup(host.DialogOwner, project, DITypes.DIHSC, DISubTypes.None, TCFields.None, "Done", true);
                    // Setting FormattedValue on the dialog's own operand puts 100 through its
                    // validation. The error list must stay empty, and Value must read the text
                    // back as "100".
                    UiTestHost.Field<ExpressionOperand>(dialog, "_Operand").FormattedValue = "100";

                    Assert.Equal(0, UiTestHost.Field<ErrorList>(dialog, "_Errors").Count);
                    Assert.Equal("100", dialog.Value);
                }
            }
        }

        [Fact]
        public void MoveCoilDialogAskedForItsPropertiesPageOpensOnALadderChart()
        {
            using (UiTestHost host = new UiTestHost())
            {
                IProject project = UiTestHost.NewProject();
                FlowChart ladder = project.AddFlowChart("Rungs", ChartTypes.LadderChart, true);
                FrmLadderDiagramEditor editor = EditorTests.OpenEditor<FrmLadderDiagramEditor>(host, project, ladder);
                using (DlgEditMove dialog = new DlgEditMove())
                {
                    // A coil has no properties page, so the dialog opens on its expression.
                    dialog.Setup(host, project, editor, new MoveBlock(ladder), EditDialogTab.Properties);
                    // Properties was requested, yet the selected tab must be the expression tab.
                    Assert.Equal("tabExpression", UiTestHost.Field<TabControl>(dialog, "tabControl").SelectedTab.Name);
                }
                // The using block has already disposed the dialog before its editor is closed.
                editor.Close();
            }
        }
    }
}
