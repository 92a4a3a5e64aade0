/*
 * Edits a wait block's wait-time expression in a modal dialog, with a second tab for the block's
 * properties. Setup must run first: it checks the block, builds a WaitExpression working copy and
 * gives its wait-time operand to the register box and the constant panel. Load parses the block's
 * string into that copy and picks seconds, HH:MM:SS or register mode, while _DialogLoaded keeps
 * the change handlers idle until Load ends. The handlers then rewrite the operand through the
 * ResetFor methods. The block's ExpressionStr is written only on a valid OK or a confirmed save at
 * closing, and when the host is online the dialog can only view.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using NanoProject.UI.CustomControls;
using NanoProject.Blocks;
using Utilities;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.Resources;

namespace NanoProject.UI.BlockEditDialogs
{
    internal sealed class DlgEditWait : Form, IDataItemValidation, IBlockEditDialog, IDisposable
    {
        /// <summary>
        /// Stays Cancel unless OK succeeds or the user agrees to save at closing; Load resets it to
        /// Cancel each time the form loads.
        /// </summary>
        private DialogResult _Result;
        public DialogResult Result { get { return _Result; } }

        private IHost _Host;
        private Control _Parent;		// Parent control(IWin32Window) of this modal dialog
        private BlockBase _Block;
        private WaitExpression _Expression;
        /// <summary>
        /// Cleared by the OK and Cancel buttons so FormClosing skips its save prompt; it stays true
        /// only when the form closes some other way, such as the title-bar close button.
        /// </summary>
        private bool _CheckSaveOnCancel = true;
        private string _StartingExpressionStr;	// assigned in Setup and used to check dialog for changes

        /// <summary>
        /// False until Load ends; the CheckedChanged handlers return early while it is false, so
        /// Load's own setting of radio buttons and the check box does not run the ResetFor methods
        /// and wipe the value just parsed.
        /// </summary>
        private bool _DialogLoaded;

        public DlgEditWait()
        {
            _DialogLoaded = false;
            InitializeComponent();

            // Set up for use of custom control serving as Register selection
            diEntryRegister.ControlLabel = null;
            diEntryRegister.SubTypeLabel = lblSubTypeRegister;

            // Align and size the register find button
            btnFindRegister.Left = diEntryRegister.Right;
            btnFindRegister.Top = diEntryRegister.Top;
            btnFindRegister.Height = diEntryRegister.Height;
            btnFindRegister.Width = btnFindRegister.Width;
        }

        //**********************************************************************
        #region IDataItemValidation Members
        //**********************************************************************

        bool IDataItemValidation.IsUnValidatedLeaveOK(Control sender)
        {
            // Moving focus to Cancel lets the user leave any field without validating it, since
            // nothing will be saved.
            if (ActiveControl == btnCancel)
                return true;

            if (sender == pnlConstantDataEntry)
            {
                // Data Entry panel changes only recorded when the user has
                // selected constant data entry (not use of the find dialog)
                return ((ActiveControl == rbHMS && rbSeconds.Checked) ||
                        (ActiveControl == rbSeconds && rbHMS.Checked));
            }
            // Every other sender, including the register box, must pass validation before focus
            // may leave it.
            return false;
        }

        void IDataItemValidation.OK_Click_Callback(object sender, EventArgs e)
        {
            // Lets the validation code take the same path as the OK button, including the validity
            // check, the write-back and the close.
            btnOK_Click(sender, e);
        }

        void IDataItemValidation.ValidatedLeave_Callback(object sender)
        {
            // Routes a leave that passed validation to the handler for that control; any other
            // sender is ignored.
            if (sender == pnlConstantDataEntry)
            {
                pnlConstantDataEntry_Leave(sender, null);
            }
            else if (sender == diEntryRegister)
            {
                diEntryRegister_Leave(sender, null);
            }
        }

        #endregion // IDataItemValidation Members

        //**********************************************************************
        #region IBlockEditDialog Members
        //**********************************************************************

        public void Setup(IHost host, IProject project, FrmLogicEditorBase editor, BlockBase block, EditDialogTab tab)
        {
            // The condition reads as (block is WaitBlock) == false, so null or any other block
            // type stops setup with an exception before any field is set.
            if (block == null || block is WaitBlock == false)
                throw (new Exception("DlgEditWait.Setup: Wait block edit dialog passed an incorrect block!"));

            _Host = host;
            _Parent = host.DialogOwner;
            _Block = block;
            // A working copy built from the block: edits change it, and only OK or a confirmed
            // close writes its string back into the block.
            _Expression = new WaitExpression(_Block);
            // Kept for HasExpressionChanges, which compares it with the block's string after any
            // save.
            _StartingExpressionStr = block.ExpressionStr;

            // This register box and the constant panel set up below get the same WaitTimeOperand,
            // which the ResetFor methods rewrite and OK turns back into a string.
            diEntryRegister.Setup(project, this, _Expression.WaitTimeOperand, btnFindRegister);

            userPropertiesUI.Setup(block, editor, this, host.IsOnline);

            if (tab == EditDialogTab.Expression)
                tabControl.SelectTab("tabExpression");
            else
                tabControl.SelectTab("tabProperties");

            pnlConstantDataEntry.Setup(_Parent, _Expression.WaitTimeOperand, this);

            chkOneScanWait.Enabled = !_Host.IsOnline;

            // Online, nothing can be saved from here: OK is disabled and Cancel is relabelled
            // Close, while the one-scan box above and the entry controls in Load are also
            // disabled.
            if (_Host.IsOnline)
            {
                btnOK.Enabled = false;
                btnCancel.Text = Resources.Resources.Close;
            }

            // Force visibility of these controls.
            rbRegister.Visible = true;
            diEntryRegister.Visible = true;
            btnFindRegister.Visible = true;
            lblSubTypeRegister.Visible = true;
            chkOneScanWait.Visible = true;
        }

        #endregion // IBlockEditDialog Members

        private void EditDialog_Load(object sender, EventArgs e)
        {
            _DialogLoaded = false;
            _Result = DialogResult.Cancel;

            // Depends on Setup having set _Block, _Expression and _Host; a block string that does
            // not parse is treated as an internal error and thrown.
            if (_Expression.ParseStringIntoExpression(_Block.ExpressionStr) == false)
            {
                // Internal Error: Invalid Expression String
                throw (new Exception("DlgEditWait.EditDialogLoad: Invalid Wait Expression String Encountered!"));
            }

            pnlConstantDataEntry.Enabled = !_Host.IsOnline;
            pnlConstantDataEntry.Visible = true;
            lblSubTypeRegister.Text = "";

            // An empty string means the block has no wait time yet, so it defaults to a seconds
            // constant of 0.000; rbSeconds is checked while _DialogLoaded is still false, so no
            // reset handler runs.
            if (_Block.ExpressionStr.Length == 0)
            {
                _Expression.WaitTimeOperand.DiType = DITypes.DICONSTANT;
                _Expression.WaitTimeOperand.DiSubType = DISubTypes.MSec;
                _Expression.WaitTimeOperand.FormattedValue = "0.000";
                pnlConstantDataEntry.ResetValue();

                rbSeconds.Checked = true;
                rbHMS.Checked = false;
                rbRegister.Checked = false;
            }
            else if (_Expression.WaitTimeOperand.DiType == DITypes.DICONSTANT)
            {
                diEntryRegister.Enabled = false;
                btnFindRegister.Enabled = false;
                lblSubTypeRegister.Visible = false;
                pnlConstantDataEntry.Enabled = true;

                // A zero constant in either format loads as a one-scan wait: "0.000" in seconds
                // mode or "00:00:00" in HH:MM:SS mode ticks the box.
                if (_Expression.WaitTimeOperand.DiSubType == DISubTypes.MSec)
                {
                    rbSeconds.Checked = true;
                    rbHMS.Checked = false;

                    if (_Expression.WaitTimeOperand.FormattedValue == "0.000")
                        chkOneScanWait.Checked = true;
                    else
                        chkOneScanWait.Checked = false;
                }
                else if (_Expression.WaitTimeOperand.DiSubType == DISubTypes.HrsMinSec)
                {
                    rbSeconds.Checked = false;
                    rbHMS.Checked = true;

                    if (_Expression.WaitTimeOperand.FormattedValue == "00:00:00")
                        chkOneScanWait.Checked = true;
                    else
                        grpWaitTime.Enabled = !_Host.IsOnline;
                }
                // This line has the final say on the group: it is usable only offline and with no
                // one-scan wait, so an offline block holding "00:00:00" ends with the group
                // disabled.
                grpWaitTime.Enabled = !_Host.IsOnline && !chkOneScanWait.Checked;
                pnlConstantDataEntry.ResetValue();
            }
            else
            {
                // Register mode: the register box is editable only offline, and the constant panel
                // is disabled and hidden because the operand is a register rather than a constant.
                diEntryRegister.Enabled = !_Host.IsOnline;
                btnFindRegister.Enabled = true;
                lblSubTypeRegister.Visible = true;
                pnlConstantDataEntry.Enabled = false;
                pnlConstantDataEntry.Visible = false;

                diEntryRegister.ResetText();
                rbSeconds.Checked = false;
                rbHMS.Checked = false;
                rbRegister.Checked = true;
            }

            _DialogLoaded = true;
        }

        private bool HasConnectionChanges()
        {
            return userPropertiesUI.HasConnectorChanges;
        }

        private bool HasCommentChanges()
        {
            return userPropertiesUI.HasBlockChanges;
        }

        private bool HasExpressionChanges()
        {
            // Since the block's string is written only by OK or a Yes at closing, this is true
            // only once a changed expression has been saved.
            return _Block.ExpressionStr != _StartingExpressionStr;
        }

        public bool HasChanges
        {
            get { return (HasExpressionChanges() || userPropertiesUI.HasChanges); }
        }

        private void chkOneScanWait_CheckedChanged(object sender, EventArgs e)
        {
            if (!_DialogLoaded)
                return;

            // A one-scan wait is a seconds constant of 0.000. From register or HMS mode, checking
            // rbSeconds lets rbFormat_CheckedChanged run ResetForSeconds; in seconds mode no radio
            // event would fire, so the reset is called directly.
            if (chkOneScanWait.CheckState == CheckState.Checked)
            {
                if (rbRegister.Checked || rbHMS.Checked)
                    rbSeconds.Checked = true;
                else
                    ResetForSeconds();
            }
            // Checking the box locks the wait-time group and unchecking unlocks it (offline only);
            // unchecking leaves the 0.000 value in place.
            grpWaitTime.Enabled = (!_Host.IsOnline && !chkOneScanWait.Checked);
        }

        private void pnlConstantDataEntry_Leave(object sender, EventArgs e)
        {
        }

        private void diEntryRegister_Leave(object sender, EventArgs e)
        {
            // Reached after the register box passed validation and lost focus; a register with no
            // subtype yet must get one of the duration subtypes before it can give a wait time.
            if (_Expression.WaitTimeOperand.DiSubType == DISubTypes.Unconfigured)
            {
                // Only register constants!
                using (DlgSelectSubType dlgSub = new DlgSelectSubType(_Parent, _Block.FlowChart.Project, _Expression.WaitTimeOperand, DlgSelectSubType.SubTypeOptions.DurationOnly))
                {
                    dlgSub.ShowDialog(_Parent);

                    // Unconfigured here means the dialog was escaped; the index is set to -1 and
                    // focus kept on the field so a register must still be given.
                    if (dlgSub.SelectedSubType == DISubTypes.Unconfigured)
                    {
                        // Unconfigured selected
                        _Expression.WaitTimeOperand.LogicalIndex = -1;
                        diEntryRegister.ResetText();
                        diEntryRegister.Focus();
                    }
                    else
                    {
                        // None selected
                        diEntryRegister.ResetText(); // "" reset of index will set subtype to none
                    }
                }
            }
        }

        /// <summary>
        /// Setup the dialog objects for a Timer number in HMS format
        /// </summary>
        private void ResetForHMS()
        {
            // Setup wait time to use a timer in HMS format (HH:MM:SS)
            _Expression.WaitTimeOperand.DiType = DITypes.DICONSTANT;

            // Constant radio button for data entry
            diEntryRegister.Enabled = false;
            btnFindRegister.Enabled = false;
            lblSubTypeRegister.Visible = false;
            pnlConstantDataEntry.Enabled = true;
            pnlConstantDataEntry.Visible = true;

            _Expression.WaitTimeOperand.DiSubType = DISubTypes.HrsMinSec;
            // The zero value for HH:MM:SS; Load treats this exact string as a one-scan wait.
            _Expression.WaitTimeOperand.FormattedValue = "00:00:00";
            pnlConstantDataEntry.ResetValue();

            // The register text is cleared because the operand is now a constant.
            diEntryRegister.Clear();
        }

        private void ResetForSeconds()
        {
            // Setup wait time to use a timer in seconds (SS.mmm)
            _Expression.WaitTimeOperand.DiType = DITypes.DICONSTANT;

            // Constant radio button for data entry
            diEntryRegister.Enabled = false;
            btnFindRegister.Enabled = false;
            lblSubTypeRegister.Visible = false;
            pnlConstantDataEntry.Enabled = true;
            pnlConstantDataEntry.Visible = true;

            _Expression.WaitTimeOperand.DiSubType = DISubTypes.MSec;
            // The seconds zero, which Load and the one-scan box both treat as a one-scan wait.
            _Expression.WaitTimeOperand.FormattedValue = "0.000";
            pnlConstantDataEntry.ResetValue();

            diEntryRegister.Clear();
        }

        private void ResetForRegister()
        {
            // Variable radio button for data entry
            _Expression.WaitTimeOperand.DiType = DITypes.DIREGISTER;

            // An Unconfigured subtype and index -1 mark a register not yet chosen;
            // diEntryRegister_Leave asks for a subtype while it is still Unconfigured.
            _Expression.WaitTimeOperand.DiSubType = DISubTypes.Unconfigured;
            _Expression.WaitTimeOperand.LogicalIndex = -1;
            diEntryRegister.ResetText();

            // The register picker offers Unconfigured but not None, and limits subtypes to the two
            // time formats, HH:MM:SS and milliseconds.
            diEntryRegister.IncludeSubtypeUnconfigured = true;
            diEntryRegister.IncludeSubtypeNone = false;

            List<DISubTypes> ttList = new List<DISubTypes>();
            ttList.Add(DISubTypes.HrsMinSec);
            ttList.Add(DISubTypes.MSec);
            diEntryRegister.SubTypeList = ttList;

            diEntryRegister.Enabled = true;
            btnFindRegister.Enabled = true;
            lblSubTypeRegister.Visible = true;
            // The constant panel is disabled but left visible here, unlike Load's register branch,
            // which also hides it.
            pnlConstantDataEntry.Enabled = false;
        }

        private void rbFormat_CheckedChanged(object sender, EventArgs e)
        {
            if (!_DialogLoaded)
                return;

            // Reads the buttons' states rather than the sender, so the event from the button
            // losing the check and the one gaining it pick the same reset. rbRegister has no
            // handler of its own, so choosing it arrives here through the seconds or HMS button it
            // unchecks.
            if (rbHMS.Checked)
                ResetForHMS();
            else if (rbSeconds.Checked)
                ResetForSeconds();
            else if (rbRegister.Checked)
                ResetForRegister();
        }

        //*********************************************************************
        private void btnCancel_Click(object sender, EventArgs e)
        //*********************************************************************
        {
            // Cleared before Close so that FormClosing, raised by Close, does not ask to save.
            _CheckSaveOnCancel = false;
            _Result = DialogResult.Cancel;
            Close();
        }

        //*********************************************************************
        private void btnOK_Click(object sender, EventArgs e)
        //*********************************************************************
        {
            // Errors are cleared before each check so the message lists only this attempt's
            // problems.
            _Expression.Errors.ResetErrors();

            // An invalid expression keeps the dialog open with the errors shown, and nothing is
            // written to the block.
            if (!_Expression.IsValid())
            {
                MessageBox.Show(_Expression.Errors.ToFormattedList(),
                    Resources.Resources.MsgBox_EditWait, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // The block is written only here and in the Yes branch of FormClosing.
                _Block.ExpressionStr = _Expression.ExpressionToString();
                userPropertiesUI.SaveChanges();
                _CheckSaveOnCancel = false;
                _Result = DialogResult.OK;
                Close();
            }
        }

        //*********************************************************************
        private void EditBlockDialog_FormClosing(object sender, FormClosingEventArgs e)
        //*********************************************************************
        {
            // Skipped after OK or Cancel, and reached for other closes such as the title-bar
            // button.
            if (!_CheckSaveOnCancel)
                return;

            // Edits that do not validate cannot be saved, so they are dropped without asking.
            if (!_Expression.IsValid())
            {
                _Result = DialogResult.Cancel;
            }
            else
            {
                // Asks only when the edited expression or the properties tab differs from what the
                // block holds; Yes saves both and No discards them, and the close itself is never
                // cancelled here.
                if (_Block.ExpressionStr != _Expression.ExpressionToString() || userPropertiesUI.HasChanges)
                {
                    DialogResult res = MessageBox.Show(
      Resources.Resources.DialogClose_OKToClose, Resources.Resources.MsgBox_EditWait, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                    if (res == DialogResult.Yes)
                    {
                        _Block.ExpressionStr = _Expression.ExpressionToString();
                        userPropertiesUI.SaveChanges();
                        _Result = DialogResult.OK;
                    }
                    else
                    {
                        _Result = DialogResult.Cancel;
                    }
                }
                else
                    _Result = DialogResult.Cancel;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposed on every call, including finalizer calls where disposing is false. It stays
            // null when Setup never ran or threw.
            if (_Expression != null)
                _Expression.Dispose();
            // components is the designer's container and is disposed only from Dispose(true).
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Re-display help when icon in title bar has been selected
        /// </summary>
        private void DlgEditWait_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            // Both help handlers open the same wait-block topic, owned by the dialog's parent
            // control.
            Help.ShowHelp(_Parent, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[HelpID.Dialog_WaitBlock]);
        }
        
        /// <summary>
        /// Re-display help when F1 has been selected
        /// </summary>
        private void DlgEditWait_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            Help.ShowHelp(_Parent, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[HelpID.Dialog_WaitBlock]);
        }

        #region Windows Form Designer generated code

        private IContainer components;
        private TabControl tabControl;
        private TabPage tabExpression;
        private Button btnCancel;
        private Button btnOK;
        private GroupBox grpWaitTime;
        private CheckBox chkOneScanWait;
        private RadioButton rbSeconds;
        private RadioButton rbHMS;
        private ConstantEntryPanel pnlConstantDataEntry;
        private RadioButton rbRegister;
        private Button btnFindRegister;
        private Label lblSubTypeRegister;
        private DIEntryTextBox diEntryRegister;
        private TabPage tabProperties;
        private BlockPropertiesPanel userPropertiesUI;

        /// <summary>
        /// Only rbSeconds, rbHMS and chkOneScanWait get CheckedChanged handlers; rbRegister gets
        /// none. Load, FormClosing and both help events are wired on the form, and sizes and text
        /// come from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgEditWait));
            this.tabControl = new TabControl();
            this.tabExpression = new TabPage();
            this.grpWaitTime = new GroupBox();
            this.btnFindRegister = new Button();
            this.lblSubTypeRegister = new Label();
            this.diEntryRegister = new DIEntryTextBox();
            this.rbRegister = new RadioButton();
            this.rbSeconds = new RadioButton();
            this.rbHMS = new RadioButton();
            this.pnlConstantDataEntry = new ConstantEntryPanel();
            this.chkOneScanWait = new CheckBox();
            this.tabProperties = new TabPage();
            this.userPropertiesUI = new BlockPropertiesPanel();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.tabControl.SuspendLayout();
            this.tabExpression.SuspendLayout();
            this.grpWaitTime.SuspendLayout();
            this.tabProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabExpression);
            this.tabControl.Controls.Add(this.tabProperties);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tabExpression
            // 
            this.tabExpression.BackColor = Color.Transparent;
            this.tabExpression.Controls.Add(this.grpWaitTime);
            this.tabExpression.Controls.Add(this.chkOneScanWait);
            resources.ApplyResources(this.tabExpression, "tabExpression");
            this.tabExpression.Name = "tabExpression";
            this.tabExpression.UseVisualStyleBackColor = true;
            // 
            // grpWaitTime
            // 
            this.grpWaitTime.Controls.Add(this.btnFindRegister);
            this.grpWaitTime.Controls.Add(this.lblSubTypeRegister);
            this.grpWaitTime.Controls.Add(this.diEntryRegister);
            this.grpWaitTime.Controls.Add(this.rbRegister);
            this.grpWaitTime.Controls.Add(this.rbSeconds);
            this.grpWaitTime.Controls.Add(this.rbHMS);
            this.grpWaitTime.Controls.Add(this.pnlConstantDataEntry);
            resources.ApplyResources(this.grpWaitTime, "grpWaitTime");
            this.grpWaitTime.Name = "grpWaitTime";
            this.grpWaitTime.TabStop = false;
            // 
            // btnFindRegister
            // 
            this.btnFindRegister.BackColor = Color.LightSteelBlue;
            resources.ApplyResources(this.btnFindRegister, "btnFindRegister");
            this.btnFindRegister.Name = "btnFindRegister";
            this.btnFindRegister.TabStop = false;
            this.btnFindRegister.UseVisualStyleBackColor = false;
            // 
            // lblSubTypeRegister
            // 
            this.lblSubTypeRegister.ForeColor = Color.Blue;
            resources.ApplyResources(this.lblSubTypeRegister, "lblSubTypeRegister");
            this.lblSubTypeRegister.Name = "lblSubTypeRegister";
            // 
            // diEntryRegister
            // 
            this.diEntryRegister.DIEOperand = null;
            this.diEntryRegister.HideReadOnly = false;
            this.diEntryRegister.IgnoreSubType = false;
            this.diEntryRegister.IncludeSubtypeNone = true;
            this.diEntryRegister.IncludeSubtypeUnconfigured = true;
            resources.ApplyResources(this.diEntryRegister, "diEntryRegister");
            this.diEntryRegister.Name = "diEntryRegister";
            this.diEntryRegister.SubTypeList = null;
            // 
            // rbRegister
            // 
            resources.ApplyResources(this.rbRegister, "rbRegister");
            this.rbRegister.Name = "rbRegister";
            this.rbRegister.TabStop = true;
            this.rbRegister.UseVisualStyleBackColor = true;
            // 
            // rbSeconds
            // 
            resources.ApplyResources(this.rbSeconds, "rbSeconds");
            this.rbSeconds.Name = "rbSeconds";
            this.rbSeconds.TabStop = true;
            this.rbSeconds.UseVisualStyleBackColor = true;
            this.rbSeconds.CheckedChanged += new EventHandler(this.rbFormat_CheckedChanged);
            // 
            // rbHMS
            // 
            resources.ApplyResources(this.rbHMS, "rbHMS");
            this.rbHMS.Name = "rbHMS";
            this.rbHMS.TabStop = true;
            this.rbHMS.UseVisualStyleBackColor = true;
            this.rbHMS.CheckedChanged += new EventHandler(this.rbFormat_CheckedChanged);
            // 
            // pnlConstantDataEntry
            // 
            resources.ApplyResources(this.pnlConstantDataEntry, "pnlConstantDataEntry");
            this.pnlConstantDataEntry.Name = "pnlConstantDataEntry";
            // 
            // chkOneScanWait
            // 
            resources.ApplyResources(this.chkOneScanWait, "chkOneScanWait");
            this.chkOneScanWait.Name = "chkOneScanWait";
            this.chkOneScanWait.UseVisualStyleBackColor = true;
            this.chkOneScanWait.CheckedChanged += new EventHandler(this.chkOneScanWait_CheckedChanged);
            // 
            // tabProperties
            // 
            this.tabProperties.Controls.Add(this.userPropertiesUI);
            resources.ApplyResources(this.tabProperties, "tabProperties");
            this.tabProperties.Name = "tabProperties";
            this.tabProperties.UseVisualStyleBackColor = true;
            // 
            // userPropertiesUI
            // 
            resources.ApplyResources(this.userPropertiesUI, "userPropertiesUI");
            this.userPropertiesUI.Name = "userPropertiesUI";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // DlgEditWait
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgEditWait";
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.EditDialog_Load);
            this.HelpButtonClicked += new CancelEventHandler(this.DlgEditWait_HelpButtonClicked);
            this.FormClosing += new FormClosingEventHandler(this.EditBlockDialog_FormClosing);
            this.HelpRequested += new HelpEventHandler(this.DlgEditWait_HelpRequested);
            this.tabControl.ResumeLayout(false);
            this.tabExpression.ResumeLayout(false);
            this.tabExpression.PerformLayout();
            this.grpWaitTime.ResumeLayout(false);
            this.grpWaitTime.PerformLayout();
            this.tabProperties.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

    } // DlgEditWait

} // NanoProject.UI.BlockEditDialogs     
