/*
 * Runs jobs that read programs from a controller or a memory module through the main window,
 * against a NanoDevice that each test starts on a port written into the user's communications
 * preferences. xUnit makes a new instance per test. The constructor saves those port entries and
 * the last-directory and last-project entries, and Dispose writes them back and deletes the
 * per-test temp folder. LadderProject builds and compiles a one-rung ladder project: its compiled
 * image seeds a device, or its saved file is opened. Driver answers modal dialogs on a timer from
 * a type-to-button map, with an optional Custom hook tried first, and AssertUploaded checks the
 * project the window ends up with. Tests set Custom to DiscardChanges before closing, so the
 * window's save prompt gets No.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using CysaTor;
using NanoBaseComm;
using NanoBaseComm.UI;
using NanoFlashUpdater;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.UI;
using nanoNavigator.Tests.CysaTor;
using nanoNavigator.Tests.NanoBaseCommTests;
using RenbeTo.NanoNavigator;
using Utilities;
using Xunit;

namespace nanoNavigator.Tests.Navigator
{
    /// <summary>
    /// Programs read from a controller or memory module into a project, through the main window
    /// against the device stand-in: the startup dialog's Connect, Controller › Memory Module.
    /// </summary>
    public class UploadJobTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per instance gives each test its own folder for images, configs, projects
        /// and packages.
        /// </summary>
        readonly string _Dir = Path.Combine(Path.GetTempPath(), "upload-" + Guid.NewGuid().ToString("N"));
        readonly string _PrimaryPort, _MemoryPort, _LastDirectory, _LastProject;

        public UploadJobTests()
        {
            Directory.CreateDirectory(_Dir);
            // The program's start sets this from its settings before any project is made.
            if (App.Config_GSMSettings == null)
                App.Config_GSMSettings = string.Empty;
            // Opening a project notes its folder, which the save dialogs of later tests start in.
            App.PrefMgr[PrefType.User].Prefix = "User";
            // Item and UpdateDataElement address the section named by Prefix, so the prefix must
            // be switched before each group of reads.
            _LastDirectory = App.PrefMgr[PrefType.User].Item("LastDirectory");
            _LastProject = App.PrefMgr[PrefType.User].Item("LastProject");
            App.PrefMgr[PrefType.User].Prefix = "User.Communications";
            _PrimaryPort = App.PrefMgr[PrefType.User].Item("Primary");
            _MemoryPort = App.PrefMgr[PrefType.User].Item("Memory");
        }

        /// <summary>
        /// The saved values are restored section by section, each under its own prefix, and the
        /// temp folder is then deleted with everything in it.
        /// </summary>
        public void Dispose()
        {
            App.PrefMgr[PrefType.User].Prefix = "User.Communications";
            App.PrefMgr[PrefType.User].UpdateDataElement("Primary", _PrimaryPort);
            App.PrefMgr[PrefType.User].UpdateDataElement("Memory", _MemoryPort);
            App.PrefMgr[PrefType.User].Prefix = "User";
            App.PrefMgr[PrefType.User].UpdateDataElement("LastDirectory", _LastDirectory);
            App.PrefMgr[PrefType.User].UpdateDataElement("LastProject", _LastProject);
            Directory.Delete(_Dir, true);
        }

        /// <summary>
        /// Clicks, in each dialog that opens, the button its form type is mapped to (by name or
        /// text) and notes every message box's text, answering it OK or Yes; other dialogs are
        /// closed.
        /// </summary>
        sealed class Driver : IDisposable
        {
            readonly Timer _Timer = new Timer { Interval = 100 };
            readonly HashSet<Form> _Handled = new HashSet<Form>();
            public readonly List<string> Messages = new List<string>();
            /// <summary>
            /// Maps a form's type name to the button to click, matched by Name or by text without
            /// ampersands.
            /// </summary>
            public readonly Dictionary<string, string> Clicks = new Dictionary<string, string>();
            /// <summary>Answers a dialog first; true once the dialog is dealt with.</summary>
            public Func<Form, bool> Custom = form => false;

            public Driver()
            {
                _Timer.Tick += delegate
                {
                    // Only visible modal forms that have not been handled are taken, copied to an
                    // array because a click can close forms during the loop.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && !_Handled.Contains(f)).ToArray())
                    {
                        string type = form.GetType().Name, button;
                        if (type == "FrmSplashScreen")
                            continue;
                        // When Custom returns true, the form is only marked as handled. Otherwise
                        // forms with a BtnStart button are left alone, and so is the connection
                        // wizard unless a button is mapped for it; neither is marked, so both are
                        // looked at again on later ticks.
                        if (Custom(form))
                        {
                        }
                        else if (form.Controls.Find("BtnStart", true).Length > 0 || type == "DlgConnectionWizard" && !Clicks.ContainsKey(type))
                            continue;
                        else if (type == "MessageBoxForm")
                        {
                            // The private msgbox_text field holds the box's body text. If the
                            // field does not exist, the caption is recorded instead.
                            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                            Messages.Add(text == null ? form.Text : (string)text.GetValue(form));
                            // BeginInvoke posts the click to run after the tick handler returns,
                            // so the handler marks the form handled and finishes its loop first.
                            form.BeginInvoke((Action)(() => Click(form, "OK", "Yes")));
                        }
                        else if (Clicks.TryGetValue(type, out button))
                        {
                            // A button that is not enabled yet is tried again on the next tick.
                            if (!All(form).Any(c => c is Button && c.Enabled && (c.Name == button || c.Text.Replace("&", "") == button)))
                                continue;
                            // The button variable is declared inside the loop, so each posted
                            // click uses the button mapped for its own form.
                            form.BeginInvoke((Action)(() => Click(form, button, button)));
                        }
                        else
                        {
                            // Unmapped dialogs are recorded by type name and closed; the tests
                            // expect DlgFlowChartExplorer to appear in this list.
                            Messages.Add(type);
                            form.BeginInvoke((Action)form.Close);
                        }
                        _Handled.Add(form);
                    }
                };
                _Timer.Start();
            }

            /// <summary>
            /// Flattens the control tree depth-first, each control listed before its children.
            /// </summary>
            static IEnumerable<Control> All(Control parent)
            {
                return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
            }

            /// <summary>Answers No to the save prompt of a window that is closing.</summary>
            public static bool DiscardChanges(Form form)
            {
                // Clicks No at once, not through BeginInvoke, and returns false for any form that
                // is not a message box or has no No button, so normal handling goes on.
                return form.GetType().Name == "MessageBoxForm" && Click(form, "No", "No");
            }

            /// <summary>
            /// Matches a against a button's Name or text and b against its text. A hit anywhere in
            /// the tree returns true, which stops the whole search.
            /// </summary>
            public static bool Click(Control parent, string a, string b)
            {
                foreach (Control c in parent.Controls)
                {
                    string text = c.Text.Replace("&", "");
                    if (c is Button && (c.Name == a || text == a || text == b))
                    {
                        ((Button)c).PerformClick();
                        return true;
                    }
                    if (Click(c, a, b))
                        return true;
                }
                return false;
            }

            public void Dispose()
            {
                _Timer.Dispose();
            }
        }

        /// <summary>
        /// A nanoLC7 project whose ladder chart's rung drives an output coil in the last column,
        /// with a text-only message; compiled, it is what a controller holds after a download.
        /// </summary>
        internal static IProject LadderProject(out byte[] image)
        {
            IProject project = CysaTorTests.NewProject("Uploaded");
            FlowChart ladder = project.AddFlowChart("Ladder", ChartTypes.LadderChart, true);
            Rung rung = ladder.Rungs[0];
            // Every block of the new rung except its end is deleted. The list is copied first,
            // because deleting changes the collection being enumerated.
            foreach (BlockBase block in rung.Blocks.Where(b => b != rung.RungEnd).ToList())
                ladder.DeleteBlock(block);
            // The contact takes column 0 and the coil takes the last column, both on the rung's
            // first row.
            DecisionBlock contact = new DecisionBlock(ladder) { Address = new BlockAddress(rung.FirstRow, 0) };
            ControlBlock coil = new ControlBlock(ladder) { Address = new BlockAddress(rung.FirstRow, App.Product.MaxColIndex) };
            BlockBase link = coil;
            foreach (BlockBase block in new BlockBase[] { contact, coil })
            {
                ladder.AddBlock(block, true);
                rung.AddBlock(block);
            }
            // Fills the columns between them from right to left with NoOp blocks, each leading on
            // Yes to the block on its right and on No to the rung end. With MaxColIndex 5, NoOps
            // fill columns 4, 3, 2 and 1, and link ends at column 1.
            for (int col = coil.Col - 1; col > 0; col--)
            {
                NoOpBlock noOp = new NoOpBlock(ladder) { Address = new BlockAddress(rung.FirstRow, col) };
                ladder.AddBlock(noOp, true);
                rung.AddBlock(noOp);
                noOp.UpdateConnection(ConnectionTypes.Yes, link);
                noOp.UpdateConnection(ConnectionTypes.No, rung.RungEnd);
                link = noOp;
            }
            // The contact tests input 0 for ON, with its subtype copied from the project's own
            // data item.
            contact.Expression.DecisionItems[0].Operand.DiType = DITypes.DIINPUT;
            contact.Expression.DecisionItems[0].Operand.LogicalIndex = 0;
            contact.Expression.DecisionItems[0].Operand.DiSubType = project.GetDataItem(DITypes.DIINPUT, 0).SubType;
            contact.Expression.DecisionItems[0].Condition = DecisionItem.TestCondition.ON;
            // The coil turns output 0 on, again using the project's subtype for that item.
            coil.Expression.ControlItems[0].Operand.DiType = DITypes.DIOUTPUT;
            coil.Expression.ControlItems[0].Operand.LogicalIndex = 0;
            coil.Expression.ControlItems[0].Operand.DiSubType = project.GetDataItem(DITypes.DIOUTPUT, 0).SubType;
            coil.Expression.ControlItems[0].Action = ControlItem.ActionTypes.TurnOn;
            ladder.Blocks[0].UpdateConnection(ConnectionTypes.Out, contact);
            // The contact's Yes goes to the leftmost NoOp, or straight to the coil when no columns
            // lie between them.
            contact.UpdateConnection(ConnectionTypes.Yes, link);
            contact.UpdateConnection(ConnectionTypes.No, rung.RungEnd);
            coil.UpdateConnection(ConnectionTypes.Out, rung.RungEnd);
            // The rung end leads back to the contact.
            rung.RungEnd.UpdateConnection(ConnectionTypes.Out, contact);
            // The rung-end expression and each block's expression text are refreshed before
            // compiling.
            rung.UpdateRungEndExpression();
            foreach (BlockBase block in ladder.Blocks)
                block.ExpressionToString();
            // Message 0 gets a single text field, which AssertUploaded checks after the upload.
            project.Messages[0].AddMessageField(0, "Tank full");
            project.Messages[0].Save();

            CompileBuffer compiled;
            // Compiled at the highest binary schema; the test fails right here if compiling fails.
            Assert.True(new CompilerService { ProjectService = new ProjectService() }.CompileProject(project, ProjectSchema.MaxBinarySchema, out compiled));
            // Only the first Count bytes of the buffer are the compiled image.
            image = compiled.ByteBuffer.Take(compiled.Count).ToArray();
            return project;
        }

        /// <summary>
        /// Writes the compiled image to the test folder and returns its path, which a device takes
        /// through its "--image" option.
        /// </summary>
        string Image()
        {
            byte[] image;
            LadderProject(out image);
            File.WriteAllBytes(Path.Combine(_Dir, "image.bin"), image);
            return Path.Combine(_Dir, "image.bin");
        }

        /// <summary>
        /// The uploaded project holds the ladder chart and the message text, and the ladder
        /// editor opens the chart with the coil in a column of its grid.
        /// </summary>
        static void AssertUploaded(FrmMain main)
        {
            Assert.Equal("Tank full", main.Project.Messages[0].MessageFields.Single().Text);
            FlowChart ladder = main.Project.FlowCharts.Single();
            Assert.Equal(ChartTypes.LadderChart, ladder.Type);
            // OpenChart is private; the string parameter type is given so GetMethod picks that
            // exact overload.
            typeof(FrmMain).GetMethod("OpenChart", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null).Invoke(main, new object[] { "Ladder" });
            FrmLadderDiagramEditor editor = main.MdiChildren.OfType<FrmLadderDiagramEditor>().Single();
            Assert.Equal(App.Product.MaxColIndex, ladder.Rungs[0].FirstCoil.Col);
            // The grid needs a column whose index is MaxColIndex; with MaxColIndex 9, it needs at
            // least 10 columns.
            Assert.True(editor.LadderChartContainer.NumberOfCols > App.Product.MaxColIndex, "the ladder editor's grid has no column for the coil");
        }

        [Fact]
        public void ConnectUploadsTheControllersProgramIntoANewProject()
        {
            using (FrmMain main = NavigatorTests.NewMainWindow())
            using (NanoDevice device = new NanoDevice("--image " + Image()))
            using (Driver driver = new Driver())
            {
                App.PrefMgr[PrefType.User].Prefix = "User.Communications";
                // The device's port becomes the primary port that Connect uses.
                App.PrefMgr[PrefType.User].UpdateDataElement("Primary", device.Port);
                // The wizard connects at once, finds a project and offers its upload on Next.
                driver.Clicks["DlgStartup"] = "btnConnect";
                driver.Clicks["DlgConnectionWizard"] = "btnNext";
                main.Show();
                // The upload shows its completion box, and the chart explorer then opens and is
                // closed as an unmapped dialog.
                Assert.Equal(new[] { "Upload complete.", "DlgFlowChartExplorer" }, driver.Messages);
                AssertUploaded(main);
                driver.Custom = Driver.DiscardChanges;
                main.Close();
            }
        }
        [Fact]
        public void ConnectToAControllerWithoutAProgramMakesAProjectWithItsConfiguration()
        {
            // The controller is a nanoLC3: its base unit has hardware ID 3.
            NanoConfig config = new NanoConfig { BaseID = 3 };
            config.ModuleConfigList[ModuleTypes.NanoBase].HardwareID = 3;
            byte[] bytes = new byte[NanoConfig.TotalConfigSize];
            int offset = 0;
            // ToByteBuf writes the configuration starting at offset 0 into a buffer of the full
            // configuration size.
            config.ToByteBuf(0, null, bytes, ref offset);
            File.WriteAllBytes(Path.Combine(_Dir, "config.bin"), bytes);
            using (NanoDevice device = new NanoDevice("--config " + Path.Combine(_Dir, "config.bin")))
            using (Driver driver = new Driver())
            using (FrmMain main = NavigatorTests.NewMainWindow())
            {
                App.PrefMgr[PrefType.User].Prefix = "User.Communications";
                App.PrefMgr[PrefType.User].UpdateDataElement("Primary", device.Port);
                driver.Clicks["DlgStartup"] = "btnConnect";
                // Finish rather than Next creates a project from the device's configuration, and
                // the chart prompt then picks a flowchart.
                driver.Clicks["DlgConnectionWizard"] = "btnFinish";
                driver.Clicks["DlgChartTypePrompt"] = "btnFlowchart";
                main.Show();
                Assert.Empty(driver.Messages);
                Assert.Equal(3u, main.Project.Configuration.BaseID);
                // Looks up the configuration table's row for the base module with type 0 and
                // hardware ID 3. Its input count must equal the new project's.
                DataRow row = main.Project.ConfigurationDS.Tables["NanoModule"].Select("TypeID=0 AND HardwareID=3")[0];
                Assert.Equal(Convert.ToInt32(row["DINCount"]), main.Project.Configuration.ModuleConfigList[ModuleTypes.NanoBase].Count[DITypes.DIINPUT]);
                Assert.Equal(ChartTypes.Flowchart, main.Project.FlowCharts.Single().Type);
                driver.Custom = Driver.DiscardChanges;
                main.Close();
            }
        }

        [Fact]
        public void MemoryModuleTakesTheProjectGivesItBackAndIsCleared()
        {
            string file = Path.Combine(_Dir, "Uploaded." + App.ProjectFileExtention);
            using (NanoDevice module = new NanoDevice("--memory-module"))
            using (Driver driver = new Driver())
            {
                byte[] image;
                IProject project = LadderProject(out image);
                // As the program's new projects, it carries the default project preferences.
                project.Preferences = App.PrefMgr[PrefType.User].GetPreferencesContent(App.PreferencesPath, App.DefaultProjectPreferencesFile);
                // The project is saved first, so that the window opens it from the path passed as
                // its argument.
                project.SaveAs(file);
                using (FrmMain main = NavigatorTests.NewMainWindow(file))
                {
                    App.PrefMgr[PrefType.User].Prefix = "User.Communications";
                    // The module's port is stored as the memory-module port that the menu actions
                    // use.
                    App.PrefMgr[PrefType.User].UpdateDataElement("Memory", module.Port);
                    main.Show();
                    IProject opened = main.Project;
                    // Download, upload and clear run in this order, each through its private menu
                    // item.
                    foreach (string item in new[] { "mnuMemoryModuleDownload", "mnuMemoryModuleUpload", "clearProjectToolStripMenuItem" })
                        ((ToolStripMenuItem)typeof(FrmMain).GetField(item, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main)).PerformClick();
                    // The explorer closes once after the project is opened and once after the
                    // upload, between the jobs' own messages.
                    Assert.Equal(new[] { "DlgFlowChartExplorer", "The project was written to the memory module.", "The project was read from the memory module.",
                        "DlgFlowChartExplorer", "The memory module was cleared." }, driver.Messages);
                    // The upload replaced the opened project with a new object.
                    Assert.NotSame(opened, main.Project);
                    AssertUploaded(main);
                    // A separate connection to the module confirms that it now holds no project.
                    INanoComm comm = ServiceInjector.GetService<IBaseCommService>().CreateComm(null, NanoDeviceTypes.nanoMM);
                    Assert.True(comm.Connect(module.Port) && comm.QueryConfig());
                    Assert.True(comm.ProjectInfo.IsNullProject);
                    comm.Dispose();
                    driver.Custom = Driver.DiscardChanges;
                    main.Close();
                }
            }
        }

        [Fact]
        public void AFirmwareUpdateFromTheConnectionWizardClosesTheWizard()
        {
            // A base image tagged for the device stand-in's bootloader, as an update package.
            byte[] data = new byte[12000];
            // The tag is copied at offset 0x100 into 12000 zero bytes.
            Encoding.ASCII.GetBytes("NANOFW:BASE:1.07\0").CopyTo(data, 0x100);
            StringBuilder hex = new StringBuilder();
            // Writes Intel HEX data records of 16 bytes each: length, high and low address bytes,
            // type 0, the data, then a checksum that makes the record's bytes sum to zero mod 256.
            // For address 0x0120 the header is 16, 0x01, 0x20, 0. This gives 750 records for 12000
            // bytes.
            for (int address = 0; address < data.Length; address += 16)
            {
                List<byte> record = new List<byte> { 16, (byte)(address >> 8), (byte)address, 0 };
                record.AddRange(data.Skip(address).Take(16));
                record.Add((byte)(-record.Sum(b => b) & 0xFF));
                hex.Append(':').Append(BitConverter.ToString(record.ToArray()).Replace("-", "")).Append('\n');
            }
            // The ":00000001FF" end-of-file record closes the file.
            File.WriteAllText(Path.Combine(_Dir, "nanoBase,7,1.07.hex"), hex.Append(":00000001FF\n").ToString());
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test base directory until a folder holding stubs/updatepackage is
            // found.
            while (!Directory.Exists(Path.Combine(root, "stubs", "updatepackage")))
                root = Path.GetDirectoryName(root);
            string package = Path.Combine(_Dir, "update.exe");
            // The shell script builds the update package from the hex file; WaitForExit makes sure
            // the package exists before the wizard runs.
            Process.Start("sh", string.Format("\"{0}\" \"{1}\" \"{2}\"", Path.Combine(root, "stubs", "updatepackage", "makepackage.sh"), package, Path.Combine(_Dir, "nanoBase,7,1.07.hex"))).WaitForExit();

            using (FrmMain main = NavigatorTests.NewMainWindow())
            using (NanoDevice device = new NanoDevice("--revision 1.05 --display-revision 0.0"))
            using (Driver driver = new Driver())
            {
                App.PrefMgr[PrefType.User].Prefix = "User.Communications";
                App.PrefMgr[PrefType.User].UpdateDataElement("Primary", device.Port);
                // Boot-load mode is switched on, which this firmware update needs.
                App.Config_BootLoadModeEnabled = true;
                // The user: Utilities, Update Firmware, the package, Start, and Close once the
                // update has ended. A wizard still open a while later is noted and cancelled.
                driver.Clicks["DlgNanoUtilities"] = "btnUpdateFirmware";
                // These flags carry the user's progress through the wizard and the updater across
                // timer ticks.
                bool utilities = false, started = false, closed = false;
                int waited = 0;
                driver.Custom = form =>
                {
                    // Only the updater dialog has a status box, so its presence tells that form
                    // apart from the others.
                    Control status = form.Controls.Find("StatusTextBox", true).FirstOrDefault();
                    if (form.GetType().Name == "DlgConnectionWizard")
                    {
                        // Utilities is clicked only once, after the wizard enables its button.
                        if (!utilities && form.Controls.Find("btnNanoUtilities", true)[0].Enabled)
                        {
                            utilities = true;
                            form.BeginInvoke((Action)(() => Driver.Click(form, "btnNanoUtilities", "btnNanoUtilities")));
                        }
                        else if (closed && ++waited > 50)
                        {
                            // After the updater has been closed, each further tick counts; more
                            // than 50 ticks at 100 ms each, about 5 seconds, mean the wizard did
                            // not close.
                            driver.Messages.Add("the wizard stayed open");
                            form.BeginInvoke((Action)(() => Driver.Click(form, "btnCancel", "btnCancel")));
                            return true;
                        }
                    }
                    else if (status != null && !started)
                    {
                        // Both the file box and SfxPathname are given the package before Start is
                        // clicked, and only once.
                        started = true;
                        form.Controls.Find("FileNameTextBox", true)[0].Text = package;
                        ((DlgNanoFlashUpdater)form).SfxPathname = package;
                        form.BeginInvoke((Action)(() => Driver.Click(form, "BtnStart", "BtnStart")));
                    }
                    else if (status != null && form.Controls.Find("BtnClose", true)[0].Enabled && status.Text != NanoFlashUpdater.Resources.NanoMaintenance.StatusAreaStartupTextStr)
                    {
                        // Close is clicked once it is enabled and the status text is no longer the
                        // startup text, which means the update has ended.
                        closed = true;
                        form.BeginInvoke((Action)(() => Driver.Click(form, "BtnClose", "BtnClose")));
                        return true;
                    }
                    // Returning false lets the default handling run; for the updater that means
                    // waiting, since its form contains BtnStart.
                    return false;
                };
                NanoConfig config;
                ConnectionManagerActions action;
                // Blocks until the wizard closes, while the driver answers its dialogs on the
                // timer.
                ServiceInjector.GetService<IBaseCommUIService>().ShowConnectionWizard(main, out config, out action);
                Assert.DoesNotContain("the wizard stayed open", driver.Messages);
                INanoComm comm = ServiceInjector.GetService<IBaseCommService>().CreateComm(null, NanoDeviceTypes.nanoLC);
                Assert.True(comm.Connect(device.Port) && comm.QueryRevision());
                // The device started at revision 1.05 and must now report the package's 1.07 as
                // major 1, minor 7.
                Assert.Equal(new byte[] { 1, 7 }, new[] { comm.Revision.BaseFW_MajorRev, comm.Revision.BaseFW_MinorRev });
                comm.Dispose();
            }
        }
    }
}
