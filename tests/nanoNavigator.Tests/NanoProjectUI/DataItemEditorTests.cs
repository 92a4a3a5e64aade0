/*
 * Drives the data item editor form inside a UiTestHost. One test edits the timer/counter grid cell
 * by cell, as a user would, and reads the results back from the project's data item views. The
 * other checks that the editor's handlers on the host's connection state event are gone once the
 * form closes. Private members are read by name through UiTestHost.Field.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using NanoProject;
using NanoProject.UI;
using NanoProject.UI.CustomControls;
using nanoNavigator.Tests.Utilities;
using Xunit;

namespace nanoNavigator.Tests.NanoProjectUI
{
    /// <summary>
    /// The data item editor's timer/counter grid, edited through the grid as a user edits it.
    /// </summary>
    public class DataItemEditorTests
    {
        [Fact]
        public void TimerCounterTypePickedStaysAndARefusedPresetLeavesTheProjectSavable()
        {
            IProject project = UiTestHost.NewProject();
            using (UiTestHost host = new UiTestHost())
            using (FrmDataItemEditor editor = new ProjectUIService { ProjectService = new ProjectService() }.CreateDataItemEditor(host, project))
            {
                editor.Show();
                // The resize handler is called directly after Show.
                editor.FrmDataItemEditor_Resize(editor, EventArgs.Empty);
                DataItemPanel timers = UiTestHost.Field<Panel>(editor, "DataItemsPanel").Controls.OfType<DataItemPanel>().Single(p => p.Type == DITypes.DITMRCNTR);
                timers.State = DataItemPanel.DataItemPanelStates.Expanded;
                // Expanding the panel comes first; the grid is assumed to be its first control,
                // and the cast throws if it is not.
                DataGridView grid = (DataGridView)timers.Controls[0];
                DataGridViewCell type = grid.Rows[0].Cells.Cast<DataGridViewCell>().Single(c => c.OwningColumn.DataPropertyName == "SubType_ID");
                // The combo box entry is picked by the Counter subtype's description from
                // SubTypeDT, as the user sees it, not by its ID.
                string counter = Convert.ToString(project.SubTypeDT.Select("ID=" + (int)DISubTypes.Counter)[0]["Description"]);

                grid.CurrentCell = type;
                grid.BeginEdit(true);
                ComboBox list = (ComboBox)grid.EditingControl;
                list.SelectedIndex = list.FindStringExact(counter);
                // EndEdit commits the choice; the project row must then hold Counter's ID and the
                // cell must still show its description.
                Assert.True(grid.EndEdit());
                Assert.Equal((long)DISubTypes.Counter, Convert.ToInt64(project.GetDataItemView(DITypes.DITMRCNTR)[0]["SubType_ID"]));
                Assert.Equal(counter, type.FormattedValue);

                // A preset for a timer/counter without a type is refused and dropped; the project
                // still saves.
                grid.CurrentCell = grid.Rows[1].Cells["Initial_Value"];
                grid.BeginEdit(true);
                grid.EditingControl.Text = "abc";
                // Row 1 has no type set, unlike row 0. The refusal may open a message box, so the
                // commit runs with boxes closed automatically.
                UtilitiesTests.WithMessageBoxesClosed(() => grid.EndEdit());
                Assert.Equal(string.Empty, project.GetDataItemView(DITypes.DITMRCNTR)[1]["Initial_Value"]);
                Assert.True(UtilitiesTests.WithMessageBoxesClosed(() => editor.SaveCurrentEditCell()));
            }
        }
        [Fact]
        public void ClosingTheEditorUnhooksItsPanelsFromTheHost()
        {
            IProject project = UiTestHost.NewProject();
            using (UiTestHost host = new UiTestHost())
            {
                FrmDataItemEditor editor = new ProjectUIService { ProjectService = new ProjectService() }.CreateDataItemEditor(host, project);
                editor.Show();
                // The event's backing field is non-null only while a handler is attached, so null
                // after Close means every subscriber unhooked.
                Assert.NotNull(UiTestHost.Field<EventHandler<ConnectionStateEventArgs>>(host, "ConnectionStateChangeEvent"));
                editor.Close();
                Assert.Null(UiTestHost.Field<EventHandler<ConnectionStateEventArgs>>(host, "ConnectionStateChangeEvent"));
            }
        }
    }
}
