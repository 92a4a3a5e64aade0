/*
 * Three xUnit tests drive the main window and the chart import dialog as a user would. Each works
 * on throwaway project files in the temp folder and deletes them at the end. The first two click
 * menus while a NavigatorTests.DialogDriver supplies the save-as path and collects any messages
 * shown. The preferences test also restores the default-preferences template text it changes. The
 * import test fills a project to two charts below the chart limit and tries to import a source
 * project holding at least three more.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NanoProject;
using NanoProject.UI;
using nanoNavigator.Tests.NanoProjectUI;
using RenbeTo.NanoNavigator;
using Utilities;
using Xunit;

namespace nanoNavigator.Tests.Navigator
{
    /// <summary>
    /// The project's name after a save, its preferences kept when they are also made the default,
    /// and a chart import refused at the chart limit.
    /// </summary>
    public class SaveAsPreferencesImportTests
    {
        private static string TempProject(string stem)
        {
            // Takes six hex digits from a "N"-format Guid, which has 32 hex digits and no dashes,
            // so "First" becomes something like "Firsta1b2c3" plus the project extension, and
            // parallel runs do not collide.
            return Path.Combine(Path.GetTempPath(), stem + Guid.NewGuid().ToString("N").Substring(0, 6) + "." + App.ProjectFileExtention);
        }

        [Fact]
        public void ANewProjectSavedAndThenSavedAsIsNamedAfterItsFile()
        {
            string first = TempProject("First"), second = TempProject("Second");
            using (NavigatorTests.DialogDriver driver = new NavigatorTests.DialogDriver { SaveAs = first })
            using (FrmMain main = NavigatorTests.NewMainWindow())
            {
                main.Show();
                // The project has no file yet, so Save uses the driver's path, and the project
                // takes its name from that file.
                NavigatorTests.ClickMenu(main, "mnuFileSave");
                Assert.Equal(Path.GetFileNameWithoutExtension(first), main.Project.Name);
                // Changing the driver's path between the two clicks gives the second save-as a
                // different file, so the second assert can only pass if the name follows the newer
                // file.
                driver.SaveAs = second;
                NavigatorTests.ClickMenu(main, "mnuFileSaveAs");
                Assert.Equal(Path.GetFileNameWithoutExtension(second), main.Project.Name);
                Assert.Empty(driver.Messages);
                main.Close();
            }
            File.Delete(first);
            File.Delete(second);
        }

        [Fact]
        public void GridLinesSavedInTheProjectAndAsTheDefaultAreKeptWhenTheProjectIsReopened()
        {
            string template = Path.Combine(App.PreferencesPath, App.DefaultProjectPreferencesFile);
            // Keeps the shipped template text because making a preference the default rewrites
            // this file; it is written back once the window is gone.
            string shipped = File.ReadAllText(template);
            string file = TempProject("Grid");
            using (FrmMain main = NavigatorTests.NewMainWindow())
            {
                // The driver only covers the save-as, so the messages checked on exit come from a
                // fresh driver that sees nothing but the close.
                using (new NavigatorTests.DialogDriver { SaveAs = file })
                {
                    main.Show();
                    NavigatorTests.ClickMenu(main, "mnuFileSaveAs");
                }
                App.PrefMgr[PrefType.Project].Prefix = "Nano.FlowChart";
                // The expected value is the opposite of the current one: "1" gives "0", and
                // anything else gives "1".
                string gridLines = App.PrefMgr[PrefType.Project].Item("GridLines") == "1" ? "0" : "1";
                MainWindowJobTests.ClickPreferenceAndMakeItTheDefault(main, "chkGridLines");
                // Exit saves a project whose preferences alone changed without asking.
                using (NavigatorTests.DialogDriver driver = new NavigatorTests.DialogDriver())
                {
                    main.Close();
                    Assert.Empty(driver.Messages);
                }
                // Loads the saved file into a new project object and reads its preferences apart
                // from the window, so the assert checks what reached the disk.
                IProject reopened = new ProjectService().CreateProject(CreationMode.Existing);
                reopened.Load(file);
                Preferences preferences = new Preferences(App.PrefMgr, PrefType.Project.ToString());
                preferences.Load(reopened.Preferences);
                preferences.Prefix = "Nano.FlowChart";
                Assert.Equal(gridLines, preferences.Item("GridLines"));
            }
            File.WriteAllText(template, shipped);
            File.Delete(file);
        }

        [Fact]
        public void ChartsImportedPastTheChartLimitAreRefusedWithTheChartLimitMessage()
        {
            IProject project = UiTestHost.NewProject(), source = UiTestHost.NewProject();
            // The main window takes the limit from the project's configuration when it opens one.
            App.Product.MaxNumberFlowcharts = project.Configuration.GetMaxNumberCharts();
            // For example, with a limit of 10 the target is filled to 8 charts, so three more
            // would pass the limit even though two would still fit.
            while (project.FlowChartCount < App.Product.MaxNumberFlowcharts - 2)
                project.AddFlowChart(project.GetDefaultChartName(ChartTypes.Flowchart), ChartTypes.Flowchart, true);
            for (int i = 0; i < 3; i++)
                source.AddFlowChart(source.GetDefaultChartName(ChartTypes.Flowchart), ChartTypes.Flowchart, true);
            string file = TempProject("Source");
            source.SaveAs(file);

            using (DlgFlowChartImport dlg = new DlgFlowChartImport(new ProjectService()))
            {
                dlg.Setup(null, project);
                dlg.LoadSourceProject(file);
                ErrorList told = dlg.ImportCheckedCharts();
                Assert.Equal(new[] { string.Format(NanoProject.UI.Resources.Resources.Error_FlowChartCountExceeded, App.Product.MaxNumberFlowcharts) }, told.ToArray());
                // The count is unchanged, so the import is refused as a whole rather than adding
                // the charts that would fit.
                Assert.Equal(App.Product.MaxNumberFlowcharts - 2, project.FlowChartCount);
            }
            File.Delete(file);
        }
    }
}
