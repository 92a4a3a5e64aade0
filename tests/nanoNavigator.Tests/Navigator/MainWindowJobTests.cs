/*
 * Exercises main-window jobs that need no controller, clicking the window's own menu items and
 * toolbar buttons and reaching private controls through UiTestHost.Field and reflection.
 * FormDriver polls the open forms every 100 ms and hands each visible one to a caller's predicate.
 * ClickPreferenceAndMakeItTheDefault builds on it with a step counter: it clicks a check box,
 * presses OK, then chooses to update the project and the default. Tests write temporary project
 * files and delete them afterwards, and the preferences test puts the template file's text back
 * once it has shown that the file was rewritten.
 */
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
using NanoSimulatorNS.UI;
using nanoNavigator.Tests.NanoSimulatorNS;
using RenbeTo.NanoNavigator.Resources;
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
                    // Each tick walks a snapshot and stops at the first visible form the predicate
                    // accepts, so at most one form is answered per tick. Forms it rejects are
                    // offered again on the next tick.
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

        /// <summary>
        /// File > Preferences: a click on the check box, OK, and "save in this project and make the
        /// default".
        /// </summary>
        internal static void ClickPreferenceAndMakeItTheDefault(FrmMain main, string checkBox)
        {
            // Counts ticks that reach the preferences dialog: 0 clicks the check box, 1 presses
            // OK, and from 2 on the dialog is left alone, so a dialog still visible after OK is
            // not clicked again.
            int step = 0;
            using (new FormDriver(form =>
            {
                if (form is DlgPreferences && step < 2)
                {
                    if (step++ == 0)
                        typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(UiTestHost.Field<CheckBox>(form, checkBox), new object[] { EventArgs.Empty });
                    else
                        form.BeginInvoke((Action)UiTestHost.Field<Button>(form, "btnOK").PerformClick);
                    return true;
                }
                if (form is DlgPreferencesSave)
                {
                    // The radio button is chosen by position: the enum value
                    // UpdateProjectAndDefault is used as an index into the form's radio buttons in
                    // Controls order.
                    form.Controls.OfType<RadioButton>().ElementAt((int)PreferencesSaveActions.UpdateProjectAndDefault).Checked = true;
                    ((Button)form.AcceptButton).PerformClick();
                    return true;
                }
                return false;
            }))
            {
                // The driver lives only as long as the using block, and the block lasts while
                // mnuFilePreferences' handler runs, modal dialogs included.
                NavigatorTests.ClickMenu(main, "mnuFilePreferences");
            }
        }

        [Fact]
        public void SaveProjectAsANameWithoutExtensionSavesTheProjectFile()
        {
            // The name has no extension; the assert below expects the project extension to have
            // been added.
            string name = Path.Combine(Path.GetTempPath(), "SaveAsTest" + Guid.NewGuid().ToString("N").Substring(0, 8));
            using (NavigatorTests.DialogDriver driver = new NavigatorTests.DialogDriver { SaveAs = name })
            using (FrmMain main = NavigatorTests.NewMainWindow())
            {
                main.Show();
                NavigatorTests.ClickMenu(main, "mnuFileSaveAs");
                // No recorded messages means the save went through without any message box or
                // unknown dialog.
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
                UiTestHost.Field<ToolStripButton>(main, "tsbtnCopy").PerformClick();
                // Copy takes the selected block; Paste then waits for the cell click at row 2,
                // column 2.
                UiTestHost.Field<ToolStripButton>(main, "tsbtnPaste").PerformClick();
                EditorTests.Click(editor, grid, 2, 2, DrawingMetrics.CellCenter);
                Assert.Equal(BlockTypes.Control, main.Project.FlowCharts[0].BlockReferenceForAddress(new BlockAddress(2, 2)).Type);

                // The chart as last painted shows the pasted block where the next cell is empty.
                Bitmap shown = UiTestHost.Field<Bitmap>(editor, "_CellBuffer");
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
                FrmDataItemEditor editor = UiTestHost.Field<FrmDataItemEditor>(main, "_DataItemEditor");
                Panel items = UiTestHost.Field<Panel>(editor, "DataItemsPanel");
                // The panel's Bottom equal to the client height shows that the items panel reaches
                // the foot of the editor window.
                Assert.Equal(editor.ClientSize.Height, items.Bottom);

                // The same item closes the editor again.
                NavigatorTests.ClickMenu(main, "mnuViewDataItems");
                // The second click clears the main window's field and disposes the editor it held.
                Assert.Null(UiTestHost.Field<FrmDataItemEditor>(main, "_DataItemEditor"));
                Assert.True(editor.IsDisposed);
                main.Close();
            }
        }

        [Fact]
        public void PreferencesSavedAsTheDefaultWriteTheProjectTemplate()
        {
            // The template's text and write time are kept so the test can prove the file was
            // rewritten, and put the text back at the end.
            string template = Path.Combine(App.PreferencesPath, App.DefaultProjectPreferencesFile);
            string shipped = File.ReadAllText(template);
            DateTime written = File.GetLastWriteTimeUtc(template);
            using (FrmMain main = NavigatorTests.NewMainWindow())
            {
                // The startup dialog's driver ends before the preferences open, as it closes any
                // dialog it does not know.
                using (new NavigatorTests.DialogDriver())
                    main.Show();
                // The current value is read so that the expected value is its opposite: "1"
                // becomes "0" and anything else becomes "1".
                bool labels = App.PrefMgr[PrefType.User].Item("ToolBarLabels") == "1";
                ClickPreferenceAndMakeItTheDefault(main, "chkToolbarLabels");
                Assert.Equal(labels ? "0" : "1", App.PrefMgr[PrefType.User].Item("ToolBarLabels"));
                Assert.NotEqual(written, File.GetLastWriteTimeUtc(template));
                // Puts the user's ToolBarLabels back to its value before the test.
                App.PrefMgr[PrefType.User].UpdateDataElement("ToolBarLabels", labels ? "1" : "0");
                // Exit asks whether to save the changed project; the driver answers No.
                using (NavigatorTests.DialogDriver driver = new NavigatorTests.DialogDriver())
                {
                    main.Close();
                    // Exactly one message: the save question raised on Exit.
                    Assert.Single(driver.Messages);
                }
            }
            File.WriteAllText(template, shipped);
        }

        [Fact]
        public void MonitorGridMenuForcesAnInputOfTheSimulator()
        {
            string file = Path.Combine(Path.GetTempPath(), "MonitorTest" + Guid.NewGuid().ToString("N").Substring(0, 8) + "." + App.ProjectFileExtention);
            using (NavigatorTests.DialogDriver driver = new NavigatorTests.DialogDriver { SaveAs = file })
            using (FrmMain main = NavigatorTests.NewMainWindow("/simulator"))
            {
                main.Show();
                // "I1 ON?" yes: "O1 on", no: "O1 off", back to the decision.
                IProject project = main.Project;
                SimulatorTests.AddSwitch(project, project.FlowCharts[0]);
                // The private OnToggleSimulator handler is invoked by reflection to open the
                // monitor.
                typeof(FrmMain).GetMethod("OnToggleSimulator", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, null);
                FrmMonitor monitor = Application.OpenForms.OfType<FrmMonitor>().Single();
                SimulatorUIControl panel = SimulatorTests.All(monitor).OfType<SimulatorUIControl>().Single();
                panel.Simulator.Start();

                // A right click on I-00's row in the chart's grid, then Force On in its menu.
                DataGridView grid = SimulatorTests.All(monitor).OfType<DataGridView>().First(g => g.Visible && g.Rows.Count > 0);
                int row = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == DataItem.MakeLogicalID(DITypes.DIINPUT, 0)).Index;
                // A right-button mouse down on the I-00 row makes it the context menu's target
                // before the menu is shown.
                typeof(DataGridView).GetMethod("OnCellMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new DataGridViewCellMouseEventArgs(0, row, 1, 1, new MouseEventArgs(MouseButtons.Right, 1, 1, 1, 0)) });
                ContextMenuStrip menu = grid.ContextMenuStrip;
                menu.Show(grid, 1, 1);
                menu.Items.Cast<ToolStripItem>().First(i => i.Text == Nano_Resources.Debug_ForceOn).PerformClick();
                DigitalIOPoint output = SimulatorTests.All(panel).OfType<DigitalIOPoint>().First(p => p.Controls.Cast<Control>().Any(c => c.Text == DataItem.MakeLogicalID(DITypes.DIOUTPUT, 0)));
                // Pump waits until the first output turns on, which the chart does once the forced
                // input reads on.
                SimulatorTests.Pump(() => output.State);

                // The Forces tab lists the forced input.
                SimulatorTests.All(monitor).OfType<TabControl>().Single().SelectedIndex = (int)DebugWindowTabs.Forces;
                // Waits until a second visible grid shows exactly one row. Single() then requires
                // that only one such grid is visible.
                SimulatorTests.Pump(() => SimulatorTests.All(monitor).OfType<DataGridView>().Any(g => g.Visible && g != grid && g.Rows.Count == 1));
                DataGridView forces = SimulatorTests.All(monitor).OfType<DataGridView>().Single(g => g.Visible && g != grid);
                Assert.Equal(DataItem.MakeLogicalID(DITypes.DIINPUT, 0), forces.Rows[0].Cells[0].Value);
                panel.Simulator.Stop();
                monitor.Close();
                main.Close();
            }
            File.Delete(file);
        }
    }
}
