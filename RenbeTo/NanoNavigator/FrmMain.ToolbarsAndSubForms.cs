/*
 * Handles the main window's menu, toolbar and status-bar commands and manages the sub-forms it
 * opens. The message editor, data item editor, project information dialog and monitor window are
 * each held in one field. A command creates the form when its field is null, and otherwise brings
 * it forward or closes it. The close callbacks set the field back to null so the next command
 * builds a new form. Toolbar clicks go to the active MDI child, and a shared mouse-down flag turns
 * pressing a block or ladder button and then leaving it into a drag. Debugging ties the monitor
 * window, the EasyTrac session and the device connection together: closing the monitor stops
 * monitoring, disconnects and, for the simulator, falls back to the serial device.
 */
using Microsoft.Win32;
using NanoBaseComm;
using CysaTor;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.UI;
using NanoProject.UI.LogicEditor;
using RenbeTo.NanoNavigator.Resources;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using Utilities;
using static Utilities.Tracer;

namespace RenbeTo.NanoNavigator
{
    #region Main Frm
    
    public sealed partial class FrmMain : System.Windows.Forms.Form, NanoProject.UI.IHost
    {
        #region Toolbar handling
        /// <summary>
        /// Works as a toggle. With no editor it creates one at message index 0. When the message
        /// editor is the active child it closes it, asking about unsaved changes first. In any
        /// other case it brings the editor forward.
        /// </summary>
        private void OnViewMessages()
        {
            // Resets the draw mode of the active child first, if that child is a logic editor,
            // before another window takes the front.
            NanoProject.UI.LogicEditor.FrmLogicEditorBase frmLogicEditor = this.ActiveMdiChild as NanoProject.UI.LogicEditor.FrmLogicEditorBase;
            if (frmLogicEditor != null)
                frmLogicEditor.ResetDrawMode();

            if (_MessageEditor == null)
            {
                // Built the same way as in OpenMessage, except that the starting message index is
                // fixed at 0.
                _MessageEditor = ProjectUIService.CreateMessageEditor(this, _Project, 0);
                // PreferredInitialState opens the new window maximized when there are no children
                // or the first child is maximized, and normal otherwise.
                _MessageEditor.WindowState = PreferredInitialState;
                _MessageEditor.MdiParent = this;
                _MessageEditor.Show();
                // The resize handler is called by hand once MdiParent and WindowState are set and
                // the form is shown.
                _MessageEditor.FrmMessageEditor_Resize(this, EventArgs.Empty);
            }
            else if (this.ActiveMdiChild.Name == "FrmMessageEditor")
            {
                // With unsaved changes the editor is activated so the question appears over it,
                // and the prompt text includes OpenMessageIndex.
                if (_MessageEditor.HasPendingChange)
                {
                    _MessageEditor.Activate();

                    switch (MessageBox.Show(string.Format(NanoProject.UI.Resources.Resources.MesasgeEditor_ChangesMade, _MessageEditor.OpenMessageIndex), Resources.Nano_Resources.MsgBox_ChangesMade, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                    {
                        case DialogResult.No:
                            // CloseOption tells the editor's closing code whether to save.
                            // Choosing Cancel leaves the editor open and unchanged.
                            _MessageEditor.CloseOption = CloseOptions.CloseNoSave;
                            _MessageEditor.Close();
                            break;
                        case DialogResult.Yes:
                            _MessageEditor.CloseOption = CloseOptions.CloseWithSave;
                            _MessageEditor.Close();
                            break;
                        case DialogResult.Cancel:
                            break;
                    }
                    
                }
                else
                {
                    // Without pending changes the toggle closes the editor at once.
                    _MessageEditor.Close();
                }
            }
            else
            {
                // The editor exists but another child is active, so it is only raised and laid out
                // again, not closed.
                _MessageEditor.BringToFront();
                _MessageEditor.FrmMessageEditor_Resize(this, new EventArgs());
            }
        }

        /// <summary>
        /// Uses the same toggle pattern as OnViewMessages for the data item editor, but with no
        /// pending-change prompt.
        /// </summary>
        private void OnViewDataItems()
        {
            NanoProject.UI.LogicEditor.FrmLogicEditorBase frmLogicEditor = this.ActiveMdiChild as NanoProject.UI.LogicEditor.FrmLogicEditorBase;
            if (frmLogicEditor != null)
                frmLogicEditor.ResetDrawMode();

            // Blanks the CurrentCell status panel through the Cell setter.
            Cell = string.Empty;

            //open or close the data item editor
            if (_DataItemEditor == null)
            {
                _DataItemEditor = ProjectUIService.CreateDataItemEditor(this, _Project);
                _DataItemEditor.WindowState = PreferredInitialState;
                _DataItemEditor.MdiParent = this;
                _DataItemEditor.Show();
                _DataItemEditor.FrmDataItemEditor_Resize(this, new EventArgs());
            }
            else
            {
                // The editor is closed only when it is the active child. Otherwise the click
                // brings it to the front instead of hiding it.
                if (this.ActiveMdiChild.Name == "FrmDataItemEditor")
                {
                    _DataItemEditor.Close();
                }
                else
                {
                    _DataItemEditor.BringToFront();
                    _DataItemEditor.FrmDataItemEditor_Resize(this, new EventArgs());
                }
            }
            
        }

        private void OnToggleMainToolbarVisibility()
        {
            //show or hide the main toolbar
            this.mnuShowMainToolBar.Checked = !this.mnuShowMainToolBar.Checked;
            // Enabled and Visible both follow the new check state, so the menu check mark alone
            // decides the toolbar's state.
            this.tsMain.Enabled = this.mnuShowMainToolBar.Checked;
            this.tsMain.Visible = this.mnuShowMainToolBar.Checked;
        }

        private void OnToggleBlockToolbarVisibility()
        {
            // Only the menu check mark is flipped here; the block toolbar itself is not touched.
            mnuAutoHideBlockToolbar.Checked = !mnuAutoHideBlockToolbar.Checked;
        }
        #endregion

        #region Window Menu
        /// <summary>
        /// Each layout command rearranges the MDI children and then repaints every open logic
        /// editor session, since their window sizes change.
        /// </summary>
        private void OnCascadeWindows()
        {
            LayoutMdi(MdiLayout.Cascade);
            // List<T>.ForEach calls FlowChartRepaint once for each session, in list order.
            _LogicEditorSessions.ForEach(FlowChartRepaint);
        }

        private void OnArrangeWindowsVertically()
        {
            LayoutMdi(MdiLayout.TileVertical);
            _LogicEditorSessions.ForEach(FlowChartRepaint);
        }

        private void OnArrangeWindowsHorizontally()
        {
            LayoutMdi(MdiLayout.TileHorizontal);
            _LogicEditorSessions.ForEach(FlowChartRepaint);
        }
        #endregion

        #region Help menu
        private void OnHelpSearch()
        {
            // Opens the help file on its search page with an empty search string.
            Help.ShowHelp(this, ProductHelp.HelpFile, HelpNavigator.Find, "");
        }

        private void OnHelpIndex()
        {
            Help.ShowHelpIndex(this, ProductHelp.HelpFile);
        }

        private void OnHelpContents()
        {
            Help.ShowHelp(this, ProductHelp.HelpFile, HelpNavigator.TableOfContents );
        }

        private void OnHelpAbout()
        {
            NanoProject.UI.LogicEditor.FrmLogicEditorBase frmLogicEditor = this.ActiveMdiChild as NanoProject.UI.LogicEditor.FrmLogicEditorBase;
            if (frmLogicEditor != null)
                frmLogicEditor.ResetDrawMode();

            // The using block disposes the about box after the modal dialog returns.
            using (DlgAboutBox dlg = new DlgAboutBox())
            {
                ShowModalDialog(dlg);
            }
        }

        private void OnHelpCheckForUpdates()
        {
            // The update URL comes from the resources and goes to Process.Start, which opens it
            // with the shell's default handler.
            string url = Nano_Resources.Help_UpdateUrl;
            try
            {
                Process.Start(url);
            }
            catch
            {
                // Any exception from Process.Start is caught here and shown as an error box that
                // names the URL.
                string msg = string.Format(Nano_Resources.Help_CheckUpdatesFail, url);
                MessageBox.Show(msg, Nano_Resources.Help_CheckUpdatesCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Toolbar handling
        private void btnCut_Click(object sender, EventArgs e)
        {
            // Each edit and zoom button forwards to the active MDI child only if that child
            // implements IToolBarButtonHandler. With no active child, or with another kind of
            // form, the click does nothing.
            IToolBarButtonHandler handler = this.ActiveMdiChild as IToolBarButtonHandler;
            if (handler != null)
                handler.ToolBar_Cut();
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            IToolBarButtonHandler handler = this.ActiveMdiChild as IToolBarButtonHandler;
            if (handler != null)
                handler.ToolBar_Copy();
        }

        private void btnPaste_Click(object sender, EventArgs e)
        {
            IToolBarButtonHandler handler = this.ActiveMdiChild as IToolBarButtonHandler;
            if (handler != null)
                handler.ToolBar_Paste();
        }

        private void btnUnDo_Click(object sender, EventArgs e)
        {
            IToolBarButtonHandler handler = this.ActiveMdiChild as IToolBarButtonHandler;
            if (handler != null)
                handler.ToolBar_UnDo();
        }

        private void btnReDo_Click(object sender, EventArgs e)
        {
            IToolBarButtonHandler handler = this.ActiveMdiChild as IToolBarButtonHandler;
            if (handler != null)
                handler.ToolBar_ReDo();
        }

        private void btnZoomIn_Click(object sender, System.EventArgs e)
        {
            IToolBarButtonHandler handler = this.ActiveMdiChild as IToolBarButtonHandler;
            if (handler != null)
                handler.ToolBar_ZoomIn();
        }

        private void btnZoomOut_Click(object sender, System.EventArgs e)
        {
            IToolBarButtonHandler handler = this.ActiveMdiChild as IToolBarButtonHandler;
            if (handler != null)
                handler.ToolBar_ZoomOut();
        }

        /// <summary>
        /// Clears every check on the block toolbar and passes the zoom text to the active child.
        /// </summary>
        private void OnZoomChanged(string zoomFactor)
        {
            // The active child must be a FrmLogicEditorBase. The direct cast throws for any other
            // form type, and with no active child the call fails on null.
            this.ToolBar_UncheckAll();
            ((FrmLogicEditorBase)this.ActiveMdiChild).ZoomEditor(zoomFactor);
        }

        /// <summary>
        /// BlockToolBar_MouseDown handles the mouse down event of the Block tool strip.
        /// </summary>
        private void tsBlockInLine_MouseDown(object sender, MouseEventArgs e)
        {
            // Each block button's Tag must hold a BlockTypes value, or the unboxing cast throws. A
            // press only records that the mouse is down.
            BlockTypes blockType = (BlockTypes)((ToolStripItem)sender).Tag;
            _BlockToolBarMouseDown = true;
        }

        /// <summary>
        /// BlockToolBar_Click handles the click event of the Block tool strip.
        /// </summary>
        private void tsBlockInLine_Click(object sender, EventArgs e)
        {
            // A click ends the press, checks only this button and passes the chosen block type to
            // the active flowchart editor.
            BlockTypes blockType = (BlockTypes)((ToolStripItem)sender).Tag;

            // Clearing the flag here keeps the MouseLeave that can follow a click from being taken
            // as a drag.
            _BlockToolBarMouseDown = false;

            //uncheck all item
            ToolBar_UncheckAll((ToolStripItem)sender);

            //forward the click event to the flow chart editor
            FrmFlowChartEditor frmFlowChartEditor = this.ActiveMdiChild as FrmFlowChartEditor;
            if (frmFlowChartEditor != null)
                frmFlowChartEditor.BlockToolBar_Click(blockType);
        }

        /// <summary>
        /// BlockToolBar_MouseUp handles the mouse up event of the Block tool strip.
        /// </summary>
        private void tsBlockInLine_MouseUp(object sender, MouseEventArgs e)
        {
            BlockTypes blockType= (BlockTypes)((ToolStripItem)sender).Tag;

            // A release over the button ends the press, so leaving afterwards starts no drag.
            _BlockToolBarMouseDown = false;
        }

        /// <summary>
        /// BlockToolBar_MouseLeave handles the mouse leave event of the Block tool strip.
        /// </summary>
        private void tsBlockInLine_MouseLeave(object sender, EventArgs e)
        {
            BlockTypes blockType= (BlockTypes)((ToolStripItem)sender).Tag;

            // The mouse is still down as the pointer leaves the button, which means it was dragged
            // out. For example, pressing on a block button and moving onto the chart arrives here
            // with the flag true, and BlockToolBar_Drag(blockType) starts the drag in the
            // flowchart editor.
            if (_BlockToolBarMouseDown)
            {
                //forward the drag event to the flow chart editor                
                FrmFlowChartEditor frmFlowChartEditor = this.ActiveMdiChild as FrmFlowChartEditor;
                if (frmFlowChartEditor != null)
                    frmFlowChartEditor.BlockToolBar_Drag(blockType);
            }

            // Reset on every leave, so one press starts at most one drag.
            _BlockToolBarMouseDown = false;
        }

        /// <summary>
        /// ToolBar_UncheckAll unchecks all tool strip item.
        /// </summary>
        private void ToolBar_UncheckAll()
        {         
            // Returns without change while BlockToolStrip is null.
            if (this.BlockToolStrip == null) return;

            // Only buttons and menu items have a Checked state; separators and other item kinds
            // are skipped.
            foreach (ToolStripItem item in this.BlockToolStrip.Items)
            {
                if (item is ToolStripButton) ((ToolStripButton)item).Checked = false;
                if (item is ToolStripMenuItem) ((ToolStripMenuItem)item).Checked = false;
            }
        }

        /// <summary>
        /// ToolBar_UnCheckAll unchecks all toolstrip menu items except the designated one.
        /// </summary>
        /// <param name="exceptThisOne"></param>
        private void ToolBar_UncheckAll(ToolStripItem exceptThisOne)
        {
            // Gives the toolbar radio-button behaviour: Checked ends up true only for
            // exceptThisOne. Passing null, or an item not on this strip, unchecks everything.
            foreach ( ToolStripItem item in _BlockToolStrip.Items ) 
            {
                if (item is ToolStripButton) ((ToolStripButton)item).Checked = (item == exceptThisOne);
                if (item is ToolStripMenuItem) ((ToolStripMenuItem)item).Checked = (item == exceptThisOne);

            }
        }

        /// <summary>
        /// enables or disables the ladder diagram toolbar when switching between languages
        /// </summary>
        /// <param name="enabled"></param>
        private void ToolBar_EnableLadderToolbar(bool enabled)
        {
            // Applies the enabled state to every button and menu item except tsbtnLDViewBlocks,
            // which is left as it is.
            foreach (ToolStripItem item in this.BlockToolStrip.Items)
            {
                //The block view ladder should always be available so do not alter these
                if (item.Name != "tsbtnLDViewBlocks")
                {
                    if (item is ToolStripButton)
                        ((ToolStripButton)item).Enabled = enabled;
                    if (item is ToolStripMenuItem)
                        ((ToolStripMenuItem)item).Enabled = enabled;
                }
            }
        }

        /// <summary>
        /// LadderBlockToolBar_MouseDown handles the mouse down event of the Block tool strip.
        /// </summary>
        private void tsLadderInLine_MouseDown(object sender, MouseEventArgs e)
        {
            // The ladder buttons share _BlockToolBarMouseDown with the block toolbar, and their
            // Tag holds a LadderElementTypes value.
            LadderElementTypes blockType= (LadderElementTypes)((ToolStripItem)sender).Tag;
            _BlockToolBarMouseDown = true;
        }

        /// <summary>
        /// BlockToolBar_Click handles the click event of the Block tool strip.
        /// </summary>
        private void tsLadderInLine_Click(object sender, EventArgs e)
        {
            // Follows the same click path as the block toolbar, but checks items within tsLadder
            // and forwards to the ladder diagram editor.
            LadderElementTypes blockType = (LadderElementTypes)((ToolStripItem)sender).Tag;

            _BlockToolBarMouseDown = false;

            //uncheck all item
            ToolBarLadder_UncheckAll((ToolStripItem)sender);

            //forward the click event to the flow chart editor
            FrmLadderDiagramEditor frmLadderDiagramEditor = this.ActiveMdiChild as FrmLadderDiagramEditor;
            if (frmLadderDiagramEditor != null)
                frmLadderDiagramEditor.LadderToolBar_Click(blockType);
        }

        /// <summary>
        /// LadderBlockToolBar_MouseUp handles the mouse up event of the Block tool strip.
        /// </summary>
        private void tsLadderInLine_MouseUp(object sender, MouseEventArgs e)
        {
            LadderElementTypes blockType = (LadderElementTypes)((ToolStripItem)sender).Tag;

            _BlockToolBarMouseDown = false;
        }

        /// <summary>
        /// LadderBlockToolBar_MouseLeave handles the mouse leave event of the Block tool strip.
        /// </summary>
        private void tsLadderInLine_MouseLeave(object sender, EventArgs e)
        {
            LadderElementTypes blockType = (LadderElementTypes)((ToolStripItem)sender).Tag;

            // Detects a drag-out the same way as tsBlockInLine_MouseLeave and forwards it to
            // LadderToolBar_Drag.
            if (_BlockToolBarMouseDown)
            {
                //forward the drag event to the flow chart editor                
                FrmLadderDiagramEditor frmLadderDiagramEditor = this.ActiveMdiChild as FrmLadderDiagramEditor;
                if (frmLadderDiagramEditor != null)
                    frmLadderDiagramEditor.LadderToolBar_Drag(blockType);
            }

            _BlockToolBarMouseDown = false;
        }

        /// <summary>
        /// ToolBarLadder_UnCheckAll unchecks all menu items except the designated one.
        /// </summary>
        /// <param name="exceptThisOne"></param>
        private void ToolBarLadder_UncheckAll(ToolStripItem exceptThisOne)
        {
            // Radio-style checking over tsLadder's buttons and menu items.
            foreach ( ToolStripItem item in tsLadder.Items ) 
            {
                if (item is ToolStripButton) 
                    ((ToolStripButton)item).Checked = (item == exceptThisOne);
                if (item is ToolStripMenuItem) 
                    ((ToolStripMenuItem)item).Checked = (item == exceptThisOne);
            }
        }

        /// <summary>
        /// Handles the viewing of blocks or ladder on click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbtnViewBlockOrRungs_Click(object sender, EventArgs e)
        {
            ((FrmLadderDiagramEditor) ActiveMdiChild).tsbtnViewBlocksOrLadder(tsbtnLDViewBlocks);
        }

        /// <summary>
        /// Forwards mouse moves over the ladder tool strip to the ladder diagram editor
        /// </summary>
        private void tsLadder_MouseMove(object sender, MouseEventArgs e)
        {
            // Converts the pointer's screen position into ChartContainer client coordinates, so
            // the editor receives moves while the pointer is over the toolbar. For example, screen
            // point (500, 300) with the container's client origin at screen (200, 150) becomes
            // (300, 150).
            FrmLadderDiagramEditor frmLadderDiagramEditor = this.ActiveMdiChild as FrmLadderDiagramEditor;
            if (frmLadderDiagramEditor != null)
            {
                Point clientPoint = frmLadderDiagramEditor.ChartContainer.PointToClient(Control.MousePosition);
                // Built with MouseButtons.None, a click count of zero and a wheel delta of zero.
                MouseEventArgs args = new MouseEventArgs(MouseButtons.None, 0, clientPoint.X, clientPoint.Y, 0);
                frmLadderDiagramEditor.Mouse_Move(frmLadderDiagramEditor, args);
            }
        }

        #endregion

        #region Status bar handling

        /// <summary>
        /// A write-only property; every set looks up the "General" panel by key.
        /// </summary>
        internal string Status
        {
            set { this.StatusBar.Items["General"].Text = value; }
        }
        #endregion

        /// <summary>
        /// The getter works out the device from the runtime type of _nanoLC: a serial object gives
        /// nanoLC, a simulator gives nanoSimulator, and anything else, including null, gives None.
        /// The setter switches _nanoLC between the two prebuilt objects, and None or any other
        /// value leaves it unchanged.
        /// </summary>
        private NanoBaseComm.NanoDeviceTypes SelectedDevice
        {
            [DebuggerStepThrough]
            get
            {
                if (_nanoLC is NanoBaseComm.NanoCommSerial) return NanoBaseComm.NanoDeviceTypes.nanoLC;
                if (_nanoLC is NanoSimulatorNS.NanoCommSimulator) return NanoBaseComm.NanoDeviceTypes.nanoSimulator;
                return NanoBaseComm.NanoDeviceTypes.None;
            }
            set
            {
                if (value == NanoBaseComm.NanoDeviceTypes.nanoLC)
                    _nanoLC = _nanoCommSerial;
                else if (value == NanoBaseComm.NanoDeviceTypes.nanoSimulator)
                    _nanoLC = _nanoCommSimulator;
            }
        }

        /// <summary>
        /// Returns whichever comm object SelectedDevice last chose. A reference taken earlier keeps
        /// pointing at the old device after a switch.
        /// </summary>
        public NanoBaseComm.INanoComm NanoLC
        {
            get { return _nanoLC; }
        }

        #region Status bar handling
        /// <summary>
        /// Sets the cell number in the status bar of MdiParent form
        /// </summary>
        private string Cell
        {
            // Writes the text to the CurrentCell panel, which OnViewDataItems blanks.
            set { this.StatusBar.Items["CurrentCell"].Text = value; }
        }
        #endregion

        #region Public member function EditorClose
        /// <summary>
        /// Read-only views of shutdown state that is kept in fields of FrmMain.
        /// </summary>
        public bool IsShuttingDown
        {
            get {return _IsShuttingDown;}
        }

        public CloseOptions EditorCloseOption
        {
            get {return _CloseOption;}
        }

        #endregion

        #region Methods and Properties
        /// <summary>
        /// Wraps the flowchart name in an OpenChartParameter and runs it as an OpenChartCommand
        /// through CommandService.
        /// </summary>
        private void OnOpenFlowChart(string name)
        {
            OpenChartParameter openParameter = new OpenChartParameter(name);
            OpenChartCommand cmd = new OpenChartCommand(this, openParameter);
            CommandService.Execute(cmd);
        }

        internal bool CapsLock
        {
            // True shows the Caps Lock label and false blanks the panel; NumLock works the same
            // way.
            set { if (value) { this.StatusBar.Items["CapsLockStatus"].Text = Nano_Resources.Status_CapsLock; } else { this.StatusBar.Items["CapsLockStatus"].Text = string.Empty; } }
        }

        internal bool NumLock
        {
            set { if (value) { this.StatusBar.Items["NumLockStatus"].Text = Nano_Resources.Status_NumLock; } else { this.StatusBar.Items["NumLockStatus"].Text = string.Empty; } }
        }
        #endregion

        #region sub-Form event handling
        /// <summary>
        /// Runs Layout_AllText on every open logic editor session through FlowChartLayout.
        /// </summary>
        internal void FlowChartForceTextLayout()
        {
            _LogicEditorSessions.ForEach(FlowChartLayout);
        }

        /// <summary>
        /// Close callback for the data item editor. Setting the field to null makes the next
        /// OnViewDataItems or OpenDataItem create a new editor, and the button and menu checks are
        /// cleared to match.
        /// </summary>
        internal void DataItemEditorClosed()
        {
            _DataItemEditor = null;
            tsbtnDataItemEditor.Checked = false;
            mnuViewDataItems.Checked = false;
        }

        /// <summary>
        /// The same reset for the message editor, used by OnViewMessages and OpenMessage.
        /// </summary>
        internal void MessageEditorClosed()
        {
            _MessageEditor = null;
            tsbtnMessageEditor.Checked = false;
            mnuViewMessages.Checked = false;
        }

        /// <summary>
        /// The magnifier form is kept rather than set to null; it is only disabled and hidden, so
        /// the same instance can be shown again.
        /// </summary>
        internal void BlockMagnifierClosed()
        {
            _BlockMagnifierForm.MagnifierEnabled = false;
            _BlockMagnifierForm.Visible = false;
        }

        internal void PlaybackFormClosed()
        {
            // Closing the playback form also closes the main window.
            _FrmPlayback = null;
            this.Close();
        }
        #endregion

        #region sub-Form links
        /// <summary>
        /// Opens the message editor on messageIndex. If it is already open, the message is selected
        /// first and the editor is then raised.
        /// </summary>
        internal void OpenMessage(int messageIndex)
        {
            if (_MessageEditor == null)
            {
                _MessageEditor = ProjectUIService.CreateMessageEditor(this, _Project, messageIndex);
                _MessageEditor.WindowState = PreferredInitialState;
                _MessageEditor.MdiParent = this;
                _MessageEditor.Show();
                _MessageEditor.FrmMessageEditor_Resize(this, EventArgs.Empty);
            }
            else
            {
                _MessageEditor.SelectMessage(messageIndex);
                
                _MessageEditor.BringToFront();
                // On this path the resize handler is called with a null sender and null arguments.
                _MessageEditor.FrmMessageEditor_Resize(null, null);
            }
        }

        /// <summary>
        /// Ensures the data item editor exists or is raised, then SelectDataItem runs on either
        /// path.
        /// </summary>
        internal void OpenDataItem(DataItem di)
        {
            if (_DataItemEditor == null)
            {
                _DataItemEditor = ProjectUIService.CreateDataItemEditor(this, _Project);
                _DataItemEditor.WindowState = PreferredInitialState;
                _DataItemEditor.MdiParent = this;
                _DataItemEditor.Show();
                _DataItemEditor.FrmDataItemEditor_Resize(this, new EventArgs());
            }
            else
            {
                _DataItemEditor.BringToFront();
                _DataItemEditor.FrmDataItemEditor_Resize(null, null);
            }
            _DataItemEditor.SelectDataItem(di);
        }

        internal void MessageChanged(long messageID)
        {
            
            // DataTable.Select filters the cross-reference table with an expression such as
            // "DataItem_ID=42" when messageID is 42.
            DataRow[] drfs = _Project.XRef.Select(string.Format("DataItem_ID={0}", messageID));
            // GetUpperBound(0) is -1 for an empty array, so with no references there is nothing to
            // notify.
            if(drfs.GetUpperBound(0) == -1)
                return;

            // Collects the matching logic editors across all rows; the Contains check keeps each
            // editor in the list once.
            List<FrmLogicEditorBase> logicEditors = new List<FrmLogicEditorBase>();

            foreach (DataRow drf in drfs)
            {
                foreach (FrmLogicEditorBase logicEditor in _LogicEditorSessions)
                {
                    // Flowchart_ID is converted to long so it can be compared with the editor's
                    // DAL_ID.
                    if(logicEditor.FlowChart.DAL_ID == Convert.ToInt64(drf["Flowchart_ID"])) 
                    {
                        if (!logicEditors.Contains(logicEditor))
                            logicEditors.Add(logicEditor);
                    }
                }
                // Runs inside the row loop. After each row, every editor collected so far,
                // including those from earlier rows, receives CallBack_MessageChanged.
                foreach (FrmLogicEditorBase logicEditor in logicEditors)
                {
                    logicEditor.CallBack_MessageChanged(messageID);
                }
            }
        }

        internal void OpenProjectInformationForXref(string logicalID)
        {
            OpenProjectInformation(DlgProjectInfo.Tabs.XRef, logicalID);
        }

        /// <summary>
        /// The project information dialog is modeless and kept as one instance. The first call
        /// creates it, sets it up, selects the tab and shows it owned by this window. Later calls
        /// switch the tab, bring it forward and set XRefLogicalID.
        /// </summary>
        internal void OpenProjectInformation(DlgProjectInfo.Tabs tab, string logicalID)
        {
            if (_ProjectInformation == null)
            {
                _ProjectInformation = new DlgProjectInfo();
                // logicalID goes through Setup only on creation; afterwards it is passed through
                // the XRefLogicalID property.
                _ProjectInformation.Setup(this, _Project, CompilerService.Messages, logicalID);
                _ProjectInformation.SelectTab(tab);
                _ProjectInformation.Show(this);
                return;
            }
            _ProjectInformation.SelectTab(tab);
            _ProjectInformation.BringToFront();
            _ProjectInformation.XRefLogicalID = logicalID;
        }

        internal void ProjectInformationClosed()
        {
            // Setting the field to null lets the next OpenProjectInformation build a new dialog.
            _ProjectInformation = null;
        }

        internal void StopDebugging(bool repaint)
        {
            // Traced on every call, even when the method then returns early.
            DebugEventsTrace.TraceEvent(TraceEventType.Verbose, 0, "FrmMain.StopDebugging");
            // Returns early when not monitoring, so repeated calls do nothing after the first.
            if (IsMonitoring == false)
                return;

            IsMonitoring = false;

            
            //if there is a communication error let us not access Nanolc object
            //that state variables are already reset
            if (_nanoLC.Errors.HasErrors)
                _CurrentEasyTracSession = null;
            
            // When the device has reported errors, the session was set to null just above, so the
            // EasyTrac stop and the device call are skipped. Otherwise the flowchart, identified
            // by its ExecutionOrder, is removed from the device and the session is dropped.
            if (_CurrentEasyTracSession != null)
            {
                _CurrentEasyTracSession.EasyTracStop();
                _nanoLC.RemoveEasyTracFlowchart(_CurrentEasyTracSession.FlowChart.ExecutionOrder);
                _CurrentEasyTracSession = null;
            }

            if (_MonitorForm != null)
                _MonitorForm.Close();

            IsMonitoring = false;
            // The controller UI is refreshed after the flag is cleared; the repaint of all
            // sessions happens only on request.
            UpdateControllerUIStatus();
            if(repaint)
                _LogicEditorSessions.ForEach(FlowChartRepaint);

            // A device error leads to a disconnect, done last after the UI has been updated.
            if (_nanoLC.Errors.HasErrors)
            {
                this.DisconnectFromNanoLC("FrmMain.StopDebugging");
            }
        }
        
        /// <summary>
        /// Keeps a single monitor window: a second call only brings the existing one forward.
        /// </summary>
        internal void OpenMonitorWindow()
        {
            if (_MonitorForm != null)
            {
                _MonitorForm.BringToFront();
                return;
            }

            _MonitorForm = ServiceInjector.Create<FrmMonitor>();
            _MonitorForm.Setup(this, _Project);

            // When the active child is a logic editor, its flowchart fills the flowchart grid
            // before the form is shown.
            if (this.ActiveMdiChild is FrmLogicEditorBase)
            {
                _MonitorForm.RefreshFlowChartGrid(((FrmLogicEditorBase)ActiveMdiChild).FlowChart);
            }
            // Breaks into an attached debugger if the new form is already disposed or being
            // disposed.
            if(_MonitorForm.IsDisposed || _MonitorForm.Disposing)
                Debugger.Break();
            _MonitorForm.RefreshSystemFlagGrid();
            _MonitorForm.Show(this);
        }

        /// <summary>
        /// Ends the debugging session when the monitor closes. It clears the field, stops
        /// monitoring if it is still on, disconnects, marks the connection offline and raises a
        /// connection-state change with false.
        /// </summary>
        internal void MonitorWindowClosed()
        {
            // Cleared first, so OpenMonitorWindow builds a new form the next time it is called.
            _MonitorForm = null;

            if (IsMonitoring)
                StopMonitor();

            //close connection to NanoLC after debugging
            _nanoLC.Disconnect();
            BaseCommService.IsOnline = false;
            OnConnectionStateChanged(new ConnectionStateEventArgs(false));

            // When the simulator was in use, it is terminated and SelectedDevice switches back to
            // the serial device before the UI status is refreshed.
            if (_nanoLC.Device == NanoBaseComm.NanoDeviceTypes.nanoSimulator)
            {
                SimulatorService.Terminate();
                SelectedDevice = NanoBaseComm.NanoDeviceTypes.nanoLC;
                UpdateControllerUIStatus();
            }
        }

        internal void DebugFlowChart(NanoProject.FlowChart flowchart)
        {
            // Switches the monitor to the flowchart grid; with no monitor window open, nothing
            // happens.
            if (_MonitorForm != null)
            {
                _MonitorForm.SwitchGrid(FrmMonitor.GridSwitchs.SwitchToFlowchart);
            }
        }

        internal void DebugBlock(NanoProject.Blocks.BlockBase block)
        {
            // The block is stored even when no monitor window is open; only the grid switch
            // depends on the window.
            _CurrentEasyTracBlock = block;

            if (_MonitorForm != null)
            {
                _MonitorForm.SwitchGrid(FrmMonitor.GridSwitchs.SwitchToBlock);
            }
        }

        internal void DebugSystemFlags()
        {
            if (_MonitorForm != null)
            {
                _MonitorForm.SwitchGrid(FrmMonitor.GridSwitchs.SwitchToSystemFlags);
            }
        }

        /// <summary>
        /// Menu options are updated when the Logic editors open/close
        /// </summary>
        public void FlowChartMenuCheckStateUpdate()
        {
            // Clears every check, then checks the entry whose Text equals the flowchart name of
            // each open editor, stopping at the first match. Every drop-down item must be a
            // ToolStripMenuItem, because the foreach casts each one.
            foreach (ToolStripMenuItem mnut in mnuFileOpenFlowChart.DropDownItems)
            {
                mnut.Checked = false;
            }
            foreach (FrmLogicEditorBase logicEditor in _LogicEditorSessions)
            {
                foreach (ToolStripMenuItem mnut in mnuFileOpenFlowChart.DropDownItems)
                {
                    if (mnut.Text == logicEditor.FlowChart.Name)
                    {
                        mnut.Checked = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Repaint the open flowchart
        /// </summary>
        private void FlowChartRepaint(FrmLogicEditorBase logicEditor)
        {
            // FlowChartRepaint, FlowChartSave and FlowChartLayout let List<T>.ForEach apply one
            // editor call to every session.
            logicEditor.Repaint();
        }

        /// <summary>
        /// Save the open flowchart
        /// </summary>
        private void FlowChartSave(FrmLogicEditorBase logicEditor)
        {
            logicEditor.Save();
        }

        /// <summary>
        /// Rearrange the blocks
        /// </summary>
        private void FlowChartLayout(FrmLogicEditorBase logicEditor)
        {
            logicEditor.Layout_AllText();
        }

        #endregion
        
        public FormWindowState PreferredInitialState
        {
            get 
            {
                // GetUpperBound(0) is -1 when there are no MDI children, which gives Maximized. If
                // the first child is maximized the result is also Maximized; for example, one
                // Normal child gives Normal.
                if (this.MdiChildren.GetUpperBound(0) == -1 || this.MdiChildren[0].WindowState == FormWindowState.Maximized)
                    return FormWindowState.Maximized; 
                else
                    return FormWindowState.Normal;
            }
        }
    }
    #endregion
}
