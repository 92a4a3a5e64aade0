/*
 * Event handling for the ladder diagram editor form. It covers arrow-key debug focus movement,
 * form closing and disposal, toolbar block drop and drag modes, the File, Edit and View menu
 * handlers, zoom, switching between ladder and block views, selection helpers, and building a new
 * chart. The handlers share editor state: the held-key bits in _KeyDown, the grid mode and its
 * cached predecessor, the current selection, the undo/redo recorder, and the creation mode and
 * close option. Close choices made by mnuClose_Click or by the MDI host are stored first and only
 * acted on later in LDE_FormClosing.
 */
#region Using Directives

using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Utilities;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.UI.Commands;
using NanoProject.UI.LogicEditor;

#endregion Using Directives

namespace NanoProject.UI
{
    public sealed partial class FrmLadderDiagramEditor
    {
        #region Moving the Debug Cell Focus

        /// <summary>
        /// Moves the debug focus one cell in the direction of the arrow key held in _KeyDown and
        /// snaps it to the row of the block that owns the target cell. If the focus actually moves,
        /// the selection is replaced, the edit address is updated, debug listeners are told the new
        /// block, and the view scrolls and redraws.
        /// </summary>
        private void MoveDebugCellFocus()
        {
            // Works on a new address built from the focus, so the focus is left unchanged until
            // the move has passed every check below.
            BlockAddress newFocusAddress = new BlockAddress(_DebugCellFocusAddress);
            // With no focus set there is nothing to move from.
            if (newFocusAddress == BlockAddress.None)
            {
                return;
            }

            // Keys are tested in the order up, down, left, right, and only the first held key that
            // can move applies. Each test also refuses a step past the grid edge.
            if (_KeyDown[_Key.UpArrow] && (newFocusAddress.Row > 0))
            {
                newFocusAddress.Row--;
            }
            else if (_KeyDown[_Key.DownArrow] && ((newFocusAddress.Row + 1) < LadderChartContainer.NumberOfRows))
            {
                // Stepping down into a cell owned by a taller block adds that block's height minus
                // one. For example, row 2 steps to 3; if the owning block has height 3 the row
                // becomes 5, and on a 5-row panel (rows 0 to 4) the check below rejects the move.
                newFocusAddress.Row++;
                if (_Cells[newFocusAddress] != null && _Cells[newFocusAddress].RootCell != null)
                {
                    newFocusAddress.Row += (_Cells[newFocusAddress].RootCell.Block.Height - 1);
                }
                if (newFocusAddress.Row >= LadderChartContainer.NumberOfRows)
                {
                    return;
                }
            }
            else if (_KeyDown[_Key.LeftArrow] && (newFocusAddress.Col > 0))
            {
                newFocusAddress.Col--;
            }
            else if (_KeyDown[_Key.RightArrow] && ((newFocusAddress.Col + 1) < LadderChartContainer.NumberOfCols))
            {
                newFocusAddress.Col++;
            }
            else
            {
                // No arrow key held, or a step that would leave the grid, leaves the focus where
                // it is.
                return;
            }
            // The focus always lands on the root row of a multi-row block, while the column is
            // kept. Landing on row 5 of a block rooted at row 3 puts the focus on row 3.
            if (_Cells[newFocusAddress] != null && _Cells[newFocusAddress].RootCell != null)
            {
                newFocusAddress.Row = _Cells[newFocusAddress].RootCell.Address.Row;
            }

            // Snapping can bring the address back to the current focus. In that case nothing is
            // cleared, notified or redrawn.
            if (_DebugCellFocusAddress != newFocusAddress)
            {
                // The row and column are copied into the existing focus object rather than
                // replacing it.
                _DebugCellFocusAddress.Row = newFocusAddress.Row;
                _DebugCellFocusAddress.Col = newFocusAddress.Col;

                // Add to selections
                Selection_Clear();
                // After the clear, the selection holds only the focused cell.
                _Selection.BlockAddresses.Add(_DebugCellFocusAddress);
                _Selection.AffectedCells.Add(_DebugCellFocusAddress);

                // The edit address gets its own object built from the focus, so
                // EditRootBlockAddress works from the focused cell.
                _EditBlockAddress = new BlockAddress(_DebugCellFocusAddress);

                // Show state
                if(_Cells.ContainsBlock(_DebugCellFocusAddress))
                {
                    long dalId = _Cells[_DebugCellFocusAddress].Block.DAL_ID;
                    // Debug listeners receive the block at the new focus. The else branch passes
                    // null when the cell is empty.
                    OnDebugBlockChanged(_Cells[_DebugCellFocusAddress].Block);
                }
                else
                {
                    OnDebugBlockChanged(null);
                }

                // Scroll if necessary
                if (_KeyDown[_Key.UpArrow] || _KeyDown[_Key.DownArrow])
                {
                    LadderChartContainer.ScrollVertical(true, _DebugCellFocusAddress);
                }
                else if (_KeyDown[_Key.LeftArrow] || _KeyDown[_Key.RightArrow])
                {
                    LadderChartContainer.ScrollHorizontal(true, _DebugCellFocusAddress);
                }
                Invalidate(RedrawModes.All);
            }
        }

        #endregion

        #region Form Events

        /// <summary>
        /// Any key release clears every held-key bit, not just the released key, so
        /// MoveDebugCellFocus sees no arrow as held afterward.
        /// </summary>
        private void LDE_KeyUp(object sender, KeyEventArgs e)
        {
            _KeyDown = new BitVector32(0);
        }

        /// <summary>
        /// Clearing the bits on focus loss keeps a key that was released while the form was
        /// unfocused from being seen as still held.
        /// </summary>
        private void LDE_LostFocus(object sender, EventArgs e)
        {
            _KeyDown = new BitVector32(0);
        }

        /// <summary>
        /// Decides whether closing saves, discards or is cancelled. When the MDI parent is closing,
        /// the host-wide choice applies. Otherwise the editor's own _CloseOption applies, and in
        /// Normal mode the user is asked.
        /// </summary>
        private void LDE_FormClosing(object sender, FormClosingEventArgs e)
        {
            // On task manager close, Windows shutdown, or after an unhandled exception, the
            // handler returns at once with no prompt, save or discard.
            if(e.CloseReason == CloseReason.TaskManagerClosing || 
                e.CloseReason == CloseReason.WindowsShutDown || 
                _IHost.HasUnhandledExceptionOccured)
            {
                return;
            }

            if(_FrmRecorder != null)
            {
                _FrmRecorder.Close();
            }

            // _NoPaint is raised around EasyTracStop so no painting happens while monitoring is
            // being stopped.
            if (_IHost.IsMonitoring)
            {
                // Turn off Timers
                _NoPaint = true;
                EasyTracStop();
                _NoPaint = false;
            }

            if (_Flowchart.ChangesMade &&
                e.CloseReason == CloseReason.MdiFormClosing)
            {
                // While the host holds the default close option, OnEditorClosing is raised so a
                // choice can be made. The switch then reads whatever value the host holds.
                if(_IHost.EditorCloseOption == default(CloseOptions))
                {
                    OnEditorClosing();
                }
                switch (_IHost.EditorCloseOption)
                {
                    case CloseOptions.Canceled:
                        // Setting Cancel keeps the form open and leaves the chart unchanged.
                        e.Cancel = true;
                        break;
                    case CloseOptions.NoSave:
                        // Discarding reloads an existing chart and removes a new, never-saved
                        // chart from the project.
                        if(_Mode == CreationMode.Existing)
                        {
                            _Flowchart.Reload();
                        }
                        else
                        {
                            _Project.RemoveFlowChart(_Flowchart);
                        }
                        break;
                    case CloseOptions.SaveAll:
                        {
                            // A new chart is shown the rename dialog without a cancel button
                            // before Save, so it gets a name first.
                            if(_Mode == CreationMode.New)
                            {
                                using(DlgFlowChartRename diag = new DlgFlowChartRename())
                                {
                                    diag.SetupHideCancel(_IHost.DialogOwner, _Project,
                                        _Flowchart);
                                    diag.StartPosition = FormStartPosition.CenterParent;
                                    _IHost.ShowModalDialog(diag);
                                }
                            }
                            Save();
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (_Flowchart.ChangesMade)
            {
                // _CloseOption is CloseWithSave or CloseNoSave when mnuClose_Click has already
                // asked the user. Normal means nobody has asked yet.
                switch (_CloseOption)
                {
                    case CloseOptions.CloseNoSave:
                        if (_Mode == CreationMode.Existing)
                        {
                            _Flowchart.Reload();
                        }
                        else
                        {
                            _Project.RemoveFlowChart(_Flowchart);
                        }
                        break;

                    case CloseOptions.CloseWithSave:
                        // Saving goes through mnuFileSave_Click, which also names a new chart and
                        // switches the mode to Existing.
                        mnuFileSave_Click(this, null);
                        break;

                    case CloseOptions.Normal:
                        {
                            // The form is activated so the user sees which editor the prompt
                            // belongs to.
                            Activate();

                            // The caption adds the form text so the prompt names the chart.
                            switch (MessageBox.Show(Resources.Resources.ChangesMade,
                                Resources.Resources.MsgBox_ChangesMade + " (" + this.Text + ")",
                                MessageBoxButtons.YesNoCancel,
                                MessageBoxIcon.Warning))
                            {
                                case DialogResult.Cancel:
                                    e.Cancel = true;
                                    break;

                                case DialogResult.Yes:
                                    mnuFileSave_Click(this, null);
                                    break;

                                case DialogResult.No:
                                    if (_Mode == CreationMode.Existing)
                                    {
                                        _Flowchart.Reload();
                                    }
                                    else
                                    {
                                        _Project.RemoveFlowChart(_Flowchart);
                                    }
                                    break;

                                default:
                                    break;
                            } // switch
                        }
                        break;

                    default:
                        break;
                } // switch
                
            } // if
        }

        /// <summary>
        /// Runs after closing is final. It unsubscribes, raises the closed event, then releases the
        /// drawing cache, pop-up menus and cursors.
        /// </summary>
        private void LDE_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Unsubscribe to events
            Product_Closed();

            // Call global base class event
            OnLogicEditorClosed(this);

            // _NoPaint is set before the drawing cache is disposed so no paint uses the released
            // cache.
            _NoPaint = true;
            ((IDisposable)_DrawingCache).Dispose();

            // Menus and cursors may never have been created, so each one is checked for null
            // before Dispose.
            if (_RowSelectorPopUpMenu != null)
                _RowSelectorPopUpMenu.Dispose();
            if (_BlockPopUpMenu != null)
                _BlockPopUpMenu.Dispose();
            if (_BlockCursor != null)
                _BlockCursor.Dispose();
            if (_DiamondCursor != null)
                _DiamondCursor.Dispose();
            if (_RungCursor != null)
                _RungCursor.Dispose();
            if (_ContactCursor != null)
                _ContactCursor.Dispose();
            if (_ContactLeftCursor != null)
                _ContactLeftCursor.Dispose();
            if (_ContactUpCursor != null)
                _ContactUpCursor.Dispose();
            if (_CompareContactCursor != null)
                _CompareContactCursor.Dispose();
            if (_CompareContactLeftCursor != null)
                _CompareContactLeftCursor.Dispose();
            if (_CompareContactUpCursor != null)
                _CompareContactUpCursor.Dispose();
            if (_NoOpCursor != null)
                _NoOpCursor.Dispose();
            if (_CoilCursor != null)
                _CoilCursor.Dispose();
            if (_ConnectCursor != null)
                _ConnectCursor.Dispose();
            if (_PasteCursor != null)
                _PasteCursor.Dispose();
            if (_MoveCursor != null)
                _MoveCursor.Dispose();
            if (_MoveCoilCursor != null)
                _MoveCoilCursor.Dispose();
            if (_MessageCoilCursor != null)
                _MessageCoilCursor.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// Both resize handlers go through Repaint, which does nothing while minimized, spinning up
        /// or shutting down.
        /// </summary>
        private void LDE_ResizeEnd(object sender, EventArgs e)
        {
            Repaint();
        }

        private void LDE_ClientSizeChanged(object sender, EventArgs e)
        {
            Repaint();
        }

        #endregion

        /// <summary>
        /// Maps a toolbar element to the block type to place, shows a status hint, and switches the
        /// grid to BlockDrop mode with an empty selection. An element with no case keeps the
        /// previous block type.
        /// </summary>
        public void LadderToolBar_Click(LadderElementTypes ldeItem)
        {
            _CurrentLdeItem = ldeItem;
            switch (ldeItem)
            {
                case LadderElementTypes.Rung:
                    _BlockDrawingMode = BlockTypes.RungEnd;
                    OnStatusChanged(Resources.Resources.Status_RungDrop);
                    break;

                case LadderElementTypes.DecisionContact:
                    _BlockDrawingMode = BlockTypes.Decision;
                    OnStatusChanged(Resources.Resources.Status_ContactDrop);
                    break;

                case LadderElementTypes.CompareContact:
                    _BlockDrawingMode = BlockTypes.Compare;
                    OnStatusChanged(Resources.Resources.Status_ContactDrop);
                    break;

                case LadderElementTypes.ControlCoil:
                    _BlockDrawingMode = BlockTypes.Control;
                    OnStatusChanged(Resources.Resources.Status_CoilDrop);
                    break;

                case LadderElementTypes.MathCoil:
                    _BlockDrawingMode = BlockTypes.Math;
                    OnStatusChanged(Resources.Resources.Status_CoilDrop);
                    break;

                case LadderElementTypes.MessageCoil:
                    _BlockDrawingMode = BlockTypes.Message;
                    OnStatusChanged(Resources.Resources.Status_CoilDrop);
                    break;

                case LadderElementTypes.MoveCoil:
                    _BlockDrawingMode = BlockTypes.Move;
                    OnStatusChanged(Resources.Resources.Status_CoilDrop);
                    break;

                case LadderElementTypes.HorzBar:
                    _BlockDrawingMode = BlockTypes.NoOp;
                    OnStatusChanged("NoOp Block Drop");
                    break;
            }
            // The mode that was active before the drop is remembered in _CachedMode. It is not
            // overwritten when already in BlockDrop, because that would lose the earlier mode.
            if (_GridMode != GridModes.BlockDrop)
                _CachedMode = _GridMode;
            _GridMode = GridModes.BlockDrop;
            Selection_Clear();
            return;
        }

        /// <summary>
        /// Same mapping as LadderToolBar_Click, but for a toolbar drag. No status text is shown,
        /// the grid enters BlockDrag, and the cursor is set to match the block type.
        /// </summary>
        public void LadderToolBar_Drag(LadderElementTypes ldeItem)
        {
            _CurrentLdeItem = ldeItem;
            switch (ldeItem)
            {
                case LadderElementTypes.DecisionContact:
                    _BlockDrawingMode = BlockTypes.Decision;
                    break;
                case LadderElementTypes.CompareContact:
                    _BlockDrawingMode = BlockTypes.Compare;
                    break;
                case LadderElementTypes.ControlCoil:
                    _BlockDrawingMode = BlockTypes.Control;
                    break;
                case LadderElementTypes.MathCoil:
                    _BlockDrawingMode = BlockTypes.Math;
                    break;
                case LadderElementTypes.MessageCoil:
                    _BlockDrawingMode = BlockTypes.Message;
                    break;
                case LadderElementTypes.MoveCoil:
                    _BlockDrawingMode = BlockTypes.Move;
                    break;
                case LadderElementTypes.HorzBar:
                    _BlockDrawingMode = BlockTypes.NoOp;
                    break;
                case LadderElementTypes.Rung:
                    _BlockDrawingMode = BlockTypes.RungEnd;
                    break;
            }
            // Cache current mode
            if (_GridMode != GridModes.BlockDrag)
                _CachedMode = _GridMode;

            // Set new mode
            _GridMode = GridModes.BlockDrag;
            Selection_Clear();

            // The cursor follows _BlockDrawingMode, so an element with no case in the first switch
            // keeps the previous type's cursor. _CursorType groups the types: both contact kinds
            // map to Contact, and the four coil kinds map to Coil.
            switch (_BlockDrawingMode)
            {
                case BlockTypes.Decision:
                    this.Cursor = _ContactCursor;
                    _CursorType = CursorTypes.Contact;
                    break;
                case BlockTypes.Compare:
                    this.Cursor = _CompareContactCursor;
                    _CursorType = CursorTypes.Contact;
                    break;
                case BlockTypes.Control:
                    this.Cursor = _CoilCursor;
                    _CursorType = CursorTypes.Coil;
                    break;
                case BlockTypes.Math:
                    this.Cursor = _MathCoilCursor;
                    _CursorType = CursorTypes.Coil;
                    break;
                case BlockTypes.Message:
                    this.Cursor = _MessageCoilCursor;
                    _CursorType = CursorTypes.Coil;
                    break;
                case BlockTypes.Move:
                    this.Cursor = _MoveCoilCursor;
                    _CursorType = CursorTypes.Coil;
                    break;
                case BlockTypes.NoOp:
                    this.Cursor = _NoOpCursor;
                    _CursorType = CursorTypes.NoOp;
                    break;
                case BlockTypes.RungEnd:
                    this.Cursor = _RungCursor;
                    _CursorType = CursorTypes.Rung;
                    break;
                default:
                    break;
            }
        }

        #region File Menu Events

        /// <summary>
        /// The toolbar forwarders pass null sender and arguments. The menu handlers they call do
        /// not read either.
        /// </summary>
        public override void ToolBar_Cut()
        {
            mnuEditCut_Click(null, null);
        }

        public override void ToolBar_Copy()
        {
            mnuEditCopy_Click(null, null);
        }

        public override void ToolBar_Paste()
        {
            mnuEditPaste_Click(null, null);
        }

        public override void ToolBar_UnDo()
        {
            mnuEditUnDo_Click(null, null);
        }

        public override void ToolBar_ReDo()
        {
            mnuEditReDo_Click(null, null);
        }

        /// <summary>
        /// Returns the index of the first checked item, or -1 when none is checked. With items 50%,
        /// 100% and 200% and 100% checked, it returns 1.
        /// </summary>
        private int GetSelectZoomMenuIndex(ToolStripItemCollection dropDownItems)
        {
            int zoom = -1;
            for (int index = 0; index < dropDownItems.Count; index++)
            {
                ToolStripMenuItem item = dropDownItems[index] as ToolStripMenuItem;
                if (item.Checked)
                {
                    zoom = index;
                    break;
                }
            }
            return zoom;
        }

        public override void ToolBar_ZoomIn()
        {
            ToolBar_ZoomIn(mnuViewZoom);
        }

        public override void ToolBar_ZoomOut()
        {
            ToolBar_ZoomOut(mnuViewZoom);
        }

        /// <summary>
        /// Applies a zoom given as its menu text, such as "100%". It checks that menu item, makes
        /// sure the factor table exists, and looks the string up in _ZoomFactors.
        /// </summary>
        public override void ZoomEditor(string zoomFactor)
        {
            SetZoomMenu(mnuViewZoom.DropDownItems, zoomFactor);

            // Just a fail-safe mechanism
            if (_ZoomFactors == null)
                CalculateZoomFactors();

            // Before Zoom
            int targetV = LadderChartContainer.VerticalScrollBar.HostBar;
            int targetH = LadderChartContainer.HorizontalScrollBar.HostBar;
            int topTick = LadderChartContainer.TopTick;
            int bottomTick = LadderChartContainer.BottomTick;
            float vertLocation = _Mouse.VertLocation;
            int leftTick = LadderChartContainer.LeftTick;
            int rightTick = LadderChartContainer.RightTick;
            float horzLocation = _Mouse.HorzLocation;
            // Set Flowchart and Panel Zoom
            float zoom = _ZoomFactors[zoomFactor].ZoomFactor;
            // Work happens only when the factor differs from the current horizontal scale. Both
            // axes get the same factor, and the chart stores the zoom string so it can be restored
            // later.
            if (LadderChartContainer.Zoom.sx != zoom)
            {
                // Save
                _Flowchart.Zoom = zoomFactor;

                LadderChartContainer.Zoom.sx = zoom;
                LadderChartContainer.Zoom.sy = zoom;

                Tracer.PaintTrace.TraceEvent(TraceEventType.Verbose,
                    10, string.Format(
                    "New Zoom Factor: ({0},{1})", LadderChartContainer.Zoom.sx,
                    LadderChartContainer.Zoom.sy));
                Invalidate(RedrawModes.All);
                // Focus goes back to the chart container after the redraw request.
                LadderChartContainer.Focus();
            }
        }

        #endregion

        #region File Menu Events

        /// <summary>
        /// A new chart is named through the rename dialog before OnChartSaved. The title then shows
        /// the chart name, and the mode becomes Existing so later saves skip the dialog.
        /// </summary>
        private void mnuFileSave_Click(object sender, EventArgs e)
        {
            if (_Mode == CreationMode.New)
            {
                using (DlgFlowChartRename diag = new DlgFlowChartRename())
                {
                    diag.SetupHideCancel(_IHost.DialogOwner,
                        _Project, _Flowchart);
                    diag.StartPosition = FormStartPosition.CenterParent;
                    _IHost.ShowModalDialog(diag);
                }
            }
            // Call Save
            OnChartSaved();
            this.Text = _Flowchart.Name;
            _Mode = CreationMode.Existing;
        }

        /// <summary>
        /// Save As on a chart that has never been saved falls back to a normal save, because that
        /// path already asks for a name.
        /// </summary>
        private void mnuFileSaveAs_Click(object sender, EventArgs e)
        {
            if (_Mode == CreationMode.New)
            {
                // Created reverts back to Normal Save
                mnuFileSave_Click(sender, e);
            }
            else
            {
                SaveAs();
            }
        }

        /// <summary>
        /// Asks about unsaved changes only when no close option is set yet. The answer is stored in
        /// _CloseOption so LDE_FormClosing acts on it without asking again. Cancel returns without
        /// closing.
        /// </summary>
        private void mnuClose_Click(object sender, EventArgs e)
        {
            if (_CloseOption == CloseOptions.Normal && _Flowchart.ChangesMade)
            {
                switch (MessageBox.Show( Resources.Resources.ChangesMade,
                    Resources.Resources.MsgBox_ChangesMade + " (" + this.Text + ")",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Warning))
                {
                    case DialogResult.Yes:
                        _CloseOption = CloseOptions.CloseWithSave;
                        break;

                    case DialogResult.No:
                        _CloseOption = CloseOptions.CloseNoSave;
                        break;

                    case DialogResult.Cancel:
                        return;

                    default:
                        break;
                }
            }
            Close();
        }

        private void mnuFilePrint_Click(object sender, EventArgs e)
        {
            FilePrint(sender, e);
        }

        private void mnuFilePrintPreview_Click(object sender, EventArgs e)
        {
            FilePrintPreview(sender, e);
        }

        #endregion

        #region Edit Menu Events

        /// <summary>
        /// Refreshes the Edit menu when it opens. Everything is disabled while online. Delete needs
        /// exactly one selected element that IsElementDeleteOK accepts. Undo and redo show the top
        /// entry's description unless their stack is empty or a connection is in progress. Cut,
        /// copy and paste are always disabled at the end.
        /// </summary>
        public override void EditDropDownOpening()
        {
            if (_IHost.IsOnline)
            {
                EditMenuItemEnable(false, EditMenuItems.All);
                return;
            }

            // Only allow up to 1 block to be selected
            // Also, don't allow Rungs and/or order blocks to be deleted
            mnuEditDelete.Enabled = ((_Selection.BlockAddresses.Count == 1) &&
                IsElementDeleteOK(_Selection.BlockAddresses[0]));

            // No Recorder, no undo
            if ((_Recorder.UnDoStack.Count == 0) ||
                _ConnectMode == ConnectModes.InProcess)
            {
                mnuEditUnDo.Text = Resources.Resources.UnDo_Menu_NothingToUndo;
                EditMenuItemEnable(false, EditMenuItems.UnDo);
            }
            else
            {
                mnuEditUnDo.Text = string.Format(Resources.Resources.UnDo_Menu,
                    _Recorder.UnDoStack.Peek().Description);
                EditMenuItemEnable(true, EditMenuItems.UnDo);
            }

            // No Recorder, no redo
            if ((_Recorder.ReDoStack.Count == 0) ||
                _ConnectMode == ConnectModes.InProcess)
            {
                mnuEditReDo.Text = Resources.Resources.ReDo_Menu_NothingToRedo;
                EditMenuItemEnable(false, EditMenuItems.ReDo);
            }
            else
            {
                mnuEditReDo.Text = string.Format(Resources.Resources.ReDo_Menu,
                    _Recorder.ReDoStack.Peek().Description);
                EditMenuItemEnable(true, EditMenuItems.ReDo);
            }

            // Cut / Copy / Paste
            EditMenuItemEnable(false, EditMenuItems.CCP);
        }

        /// <summary>
        /// EditMenuItems is used as flags, so each bit is tested on its own and a combined value
        /// such as Cut | Copy sets several items. OnEditStateChanged is raised once with the whole
        /// set.
        /// </summary>
        public override void EditMenuItemEnable(bool enableState, EditMenuItems items)
        {
            if ((items & EditMenuItems.Cut) == EditMenuItems.Cut)
            {
                mnuEditCut.Enabled = enableState;
            }
            if ((items & EditMenuItems.Copy) == EditMenuItems.Copy)
            {
                mnuEditCopy.Enabled = enableState;
            }
            if ((items & EditMenuItems.Paste) == EditMenuItems.Paste)
            {
                mnuEditPaste.Enabled = enableState;
            }
            if ((items & EditMenuItems.UnDo) == EditMenuItems.UnDo)
            {
                mnuEditUnDo.Enabled = enableState;
            }
            if ((items & EditMenuItems.ReDo) == EditMenuItems.ReDo)
            {
                mnuEditReDo.Enabled = enableState;
            }
            OnEditStateChanged(enableState, items);
        }

        /// <summary>
        /// Cut and copy do nothing while online. _PopUpMenu is cleared to mark the request as
        /// coming from the menu. Afterward, Paste is enabled only if the paste buffer holds items.
        /// </summary>
        private void mnuEditCut_Click(object sender, EventArgs e)
        {
            if (_IHost.IsOnline)
            {
                return;
            }
            _PopUpMenu = false;
            CCP_Cut();

            // Paste Buffer has some Items
            EditMenuItemEnable(_PasteBuffer.Count > 0, EditMenuItems.Paste);
        }

        private void mnuEditCopy_Click(object sender, EventArgs e)
        {
            if (_IHost.IsOnline)
            {
                return;
            }
            _PopUpMenu = false;
            CCP_Copy();

            // Paste Buffer has some Items
            EditMenuItemEnable(_PasteBuffer.Count > 0, EditMenuItems.Paste);
        }

        /// <summary>
        /// Does nothing when the paste buffer is empty. Otherwise it disables cut and copy, puts
        /// the grid in Paste mode, and calls Mouse_Enter so the paste state is applied before the
        /// mouse moves.
        /// </summary>
        private void mnuEditPaste_Click(object sender, EventArgs e)
        {
            if (_IHost.IsOnline)
            {
                return;
            }
            _PopUpMenu = false;
            if (_PasteBuffer.Count > 0)
            {
                EditMenuItemEnable(false, EditMenuItems.Cut | EditMenuItems.Copy);
                _GridMode = GridModes.Paste;
                Mouse_Enter(this, new EventArgs());
            }
        }

        private void mnuEditDelete_Click(object sender, EventArgs e)
        {
            if (_IHost.IsOnline)
            {
                return;
            }

            // Only a single selected element is deleted. The delete command shows its own
            // confirmation, and the selection is cleared afterward.
            if (_Selection.BlockAddresses.Count == 1)
            {
                // The command class does the confirm message
                UI_DeleteRungElement(_Selection.BlockAddresses[0]);
                Selection_Clear();
            }
        }

        /// <summary>
        /// Shows the goto dialog. A block number (anything other than -1) takes precedence, and an
        /// unknown number closes silently. Otherwise, a cell holding a block jumps to that block's
        /// address, and an empty cell is scrolled to and selected directly.
        /// </summary>
        private void mnuEditGoto_Click(object sender, EventArgs e)
        {
            using (DlgGotoCell diag = new DlgGotoCell())
            {
                diag.Setup(this, _Flowchart, LadderChartContainer.NumberOfRows,
                    LadderChartContainer.NumberOfCols, false);
                _IHost.ShowModalDialog(diag);
                if (diag.Result == DialogResult.OK)
                {
                    if (diag.GoToBlock != -1)
                    {
                        BlockBase block = _Flowchart.BlockReferenceForNumber(
                            diag.GoToBlock);
                        if (block == null)
                        {
                            return;
                        }
                        GotoBlock(block.Address);
                    }
                    else
                    {
                        if (_Cells[diag.GoToCell] != null &&
                            _Cells[diag.GoToCell].Block != null)
                        {
                            GotoBlock(_Cells[diag.GoToCell].Block.Address);
                        }
                        else
                        {
                            // Restore if we are minimized to move to.
                            if (WindowState == System.Windows.Forms.FormWindowState.Minimized)
                            {
                                WindowState = System.Windows.Forms.FormWindowState.Normal;
                            }
                            LadderChartContainer.SetTopCell(diag.GoToCell);
                            Selection_Clear();
                            Selection_AddCell(diag.GoToCell);
                            Invalidate(RedrawModes.All);
                        }
                    }
                }
            }
        }

        // undo redo

        private void mnuEditUnDo_Click(object Sender, EventArgs e)
        {
            if (_IHost.IsOnline)
            {
                return;
            }

            if (_Recorder.UnDoStack.Count == 0)
            {
                return;
            }

            // Undo runs as a command through _CommandService, with this editor as the command
            // parameter. An empty undo stack returns before any command is built.
            UnDoParameter param = new UnDoParameter(this);
            UnDoCommand cmd = new UnDoCommand(param);
            _CommandService.Execute(cmd);
        }

        private void mnuEditReDo_Click(object Sender, EventArgs e)
        {
            if (_IHost.IsOnline)
            {
                return;
            }

            if (_Recorder.ReDoStack.Count == 0)
            {
                return;
            }

            // Redo mirrors undo: it returns early on an empty stack and otherwise goes through
            // _CommandService.
            ReDoParameter param = new ReDoParameter(this);
            ReDoCommand cmd = new ReDoCommand(param);
            _CommandService.Execute(cmd);
        }

        /// <summary>
        /// The recorder's undo and redo requests take the same path as the menu items, including
        /// the online check.
        /// </summary>
        public override void Recorder_EditUnDo()
        {
            mnuEditUnDo_Click(null, null);
        }

        public override void Recorder_EditReDo()
        {
            mnuEditReDo_Click(null, null);
        }

        #endregion

        #region View Menu Events

        public override void ViewDropDownOpening()
        {
            // The checkmark is synced with the magnifier state each time the View menu opens.
            mnuViewBlockMagnifier.Checked = _IHost.BlockMagnifierForm.MagnifierEnabled;
        }

        private void mnuViewZoom_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            // The item's Tag plus "%" forms the zoom key. A Tag of 150 gives "150%", which is
            // applied and then announced through OnZoomChanged.
            string zoom = item.Tag + "%";
            ZoomEditor(zoom);
            OnZoomChanged(zoom);
        }

        private void mnuViewBlocksOrRungs_Click(object sender, EventArgs e)
        {
            // The menu text names the view the next click switches to, not the current one.
            _BlockPaintMode = !_BlockPaintMode;
            mnuViewBlocksOrRungs.Text = _BlockPaintMode ? "View Rungs" : "View Blocks";
            ViewBlocksOrLadder();
        }

        /// <summary>
        /// The toolbar version of the toggle, which updates both the menu text and the button text.
        /// </summary>
        public void tsbtnViewBlocksOrLadder(ToolStripButton tsButton)
        {
            _BlockPaintMode = !_BlockPaintMode;
            mnuViewBlocksOrRungs.Text = _BlockPaintMode ? "View Rungs" : "View Blocks";
            tsButton.Text = _BlockPaintMode ? "View Rungs" : "View Blocks";
            ViewBlocksOrLadder();
        }

        /// <summary>
        /// Switches between block view and ladder view with painting suppressed. Block view
        /// generates auto-routed connectors and forces the magnifier on. Ladder view deletes all
        /// connectors and restores the magnifier state saved on entering block view. All text is
        /// laid out again before the redraw.
        /// </summary>
        public void ViewBlocksOrLadder()
        {
            _NoPaint = true;
            OnLadderBlockViewChanged(_BlockPaintMode);
            if (_BlockPaintMode)
            {
                AutoRouteGenerate();
                // The magnifier state is saved before it is forced on, so returning to ladder view
                // can restore the user's setting.
                _PriorBlockMagnifier = _IHost.BlockMagnifierForm.MagnifierEnabled;

                // Line up x and y on whether need to do things
                if (_IHost.BlockMagnifierForm != null && _IHost.BlockMagnifierForm.MagnifierEnabled)
                {
                    // The magnifier form is hidden before its enabled flag changes.
                    _IHost.BlockMagnifierForm.Visible = false;
                }
                _IHost.BlockMagnifierForm.MagnifierEnabled = true;
                mnuViewBlockMagnifier.Checked = true;
            }
            else
            {
                DeleteAllConnectors();
                if (_IHost.BlockMagnifierForm != null && _IHost.BlockMagnifierForm.MagnifierEnabled)
                {
                    _IHost.BlockMagnifierForm.Visible = false;
                }
                _IHost.BlockMagnifierForm.MagnifierEnabled = _PriorBlockMagnifier;
                mnuViewBlockMagnifier.Checked = _PriorBlockMagnifier;
            }
            Layout_AllText();

            _NoPaint = false;
            Invalidate(RedrawModes.All);
        }

        private void mnuViewBlockMagnifier_Click(object sender, EventArgs e)
        {
            // Line up x and y on whether need to do things
            if (_IHost.BlockMagnifierForm != null && _IHost.BlockMagnifierForm.MagnifierEnabled)
            {
                _IHost.BlockMagnifierForm.Visible = false;
            }
            _IHost.BlockMagnifierForm.MagnifierEnabled = !_IHost.BlockMagnifierForm.MagnifierEnabled;
            mnuViewBlockMagnifier.Checked = _IHost.BlockMagnifierForm.MagnifierEnabled;
        }

        /// <summary>
        /// Clears the inside and outside text of every block that has comments or an expression,
        /// then calls Layout_AllText to lay out all block text again.
        /// </summary>
        private void mnuViewRefresh_Click(object sender, EventArgs e)
        {
            foreach (BlockBase b in this.FlowChart.Blocks)
            {
                string inside = "", outside = "";
                if (b.Comments != "" || b.ExpressionStr != "")
                {
                    b.InsideText = inside;
                    b.OutsideText = outside;
                }
            }
            Layout_AllText();
        }

        #endregion

        #region Magic... Ported from Old CODE

        /* Magic Accessors */

        public override FCEConnectorList FCEConnectors
        {
            get
            {
                return _FCEConnectors;
            }
            set
            {
                _FCEConnectors = value;
            }
        }

        /// <summary>
        /// The window title is rebuilt from the Title_Open format with the new chart name.
        /// </summary>
        public override void FlowChartRenamed()
        {
            this.Text = string.Format(Resources.Resources.Title_Open,
                _Flowchart.Name);
        }

        /// <summary>
        /// Restores the editor's menu state when it becomes active. It throws if there is no chart,
        /// then applies the chart's stored zoom. When not monitoring, cut, copy and paste are
        /// passed false, and undo and redo are enabled according to their stack counts.
        /// </summary>
        public override void SetLogicEditorState()
        {
            if (_Flowchart == null)
            {
                throw new Exception("FCE w/null Flowchart??? (SCR 80: How does this ever happen?)");
            }

            // Zoom
            ZoomEditor(_Flowchart.Zoom);
            OnZoomChanged(_Flowchart.Zoom);

            if (!_IHost.IsMonitoring)
            {
                bool enableBool = (_Selection != null && Selection_ItemsSelected);
                EditMenuItemEnable(false,
                   EditMenuItems.Cut | EditMenuItems.Copy);

                // Paste
                enableBool = (_PasteBuffer != null && _PasteBuffer.Count > 0);
                EditMenuItemEnable(
                    false, EditMenuItems.Paste);

                // UnDo Stack/Edit Menu Item
                enableBool = (_Recorder != null && _Recorder.UnDoStack.Count > 0);
                EditMenuItemEnable(enableBool, EditMenuItems.UnDo);


                // ReDo Stack/Edit Menu Item
                enableBool = (_Recorder != null && _Recorder.ReDoStack.Count > 0);
                EditMenuItemEnable(enableBool, EditMenuItems.ReDo);
            }
        }

        #endregion

        #region Selection Helpers and Accessors

        /// <summary>
        /// Returns the root address of the block under the edit address. The result is None when
        /// the address is out of range, the owning block's root address for a non-root cell, and
        /// otherwise the address unchanged. For example, a cell at row 4 in a block rooted at row 3
        /// in the same column gives row 3.
        /// </summary>
        public BlockAddress EditRootBlockAddress()
        {
            BlockAddress newAddress = BlockAddress.None;
            BlockAddress address = _EditBlockAddress;
            if (address.Col < 0 || address.Col > LadderChartContainer.NumberOfCols ||
                address.Row < 0 || address.Row > LadderChartContainer.NumberOfRows)
            {
                newAddress = BlockAddress.None;
            }
            else if (_Cells[address] != null && !_Cells[address].IsRootCell && _Cells[address].RootCell != null)
            {
                newAddress = _Cells[address].RootCell.Address;
            }
            else
            {
                newAddress = address;
            }
            return newAddress;
        }

        /// <summary>
        /// Replaces the selection with one cell and redraws only the affected cells instead of the
        /// whole view.
        /// </summary>
        public override void Select_Block(BlockAddress Address)
        {
            Selection_Clear();
            Selection_AddCell(Address);
            _Selection.AffectedCells.Redraw();
        }

        #endregion

        /// <summary>
        /// Scrolls the block's cell to the top, selects it, and moves the debug focus to a new
        /// address object so later arrow-key moves start from there.
        /// </summary>
        public void GotoBlock(BlockAddress address)
        {
            LadderChartContainer.SetTopCell(address);
            Selection_Clear();
            Selection_AddCell(address);
            _DebugCellFocusAddress = new BlockAddress(address);
            Invalidate(RedrawModes.All);
        }


        /// <summary>
        /// Easier access to the invalidate in certain situations.
        /// </summary>
        public override void Repaint()
        {
            // Redraws only when the form is not spinning up, the host is not shutting down, the
            // form is not being disposed, and the window is not minimized. With auto zoom on, the
            // zoom factors are recalculated first so they fit the current size.
            if (!_SpinningUp && !_IHost.IsShuttingDown &&
                !Disposing && WindowState !=
                 System.Windows.Forms.FormWindowState.Minimized)
            {
                if (_AutoZoom)
                    CalculateZoomFactors();

                Invalidate(RedrawModes.All);
            }
        }
        /// <summary>
        /// Builds a new blank chart on a 5-row panel as wide as the product allows, as a rung's
        /// coil sits in the last column. The Enable block sits at cell 0,0, and one rung is
        /// inserted at row 1.
        /// </summary>
        public override void New()
        {
            // Set the may FCE creation mode
            _Mode = CreationMode.New;

            // Setup the Controls
            int row = 5;
            // The column count comes from the product's limit, while the row count starts at 5.
            int col = App.Product.MaxNumberCols;
            LadderChartContainer.SetPanelSize(row, col);

            // Create a cells array
            _Cells = new Cells(LadderChartContainer.NumberOfRows,
                LadderChartContainer.NumberOfCols, LadderChartContainer);

            // Add Enable to Cells... at row 0,0
            EnableBlock enable = new EnableBlock(_Flowchart);
            enable.Row = 0;
            enable.Col = 0;
            _Flowchart.AddBlock(enable, true);
            // The Enable block is added to both the chart and the cell grid, so the grid knows
            // that cell 0,0 is occupied.
            _Cells[0, 0] = new Cell(0, 0);
            _Cells[0, 0].Block = enable;

            // Add one more row
            LDE_InsertRung(1);

            // Set the Prefs
            SetPreferences();

            // Calculate Zoom factors
            CalculateZoomFactors();

            // updating block texts
            Layout_CellText(_Cells[0, 0]);

            _RowColSelectorVisible = true;

            // Top Cell
            LadderChartContainer.SetTopCell(new BlockAddress(0, 0));

            this.Text = _Flowchart.Name;
            // While the editor is spinning up, the viewport redraw is skipped.
            if (!_SpinningUp)
                Invalidate(RedrawModes.ViewPort);

            // Instantiate and start the recorder
            _Recorder = new UndoRedo.Recorder(this);

            // The recorder starts in the Stopped state, so building the new chart is not recorded
            // as undoable steps.
            _Recorder.State = UndoRedo.RecorderStates.Stopped;

            // Errors from loading the user preferences are joined one per line and shown in a
            // single message.
            if (App.PrefMgr[PrefType.User].Errors.Count > 0)
            {
                StringBuilder b = new StringBuilder();
                foreach (string s in App.PrefMgr[PrefType.User].Errors)
                {
                    b.Append(s);
                    b.Append(Environment.NewLine);
                }
                MessageBox.Show(string.Format(
                    Resources.Resources.Preferences_XML_Error_New, b.ToString()),
                    Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
    }
}
