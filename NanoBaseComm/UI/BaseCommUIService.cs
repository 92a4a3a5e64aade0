using System;
using System.Windows.Forms;
using NanoProject;
using CysaTor;
using NanoFlashUpdater;
using Utilities;

namespace NanoBaseComm.UI
{
    /// <summary>Service for the UI Communication</summary>
    /// <remarks>
    /// This service provides the interface to the Communication between the a PC an a Nano.
    /// Communication and a series of windows that allow for the direct control of the Nano attached
    /// to the PC, via the various PC comm ports (USB, COM1..COMx).
    /// 
    /// The communication busness logic is in the modeless -Service, and will stay attached
    /// to the PC comm port until the application is expiclty closed. Thus the Comm channel
    /// can remain constant even though the contex on the UI may be changing.
    /// </remarks>
    public class BaseCommUIService : IBaseCommUIService
    {
        private IBaseCommService _baseCommService;
        private IProjectService _projectService;
        private ICompilerService _compilerService;
        private IFlashUpdaterService _flashUpdaterService;

        /// <summary>The Comm service used by the dialogs.</summary>
        [ServiceDependency]
        public IBaseCommService BaseCommService
        {
            get { return _baseCommService; }
            set 
            {
                _baseCommService = value;
            }
        }
        /// <summary>The project in focus, set whenever the ProjectService changes.</summary>
        [ServiceDependency]
        public IProjectService ProjectService
        {
            get { return _projectService; }
            set { _projectService = value; }
        }
        /// <summary>The compiler in focus, set whenever the Compiler changes.</summary>
        [ServiceDependency]
        public ICompilerService CompilerService
        {
            get { return _compilerService; }
            set { _compilerService = value; }
        }
        /// <summary>The Flash Updater in focus, set whenever the Flash Updater chanes.</summary>
        [ServiceDependency]
        public IFlashUpdaterService FlashUpdaterService
        {
            get { return _flashUpdaterService; }
            set { _flashUpdaterService = value; }
        }

        /// <summary>Show the connection settings for the Nano.</summary>
        /// <param name="parent">The parent that is owning the window.</param>
        /// <returns>The DialogResult.</returns>
        public DialogResult ShowConnectionSettingsDialog(Control parent)
        {
            DialogResult results = DialogResult.Cancel;
            using (DlgConnectionSettings dlg = new DlgConnectionSettings())
            {
                // BaseCommService must be injected before this call, because its IsOnline state is
                // read here.
                dlg.Setup(parent, BaseCommService.IsOnline);
                // Unlike the password and wizard dialogs, this returns the form's own
                // DialogResult.
                results = dlg.ShowDialog(parent);
            }
            return results;
        }
        /// <summary>Show the password editor for the Nano.</summary>
        /// <remarks>Use this one when you are trying to make changes to the Nano as is.</remarks>
        /// <param name="parent">The parent that is owning the window.</param>
        /// <param name="currentPassword">Current password used to unlock the Nano.</param>
        /// <param name="reason">The reason we where asking for the password.</param>
        /// <returns>The DialogResult.</returns>
        public DialogResult ShowGetPasswordDialog(Control parent, ushort currentPassword, AccessPasswordReasons reason)
        {
            DialogResult results = DialogResult.Cancel;
            using (DlgGetNanoPassword dlg = new DlgGetNanoPassword())
            {
                dlg.Setup(parent, currentPassword, reason);
                // The value of ShowDialog is ignored. The caller gets the dialog's Results
                // property, which can differ from the form's DialogResult.
                dlg.ShowDialog(parent);
                results = dlg.Results;
            }
            return results;
        }

        /// <summary>Show the Connection Menu for the Nano.</summary>
        /// <param name="parent">The parent that is owning the window.</param>
        /// <param name="nanoConfig">The configuration from the connection wizard.</param>
        /// <param name="action">The action taken when the connection wizard was finished.</param>
        /// <returns>The DialogResult.</returns>
        public DialogResult ShowConnectionWizard(Control parent, out NanoConfig nanoConfig, out ConnectionManagerActions action)
        {
            // These defaults satisfy the out rules. Each one is replaced from the dialog before
            // the method returns.
            action = ConnectionManagerActions.Nothing;
            nanoConfig = null;
            DialogResult results = DialogResult.Cancel;
            // The wizard is handed all four injected services, so each must be set before this is
            // called.
            DlgConnectionWizard dlg = new DlgConnectionWizard(BaseCommService, ProjectService, CompilerService, FlashUpdaterService);
            using (dlg)
            {
                dlg.Setup(parent);
                dlg.ShowDialog(parent);
                // The dialog's Results property is returned, not the value of ShowDialog, so the
                // wizard decides the outcome.
                results = dlg.Results;
                action = dlg.Action;
                // Everything is read from the wizard inside the using block, before it is
                // disposed. The configuration comes from the wizard's own NanoComm, not from
                // BaseCommService.
                nanoConfig = dlg.NanoComm.Configuration;
            }
            return results;
        }
        /// <summary>Show the Com Port selector for the Nano.</summary>
        /// <param name="parent">The parent that is owning the window.</param>
        /// <param name="deviceType">The device type we are intersted in.</param>
        /// <returns>The DialogResult.</returns>
        public DialogResult ShowSelectComPortDialog(Control parent, NanoDeviceTypes deviceType)
        {
            DialogResult results = DialogResult.Cancel;
            using (DlgSelectComPort dlg = new DlgSelectComPort(deviceType))
            {
                // There is no Setup call and no parent is passed in, so the device type given to
                // the constructor is all the dialog knows.
                dlg.ShowDialog(parent);
                results = dlg.Results;
            }
            return results;
        }
        /// <summary>Show the Date and Time editor for the Nano.</summary>
        /// <param name="parent">The parent that is owning the window.</param>
        /// <param name="nanoLC">The device we are setting the Date and Time on.</param>
        /// <returns>The DialogResult.</returns>
        public DialogResult ShowDateTimeDialog(Control parent, INanoComm nanoLC)
        {
            DialogResult results = DialogResult.Cancel;
            using (DlgSetNanoDateTime dlg = new DlgSetNanoDateTime())
            {
                // The device is passed straight to the dialog without a null check.
                dlg.Setup(parent, nanoLC);
                results = dlg.ShowDialog(parent);
            }
            return results;
        }
        /// <summary>Show the password editor for the Nano.</summary>
        /// <remarks>Use this one when you have already ensured the Nano is in AccessPassword mode and
        /// you want to change the password.</remarks>
        /// <param name="parent">The parent that is owning the window.</param>
        /// <param name="currentPassword">Current password used to unlock the Nano.</param>
        /// <param name="newPassword">The new password to use to unlock the Nano.</param>
        /// <returns>The DialogResult.</returns>
        public DialogResult ShowSetPasswordDialog(Control parent, ushort currentPassword, out ushort newPassword)
        {
            // An out parameter must be set on every path. Zero is only the starting value, because
            // it is always replaced from the dialog.
            newPassword = 0;
            DialogResult results = DialogResult.Cancel;
            using (DlgSetNanoPassword dlg = new DlgSetNanoPassword())
            {
                dlg.Setup(parent, currentPassword);
                dlg.ShowDialog(parent);
                results = dlg.Results;
                // NewPassword is copied whatever the result, so callers should check the result
                // before using the new password.
                newPassword = dlg.NewPassword;
            }
            return results;
        }
    }
}
