/*
 * Drives the whole program in-process through its main window. NewMainWindow registers the
 * services once per process and builds a window with its own command service. DialogDriver polls
 * the open forms on a UI-thread timer and answers the dialogs that the window's load, menus and
 * close raise. The tests press menu items through reflection on FrmMain's private fields and check
 * the project the window holds; the save tests also reload the written file with a fresh
 * ProjectService. Each test creates the driver before calling Show, because Show runs the load
 * sequence whose modal dialogs would otherwise block. One test launches the executable twice as
 * separate processes and detects the first one's instance lock with a byte-range lock on a temp
 * file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CysaTor;
using NanoBaseComm;
using NanoBaseComm.UI;
using NanoFlashUpdater;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.UI;
using NanoSimulatorNS;
using NanoSimulatorNS.UI;
using NanoProject.Blocks;
using nanoNavigator.Tests.NanoSimulatorNS;
using RenbeTo.NanoNavigator;
using Utilities;
using Xunit;

namespace nanoNavigator.Tests.Navigator
{
    /// <summary>
    /// The program as Startup joins it: its services, the main window and the dialogs the main
    /// window opens, answered by a driver as a user would answer them.
    /// </summary>
    public class NavigatorTests
    {
        /// <summary>
        /// ServiceInjector registrations are process-wide, so they are added only on the first
        /// call; later windows in the same test process reuse them.
        /// </summary>
        private static bool _ServicesUp;

        /// <summary>
        /// Registers the services as Startup.Main does and builds a main window with its own
        /// command service.
        /// </summary>
        internal static FrmMain NewMainWindow(params string[] args)
        {
            if (!_ServicesUp)
            {
                // Startup.InitAppSettings is private, so it is reached by reflection; if it is
                // renamed or stops being static, GetMethod returns null and the Invoke throws a
                // NullReferenceException.
                typeof(Startup).GetMethod("InitAppSettings", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
                ServiceInjector.AddService(new ProjectService());
                ServiceInjector.AddService(new CompilerService());
                ServiceInjector.AddService(new BaseCommService());
                ServiceInjector.AddService(new BaseCommUIService());
                ServiceInjector.AddService(new FlashUpdaterService());
                ServiceInjector.AddService(new ProjectUIService());
                ServiceInjector.AddService(new SimulatorService());
                _ServicesUp = true;
            }
            // The arguments are passed as on a command line; other tests pass "/simulator" or a
            // project file path.
            FrmMain main = new FrmMain(args);
            // Inject fills the window's service properties from the registrations above, and must
            // run before the window is shown.
            ServiceInjector.Inject(main);
            main.CommandService = new CommandService(main);
            return main;
        }

        /// <summary>
        /// Answers the dialogs that open while it runs: the startup dialog creates a project, the
        /// configurator keeps its configuration, the chart prompt picks a flowchart, a new chart
        /// keeps its name, the save dialog gets SaveAs (or Cancel), and a message box is noted and
        /// answered No (or Answer).
        /// </summary>
        internal sealed class DialogDriver : IDisposable
        {
            /// <summary>
            /// A Windows Forms timer ticks on the UI thread, so Drive can touch forms directly.
            /// Ticks are also dispatched by the message loop that a modal ShowDialog runs, which is
            /// how dialogs get answered while the test's own call is blocked.
            /// </summary>
            private readonly System.Windows.Forms.Timer _Timer = new System.Windows.Forms.Timer();
            /// <summary>
            /// Each form is answered once. Without this set, a dialog that does not close at once
            /// would get its button clicked again on every 100 ms tick.
            /// </summary>
            private readonly HashSet<Form> _Handled = new HashSet<Form>();
            public readonly List<string> Messages = new List<string>();
            /// <summary>
            /// SaveAs is typed into the save dialog's file name box. Answer is the message-box
            /// button text without its ampersand; OK is always accepted as well. CancelSave makes
            /// the driver cancel the save dialog instead.
            /// </summary>
            public string SaveAs;
            public string Answer = "No";
            public bool CancelSave;

            public DialogDriver()
            {
                _Timer.Interval = 100;
                _Timer.Tick += delegate { Drive(); };
                _Timer.Start();
            }

            private void Drive()
            {
                // The forms are copied to an array first, because clicking a button can close a
                // form and change OpenForms during the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // A form that is not visible yet is skipped without being marked, so a later
                    // tick picks it up.
                    if (!form.Visible || _Handled.Contains(form))
                        continue;
                    string type = form.GetType().Name;
                    // The branches are tested in order, so the CancelSave branch must come before
                    // the general CommonDialog branch, or Cancel would never be chosen.
                    if (type == "DlgStartup")
                        Click(form, c => c.Name == "btnCreateNew");
                    else if (type == "DlgConfigurator" || type == "DlgFlowChartRename")
                        Click(form, c => c.Text == "OK");
                    else if (type == "DlgChartTypePrompt")
                        Click(form, c => c.Name == "btnFlowchart");
                    else if (form.GetType().FullName.Contains("CommonDialog") && CancelSave)
                        Click(form, c => c.Text == "Cancel");
                    else if (form.GetType().FullName.Contains("CommonDialog"))
                    {
                        // The first ComboBox of exactly that type whose style is not DropDownList
                        // is taken as the file name box. First throws if the dialog has none.
                        form.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle != ComboBoxStyle.DropDownList).Text = SaveAs;
                        Click(form, c => c.Text == "Save");
                    }
                    else if (type == "MessageBoxForm")
                    {
                        // A message box's Text is its caption, so the caption is what gets
                        // recorded.
                        Messages.Add(form.Text);
                        // Ampersands are stripped because mnemonic markers such as "&No" are part
                        // of button text. OK is accepted too, so a box with a single button also
                        // closes.
                        Click(form, c => c.Text.Replace("&", "") == Answer || c.Text.Replace("&", "") == "OK");
                    }
                    else if (form.Modal && type != "FrmSplashScreen")
                    {
                        // A dialog the job does not expect is noted and closed, so the test ends.
                        Messages.Add(type);
                        // Once closed, the unexpected dialog's ShowDialog returns, so the code
                        // that opened it goes on instead of waiting.
                        form.Close();
                    }
                    else
                        continue;
                    // Only the answered branches reach this line; a skipped form stays unmarked
                    // and is looked at again on the next tick.
                    _Handled.Add(form);
                }
            }

            /// <summary>
            /// Searches nested containers depth-first, since buttons often sit inside panels rather
            /// than directly on the form.
            /// </summary>
            private static void Click(Control parent, Func<Control, bool> which)
            {
                foreach (Control c in parent.Controls)
                {
                    if (c is Button && which(c))
                    {
                        ((Button)c).PerformClick();
                        return;
                    }
                    Click(c, which);
                }
            }

            public void Dispose()
            {
                // Once the timer is disposed, dialogs stop being answered, so the driver must
                // outlive the window it serves; the using order in the tests ensures this.
                _Timer.Dispose();
            }
        }

        internal static void ClickMenu(FrmMain main, string name)
        {
            // The main window's own item: an editor merges its items of the same name into the menu.
            ToolStripMenuItem item = (ToolStripMenuItem)typeof(FrmMain).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
            // ToolStripItem.PerformClick does nothing on a disabled item, so this check makes a
            // disabled menu item fail the test with its name instead of passing silently.
            Assert.True(item.Enabled, name + " is disabled");
            item.PerformClick();
        }

        [Fact]
        public void MainWindowCreatesAProjectAddsAChartAndSavesIt()
        {
            // Eight hex characters of a fresh GUID keep repeated runs from reusing a file; the
            // program's own project extension is used so Save accepts the name.
            string file = Path.Combine(Path.GetTempPath(), "NavigatorTest" + Guid.NewGuid().ToString("N").Substring(0, 8) + "." + App.ProjectFileExtention);
            using (DialogDriver driver = new DialogDriver { SaveAs = file })
            using (FrmMain main = NewMainWindow())
            {
                // Load runs the splash and the startup dialog, whose "Create New" makes the project.
                main.Show();
                Assert.NotNull(main.Project);
                // The startup dialog's Create New gives a project with a single flowchart.
                Assert.Equal(new[] { ChartTypes.Flowchart }, main.Project.FlowCharts.Select(c => c.Type).ToArray());

                ClickMenu(main, "standardFlowChartToolStripMenuItem");
                // The ladder chart is appended after the two flowcharts, giving the order
                // Flowchart, Flowchart, LadderChart checked below.
                ClickMenu(main, "relayLadderChartToolStripMenuItem");
                ChartTypes[] types = { ChartTypes.Flowchart, ChartTypes.Flowchart, ChartTypes.LadderChart };
                Assert.Equal(types, main.Project.FlowCharts.Select(c => c.Type).ToArray());

                // A project that has never been saved makes Save open the save dialog, where the
                // driver types the file name.
                ClickMenu(main, "mnuFileSave");
                // An empty list means no message box and no unexpected dialog appeared during the
                // save.
                Assert.Empty(driver.Messages);
                Assert.True(File.Exists(file));

                // Loading through a separate ProjectService with CreationMode.Existing checks what
                // is on disk, not the window's in-memory project.
                IProject saved = new ProjectService().CreateProject(CreationMode.Existing);
                saved.Load(file);
                Assert.False(saved.HasErrors, saved.ErrorList.ToFormattedList());
                Assert.Equal(types, saved.FlowCharts.Select(c => c.Type).ToArray());
                // The new ladder chart's first rung: a row of contacts whose Yes leads to a coil in the last column.
                Rung rung = saved.FlowCharts[2].FirstRung;
                // If MaxColIndex were 9, the coil would sit at (1, 9), and the block at (1, 8)
                // would have to lead to that same coil on Yes.
                Assert.Equal(new BlockAddress(1, App.Product.MaxColIndex), rung.FirstCoil.Address);
                Assert.Same(rung.FirstCoil, rung.FindBlock(new BlockAddress(1, App.Product.MaxColIndex - 1)).FindConnection(ConnectionTypes.Yes).DestBlock);
                // The project has just been saved, so closing the window raises no save prompt.
                main.Close();
            }
            // The file is deleted only after the using block, once the window has been disposed.
            File.Delete(file);
        }

        [Fact]
        public void AutomationLogWrittenByTheCommandServicePlaysBack()
        {
            // The logging flag is a static application setting, so its value is saved here and
            // restored in the finally block for the other tests.
            bool logging = App.Config_AutomationLoggingEnabled;
            App.Config_AutomationLoggingEnabled = true;
            // Earlier logs are deleted so that the Single call below finds only this run's log.
            foreach (string old in Directory.GetFiles(App.PreferencesPath, "AutomationLog,*.ACmd"))
                File.Delete(old);
            try
            {
                using (DialogDriver driver = new DialogDriver())
                using (FrmMain main = NewMainWindow())
                {
                        main.Show();
                    // File > New closes the project and makes a new one, then a flowchart is
                    // added; each goes through the command service, which logs it.
                    ClickMenu(main, "mnuFileNew");
                    ClickMenu(main, "standardFlowChartToolStripMenuItem");
                    IProject recorded = main.Project;
                    Assert.Equal(new[] { ChartTypes.Flowchart, ChartTypes.Flowchart }, recorded.FlowCharts.Select(c => c.Type).ToArray());

                    // Single throws if logging wrote no file or more than one.
                    string log = Directory.GetFiles(App.PreferencesPath, "AutomationLog,*.ACmd").Single();
                    // A second CommandService over the same window plays the log back, so its
                    // playback queue is separate from the one that recorded.
                    CommandService playback = new CommandService(main);
                    playback.DeSerialize(log);
                    // The log holds three commands in order: the close, the new project with an
                    // empty configuration, and the flowchart.
                    Assert.Equal(new[] { "ACmd.Nano.ProjectClose()", "ACmd.Nano.ProjectNew(<XmlConfig></XmlConfig>)", "ACmd.Nano.ChartNew(Type=Flowchart)" }, playback.PlayBackStrings);

                    // Each step replays one logged command: close the project, make a new one,
                    // then add a flowchart.
                    for (int i = 0; i < 3; i++)
                        playback.PlayBackStep();

                    // Playback made a new project object, but it holds the same charts as the
                    // recorded one: the new project's flowchart plus the added one.
                    Assert.NotSame(recorded, main.Project);
                    Assert.Equal(new[] { ChartTypes.Flowchart, ChartTypes.Flowchart }, main.Project.FlowCharts.Select(c => c.Type).ToArray());
                    Assert.Equal(3, playback.CurrentPlaybackStep);
                    main.Close();
                }
            }
            finally
            {
                App.Config_AutomationLoggingEnabled = logging;
            }
        }

        [Fact]
        public void CancellingTheSaveOfANewProjectKeepsItOpen()
        {
            // The driver answers Yes to "save changes?" and then cancels the save dialog that
            // follows.
            using (DialogDriver driver = new DialogDriver { Answer = "Yes", CancelSave = true })
            using (FrmMain main = NewMainWindow())
            {
                main.Show();
                IProject project = main.Project;
                // "Save the changes?" Yes, then the save dialog is cancelled: nothing is saved, so
                // neither Close Project nor closing the window goes ahead.
                ClickMenu(main, "closeProjectToolStripMenuItem");
                Assert.Same(project, main.Project);
                main.Close();
                // Because the save was cancelled, the window refuses to close and stays visible.
                Assert.True(main.Visible);
                // Two prompts were answered: one from Close Project and one from closing the
                // window.
                Assert.Equal(2, driver.Messages.Count);
                // With No, the next close prompt discards the changes, so the window really closes
                // before the using block disposes it.
                driver.Answer = "No";
                main.Close();
            }
        }

        [Fact]
        public void BinaryCommandStreamReadsOnlyThePlaybackQueue()
        {
            // No window is needed here, because only the serialization methods are used.
            CommandService service = new CommandService(null);
            using (MemoryStream saved = new MemoryStream())
            {
                service.BinarySerialize(saved);
                saved.Position = 0;
                // The service's own output reads back and yields a playback queue.
                service.BinaryDeserialize(saved);
                Assert.NotNull(service.PlayBackQueue);
            }
            // A stream that holds any other type is refused, not created.
            using (MemoryStream other = new MemoryStream())
            {
                // The stream holds a List<string>, a type other than the service's own, which
                // BinaryDeserialize must reject with SerializationException.
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(other, new List<string> { "ACmd" });
                other.Position = 0;
                Assert.Throws<System.Runtime.Serialization.SerializationException>(() => service.BinaryDeserialize(other));
            }
        }

        [Fact]
        public void SimulatorRunsTheProjectInTheMonitorWindow()
        {
            // Before it compiles, the simulator saves the new project.
            string file = Path.Combine(Path.GetTempPath(), "SimulatorTest" + Guid.NewGuid().ToString("N").Substring(0, 8) + "." + App.ProjectFileExtention);
            using (DialogDriver driver = new DialogDriver { SaveAs = file })
            using (FrmMain main = NewMainWindow("/simulator"))
            {
                main.Show();
                // The new project's chart: enable, "I1 ON?" yes: "O1 on", no: "O1 off", back to the decision.
                IProject project = main.Project;
                SimulatorTests.AddSwitch(project, project.FlowCharts[0]);

                // OnToggleSimulator is private and is invoked directly. The save it triggers gets
                // the file name from the driver's SaveAs.
                typeof(FrmMain).GetMethod("OnToggleSimulator", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, null);
                // An empty list means neither a message box nor an unexpected dialog came up while
                // compiling and opening the monitor.
                Assert.Empty(driver.Messages);
                // Single asserts that exactly one monitor window was opened.
                FrmMonitor monitor = Application.OpenForms.OfType<FrmMonitor>().Single();
                SimulatorUIControl panel = SimulatorTests.All(monitor).OfType<SimulatorUIControl>().Single();
                Assert.True(panel.Visible);
                // The panel's parent must be at least as tall as the panel; otherwise the
                // monitor's split hides part of it.
                Assert.True(panel.Parent.Height >= panel.Height, "the monitor's top split cuts the simulator panel");
                panel.Simulator.Start();

                // A right click latches I1 on; the program turns O1 on, and off again when I1 is released.
                List<DigitalIOPoint> points = SimulatorTests.All(panel).OfType<DigitalIOPoint>().ToList();
                // Finds the I/O point that has a child control whose text is the logical ID for
                // the given type at index 0.
                Func<DITypes, DigitalIOPoint> point = type => points.First(p => p.Controls.Cast<Control>().Any(c => c.Text == DataItem.MakeLogicalID(type, 0)));
                // OnMouseDown is protected, so it is invoked by reflection on the point's inner
                // panel to raise a right click as the UI would.
                MethodInfo mouseDown = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
                mouseDown.Invoke(point(DITypes.DIINPUT).Controls["pnlIOPoint"], new object[] { new MouseEventArgs(MouseButtons.Right, 1, 1, 1, 0) });
                SimulatorTests.Pump(() => point(DITypes.DIOUTPUT).State);
                // A second right click releases the latched input.
                mouseDown.Invoke(point(DITypes.DIINPUT).Controls["pnlIOPoint"], new object[] { new MouseEventArgs(MouseButtons.Right, 1, 1, 1, 0) });
                SimulatorTests.Pump(() => !point(DITypes.DIOUTPUT).State);
                // The simulator is stopped before its monitor and the main window are closed.
                panel.Simulator.Stop();
                monitor.Close();
                main.Close();
            }
            File.Delete(file);
        }

        [Fact]
        public void SecondStartWhileOneRunsExits()
        {
            // The executable is expected next to FrmMain's assembly. It is started under mono with
            // its path quoted, so spaces in the path survive.
            string exe = Path.Combine(Path.GetDirectoryName(typeof(FrmMain).Assembly.Location), "nanoNavigator.exe");
            Process first = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false });
            try
            {
                // The first instance holds the instance lock once it is past the single-instance check.
                string lockFile = Path.Combine(Path.GetTempPath(), "nanoNavigator.SingletonMutex." + Environment.UserName);
                Stopwatch wait = Stopwatch.StartNew();
                // Polls every 200 ms. The test fails early if the first instance exits or if 60
                // seconds pass without the lock appearing.
                while (!IsLocked(lockFile))
                {
                    Assert.False(first.HasExited, "the first instance ended");
                    Assert.True(wait.Elapsed < TimeSpan.FromSeconds(60), "the first instance did not start");
                    Thread.Sleep(200);
                }

                using (Process second = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false }))
                {
                    // The second instance must quit by itself within 60 s with exit code 0, while
                    // the first keeps running.
                    Assert.True(second.WaitForExit(60000), "the second instance kept running");
                    Assert.Equal(0, second.ExitCode);
                }
                Assert.False(first.HasExited);
            }
            finally
            {
                // Killing the first instance in finally keeps a failed assertion from leaving the
                // process running.
                if (!first.HasExited)
                    first.Kill();
                first.Dispose();
            }
        }

        /// <summary>
        /// Opens the file with shared read/write access and tries to lock its first byte. If the
        /// lock succeeds, no other process holds it, so the lock is released and false is returned.
        /// An IOException means the byte is held elsewhere. A missing file counts as not locked.
        /// </summary>
        private static bool IsLocked(string file)
        {
            if (!File.Exists(file))
                return false;
            using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                try
                {
                    stream.Lock(0, 1);
                    stream.Unlock(0, 1);
                    return false;
                }
                catch (IOException)
                {
                    return true;
                }
            }
        }
    }
}
