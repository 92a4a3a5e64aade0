/*
 * Edits a math block's expression, which has a first operand, an operator, a second operand and a
 * result data item, and shows the block's properties on a second tab. Setup must run before the
 * form loads. It binds the dialog to the block, builds the working MathExpression and hands its
 * operands to the entry controls; Load then parses the block's ExpressionStr into that expression.
 * Each user choice changes _Expression and goes through OnEditEvent, which asks MathRules how far
 * the expression is valid, opens the next stage, and clears and disables the stages after it. The
 * OK button validates and writes the serialized expression back to the block, and other closes
 * offer to save pending valid changes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using NanoProject.Blocks;
using NanoProject.Rules;
using NanoProject.UI.CustomControls;
using NanoProject.UI.LogicEditor;
using Utilities;

namespace NanoProject.UI.BlockEditDialogs
{
    /// <summary>
    /// Implements IDataItemValidation so the embedded data item entries and constant panels can ask
    /// whether focus may leave them and can report validated leaves and OK requests back to this
    /// form.
    /// </summary>
    internal sealed class DlgEditMath : Form, IDataItemValidation, IBlockEditDialog
    {
        /// <summary>
        /// Each value names one user action. OnEditEvent maps it to the controls that are shown or
        /// enabled and to the validity stage that the action belongs to.
        /// </summary>
        private enum EditEvent
        {
            FirstOperandDataItemTypeSelected,
            FirstOperandConstantTypeSelected,
            FirstOperandCurrentDateTimeTypeSelected,
            FirstOperandConstantSubTypeSelected,
            FirstOperandDataItemSelected,

            OperatorSelected,

            SecondOperandConstantTypeSelected,
            SecondOperandConstantSubTypeSelected,
            SecondOperandCurrentDateTimeTypeSelected,
            SecondOperandDataItemTypeSelected,
            SecondOperandDataItemSelected,

            ResultDataItemTypeSelected,
            ResultDataItemSelected,
        }

        /// <summary>
        /// Set to Cancel in Load. It becomes OK only when the OK button succeeds or the user
        /// answers Yes to the save prompt while closing, and the Result property exposes it to the
        /// caller.
        /// </summary>
        private DialogResult _Result;
        private IHost _Host;
        /// <summary>
        /// The host's DialogOwner. It owns the sub-type picker, the HSC configuration, the constant
        /// panels and the help window.
        /// </summary>
        private Control _Parent;
        private IProject _Project;
        private BlockBase _Block;

        /// <summary>
        /// The working copy that all controls edit. The block sees it only when ExpressionToString
        /// is written to ExpressionStr, on OK or on an accepted close prompt.
        /// </summary>
        private MathExpression _Expression;
        /// <summary>
        /// Snapshot of ExpressionStr taken in Setup. HasExpressionChanges compares the block
        /// against it, so it reports edits that were written back, not pending ones in _Expression.
        /// </summary>
        private string _StartingExpressionStr;
        /// <summary>
        /// Set in Load after parsing. When a block starts empty and is still empty on OK,
        /// validation and write-back are skipped, so an untouched new block can be closed with OK.
        /// </summary>
        private bool _ExpressionStartedEmpty;
        private MathRules _MathRules;
        /// <summary>
        /// Stays true until either button handler runs. FormClosing prompts only while it is true,
        /// so only closes from elsewhere, such as the window's close box, reach the save prompt.
        /// </summary>
        private bool _CheckSaveOnCancel = true;

        private IContainer components;
        private Button btnCancel;
        private Button btnOK;
        private TabPage tabExpression;
        private GroupBox grpOperator;
        private GroupBox grpSecondOperand;
        private ComboBox cboSecondOperandType;
        private Label lblSecondOperandType;
        private GroupBox grpFirstOperand;
        private ComboBox cboFirstOperandType;
        private Label lblFirstOperandType;
        private TabControl tabControl;
        private TabPage tabProperties;
        private BlockPropertiesPanel userPropertiesUI;
        private DIEntryControl diFirstOperandEntry;
        private DIEntryControl diSecondOperandEntry;
        private GroupBox grpResult;
        private DIEntryControl diResultEntry;
        private ComboBox cboResultType;
        private Label lblResultType;
        private ConstantEntryPanel pnlSecondOperandConstant;
        private ConstantEntryPanel pnlFirstOperandConstant;
        private Label lblFirstOperandConstantSubType;
        private ComboBox cboFirstOperandConstantSubType;
        private ComboBox cboOperator;
        private Label lblSecondOperandConstantSubType;
        private ComboBox cboSecondOperandConstantSubType;

        //========================================
        public DlgEditMath()
        {
            InitializeComponent();
        }

        //========================================

        private bool HasConnectionChanges() { return userPropertiesUI.HasConnectorChanges; }
        private bool HasCommentChanges() { return userPropertiesUI.HasBlockChanges; }
        /// <summary>
        /// True only once the block's string differs from the Setup snapshot. Here that happens
        /// after the OK button or an accepted close prompt writes the expression back.
        /// </summary>
        private bool HasExpressionChanges() { return (_Block.ExpressionStr != _StartingExpressionStr); }

        /// <summary>
        /// Indicates whether any aspect of this block has been changed, and will needs to be saved
        /// </summary>
        public bool HasChanges { get { return (HasExpressionChanges() || userPropertiesUI.HasChanges); } }

        /// <summary>
        /// Called when an entry control loses focus without passing validation. Leaving is allowed
        /// when focus moves to Cancel, or to the type combo of the same operand or of the result,
        /// so the user can switch to another kind of value.
        /// </summary>
        bool IDataItemValidation.IsUnValidatedLeaveOK(Control sender)
        {
            // If the user is Cancelling the edit dialog, then just close the dialog
            if (ActiveControl == btnCancel)
            {
                return true;
            }

            // The first operand's constant panel and data item entry share one type combo.
            if (sender == diFirstOperandEntry || sender == pnlFirstOperandConstant)
            {
                return (ActiveControl == cboFirstOperandType);
            }
            if (sender == diSecondOperandEntry || sender == pnlSecondOperandConstant)
            {
                return (ActiveControl == cboSecondOperandType);
            }
            if (sender == diResultEntry)
            {
                return (ActiveControl == cboResultType);
            }

            // Any other sender or destination returns false, so validation still applies.
            return false;
        }

        /// <summary>
        /// Lets an entry control trigger the OK path, so validation and saving run exactly as for
        /// the OK button.
        /// </summary>
        void IDataItemValidation.OK_Click_Callback(object sender, EventArgs e)
        {
            btnOK_Click(sender, e);
        }

        /// <summary>
        /// After an entry validates, this runs the matching Leave handler, so sub-type prompts and
        /// stage advancing still happen. Constant panels need no follow-up and return at once.
        /// </summary>
        void IDataItemValidation.ValidatedLeave_Callback(object sender)
        {
            if (sender == diFirstOperandEntry)
            {
                diEntryFirstOperand_Leave(sender, null);
            }
            else if (sender == pnlFirstOperandConstant)
            {
                return;
            }
            else if (sender == diSecondOperandEntry)
            {
                diEntrySecondOperand_Leave(sender, null);
            }
            else if (sender == pnlSecondOperandConstant)
            {
                return;
            }
            else if (sender == diResultEntry)
            {
                diEntryResult_Leave(sender, null);
            }
        }

        #region Public Interfaces

        public DialogResult Result { get { return _Result; } }
        /// <summary>
        /// Binds the dialog to a math block and prepares the controls. Load relies on _Block,
        /// _Host, _Expression and _MathRules being set here. A null block or one that is not a
        /// MathBlock throws before any state changes.
        /// </summary>
        public void Setup(IHost host, IProject project, FrmLogicEditorBase editor, BlockBase block, EditDialogTab tab)
        {
            if (block == null || !(block is MathBlock))
            {
                throw new Exception("DlgEditCalc.Setup: Math block edit dialog passed an incorrect block!");
            }

            _Host = host;
            _Parent = host.DialogOwner;
            _Project = project;
            _Block = block;

            // For Coil, don't show the Properties tab
            if (editor.FlowChart.Type == ChartTypes.LadderChart)
            {
                // Ladder charts drop the tab at index 1, which InitializeComponent adds as
                // tabProperties, and use the coil title. The tab selection below checks Contains
                // for that reason.
                tabControl.TabPages.RemoveAt(1);
                this.Text = NanoProject.UI.Resources.Resources.DialogTitle_Coil_Math;
            }

            // The expression is only constructed from the block here. Its contents are parsed from
            // ExpressionStr in Load.
            _Expression = new MathExpression(_Block);
            _StartingExpressionStr = block.ExpressionStr;

            userPropertiesUI.Setup(block, editor, this, host.IsOnline);
            // If the properties tab is requested on a ladder chart, where it was removed, the
            // current tab stays selected.
            if (tab == EditDialogTab.Expression)
            {
                tabControl.SelectTab(tabExpression.Name);
            }
            else if (tabControl.TabPages.Contains(tabProperties))
            {
                tabControl.SelectTab(tabProperties.Name);
            }

            // Created before the controls are wired, because the FormattingInteger handler and
            // every list loader query it.
            _MathRules = new MathRules();

            // Each entry control is given the matching operand object of _Expression, and the
            // constant panels below receive the same operand objects.
            diFirstOperandEntry.Setup(project, this, _Expression.FirstOperand, true);
            diSecondOperandEntry.Setup(project, this, _Expression.SecondOperand, true);
            diResultEntry.Setup(project, this, _Expression.ResultDataItem, true);

            // Each constant panel is placed exactly over its operand's data item entry. The Enable
            // and Disable helpers keep only one of each pair visible at a time.
            pnlFirstOperandConstant.Setup(_Parent, _Expression.FirstOperand, this);
            pnlFirstOperandConstant.Location = diFirstOperandEntry.Location;
            pnlFirstOperandConstant.BackColor = Color.Transparent;
            pnlSecondOperandConstant.Setup(_Parent, _Expression.SecondOperand, this);
            pnlSecondOperandConstant.Location = diSecondOperandEntry.Location;
            pnlSecondOperandConstant.BackColor = Color.Transparent;

            // MathRules derives integer units from the whole expression, so all four operand
            // controls share one handler.
            diFirstOperandEntry.FormattingInteger += new NanoProject.UI.CustomControls.FormattingIntegerDelegate(Operand_FormattingInteger);
            diSecondOperandEntry.FormattingInteger += new NanoProject.UI.CustomControls.FormattingIntegerDelegate(Operand_FormattingInteger);
            pnlFirstOperandConstant.FormattingInteger += new NanoProject.UI.CustomControls.FormattingIntegerDelegate(Operand_FormattingInteger);
            pnlSecondOperandConstant.FormattingInteger += new NanoProject.UI.CustomControls.FormattingIntegerDelegate(Operand_FormattingInteger);

            // When the host is online the expression is read-only. OK is disabled, Cancel reads
            // Close, and Load and LoadInitialExpression disable the groups.
            if (_Host.IsOnline)
            {
                btnOK.Enabled = false;
                btnCancel.Text = NanoProject.UI.Resources.Resources.Close;
            }
        }
        #endregion //Public Interfaces

        #region Dialog Event Handlers
        /// <summary>
        /// Parses the stored string into _Expression and normalizes old sub-types. It then either
        /// starts guided entry from scratch or shows the existing expression.
        /// </summary>
        private void EditDialog_Load(object sender, EventArgs e)
        {
            // Default outcome if the form closes without OK or an accepted save prompt.
            _Result = DialogResult.Cancel;

            // A stored string that does not parse aborts loading with an exception.
            if (!_Expression.ParseStringIntoExpression(_Block.ExpressionStr))
            {
                throw new Exception("DlgEditCalc.EditDialogLoad: Invalid Math Expression String Encountered!");
            }

            // Fix-up for an expression imported from an old release before SubTypes were implemented
            if (_Expression.FirstOperand.DiSubType == DISubTypes.Unconfigured)
            {
                _Expression.FirstOperand.DiSubType = DISubTypes.None;
            }
            if (_Expression.SecondOperand.DiSubType == DISubTypes.Unconfigured)
            {
                _Expression.SecondOperand.DiSubType = DISubTypes.None;
            }
            if (_Expression.ResultDataItem.DiSubType == DISubTypes.Unconfigured)
            {
                _Expression.ResultDataItem.DiSubType = DISubTypes.None;
            }

            // Taken after the sub-type normalization and read only by btnOK_Click.
            _ExpressionStartedEmpty = _Expression.IsEmpty();

            // The first operand group is disabled while online, even on the empty path.
            // AdvanceToFirstOperand disables the other groups there.
            grpFirstOperand.Enabled = !_Host.IsOnline;
            if (_ExpressionStartedEmpty)
            {
                // An empty expression starts at the first stage with a fresh type list and nothing
                // selected. The operator, second operand and result are cleared and disabled.
                AdvanceToFirstOperand(true);
            }
            else
            {
                LoadInitialExpression();
            }
        }
        /// <summary>
        /// Returns the integer units that MathRules derives for this operand in the context of the
        /// current expression.
        /// </summary>
        private IntegerUnits Operand_FormattingInteger(object sender, ExpressionOperand operand)
        {
            return _MathRules.GetIntegerUnits(_Expression, operand);
        }

        #region Event Handlers - First Operand
        /// <summary>
        /// Fires only when the user commits a pick. A new type discards the operand: it is cleared,
        /// given the type, marked unselected with LogicalIndex -1, and its integer limits reset to
        /// MathRules.MIN_INT and MAX_INT. Constants start as Integer with a default value. Current
        /// date/time types need no item selection, and any other type waits for a data item.
        /// </summary>
        private void cboFirstOperandType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (cboFirstOperandType.SelectedItem == null) { return; }

            // The combo rows come from GetOp1Types, and their "FormattedValue" column holds the
            // DITypes value.
            DITypes selectedType = (DITypes) ((DataRowView)cboFirstOperandType.SelectedItem)["FormattedValue"];

            _Expression.FirstOperand.Clear();
            _Expression.FirstOperand.DiType = selectedType;
            _Expression.FirstOperand.LogicalIndex = -1;
            _Expression.FirstOperand.MinIntegerValue = (int)MathRules.MIN_INT;
            _Expression.FirstOperand.MaxIntegerValue = (int)MathRules.MAX_INT;

            switch (selectedType)
            {
                case DITypes.DICONSTANT:
                    _Expression.FirstOperand.DiSubType = DISubTypes.Integer;
                    _Expression.FirstOperand.SetDefaultValue();
                    OnEditEvent(EditEvent.FirstOperandConstantTypeSelected);
                    break;
                case DITypes.DICURRENTDATE:
                case DITypes.DICURRENTDOM:
                case DITypes.DICURRENTDOW:
                case DITypes.DICURRENTTIME:
                case DITypes.DICURRENTDOY:
                    OnEditEvent(EditEvent.FirstOperandCurrentDateTimeTypeSelected);
                    break;
                default:
                    OnEditEvent(EditEvent.FirstOperandDataItemTypeSelected);
                    break;
            }
        }
        /// <summary>
        /// Raised for every selected value change, not only user picks, so the sub-type loaders
        /// detach it while rebinding. The null check covers the disable helpers clearing the
        /// DataSource while it is attached. A new sub-type resets the constant to that sub-type's
        /// default value.
        /// </summary>
        private void cboConstantFirstOperandSubType_SelectedValueChanged(Object sender, EventArgs e)
        {
            if (cboFirstOperandConstantSubType.SelectedItem == null) { return; }

            DISubTypes selectedSubType = (DISubTypes)((DataRowView)cboFirstOperandConstantSubType.SelectedItem)["FormattedValue"];

            _Expression.FirstOperand.DiSubType = selectedSubType;
            _Expression.FirstOperand.SetDefaultValue();
            OnEditEvent(EditEvent.FirstOperandConstantSubTypeSelected);
        }
        /// <summary>
        /// Runs when the first operand entry is left, directly or through ValidatedLeave_Callback.
        /// HSC items go to their own configuration dialog. A chosen item (LogicalIndex not -1)
        /// whose sub-type is still Unconfigured prompts for one from the list MathRules allows at
        /// this point. If nothing is picked, focus returns to the entry. OnEditEvent runs in either
        /// case.
        /// </summary>
        private void diEntryFirstOperand_Leave(object sender, EventArgs e)
        {
            if (_Expression.FirstOperand.DiType == DITypes.DIHSC)
            {
                BlockDialogHelper.ConfigureHSC(_Parent, _Project, _Expression.FirstOperand);
            }
            else if (_Expression.FirstOperand.DiSubType == DISubTypes.Unconfigured && _Expression.FirstOperand.LogicalIndex != -1)
            {
                DataTable allowableSubTypes = _MathRules.GetOp1SubTypes(_Expression);

                // On cancel, ChangeSubType has already reset LogicalIndex to -1, so the following
                // validity check sees the operand as unselected.
                DialogResult result = ChangeSubType(_Expression.FirstOperand, diFirstOperandEntry, allowableSubTypes);
                if (result == DialogResult.Cancel)
                {
                    ((NanoProject.UI.CustomControls.DIEntryControl) sender).Focus();
                }
            }
            OnEditEvent(EditEvent.FirstOperandDataItemSelected);
        }
        #endregion

        #region Event Handlers - Operator
        /// <summary>
        /// Stores the chosen operator from the list GetOperators built for the current expression.
        /// OnEditEvent then decides whether the second operand stage opens.
        /// </summary>
        private void cboOperator_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (cboOperator.SelectedItem == null) { return; }

            MathOperator.OpTypes selectedOperator = (MathOperator.OpTypes) ((DataRowView)cboOperator.SelectedItem)["FormattedValue"];

            _Expression.Operator.Type = selectedOperator;
            OnEditEvent(EditEvent.OperatorSelected);
        }
        #endregion

        #region Event Handlers - Second Operand
        /// <summary>
        /// Same reset as for the first operand type: clear, set the new type, set LogicalIndex to
        /// -1 and apply the MathRules integer limits, then raise a constant, date/time or data item
        /// event.
        /// </summary>
        private void cboSecondOperandType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (cboSecondOperandType.SelectedItem == null) { return; }

            DITypes selectedType = (DITypes) ((DataRowView)cboSecondOperandType.SelectedItem)["FormattedValue"];

            _Expression.SecondOperand.Clear();
            _Expression.SecondOperand.DiType = selectedType;
            _Expression.SecondOperand.LogicalIndex = -1;
            _Expression.SecondOperand.MinIntegerValue = (int)MathRules.MIN_INT;
            _Expression.SecondOperand.MaxIntegerValue = (int)MathRules.MAX_INT;

            switch (selectedType)
            {
                case DITypes.DICONSTANT:
                    _Expression.SecondOperand.DiSubType = DISubTypes.Integer;
                    _Expression.SecondOperand.SetDefaultValue();
                    OnEditEvent(EditEvent.SecondOperandConstantTypeSelected);
                    break;
                case DITypes.DICURRENTDATE:
                case DITypes.DICURRENTDOM:
                case DITypes.DICURRENTDOW:
                case DITypes.DICURRENTTIME:
                case DITypes.DICURRENTDOY:
                    OnEditEvent(EditEvent.SecondOperandCurrentDateTimeTypeSelected);
                    break;
                default:
                    OnEditEvent(EditEvent.SecondOperandDataItemTypeSelected);
                    break;
            }
        }
        /// <summary>
        /// Mirrors the first operand sub-type handler. The loaders detach it during rebinding, and
        /// the null check covers a cleared DataSource.
        /// </summary>
        private void cboConstantSecondOperandSubType_SelectedValueChanged(Object sender, EventArgs e)
        {
            if (cboSecondOperandConstantSubType.SelectedItem == null) { return; }

            DISubTypes selectedSubType = (DISubTypes) ((DataRowView)cboSecondOperandConstantSubType.SelectedItem)["FormattedValue"];

            _Expression.SecondOperand.DiSubType = selectedSubType;
            _Expression.SecondOperand.SetDefaultValue();
            OnEditEvent(EditEvent.SecondOperandConstantSubTypeSelected);
        }
        /// <summary>
        /// Mirrors the first operand Leave handler, using the sub-types allowed for the second
        /// operand.
        /// </summary>
        private void diEntrySecondOperand_Leave(object sender, EventArgs e)
        {
            if (_Expression.SecondOperand.DiType == DITypes.DIHSC)
            {
                BlockDialogHelper.ConfigureHSC(_Parent, _Project, _Expression.SecondOperand);
            }
            else if (_Expression.SecondOperand.DiSubType == DISubTypes.Unconfigured && _Expression.SecondOperand.LogicalIndex != -1)
            {
                DataTable allowableSubTypes = _MathRules.GetOp2SubTypes(_Expression);

                DialogResult result = ChangeSubType(_Expression.SecondOperand, diSecondOperandEntry, allowableSubTypes);
                if (result == DialogResult.Cancel)
                {
                    ((NanoProject.UI.CustomControls.DIEntryControl) sender).Focus();
                }
            }
            OnEditEvent(EditEvent.SecondOperandDataItemSelected);
        }
        #endregion

        #region Event Handlers - Result
        /// <summary>
        /// Unlike the operands, the result has no constant or date/time branch and gets no integer
        /// limits. Any type leads to data item selection.
        /// </summary>
        private void cboResultType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (cboResultType.SelectedItem == null) { return; }

            DITypes selectedType = (DITypes) ((DataRowView)cboResultType.SelectedItem)["FormattedValue"];

            _Expression.ResultDataItem.Clear();
            _Expression.ResultDataItem.DiType = selectedType;
            _Expression.ResultDataItem.LogicalIndex = -1;

            OnEditEvent(EditEvent.ResultDataItemTypeSelected);
        }
        /// <summary>
        /// Same HSC and Unconfigured sub-type handling as the operands, using GetResultSubTypes.
        /// OnEditEvent then refreshes the result stage.
        /// </summary>
        private void diEntryResult_Leave(object sender, EventArgs e)
        {
            if (_Expression.ResultDataItem.DiType == DITypes.DIHSC)
            {
                BlockDialogHelper.ConfigureHSC(_Parent, _Project, _Expression.ResultDataItem);
            }
            else if (_Expression.ResultDataItem.DiSubType == DISubTypes.Unconfigured && _Expression.ResultDataItem.LogicalIndex != -1)
            {
                DataTable allowableSubTypes = _MathRules.GetResultSubTypes(_Expression);

                DialogResult result = ChangeSubType(_Expression.ResultDataItem, diResultEntry, allowableSubTypes);
                if (result == DialogResult.Cancel)
                {
                    ((NanoProject.UI.CustomControls.DIEntryControl) sender).Focus();
                }
            }
            OnEditEvent(EditEvent.ResultDataItemSelected);
        }
        #endregion

        /// <summary>
        /// Clearing the flag before Close makes FormClosing skip its save prompt, so the block is
        /// left as it was.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            _CheckSaveOnCancel = false;

            _Result = DialogResult.Cancel;
            this.Close();
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Validation is skipped only when the expression was empty at load and is still empty.
            // Example: a new block confirmed with nothing entered has both flags true, so the
            // condition is false and only the properties are saved. An expression that was present
            // at load is always validated, even if it has since been emptied.
            if (!_ExpressionStartedEmpty || !_Expression.IsEmpty())
            {
                // Errors accumulate on the expression, so they are reset before each check and the
                // message lists only this run's problems.
                _Expression.Errors.ResetErrors();
                if (!_Expression.IsValidEx(_MathRules))
                {
                    // On failure nothing is written and the dialog stays open.
                    MessageBox.Show(_Expression.Errors.ToFormattedList(), NanoProject.UI.Resources.Resources.MsgBox_EditCalc, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                _Block.ExpressionStr = _Expression.ExpressionToString();
            }

            // Properties are saved whether or not the expression part ran.
            userPropertiesUI.SaveChanges();

            // Cleared so the Close below does not trigger the save prompt.
            _CheckSaveOnCancel = false;
            _Result = DialogResult.OK;
            this.Close();
        }
        #endregion //Dialog Event Handlers

        #region Form Closing
        /// <summary>
        /// Reached on every close, but after either button handler the flag is false and it returns
        /// at once. Otherwise an invalid expression is dropped without a prompt and the result is
        /// Cancel. A valid one that differs from the block's string, or any pending property
        /// change, brings a Yes/No prompt: Yes writes and saves with the result OK, and No cancels.
        /// This handler never stops the close.
        /// </summary>
        private void EditBlockDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!_CheckSaveOnCancel) { return; }

            if (!_Expression.IsValidEx(_MathRules))
            {
                _Result = DialogResult.Cancel;
                return;
            }

            // Compares the serialized working copy with the block's current string, so edits that
            // reproduce the stored text count as unchanged.
            if (_Block.ExpressionStr != _Expression.ExpressionToString() || userPropertiesUI.HasChanges)
            {
                DialogResult r = MessageBox.Show(NanoProject.UI.Resources.Resources.DialogClose_OKToClose, NanoProject.UI.Resources.Resources.MsgBox_EditCalc, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                if (r == DialogResult.Yes)
                {
                    _Block.ExpressionStr = _Expression.ExpressionToString();
                    userPropertiesUI.SaveChanges();
                    _Result = DialogResult.OK;
                    return;
                }
            }
            _Result = DialogResult.Cancel;
        }
        #endregion

        #region Dispose
        /// <summary>
        /// _Expression is set in Setup, so it is null when Setup never ran or threw. The designer
        /// components are disposed last, after the rule objects.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_Expression != null) { _Expression.Dispose(); }
            if (_MathRules != null) { _MathRules.Dispose(); }

            // NOTE: Do this Last!
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Help
        /// <summary>
        /// Both the title-bar help button and a help request go through ShowHelp.
        /// </summary>
        private void DlgEditCalc_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            ShowHelp();
        }
        private void DlgEditCalc_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            // Flowchart blocks get the math block topic. Any other chart type, such as a ladder
            // chart, gets the coil topic.
            HelpID id = (_Block.FlowChart.Type == ChartTypes.Flowchart) ? HelpID.Dialog_MathBlock : HelpID.Dialog_MathCoil;
            // Opens the product help file at the topic looked up in ProductHelp.Keywords, owned by
            // the dialog's parent.
            Help.ShowHelp(_Parent, Utilities.ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[id]);
        }
        #endregion

        #region Rule Processing
        /// <summary>
        /// Shows the sub-type picker. Unconfigured (no pick) is treated as cancelled: the operand's
        /// LogicalIndex goes back to -1 so it counts as unselected, and the caller refocuses the
        /// entry. Either way the entry text is reset, so it shows the operand's current state.
        /// </summary>
        private DialogResult ChangeSubType(ExpressionOperand operand, NanoProject.UI.CustomControls.DIEntryControl diEntry, DataTable allowableSubTypes)
        {
            // The picker edits the given operand and offers only the sub-types in
            // allowableSubTypes. The using block disposes it after the choice is read.
            using (DlgSelectSubType dlg = new DlgSelectSubType(_Parent, _Block.FlowChart.Project, operand, allowableSubTypes))
            {
                dlg.ShowDialog();
                if (dlg.SelectedSubType == DISubTypes.Unconfigured)
                {
                    operand.LogicalIndex = -1;
                    diEntry.ResetText();
                    return DialogResult.Cancel;
                }
                else
                {
                    diEntry.ResetText();
                }
            }

            return DialogResult.OK;
        }
        #endregion //Rule Processing

        #region Loading The Expression
        /// <summary>
        /// Fills every stage from an existing expression, in the order first operand, operator,
        /// second operand, result, because MathRules builds each later list from the earlier parts.
        /// With false arguments the loaders select the stored values and throw if a stored value is
        /// missing from its list.
        /// </summary>
        private void LoadInitialExpression()
        {
            LoadFirstOperandTypes(false);
            // A constant shows its sub-type combo and value panel and hides the entry. Date/time
            // types hide both but leave the cleared entry visible and disabled. Data items show
            // the entry.
            switch (_Expression.FirstOperand.DiType)
            {
                case DITypes.DICONSTANT:
                    LoadFirstOperandConstantSubTypes(false);
                    EnableFirstOperandConstant();
                    DisableFirstOperandDataItem(false);
                    break;
                case DITypes.DICURRENTDATE:
                case DITypes.DICURRENTDOM:
                case DITypes.DICURRENTDOW:
                case DITypes.DICURRENTTIME:
                case DITypes.DICURRENTDOY:
                    DisableFirstOperandConstant();
                    DisableFirstOperandDataItem(true);
                    break;
                default:
                    LoadFirstOperandDataItemSubTypes(false);
                    DisableFirstOperandConstant();
                    EnableFirstOperandDataItem();
                    break;
            }
            LoadOperators(false);

            LoadSecondOperandTypes(false);
            // Enables the second operand group and type combo before the operand's kind decides
            // which input is shown.
            EnableSecondOperand();
            switch (_Expression.SecondOperand.DiType)
            {
                case DITypes.DICONSTANT:
                    LoadSecondOperandConstantSubTypes(false);
                    EnableSecondOperandConstant();
                    DisableSecondOperandDataItem(false);
                    break;
                case DITypes.DICURRENTDATE:
                case DITypes.DICURRENTDOM:
                case DITypes.DICURRENTDOW:
                case DITypes.DICURRENTTIME:
                case DITypes.DICURRENTDOY:
                    DisableSecondOperandConstant();
                    DisableSecondOperandDataItem(true);
                    break;
                default:
                    LoadSecondOperandDataItemSubTypes(false);
                    DisableSecondOperandConstant();
                    EnableSecondOperandDataItem();
                    break;
            }

            // The result is always a data item, so its type list and sub-types load and its entry
            // is enabled.
            LoadResultTypes(false);
            LoadResultDataItemSubTypes(false);
            EnableResult();
            EnableResultDataItem();

            if (_Host.IsOnline)
            {
                // Can't change expression: disable everything
                grpFirstOperand.Enabled = false;
                grpOperator.Enabled = false;
                grpSecondOperand.Enabled = false;
                grpResult.Enabled = false;
            }
        }
        /// <summary>
        /// Handles every edit in two steps. First the event sets the controls for its own stage and
        /// the level that stage needs. Then MathRules reports how far the whole expression is
        /// valid. If that reaches the event's level, the following stage opens fresh with restart
        /// set, unless the expression is valid up to Result, which only refreshes. If it falls
        /// short, the event's own stage is refreshed without restart.
        /// </summary>
        private void OnEditEvent(EditEvent editEvent)
        {
            // Every EditEvent value sets a stage in the switch below, so None never reaches the
            // dispatch from here.
            MathRules.ValidityLevel minExpressionLevel = MathRules.ValidityLevel.None;

            switch (editEvent)
            {
                case EditEvent.FirstOperandDataItemTypeSelected:
                    {
                        DisableFirstOperandConstant();
                        EnableFirstOperandDataItem();
                        LoadFirstOperandDataItemSubTypes(true);

                        minExpressionLevel = MathRules.ValidityLevel.FirstOperand;
                    }
                    break;
                case EditEvent.FirstOperandConstantTypeSelected:
                    {
                        LoadFirstOperandConstantSubTypes(true);
                        EnableFirstOperandConstant();
                        DisableFirstOperandDataItem(false);

                        minExpressionLevel = MathRules.ValidityLevel.FirstOperand;
                    }
                    break;
                case EditEvent.FirstOperandCurrentDateTimeTypeSelected:
                    {
                        DisableFirstOperandConstant();
                        DisableFirstOperandDataItem(true);

                        minExpressionLevel = MathRules.ValidityLevel.FirstOperand;
                    }
                    break;
                case EditEvent.FirstOperandConstantSubTypeSelected:
                    {
                        EnableFirstOperandConstant();
                        DisableFirstOperandDataItem(false);

                        minExpressionLevel = MathRules.ValidityLevel.FirstOperand;
                    }
                    break;
                case EditEvent.FirstOperandDataItemSelected:
                    {
                        DisableFirstOperandConstant();
                        EnableFirstOperandDataItem();

                        minExpressionLevel = MathRules.ValidityLevel.FirstOperand;
                    }
                    break;
                case EditEvent.OperatorSelected:
                    {
                        minExpressionLevel = MathRules.ValidityLevel.Operator;
                    }
                    break;

                case EditEvent.SecondOperandDataItemTypeSelected:
                    {
                        DisableSecondOperandConstant();
                        LoadSecondOperandDataItemSubTypes(true);
                        EnableSecondOperandDataItem();

                        minExpressionLevel = MathRules.ValidityLevel.SecondOperand;
                    }
                    break;
                case EditEvent.SecondOperandConstantTypeSelected:
                    {
                        LoadSecondOperandConstantSubTypes(true);
                        EnableSecondOperandConstant();
                        DisableSecondOperandDataItem(false);

                        minExpressionLevel = MathRules.ValidityLevel.SecondOperand;
                    }
                    break;
                case EditEvent.SecondOperandConstantSubTypeSelected:
                    {
                        EnableSecondOperandConstant();
                        DisableSecondOperandDataItem(false);

                        minExpressionLevel = MathRules.ValidityLevel.SecondOperand;
                    }
                    break;
                case EditEvent.SecondOperandCurrentDateTimeTypeSelected:
                    {
                        DisableSecondOperandConstant();
                        DisableSecondOperandDataItem(true);

                        minExpressionLevel = MathRules.ValidityLevel.SecondOperand;
                    }
                    break;
                case EditEvent.SecondOperandDataItemSelected:
                    {
                        DisableSecondOperandConstant();
                        EnableSecondOperandDataItem();
                        
                        minExpressionLevel = MathRules.ValidityLevel.SecondOperand;
                    }
                    break;

                case EditEvent.ResultDataItemTypeSelected:
                    {
                        LoadResultDataItemSubTypes(true);
                        EnableResultDataItem();

                        minExpressionLevel = MathRules.ValidityLevel.Result;
                    }
                    break;
                case EditEvent.ResultDataItemSelected:
                    {
                        EnableResultDataItem();
                        
                        minExpressionLevel = MathRules.ValidityLevel.Result;
                    }
                    break;
            }

            bool restart = false;
            // Example: after a valid first operand data item is picked, the reported level equals
            // FirstOperand. Restart becomes true, and the level steps to the next ValidityLevel
            // value, whose case below opens that stage with a fresh list. If the pick was
            // cancelled and the level is lower, FirstOperand is refreshed without restart.
            MathRules.ValidityLevel currentExpressionLevel = _MathRules.GetExpressionValidityLevel(_Expression);
            if (currentExpressionLevel >= minExpressionLevel)
            {
                minExpressionLevel = currentExpressionLevel;
                // At Result the expression is complete, so no stage follows and nothing is reset.
                if (currentExpressionLevel < MathRules.ValidityLevel.Result)
                {
                    restart = true;
                    minExpressionLevel++;
                }
            }
            
            // Levels without a case here change no controls.
            switch (minExpressionLevel)
            {
                case MathRules.ValidityLevel.FirstOperand:
                    AdvanceToFirstOperand(restart);
                    break;
                case MathRules.ValidityLevel.Operator:
                    AdvanceToOperator(restart);
                    break;
                case MathRules.ValidityLevel.SecondOperand:
                    AdvanceToSecondOperand(restart);
                    break;
                case MathRules.ValidityLevel.Result:
                    AdvanceToResult(restart);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// With restart, the type list reloads with nothing selected, which clears the first
        /// operand. The later stages are disabled in either case, which also clears the operator
        /// type, the second operand and the result inside _Expression.
        /// </summary>
        private void AdvanceToFirstOperand(bool restart)
        {
            if (restart)
            {
                LoadFirstOperandTypes(true);
                DisableFirstOperandConstant();
                DisableFirstOperandDataItem(true);
            }

            DisableOperator();
            DisableSecondOperand();
            DisableResult();
        }
        /// <summary>
        /// Reselects the stored first operand type and sub-types against fresh lists. With restart
        /// the operator combo opens with no selection. The second operand and result are cleared
        /// and disabled.
        /// </summary>
        private void AdvanceToOperator(bool restart)
        {
            LoadFirstOperandTypes(false);
            ReloadFirstOperandSubTypes();

            if (restart)
            {
                EnableOperator();
                LoadOperators(true);
            }

            DisableSecondOperand();
            DisableResult();
        }
        /// <summary>
        /// Reselects the first operand and operator from the expression. With restart the second
        /// operand starts from a type list with nothing selected, and its constant and data item
        /// inputs are hidden or disabled. The result is cleared and disabled.
        /// </summary>
        private void AdvanceToSecondOperand(bool restart)
        {
            LoadFirstOperandTypes(false);
            ReloadFirstOperandSubTypes();
            LoadOperators(false);
            
            if (restart)
            {
                EnableSecondOperand();
                LoadSecondOperandTypes(true);
                DisableSecondOperandConstant();
                DisableSecondOperandDataItem(true);
            }

            DisableResult();
        }
        /// <summary>
        /// Reselects everything before the result. With restart the result type list opens with no
        /// selection, and the entry stays disabled until a type is chosen. Without restart only the
        /// result sub-type list is refreshed and the chosen item is kept.
        /// </summary>
        private void AdvanceToResult(bool restart)
        {
            LoadFirstOperandTypes(false);
            ReloadFirstOperandSubTypes();
            LoadOperators(false);
            LoadSecondOperandTypes(false);
            ReloadSecondOperandSubTypes();
            
            if (restart)
            {
                EnableResult();
                LoadResultTypes(true);
                DisableResultDataItem();
            }
            else
            {
                LoadResultDataItemSubTypes(false);
            }
        }
        // First Operand
        private void DisableFirstOperandConstant()
        {
            lblFirstOperandConstantSubType.Visible = false;
        
            cboFirstOperandConstantSubType.DataSource = null;
            cboFirstOperandConstantSubType.Visible = false;
            cboFirstOperandConstantSubType.Enabled = false;
            cboFirstOperandConstantSubType.SelectedItem = null;

            pnlFirstOperandConstant.Visible = false;
            pnlFirstOperandConstant.Enabled = false;
        }
        /// <summary>
        /// Shows the sub-type combo and value panel. The combo's list is loaded separately by
        /// LoadFirstOperandConstantSubTypes.
        /// </summary>
        private void EnableFirstOperandConstant()
        {
            lblFirstOperandConstantSubType.Visible = true;

            // ... select the 'Constant' sub type in the first combo...
            cboFirstOperandConstantSubType.Visible = true;
            cboFirstOperandConstantSubType.Enabled = true;

            // ... then the dialog shows a text box for the user to enter the 'Constant' value
            pnlFirstOperandConstant.Visible = true;
            pnlFirstOperandConstant.Enabled = true;
            pnlFirstOperandConstant.ResetValue();
        }
        /// <summary>
        /// With isVisible true, an empty disabled entry stays on screen, which the date/time types
        /// and the reset states use. With false the entry is hidden behind the constant panel. The
        /// sub-type list is dropped in both cases.
        /// </summary>
        private void DisableFirstOperandDataItem(bool isVisible)
        {
            diFirstOperandEntry.ClearText();
            diFirstOperandEntry.Enabled = false;
            diFirstOperandEntry.Visible = isVisible;
            diFirstOperandEntry.SubTypeList = null;
        }
        private void EnableFirstOperandDataItem()
        {
            diFirstOperandEntry.Enabled = true;
            diFirstOperandEntry.Visible = true;
            diFirstOperandEntry.ResetText();
        }

        // Operator
        private void EnableOperator()
        {
            cboOperator.Enabled = true;
            grpOperator.Enabled = true;
        }
        /// <summary>
        /// Also clears the operator in _Expression, so a later validity check cannot count an
        /// operator the user no longer sees.
        /// </summary>
        private void DisableOperator()
        {
            _Expression.Operator.Type = MathOperator.OpTypes.None;

            cboOperator.DataSource = null;
            cboOperator.SelectedItem = null;
            cboOperator.Enabled = false;

            grpOperator.Enabled = false;
        }

        // Second Operand
        private void DisableSecondOperand()
        {
            _Expression.SecondOperand.Clear();
            grpSecondOperand.Enabled = false;
            cboSecondOperandType.Enabled = false;
            cboSecondOperandType.DataSource = null;
            cboSecondOperandType.SelectedItem = null;

            DisableSecondOperandConstant();
            DisableSecondOperandDataItem(true);
        }
        /// <summary>
        /// Enables only the group and the type combo. The constant and data item inputs are enabled
        /// by their own helpers once a type is known.
        /// </summary>
        private void EnableSecondOperand()
        {
            grpSecondOperand.Enabled = true;
            cboSecondOperandType.Enabled = true;
        }
        /// <summary>
        /// Same as the first operand version. The null check in the sub-type handler covers the
        /// cleared DataSource.
        /// </summary>
        private void DisableSecondOperandConstant()
        {
            lblSecondOperandConstantSubType.Visible = false;
        
            cboSecondOperandConstantSubType.DataSource = null;
            cboSecondOperandConstantSubType.SelectedItem = null;
            cboSecondOperandConstantSubType.Visible = false;
            cboSecondOperandConstantSubType.Enabled = false;

            pnlSecondOperandConstant.Visible = false;
            pnlSecondOperandConstant.Enabled = false;
        }
        private void EnableSecondOperandConstant()
        {
            lblSecondOperandConstantSubType.Visible = true;

            // ... select the 'Constant' sub type in the first combo...
            cboSecondOperandConstantSubType.Visible = true;
            cboSecondOperandConstantSubType.Enabled = true;

            pnlSecondOperandConstant.ResetValue();

            // ... then the dialog shows a text box for the user to enter the 'Constant' value
            pnlSecondOperandConstant.Visible = true;
            pnlSecondOperandConstant.Enabled = true;
        }
        /// <summary>
        /// Same as DisableFirstOperandDataItem, for the second operand.
        /// </summary>
        private void DisableSecondOperandDataItem(bool isVisible)
        {
            diSecondOperandEntry.ClearText();
            diSecondOperandEntry.Visible = isVisible;
            diSecondOperandEntry.Enabled = false;
            diSecondOperandEntry.SubTypeList = null;
        }
        private void EnableSecondOperandDataItem()
        {
            diSecondOperandEntry.Visible = true;
            diSecondOperandEntry.Enabled = true;
            diSecondOperandEntry.ResetText();
        }

        // Result
        private void DisableResult()
        {
            _Expression.ResultDataItem.Clear();

            lblResultType.Enabled = false;

            cboResultType.DataSource = null;
            cboResultType.SelectedItem = null;
            cboResultType.Enabled = false;

            diResultEntry.ClearText();
            diResultEntry.Visible = true;
            diResultEntry.Enabled = false;

            grpResult.Enabled = false;
        }
        /// <summary>
        /// Does not enable the result entry. Callers pair it with EnableResultDataItem or
        /// DisableResultDataItem.
        /// </summary>
        private void EnableResult()
        {
            lblResultType.Enabled = true;

            cboResultType.Enabled = true;
            cboResultType.Visible = true;

            grpResult.Enabled = true;
        }
        private void EnableResultDataItem()
        {
            diResultEntry.Visible = true;
            diResultEntry.Enabled = true;
            diResultEntry.ResetText();
        }
        /// <summary>
        /// Unlike DisableResult, this leaves the result in _Expression and its type combo
        /// untouched.
        /// </summary>
        private void DisableResultDataItem()
        {
            diResultEntry.ClearText();
            diResultEntry.Visible = true;
            diResultEntry.Enabled = false;
        }
        #endregion //Loading The Expression

        #region First Operand
        /// <summary>
        /// Rebinds the type list from the project. With selectDefault the operand is cleared and
        /// nothing is selected. Otherwise the row whose FormattedValue equals the operand's
        /// DiTypeWithTCField is selected through that row's own "Index" column, not its position in
        /// the table.
        /// </summary>
        private void LoadFirstOperandTypes(bool selectDefault)
        {
            cboFirstOperandType.DataSource = _MathRules.GetOp1Types(_Block.FlowChart.Project);
            cboFirstOperandType.ValueMember = "FormattedValue";
            cboFirstOperandType.DisplayMember = "Display";

            if (selectDefault)
            {
                _Expression.FirstOperand.Clear();
                cboFirstOperandType.SelectedItem = null;
                return;
            }

            // DiTypeWithTCField, not DiType, is the value the type rows are filtered on.
            string filter = String.Format("FormattedValue = {0}", (int)_Expression.FirstOperand.DiTypeWithTCField);

            DataTable dtParams = cboFirstOperandType.DataSource as DataTable;
            DataRow[] rows = dtParams.Select(filter);
            // Exactly one match is required. No match is accepted only for an operand marked
            // IsDeleted, which falls back to the first row. Any other case, including duplicate
            // rows, throws.
            if (rows.Length == 1)
            {
                cboFirstOperandType.SelectedIndex = (int)rows[0]["Index"];
            }
            else
            {
                if (rows.Length == 0 && _Expression.FirstOperand.IsDeleted)
                {
                    // This is an expression from a deleted LogicalBlock: no valid First Operand can be found
                    cboFirstOperandType.SelectedIndex = 0;
                }
                else
                {
                    throw new Exception("DlgEditCalc.EditDialogLoad: Invalid First Operand in Math expression");
                }
            }
        }
        /// <summary>
        /// Constants reload their sub-type combo and real data items reload their entry's sub-type
        /// list. Other types, such as current date/time values, have nothing to reload.
        /// </summary>
        private void ReloadFirstOperandSubTypes()
        {
            if (_Expression.FirstOperand.DiType == DITypes.DICONSTANT)
            {
                LoadFirstOperandConstantSubTypes(false);
            }
            else if (_Expression.FirstOperand.IsRealDI())
            {
                LoadFirstOperandDataItemSubTypes(false);
            }
        }
        /// <summary>
        /// Detaches the sub-type handler while the combo is rebound and selected, so these changes
        /// do not reset the constant's value or re-enter OnEditEvent. It is attached again at the
        /// end. The integer limits are reset to the MathRules bounds on each call.
        /// </summary>
        private void LoadFirstOperandConstantSubTypes(bool setDefault)
        {
            cboFirstOperandConstantSubType.SelectedValueChanged -= new EventHandler(cboConstantFirstOperandSubType_SelectedValueChanged);
            cboFirstOperandConstantSubType.DataSource = _MathRules.GetOp1SubTypes(_Expression);
            cboFirstOperandConstantSubType.ValueMember = "FormattedValue";
            cboFirstOperandConstantSubType.DisplayMember = "Display";
            _Expression.FirstOperand.MinIntegerValue = (int)MathRules.MIN_INT;
            _Expression.FirstOperand.MaxIntegerValue = (int)MathRules.MAX_INT;

            // The first row becomes the sub-type and the constant gets that sub-type's default
            // value. This needs the list from GetOp1SubTypes to hold at least one row.
            if (setDefault)
            {
                cboFirstOperandConstantSubType.SelectedIndex = 0;
                _Expression.FirstOperand.DiSubType = (DISubTypes)((DataRowView) cboFirstOperandConstantSubType.SelectedItem)["FormattedValue"];
                _Expression.FirstOperand.SetDefaultValue();
            }
            else
            {
                // Keeps the stored sub-type, which must appear exactly once in the new list or
                // loading throws.
                string filter = String.Format("FormattedValue = {0}", (int)_Expression.FirstOperand.DiSubType);

                DataTable dtParams = cboFirstOperandConstantSubType.DataSource as DataTable;
                DataRow[] rows = dtParams.Select(filter);
                if (rows.Length == 1)
                {
                    cboFirstOperandConstantSubType.SelectedIndex = (int)rows[0]["Index"];
                    pnlFirstOperandConstant.ResetValue();
                }
                else
                {
                    throw new Exception("DlgEditCalc.EditDialogLoad: Invalid First Operand in Math expression");
                }
            }

            cboFirstOperandConstantSubType.SelectedValueChanged += new EventHandler(cboConstantFirstOperandSubType_SelectedValueChanged);
        }
        private void LoadFirstOperandDataItemSubTypes(bool setDefault)
        {
            // Unconfigured items are offered too: picking one asks for its sub-type.
            diFirstOperandEntry.IncludeSubtypeUnconfigured = true;
            diFirstOperandEntry.IncludeSubtypeNone = true;
            // The allowed sub-types depend on the rest of the expression, so this list is rebuilt
            // whenever the stage is refreshed. With setDefault, BlockDialogHelper sets the
            // operand's default; otherwise only the entry's text is reset.
            diFirstOperandEntry.SubTypeList = _MathRules.GetOp1SubTypesAsList(_Expression);

            if (setDefault)
            {
                BlockDialogHelper.SetOperandDefault(_Project, _Expression.FirstOperand, diFirstOperandEntry);
            }
            else
            {
                diFirstOperandEntry.ResetText();
            }
        }
        #endregion //First Operand

        #region Operator
        /// <summary>
        /// The operators offered depend on the expression so far. With setDefault nothing is
        /// selected. Otherwise the stored operator must match exactly one row, with no deleted-item
        /// fallback, or loading throws.
        /// </summary>
        private void LoadOperators(bool setDefault)
        {
            cboOperator.DataSource = _MathRules.GetOperators(_Expression);
            cboOperator.ValueMember = "FormattedValue";
            cboOperator.DisplayMember = "Display";

            if (setDefault)
            {
                cboOperator.SelectedItem = null;
                return;
            }

            string filter = String.Format("FormattedValue = {0}", (int)_Expression.Operator.Type);

            DataTable dtParams = cboOperator.DataSource as DataTable;
            DataRow[] rows = dtParams.Select(filter);
            if (rows.Length != 1)
            {
                throw new Exception("DlgEditCalc.EditDialogLoad: Invalid operator in compare expression");
            }
            cboOperator.SelectedIndex = (int)rows[0]["Index"];
        }
        #endregion //Operator

        #region Second Operand
        /// <summary>
        /// Like LoadFirstOperandTypes, except that the list from GetOp2Types also depends on the
        /// current expression.
        /// </summary>
        private void LoadSecondOperandTypes(bool setDefault)
        {
            cboSecondOperandType.DataSource = _MathRules.GetOp2Types(_Expression, _Block.FlowChart.Project);
            cboSecondOperandType.ValueMember = "FormattedValue";
            cboSecondOperandType.DisplayMember = "Display";

            if (setDefault)
            {
                _Expression.SecondOperand.Clear();
                cboSecondOperandType.SelectedItem = null;
                return;
            }

            string filter = String.Format("FormattedValue = {0}", (int)_Expression.SecondOperand.DiTypeWithTCField);

            DataTable dtParams = cboSecondOperandType.DataSource as DataTable;
            DataRow[] rows = dtParams.Select(filter);
            if (rows.Length == 1)
            {
                cboSecondOperandType.SelectedIndex = (int)rows[0]["Index"];
            }
            else
            {
                // Same deleted-item fallback as for the first operand, selecting the first row.
                if (rows.Length == 0 && _Expression.SecondOperand.IsDeleted)
                {
                    // This is an expression from a deleted LogicalBlock: no valid Second Operand can be found
                    cboSecondOperandType.SelectedIndex = 0;
                }
                else
                {
                    throw new Exception("DlgEditCalc.EditDialogLoad: Invalid Second Operand in Math expression");
                }
            }
        }
        /// <summary>
        /// Mirrors ReloadFirstOperandSubTypes for the second operand.
        /// </summary>
        private void ReloadSecondOperandSubTypes()
        {
            if (_Expression.SecondOperand.DiType == DITypes.DICONSTANT)
            {
                LoadSecondOperandConstantSubTypes(false);
            }
            else if (_Expression.SecondOperand.IsRealDI())
            {
                LoadSecondOperandDataItemSubTypes(false);
            }
        }
        /// <summary>
        /// Mirrors LoadFirstOperandConstantSubTypes. The handler is detached during rebinding and
        /// reattached, the limits are reset, then either the first row becomes the default or the
        /// stored sub-type must match exactly once.
        /// </summary>
        private void LoadSecondOperandConstantSubTypes(bool setDefault)
        {
            cboSecondOperandConstantSubType.SelectedValueChanged -= new EventHandler(cboConstantSecondOperandSubType_SelectedValueChanged);
            cboSecondOperandConstantSubType.DataSource = _MathRules.GetOp2SubTypes(_Expression);
            cboSecondOperandConstantSubType.ValueMember = "FormattedValue";
            cboSecondOperandConstantSubType.DisplayMember = "Display";
            _Expression.SecondOperand.MinIntegerValue = (int)MathRules.MIN_INT;
            _Expression.SecondOperand.MaxIntegerValue = (int)MathRules.MAX_INT;

            if (setDefault)
            {
                cboSecondOperandConstantSubType.SelectedIndex = 0;
                _Expression.SecondOperand.DiSubType = (DISubTypes)((DataRowView) cboSecondOperandConstantSubType.SelectedItem)["FormattedValue"];
                _Expression.SecondOperand.SetDefaultValue();
            }
            else
            {
                string filter = String.Format("FormattedValue = {0}", (int)_Expression.SecondOperand.DiSubType);

                DataTable dtParams = cboSecondOperandConstantSubType.DataSource as DataTable;
                DataRow[] rows = dtParams.Select(filter);
                if (rows.Length == 1)
                {
                    cboSecondOperandConstantSubType.SelectedIndex = (int)rows[0]["Index"];
                    pnlSecondOperandConstant.ResetValue();
                }
                else
                {
                    throw new Exception("DlgEditCalc.EditDialogLoad: Invalid Second Operand in Math expression");
                }
            }

            cboSecondOperandConstantSubType.SelectedValueChanged += new EventHandler(cboConstantSecondOperandSubType_SelectedValueChanged);
        }
        private void LoadSecondOperandDataItemSubTypes(bool setDefault)
        {
            // As for the first operand, unconfigured items are offered too.
            diSecondOperandEntry.IncludeSubtypeUnconfigured = true;
            diSecondOperandEntry.IncludeSubtypeNone = true;
            // The list from GetOp2SubTypesAsList depends on the first operand and operator already
            // chosen.
            diSecondOperandEntry.SubTypeList = _MathRules.GetOp2SubTypesAsList(_Expression);

            if (setDefault)
            {
                BlockDialogHelper.SetOperandDefault(_Project, _Expression.SecondOperand, diSecondOperandEntry);
            }
            else
            {
                diSecondOperandEntry.ResetText();
            }
        }
        #endregion //Second Operand

        #region Result
        /// <summary>
        /// Result types depend on the expression and the project. Selection follows the same rules
        /// as the operand types, including the fallback for a deleted item.
        /// </summary>
        private void LoadResultTypes(bool setDefault)
        {
            cboResultType.DataSource = _MathRules.GetResultTypes(_Expression, _Block.FlowChart.Project);
            cboResultType.ValueMember = "FormattedValue";
            cboResultType.DisplayMember = "Display";

            if (setDefault)
            {
                _Expression.ResultDataItem.Clear();
                cboResultType.SelectedItem = null;
                return;
            }

            string filter = String.Format("FormattedValue = {0}", (int)_Expression.ResultDataItem.DiTypeWithTCField);

            DataTable dtParams = cboResultType.DataSource as DataTable;
            DataRow[] rows = dtParams.Select(filter);
            if (rows.Length == 1)
            {
                cboResultType.SelectedIndex = (int)rows[0]["Index"];
            }
            else
            {
                if (rows.Length == 0 && _Expression.ResultDataItem.IsDeleted)
                {
                    // This is an expression from a deleted LogicalBlock: no valid Result Data Item can be found
                    cboResultType.SelectedIndex = 0;
                }
                else
                {
                    throw new Exception("DlgEditCalc.EditDialogLoad: Invalid Result Data Item in Math expression");
                }
            }
        }
        private void LoadResultDataItemSubTypes(bool setDefault)
        {
            // As for the operands, unconfigured items are offered too.
            diResultEntry.IncludeSubtypeUnconfigured = true;
            diResultEntry.IncludeSubtypeNone = true;
            // With setDefault, BlockDialogHelper sets the result's default; otherwise only the
            // entry's text is reset.
            diResultEntry.SubTypeList = _MathRules.GetResultSubTypesAsList(_Expression);

            if (setDefault)
            {
                BlockDialogHelper.SetOperandDefault(_Project, _Expression.ResultDataItem, diResultEntry);
            }
            else
            {
                diResultEntry.ResetText();
            }
        }
        #endregion //Result

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the controls and wires their events. The type, operator and result combos use
        /// SelectionChangeCommitted, which fires only on user picks. The constant sub-type combos
        /// use SelectedValueChanged, which also fires on changes made in code, which is why the
        /// sub-type loaders detach their handlers. tabProperties is added second, and the
        /// ladder-chart removal by index relies on that.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgEditMath));
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.tabControl = new TabControl();
            this.tabExpression = new TabPage();
            this.grpResult = new GroupBox();
            this.cboResultType = new ComboBox();
            this.lblResultType = new Label();
            this.grpOperator = new GroupBox();
            this.cboOperator = new ComboBox();
            this.grpSecondOperand = new GroupBox();
            this.lblSecondOperandConstantSubType = new Label();
            this.cboSecondOperandConstantSubType = new ComboBox();
            this.cboSecondOperandType = new ComboBox();
            this.lblSecondOperandType = new Label();
            this.grpFirstOperand = new GroupBox();
            this.lblFirstOperandConstantSubType = new Label();
            this.cboFirstOperandConstantSubType = new ComboBox();
            this.cboFirstOperandType = new ComboBox();
            this.lblFirstOperandType = new Label();
            this.tabProperties = new TabPage();
            this.diResultEntry = new DIEntryControl();
            this.pnlSecondOperandConstant = new ConstantEntryPanel();
            this.diSecondOperandEntry = new DIEntryControl();
            this.pnlFirstOperandConstant = new ConstantEntryPanel();
            this.diFirstOperandEntry = new DIEntryControl();
            this.userPropertiesUI = new BlockPropertiesPanel();
            this.tabControl.SuspendLayout();
            this.tabExpression.SuspendLayout();
            this.grpResult.SuspendLayout();
            this.grpOperator.SuspendLayout();
            this.grpSecondOperand.SuspendLayout();
            this.grpFirstOperand.SuspendLayout();
            this.tabProperties.SuspendLayout();
            this.SuspendLayout();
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
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabExpression);
            this.tabControl.Controls.Add(this.tabProperties);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.TabStop = false;
            // 
            // tabExpression
            // 
            this.tabExpression.BackColor = Color.Transparent;
            this.tabExpression.Controls.Add(this.grpResult);
            this.tabExpression.Controls.Add(this.grpOperator);
            this.tabExpression.Controls.Add(this.grpSecondOperand);
            this.tabExpression.Controls.Add(this.grpFirstOperand);
            resources.ApplyResources(this.tabExpression, "tabExpression");
            this.tabExpression.Name = "tabExpression";
            this.tabExpression.UseVisualStyleBackColor = true;
            // 
            // grpResult
            // 
            this.grpResult.Controls.Add(this.diResultEntry);
            this.grpResult.Controls.Add(this.cboResultType);
            this.grpResult.Controls.Add(this.lblResultType);
            resources.ApplyResources(this.grpResult, "grpResult");
            this.grpResult.Name = "grpResult";
            this.grpResult.TabStop = false;
            // 
            // cboResultType
            // 
            this.cboResultType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboResultType.FormattingEnabled = true;
            resources.ApplyResources(this.cboResultType, "cboResultType");
            this.cboResultType.Name = "cboResultType";
            this.cboResultType.SelectionChangeCommitted += new EventHandler(this.cboResultType_SelectionChangeCommitted);
            // 
            // lblResultType
            // 
            resources.ApplyResources(this.lblResultType, "lblResultType");
            this.lblResultType.Name = "lblResultType";
            // 
            // grpOperator
            // 
            this.grpOperator.Controls.Add(this.cboOperator);
            resources.ApplyResources(this.grpOperator, "grpOperator");
            this.grpOperator.Name = "grpOperator";
            this.grpOperator.TabStop = false;
            // 
            // cboOperator
            // 
            this.cboOperator.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboOperator.FormattingEnabled = true;
            resources.ApplyResources(this.cboOperator, "cboOperator");
            this.cboOperator.Name = "cboOperator";
            this.cboOperator.SelectionChangeCommitted += new EventHandler(this.cboOperator_SelectionChangeCommitted);
            // 
            // grpSecondOperand
            // 
            this.grpSecondOperand.Controls.Add(this.lblSecondOperandConstantSubType);
            this.grpSecondOperand.Controls.Add(this.cboSecondOperandConstantSubType);
            this.grpSecondOperand.Controls.Add(this.cboSecondOperandType);
            this.grpSecondOperand.Controls.Add(this.lblSecondOperandType);
            this.grpSecondOperand.Controls.Add(this.pnlSecondOperandConstant);
            this.grpSecondOperand.Controls.Add(this.diSecondOperandEntry);
            resources.ApplyResources(this.grpSecondOperand, "grpSecondOperand");
            this.grpSecondOperand.Name = "grpSecondOperand";
            this.grpSecondOperand.TabStop = false;
            // 
            // lblSecondOperandConstantSubType
            // 
            resources.ApplyResources(this.lblSecondOperandConstantSubType, "lblSecondOperandConstantSubType");
            this.lblSecondOperandConstantSubType.Name = "lblSecondOperandConstantSubType";
            // 
            // cboSecondOperandConstantSubType
            // 
            this.cboSecondOperandConstantSubType.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboSecondOperandConstantSubType, "cboSecondOperandConstantSubType");
            this.cboSecondOperandConstantSubType.FormattingEnabled = true;
            this.cboSecondOperandConstantSubType.Name = "cboSecondOperandConstantSubType";
            this.cboSecondOperandConstantSubType.SelectedValueChanged += new EventHandler(this.cboConstantSecondOperandSubType_SelectedValueChanged);
            // 
            // cboSecondOperandType
            // 
            this.cboSecondOperandType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboSecondOperandType.FormattingEnabled = true;
            resources.ApplyResources(this.cboSecondOperandType, "cboSecondOperandType");
            this.cboSecondOperandType.Name = "cboSecondOperandType";
            this.cboSecondOperandType.SelectionChangeCommitted += new EventHandler(this.cboSecondOperandType_SelectionChangeCommitted);
            // 
            // lblSecondOperandType
            // 
            resources.ApplyResources(this.lblSecondOperandType, "lblSecondOperandType");
            this.lblSecondOperandType.Name = "lblSecondOperandType";
            // 
            // grpFirstOperand
            // 
            this.grpFirstOperand.Controls.Add(this.lblFirstOperandConstantSubType);
            this.grpFirstOperand.Controls.Add(this.cboFirstOperandConstantSubType);
            this.grpFirstOperand.Controls.Add(this.cboFirstOperandType);
            this.grpFirstOperand.Controls.Add(this.lblFirstOperandType);
            this.grpFirstOperand.Controls.Add(this.pnlFirstOperandConstant);
            this.grpFirstOperand.Controls.Add(this.diFirstOperandEntry);
            resources.ApplyResources(this.grpFirstOperand, "grpFirstOperand");
            this.grpFirstOperand.Name = "grpFirstOperand";
            this.grpFirstOperand.TabStop = false;
            // 
            // lblFirstOperandConstantSubType
            // 
            resources.ApplyResources(this.lblFirstOperandConstantSubType, "lblFirstOperandConstantSubType");
            this.lblFirstOperandConstantSubType.Name = "lblFirstOperandConstantSubType";
            // 
            // cboFirstOperandConstantSubType
            // 
            this.cboFirstOperandConstantSubType.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboFirstOperandConstantSubType, "cboFirstOperandConstantSubType");
            this.cboFirstOperandConstantSubType.FormattingEnabled = true;
            this.cboFirstOperandConstantSubType.Name = "cboFirstOperandConstantSubType";
            this.cboFirstOperandConstantSubType.SelectedValueChanged += new EventHandler(this.cboConstantFirstOperandSubType_SelectedValueChanged);
            // 
            // cboFirstOperandType
            // 
            this.cboFirstOperandType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboFirstOperandType.FormattingEnabled = true;
            resources.ApplyResources(this.cboFirstOperandType, "cboFirstOperandType");
            this.cboFirstOperandType.Name = "cboFirstOperandType";
            this.cboFirstOperandType.SelectionChangeCommitted += new EventHandler(this.cboFirstOperandType_SelectionChangeCommitted);
            // 
            // lblFirstOperandType
            // 
            resources.ApplyResources(this.lblFirstOperandType, "lblFirstOperandType");
            this.lblFirstOperandType.Name = "lblFirstOperandType";
            // 
            // tabProperties
            // 
            this.tabProperties.Controls.Add(this.userPropertiesUI);
            resources.ApplyResources(this.tabProperties, "tabProperties");
            this.tabProperties.Name = "tabProperties";
            this.tabProperties.UseVisualStyleBackColor = true;
            // 
            // diResultEntry
            // 
            resources.ApplyResources(this.diResultEntry, "diResultEntry");
            this.diResultEntry.IgnoreSubType = false;
            this.diResultEntry.IncludeSubtypeNone = true;
            this.diResultEntry.IncludeSubtypeUnconfigured = true;
            this.diResultEntry.LabelText = "Data Item";
            this.diResultEntry.Name = "diResultEntry";
            this.diResultEntry.ShowReadOnly = true;
            this.diResultEntry.ShowSubTypeInFind = true;
            this.diResultEntry.ShowSubTypeLabel = false;
            this.diResultEntry.SubTypeList = null;
            this.diResultEntry.Leave += new EventHandler(this.diEntryResult_Leave);
            // 
            // pnlSecondOperandConstant
            // 
            this.pnlSecondOperandConstant.BackColor = Color.DarkSeaGreen;
            resources.ApplyResources(this.pnlSecondOperandConstant, "pnlSecondOperandConstant");
            this.pnlSecondOperandConstant.Name = "pnlSecondOperandConstant";
            // 
            // diSecondOperandEntry
            // 
            resources.ApplyResources(this.diSecondOperandEntry, "diSecondOperandEntry");
            this.diSecondOperandEntry.IgnoreSubType = false;
            this.diSecondOperandEntry.IncludeSubtypeNone = true;
            this.diSecondOperandEntry.IncludeSubtypeUnconfigured = true;
            this.diSecondOperandEntry.LabelText = "Data Item";
            this.diSecondOperandEntry.Name = "diSecondOperandEntry";
            this.diSecondOperandEntry.ShowReadOnly = true;
            this.diSecondOperandEntry.ShowSubTypeInFind = true;
            this.diSecondOperandEntry.ShowSubTypeLabel = true;
            this.diSecondOperandEntry.SubTypeList = null;
            // 
            // pnlFirstOperandConstant
            // 
            this.pnlFirstOperandConstant.BackColor = Color.DarkSeaGreen;
            resources.ApplyResources(this.pnlFirstOperandConstant, "pnlFirstOperandConstant");
            this.pnlFirstOperandConstant.Name = "pnlFirstOperandConstant";
            // 
            // diFirstOperandEntry
            // 
            resources.ApplyResources(this.diFirstOperandEntry, "diFirstOperandEntry");
            this.diFirstOperandEntry.IgnoreSubType = false;
            this.diFirstOperandEntry.IncludeSubtypeNone = true;
            this.diFirstOperandEntry.IncludeSubtypeUnconfigured = true;
            this.diFirstOperandEntry.LabelText = "Data Item";
            this.diFirstOperandEntry.Name = "diFirstOperandEntry";
            this.diFirstOperandEntry.ShowReadOnly = true;
            this.diFirstOperandEntry.ShowSubTypeInFind = true;
            this.diFirstOperandEntry.ShowSubTypeLabel = true;
            this.diFirstOperandEntry.SubTypeList = null;
            // 
            // userPropertiesUI
            // 
            resources.ApplyResources(this.userPropertiesUI, "userPropertiesUI");
            this.userPropertiesUI.Name = "userPropertiesUI";
            // 
            // DlgEditMath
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
            this.Name = "DlgEditMath";
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.EditDialog_Load);
            this.HelpButtonClicked += new CancelEventHandler(this.DlgEditCalc_HelpButtonClicked);
            this.FormClosing += new FormClosingEventHandler(this.EditBlockDialog_FormClosing);
            this.HelpRequested += new HelpEventHandler(this.DlgEditCalc_HelpRequested);
            this.tabControl.ResumeLayout(false);
            this.tabExpression.ResumeLayout(false);
            this.grpResult.ResumeLayout(false);
            this.grpResult.PerformLayout();
            this.grpOperator.ResumeLayout(false);
            this.grpSecondOperand.ResumeLayout(false);
            this.grpSecondOperand.PerformLayout();
            this.grpFirstOperand.ResumeLayout(false);
            this.grpFirstOperand.PerformLayout();
            this.tabProperties.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
