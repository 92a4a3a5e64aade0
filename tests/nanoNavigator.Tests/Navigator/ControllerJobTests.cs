/*
 * Drives the main window's Controller menu end to end against a NanoDevice whose Port is written
 * into the user's "Primary" communications preference. A timer-driven Driver answers every form
 * that the menu jobs open. It records message box texts and the names of dialogs it does not know,
 * and it supplies the save path and the monitor's typed value. ClickMenu reaches the window's
 * private menu fields by reflection and asserts that each item is enabled before clicking it. Both
 * tests read the Primary preference first and restore it in finally, because they overwrite it
 * with the device's port. The download test builds a small chart, then downloads, runs, monitors,
 * forces and writes values, stops, and checks that stopping added no messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NanoBaseComm;
using NanoProject;
using NanoProject.Blocks;
using nanoNavigator.Tests.NanoBaseCommTests;
using nanoNavigator.Tests.NanoSimulatorNS;
using RenbeTo.NanoNavigator;
using RenbeTo.NanoNavigator.Resources;
using Utilities;
using Xunit;

namespace nanoNavigator.Tests.Navigator
{
    /// <summary>
    /// The Controller menu of the main window against the device stand-in, each job through the
    /// menu item's own handler.
    /// </summary>
    public class ControllerJobTests
    {
        /// <summary>
        /// Answers what opens while a job runs: the startup dialog with Connect, the
        /// connection wizard's Finish (a new project for the controller), a flowchart for the
        /// chart prompt, the save dialog with a new file; each message box's text is noted and it
        /// is answered OK; any other dialog is noted and closed.
        /// </summary>
        private sealed class Driver : IDisposable
        {
            /// <summary>
            /// Ticks every 100 ms on the UI thread. A WinForms timer fires while any message loop
            /// pumps, so dialogs that a menu handler shows modally are still answered from inside
            /// their own loop.
            /// </summary>
            private readonly Timer _Timer = new Timer { Interval = 100 };
            /// <summary>
            /// Forms already answered, so a dialog that is still visible on the next tick is not
            /// clicked twice. Only branches that act on a form add it here.
            /// </summary>
            private readonly HashSet<Form> _Handled = new HashSet<Form>();
            /// <summary>
            /// Message box texts and the type names of unknown modal dialogs, in the order they
            /// were seen. Tests read Last() or compare Count before and after a job.
            /// </summary>
            public readonly List<string> Messages = new List<string>();
            /// <summary>Typed into the monitor's value dialog, which is then answered OK.</summary>
            public string DebugValue;
            /// <summary>
            /// A temp path with an eight-hex-digit random part and the project extension. It is
            /// typed into the save dialog and deleted in Dispose.
            /// </summary>
            public readonly string File = Path.Combine(Path.GetTempPath(), "ControllerTest" + Guid.NewGuid().ToString("N").Substring(0, 8) + "." + App.ProjectFileExtention);

            public Driver()
            {
                // Each tick takes a ToArray snapshot of the visible, unhandled forms, because
                // pressing a button can open or close forms while Application.OpenForms is being
                // walked.
                _Timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !_Handled.Contains(f)).ToArray())
                    {
                        string type = form.GetType().Name;
                        if (type == "DlgStartup")
                            Click(form, "btnConnect");
                        else if (type == "DlgConnectionWizard")
                        {
                            // While Finish is disabled the wizard is skipped without being marked
                            // handled, so a later tick tries again.
                            if (!form.Controls.Find("btnFinish", true)[0].Enabled)
                                continue;
                            Click(form, "btnFinish");
                        }
                        else if (type == "DlgChartTypePrompt")
                            Click(form, "btnFlowchart");
                        else if (type == "DlgEnterDebugValue")
                        {
                            // DebugValue must be set before the menu item that opens this dialog.
                            // The download test sets "77" before the preset and "1234" before the
                            // register value.
                            form.Controls.Find("txtValue", true)[0].Text = DebugValue;
                            Click(form, "btnOK");
                        }
                        else if (form.GetType().FullName.Contains("CommonDialog"))
                        {
                            // The save dialog is recognised by its type name. The plain combo box
                            // that is not a drop-down list holds the file name, and the button
                            // labelled Save commits it.
                            form.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle != ComboBoxStyle.DropDownList).Text = File;
                            form.Controls.OfType<Button>().First(c => c.Text == "Save").PerformClick();
                        }
                        else if (type == "MessageBoxForm")
                        {
                            // The message text is read by reflection from the form's non-public
                            // msgbox_text field.
                            Messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
                            // Buttons are sorted so that one reading "OK" once its & mnemonic is
                            // removed comes first. With no such button, the first button in the
                            // collection is pressed instead.
                            form.Controls.OfType<Button>().OrderBy(c => c.Text.Replace("&", "") == "OK" ? 0 : 1).First().PerformClick();
                        }
                        else if (form.Modal && type != "FrmSplashScreen")
                        {
                            // An unknown modal dialog is noted by type name and closed. The lock
                            // test relies on this to cancel DlgSetNanoPassword. Unknown forms that
                            // are not modal fall through to continue and are looked at again every
                            // tick.
                            Messages.Add(type);
                            form.Close();
                        }
                        else
                            continue;
                        _Handled.Add(form);
                    }
                };
                _Timer.Start();
            }

            /// <summary>
            /// Finds the named button anywhere in the form's control tree. Indexing [0] assumes at
            /// least one match.
            /// </summary>
            private static void Click(Form form, string name)
            {
                ((Button)form.Controls.Find(name, true)[0]).PerformClick();
            }

            public void Dispose()
            {
                // Polling stops before the saved file is deleted. File.Delete does nothing if the
                // job never wrote the file.
                _Timer.Dispose();
                System.IO.File.Delete(File);
            }
        }

        private static void ClickMenu(FrmMain main, string name)
        {
            // Menu items are private FrmMain fields looked up by name. The assert gives a readable
            // failure when a job is unavailable in the current state, since PerformClick on a
            // disabled item would not run its handler.
            ToolStripMenuItem item = (ToolStripMenuItem)typeof(FrmMain).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
            Assert.True(item.Enabled, name + " is disabled");
            item.PerformClick();
        }

        [Fact]
        public void DownloadRunMonitorAndStopTheControllerFromTheMainWindow()
        {
            // The prefix must be set before Item so that "Primary" is read under
            // User.Communications. The value read here is written back in finally.
            App.PrefMgr[PrefType.User].Prefix = "User.Communications";
            string primary = App.PrefMgr[PrefType.User].Item("Primary");
            try
            {
                // The job lives in its own method so that its device, driver and window are
                // disposed before finally restores the preference.
                ConnectDownloadRunMonitorAndStop();
            }
            finally
            {
                // Other tests read the stored port as the preferences file seeds it.
                App.PrefMgr[PrefType.User].Prefix = "User.Communications";
                App.PrefMgr[PrefType.User].UpdateDataElement("Primary", primary);
            }
        }

        [Fact]
        public void CancellingThePasswordOfLockUnlockClosesTheSession()
        {
            App.PrefMgr[PrefType.User].Prefix = "User.Communications";
            string primary = App.PrefMgr[PrefType.User].Item("Primary");
            try
            {
                using (NanoDevice device = new NanoDevice())
                using (Driver driver = new Driver())
                using (FrmMain main = NavigatorTests.NewMainWindow())
                {
                    // The prefix is set again before each read or write of the shared preference,
                    // so the key lands under User.Communications.
                    App.PrefMgr[PrefType.User].Prefix = "User.Communications";
                    App.PrefMgr[PrefType.User].UpdateDataElement("Primary", device.Port);
                    main.Show();
                    // Showing the window leaves no open session. The later false check therefore
                    // shows that the cancelled password did not open one either.
                    Assert.False(main.NanoLC.Connected);

                    // The driver closes the password dialog, which cancels it.
                    ClickMenu(main, "mnuLockUnlock");
                    // No branch handles the password dialog by name, so the driver's catch-all
                    // records its type name and closes it.
                    Assert.Contains("DlgSetNanoPassword", driver.Messages);
                    Assert.False(main.NanoLC.Connected);
                    main.Close();
                }
            }
            finally
            {
                App.PrefMgr[PrefType.User].Prefix = "User.Communications";
                App.PrefMgr[PrefType.User].UpdateDataElement("Primary", primary);
            }
        }

        /// <summary>
        /// Steps run in a fixed order: the download saves and sends the chart, run needs the
        /// downloaded program, the monitor is opened while running, and the second mnuMonitor click
        /// after stop closes it. The device's port is stored before Show so that the startup
        /// dialog's Connect reaches it.
        /// </summary>
        static void ConnectDownloadRunMonitorAndStop()
        {
            using (NanoDevice device = new NanoDevice())
            using (Driver driver = new Driver())
            using (FrmMain main = NavigatorTests.NewMainWindow())
            {
                // The startup dialog's Connect finds the controller on the stored port.
                App.PrefMgr[PrefType.User].Prefix = "User.Communications";
                App.PrefMgr[PrefType.User].UpdateDataElement("Primary", device.Port);
                main.Show();

                // The project made for the connected controller: a nanoLC7, with "I1 ON?" yes: "O1 on", no: "O1 off".
                IProject project = main.Project;
                // BaseID 7 shows that the wizard built the project from the connected controller's
                // configuration.
                Assert.Equal(7u, project.Configuration.BaseID);
                FlowChart chart = project.FlowCharts[0];
                SimulatorTests.AddSwitch(project, chart);
                // After "O1 on": "R-001 > TC-01 preset", both ways back to the decision.
                nanoNavigator.Tests.CysaTor.CysaTorTests.DataItemRow(project, DITypes.DIREGISTER, 0)["SubType_ID"] = (long)DISubTypes.Integer;
                nanoNavigator.Tests.CysaTor.CysaTorTests.DataItemRow(project, DITypes.DITMRCNTR, 0)["SubType_ID"] = (long)DISubTypes.Counter;
                CompareBlock compare = SimulatorTests.Add(chart, new CompareBlock(chart), 3, 0);
                SimulatorTests.SetOperand(compare.Expression.FirstOperand, project, DITypes.DIREGISTER, 0);
                compare.Expression.Operator.Type = CompareOperator.OpTypes.Greater;
                SimulatorTests.SetOperand(compare.Expression.SecondOperand, project, DITypes.DITMRCNTR, 0);
                compare.Expression.SecondOperand.TCField = TCFields.Preset;
                // Indices 2 and 1 refer to blocks already in the chart, in the order AddSwitch
                // added them.
                chart.Blocks[2].UpdateConnection(ConnectionTypes.Out, compare);
                compare.UpdateConnection(ConnectionTypes.Yes, chart.Blocks[1]);
                compare.UpdateConnection(ConnectionTypes.No, chart.Blocks[1]);

                ClickMenu(main, "mnuDownload");
                // The download first goes through the save dialog, which is why the project file
                // must exist. The last recorded message must be the completion box.
                Assert.Equal("Download complete.", driver.Messages.Last());
                Assert.True(File.Exists(driver.File));

                ClickMenu(main, "mnuRun");
                // Mode is read right after the click, so mnuRun's handler must have changed the
                // mode by the time it returns.
                Assert.Equal(NanoModes.Running, main.NanoLC.Status.Mode);

                // The monitor compares the controller's program with the project and shows its
                // data items; an input forced on from the grid's menu reads back on.
                int messages = driver.Messages.Count;
                ClickMenu(main, "mnuMonitor");
                Assert.True(main.IsMonitoring, string.Join("; ", driver.Messages.Skip(messages)));
                // Single() requires that exactly one monitor window is open.
                FrmMonitor monitor = Application.OpenForms.OfType<FrmMonitor>().Single();
                DataGridView grid = (DataGridView)monitor.Controls.Find("dgvFlowchart", true)[0];
                // Finds a row whose first cell equals the logical ID of item 0 of the given type.
                // First throws if the monitor did not list it.
                Func<DITypes, DataGridViewRow> row = type => grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == DataItem.MakeLogicalID(type, 0));
                Action<DataGridViewRow, string> menu = (target, text) =>
                {
                    MouseEventArgs right = new MouseEventArgs(MouseButtons.Right, 1, 1, 1, 0);
                    // The protected OnCellMouseDown is invoked with a right-button event on the
                    // target row, as a real right click would do. The context menu is then shown
                    // so its items are current, and the item with exactly that text is clicked;
                    // Single throws on none or several.
                    typeof(DataGridView).GetMethod("OnCellMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new DataGridViewCellMouseEventArgs(0, target.Index, 1, 1, right) });
                    grid.ContextMenuStrip.Show(grid, 1, 1);
                    grid.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == text).PerformClick();
                };
                DataGridViewRow input = row(DITypes.DIINPUT);
                menu(input, "Force On");
                // Values arrive by polling the controller, so Pump waits until the row's bound
                // Value column reads "ON".
                SimulatorTests.Pump(() => Equals(((System.Data.DataRowView)input.DataBoundItem)["Value"], "ON"));

                // A register set and zeroed from the menu reads back, also after a timer's preset was set.
                DataGridViewRow register = row(DITypes.DIREGISTER);
                // The driver types DebugValue into the value dialog when it opens. "77" therefore
                // goes to the timer's preset and "1234" to the register.
                driver.DebugValue = "77";
                menu(row(DITypes.DITMRCNTR), Nano_Resources.Debug_SetPreset);
                driver.DebugValue = "1234";
                menu(register, Nano_Resources.Debug_SetValue);
                SimulatorTests.Pump(() => Equals(((System.Data.DataRowView)register.DataBoundItem)["Value"], "1234"));
                menu(register, Nano_Resources.Debug_ZeroValue);
                // Zero must bring the register back from 1234 to "0".
                SimulatorTests.Pump(() => Equals(((System.Data.DataRowView)register.DataBoundItem)["Value"], "0"));

                ClickMenu(main, "mnuStop");
                Assert.Equal(NanoModes.Stopped, main.NanoLC.Status.Mode);
                ClickMenu(main, "mnuMonitor");
                Assert.False(main.IsMonitoring);
                Assert.Empty(Application.OpenForms.OfType<FrmMonitor>());
                // An unchanged count shows that stop and closing the monitor raised no message box
                // or unknown dialog.
                Assert.Equal(messages, driver.Messages.Count);
                main.Close();
            }
        }
    }
}
