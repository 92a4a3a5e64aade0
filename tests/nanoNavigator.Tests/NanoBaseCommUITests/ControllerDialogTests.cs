/*
 * Drives the controller dialogs that BaseCommUIService opens (the connection wizard, the date and
 * time dialog and the password dialog) against a NanoDevice, with an Application.Idle handler
 * acting as the user. Each test registers its handler through User before the blocking Show call.
 * The handler waits until a dialog of the wanted type is open and ready, reads or fills its
 * controls by name through Find, and clicks a button to close it. The test then checks the
 * returned result and the device state. Handlers and changed preferences are process-wide, so each
 * test removes or restores them in finally.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CysaTor;
using NanoBaseComm;
using NanoBaseComm.UI;
using NanoFlashUpdater;
using NanoProject;
using nanoNavigator.Tests.NanoBaseCommTests;
using Utilities;
using Xunit;

namespace nanoNavigator.Tests.NanoBaseCommUITests
{
    /// <summary>
    /// The controller dialogs as the main window opens them (BaseCommUIService), against the
    /// device stand-in. A user is played by an idle handler working the open dialog.
    /// </summary>
    public class ControllerDialogTests
    {
        /// <summary>
        /// Static, so every instance of the class shares it; the compiler is wired to this project
        /// service, and both are handed to the UI service in the constructor.
        /// </summary>
        static readonly ProjectService Projects = new ProjectService();
        static readonly CompilerService Compiler = new CompilerService { ProjectService = Projects };
        /// <summary>
        /// A new comm service for each test instance, with the heartbeat disabled; the date and
        /// time test also opens its own connection through it.
        /// </summary>
        readonly BaseCommService _BaseComm = new BaseCommService { CompilerService = Compiler, IsHeartBeatDisabled = true };
        readonly BaseCommUIService _UI;

        public ControllerDialogTests()
        {
            // App.Config_NormalTimeout is a static setting, so this value also holds for every
            // test that runs later in the process.
            App.Config_NormalTimeout = 2000;
            _UI = new BaseCommUIService
            {
                BaseCommService = _BaseComm,
                ProjectService = Projects,
                CompilerService = Compiler,
                FlashUpdaterService = new FlashUpdaterService(),
            };
        }

        /// <summary>Runs user once the open dialog of type T satisfies ready; returns the handler to remove.</summary>
        internal static EventHandler User<T>(Func<T, bool> ready, Action<T> user) where T : Form
        {
            // Declared before it is assigned so that the lambda can refer to itself and
            // unsubscribe.
            EventHandler idle = null;
            idle = (s, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault();
                // While no dialog of type T is open, or ready returns false, the handler stays
                // subscribed and tries again at the next idle event.
                if (dialog == null || !ready(dialog))
                    return;
                // Unsubscribed before user runs, so the actions run once only, even when user
                // opens a nested dialog whose message loop raises more idle events.
                Application.Idle -= idle;
                user(dialog);
            };
            Application.Idle += idle;
            // Returned so the caller can remove it in finally when the dialog never became ready
            // and the handler is still subscribed.
            return idle;
        }

        internal static Control Find(Form form, string name)
        {
            // Searches all nested controls and takes the first match; an unknown name leaves an
            // empty array, and indexing it throws IndexOutOfRangeException.
            return form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void TheWizardConnectsOnTheStoredPortAndOffersANewProject()
        {
            // The stored primary port is read first and written back in finally, because the
            // preference outlives this test.
            var prefs = App.PrefMgr[PrefType.User];
            prefs.Prefix = "User.Communications";
            string stored = prefs.Item("Primary");
            using (var device = new NanoDevice())
            {
                prefs.UpdateDataElement("Primary", device.Port);
                string shown = null;
                // The label texts are captured before Finish is clicked, because the labels are
                // gone once the wizard closes; the handler waits until btnFinish is enabled.
                EventHandler idle = User<DlgConnectionWizard>(w => Find(w, "btnFinish").Enabled, w =>
                {
                    shown = string.Join("|", new[] { "lblBaseRevTxt", "lblBaseIDTxt", "lblRunStatusTxt", "lblLockStatusTxt", "btnFinish" }
                        .Select(name => Find(w, name).Text.Trim()));
                    ((Button)Find(w, "btnFinish")).PerformClick();
                });
                try
                {
                    NanoConfig config;
                    ConnectionManagerActions action;
                    Assert.Equal(DialogResult.OK, _UI.ShowConnectionWizard(null, out config, out action));
                    Assert.Equal(ConnectionManagerActions.NewProject, action);
                    Assert.Equal(7u, config.BaseID);
                    // The expected texts follow the order of the name list above, joined with |,
                    // and end with the Finish button's caption.
                    Assert.Equal("105|7|Stopped|Unlocked|New Project", shown);
                }
                finally
                {
                    Application.Idle -= idle;
                    // The prefix is set again so that the restore goes to the Communications
                    // entry, whatever prefix is current at that point.
                    prefs.Prefix = "User.Communications";
                    prefs.UpdateDataElement("Primary", stored);
                }
            }
        }

        [Fact]
        public void TheDateTimeDialogWritesTheEditedTimeToTheController()
        {
            using (var device = new NanoDevice())
            {
                // A second connection opened directly on the device port; the dialog writes
                // through it, and the test reads the clock back through it.
                INanoComm comm = _BaseComm.CreateComm(null, NanoDeviceTypes.nanoLC);
                Assert.True(comm.Connect(device.Port));
                EventHandler idle = User<DlgSetNanoDateTime>(d => d.Visible, d =>
                {
                    ((MonthCalendar)Find(d, "datePicker")).SelectionStart = new DateTime(2032, 2, 3);
                    ((DateTimePicker)Find(d, "timePicker")).Value = new DateTime(2032, 2, 3, 4, 5, 6);
                    ((Button)Find(d, "btnOK")).PerformClick();
                });
                try
                {
                    _UI.ShowDateTimeDialog(null, comm);
                    Assert.True(comm.QueryDateTime());
                    // The device clock keeps running after the write, so a read-back of up to 3
                    // seconds past the set time is accepted.
                    Assert.InRange((comm.NanoDateTime - new DateTime(2032, 2, 3, 4, 5, 6)).TotalSeconds, 0, 3);
                }
                finally
                {
                    Application.Idle -= idle;
                    // Disconnected in finally, so the port is freed for the next test even when an
                    // assertion fails.
                    comm.Disconnect();
                }
            }
        }

        [Fact]
        public void ThePasswordDialogAcceptsTheControllersPassword()
        {
            EventHandler idle = User<DlgGetNanoPassword>(d => d.Visible, d =>
            {
                // The text "0042" is entered against the number 42 passed below; the expected OK
                // shows that the leading zeros are accepted.
                Find(d, "txtPassword").Text = "0042";
                ((Button)Find(d, "btnOK")).PerformClick();
            });
            try
            {
                Assert.Equal(DialogResult.OK, _UI.ShowGetPasswordDialog(null, 42, AccessPasswordReasons.UnlockNanoLC));
            }
            finally
            {
                Application.Idle -= idle;
            }
        }
    }
}
