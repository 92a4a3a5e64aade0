using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.UI;
using NanoProject.UI.CustomControls;
using NanoProject.UI.LogicEditor;
using nanoNavigator.Tests.NanoProjectUI;
using RenbeTo.NanoNavigator;
using Utilities;
using Xunit;

namespace nanoNavigator.Tests.Navigator
{
    /// <summary>
    /// Main-window jobs that need no controller, run through the main window's own menu and
    /// toolbar handlers.
    /// </summary>
    public class MainWindowJobTests
    {
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Answers the dialogs a job opens with the given action; returns once it has handled one.
        /// </summary>
        private sealed class FormDriver : IDisposable
        {
            private readonly Timer _Timer = new Timer();

            public FormDriver(Func<Form, bool> answer)
            {
                _Timer.Interval = 100;
                _Timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                        if (form.Visible && answer(form))
                            return;
                };
                _Timer.Start();
            }

            public void Dispose()
            {
                _Timer.Dispose();
            }
        }

        [Fact]
        public void SaveProjectAsANameWithoutExtensionSavesTheProjectFile()
        {
            string name = Path.Combine(Path.GetTempPath(), "SaveAsTest" + Guid.NewGuid().ToString("N").Substring(0, 8));
            using (NavigatorTests.DialogDriver driver = new NavigatorTests.DialogDriver { SaveAs = name })
            using (FrmMain main = NavigatorTests.NewMainWindow())
            {
                main.Show();
                NavigatorTests.ClickMenu(main, "mnuFileSaveAs");
                Assert.Empty(driver.Messages);
                Assert.True(File.Exists(name + "." + App.ProjectFileExtention));
                main.Close();
            }
            File.Delete(name + "." + App.ProjectFileExtention);
        }

        [Fact]
        public void BlockPastedWithTheToolbarIsDrawnInTheFlowchart()
        {
            using (NavigatorTests.DialogDriver driver = new NavigatorTests.DialogDriver())
            using (FrmMain main = NavigatorTests.NewMainWindow())
            {
                main.Show();
                FrmFlowChartEditor editor = (FrmFlowChartEditor)main.ActiveMdiChild;
                ChartContainer grid = editor.FlowChartContainer;
                editor.BlockToolBar_Click(BlockTypes.Control);
                EditorTests.Click(editor, grid, 1, 0, DrawingMetrics.CellCenter);
                EditorTests.Click(editor, grid, 1, 0, DrawingMetrics.CellCenter);

                // Copy and Paste on the main toolbar, then a click on the cell to paste into.
                Field<ToolStripButton>(main, "tsbtnCopy").PerformClick();
                Field<ToolStripButton>(main, "tsbtnPaste").PerformClick();
                EditorTests.Click(editor, grid, 2, 2, DrawingMetrics.CellCenter);
                Assert.Equal(BlockTypes.Control, main.Project.FlowCharts[0].BlockReferenceForAddress(new BlockAddress(2, 2)).Type);

                // The chart as last painted shows the pasted block where the next cell is empty.
                Bitmap shown = Field<Bitmap>(editor, "_CellBuffer");
                Func<int, Color> centre = col =>
                {
                    Rectangle cell = grid.CellRectangleZoom(2, col);
                    return shown.GetPixel(cell.X + cell.Width / 2, cell.Y + cell.Height / 2);
                };
                Assert.NotEqual(centre(3), centre(2));
                main.Close();
            }
        }

        [Fact]
        public void DataItemEditorFillsItsWindowAndClosesFromTheViewMenu()
        {
            using (NavigatorTests.DialogDriver driver = new NavigatorTests.DialogDriver())
            using (FrmMain main = NavigatorTests.NewMainWindow())
            {
                main.Show();
                NavigatorTests.ClickMenu(main, "mnuViewDataItems");
                FrmDataItemEditor editor = Field<FrmDataItemEditor>(main, "_DataItemEditor");
                Panel items = Field<Panel>(editor, "DataItemsPanel");
                Assert.Equal(editor.ClientSize.Height, items.Bottom);

                // The same item closes the editor again.
                NavigatorTests.ClickMenu(main, "mnuViewDataItems");
                Assert.Null(Field<FrmDataItemEditor>(main, "_DataItemEditor"));
                Assert.True(editor.IsDisposed);
                main.Close();
            }
        }

        [Fact]
        public void PreferencesSavedAsTheDefaultWriteTheProjectTemplate()
        {
            string template = Path.Combine(App.PreferencesPath, App.DefaultProjectPreferencesFile);
            string shipped = File.ReadAllText(template);
            DateTime written = File.GetLastWriteTimeUtc(template);
            using (FrmMain main = NavigatorTests.NewMainWindow())
            {
                // The startup dialog's driver ends before the preferences open, as it closes any
                // dialog it does not know.
                using (new NavigatorTests.DialogDriver())
                    main.Show();
                bool labels = App.PrefMgr[PrefType.User].Item("ToolBarLabels") == "1";
                int step = 0;
                // A click on the toolbar labels box, OK, and "save in this project and make the
                // default".
                using (new FormDriver(form =>
                {
                    if (form is DlgPreferences && step < 2)
                    {
                        if (step++ == 0)
                            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Field<CheckBox>(form, "chkToolbarLabels"), new object[] { EventArgs.Empty });
                        else
                            form.BeginInvoke((Action)Field<Button>(form, "btnOK").PerformClick);
                        return true;
                    }
                    if (form is DlgPreferencesSave)
                    {
                        form.Controls.OfType<RadioButton>().ElementAt((int)PreferencesSaveActions.UpdateProjectAndDefault).Checked = true;
                        ((Button)form.AcceptButton).PerformClick();
                        return true;
                    }
                    return false;
                }))
                {
                    NavigatorTests.ClickMenu(main, "mnuFilePreferences");
                }
                Assert.Equal(labels ? "0" : "1", App.PrefMgr[PrefType.User].Item("ToolBarLabels"));
                Assert.NotEqual(written, File.GetLastWriteTimeUtc(template));
                App.PrefMgr[PrefType.User].UpdateDataElement("ToolBarLabels", labels ? "1" : "0");
                // Exit asks whether to save the changed project; the driver answers No.
                using (NavigatorTests.DialogDriver driver = new NavigatorTests.DialogDriver())
                {
                    main.Close();
                    Assert.Single(driver.Messages);
                }
            }
            File.WriteAllText(template, shipped);
        }
    }
}
