/*
 * Drives a modal editor for a compare block's expression, laid out as a first operand, an operator
 * and a second operand, plus a block properties tab. Setup binds the dialog to a block and builds
 * a working CompareExpression, then Load parses the block's stored string into it and either
 * rebuilds every control from it or starts from a blank first operand. Each user choice changes
 * the working expression and goes through OnEditEvent, which asks ComparisonRules how far the
 * expression is valid and then enables, reloads or clears the later steps. The block's
 * ExpressionStr is written only by OK or by answering Yes to the closing prompt, and an online
 * host gets a read-only view.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NanoProject.Resources;
using NanoProject.UI.Resources;
using Utilities;
using NanoProject.Blocks;
using NanoProject.Rules;
using NanoProject.UI.CustomControls;
using NanoProject.UI.LogicEditor;

namespace NanoProject.UI.BlockEditDialogs
{
    internal sealed partial class DlgEditCompare : Form, IDataItemValidation, IBlockEditDialog
    {
        /// <summary>
        /// Each value names one user step. OnEditEvent maps it to the controls it shows or hides
        /// and to the lowest validity level the expression must reach before the dialog moves on.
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
        }

        /// <summary>
        /// Index pairs share the values 0 to 2 and index both the label arrays and the check box
        /// order arrays, so YearIndex and HourIndex reach the same slot in different arrays.
        /// </summary>
        private const int YearIndex = 0;
        private const int MonthIndex = 1;
        private const int DayIndex = 2;
        private const int HourIndex = 0;
        private const int MinuteIndex = 1;
        private const int SecondIndex = 2;

        /// <summary>
        /// Set to Cancel on load and to OK only by the OK button or by a Yes answer in the closing
        /// prompt.
        /// </summary>
        private DialogResult _Result;

        private IHost _Host;
        /// <summary>
        /// Owner window taken from the host and passed to the subtype picker, the HSC setup, the
        /// constant panels and help.
        /// </summary>
        private Control _Parent;
        private IProject _Project;
        private BlockBase _CompareBlock;
        /// <summary>
        /// Working copy built from the block; the handlers change only this object, and its string
        /// form is written back to the block only when changes are saved.
        /// </summary>
        private CompareExpression _EditExpression;
        /// <summary>
        /// Block string as it was at Setup, compared with the working expression's string by
        /// HasExpressionChanges.
        /// </summary>
        string _StartingCompareExpressionStr;
        /// <summary>
        /// True when the block's own expression was empty at load; with an expression that is still
        /// empty, OK skips validation and leaves the block string unchanged.
        /// </summary>
        bool _CompareExpressionStartedEmpty;

        /// <summary>
        /// Supplies every list shown in the combo boxes and the validity level that drives
        /// OnEditEvent; created in Setup and disposed with the dialog.
        /// </summary>
        private ComparisonRules _Rules;

        /// <summary>
        /// Display texts for the three shared include check boxes, chosen by
        /// LoadSecondOperandConstantDateTimeMasks according to the second operand's subtype.
        /// </summary>
        private string[] _IncludeDateLabels = null;
        private string[] _IncludeTimeLabels = null;

        /// <summary>
        /// The three check boxes are shared by date and time masks; these arrays map a field index
        /// to the box that stands for that field in each mode.
        /// </summary>
        private CheckBox[] _DateCheckBoxOrder = null;
        private CheckBox[] _TimeCheckBoxOrder = null;
        /// <summary>
        /// Both of these read single flags from the properties panel; HasChanges uses the panel's
        /// combined HasChanges flag instead.
        /// </summary>
        private bool HasConnectionChanges()
        {
            return userPropertiesUI.HasConnectorChanges;
        }

        private bool HasCommentChanges()
        {
            return userPropertiesUI.HasBlockChanges;
        }

        /// <summary>
        /// Any edit that changes the serialized form counts as a change, even when the user later
        /// restores the same choice, since only the strings are compared.
        /// </summary>
        private bool HasExpressionChanges()
        {
            return (_StartingCompareExpressionStr != _EditExpression.ExpressionToString());
        }


        /// <summary>
        /// True when either the expression string differs from its starting value or the properties
        /// panel reports any change.
        /// </summary>
        public bool HasChanges
        {
            get { return HasExpressionChanges() || userPropertiesUI.HasChanges; }
        }

        /// <summary>
        /// The entry controls and constant panels get this dialog as their validation owner in
        /// Setup. Leaving one before its value is validated is allowed only when focus moved to
        /// Cancel or to the type combo of the same operand, so the user can back out or change the
        /// operand type.
        /// </summary>
        bool IDataItemValidation.IsUnValidatedLeaveOK(Control sender)
        {
            bool retVal = false;
            // Cancel wins for every sender, so the dialog can always be dismissed while an entry
            // holds invalid input.
            if (ActiveControl == btnCancel)
            {
                retVal = true;
            }
            else
            {
                // A sender that is neither operand's entry nor its constant panel keeps retVal
                // false.
                if (sender == diFirstOperandEntry || sender == pnlFirstOperandConstant)
                {
                    retVal = (ActiveControl == cboFirstOperandType);
                }
                else if (sender == diSecondOperandEntry || sender == pnlSecondOperandConstant)
                {
                    retVal = (ActiveControl == cboSecondOperandType);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Routes an OK request coming from a validating control through the same checks as a click
        /// on OK.
        /// </summary>
        void IDataItemValidation.OK_Click_Callback(Object sender, EventArgs e)
        {
            btnOK_Click(sender, e);
        }

        /// <summary>
        /// Runs the matching Leave handler once a data item entry has validated; the EventArgs are
        /// null, and the handlers do not read them.
        /// </summary>
        void IDataItemValidation.ValidatedLeave_Callback(Object sender)
        {
            if (sender == diFirstOperandEntry)
            {
                diEntryFirstOperand_Leave(sender, null);
            }
            else if (sender == diSecondOperandEntry)
            {
                diEntrySecondOperand_Leave(sender, null);
            }
        }

        /// <summary>Result of editing a Compare - Ok or Cancel</summary>
        public DialogResult Result
        {
            get { return _Result; }
        }

        /// <summary>
        /// Stays true until a button click closes the dialog, so that FormClosing offers to save
        /// only when the window is closed some other way.
        /// </summary>
        private bool _CheckSaveOnCancel = true;

        /// <summary>
        /// All three include boxes start checked, so by default no date or time field is ignored.
        /// </summary>
        public DlgEditCompare()
        {
            InitializeComponent();

            chkInclude1st.Checked = true;
            chkInclude2nd.Checked = true;
            chkInclude3rd.Checked = true;

            // Array elements indexed using constants Year, Month, Day (zero based)
            _IncludeDateLabels = new string[3];
            _IncludeDateLabels[0] = Resources.Resources.Label_Year;
            _IncludeDateLabels[1] = Resources.Resources.Label_Month;
            _IncludeDateLabels[2] = Resources.Resources.Label_Day;

            // Array elements indexed using constants Hour, Minute, Second (zero based)
            _IncludeTimeLabels = new string[3];
            _IncludeTimeLabels[0] = Resources.Resources.Label_Hour;
            _IncludeTimeLabels[1] = Resources.Resources.Label_Minute;
            _IncludeTimeLabels[2] = Resources.Resources.Label_Second;

            // For a date the year is held by the third box, the month by the first and the day by
            // the second, so a date's three boxes are ordered differently from a time's.
            _DateCheckBoxOrder = new CheckBox[3];
            _DateCheckBoxOrder[0] = chkInclude3rd;
            _DateCheckBoxOrder[1] = chkInclude1st;
            _DateCheckBoxOrder[2] = chkInclude2nd;

            // For a time the boxes map in their own order: first is hour, second is minute, third
            // is second.
            _TimeCheckBoxOrder = new CheckBox[3];
            _TimeCheckBoxOrder[0] = chkInclude1st;
            _TimeCheckBoxOrder[1] = chkInclude2nd;
            _TimeCheckBoxOrder[2] = chkInclude3rd;
        }

        /// <summary>
        /// Must run before the dialog is shown, since Load reads the block, the working expression
        /// and the host that are set here.
        /// </summary>
        public void Setup(IHost host, IProject project, FrmLogicEditorBase editor, BlockBase compareBlock, EditDialogTab tab)
        {
            // The block is checked by type because the working expression and the rules only apply
            // to compare blocks.
            if (compareBlock == null || !(compareBlock is CompareBlock))
                throw new Exception("DlgEditCalc.Setup: Math block edit dialog passed an incorrect block!");

            _Host = host;
            _Parent = _Host.DialogOwner;
            _Project = project;
            _CompareBlock = compareBlock;
            _StartingCompareExpressionStr = compareBlock.ExpressionStr;
            _EditExpression = new CompareExpression(_CompareBlock);

            // Ladder charts lose the tab at index 1, which is tabProperties in the designer's add
            // order, and get a contact title.
            if (editor.FlowChart.Type == ChartTypes.LadderChart)
            {
                tabControl.TabPages.RemoveAt(1);
                Text = Resources.Resources.DialogTitle_Contact_Compare;
            }

            userPropertiesUI.Setup(compareBlock, editor, this, host.IsOnline);

            // A request for the properties tab is honoured only if that tab was not removed above;
            // otherwise the first tab stays selected.
            if (tab == EditDialogTab.Expression)
            {
                tabControl.SelectTab("tabExpression");
            }
            else if (tabControl.TabPages.ContainsKey("tabProperties"))
            {
                tabControl.SelectTab("tabProperties");
            }

            _Rules = new ComparisonRules();

            // Each entry control and constant panel is bound to the operand it edits, so their
            // edits land directly in the working expression.
            diFirstOperandEntry.Setup(project, this, _EditExpression.FirstOperand, true);
            diSecondOperandEntry.Setup(project, this, _EditExpression.SecondOperand, true);
            pnlFirstOperandConstant.Setup(_Parent, _EditExpression.FirstOperand, this);
            // Each constant panel is placed exactly over its data item entry; the Enable and
            // Disable helpers decide which of the two is visible.
            pnlFirstOperandConstant.Location = diFirstOperandEntry.Location;
            pnlFirstOperandConstant.BackColor = Color.Transparent;
            pnlSecondOperandConstant.Setup(_Parent, _EditExpression.SecondOperand, this);
            pnlSecondOperandConstant.Location = diSecondOperandEntry.Location;
            pnlSecondOperandConstant.BackColor = Color.Transparent;

            // Online the dialog is view only: OK is disabled and Cancel reads Close.
            if (_Host.IsOnline)
            {
                btnOK.Enabled = false;
                btnCancel.Text = Resources.Resources.Close;
            }
        }

        /// <summary>
        /// Starting at Cancel means that closing without OK or a Yes answer reports no change.
        /// </summary>
        private void EditDialog_Load(object sender, EventArgs e)
        {
            _Result = DialogResult.Cancel;
            // A blank or whitespace string is treated as a new expression and is not parsed; a
            // non-blank string that fails to parse stops the dialog with an exception.
            if (!String.IsNullOrEmpty(_StartingCompareExpressionStr.Trim()) && !_EditExpression.ParseStringIntoExpression(_StartingCompareExpressionStr))
            {
                throw new Exception("DlgEditMove.EditDialogLoad: Invalid Compare Expression String Encountered!");
            }

            // Taken from the block's own Expression object rather than from the string, and used
            // later by OK to let an untouched empty block close without validation.
            _CompareExpressionStartedEmpty = _CompareBlock.Expression.IsEmpty();

            // Unconfigured subtypes are shown as None, so the subtype lookups and lists see a
            // normal subtype value.
            if (_EditExpression.FirstOperand.DiSubType == DISubTypes.Unconfigured)
            {
                _EditExpression.FirstOperand.DiSubType = DISubTypes.None;
            }

            if (_EditExpression.SecondOperand.DiSubType == DISubTypes.Unconfigured)
            {
                _EditExpression.SecondOperand.DiSubType = DISubTypes.None;
            }

            // An empty expression starts the guided sequence at the first operand, with the
            // operator and second operand disabled; otherwise every control is rebuilt from the
            // parsed expression.
            if (_CompareExpressionStartedEmpty)
            {
                AdvanceToFirstOperand(true);
            }
            else
            {
                LoadInitialExpression();
            }

            // Runs after both paths, so online the first operand group stays disabled even after a
            // fresh start.
            grpFirstOperand.Enabled = !_Host.IsOnline;
        }

        /// <summary>
        /// SelectionChangeCommitted fires only on user choices, so the programmatic SelectedIndex
        /// changes in LoadFirstOperandTypes do not re-enter this handler.
        /// </summary>
        private void cboFirstOperandType_SelectionChangeCommitted(Object sender, EventArgs e)
        {
            // Clearing the operand and its LogicalIndex means any data item picked under the
            // previous type is dropped before the new type is applied.
            if (cboFirstOperandType.SelectedItem == null) return;

            DITypes diType = (DITypes)((DataRowView)cboFirstOperandType.SelectedItem)["FormattedValue"];
            _EditExpression.FirstOperand.Clear();
            _EditExpression.FirstOperand.DiType = diType;
            _EditExpression.FirstOperand.LogicalIndex = -1; // Clear Previous Data Item

            // The integer range is reset to the MathRules limits for every new type, as the
            // constant subtype loader also does.
            _EditExpression.FirstOperand.MinIntegerValue = (int)MathRules.MIN_INT;
            _EditExpression.FirstOperand.MaxIntegerValue = (int)MathRules.MAX_INT;

            switch (diType)
            {
                // A new constant starts as an Integer with its default value; current date and
                // time types need no entry, and every other type is a data item to pick.
                case DITypes.DICONSTANT:
                    _EditExpression.FirstOperand.DiSubType = DISubTypes.Integer;
                    _EditExpression.FirstOperand.SetDefaultValue();
                    OnEditEvent(EditEvent.FirstOperandConstantTypeSelected);
                    break;
                case DITypes.DICURRENTDATE:
                case DITypes.DICURRENTTIME:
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
        /// SelectedValueChanged also fires on programmatic changes, which is why the constant
        /// subtype loader detaches this handler while it rebinds the list.
        /// </summary>
        private void cboConstantFirstOperandSubType_SelectedValueChanged(Object sender, EventArgs e)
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
        /// Runs when the data item entry is left or, through ValidatedLeave_Callback, once it has
        /// validated.
        /// </summary>
        private void diEntryFirstOperand_Leave(Object sender, EventArgs e)
        {
            // HSC items are set up through their own helper; any other item whose subtype is still
            // Unconfigured and that points to an item, LogicalIndex not -1, must have a subtype
            // picked first.
            if (_EditExpression.FirstOperand.DiType == DITypes.DIHSC)
            {
                BlockDialogHelper.ConfigureHSC(_Parent, _Project, _EditExpression.FirstOperand);
            }
            else if (_EditExpression.FirstOperand.DiSubType == DISubTypes.Unconfigured && _EditExpression.FirstOperand.LogicalIndex != -1)
            {
                DataTable subTypes = _Rules.GetOp1SubTypes(_EditExpression);
                // On Cancel the picker has already cleared the operand, so focus goes back to the
                // entry for a new choice.
                if (ChangeSubType(_EditExpression.FirstOperand, diFirstOperandEntry, subTypes) == DialogResult.Cancel)
                {
                    ((DIEntryControl)sender).Focus();
                }
            }
            // Raised in every case, including after a cancelled picker, so the validity check can
            // pull the later steps back when the operand is now empty.
            OnEditEvent(EditEvent.FirstOperandDataItemSelected);
        }

        /// <summary>
        /// Only the operator type in the working expression changes; the second operand is reset or
        /// reloaded by OnEditEvent.
        /// </summary>
        private void cboOperator_SelectionChangeCommitted(Object sender, EventArgs e)
        {
            if (cboOperator.SelectedItem == null) return;

            CompareOperator.OpTypes opType = (CompareOperator.OpTypes)((DataRowView)cboOperator.SelectedItem)["FormattedValue"];
            _EditExpression.Operator.Type = opType;
            OnEditEvent(EditEvent.OperatorSelected);
        }

        /// <summary>
        /// Mirror of the first operand type handler for the second operand, with the same constant
        /// default of Integer and the same reset of the data item and integer range.
        /// </summary>
        private void cboSecondOperandType_SelectionChangeCommitted(Object sender, EventArgs e)
        {
            if (cboSecondOperandType.SelectedItem == null) return;

            DITypes diType = (DITypes)((DataRowView)cboSecondOperandType.SelectedItem)["FormattedValue"];
            _EditExpression.SecondOperand.Clear();
            _EditExpression.SecondOperand.DiType = diType;
            _EditExpression.SecondOperand.LogicalIndex = -1; // Clear Previous Data Item

            _EditExpression.SecondOperand.MinIntegerValue = (int)MathRules.MIN_INT;
            _EditExpression.SecondOperand.MaxIntegerValue = (int)MathRules.MAX_INT;

            switch (diType)
            {
                case DITypes.DICONSTANT:
                    _EditExpression.SecondOperand.DiSubType = DISubTypes.Integer;
                    _EditExpression.SecondOperand.SetDefaultValue();
                    OnEditEvent(EditEvent.SecondOperandConstantTypeSelected);
                    break;
                case DITypes.DICURRENTDATE:
                case DITypes.DICURRENTTIME:
                case DITypes.DICURRENTDOW:
                case DITypes.DICURRENTDOM:
                case DITypes.DICURRENTDOY:
                    OnEditEvent(EditEvent.SecondOperandCurrentDateTimeTypeSelected);
                    break;
                default:
                    OnEditEvent(EditEvent.SecondOperandDataItemTypeSelected);
                    break;
            }
        }

        /// <summary>
        /// Picking a new constant subtype replaces the constant with that subtype's default value
        /// before the date or time mask is reloaded.
        /// </summary>
        private void cboConstantSecondOperandSubType_SelectedValueChanged(Object sender, EventArgs e)
        {
            if (cboSecondOperandConstantSubType.SelectedItem != null)
            {
                DISubTypes diSubType = (DISubTypes)((DataRowView)cboSecondOperandConstantSubType.SelectedItem)["FormattedValue"];
                _EditExpression.SecondOperand.DiSubType = diSubType;
                _EditExpression.SecondOperand.SetDefaultValue();
                OnEditEvent(EditEvent.SecondOperandConstantSubTypeSelected);
            }
        }

        /// <summary>
        /// Mirror of the first operand's Leave handler, using the second operand's subtype list
        /// from the rules.
        /// </summary>
        private void diEntrySecondOperand_Leave(Object sender, EventArgs e)
        {
            
            if (_EditExpression.SecondOperand.DiType == DITypes.DIHSC)
            {
                BlockDialogHelper.ConfigureHSC(_Parent, _Project, _EditExpression.SecondOperand);
            }
            else if (_EditExpression.SecondOperand.DiSubType == DISubTypes.Unconfigured && _EditExpression.SecondOperand.LogicalIndex != -1)
            {
                DataTable subTypes = _Rules.GetOp2SubTypes(_EditExpression);
                if (ChangeSubType(_EditExpression.SecondOperand, diSecondOperandEntry, subTypes) == DialogResult.Cancel)
                {
                    ((DIEntryControl)sender).Focus();
                }
            }
            OnEditEvent(EditEvent.SecondOperandDataItemSelected);
        }

        /// <summary>
        /// Clearing the flag first keeps FormClosing from offering to save, so Cancel always
        /// discards edits.
        /// </summary>
        private void btnCancel_Click(Object sender, EventArgs e)
        {
            _CheckSaveOnCancel = false;
            _Result = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Order of steps: validate the expression, store the date and time ignore flags, write the
        /// string, then save the properties panel and close.
        /// </summary>
        private void btnOK_Click(Object sender, EventArgs e)
        {
            // When the block started empty and the working expression is still empty, validation
            // and the block string write are both skipped, but property changes are still saved.
            if (!(_CompareExpressionStartedEmpty && _EditExpression.IsEmpty()))
            {
                // Errors are reset so that the list shown only holds problems from this check.
                _EditExpression.Errors.ResetErrors();
                if (!_EditExpression.IsValidEx(_Rules))
                {
                    MessageBox.Show(
                        _EditExpression.Errors.ToFormattedList(),
                        Resources.Resources.MsgBox_EditCompare,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning
                    );
                    return;
                }

                // A false result means every date or every time field was unchecked; the warning
                // has been shown and the dialog stays open.
                if (!SaveIgnoreFlags())
                    return;

                // Written after SaveIgnoreFlags, so the string is built once the ignore flags are
                // stored on the second operand.
                _CompareBlock.ExpressionStr = _EditExpression.ExpressionToString();
            }

            userPropertiesUI.SaveChanges();

            _CheckSaveOnCancel = false;
            _Result = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Turns the include check boxes into ignore flags on the second operand. Only Date and
        /// Time subtypes are handled; for any other subtype the operand's Ignores are left as they
        /// were and true is returned.
        /// </summary>
        private bool SaveIgnoreFlags()
        {
            // Flags start at None on each call, so an unchecked box adds its field and stored
            // flags from before are replaced rather than merged.
            ExpressionOperand.IgnoreFields flags = ExpressionOperand.IgnoreFields.None;
            { // Data and Time field ignore flags
                // Example: with Month unchecked and the other two boxes checked, flags become
                // Month and are stored; once flags equal NoDate the save is refused with a
                // warning.
                if (_EditExpression.SecondOperand.DiSubType == DISubTypes.Date)
                {
                    if (!_DateCheckBoxOrder[YearIndex].Checked)
                        flags |= ExpressionOperand.IgnoreFields.Year;
                    if (!_DateCheckBoxOrder[MonthIndex].Checked)
                        flags |= ExpressionOperand.IgnoreFields.Month;
                    if (!_DateCheckBoxOrder[DayIndex].Checked)
                        flags |= ExpressionOperand.IgnoreFields.Day;
                    if (flags == ExpressionOperand.IgnoreFields.NoDate) // All Date fields are 'ignored'
                    {
                        _EditExpression.SecondOperand.Ignores = flags;
                    }
                    if (flags == ExpressionOperand.IgnoreFields.NoDate)
                    {
                        MessageBox.Show(
                            Resources.Resources.BlockEdit_NoDateFieldSelected,
                            Resources.Resources.MsgBox_EditCompare,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning
                        );
                        return false;
                    }
                    else
                    {
                        _EditExpression.SecondOperand.Ignores = flags;
                    }
                }
                else
                {
                    // Same rule for time: unchecking only Second stores Second, while flags equal
                    // to NoTime are refused.
                    if (_EditExpression.SecondOperand.DiSubType == DISubTypes.Time)
                    {
                        if (!_TimeCheckBoxOrder[HourIndex].Checked)
                            flags |= ExpressionOperand.IgnoreFields.Hour;
                        if (!_TimeCheckBoxOrder[MinuteIndex].Checked)
                            flags |= ExpressionOperand.IgnoreFields.Minute;
                        if (!_TimeCheckBoxOrder[SecondIndex].Checked)
                            flags |= ExpressionOperand.IgnoreFields.Second;
                        if (flags == ExpressionOperand.IgnoreFields.NoTime) // All Time fields are 'ignored'
                        {
                            MessageBox.Show(
                                Resources.Resources.BlockEdit_NoTimeFieldSelected,
                                Resources.Resources.MsgBox_EditCompare,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning
                            );
                            return false;
                        }
                        else
                        {
                            _EditExpression.SecondOperand.Ignores = flags;
                        }
                    }
                }
            } // Data and Time field ignore flags
            // Reached for Date and Time subtypes with at least one field kept, and for every other
            // subtype.
            return true;
        }

        /// <summary>
        /// Reached when the window is closed other than by OK or Cancel, for example with the title
        /// bar close box; the close is never stopped here.
        /// </summary>
        private void EditBlockDialog_FormClosing(Object sender, FormClosingEventArgs e)
        {
            if (!_CheckSaveOnCancel)
                return;

            // An invalid working expression is dropped without asking, and the block keeps its
            // string.
            if (!_EditExpression.IsValidEx(_Rules))
            {
                _Result = DialogResult.Cancel;
                return;
            }

            // Compares against the block's current string rather than the starting snapshot,
            // together with the properties panel's pending changes.
            if (_CompareBlock.ExpressionStr != _EditExpression.ExpressionToString() || userPropertiesUI.HasChanges)
            {
                DialogResult close = MessageBox.Show(
                    Resources.Resources.DialogClose_OKToClose,
                    Resources.Resources.MsgBox_EditCompare,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning
                );

                // A Yes saves the expression string and properties without the ignore flag step
                // that OK runs, and reports OK.
                if (close == DialogResult.Yes)
                {
                    _CompareBlock.ExpressionStr = _EditExpression.ExpressionToString();

                    userPropertiesUI.SaveChanges();
                    _Result = DialogResult.OK;
                    return;
                }
            }
            // Reached on a No answer and when nothing has changed.
            _Result = DialogResult.Cancel;
        }

        /// <summary>
        /// The working expression and the rules are disposed on every call, before the designer
        /// components and the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            if (_EditExpression != null) _EditExpression.Dispose();
            if (_Rules != null) _Rules.Dispose();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows the subtype picker for a data item. Unconfigured means the user made no choice;
        /// the item is then cleared (LogicalIndex -1) and Cancel is returned to the caller.
        /// </summary>
        private DialogResult ChangeSubType(ExpressionOperand operand, DIEntryControl diEntry, DataTable allowableSubTypes)
        {
            // Only SelectedSubType is checked after the picker closes; the value returned by
            // ShowDialog is not used.
            using (DlgSelectSubType dlgSelect = new DlgSelectSubType(_Parent, _CompareBlock.FlowChart.Project, operand, allowableSubTypes))
            {
                dlgSelect.ShowDialog();
                if (dlgSelect.SelectedSubType == DISubTypes.Unconfigured)
                {
                    operand.LogicalIndex = -1;
                    diEntry.ResetText();
                    return DialogResult.Cancel;
                }
                // The entry text is refreshed in both paths so it shows the operand's state after
                // the picker.
                diEntry.ResetText();
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// Rebuilds every control from a parsed expression, with each loader in keep mode so the
        /// combos select the stored values instead of defaults; a stored value missing from a list
        /// throws from the loader.
        /// </summary>
        private void LoadInitialExpression()
        {
            LoadFirstOperandTypes(false);

            // The same three way split as the type handlers: constant panel shown and entry
            // hidden, current date or time with a disabled but visible entry, or a data item
            // entry.
            switch (_EditExpression.FirstOperand.DiType)
            {
                case DITypes.DICONSTANT:
                    LoadFirstOperandConstantSubTypes(false);
                    EnableFirstOperandConstant();
                    DisableFirstOperandDataItem(false);
                    break;
                case DITypes.DICURRENTDATE:
                case DITypes.DICURRENTTIME:
                case DITypes.DICURRENTDOW:
                case DITypes.DICURRENTDOM:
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

            // IsEven takes no second operand, so that group is cleared and disabled and its type
            // list is never loaded.
            if (_EditExpression.Operator.Type == CompareOperator.OpTypes.IsEven)
            {
                DisableSecondOperand();
                DisableSecondOperandConstant();
                DisableSecondOperandDataItem(true);
            }
            else
            {
                LoadSecondOperandTypes(false);
                EnableSecondOperand();

                switch (_EditExpression.SecondOperand.DiType)
                {
                    case DITypes.DICONSTANT:
                        LoadSecondOperandConstantSubTypes(false);
                        LoadSecondOperandConstantDateTimeMasks();
                        EnableSecondOperandConstant();
                        DisableSecondOperandDataItem(false);

                        break;
                    case DITypes.DICURRENTDATE:
                    case DITypes.DICURRENTTIME:
                    case DITypes.DICURRENTDOW:
                    case DITypes.DICURRENTDOM:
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
            }

            // Online every group is locked, which together with the disabled OK makes the dialog
            // read only.
            if (_Host.IsOnline)
            {
                grpFirstOperand.Enabled = false;
                grpOperator.Enabled = false;
                grpSecondOperand.Enabled = false;
            }
        }

        /// <summary>
        /// Central state step after every user edit. The event sets the UI for the edited part and
        /// a minimum validity level; the rules then rate the whole expression, and the result picks
        /// which Advance method runs and whether it restarts the next step.
        /// </summary>
        private void OnEditEvent(EditEvent editEvent)
        {
            // Stays None only for an event value the switch does not list, in which case the final
            // switch does nothing.
            ComparisonRules.ValidityLevel minValidity = ComparisonRules.ValidityLevel.None;
            bool advanceNext;
            ComparisonRules.ValidityLevel expressionValidity;

            switch (editEvent)
            {
                case EditEvent.FirstOperandDataItemTypeSelected:
                    DisableFirstOperandConstant();
                    EnableFirstOperandDataItem();
                    LoadFirstOperandDataItemSubTypes(true);
                    minValidity = ComparisonRules.ValidityLevel.FirstOperand;
                    break;
                case EditEvent.FirstOperandConstantTypeSelected:
                    LoadFirstOperandConstantSubTypes(true);
                    EnableFirstOperandConstant();
                    DisableFirstOperandDataItem(false);
                    minValidity = ComparisonRules.ValidityLevel.FirstOperand;
                    break;
                case EditEvent.FirstOperandCurrentDateTimeTypeSelected:
                    DisableFirstOperandConstant();
                    DisableFirstOperandDataItem(true);
                    minValidity = ComparisonRules.ValidityLevel.FirstOperand;
                    break;
                case EditEvent.FirstOperandConstantSubTypeSelected:
                    EnableFirstOperandConstant();
                    DisableFirstOperandDataItem(false);
                    minValidity = ComparisonRules.ValidityLevel.FirstOperand;
                    break;
                case EditEvent.FirstOperandDataItemSelected:
                    DisableFirstOperandConstant();
                    EnableFirstOperandDataItem();
                    minValidity = ComparisonRules.ValidityLevel.FirstOperand;
                    break;
                case EditEvent.OperatorSelected:
                    minValidity = ComparisonRules.ValidityLevel.Operator;
                    break;
                case EditEvent.SecondOperandDataItemTypeSelected:
                    DisableSecondOperandConstant();
                    LoadSecondOperandDataItemSubTypes(true);
                    EnableSecondOperandDataItem();
                    minValidity = ComparisonRules.ValidityLevel.SecondOperand;
                    break;
                case EditEvent.SecondOperandConstantTypeSelected:
                    LoadSecondOperandConstantSubTypes(true);
                    LoadSecondOperandConstantDateTimeMasks();
                    EnableSecondOperandConstant();
                    DisableSecondOperandDataItem(false);
                    minValidity = ComparisonRules.ValidityLevel.SecondOperand;
                    break;
                case EditEvent.SecondOperandConstantSubTypeSelected:
                    LoadSecondOperandConstantDateTimeMasks();
                    EnableSecondOperandConstant();
                    DisableSecondOperandDataItem(false);
                    minValidity = ComparisonRules.ValidityLevel.SecondOperand;
                    break;
                case EditEvent.SecondOperandCurrentDateTimeTypeSelected:
                    DisableSecondOperandConstant();
                    DisableSecondOperandDataItem(true);
                    minValidity = ComparisonRules.ValidityLevel.SecondOperand;
                    break;
                case EditEvent.SecondOperandDataItemSelected:
                    DisableSecondOperandConstant();
                    EnableSecondOperandDataItem();
                    minValidity = ComparisonRules.ValidityLevel.SecondOperand;
                    break;
            }

            advanceNext = false;

            // The validity level is how far the expression is complete and valid, as rated by the
            // rules.
            expressionValidity = _Rules.GetExpressionValidityLevel(_EditExpression);

            // If the rules rate the expression below the event's level, minValidity stays put and
            // the matching Advance method runs without a restart, which clears the later steps
            // without reloading anything.
            if (expressionValidity >= minValidity)
            {
                minValidity = expressionValidity;
                // When the expression reaches the level but the second operand is not yet valid,
                // minValidity++ moves to the next enum value and asks for a restart, so the next
                // step is opened with fresh defaults; IsEven never advances because it has no
                // second operand.
                if (_EditExpression.Operator.Type != CompareOperator.OpTypes.IsEven && expressionValidity < ComparisonRules.ValidityLevel.SecondOperand)
                {
                    advanceNext = true;
                    minValidity++;
                }
            }

            // Any level outside these four cases leaves the controls as they are.
            switch (minValidity)
            {
                case ComparisonRules.ValidityLevel.None:
                    break;
                case ComparisonRules.ValidityLevel.FirstOperand:
                    AdvanceToFirstOperand(advanceNext);
                    break;
                case ComparisonRules.ValidityLevel.Operator:
                    AdvanceToOperator(advanceNext);
                    break;
                case ComparisonRules.ValidityLevel.SecondOperand:
                    AdvanceToSecondOperand(advanceNext);
                    break;
            }
        }

        /// <summary>
        /// A restart reloads the first operand types with no selection and hides both entry modes;
        /// in every case the operator and second operand are cleared, so changing the first operand
        /// discards what followed it.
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
        }

        /// <summary>
        /// Keeps the first operand's current choices selected. A restart enables the operator and
        /// loads its list without a selection, and the second operand is always cleared.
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
        }

        /// <summary>
        /// Keeps the first operand and operator selections; a restart enables the second operand
        /// and loads its types with no selection and no entry shown.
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
        }

        /// <summary>
        /// Clearing the DataSource empties the subtype list so it is rebuilt from the rules when
        /// shown again.
        /// </summary>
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
        /// ResetValue is called each time the constant panel is shown, after the panel is made
        /// visible and enabled.
        /// </summary>
        private void EnableFirstOperandConstant()
        {
            lblFirstOperandConstantSubType.Visible = true;
            cboFirstOperandConstantSubType.Visible = true;
            cboFirstOperandConstantSubType.Enabled = true;
            pnlFirstOperandConstant.Visible = true;
            pnlFirstOperandConstant.Enabled = true;
            pnlFirstOperandConstant.ResetValue();
        }

        /// <summary>
        /// isVisible is true for current date or time types and on a fresh start, where the
        /// disabled entry stays on screen; it is false when the constant panel takes its place at
        /// the same location.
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

        private void EnableOperator()
        {
            cboOperator.Enabled = true;
            grpOperator.Enabled = true;
        }

        /// <summary>
        /// The operator is reset in the model as well as the combo, so a later validity check sees
        /// no operator.
        /// </summary>
        private void DisableOperator()
        {
            _EditExpression.Operator.Type = CompareOperator.OpTypes.None;
            cboOperator.DataSource = null;
            cboOperator.SelectedItem = null;
            cboOperator.Enabled = false;
            grpOperator.Enabled = false;
        }

        /// <summary>
        /// Clears the second operand in the working expression too, not just the controls, so it
        /// cannot survive into the saved string.
        /// </summary>
        private void DisableSecondOperand()
        {
            _EditExpression.SecondOperand.Clear();
            grpSecondOperand.Enabled = false;
            cboSecondOperandType.Enabled = false;
            cboSecondOperandType.DataSource = null;
            cboSecondOperandType.SelectedItem = null;

            DisableSecondOperandConstant();
            DisableSecondOperandDataItem(true);
        }

        /// <summary>
        /// Only enables the group and its type combo; the type list is loaded by the caller.
        /// </summary>
        private void EnableSecondOperand()
        {
            grpSecondOperand.Enabled = true;
            cboSecondOperandType.Enabled = true;
        }

        /// <summary>
        /// The date and time include group belongs to the constant mode and is hidden with it.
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

            grpDateTimeIncludes.Enabled = false;
            grpDateTimeIncludes.Visible = false;
        }

        /// <summary>
        /// The include group is shown only for Date and Time subtypes, the only ones that
        /// SaveIgnoreFlags reads.
        /// </summary>
        private void EnableSecondOperandConstant()
        {
            lblSecondOperandConstantSubType.Visible = true;
            cboSecondOperandConstantSubType.Visible = true;
            cboSecondOperandConstantSubType.Enabled = true;
            pnlSecondOperandConstant.ResetValue();
            pnlSecondOperandConstant.Visible = true;
            pnlSecondOperandConstant.Enabled = true;

            if (_EditExpression.SecondOperand.DiSubType == DISubTypes.Date || _EditExpression.SecondOperand.DiSubType == DISubTypes.Time)
            {
                grpDateTimeIncludes.Visible = true;
                grpDateTimeIncludes.Enabled = true;
            }
            else
            {
                grpDateTimeIncludes.Visible = false;
                grpDateTimeIncludes.Enabled = false;
            }
        }

        /// <summary>
        /// Same rule for isVisible as the first operand version: visible only when the constant
        /// panel is not occupying its spot.
        /// </summary>
        private void DisableSecondOperandDataItem(bool isVisible)
        {
            diSecondOperandEntry.ClearText();
            diSecondOperandEntry.Visible = isVisible;
            diSecondOperandEntry.Enabled = false;
            diSecondOperandEntry.SubTypeList = null;
        }

        /// <summary>
        /// Enabling always refreshes the entry text from the bound operand.
        /// </summary>
        private void EnableSecondOperandDataItem()
        {
            diSecondOperandEntry.Visible = true;
            diSecondOperandEntry.Enabled = true;
            diSecondOperandEntry.ResetText();
        }

        /// <summary>
        /// With selectDefault the operand is cleared and nothing is selected; otherwise the row
        /// whose FormattedValue equals the operand's type, including its TC field, is selected
        /// through that row's Index column.
        /// </summary>
        private void LoadFirstOperandTypes(bool selectDefault)
        {
            cboFirstOperandType.DataSource = _Rules.GetOp1Types(_CompareBlock.FlowChart.Project);
            cboFirstOperandType.ValueMember = "FormattedValue";
            cboFirstOperandType.DisplayMember = "Display";

            if (selectDefault)
            {
                _EditExpression.FirstOperand.Clear();
                cboFirstOperandType.SelectedItem = null;
            }
            else
            {
                // For example an operand type whose integer value is 5 gives the filter
                // FormattedValue = 5.
                String filter = String.Format("FormattedValue = {0}", (Int32)_EditExpression.FirstOperand.DiTypeWithTCField);
                DataRow[] rows = ((DataTable)cboFirstOperandType.DataSource).Select(filter);
                // No row is tolerated only for a deleted operand, which falls back to the first
                // type; no match otherwise, or several matches, throws.
                if (rows.Length == 0 && _EditExpression.FirstOperand.IsDeleted)
                {
                    cboFirstOperandType.SelectedIndex = 0;
                }
                else if (rows.Length == 1)
                {
                    cboFirstOperandType.SelectedIndex = (Int32)(rows[0]["Index"]);
                }
                else
                {
                    throw new Exception("DlgEditCalc.EditDialogLoad: Invalid First Operand in Math expression");
                }
            }
        }

        /// <summary>
        /// Constants reselect their stored subtype, real data items get their subtype list again,
        /// and other types such as current date need nothing.
        /// </summary>
        private void ReloadFirstOperandSubTypes()
        {
            switch (_EditExpression.FirstOperand.DiType)
            {
                case DITypes.DICONSTANT:
                    LoadFirstOperandConstantSubTypes(false);
                    break;
                default:
                    if (_EditExpression.FirstOperand.IsRealDI())
                    {
                        LoadFirstOperandDataItemSubTypes(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Rebinding the list would fire SelectedValueChanged and reset the constant's value, so
        /// the handler is detached for the whole rebind and attached again at the end.
        /// </summary>
        private void LoadFirstOperandConstantSubTypes(Boolean setDefault)
        {
            cboFirstOperandConstantSubType.SelectedValueChanged -= cboConstantFirstOperandSubType_SelectedValueChanged;
            cboFirstOperandConstantSubType.DataSource = _Rules.GetOp1SubTypes(_EditExpression);
            cboFirstOperandConstantSubType.ValueMember = "FormattedValue";
            cboFirstOperandConstantSubType.DisplayMember = "Display";
            _EditExpression.FirstOperand.MinIntegerValue = (int)MathRules.MIN_INT;
            _EditExpression.FirstOperand.MaxIntegerValue = (int)MathRules.MAX_INT;

            // The default is the first row of the rules' list, whose subtype is written into the
            // operand along with its default value; in keep mode exactly one row must match the
            // stored subtype, or loading throws.
            if (setDefault)
            {
                cboFirstOperandConstantSubType.SelectedIndex = 0;
                _EditExpression.FirstOperand.DiSubType = (DISubTypes)((DataRowView)cboFirstOperandConstantSubType.SelectedItem)["FormattedValue"];
                _EditExpression.FirstOperand.SetDefaultValue();
            }
            else
            {
                String filter = String.Format("FormattedValue = {0}", (Int32)_EditExpression.FirstOperand.DiSubType);
                DataRow[] rows = ((DataTable)cboFirstOperandConstantSubType.DataSource).Select(filter);
                if (rows.Length == 1)
                {
                    cboFirstOperandConstantSubType.SelectedIndex = (Int32)(rows[0]["Index"]);
                }
                else
                {
                    throw new Exception("DlgEditCalc.EditDialogLoad: Invalid First Operand in Math expression");
                }
            }
            cboFirstOperandConstantSubType.SelectedValueChanged += cboConstantFirstOperandSubType_SelectedValueChanged;
        }

        private void LoadFirstOperandDataItemSubTypes(Boolean setDefault)
        {
            // Unconfigured items are offered too: picking one asks for its subtype.
            diFirstOperandEntry.IncludeSubtypeUnconfigured = true;
            diFirstOperandEntry.IncludeSubtypeNone = true;
            diFirstOperandEntry.SubTypeList = _Rules.GetOp1SubTypesAsList(_EditExpression);
            // setDefault lets the helper choose a default item for the operand; otherwise the
            // entry only redisplays the current one.
            if (setDefault)
            {
                BlockDialogHelper.SetOperandDefault(_Project, _EditExpression.FirstOperand, diFirstOperandEntry);
            }
            else
            {
                diFirstOperandEntry.ResetText();
            }
        }

        /// <summary>
        /// The operator list comes from the rules for the current expression, so it depends on the
        /// first operand; in keep mode the stored operator must match exactly one row, or loading
        /// throws.
        /// </summary>
        private void LoadOperators(Boolean setDefault)
        {
            cboOperator.DataSource = _Rules.GetOperators(_EditExpression);
            cboOperator.ValueMember = "FormattedValue";
            cboOperator.DisplayMember = "Display";

            if (setDefault)
            {
                cboOperator.SelectedItem = null;
            }
            else
            {
                String filter = String.Format("FormattedValue = {0}", (Int32)_EditExpression.Operator.Type);
                DataRow[] rows = ((DataTable)cboOperator.DataSource).Select(filter);
                if (rows.Length == 1)
                {
                    cboOperator.SelectedIndex = (Int32)(rows[0]["Index"]);
                }
                else
                {
                    throw new Exception("DlgEditCalc.EditDialogLoad: Invalid operator in compare expression");
                }
            }
        }

        /// <summary>
        /// The second operand's types also depend on the expression so far; the selection rules
        /// match LoadFirstOperandTypes, including the fallback to the first row for a deleted
        /// operand.
        /// </summary>
        private void LoadSecondOperandTypes(bool selectDefault)
        {
            cboSecondOperandType.DataSource = _Rules.GetOp2Types(_EditExpression, _CompareBlock.FlowChart.Project);
            cboSecondOperandType.ValueMember = "FormattedValue";
            cboSecondOperandType.DisplayMember = "Display";

            if (selectDefault)
            {
                _EditExpression.SecondOperand.Clear();
                cboSecondOperandType.SelectedItem = null;
            }
            else
            {
                String filter = String.Format("FormattedValue = {0}", (Int32)_EditExpression.SecondOperand.DiTypeWithTCField);
                DataRow[] rows = ((DataTable)cboSecondOperandType.DataSource).Select(filter);
                if (rows.Length == 0 && _EditExpression.SecondOperand.IsDeleted)
                {
                    cboSecondOperandType.SelectedIndex = 0;
                }
                else if (rows.Length == 1)
                {
                    cboSecondOperandType.SelectedIndex = (Int32)(rows[0]["Index"]);
                }
                else
                {
                    throw new Exception("DlgEditCalc.EditDialogLoad: Invalid Second Operand in Math expression");
                }
            }
        }

        /// <summary>
        /// Second operand counterpart of ReloadFirstOperandSubTypes, with the same split between
        /// constants and real data items.
        /// </summary>
        private void ReloadSecondOperandSubTypes()
        {
            switch (_EditExpression.SecondOperand.DiType)
            {
                case DITypes.DICONSTANT:
                    LoadSecondOperandConstantSubTypes(false);
                    break;
                default:
                    if (_EditExpression.SecondOperand.IsRealDI())
                    {
                        LoadSecondOperandDataItemSubTypes(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// The handler is detached for the same reason as in the first operand version, so
        /// rebinding does not reset the constant's value.
        /// </summary>
        private void LoadSecondOperandConstantSubTypes(Boolean setDefault)
        {
            cboSecondOperandConstantSubType.SelectedValueChanged -= cboConstantSecondOperandSubType_SelectedValueChanged;
            cboSecondOperandConstantSubType.DataSource = _Rules.GetOp2SubTypes(_EditExpression);
            cboSecondOperandConstantSubType.ValueMember = "FormattedValue";
            cboSecondOperandConstantSubType.DisplayMember = "Display";
            _EditExpression.SecondOperand.MinIntegerValue = (int)MathRules.MIN_INT;
            _EditExpression.SecondOperand.MaxIntegerValue = (int)MathRules.MAX_INT;

            // In default mode the first listed subtype is taken together with its default value,
            // and keep mode throws unless exactly one row matches the stored subtype.
            if (setDefault)
            {
                cboSecondOperandConstantSubType.SelectedIndex = 0;
                _EditExpression.SecondOperand.DiSubType = (DISubTypes)((DataRowView)cboSecondOperandConstantSubType.SelectedItem)["FormattedValue"];
                _EditExpression.SecondOperand.SetDefaultValue();
            }
            else
            {
                String filter = String.Format("FormattedValue = {0}", (Int32)_EditExpression.SecondOperand.DiSubType);
                DataRow[] rows = ((DataTable)cboSecondOperandConstantSubType.DataSource).Select(filter);
                if (rows.Length == 1)
                {
                    cboSecondOperandConstantSubType.SelectedIndex = (Int32)(rows[0]["Index"]);
                }
                else
                {
                    throw new Exception("DlgEditCalc.EditDialogLoad: Invalid Second Operand in Math expression");
                }
            }
            cboSecondOperandConstantSubType.SelectedValueChanged += cboConstantSecondOperandSubType_SelectedValueChanged;
        }

        /// <summary>
        /// Relabels the three shared check boxes for the current subtype and checks each box whose
        /// field is not ignored. Subtypes other than Date and Time leave the boxes untouched, which
        /// is fine because the group is hidden for them.
        /// </summary>
        private void LoadSecondOperandConstantDateTimeMasks()
        {
            // For a date, chkInclude3rd becomes Year, chkInclude1st Month and chkInclude2nd Day,
            // following _DateCheckBoxOrder.
            if (_EditExpression.SecondOperand.DiSubType == DISubTypes.Date)
            {                
                _DateCheckBoxOrder[YearIndex].Text = _IncludeDateLabels[YearIndex];
                _DateCheckBoxOrder[MonthIndex].Text = _IncludeDateLabels[MonthIndex];
                _DateCheckBoxOrder[DayIndex].Text = _IncludeDateLabels[DayIndex];

                _DateCheckBoxOrder[YearIndex].Checked = !(_EditExpression.SecondOperand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Year));
                _DateCheckBoxOrder[MonthIndex].Checked = !(_EditExpression.SecondOperand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Month));
                _DateCheckBoxOrder[DayIndex].Checked = !(_EditExpression.SecondOperand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Day));
            }
            else
            {
                // For a time, the boxes are Hour, Minute and Second in their designer order,
                // following _TimeCheckBoxOrder.
                if (_EditExpression.SecondOperand.DiSubType == DISubTypes.Time)
                {
                    _TimeCheckBoxOrder[HourIndex].Text = _IncludeTimeLabels[HourIndex];
                    _TimeCheckBoxOrder[MinuteIndex].Text = _IncludeTimeLabels[MinuteIndex];
                    _TimeCheckBoxOrder[SecondIndex].Text = _IncludeTimeLabels[SecondIndex];

                    _TimeCheckBoxOrder[HourIndex].Checked = !(_EditExpression.SecondOperand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Hour));
                    _TimeCheckBoxOrder[MinuteIndex].Checked = !(_EditExpression.SecondOperand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Minute));
                    _TimeCheckBoxOrder[SecondIndex].Checked = !(_EditExpression.SecondOperand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Second));                    
                }
            }
        }

        /// <summary>
        /// Second operand counterpart of LoadFirstOperandDataItemSubTypes: unconfigured and None
        /// subtypes are listed, and setDefault chooses between a helper default and a plain
        /// redisplay.
        /// </summary>
        private void LoadSecondOperandDataItemSubTypes(Boolean setDefault)
        {
            diSecondOperandEntry.IncludeSubtypeUnconfigured = true;
            diSecondOperandEntry.IncludeSubtypeNone = true;
            diSecondOperandEntry.SubTypeList = _Rules.GetOp2SubTypesAsList(_EditExpression);
            if (setDefault)
            {
                BlockDialogHelper.SetOperandDefault(_Project, _EditExpression.SecondOperand, diSecondOperandEntry);
            }
            else
            {
                diSecondOperandEntry.ResetText();
            }
        }

        /// <summary>
        /// The title bar help button and the help key both open the same topic through ShowHelp.
        /// </summary>
        private void DlgEditCompare_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            ShowHelp();
        }

        // This is only shown if your control has focus; it will not appear if help is clicked and the whole dialog has focus
        // For some reason, found CB below which fires EVEN IF dialog box has focus
        private void DlgEditCompare_HelpRequested(System.Object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        /// <summary>
        /// Flowcharts open the compare block topic; any other chart type, such as a ladder chart,
        /// opens the contact topic.
        /// </summary>
        private void ShowHelp()
        {
            HelpID id = _CompareBlock.FlowChart.Type == ChartTypes.Flowchart ? HelpID.Dialog_CompareBlock : HelpID.Dialog_CompareContact;
            Help.ShowHelp(_Parent, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[id]);
        }
    } // Class
} // NameSpace
