/*
 * Partial FrmMain code that connects the main window's menus and toolbar to the application's
 * project actions, and adds "save as" for chart editors, timestamped project backups and a save
 * prompt on close. Most click handlers only forward to an On... method, and the toolbar buttons
 * call the same methods as the matching menu items. The two save-as methods copy the chart in the
 * active editor into a new named chart, then open a new editor session on it. The backup helpers
 * write a copy of the project file under a time-stamped name. The drop-down handlers enable or
 * rebuild menu items each time a menu opens.
 */
using System.IO.IsolatedStorage;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters;
using System.Windows.Forms;
using NanoBaseComm;
using NanoFlashUpdater;
using NanoProject;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.Resources;
using NanoProject.UI;
using Utilities;
using RenbeTo.NanoNavigator.Resources;
using System.Xml.Serialization;

namespace RenbeTo.NanoNavigator
{
	public sealed partial class FrmMain : System.Windows.Forms.Form, IHost
	{

        #region SaveActive LDE As functions


        /// <summary>
        /// Copies the chart in the active ladder editor into a new ladder chart and opens it in a
        /// new editor window, returning false if the chart limit is reached or the rename dialog is
        /// cancelled. ActiveMdiChild must be an FrmLadderDiagramEditor, or the casts below throw
        /// InvalidCastException.
        /// </summary>
        private bool SaveActiveLadderDiagramAs()
        {

            //The user selects the file save option(s)-write the file(s)

            int _NewFlowChartCount = _Project.FlowChartCount;

            // The check runs before the chart is added, so with a limit of 8, a project with 7
            // charts may add an eighth but one with 8 charts is refused.
            if (_NewFlowChartCount >= Utilities.App.Product.MaxNumberFlowcharts)
            {
				MessageBox.Show(string.Format(NanoProject.UI.Resources.Resources.Error_FlowChartCountExceeded, Utilities.App.Product.MaxNumberFlowcharts), RenbeTo.NanoNavigator.Resources.Nano_Resources.MsgBox_nanoNavigator, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            string oldName = _Project.GetDefaultChartName(ChartTypes.LadderChart);
            string newName = string.Empty;
            // The dialog is seeded with the project's default ladder chart name; the chart is only
            // created once the user confirms with OK.
            DialogResult result = ProjectUIService.ShowRenameChartDialog(this, _Project, oldName, false, out newName);
            if (result != DialogResult.OK)
            {
                //user canceled rename
                return false;
            }

            _Project.AddFlowChart(newName, ChartTypes.LadderChart, false);

            // The new chart is taken from the end of the list, so this depends on AddFlowChart
            // appending the chart it creates.
            FlowChart newChart = _Project.FlowCharts[_Project.FlowCharts.Count - 1];
            var currentFlowChart = ((FrmLadderDiagramEditor)ActiveMdiChild).FlowChart;
            var currentConnectors = ((FrmLadderDiagramEditor)ActiveMdiChild).FCEConnectors;

            // The content is copied into the new chart before any session is attached to it, so
            // the new editor opens on the copied logic.
            newChart.CopyFrom(currentFlowChart);

            var newSession = (FrmLogicEditorBase)ProjectUIService.CreateLadderDiagramEditor(this);
            LogicEditorSessions.Add(newSession);
            // Reading back the last session yields the instance that was just added.
            var session = LogicEditorSessions[LogicEditorSessions.Count - 1];
            // The new session takes the connectors object of the editor being copied, while its
            // chart is the new copy.
            session.FCEConnectors = currentConnectors;
            session.Project = _Project;
            session.FlowChart = newChart;
            session.Text = newChart.Name;
            // The session is saved before its window is shown, so the new chart is stored even if
            // showing or opening it fails later.
            session.Save();

            // The prefix is set first so the "LastFlowChart" update that follows goes to the
            // project preference group. The value written is this form's Name, not the new chart's
            // name.
            Utilities.App.PrefMgr[PrefType.Project].Prefix = "Nano.Project";
            Utilities.App.PrefMgr[PrefType.Project].UpdateDataElementEx("LastFlowChart", this.Name);

            // The updated preferences are stored back into the project so they travel with it.
            _Project.Preferences = Utilities.App.PrefMgr[PrefType.Project].GetPreferencesContent();

            session.WindowState = PreferredInitialState;
            // MdiParent is set before Show so the editor opens as a child inside the main window
            // rather than as a separate top-level form.
            session.MdiParent = this;
            session.Show();
            session.Open(_Errors, false);
            session.BringToFront();
            // Refreshes the check marks in the chart menu so the newly opened chart is reflected.
            FlowChartMenuCheckStateUpdate();
            return true;
        }

        #endregion

        #region SaveActive FBD As functions
        /// <summary>
        /// Same steps as SaveActiveLadderDiagramAs, but for flowcharts: it uses the flowchart
        /// default name and chart type, and opens a flowchart editor. ActiveMdiChild must be an
        /// FrmFlowChartEditor, or the casts throw.
        /// </summary>
        private bool SaveActiveFlowChartAs()
        {
            //The user selects the file save option(s)-write the file(s)

            int _NewFlowChartCount = _Project.FlowChartCount;

            if (_NewFlowChartCount >= Utilities.App.Product.MaxNumberFlowcharts)
            {
                MessageBox.Show(string.Format(NanoProject.UI.Resources.Resources.Error_FlowChartCountExceeded, Utilities.App.Product.MaxNumberFlowcharts), RenbeTo.NanoNavigator.Resources.Nano_Resources.MsgBox_nanoNavigator, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            string oldName = _Project.GetDefaultChartName(ChartTypes.Flowchart);
            string newName = string.Empty;
            DialogResult result = ProjectUIService.ShowRenameChartDialog(this, _Project, oldName, false, out newName);
            if (result != DialogResult.OK)
            {
                //user canceled rename
                return false;
            }

            _Project.AddFlowChart(newName, ChartTypes.Flowchart, false);

            FlowChart newChart = _Project.FlowCharts[_Project.FlowCharts.Count - 1];
            var currentFlowChart = ((FrmFlowChartEditor)ActiveMdiChild).FlowChart;
            var currentConnectors = ((FrmFlowChartEditor)ActiveMdiChild).FCEConnectors;

            newChart.CopyFrom(currentFlowChart);

            var newSession = (FrmLogicEditorBase)ProjectUIService.CreateFlowChartEditor(this);
            LogicEditorSessions.Add(newSession);
            var session = LogicEditorSessions[LogicEditorSessions.Count - 1];
            session.FCEConnectors = currentConnectors;
            session.Project = _Project;
            session.FlowChart = newChart;
            session.Text = newChart.Name;
            session.Save();

            Utilities.App.PrefMgr[PrefType.Project].Prefix = "Nano.Project";
            Utilities.App.PrefMgr[PrefType.Project].UpdateDataElementEx("LastFlowChart", this.Name);

            _Project.Preferences = Utilities.App.PrefMgr[PrefType.Project].GetPreferencesContent();

            session.WindowState = PreferredInitialState;
            session.MdiParent = this;
            session.Show();
            session.Open(_Errors, false);
            session.BringToFront();
            FlowChartMenuCheckStateUpdate();
            return true;
        }

        #endregion

        #region Project Backup functions

        /// <summary>
        /// Builds "&lt;name&gt;_&lt;time&gt;.&lt;extension&gt;" inside directoryPath, using the
        /// current local time. For example, fileName "Plant" and extension "ext" at 14:05:09 give
        /// "Plant_140509.ext". With includeDate the name gets a yyMMdd part and a comma before the
        /// time. The mask adds the dot, so extension is expected without one.
        /// </summary>
        private string FormatBackupFileName(string directoryPath, string fileName, string extension, bool includeDate)
        {
            var mask = string.Empty;
            if (includeDate)
            {
                mask = "{0}_{1:yy}{1:MM}{1:dd},{1:HH}{1:mm}{1:ss}.{2}";
            }
            else
            {
                mask = "{0}_{1:HH}{1:mm}{1:ss}.{2}";
            }
            var formattedFile = string.Format(mask, fileName, DateTime.Now, extension);
            return Path.Combine(directoryPath, formattedFile);
        }

        /// <summary>
        /// Backs up the project next to the original file using a time-only name. If that copy
        /// throws, it retries with the same name under the preferences folder. If the retry also
        /// fails, its exception propagates to the caller. It returns the path that was attempted
        /// last, even when the inner method skipped the copy because the project file was missing.
        /// </summary>
        private string CreateProjectBackup(string projectFile)
        {
            var fileName = Path.GetFileNameWithoutExtension(projectFile);

            var backupFile = FormatBackupFileName(Path.GetDirectoryName(projectFile), fileName, Utilities.App.ProjectFileExtention, false);

            try
            {
                CreateProjectBackup(projectFile, backupFile);
            }
            catch
            {
                // The fallback name is rebuilt with a fresh time, so it can differ by a second
                // from the first attempt.
                backupFile = FormatBackupFileName(Utilities.App.PreferencesPath, fileName, Utilities.App.ProjectFileExtention, false);
                CreateProjectBackup(projectFile, backupFile);
            }

            return backupFile;
        }

        /// <summary>
        /// Create a Project Backup of the project specified and save it to the backup file
        /// </summary>
        /// <param name="projectFile">The project file that will be copied</param>
        /// <param name="backupFile">The backup file path</param>
        private void CreateProjectBackup(string projectFile, string backupFile)
        {
            // Verify that the project file exists and copy the file to the backupPath location
            if (!string.IsNullOrEmpty(projectFile) && File.Exists(projectFile) &&
                !string.IsNullOrEmpty(backupFile))
            {
                // An existing backup of the same name is deleted first, because File.Copy without
                // the overwrite flag throws IOException when the destination exists. Any failure
                // is rethrown wrapped, with the original kept as InnerException.
                try
                {
                    if (File.Exists(backupFile))
                        File.Delete(backupFile);

                    File.Copy(projectFile, backupFile);
                }
                catch (Exception ex)
                {
                    throw new Exception("Error Creating Backup File", ex);
                }
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Asks whether to save before closing, and records the answer in _CloseOption: Yes becomes
        /// SaveAll, No becomes NoSave and Cancel becomes Canceled. It returns at once when
        /// _NoSaveClose is set. When neither the project nor the message editor has unsaved
        /// changes, no prompt is shown and _CloseOption is left as it was.
        /// </summary>
        private void ShowSaveProjectPrompt()
        {
            if (_NoSaveClose)
                return;

            if ((_Project != null && _Project.ChangesMade == ChangeTypes.Changes) ||
                (_MessageEditor != null && _MessageEditor.HasPendingChange))
            {
                DialogResult result;
                result = MessageBox.Show(RenbeTo.NanoNavigator.Resources.Nano_Resources.Project_ChangesMadeOnExit
                    , RenbeTo.NanoNavigator.Resources.Nano_Resources.MsgBox_ChangesMade, MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Warning);
                switch (result)
                {
                    case DialogResult.Yes:
                        _CloseOption = CloseOptions.SaveAll;
                        break;
                    case DialogResult.No:
                        _CloseOption = CloseOptions.NoSave;
                        break;
                    case DialogResult.Cancel:
                        _CloseOption = CloseOptions.Canceled;
                        break;
                }
            }

        }

        #endregion

        #region MenuEventHandlers

        /// <summary>
        /// Runs each time the File menu opens, so item states follow the current connection and
        /// project state. Only ToolStripMenuItem entries are handled; separators are skipped.
        /// </summary>
        private void mnuFileDropDownOpening(object sender, EventArgs e)
        {
            for (int i = 0; i < mnuFile.DropDownItems.Count; i++)
            {
                if (mnuFile.DropDownItems[i] is ToolStripMenuItem)
                {
                    switch (mnuFile.DropDownItems[i].Name)
                    {
                        case "mnuFileNew":
                        case "mnuFileOpen":
                        case "mnuFileSave":
                        case "mnuFileSaveAs":
                        case "mnuFileNewFlowChart":
                        case "mnuFileSaveFlowChart":
                        case "mnuFileConnectionSettings":
                        case "mnuFilePreferences":
                        case "mnuFileMRU":
                            // These file and settings items are disabled while a connection is
                            // online.
                            mnuFile.DropDownItems[i].Enabled = !BaseCommService.IsOnline;
                            break;
                        case "mnuFileOpenFlowChart":
                            // _Project is used without a null check, so a project must be loaded
                            // whenever the File menu can open.
                            mnuFile.DropDownItems[i].Enabled = (_Project.FlowCharts.Count > 0);
                            break;
                        default:
                            break;
                    }
                }
            }

            // The recent-projects submenu is rebuilt only when offline. The same stored
            // ToolStripMenuItem instances from _ProjectMRU are cleared out and added again on
            // every opening, and the submenu is disabled when that list is empty.
            if (!BaseCommService.IsOnline)
            {
                mnuFileMRU.DropDownItems.Clear();
                mnuFileMRU.Enabled = (_ProjectMRU.Count > 0);
                foreach (ToolStripMenuItem item in _ProjectMRU)
                {
                    mnuFileMRU.DropDownItems.Add(item);
                }
            }
        }

        private void mnuFileOpenProject_Click(object sender, EventArgs e)
        {
            OnOpenProject(false);
        }

        private void mnuFileNewProject_Click(object sender, EventArgs e)
        {
            OnNewProject();
        }

        private void mnuFileSaveProject_Click(object sender, EventArgs e)
        {
            OnSaveProject();
        }

        private void mnuFileSaveProjectAs_Click(object sender, EventArgs e)
        {
            OnSaveProjectAs();
        }

        /// <summary>
        /// Resets the draw mode of an active logic editor, then rebuilds the chart list from
        /// scratch each time the submenu opens. The submenu is disabled when the project has no
        /// charts.
        /// </summary>
        private void mnuFileOpenFlowChart_DropDownOpening(object sender, EventArgs e)
        {
            var frmLogicChild = ActiveMdiChild as FrmLogicEditorBase;
            if (frmLogicChild != null)
            {
                var logicChild = frmLogicChild;
                logicChild.ResetDrawMode();
            }

            mnuFileOpenFlowChart.DropDownItems.Clear();

            if (_Project.FlowCharts.Count == 0)
            {
                mnuFileOpenFlowChart.Enabled = false;
            }
            else
            {
                mnuFileOpenFlowChart.Enabled = true;
                // Keying by ExecutionOrder lists charts in execution order: orders 3, 1, 2 show as
                // 1, 2, 3. SortedList.Add throws ArgumentException if two charts share an
                // ExecutionOrder.
                SortedList<int, FlowChart> chartIndex = new SortedList<int, FlowChart>();

                foreach (FlowChart fc in _Project.FlowCharts)
                {
                    chartIndex.Add(fc.ExecutionOrder, fc);
                }

                foreach (FlowChart fc in chartIndex.Values)
                {
                    // Each entry shows only the chart name and uses mnuFlowChartMenu_Click, so the
                    // name is the only link back to the chart.
                    mnuFileOpenFlowChart.DropDownItems.Add(new ToolStripMenuItem(fc.Name, null, mnuFlowChartMenu_Click));
                }

                FlowChartMenuCheckStateUpdate();
            }
        }

        private void mnuFlowChartMenu_Click(object sender, EventArgs e)
        {
            // The clicked item's text is the chart name, so it is passed on as the chart
            // identifier.
            string name = ((ToolStripMenuItem)sender).Text;
            OnOpenFlowChart(name);
        }

        private void mnuFileNewFlowChart_Click(object sender, EventArgs e)
        {
            OnNewFlowChart();
        }

        private void mnuFileNewLaderChart_Click(object sender, EventArgs e)
        {
            OnNewLadderChart();
        }

        private void mnuFileCloseProject_Click(object sender, EventArgs e)
        {
            OnCloseProject();
        }

        private void mnuFileProperties_Click(object sender, EventArgs e)
        {
            OnShowProjectProperties();
        }

        private void mnuFileConnectionSettings_Click(object sender, EventArgs e)
        {
            OnShowConnectionSettings();
        }

        private void mnuFilePreferences_Click(object sender, EventArgs e)
        {
            OnShowProjectPreferences();
        }

        private void mnuFileExit_Click(object sender, EventArgs e)
        {
            OnExit();
        }

        private void mnuMRUItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mnu = (ToolStripMenuItem)sender;
            // Opens the recent project named by the clicked item's display text.
            OnOpenMRUProject(mnu.Text);
        }

        private void mnuFileMRUClear(object sender, EventArgs e)
        {
            OnClearMRU();
        }

        /// <summary>
        /// Lets the active logic editor update the Edit menu for itself; nothing happens when no
        /// logic editor is active.
        /// </summary>
        private void mnuEdit_DropDownOpening(object sender, EventArgs e)
        {
            var frmLogicChild = ActiveMdiChild as FrmLogicEditorBase;
            if (frmLogicChild != null)
            {
                frmLogicChild.EditDropDownOpening();
            }
        }

        private void mnuViewChartExplorer_Click(object sender, EventArgs e)
        {
            OnOpenChartExplorer();
        }

        private void mnuViewMessages_Click(object sender, EventArgs e)
        {
            OnViewMessages();
        }

        private void mnuViewDataItems_Click(object sender, EventArgs e)
        {
            OnViewDataItems();
        }

        private void mnuViewShowMainToolbar_Click(object sender, EventArgs e)
        {
            OnToggleMainToolbarVisibility();
        }

        private void mnuViewAutoHideBlockToolbar_Click(object sender, EventArgs e)
        {
            OnToggleBlockToolbarVisibility();
        }

        /// <summary>
        /// Same delegation as the Edit menu, for the View menu.
        /// </summary>
        private void mnuView_DropDownOpening(object sender, EventArgs e)
        {
            var frmLogicChild = ActiveMdiChild as FrmLogicEditorBase;
            if (frmLogicChild != null) frmLogicChild.ViewDropDownOpening();
        }

        private void mnuSetDateTime_Click(object sender, EventArgs e)
        {
            OnSetDateTime();
        }

        private void mnuMonitor_Click(object sender, EventArgs e)
        {
            OnToggleMonitorMode();
        }

        private void mnuRun_Click(object sender, EventArgs e)
        {
            OnRunProject();
        }

        private void mnuStop_Click(object sender, EventArgs e)
        {
            OnStopProject();
        }

        private void mnuDownload_Click(object sender, EventArgs e)
        {
            OnDownload();
        }

        private void mnuDownloadAndGo_Click(object sender, EventArgs e)
        {
            OnDownloadAndGo();
        }

        private void mnuNanoSimulator_Click(object sender, EventArgs e)
        {
            OnToggleSimulator();
        }

        private void mnuNanoVerifyProgram_Click(object sender, EventArgs e)
        {
            OnVerifyProject();
        }

        private void mnuNanoConfiguration_Click(object sender, EventArgs e)
        {
            OnConfigureProject();
        }

        private void mnuHelpSearch_Click(object sender, EventArgs e)
        {
            OnHelpSearch();
        }

        private void mnuHelpIndex_Click(object sender, EventArgs e)
        {
            OnHelpIndex();
        }

        private void mnuHelpContents_Click(object sender, EventArgs e)
        {
            OnHelpContents();
        }

        private void mnuHelpAbout_Click(object sender, EventArgs e)
        {
            OnHelpAbout();
        }

        private void mnuHelpCheckForUpdates_Click(object sender, EventArgs e)
        {
            OnHelpCheckForUpdates();
        }

        private void mnuWindowCloseAll_Click(object sender, EventArgs e)
        {
            OnCloseAllWindows();
        }

        private void mnuWindowCascade_Click(object sender, EventArgs e)
        {
            OnCascadeWindows();
        }

        private void mnuWindowArrangeVertical_Click(object sender, EventArgs e)
        {
            OnArrangeWindowsVertically();
        }

        private void mnuWindowArrangeHorizontal_Click(object sender, EventArgs e)
        {
            OnArrangeWindowsHorizontally();
        }

        #endregion

        #region ToolBarEventHandlers

        /// <summary>
        /// The toolbar handlers call the same On... methods as the matching menu items, so a button
        /// and its menu entry behave alike.
        /// </summary>
        private void btnOpenProject_Click(object sender, EventArgs e)
        {
            OnOpenProject(false);
        }

        private void btnSaveProject_Click(object sender, EventArgs e)
        {
            OnSaveProject();
        }

        private void btnChartExplorer_Click(object sender, EventArgs e)
        {
            OnOpenChartExplorer();
        }

        private void btnMessageEditor_Click(object sender, EventArgs e)
        {
            OnViewMessages();
        }

        private void btnDataItemEditor_Click(object sender, EventArgs e)
        {
            OnViewDataItems();
        }

        private void btnMonitor_Click(object sender, EventArgs e)
        {
            OnToggleMonitorMode();
        }

        private void btnRun_Click(object sender, EventArgs e)
        {
            OnRunProject();
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            OnStopProject();
        }

        private void btnDownloadAndGo_Click(object sender, EventArgs e)
        {
            OnDownloadAndGo();
        }

        private void btnSimulator_Click(object sender, EventArgs e)
        {
            OnToggleSimulator();
        }

        private void btnConfigureProject_Click(object sender, EventArgs e)
        {
            OnConfigureProject();
        }

        private void btnVerifyProject_Click(object sender, EventArgs e)
        {
            OnVerifyProject();
        }

        private void tbcboZoom_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Passes the selected zoom entry as a string; if nothing is selected, the cast yields
            // null and null is passed on.
            OnZoomChanged((string)tscboZoom.SelectedItem);
        }
        #endregion
    }
}
