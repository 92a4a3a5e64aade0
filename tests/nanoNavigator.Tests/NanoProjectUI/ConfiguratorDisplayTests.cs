/*
 * Checks that a display chosen in a new project's configurator is saved and comes back on reopen.
 * Also checks that a message saved with a data display is offered to the Message block. Both tests
 * go through the shared _Service. The first drives the configurator through the host's modal
 * driver and round-trips the project through a temporary file. The second saves a message in the
 * message editor, then places a Message block and reads its finder's list.
 */
using System;
using System.Data;
using System.IO;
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
    /// The operator display: chosen in the configurator of a new project, and the messages it
    /// shows offered to the Message block.
    /// </summary>
    public class ConfiguratorDisplayTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets its own
        /// service.
        /// </summary>
        private readonly ProjectUIService _Service = new ProjectUIService { ProjectService = new ProjectService() };

        [Fact]
        public void NewProjectsChosenDisplayIsSavedAsItsOperatorPanelAndKeptOnReopen()
        {
            // The program's start reads the GSM settings before any project is made.
            if (App.Config_GSMSettings == null)
                App.Config_GSMSettings = string.Empty;
            // The project must be initialised as new before the configurator is shown for it.
            IProject project = new ProjectService().CreateProject(CreationMode.New);
            Assert.True(project.New());
            using (UiTestHost host = new UiTestHost())
            {
                host.ModalDriver = form =>
                {
                    // The driver finds controls by name in the form's own Controls collection, so
                    // cboDisplay and btnOK must sit directly on the form.
                    ComboBox display = (ComboBox)form.Controls["cboDisplay"];
                    display.SelectedIndex = display.Items.Cast<DataRowView>().ToList().FindIndex(r => (string)r["ModelNumber"] == "LCD 4x20");
                    ((Button)form.Controls["btnOK"]).PerformClick();
                    return DialogResult.OK;
                };
                Assert.Equal(DialogResult.OK, _Service.ShowConfigurator(host, project, null, true, null));
            }
            // Eight hex characters from a new GUID keep the temporary file name unique between
            // runs.
            string file = Path.Combine(Path.GetTempPath(), "Display" + Guid.NewGuid().ToString("N").Substring(0, 8) + "." + App.ProjectFileExtention);
            project.SaveAs(file);

            IProject opened = new ProjectService().CreateProject(CreationMode.Existing);
            opened.Load(file);
            // The file is read and deleted before any assertion runs, so a failed assertion leaves
            // no temporary file behind.
            string text = File.ReadAllText(file);
            File.Delete(file);
            Assert.Contains("OperatorPanel ID=\"1\"", text);
            Assert.False(opened.HasErrors);
            // The display module's hardware ID of 1 matches the ID written in the OperatorPanel
            // element.
            Assert.Equal(1u, opened.Configuration.ModuleConfigList[ModuleTypes.Display].HardwareID);
        }

        [Fact]
        public void MessageBlockOffersAMessageSavedWithADataDisplayButNoEntry()
        {
            IProject project = UiTestHost.NewProject();
            FlowChart chart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
            using (UiTestHost host = new UiTestHost())
            {
                // Opens the message editor on index 0. Inserting a data display and saving leaves
                // one saved message with no entry.
                using (FrmMessageEditor editor = _Service.CreateMessageEditor(host, project, 0))
                {
                    ProjectWalkTests.PickAnalogInputDisplay(editor);
                    UiTestHost.Field<Button>(editor, "btnInsertDataDisplay").PerformClick();
                    UiTestHost.Field<Button>(editor, "btnSave").PerformClick();
                }

                FrmFlowChartEditor chartEditor = EditorTests.OpenEditor<FrmFlowChartEditor>(host, project, chart);
                chartEditor.BlockToolBar_Click(BlockTypes.Message);
                // Places the Message block at row 1, column 0, and the dialog is built for that
                // block directly.
                EditorTests.Click(chartEditor, chartEditor.FlowChartContainer, 1, 0, DrawingMetrics.CellCenter);
                using (DlgEditMessage dialog = new DlgEditMessage())
                {
                    dialog.Setup(host, project, chartEditor, chart.BlockReferenceForAddress(new BlockAddress(1, 0)), EditDialogTab.Expression);
                    dialog.Show();
                    UiTestHost.Field<Button>(dialog, "btnFind").PerformClick();
                    // Single fails unless exactly one finder form is open after Find is pressed.
                    DlgFindDataItem find = Application.OpenForms.OfType<DlgFindDataItem>().Single();
                    DataGridView list = UiTestHost.Field<DataGridView>(find, "dgvDataItems");
                    // Only the saved message; the blank ones are not offered.
                    Assert.Equal(new[] { "M-00" }, list.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));
                    find.Close();
                }
                // The chart editor is saved and closed while the host is still alive.
                chartEditor.Save();
                chartEditor.Close();
            }
        }
    }
}
