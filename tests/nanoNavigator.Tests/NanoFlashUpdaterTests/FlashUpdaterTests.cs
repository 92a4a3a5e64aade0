/*
 * Runs firmware updates through FlashUpdater against a NanoDevice, using update packages that the
 * makepackage.sh script builds from Intel HEX images written by HexImage. Each instance owns a
 * fresh temporary directory, created in the constructor and deleted in Dispose, which holds the
 * images and packages. Update starts one run, records every state change in _States, can act on
 * each state (for example to cancel), and waits for the run to end. Revision then opens its own
 * connection to read the firmware revisions back. The last test runs the same flow through
 * DlgNanoFlashUpdater, with an Application.Idle handler pressing its buttons and answering message
 * boxes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CysaTor;
using NanoBaseComm;
using NanoFlashUpdater;
using NanoProject;
using nanoNavigator.Tests.NanoBaseCommTests;
using Xunit;

namespace nanoNavigator.Tests.NanoFlashUpdaterTests
{
    /// <summary>
    /// Firmware updates through FlashUpdater, as the updater dialog runs them: against the device
    /// stand-in (stubs/nanodevice), the Flash Magic stand-in (stubs/flashmagic) and update packages
    /// made by the package stand-in (stubs/updatepackage/makepackage.sh).
    /// </summary>
    public class FlashUpdaterTests : IDisposable
    {
        /// <summary>
        /// The Guid in the name keeps the directories of separate instances apart.
        /// </summary>
        readonly string _Dir = Path.Combine(Path.GetTempPath(), "p006-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Filled by Update's event handler with one entry per state change, in order; the
        /// assertions search it after the run.
        /// </summary>
        readonly List<FlashUpdater.State> _States = new List<FlashUpdater.State>();

        public FlashUpdaterTests()
        {
            Directory.CreateDirectory(_Dir);
        }

        public void Dispose()
        {
            // Recursive, so the images and the package inside are removed with the directory.
            Directory.Delete(_Dir, true);
        }

        static BaseCommService CommService()
        {
            // Builds a new compiler and project service on each call, so the update and each
            // Revision check use separate services.
            return new BaseCommService { CompilerService = new CompilerService { ProjectService = new ProjectService() }, IsHeartBeatDisabled = true };
        }

        /// <summary>
        /// An Intel HEX image of count bytes that carries the stand-in's firmware tag (kind and revision).
        /// </summary>
        string HexImage(string name, int count, string tag)
        {
            var data = new byte[count];
            // Seeded with count, so a given size always produces the same bytes.
            new Random(count).NextBytes(data);
            // The tag lands at offset 0x100 with a trailing NUL; for example "NANOFW:BASE:1.07\0"
            // is 17 bytes and fills 0x100 to 0x110, so count must be at least 0x111 or CopyTo
            // throws.
            Encoding.ASCII.GetBytes("NANOFW:" + tag + "\0").CopyTo(data, 0x100);
            var hex = new StringBuilder();
            for (int address = 0; address < count; address += 16)
            {
                // Data record header: the byte count (16, or the remainder for a short last
                // record), the high and low bytes of the 16-bit address, and record type 0. The
                // sizes used here (12000, 4000, 2000) are multiples of 16 and stay below 0x10000.
                var record = new List<byte> { (byte)Math.Min(16, count - address), (byte)(address >> 8), (byte)address, 0 };
                record.AddRange(data.Skip(address).Take(16));
                // Checksum: the low byte of the negated sum, so all bytes of the record add up to
                // 0 mod 256; for example, a sum of 0x1A3 gives 0x5D.
                record.Add((byte)(-record.Sum(b => b) & 0xFF));
                // BitConverter gives upper-case hex pairs joined by hyphens; removing the hyphens
                // leaves the record text after the colon.
                hex.Append(':').Append(BitConverter.ToString(record.ToArray()).Replace("-", "")).Append('\n');
            }
            // The end-of-file record that closes the image.
            hex.Append(":00000001FF\n");
            string path = Path.Combine(_Dir, name);
            File.WriteAllText(path, hex.ToString());
            return path;
        }

        string Package(params string[] files)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binary's folder until one contains stubs/updatepackage; past
            // the root, GetDirectoryName returns null and Path.Combine throws.
            while (!Directory.Exists(Path.Combine(root, "stubs", "updatepackage")))
                root = Path.GetDirectoryName(root);
            string package = Path.Combine(_Dir, "update.exe");
            // Each path is quoted for sh; the script writes the package to update.exe in _Dir,
            // followed by the images in the given order.
            var make = Process.Start("sh", "\"" + Path.Combine(root, "stubs", "updatepackage", "makepackage.sh") + "\" \"" + package + "\" "
                + string.Join(" ", files.Select(f => "\"" + f + "\"")));
            make.WaitForExit();
            // A failed build stops the test here, before any update starts.
            Assert.Equal(0, make.ExitCode);
            return package;
        }

        /// <summary>
        /// Runs one update to its end and returns the final state; every state reported is kept.
        /// </summary>
        FlashUpdater.State Update(NanoDevice device, string package, Action<FlashUpdater, FlashUpdater.State> onState = null)
        {
            // The port number is the digits after /dev/ttyUSB, so /dev/ttyUSB3 gives 3; a path in
            // any other form makes Substring or Parse throw.
            uint portNumber = uint.Parse(device.Port.Substring("/dev/ttyUSB".Length));
            using (var updater = new FlashUpdater(CommService(), device.Port, portNumber, BaudRate.BAUD_RATE_19200, 11.0592, package))
            {
                updater.StateChangeEvent += (sender, args) =>
                {
                    // Recorded before onState runs, so a state that leads the callback to cancel
                    // is itself kept.
                    _States.Add(args.State);
                    onState?.Invoke(updater, args.State);
                };
                Assert.True(updater.BeginUpdate());
                updater.Wait(120000);
                // Checked after Wait, so a run that is still going when Wait returns fails the
                // test.
                Assert.False(updater.IsRunning);
            }
            // Each test calls Update once, so the last recorded state is that run's final state.
            return _States.Last();
        }

        static NanoRevision Revision(NanoDevice device)
        {
            INanoComm comm = CommService().CreateComm(null, NanoDeviceTypes.nanoLC);
            try
            {
                Assert.True(comm.Connect(device.Port) && comm.QueryRevision());
                return comm.Revision;
            }
            finally
            {
                // Disposed in finally, so the port is freed even when the connect or the revision
                // query fails its assertion.
                comm.Dispose();
            }
        }

        [Fact]
        public void AMatchingPackageProgramsAndVerifiesTheBaseImage()
        {
            using (var device = new NanoDevice("--revision 1.05 --display-revision 0.0"))
            {
                // The device starts at base firmware 1.05; the package carries one base image
                // tagged 1.07.
                FlashUpdater.State end = Update(device, Package(HexImage("nanoBase,7,1.07.hex", 12000, "BASE:1.07")));

                Assert.Equal(FlashUpdater.StatusT.SUCCESS, end.OverallStatus);
                // IDLE_VERIFIED reported during PROGRAM_BASE_APPLICATION shows that the verify
                // step ran.
                Assert.Contains(_States, s => s.Stage == FlashUpdater.StageT.PROGRAM_BASE_APPLICATION && s.BootLoaderMode == FlashUpdater.BootloaderModeT.IDLE_VERIFIED);
                NanoRevision revision = Revision(device);
                Assert.Equal(1, revision.BaseFW_MajorRev);
                // The revision read back after the update is 1.07, which matches the image's tag.
                Assert.Equal(7, revision.BaseFW_MinorRev);
            }
        }

        [Fact]
        public void APackageForOtherHardwareIsCancelledWithTheMismatchPromptAndProgramsNothing()
        {
            // The device's display module has hardware id 5; the package's display image is for id 3.
            var config = new NanoConfig { BaseID = 7 };
            config.ModuleConfigList[ModuleTypes.Display].HardwareID = 5;
            // The config is serialised into a buffer of NanoConfig.TotalConfigSize bytes and
            // passed to the device through --config, so the device reports display hardware id 5.
            var buf = new byte[NanoConfig.TotalConfigSize];
            int offset = 0;
            config.ToByteBuf(0, null, buf, ref offset);
            string configFile = Path.Combine(_Dir, "config.bin");
            File.WriteAllBytes(configFile, buf);

            using (var device = new NanoDevice("--revision 1.05 --display-revision 1.00 --config " + configFile))
            {
                FlashUpdater.State end = Update(device, Package(
                    HexImage("nanoBase,7,1.07.hex", 4000, "BASE:1.07"),
                    HexImage("nanoLCD,3,1.02.hex", 2000, "LCD:1.02"),
                    HexImage("nanoPass,1,1.00.hex", 2000, "PASS:1.00")));

                // The run ends as CANCELLED after it stops at the base-ID mismatch prompt.
                Assert.Equal(FlashUpdater.StatusT.CANCELLED, end.OverallStatus);
                Assert.Contains(_States, s => s.Stage == FlashUpdater.StageT.WAIT_FOR_INPUT_BASE_ID_MISMATCH);
                // No state ever reports ERASING, which shows that nothing was programmed.
                Assert.DoesNotContain(_States, s => s.BootLoaderMode == FlashUpdater.BootloaderModeT.ERASING);
                NanoRevision revision = Revision(device);
                // The revisions match the start values from --revision 1.05 and --display-revision
                // 1.00.
                Assert.Equal(new byte[] { 1, 5, 1, 0 }, new[] { revision.BaseFW_MajorRev, revision.BaseFW_MinorRev, revision.DisplayFW_MajorRev, revision.DisplayFW_MinorRev });
            }
        }

        [Fact]
        public void CancelDuringProgrammingEndsTheUpdateWithoutVerifying()
        {
            using (var device = new NanoDevice("--revision 1.05 --display-revision 0.0"))
            {
                FlashUpdater.State end = Update(device, Package(HexImage("nanoBase,7,1.07.hex", 12000, "BASE:1.07")), (updater, state) =>
                {
                    // Cancels at the first WRITING state, from inside the state-change event.
                    if (state.BootLoaderMode == FlashUpdater.BootloaderModeT.WRITING)
                        updater.CancelUpdate();
                });

                Assert.Equal(FlashUpdater.StatusT.CANCELLED, end.OverallStatus);
                Assert.Contains(_States, s => s.Stage == FlashUpdater.StageT.PROGRAM_BASE_APPLICATION && s.StageStatus == FlashUpdater.StatusT.CANCELLED);
                // VERIFYING is never reached once the write has been cancelled.
                Assert.DoesNotContain(_States, s => s.BootLoaderMode == FlashUpdater.BootloaderModeT.VERIFYING);
            }
        }
        [Fact]
        public void TheUpdaterDialogProgramsTheBaseFromStartToTheSuccessMessage()
        {
            using (var device = new NanoDevice("--revision 1.05 --display-revision 0.0"))
            {
                string package = Package(HexImage("nanoBase,7,1.07.hex", 12000, "BASE:1.07"));
                int messageBoxes = 0;
                string status = null;
                bool started = false;
                // The user: picks the package, presses Start, answers OK to each message box, then Close once
                // the run has ended (Close enabled, the status no longer the startup text).
                EventHandler idle = (sender, args) =>
                {
                    // The last open form is taken as the top one; while a message box is shown,
                    // that is the message box.
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault();
                    var dialog = top as DlgNanoFlashUpdater;
                    // Message boxes are closed by setting DialogResult, and each one is counted.
                    if (top != null && top.GetType().Name == "MessageBoxForm")
                    {
                        messageBoxes++;
                        top.DialogResult = DialogResult.OK;
                    }
                    else if (dialog != null && !started)
                    {
                        // started makes the start step run once only, even though the dialog is
                        // seen again at later idle events.
                        started = true;
                        dialog.Controls.Find("FileNameTextBox", true)[0].Text = package;
                        // The package path goes into both the text box and SfxPathname before
                        // Start is pressed.
                        dialog.SfxPathname = package;
                        ((Button)dialog.Controls.Find("BtnStart", true)[0]).PerformClick();
                    }
                    else if (dialog != null && dialog.Controls.Find("BtnClose", true)[0].Enabled
                        && dialog.Controls.Find("StatusTextBox", true)[0].Text != NanoFlashUpdater.Resources.NanoMaintenance.StatusAreaStartupTextStr)
                    {
                        // The final status text is captured before Close, because the dialog is
                        // gone afterwards.
                        status = dialog.Controls.Find("StatusTextBox", true)[0].Text;
                        ((Button)dialog.Controls.Find("BtnClose", true)[0]).PerformClick();
                    }
                };
                Application.Idle += idle;
                try
                {
                    var service = new FlashUpdaterService { BaseCommService = CommService() };
                    // The port number comes from the /dev/ttyUSB suffix, as in Update, and _Dir is
                    // passed as the directory argument.
                    service.ShowFlashUpdaterDialog(null, device.Port, uint.Parse(device.Port.Substring("/dev/ttyUSB".Length)), BaudRate.BAUD_RATE_19200, 11.0592, _Dir, string.Empty);
                }
                finally
                {
                    Application.Idle -= idle;
                }

                // The start confirmation and the success message.
                Assert.Equal(2, messageBoxes);
                // The status shown at the end is the completed-successfully text.
                Assert.Equal(NanoFlashUpdater.Resources.NanoMaintenance.FlashUpdateCompletedSuccessStr, status);
                NanoRevision revision = Revision(device);
                // The device now reports base firmware 1.07, up from 1.05.
                Assert.Equal(new byte[] { 1, 7 }, new[] { revision.BaseFW_MajorRev, revision.BaseFW_MinorRev });
            }
        }
    }
}
