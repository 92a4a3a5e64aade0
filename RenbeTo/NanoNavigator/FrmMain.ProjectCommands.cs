/*
 * These FrmMain members run the project lifecycle: creating, opening, closing, saving and save-as,
 * building a project from a controller's module configuration, uploading a project from a
 * controller, and saving before connecting. The close, open and new routes follow one pattern.
 * They check the project and the message editor for unsaved work, ask Yes/No/Cancel, save
 * messages, charts and then the project, and only then run Close/Open/New commands through
 * CommandService. Shared state is _Project, _MessageEditor, _LogicEditorSessions, the comm objects
 * and the user preferences "LastDirectory" and "LastProject". SetUIDependencies must run after
 * _Project is assigned, and ClearDependencies must run before _Project is replaced, because both
 * work on that field's events.
 */
using Microsoft.Win32;
using NanoBaseComm;
using CysaTor;
using NanoProject;
using NanoProject.UI;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.Resources;
using NanoSimulatorNS;
using RenbeTo.NanoNavigator.Resources;
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Utilities;
namespace RenbeTo.NanoNavigator
{
    public sealed partial class FrmMain : Form, IHost
    {
        /// <summary>
        /// Records ladder as the last chart type before the command runs, so later code that reads
        /// _LastNewChartType sees this choice. The command gets this form as its host.
        /// </summary>
        private void OnNewLadderChart()
        {
            this._LastNewChartType = ChartTypes.LadderChart;
            NewChartParameter args = new NewChartParameter(ChartTypes.LadderChart);
            NewChartCommand command = new NewChartCommand(this, args);
            this.CommandService.Execute(command);
        }

        /// <summary>
        /// Returns whatever CommandService.Execute reports for the open command. OnOpenProject
        /// treats a false result as the signal to queue the startup screen.
        /// </summary>
        private bool OnExecuteProjectOpenCommand(string filePath)
        {
            string bakPath = null;
            // A backup path is built only when automation logging is on and no playback is
            // running; otherwise null goes into the parameter. For example, "C:\P\Tank.ext" gives
            // the folder name "Tank", which is passed with the preferences path and "ABack".
            if (App.Config_AutomationLoggingEnabled && !this.CommandService.PlayBackAcitve)
            {
                string newfoldername = Path.GetFileNameWithoutExtension(filePath);
                bakPath = FormatBackupFileName(App.PreferencesPath, newfoldername, "ABack", true);
            }
            OpenProjectParameter args = new OpenProjectParameter(filePath, bakPath, false);
            OpenProjectCommand command = new OpenProjectCommand(this, args);
            return this.CommandService.Execute(command);
        }

        /// <summary>
        /// Monitoring, the controller connection and the monitor form are all shut down before the
        /// unsaved-changes prompt. They therefore stay stopped even if the user then picks Cancel.
        /// </summary>
        private void OnCloseProject()
        {
            if (this.IsMonitoring)
            {
                this.StopDebugging(false);
            }
            if (this.BaseCommService.IsOnline)
            {
                this.DisconnectFromNanoLC("FrmMain.FrmMain_FormClosing");
            }
            if (this._MonitorForm != null)
            {
                this._MonitorForm.Close();
            }
            // A prompt appears when the project is flagged as changed or the message editor holds
            // an unsaved message. Answering No skips every save below and goes straight to
            // closing, so those edits are dropped.
            if ((this._Project != null && this._Project.ChangesMade == ChangeTypes.Changes) || (this._MessageEditor != null && this._MessageEditor.HasPendingChange))
            {
                DialogResult changeResult = MessageBox.Show(Nano_Resources.Project_ChangesMadeOnNew, Nano_Resources.MsgBox_ChangesMade, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                if (changeResult == DialogResult.Cancel)
                {
                    return;
                }
                if (changeResult == DialogResult.Yes)
                {
                    this._CloseOption = CloseOptions.Unknown;
                    if (this._MessageEditor != null && this._MessageEditor.HasPendingChange)
                    {
                        this._MessageEditor.SaveOpenMessage();
                    }
                    // FlowChartSave runs on each open logic editor session before the project
                    // itself is written.
                    this._LogicEditorSessions.ForEach(new Action<FrmLogicEditorBase>(this.FlowChartSave));
                    // A project without a file goes through the Save menu handler so the user is
                    // asked for a path. If that dialog is cancelled, the project stays open.
                    if (this._Project.CreationMode == CreationMode.New || this._Project.CreationMode == CreationMode.Uploaded)
                    {
                        this.mnuFileSaveProject_Click(null, null);
                        if (this._Project.CreationMode != CreationMode.Existing)
                        {
                            return;
                        }
                    }
                    else
                    {
                        this._Project.Save();
                        if (this._Project.HasErrors)
                        {
                            // On save errors the list is shown and the method returns, so the
                            // project stays open instead of closing with unsaved data.
                            MessageBox.Show(this._Project.ErrorList.ToFormattedList(), Nano_Resources.MsgBox_nanoNavigator, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }
                    }
                }
            }
            // The wait cursor is set before the close command, and the startup screen is launched
            // once the project is closed.
            Cursor.Current = Cursors.WaitCursor;
            CloseProjectParameter args = new CloseProjectParameter();
            this.CommandService.Execute(new CloseProjectCommand(this, args));
            this.LaunchStartup();
        }

        /// <summary>
        /// Returns true only when a file was chosen and the project saved without errors. The data
        /// item editor must first commit the cell being edited; if it cannot, nothing happens and
        /// the result is false.
        /// </summary>
        internal bool OnSaveProjectAs()
        {
            FrmLogicEditorBase frmLeActive = this.ActiveMdiChild as FrmLogicEditorBase;
            if (frmLeActive != null)
            {
                frmLeActive.ResetDrawMode();
            }
            if (this._DataItemEditor != null && !this._DataItemEditor.SaveCurrentEditCell())
            {
                return false;
            }
            App.PrefMgr[PrefType.User].Prefix = "User";
            string fileName = string.Empty;
            string projectPath = string.Empty;
            using (SaveFileDialog projectSave = new SaveFileDialog())
            {
                // Hooks the shared FileOk check, which can keep the dialog open for some names.
                projectSave.FileOk += new CancelEventHandler(this.SaveFileDialog_FileOK);
                projectSave.InitialDirectory = App.PrefMgr[PrefType.User].Item("LastDirectory");
                // The stored value "None" means no folder is remembered yet. The dialog then
                // starts at the root of the user profile drive, for example "C:\" for a profile
                // under "C:\Users".
                if (projectSave.InitialDirectory.Equals("None"))
                {
                    projectSave.InitialDirectory = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
                }
                projectSave.Filter = App.OpenSaveDialogFileFilter;
                projectSave.DefaultExt = App.ProjectFileExtention;
                projectSave.Title = Nano_Resources.Project_SaveAsDialogTitle;
                projectSave.FilterIndex = 0;
                projectSave.AddExtension = true;
                projectSave.ShowHelp = false;
                // The dialog result is not checked here. Because FileName is never preset, a
                // cancelled dialog leaves it empty, and the next check catches that.
                projectSave.ShowDialog();
                fileName = projectSave.FileName;
            }
            if (fileName == string.Empty)
            {
                return false;
            }
            // Splits the chosen path. For example, "C:\Proj\Tank.ext" gives the stem "Tank" and
            // the folder "C:\Proj\", and FilePath is rebuilt as the folder, the stem and the
            // configured extension.
            string Filename = fileName.Substring(0, fileName.LastIndexOf("."));
            Filename = Filename.Substring(Filename.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            projectPath = fileName.Substring(0, fileName.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            this._Project.FilePath = projectPath + Filename + "." + App.ProjectFileExtention;
            App.PrefMgr[PrefType.User].UpdateDataElement("LastDirectory", projectPath);
            this._Project.CreationMode = CreationMode.New;
            this._Project.Name = Filename;
            this._LogicEditorSessions.ForEach(new Action<FrmLogicEditorBase>(this.FlowChartSave));
            // Project-level preferences are copied into the project before Save so they are stored
            // with it.
            this._Project.Preferences = App.PrefMgr[PrefType.Project].GetPreferencesContent();
            Cursor.Current = Cursors.WaitCursor;
            this._Project.Save();
            if (this._Project.HasErrors)
            {
                MessageBox.Show(this._Project.ErrorList.ToFormattedList(), Nano_Resources.MsgBox_nanoNavigator, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            // The user preferences and the MRU list are updated only after a save without errors.
            // The MRU entry is the full path as chosen in the dialog.
            App.PrefMgr[PrefType.User].Prefix = "User";
            App.PrefMgr[PrefType.User].UpdateDataElement("LastDirectory", projectPath);
            App.PrefMgr[PrefType.User].UpdateDataElement("LastProject", Filename);
            App.PrefMgr[PrefType.User].Save();
            this.AddMRUEntryToTop(fileName);
            this.StatusBar.Items["General"].Text = Nano_Resources.Status_SaveComplete;
            this.SetWindowTitle();
            Cursor.Current = Cursors.Default;
            return true;
        }

        /// <summary>
        /// Shared FileOk handler for both save dialogs; setting e.Cancel stops the dialog from
        /// closing with that name.
        /// </summary>
        private void SaveFileDialog_FileOK(object sender, CancelEventArgs e)
        {
            string path = ((FileDialog)sender).FileName;
            // Cancels the dialog's OK when the chosen path ends in a path separator and then any single
            // character before the project extension, so a name like "x.ext" with a one-character
            // stem is refused and the dialog stays open. The pattern is case-insensitive and the
            // extension text is placed into the regex as it stands.
            if (Regex.IsMatch(path, Regex.Escape(Path.DirectorySeparatorChar.ToString()) + "." + App.ProjectFileExtention + "$", RegexOptions.IgnoreCase))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Works in two phases: a project without a file first gets a path through a dialog, then
        /// every project flushes charts and messages and saves. Existing projects go straight to
        /// the second phase. Callers learn the outcome only from the project's state afterwards,
        /// such as CreationMode or ChangesMade.
        /// </summary>
        internal void OnSaveProject()
        {
            if (this._DataItemEditor != null && !this._DataItemEditor.SaveCurrentEditCell())
            {
                return;
            }
            App.PrefMgr[PrefType.User].Prefix = "User";
            // New and uploaded projects have no file yet, so the user must pick one before
            // anything is saved; cancelling here returns before any chart or message is flushed.
            if (this._Project.CreationMode == CreationMode.New || this._Project.CreationMode == CreationMode.Uploaded)
            {
                string fileName = string.Empty;
                string projectPath = string.Empty;
                using (SaveFileDialog projectSave = new SaveFileDialog())
                {
                    projectSave.InitialDirectory = App.PrefMgr[PrefType.User].Item("LastDirectory");
                    projectSave.FileOk += new CancelEventHandler(this.SaveFileDialog_FileOK);
                    if (projectSave.InitialDirectory.Equals("None"))
                    {
                        projectSave.InitialDirectory = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
                    }
                    // The dialog is pre-filled with the project name plus the extension.
                    projectSave.FileName = this._Project.Name + "." + App.ProjectFileExtention;
                    projectSave.Filter = App.OpenSaveDialogFileFilter;
                    projectSave.DefaultExt = App.ProjectFileExtention;
                    projectSave.Title = Nano_Resources.Project_SaveDialogTitle;
                    projectSave.FilterIndex = 0;
                    projectSave.AddExtension = true;
                    projectSave.ShowHelp = false;
                    // Only an OK result copies the name, so Cancel leaves fileName empty and the
                    // method returns.
                    if (projectSave.ShowDialog() == DialogResult.OK)
                    {
                        fileName = projectSave.FileName;
                    }
                }
                if (fileName == string.Empty)
                {
                    return;
                }
                // Same split as in OnSaveProjectAs: "C:\Proj\Tank.ext" gives the stem "Tank" and
                // the folder "C:\Proj\".
                string Filename = fileName.Substring(0, fileName.LastIndexOf("."));
                Filename = Filename.Substring(Filename.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                projectPath = fileName.Substring(0, fileName.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                this._Project.FilePath = projectPath + Filename + "." + App.ProjectFileExtention;
                App.PrefMgr[PrefType.User].UpdateDataElement("LastDirectory", projectPath);
                // The name is replaced only while it is still the placeholder given at creation,
                // as StartupConnectNewProject and UploadProject set it. A name the user already
                // gave is kept.
                if (this._Project.Name == NanoProject.UI.Resources.Resources.Project_NoProjectName)
                {
                    this._Project.Name = Filename;
                }
                App.PrefMgr[PrefType.User].Prefix = "User";
                App.PrefMgr[PrefType.User].UpdateDataElement("LastDirectory", projectPath);
                App.PrefMgr[PrefType.User].UpdateDataElement("LastProject", Filename);
                App.PrefMgr[PrefType.User].Save();
                this.AddMRUEntryToTop(fileName);
            }
            // Open chart sessions and any open message are written back before the project is
            // saved.
            this._LogicEditorSessions.ForEach(new Action<FrmLogicEditorBase>(this.FlowChartSave));
            if (this._MessageEditor != null)
            {
                this._MessageEditor.SaveOpenMessage();
            }
            this._Project.Preferences = App.PrefMgr[PrefType.Project].GetPreferencesContent();
            Cursor.Current = Cursors.WaitCursor;
            this._Project.Save();
            // Unlike save-as, errors do not end the method early. The status is reset to Ready,
            // and the user preferences and window title are still updated.
            if (this._Project.HasErrors)
            {
                MessageBox.Show(this._Project.ErrorList.ToFormattedList(), Nano_Resources.MsgBox_nanoNavigator, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.StatusBar.Items["General"].Text = Nano_Resources.Status_Ready;
            }
            else
            {
                this.StatusBar.Items["General"].Text = Nano_Resources.Status_SaveComplete;
            }
            App.PrefMgr[PrefType.User].Save();
            this.SetWindowTitle();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// When suppressStartUp is true, the startup screen is not queued after a successful open.
        /// </summary>
        private void OnOpenProject(bool suppressStartUp)
        {
            FrmLogicEditorBase frmLeActive = this.ActiveMdiChild as FrmLogicEditorBase;
            if (frmLeActive != null)
            {
                frmLeActive.ResetDrawMode();
            }
            // Same unsaved-changes handling as in OnCloseProject; if the user cancels, or a save
            // fails or is cancelled, no file dialog is shown.
            if ((this._Project != null && this._Project.ChangesMade == ChangeTypes.Changes) || (this._MessageEditor != null && this._MessageEditor.HasPendingChange))
            {
                DialogResult changeResult = MessageBox.Show(Nano_Resources.Project_ChangesMadeOnOpen, Nano_Resources.MsgBox_ChangesMade, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                if (changeResult == DialogResult.Cancel)
                {
                    return;
                }
                if (changeResult == DialogResult.Yes)
                {
                    this._CloseOption = CloseOptions.Unknown;
                    if (this._MessageEditor != null && this._MessageEditor.HasPendingChange)
                    {
                        this._MessageEditor.SaveOpenMessage();
                    }
                    this._LogicEditorSessions.ForEach(new Action<FrmLogicEditorBase>(this.FlowChartSave));
                    if (this._Project.CreationMode == CreationMode.New || this._Project.CreationMode == CreationMode.Uploaded)
                    {
                        this.mnuFileSaveProject_Click(null, null);
                        if (this._Project.CreationMode != CreationMode.Existing)
                        {
                            return;
                        }
                    }
                    else
                    {
                        this._Project.Save();
                        if (this._Project.HasErrors)
                        {
                            MessageBox.Show(this._Project.ErrorList.ToFormattedList(), Nano_Resources.MsgBox_nanoNavigator, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }
                    }
                }
            }
            string projectPath = string.Empty;
            // Disposed in the finally block below, which matches a using block.
            OpenFileDialog openProj = new OpenFileDialog();
            try
            {
                App.PrefMgr[PrefType.User].Prefix = "User";
                openProj.InitialDirectory = App.PrefMgr[PrefType.User].Item("LastDirectory");
                if (openProj.InitialDirectory.Equals("None"))
                {
                    openProj.InitialDirectory = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
                }
                openProj.Title = Nano_Resources.Project_OpenDialogTitle;
                openProj.Filter = App.OpenSaveDialogFileFilter;
                openProj.DefaultExt = App.ProjectFileExtention;
                openProj.FilterIndex = 0;
                openProj.Multiselect = false;
                openProj.AddExtension = true;
                openProj.ShowHelp = false;
                // The dialog result is ignored; a cancelled dialog leaves FileName empty, and the
                // method returns before the current project is closed.
                openProj.ShowDialog();
                projectPath = openProj.FileName;
            }
            finally
            {
                if (openProj != null)
                {
                    openProj.Dispose();
                }
            }
            if (projectPath == string.Empty)
            {
                return;
            }
            // The current project is closed only once a path has been chosen, and then the open
            // command runs.
            CloseProjectParameter args = new CloseProjectParameter();
            this.CommandService.Execute(new CloseProjectCommand(this, args));
            bool canceled = this.OnExecuteProjectOpenCommand(projectPath);
            if (!canceled && !suppressStartUp)
            {
                // BeginInvoke queues LaunchStartup on the form's message loop, so it runs after
                // this handler returns.
                base.BeginInvoke(new System.Action(this.LaunchStartup));
            }
        }

        /// <summary>
        /// After the new-project command runs, a _Project that is still null means no project was
        /// created, and the startup screen is shown instead.
        /// </summary>
        private void OnNewProject()
        {
            FrmLogicEditorBase frmLeActive = this.ActiveMdiChild as FrmLogicEditorBase;
            if (frmLeActive != null)
            {
                frmLeActive.ResetDrawMode();
            }
            // Same unsaved-changes handling as in OnCloseProject and OnOpenProject.
            if ((this._Project != null && this._Project.ChangesMade == ChangeTypes.Changes) || (this._MessageEditor != null && this._MessageEditor.HasPendingChange))
            {
                DialogResult changeResult = MessageBox.Show(Nano_Resources.Project_ChangesMadeOnNew, Nano_Resources.MsgBox_ChangesMade, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                if (changeResult == DialogResult.Cancel)
                {
                    return;
                }
                if (changeResult == DialogResult.Yes)
                {
                    this._CloseOption = CloseOptions.Unknown;
                    if (this._MessageEditor != null && this._MessageEditor.HasPendingChange)
                    {
                        this._MessageEditor.SaveOpenMessage();
                    }
                    this._LogicEditorSessions.ForEach(new Action<FrmLogicEditorBase>(this.FlowChartSave));
                    if (this._Project.CreationMode == CreationMode.New || this._Project.CreationMode == CreationMode.Uploaded)
                    {
                        this.mnuFileSaveProject_Click(null, null);
                        if (this._Project.CreationMode != CreationMode.Existing)
                        {
                            return;
                        }
                    }
                    else
                    {
                        this._Project.Save();
                        if (this._Project.HasErrors)
                        {
                            MessageBox.Show(this._Project.ErrorList.ToFormattedList(), Nano_Resources.MsgBox_nanoNavigator, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }
                    }
                }
            }
            Cursor.Current = Cursors.WaitCursor;
            CloseProjectParameter args = new CloseProjectParameter();
            this.CommandService.Execute(new CloseProjectCommand(this, args));
            NewProjectParameter args2 = new NewProjectParameter();
            this.CommandService.Execute(new NewProjectCommand(this, args2));
            if (this._Project == null)
            {
                this.LaunchStartup();
            }
        }

        /// <summary>
        /// Builds a new project whose module setup matches the given controller configuration.
        /// TryAgain is set only when no module row matches and the fallback CreateNewProject also
        /// leaves no project.
        /// </summary>
        private void StartupConnectNewProject(NanoConfig nanoConfig, ref bool TryAgain)
        {
            this._Project = this.ProjectService.CreateProject(CreationMode.New);
            this._Project.New();
            this._Project.CreatedBy = App.UserName;
            this._Project.EditedBy = App.UserName;
            this.SetUIDependencies(this._Project);
            // The project preferences start from the default project preferences file in the
            // preferences folder. A fresh Project preference set is then loaded from that content
            // and replaces any earlier one.
            this._Project.Preferences = App.PrefMgr[PrefType.User].GetPreferencesContent(App.PreferencesPath, App.DefaultProjectPreferencesFile);
            if (App.PrefMgr[PrefType.Project] != null)
            {
                App.PrefMgr[PrefType.Project] = null;
            }
            App.PrefMgr[PrefType.Project] = new Preferences(App.PrefMgr, PrefType.Project.ToString());
            App.PrefMgr[PrefType.Project].Load(this._Project.Preferences);
            this._Project.Name = NanoProject.UI.Resources.Resources.Project_NoProjectName;
            this._Project.Description = string.Empty;
            // Walks the static module type list. Modules whose HardwareID is 0 are skipped and get
            // no count update.
            for (int module = 0; module < NanoConfig.ModuleTypeList.Length; module++)
            {
                ModuleTypes type = NanoConfig.ModuleTypeList[module];
                NanoConfig.ModuleConfig moduleConfig = nanoConfig.ModuleConfigList[type];
                if (moduleConfig.HardwareID != 0u)
                {
                    // Builds a DataTable filter; for example, TypeID 3 and HardwareID 17 give
                    // "TypeID=3 AND HardwareID=17", which is run against the NanoModule table.
                    string cmd = string.Format("TypeID={0} AND HardwareID={1}", NanoConfig.ModuleTypeID[moduleConfig.Type], moduleConfig.HardwareID);
                    DataRow[] rows = this._Project.ConfigurationDS.Tables["NanoModule"].Select(cmd);
                    // Zero or several matching rows abandon this project: _Project is cleared, the
                    // plain new-project path runs, and the method returns without finishing the
                    // other modules.
                    if (rows.Length != 1)
                    {
                        this._Project = null;
                        this.CreateNewProject(null);
                        if (this._Project == null)
                        {
                            TryAgain = true;
                        }
                        return;
                    }
                    // For the base module, the BaseID is set and the base unit configuration is
                    // loaded before its counts are applied.
                    if (type == ModuleTypes.NanoBase)
                    {
                        this._Project.Configuration.BaseID = nanoConfig.BaseID;
                        this._Project.LoadBaseUnitConfiguration(true);
                    }
                    // Each data item count is read from the matching row's columns, then
                    // ChangeModuleConfig applies the whole module config to the project.
                    moduleConfig.Count[DITypes.DIINPUT] = Convert.ToInt32(rows[0]["DINCount"]);
                    moduleConfig.Count[DITypes.DIOUTPUT] = Convert.ToInt32(rows[0]["DOUTCount"]);
                    moduleConfig.Count[DITypes.DIAIN] = Convert.ToInt32(rows[0]["AINCount"]);
                    moduleConfig.Count[DITypes.DIAOUT] = Convert.ToInt32(rows[0]["AOUTCount"]);
                    moduleConfig.Count[DITypes.DIHSC] = Convert.ToInt32(rows[0]["HSCCount"]);
                    moduleConfig.Count[DITypes.DIFLAG] = Convert.ToInt32(rows[0]["FlagCount"]);
                    moduleConfig.Count[DITypes.DIREGISTER] = Convert.ToInt32(rows[0]["RegisterCount"]);
                    moduleConfig.Count[DITypes.DITMRCNTR] = Convert.ToInt32(rows[0]["TmrCntrCount"]);
                    moduleConfig.Count[DITypes.DISYSFLAG] = Convert.ToInt32(rows[0]["SystemFlagCount"]);
                    moduleConfig.Count[DITypes.DISYSREGISTER] = Convert.ToInt32(rows[0]["SystemRegCount"]);
                    moduleConfig.Count[DITypes.DIMESSAGE] = Convert.ToInt32(rows[0]["MessageCount"]);
                    this._Project.ChangeModuleConfig(moduleConfig, true);
                }
            }
            // IO statistics are set up once, after every module has been applied.
            this._Project.Configuration.InitializeIOStats(this._Project.ConfigurationDS);
            using (DlgChartTypePrompt prompt = new DlgChartTypePrompt())
            {
                prompt.Text = Nano_Resources.DlgFirstChartTypePrompt;
                prompt.ShowDialog();
                this._LastNewChartType = prompt.ChartType;
            }
            // None means the chart-type prompt was dismissed, so the project starts with no
            // chart.
            if (this._LastNewChartType != ChartTypes.None)
            {
                this.NewChart(this._LastNewChartType);
            }
            this.SetWindowTitle();
        }

        /// <summary>
        /// Disposes any previous comm objects and creates new ones for the given project. The
        /// simulator comm is created only when the simulator is enabled. The events are attached to
        /// this._Project rather than to the parameter, so callers must assign _Project first, as
        /// both callers here do.
        /// </summary>
        private void SetUIDependencies(IProject project)
        {
            this.SimulatorService.LoadProject(project);
            if (this._nanoCommSerial != null)
            {
                this._nanoCommSerial.Dispose();
            }
            if (this._nanoMM != null)
            {
                this._nanoMM.Dispose();
            }
            if (this._nanoCommSimulator != null)
            {
                this._nanoCommSimulator.Dispose();
            }
            this._nanoCommSerial = this.BaseCommService.CreateComm(project, NanoDeviceTypes.nanoLC);
            this._nanoMM = this.BaseCommService.CreateComm(project, NanoDeviceTypes.nanoMM);
            if (App.Config_SimulatorEnabled)
            {
                this._nanoCommSimulator = this.SimulatorService.CreateComm();
            }
            // _nanoLC points at the serial comm, and UploadProject then uses it for connect and
            // upload.
            this._nanoLC = this._nanoCommSerial;
            this._FlowChartRemovedDelegate = new FlowChartChangeDelegate(this.FlowChartRemovedHandler);
            this._FlowChartRenamedDelegate = new FlowChartChangeDelegate(this.FlowChartRenamedHandler);
            this._Project.FlowChartRemoved += this._FlowChartRemovedDelegate;
            this._Project.FlowChartRenamed += this._FlowChartRenamedDelegate;
        }

        /// <summary>
        /// Disposes and clears the comm objects, then removes the flow chart handlers using the
        /// same stored delegate instances. This must run while _Project still holds the project
        /// they were attached to.
        /// </summary>
        private void ClearDependencies()
        {
            if (this._nanoCommSerial != null)
            {
                this._nanoCommSerial.Dispose();
            }
            if (this._nanoMM != null)
            {
                this._nanoMM.Dispose();
            }
            if (this._nanoCommSimulator != null)
            {
                this._nanoCommSimulator.Dispose();
            }
            this._nanoCommSerial = null;
            this._nanoMM = null;
            this._nanoCommSimulator = null;
            this._nanoLC = null;
            if (this._Project != null)
            {
                if (this._FlowChartRemovedDelegate != null)
                {
                    this._Project.FlowChartRemoved -= this._FlowChartRemovedDelegate;
                    this._FlowChartRemovedDelegate = null;
                }
                if (this._FlowChartRenamedDelegate != null)
                {
                    this._Project.FlowChartRenamed -= this._FlowChartRenamedDelegate;
                    this._FlowChartRenamedDelegate = null;
                }
            }
        }

        /// <summary>
        /// Adapts the project's FlowChartChangeDelegate event to the deletion handler.
        /// </summary>
        private void FlowChartRemovedHandler(FlowChart flowchart)
        {
            this.OnFlowChartDeleted(flowchart);
        }

        /// <summary>
        /// The renamed chart argument is not passed on; every editor is notified.
        /// </summary>
        private void FlowChartRenamedHandler(FlowChart flowchart)
        {
            this.OnFlowChartRenamed();
        }

        /// <summary>
        /// Starts from an empty project set up like StartupConnectNewProject, then fills it by
        /// uncompiling an image. The image is read from _CmdLineFile when _UploadFromFile is set,
        /// or otherwise uploaded from the controller. On each failure the project is disposed,
        /// _Project is cleared and false is returned.
        /// </summary>
        private bool UploadProject()
        {
            this._Project = this.ProjectService.CreateProject(CreationMode.New);
            this._Project.New();
            this._Project.CreatedBy = App.UserName;
            this._Project.EditedBy = App.UserName;
            // SetUIDependencies creates the _nanoLC comm used for connect and upload below.
            this.SetUIDependencies(this._Project);
            this._Project.Preferences = App.PrefMgr[PrefType.User].GetPreferencesContent(App.PreferencesPath, App.DefaultProjectPreferencesFile);
            if (App.PrefMgr[PrefType.Project] != null)
            {
                App.PrefMgr[PrefType.Project] = null;
            }
            App.PrefMgr[PrefType.Project] = new Preferences(App.PrefMgr, PrefType.Project.ToString());
            App.PrefMgr[PrefType.Project].Load(this._Project.Preferences);
            this._Project.Name = NanoProject.UI.Resources.Resources.Project_NoProjectName;
            this._Project.Description = string.Empty;
            CompileBuffer compiled = new CompileBuffer(13000);
            this._nanoLC.Errors.ResetErrors();
            if (this._UploadFromFile)
            {
                compiled.ReadFromLogFile(this._CmdLineFile);
            }
            else
            {
                // Connects with the "Primary" user preference. If the connection fails, the comm's
                // error list is shown with the message.
                if (!this._nanoLC.Connect(App.PrefMgr[PrefType.User].Item("Primary")))
                {
                    MessageBox.Show(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_ConnectError + Environment.NewLine + this._nanoLC.Errors.ToFormattedList(), NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    ((IDisposable)this._Project).Dispose();
                    this._Project = null;
                    return false;
                }
                if (!this._nanoLC.UploadProject(compiled))
                {
                    MessageBox.Show(this._nanoLC.Errors.ToFormattedList(), Nano_Resources.MsgBox_nanoLC_CommError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    ((IDisposable)this._Project).Dispose();
                    this._Project = null;
                    return false;
                }
                this._nanoLC.Disconnect();
                if (App.Config_CompileLogsEnabled)
                {
                    // When compile logs are enabled, the raw uploaded image is written as
                    // "Project.Upload.Bin" in the preferences folder.
                    compiled.WriteToLogFile(Path.Combine(App.PreferencesPath, "Project.Upload.Bin"));
                }
            }
            this._Project.ErrorList.ResetErrors();
            // Project errors are cleared first, so the list shown on failure holds only uncompile
            // errors.
            if (!this.CompilerService.UncompileProject(this._Project, compiled, true))
            {
                MessageBox.Show(Nano_Resources.Upload_Open_CorruptProject + Environment.NewLine + this._Project.ErrorList.ToFormattedList(4), Nano_Resources.MsgBox_nanoNavigator, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                ((IDisposable)this._Project).Dispose();
                this._Project = null;
                return false;
            }
            MessageBox.Show(Nano_Resources.nanoLC_UploadComplete, Nano_Resources.MsgBox_nanoNavigator, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            // On success the chart explorer is opened, and the window title is updated.
            this.mnuViewChartExplorer_Click(this, new EventArgs());
            this.SetWindowTitle();
            return true;
        }

        /// <summary>
        /// Calls FlowChartRenamed on every open editor, whichever chart was renamed.
        /// </summary>
        internal void OnFlowChartRenamed()
        {
            foreach (FrmLogicEditorBase editor in this.LogicEditorSessions)
            {
                editor.FlowChartRenamed();
            }
        }

        /// <summary>
        /// Runs FlowChartSave on every open logic editor session without saving the project.
        /// </summary>
        internal void FlowChartForceSave()
        {
            this._LogicEditorSessions.ForEach(new Action<FrmLogicEditorBase>(this.FlowChartSave));
        }

        /// <summary>
        /// Returns OK only when the project ends with no unsaved changes, and Cancel when the user
        /// declines or changes remain. With promptForSave false, the prompt still appears if a
        /// message edit is pending.
        /// </summary>
        private DialogResult SaveProjectAndState(bool promptForSave)
        {
            FrmLogicEditorBase frmLeActive = this.ActiveMdiChild as FrmLogicEditorBase;
            if (frmLeActive != null)
            {
                frmLeActive.ResetDrawMode();
            }
            bool pendingMessageHasChanged = false;
            if (this._MessageEditor != null)
            {
                pendingMessageHasChanged = this._MessageEditor.HasPendingChange;
            }
            if ((promptForSave && this._Project.ChangesMade == ChangeTypes.Changes) || pendingMessageHasChanged)
            {
                DialogResult changeResult = System.Windows.Forms.DialogResult.Cancel;
                // New projects get their own warning text; either prompt must be answered OK to go
                // on.
                if (this._Project.CreationMode == CreationMode.New)
                {
                    changeResult = MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_ProjectIsNew), NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                }
                else
                {
                    changeResult = MessageBox.Show(RichText.Format(NanoBaseComm.UI.Resources.Resources.nanoLC_Connect_ProjectHasChanges), NanoBaseComm.UI.Resources.Resources.MsgBox_nanoLC_Connect, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                }
                if (changeResult != System.Windows.Forms.DialogResult.OK)
                {
                    return System.Windows.Forms.DialogResult.Cancel;
                }
            }
            if (this._MessageEditor != null && this._MessageEditor.HasPendingChange)
            {
                this._MessageEditor.SaveOpenMessage();
            }
            // With no editor sessions the save handler runs at once. Otherwise only sessions whose
            // chart changed are saved, and the project save runs only if changes remain after
            // that.
            if (this._LogicEditorSessions == null || this._LogicEditorSessions.Count == 0)
            {
                this.mnuFileSaveProject_Click(null, null);
            }
            else
            {
                foreach (FrmLogicEditorBase session in this._LogicEditorSessions)
                {
                    if (session.FlowChart.ChangesMade)
                    {
                        session.Save();
                    }
                }
                if (this._Project.ChangesMade == ChangeTypes.Changes)
                {
                    this.mnuFileSaveProject_Click(null, null);
                }
            }
            // A save that failed or whose file dialog was cancelled leaves ChangesMade set, so the
            // method returns Cancel.
            if (this._Project.ChangesMade == ChangeTypes.Changes)
            {
                return System.Windows.Forms.DialogResult.Cancel;
            }
            return System.Windows.Forms.DialogResult.OK;
        }
    }
}
