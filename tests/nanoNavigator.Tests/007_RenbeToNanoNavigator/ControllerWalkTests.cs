using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.UI;
using NanoSimulatorNS.UI;
using nanoNavigator.Tests.NanoBaseCommTests;
using nanoNavigator.Tests.NanoProjectUI;
using nanoNavigator.Tests.NanoSimulatorNS;
using RenbeTo.NanoNavigator;
using Utilities;
using Xunit;

namespace nanoNavigator.Tests.Navigator
{
    /// <summary>
    /// Controller menu jobs as a user runs them from the main window, with the simulator or the
    /// device stand-in: what each one shows or keeps afterwards.
    /// </summary>
    public class ControllerWalkTests : IDisposable
    {
        readonly string _File = Path.Combine(Path.GetTempPath(), "ControllerWalk" + Guid.NewGuid().ToString("N").Substring(0, 8) + "." + App.ProjectFileExtention);

        public ControllerWalkTests()
        {
            if (App.Config_GSMSettings == null)
                App.Config_GSMSettings = string.Empty;
            App.Config_SimulatorEnabled = true;
        }

        public void Dispose()
        {
            File.Delete(_File);
        }

        [Fact]
        public void VerifyProgramListsTheCompileMessagesReadably()
        {
            using (NavigatorTests.DialogDriver driver = new NavigatorTests.DialogDriver { SaveAs = _File })
            using (FrmMain main = NavigatorTests.NewMainWindow())
            {
                main.Show();
                NavigatorTests.ClickMenu(main, "mnuNanoVerifyProgram");
                DlgProjectInfo info = Application.OpenForms.OfType<DlgProjectInfo>().Single();
                DataGridView messages = UiTestHost.Field<DataGridView>(info, "dgvMessages");
                Assert.NotEmpty(messages.Rows);
                // The text column is as wide as its longest message, not left at its first width.
                DataGridViewColumn text = messages.Columns[0];
                Assert.True(text.Width >= text.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true), "text column " + text.Width + " wide");
                info.Close();
                main.Close();
            }
        }
    }
}
