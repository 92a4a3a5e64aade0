/*
 * Edits a move block by turning its move expression into a temporary math expression of the form
 * "first operand + integer constant 0, stored in result", so that MathRules can supply the operand
 * types, subtypes and validity checks. Setup must run before the form loads: it builds
 * _EditExpression, binds the entry controls to its operands and creates _MathRules. The Load
 * handler parses the starting math string, checks that the second operand is still "+ 0", and then
 * either starts a blank edit at the first operand or fills every control from the stored
 * expression. Each user selection changes _EditExpression and goes through OnEditEvent, which asks
 * MathRules how far the expression is valid and enables the next group of controls. OK converts
 * the math expression back into a move expression, validates it and writes its string to the
 * block; other ways of closing may offer to save pending changes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using NanoProject.Blocks;
using NanoProject.UI.Resources;
using NanoProject.Rules;
using NanoProject.UI.CustomControls;
using Utilities;

namespace NanoProject.UI.BlockEditDialogs
{
    sealed partial class DlgEditMove : Form, IDataItemValidation, IBlockEditDialog
    {
        /// <summary>
        /// Outcome read by callers through Result. Load sets it to Cancel, and only btnOK_Click or
        /// a "Yes" in the closing prompt sets it to OK.
        /// </summary>
        private DialogResult _Result;
        private IHost _Host;
        /// <summary>
        /// The host's dialog owner, used as the owner of the subtype, HSC and help windows opened
        /// from here.
        /// </summary>
        private Control _Parent;
        private IProject _Project;
        /// <summary>
        /// The block being edited. Setup accepts only a MoveBlock, and its ExpressionStr is
        /// overwritten only when changes are saved.
        /// </summary>
        private BlockBase _MoveBlock = null;
        /// <summary>
        /// Working expression that every operand control edits. Setup creates it and Dispose
        /// disposes it.
        /// </summary>
        private MathExpression _EditExpression = null;
        private string _StartingMoveExpressionStr;
        /// <summary>
        /// Math form of the block's expression as built at Setup. Load parses it back into
        /// _EditExpression, and HasExpressionChanges compares against it.
        /// </summary>
        private string _StartingMathExpressionStr;
        /// <summary>
        /// Recorded in Load so that OK does not write an empty expression string onto a block that
        /// was empty to begin with.
        /// </summary>
        private bool _MoveExpressionStartedEmpty;
        /// <summary>
        /// While true, FormClosing treats the close as a cancel from the title bar and may prompt
        /// to save. btnOK_Click and btnCancel_Click clear it before calling Close, so they skip the
        /// prompt.
        /// </summary>
        private bool _CheckSaveOnCancel = true;
        /// <summary>
        /// Created in Setup. It supplies the type and subtype tables for the combo boxes and the
        /// validity level used by OnEditEvent.
        /// </summary>
        private MathRules _MathRules;

        #region ICommentChanges Members

        private bool HasConnectionChanges()
        {
            return userPropertiesUI.HasConnectorChanges;
        }

        private bool HasCommentChanges()
        {
            return userPropertiesUI.HasBlockChanges;
        }

        /// <summary>
        /// Needs Setup to have run, since _EditExpression is null until then. It compares text, so
        /// an edit that rebuilds the same string counts as no change.
        /// </summary>
        private bool HasExpressionChanges()
        {
            return _StartingMathExpressionStr != _EditExpression.ExpressionToString();
        }

        /// <summary>
        /// True when the expression text differs from the start or when the properties panel
        /// reports any change of its own.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                return (HasExpressionChanges() || userPropertiesUI.HasChanges);
            }
        }

        #endregion
        #region IDataItemValidation Members

        /// <summary>
        /// Decides whether focus may leave an entry control that has not validated. Moving to
        /// Cancel is always allowed. The first-operand entry or constant panel may only move to its
        /// own type combo, and the result entry only to the result type combo, so the user can
        /// change the type instead. Every other case returns false.
        /// </summary>
        bool IDataItemValidation.IsUnValidatedLeaveOK(Control sender)
        {
            if (ActiveControl == btnCancel)
            {
                return true;
            }

            if (sender == diFirstOperandEntry || sender == pnlFirstOperandConstant)
            {
                return ActiveControl == cboFirstOperandType;
            }

            if (sender == diResultEntry)
            {
                return (ActiveControl == cboResultType);
            }
            return false;
        }

        /// <summary>
        /// Lets an entry control trigger the OK path after its own validation, using the same
        /// checks and save as the OK button.
        /// </summary>
        void IDataItemValidation.OK_Click_Callback(object sender, EventArgs e)
        {
            btnOK_Click(sender, e);
        }

        /// <summary>
        /// Runs the matching leave handler once an entry control has validated. The constant panel
        /// has no leave handler, so nothing is done for it.
        /// </summary>
        void IDataItemValidation.ValidatedLeave_Callback(object sender)
        {
            if (sender == diFirstOperandEntry)
            {
                diEntryFirstOperand_Leave(sender, null);
            }
            else if (sender == pnlFirstOperandConstant)
            {
            }
            else if (sender == diResultEntry)
            {
                diEntryResult_Leave(sender, null);
            }
        }

        #endregion

        public DialogResult Result { get { return _Result; } }

        public DlgEditMove()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be called before the dialog is shown. It throws when the block is null or not a
        /// MoveBlock. The expression is built before the properties panel and the entry controls
        /// are set up, because those controls are given its operands.
        /// </summary>
        public void Setup(IHost host, IProject project, NanoProject.UI.LogicEditor.FrmLogicEditorBase editor, BlockBase moveBlock, EditDialogTab tab)
        {
            if (moveBlock == null || !(moveBlock is MoveBlock))
            {
                throw new Exception("DlgEditMove.Setup - Incorrect block type passed to dialog.");
            }
            _Host = host;
            _Parent = host.DialogOwner;
            _Project = project;
            _MoveBlock = moveBlock;
            _StartingMoveExpressionStr = moveBlock.ExpressionStr;

            // The move expression is edited in math form, so MathRules can drive the type lists.
            // Converting it adds the fixed "+ 0" second operand.
            MathBlock mathBlock = ConvertToMathBlock((_MoveBlock as MoveBlock));

            _StartingMathExpressionStr = mathBlock.ExpressionStr;
            _EditExpression = new MathExpression(mathBlock);

            // Ladder charts show only the expression tab. Index 1 is tabProperties, so after this
            // it is selected below only if it is still there.
            if (editor.FlowChart.Type == ChartTypes.LadderChart)
            {
                tabControl.TabPages.RemoveAt(1);
                this.Text = Resources.Resources.DialogTitle_Coil_Move;
            }

            // host.IsOnline is passed so the properties panel can follow the same online state as
            // the expression controls.
            userPropertiesUI.Setup(moveBlock, editor, this, host.IsOnline);

            // The Expression tab always exists. The Properties tab is selected only if the
            // ladder-chart branch above did not remove it. Otherwise the designer's SelectedIndex
            // of 0 stays in effect.
            if (tab == EditDialogTab.Expression)
            {
                tabControl.SelectTab("tabExpression");
            }
            else if (tabControl.TabPages.ContainsKey("tabProperties"))
            {
                tabControl.SelectTab("tabProperties");
            }

            // Created before the entry controls and the Load handler, both of which call into it.
            _MathRules = new MathRules();

            // Both entry controls get the operand objects of _EditExpression, which the leave
            // handlers later inspect for type, subtype and LogicalIndex.
            diFirstOperandEntry.Setup(project, this, _EditExpression.FirstOperand, true);
            diResultEntry.Setup(project, this, _EditExpression.ResultDataItem, true);

            pnlFirstOperandConstant.Setup(_Parent, _EditExpression.FirstOperand, this);
            // The constant panel sits exactly over the data item entry. The Enable and Disable
            // methods below keep only one of the two visible for any first-operand type.
            pnlFirstOperandConstant.Location = diFirstOperandEntry.Location;
            pnlFirstOperandConstant.BackColor = Color.Transparent;
            pnlFirstOperandConstant.Setup(_Parent, _EditExpression.FirstOperand, this);

            // In online mode OK is disabled and Cancel becomes Close. Load also disables the first
            // operand group, so the expression can only be viewed.
            if (_Host.IsOnline)
            {
                btnOK.Enabled = false;
                btnCancel.Text = Resources.Resources.Close;
            }
        }

        /// <summary>
        /// Builds a math block on the same flowchart that mirrors the move. From becomes
        /// FirstOperand, To becomes ResultDataItem, and the second operand is set to the integer
        /// constant 0 with a plus operator. For example, moving the constant 5 into an item becomes
        /// "5 + 0" stored into that item. An empty move gives a math block with no operands set;
        /// Load adds the second operand later. DiTypeWithTCField is copied into DiType for both
        /// operands.
        /// </summary>
        private MathBlock ConvertToMathBlock(MoveBlock moveBlock)
        {
            MathBlock mathBlock = new MathBlock(moveBlock.FlowChart);
            MathExpression mathExpr = mathBlock.Expression;
            MoveExpression moveExpr = moveBlock.Expression;
            if (!moveExpr.IsEmpty())
            {
                mathExpr.FirstOperand.DiType = moveExpr.OperandFrom.DiTypeWithTCField;
                mathExpr.FirstOperand.DiSubType = moveExpr.OperandFrom.DiSubType;
                mathExpr.FirstOperand.LogicalIndex = moveExpr.OperandFrom.LogicalIndex;
                if (mathExpr.FirstOperand.DiType == DITypes.DICONSTANT) // Only constant can have FormattedValue assigned
                {
                    // The integer bounds are set from MathRules before the constant's formatted
                    // value is copied. ConvertToMoveExpression keeps the same order.
                    mathExpr.FirstOperand.MinIntegerValue = (int)MathRules.MIN_INT;
                    mathExpr.FirstOperand.MaxIntegerValue = (int)MathRules.MAX_INT;
                    mathExpr.FirstOperand.FormattedValue = moveExpr.OperandFrom.FormattedValue;
                }
                // The destination operand carries no value, so only its type, subtype and
                // LogicalIndex are copied.
                mathExpr.ResultDataItem.DiType = moveExpr.OperandTo.DiTypeWithTCField;
                mathExpr.ResultDataItem.DiSubType = moveExpr.OperandTo.DiSubType;
                mathExpr.ResultDataItem.LogicalIndex = moveExpr.OperandTo.LogicalIndex;
                InitSecondOperand(mathExpr);
            }
            // Called for its effect on the block before Setup reads mathBlock.ExpressionStr. The
            // returned string is not used here.
            mathBlock.ExpressionToString();
            return mathBlock;
        }

        /// <summary>
        /// Turns the math expression into a pure move by adding the integer constant 0 with no data
        /// item (LogicalIndex -1). Used both when converting a non-empty move and when Load starts
        /// from a blank expression.
        /// </summary>
        private void InitSecondOperand(MathExpression mathExpr)
        {
            mathExpr.Operator.Type = MathOperator.OpTypes.Plus;
            mathExpr.SecondOperand.DiType = DITypes.DICONSTANT;
            mathExpr.SecondOperand.DiSubType = DISubTypes.Integer;
            mathExpr.SecondOperand.LogicalIndex = -1;
            mathExpr.SecondOperand.FormattedValue = "0";
        }

        /// <summary>
        /// Checks that the expression still has exactly the "+ integer constant 0" shape. Load
        /// throws when a parsed expression has another operator, a non-constant second operand or
        /// any value other than 0.
        /// </summary>
        private bool IsSecondOperandValid(MathExpression mathExpr)
        {
            return _EditExpression.Operator.Type == MathOperator.OpTypes.Plus &&
                _EditExpression.SecondOperand.DiType == DITypes.DICONSTANT &&
                _EditExpression.SecondOperand.DiSubType == DISubTypes.Integer &&
                _EditExpression.SecondOperand.GetIntegerValue() == 0;
        }

        /// <summary>
        /// Result defaults to Cancel, so closing without saving reports a cancel. A blank starting
        /// string (after Trim) only gets the fixed second operand. Any other string must parse, or
        /// the load throws.
        /// </summary>
        private void EditDialog_Load(object sender, EventArgs e)
        {
            _Result = DialogResult.Cancel;

            if (string.IsNullOrEmpty(_StartingMathExpressionStr.Trim()))
            {
                InitSecondOperand(_EditExpression);
            }
            else if (!_EditExpression.ParseStringIntoExpression(_StartingMathExpressionStr))
            {
                throw new Exception("DlgEditMove.EditDialogLoad: Invalid Compare Expression String Encountered!");
            }

            if (_EditExpression.FirstOperand.DiSubType == DISubTypes.Unconfigured)
            {
                _EditExpression.FirstOperand.DiSubType = DISubTypes.Unconfigured;
            }
            if (_EditExpression.ResultDataItem.DiSubType == DISubTypes.Unconfigured)
            {
                _EditExpression.ResultDataItem.DiSubType = DISubTypes.Unconfigured;
            }

            // Both branches above must leave the "+ 0" second operand in place, so a failure here
            // means the expression string has some other shape.
            if (!IsSecondOperandValid(_EditExpression))
            {
                throw new Exception("DlgEditMove.EditDialogLoad: Invalid Compare Expression String Encountered!");
            }

            // This is decided from the block's own move expression, not the math string. An empty
            // block starts at the first operand with restart true: a fresh type list, no selection
            // and a disabled result group. A non-empty block reloads every control from the stored
            // expression.
            _MoveExpressionStartedEmpty = _MoveBlock.Expression.IsEmpty();
            if (_MoveExpressionStartedEmpty)
            {
                AdvanceToFirstOperand(true);
            }
            else
            {
                LoadInitialExpression();
            }

            // Online, the first operand group is disabled. LoadInitialExpression disables both
            // groups in that case, and for a blank start the result group was already disabled by
            // DisableResult.
            grpFirstOperand.Enabled = !_Host.IsOnline;
        }

        /// <summary>
        /// SelectionChangeCommitted fires only when the user commits a choice, not when code sets
        /// DataSource or SelectedIndex, so reloading the list does not come back here. The operand
        /// is cleared and its LogicalIndex set to -1 so no earlier data item survives a type
        /// change. A constant starts as Integer with its default value. The current date and time
        /// types need no further entry. Every other type waits for a data item to be picked.
        /// </summary>
        private void cboFirstOperandType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (cboFirstOperandType.SelectedItem == null)
            {
                return;
            }

            // The selected item is a DataRowView of the MathRules table, and its "FormattedValue"
            // column holds the DITypes value.
            DITypes diType = (DITypes)((DataRowView)cboFirstOperandType.SelectedItem)["FormattedValue"];
            _EditExpression.FirstOperand.Clear();
            _EditExpression.FirstOperand.DiType = diType;
            _EditExpression.FirstOperand.LogicalIndex = -1;
            _EditExpression.FirstOperand.MinIntegerValue = (int)MathRules.MIN_INT;
            _EditExpression.FirstOperand.MaxIntegerValue = (int)MathRules.MAX_INT;
            switch (diType)
            {
                case DITypes.DICONSTANT:
                    _EditExpression.FirstOperand.DiSubType = DISubTypes.Integer;
                    _EditExpression.FirstOperand.SetDefaultValue();
                    OnEditEvent(EditEvent.FirstOperandConstantTypeSelected);
                    break;
                case DITypes.DICURRENTTIME:
                case DITypes.DICURRENTDATE:
                case DITypes.DICURRENTDOW:
                case DITypes.DICURRENTDOM:
                case DITypes.DICURRENTDOY:
                    OnEditEvent(EditEvent.FirstOperandCurrentDateTimeTypeSelected);
                    break;
                default:
                    OnEditEvent(EditEvent.FirstOperandDataItemTypeSelected);
                    break;
            }
        }

        /// <summary>
        /// Unlike SelectionChangeCommitted, this event also fires when code changes the selection,
        /// which is why LoadFirstOperandConstantSubTypes detaches it while rebinding. A null
        /// selection, as left by DisableFirstOperandConstant, is ignored. A new subtype resets the
        /// constant to that subtype's default value.
        /// </summary>
        private void cboConstantFirstOperandSubType_SelectedValueChanged(object sender, EventArgs e)
        {
            if (cboFirstOperandConstantSubType.SelectedItem != null)
            {
                DISubTypes diSubType = (DISubTypes)((DataRowView)cboFirstOperandConstantSubType.SelectedItem)["FormattedValue"];
                _EditExpression.FirstOperand.DiSubType = diSubType;
                _EditExpression.FirstOperand.SetDefaultValue();
                OnEditEvent(EditEvent.FirstOperandConstantSubTypeSelected);
            }
        }

        /// <summary>
        /// For an HSC operand the HSC configuration dialog is opened. If an item has been chosen
        /// (LogicalIndex is not -1) but its subtype is Unconfigured, the user is asked for a
        /// subtype from the first-operand list, and cancelling puts focus back on the entry. The
        /// edit event is raised in every case. After a cancel the LogicalIndex is back to -1, so
        /// the expression does not advance.
        /// </summary>
        private void diEntryFirstOperand_Leave(object sender, EventArgs e)
        {
            if (_EditExpression.FirstOperand.DiType == DITypes.DIHSC)
            {
                BlockDialogHelper.ConfigureHSC(_Parent, _Project, _EditExpression.FirstOperand);
            }
            else if (_EditExpression.FirstOperand.DiSubType == DISubTypes.Unconfigured &&
                     _EditExpression.FirstOperand.LogicalIndex != -1)
            {
                DataTable dtSubTypes = _MathRules.GetOp1SubTypes(_EditExpression);
                if (ChangeSubType(_EditExpression.FirstOperand, diFirstOperandEntry, dtSubTypes) ==
                        DialogResult.Cancel)
                {
                    (sender as DIEntryControl).Focus(); // prevent the From control from being validated.
                }
            }
            OnEditEvent(EditEvent.FirstOperandDataItemSelected);
        }

        /// <summary>
        /// Same pattern as the first operand type, but the result is never a constant, so no bounds
        /// or default value are set.
        /// </summary>
        private void cboResultType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (cboResultType.SelectedItem == null)
            {
                return;
            }

            DITypes diType = (DITypes)((DataRowView)cboResultType.SelectedItem)["FormattedValue"];
            _EditExpression.ResultDataItem.Clear();
            _EditExpression.ResultDataItem.DiType = diType;
            _EditExpression.ResultDataItem.LogicalIndex = -1;
            OnEditEvent(EditEvent.ResultDataItemTypeSelected);
        }

        /// <summary>
        /// Mirrors diEntryFirstOperand_Leave for the result, with the result subtype list from
        /// MathRules.
        /// </summary>
        private void diEntryResult_Leave(object sender, EventArgs e)
        {
            if (_EditExpression.ResultDataItem.DiType == DITypes.DIHSC)
            {
                BlockDialogHelper.ConfigureHSC(_Parent, _Project, _EditExpression.ResultDataItem);
            }
            else if (_EditExpression.ResultDataItem.DiSubType == DISubTypes.Unconfigured &&
                     _EditExpression.ResultDataItem.LogicalIndex != -1)
            {
                DataTable dtSubTypes = _MathRules.GetResultSubTypes(_EditExpression);
                if (ChangeSubType(_EditExpression.ResultDataItem, diResultEntry, dtSubTypes) ==
                        DialogResult.Cancel)
                {
                    (sender as DIEntryControl).Focus(); // prevent the Result control from being validated.
                }
            }
            OnEditEvent(EditEvent.ResultDataItemSelected);
        }

        /// <summary>
        /// Shows the subtype dialog modally and disposes it afterwards. If the selected subtype is
        /// still Unconfigured, the operand loses its item (LogicalIndex -1) and Cancel is returned.
        /// Otherwise OK is returned. The entry text is reset on both paths.
        /// </summary>
        private DialogResult ChangeSubType(ExpressionOperand operand, DIEntryControl diEntry, DataTable allowableSubTypes)
        {
            using (DlgSelectSubType subTypeDlg = new DlgSelectSubType(_Parent, _MoveBlock.FlowChart.Project, operand, allowableSubTypes))
            {
                subTypeDlg.ShowDialog();
                if (subTypeDlg.SelectedSubType == DISubTypes.Unconfigured)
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

        /// <summary>
        /// Clears the flag first so FormClosing closes without asking, and discards all edits.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            _CheckSaveOnCancel = false;
            _Result = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// When the block started empty and is still empty, nothing is written to it, but property
        /// changes are still saved. Otherwise old errors are reset before IsValid, so the warning
        /// lists only this check's errors. An invalid expression leaves the dialog open. The flag
        /// is cleared before Close so FormClosing does not prompt again.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            MoveExpression moveExpr = ConvertToMoveExpression(_EditExpression);
            if (_MoveExpressionStartedEmpty && moveExpr.IsEmpty())
            {
                // do not copy an empty math expr string to the move block
            }
            else
            {
                moveExpr.Errors.ResetErrors();
                if (!moveExpr.IsValid())
                {
                    MessageBox.Show(moveExpr.Errors.ToFormattedList(), Resources.Resources.MsgBox_EditMove, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                _MoveBlock.ExpressionStr = moveExpr.ExpressionToString();
            }
            userPropertiesUI.SaveChanges();

            _CheckSaveOnCancel = false;
            _Result = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Handles closes other than the OK and Cancel buttons. e.Cancel is never set, so the
        /// dialog always closes. If the math expression is invalid, it closes as a cancel without
        /// asking, even when properties changed. Otherwise, when the converted move string differs
        /// from the block's or properties changed, a Yes in the prompt saves both and returns OK,
        /// and any other path returns Cancel.
        /// </summary>
        private void EditBlockDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!_CheckSaveOnCancel)
            {
                return;
            }
            if (!_EditExpression.IsValid())
            {
                _Result = DialogResult.Cancel;
                return;
            }

            MoveExpression moveExpr = ConvertToMoveExpression(_EditExpression);
            if ((_MoveBlock.ExpressionStr != moveExpr.ExpressionToString()) || userPropertiesUI.HasChanges)
            {
                DialogResult msgBoxResult = MessageBox.Show(Resources.Resources.DialogClose_OKToClose, Resources.Resources.MsgBox_EditMove, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (msgBoxResult == DialogResult.Yes)
                {
                    _MoveBlock.ExpressionStr = moveExpr.ExpressionToString();
                    userPropertiesUI.SaveChanges();
                    _Result = DialogResult.OK;
                    return;
                }
            }
            _Result = DialogResult.Cancel;
        }

        /// <summary>
        /// Reverse of ConvertToMathBlock. The operator and the "+ 0" second operand are dropped,
        /// and only From and To are rebuilt. The new MoveExpression belongs to _MoveBlock, but the
        /// block's ExpressionStr changes only when a caller assigns the returned string.
        /// </summary>
        private MoveExpression ConvertToMoveExpression(MathExpression mathExpr)
        {
            MoveExpression moveExpr = new MoveExpression(_MoveBlock);

            moveExpr.OperandFrom.DiType = mathExpr.FirstOperand.DiTypeWithTCField;
            moveExpr.OperandFrom.DiSubType = mathExpr.FirstOperand.DiSubType;
            moveExpr.OperandFrom.LogicalIndex = mathExpr.FirstOperand.LogicalIndex;
            if (mathExpr.FirstOperand.DiType == DITypes.DICONSTANT) // Only constant can have FormattedValue assigned
            {
                moveExpr.OperandFrom.MinIntegerValue = (int)MathRules.MIN_INT;
                moveExpr.OperandFrom.MaxIntegerValue = (int)MathRules.MAX_INT;
                moveExpr.OperandFrom.FormattedValue = mathExpr.FirstOperand.FormattedValue;
            }
            moveExpr.OperandTo.DiType = mathExpr.ResultDataItem.DiTypeWithTCField;
            moveExpr.OperandTo.DiSubType = mathExpr.ResultDataItem.DiSubType;
            moveExpr.OperandTo.LogicalIndex = mathExpr.ResultDataItem.LogicalIndex;

            return moveExpr;
        }

        #region Help

        private void DlgEditMove_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ShowHelp();
        }

        private void DlgEditMove_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            // Flowcharts get the move block topic, and every other chart type gets the move coil
            // topic.
            HelpID helpID = (_MoveBlock.FlowChart.Type == ChartTypes.Flowchart) ? HelpID.Dialog_MoveBlock : HelpID.Dialog_MoveCoil;
            Help.ShowHelp(_Parent, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[helpID]);
        }

        #endregion
		
        //
        //  Code to enable and disable controls
        //  Load Initial Expression
        //
        #region Code to enable and disable controls.

        private void LoadInitialExpression()
        {
            // Fills the controls from a non-empty expression without applying defaults. Each load
            // with false selects the stored type or subtype, and throws if it is not in the
            // allowed list.
            LoadFirstOperandTypes(false);
            // The same three cases as in cboFirstOperandType_SelectionChangeCommitted. Date and
            // time types keep the data item entry visible but disabled, and hide the constant
            // controls.
            switch (_EditExpression.FirstOperand.DiType)
            {
                case DITypes.DICONSTANT:
                    LoadFirstOperandConstantSubTypes(false); // load list, do not explicit set selected item.
                    EnableFirstOperandConstant();
                    DisableFirstOperandDataItem(false);
                    break;
                case DITypes.DICURRENTTIME:
                case DITypes.DICURRENTDATE:
                case DITypes.DICURRENTDOW:
                case DITypes.DICURRENTDOM:
                case DITypes.DICURRENTDOY:
                    DisableFirstOperandConstant();
                    DisableFirstOperandDataItem(true);
                    break;
                default:
                    LoadFirstOperandDataItemSubTypes(false); // load list, do not explicit set selected item.
                    DisableFirstOperandConstant();
                    EnableFirstOperandDataItem();
                    break;
            }
            // The result type list is loaded after the first operand because MathRules builds it
            // from the current expression.
            LoadResultTypes(false);
            LoadResultDataItemSubTypes(false); // load list, do not explicit set selected item.
            EnableResult();
            EnableResultDataItem();
            if (_Host.IsOnline)
            {
                grpFirstOperand.Enabled = false;
                grpResult.Enabled = false;
            }
        }

        /// <summary>
        /// One value for each user action that can change the expression. OnEditEvent maps each one
        /// to the controls it affects and to a lowest validity level.
        /// </summary>
        private enum EditEvent
        {
            FirstOperandDataItemTypeSelected,
            FirstOperandConstantTypeSelected,
            FirstOperandCurrentDateTimeTypeSelected,
            FirstOperandConstantSubTypeSelected,
            FirstOperandDataItemSelected,
            ResultDataItemTypeSelected,
            ResultDataItemSelected
        }

        /// <summary>
        /// The first switch updates the controls for the event and sets oldLevel, the lowest level
        /// that the event affects. MathRules then reports how far the whole expression is valid.
        /// For example, after a first-operand data item is picked, if the reported level is
        /// FirstOperand it is not below oldLevel and is below Result, so restart becomes true,
        /// oldLevel steps up to Result, and AdvanceToResult(true) opens a fresh result section. If
        /// the level had dropped below FirstOperand, oldLevel stays FirstOperand and
        /// AdvanceToFirstOperand(false) disables the result.
        /// </summary>
        private void OnEditEvent(EditEvent editEvent)
        {
            //
            // Determine lower bound level based on edit event.
            //
            MathRules.ValidityLevel oldLevel = MathRules.ValidityLevel.None;
            switch (editEvent)
            {
                case EditEvent.FirstOperandDataItemTypeSelected:
                    DisableFirstOperandConstant();
                    EnableFirstOperandDataItem();
                    LoadFirstOperandDataItemSubTypes(true);
                    oldLevel = MathRules.ValidityLevel.FirstOperand;
                    break;
                case EditEvent.FirstOperandConstantTypeSelected:
                    LoadFirstOperandConstantSubTypes(true);
                    EnableFirstOperandConstant();
                    DisableFirstOperandDataItem(false);
                    oldLevel = MathRules.ValidityLevel.FirstOperand;
                    break;
                case EditEvent.FirstOperandCurrentDateTimeTypeSelected:
                    DisableFirstOperandConstant();
                    DisableFirstOperandDataItem(true);
                    oldLevel = MathRules.ValidityLevel.FirstOperand;
                    break;
                case EditEvent.FirstOperandConstantSubTypeSelected:
                    EnableFirstOperandConstant();
                    DisableFirstOperandDataItem(false);
                    oldLevel = MathRules.ValidityLevel.FirstOperand;
                    break;
                case EditEvent.FirstOperandDataItemSelected:
                    DisableFirstOperandConstant();
                    EnableFirstOperandDataItem();
                    oldLevel = MathRules.ValidityLevel.FirstOperand;
                    break;
                case EditEvent.ResultDataItemTypeSelected:
                    LoadResultDataItemSubTypes(true);
                    EnableResultDataItem();
                    oldLevel = MathRules.ValidityLevel.Result;
                    break;
                case EditEvent.ResultDataItemSelected:
                    EnableResultDataItem();
                    oldLevel = MathRules.ValidityLevel.Result;
                    break;
            }

            //
            // See if operator and second can be reserved and move to next level.
            //
            bool restart = false;
            MathRules.ValidityLevel newLevel = _MathRules.GetExpressionValidityLevel(_EditExpression);
            // A level below the event's own floor means the edited part is incomplete, so the
            // dialog stays at that part and does not restart it.
            if (newLevel >= oldLevel)  // level did not go backwards
            {
                oldLevel = newLevel;  // go the method call result.
                // At Result the expression is complete, so restart stays false and the existing
                // result is kept.
                if (newLevel < MathRules.ValidityLevel.Result)  // while not done, always move up, not across, after event.
                {
                    restart = true;
                    // Relies on the enum order of ValidityLevel to step to the next section.
                    oldLevel++;
                }
            }

            //
            // Advance to the next validitiy 
            //
            switch (oldLevel)
            {
                case MathRules.ValidityLevel.FirstOperand:
                    AdvanceToFirstOperand(restart);
                    break;
                case MathRules.ValidityLevel.Result:
                    AdvanceToResult(restart);
                    break;
            }
        }

        /// <summary>
        /// With restart, the first operand and its type selection are cleared and both
        /// first-operand inputs are disabled. The result is always disabled, which also clears the
        /// result operand in the expression.
        /// </summary>
        private void AdvanceToFirstOperand(bool restart)
        {
            if (restart)
            {
                LoadFirstOperandTypes(true);
                DisableFirstOperandConstant();
                DisableFirstOperandDataItem(true);
            }
            DisableResult();
        }

        /// <summary>
        /// Re-selects the first operand type from the expression and reloads its subtypes, since
        /// MathRules may offer different lists. On restart the result group gets a fresh type list
        /// and a disabled entry until a type is chosen. Otherwise the chosen result is kept and
        /// only its subtype list is refreshed.
        /// </summary>
        private void AdvanceToResult(bool restart)
        {
            LoadFirstOperandTypes(false);
            ReloadFirstOperandSubTypes();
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

        private void DisableFirstOperandConstant()
        {
            lblFirstOperandConstantSubType.Visible = false;
            // DataSource is cleared before SelectedItem is set to null. The subtype handler
            // ignores a null selection, so this does not change the operand.
            cboFirstOperandConstantSubType.DataSource = null;
            cboFirstOperandConstantSubType.Visible = false;
            cboFirstOperandConstantSubType.Enabled = false;
            cboFirstOperandConstantSubType.SelectedItem = null;

            pnlFirstOperandConstant.Visible = false;
            pnlFirstOperandConstant.Enabled = false;
        }

        private void EnableFirstOperandConstant()
        {
            lblFirstOperandConstantSubType.Visible = true;
            cboFirstOperandConstantSubType.Visible = true;
            cboFirstOperandConstantSubType.Enabled = true;

            pnlFirstOperandConstant.Visible = true;
            pnlFirstOperandConstant.Enabled = true;
            // The panel is shown and enabled, and ResetValue is called on it.
            pnlFirstOperandConstant.ResetValue();
        }

        /// <summary>
        /// isVisible is true for date and time types, so the disabled entry still holds the spot.
        /// For constants it is false, because the constant panel sits in the same place.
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

        /// <summary>
        /// Clears the result operand in the expression as well as the controls. This is how a
        /// change to the first operand drops a result that no longer fits.
        /// </summary>
        private void DisableResult()
        {
            _EditExpression.ResultDataItem.Clear();
            lblResultType.Enabled = false;

            cboResultType.DataSource = null;
            cboResultType.SelectedItem = null;
            cboResultType.Enabled = false;

            diResultEntry.ClearText();
            diResultEntry.Visible = true;
            diResultEntry.Enabled = false;
            grpResult.Enabled = false;
        }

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

        private void DisableResultDataItem()
        {
            diResultEntry.ClearText();
            diResultEntry.Visible = true;
            diResultEntry.Enabled = false;
        }

        /// <summary>
        /// With selectDefault, the operand is cleared and no type is selected. Otherwise the row
        /// whose FormattedValue equals the operand's DiTypeWithTCField is found and selected
        /// through its Index column. For example, a cast value of 12 gives the filter
        /// "FormattedValue = 12". With no match, a deleted operand falls back to the first row and
        /// anything else throws. More than one match also throws.
        /// </summary>
        private void LoadFirstOperandTypes(bool selectDefault)
        {
            cboFirstOperandType.DataSource = _MathRules.GetOp1Types(_MoveBlock.FlowChart.Project);
            cboFirstOperandType.ValueMember = "FormattedValue";
            cboFirstOperandType.DisplayMember = "Display";

            if (selectDefault)
            {
                _EditExpression.FirstOperand.Clear();
                cboFirstOperandType.SelectedItem = null;   // do not select prior value.
            }
            else
            {
                string filter = string.Format("FormattedValue = {0}", (int)_EditExpression.FirstOperand.DiTypeWithTCField);
                DataRow[] result = (cboFirstOperandType.DataSource as DataTable).Select(filter);
                switch (result.Length)
                {
                    case 0:
                        if (_EditExpression.FirstOperand.IsDeleted)
                        {
                            cboFirstOperandType.SelectedIndex = 0;
                        }
                        else
                        {
                            throw new Exception("DlgEditCalc.EditDialogLoad: Invalid First Operand in Math expression");
                        }
                        break;
                    case 1:
                        cboFirstOperandType.SelectedIndex = (int)result[0]["Index"];
                        break;
                    default:
                        throw new Exception("DlgEditCalc.EditDialogLoad: Invalid First Operand in Math expression");
                }

            }
        }

        /// <summary>
        /// Only constants and real data items have a subtype list to reload. Date and time operands
        /// are left as they are.
        /// </summary>
        private void ReloadFirstOperandSubTypes()
        {
            if (_EditExpression.FirstOperand.DiType == DITypes.DICONSTANT)
            {
                LoadFirstOperandConstantSubTypes(false); // load list, do not explicit set selected item.
            }
            else if (_EditExpression.FirstOperand.IsRealDI())
            {
                LoadFirstOperandDataItemSubTypes(false); // load list, do not explicit set selected item.
            }
        }

        /// <summary>
        /// The SelectedValueChanged handler is detached while the list is rebound and a row
        /// selected, so the handler's SetDefaultValue does not overwrite the stored constant. It is
        /// attached again at the end.
        /// </summary>
        private void LoadFirstOperandConstantSubTypes(bool setDefault)
        {
            cboFirstOperandConstantSubType.SelectedValueChanged -= new EventHandler(cboConstantFirstOperandSubType_SelectedValueChanged);
            cboFirstOperandConstantSubType.DataSource = _MathRules.GetOp1SubTypes(_EditExpression);
            cboFirstOperandConstantSubType.ValueMember = "FormattedValue";
            cboFirstOperandConstantSubType.DisplayMember = "Display";

            _EditExpression.FirstOperand.MinIntegerValue = (int)MathRules.MIN_INT;
            _EditExpression.FirstOperand.MaxIntegerValue = (int)MathRules.MAX_INT;
            if (setDefault) // force the subtype to the default for the selected code when the cod/din types are changed.
            {
                cboFirstOperandConstantSubType.SelectedIndex = 0;
                // With setDefault, the subtype comes from the first row of the new list and the
                // constant takes that subtype's default value.
                _EditExpression.FirstOperand.DiSubType = (DISubTypes)(cboFirstOperandConstantSubType.SelectedItem as DataRowView)["FormattedValue"];
                _EditExpression.FirstOperand.SetDefaultValue();
            }
            else
            {
                // Without a default, exactly one row must match the stored subtype, and it is
                // selected through its Index column.
                string filter = string.Format("FormattedValue = {0}", (int)_EditExpression.FirstOperand.DiSubType);
                DataRow[] result = (cboFirstOperandConstantSubType.DataSource as DataTable).Select(filter);
                if (result.Length == 1)
                {
                    cboFirstOperandConstantSubType.SelectedIndex = (int)result[0]["Index"];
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
            // Unconfigured items are offered too: picking one asks for its subtype.
            diFirstOperandEntry.IncludeSubtypeUnconfigured = true;
            diFirstOperandEntry.IncludeSubtypeNone = true;
            // The allowed subtypes come from MathRules for the current expression. setDefault
            // applies BlockDialogHelper.SetOperandDefault to the operand. Otherwise only the entry
            // text is reset.
            diFirstOperandEntry.SubTypeList = _MathRules.GetOp1SubTypesAsList(_EditExpression);
            if (setDefault) // force the subtype to the default for the selected code when the cod/din types are changed.
            {
                BlockDialogHelper.SetOperandDefault(_Project, _EditExpression.FirstOperand, diFirstOperandEntry);
            }
            else
            {
                diFirstOperandEntry.ResetText();
            }
        }

        private void LoadResultTypes(bool setDefault)
        {
            // The result type list depends on the current expression, so it is rebuilt each time
            // instead of being cached.
            cboResultType.DataSource = _MathRules.GetResultTypes(_EditExpression, _MoveBlock.FlowChart.Project);
            cboResultType.ValueMember = "FormattedValue";
            cboResultType.DisplayMember = "Display";
            if (setDefault)
            {
                _EditExpression.ResultDataItem.Clear();
                cboResultType.SelectedItem = null; // do not select prior value.
            }
            else
            {
                // Same lookup rules as LoadFirstOperandTypes: a missing type is accepted only for
                // a deleted result, and more than one match throws.
                string filter = string.Format("FormattedValue = {0}", (int)_EditExpression.ResultDataItem.DiTypeWithTCField);
                DataRow[] result = (cboResultType.DataSource as DataTable).Select(filter);
                switch (result.Length)
                {
                    case 0:
                        if (_EditExpression.ResultDataItem.IsDeleted)
                        {
                            cboResultType.SelectedIndex = 0;
                        }
                        else
                        {
                            throw new Exception("DlgEditCalc.EditDialogLoad: Invalid Result Data Item in Math expression");
                        }
                        break;
                    case 1:
                        cboResultType.SelectedIndex = (int)result[0]["Index"];
                        break;
                    default:
                        throw new Exception("DlgEditCalc.EditDialogLoad: Invalid Result Data Item in Math expression");
                }
            }
        }

        private void LoadResultDataItemSubTypes(bool setDefault)
        {
            diResultEntry.IncludeSubtypeUnconfigured = true;
            diResultEntry.IncludeSubtypeNone = true;
            // Mirrors LoadFirstOperandDataItemSubTypes for the result, with the result subtype
            // list and default.
            diResultEntry.SubTypeList = _MathRules.GetResultSubTypesAsList(_EditExpression);
            if (setDefault) // force the subtype to the default for the selected code when the cod/din types are changed.
            {
                BlockDialogHelper.SetOperandDefault(_Project, _EditExpression.ResultDataItem, diResultEntry);
            }
            else
            {
                diResultEntry.ResetText();
            }
        }
        #endregion
    }
}
