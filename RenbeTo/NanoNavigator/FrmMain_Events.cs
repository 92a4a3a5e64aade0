using System;
using System.Collections.Generic;
using System.Windows.Forms;

using NanoBaseComm;
using NanoBaseComm.UI;
using Utilities;
using NanoProject;
using NanoProject.UI;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.Resources;
using RenbeTo.NanoNavigator.Resources;

namespace RenbeTo.NanoNavigator
{
   public sealed partial class FrmMain
   {
      private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
      {
         // On shutdown, Task Manager close or after an unhandled exception, the method returns
         // without any save, disconnect or prompt.
         if (e.CloseReason == CloseReason.TaskManagerClosing || e.CloseReason == CloseReason.WindowsShutDown || HasUnhandledExceptionOccured)
         {
            return; // not saving the opened nanoProject
         }
         if (_ProjectInformation != null)
         {
            this.ProjectInformationClosed();
            _ProjectInformation = null;
         }
         // Monitoring is stopped and the device disconnected before the save prompt, so saving
         // never runs while online.
         if (IsMonitoring)
         {
            StopDebugging(false); // no reload at this point
         }
         if (BaseCommService.IsOnline)
         {
            DisconnectFromNanoLC("FrmMain.FrmMain_FormClosing");
         }
         if (_MonitorForm != null)
         {
            _MonitorForm.Close();
         }

         //check for close option from file bar
         if (_CloseOption == CloseOptions.Canceled)
         {
            _CloseOption = CloseOptions.Unknown;    //reset close option for next time
            e.Cancel = true;
            return;
         }
         else if (_CloseOption == CloseOptions.Unknown && !_NoSaveClose)
         {
            //check for changes in the project
            if (((_Project != null) && (_Project.ChangesMade == NanoProject.ChangeTypes.Changes)) ||
                ((_MessageEditor != null) && _MessageEditor.HasPendingChange))
            {
               // The prompt sets _CloseOption, which the switch below acts on.
               ShowSaveProjectPrompt();
            }
         }

         switch (_CloseOption)
         {
            case CloseOptions.SaveAll:
               if (_DataItemEditor != null)
               {
                  // A cell edit that fails to commit keeps the window open and resets the option
                  // so the next close asks again.
                  if (!_DataItemEditor.SaveCurrentEditCell())
                  {
                     _CloseOption = CloseOptions.Unknown;
                     e.Cancel = true;
                     return;
                  }
               }
               if ((_MessageEditor != null) && _MessageEditor.HasPendingChange)
               {
                  _MessageEditor.SaveOpenMessage();
               }
               if (_Project != null)
               {
                  // Projects with no file yet (new or uploaded) go through the menu save handler instead of
                  // Save().
                  if (_Project.CreationMode == CreationMode.New || _Project.CreationMode == CreationMode.Uploaded)
                  {
                     mnuFileSaveProject_Click(null, null);
                     if (_Project.CreationMode != CreationMode.Existing)
                     {
                        // The save dialog was cancelled: the window stays open with the changes.
                        _CloseOption = CloseOptions.Unknown;
                        e.Cancel = true;
                        return;
                     }
                  }
                  else
                  {
                     _Project.Save();
                     if (_Project.HasErrors)
                     {
                        MessageBox.Show(_Project.ErrorList.ToFormattedList(), Nano_Resources.MsgBox_nanoNavigator, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        _CloseOption = CloseOptions.Unknown;    //reset close option for next time
                        // A save error keeps the window open so no changes are lost.
                        e.Cancel = true;
                     }
                  }
               }
               break;

            case CloseOptions.Canceled:
               _CloseOption = CloseOptions.Unknown;    //reset close option for next time
               e.Cancel = true;                     //cancel the closing
               return;                              //bail out
         }

         // Preference-only changes are saved without a prompt unless no-save close is set; errors are
         // only shown and do not stop the close.
         if (_Project != null)
         {
            if (_Project.ChangesMade == NanoProject.ChangeTypes.PreferencesOnly)
            {
               if (_NoSaveClose == false)
               {
                  _Project.Save();
                  if (_Project.HasErrors)
                  {
                     MessageBox.Show(_Project.ErrorList.ToFormattedList(), Nano_Resources.MsgBox_nanoNavigator, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                  }
               }
            }
         }
      }

      private void FrmMain_FormClosed(object sender, FormClosedEventArgs e)
      {
         // The flag is set first so the ResizeEnd handling stops repainting editors during
         // teardown.
         _IsShuttingDown = true;
         UnhookChartEvents();

         // save the last window size
         App.PrefMgr[PrefType.User].Prefix = "User";

         // The bounds of a minimized window are not meaningful, so the last normal bounds are
         // kept.
         if (WindowState != FormWindowState.Minimized)
         {
            App.PrefMgr[PrefType.User].UpdateDataElement("Top", Convert.ToString(this.Top));
            App.PrefMgr[PrefType.User].UpdateDataElement("Left", Convert.ToString(this.Left));
            App.PrefMgr[PrefType.User].UpdateDataElement("Height", Convert.ToString(this.Height));
            App.PrefMgr[PrefType.User].UpdateDataElement("Width", Convert.ToString(this.Width));
         }

         switch (WindowState)
         {
            case FormWindowState.Normal:
            case FormWindowState.Minimized:
               // A minimized window is stored as normal (0), so the next start is never minimized.
               App.PrefMgr[PrefType.User].UpdateDataElement("WindowState", "0");
               break;

            case FormWindowState.Maximized:
               App.PrefMgr[PrefType.User].UpdateDataElement("WindowState", "1");
               break;
         }

         // save last state of magnifier
         if (_BlockMagnifierForm != null)
         {
            App.PrefMgr[PrefType.User].UpdateDataElement("LastMagnifierState", Convert.ToString(_BlockMagnifierForm.MagnifierEnabled));
         }

         // Save most recently used list
         SaveMRU();

         // dispose the messageEditor and DataItemEditors (works around .NET bug)
         if (_DataItemEditor != null)
         {
            _DataItemEditor.Dispose();
         }
         if (_MessageEditor != null)
         {
            _MessageEditor.Dispose();
         }
         if (_MonitorForm != null)
         {
            _MonitorForm.Dispose();
         }

         // Save the used preferences for next time
         App.PrefMgr[PrefType.User].Save();

         // VarNNav42166 - output closing tracer message
         Tracer.TraceShutDown();
      }

      private void FrmMain_Resize(object sender, EventArgs e)
      {
         //hide the block magnifier
         if (_BlockMagnifierForm != null)
         {
            // The magnifier is hidden while the window moves or resizes; ResizeEnd puts it back in
            // position.
            _BlockMagnifierForm.Visible = false;
         }
      }

      private void FrmMain_Move(object sender, EventArgs e)
      {
         // hide the block magnifier
         if (_BlockMagnifierForm != null)
         {
            _BlockMagnifierForm.Visible = false;
         }
      }

      private void FrmMain_ResizeEnd(object sender, EventArgs e)
      {
         // SA 65392 - only flowchart window that is activated or opened goes through this code
         // other windows are left untouched hence not to hit the debugger booboo bug :)
         if (_LogicEditorSessions != null && !_IsShuttingDown)
         {
            // Every open logic editor is repainted, but not once shutdown has started.
            _LogicEditorSessions.ForEach(x => FlowChartRepaint(x));
         }

         // VarNNav42124
         // reposition the block magnifier to the upper right corner of the window
         if (_BlockMagnifierForm != null)
         {
            _BlockMagnifierForm.Visible = false;
            // Relocate is given the new screen position of the MDI client's top right corner; the
            // magnifier stays hidden until shown again.
            _BlockMagnifierForm.Relocate(GetUpperRightCornerOfMdiClient());
         }
      }

      private void FrmMain_SizeChanged(object sender, EventArgs e)
      {
         // SizeChanged also covers maximize and restore, which raise no ResizeEnd.
         FrmMain_ResizeEnd(this, new EventArgs());
      }

      private void FrmMain_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
      {
         if (Control.IsKeyLocked(Keys.CapsLock))
         {
            StatusBar.Items["CapsLockStatus"].Text = Nano_Resources.Status_CapsLock;
         }
         else
         {
            StatusBar.Items["CapsLockStatus"].Text = string.Empty;
         }
         if (Control.IsKeyLocked(Keys.NumLock))
         {
            StatusBar.Items["NumLockStatus"].Text = Nano_Resources.Status_NumLock;
         }
         else
         {
            StatusBar.Items["NumLockStatus"].Text = string.Empty;
         }
      }

      private void FrmMain_KeyDown(object sender, KeyEventArgs e)
      {
         // Ctrl+Alt+M clears the MRU list whether Shift is held or not; Ctrl+Alt+F11 without Shift
         // opens the playback window once.
         if (e.Control && e.Alt && e.KeyCode == Keys.M)
         {
            mnuFileMRUClear(this, null);
         }
         else if (e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.F11)
         {
            if (_FrmPlayback == null)
            {
               _FrmPlayback = new FrmPlayback();
               _FrmPlayback.Setup(this);
               _FrmPlayback.Show();
            }
            e.Handled = true;
         }
      }

      /// <summary>Toggle on/off the view buttons.</summary>
      /// <param name="activeMdiChild">This is the MDI child window that's active.</param>
      private void ToggleViewButton(Form activeMdiChild)
      {
         // Initially, no menu items and buttons are selected.
         mnuViewMessages.Checked = false;
         mnuViewDataItems.Checked = false;
         tsbtnMessageEditor.Checked = false;
         tsbtnDataItemEditor.Checked = false;

         // If a MDI window is non-null, toggle on the correct menu items and buttons.
         if (activeMdiChild != null)
         {
            if (activeMdiChild == _MessageEditor)
            {
               mnuViewMessages.Checked = true;
               tsbtnMessageEditor.Checked = true;
            }
            else if (activeMdiChild == _DataItemEditor)
            {
               mnuViewDataItems.Checked = true;
               tsbtnDataItemEditor.Checked = true;
            }
         }
      }

      private void FrmMain_MdiChildActivate(object sender, EventArgs e)
      {
         FrmLogicEditorBase frmLogicEditor = ActiveMdiChild as FrmLogicEditorBase;
         if (frmLogicEditor != null)
         {
            // Offline, the block toolbar is always shown and enabled; online, it is disabled and
            // follows the auto-hide setting.
            if (!BaseCommService.IsOnline)
            {
               //initialize block toolbar
               if (frmLogicEditor is FrmFlowChartEditor)
               {
                  _FlowchartBlockToolStrip.Visible = true;
                  tsLadder.Visible = false;
                  _BlockToolStrip = _FlowchartBlockToolStrip;
                  _BlockToolStrip.Enabled = true;
               }
               else if (frmLogicEditor is FrmLadderDiagramEditor)
               {
                  _FlowchartBlockToolStrip.Visible = false;
                  tsLadder.Visible = true;
                  _BlockToolStrip = tsLadder;
                  _BlockToolStrip.Enabled = true;
               }
               // initialize toolbar
               tscboZoom.Enabled = true;
               mnuEdit.Enabled = true;
               _CurrentEasyTracSession = frmLogicEditor;
               // Offline, the active editor becomes the current session right away, with no lock.
               DebugFlowChart(_CurrentEasyTracSession.FlowChart);
               frmLogicEditor.SetLogicEditorState();
            }
            else //ONLINE
            {
               //initialize block toolbar
               if (frmLogicEditor is FrmFlowChartEditor)
               {
                  _FlowchartBlockToolStrip.Visible = !mnuAutoHideBlockToolbar.Checked;
                  tsLadder.Visible = false;
                  _BlockToolStrip = _FlowchartBlockToolStrip;
                  _BlockToolStrip.Enabled = false;
               }
               else if (frmLogicEditor is FrmLadderDiagramEditor)
               {
                  _FlowchartBlockToolStrip.Visible = false;
                  tsLadder.Visible = !mnuAutoHideBlockToolbar.Checked;
                  _BlockToolStrip = tsLadder;
                  _BlockToolStrip.Enabled = false;
               }
               // initialize toolbar - Vars 22140 - use the configuration setting when showing the logic editor
               tscboZoom.Enabled = true;
               mnuEdit.Enabled = true;
               if (IsMonitoring)
               {
                  // so we don't hit the debugger booboo bug, we use a lock on this code
                  // we make the decision to update the _CurrentEasyTracSession once
                  // we grab the lock
                  // first lets remember the last session window that was drawing so
                  // we can clear it after grabbing the lock
                  FrmLogicEditorBase lastSession = _CurrentEasyTracSession;
                  // Only the session swap is locked, because the monitoring code reads
                  // _CurrentEasyTracSession under the same lock.
                  lock (_EasyTracLock)
                  {
                     // The direct cast throws if a non-logic-editor child became active in
                     // between; ActiveMdiChild is read again here rather than using
                     // frmLogicEditor.
                     _CurrentEasyTracSession = (FrmLogicEditorBase)ActiveMdiChild;
                  }
                  // now clear the last session window if it exists
                  if (lastSession != null)
                  {
                     lastSession.Invalidate(RedrawModes.All);// VARNANO18997 - Refresh the last session
                  }
               }
               else
               {
                  _CurrentEasyTracSession = (FrmLogicEditorBase)ActiveMdiChild;
               }
               // SA 50899 - added this to update grids for activated editor during debug
               if (_CurrentEasyTracSession == null)
               {
                  // effectively turns current debugging diagram off.
                  DebugFlowChart(null);
               }
               else
               {
                  DebugFlowChart(_CurrentEasyTracSession.FlowChart);
                  // SA 63592 - to focus the window while debugging without losing debug focus (Activate
                  // would raise this event again under Mono, without end).
                  _CurrentEasyTracSession.Focus();
               }
            }
         }
         else
         {
            // VarNNav41711 - if no defining window and auto hide is on, we hide the toolstrip.
            if (mnuAutoHideBlockToolbar.Checked)
            {
               _FlowchartBlockToolStrip.Visible = false;
               tsLadder.Visible = false;
            }
            tscboZoom.Enabled = false;
            mnuEdit.Enabled = false;
            _CurrentEasyTracSession = null;
            // effectively turns current debugging diagram off.
            DebugFlowChart(null);
         }
         // VarNNav41859
         if (this._LogicEditorSessions.Count == 0 && this._MessageEditor == null && this._DataItemEditor == null)
         {
            mnuWindow.Enabled = false;
         }
         else
         {
            mnuWindow.Enabled = true;
         }
         // Toggle on/off the view buttons
         ToggleViewButton(this.ActiveMdiChild);
      }

      private void OnShowProjectProperties()
      {
         // reset any editor drawing
         FrmLogicEditorBase frmLogicEditor = ActiveMdiChild as FrmLogicEditorBase;
         if (frmLogicEditor != null)
         {
            frmLogicEditor.ResetDrawMode();
         }

         ProjectUIService.ShowProjectPropertiesDialog(this, _Project);
      }

      private void OnShowConnectionSettings()
      {
         // reset any editor drawing
         FrmLogicEditorBase frmLogicEditor = ActiveMdiChild as FrmLogicEditorBase;
         if (frmLogicEditor != null)
         {
            frmLogicEditor.ResetDrawMode();
         }

         //VarNNav42462.  You MUST use the IBaseCommUIService to Show the Connection Settings!
         IBaseCommUIService baseCommService = ServiceInjector.GetService<IBaseCommUIService>();
         //--- VarNNav42462 - redirect to the BaseCommUI to Show the Connection settings dlg.
         //---  This prevents us from ever launching two dialogs of the same kind when we are
         //---  in Connection Manager mode.
         baseCommService.ShowConnectionSettingsDialog(this);
      }

      private void OnShowProjectPreferences()
      {
         // reset any editor drawing
         FrmLogicEditorBase frmLogicEditor = ActiveMdiChild as FrmLogicEditorBase;
         if (frmLogicEditor != null)
         {
            frmLogicEditor.ResetDrawMode();
         }

         using (DlgPreferences pref = new DlgPreferences())
         {
            pref.Owner = this;
            pref.Setup(_Project, this);
            ShowModalDialog(pref);
            // Only OK applies the changes; calling FrmMain_MdiChildActivate again rebuilds the
            // toolbar visibility under the new auto-hide setting.
            if (pref.Result == DialogResult.OK)
            {
               // refresh the tooldtip
               SetToolbarPreferences();
               FrmMain_MdiChildActivate(this, new EventArgs());
               // apply the new preferences to every open logic editor and repaint it
               Action<FrmLogicEditorBase> setPreferencesAndRepaint = delegate(FrmLogicEditorBase logicEditor)
               {
                  logicEditor.SetPreferences();
                  logicEditor.Repaint();
               };
               _LogicEditorSessions.ForEach(setPreferencesAndRepaint);
               if (this._MessageEditor != null)
               {
                  this._MessageEditor.SetPreferences();
                  this._MessageEditor.FrmMessageEditor_Resize(this, new EventArgs());
               }
               if (this._DataItemEditor != null)
               {
                  this._DataItemEditor.SetPreferences();
               }
               if (this._MonitorForm != null)
               {
                  this._MonitorForm.SetPreferences();
               }
            }
         }
      }

      private void OnExit()
      {
         Close();
      }

      private void SetWindowTitle()
      {
         // _Project must not be null here; an unsaved project shows its name instead of a path.
         string PathAndFilename = _Project.FileName;
         if (String.IsNullOrEmpty(PathAndFilename))
         {
            this.Text = string.Format(Nano_Resources.Main_Title, _Project.Name);
         }
         else
         {
            this.Text = string.Format(Nano_Resources.Main_Title, PathAndFilename);
         }
      }

      private void LoadMRU()
      {
         // Holds at most 10 entries, stored as keys F0 to F9; empty slots are skipped, so gaps in
         // the stored keys close up.
         _ProjectMRU = new List<ToolStripMenuItem>();  //always create a new MRU list
         App.PrefMgr[PrefType.User].Prefix = "User.MRU";
         for (int i = 0; i < 10; i++)
         {
            string projectToOpen = App.PrefMgr[PrefType.User].Item("F" + i.ToString());
            if (projectToOpen != string.Empty)
            {
               ToolStripMenuItem tsItem = new ToolStripMenuItem();
               tsItem.Text = projectToOpen;
               tsItem.Click += new EventHandler(mnuMRUItem_Click);
               _ProjectMRU.Add(tsItem);
            }
         }
      }


      private void SaveMRU()
      {
         App.PrefMgr[PrefType.User].Prefix = "User.MRU";
         // All 10 slots are written, and unused ones are set to empty, so no stale entries from a
         // longer list stay behind.
         for (int i = 0; i < 10; i++)
         {
            if (i < _ProjectMRU.Count)
            {
               App.PrefMgr[PrefType.User].UpdateDataElement("F" + i.ToString(), _ProjectMRU[i].Text);
            }
            else
            {
               App.PrefMgr[PrefType.User].UpdateDataElement("F" + i.ToString(), string.Empty);
            }
         }
      }

      private void MoveMRUEntryToTop(int index)
      {
         ToolStripMenuItem itemToMove = _ProjectMRU[index];
         _ProjectMRU.RemoveAt(index);
         _ProjectMRU.Insert(0, itemToMove);
      }

      /// <summary>
      /// The path match is exact and case-sensitive, so paths that differ only in case make
      /// separate entries; the list is trimmed to 10 by dropping the oldest.
      /// </summary>
      private void AddMRUEntryToTop(string mruFilePath)
      {
         // if this one is already in the list, then just move it to the top
         for (int i = 0; i < _ProjectMRU.Count; i++)
         {
            if (_ProjectMRU[i].Text == mruFilePath)
            {
               MoveMRUEntryToTop(i);
               return;
            }
         }
         // create a new item and put it at the top of the list
         ToolStripMenuItem tsItem = new ToolStripMenuItem(mruFilePath);
         tsItem.Click += new EventHandler(this.mnuMRUItem_Click);
         _ProjectMRU.Insert(0, tsItem);

         // if we are over the maximum (10) then remove the last one
         if (_ProjectMRU.Count > 10)
         {
            _ProjectMRU.RemoveAt(_ProjectMRU.Count - 1);
         }
      }

      private void OnClearMRU()
      {
         _ProjectMRU.Clear();
      }

      /// <summary>
      /// items is a flag set; each flag present sets its button to enableState, and buttons not
      /// named keep their current state.
      /// </summary>
      void EditItemEnable(bool enableState, EditMenuItems items)
      {
         if ((items & EditMenuItems.Cut) == EditMenuItems.Cut)
         {
            tsbtnCut.Enabled = enableState;
         }
         if ((items & EditMenuItems.Copy) == EditMenuItems.Copy)
         {
            tsbtnCopy.Enabled = enableState;
         }
         if ((items & EditMenuItems.Paste) == EditMenuItems.Paste)
         {
            tsbtnPaste.Enabled = enableState;
         }
         if ((items & EditMenuItems.UnDo) == EditMenuItems.UnDo)
         {
            tsbtnUnDo.Enabled = enableState;
         }
         if ((items & EditMenuItems.ReDo) == EditMenuItems.ReDo)
         {
            tsbtnReDo.Enabled = enableState;
         }
      }

      void OnOpenChartExplorer()
      {
         //reset any editors drawing
         FrmLogicEditorBase frmLogicEditor = ActiveMdiChild as FrmLogicEditorBase;
         if (frmLogicEditor != null)
         {
            frmLogicEditor.ResetDrawMode();
         }

         this.Cell = string.Empty;
         this.Cursor = Cursors.WaitCursor;

         // The Chart Explorer calls this if debugging stops while it is open; it stops debugging
         // and reloads the project.
         DebugStoppedInChartExplorer debugStoppedCallback =
            new DebugStoppedInChartExplorer(
                delegate()
                {
                   StopDebugging(true); // reload project
                }
            );

         // VarNNav42126
         string chartSelectedForOpening = string.Empty;
         // Task# 53231 - added another _nanoLC param to Chart Explorer
         ProjectUIService.ShowChartExplorer(this, _Project, _nanoLC, debugStoppedCallback, out chartSelectedForOpening);
         // VarNano42126
         if (chartSelectedForOpening != string.Empty)
         {
            OpenChart(chartSelectedForOpening);
         }

         // The cursor is restored only if ShowChartExplorer returns normally; an exception leaves
         // the wait cursor showing.
         this.Cursor = Cursors.Default;
      }
   }
}
