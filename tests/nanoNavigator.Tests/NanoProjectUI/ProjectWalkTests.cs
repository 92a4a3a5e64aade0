/*
 * Each test creates a new project and drives one dialog or editor from ProjectUIService on a
 * UiTestHost. It reaches private controls and handlers through UiTestHost.Field, UiTestHost.Raise
 * or reflection. Any modal dialog that opens goes to the host's ModalDriver. In the configurator
 * test, the project is then saved to a uniquely named temp file, loaded into a new project and the
 * file deleted. The reloaded project is checked for the slot 1 hardware, the count of analog
 * inputs and the time zone. PickAnalogInputDisplay holds the message editor steps for choosing a
 * data display item.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NanoProject;
using NanoProject.UI;
using NanoProject.UI.CustomControls;
using Utilities;
using Xunit;

namespace nanoNavigator.Tests.NanoProjectUI
{
    /// <summary>
    /// Project dialog jobs run as a user runs them, each checked after the project is saved and
    /// opened again where the job changes the project.
    /// </summary>
    public class ProjectWalkTests
    {
        private readonly ProjectUIService _Service = new ProjectUIService { ProjectService = new ProjectService() };

        [Fact]
        public void ConfiguratorIOModuleAndTimeZoneStayAfterSaveAndReopen()
        {
            IProject project = UiTestHost.NewProject();
            using (UiTestHost host = new UiTestHost())
            {
                host.ModalDriver = form =>
                {
                    // The slot combo is found by name among the form's direct controls, and its
                    // index is set to the row of its DataView whose ModelNumber is IO-4AI.
                    ComboBox slot = form.Controls.OfType<ComboBox>().Single(c => c.Name == "cboIOSlot1");
                    slot.SelectedIndex = ((DataView)slot.DataSource).Cast<DataRowView>().ToList().FindIndex(r => (string)r["ModelNumber"] == "IO-4AI");
                    form.AcceptButton.PerformClick();
                    return DialogResult.OK;
                };
                Assert.Equal(DialogResult.OK, _Service.ShowConfigurator(host, project, null, true, null));
            }
            // The time zone is set on the configuration directly after the dialog, so the save
            // also carries a value that was not set through the dialog.
            project.Configuration.RealTimeClock.TimeZone = 2;
            // The file name is "Walk" plus the first 8 hex digits of a new Guid plus the project
            // extension, so repeated runs use different files.
            string file = Path.Combine(Path.GetTempPath(), "Walk" + Guid.NewGuid().ToString("N").Substring(0, 8) + "." + App.ProjectFileExtention);
            project.SaveAs(file);

            IProject opened = new ProjectService().CreateProject(CreationMode.Existing);
            opened.Load(file);
            // The file is deleted as soon as it is loaded; all the checks use the project in
            // memory.
            File.Delete(file);
            Assert.False(opened.HasErrors);
            Assert.Equal(project.Configuration.ModuleConfigList[ModuleTypes.IOSlot1].HardwareID, opened.Configuration.ModuleConfigList[ModuleTypes.IOSlot1].HardwareID);
            // With IO-4AI in slot 1, the reopened project is expected to hold six analog input
            // items.
            Assert.Equal(6, opened.GetDataItemView(DITypes.DIAIN).Count);
            Assert.Equal(2, opened.Configuration.RealTimeClock.TimeZone);
        }

        /// <summary>
        /// Shows the message editor and picks AI-01 as its data display item: the type from its
        /// combo, the item from the find list, as its button offers.
        /// </summary>
        internal static void PickAnalogInputDisplay(FrmMessageEditor editor)
        {
            editor.Show();
            Application.DoEvents();
            ComboBox type = UiTestHost.Field<ComboBox>(editor, "cboDataDisplayType");
            // The drop-down and selection-changed handlers are raised by hand around the value
            // change, in the order a user's pick would fire them.
            UiTestHost.Raise(editor, "cboDataDisplayType_DropDown", EventArgs.Empty);
            type.SelectedValue = (int)DITypes.DIAIN;
            UiTestHost.Raise(editor, "cboDataDisplayType_SelectionIndexChanged", EventArgs.Empty);
            // The callback stands in for the find list returning AI-01.
            UiTestHost.Field<DIEntryTextBox>(editor, "diEntryDataDisplayItem").FoundDI_Callback("AI-01");
        }

        [Fact]
        public void MessageEditorInsertsAnAnalogInputDisplayWithoutAskingForASubtype()
        {
            IProject project = UiTestHost.NewProject();
            using (UiTestHost host = new UiTestHost())
            using (FrmMessageEditor editor = _Service.CreateMessageEditor(host, project, 0))
            {
                // Any modal dialog that opens is closed with Cancel, so a prompt for a subtype
                // cannot block the test, and the data display must still be inserted.
                host.ModalDriver = form => { form.Close(); return DialogResult.Cancel; };
                PickAnalogInputDisplay(editor);

                Button insert = UiTestHost.Field<Button>(editor, "btnInsertDataDisplay");
                Assert.True(insert.Enabled);
                insert.PerformClick();
                UiTestHost.Field<Button>(editor, "btnSave").PerformClick();
                Assert.Equal("AI-01", project.Messages[0].MessageFields.Single(f => f.Type == MessageField.Types.DataDisplay).DataDisplayLID);
            }
        }

        [Fact]
        public void DataItemEditorExpandAllShowsTheRegisterRowsInTheMainWindow()
        {
            IProject project = UiTestHost.NewProject();
            using (UiTestHost host = new UiTestHost())
            using (Form main = new Form { IsMdiContainer = true, Size = new System.Drawing.Size(1000, 700) })
            {
                main.Show();
                FrmDataItemEditor editor = _Service.CreateDataItemEditor(host, project);
                editor.MdiParent = main;
                editor.WindowState = FormWindowState.Maximized;
                editor.Show();
                UiTestHost.Field<Button>(editor, "btnExpandAll").PerformClick();
                Application.DoEvents();
                DataItemPanel registers = UiTestHost.Field<Panel>(editor, "DataItemsPanel").Controls.OfType<DataItemPanel>().Single(p => p.Type == DITypes.DIREGISTER);
                Assert.True(registers.Controls[0].Visible);
                // The expanded register grid must be taller than 20 of its rows, so it shows rows
                // rather than a small strip.
                Assert.True(registers.Controls[0].Height > 20 * ((DataGridView)registers.Controls[0]).Rows[0].Height);
                editor.Close();
            }
        }

        [Fact]
        public void DataItemEditorUntickedPointsToLogClearsTheLogBit()
        {
            IProject project = UiTestHost.NewProject();
            // The project is given com slot hardware ID 2 and Log_IP 1, and the first input starts
            // with its point-to-log bit set.
            project.Configuration.ModuleConfigList[ModuleTypes.ComSlot].HardwareID = 2;
            project.GSMConfiguration.Log_IP = 1;
            DataRowView input = project.GetDataItemView(DITypes.DIINPUT)[0];
            input["Attributes"] = DataItem.SetPointToLog(Convert.ToUInt32(input["Attributes"]));
            using (UiTestHost host = new UiTestHost())
            using (FrmDataItemEditor editor = _Service.CreateDataItemEditor(host, project))
            {
                editor.Show();
                DataItemPanel inputs = UiTestHost.Field<Panel>(editor, "DataItemsPanel").Controls.OfType<DataItemPanel>().First();
                DataGridView grid = (DataGridView)inputs.Controls[0];
                // The parse arguments are for row 0's Points_to_Log cell, with false as the
                // unticked value. The private handler is called directly, and e.Value is then read
                // back as an attribute word whose log bit must be clear.
                DataGridViewCellParsingEventArgs e = new DataGridViewCellParsingEventArgs(0, grid.Columns["Points_to_Log"].Index, false, typeof(bool), grid.DefaultCellStyle);
                typeof(DataItemPanel).GetMethod("DataItemGrid_CellParsing", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(inputs, new object[] { grid, e });
                Assert.False(DataItem.GetPointToLog(Convert.ToUInt32(e.Value)));
            }
        }
    }
}
