using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using CysaTor;
using NanoBaseComm;
using NanoProject;
using Utilities;
using Xunit;

namespace nanoNavigator.Tests.NanoBaseCommTests
{
    /// <summary>
    /// Starts the device stand-in (stubs/nanodevice/nanodevice.py) on its own pty link and ends it
    /// by its process id.
    /// </summary>
    public sealed class NanoDevice : IDisposable
    {
        /// <summary>
        /// The first number is 40 plus the process id modulo 40, and each device takes the next
        /// one. Process id 1234 gives 40 + 34 = 74, so the first port is /dev/ttyUSB75. Interlocked
        /// keeps tests running in parallel from taking the same number.
        /// </summary>
        static int _Next = 40 + Process.GetCurrentProcess().Id % 40;
        readonly Process _Process;
        public readonly string Port;

        public NanoDevice(string options = "")
        {
            Port = "/dev/ttyUSB" + Interlocked.Increment(ref _Next);
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries' directory until it finds a folder holding
            // stubs/nanodevice. If none exists, GetDirectoryName reaches null at the root and
            // Path.Combine throws.
            while (!Directory.Exists(Path.Combine(root, "stubs", "nanodevice")))
                root = Path.GetDirectoryName(root);
            // The script path is quoted so that spaces in it survive, and the extra options follow
            // the port as given.
            var start = new ProcessStartInfo("python3", "\"" + Path.Combine(root, "stubs", "nanodevice", "nanodevice.py") + "\" --port " + Port + " " + options)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            _Process = Process.Start(start);
            Assert.StartsWith("ready", _Process.StandardOutput.ReadLine());
        }

        /// <summary>Sends a signal to the stand-in: USR1 spoils the next reply's CRC, USR2 drops the next reply.</summary>
        public void Signal(string name)
        {
            Process.Start("kill", "-" + name + " " + _Process.Id).WaitForExit();
            Thread.Sleep(200);
        }

        public void Dispose()
        {
            Process.Start("kill", "-TERM " + _Process.Id).WaitForExit();
            _Process.WaitForExit(5000);
        }
    }

    /// <summary>
    /// The controller link (NanoCommSerial) against the device stand-in, made as the program makes
    /// it: through BaseCommService.CreateComm.
    /// </summary>
    public class NanoCommSerialTests
    {
        /// <summary>
        /// These App settings are static and shared, so they apply to every test in the class,
        /// including the connect in each test.
        /// </summary>
        static NanoCommSerialTests()
        {
            App.Config_NormalTimeout = 2000;
            App.Config_RunCommandTimeout = 2000;
            App.Config_DownloadTimeout = 2000;
        }

        static readonly ProjectService Projects = new ProjectService();
        static readonly CompilerService Compiler = new CompilerService { ProjectService = Projects };

        /// <summary>
        /// The heartbeat is off unless asked for, which keeps the link to the test's own requests;
        /// only the heartbeat test turns it on.
        /// </summary>
        static NanoComm Connect(NanoDevice device, bool heartBeatDisabled = true)
        {
            var service = new BaseCommService { CompilerService = Compiler, IsHeartBeatDisabled = heartBeatDisabled };
            var comm = (NanoComm)service.CreateComm(null, NanoDeviceTypes.nanoLC);
            // If connecting fails, the assertion message joins all the link's errors.
            Assert.True(comm.Connect(device.Port), string.Join("; ", comm.Errors));
            return comm;
        }

        [Fact]
        public void ConnectReadsStatusConfigurationAndRevision()
        {
            using (var device = new NanoDevice("--revision 1.07"))
            using (NanoComm comm = Connect(device))
            {
                Assert.Equal(NanoDeviceTypes.nanoLC, comm.ConnectedDevice);
                Assert.True(comm.QueryConfig() && comm.QueryStatus() && comm.QueryRevision());
                Assert.True(comm.ProjectInfo.IsNullProject);
                Assert.Equal(7u, comm.Configuration.BaseID);
                Assert.Equal(NanoModes.Stopped, comm.Status.Mode);
                Assert.Equal(NanoStoppedModes.NoProject, comm.Status.StoppedMode);
                Assert.Equal(1, comm.Revision.BaseFW_MajorRev);
                Assert.Equal(7, comm.Revision.BaseFW_MinorRev);
                Assert.Equal(4, comm.Revision.SchemaMaximum);
            }
        }

        [Fact]
        public void DateAndTimeAreSetAndReadBack()
        {
            using (var device = new NanoDevice())
            using (NanoComm comm = Connect(device))
            {
                // After setting the clock, the value read back must lie 0 to 3 seconds after the
                // wanted time. That allows for the clock ticking between the two calls, while any
                // earlier value fails.
                var wanted = new DateTime(2031, 5, 6, 7, 8, 9);
                Assert.True(comm.SetDateTime(wanted));
                Assert.True(comm.QueryDateTime());
                Assert.InRange((comm.NanoDateTime - wanted).TotalSeconds, 0, 3);
            }
        }

        [Fact]
        public void APasswordLocksAndOnlyTheRightOneUnlocks()
        {
            using (var device = new NanoDevice())
            using (NanoComm comm = Connect(device))
            {
                Assert.True(comm.SetPasswords(1234));
                // The new password shows in Status.Password right after SetPasswords, with no
                // QueryStatus in between.
                Assert.Equal(1234, comm.Status.Password);
                Assert.True(comm.SetLockMode(comm.Status.Password, 0, NanoStatus.LockMode.Lock));
                Assert.True(comm.QueryStatus());
                Assert.True(comm.Status.Locked);

                // A wrong password makes SetLockMode return false with the NAK error first in
                // Errors, and a fresh status still shows the controller locked.
                Assert.False(comm.SetLockMode(4321, 0, NanoStatus.LockMode.UnLock));
                Assert.Equal(NanoBaseComm.Resources.Resources.nanoLC_CommError_NAK, comm.Errors[0]);
                Assert.True(comm.QueryStatus());
                Assert.True(comm.Status.Locked);

                Assert.True(comm.SetLockMode(1234, 0, NanoStatus.LockMode.UnLock));
                Assert.True(comm.QueryStatus());
                Assert.False(comm.Status.Locked);
            }
        }

        [Fact]
        public void ADownloadedImageUploadsWithTheSameBytes()
        {
            // A project for a nanoLC7 (hardware ID 7 in the catalogue), as the program sets one up.
            if (App.Config_GSMSettings == null)
                App.Config_GSMSettings = string.Empty;
            // A new project is set up for base ID 7, and its base unit configuration is loaded.
            IProject project = Projects.CreateProject(CreationMode.New);
            Assert.True(project.New());
            project.Name = "Conveyor";
            project.Configuration.BaseID = 7;
            project.LoadBaseUnitConfiguration(true);
            // Takes the input and output counts from the catalogue row with TypeID 0 and
            // HardwareID 7; indexing [0] throws if the catalogue has no such row.
            System.Data.DataRow row = project.ConfigurationDS.Tables["NanoModule"].Select("TypeID=0 AND HardwareID=7")[0];
            var baseConfig = new NanoConfig.ModuleConfig(project.Configuration.ModuleConfigList[ModuleTypes.NanoBase]);
            baseConfig.Count[DITypes.DIINPUT] = Convert.ToInt32(row["DINCount"]);
            baseConfig.Count[DITypes.DIOUTPUT] = Convert.ToInt32(row["DOUTCount"]);
            project.ChangeModuleConfig(baseConfig, true);
            project.Configuration.InitializeIOStats(project.ConfigurationDS);
            FlowChart chart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
            // A control block at row 1, column 0 gets the chart's first block's Out connection and
            // also links back to itself, so the chart loops pulsing an output.
            var control = new NanoProject.Blocks.ControlBlock(chart) { Address = new NanoProject.Blocks.BlockAddress(1, 0) };
            chart.AddBlock(control, true);
            control.Expression.ControlItems[0].Operand.DiType = DITypes.DIOUTPUT;
            control.Expression.ControlItems[0].Action = NanoProject.Blocks.ControlItem.ActionTypes.Pulse;
            chart.Blocks[0].UpdateConnection(ConnectionTypes.Out, control);
            control.UpdateConnection(ConnectionTypes.Out, control);
            CompileBuffer image;
            // Compiles for schema 4; on failure, the message lists the Text column of every
            // compiler message row.
            Assert.True(Compiler.CompileProject(project, 4, out image),
                string.Join("; ", Compiler.Messages.Rows.Cast<System.Data.DataRow>().Select(r => r["Text"])));
            // The image must be larger than one NanoCommSerial.RecordSize, so the transfer spans
            // more than one record.
            Assert.True(image.Count > NanoCommSerial.RecordSize);

            using (var device = new NanoDevice())
            using (NanoComm comm = Connect(device))
            {
                Assert.True(comm.DownloadProject(image), string.Join("; ", comm.Errors));
                var uploaded = new CompileBuffer();
                Assert.True(comm.UploadProject(uploaded));
                // Compares the two buffers item by item through their indexers, so any difference
                // in length or in a single byte fails the test.
                Assert.Equal(Enumerable.Range(0, image.Count).Select(i => image[i]), Enumerable.Range(0, uploaded.Count).Select(i => uploaded[i]));
                Assert.True(comm.QueryConfig());
                // After the download, a configuration query reports the downloaded project's name.
                Assert.Equal("Conveyor", comm.ProjectInfo.Name);
                Assert.True(comm.SetRunMode(NanoModes.Running) && comm.QueryStatus());
                Assert.Equal(NanoModes.Running, comm.Status.Mode);
            }
        }

        [Fact]
        public void LinkFaultsGiveTheirResponseAndTheLinkRecovers()
        {
            using (var device = new NanoDevice())
            using (NanoComm comm = Connect(device))
            {
                // USR1 spoils the next reply, so this query fails with the CRC error first in
                // Errors.
                device.Signal("USR1");
                Assert.False(comm.QueryStatus());
                Assert.Equal(NanoBaseComm.Resources.Resources.nanoLC_CommError_CRCError, comm.Errors[0]);

                // USR2 drops the next reply, so this query fails with the timeout error first in
                // Errors.
                device.Signal("USR2");
                Assert.False(comm.QueryStatus());
                Assert.Equal(NanoBaseComm.Resources.Resources.nanoLC_CommError_TimeoutError, comm.Errors[0]);

                // Each signal affects only one reply, so this query succeeds on the same link
                // without reconnecting.
                Assert.True(comm.QueryStatus());
            }
        }

        [Fact]
        public void TheHeartBeatReportsTheLinkAndItsLoss()
        {
            // Beats every 300 ms with a 500 ms timeout. These static settings stay in place for
            // any test that runs afterwards.
            App.Config_HeartBeatInterval = 300;
            App.Config_HeartBeatTimeout = 500;
            using (var device = new NanoDevice())
            using (NanoComm comm = Connect(device, false))
            {
                // The handlers set these events from whichever thread raises them, and the test
                // waits on them with a 3 s limit.
                var beat = new ManualResetEventSlim();
                var lost = new ManualResetEventSlim();
                comm.HeartBeatEvent += (s, e) => beat.Set();
                comm.HeartBeatErrorEvent += (s, e) => lost.Set();
                Assert.True(beat.Wait(3000));
                Assert.False(comm.HeartBeatFault);

                // Dropping one reply is enough for HeartBeatErrorEvent to be raised and for
                // HeartBeatFault to read true.
                device.Signal("USR2");
                Assert.True(lost.Wait(3000));
                Assert.True(comm.HeartBeatFault);
            }
        }

        [Fact]
        public void AFailedConnectNamesItsReasonFirst()
        {
            var service = new BaseCommService { CompilerService = Compiler, IsHeartBeatDisabled = true };
            INanoComm comm = service.CreateComm(null, NanoDeviceTypes.nanoLC);
            // A path with no device behind it fails with the open error first in Errors.
            Assert.False(comm.Connect("/dev/ttyUSB_none"));
            Assert.Equal(NanoBaseComm.Resources.Resources.nanoLC_CommError_OpenError, comm.Errors[0]);

            using (var device = new NanoDevice("--schema-max 3"))
            {
                Assert.False(comm.Connect(device.Port));
                Assert.Equal(NanoBaseComm.Resources.Resources.nanoLC_CommError_BadSchema, comm.Errors[0]);
                Assert.Equal(NanoDeviceTypes.None, comm.ConnectedDevice);
            }
        }
    }
}
