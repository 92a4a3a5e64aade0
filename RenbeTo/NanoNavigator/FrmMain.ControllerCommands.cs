/*
 * Handlers in this part of the main form drive the connected controller: setting its date and
 * time, toggling monitoring, running and stopping it, downloading a program, downloading and
 * starting it, locking and unlocking it, setting its password, opening the configurator and
 * verifying the project. Most controller handlers share one pattern. They decide whether the
 * session is "minimized" (offline or not monitoring), connect if so, read status, ask for an
 * unlock if the controller is locked, send the command, and then disconnect only a connection they
 * opened before refreshing the UI. Every handler works on the shared _nanoLC connection object,
 * _Project and CompilerService, so the order of queries matters: later steps read Configuration,
 * Status and Revision filled in by earlier queries. The monitor and download-and-go paths end in
 * StartMonitor. The run and download-and-go paths queue the date/time dialog with BeginInvoke when
 * the controller stops for an invalid date/time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using RenbeTo.NanoNavigator.Resources;
using NanoProject;
using NanoProject.UI;
using NanoProject.UI.LogicEditor;
using CysaTor;
using NanoBaseComm;
using NanoBaseComm.UI;
using NanoBaseComm.UI.Resources;
using Utilities;


namespace RenbeTo.NanoNavigator
{
    /// <summary>
    /// Main Form for the Nano32 Assembler.
    /// </summary>
    public sealed partial class FrmMain : Form, IHost
    {
        #region Menu Click Events

        #region Nano Menu Item

        #region File Menu Item

        #region File Menu SubItem

        /// <summary>
        /// Opens the controller's date/time dialog. It is reached only after the status query
        /// succeeds and the controller is unlocked, or the user unlocks it.
        /// </summary>
        void OnSetDateTime()
        {
            // Cancel draw mode
            FrmLogicEditorBase frmEditor = this.ActiveMdiChild as FrmLogicEditorBase;
            // A null result means the active MDI child is not a logic editor, and nothing is
            // reset; otherwise any pending draw operation is cancelled before dialogs appear.
            if (frmEditor != null) frmEditor.ResetDrawMode();

            // True when this handler must open its own connection: offline, or online but not
            // monitoring. The same flag decides at the end whether to disconnect. For example,
            // online and monitoring gives false, so the existing monitor connection is reused and
            // left open.
            bool SessionMinimized = (!BaseCommService.IsOnline || !IsMonitoring);

            if (SessionMinimized)
            {
                // A failed connection is detected only by ConnectedDevice being None afterwards.
                // This handler then returns without disconnecting or refreshing the UI.
                ConnectToController(_DefaultControlerType);
                if (_nanoLC.ConnectedDevice == NanoDeviceTypes.None)
                    return;
            }
            // Refreshes the UI right after connecting so it reflects the connection before the
            // slower status query and dialogs.
            UpdateControllerUIStatus();

            // Read Status
            if (!_nanoLC.QueryStatus())
            {
                // A failed status read drops the connection even when it belonged to an existing
                // monitor session, and restores the normal cursor.
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;
                return;
            }

            // The dialog is shown only on an unlocked controller. Any answer but OK to the unlock
            // prompt ends the call disconnected.
            if (_nanoLC.Status.Locked)
            {
                if (PromptToUnlockController() != DialogResult.OK)
                {
                    DisconnectFromNanoLC();
                    Cursor.Current = Cursors.Default;
                    return;
                }
            }

            // The UI service is resolved from ServiceInjector at call time and receives _nanoLC,
            // so the dialog works over the connection opened or reused above.
            IBaseCommUIService baseCommUIService = ServiceInjector.GetService<IBaseCommUIService>();
            baseCommUIService.ShowDateTimeDialog(this, _nanoLC);

            // Only a connection opened by this handler is closed; a monitor session stays
            // connected.
            if (SessionMinimized)
                DisconnectFromNanoLC();
            UpdateControllerUIStatus();
        }

        #endregion

        #region Monitor Project
        /// <summary>
        /// Stops monitoring if it is active; otherwise runs the full connect sequence. That
        /// sequence is: save, connect, read config, status and revision, check the controller holds
        /// a project, compile locally, unlock, attach heart-beat handlers, read the controller's
        /// program back, parse it, compare it with the local build, check permissives and start the
        /// monitor. Compilation needs Revision.SchemaMaximum, so QueryRevision must succeed first,
        /// and CheckProject needs both the local compile buffer and the uploaded one.
        /// </summary>
        void OnToggleMonitorMode()
        {
            if (IsMonitoring)
            {
                StopMonitor();
                return;
            }

            // The user can cancel at the save prompt, which aborts before any connection is made.
            if (SaveProjectAndState(true) == DialogResult.Cancel)
                return;

            // Show the wait cursor while the monitor is starting
            Cursor.Current = Cursors.WaitCursor;

            // Read Nano Config
            ConnectToController(_DefaultControlerType);
            // Unlike the shorter handlers, this path refreshes the UI before returning when no
            // device connected.
            if (_nanoLC.ConnectedDevice == NanoDeviceTypes.None)
            {
                UpdateControllerUIStatus();
                return;
            }

            // Short-circuit evaluation queries config, status and revision in that order and stops
            // at the first failure. All three results are used below: Configuration for IO stats,
            // Status.Locked for unlocking and Revision.SchemaMaximum for compiling.
            if (!_nanoLC.QueryConfig() || !_nanoLC.QueryStatus() || !_nanoLC.QueryRevision())
            {
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;
                return;
            }

            // The controller configuration's IO stats are initialised from the project's
            // configuration data set. This happens before the null-project check, so it runs even
            // when that check then ends the session.
            _nanoLC.Configuration.InitializeIOStats(_Project.ConfigurationDS);
            // A controller reporting a null project has nothing to compare or monitor, so the
            // session is closed and the user is told.
            if (_nanoLC.ProjectInfo.IsNullProject)
            {
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;
                MessageBox.Show(RichText.Format(Nano_Resources.nanoLC_NoProject), NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // The local build is kept in compileBuffer for the later CheckProject comparison with
            // the program read back from the controller.
            CompileBuffer compileBuffer = null;
            // The project is compiled for the highest schema the controller reported, so a project
            // needing a newer schema fails here instead of on the controller.
            if (!CompilerService.CompileProject(_Project, _nanoLC.Revision.SchemaMaximum,out compileBuffer))
            {
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;

                // The Messages tab is opened first so the compiler's detailed errors are on screen
                // alongside the summary box.
                OpenProjectInformation(DlgProjectInfo.Tabs.Messages, string.Empty);
                // The summary is chosen in order. Exactly one error that is a size error gives the
                // size message. Otherwise an insufficient schema gives the schema-mismatch
                // message, and anything else gives the generic compile-error message. For example,
                // Errors 2 with ProjectSizeError set skips the size message and falls through to
                // the schema check.
                if (CompilerService.Messages.Errors == 1 && CompilerService.Messages.ProjectSizeError)
                {
                    MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_CompileSizeError), 
                                    NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect, 
                                    MessageBoxButtons.OK, 
                                    MessageBoxIcon.Exclamation);
                }
                else if (CompilerService.Messages.InsufficientSchema)
                {
                    MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_SchemaMismatch),
                                    NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                }
                else
                {
                    MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_CompileErrors), 
                                    NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                }
                return;
            }

            // The unlock prompt comes after compilation, so a project that fails to compile never
            // asks for a password.
            if (_nanoLC.Status.Locked)
            {
                DialogResult ret = PromptToUnlockController();
                if (ret != DialogResult.OK)
                {
                    DisconnectFromNanoLC();
                    Cursor.Current = Cursors.Default;
                    return;
                }
            }

            // Install the event handler
            _nanoLC.HeartBeatEvent += HeartBeat_EventHandler;
            // Both heart-beat handlers are attached to _nanoLC here, after all checks so far have
            // passed and before the program is read back and the monitor is started.
            _nanoLC.HeartBeatErrorEvent += HeartBeatError_EventHandler;

            string logFile;
            // Compile logs are written only when enabled and the project has a file path. The
            // extension is cut at the last dot, for example Work\Plant.prj becomes Work\Plant,
            // which gives Work\Plant.Connect.Bin.
            if (App.Config_CompileLogsEnabled && _Project.FilePath.Length > 0)
            {
                logFile = _Project.FilePath.Substring(0, _Project.FilePath.LastIndexOf('.'));
                _nanoLC.WriteToLogFile(_Project, logFile + ".Connect.Bin");
            }

            // Listeners are told the form is now connected before the program is read back, so the
            // UI refresh that follows reflects the online state.
            this.OnConnectionStateChanged(new ConnectionStateEventArgs(true));

            UpdateControllerUIStatus();

            // Upload the Program
            NanoConfig config = new NanoConfig(_nanoLC.Configuration);
            // The fresh buffer is filled by UploadProject with the program held on the controller.
            // It is then logged, parsed and compared against the local build.
            CompileBuffer buffer = new CompileBuffer();
            buffer.Clear();
            if (!_nanoLC.UploadProject(buffer))
            {
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;
                return;
            }
            if (App.Config_CompileLogsEnabled && _Project.FilePath.Length > 0)
            {
                // Keeps the path up to and including the last directory separator, and names the
                // log after the controller's project name rather than the local file. For example,
                // Work\Plant.prj with a controller project named Line1 gives
                // Work\Line1.Upload.Bin.
                string logFileDir = _Project.FilePath.Substring(0, _Project.FilePath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                buffer.WriteToLogFile(logFileDir + _nanoLC.ProjectInfo.Name + ".Upload.Bin");
            }

            // Parsing the read-back buffer against _Project sets the section starts used when
            // monitoring. A failure is reported as a corrupt project, listing _Project.ErrorList
            // between two resource texts joined with the "~n~n" separator that RichText.Format
            // receives.
            if (!CompilerService.ParseAndSetSectionStarts(_Project, buffer))
            {
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;
                string msg = Nano_Resources.Upload_Connect_CorruptProject1 + "~n~n" +
                        _Project.ErrorList.ToFormattedList(4) + "~n~n" +
                        Nano_Resources.Upload_Connect_CorruptProject2;
                MessageBox.Show(RichText.Format(msg), Nano_Resources.MsgBox_nanoLC_CommError, 
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Compares the controller, the project, the local compile buffer and the uploaded
            // buffer at the controller's schema, just before the FullProject permissive check.
            _nanoLC.MatchState.CheckProject(_nanoLC, _Project, compileBuffer, buffer, _nanoLC.Revision.SchemaMaximum);

            // The FullProject permissive check can still veto monitoring after everything else
            // succeeded. In that case the session is closed and the monitor is not started.
            if (!CheckConnectPermissives(PermissiveCheckType.FullProject))
            {
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;
                return;
            }

            // Monitoring starts only after every earlier step succeeded, leaving the connection
            // and heart-beat handlers in place.
            StartMonitor();

            Cursor.Current = Cursors.Default;
            UpdateControllerUIStatus();
        }
        #endregion

        #region Run/Stop Project
        /// <summary>
        /// Puts the controller into Running mode, then re-reads status to learn whether it actually
        /// runs.
        /// </summary>
        void OnRunProject()
        {
            bool SessionMinimized = (!BaseCommService.IsOnline || !IsMonitoring);

            if (SessionMinimized)
            {
                ConnectToController(_DefaultControlerType);
                if (_nanoLC.ConnectedDevice == NanoDeviceTypes.None)
                    return;
            }
            UpdateControllerUIStatus();

            // Read Status
            if (!_nanoLC.QueryStatus())
            {
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;
                return;
            }

            if (_nanoLC.Status.Locked)
            {
                if (PromptToUnlockController() != DialogResult.OK)
                {
                    DisconnectFromNanoLC();
                    Cursor.Current = Cursors.Default;
                    return;
                }
            }

            // Set Mode to RUN
            if (!_nanoLC.SetRunMode(NanoModes.Running))
            {
                DisconnectFromNanoLC();
                return;
            }

            // re-read status
            if (!_nanoLC.QueryStatus())
            {
                DisconnectFromNanoLC();
                return;
            }

            // The result defaults to OK so the date/time follow-up below can fire when no message
            // box was shown. Monitor mode is accepted as success alongside Running. Example: Mode
            // Stopped with StoppedMode InvalidDateTime shows an OK/Cancel box, and OK keeps the
            // result OK.
            DialogResult result = DialogResult.OK;
            if (_nanoLC.Status.Mode != NanoModes.Running && _nanoLC.Status.Mode != NanoModes.Monitor)
            {
                result = ShowStoppedModeStatusMessage(_nanoLC.Status);
            }

            // A connection this handler opened is closed before the optional follow-up date/time
            // request is queued.
            if (SessionMinimized)
                DisconnectFromNanoLC();
            UpdateControllerUIStatus();

            // Notify if date/time is invalid.
            if (SessionMinimized && _nanoLC.Status.StoppedMode == NanoStoppedModes.InvalidDateTime && result == DialogResult.OK)
            {
                // BeginInvoke posts the date/time handler to the form's message queue, so it runs
                // after this handler has returned and the UI has been refreshed.
                this.BeginInvoke(new EventHandler(mnuSetDateTime_Click), this, new EventArgs());
            }
        }

        /// <summary>
        /// Shows the stop reason from status.StoppedMode as an exclamation box. It returns the
        /// user's choice only for an invalid date/time; every other reason returns OK.
        /// </summary>
        private DialogResult ShowStoppedModeStatusMessage(NanoStatus status)
        {
            DialogResult result = DialogResult.OK;
            string msg;
            switch (status.StoppedMode)
            {
                case NanoStoppedModes.NoProject:
                        msg = Nano_Resources.nanoLC_Stopped_NoProject;
                        break;

                case NanoStoppedModes.WrongBase:
                        msg = Nano_Resources.nanoLC_Stopped_WrongBase;
                        break;

                case NanoStoppedModes.WrongIO:
                        msg = Nano_Resources.nanoLC_Stopped_WrongIO;
                        break;

                case NanoStoppedModes.InvalidDateTime:
                        msg = Nano_Resources.nanoLC_Stopped_InvalidDateTime;
                        break;

                case NanoStoppedModes.BadBattery:
                        msg = Nano_Resources.nanoLC_Stopped_BadBattery;
                        break;

                case NanoStoppedModes.WrongOpPanel:
                        msg = Nano_Resources.nanoLC_Stopped_WrongOpPanel;
                        break;

                case NanoStoppedModes.WrongComMod:
                        msg = Nano_Resources.nanoLC_Stopped_WrongComMod;
                        break;

                case NanoStoppedModes.BadRetMem:
                        msg = Nano_Resources.nanoLC_Stopped_BadRetMem;
                        break;

                // Any value not listed, including None, falls back to the None text.
                default:    // NanoStoppedModes.None
                        msg = Nano_Resources.nanoLC_Stopped_None;
                        break;
            }

            // The button set is chosen by comparing the selected text with the InvalidDateTime
            // resource string. Only that case offers OK/Cancel, which lets callers skip the
            // date/time dialog on Cancel.
            if (msg == Nano_Resources.nanoLC_Stopped_InvalidDateTime)
            {
                result = MessageBox.Show(RichText.Format(msg), Nano_Resources.MsgBox_nanoLC_RunStop,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            }
            else
            {
                // Other reasons only offer OK, and the return value of this box is ignored, so the
                // result stays OK.
                MessageBox.Show(RichText.Format(msg), Nano_Resources.MsgBox_nanoLC_RunStop,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return result;
        }

        /// <summary>
        /// Follows the same connect, status and unlock pattern as OnRunProject but requests
        /// Stopped. It shows no stop-reason message and queues no date/time follow-up.
        /// </summary>
        void OnStopProject()
        {
            bool SessionMinimized = (!BaseCommService.IsOnline || !IsMonitoring);

            if (SessionMinimized)
            {
                ConnectToController(_DefaultControlerType);
                if (_nanoLC.ConnectedDevice == NanoDeviceTypes.None)
                    return;
            }
            UpdateControllerUIStatus();

            // Read Status
            if (!_nanoLC.QueryStatus())
            {
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;
                return;
            }

            if (_nanoLC.Status.Locked)
            {
                if (PromptToUnlockController() != DialogResult.OK)
                {
                    DisconnectFromNanoLC();
                    Cursor.Current = Cursors.Default;
                    return;
                }
            }

            // Set Mode to Stop
            if (!_nanoLC.SetRunMode(NanoModes.Stopped))
            {
                DisconnectFromNanoLC();
                return;
            }

            // re-read status
            if (!_nanoLC.QueryStatus())
            {
                DisconnectFromNanoLC();
                return;
            }

            if (SessionMinimized)
                DisconnectFromNanoLC();
            UpdateControllerUIStatus();
        }
        #endregion

        #region Download Program
        /// <summary>
        /// Writes the compiled project to the controller. ConnectToController is called even while
        /// monitoring, and on success the handler ends with DisconnectFromNanoLC, so no session
        /// stays open afterwards.
        /// </summary>
        void OnDownload()
        {
            if (SaveProjectAndState(true) == DialogResult.Cancel)
                return;

            // Read Nano Config
            ConnectToController(_DefaultControlerType);
            if (_nanoLC.ConnectedDevice == NanoDeviceTypes.None)
                return;

            if (!_nanoLC.QueryConfig() || !_nanoLC.QueryStatus() || !_nanoLC.QueryRevision())
            {
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;
                return;
            }

            // The project's base ID must equal the controller's. A mismatch aborts before
            // compiling, so nothing is written to different hardware.
            if (_Project.Configuration.BaseID != _nanoLC.Configuration.BaseID)
            {
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;
                MessageBox.Show(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_DifferentBase,
                    NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Download, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Compile program
            if (!CompilerService.CompileProject(_Project, _nanoLC.Revision.SchemaMaximum))
            {
                // This overload compiles without returning a buffer. The failure message choice
                // matches the monitor path, after which the cursor is reset and the Monitor button
                // re-enabled.
                DisconnectFromNanoLC();
                OpenProjectInformation(DlgProjectInfo.Tabs.Messages, string.Empty);
                if (CompilerService.Messages.Errors == 1 && CompilerService.Messages.ProjectSizeError)
                {
                    MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_CompileSizeError), 
                                    NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect,
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else if (CompilerService.Messages.InsufficientSchema)
                {
                    MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_SchemaMismatch), 
                                    NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect,
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_CompileErrors), 
                                    NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect,
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                Cursor.Current = Cursors.Default;
                // Make sure that Monitor button isn't disabled
                tsbtnMonitor.Enabled = true;
                return;
            }

            // Nano must be unlocked before writing to it
            if (_nanoLC.Status.Locked)
            {
                // Writing needs an unlocked controller. Declining the unlock disconnects and also
                // re-enables the Monitor button.
                DialogResult ret;
                ret = PromptToUnlockController();
                if (ret != DialogResult.OK)
                {
                    DisconnectFromNanoLC();
                    Cursor.Current = Cursors.Default;
                    // Make sure that Monitor button isn't disabled
                    tsbtnMonitor.Enabled = true;
                    return;
                }
            }

            // Set Mode to STOP
            if (_nanoLC.Status.Mode != NanoModes.Stopped)
            {
                // A running controller is downloaded to only if PromptToStopController returns OK;
                // otherwise the session ends.
                if (PromptToStopController() != DialogResult.OK)
                {
                    DisconnectFromNanoLC();
                    Cursor.Current = Cursors.Default;
                    return;
                }
            }

            // Download Program
            if (!DownloadProject())
            {
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;
                return;
            }

            // After a successful download the connection is closed before the completion message
            // is shown.
            DisconnectFromNanoLC();
            UpdateControllerUIStatus();

            MessageBox.Show(Resources.Nano_Resources.nanoLC_DownloadComplete, NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Download, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        #endregion

        #region Download and Go
        /// <summary>
        /// Downloads and starts the project. It saves without the argument used by the other
        /// download paths, reuses a monitor connection if there is one, and sets the controller to
        /// Stopped directly, with no unlock or stop prompt. On success it ends by starting the
        /// monitor, so the connection stays open.
        /// </summary>
        void OnDownloadAndGo()
        {
            if (SaveProjectAndState(false) == DialogResult.Cancel)
                return;

            Cursor.Current = Cursors.WaitCursor;
            // Connects only when not already monitoring; an existing session is used as is.
            if (!BaseCommService.IsOnline || !IsMonitoring)
            {
                ConnectToController(_DefaultControlerType);
                if (_nanoLC.ConnectedDevice == NanoDeviceTypes.None)
                {
                    UpdateControllerUIStatus();
                    Cursor.Current = Cursors.Default;
                    return;
                }
            }

            // Read Nano Config
            if (!_nanoLC.QueryConfig() || !_nanoLC.QueryStatus() || !_nanoLC.QueryRevision())
            {
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;
                return;
            }
            // IO stats are initialised from the project's configuration data set, as on the
            // monitor path, before the base check.
            _nanoLC.Configuration.InitializeIOStats(_Project.ConfigurationDS);

            // Verify the Base is the correct type
            if (_Project.Configuration.BaseID != _nanoLC.Configuration.BaseID)
            {
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;
                MessageBox.Show(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_DifferentBase,
                    NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Download, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }


            // Compile program
            if (!CompilerService.CompileProject(_Project, _nanoLC.Revision.SchemaMaximum))
            {
                DisconnectFromNanoLC();
                OpenProjectInformation(DlgProjectInfo.Tabs.Messages, string.Empty);
                if (CompilerService.Messages.Errors == 1 && CompilerService.Messages.ProjectSizeError)
                {
                    MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_CompileSizeError),
                        NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else if (CompilerService.Messages.InsufficientSchema)
                {
                    MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_SchemaMismatch),
                        NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_CompileErrors),
                        NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                Cursor.Current = Cursors.Default;
                return;
            }

            // The connection errors are invalid after a successful compilation
            //	(no ProjectSizeError)
            _Errors.Clear();

            // Only the hardware is matched here, paired with the HardwareOnly permissive check.
            // The program on the controller is not compared with the local build before being
            // replaced.
            _nanoLC.MatchState.CheckHardware(_nanoLC, _Project);
            if (!CheckConnectPermissives(PermissiveCheckType.HardwareOnly))
            {
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;
                return;
            }

            // The controller is sent to Stopped without asking the user.
            if (!_nanoLC.SetRunMode(NanoModes.Stopped))
            {
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;
                return;
            }

            // Download Program - Only a controller in Stop Mode can download
            if (!_nanoLC.QueryStatus() || _nanoLC.Status.Mode != NanoModes.Stopped)
            {
                // The re-read status must confirm Stopped; a controller still in another mode ends
                // the session before any download.
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;
                return;
            }

            // A download failure leaves the controller in Stopped mode and closes the session.
            if (!DownloadProject())
            {
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;
                return;
            }

            // required delay between downloading to a COM module and setting Run Mode
            if (_Project.Configuration.HasComModule())
            {
                // Go to sleep for ½ second
                System.Threading.Thread.Sleep(500);
            }

            // Run is requested only after the download succeeded, and only after the half-second
            // pause when a COM module is configured.
            if (!_nanoLC.SetRunMode(NanoModes.Running))
            {
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;
                return;
            }

            // re-read status
            if (!_nanoLC.QueryStatus())
            {
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;
                return;
            }

            // Here only Running counts as success; Monitor mode also brings up the stop-reason
            // message.
            DialogResult result = DialogResult.OK;
            if (_nanoLC.Status.Mode != NanoModes.Running)
            {
                result = ShowStoppedModeStatusMessage(_nanoLC.Status);
            }

            // An invalid date/time ends the session and skips monitoring, whatever the user chose.
            // The date/time dialog is queued only when the user answered OK.
            if (_nanoLC.Status.StoppedMode == NanoStoppedModes.InvalidDateTime)
            {
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;

                // Notify if date/time is invalid. (Invalid date/time kicks the Nano out of Run mode.)
                if (result == DialogResult.OK)
                {
                    this.BeginInvoke(new EventHandler(mnuSetDateTime_Click), this, new EventArgs());
                }
                return;
            }

            // The monitor starts over the connection used for the download, which stays open.
            StartMonitor();

            Cursor.Current = Cursors.Default;
            UpdateControllerUIStatus();
        }
        #endregion

        #region Lock/Unlock
        /// <summary>
        /// Handle the Lock/Unlock Nano...
        /// </summary>
        /// <param name="sender">Menu object.</param>
        /// <param name="e">Event data</param>
        void mnuLockUnlock_Click(object sender, EventArgs e)
        {
            // Cancel draw mode
            FrmLogicEditorBase frmEditor = this.ActiveMdiChild as FrmLogicEditorBase;
            if (frmEditor != null) frmEditor.ResetDrawMode();

            // Toggles the controller's lock. If a password is already set, the user enters it and
            // the lock state flips. If none is set (Password 0), the user must first choose a
            // nonzero one, after which the controller is locked. A connection opened here is
            // closed at the end.
            bool SessionMinimized = (!BaseCommService.IsOnline || !IsMonitoring);

            if (SessionMinimized)
            {
                ConnectToController(_DefaultControlerType);
                if (_nanoLC.ConnectedDevice == NanoDeviceTypes.None)
                    return;
            }
            UpdateControllerUIStatus();

            // Read Status
            if (!_nanoLC.QueryStatus())
            {
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;
                return;
            }

            // The status is read twice, by QueryStatus and then GetNanoStatus; a failure in either
            // disconnects.
            if (!GetNanoStatus())
            {
                DisconnectFromNanoLC();
                return;
            }

            // A nonzero stored password means one is set. The dialog's reason is Unlock when the
            // controller is locked and Lock otherwise.
            if (_nanoLC.Status.Password != 0)
            {
                IBaseCommUIService baseCommUIService = ServiceInjector.GetService<IBaseCommUIService>();
                AccessPasswordReasons reason = AccessPasswordReasons.LockNanoLC;

                if (_nanoLC.Status.Locked)
                    reason = AccessPasswordReasons.UnlockNanoLC;

                DialogResult dResult = baseCommUIService.ShowGetPasswordDialog(this, _nanoLC.Status.Password, reason);
                if (dResult != DialogResult.OK)
                {
                    // Cancelling closes a short session before returning.
                    if (SessionMinimized)
                        DisconnectFromNanoLC();
                    UpdateControllerUIStatus();
                    return;
                }

                // The requested mode is the opposite of the current state, for example Locked true
                // gives UnLock.
                NanoStatus.LockMode mode = _nanoLC.Status.Locked ? NanoStatus.LockMode.UnLock : NanoStatus.LockMode.Lock;
                // The stored status password is sent with the lock request; a failure disconnects
                // without a message.
                if (!_nanoLC.SetLockMode(_nanoLC.Status.Password, 0, mode))
                {
                    DisconnectFromNanoLC();
                    return;
                }

            }

            else
            {
                IBaseCommUIService baseCommUIService = ServiceInjector.GetService<IBaseCommUIService>();
                ushort Password = 0;
                // The loop repeats until the dialog returns a nonzero password. A 0 shows the
                // password-required message and asks again, and Cancel closes a short session and
                // returns.
                while (Password == 0)
                {
                    DialogResult dResult = baseCommUIService.ShowSetPasswordDialog(this, _nanoLC.Status.Password, out Password);
                    if (dResult != DialogResult.OK)
                    {
                        if (SessionMinimized)
                            DisconnectFromNanoLC();
                        UpdateControllerUIStatus();
                        return;
                    }

                    if (Password == 0)
                    {
                        MessageBox.Show(RichText.Format(Resources.Nano_Resources.nanoLC_PasswordRequiredForLocking),
                            Resources.Nano_Resources.MsgBox_nanoLC_Lock, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }

                // Short-circuit order: the new password is written first, and the lock is
                // attempted only if that succeeded. A failure in either disconnects.
                if (!_nanoLC.SetPasswords(Password) || 
                    !_nanoLC.SetLockMode(_nanoLC.Status.Password, 0, NanoStatus.LockMode.Lock))
                {
                    DisconnectFromNanoLC();
                    return;
                }
            }

            // re-read status
            if (!GetNanoStatus())
            {
                // Status is re-read so the success message reflects the lock state the controller
                // reports, not the one requested.
                DisconnectFromNanoLC();
                return;
            }

            UpdateControllerUIStatus();
            // The lock or unlock message is chosen from the re-read Locked flag.
            if (_nanoLC.Status.Locked)
            {
                MessageBox.Show(RichText.Format(Resources.Nano_Resources.nanoLC_Successful_Lock),
                    Resources.Nano_Resources.MsgBox_nanoLC_Lock, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                MessageBox.Show(RichText.Format(Resources.Nano_Resources.nanoLC_Successful_UnLock),
                    Resources.Nano_Resources.MsgBox_nanoLC_Lock, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            // A connection opened for this command is closed; a monitor session stays open.
            if (SessionMinimized)
                DisconnectFromNanoLC();
            UpdateControllerUIStatus();
       }

        /// <summary>
        /// Handle the Lock/Unlock Nano based on password.
        /// </summary>
        /// <param name="sender">Menu object.</param>
        /// <param name="e">Event data</param>
        void mnuSetPassword_Click(object sender, EventArgs e)
        {
            // Cancel draw mode
            FrmLogicEditorBase frmEditor = this.ActiveMdiChild as FrmLogicEditorBase;
            if (frmEditor != null) frmEditor.ResetDrawMode();

            // Lets the user set a new password without changing the lock state, using the same
            // connect and status steps as lock/unlock.
            bool SessionMinimized = (!BaseCommService.IsOnline || !IsMonitoring);

            if (SessionMinimized)
            {
                ConnectToController(_DefaultControlerType);
                if (_nanoLC.ConnectedDevice == NanoDeviceTypes.None)
                    return;
            }
            UpdateControllerUIStatus();

            // Read Status
            if (!_nanoLC.QueryStatus())
            {
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;
                return;
            }

            if (!GetNanoStatus())
            {
                DisconnectFromNanoLC();
                return;
            }

            IBaseCommUIService baseCommUIService = ServiceInjector.GetService<IBaseCommUIService>();
            ushort password = 0;
            // The dialog receives the current password from the status just read, and returns the
            // new one through password.
            DialogResult dResult = baseCommUIService.ShowSetPasswordDialog(this, _nanoLC.Status.Password, out password);

            // Only an OK answer writes the password; Cancel ends normally without contacting the
            // controller again.
            if (dResult == DialogResult.OK)
            {
                if (!_nanoLC.SetPasswords(password))
                {
                    DisconnectFromNanoLC();
                    return;
                }
            }

            if (SessionMinimized)
                DisconnectFromNanoLC();
            UpdateControllerUIStatus();
        }
        #endregion

        #region Configure
        /// <summary>
        /// Opens the configurator for the project and the controller connection object, then
        /// refreshes the window title afterwards.
        /// </summary>
        private void OnConfigureProject()
        {
            // The callback passed to the configurator forces flow-chart text layout before saving
            // the flow charts.
            ConfiguratorChangeCommitted cbMethod = delegate
            {
                // Save the FlowCharts
                FlowChartForceTextLayout();
                FlowChartForceSave();
            };

            ProjectUIService.ShowConfigurator(this,
                                              _Project, 
                                              _nanoLC, 
                                              false, 
                                              cbMethod);

            // The title is refreshed after the configurator returns, so it reflects whatever state
            // the project is left in.
            SetWindowTitle();
        }
        #endregion 

        #region Verify Project
        /// <summary>
        /// Compiles the project locally, without contacting the controller, after making sure no
        /// unsaved changes remain. Open logic editors are saved, closed and reopened around the
        /// project save.
        /// </summary>
        void OnVerifyProject()
        {
            // Cancel draw mode
            FrmLogicEditorBase frmEditor = this.ActiveMdiChild as FrmLogicEditorBase;
            if (frmEditor != null) frmEditor.ResetDrawMode();

            // If any changes have been made to the project, it must be saved
            if (_Project.ChangesMade == ChangeTypes.Changes)
            {
                DialogResult result = MessageBox.Show(RichText.Format(Resources.Nano_Resources.nanoLC_Verify_ProjectHasChanges),
                    NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                if (result != DialogResult.OK)
                    return;

                // With no open logic editor sessions, saving the project is enough. Otherwise open
                // charts are recorded, each session is saved and all are closed, the project is
                // saved and the charts are reopened.
                if (_LogicEditorSessions == null || _LogicEditorSessions.Count == 0)
                {
                    this.mnuFileSaveProject_Click(null, null);
                }
                else
                {
                    List<string> alSelected = new List<string>();
                    FlowChart selectedFlowChart = null;

                    // Chart names are recorded only when there is a current session; without one,
                    // no charts are reopened after the save.
                    if (_CurrentEasyTracSession != null)
                    {
                        selectedFlowChart = _CurrentEasyTracSession.FlowChart;
                        foreach (FrmLogicEditorBase session in _LogicEditorSessions)
                        {
                            if (session.FlowChart.Name != selectedFlowChart.Name)
                                alSelected.Add(session.FlowChart.Name);
                        }
                    }

                    // Each open session is saved before TerminateAllLogicEditorSessions closes
                    // them, so their edits are part of the project save.
                    _LogicEditorSessions.ForEach(this.FlowChartSave);

                    TerminateAllLogicEditorSessions();

                    this.mnuFileSaveProject_Click(null, null);
                    // If changes are still pending after the save, the handler returns without
                    // reopening the charts or compiling.
                    if (_Project.ChangesMade == ChangeTypes.Changes)
                    {
                        return;
                    }
                    // The other charts are reopened first and the previously current chart last,
                    // so it is the most recently opened.
                    foreach (string sName in alSelected)
                        this.OpenChart(sName);

                    if (selectedFlowChart != null)
                        this.OpenChart(selectedFlowChart.Name);
                }
            }

            // Guards the path without open editors as well: compilation runs only on a project
            // with no pending changes.
            if (_Project.ChangesMade == ChangeTypes.Changes)
                return;

            // Old messages are cleared before the Messages tab opens, so it does not show results
            // from an earlier compile. The return value of the compile below is not used here.
            CompilerService.Messages.Clear();

            // Go to the Errors tab
            OpenProjectInformation(DlgProjectInfo.Tabs.Messages, string.Empty);

            CompilerService.CompileProject(_Project);
        }
        #endregion 
        #endregion
        #endregion
        #endregion
    }
}
