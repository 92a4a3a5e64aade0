/*
 * Plays the connection wizard's port choice, its Utilities > Clear Project job and the port
 * selector against a NanoDevice, each driven by Application.Idle handlers from
 * ControllerDialogTests.User. The Primary property reads and writes the User.Communications
 * Primary preference. Each test saves that preference, sets it to None or to the device port, and
 * restores it in finally. Choose puts a port in a dialog's combo box and raises the commit event,
 * as a real pick would. Handlers for later dialogs are registered up front, and each one acts only
 * when its own dialog and condition appear, so the order in which the dialogs open chains them.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CysaTor;
using NanoBaseComm;
using NanoBaseComm.UI;
using NanoFlashUpdater;
using NanoProject;
using NanoProject.Blocks;
using nanoNavigator.Tests.NanoBaseCommTests;
using Utilities;
using Xunit;
using static nanoNavigator.Tests.NanoBaseCommUITests.ControllerDialogTests;

namespace nanoNavigator.Tests.NanoBaseCommUITests
{
    /// <summary>
    /// The connection wizard's port choice and its Utilities › Clear Project, and the port
    /// selector the main window shows while no port is stored, against the device stand-in.
    /// </summary>
    public class WizardJobTests
    {
        static readonly ProjectService Projects = new ProjectService();
        static readonly CompilerService Compiler = new CompilerService { ProjectService = Projects };
        readonly BaseCommUIService _UI;

        public WizardJobTests()
        {
            App.Config_NormalTimeout = 2000;
            // Set to an empty string only when it is unset, so a value already set elsewhere in
            // the process is kept.
            if (App.Config_GSMSettings == null)
                App.Config_GSMSettings = string.Empty;
            _UI = new BaseCommUIService
            {
                BaseCommService = new BaseCommService { CompilerService = Compiler, IsHeartBeatDisabled = true },
                ProjectService = Projects,
                CompilerService = Compiler,
                FlashUpdaterService = new FlashUpdaterService(),
            };
        }

        /// <summary>
        /// The prefix is set on every get and set because the preference object is shared, and the
        /// Primary lookup goes through whatever prefix is current.
        /// </summary>
        string Primary
        {
            get { App.PrefMgr[PrefType.User].Prefix = "User.Communications"; return App.PrefMgr[PrefType.User].Item("Primary"); }
            set { App.PrefMgr[PrefType.User].Prefix = "User.Communications"; App.PrefMgr[PrefType.User].UpdateDataElement("Primary", value); }
        }

        /// <summary>Picks port in the dialog's port list as a user does, committing the choice.</summary>
        static void Choose(Form dialog, string port)
        {
            ComboBox list = (ComboBox)Find(dialog, "cboPort");
            // Selects the entry whose value equals port, so the string must match one of the
            // listed ports.
            list.SelectedItem = port;
            // Setting SelectedItem in code does not raise SelectionChangeCommitted, because
            // WinForms raises that event only for user changes; the protected
            // OnSelectionChangeCommitted is therefore invoked through reflection so the dialog's
            // handler runs.
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(list, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void ThePortChosenInTheWizardIsStoredAsPrimaryAndConnects()
        {
            string stored = Primary;
            using (var device = new NanoDevice())
            {
                // None is stored so the wizard starts without a port and shows its port list.
                Primary = "None";
                // First step: once the port list is visible, pick the device port and move on with
                // Next.
                EventHandler choose = User<DlgConnectionWizard>(w => Find(w, "cboPort").Visible, w =>
                {
                    Choose(w, device.Port);
                    ((Button)Find(w, "btnNext")).PerformClick();
                });
                // Registered at the same time but acts only once btnFinish is enabled, later in
                // the wizard, after the choose handler has already removed itself.
                EventHandler finish = User<DlgConnectionWizard>(w => Find(w, "btnFinish").Enabled, w => ((Button)Find(w, "btnFinish")).PerformClick());
                try
                {
                    NanoConfig config;
                    ConnectionManagerActions action;
                    Assert.Equal(DialogResult.OK, _UI.ShowConnectionWizard(null, out config, out action));
                    Assert.Equal(ConnectionManagerActions.NewProject, action);
                    // The chosen port has replaced None in the stored preference.
                    Assert.Equal(device.Port, Primary);
                }
                finally
                {
                    Application.Idle -= choose;
                    Application.Idle -= finish;
                    Primary = stored;
                }
            }
        }

        [Fact]
        public void UtilitiesClearProjectClearsTheControllersProject()
        {
            // The controller holds a compiled project: enable, "O1 on", again.
            IProject project = nanoNavigator.Tests.CysaTor.CysaTorTests.NewProject("Held");
            FlowChart chart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
            ControlBlock on = nanoNavigator.Tests.NanoSimulatorNS.SimulatorTests.Add(chart, new ControlBlock(chart), 1, 0);
            nanoNavigator.Tests.NanoSimulatorNS.SimulatorTests.SetOperand(on.Expression.ControlItems[0].Operand, project, DITypes.DIOUTPUT, 0);
            on.Expression.ControlItems[0].Action = ControlItem.ActionTypes.TurnOn;
            chart.Blocks[0].UpdateConnection(ConnectionTypes.Out, on);
            // The control block's Out leads back to itself, so the compiled program keeps turning
            // the output on.
            on.UpdateConnection(ConnectionTypes.Out, on);
            string image = Path.GetTempFileName();
            CompileBuffer buffer;
            // The compiled byte buffer is written to a temporary file that the device loads at
            // start, so the device holds a project before the clear.
            Assert.True(Compiler.CompileProject(project, ProjectSchema.MaxBinarySchema, out buffer));
            File.WriteAllBytes(image, buffer.ByteBuffer.ToArray());
            string stored = Primary;
            // As the program's settings have it: the wizard shows its Utilities button.
            App.Config_BootLoadModeEnabled = true;
            using (var device = new NanoDevice("--image " + image))
            {
                Primary = device.Port;
                // Waits until btnNext is enabled, then opens the utilities dialog instead of
                // moving through the wizard.
                EventHandler utilities = User<DlgConnectionWizard>(w => Find(w, "btnNext").Enabled, w => ((Button)Find(w, "btnNanoUtilities")).PerformClick());
                // Has no readiness condition, so it clicks Clear Project at the first idle while
                // the utilities dialog is open.
                EventHandler clear = User<DlgNanoUtilities>(d => true, d => ((Button)Find(d, "btnClearProject")).PerformClick());
                // The confirmation is answered OK.
                EventHandler confirm = (o, e) =>
                {
                    // Matches any open form whose type name is MessageBoxForm; its OK button is
                    // found by its text with the & access-key marker removed, so "&OK" also
                    // matches.
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                    if (box != null)
                        box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "OK").PerformClick();
                };
                // Subscribed directly rather than through User, so it stays subscribed and answers
                // every message box until finally removes it.
                Application.Idle += confirm;
                try
                {
                    NanoConfig config;
                    ConnectionManagerActions action;
                    // No handler presses Finish, and the wizard is expected to end with Cancel.
                    Assert.Equal(DialogResult.Cancel, _UI.ShowConnectionWizard(null, out config, out action));
                }
                finally
                {
                    Application.Idle -= utilities;
                    Application.Idle -= clear;
                    Application.Idle -= confirm;
                    Primary = stored;
                    File.Delete(image);
                }
                // A fresh comm service and connection, independent of the UI service's, check the
                // device after the wizard has closed.
                INanoComm comm = new BaseCommService { CompilerService = Compiler, IsHeartBeatDisabled = true }.CreateComm(null, NanoDeviceTypes.nanoLC);
                Assert.True(comm.Connect(device.Port));
                // IsNullProject shows that the project loaded from the image was cleared.
                Assert.True(comm.ProjectInfo.IsNullProject);
                comm.Disconnect();
            }
        }

        [Fact]
        public void WithNoPortStoredThePortSelectorStoresTheChosenPort()
        {
            string stored = Primary;
            using (var device = new NanoDevice())
            {
                Primary = "None";
                // Acts at the first idle while the selector is open, with no readiness check.
                EventHandler choose = User<DlgSelectComPort>(d => true, d =>
                {
                    Choose(d, device.Port);
                    ((Button)Find(d, "btnOK")).PerformClick();
                });
                try
                {
                    Assert.Equal(DialogResult.OK, _UI.ShowSelectComPortDialog(null, NanoDeviceTypes.nanoLC));
                    // The pick made in the selector has replaced None in the stored preference.
                    Assert.Equal(device.Port, Primary);
                }
                finally
                {
                    Application.Idle -= choose;
                    Primary = stored;
                }
            }
        }
    }
}
