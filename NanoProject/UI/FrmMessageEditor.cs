/*
 * Edits one device message as a grid of 80 CharPanel cells, indexed as line * 20 + column, showing
 * 4 lines of 20 cells in normal size or 2 lines of 10 in large size. Each cell holds nothing, one
 * plain character, one symbol token, or one slice of a multi-cell data entry or data display
 * field. When a message is chosen, LoadMessagePanel fills the cells, and _WorkingMessage is built
 * from the project's stored message. SaveMessagePanel rebuilds _WorkingMessage from the cells
 * before every change check, save, copy or close, and SaveWorkingToMiddleTier writes it back into
 * the project and raises MessageChanged. Key events reach the form first (KeyPreview) while an
 * offscreen text box holds focus. _FocusPnlInx and _Selection track the focused cell or field, and
 * every focus move is bracketed by LooseFocus and SetFocus so that both the old and the new cells
 * repaint.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using NanoProject.Blocks;
using static NanoProject.NanoConfig;
using NanoProject.UI.CustomControls;
using Utilities;
using NanoProject.UI.Resources;

namespace NanoProject.UI
{
    public sealed partial class FrmMessageEditor : Form, IDataItemValidation, IToolBarButtonHandler
    {
        #region Fields

        /// <summary>
        /// Supplies the online flag, the dialog owner, the connection-state event and the
        /// unhandled-exception flag that FormClosing checks; assigned in Setup, which must run
        /// before Load.
        /// </summary>
        IHost _Host;
        IProject _Project;
        /// <summary>
        /// Error list handed to the ExpressionOperand created in Setup for the data display item
        /// picker.
        /// </summary>
        ErrorList _Errors = new ErrorList();
        /// <summary>
        /// True from the constructor until the end of Load. While it is set,
        /// cboMessages_SelectedIndexChanged and cboDataDisplayType_SelectionIndexChanged return at
        /// once, so selecting the initial message in Load neither prompts nor loads.
        /// </summary>
        bool _SpinningUp;
        /// <summary>
        /// Stays false until Load has created _CharPanels and _LineClearChkBoxes.
        /// FrmMessageEditor_Resize indexes both arrays, so it returns early until then, including
        /// for size events raised while the form is being built.
        /// </summary>
        bool _OkToResize;

        /// <summary>
        /// Set only while cboMessages is put back to the previous index after the user cancels a
        /// change. The SelectedIndexChanged event raised by that assignment then returns at once
        /// instead of prompting a second time.
        /// </summary>
        bool _IgnoreMessageChange;

        /// <summary>
        /// The editable message. SaveMessagePanel clears and refills it from the cells, and it is
        /// then compared with _Project.Messages[_PrevMessageIndex] to decide whether there are
        /// unsaved changes.
        /// </summary>
        Message _WorkingMessage;

        /// <summary>
        /// Visible grid width. Resize sets it to 20 in normal size or 10 in large size, but cell
        /// indices always step by _MaxCellsPerLine, so columns 10 to 19 are hidden in large mode.
        /// </summary>
        int _CellsPerLine = _MaxCellsPerLine;
        /// <summary>
        /// Visible line count: 4 in normal size and 2 in large size. Rows at or beyond it are
        /// hidden, and the navigation methods wrap around at this limit.
        /// </summary>
        int _LinesPerMessage = _MaxLinesPerMessage;
 
        /// <summary>
        /// Index passed to Setup. Load selects it in cboMessages and loads that message into the
        /// cells.
        /// </summary>
        int _InitialMessageIndex;
	    /// <summary>
	    /// Index of the message currently in the cells. It is the slot every save and change check
	    /// uses, and it is updated in Load and at the end of each accepted message change.
	    /// </summary>
	    int _PrevMessageIndex;

        CharPanel[] _CharPanels;

        /// <summary>
        /// Focused cell. When the focus is on a field, it is normally the field's first cell,
        /// because clicks and loads move it there.
        /// </summary>
        int _FocusPnlInx;
        /// <summary>
        /// Cells painted in the focus color; CharPanel_Paint checks membership. SetFocus,
        /// LooseFocus and the insert handlers replace the list rather than editing it.
        /// </summary>
        List<int> _Selection;
        /// <summary>
        /// First cell of the message's single data entry field, or -1 when there is none.
        /// btnInsertDataEntryField_Click uses it to offer replacing the existing field.
        /// </summary>
        int _DataEntryIndex;
        /// <summary>
        /// Lets the first KeyPress after Load through even when the offscreen text box does not yet
        /// have focus; it is cleared by the first key that KeyPress accepts.
        /// </summary>
        bool _JustLoaded;
        /// <summary>
        /// How FormClosing treats pending changes. btnClose_Click sets it from the user's answer,
        /// so FormClosing does not ask again.
        /// </summary>
        CloseOptions _CloseOption = CloseOptions.Normal;

        /// <summary>
        /// 20 cells times 4 lines gives the 80 cells in _MaxCharsPerMessage; the navigation and
        /// layout arithmetic relies on this stride.
        /// </summary>
        const int _MaxCellsPerLine = 20;
        const int _MaxLinesPerMessage = 4;
        const int _MaxCharsPerMessage = 80;

        /// <summary>
        /// One line-clear check box per line, filled in Load with index equal to the line number.
        /// </summary>
        CheckBox[] _LineClearChkBoxes;

        // Local copies of the Data Tables used in the combo.
        DataTable _DataEntryTypeDT;
        /// <summary>
        /// Data display token table. It is set from DataDisplayTokensDT when the combo drops down,
        /// and from the invariant table while data display fields are loaded.
        /// </summary>
        DataTable _DataDisplayTypeDT;
        /// <summary>
        /// True while cboDataDisplayType is being bound, so the SelectedValueChanged raised by
        /// binding is ignored until the binding is complete.
        /// </summary>
        bool _DataDisplayDataSourceChanging;

        /// <summary>
        /// Upper limit on the cell pitch in pixels: 45 in normal size and 90 in large size. Resize
        /// takes the smaller of this and the space available.
        /// </summary>
        int _CellSize = 45;
        /// <summary>
        /// Data item chosen for the next data display insert. It is shared with
        /// diEntryDataDisplayItem through Setup, and cleared on load, on clear and after each
        /// insert.
        /// </summary>
        ExpressionOperand _DisplayOperand;
        /// <summary>
        /// Font family and size that Resize computes and CharPanel_Paint uses to draw text.
        /// </summary>
        string _MessageFontFamily;
        float _MessageFontSize;

        /// <summary>
        /// Background brushes for each cell type and for selected cells, created in SetPreferences
        /// from project color preferences.
        /// </summary>
        Brush _EmptyBackColorBrush;
        Brush _FocusBackColorBrush;
        Brush _RegularBackColorBrush;
        Brush _DataEntryBackColorBrush;
        Brush _DisplayItemBackColorBrush;

        /// <summary>
        /// Text brushes for plain, data entry and data display cells.
        /// </summary>
        Brush _RegularBrush;
        Brush _DataEntryBrush;
        Brush _DisplayItemBrush;

        /// <summary>
        /// 16 by 16 images shown on the symbol insert buttons, built in Load.
        /// </summary>
        ImageList _SymbolImages;
        /// <summary>
        /// Set while code changes the size radio buttons, either in LoadMessagePanel or when a size
        /// change is reverted, so optCharacterSize_CheckChanged does not ask to clear the message.
        /// </summary>
        bool _ignoreSizeChangeEvents = false;

        #endregion

        #region Events

        /// <summary>
        /// Static event, so subscribers hear from every editor instance. btnSave_Click raises it
        /// with a formatted status line.
        /// </summary>
        public delegate void StatusChangedDelegate(string status);
        public static event StatusChangedDelegate StatusChanged;
        void OnStatusChanged(string status)
        {
            // The null check means raising the event with no subscribers does nothing; the same
            // pattern is used in the other three raisers.
            if (StatusChanged != null)
            {
                StatusChanged(status);
            }
        }

        /// <summary>
        /// Raised from FormClosed after the image list and brushes are disposed.
        /// </summary>
        public delegate void EditorClosedDelegate();
        public static event EditorClosedDelegate EditorClosed;
        void OnEditorClosed()
        {
            if (EditorClosed != null)
            {
                EditorClosed();
            }
        }

        /// <summary>
        /// Setup raises it with false and EditMenuItems.All when the editor opens.
        /// </summary>
        public delegate void EditStateChangedDelegate(bool enableState, EditMenuItems items);
        public static event EditStateChangedDelegate EditStateChanged;
        void OnEditStateChanged(bool enableState, EditMenuItems items)
        {
            if (EditStateChanged != null)
            {
                EditStateChanged(enableState, items);
            }
        }

        /// <summary>
        /// Raised by SaveWorkingToMiddleTier with the id of the message just written into the
        /// project.
        /// </summary>
        public delegate void MessageChangedDelegate(long messageId);
        public static event MessageChangedDelegate MessageChanged;
        void OnMessageChanged(long messageId)
        {
            if (MessageChanged != null)
            {
                MessageChanged(messageId);
            }
        }


        #endregion

        #region Properties and Methods

        /// <summary>
        /// Asks if data has been changed since the most recent open/save if 
        /// so will attempt to save.
        /// </summary>
        /// <returns>TRUE if there are changes that have not been saved, otherwise FALSE</returns>
        /// <remarks>Saves data in order to accurately compare.  This could become a problem
        /// if this returns TRUE and the host tries to cancel the save operation.</remarks>
        public bool HasPendingChange
        {
            // Reading this property has a side effect: the cells are first written into
            // _WorkingMessage, so typing that has not been saved counts as a change.
            get
            {
                SaveMessagePanel(_WorkingMessage);
                // Compares the freshly rebuilt working message with the stored entry for the
                // message in the cells, using Message's != operator.
                return _WorkingMessage != _Project.Messages[_PrevMessageIndex];
            }
        }

        /// <summary>
        /// Gets or sets state of close select by user.
        /// </summary>
        /// <returns>ConfigMisMatchOptions enumerator.</returns>
        /// <remarks>
        /// Started as BOOL to indicate close w/ or w/o saving.  Enum was neccessary for error condition.
        /// </remarks>
        public CloseOptions CloseOption
        {
            get { return _CloseOption; }
            set { _CloseOption = value; }
        }

        /// <summary>
        /// Method to retrieve the message index of the last message open by the operator,
        /// so that the message can be displayed upon exit/entry to the edit state.
        /// </summary>
        public int OpenMessageIndex
        {
            // The same value as _PrevMessageIndex, that is, the message currently loaded in the
            // cells.
            get { return _PrevMessageIndex; }
        }

        #endregion

        #region Constructor and Setup

        /// <summary>
        /// Runs before Setup, so it touches only controls and local state and does not use the host
        /// or the project.
        /// </summary>
        internal FrmMessageEditor()
        {
            // Set before InitializeComponent so that handlers fired while the form is being built
            // return early.
            _SpinningUp = true;
            _OkToResize = false;
            // Created here because LooseFocus and CharPanel_Paint read _Selection and must never
            // find it null.
            _Selection = new List<int>();

            InitializeComponent();

            // Set up control for use as a custom control that combines the 
            // DIEntryTextBox and armed find button.
            btnDataDisplayItemFind.Left = diEntryDataDisplayItem.Right;
            // Places the find button flush against the right edge of the item text box, at the
            // same top and height, so the two look like one control.
            btnDataDisplayItemFind.Top = diEntryDataDisplayItem.Top;
            btnDataDisplayItemFind.Height = diEntryDataDisplayItem.Height;
            btnDataDisplayItemFind.Width = btnDataDisplayItemFind.Width;

            // Get the Hidden TextBox off screen.
            txtHiddenCharPanelFocus.Left = -100;

            // Hands the item and subtype labels to the custom text box so it can update them.
            diEntryDataDisplayItem.ControlLabel = lblDataDisplayItem;
            diEntryDataDisplayItem.SubTypeLabel = lblDataDisplaySubType;
            // Overrides the designer's false value for IgnoreSubType.
            diEntryDataDisplayItem.IgnoreSubType = true;

            // Set fancy arrows
            btnFirstMessage.Text = "|◄";
            // Captions for the first, previous, next and last message buttons.
            btnPrevMessage.Text = "◄";
            btnNextMessage.Text = "►";
            btnLastMessage.Text = "►|";
        }

        /// <summary>
        /// Called by the Edit State once this form is opened.
        /// </summary>
        internal void Setup(IHost host, IProject project, int initialMessageIndex)
        {
            // Must be called before the form loads, because Load and LoadMessagePanel read _Host,
            // _Project, _InitialMessageIndex and _DisplayOperand.
            _Host = host;
            _Project = project;
            _InitialMessageIndex = initialMessageIndex;
            OnEditStateChanged(false, EditMenuItems.All);

            // The operand holds the data item chosen for data display inserts. The text box and
            // its find button work on this same object, so its DiType and LogicalID are read later
            // when a field is inserted.
            _DisplayOperand = new ExpressionOperand(_Project, _Errors);
            diEntryDataDisplayItem.Setup(project, this, _DisplayOperand, btnDataDisplayItemFind);

            // Creates the brushes here, before Load, because Load and LoadMessagePanel paint the
            // cells directly.
            SetPreferences();

            // Var. for this form to conditionalize actions for online
            chkClearLine0.Enabled = !_Host.IsOnline;
            // While the host is online, every editing control is disabled.
            // FrmMessageEditor_OnNanoConnectionStateChange toggles the same set of controls when
            // the connection changes.
            chkClearLine1.Enabled = !_Host.IsOnline;
            chkClearLine2.Enabled = !_Host.IsOnline;
            chkClearLine3.Enabled = !_Host.IsOnline;
            grpInsertDataEntryField.Enabled = !_Host.IsOnline;
            grpInsertDisplayDI.Enabled = !_Host.IsOnline;
            grpInsertSymbol.Enabled = !_Host.IsOnline;
            btnClear.Enabled = !_Host.IsOnline;
            btnCopyTo.Enabled = !_Host.IsOnline;
            btnSave.Enabled = !_Host.IsOnline;
            grpDestination.Enabled = !_Host.IsOnline;
            // The destination group is shown only when the module in BaseSlot1 reports HardwareID
            // 2. It is enabled by the online flag alone.
            grpDestination.Visible = _Project.Configuration.ModuleConfigList[ModuleTypes.BaseSlot1].
                HardwareID == 2;

        }
        #endregion


        #region Host IToolBarButtonHandler Implementation

        public void SetPreferences()
        {
            // The prefix must be set before the lookups, because each color key below is read
            // under it. Resize sets the same prefix before it reads the font.
            Utilities.App.PrefMgr[PrefType.Project].Prefix = "Nano.MessageEditor";
            _EmptyBackColorBrush = new SolidBrush(Utilities.App.PrefMgr[PrefType.Project].GetColor("BackColorEmpty"));
            _FocusBackColorBrush = new SolidBrush(Utilities.App.PrefMgr[PrefType.Project].GetColor("BackColorSelected"));
            _RegularBackColorBrush = new SolidBrush(Utilities.App.PrefMgr[PrefType.Project].GetColor("BackColorRegular"));
            _DataEntryBackColorBrush = new SolidBrush(Utilities.App.PrefMgr[PrefType.Project].GetColor("BackColorDataEntry"));
            _DisplayItemBackColorBrush = new SolidBrush(Utilities.App.PrefMgr[PrefType.Project].GetColor("BackColorDisplayItem"));

            _RegularBrush = new SolidBrush(Utilities.App.PrefMgr[PrefType.Project].GetColor("ForeColorRegular"));
            _DataEntryBrush = new SolidBrush(Utilities.App.PrefMgr[PrefType.Project].GetColor("ForeColorDataEntry"));
            _DisplayItemBrush = new SolidBrush(Utilities.App.PrefMgr[PrefType.Project].GetColor("ForeColorDisplayItem"));
        }

        #endregion

        #region Host Access Methods

        public void SelectMessage(int messageIndex)
        {
            // Indexes outside 0 to the message count minus 1 are ignored. A valid index goes
            // through cboMessages_SelectedIndexChanged, which may ask to save the current message.
            if ((messageIndex < 0) || (messageIndex > _Project.Configuration.GetMaxDICount(DITypes.DIMESSAGE) - 1))
            {
                return;
            }
            cboMessages.SelectedIndex = messageIndex;
        }


        #endregion

        #region Edit Menu Functions

        /// <summary>
        /// Cut, copy, paste, undo, redo and zoom have empty bodies in this editor, so each of these
        /// toolbar calls returns without any effect.
        /// </summary>
        public void ToolBar_Cut()
        {
        }

        public void ToolBar_Copy()
        {
        }

        public void ToolBar_Paste()
        {
        }

        public void ToolBar_UnDo()
        {
        }

        public void ToolBar_ReDo()
        {
        }

        public void ToolBar_ZoomIn()
        {
        }

        public void ToolBar_ZoomOut()
        {
        }

        public void ToolBar_Zoom()
        {
        }

        #endregion

        #region Event Handlers for this Form

        private void FrmMessageEditor_Load(object sender, EventArgs e)
        {
            // Clears the working message and points the previous index at 0 until the initial
            // message is loaded below.
            _WorkingMessage = null;
            _PrevMessageIndex = 0;

            // Adds one combo entry per message data item, as "LogicalID,  TagName". The combo
            // position is used directly as the index into _Project.Messages everywhere in this
            // form.
            foreach (DataRowView dr_view in _Project.GetDataItemView(DITypes.DIMESSAGE))
            {
                cboMessages.Items.Add(string.Format("{0},  {1}", dr_view["Logical_ID"], dr_view["Tag_Name"]));
            }

            // All 80 cells are created whatever the character size. Resize later hides the cells
            // outside the visible grid. Each panel gets its index and the shared paint and click
            // handlers.
            _CharPanels = new CharPanel[_MaxCharsPerMessage];
            for (int inx = 0; inx < _MaxCharsPerMessage; inx++)
            {
                CharPanel panel = new CharPanel(inx, this.grpMessage.BackColor, CharPanel_Paint, CharPanel_Click);
                // Replaces the Fixed3D border that the CharPanel constructor sets.
                panel.BorderStyle = BorderStyle.None;
                this.grpMessage.Controls.Add(panel);
                _CharPanels[inx] = panel;
            }
            

            // Maps line number to its check box, for LoadMessagePanel, SaveMessagePanel and
            // Resize.
            _LineClearChkBoxes = new CheckBox[_MaxLinesPerMessage];
            _LineClearChkBoxes[0] = chkClearLine0;
            _LineClearChkBoxes[1] = chkClearLine1;
            _LineClearChkBoxes[2] = chkClearLine2;
            _LineClearChkBoxes[3] = chkClearLine3;

            // Each button's image is appended to the list, and the button takes Count - 1 as its
            // index. The five Add calls must therefore stay paired with their buttons in this
            // order.
            _SymbolImages = new ImageList();
            _SymbolImages.ImageSize = new Size(16, 16);

            _SymbolImages.Images.Add(Resources_Invariant.Diamond_Up.ToBitmap());
            btnInsertUpDiamond.ImageList = _SymbolImages;
            btnInsertUpDiamond.ImageIndex = _SymbolImages.Images.Count - 1;
            btnInsertUpDiamond.ImageAlign = ContentAlignment.MiddleCenter;

            _SymbolImages.Images.Add(Resources_Invariant.Diamond_Down.ToBitmap());
            btnInsertDownDiamond.ImageList = _SymbolImages;
            btnInsertDownDiamond.ImageIndex = _SymbolImages.Images.Count - 1;
            btnInsertDownDiamond.ImageAlign = ContentAlignment.MiddleCenter;

            _SymbolImages.Images.Add(Resources_Invariant.Diamond_Left.ToBitmap());
            btnInsertLeftDiamond.ImageList = _SymbolImages;
            btnInsertLeftDiamond.ImageIndex = _SymbolImages.Images.Count - 1;
            btnInsertLeftDiamond.ImageAlign = ContentAlignment.MiddleCenter;

            _SymbolImages.Images.Add(Resources_Invariant.Diamond_Right.ToBitmap());
            btnInsertRightDiamond.ImageList = _SymbolImages;
            btnInsertRightDiamond.ImageIndex = _SymbolImages.Images.Count - 1;
            btnInsertRightDiamond.ImageAlign = ContentAlignment.MiddleCenter;

            _SymbolImages.Images.Add(Resources_Invariant.oK.ToBitmap());
            btnInsertOK.ImageList = _SymbolImages;
            btnInsertOK.ImageIndex = _SymbolImages.Images.Count - 1;
            btnInsertOK.ImageAlign = ContentAlignment.MiddleCenter;

            // Selecting the initial message here does not load it, because _SpinningUp is still true
            // and the change handler returns at once.
            cboMessages.SelectedIndex = _InitialMessageIndex;
            // Layout is allowed only now that the cells and check boxes exist. The first pass uses
            // whichever size radio button the designer left checked.
            _OkToResize = true;
            FrmMessageEditor_Resize(null, null);

            // MAKE RO_I.SELFISH COPY
            _WorkingMessage = new Message(_Project.Messages[_InitialMessageIndex]);
            // SET THE DISPLAY TO _INITIALMESSAGEINDEX
            LoadMessagePanel(_WorkingMessage);
            // From here on, saves and change checks target the initial message.
            _PrevMessageIndex = _InitialMessageIndex;
            // Lays out the grid again for the loaded message's character size.
            FrmMessageEditor_Resize(null, null);

            // First and previous start disabled on the first message
            btnFirstMessage.Enabled = (_InitialMessageIndex != 0);
            // Next and last are not disabled here, even when the initial message is the last one.
            btnPrevMessage.Enabled = (_InitialMessageIndex != 0);

            // Set to retain message format after form reload
            grpMessage.BackColor = System.Drawing.Color.Gainsboro;

            // LoadMessagePanel left cell 0 in _Selection. LooseFocus repaints it unselected before
            // the focus is set up properly.
            LooseFocus(_FocusPnlInx);
            _FocusPnlInx = 0;
            // Set first block focus SQ_I.
            if (_CharPanels[_FocusPnlInx].IsInsideToken)
            {
                // If a field covers cell 0, the focus moves to that field's first cell, so
                // SetFocus selects the whole field.
                _FocusPnlInx = _CharPanels[_FocusPnlInx].FirstCellInToken;
            }
            // Paints the new selection and gives keyboard focus to the offscreen text box, so
            // typing goes to the grid.
            SetFocus();

            // Wire Event Handler for online change notification
            _Project.RegisterHardwareConfigurationCallBackSubscriber(new HardwareConfigurationChanged(FrmMessageEditor_OnHardwareConfigurationChange));
            // Both subscriptions are removed in FrmMessageEditor_FormClosing.
            _Host.ConnectionStateChangeEvent += FrmMessageEditor_OnNanoConnectionStateChange;

            // From this point on, message selection changes load messages and prompt about unsaved
            // work.
            _SpinningUp = false;

            // We must have this boolean in order to actively capture keyboard events when this form is refreshed... 
            _JustLoaded = true;
        }

        private void FrmMessageEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            // On Task Manager, Windows shutdown, an MDI parent closing, or after an unhandled
            // exception, the handler returns at once: there is no save check, no prompt and no
            // unsubscribe.
            if (e.CloseReason == CloseReason.TaskManagerClosing
                || e.CloseReason == CloseReason.WindowsShutDown
                || e.CloseReason == CloseReason.MdiFormClosing
                || _Host.HasUnhandledExceptionOccured)
            {
                return;
            }

            // Rebuilds the working message from the cells so that the comparison below includes
            // unsaved typing.
            SaveMessagePanel(_WorkingMessage);

			// Nothing is saved when the message is unchanged or the close option is CloseNoSave.
			// CloseWithSave saves without asking; the Normal option asks Yes, No or Cancel.
			if (_WorkingMessage != _Project.Messages[ _PrevMessageIndex ] && _CloseOption != CloseOptions.CloseNoSave)
            {
                // indPrev has 'leadoff' before this while.  working may have had it changed since then.
				// so test again for equality.  We need to POST a one-shot yeah or nay about saving before
				// doing the work.

				if (_CloseOption == CloseOptions.CloseWithSave)
				{
					SaveWorkingToMiddleTier(_PrevMessageIndex);
				}
				else
				{
					// Cancel sets e.Cancel so the form stays open, and returns before
					// unsubscribing. Yes writes the message into the slot it was loaded from,
					// whatever the combo shows. No closes and drops the edits.
					DialogResult dlgResult = MessageBox.Show(
						string.Format(Resources.Resources.MesasgeEditor_ChangesMade, _PrevMessageIndex),
						Resources.Resources.MsgBox_ChangesMade, MessageBoxButtons.YesNoCancel,
						MessageBoxIcon.Question);

					// Save this "prev" regardless of what the user is
					// currently viewing... copy by value on the other side.
					// (as it should be)
					if (dlgResult == DialogResult.Cancel)
					{
						e.Cancel = true;
						return;
					}
					else if (dlgResult == DialogResult.Yes)
					{
						SaveWorkingToMiddleTier(_PrevMessageIndex);
					}
				}
			}

            // Passes a new delegate wrapping the same method that Load registered.
            _Project.RemoveHardwareConfigurationCallBackSubscriber(new HardwareConfigurationChanged(FrmMessageEditor_OnHardwareConfigurationChange));
            _Host.ConnectionStateChangeEvent -= FrmMessageEditor_OnNanoConnectionStateChange;
        }

        /// <summary>
        /// Runs after FormClosing was allowed to complete. It disposes the image list and the
        /// brushes, and then raises EditorClosed.
        /// </summary>
        private void FrmMessageEditor_FormClosed(object sender, FormClosedEventArgs e)
        {
            _SymbolImages.Dispose();
            _FocusBackColorBrush.Dispose();
            _RegularBackColorBrush.Dispose();
            _RegularBrush.Dispose();
            _DataEntryBrush.Dispose();
            _DisplayItemBrush.Dispose();
            OnEditorClosed();
        }

        private void FrmMessageEditor_OnHardwareConfigurationChange()
        {
            // Reloads the cells from the stored message, so any edits in the cells that have not
            // been saved are replaced.
            ReLoadOpenMessage();
        }

        /// <summary>
        /// Applies the same online rule as Setup. The destination group's visibility is not
        /// recomputed here.
        /// </summary>
        private void FrmMessageEditor_OnNanoConnectionStateChange(object obj, ConnectionStateEventArgs e)
        {
            // Enable/Disable this forms controls.
            chkClearLine0.Enabled = !_Host.IsOnline;
            chkClearLine1.Enabled = !_Host.IsOnline;
            chkClearLine2.Enabled = !_Host.IsOnline;
            chkClearLine3.Enabled = !_Host.IsOnline;
            grpInsertDataEntryField.Enabled = !_Host.IsOnline;
            grpInsertDisplayDI.Enabled = !_Host.IsOnline;
            grpInsertSymbol.Enabled = !_Host.IsOnline;
            btnClear.Enabled = !_Host.IsOnline;
            btnCopyTo.Enabled = !_Host.IsOnline;
            btnSave.Enabled = !_Host.IsOnline;
            grpDestination.Enabled = !_Host.IsOnline; 
        }

        #endregion

        #region Keyboard event handlers

        /// <summary>
        /// Returns when the host is online or when the offscreen text box is not focused, and takes
        /// no further action for any key.
        /// </summary>
        private void FrmMessageEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (_Host.IsOnline)
            {
                return;
            }

            if (!txtHiddenCharPanelFocus.Focused)
            {
                // This keydown was for some other control...
                return;
            }


        }

        private void FrmMessageEditor_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (_Host.IsOnline)
            {
                // While online, every key is marked handled, so no control receives the character.
                e.Handled = true;
                return;
            }

            // Keys are accepted only while the offscreen text box has focus, or for the first key
            // after Load.
            if (!(txtHiddenCharPanelFocus.Focused || _JustLoaded))
            {
                // This keypress was for some other control...
                return;
            }
            _JustLoaded = false; 

            int paramCharCode = e.KeyChar;

            // Enter (13) and Backspace (8) are left to FrmMessageEditor_KeyUp, which moves the
            // focus for Return and Back. Every other character is handled here.
            if ((paramCharCode != 13) && (paramCharCode != 8))
            {// Eliminate <ret>.  Do nothing on "1st" block first char (0) == <esc>. 
                StringBuilder strMsg = new StringBuilder();
                // The type of the focused cell decides what happens. A cell that belongs to a data
                // entry or data display field cannot be typed over, so only its help text is
                // prepared.
                switch (_CharPanels[_FocusPnlInx].Type)
                {
                    case CharTypes.DataEntryItem:
                        strMsg.Append(Resources.Resources.MessageEditor_DeleteHelp_DataEntry).
                            Append(Environment.NewLine).Append(Environment.NewLine).
                            Append(Resources.Resources.MessageEditor_DeleteHelp_HowToDeleteDataEntry);
                        break;
                    case CharTypes.DataDisplayItem:
                        strMsg.Append(Resources.Resources.MessageEditor_DeleteHelp_DataDisplay).
                           Append(Environment.NewLine).Append(Environment.NewLine).
                           Append(Resources.Resources.MessageEditor_DeleteHelp_HowToDeleteDataDisplay);
                        break;
                    case CharTypes.Empty:
                    case CharTypes.Regular:
                    case CharTypes.Symbol:
                        // Handled is set even for characters outside 32 to 126, so those are
                        // dropped without any message. Only printable ASCII is stored.
                        e.Handled = true;
                        if (paramCharCode >= 32 && paramCharCode <= 126)
                        {// If its outside the range of acceptable charaters we hit ignore logic
                            // Value is assigned before Type because the Value setter marks
                            // anything starting with '&' as a Symbol. Setting Regular afterwards
                            // keeps a typed '&' as plain text, which saving then writes as
                            // "&amp;".
                            _CharPanels[_FocusPnlInx].Value = Convert.ToString(e.KeyChar);
                            _CharPanels[_FocusPnlInx].Type = CharTypes.Regular;
                            // Typing advances one cell, and the focus wraps at the end of the
                            // visible line and of the message.
                            LooseFocus(_FocusPnlInx);
                            MoveFocusRight();
                            SetFocus();
                        }
                        break;
                    default:
                        break;
                }
                // This is reached unhandled only on data field cells. The help text is shown and
                // the key is then consumed.
                if (!e.Handled)
                {
                    MessageBox.Show(strMsg.ToString(), Resources.Resources.MsgBox_MessageEditor,
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    e.Handled = true;
                }
            }
        }


        /// <summary>
        /// Moves one cell right. Past the visible width it jumps to column 0 of the next row, and
        /// past the last visible row it wraps to cell 0. Large size examples: 9 becomes 10, which
        /// is column 10 of 10, so the focus goes to 20; 29 becomes 30, so the focus goes to 40,
        /// which is row 2 of 2, so it wraps to 0.
        /// </summary>
        private void MoveFocusRight() // horz offset increases
        {
            _FocusPnlInx++;

            int lineinx = _FocusPnlInx % _MaxCellsPerLine;
            int topinx = _FocusPnlInx / _MaxCellsPerLine;

            if (lineinx >= _CellsPerLine)
            {
                _FocusPnlInx = ((topinx + 1) * _MaxCellsPerLine);
            }

            topinx = _FocusPnlInx / _MaxCellsPerLine;
            if (topinx >= _LinesPerMessage)
            {
                _FocusPnlInx = 0;
            }
        }

        private void MoveFocusLeft() // horz offset decreases
        {
            _FocusPnlInx--;

            // A cell in a hidden column is replaced by the last visible cell of the same row. In
            // large size, 20 - 1 = 19 is column 19, so the focus becomes 0 * 20 + 9 = 9.
            if (_FocusPnlInx >= 0)
            {
                int lineinx = _FocusPnlInx % _MaxCellsPerLine;
                int topinx = _FocusPnlInx / _MaxCellsPerLine;

                if (lineinx >= _CellsPerLine)
                {
                    _FocusPnlInx = ((topinx * _MaxCellsPerLine) + (_CellsPerLine -1));
                }

            }
            else
            {
                // Going left from cell 0 wraps to the last visible cell: (3 * 20) + 19 = 79 in
                // normal size, or (1 * 20) + 9 = 29 in large size.
                _FocusPnlInx = (((_LinesPerMessage - 1) * _MaxCellsPerLine) + (_CellsPerLine - 1));
            }

        }

        private void MoveFocusHome() // line begins, home... go home when there's no place like.
        {
            // Drops the column part. For example, 47 - (47 % 20) = 40 in normal size, and 25 - (25
            // % 10) = 20 in large size.
            _FocusPnlInx = _FocusPnlInx - (_FocusPnlInx % _CellsPerLine);
        }

        private void MoveFocusEnd()
        {
            // Moves to the last visible cell of the line. For example, 47 + (19 - 7) = 59 in
            // normal size, and 25 + (9 - 5) = 29 in large size.
            _FocusPnlInx = _FocusPnlInx + (_CellsPerLine - 1 - (_FocusPnlInx % _CellsPerLine));
        }

        private void MoveFocusReturn() // Carraige Return SQ_
        {
            // Steps to column 0 of the next 20-cell row, for example 47 + (20 - 7) = 60. From the
            // last row the result is past 79, so the focus wraps to 0 (65 gives 80, which becomes
            // 0).
            _FocusPnlInx = _FocusPnlInx + (_MaxCellsPerLine - (_FocusPnlInx % _MaxCellsPerLine));
            if (_FocusPnlInx > (_LinesPerMessage * _MaxCellsPerLine) - 1)
            {
                _FocusPnlInx = 0;
            }
        }


        private void MoveFocusUp() // vert offset decreases
        {
            _FocusPnlInx = _FocusPnlInx - _MaxCellsPerLine;
            // Moves one row up. Above row 0 it wraps by adding the visible cell span, for example
            // 5 - 20 = -15, which becomes -15 + 80 = 65 in normal size or -15 + 40 = 25 in large
            // size.
            if (_FocusPnlInx < 0)
            {
                _FocusPnlInx = _FocusPnlInx + (_LinesPerMessage * _MaxCellsPerLine);
            }

        }

        private void MoveFocusDown() // vert offset increases
        {
            _FocusPnlInx = _FocusPnlInx + _MaxCellsPerLine;
            // Moves one row down. Below the last visible row it wraps back, for example 65 + 20 =
            // 85, which becomes 85 - 80 = 5 in normal size.
            if (_FocusPnlInx >= (_LinesPerMessage * _MaxCellsPerLine))
            {
                _FocusPnlInx = _FocusPnlInx - (_LinesPerMessage * _MaxCellsPerLine);
            }

        }

        private void MoveFocusLeftWrap()
        {
            // Inside a field, the whole field is skipped: the focus goes to the cell just before
            // the field's first cell.
            if (IsInsideToken(_FocusPnlInx))
            {
                _FocusPnlInx = TokenStart(_FocusPnlInx) - 1;
            }
            else
            {
                _FocusPnlInx = _FocusPnlInx - 1;
            }

            // Left from column 0 wraps to the end of the same row rather than the previous row.
            // From cell 0 the focus goes to _CellsPerLine - 1. From 40 it goes to 39, and since 39
            // % 20 is 19, it becomes 39 + 20 = 59 in normal size; in large size, 20 becomes 19 +
            // 10 = 29.
            if (_FocusPnlInx == -1)
            {//go to last "actual" char position of the first line
                _FocusPnlInx = _CellsPerLine - 1;
            }
            else if ((_FocusPnlInx % 20) == 19)
            {// go the last "actual" char position of "prev" line
                _FocusPnlInx = _FocusPnlInx + _CellsPerLine;
            }
        }


        private void MoveFocusRightWrap()
        {
            // Inside a field, the whole field is skipped: the focus goes to the cell just after
            // the field's last cell.
            if (IsInsideToken(_FocusPnlInx))
            {
                _FocusPnlInx = TokenEnd(_FocusPnlInx) + 1;
            }
            else
            {
                _FocusPnlInx = _FocusPnlInx + 1;
            }

            // Landing on a multiple of the visible width wraps to the start of the same row. For
            // example, 59 + 1 = 60 becomes 40 in normal size, and 9 + 1 = 10 becomes 0 in large
            // size.
            if ((_FocusPnlInx % _CellsPerLine) == 0)
            {
                _FocusPnlInx = _FocusPnlInx - _CellsPerLine;
            }

        }

        private void FrmMessageEditor_KeyUp(object sender, KeyEventArgs e)
        {
            if (_Host.IsOnline)
            {
                e.Handled = true;
                return;
            }

            if (!txtHiddenCharPanelFocus.Focused)
            {
                // This keyup was for some other control...
                return;
            }

            // Editing and navigation keys are handled on key-up. Each handled case marks the
            // event, and the final SetFocus repaints the new focus.
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    switch (_CharPanels[_FocusPnlInx].Type)
                    {
                        case CharTypes.DataEntryItem:
                            // A data entry field is not deleted while the project cross-reference
                            // table has any current row with this message's id and block type 14.
                            // The same check guards Backspace and ClearMessage.
                            DataRow[] rows = ((DataTable)_Project.XRef).Select(string.Format("DataItem_ID={0} And Block_Type={1}",
                                    _WorkingMessage.MessageID, 14), "", DataViewRowState.CurrentRows);

                            if (rows.Length != 0)
                            {
                                e.Handled = true;
                             MessageBox.Show(Utilities.RichText.Format(Resources.Resources.MessageEditor_Error_DataEntryUsed),
                                            Resources.Resources.MsgBox_MessageEditor,
                                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                break;
                            }
                            // The message will no longer have a data entry field, so the slot is
                            // freed. Control then passes to the shared field-removal code below.
                            _DataEntryIndex = -1;
                        goto case CharTypes.DataDisplayItem;
                        case CharTypes.DataDisplayItem:
                            e.Handled = true;
                            // Removes the whole field, from its first cell to its last, and
                            // repaints each cleared cell at once.
                            int firstCell = TokenStart(_FocusPnlInx);
                            int lastCell = TokenEnd(_FocusPnlInx);

                            for (int inx = firstCell; inx <= lastCell; inx++)
                            {
                                _CharPanels[inx].Clear();
                                using (Graphics graphics = Graphics.FromHwnd(_CharPanels[inx].Handle))
                                {
                                    CharPanel_Paint(_CharPanels[inx], new PaintEventArgs(graphics, _CharPanels[inx].ClientRectangle));
                                }
                            }
                            if (_CharPanels[_FocusPnlInx].Type == CharTypes.DataEntryItem)
                            {// Save the current number of non-blank fields
                                _DataEntryIndex = -1;
                            }
                            // The focus index stays on the now empty cell. The SetFocus at the end
                            // of the handler selects and repaints it.
                            LooseFocus(_FocusPnlInx);
                            break;
                        case CharTypes.Empty:
                        case CharTypes.Regular:
                        case CharTypes.Symbol:
                            e.Handled = true;
                            // On a plain, symbol or empty cell, Delete erases that cell and moves
                            // one cell right.
                            _CharPanels[_FocusPnlInx].Clear();
                            LooseFocus(_FocusPnlInx);
                            MoveFocusRight();
                            SetFocus();
                            break;
                        default:
                            break;
                    }
                    break;
                case Keys.Back:
                    e.Handled = true;
                    LooseFocus(_FocusPnlInx);
                    // Backspace first moves one cell left, and then acts on the cell it reaches.
                    MoveFocusLeft();

                    switch (_CharPanels[_FocusPnlInx].Type)
                    {
                        case CharTypes.DataEntryItem:
                            // Refuses to remove the data entry field reached by Backspace when the
                            // cross-reference table uses it, the same as for Delete.
                            DataRow[] rows = ((DataTable)_Project.XRef).Select(string.Format("DataItem_ID={0} And Block_Type={1}",
                                    _WorkingMessage.MessageID, 14), "", DataViewRowState.CurrentRows);

                            if (rows.Length != 0)
                            {
                                e.Handled = true;
                             MessageBox.Show(Utilities.RichText.Format(Resources.Resources.MessageEditor_Error_DataEntryUsed),
                                    Resources.Resources.MsgBox_MessageEditor,
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                break;
                            }
                            _DataEntryIndex = -1;
                            goto case CharTypes.DataDisplayItem;
                        case CharTypes.DataDisplayItem:
                            {
                                int firstCell = TokenStart(_FocusPnlInx);
                                int lastCell = TokenEnd(_FocusPnlInx);

                                for (int inx = firstCell; inx <= lastCell; inx++)
                                {
                                    _CharPanels[inx].Clear();
                                    using (Graphics graphics = Graphics.FromHwnd(_CharPanels[inx].Handle))
                                    {
                                        CharPanel_Paint(_CharPanels[inx], new PaintEventArgs(graphics, _CharPanels[inx].ClientRectangle));
                                    }
                                }
                                if (_CharPanels[_FocusPnlInx].Type == CharTypes.DataEntryItem)
                                {// Save the current number of non-blank fields
                                    _DataEntryIndex = -1;
                                }
                                // After the field is removed, the focus is placed on the cell
                                // where the field started.
                                _FocusPnlInx = firstCell;
                                LooseFocus(_FocusPnlInx);
                                break;
                            }
                        case CharTypes.Empty:
                        case CharTypes.Regular:
                        case CharTypes.Symbol:
                            // A plain, symbol or empty cell reached by Backspace is erased and the
                            // focus stays on it.
                            _CharPanels[_FocusPnlInx].Clear();
                            SetFocus();
                            break;
                        default:
                            break;
                    }
                    break;

                case Keys.Home:
                    // Each navigation key clears the old highlight, moves the index, and relies on
                    // the SetFocus below to paint the new highlight.
                    e.Handled = true;
                    LooseFocus(_FocusPnlInx);
                    MoveFocusHome();
                    break;

                case Keys.End:
                    e.Handled = true;
                    LooseFocus(_FocusPnlInx);
                    MoveFocusEnd();
                    break;

                case Keys.Return:
                    e.Handled = true;
                    LooseFocus(_FocusPnlInx);
                    MoveFocusReturn();
                    break;

                case Keys.Up:
                    e.Handled = true;
                    LooseFocus(_FocusPnlInx);
                    MoveFocusUp();
                    break;

                case Keys.Down:
                    e.Handled = true;
                    LooseFocus(_FocusPnlInx);
                    MoveFocusDown();
                    break;

                case Keys.Left:
                    e.Handled = true;
                    LooseFocus(_FocusPnlInx);
                    MoveFocusLeftWrap();
                    break;

                case Keys.Right:
                    e.Handled = true;
                    LooseFocus(_FocusPnlInx);
                    MoveFocusRightWrap();
                    break;

                // These keys, and any key not listed, leave Handled false, so no SetFocus is done.
                case Keys.Select:
                    break;
                case Keys.Print:
                    break;
                case Keys.Execute:
                    break;
                case Keys.Snapshot:
                    break;
                case Keys.Insert:
                    break;
                default:
                    break;
            }
            if (e.Handled)
            {
                // Repaints the new selection and gives focus back to the offscreen text box for
                // the next key.
                SetFocus();
            }

        }

        #endregion

        #region Resize Event handlers

        public void FrmMessageEditor_Resize(object sender, EventArgs e)
        {
            // Returns until Load has created the cells and the check boxes.
            if (!_OkToResize)
            {// SQ_DONT BLOW UP ON THE WAY IN I.E. [VGARR] LET THE FORM GET INITIALIZED SQ_I
                return;
            }

            int gMessage_Top = 30;
            int gMessage_VertPad = _MaxCellsPerLine;
            int gMessageEditor_Top = 10;

            int Screen_HorzPad = 5;

            int Panel_HorzPad = 10;

            int Pnl_ClrLine_HorzOffset = 10;
            int Pnl_ClrLine_ChkBoxWidth = 10;


            // Large size shows 10 cells on each of 2 lines with a cell pitch of up to 90 pixels.
            // Normal size shows 20 cells on each of 4 lines with a pitch of up to 45.
            if (optSizeLarge.Checked)
            {
                _CellsPerLine = _MaxCellsPerLine / 2;
                _LinesPerMessage = _MaxLinesPerMessage / 2; ;
                _CellSize = 90;
            }
            else
            {
                _CellsPerLine = _MaxCellsPerLine;
                _LinesPerMessage = _MaxLinesPerMessage;
                _CellSize = 45;
            }

            gMessage_Top = 30;
            gMessage_VertPad = _MaxCellsPerLine;
            gMessageEditor_Top = 10;

            Screen_HorzPad = 5;

            Panel_HorzPad = 10;

            Pnl_ClrLine_HorzOffset = 10;
            Pnl_ClrLine_ChkBoxWidth = 10;


            // The message group is hidden while its children are moved, and shown again at the end
            // of this method.
            grpMessage.Visible = false;

            // CALCULATE THE WIDTH & PLACE HORIZONTALLY CENTERED SQ_I
            Rectangle terminator = this.ClientRectangle;
            // Usable width, after a 5-pixel margin on each side. For example, a client width of
            // 1000 gives 990.
            int mWidth = terminator.Width - (2 * Screen_HorzPad);

            // Width per cell, after the left pad, the check box offset, the label and the check
            // box width are removed. With a label 60 pixels wide: (990 - 10 - 10 - 60 - 10) / 20 =
            // 45 in normal size, or 900 / 10 = 90 in large size.
            int maxHorzSpace = (mWidth - Panel_HorzPad - Pnl_ClrLine_HorzOffset - lblClearLine.Width - Pnl_ClrLine_ChkBoxWidth)
                    / (_CellsPerLine);

            terminator = this.ClientRectangle;
            // Height per line, taken from the space left above the editor group. For example, a
            // client height of 600 with a 300-pixel editor group gives 300 - 10 - 30 = 260, and
            // (260 - 20) / 4 = 60.
            int mHeight = terminator.Height - grpMessageEditor.Height;
            mHeight = mHeight - gMessageEditor_Top - gMessage_Top;
            int maxVertSpace = (mHeight - gMessage_VertPad) / (_LinesPerMessage);

            // The pitch is the smallest of the width, the height and the size limit. In the
            // example, min(45, 60, 45) = 45, so the cells stay square and no larger than the
            // limit.
            int deltaDimension = Math.Min(maxHorzSpace, maxVertSpace);
            deltaDimension = Math.Min(deltaDimension, _CellSize); // dont blow up with 40
            int maxCellSize = deltaDimension;

            // Fits the group around the cells and the clear-line column. In the example, 20 * 45 +
            // 90 = 990 wide and 4 * 45 + 30 + 20 = 230 tall, so Left = (1000 - 990) / 2 = 5.
            grpMessage.Width = (_CellsPerLine * deltaDimension)
                + Panel_HorzPad + Pnl_ClrLine_HorzOffset + lblClearLine.Width + Pnl_ClrLine_ChkBoxWidth;
            grpMessage.Height = (_LinesPerMessage * maxCellSize) + gMessage_Top + gMessage_VertPad;

            grpMessage.Left = (this.ClientRectangle.Width - grpMessage.Width) / 2;

            // The editor group sits 10 pixels below the message group and is centered on its own
            // width.
            grpMessageEditor.Top = grpMessage.Bottom + gMessageEditor_Top;
            grpMessageEditor.Left = ((this.ClientRectangle.Width - grpMessageEditor.Width) / 2);

            
            // Each panel is 2 pixels smaller than the pitch, which leaves a gap between cells: 43
            // for a pitch of 45.
            int size_height_width = maxCellSize - 2;

            int char_height_width = maxCellSize - 2;

            Size panel_actual_size = new Size(char_height_width, char_height_width);

            int char_inx = 0;

            // Goes through all 80 cells in index order. Cells outside the visible grid are hidden
            // and disabled so they cannot be clicked. Visible cell (row, column) is placed at (10
            // + column * pitch, 30 + row * pitch).
            for (int vert_inx = 0; vert_inx < _MaxLinesPerMessage; vert_inx++)
            {
                int loc_top = gMessage_Top + (vert_inx * maxCellSize);

                for (int horz_inx = 0; horz_inx < _MaxCellsPerLine; horz_inx++)
                {
                    CharPanel panel = _CharPanels[char_inx];
                    if ((horz_inx < _CellsPerLine) && (vert_inx < _LinesPerMessage))
                    {
                        int loc_left = Panel_HorzPad + (horz_inx * deltaDimension);
                        panel.Size = new Size(panel_actual_size.Width, panel_actual_size.Height);
                        panel.Location = new Point(loc_left, loc_top);
                        panel.Visible = true;
                        panel.Enabled = true;
                    }
                    else
                    {
                        panel.Visible = false;
                        panel.Enabled = false;
                    }

                    char_inx++;

                }

                // Each visible line has a clear check box to the right of its cells, centered
                // vertically on the row and enabled only while offline. The other check boxes are
                // hidden.
                CheckBox chkbox = _LineClearChkBoxes[vert_inx];
                if ( vert_inx < _LinesPerMessage )
                {
                    int cb_horz_loc = Panel_HorzPad + (_CellsPerLine * deltaDimension) + Pnl_ClrLine_HorzOffset;
                    int cb_vert_loc = loc_top + ((panel_actual_size.Height - chkbox.Height) / 2);
                    chkbox.Location = new Point(cb_horz_loc, cb_vert_loc);
                    chkbox.Visible = true;
                    chkbox.Enabled = (!_Host.IsOnline);
                }
                else
                {
                    chkbox.Visible = false;
                    chkbox.Enabled = false;
                }
                
            }
            // Aligns the clear-line label with the check box column.
            lblClearLine.Left = Panel_HorzPad + (_CellsPerLine * deltaDimension) + Pnl_ClrLine_HorzOffset;

            Utilities.App.PrefMgr[PrefType.Project].Prefix = "Nano.MessageEditor";
            _MessageFontFamily = Utilities.App.PrefMgr[PrefType.Project].Item("Font");
            // The font has to fit inside the panel less 2 more pixels: a 45 pitch gives a 43-pixel
            // panel and a 41-pixel limit.
            size_height_width -= 2;
            // Reset to 0 because the size search below runs until it sets a nonzero value.
            _MessageFontSize = 0;
            using (Graphics graphics = Graphics.FromHwnd(Handle))
            {
                // Tries sizes from 6 points upward and keeps the size just before the first one
                // whose bold "W" measures larger than the limit in height or width, so a character
                // fits its panel. The smallest possible result is 5 points.
                for (float size = 6F; _MessageFontSize == 0; size++)
                {
                    using (Font font = new Font(_MessageFontFamily, size, FontStyle.Bold))
                    {
                        SizeF font_size = graphics.MeasureString("W", font);

                        if ((int)font_size.Height > size_height_width ||
                            (int)font_size.Width > size_height_width)
                        {
                            _MessageFontSize = size - 1F;
                        }
                    }
                }
            }
            grpMessage.Visible = true;

        }

        private void FrmMessageEditor_SizeChanged(object sender, EventArgs e)
        {
            // A size change and the end of a resize both lead to the same layout pass.
            FrmMessageEditor_Resize(sender, e);
        }

        #endregion

        #region CharPanel Event handlers

        /// <summary>
        /// Called by Windows Forms when a panel repaints, and directly, with Graphics.FromHwnd, by
        /// every method that changes cells or the selection.
        /// </summary>
        private void CharPanel_Paint(object sender, PaintEventArgs e)
        {
            CharPanel panel = (CharPanel)sender;

            // paint the back color
            if (_Selection.Contains(panel.Index))
            {
                // Selected cells get the focus background whatever their type. Their text or
                // symbol is still drawn over it, except for empty cells.
                e.Graphics.FillRectangle(_FocusBackColorBrush, panel.ClientRectangle);
            }
            else
            {
                switch (panel.Type)
                {
                    case CharTypes.Empty:
                        // An empty cell gets only its background.
                        e.Graphics.FillRectangle(_EmptyBackColorBrush, panel.ClientRectangle);
                        return;
                    case CharTypes.Regular:
                    case CharTypes.Symbol:
                        e.Graphics.FillRectangle(_RegularBackColorBrush, panel.ClientRectangle);
                        break;
                    case CharTypes.DataEntryItem:
                        e.Graphics.FillRectangle(_DataEntryBackColorBrush, panel.ClientRectangle);
                        break;
                    case CharTypes.DataDisplayItem:
                        e.Graphics.FillRectangle(_DisplayItemBackColorBrush, panel.ClientRectangle);
                        break;
                    default:
                        break;
                }
            }

            // paint the foreground
            if (panel.Type == CharTypes.Empty)
            {
                return;
            }

            if (panel.Type == CharTypes.Symbol)
            {
                // The symbol image is chosen from panel.Image, stretched to fill the cell, and
                // disposed after drawing. A new bitmap is made on every paint.
                Bitmap image = null;
                switch (panel.Image)
                {
                    case MessageSymbols.UpDiamond:
                        image = Resources_Invariant.Diamond_Up.ToBitmap();
                        break;
                    case MessageSymbols.DownDiamond:
                        image = Resources_Invariant.Diamond_Down.ToBitmap();
                        break;
                    case MessageSymbols.RightDiamond:
                        image = Resources_Invariant.Diamond_Right.ToBitmap();
                        break;
                    case MessageSymbols.LeftDiamond:
                        image = Resources_Invariant.Diamond_Left.ToBitmap();
                        break;
                    case MessageSymbols.OK:
                        image = Resources_Invariant.oK.ToBitmap();
                        break;
                }
                e.Graphics.DrawImage(image, panel.ClientRectangle);
                image.Dispose();
                return;
            }

            // Plain text uses the regular style, and both kinds of data field use bold. The font
            // is created for each paint and disposed after drawing.
            Font fontBase = null;
            Brush brushBase = null;

            switch (panel.Type)
            {
                case CharTypes.Regular:
                    fontBase = new Font(_MessageFontFamily, _MessageFontSize, FontStyle.Regular);
                    brushBase = _RegularBrush;
                    break;
                case CharTypes.DataEntryItem:
                    fontBase = new Font(_MessageFontFamily, _MessageFontSize, FontStyle.Bold);
                    brushBase = _DataEntryBrush;
                    break;
                case CharTypes.DataDisplayItem:
                    fontBase = new Font(_MessageFontFamily, _MessageFontSize, FontStyle.Bold);
                    brushBase = _DisplayItemBrush;
                    break;
                default:
                    break;
            }

            // Draws the cell's text 2 pixels in from the top-left corner.
            e.Graphics.DrawString(panel.Value, fontBase, brushBase, new PointF(2, 2));
            fontBase.Dispose();
        }

        private void CharPanel_Click(object sender, EventArgs e)
        {
            // Revert when message panel backcolor has changed. This fixes user error when choosing an unsupported "char"
            grpMessage.BackColor = Color.Gainsboro;

            // Clicking a cell inside a field focuses the field's first cell, so the whole field is
            // selected.
            LooseFocus(_FocusPnlInx);
            _FocusPnlInx = ((CharPanel)sender).Index;
            if (((CharPanel)sender).IsInsideToken)
            {
                _FocusPnlInx = ((CharPanel)sender).FirstCellInToken;
            }
            SetFocus();
        }

        #endregion

        #region Selection methods

        private void SetFocus()
        {
            // Builds a new selection: the focused cell alone or, inside a field, every cell that
            // follows from the field's first cell and has the same FirstCellInToken. For a field
            // starting at 4 with 3 cells, the selection is 4, 5 and 6.
            _Selection = new List<int>();

            if (_CharPanels[_FocusPnlInx].FirstCellInToken == -1)
            {
                _Selection.Add(_FocusPnlInx);
            }
            else
            {
                for (int inx = _CharPanels[_FocusPnlInx].FirstCellInToken; inx < _MaxCharsPerMessage; inx++)
                {
                    if (_CharPanels[inx].FirstCellInToken != _CharPanels[_FocusPnlInx].FirstCellInToken)
                    {// Only cells of the same token
                        break;
                    }
                    _Selection.Add(inx);
                }
            }
            RedrawSelection();

            //The redraw can steal focus
            txtHiddenCharPanelFocus.Focus();
        }

        /// <summary>
        /// Copies the selection and empties _Selection before repainting, so CharPanel_Paint sees
        /// the cells as unselected and draws their type colors. Which cells repaint depends only on
        /// _Selection.
        /// </summary>
        private void LooseFocus(int PanelInx){
            int[] currentSelection = new int[_Selection.Count];
            _Selection.CopyTo(currentSelection);
            _Selection = new List<int>();

            foreach (int inx in currentSelection)
            {
                CharPanel panel = _CharPanels[inx];
                using (Graphics graphics = Graphics.FromHwnd(panel.Handle))
                {
                    CharPanel_Paint(panel, new PaintEventArgs(graphics, panel.ClientRectangle));
                }
            }

            //The redraw can steal focus
            txtHiddenCharPanelFocus.Focus();
        }
        /// <summary>
        /// Does the same as LooseFocus, but does not move keyboard focus back to the offscreen text
        /// box.
        /// </summary>
        private void ShiftFocus(int panelIndex)
        {
            int[] currentSelection = new int[_Selection.Count];
            _Selection.CopyTo(currentSelection);
            _Selection = new List<int>();

            foreach (int inx in currentSelection)
            {
                CharPanel panel = _CharPanels[inx];
                using (Graphics graphics = Graphics.FromHwnd(panel.Handle))
                {
                    CharPanel_Paint(panel, new PaintEventArgs(graphics, panel.ClientRectangle));
                }
            }
        }
        #endregion

        #region Top Group Button Event handlers

        private void cboMessages_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores events during Load, during the restore after a cancel, and when nothing is
            // selected.
            if (_SpinningUp || _IgnoreMessageChange || cboMessages.SelectedItem == null)
            {
                return;
            }

            // Rebuilds the working message from the cells before the comparison, so unsaved typing
            // is detected.
            SaveMessagePanel(_WorkingMessage);

            // Has the working message changed? Fixed user error regarding arrow pressing fwd and bwd and silently ignoring save prompt
            if (_WorkingMessage != _Project.Messages[_PrevMessageIndex])
            {
                // Yes saves into the previous slot and No drops the edits. Cancel puts the combo
                // back under _IgnoreMessageChange and returns, leaving the cells and the working
                // message as they were.
                DialogResult result = MessageBox.Show(
                    string.Format(Resources.Resources.MesasgeEditor_ChangesMade,_PrevMessageIndex),
                    Resources.Resources.MsgBox_ChangesMade,
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                // Save this new stuff
                if (result == DialogResult.No)
                {
                    // Do Nothing, we are going to dump the working panel...
                }
                else if (result == DialogResult.Yes)
                {
                    SaveWorkingToMiddleTier(_PrevMessageIndex);
                }
                else if (result == DialogResult.Cancel)
                {
                    _IgnoreMessageChange = true;
                    cboMessages.SelectedIndex = _PrevMessageIndex;
                    _IgnoreMessageChange = false;
                    return;
                }
            }

            // Clears the old highlight and sets the focus to cell 0 before the new message is
            // loaded.
            LooseFocus(_FocusPnlInx);
            _FocusPnlInx = 0;
            SetFocus();

            // The cells are filled from the stored message, and the working message is then built
            // from that same stored entry, so both start equal.
            LoadMessagePanel(_Project.Messages[cboMessages.SelectedIndex]);
            _WorkingMessage = new Message(_Project.Messages[cboMessages.SelectedIndex]);
            _PrevMessageIndex = cboMessages.SelectedIndex;
            btnFirstMessage.Enabled = (_PrevMessageIndex != 0);
            btnPrevMessage.Enabled = (_PrevMessageIndex != 0);
            // Next and last are disabled at the highest index, the message count minus 1.
            btnNextMessage.Enabled = (_PrevMessageIndex != _Project.Configuration.GetMaxDICount(DITypes.DIMESSAGE) - 1);
            btnLastMessage.Enabled = (_PrevMessageIndex != _Project.Configuration.GetMaxDICount(DITypes.DIMESSAGE) - 1);

            // Lays the grid out again, because the new message may have set the other size radio
            // button.
            FrmMessageEditor_Resize(this, EventArgs.Empty);
        }

        #endregion

        #region Left Group Button Event handlers

        private void cboDataEntryType_DropDown(object sender, EventArgs e)
        {
            // Binds the token table only when the combo is unbound. LoadMessagePanel and
            // ClearMessage unbind it and add a placeholder item, so the next drop-down rebinds it.
            // LoadMessagePanel also calls this handler directly to get _DataEntryTypeDT.
            if (cboDataEntryType.DataSource == null)
            {
                cboDataEntryType.Items.Clear();
                _DataEntryTypeDT = MessageField.DataEntryTokensDT;
                cboDataEntryType.DisplayMember = "Name";
                cboDataEntryType.ValueMember = "ID";
                cboDataEntryType.DataSource = _DataEntryTypeDT;
                // Inserting a data entry field is possible only once a real type list is bound and
                // the editor is offline.
                btnInsertDataEntry.Enabled = (!_Host.IsOnline);
            }
        }

        private void cboDataDisplayType_DropDown(object sender, EventArgs e)
        {
            // Make a List of Data Display Types based upon the current Active Configuration, resolving the 
            // Profile typed items.
            if (cboDataDisplayType.DataSource == null)
            {
                // Suppresses the selection handler while binding. GetDataDisplayTokenDT is called
                // for this project before DataDisplayTokensDT is read. The handler is then run
                // once by hand to apply the first row.
                _DataDisplayDataSourceChanging = true;
                cboDataDisplayType.Items.Clear();
                MessageField.GetDataDisplayTokenDT(_Project);
                _DataDisplayTypeDT = MessageField.DataDisplayTokensDT;
                cboDataDisplayType.DisplayMember = "Name";
                cboDataDisplayType.ValueMember = "ID";
                cboDataDisplayType.DataSource = _DataDisplayTypeDT;
                _DataDisplayDataSourceChanging = false;
                cboDataDisplayType_SelectionIndexChanged(cboDataDisplayType, new EventArgs());
            }
        }

        private void cboDataDisplayType_SelectionIndexChanged(object sender, EventArgs e)
        {
            // Nothing happens while the form is spinning up, while the combo is being bound, or
            // while the combo holds only the placeholder.
            if (_SpinningUp || _DataDisplayDataSourceChanging || cboDataDisplayType.DataSource == null)
            {
                return;
            }

            if (cboDataDisplayType.DataSource == null)
            {
                cboDataDisplayType_DropDown(sender, e);
            }

            // The selected row's ID is a DITypes value. Only a change of type resets the operand's
            // logical index to -1, clears the item text and enables the item box, so choosing the
            // same type again keeps the chosen item.
            DataRowView drv = (DataRowView)cboDataDisplayType.SelectedItem;

            if (drv != null)
            {
                DITypes type = (DITypes)Convert.ToInt32(drv["ID"]);
                if (_DisplayOperand.DiType != type)
                {
                    _DisplayOperand.DiType = type;
                    _DisplayOperand.LogicalIndex = -1;
                    diEntryDataDisplayItem.ResetText();
                    // Hook up to the shared control.
                    diEntryDataDisplayItem.Enabled = (!_Host.IsOnline);
                }
            }
        }

        /// <summary>
        /// We have to handle all of the control loss of in this area.
        /// This is only called once after the user clicks away from _DISubType_is_None...
        /// So the event is not continuous.
        /// </summary>
        private void diEntryDataDisplayItem_Leave(object sender, EventArgs e)
        {
            // Runs when the item box is left after validation, through ValidatedLeave_Callback. An
            // item whose subtype is Unconfigured opens a modal subtype dialog. If the user still
            // picks none, focus returns to the box and the insert button stays disabled.
            if (_DisplayOperand.DiSubType == DISubTypes.Unconfigured)
            {// Open the subtype requiring

                using (DlgSelectSubType dlg = new DlgSelectSubType(_Host.DialogOwner, _Project,
                    _DisplayOperand, DlgSelectSubType.SubTypeOptions.All))
                {
                    _Host.ShowModalDialog(dlg);

                    // User canceled - need to give him another chance with the UI
                    if (dlg.SelectedSubType != DISubTypes.Unconfigured)
                    {
                        diEntryDataDisplayItem.ResetText();
                    }
                    else
                    {
                        dlg.Dispose();
                        diEntryDataDisplayItem.Focus();
                        return;
                    }
                }
            }
            else
            {// Check for correct setup for HSCs that are used as Accums
                // A high-speed counter item with logical index 0 or 1 is rejected when that
                // counter's mode is Disabled. The user sees the error and focus returns to the
                // box.
                if ((_DisplayOperand.DiType == DITypes.DIHSC) &&
                    ((_DisplayOperand.LogicalIndex == 0 && _Project.Configuration.HSC[0].Mode == HSCModes.Disabled) ||
                    (_DisplayOperand.LogicalIndex == 1 && _Project.Configuration.HSC[1].Mode == HSCModes.Disabled)))
                {
                    MessageBox.Show(string.Format(Resources.Resources.Error_BlockEdit_InvalidHSC, _DisplayOperand.LogicalIndex));
                    diEntryDataDisplayItem.Focus();
                    return;
                }
            }
            // The insert button is enabled only after the checks above pass, and only while
            // offline.
            btnInsertDataDisplay.Enabled = (!_Host.IsOnline);
        }

        #endregion

        #region GrpMessage Event Handlers

        private void txtHiddenCharPanelFocus_Enter(object sender, EventArgs e)
        {
            // Mask focus on mulitline txtBox used to capture keys.
            grpMessage.BackColor = Color.Gainsboro;
        }

        /// <summary>
        /// Display Messg Spanel loss of focus.
        /// </summary>
        private void txtHiddenCharPanelFocus_Leave(object sender, EventArgs e)
        {
            // Give the operator a visual indication of details lost by pressing away from the arrow buttons.
            if (ActiveControl != btnFirstMessage && ActiveControl != btnPrevMessage && ActiveControl != btnNextMessage &&
                ActiveControl != btnLastMessage && ActiveControl != btnInsertDownDiamond && ActiveControl != btnInsertLeftDiamond &&
                ActiveControl != btnInsertRightDiamond && ActiveControl != btnInsertUpDiamond && ActiveControl != btnInsertOK)
            {
                // The grid is shown as inactive when focus leaves for anything other than the
                // navigation or symbol buttons. Those buttons act on the grid, so they keep its
                // gray background.
                grpMessage.BackColor = Color.Transparent;
            }
        }

        #endregion

        #region Arrow Button and Character Size Event handlers

        /// <summary>
        /// Determines if message display is empty of characters
        /// </summary>
        /// <returns>TRUE if empty, otherwise FALSE</returns>
        private bool IsMessageEmpty()
        {
            // Checks all 80 cells, hidden ones included, and stops at the first cell that is not
            // Empty.
            bool _Empty = true;

            for (int _Index = 0; _Index < _MaxCharsPerMessage; _Index++)
            {
                if (_CharPanels[_Index].Type != CharTypes.Empty)
                {
                    _Empty = false;
                    break;
                }
            }

            return _Empty;
        }

        /// <summary>
        /// method asks operator before change and clears.
        /// </summary>
        /// <returns>True - if accepted</returns>
        /// <remarks>
        /// Character size option choice simply replaces current state. This way we can do the 
        /// work for the operator at once since it's not a toggle.  
        /// Always ask (if .NOT.Empty of current Message) C_ause 
        /// we can thow away stuff they  may have SQ_.
        /// </remarks>
        private bool ChangeCharacterSize()
        {
            // Asks for confirmation only when the message has content. The clear itself can still
            // be refused when the cross-reference table uses the data entry field, and the grid is
            // laid out again only after a successful clear. Returns false on Cancel or a refused
            // clear.
            bool changeAccepted = false;
            DialogResult dlgResult = DialogResult.OK;

            if (!IsMessageEmpty())
            {
                dlgResult = MessageBox.Show(Resources.Resources.MessageEditor_Warning_ChangeCharacterSize,
                    Resources.Resources.MsgBox_ConfirmAction, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            }
            if (dlgResult == DialogResult.OK && ClearMessage(false, true))
            {
                FrmMessageEditor_Resize(this, EventArgs.Empty);
                changeAccepted = true;
            }
            return changeAccepted;
        }

        private void optCharacterSize_CheckChanged(object sender, EventArgs e)
        {
            // Both radio buttons share this handler, and only the button that became checked acts,
            // so each change runs once. If the change is refused, the previous choice is restored
            // with events suppressed.
            if (!_ignoreSizeChangeEvents)
            {
                RadioButton senderRadioButton = sender as RadioButton;
                if (senderRadioButton.Checked)
                {
                    if (!ChangeCharacterSize())
                    {
                        // abort and change the other 
                        _ignoreSizeChangeEvents = true;
                        if (senderRadioButton == optSizeNormal)
                        {
                            optSizeNormal.Checked = false;
                            optSizeLarge.Checked = true;
                        }
                        else
                        {
                            optSizeNormal.Checked = true;
                            optSizeLarge.Checked = false;
                        }
                        _ignoreSizeChangeEvents = false;
                    }
                }
            }
        }

        private void btnFirstMessage_Click(object sender, EventArgs e)
        {
            // Each navigation button only sets the combo index. Loading the message and asking to
            // save happen in cboMessages_SelectedIndexChanged.
            cboMessages.SelectedIndex = 0;
        }

        private void btnPrevMessage_Click(object sender, EventArgs e)
        {
            // Does nothing on the first message.
            if (cboMessages.SelectedIndex > 0)
            {
                cboMessages.SelectedIndex--;
            }
        }

        private void btnNextMessage_Click(object sender, EventArgs e)
        {
            // Does nothing on the last message, which is the message count minus 1.
            if (cboMessages.SelectedIndex < _Project.Configuration.GetMaxDICount(DITypes.DIMESSAGE) - 1)
            {
                cboMessages.SelectedIndex++;
            }
        }

        private void btnLastMessage_Click(object sender, EventArgs e)
        {
            cboMessages.SelectedIndex = _Project.Configuration.GetMaxDICount(DITypes.DIMESSAGE) - 1;
        }

        #endregion

        #region Bottom Button Event Event handlers

        private void btnCopyTo_Click(object sender, EventArgs e)
        {
            // The source is the combo's current message. The dialog returns the destination, and
            // Cancel aborts.
            int sourceMessageNumber = cboMessages.SelectedIndex;
            int destMessageNumber;

            using (DlgMessageCopyTo dialog = new DlgMessageCopyTo())
            {
                dialog.Setup(_Project, cboMessages.SelectedIndex);
                dialog.ShowDialog();
                if (dialog.Result != DialogResult.OK)
                {
                    return;
                }
                destMessageNumber = dialog.DestinationMessageNumber;
            }

            // An existing destination with fields needs a Yes before it is overwritten.
            if ((_Project.Messages[destMessageNumber].MessageFields.Count > 0) &&
            (MessageBox.Show(
                string.Format(Resources.Resources.MessageEditor_Warning_OverwriteMessage, destMessageNumber, sourceMessageNumber),
                Resources.Resources.MsgBox_ConfirmAction, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes))
            {
                return;
            }

            // The cells are written into the working message, which takes the destination's
            // MessageID and LogicalID and is stored in the destination slot. The source slot is
            // not written here.
            SaveMessagePanel(_WorkingMessage);

            _WorkingMessage.MessageID = _Project.Messages[destMessageNumber].MessageID;
            _WorkingMessage.LogicalID = _Project.Messages[destMessageNumber].LogicalID;
            _WorkingMessage.ChangesMade = false;
            SaveWorkingToMiddleTier(destMessageNumber);

            // Switches to the destination through the usual selection handler.
            cboMessages.SelectedIndex = destMessageNumber;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Check for pending change
            SaveMessagePanel(_WorkingMessage);

            // Records the user's answer in _CloseOption, so FrmMessageEditor_FormClosing saves or
            // discards without asking again. Cancel returns and leaves the form open. An earlier
            // CloseNoSave skips the question.
            if (_WorkingMessage != _Project.Messages[_PrevMessageIndex] && _CloseOption != CloseOptions.CloseNoSave)
            {
                DialogResult dlgResult = MessageBox.Show(
                    string.Format(Resources.Resources.MesasgeEditor_ChangesMade, _PrevMessageIndex),
                    Resources.Resources.MsgBox_ChangesMade, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                switch (dlgResult)
                {
                    case DialogResult.Yes:
                        _CloseOption = CloseOptions.CloseWithSave;
                        break;
                    case DialogResult.No:
                        _CloseOption = CloseOptions.CloseNoSave;
                        break;
                    case DialogResult.Cancel:
                        return;
                }
            }

            // Close raises FormClosing, which rebuilds the working message from the cells again
            // before acting on _CloseOption.
            Close();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // check for pending change
            SaveMessagePanel(_WorkingMessage);
            // Writes to the project only when the working message differs. The status event is
            // raised either way, with the combo index.
            if (_WorkingMessage != _Project.Messages[_PrevMessageIndex])
            {
                SaveWorkingToMiddleTier(_PrevMessageIndex);
            }
            OnStatusChanged(string.Format(Resources.Resources.MessageEditor_Status_Saved, cboMessages.SelectedIndex));
        }

        /// <summary>
        /// Dump this current open message
        /// </summary>
        private bool ClearMessage(bool showConfirmation, bool clearLineDefault)
        {
            // A message whose data entry field is used in the project cross-reference table cannot
            // be cleared. The method returns false without changing anything.
            DataRow[] rows = ((DataTable)_Project.XRef).Select(string.Format("DataItem_ID={0} And Block_Type={1}",
                _WorkingMessage.MessageID, 14), "", DataViewRowState.CurrentRows);

            if (rows.Length != 0)
            {
                MessageBox.Show(Utilities.RichText.Format(Resources.Resources.MessageEditor_Error_DataEntryUsed),
                            Resources.Resources.MsgBox_MessageEditor,
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            // The confirmation is shown only when requested. ChangeCharacterSize asks its own
            // question first and passes false.
            if (showConfirmation)
            {
                DialogResult dlgResult = MessageBox.Show(
                    string.Format(Resources.Resources.MessageEditor_Warning_Clear, cboMessages.SelectedIndex),
                    Resources.Resources.MsgBox_ConfirmAction, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (dlgResult == DialogResult.No)
                {
                    return false;
                }
            }

            // Clear operator form
            _WorkingMessage.Clear();  // main material property bag

            // Empties the cells, sets every line-clear box to clearLineDefault and resets the
            // destinations. The two type combos then go back to their unbound placeholder state,
            // which disables inserts until a type is picked again.
            ClearMessagePanel(clearLineDefault);
            cboDataEntryType.DataSource = null;
            cboDataEntryType.Items.Add(Resources.Resources.MessageEditor_SelectDataEntryType);
            cboDataEntryType.SelectedIndex = 0;
            btnInsertDataEntry.Enabled = false;
            cboDataDisplayType.DataSource = null;
            cboDataDisplayType.Items.Add(Resources.Resources.MessageEditor_SelectDataEntryType);
            cboDataDisplayType.SelectedIndex = 0;
            _DisplayOperand.Clear();
            diEntryDataDisplayItem.ResetText();
            diEntryDataDisplayItem.Enabled = false;
            btnInsertDataDisplay.Enabled = false;
            txtHiddenCharPanelFocus.Focus();
            return true;
        }
 
        private void btnClear_Click(object sender, EventArgs e)
        {
            // The user-facing Clear asks first and leaves every line-clear box checked.
            this.ClearMessage(true, true);
        }

        private void btnInsertSymbol_Click(object sender, EventArgs e)
        {
            // A symbol goes into the focused cell. Cells of a data field are refused with that
            // field's help text.
            CharPanel panel = _CharPanels[_FocusPnlInx];
            StringBuilder desc = new StringBuilder();

            if (panel.Type == CharTypes.DataEntryItem)
            {
                desc.Append(Resources.Resources.MessageEditor_DeleteHelp_DataEntry).
                    Append(Environment.NewLine).Append(Environment.NewLine).
                    Append(Resources.Resources.MessageEditor_DeleteHelp_HowToDeleteDataEntry);
                MessageBox.Show(desc.ToString(), Resources.Resources.MsgBox_MessageEditor,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (panel.Type == CharTypes.DataDisplayItem)
            {
                desc.Append(Resources.Resources.MessageEditor_DeleteHelp_DataDisplay).
                   Append(Environment.NewLine).Append(Environment.NewLine).
                   Append(Resources.Resources.MessageEditor_DeleteHelp_HowToDeleteDataDisplay);
                MessageBox.Show(desc.ToString(), Resources.Resources.MsgBox_MessageEditor,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The button's Name chooses the symbol token and the image, and any other name throws.
            // Assigning a Value that starts with '&' already marks the cell as a symbol in the
            // CharPanel setter.
            switch (((Button)sender).Name)
            {
                case "btnInsertUpDiamond":
                    panel.Value = "&UpD;";
                    panel.Image = MessageSymbols.UpDiamond;
                    break;
                case "btnInsertDownDiamond":
                    panel.Value = "&DnD;";
                    panel.Image = MessageSymbols.DownDiamond;
                    break;
                case "btnInsertLeftDiamond":
                    panel.Value = "&LfD;";
                    panel.Image = MessageSymbols.LeftDiamond;
                    break;
                case "btnInsertRightDiamond":
                    panel.Value = "&RtD;";
                    panel.Image = MessageSymbols.RightDiamond;
                    break;
                case "btnInsertOK":
                    panel.Value = "&ok;";
                    panel.Image = MessageSymbols.OK;
                    break;
                case "btnInsertUpArrow":
                    panel.Value = "&UpA;";
                    panel.Image = MessageSymbols.UpDiamond;
                    break;
                case "btnInsertDownArrow":
                    panel.Value = "&DnA;";
                    panel.Image = MessageSymbols.DownDiamond;
                    break;
                case "btnInsertLeftArrow":
                    panel.Value = "&LfA;";
                    panel.Image = MessageSymbols.LeftDiamond;
                    break;
                case "btnInsertRightArrow":
                    panel.Value = "&RtA;";
                    panel.Image = MessageSymbols.RightDiamond;
                    break;
                case "btnInsertBlob":
                    panel.Value = "&blb;";
                    panel.Image = MessageSymbols.OK;
                    break;
                default:
                    throw new Exception("FrmMessageEditor.btnSymbol_Click: Invalid button");
            }
            // Type stays Symbol. The Type setter resets FirstCellInToken only when the type
            // actually changes. The focus then advances one cell, as it does after typing.
            panel.Type = CharTypes.Symbol;
            LooseFocus(panel.Index);
            MoveFocusRight();
            SetFocus();
        }

        private void btnInsertDataEntryField_Click(object sender, EventArgs e)
        {
            if (_DataEntryIndex != -1) //already there
            {
                switch (MessageBox.Show(
                    string.Format(Resources.Resources.MessageEditor_Second_DataEntryField, (_DataEntryIndex / _MaxCellsPerLine) + 1),
                        Resources.Resources.MsgBox_MessageEditor, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        int endAt = this.TokenEnd(_DataEntryIndex);
                        // First clear the old one out
                        _Selection = new List<int>();
                        for (int counter = _DataEntryIndex; counter <= endAt; counter++)
                        {
                            _CharPanels[counter].Clear();
                            using (Graphics graphics = Graphics.FromHwnd(_CharPanels[counter].Handle))
                            {
                                CharPanel_Paint(_CharPanels[counter], new PaintEventArgs(graphics, _CharPanels[counter].ClientRectangle));
                            }
                        }
                        _DataEntryIndex = -1;
                        break;
                    case DialogResult.No:
                        return;
                }
            }

            // While the combo is unbound, only the placeholder is listed and no type can be
            // chosen.
            if (cboDataEntryType.DataSource == null)
            {
                MessageBox.Show(Resources.Resources.MessageEditor_Error_InsertDataEntry_NoType,
                          Resources.Resources.MsgBox_MessageEditor, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // The selected row gives the subtype (ID), the number of cells (Length) and the text
            // to show (Display).
            DataRowView row_view = (DataRowView)cboDataEntryType.SelectedItem;
            DISubTypes subType = (DISubTypes)Convert.ToInt32(row_view["ID"]);

            if (row_view == null)
            {
                throw new Exception("FrmMessageEditor.btnInsertDataEntry_Click: Internal error - Type in combo mismatch.");
            }

            // Free cells from the focus to the end of the visible line: focus 47 in normal size
            // leaves 20 - 7 = 13. A field 16 cells long there would be refused.
            int numberOfFreeCells = (_CellsPerLine - (_FocusPnlInx % _CellsPerLine));
            int numberOfCellsNeeded = Convert.ToInt32(row_view["Length"]);

            if (numberOfCellsNeeded > numberOfFreeCells)
            {
                MessageBox.Show(string.Format(Resources.Resources.MessageEditor_Error_InsertDataEntry_NoRoom, numberOfCellsNeeded, numberOfFreeCells),
                    Resources.Resources.MsgBox_MessageEditor, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // The type of the first non-empty cell in the target range decides. Plain text or
            // symbols can be overwritten after a Yes; another field anywhere in the range blocks
            // the insert.
            switch (this.CheckCellsForEmpty(_FocusPnlInx, numberOfCellsNeeded))
            {
                case CharTypes.Regular:
                case CharTypes.Symbol:
                    if (DialogResult.No != MessageBox.Show(
                        string.Format(Resources.Resources.MessageEditor_Error_InsertDataEntry_OKToOverwrite), 
                        Resources.Resources.MsgBox_MessageEditor,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        // let it fall through
                        goto default;
                    }
                    return;
                case CharTypes.DataEntryItem:
                case CharTypes.DataDisplayItem:
                    MessageBox.Show(string.Format(Resources.Resources.MessageEditor_Error_InsertDataEntry_InterferingItem), 
                        Resources.Resources.MsgBox_MessageEditor, MessageBoxButtons.OK, MessageBoxIcon.Question);
                    return;
                case CharTypes.Empty:
                default:
                    // Each cell becomes part of the field, with FirstCellInToken set to the start
                    // and the subtype recorded. Cells take the Display text one character at a
                    // time and get "_" past its end: a 3-character Display in a 5-cell field fills
                    // 3 cells and pads 2.
                    _DataEntryIndex = _FocusPnlInx;
                    string fieldValue = Convert.ToString(row_view["Display"]);
                    _Selection = new List<int>();
                    for (int focus_inx = 0; focus_inx < numberOfCellsNeeded; focus_inx++)
                    {
                        CharPanel panel = _CharPanels[_FocusPnlInx + focus_inx];
                        panel.Type = CharTypes.DataEntryItem;
                        panel.FirstCellInToken = _FocusPnlInx;
                        panel.DataEntryType = subType;

                        if (focus_inx < fieldValue.Length)
                        {
                            panel.Value = fieldValue.Substring(focus_inx, 1);
                        }
                        else
                        {//no more data, but still we have containter cells.
                            panel.Value = "_";
                        }

                        // The new field becomes the selection, and the focus index is already its
                        // first cell, so the field is highlighted as focused.
                        _Selection.Add(panel.Index);
                    }

                    // Since this first character already had the backcolor set, we need to repaint it.
                    RedrawSelection();

                    txtHiddenCharPanelFocus.Focus();
                    break;
            }
        }

        private void btnInsertDataDisplayItem_Click(object sender, EventArgs e)
        {
            // Requires a data item type on the operand; DINULL means no item has been chosen.
            if (_DisplayOperand.DiType == DITypes.DINULL)
            {
                MessageBox.Show(Resources.Resources.MessageEditor_Error_InsertDataDisplay_NoType,
                          Resources.Resources.MsgBox_MessageEditor, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            DataRowView row_view = (DataRowView)cboDataDisplayType.SelectedItem;
            int token_value = Convert.ToInt32(row_view["ID"]);

            if (row_view == null)
            {
                throw new Exception("FrmMessageEditor.btnInsertDataEntry_Click: Internal error - Type in combo mismatch.");
            }

            // Uses the same room check as a data entry insert: the field must fit between the
            // focus and the end of the visible line.
            int numberOfFreeCells = (_CellsPerLine - (_FocusPnlInx % _CellsPerLine));
            int numberOfCellsNeeded = Convert.ToInt32(row_view["Length"]);

            if (numberOfCellsNeeded > numberOfFreeCells)
            {
                MessageBox.Show(string.Format(Resources.Resources.MessageEditor_Error_InsertDataEntry_NoRoom, numberOfCellsNeeded, numberOfFreeCells),
                    Resources.Resources.MsgBox_MessageEditor, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Uses the same overlap rules as a data entry insert: text can be overwritten after a
            // Yes, and another field blocks the insert.
            switch (this.CheckCellsForEmpty(_FocusPnlInx, numberOfCellsNeeded))
            {
                case CharTypes.Regular:
                case CharTypes.Symbol:
                    if (DialogResult.No != MessageBox.Show(
                        string.Format(Resources.Resources.MessageEditor_Error_InsertDataEntry_OKToOverwrite), Resources.Resources.MsgBox_MessageEditor,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        // let it fall through
                        goto default;
                    }
                    return;
                case CharTypes.DataEntryItem:
                case CharTypes.DataDisplayItem:
                    MessageBox.Show(string.Format(Resources.Resources.MessageEditor_Error_InsertDataEntry_InterferingItem),
                        Resources.Resources.MsgBox_MessageEditor, MessageBoxButtons.OK, MessageBoxIcon.Question);
                    return;
                case CharTypes.Empty:
                default:
                    // The Display column is a format string whose {0} is replaced by the item's
                    // logical index. The result is spread over the cells and padded with "_".
                    DataItem item = new DataItem(_Project, this._DisplayOperand.LogicalID);
                    string fieldValue = string.Format(Convert.ToString(row_view["Display"]), item.LogicalIndex);
                    _Selection = new List<int>();
                    for (int focus_inx = 0; focus_inx < numberOfCellsNeeded; focus_inx++)
                    {
                        CharPanel panel = _CharPanels[_FocusPnlInx + focus_inx];
                        panel.Type = CharTypes.DataDisplayItem;
                        panel.FirstCellInToken = _FocusPnlInx;
                        // Every cell of the field stores the operand's LogicalID, which
                        // SaveMessagePanel writes into the saved token.
                        panel.DataDisplayLID = _DisplayOperand.LogicalID;

                        if (focus_inx < fieldValue.Length)
                        {
                            panel.Value = fieldValue.Substring(focus_inx, 1);
                        }
                        else
                        {//no more data, but still we have containter cells.
                            panel.Value = "_";
                        }

                        _Selection.Add(panel.Index);
                    }

                    // Since this first character already had the backcolor set, we need to repaint it.
                    RedrawSelection();

    //reset
                    cboDataDisplayType.DataSource = null;
                    // Resets the type combo, the operand and the item box after the insert, so the
                    // next data display insert starts from a fresh type choice.
                    cboDataDisplayType.Items.Add(Resources.Resources.MessageEditor_SelectDataEntryType);
                    cboDataDisplayType.SelectedIndex = 0;
                    _DisplayOperand.Clear();
                    diEntryDataDisplayItem.ResetText();
                    diEntryDataDisplayItem.Enabled = false;
                    btnInsertDataDisplay.Enabled = false;

                    txtHiddenCharPanelFocus.Focus();

                    break;
            }
        }

        /// <summary>
        /// Have to do this try, comparision, we need to chose the best option...
        /// The operator wants to overwrite existing...
        /// </summary>
        /// <param name="startCell"></param>
        /// <param name="cellCount"></param>
        /// <returns></returns>
        private CharTypes CheckCellsForEmpty(int startCell, int cellCount)
        {
            // Checks startCell through startCell + cellCount - 1 and returns the type of the first
            // cell that is not Empty, or Empty if all are. Callers have already limited the range
            // to the visible line.
            for (int inx = 0; inx < cellCount; inx++)
            {
                if (_CharPanels[startCell + inx].Type != CharTypes.Empty)
                {
                    return _CharPanels[startCell + inx].Type;
                }
            }

            return CharTypes.Empty;
        }

        /// <summary>
        /// Called from an Edit State to cause the current message to be saved in case the 
        /// user caused an graph/order re-compile.
        /// </summary>
        public void SaveOpenMessage()
        {
            // SAVE THE BY REF COPY OF THE CURRENT (FRM) JUST IN CASE SQ_I
            this.SaveMessagePanel(_WorkingMessage);

            // Writes the cells into the open message's slot if they differ. The stored message is
            // then marked as changed in every case.
            if (_WorkingMessage != _Project.Messages[_PrevMessageIndex])
            {
                this.SaveWorkingToMiddleTier(_PrevMessageIndex);
            }

            // LESS THAN THING TO STIR THE MENUS FOR PROGRM ON EDIT-STAT RE-START SQ_I
            _Project.Messages[_PrevMessageIndex].ChangesMade = true;
        }

        /// <summary>
        /// Re-loads the display from the open message.
        /// </summary>
        public void ReLoadOpenMessage()
        {
            // Rebuilds the working message from the stored entry and repaints the cells, which
            // drops any edits that were not saved.
            _WorkingMessage = new Message(_Project.Messages[_PrevMessageIndex]);
            this.LoadMessagePanel(_WorkingMessage);
        }

        /// <summary>
        /// Loads the message passed in into the current edit cells.
        /// </summary>
        private void LoadMessagePanel(Message message)
        {
            // Clears the cells without line-clear defaults and puts both type combos back to the
            // unbound placeholder. The message's line flags, destinations and size are then copied
            // into the controls before its fields are drawn.
            this.ClearMessagePanel(false);
            cboDataEntryType.DataSource = null;
            cboDataEntryType.Items.Add(Resources.Resources.MessageEditor_SelectDataEntryType);
            cboDataEntryType.SelectedIndex = 0;
            btnInsertDataEntry.Enabled = false;
            cboDataDisplayType.DataSource = null;
            cboDataDisplayType.Items.Add(Resources.Resources.MessageEditor_SelectDataEntryType);
            cboDataDisplayType.SelectedIndex = 0;
            btnInsertDataDisplay.Enabled = false;
            _DisplayOperand.Clear();
            diEntryDataDisplayItem.ResetText();
            diEntryDataDisplayItem.Enabled = false;

            for (int inx = 0; inx < _MaxLinesPerMessage; inx++)
            {
                // Line flags come from the message for each of the 4 lines, whatever size is
                // shown.
                _LineClearChkBoxes[inx].Checked = message.GetLineClearFlag(inx);
            }

            // Each destination check box mirrors one bit of message.Destination.
            if ((message.Destination & MsgDestination.LCDisplay) == MsgDestination.LCDisplay)
            {
                chkLCDisplay.Checked = true;
            }
            else
            {
                chkLCDisplay.Checked = false;
            }

            if ((message.Destination & MsgDestination.CommExpansion) == MsgDestination.CommExpansion)
            {
                chkCommExpansion.Checked = true;
            }
            else
            {
                chkCommExpansion.Checked = false;
            }

            if ((message.Destination & MsgDestination.SerialModule) == MsgDestination.SerialModule)
            {
                chkSerialModule.Checked = true;
            }
            else
            {
                chkSerialModule.Checked = false;
            }

            // The radio buttons are set with size events suppressed, so loading a large message
            // does not ask to clear it. A ScaleFactor of 2 means large and any other value means
            // normal. Callers lay out the grid afterwards.
            _ignoreSizeChangeEvents = true;
            
            optSizeNormal.Checked = message.ScaleFactor != 2;
            optSizeLarge.Checked = message.ScaleFactor == 2;
            
            _ignoreSizeChangeEvents = false;

            // Each field is drawn from its StartCell. Text fields take one cell per character or
            // token, and data fields fill their table Length.
            foreach (MessageField field in message.MessageFields)
            {
                switch (field.Type)
                {
                    case MessageField.Types.StaticText:
                        int src = 0;
                        int dest = field.StartCell;
                        while (src < field.Text.Length)
                        {
                            if (field.Text[src] != '&')
                            {
                                // A plain character fills one cell as Regular text.
                                _CharPanels[dest].Value = field.Text.Substring(src, 1);
                                _CharPanels[dest].Type = CharTypes.Regular;
                                dest++;
                                src++;
                            }
                            else
                            {// look through text & Assume DataEntry field and validate length
                                // A '&' starts a token that runs to the next ';' and fills one
                                // cell. E.g. "A&UpD;B" from start cell 0 gives 'A' in cell 0,
                                // "&UpD;" in cell 1 and 'B' in cell 2. An "&amp;" turns back into
                                // a plain '&'.
                                int length = field.Text.IndexOf(';', src) - src + 1;
                                // An '&' with no ';' after it is a plain '&' in one cell.
                                if (length <= 0)
                                { length = 1; }
                                // The token text becomes the cell's value, and the Value setter
                                // picks the symbol image. A token the setter does not know keeps
                                // the image None.
                                _CharPanels[dest].Value = field.Text.Substring(src, length);
                                _CharPanels[dest].Type = CharTypes.Symbol;
                                // We read in an ampersand as an &amp;.  Convert back to an ampersand
                                if (_CharPanels[dest].Value == "&amp;" || _CharPanels[dest].Value == "&")
                                {
                                    _CharPanels[dest].Value = "&";
                                    _CharPanels[dest].Type = CharTypes.Regular;
                                }
                                dest++;
                                src = src + length;
                            }
                        }
                        break;
                    case MessageField.Types.DataEntry:
                        // Calls the drop-down handler directly so the data entry table is bound.
                        // The row is then found by the field's subtype, and a missing row throws.
                        cboDataEntryType_DropDown(null, null);
                        DataRow row = _DataEntryTypeDT.Rows.Find((int)field.DataEntryType);

                        if (row == null)
                        {
                            throw new Exception("FrmMessageEditor.LoadMessagePanel: Invalid Data Entry type found in message field.");
                        }

                        // Shows the field's type in the combo and records the field's start as the
                        // message's single data entry field.
                        cboDataEntryType.SelectedIndex = cboDataEntryType.FindStringExact(Convert.ToString(row["Name"]));
                        _DataEntryIndex = field.StartCell;
                        string fieldValue = Convert.ToString(row["Display"]);

                        int fieldLength = Convert.ToInt32(row["Length"]);
                        // Fills Length cells exactly as an insert does: the Display characters
                        // first, then "_" padding.
                        for (int cell = 0; cell < fieldLength; cell++)
                        {
                            CharPanel panel = _CharPanels[field.StartCell + cell];
                            panel.Type = CharTypes.DataEntryItem;
                            panel.FirstCellInToken = field.StartCell;
                            panel.DataEntryType = field.DataEntryType;

                            if (cell < fieldValue.Length)
                            {
                                panel.Value = fieldValue.Substring(cell, 1);
                            }
                            else
                            {//no more data, but still we have containter cells.
                                panel.Value = "_";
                            }
                        }
                        break;
                    case MessageField.Types.DataDisplay:
                        DITypes dataDisplayType = field.GetDDType();
                         // Data display fields are looked up in the invariant token table by the
                         // type taken from the field.
                         _DataDisplayTypeDT = MessageField.DataDisplayTokensDT_Invariant;
                        DataRow rowDataDisplay = _DataDisplayTypeDT.Rows.Find((int)dataDisplayType);

                        string fieldValueDD;
                        int fieldLengthDD;
                        // A field whose item has been deleted is shown as exclamation marks: 4
                        // cells for input and output types and 8 for all others, so a 4-cell field
                        // shows the first 4 characters.
                        if (field.IsDeleted())
                        {// message used to have this but now its gone
                            fieldValueDD = "!!!!!!!!";
                            if ((dataDisplayType == DITypes.DIINPUT) ||
                                (dataDisplayType == DITypes.DIOUTPUT))
                            {
                                fieldLengthDD = 4;
                            }
                            else
                            {
                                fieldLengthDD = 8;
                            }
                        }
                        else
                        {// They may in fact reference an item from a different configuration
                            // For a live item, the Display format string gets the item's logical
                            // index and Length comes from the table row.
                            DataItem item = new DataItem(_Project, field.DataDisplayLID);
                            fieldValueDD = string.Format(Convert.ToString(rowDataDisplay["Display"]), item.LogicalIndex);
                            fieldLengthDD = Convert.ToInt32(rowDataDisplay["Length"]);
                        }

                        for (int cell = 0; cell < fieldLengthDD; cell++)
                        {
                            CharPanel panel = _CharPanels[field.StartCell + cell];
                            panel.Type = CharTypes.DataDisplayItem;
                            panel.FirstCellInToken = field.StartCell;
                            panel.DataDisplayLID = field.DataDisplayLID;

                            if (cell < fieldValueDD.Length)
                            {
                                panel.Value = fieldValueDD.Substring(cell, 1);
                            }
                            else
                            {//no more data, but still we have containter cells.
                                panel.Value = "_";
                            }
                        }
                        break;
                }
            }

            // Give initial focus to the first cell
            _FocusPnlInx = 0;
            // Cell 0 is selected, and then all 80 cells are repainted so the new contents and the
            // highlight appear.
            _Selection = new List<int>();
            _Selection.Add(_FocusPnlInx);

            for (int inx = 0; inx < _MaxCharsPerMessage; inx++)
            {
                using (Graphics graphics = Graphics.FromHwnd(_CharPanels[inx].Handle))
                {
                    CharPanel_Paint(_CharPanels[inx], new PaintEventArgs(graphics, _CharPanels[inx].ClientRectangle));
                }
            }
        }

        /// <summary>
        /// Saves the current display panel to the message.
        /// </summary>
        /// <param name="workingMessage"></param>
        private void SaveMessagePanel(Message workingMessage)
        {
            Message oldMessage = new Message(workingMessage);

            // Empties the given message and refills it from the controls: line flags,
            // destinations, size (2 for large, 1 for normal), and then one field for each run of
            // cells.
            workingMessage.Clear();

            for (int inx = 0; inx < _LineClearChkBoxes.Length; inx++)
            {
                workingMessage.SetLineClearFlag(inx, _LineClearChkBoxes[inx].Checked);
            }

            this.SaveDestination(workingMessage);
            workingMessage.ScaleFactor = (optSizeLarge.Checked ? 2 : 1);
            int counterIndex = 0;
            int fieldStartIndex;

            StringBuilder textValue = new StringBuilder(255);
            // Goes through all 80 cells left to right. Empty cells are skipped, runs of text and
            // symbol cells become one text field, and each data field becomes one token field at
            // its first cell.
            while (counterIndex < _MaxCharsPerMessage)
            {
                fieldStartIndex = counterIndex;

                switch (_CharPanels[counterIndex].Type)
                {
                    case CharTypes.Empty:
                        // Assume text has been added/terminated here
                        counterIndex++;
                        break;
                    case CharTypes.Regular:
                    case CharTypes.Symbol:
                        // A text run continues across row boundaries. Cells 19 and 20 both holding
                        // text form one field starting at 19, and the run ends at the first empty
                        // or field cell.
                        textValue.Length = 0;
                        while (counterIndex < _MaxCharsPerMessage &&
                            (_CharPanels[counterIndex].Type == CharTypes.Regular ||
                             _CharPanels[counterIndex].Type == CharTypes.Symbol))
                        {
                            // A plain '&' is escaped so LoadMessagePanel does not read it as the
                            // start of a symbol token. E.g. cells "A", "&", "&UpD;" save as
                            // "A&amp;&UpD;".
                            if (_CharPanels[counterIndex].Value == "&")
                            {// & is reserved for our Message Tokens => &amp;
                                textValue.Append("&amp;");
                            }
                            else
                            {
                                textValue.Append(_CharPanels[counterIndex].Value);
                            }
                            counterIndex++;
                        }
                        workingMessage.AddMessageField(fieldStartIndex, textValue.ToString());
                        break;
                    case CharTypes.DataEntryItem:
                        // The field's first cell gives the subtype, which is looked up for its
                        // token, and a missing row throws. All cells that share the first cell's
                        // FirstCellInToken are then skipped, so two adjacent fields stay separate.
                        DISubTypes subType = _CharPanels[counterIndex].DataEntryType;
                        DataRow row = MessageField.DataEntryTokensDT.Rows.Find((int)subType);
                        if (row == null)
                        {
                            throw new Exception("FrmMessageEditor.SaveMessagePanel: Internal error - Can't find Data Entry DISubType.");
                        }
                        workingMessage.AddMessageField(counterIndex, Convert.ToString(row["Token"]));
                        while (counterIndex < _MaxCharsPerMessage &&
                            _CharPanels[counterIndex].FirstCellInToken == _CharPanels[fieldStartIndex].FirstCellInToken)
                        {
                            counterIndex++;
                        }
                        break;
                    case CharTypes.DataDisplayItem:
                        // The item type comes from the stored LogicalID. The saved text is the
                        // token, the LogicalID and a closing ';', and the rest of the field's
                        // cells are skipped the same way as for a data entry field.
                        DITypes type = DataItem.GetType(_CharPanels[counterIndex].DataDisplayLID);
                        DataRow ddrow = MessageField.DataDisplayTokensDT_Invariant.Rows.Find((int)type);
                        if (ddrow == null)
                        {
                            throw new Exception("FrmMessageEditor.SaveMessagePanel: Internal error - Can't find Data Display DiType.");
                        }
                        workingMessage.AddMessageField(counterIndex, Convert.ToString(ddrow["Token"]) + _CharPanels[counterIndex].DataDisplayLID + ";");
                        while (counterIndex < _MaxCharsPerMessage &&
                            _CharPanels[counterIndex].FirstCellInToken == _CharPanels[fieldStartIndex].FirstCellInToken)
                        {
                            counterIndex++;
                        }
                        break;
                }
            }
        }

        private void SaveDestination(Message workingMessage)
        {
            // Starts with no destinations and sets one bit for each checked box.
            MsgDestination destination = MsgDestination.None;

            if (chkLCDisplay.Checked)
            {
                destination |= MsgDestination.LCDisplay;
            }
            else
            {
                destination &= ~MsgDestination.LCDisplay; // clear LC display bit
            }

            if (chkCommExpansion.Checked)
            {
                destination |= MsgDestination.CommExpansion;
            }
            else
            {
                destination &= ~MsgDestination.CommExpansion; // clear comm expansion bit
            }

            if (chkSerialModule.Checked)
            {
                destination |= MsgDestination.SerialModule;
            }
            else
            {
                destination &= ~MsgDestination.SerialModule;    // clear serial module bit
            }

            workingMessage.Destination = destination;
        }

        private void ClearMessagePanel(bool clearLineDefault)
        {
            // Erases and repaints every cell.
            for (int inx = 0; inx < _MaxCharsPerMessage; inx++)
            {
                _CharPanels[inx].Clear();
                using (Graphics graphics = Graphics.FromHwnd(_CharPanels[inx].Handle))
                {
                    CharPanel_Paint(_CharPanels[inx], new PaintEventArgs(graphics, _CharPanels[inx].ClientRectangle));
                }
            }

            // Sets every line-clear box to the given default, resets the destinations to the LC
            // display alone, forgets the data entry field, and moves the focus to cell 0.
            for (int inx = 0; inx < _MaxLinesPerMessage; inx++)
            {
                _LineClearChkBoxes[inx].Checked = clearLineDefault;
            }
            chkLCDisplay.Checked = true;
            chkCommExpansion.Checked = false;
            chkSerialModule.Checked = false;
            _DataEntryIndex = -1;
            LooseFocus(_FocusPnlInx);
            _FocusPnlInx = 0;
            SetFocus();
        }

        private void SaveWorkingToMiddleTier(int msgIndex)
        {
            // Puts the working message into the given slot and refreshes its cross-reference
            // entries.
            _Project.Messages[msgIndex] = _WorkingMessage;
            _Project.Messages[msgIndex].UpdateXRef();

            // The data item row for this message takes the message's data entry subtype as its
            // SubType_ID.
            DataRow dr = _Project.DataItemDT.Rows.Find(_WorkingMessage.MessageID);
            dr["SubType_ID"] = (int)_WorkingMessage.DataEntryType;
            _Project.Messages[msgIndex].ChangesMade = true;

            // A new working message is built from the stored entry, and MessageChanged is raised
            // with its id.
            _WorkingMessage = new Message(_Project.Messages[msgIndex]);

            OnMessageChanged(_WorkingMessage.MessageID);
        }

        private void SetReturnTypeCombo(DISubTypes SubType)
        {
            // Selects the data entry type row whose ID equals the given subtype. The table must
            // already be bound, so the drop-down handler has to have run.
            foreach (DataRowView row_view in _DataEntryTypeDT.DefaultView)
            {
                if (Convert.ToInt32(row_view["ID"]) == Convert.ToInt32(SubType))
                {
                    cboDataEntryType.SelectedItem = row_view;
                    break;
                }
            }
        }

        private void RedrawSelection()
        {
            // Repaints every cell in the current selection in its focus color; an empty selection
            // is skipped.
            if (_Selection.Count == 0)
            {
                return;
            }
            foreach (int inx in _Selection)
            {
                CharPanel panel = _CharPanels[inx];
                using (Graphics graphics = Graphics.FromHwnd(panel.Handle))
                {
                    CharPanel_Paint(panel, new PaintEventArgs(graphics, panel.ClientRectangle));
                }
            }
        }

        private bool IsInsideToken(int cell)
        {
            // A cell is inside a field when its FirstCellInToken is not -1.
            return _CharPanels[cell].IsInsideToken;
        }

        private int TokenStart(int cell)
        {
            // Gives the field's first cell, or -1 for a cell outside any field.
            return _CharPanels[cell].FirstCellInToken;
        }

        private int TokenEnd(int cell)
        {
            // Gives -1 outside a field. Otherwise it scans right to the last cell that shares the
            // same first cell, or to 79 at the end of the array: for a field at 4 that is 3 cells
            // long, TokenEnd(5) is 6.
            if (!_CharPanels[cell].IsInsideToken)
            {
                return -1;
            }
            for (int inx = cell; inx < _MaxCharsPerMessage; inx++)
            {
                if (_CharPanels[inx].FirstCellInToken != _CharPanels[cell].FirstCellInToken)
                {
                    return inx - 1;
                }
            }
            return _MaxCharsPerMessage - 1;
        }
        #endregion

        #region IDataItemValidation Impleentation

        bool IDataItemValidation.IsUnValidatedLeaveOK(Control sender)
        {
            // Leaving the item box without validation is allowed only when focus moves to its find
            // button or to the data display type combo.
            return (sender == diEntryDataDisplayItem &&
                (this.ActiveControl == btnDataDisplayItemFind || this.ActiveControl == cboDataDisplayType));
        }

        void IDataItemValidation.OK_Click_Callback(object sender, EventArgs e)
        {
        }

        void IDataItemValidation.ValidatedLeave_Callback(object sender)
        {
            // After validation, the leave is handled by diEntryDataDisplayItem_Leave, which checks
            // the subtype and the counter and then enables the insert button.
            diEntryDataDisplayItem_Leave(sender, null);
        }

        #endregion

        /// <summary>
        /// Context sensitive HELP
        /// </summary>
        private void FrmMessageEditor_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Opens this form's topic in the product help file, using the host's dialog owner.
            Help.ShowHelp(this._Host.DialogOwner, Utilities.ProductHelp.HelpFile, HelpNavigator.TopicId,
                Utilities.ProductHelp.Keywords[Utilities.HelpID.Form_MessageEditor]);
        }

        /// <summary>
        /// Send Destination Save...
        /// </summary>
        private void grpDestination_Leave(object sender, EventArgs e)
        {
            // At least one destination must stay checked. If all three are cleared when the group
            // loses focus, a message is shown and focus is sent back to the group.
            if (!chkLCDisplay.Checked && !chkSerialModule.Checked && !chkCommExpansion.Checked)
            {
                MessageBox.Show(Resources.Resources.MessageEditor_Error_NoDestination,
                   Resources.Resources.MsgBox_MessageEditor);
                grpDestination.Focus();
            }
        }
    }
}
