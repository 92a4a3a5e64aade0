/*
 * Runs the main window's controller sessions: starting and stopping the simulator, downloading,
 * uploading and clearing a memory module, and connecting, monitoring and downloading to a
 * controller. Most flows compile the project through CompilerService, connect either _nanoLC or
 * _nanoMM, check which device type answered, do the work and then disconnect, with a warning box
 * at each failure. They share _Project, _LogicEditorSessions, the Checked and Enabled state of the
 * menu and toolbar items, BaseCommService.IsOnline and IsMonitoring. Before any "Primary" or
 * "Memory" lookup, the user preference Prefix is set to "User.Communications".
 * PromptToUnlockController, PromptToStopController and DownloadProject read _nanoLC.Status, so
 * they run on a connected controller.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Media;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;
using System.Xml.Schema;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.UI;
using NanoProject.UI.LogicEditor;
using NanoSimulatorNS;
using Utilities;
using NanoBaseComm;
using NanoBaseComm.UI;
using RenbeTo.NanoNavigator.Resources;

namespace RenbeTo.NanoNavigator
{
    /// <summary>
    /// The main application window
    /// </summary>
    public sealed partial class FrmMain : Form, IHost
    {
        #region Simulator

        /// <summary>
        /// Begin or end simulation
        /// </summary>
        void OnToggleSimulator()
        {
            //part 1 - compile project
            if (!PreConnectProcessing()) return;
            // This check compiles without a schema limit or an output buffer, and it runs on both
            // start and stop. A failure does not always abort.
            if (!CompilerService.CompileProject(_Project))
            {
                // A single error that is the project size error is the one failure the user may
                // override: Yes carries on with the toggle and No returns. Any other error count
                // or kind shows the messages and returns.
                if (CompilerService.Messages.Errors == 1 && CompilerService.Messages.ProjectSizeError)
                {
                    DialogResult dr = MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_CompileSizeWarning),
                                                     NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect,
                                                     MessageBoxButtons.YesNo,
                                                     MessageBoxIcon.Warning);
                    if (dr == DialogResult.No) return;
                }
                else
                {
                    // The Messages tab is opened first, so the compiler errors are already on
                    // screen behind the warning box.
                    OpenProjectInformation(DlgProjectInfo.Tabs.Messages, String.Empty);
                    MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_CompileErrors),
                                    NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                    return;
                }
            }

            //initialize simulator
            if (mnuSimulator.Checked == false)
            {
                // The simulator menu item's Checked state is the on/off flag for the whole toggle.
                // The toolbar button mirrors it, and download-and-go is disabled while simulating.
                mnuSimulator.Checked = true; tsbtnSimulator.Checked = true;
                mnuDownloadAndGo.Enabled = false; tsbtnDownloadAndGo.Enabled = false;

                // Every flowchart's blocks are re-sorted by block number for the simulation. The
                // stop branch sorts them back by address, so the two sorts must stay paired.
                foreach (FlowChart fc in _Project.FlowCharts)
                    fc.Blocks.Sort(BlockBase.CompareByNumber);

                // The device type is selected before the simulator is initialised and before
                // _nanoLC connects with an empty port name.
                SelectedDevice = NanoDeviceTypes.nanoSimulator;
                SimulatorService.Initialize(App.Config_SimulatorScanInterval);

                _nanoLC.Connect(String.Empty);
                BaseCommService.IsOnline = true;
                // The handler is attached after the service is online. The stop branch detaches it
                // with a new delegate, which still matches because delegate equality compares
                // method and target.
                SimulatorService.StateChangeEvent += new StateChangeEventHandler(OnSimulatorStateChange);
                OnConnectionStateChanged(new ConnectionStateEventArgs(true));
                StartMonitor();
            }
            else
            {
                mnuSimulator.Checked = false; tsbtnSimulator.Checked = false;
                SimulatorService.StateChangeEvent -= new StateChangeEventHandler(OnSimulatorStateChange);
                // StopMonitor sets BaseCommService.IsOnline to false, so this branch does not
                // clear it itself.
                StopMonitor();
                OnConnectionStateChanged(new ConnectionStateEventArgs(false));

                foreach (FlowChart fc in _Project.FlowCharts)
                    fc.Blocks.Sort(BlockBase.CompareByAddress);
            }
        }

        /// <summary>
        /// Run is enabled only when the scan mode is Stopped, and Stop only in any other mode, so
        /// exactly one of each menu/toolbar pair is enabled.
        /// </summary>
        void OnSimulatorStateChange(object sender, StateChangeEventArgs e)
        {
            mnuRun.Enabled = (SimulatorService.ScanMode == ScanModes.Stopped);
            tsbtnRun.Enabled = (SimulatorService.ScanMode == ScanModes.Stopped);
            mnuStop.Enabled = !(SimulatorService.ScanMode == ScanModes.Stopped);
            tsbtnStop.Enabled = !(SimulatorService.ScanMode == ScanModes.Stopped);
        }

        #endregion

        #region NanoMM
 
        void mnuMemoryModuleDownload_Click(object sender, EventArgs e)
        {
            // The buffer is filled by the compile below and used only if the compile succeeds.
            CysaTor.CompileBuffer cb = null;
            // The memory module build compiles against ProjectSchema.MaxBinarySchema rather than a
            // schema reported by a device, because no device is connected yet.
            if (!CompilerService.CompileProject(_Project, ProjectSchema.MaxBinarySchema, out cb))
            {
                OpenProjectInformation(DlgProjectInfo.Tabs.Messages, String.Empty);
                MessageBox.Show(RichText.Format(Nano_Resources.nanoLC_NoDownloadProjectErrors),
                                Nano_Resources.MsgBox_nanoMM,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return;
            }

            // The limit is inclusive. A size equal to MAX_DOWNLOAD_SIZE proceeds, and one byte
            // more shows the message with the size formatted in.
            int compileSize = cb.GetProjectCompileSize();
            if (compileSize > NanoMemoryModule.MAX_DOWNLOAD_SIZE)
            {
                string projectTooLarge = String.Format(Nano_Resources.nanoMM_ProjectTooLarge, compileSize);
                MessageBox.Show(RichText.Format(projectTooLarge),
                                Nano_Resources.MsgBox_nanoMM,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return;
            }

            // The Prefix is set on the shared user preference manager right before the "Memory"
            // lookup, as in the other connect paths.
            App.PrefMgr[PrefType.User].Prefix = "User.Communications";
            if (!_nanoMM.Connect(App.PrefMgr[PrefType.User].Item("Memory")))
            {
                MessageBox.Show(Nano_Resources.nanoMM_Connect_ConnectError,
                                Nano_Resources.MsgBox_nanoMM,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return;
            }

            // Once the connect has succeeded, the finally block disconnects on every exit: the
            // nanoLC rejection, a download failure, success or an exception.
            try
            {
                //only concern ourselves with NanoMMUSB... not NanoLC
                if (_nanoMM.ConnectedDevice == NanoDeviceTypes.nanoLC)
                {
                    MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoMM_Connect_nanoLC),
                                    NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                    return;
                }

                // On failure the error list of _nanoMM is appended to the message.
                if (!_nanoMM.DownloadProject(cb))
                {
                    MessageBox.Show(Nano_Resources.nanoLC_DownloadFailure +
                                    Environment.NewLine +
                                    _nanoMM.Errors.ToFormattedList(),
                                    Nano_Resources.MsgBox_nanoMM,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                    return;
                }
            }
            finally
            {
                _nanoMM.Disconnect();
            }

            // The success message is shown only after the finally block has disconnected.
            MessageBox.Show(Nano_Resources.nanoLC_MM_DownloadOK,
                            Nano_Resources.MsgBox_nanoMM,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
        }

        void mnuMemoryModuleUpload_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult;

            // With unsaved changes, a new project and an existing one get different OK/Cancel
            // warnings. Any result other than OK, including closing the box, returns before
            // anything is saved.
            if (_Project.ChangesMade == ChangeTypes.Changes)
            {
                dialogResult = DialogResult.Cancel;

                if (_Project.CreationMode == CreationMode.New)
                {
                    dialogResult =
                        MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_ProjectIsNew),
                                NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect,
                                MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Warning);
                }
                else
                {
                    dialogResult =
                        MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_ProjectHasChanges),
                                NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect,
                                MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Warning);
                }

                if (dialogResult != DialogResult.OK)
                {
                    return;
                }
            }

            // These are the names of open editors other than the active one, kept so they can be
            // reopened after all sessions are closed.
            List<string> chartNames = new List<string>();

            FlowChart activeFlowChart = null;

            // With no logic editor open, the only step is saving the project.
            if ((_LogicEditorSessions == null) || (_LogicEditorSessions.Count == 0))
            {
                mnuFileSaveProject_Click(null, null);
            }
            else
            {
                // If the active MDI child is not a logic editor, activeFlowChart stays null and
                // the loop below collects no names. Nothing is then reopened later.
                FrmLogicEditorBase child = this.ActiveMdiChild as FrmLogicEditorBase;
                if (child != null)
                {
                    activeFlowChart = child.FlowChart;
                }

                foreach (FrmLogicEditorBase editor in _LogicEditorSessions)
                {
                    if ((activeFlowChart != null) && editor.FlowChart.Name != activeFlowChart.Name)
                    {
                        chartNames.Add(editor.FlowChart.Name);
                    }
                }

                // Each editor's flowchart is saved back before the sessions are terminated, and
                // only then is the project saved.
                _LogicEditorSessions.ForEach(FlowChartSave);

                this.TerminateAllLogicEditorSessions();

                mnuFileSaveProject_Click(null, null);
            }

            // If the project still reports changes after the save, the closed charts are reopened,
            // the active one last, and the upload does not start.
            if (_Project.ChangesMade == ChangeTypes.Changes)
            {
                foreach (string name in chartNames)
                {
                    OpenChart(name);
                }

                if (activeFlowChart != null)
                {
                    OpenChart(activeFlowChart.Name);
                }
            }
            else
            {
                // Errors are reset so the connect message lists only this attempt's errors.
                _nanoMM.Errors.ResetErrors();

                App.PrefMgr[PrefType.User].Prefix = "User.Communications";
                if (!_nanoMM.Connect(App.PrefMgr[PrefType.User].Item("Memory")))
                {
                    MessageBox.Show(Nano_Resources.nanoMM_Connect_ConnectError + 
                                    Environment.NewLine +
                                    _nanoMM.Errors.ToFormattedList(),
                                    Nano_Resources.MsgBox_nanoMM_Upload,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);

                    return;
                }

                // If a controller answers instead of a memory module, it is disconnected before
                // the warning is shown.
                if (_nanoMM.ConnectedDevice == NanoDeviceTypes.nanoLC)
                {
                    _nanoMM.Disconnect();
                    MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoMM_Connect_nanoLC),
                                    NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                    return;
                }

                // QueryConfig fills _nanoMM.ProjectInfo, which the schema and null-project checks
                // read. On failure the method disconnects without a message.
                if (!_nanoMM.QueryConfig())
                {
                    DisconnectFromNanoMM();
                    return;
                }

                // A schema value of 0 skips the check. Any other value must pass
                // IsBinarySchemaValid, or the method disconnects and warns.
                if (_nanoMM.ProjectInfo.BinarySchema != 0)
                {
                    if (!ProjectSchema.IsBinarySchemaValid((int)_nanoMM.ProjectInfo.BinarySchema))
                    {
                        DisconnectFromNanoMM();

                        MessageBox.Show(RichText.Format(Nano_Resources.nanoMM_UnsupportedSchema),
                                        Nano_Resources.MsgBox_nanoMM_Upload,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                        return;
                    }
                }

                if (_nanoMM.ProjectInfo.IsNullProject)
                {
                    DisconnectFromNanoMM();
                    MessageBox.Show(RichText.Format(Nano_Resources.nanoMM_NoProject),
                                    Nano_Resources.MsgBox_nanoMM_Upload,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                    return;
                }

                // The upload is built into a fresh project, and _Project is replaced only after
                // upload and uncompile both succeed.
                IProject upProject = ProjectService.CreateProject(CreationMode.New);

                upProject.New();
                upProject.CreatedBy = App.UserName;
                upProject.EditedBy = App.UserName;
                upProject.Preferences = App.PrefMgr[PrefType.User].GetPreferencesContent(App.PreferencesPath, App.DefaultProjectPreferencesFile) ;

                // Create a new preference manager to hold current project preferences
                if (App.PrefMgr[PrefType.Project] != null)
                    App.PrefMgr[PrefType.Project] = null;
                // A new project preference manager replaces any previous one before the
                // preferences are loaded.
                App.PrefMgr[PrefType.Project] = new Preferences(App.PrefMgr, PrefType.Project.ToString());
                App.PrefMgr[PrefType.Project].Load(_Project.Preferences);

                upProject.Name = NanoProject.UI.Resources.Resources.Project_NoProjectName;
                upProject.Description = String.Empty;

                // The empty buffer is filled by UploadProject and then decoded by
                // UncompileProject.
                CysaTor.CompileBuffer cb = new CysaTor.CompileBuffer();
                // On upload failure the charts closed earlier are reopened, the active one last,
                // so the editor layout returns.
                if (!_nanoMM.UploadProject(cb))
                {
                    DisconnectFromNanoMM();

                    foreach (string name in chartNames)
                    {
                        OpenChart(name);
                    }

                    if (activeFlowChart != null)
                    {
                        OpenChart(activeFlowChart.Name);
                    }

                    return;
                }

                // The module is disconnected before uncompiling, since the rest works only on the
                // uploaded buffer.
                DisconnectFromNanoMM();

                upProject.ErrorList.ResetErrors();
                // Uncompiling rebuilds upProject from the buffer. If it fails, upProject is
                // disposed and _Project stays as it was.
                if (!CompilerService.UncompileProject(upProject, cb, true))
                {
                    MessageBox.Show(Nano_Resources.Upload_Open_CorruptProject + 
                                    Environment.NewLine + _Project.ErrorList.ToFormattedList(4),
                                    Nano_Resources.MsgBox_nanoNavigator,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);

                    upProject.Dispose();
                    return;
                }

               MessageBox.Show(Nano_Resources.nanoLC_MM_UploadOK,
                               Nano_Resources.MsgBox_nanoMM,
                               MessageBoxButtons.OK,
                               MessageBoxIcon.Information);

               // The old project is disposed only after the success message, and then the uploaded
               // one takes its place.
               _Project.Dispose();
               _Project = upProject;
               // The comm objects and the simulator follow the uploaded project, as after Open.
               SetUIDependencies(_Project);
               SetWindowTitle();
               // The chart explorer is opened for the newly installed project, and the old editors
               // are not reopened.
               mnuViewChartExplorer_Click(this, new EventArgs());
            }
        }

        void mnuMemoryModuleClear_Click(object sender, EventArgs e)
        {
            // Errors are reset so each message lists only the errors of this clear attempt.
            _nanoMM.Errors.ResetErrors();

            App.PrefMgr[PrefType.User].Prefix = "User.Communications";
            if (!_nanoMM.Connect(App.PrefMgr[PrefType.User].Item("Memory")))
            {
                MessageBox.Show(Nano_Resources.nanoMM_Connect_ConnectError +
                                Environment.NewLine +
                                _nanoMM.Errors.ToFormattedList(),      
                                Nano_Resources.MsgBox_nanoMM_Clear,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return;
            }

            // A controller that answers on the memory port is disconnected and rejected before any
            // clear is sent.
            if (_nanoMM.ConnectedDevice == NanoDeviceTypes.nanoLC)
            {
                _nanoMM.Disconnect();
                MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoMM_Connect_nanoLC),
                                NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return;
            }

            // A failed clear returns with the module's error list, without calling
            // DisconnectFromNanoMM.
            if (!_nanoMM.ClearProject())
            {
                MessageBox.Show(Nano_Resources.nanoMM_UnableToClear +
                                Environment.NewLine +
                                _nanoMM.Errors.ToFormattedList(),     
                                Nano_Resources.MsgBox_nanoMM_Clear,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);

                return;
            }

            // The success path disconnects before confirming.
            DisconnectFromNanoMM();

            MessageBox.Show(Nano_Resources.nanoLC_MM_ClearOK,
                            Nano_Resources.MsgBox_nanoMM,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
        }

        #endregion

        #region Download/Monitor

        /// <summary>
        /// Start Monitor
        /// </summary>
        void StartMonitor()
        {
            Tracer.DebugEventsTrace.TraceEvent(TraceEventType.Verbose, 0, "FrmMain.mnuNanoMonitor_Click (Monitoring stopped)");

            // Going online and setting IsMonitoring come before the editors are invalidated, so
            // the redraw each one queues happens with monitoring on.
            BaseCommService.IsOnline = true;

            IsMonitoring = true;
            foreach (FrmLogicEditorBase fle in _LogicEditorSessions)
            {
                fle.Invalidate(RedrawModes.ViewPort);
            }

            // The active logic editor becomes the EasyTrac session. If the active child is not a
            // logic editor, the previous _CurrentEasyTracSession is kept.
            FrmLogicEditorBase child = this.ActiveMdiChild as FrmLogicEditorBase;
            if (child != null)
            {
                _CurrentEasyTracSession = child;
            }

            // Tracing starts before the monitor window opens, and the controller UI status is
            // refreshed last.
            EasyTrac_Start();
            OpenMonitorWindow();
            UpdateControllerUIStatus();
        }

        /// <summary>
        /// Stop monitor
        /// </summary>
        void StopMonitor()
        {
            Tracer.DebugEventsTrace.TraceEvent(TraceEventType.Verbose, 0, "FrmMain.mnuNanoMonitor_Click (Monitoring stopped)");
            // Monitoring and online state are cleared before EasyTrac stops and before the editors
            // repaint.
            IsMonitoring = false;

            BaseCommService.IsOnline = false;

            EasyTrac_Stop();

            // The monitor window is closed only if it exists.
            if (_MonitorForm != null)
            {
                _MonitorForm.Close();
            }

            // Each editor drops its selection and repaints immediately, so no monitoring state is
            // left drawn.
            foreach (FrmLogicEditorBase fle in _LogicEditorSessions)
            {
                fle.Selection_Clear();
                fle.Repaint();
            }

            UpdateControllerUIStatus();
        }

        /// <summary>
        /// Connect to the controller (includes device check)
        /// </summary>
        void ConnectToController(NanoDeviceTypes device)
        {
            App.PrefMgr[PrefType.User].Prefix = "User.Communications";

            // When the primary port is "None", the port selection dialog is shown, and Cancel
            // aborts the connect. "Primary" is read again afterwards.
            if (App.PrefMgr[PrefType.User].Item("Primary") == "None")
            {
                var ui = ServiceInjector.GetService<IBaseCommUIService>();
                var dr = ui.ShowSelectComPortDialog(this, NanoDeviceTypes.nanoLC);
                if (dr == DialogResult.Cancel)
                {
                    return;
                }
            }

            // A wait cursor is set for the connect. The error paths below reset it before
            // returning.
            Cursor.Current = Cursors.WaitCursor;
            _nanoLC.Errors.ResetErrors();

            // The port name is compared upper-cased, so the COM3/COM4 check below matches regardless
            // of how it was stored; it is opened as stored (device paths are case-sensitive).
            string primary = App.PrefMgr[PrefType.User].Item("Primary");
            if (!_nanoLC.Connect(primary))
            {
                // The first error entry identifies a controller whose schema is unsupported, which
                // gets its own message in place of the generic list.
                if (_nanoLC.Errors[0] == NanoBaseComm.Resources.Resources.nanoLC_CommError_BadSchema)
                {
                    MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_UnsupportedBase),
                                    NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                }
                else if (primary.ToUpper() == "COM3" || primary.ToUpper() == "COM4")
                {
                    MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_COM3COM4Error),
                                    NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                }
                else
                {
                    MessageBox.Show(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_ConnectError + Environment.NewLine +
                                    _nanoLC.Errors.ToFormattedList(),
                                    NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                }

                Cursor.Current = Cursors.Default;
                return;
            }

            // If the device that answered is not the requested one, it is disconnected. For a
            // memory module the user is warned and the method returns.
            if (_nanoLC.ConnectedDevice != device)
            {
                switch (_nanoLC.ConnectedDevice)
                {
                    case NanoDeviceTypes.nanoSimulator:

                        _nanoLC.Disconnect();
                        throw new Exception("Need a message here");

                    case NanoDeviceTypes.nanoLC:

                        _nanoLC.Disconnect();
                        throw new Exception("Need a message here");

                    case NanoDeviceTypes.nanoMM:

                        _nanoLC.Disconnect();
                        MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_MemoryModule),
                                        NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);

                        Cursor.Current = Cursors.Default;
                        return;

                    default:

                        return;
                }
            }

            // With the heartbeat disabled in the comm service, debug option 1 is sent to the
            // controller, and a failure returns.
            if (BaseCommService.IsHeartBeatDisabled)
            {
                if (!_nanoLC.SetDebugOptions(1))
                {
                    MessageBox.Show("Error while turning off heartbeat",
                                    NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                    return;
                }
            }

            // The disconnect flag is cleared once a connection to the requested device is up.
            _nanoLC.DisconnectLock.DisconnectProcessed = false;

            // A controller reporting local debug is disconnected at once and the user is warned.
            if (_nanoLC.Status.LocalDebug)
            {
                DisconnectFromNanoLC();
                MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_InLocalEditMode),
                                NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Prompt the user to enter a controller password if this controller is locked, and unlock it if it was
        /// locked before connecting.
        /// </summary>
        DialogResult PromptToUnlockController()
        {
            var ui = ServiceInjector.GetService<IBaseCommUIService>();
            // The dialog receives the status password. OK sends an unlock with that password, and
            // Cancel is returned as is.
            var dr = ui.ShowGetPasswordDialog(this, _nanoLC.Status.Password, AccessPasswordReasons.UnlockNanoLC);
            if (dr == DialogResult.OK)
            {
                // A failed unlock disconnects and returns Abort, which the other results of the
                // dialog never produce here.
                if (!_nanoLC.SetLockMode((int)_nanoLC.Status.Password, 0, NanoBaseComm.NanoStatus.LockMode.UnLock))
                {
                    DisconnectFromNanoLC();
                    return DialogResult.Abort;
                }

                // The status is queried again so Status reflects the unlocked state.
                _nanoLC.QueryStatus();
            }

            return dr;
        }

        /// <summary>
        /// Prompt the user to confirm downloading the passed project and then to stop the controller if it is
        /// in run mode 
        /// </summary>
        DialogResult PromptToStopController()
        {
            //rev 4.50: a run time edit allowance was added... so only
            //              prompt a stop if we are not in run time edit allowance modes.

            switch (_nanoLC.Status.Mode)
            {
                // In Debug mode the download proceeds without a prompt.
                case NanoBaseComm.NanoModes.Debug: return DialogResult.OK;
                // In Edit mode only an OK-button box is shown, and its result is returned.
                case NanoBaseComm.NanoModes.Edit:

                    return 
                        MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_InLocalEditMode),
                                        NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Download,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Stop);

                // Running and RunTimeEdit share the stop prompt. OK switches the controller to
                // Debug and re-queries the status, and either failure disconnects and returns No.
                case NanoBaseComm.NanoModes.Running:
                case NanoBaseComm.NanoModes.RunTimeEdit:

                    DialogResult dr =
                        MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_PromptToStop),
                                        NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Download,
                                        MessageBoxButtons.OKCancel,
                                        MessageBoxIcon.Stop);

                    if (dr == DialogResult.OK)
                    {
                        if (!_nanoLC.SetRunMode(NanoBaseComm.NanoModes.Debug))
                        {
                            DisconnectFromNanoLC();
                            return DialogResult.No;
                        }

                        if (!_nanoLC.QueryStatus())
                        {
                            DisconnectFromNanoLC();
                            return DialogResult.No;
                        }

                        return DialogResult.OK;
                    }

                    // Cancel falls through, as do modes not listed, and both return Cancel.
                    break;
            }

            return DialogResult.Cancel;
        }

        /// <summary>
        /// Download the Project
        /// </summary>
        bool DownloadProject()
        {
            // query the revision to get the compiler schema and penalties
            if (!_nanoLC.QueryRevision())
            {
                // QueryRevision supplies Revision.SchemaMaximum, which the compile below targets,
                // so it must succeed first.
                DisconnectFromNanoLC();
                Cursor.Current = Cursors.Default;
                return false;
            }

            // compile the project
            CysaTor.CompileBuffer cb = null;
            if (!CompilerService.CompileProject(_Project, _nanoLC.Revision.SchemaMaximum, out cb))
            {
                OpenProjectInformation(DlgProjectInfo.Tabs.Messages, String.Empty);
                MessageBox.Show(RichText.Format(Nano_Resources.nanoLC_NoDownloadProjectErrors),
                                NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Download,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Stop);
                return false;
            }

            // A locked controller or one in Running mode is refused here. RunTimeEdit is not
            // blocked by these checks.
            if (_nanoLC.Status.Locked)
            {
                MessageBox.Show(RichText.Format(Nano_Resources.nanoLC_NoDownload_Locked),
                                NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Download,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Stop);
                return false;
            }

            if (_nanoLC.Status.Mode == NanoBaseComm.NanoModes.Running)
            {
                MessageBox.Show(RichText.Format(Nano_Resources.nanoLC_NoDownload_Running),
                                NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Download,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Stop);
                return false;
            }

            // download project
            if (!_nanoLC.DownloadProject(cb))
            {
                MessageBox.Show(Nano_Resources.nanoLC_DownloadFailure + Environment.NewLine +
                                _nanoLC.Errors.ToFormattedList(),
                                NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Download,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                // A failed download shows the error list and then disconnects.
                DisconnectFromNanoLC();
                return false;
            }

            // log the file
            if (App.Config_CompileLogsEnabled && _Project.FilePath.Length != 0)
            {
                // Everything from the last dot onward is cut off. For example, "C:\p\Plant.nlc"
                // becomes "C:\p\Plant", and the log is written to "C:\p\Plant.Download.Bin".
                string filename = _Project.FilePath.Substring(0, _Project.FilePath.LastIndexOf('.'));
                cb.WriteToLogFile(filename + ".Download.Bin");
            }

            // get nanonav status
            if (!GetNanoStatus())
            {
                // The status must be readable after the download, or the method disconnects and
                // reports failure.
                DisconnectFromNanoLC();
                return false;
            }

            // Both match flags are set only after download and status query succeed.
            _nanoLC.MatchState.Project = true;
            _nanoLC.MatchState.Guid = true;
            return true;
        }

        #endregion
    }
}
