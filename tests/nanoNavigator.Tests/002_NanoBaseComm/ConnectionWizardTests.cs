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
    /// The connection wizard as the main window opens it (BaseCommUIService.ShowConnectionWizard),
    /// connecting to the device stand-in on the stored port.
    /// </summary>
    public class ConnectionWizardTests
    {
        [Fact]
        public void TheWizardConnectsOnTheStoredPortAndOffersANewProject()
        {
            App.Config_NormalTimeout = 2000;
            var projects = new ProjectService();
            var compiler = new CompilerService { ProjectService = projects };
            var ui = new BaseCommUIService
            {
                BaseCommService = new BaseCommService { CompilerService = compiler, IsHeartBeatDisabled = true },
                ProjectService = projects,
                CompilerService = compiler,
                FlashUpdaterService = new FlashUpdaterService(),
            };
            var prefs = App.PrefMgr[PrefType.User];
            prefs.Prefix = "User.Communications";
            string stored = prefs.Item("Primary");
            using (var device = new NanoDevice())
            {
                prefs.UpdateDataElement("Primary", device.Port);
                string shown = null;
                EventHandler idle = null;
                idle = (s, e) =>
                {
                    Form wizard = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is DlgConnectionWizard);
                    Control finish = wizard == null ? null : wizard.Controls.Find("btnFinish", true)[0];
                    if (finish == null || !finish.Enabled)
                        return;
                    Application.Idle -= idle;
                    shown = string.Join("|", new[] { "lblBaseRevTxt", "lblBaseIDTxt", "lblRunStatusTxt", "lblLockStatusTxt", "btnFinish" }
                        .Select(name => wizard.Controls.Find(name, true)[0].Text.Trim()));
                    ((Button)finish).PerformClick();
                };
                Application.Idle += idle;
                try
                {
                    NanoConfig config;
                    ConnectionManagerActions action;
                    Assert.Equal(DialogResult.OK, ui.ShowConnectionWizard(null, out config, out action));
                    Assert.Equal(ConnectionManagerActions.NewProject, action);
                    Assert.Equal(7u, config.BaseID);
                    Assert.Equal("105|7|Stopped|Unlocked|New Project", shown);
                }
                finally
                {
                    Application.Idle -= idle;
                    prefs.Prefix = "User.Communications";
                    prefs.UpdateDataElement("Primary", stored);
                }
            }
        }
    }
}
