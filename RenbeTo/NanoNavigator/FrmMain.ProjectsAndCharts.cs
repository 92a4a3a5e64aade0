/*
 * Opens, creates, reconfigures and closes projects in the main window, and opens, creates and
 * closes the flowchart and ladder chart editors that run as its MDI children. Every open editor is
 * tracked in _LogicEditorSessions: OpenChart and NewChart append to it, and LogicEditorClosed
 * removes from it, so most close and reuse paths go through that list. The current project is held
 * in _Project. OpenProject closes the auxiliary windows and all sessions before it disposes the
 * older project and loads the new one. Preferences are read and written through App.PrefMgr, with
 * a Prefix set before each use, and the last opened chart is stored there so OpenProject can
 * reopen it. The toolbar buttons are also restyled here from the ToolBarLabels and ToolBarIcons
 * user preferences.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Collections;
using NanoProject;
using static NanoProject.NanoConfig;
using NanoProject.UI;
using NanoProject.UI.LogicEditor;
using Utilities;
using NanoProject.Blocks;
using Data = System.Data;
using RenbeTo.NanoNavigator.Resources;
using UIResources = NanoProject.UI.Resources.Resources;

namespace RenbeTo.NanoNavigator
{
    /// <summary>
    /// Retrieves the Main Window of Nano Navigator
    /// </summary>
    public sealed partial class FrmMain : Form, IHost
    {
        //-----------------------
        // Private Methods
        //-----------------------
        /// <summary>
        /// Sets the buttons on the toolbars according to user preference (i.e. icons only, labels only, or both).
        /// </summary>
        /// <remarks>
        /// If individual labels are not separated from the icon with a space, the font size will be minimized
        /// It is the 'space' that causes the label to be shown, otherwise the default text is shown.
        /// </remarks>
        private void SetToolbarPreferences()
        {
            // default preference prefix of the user preferences
            App.PrefMgr[PrefType.User].Prefix = "User";
            // Each preference is on only for the exact string "1"; any other value, including a
            // missing item, counts as off.
            bool showLabels = (App.PrefMgr[PrefType.User].Item("ToolBarLabels") == "1");
            bool showIcons = (App.PrefMgr[PrefType.User].Item("ToolBarIcons") == "1");

            // The flowchart block strip is shown and the ladder strip hidden while the flowchart
            // buttons are restyled, and the ladder strip is made visible again further down.
            // OpenChart and CreateNewProject later copy _FlowchartBlockToolStrip into
            // _BlockToolStrip when a flowchart editor becomes current.
            tsBlocksNano.Visible = true;
            tsLadder.Visible = false;
            _FlowchartBlockToolStrip = tsBlocksNano;
            _NoteButton = tsbtnNote;

            // The manager reads this form's own localized resources, so ApplyResources below puts
            // back the designer values of a button whose text was blanked by an earlier call.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmMain));

            // do buttons
            IEnumerator enu = _FlowchartBlockToolStrip.Items.GetEnumerator();
            ToolStripButton btn;
            while (enu.MoveNext())
            {
                // The test compares the exact runtime type name, so separators and other item
                // kinds are skipped, and so would be any subclass of ToolStripButton.
                if (enu.Current.GetType().Name == "ToolStripButton")
                {
                    btn = (ToolStripButton)enu.Current;
                    // Every case follows one pattern. With labels on, the button's resource values
                    // are restored; with labels off, its Text is emptied. The icons preference
                    // then picks the large or small image list. The image index is fixed per
                    // button, from 0 for tsbtnCompare to 7 for tsbtnNote, so both image lists must
                    // keep that order. A button with any other name is left untouched.
                    switch (btn.Name)
                    {
                        case "tsbtnCompare":
                            if (showLabels)
                            {
                                // The image is assigned after ApplyResources, so the chosen image
                                // list decides the final image.
                                resources.ApplyResources(tsbtnCompare, "tsbtnCompare");
                            }
                            else
                            {
                                btn.Text = string.Empty;
                            }
                            if (showIcons)
                            {
                                // With icons off the button still gets an image, only from the
                                // small list; the flag chooses the list, not whether an image is
                                // shown.
                                btn.Image = BlockToolBarImages_Large.Images[0];
                            }
                            else
                            {
                                btn.Image = BlockToolBarImages_Small.Images[0];
                            }
                            break;
                        case "tsbtnControl":
                            if (showLabels)
                            {
                                resources.ApplyResources(tsbtnControl, "tsbtnControl");
                            }
                            else
                            {
                                btn.Text = string.Empty;
                            }
                            if (showIcons)
                            {
                                btn.Image = BlockToolBarImages_Large.Images[1];
                            }
                            else
                            {
                                btn.Image = BlockToolBarImages_Small.Images[1];
                            }
                            break;
                        case "tsbtnDecision":
                            if (showLabels)
                            {
                                resources.ApplyResources(tsbtnDecision, "tsbtnDecision");
                            }
                            else
                            {
                                btn.Text = string.Empty;
                            }
                            if (showIcons)
                            {
                                btn.Image = BlockToolBarImages_Large.Images[2];
                            }
                            else
                            {
                                btn.Image = BlockToolBarImages_Small.Images[2];
                            }
                            break;
                        case "tsbtnMath":
                            if (showLabels)
                            {
                                resources.ApplyResources(tsbtnMath, "tsbtnMath");
                            }
                            else
                            {
                                btn.Text = string.Empty;
                            }
                            if (showIcons)
                            {
                                btn.Image = BlockToolBarImages_Large.Images[3];
                            }
                            else
                            {
                                btn.Image = BlockToolBarImages_Small.Images[3];
                            }
                            break;
                        case "tsbtnMessage":
                            if (showLabels)
                            {
                                resources.ApplyResources(tsbtnMessage, "tsbtnMessage");
                            }
                            else
                            {
                                btn.Text = string.Empty;
                            }
                            if (showIcons)
                            {
                                btn.Image = BlockToolBarImages_Large.Images[4];
                            }
                            else
                            {
                                btn.Image = BlockToolBarImages_Small.Images[4];
                            }
                            break;
                        case "tsbtnMove":
                            if (showLabels)
                            {
                                resources.ApplyResources(tsbtnMove, "tsbtnMove");
                            }
                            else
                            {
                                btn.Text = string.Empty;
                            }
                            if (showIcons)
                            {
                                btn.Image = BlockToolBarImages_Large.Images[5];
                            }
                            else
                            {
                                btn.Image = BlockToolBarImages_Small.Images[5];
                            }
                            break;
                        case "tsbtnWait":
                            if (showLabels)
                            {
                                resources.ApplyResources(tsbtnWait, "tsbtnWait");
                            }
                            else
                            {
                                btn.Text = string.Empty;
                            }
                            if (showIcons)
                            {
                                btn.Image = BlockToolBarImages_Large.Images[6];
                            }
                            else
                            {
                                btn.Image = BlockToolBarImages_Small.Images[6];
                            }
                            break;
                        case "tsbtnNote":
                            if (showLabels)
                            {
                                resources.ApplyResources(tsbtnNote, "tsbtnNote");
                            }
                            else
                            {
                                btn.Text = string.Empty;
                            }
                            if (showIcons)
                            {
                                btn.Image = BlockToolBarImages_Large.Images[7];
                            }
                            else
                            {
                                btn.Image = BlockToolBarImages_Small.Images[7];
                            }
                            break;
                    }
                }
            }

            // The ladder buttons are set through their fields rather than by enumeration, with the
            // same meaning of showIcons: ldeButtons48x48 when on, ldeButtons32x32 when off.
            tsLadder.Visible = true;
            ImageList il;
            if (showIcons)
            {
                il = ldeButtons48x48;
            }
            else
            {
                il = ldeButtons32x32;
            }

            // Indexes 0 to 8 are fixed per button, so both image lists must keep this order; index
            // 7 goes to the vertical bar and 8 to the no-op contact.
            this.tsbtnRung.Image = il.Images[0];
            this.tsbtnContactDecision.Image = il.Images[1];
            this.tsbtnContactCompare.Image = il.Images[2];
            this.tsbtnCoilControl.Image = il.Images[3];
            this.tsbtnCoilMath.Image = il.Images[4];
            this.tsbtnCoilMessage.Image = il.Images[5];
            this.tsbtnCoilMove.Image = il.Images[6];
            this.tsbtnLDVertBar.Image = il.Images[7];
            this.tsbtnContactNoOp.Image = il.Images[8];

            // Unlike the flowchart buttons, the ladder buttons keep their Text and show or hide it
            // through DisplayStyle: Image alone by default, ImageAndText when labels are on.
            ToolStripItemDisplayStyle tsis = ToolStripItemDisplayStyle.Image;
            if (showLabels)
            {
                tsis = ToolStripItemDisplayStyle.ImageAndText;
            }

            this.tsbtnRung.DisplayStyle = tsis;
            this.tsbtnContactDecision.DisplayStyle = tsis;
            this.tsbtnContactCompare.DisplayStyle = tsis;
            this.tsbtnCoilControl.DisplayStyle = tsis;
            this.tsbtnCoilMath.DisplayStyle = tsis;
            this.tsbtnCoilMessage.DisplayStyle = tsis;
            this.tsbtnCoilMove.DisplayStyle = tsis;
            this.tsbtnContactNoOp.DisplayStyle = tsis;
            this.tsbtnLDVertBar.DisplayStyle = tsis;

        }
        
        /// <summary>
        /// Explanation of event:
        /// This event responds to the F1 key press when the main 
        /// form has IsMdiContainer set to nonzero.  When IsMdiContainer
        /// is set to zero, however, ProcessCmdKey responds to the 
        /// KeyDown event.  To display the correct help file topic 
        /// according to the current context...  
        ///     _Send does a KeyDown event.  
        ///     form navigation does Help Requested.  
        /// </summary>
        /// <param name="sender">Object sending event request</param>
        /// <param name="hlpevent">Information about the event</param>
        void FrmMain_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // An empty topic is passed on when there is no active MDI child or when its type is
            // not one of the four editors below.
            string activePage = string.Empty;
            // The topic is chosen from the runtime type name of the active MDI child, so renaming
            // an editor class changes which help page opens.
            string topicName = ActiveMdiChild == null ? string.Empty : ActiveMdiChild.GetType().Name;

            switch (topicName)
            {
                case "FrmFlowChartEditor":
                    activePage = ProductHelp.Keywords[HelpID.Form_FlowchartEditor];
                    break;
                case "FrmLadderDiagramEditor":
                    activePage = ProductHelp.Keywords[HelpID.Form_LadderDiagramEditor];
                    break;
                case "FrmDataItemEditor":
                    activePage = ProductHelp.Keywords[HelpID.Form_DataItemsEditor];
                    break;
                case "FrmMessageEditor":
                    activePage = ProductHelp.Keywords[HelpID.Form_MessageEditor];
                    break;
            }

            // The keyword is opened as a topic ID in ProductHelp.HelpFile, with this form as the
            // parent of the help window.
            Help.ShowHelp(this, ProductHelp.HelpFile, HelpNavigator.TopicId, activePage);
        }

        /// <summary>
        /// The currently loaded project
        /// </summary>
        internal IProject Project
        {
            get
            {
                return _Project;
            }
        }

        /// <summary>
        /// The open logic editors
        /// </summary>
        internal List<FrmLogicEditorBase> LogicEditorSessions
        {
            get
            {
                // The live list is returned, so a caller that adds or removes editors changes the
                // main window's tracking directly.
                return _LogicEditorSessions;
            }
        }

        /// <summary>
        /// Type of the most recently requested new chart
        /// </summary>
        internal ChartTypes LastNewChartType
        {
            get
            {
                // OnNewFlowChart and the first-chart prompt in CreateNewProject set this value;
                // CreateNewProject then uses it to choose the toolbar and the type of the first
                // chart.
                return _LastNewChartType;
            }
            set
            {
                _LastNewChartType = value;
            }
        }

        #region "projects"
        /// <summary>
        /// Opens a project file, optionally backing it up first or opening the backup instead
        /// </summary>
        internal bool OpenProject(string projectFile, string backupFile, bool openBackup)
        {
            // Monitoring is switched off before any editor is closed, so the IsMonitoring branch
            // in LogicEditorClosed is skipped while sessions are terminated below.
            IsMonitoring = false;
            string projectName = string.Empty;
            string projectPath = string.Empty;

            // The backup is made from the original projectFile before that path may be swapped for
            // the backup path below; a null or empty backupFile skips it.
            if (!string.IsNullOrEmpty(backupFile))
            {
                CreateProjectBackup(projectFile, backupFile);
            }

            // When the backup is opened, its path replaces projectFile for the rest of the method,
            // so the name, the folder and the MRU entry all come from the backup path.
            if (openBackup)
            {
                projectFile = backupFile;
                backupFile = string.Empty;
            }

            // The name and folder are cut from the last "." and the last directory separator in the
            // path. For example, on Windows "C:\p\Line1.nano" gives the name "Line1" and the path
            // "C:\p\". A path without a "." makes LastIndexOf return -1, and Substring then throws.
            projectName = projectFile.Substring(0, projectFile.LastIndexOf("."));
            projectName = projectName.Substring(projectName.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            projectPath = projectFile.Substring(0, projectFile.LastIndexOf(Path.DirectorySeparatorChar) + 1);

            // The auxiliary windows and every logic editor are closed before the old project is
            // disposed. Unlike CloseProject, this code does not reset these fields to null.
            if (_MonitorForm != null)
            {
                _MonitorForm.Close();
            }

            if (_ProjectInformation != null)
            {
                _ProjectInformation.Close();
            }

            if (_MessageEditor != null)
            {
                _MessageEditor.Close();
            }

            if (_DataItemEditor != null)
            {
                _DataItemEditor.Close();
            }

            TerminateAllLogicEditorSessions();

            if (_Project != null)
            {
                _Project.Dispose();
                _Project = null;
            }

            // The project is created in Existing mode and filled only by Load below, so the trace
            // logs its FilePath as it stands before loading.
            _Project = ProjectService.CreateProject(CreationMode.Existing);
            Tracer.AppTrace.TraceEvent(TraceEventType.Information, 100, string.Format("Opening Project {0}", _Project.FilePath));

            // The wait cursor is reset to the default on the failure return as well as at the end
            // of the success path.
            Cursor.Current = Cursors.WaitCursor;
            // The file to load is rebuilt with the application's project extension, except for a
            // backup, which is loaded from its own path.
            string fileToLoad = openBackup ? projectFile : projectPath + projectName + "." + App.ProjectFileExtention;
            _Project.Load(fileToLoad);

            bool loaded = true;
            // Errors collected by Load are shown as one formatted list, and they make the open
            // fail.
            if (_Project.HasErrors)
            {
                loaded = false;
                MessageBox.Show(_Project.ErrorList.ToFormattedList(), Nano_Resources.MsgBox_nanoNavigator, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Only a project that loaded cleanly is checked for the Obsolete flag. The cell is
            // unboxed straight to bool, so it must hold a boolean. An obsolete project opens only
            // if the user completes Reconfigure21To30Project.
            if (loaded && (bool)_Project.Configuration.BaseConfigRow["Obsolete"])
            {
                loaded = Reconfigure21To30Project(projectFile);
            }

            // Any failure disposes the half-loaded project and leaves _Project null. The previous
            // project is already gone, so after a false return no project is open.
            if (!loaded)
            {
                Cursor.Current = Cursors.Default;
                _Project.Dispose();
                _Project = null;
                return false;
            }

            // The product limits come from the loaded configuration; NewChart reads
            // MaxNumberFlowcharts later for its chart count check.
            App.Product.MaxNumberFlowcharts = _Project.Configuration.GetMaxNumberCharts();
            App.Product.MaxBlocksPerProject = _Project.Configuration.GetMaxNumberBlocks();

            AddMRUEntryToTop(projectFile);

            ErrorList orphanErrors = new ErrorList();
            _Project.RemoveOrphanPoints(orphanErrors);

            Tracer.TraceEventToAll(TraceEventType.Information, 1, string.Format("Project '{0}' opened.", _Project.FilePath));

            // The Prefix is set before each use of a Preferences object in this file, since the
            // item names that follow are read and written under it.
            App.PrefMgr[PrefType.User].Prefix = "User";
            App.PrefMgr[PrefType.User].UpdateDataElement("LastDirectory", projectPath);
            App.PrefMgr[PrefType.User].UpdateDataElement("LastProject", projectName);
            App.PrefMgr[PrefType.User].Save();

            // The project Preferences are rebuilt from the project's stored content on each open;
            // the null check only drops an earlier instance before the new one is assigned.
            if (App.PrefMgr[PrefType.Project] != null)
            {
                App.PrefMgr[PrefType.Project] = null;
            }
            App.PrefMgr[PrefType.Project] = new Preferences(App.PrefMgr, PrefType.Project.ToString());
            App.PrefMgr[PrefType.Project].Load(_Project.Preferences);
            // Both change flags are cleared after RemoveOrphanPoints and the preference load, so
            // whatever those steps flagged does not leave the freshly opened project marked as
            // edited.
            App.PrefMgr[PrefType.Project].ChangesMade = false;
            _Project.ChangesMade = ChangeTypes.None;

            SetWindowTitle();

            // The stored chart is reopened only if it still exists. "None" is the fallback when no
            // LastFlowChart is stored, and in that case, or when the chart is gone, the chart
            // explorer is shown instead.
            App.PrefMgr[PrefType.Project].Prefix = "Nano.Project";
            string lastChart = string.Empty;
            lastChart = App.PrefMgr[PrefType.Project].ItemEx("LastFlowChart", "None");
            if (lastChart != "None" && _Project.FlowChartExists(lastChart))
            {
                OpenChart(lastChart);
            }
            else
            {
                mnuViewChartExplorer_Click(this, new EventArgs());
            }

            Cursor.Current = Cursors.Default;
            SetUIDependencies(_Project);
            return true;
        }

        /// <summary>
        /// Lets the user reconfigure a project created with an older version before it is upgraded
        /// </summary>
        internal bool Reconfigure21To30Project(string projectFile)
        {
            // Cancel on this first prompt leaves result as Cancel, so the method returns false and
            // OpenProject abandons the open.
            DialogResult result = MessageBox.Show(Nano_Resources.Project_PreUpgradeReconfigure, Nano_Resources.MsgBox_PreUpgradeReconfigure, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            if (result == DialogResult.OK)
            {
                // The current ComSlot module config is kept so it can be restored. The slot is
                // replaced by a new ModuleConfig before the configurator is shown, so the user
                // sets it up from that new config.
                ModuleConfig previousConfig = _Project.Configuration.ModuleConfigList[ModuleTypes.ComSlot];
                _Project.Configuration.ModuleConfigList[ModuleTypes.ComSlot] = new ModuleConfig(ModuleTypes.ComSlot);

                result = ProjectUIService.ShowConfigurator(this, _Project, _nanoLC, true, null);
                // If the configurator is not confirmed, the old ComSlot config goes back, and the
                // false result makes OpenProject dispose the project.
                if (result != DialogResult.OK)
                {
                    _Project.Configuration.ModuleConfigList[ModuleTypes.ComSlot] = previousConfig;
                }
                else
                {
                    // The path returned by CreateProjectBackup is shown to the user in the message
                    // below.
                    string backupFile = CreateProjectBackup(projectFile);

                    // The filter searches the cross-reference table for entries at
                    // FirstSystemFlagIndex plus SysFlagOffset_Reserved1 with DI_Type 2. For
                    // example, a first system flag index of 100 and an offset of 5 give
                    // "DI_Index=105 And DI_Type=2".
                    int reservedFlagIndex = _Project.FirstSystemFlagIndex + DataItem.SysFlagOffset_Reserved1;
                    string filter = string.Format("DI_Index={0} And DI_Type={1}", reservedFlagIndex, 2);
                    Data.DataRow[] rows = _Project.XRef.Select(filter, string.Empty, Data.DataViewRowState.CurrentRows);

                    string warning = string.Empty;
                    // The extra warning is added only when at least one matching row exists;
                    // otherwise the second format argument of the message is an empty string.
                    if (rows != null && rows.Length > 0)
                    {
                        warning = Nano_Resources.Project_PostUpgradeReconfigureWarning;
                    }

                    string message = string.Format(Nano_Resources.Project_PostUpgradeReconfigure, backupFile, warning);
                    MessageBox.Show(message, Nano_Resources.MsgBox_PostUpgradeReconfigure, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            // True only when both the prompt and the configurator returned OK, since result holds
            // the outcome of the last dialog shown.
            return result == DialogResult.OK;
        }

        /// <summary>
        /// clean up everything before closing the project
        /// </summary>
        internal void CloseProject()
        {
            // Teardown runs in this order: paste buffer, chart menu entries, editors, the data
            // item and message windows, the project information window, the UI dependencies, and
            // last the project itself. The windows are therefore closed while the project they
            // show still exists.
            ProjectUIService.ClearPasteBuffer();

            //turn off checked state for sessions still open (yuk)
            this.mnuFileOpenFlowChart.DropDownItems.Clear();

            //end the flow chart sessions (removes the instances from the main list)  This should work.
            TerminateAllLogicEditorSessions();

            // kill all datasheets
            if (this._DataItemEditor != null)
            {
                this._DataItemEditor.Close();
                this._DataItemEditor = null;
            }

            if (_MessageEditor != null)
            {
                // The message editor is closed without saving, so pending message changes are
                // dropped; a caller that wants them kept must save first, as OnOpenMRUProject
                // does.
                _MessageEditor.CloseOption = CloseOptions.CloseNoSave;
                _MessageEditor.Close();
                _MessageEditor = null;
            }

            // kill project files tree
            if (this._ProjectInformation != null)
            {
                this._ProjectInformation.Close();
            }

            ClearDependencies();

            // After this _Project is null, which OpenProject and OnOpenMRUProject test before they
            // touch the previous project.
            if (this._Project != null)
            {
                _Project.Dispose();
                _Project = null;
            }
        }

        /// <summary>
        /// Kills all forms
        /// </summary>
        private void OnCloseAllWindows()
        {
            // Each editor with unsaved changes is activated and the user is asked Yes, No or
            // Cancel. Yes saves and closes it, and No closes it without saving. Cancel leaves that
            // editor open and moves on to the next one rather than stopping the whole close.
            if (_LogicEditorSessions.Count > 0)
            {
                int i = 0;
                do
                {
                    // The count taken before closing shows whether the session left the list. If
                    // it did, the next editor has moved into slot i, so i stays the same; if it
                    // did not, for example after Cancel, i advances. With three editors where the
                    // first one closes, the count drops from 3 to 2 and slot 0 is checked again.
                    int count = _LogicEditorSessions.Count;
                    if (_LogicEditorSessions[i].ChangesMade)
                    {
                        _LogicEditorSessions[i].Activate();
                        switch (MessageBox.Show(UIResources.ChangesMade, UIResources.MsgBox_ChangesMade + " (" + _LogicEditorSessions[i].Text + ")", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation))
                        {
                            case DialogResult.Cancel:
                                break;
                            case DialogResult.Yes:
                                _LogicEditorSessions[i].CloseOption = CloseOptions.CloseWithSave;
                                _LogicEditorSessions[i].Close();
                                break;
                            case DialogResult.No:
                                _LogicEditorSessions[i].CloseOption = CloseOptions.CloseNoSave;
                                _LogicEditorSessions[i].Close();
                                break;
                        }
                    }
                    else
                    {
                        _LogicEditorSessions[i].Close();
                    }

                    //Have to handle the weirdness of closing more than one window with one command
                    if (count == _LogicEditorSessions.Count)
                    {
                        i++;
                    }

                } while (i < _LogicEditorSessions.Count);
            }

            // If the data item editor still exists after Close, the close did not complete, so the
            // method stops here and the message editor is left alone.
            if (this._DataItemEditor != null)
            {
                this._DataItemEditor.Close();

                //Could have been removed by user if it was dynamically added and
                //'re-closed.  Check it again
                if (_DataItemEditor != null)
                {
                    return;
                }
            }

            // Only pending changes in the message editor trigger a prompt. Cancel stops the close,
            // while Yes and No close the editor with or without saving.
            if (_MessageEditor != null
                && _MessageEditor.HasPendingChange)
            {
                _MessageEditor.Activate();
                switch (MessageBox.Show(string.Format(UIResources.MesasgeEditor_ChangesMade, _MessageEditor.OpenMessageIndex),
                                        Nano_Resources.MsgBox_ChangesMade,
                                        MessageBoxButtons.YesNoCancel,
                                        MessageBoxIcon.Question))
                {
                    case DialogResult.Cancel:
                        return;
                    case DialogResult.Yes:
                        _MessageEditor.CloseOption = CloseOptions.CloseWithSave;
                        _MessageEditor.Close();
                        break;
                    case DialogResult.No:
                        _MessageEditor.CloseOption = CloseOptions.CloseNoSave;
                        _MessageEditor.Close();
                        break;
                }
            }
            else if (_MessageEditor != null)
            {
                _MessageEditor.Close();
            }
        }

        /// <summary>
        /// When a project is picked from the recently used projects list
        /// </summary>
        /// <param name="projectName">project to open</param>
        private void OnOpenMRUProject(string projectName)
        {
            // The loop stops at the first entry whose Text equals the path; that index is used
            // only to drop the entry when the file is missing.
            int index = 0;
            for (; index < _ProjectMRU.Count; index++)
            {
                if (_ProjectMRU[index].Text == projectName)
                {
                    break;
                }
            }

            // A missing file is reported and its MRU entry removed, and nothing else changes: the
            // current project stays open.
            if (!File.Exists(projectName))
            {
                MessageBox.Show(string.Format(Nano_Resources.Project_FileNotFoundError, projectName), Nano_Resources.MsgBox_nanoNavigator, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                _ProjectMRU.RemoveAt(index);
                return;
            }

            // The user is asked about unsaved work when either the project or the message editor
            // has changes; Cancel leaves everything as it was.
            if ((_Project != null && _Project.ChangesMade == ChangeTypes.Changes) ||
                 (_MessageEditor != null && _MessageEditor.HasPendingChange))
            {
                switch (MessageBox.Show(Nano_Resources.Project_ChangesMadeOnOpen, Nano_Resources.MsgBox_ChangesMade, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning))
                {
                    case System.Windows.Forms.DialogResult.Cancel:
                        return;
                    case System.Windows.Forms.DialogResult.Yes:
                        _CloseOption = CloseOptions.Unknown;
                        if (_MessageEditor != null
                            && _MessageEditor.HasPendingChange)
                        {
                            _MessageEditor.SaveOpenMessage();
                        }
                        // Every open logic editor is saved through FlowChartSave before the
                        // project itself is saved.
                        _LogicEditorSessions.ForEach(FlowChartSave);
                        // New or uploaded projects have no file yet, so they go through the
                        // Save Project menu path instead.
                        if (_Project.CreationMode == CreationMode.New || _Project.CreationMode == CreationMode.Uploaded)
                        {
                            mnuFileSaveProject_Click(null, null);
                            // If the save path did not turn the project into an Existing one, the
                            // switch is abandoned and the current project stays open.
                            if (_Project.CreationMode != CreationMode.Existing)
                            {
                                return;
                            }
                        }
                        else
                        {
                            _Project.Save();
                            // A failed save shows its errors and keeps the current project open.
                            if (_Project.HasErrors)
                            {
                                MessageBox.Show(_Project.ErrorList.ToFormattedList(), Nano_Resources.MsgBox_nanoNavigator, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }
                        break;
                    case System.Windows.Forms.DialogResult.No:
                        // No skips all saving and goes straight on to closing the project.
                        break;
                }
            }
            // The current project is closed through the command service before the new one is
            // opened; if opening fails, the first MRU entry is removed.
            this.CommandService.Execute(new CloseProjectCommand(this, new CloseProjectParameter()));
            if (!OnExecuteProjectOpenCommand(projectName))
            {
                _ProjectMRU.RemoveAt(0);
            }
        }
        #endregion

        #region "flow charts"
        /// <summary>
        /// adds a new tile to the tab pages.
        /// </summary>
        private void OnNewFlowChart()
        {
            // The type is stored before the command runs, so LastNewChartType already reads
            // Flowchart while the command is handled.
            _LastNewChartType = ChartTypes.Flowchart;
            var parameter = new NewChartParameter(ChartTypes.Flowchart);
            var command = new NewChartCommand(this, parameter);

            this.CommandService.Execute(command);
        }

        /// <summary>
        /// Responds to the 'Open' button event.
        /// </summary>
        internal FrmLogicEditorBase OpenChart(string name)
        {
            //make sure it doesn't exist already, and if so, bring to front
            foreach (FrmLogicEditorBase frm in _LogicEditorSessions)
            {
                // Charts are matched by name. An editor that already shows this chart is restored
                // if minimized, brought to the front and returned, so no second editor is opened.
                if (frm.FlowChart.Name == name)
                {
                    if (frm.WindowState == FormWindowState.Minimized)
                    {
                        frm.WindowState = FormWindowState.Normal;
                    }
                    frm.BringToFront();
                    // Mono activates an MDI child only through Activate, not BringToFront.
                    frm.Activate();
                    return frm;
                }
            }

            // The project's chart list is searched by the same name; a name that is not in the
            // project leaves chart null.
            FlowChart chart = null;
            foreach (FlowChart flwChart in _Project.FlowCharts)
            {
                if (flwChart.Name == name)
                {
                    chart = flwChart;
                    break;
                }
            }

            // An unknown name clears LastFlowChart and writes the preferences back into the
            // project, so OpenProject will not try that chart again; the caller gets null.
            if (chart == null)
            {
                App.PrefMgr[PrefType.Project].Prefix = "Nano.Project";
                App.PrefMgr[PrefType.Project].UpdateDataElementEx("LastFlowChart", string.Empty);
                _Project.Preferences = App.PrefMgr[PrefType.Project].GetPreferencesContent();
                return null;
            }

            // A found chart becomes the stored LastFlowChart, and the preferences content is
            // copied into _Project.Preferences so it is saved with the project.
            App.PrefMgr[PrefType.Project].Prefix = "Nano.Project";
            App.PrefMgr[PrefType.Project].UpdateDataElementEx("LastFlowChart", name);
            _Project.Preferences = App.PrefMgr[PrefType.Project].GetPreferencesContent();

            // The editor class and the active block toolbar follow the chart type: flowcharts use
            // the flowchart block strip, and ladder charts use tsLadder.
            switch (chart.Type)
            {
                case ChartTypes.Flowchart:
                    _LogicEditorSessions.Add(ProjectUIService.CreateFlowChartEditor(this));
                    _BlockToolStrip = _FlowchartBlockToolStrip;
                    break;
                case ChartTypes.LadderChart:
                    _LogicEditorSessions.Add(ProjectUIService.CreateLadderDiagramEditor(this));
                    _BlockToolStrip = tsLadder;
                    break;
            }

            // The new editor is taken from the end of the list, where the switch above has just
            // appended it.
            FrmLogicEditorBase frmFlowChart = _LogicEditorSessions[_LogicEditorSessions.Count - 1];
            frmFlowChart.WindowState = PreferredInitialState;
            // MdiParent, Project and FlowChart are all set before Show and Open, so the editor is
            // already an MDI child holding its chart when it opens; Open receives the shared
            // _Errors list.
            frmFlowChart.MdiParent = this;
            frmFlowChart.Project = _Project;
            frmFlowChart.FlowChart = chart;
            frmFlowChart.Text = chart.Name;
            frmFlowChart.Show();
            frmFlowChart.Open(_Errors, false);

            //should be done this way, else repeated openin causes graysed out tabs
            frmFlowChart.BringToFront();

            // The menu check state is refreshed once the new session is in the list.
            FlowChartMenuCheckStateUpdate();

            return frmFlowChart;
        }

        /// <summary>
        /// Open a flow chart editor and go to the selected block
        /// </summary>
        /// <param name="block">block selected</param>
        internal void OpenFlowChartAtBlockSelected(BlockBase block)
        {
            // OpenChart either reuses or opens the editor for the block's chart. Null means the
            // chart is not in the project, and nothing more is done.
            FrmLogicEditorBase frm = OpenChart(block.FlowChart.Name);
            if (frm != null)
            {
                // The editor is cast to its concrete class by chart type so it can scroll the
                // block's address to the top cell before the block is selected.
                if (frm.FlowChart.Type == ChartTypes.LadderChart)
                {
                    ((FrmLadderDiagramEditor)frm).LadderChartContainer.SetTopCell(block.Address);
                }
                else
                {
                    ((FrmFlowChartEditor)frm).FlowChartContainer.SetTopCell(block.Address);
                }
                frm.Select_Block(block.Address);
            }
        }

        /// <summary>
        /// Called AFTER a flow chart file is deleted
        /// </summary>
        internal void OnFlowChartDeleted(FlowChart DeadFlowChart)
        {
            // Editors are matched by reference to the deleted chart and closed without saving. The
            // break stops after the first match, so the foreach does not go on over a list that
            // the close may have changed.
            foreach (FrmLogicEditorBase frm in LogicEditorSessions)
            {
                if (frm.FlowChart == DeadFlowChart)
                {
                    frm.CloseOption = CloseOptions.CloseNoSave;
                    frm.Close();
                    break;
                }
            }
        }

        /// <summary>
        /// Causes various forms to ask their respective parents to remove them from their lists.
        /// </summary>
        internal void LogicEditorClosed(FrmLogicEditorBase sessionInstance)
        {
            // The session is looked up by reference; ChartToRemove stays null if the editor is not
            // tracked.
            FrmLogicEditorBase ChartToRemove = null;

            // first, find this instance
            foreach (FrmLogicEditorBase editor in _LogicEditorSessions)
            {
                if (editor == sessionInstance)
                {
                    ChartToRemove = editor;
                    break;
                }
            }
            // While monitoring, closing an editor drops both tracing session references and
            // removes its chart from the controller by execution order; if the controller refuses,
            // debugging is stopped.
            if (IsMonitoring)
            {
                _CurrentEasyTracSession = null;
                _PreviousEasyTracSession = null;

                //if the flowchart could not be removed
                if (_nanoLC.RemoveEasyTracFlowchart(ChartToRemove.FlowChart.ExecutionOrder) == false)
                {
                    StopDebugging(true);
                }

                // A count of one means the closing editor is the last one, because it stays in the
                // list until the Remove below; in that case the monitor grids are cleared.
                if (_LogicEditorSessions.Count == 1)
                {
                    //this is the last one
                    if (_MonitorForm != null)
                    {
                        _MonitorForm.ClearGrids();
                    }
                }
            }
            // Remove comes last so that the monitoring checks above still see the closing editor
            // in the list.
            _LogicEditorSessions.Remove(ChartToRemove);

        }

        /// <summary>
        /// Force-closes all non-Design Data Sheets (flow charts, message editor)
        /// </summary>
        private void TerminateAllLogicEditorSessions()
        {
            // Every editor is closed without saving, so any unsaved changes are lost. The foreach
            // only takes the first editor, and the while loop repeats until closing has emptied
            // the list; a null list skips the loop.
            while (_LogicEditorSessions != null && _LogicEditorSessions.Count > 0)
            {
                foreach (FrmLogicEditorBase frm in _LogicEditorSessions)
                {
                    frm.CloseOption = CloseOptions.CloseNoSave;
                    frm.Close();

                    //FrmLogicEditorBase are being removed from the list as they're closed,
                    //so it needs to grab only one at a time through the list.

                    break;
                }
            }
            if (_LogicEditorSessions != null)
            {
                _LogicEditorSessions.Clear();
            }
        }

        /// <summary>
        /// Legacy method
        /// </summary>
        internal void SaveActiveChart()
        {
            ((FrmLogicEditorBase)ActiveMdiChild).Save();
        }
        #endregion

        #region "handle ladder logic requests"
        /// <summary>
        /// Creates a new project
        /// </summary>
        internal bool CreateNewProject(string xmlConfig)
        {
            // If New fails, the project is disposed, _Project is left null and false is returned.
            _Project = ProjectService.CreateProject(CreationMode.New);
            if (_Project.New() == false)
            {
                _Project.Dispose();
                _Project = null;
                return false;
            }

            //important
            _Project.CreatedBy = App.UserName;
            _Project.EditedBy = App.UserName;
            // The new project's preferences start from the default project preferences file under
            // App.PreferencesPath, and a fresh project Preferences object is then built from that
            // content.
            _Project.Preferences = App.PrefMgr[PrefType.User].GetPreferencesContent(App.PreferencesPath, App.DefaultProjectPreferencesFile);

            if (App.PrefMgr[PrefType.Project] != null)
            {
                App.PrefMgr[PrefType.Project] = null;
            }
            App.PrefMgr[PrefType.Project] = new Preferences(App.PrefMgr, PrefType.Project.ToString());
            App.PrefMgr[PrefType.Project].Load(_Project.Preferences);
            _Project.Name = UIResources.Project_NoProjectName;
            _Project.Description = string.Empty;

            DialogResult result;
            // With no config string, the user goes through the configurator and picks the first
            // chart type. With any non-empty string both dialogs are skipped, and the earlier
            // LastNewChartType decides the first chart.
            if (xmlConfig == null || xmlConfig == string.Empty)
            {
                result = ProjectUIService.ShowConfigurator(this, _Project, _nanoLC, true, null);
                // Only Cancel aborts; any other configurator result continues.
                if (result == DialogResult.Cancel)
                {
                    _Project.Dispose();
                    _Project = null;
                    return false;
                }

                using (DlgChartTypePrompt chartTypePrompt = new DlgChartTypePrompt())
                {
                    chartTypePrompt.Text = Nano_Resources.DlgFirstChartTypePrompt;
                    chartTypePrompt.ShowDialog();
                    // Whatever the dialog result, the prompt's ChartType is taken. A None type
                    // makes NewChart return without creating a chart.
                    LastNewChartType = chartTypePrompt.ChartType;
                }
            }
            // The limits are set from the configuration before NewChart runs, since NewChart
            // checks the chart count against MaxNumberFlowcharts.
            App.Product.MaxNumberFlowcharts = _Project.Configuration.GetMaxNumberCharts();
            App.Product.MaxBlocksPerProject = _Project.Configuration.GetMaxNumberBlocks();

            // Any type other than Flowchart, None included, selects the ladder strip.
            if (_LastNewChartType == ChartTypes.Flowchart)
            {
                _BlockToolStrip = _FlowchartBlockToolStrip;
            }
            else
            {
                _BlockToolStrip = tsLadder;
            }

            // With None, NewChart adds no chart and the new project opens without one; true is
            // returned either way.
            NewChart(_LastNewChartType);

            SetUIDependencies(_Project);
            SetWindowTitle();
            return true;
        }

        /// <summary>
        /// Creates the new chart instance which will processed to open 
        /// a new flow chart editor.
        /// </summary>
        /// <param name="chartType">Type of new chart</param>
        internal bool NewChart(ChartTypes chartType)
        {
            // None counts as success and creates nothing.
            if (chartType == ChartTypes.None)
            {
                return true;
            }

            // If the active MDI child is a logic editor, it leaves any drawing mode before another
            // editor opens.
            FrmLogicEditorBase frm = this.ActiveMdiChild as FrmLogicEditorBase;
            if (frm != null)
            {
                frm.ResetDrawMode();
            }

            // The count is checked before any chart is added. With MaxNumberFlowcharts at 8 and 8
            // charts already present, 8 >= 8 refuses the ninth chart and returns false.
            if (_Project.FlowChartCount >= App.Product.MaxNumberFlowcharts)
            {
                MessageBox.Show(string.Format(UIResources.Error_FlowChartCountExceeded, App.Product.MaxNumberFlowcharts),
                                Nano_Resources.MsgBox_nanoNavigator,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Stop);
                return false;
            }

            // The project supplies the default name for this chart type, and the chart is added to
            // the project's list under that name.
            string NewName = _Project.GetDefaultChartName(chartType);
            _Project.AddFlowChart(NewName, chartType, false);

            //add its editor
            FlowChart genericChart;

            // The new chart is read from the end of FlowCharts, so this relies on AddFlowChart
            // appending it.
            genericChart = _Project.FlowCharts[_Project.FlowCharts.Count - 1];

            switch (chartType)
            {
                // A None chart adds no editor, so the session read below would be the last
                // one that already existed.
                case ChartTypes.None:
                    break;
                case ChartTypes.Flowchart:
                    _LogicEditorSessions.Add(ProjectUIService.CreateFlowChartEditor(this));
                    break;
                case ChartTypes.LadderChart:
                    _LogicEditorSessions.Add(ProjectUIService.CreateLadderDiagramEditor(this));
                    break;
            }
            // The session just appended by the switch is taken from the end of the list.
            FrmLogicEditorBase session = _LogicEditorSessions[_LogicEditorSessions.Count - 1];

            // set the new form to have the same window state as the parent form 
            session.WindowState = PreferredInitialState;
            // The parent, project and chart are assigned before Show, and New then runs on the
            // editor once it is visible.
            session.MdiParent = this;
            session.Project = _Project;
            session.FlowChart = genericChart;

            session.Show();
            session.New();
            return true;
        }

        #endregion

    }
}
