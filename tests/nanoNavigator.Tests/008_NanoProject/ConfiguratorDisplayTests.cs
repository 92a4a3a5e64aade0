using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NanoProject;
using NanoProject.UI;
using Utilities;
using Xunit;

namespace nanoNavigator.Tests.NanoProjectUI
{
    /// <summary>
    /// The operator display, chosen in the configurator of a new project.
    /// </summary>
    public class ConfiguratorDisplayTests
    {
        private readonly ProjectUIService _Service = new ProjectUIService { ProjectService = new ProjectService() };

        [Fact]
        public void NewProjectsChosenDisplayIsSavedAsItsOperatorPanelAndKeptOnReopen()
        {
            // The program's start reads the GSM settings before any project is made.
            if (App.Config_GSMSettings == null)
                App.Config_GSMSettings = string.Empty;
            IProject project = new ProjectService().CreateProject(CreationMode.New);
            Assert.True(project.New());
            using (UiTestHost host = new UiTestHost())
            {
                host.ModalDriver = form =>
                {
                    ComboBox display = (ComboBox)form.Controls["cboDisplay"];
                    display.SelectedIndex = display.Items.Cast<DataRowView>().ToList().FindIndex(r => (string)r["ModelNumber"] == "LCD 4x20");
                    ((Button)form.Controls["btnOK"]).PerformClick();
                    return DialogResult.OK;
                };
                Assert.Equal(DialogResult.OK, _Service.ShowConfigurator(host, project, null, true, null));
            }
            string file = Path.Combine(Path.GetTempPath(), "Display" + Guid.NewGuid().ToString("N").Substring(0, 8) + "." + App.ProjectFileExtention);
            project.SaveAs(file);

            IProject opened = new ProjectService().CreateProject(CreationMode.Existing);
            opened.Load(file);
            string text = File.ReadAllText(file);
            File.Delete(file);
            Assert.Contains("OperatorPanel ID=\"1\"", text);
            Assert.False(opened.HasErrors);
            Assert.Equal(1u, opened.Configuration.ModuleConfigList[ModuleTypes.Display].HardwareID);
        }
    }
}
